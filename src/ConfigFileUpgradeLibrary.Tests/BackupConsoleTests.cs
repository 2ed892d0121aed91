/*
 * Exercises four BackupConsole methods that edit a web configuration held in memory as an
 * XmlDocument. Each test builds the XML by concatenating strings, loads it through a StringReader,
 * calls one method on a new BackupConsole and checks the integer it returns, sometimes also the
 * nodes it leaves behind. The tests expect these return codes: -2 for a null document, -1 when no
 * system.web sits directly under configuration, 0 when the target setting is already present, and
 * 1 when the method changed the document. No state is shared, since every test makes its own
 * instance and document, so the tests can run in any order. Nothing is read from or written to
 * disk.
 */
using System.IO;
using System.Xml;
using ConfigFileUpgradeLibrary;
using NUnit.Framework;

namespace ConfigFileUpgradeLibrary.Tests
{
    /// <summary>
    /// Unit tests for the BackupConsole class
    /// </summary>
    [TestFixture]
    public class BackupConsoleTests
    {
        #region AdjustSessionStateSettings

        /// <summary>
        /// Cant adjust session state settings from null XmlDocument
        /// </summary>
        [Test]
        public void CannotAdjustSessionStateSettingsFromNullXmlDocument()
        {
            // A new instance per test keeps the tests independent; no constructor arguments or
            // setup calls are needed before a method can be called.
            BackupConsole backupConsole = new BackupConsole();

            // Passing null reaches the method's null guard before any lookup; -2 is kept apart
            // from -1 so a missing document and a missing section give different codes.
            int returnCode = backupConsole.AdjustSessionStateSettings(null);

            // Assert.That on a bool reports only true or false on failure, so a wrong code fails
            // without showing the value that came back.
            Assert.That(returnCode == -2);
        }

        /// <summary>
        /// Cant adjust the session state settings
        /// because the file doesnt contain a system.web XmlElement
        /// </summary>
        [Test]
        public void CannotAdjustSessionStateSettingsWithNoSystemWebSection()
        {
            // The opening configuration tag starts the string and the closing tag is appended
            // last, so every section has to be added in between before Load is called.
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            // The only system.web in this document is nested inside location, and a lookup for
            // system.web directly under configuration does not see it; that is why -1 is expected
            // although a system.web element exists.
            xmlString += @"<location path=""CustomError.aspx""><system.web><authorization><allow users=""?,*"" /></authorization></system.web></location>";

            // The applicationSettings and connectionStrings sections make the input resemble a
            // full configuration, and the result shows they do not count as the section the method
            // needs.
            xmlString += @"<applicationSettings>";
            xmlString += @"<WebRep.Reports.Viewer.Properties.Settings>";
            xmlString += @"<setting name=""WebRep_Reports_Viewer_ReportService_ReportExecutionService"">";
            xmlString += @"<value>http://localhost:80/ReportServer_New_Val/ReportExecution2010.asmx</value>";
            xmlString += @"</setting>";
            xmlString += @"</WebRep.Reports.Viewer.Properties.Settings>";
            xmlString += @"</applicationSettings>";

            xmlString += @"<connectionStrings>";
            xmlString += @"<add name=""ConfigurationDatabase"" connectionString=""Data Source=(local);Initial Catalog=VaultReporting;Persist Security Info=True;User ID=sa;Password=PLACEHOLDER"" />";
            xmlString += @"</connectionStrings>";


            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();

            XmlDocument xmlDocument = new XmlDocument();

            // XmlDocument.Load throws XmlException on malformed input, so a typo in the
            // concatenated string stops the test before the method under test runs.
            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.AdjustSessionStateSettings(xmlDocument);

            Assert.That(returnCode == -1);
        }

        /// <summary>
        /// Can add session state stuff when the sessionState element isnt there
        /// </summary>
        [Test]
        public void CanAddSessionStateSettingsWhenSettingsNotThere()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            // This system.web sits directly under configuration and has children, but it has no
            // sessionState, so the method has to create one.
            xmlString += @"<system.web><authentication mode=""Anonymous"">";
            xmlString += @"<forms name="".ASPXFORMSDEMO"" loginUrl=""default.aspx"" protection=""All"" path=""/"" timeout=""30"" />";
            xmlString += @"</authentication>";
            xmlString += @"<authorization>";
            xmlString += @"<allow roles=""AdministratorsTest"" /><deny users=""*"" />";
            xmlString += @"</authorization></system.web>";

            // This second system.web is nested in location; the assertion below uses a path rooted
            // at configuration, so only the top-level one is checked.
            xmlString += @"<location path=""CustomError.aspx""><system.web><authorization><allow users=""?,*"" /></authorization></system.web></location>";

            xmlString += @"<applicationSettings>";
            xmlString += @"<WebRep.Reports.Viewer.Properties.Settings>";
            xmlString += @"<setting name=""WebRep_Reports_Viewer_ReportService_ReportExecutionService"">";
            xmlString += @"<value>http://localhost:80/ReportServer_New_Val/ReportExecution2010.asmx</value>";
            xmlString += @"</setting>";
            xmlString += @"</WebRep.Reports.Viewer.Properties.Settings>";
            xmlString += @"</applicationSettings>";

            xmlString += @"<connectionStrings>";
            xmlString += @"<add name=""ConfigurationDatabase"" connectionString=""Data Source=(local);Initial Catalog=VaultReporting;Persist Security Info=True;User ID=sa;Password=PLACEHOLDER"" />";
            xmlString += @"</connectionStrings>";


            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.AdjustSessionStateSettings(xmlDocument);

            // Here 1 comes from adding a new sessionState element, the same code used when an
            // existing one is updated.
            Assert.That(returnCode == 1);

            // Only the presence of the element is checked; the attributes written onto it are not
            // asserted.
            Assert.That(xmlDocument.SelectSingleNode(@"/configuration/system.web/sessionState") != null);
        }

        /// <summary>
        /// Can adjust session state stuff when the sessionState element IS there
        /// </summary>
        [Test]
        public void CanAddSessionStateSettingsWhenSettingsAreThere()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            xmlString += @"<system.web>";
            // The element already exists, and its stateConnectionString host differs from the one
            // expected after the call; port 42424 is the part that must survive.
            xmlString += @"<sessionState mode=""InProc"" stateConnectionString=""tcpip=127.127.127.127:42424"" sqlConnectionString=""data source=127.0.0.1;Trusted_Connection=yes"" cookieless=""false"" timeout=""20""/>";
            xmlString += @"</system.web>";

            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.AdjustSessionStateSettings(xmlDocument);
            Assert.That(returnCode == 1);

            XmlElement sessionState = xmlDocument.SelectSingleNode(@"/configuration/system.web/sessionState") as XmlElement;

            // The expected value keeps the tcpip prefix and port 42424 and changes only the host
            // to 127.0.0.1. Because SelectSingleNode returns the first match, this also shows the
            // existing element was edited in place; a second sessionState appended after it would
            // leave the old value here.
            Assert.That(sessionState.GetAttribute("stateConnectionString"), Is.EqualTo("tcpip=127.0.0.1:42424"));
        }



        #endregion
        #region ApplyAddxhtmlConformanceSetting

        /// <summary>
        /// Cant add xhtmlConformance settings to a file if we cant open it
        /// </summary>
        [Test]
        public void CannotAddxhtmlConformanceSettingOnNullFile()
        {
            BackupConsole backupConsole = new BackupConsole();

            // With a null document -2 is expected; the integer argument has no bearing on what
            // this test checks.
            int returnCode = backupConsole.ApplyAddxhtmlConformanceSetting(null, 1111);

            Assert.That(returnCode == -2);
        }

        /// <summary>
        /// Cant add xhtmlConformance settings to a file where it already exists
        /// </summary>
        [Test]
        public void CannotAddxhtmlConformanceSettingToFileWithSettingAlreadyInPlace()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            xmlString += @"<system.web>";
            // The xhtmlConformance element is already present with mode Legacy, which the method
            // treats as already applied.
            xmlString += @"<xhtmlConformance mode=""Legacy""/>";
            xmlString += @"</system.web>";

            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.ApplyAddxhtmlConformanceSetting(xmlDocument, -1);

            // 0 marks a setting that was already there, as distinct from 1 for added and -1 for no
            // section.
            Assert.That(returnCode == 0);
        }

        /// <summary>
        /// Can add xhtmlConformance settings to a file where it doesnt exist
        /// </summary>
        [Test]
        public void CanAddxhtmlConformanceSettingWhenTheyDontExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            xmlString += @"<system.web>";
            // An unrelated sessionState child is present, and the result shows that it does not
            // stop the new element from being added.
            xmlString += @"<sessionState mode=""InProc"" stateConnectionString=""tcpip=127.127.127.127:42424"" sqlConnectionString=""data source=127.0.0.1;Trusted_Connection=yes"" cookieless=""false"" timeout=""20""/>";
            xmlString += @"</system.web>";

            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.ApplyAddxhtmlConformanceSetting(xmlDocument, 1);

            Assert.That(returnCode == 1);

            // Only presence is asserted; the mode value given to the new element is not checked.
            Assert.That(xmlDocument.SelectSingleNode(@"/configuration/system.web/xhtmlConformance") != null);
        }

        /// <summary>
        /// Testing the fact there must already be a system.web XmlElement to add the setting to
        /// </summary>
        [Test]
        public void CannotAddxhtmlConformanceSettingWithNonExistentSystemWeb()
        {
            // This configuration has no children at all, and the method does not create system.web
            // itself, so it reports -1.
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.ApplyAddxhtmlConformanceSetting(xmlDocument, 1);

            // This is the same -1 that AdjustSessionStateSettings returns when no top-level
            // system.web exists.
            Assert.That(returnCode == -1);
        }

        /// <summary>
        /// Testing that we can add a setting in system.web when theres nothing else in there
        /// </summary>
        [Test]
        public void CanAddxhtmlConformanceSettingWithEmptySystemWeb()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            // The system.web element is empty, and the test shows the insertion works without an
            // existing child to place the new element against.
            xmlString += @"</system.web>";
            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.ApplyAddxhtmlConformanceSetting(xmlDocument, 1);

            Assert.That(returnCode == 1);

            Assert.That(xmlDocument.SelectSingleNode(@"/configuration/system.web/xhtmlConformance") != null);
        }


        #endregion

        #region ApplyUpdateSessionKeySettings
        
        /// <summary>
        /// Cant apply UpdateSessionKey Settings to null xmlDoc
        /// </summary>
        [Test]
        public void CannotUpdateSessionKeySettingsForNullXmlDoc()
        {
            BackupConsole backupConsole = new BackupConsole();

            // A null document gives -2 here as well, matching the other methods in this class.
            int returnCode = backupConsole.ApplyUpdateSessionStateSettings(null);

            Assert.That(returnCode == -2);
        }

        /// <summary>
        /// Cant update UpdateSessionKey for an XmlDocument with no system.web section
        /// </summary>
        [Test]
        public void CannotUpdateSessionKeySettingWithNonExistentSystemWeb()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.ApplyUpdateSessionStateSettings(xmlDocument);

            // Without a top-level system.web the method returns -1 and does not add one.
            Assert.That(returnCode == -1);
        }

        /// <summary>
        /// Can update the UpdateSessionKey Setting on an XmlDocument with an empty system.web section
        /// </summary>
        [Test]
        public void CanUpdateSessionKeySettingWithEmptySystemWeb()
        {
            // With an empty system.web, ApplyUpdateSessionStateSettings creates sessionState and
            // returns 1, the same code it returns when it updates an existing element.
            string xmlString = @"<?xml version=""1.0""?><configuration><system.web>";
            xmlString += @"</system.web></configuration>";

            BackupConsole backupConsole = new BackupConsole();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.ApplyUpdateSessionStateSettings(xmlDocument);

            Assert.That(returnCode == 1);

            Assert.That(xmlDocument.SelectSingleNode(@"/configuration/system.web/sessionState") != null);
        }
        
        /// <summary>
        /// Can apply UpdateSessionKeys when the setting already exists
        /// </summary>
        [Test]
        public void CanUpdateSessionKeySettingsWithoutNullSessionState()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            // The mode starts as InProcBEFOREUPDATE, so the later check for InProc can pass only
            // if the method overwrote the attribute.
            xmlString += @"<sessionState mode=""InProcBEFOREUPDATE"" stateConnectionString=""tcpip=127.127.127.127:42424"" sqlConnectionString=""data source=127.0.0.1;Trusted_Connection=yes"" cookieless=""false"" timeout=""20""/>";
            xmlString += @"</system.web>";

            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.ApplyUpdateSessionStateSettings(xmlDocument);
            Assert.That(returnCode == 1);

            XmlElement sessionState = xmlDocument.SelectSingleNode(@"/configuration/system.web/sessionState") as XmlElement;
            // Only mode is asserted; stateConnectionString and the other attributes are not
            // checked by this test.
            Assert.That(sessionState.GetAttribute("mode"), Is.EqualTo("InProc"));
        }
        
        /// <summary>
        /// Can update Session Key Settings when it doesnt already exist
        /// </summary>
        [Test]
        public void CanUpdateSessionKeySettingsWithNullSessionState()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            xmlString += @"<system.web>";
            
            // This system.web is left empty, so the input matches the empty system.web case above;
            // both expect sessionState to be created and 1 returned.
            xmlString += @"</system.web>";

            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.ApplyUpdateSessionStateSettings(xmlDocument);
            Assert.That(returnCode == 1);

            Assert.That(xmlDocument.SelectSingleNode(@"/configuration/system.web/sessionState") != null);
        }
        
        #endregion


        #region ApplyTurnOffCustomErrorsForRestoreWebService

        /// <summary>
        /// Cant turn off custom errors for restore from null xml doc
        /// </summary>
        [Test]
        public void CannotTurnOffCustomErrorsForRestoreFromNullXmlDocument()
        {
            BackupConsole backupConsole = new BackupConsole();

            // The null case goes through ApplyTurnOffCustomErrorsForRestoreWebService, while the
            // tests below call TurnOffCustomErrorsForRestoreWebService with a loaded document.
            int returnCode = backupConsole.ApplyTurnOffCustomErrorsForRestoreWebService(null);

            Assert.That(returnCode == -2);
        }

        /// <summary>
        /// Cant turn off custom errors for the restore webservice
        /// because the file doesnt contain a system.web XmlElement
        /// </summary>
        [Test]
        public void CannotTurnOffCustomErrorsForRestoreWithNoSystemWebSection()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            // As in the session state case, the only system.web is nested in location, so no
            // top-level section is found and -1 is expected.
            xmlString += @"<location path=""CustomError.aspx""><system.web><authorization><allow users=""?,*"" /></authorization></system.web></location>";

            xmlString += @"<applicationSettings>";
            xmlString += @"<WebRep.Reports.Viewer.Properties.Settings>";
            xmlString += @"<setting name=""WebRep_Reports_Viewer_ReportService_ReportExecutionService"">";
            xmlString += @"<value>http://localhost:80/ReportServer_New_Val/ReportExecution2010.asmx</value>";
            xmlString += @"</setting>";
            xmlString += @"</WebRep.Reports.Viewer.Properties.Settings>";
            xmlString += @"</applicationSettings>";

            xmlString += @"<connectionStrings>";
            xmlString += @"<add name=""ConfigurationDatabase"" connectionString=""Data Source=(local);Initial Catalog=VaultReporting;Persist Security Info=True;User ID=sa;Password=PLACEHOLDER"" />";
            xmlString += @"</connectionStrings>";


            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.TurnOffCustomErrorsForRestoreWebService(xmlDocument);

            Assert.That(returnCode == -1);
        }

        /// <summary>
        /// Test for when we cant find the location path setting for the restore webservice
        /// however we do have a valid system.web section ELEMENT
        /// </summary>
        [Test]
        public void CanTurnOffCustomErrorsForRestoreWhenSettingsNotThere()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            xmlString += @"<system.web><authentication mode=""Anonymous"">";
            xmlString += @"<forms name="".ASPXFORMSDEMO"" loginUrl=""default.aspx"" protection=""All"" path=""/"" timeout=""30"" />";
            xmlString += @"</authentication>";
            xmlString += @"<authorization>";
            xmlString += @"<allow roles=""AdministratorsTest"" /><deny users=""*"" />";
            xmlString += @"</authorization></system.web>";

            // This location is for a different path. The lookup matches the path attribute
            // exactly, so this entry does not count as the restore service's setting, and a new
            // location is still added.
            xmlString += @"<location path=""Pages/Main/BackupConsoleWebService.asmx""><system.web><customErrors mode=""Off"" /></system.web></location>";

            // A second, empty top-level system.web is present; the method only needs one to exist,
            // and a single-node lookup returns the first in document order.
            xmlString += @"<system.web>";
            xmlString += @"</system.web>";

            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.TurnOffCustomErrorsForRestoreWebService(xmlDocument);
            // Here 1 means a new location element was added for the restore service.
            Assert.That(returnCode == 1);

            // The XPath predicate requires the exact path value and a location directly under
            // configuration, which is where the added element must be placed.
            Assert.That(xmlDocument.SelectSingleNode(@"/configuration/location[@path=""Pages/Wizards/RestoreWizardPages/Restore.asmx""]") != null);
        }

       
        /// <summary>
        /// If the location path already exists then we do nothing
        /// </summary>
        [Test]
        public void TurnOffCustomErrorsForRestoreWhenSettingsAreThereDoesNothing()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            // The restore location is already in place, so the method adds nothing and returns 0.
            xmlString += @"<location path=""Pages/Wizards/RestoreWizardPages/Restore.asmx""><system.web><customErrors mode=""Off"" /></system.web></location>";

            xmlString += @"<system.web>";
            xmlString += @"</system.web>";

            xmlString += @"</configuration>";

            BackupConsole backupConsole = new BackupConsole();
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(new StringReader(xmlString));

            int returnCode = backupConsole.TurnOffCustomErrorsForRestoreWebService(xmlDocument);
            Assert.That(returnCode == 0);

            // Confirms the existing location is still directly under configuration after the call.
            Assert.That(xmlDocument.SelectSingleNode(@"/configuration/location[@path=""Pages/Wizards/RestoreWizardPages/Restore.asmx""]") != null);
        }
        #endregion
    }
}
