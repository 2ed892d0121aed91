/*
 * Tests SharedConfigFileModifications through integer return codes: -2 for a null argument, 0 when
 * the target settings already exist, and 1 when they were added. TurnOffCustomErrors also returns
 * -1 when it finds no usable system.web section. One group ensures a jsonSerialization element
 * under system.web.extensions, scripting, webServices, starting from documents that stop at each
 * successive level of that path. The other group expects TurnOffCustomErrors to add a location
 * element for a given path under configuration. Documents are built as strings, loaded through a
 * StringReader, and checked with XPath.
 */
namespace ConfigFileUpgradeLibrary.Tests
{
    using System;
    using System.IO;
    using System.Xml;
    using NUnit.Framework;



    [TestFixture]
    public class SharedConfigFileModificationsTests
    {
        [Test]
        public void CannotAddWebExtentionsSectionToNullXmlDocument()
        {
            // The null case goes through ApplyAddSystemWebExtentions, which returns -2. The next
            // test calls AddSystemWebExtentions directly and expects an exception instead of a
            // code.
            var classToTest = new SharedConfigFileModifications();
            int ret = classToTest.ApplyAddSystemWebExtentions(null);
            Assert.That(ret == -2);
        }

        [Test]
        public void CannotAddWebExtentionsSectionWithNoConfigurationNode()
        {
            // The root element is named bob, so the document is well formed but has no
            // configuration node to attach the new section to.
            string xml = "<?xml version=\"1.0\"?><bob>";
            xml += "</bob>";

            var classToTest = new SharedConfigFileModifications();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            // NUnit's Assert.Throws matches the exact type, so a derived exception would fail this
            // test. Only a plain System.Exception passes.
            Assert.Throws<Exception>(() => classToTest.AddSystemWebExtentions(xDoc));            
        }

        [Test]
        public void AddWebExtentionsSectionWhenSettingsAreThereDoesNothing()
        {
            // The whitespace and XML comments in this string load into the document alongside the
            // elements. The existing jsonSerialization must still be recognised, which gives 0.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "  <system.web.extensions>";
            xml += "    <scripting>";
            xml += "      <webServices>";
            xml += "        <jsonSerialization maxJsonLength=\"2000000\" /> <!-- 1000 bytes * 2000 agents -->";
            xml += "                                                      <!-- max: 2147483647 -->";
            xml += "      </webServices>";
            xml += "    </scripting>";
            xml += "  </system.web.extensions>";
            xml += "</configuration>";

            var classToTest = new SharedConfigFileModifications();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            int ret = classToTest.AddSystemWebExtentions(xDoc);
            // A result of 0 means nothing was added. The next line confirms the original element
            // is still in place.
            Assert.That(ret == 0);
            Assert.That(xDoc.SelectSingleNode("//configuration/system.web.extensions/scripting/webServices/jsonSerialization") != null);
        }

        [Test]
        public void AddjsonSerializationSectionWhenConfigurationSectionExists()
        {
            // Only the root exists, so system.web.extensions, scripting, webServices and
            // jsonSerialization all have to be created for the check below to pass. The code is
            // still 1, not the number of elements added.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "</configuration>";

            var classToTest = new SharedConfigFileModifications();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            int ret = classToTest.AddSystemWebExtentions(xDoc);
            Assert.That(ret == 1);
            Assert.That(xDoc.SelectSingleNode("//configuration/system.web.extensions/scripting/webServices/jsonSerialization") != null);
        }

        [Test]
        public void AddjsonSerializationSectionWhenSystemWebExtentionSectionExists()
        {
            // The section exists but is empty, so the levels from scripting down must be added
            // beneath the existing element.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "  <system.web.extensions>";
            xml += "  </system.web.extensions>";
            xml += "</configuration>";

            var classToTest = new SharedConfigFileModifications();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            int ret = classToTest.AddSystemWebExtentions(xDoc);
            Assert.That(ret == 1);
            Assert.That(xDoc.SelectSingleNode("//configuration/system.web.extensions/scripting/webServices/jsonSerialization") != null);
        }

        [Test]
        public void AddjsonSerializationSectionWhenScriptingSectionExists()
        {
            // One level deeper again. The result stays 1 however many ancestors were already
            // present.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "  <system.web.extensions>";
            xml += "    <scripting>";
            xml += "    </scripting>";
            xml += "  </system.web.extensions>";
            xml += "</configuration>";

            var classToTest = new SharedConfigFileModifications();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            int ret = classToTest.AddSystemWebExtentions(xDoc);
            Assert.That(ret == 1);
            Assert.That(xDoc.SelectSingleNode("//configuration/system.web.extensions/scripting/webServices/jsonSerialization") != null);
        }

        [Test]
        public void AddjsonSerializationSectionWhenWebServicesSectionExists()
        {
            // Only jsonSerialization itself is missing here, the last step of the path.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "  <system.web.extensions>";
            xml += "    <scripting>";
            xml += "      <webServices>";
            xml += "      </webServices>";
            xml += "    </scripting>";
            xml += "  </system.web.extensions>";
            xml += "</configuration>";

            var classToTest = new SharedConfigFileModifications();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            int ret = classToTest.AddSystemWebExtentions(xDoc);
            Assert.That(ret == 1);
            Assert.That(xDoc.SelectSingleNode("//configuration/system.web.extensions/scripting/webServices/jsonSerialization") != null);
        }

        [Test]
        public void CannotTurnOffCustomErrorsFromNullXmlDocument()
        {
            var classToTest = new SharedConfigFileModifications();
            // Both arguments are checked. A null document here and a null path in the next test
            // each give -2.
            int ret = classToTest.TurnOffCustomErrors(null, "path");
            Assert.That(ret == -2);
        }

        [Test]
        public void CannotTurnOffCustomErrorsForNullPath()
        {
            var classToTest = new SharedConfigFileModifications();
            // An empty XmlDocument is not null, so the -2 here comes from the null path alone.
            int ret = classToTest.TurnOffCustomErrors(new XmlDocument(), null);
            Assert.That(ret == -2);
        }

        [Test]
        public void CannotTurnOffCustomErrorsWithNoSystemWebSection()
        {
            // A system.web element exists, but only inside a location element. The -1 result shows
            // that a nested system.web does not count as the required section.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<location path=\"CustomError.aspx\"><system.web><authorization><allow users=\"?,*\" /></authorization></system.web></location>";
            xml += "<applicationSettings>";
            xml += "<WebRep.Reports.Viewer.Properties.Settings>";
            xml += "<setting name=\"WebRep_Reports_Viewer_ReportService_ReportExecutionService\">";
            xml += "<value>http://localhost:80/ReportServer_New_Val/ReportExecution2010.asmx</value>";
            xml += "</setting>";
            xml += "</WebRep.Reports.Viewer.Properties.Settings>";
            xml += "</applicationSettings>";
            xml += "<connectionStrings>";
            xml += "<add name=\"ConfigurationDatabase\" connectionString=\"Data Source=(local);Initial Catalog=VaultReporting;Persist Security Info=True;User ID=sa;Password=PASSWORD_PLACEHOLDER\" />";
            xml += "</connectionStrings>";
            xml += "</configuration>";
 
            var classToTest = new SharedConfigFileModifications();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            int ret = classToTest.TurnOffCustomErrors(xDoc, "path");
            Assert.That(ret == -1);
        }

        [Test]
        public void CanTurnOffCustomErrorsForRestoreWhenSettingsNotThere()
        {
            // The document has two top-level system.web sections and a location for a different
            // path that already turns custom errors off. Neither matches the requested path, so a
            // new location is added and the result is 1.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<system.web><authentication mode=\"Anonymous\">";
            xml += "<forms name=\".ASPXFORMSDEMO\" loginUrl=\"default.aspx\" protection=\"All\" path=\"/\" timeout=\"30\" />";
            xml += "</authentication>";
            xml += "<authorization>";
            xml += "<allow roles=\"AdministratorsTest\" /><deny users=\"*\" />";
            xml += "</authorization></system.web>";
            xml += "<location path=\"Pages/Main/WebService.asmx\"><system.web><customErrors mode=\"Off\" /></system.web></location>";
            xml += "<system.web>";
            xml += "</system.web>";
            xml += "</configuration>";

            var classToTest = new SharedConfigFileModifications();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            string pathToWebservice = "Pages/Wizards/RestoreWizardPages/Restore.asmx";

            int ret = classToTest.TurnOffCustomErrors(xDoc, pathToWebservice);
            Assert.That(ret == 1);

            // The path is joined into the XPath inside single quotes, so this lookup works only
            // while the path contains no apostrophe.
            Assert.That(xDoc.SelectSingleNode("/configuration/location[@path='" + pathToWebservice + "']") != null);
        }

        [Test]
        public void TurnOffCustomErrorsForRestoreWhenSettingsAreThereDoesNothing()
        {
            string pathToWebservice = "Pages/Wizards/RestoreWizardPages/Restore.asmx";

            string xml = "<?xml version=\"1.0\"?><configuration>";
            // A location for the same path already turns custom errors off, so 0 is expected. The
            // assertion below only confirms that this location is still present.
            xml += "<location path=\"" + pathToWebservice + "\"><system.web><customErrors mode=\"Off\" /></system.web></location>";
            xml += "<system.web>";
            xml += "</system.web>";
            xml += "</configuration>";

            var classToTest = new SharedConfigFileModifications();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            int ret = classToTest.TurnOffCustomErrors(xDoc, pathToWebservice);
            Assert.That(ret == 0);

            Assert.That(xDoc.SelectSingleNode("/configuration/location[@path='" + pathToWebservice + "']") != null);
        }
    }
}
