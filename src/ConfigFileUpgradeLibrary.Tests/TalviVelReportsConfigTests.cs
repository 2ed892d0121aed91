/*
 * NUnit tests that pin down how TalviVelReportsConfig should behave. The class can be built from
 * an XmlDocument or with no arguments. It takes key/value pairs through AddKeyValue and rewrites
 * configuration-file XML through MakeRepViewConfigChanges, MakeLoginConfigChanges,
 * MakeLoaderOrTokenMgrConfigChanges and MakeRepSubConfigChanges. Each rewrite test loads a string
 * into an XmlDocument, passes that same document to the constructor, sets properties, calls one
 * Make method, then queries the mutated document with XPath. Every rewrite test has a twin: one
 * updates nodes that already exist, the other starts from a near-empty document where the nodes
 * must be created.
 */
namespace ConfigFileUpgradeLibrary.Tests
{
    using System;
    using System.IO;
    using System.Xml;
    using NUnit.Framework;

    /// <summary>
    /// The fixture has no setup or teardown. Every test builds its own TalviVelReportsConfig and
    /// XmlDocument, so the tests share no state and can run in any order.
    /// </summary>
    [TestFixture]
    public class TalviVelReportsConfigTests
    {
        /// <summary>
        /// A null document must be rejected at construction with exactly ArgumentNullException.
        /// NUnit's Assert.Throws&lt;T&gt; fails if a different or derived exception type is thrown.
        /// </summary>
        [Test]
        public void CannotLoadTalviVelReportsConfigFromNullXmlDocument()
        {
            Assert.Throws<ArgumentNullException>(delegate
            {
                var config = new TalviVelReportsConfig(null);

            });
        }

        /// <summary>
        /// A new XmlDocument has no root element, yet the constructor must accept it without
        /// throwing. This test passes simply by reaching its end, so content checks cannot happen
        /// at construction.
        /// </summary>
        [Test]
        public void CanLoadTalviVelReportsConfigFromXMLDoucment()
        {
            XmlDocument xDoc = new XmlDocument();
            var config = new TalviVelReportsConfig(xDoc);

        }

        /// <summary>
        /// AddKeyValue maps external key names onto typed properties. Here the key "NTLM Login"
        /// with the text "true" must leave WebWinAuth true, so the text is parsed as a Boolean
        /// rather than stored as a string.
        /// </summary>
        [Test]
        public void CanAddKeyValueWebWinAuth()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("NTLM Login", "true");
            Assert.That(config.WebWinAuth == true);
        }

        /// <summary>
        /// A null value for a known key must raise ArgumentException. The non-generic
        /// Assert.Throws(Type, ...) also demands the exact type, so throwing ArgumentNullException,
        /// which derives from ArgumentException, would fail this test and every matching null-value
        /// test below.
        /// </summary>
        [Test]
        public void CannotAddKeyValueWebWinAuthNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("NTLM Login", null);
            });
        }

        /// <summary>
        /// gbNTAuth feeds SqlWinAuth. The Make tests below use SqlWinAuth to choose between an
        /// integrated-security connection string and one carrying a login and password.
        /// </summary>
        [Test]
        public void CanAddKeyValueSqlWinAuth()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gbNTAuth", "true");
            Assert.That(config.SqlWinAuth == true);
        }

        /// <summary>
        /// gbNTAuth follows the same null rule as the other Boolean keys.
        /// </summary>
        [Test]
        public void CannotAddKeyValueSqlWinAuthNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gbNTAuth", null);
            });
        }

        /// <summary>
        /// gbIsUpgrade sets IsUpgrade from the text "true"; the key and property names do not match
        /// letter for letter.
        /// </summary>
        [Test]
        public void CanAddKeyValueIsUpgrade()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gbIsUpgrade", "true");
            Assert.That(config.IsUpgrade == true);
        }

        [Test]
        public void CannotAddKeyValueIsUpgradeNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gbIsUpgrade", null);
            });
        }

        /// <summary>
        /// gnPrevVersion is the only numeric key tested. The text "260" must become the number 260,
        /// since the comparison is numeric and not a string match.
        /// </summary>
        [Test]
        public void CanAddKeyValuePreviousVersion()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gnPrevVersion", "260");
            Assert.That(config.PreviousVersion == 260);
        }

        /// <summary>
        /// A null value for the numeric key still gives ArgumentException, the same as the text
        /// keys, and not a parse error.
        /// </summary>
        [Test]
        public void CannotAddKeyValuePreviousVersionNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gnPrevVersion", null);
            });
        }

        /// <summary>
        /// Non-numeric text for gnPrevVersion must surface as FormatException rather than
        /// ArgumentException. A null value and a malformed value for this key therefore fail with
        /// two different exception types.
        /// </summary>
        [Test]
        public void CannotAddKeyValuePreviousVersionInvalidNumber()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(FormatException), delegate
            {
                config.AddKeyValue("gnPrevVersion", "notanumber");
            });
        }

        /// <summary>
        /// gbIntegrateWithWebCC sets IntegrateWithWebCC from "true".
        /// </summary>
        [Test]
        public void CanAddKeyValueIntegrateWithWebCC()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gbIntegrateWithWebCC", "true");
            Assert.That(config.IntegrateWithWebCC == true);
        }

        [Test]
        public void CannotAddKeyValueIntegrateWithWebCCNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gbIntegrateWithWebCC", null);
            });
        }

        /// <summary>
        /// gbInstall maps to ReportSubInstall, a property whose name shares nothing with the key.
        /// Key names cannot be derived from property names.
        /// </summary>
        [Test]
        public void CanAddKeyValueReportSubInstall()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gbInstall", "true");
            Assert.That(config.ReportSubInstall == true);
        }

        [Test]
        public void CannotAddKeyValueReportSubInstallNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gbInstall", null);
            });
        }

        /// <summary>
        /// Text keys are stored as given: gszDBName copies its value unchanged into DatabaseName.
        /// DatabaseName later becomes the catalog or database part of every generated connection
        /// string.
        /// </summary>
        [Test]
        public void CanAddKeyValueDatabaseName()
        {
            TalviVelReportsConfig talvivelConfig = new TalviVelReportsConfig();
            talvivelConfig.AddKeyValue("gszDBName", "localDB");
            Assert.That(talvivelConfig.DatabaseName == "localDB");
        }

        [Test]
        public void CannotAddKeyValueDatabaseNameNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gszDBName", null);
            });
        }

        /// <summary>
        /// gszServerName sets DatabaseServer. The Make tests below use it as the Data Source or
        /// server part of the connection strings.
        /// </summary>
        [Test]
        public void CanAddKeyValueDatabaseServer()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gszServerName", "local");
            Assert.That(config.DatabaseServer == "local");
        }

        [Test]
        public void CannotAddKeyValueDatabaseServerNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gszServerName", null);
            });
        }

        /// <summary>
        /// gszLoginID sets DatabaseLoginID. In the Make tests it appears in output only when
        /// SqlWinAuth is false, as User ID or uid.
        /// </summary>
        [Test]
        public void CanAddKeyValueDatabaseLoginID()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gszLoginID", "sa");
            Assert.That(config.DatabaseLoginID == "sa");
        }

        [Test]
        public void CannotAddKeyValueDatabaseLoginIDNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gszLoginID", null);
            });
        }

        /// <summary>
        /// gszLoginPassword sets DatabaseLoginPassword. Like the login ID, it reaches a connection
        /// string only when SQL login is chosen.
        /// </summary>
        [Test]
        public void CanAddKeyValueDatabaseLoginPassword()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gszLoginPassword", "password");
            Assert.That(config.DatabaseLoginPassword == "password");
        }

        [Test]
        public void CannotAddKeyValueDatabaseLoginPasswordNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gszLoginPassword", null);
            });
        }

        /// <summary>
        /// gsRepViewTokManRef sets TokenMgrLink. The Make tests write it into the viewer and login
        /// token manager application settings.
        /// </summary>
        [Test]
        public void CanAddKeyValueTokenMgrLink()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gsRepViewTokManRef", "http://reporttokenmanager");
            Assert.That(config.TokenMgrLink == "http://reporttokenmanager");
        }

        [Test]
        public void CannotAddKeyValueTokenMgrLinkNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gsRepViewTokManRef", null);
            });
        }

        /// <summary>
        /// gsRepViewRepSubRef sets ReportViewSubLink. The viewer rewrite writes it to two
        /// appSettings keys, ReportSubscription and SubscriptionUrl.
        /// </summary>
        [Test]
        public void CanAddKeyValueReportViewSubLink()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gsRepViewRepSubRef", "http://gsRepViewRepSubRef");
            Assert.That(config.ReportViewSubLink == "http://gsRepViewRepSubRef");
        }

        [Test]
        public void CannotAddKeyValueReportViewSubLinkNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gsRepViewRepSubRef", null);
            });
        }

        /// <summary>
        /// gsRepViewLoginRef sets LoginLink. The viewer rewrite uses it as LoginUrl only when forms
        /// authentication is chosen.
        /// </summary>
        [Test]
        public void CanAddKeyValueLoginLink()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gsRepViewLoginRef", "http://gsRepViewLoginRef");
            Assert.That(config.LoginLink == "http://gsRepViewLoginRef");
        }

        [Test]
        public void CannotAddKeyValueLoginLinkNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gsRepViewLoginRef", null);
            });
        }

        /// <summary>
        /// szRSUsername sets UserName, which both the viewer and subscription rewrites copy into
        /// the RSusername appSettings entry.
        /// </summary>
        [Test]
        public void CanAddKeyValueUserName()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("szRSUsername", "testUser");
            Assert.That(config.UserName == "testUser");
        }

        [Test]
        public void CannotAddKeyValueUserNameNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("szRSUsername", null);
            });
        }

        /// <summary>
        /// gsRepViewRSPassword sets Password. Its prefix differs from the sz-prefixed keys for user
        /// name and domain, so each key string has to be matched exactly as written.
        /// </summary>
        [Test]
        public void CanAddKeyValuePassword()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gsRepViewRSPassword", "testPassword");
            Assert.That(config.Password == "testPassword");
        }

        [Test]
        public void CannotAddKeyValuePasswordNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gsRepViewRSPassword", null);
            });
        }

        /// <summary>
        /// szRSDomain sets Domain, later copied into the RSdomain appSettings entry.
        /// </summary>
        [Test]
        public void CanAddKeyValueDomain()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("szRSDomain", "domain");
            Assert.That(config.Domain == "domain");
        }

        /// <summary>
        /// Domain is the one key whose value may be null: the null is stored and read back instead
        /// of throwing. Every other key tested in this fixture rejects a null value.
        /// </summary>
        [Test]
        public void CanAddKeyValueDomainNull()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("szRSDomain", null);
            Assert.That(config.Domain == null);
        }

        /// <summary>
        /// gsRepViewRepServRef sets ReportingServiceLink. The viewer rewrite copies it into two
        /// appSettings keys and one application setting.
        /// </summary>
        [Test]
        public void CanAddKeyValueReportingServiceLink()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gsRepViewRepServRef", "http://gsRepViewRepServRef");
            Assert.That(config.ReportingServiceLink == "http://gsRepViewRepServRef");
        }

        [Test]
        public void CannotAddKeyValueReportingServiceLinkNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gsRepViewRepServRef", null);
            });
        }

        /// <summary>
        /// gszBackupConsoleURL sets BackupConsoleLink, the base that the rewrites extend into
        /// BackupRecoveryUrl.
        /// </summary>
        [Test]
        public void CanAddKeyValueBackupConsoleLink()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gszBackupConsoleURL", "http://gszBackupConsoleURL");
            Assert.That(config.BackupConsoleLink == "http://gszBackupConsoleURL");
        }

        [Test]
        public void CannotAddKeyValueBackupConsoleLinkNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gszBackupConsoleURL", null);
            });
        }

        /// <summary>
        /// gszWebCCURL sets WebCCLink, the base that the rewrites extend into AdministrationUrl.
        /// </summary>
        [Test]
        public void CanAddKeyValueWebCCLinkLink()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gszWebCCURL", "http://gszWebCCURL");
            Assert.That(config.WebCCLink == "http://gszWebCCURL");
        }

        [Test]
        public void CannotAddKeyValueWebCCLinkNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gszWebCCURL", null);
            });
        }

        /// <summary>
        /// RS_FOLDER_NAME sets ReportFolder. The viewer rewrite uses it to replace the
        /// ReportDirectory appSettings value.
        /// </summary>
        [Test]
        public void CanAddKeyValueReportFolder()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("RS_FOLDER_NAME", "reportFolder");
            Assert.That(config.ReportFolder == "reportFolder");
        }

        [Test]
        public void CannotAddKeyValueReportFolderNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("RS_FOLDER_NAME", null);
            });
        }

        /// <summary>
        /// gsLoginRepViewRef sets ReportViewerLink. MakeLoginConfigChanges writes it as
        /// ReportServerUrl.
        /// </summary>
        [Test]
        public void CanAddKeyValueReportViewerLink()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gsLoginRepViewRef", "http://gsLoginRepViewRef");
            Assert.That(config.ReportViewerLink == "http://gsLoginRepViewRef");
        }

        [Test]
        public void CannotAddKeyValueReportViewerLinkNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gsLoginRepViewRef", null);
            });
        }

        /// <summary>
        /// gsReportUserGroup sets ReportUserGroup. When WebWinAuth is true, it is appended after
        /// Administrators in the allow roles list.
        /// </summary>
        [Test]
        public void CanAddKeyValueUserGroup()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gsReportUserGroup", "UserGroup");
            Assert.That(config.ReportUserGroup == "UserGroup");
        }

        [Test]
        public void CannotAddKeyValueUserGroupNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gsReportUserGroup", null);
            });
        }

        /// <summary>
        /// gsRepSubRepServRef sets ReportingSubServiceLink, a property separate from
        /// ReportingServiceLink. Only MakeRepSubConfigChanges is shown using it.
        /// </summary>
        [Test]
        public void CanAddKeyValueReportSubLinkRef()
        {
            var config = new TalviVelReportsConfig();
            config.AddKeyValue("gsRepSubRepServRef", "http://gsRepSubRepServRef");
            Assert.That(config.ReportingSubServiceLink == "http://gsRepSubRepServRef");
        }

        [Test]
        public void CannotAddKeyValueReportSubLinkNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue("gsRepSubRepServRef", null);
            });
        }

        /// <summary>
        /// A null key must raise ArgumentException even though the value passed with it is an
        /// ordinary string.
        /// </summary>
        [Test]
        public void CannotAddKeyValueKeyNull()
        {
            var config = new TalviVelReportsConfig();
            Assert.Throws(typeof(ArgumentException), delegate
            {
                config.AddKeyValue(null, "test val");
            });
        }

        /// <summary>
        /// Tests the forms-authentication path of MakeRepViewConfigChanges with the target nodes
        /// already present. With WebWinAuth false, the expected result is authentication mode
        /// Forms, LoginUrl taken from LoginLink, the allow rule opened to all users and the deny
        /// rule removed.
        /// </summary>
        [Test]
        public void CanRemoveRepViewConfigChangesForFormAuthWhenAuthNodesExist()
        {
            // The input has appSettings with blank RS credentials, Anonymous authentication with a
            // forms child, an allow/deny pair, a custom error section, a location override, one
            // execution-service setting and a SQL-login connection string.
            string sXml = "<?xml version=\"1.0\"?><configuration><appSettings>";
            sXml += "<add key=\"ReportDirectory\" value=\"TalviVelReports\" />";
            sXml += "<add key=\"RSusername\" value=\"\" /><add key=\"RSpassword\" value=\"\" /><add key=\"RSdomain\" value=\"\" /><add key=\"RSTimeout\" value=\"-1\" /><add key=\"BackupRecoveryUrl\" value=\"http://localhost/BackupConsole/Pages/Main/Dashboard.aspx?nodeid=DASHBOARD\" />";
            sXml += "<add key=\"AdministrationUrl\" value=\"http://localhost/Login/Pages/Main/userManagement.aspx\" />";
            sXml += "<add key=\"WebRep.Reports.Viewer.TokenManager.TokenManager\" value=\"http:://localhost/ERLogin/loginTest.aspx\" />";
            sXml += "<add key=\"WebRep.Reports.Viewer.ReportService.ReportingService\" value=\"http://localhost/ReportServer2005/ReportService.asmx\" />";
            sXml += "<add key=\"SubscriptionUrl\" value=\"http://localhost/ReportManager\" />";
            sXml += "<add key=\"WebRep.Reports.Viewer.ReportService.Reference\" value=\"http://localhost/ReportServer2005/ReportService.asmx\" />";
            sXml += "<add key=\"LoginUrl\" value=\"http:://localhost/ERLogin/login.aspx\" />";
            sXml += "</appSettings>";
            sXml += "<system.web><authentication mode=\"Anonymous\">";
            sXml += "<forms name=\".ASPXFORMSDEMO\" loginUrl=\"default.aspx\" protection=\"All\" path=\"/\" timeout=\"30\" />";
            sXml += "</authentication>";
            sXml += "<authorization>";
            sXml += "<allow roles=\"AdministratorsTest\" /><deny users=\"*\" />";
            sXml += "</authorization></system.web>";
            // The httpErrors and location blocks are never queried. The later XPath paths start at
            // configuration/system.web, so the location element's own nested system.web, with its
            // allow rule, is not what they match.
            sXml += "<system.webServer><httpErrors errorMode=\"Custom\"><error statusCode=\"401\" path=\"/ReportViewer/CustomError.aspx\" responseMode=\"ExecuteURL\" />";
            sXml += "</httpErrors></system.webServer>";
            sXml += "<location path=\"CustomError.aspx\"><system.web><authorization><allow users=\"?,*\" /></authorization></system.web></location>";
            sXml += "<applicationSettings>";
            sXml += "<WebRep.Reports.Viewer.Properties.Settings>";
            sXml += "<setting name=\"WebRep_Reports_Viewer_ReportService_ReportExecutionService\">";
            sXml += "<value>http://localhost:80/ReportServer_New_Val/ReportExecution2010.asmx</value>";
            sXml += "</setting>";
            sXml += "</WebRep.Reports.Viewer.Properties.Settings>";
            sXml += "</applicationSettings>";
            sXml += "<connectionStrings>";
            // The starting connection string uses a SQL login. Because SqlWinAuth is set true
            // below, the whole value must be replaced by an integrated-security string rather than
            // edited piece by piece.
            sXml += "<add name=\"ConfigurationDatabase\" connectionString=\"Data Source=(local);Initial Catalog=VaultReporting;Persist Security Info=True;User ID=sa;Password=PLACEHOLDER_PASSWORD\" />";
            sXml += "</connectionStrings>";
            sXml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            // The same xDoc is both the config object's input and the document the assertions
            // query, so every change must be made to it in place.
            xDoc.Load(new StringReader(sXml));

            // All properties are assigned after construction and before the rewrite runs,
            // including ones the forms path may not read. The assertions compare against these
            // same properties.
            TalviVelReportsConfig repViewConfig = new TalviVelReportsConfig(xDoc);
            // SqlWinAuth true selects the integrated-security connection string checked below.
            repViewConfig.SqlWinAuth = true;
            // WebWinAuth false is what selects the forms-authentication results in this test.
            repViewConfig.WebWinAuth = false;
            repViewConfig.PreviousVersion = 260;
            repViewConfig.TokenMgrLink = "http://tokenmgrlink";
            repViewConfig.IsUpgrade = false;
            repViewConfig.IntegrateWithWebCC = true;
            repViewConfig.ReportSubInstall = false;
            repViewConfig.DatabaseServer = "local";
            repViewConfig.DatabaseName = "localDB";
            repViewConfig.DatabaseLoginID = "sa";
            repViewConfig.DatabaseLoginPassword = "password";
            repViewConfig.ReportViewSubLink = "http://gsRepViewRepSubRef";
            repViewConfig.LoginLink = "http://gsRepViewLoginRef";
            repViewConfig.UserName = "testUser";
            repViewConfig.Password = "testPassword";
            repViewConfig.Domain = "domain";
            repViewConfig.ReportingServiceLink = "http://gsRepViewRepServRef";
            repViewConfig.BackupConsoleLink = "http://gszBackupConsoleURL";
            repViewConfig.WebCCLink = "http://gszWebCCURL";
            repViewConfig.ReportFolder = "reportFolder";
            repViewConfig.ReportViewerLink = "http://gsLoginRepViewRef";
            repViewConfig.ReportUserGroup = "usergroup";

            repViewConfig.MakeRepViewConfigChanges();

            XmlElement xElem;
            // ReportSubscription does not exist in the input appSettings. The rewrite must add it
            // next to the existing keys, with the same value it writes to SubscriptionUrl.
            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='ReportSubscription']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportViewSubLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='LoginUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.LoginLink));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authentication") as XmlElement;
            // The starting mode, Anonymous, must be overwritten with Forms.
            Assert.That(xElem.GetAttribute("mode"), Is.EqualTo("Forms"));

            // The RS credential entries start with empty values and must be filled from UserName,
            // Password and Domain.
            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSusername']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.UserName));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSpassword']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.Password));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSdomain']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.Domain));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='SubscriptionUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportViewSubLink));

            // ReportingServiceLink goes to three places: the ReportingService and Reference
            // appSettings keys, and the ReportExecutionService application setting.
            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='WebRep.Reports.Viewer.ReportService.ReportingService']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportingServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='WebRep.Reports.Viewer.ReportService.Reference']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportingServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/connectionStrings/add[@name='ConfigurationDatabase']") as XmlElement;
            // Worked example: DatabaseServer local and DatabaseName localDB with SqlWinAuth true
            // give exactly this string. Login ID and password are dropped, along with the earlier
            // Persist Security Info, User ID and Password parts.
            Assert.That(xElem.GetAttribute("connectionString"), Is.EqualTo("Data Source=local;Initial Catalog=localDB;Integrated Security=SSPI;"));

            // Application settings hold their value in the inner text of a value child element,
            // not in an attribute, which is why InnerText is read here.
            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/WebRep.Reports.Viewer.Properties.Settings/setting[@name='WebRep_Reports_Viewer_ReportService_ReportExecutionService']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repViewConfig.ReportingServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='ReportDirectory']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportFolder));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='BackupRecoveryUrl']") as XmlElement;
            // BackupRecoveryUrl is BackupConsoleLink with the dashboard page path appended by
            // plain concatenation. No separator is inserted, so the suffix follows whatever the
            // link ends with.
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.BackupConsoleLink + "Pages/Main/Dashboard.aspx?nodeid=DASHBOARD"));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='AdministrationUrl']") as XmlElement;
            // AdministrationUrl appends the user management page to WebCCLink. The subscription
            // rewrite below appends an account management page instead.
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.WebCCLink + "Pages/Main/userManagement.aspx"));

            // In forms mode, the first allow element, which started with roles AdministratorsTest,
            // must grant users "*".
            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/allow") as XmlElement;
            Assert.That(xElem.GetAttribute("users"), Is.EqualTo("*"));

            // The deny rule must be removed entirely, not emptied: SelectSingleNode returns null
            // only when no deny element is left under authorization.
            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/deny") as XmlElement;
            Assert.That(xElem == null);
        }

        /// <summary>
        /// Same forms-path expectations, starting from a bare configuration element. appSettings,
        /// system.web with authentication and authorization, the applicationSettings group and
        /// connectionStrings must all be created by MakeRepViewConfigChanges.
        /// </summary>
        [Test]
        public void CanRemoveRepViewConfigChangesForFormAuthWhenAuthNodesDoNotExist()
        {
            string sXml = "<?xml version=\"1.0\"?><configuration></configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(sXml));

            // Construction over a document that has none of the target sections must not throw.
            TalviVelReportsConfig repViewConfig = new TalviVelReportsConfig(xDoc);
            repViewConfig.SqlWinAuth = true;
            repViewConfig.WebWinAuth = false;
            repViewConfig.PreviousVersion = 260;
            repViewConfig.TokenMgrLink = "http://tokenmgrlink";
            repViewConfig.IsUpgrade = false;
            repViewConfig.IntegrateWithWebCC = true;
            repViewConfig.ReportSubInstall = false;
            repViewConfig.DatabaseServer = "local";
            repViewConfig.DatabaseName = "localDB";
            repViewConfig.DatabaseLoginID = "sa";
            repViewConfig.DatabaseLoginPassword = "password";
            repViewConfig.ReportViewSubLink = "http://gsRepViewRepSubRef";
            repViewConfig.LoginLink = "http://gsRepViewLoginRef";
            repViewConfig.UserName = "testUser";
            repViewConfig.Password = "testPassword";
            repViewConfig.Domain = "domain";
            repViewConfig.ReportingServiceLink = "http://gsRepViewRepServRef";
            repViewConfig.BackupConsoleLink = "http://gszBackupConsoleURL";
            repViewConfig.WebCCLink = "http://gszWebCCURL";
            repViewConfig.ReportFolder = "reportFolder";
            repViewConfig.ReportViewerLink = "http://gsLoginRepViewRef";
            repViewConfig.ReportUserGroup = "UserGroup";

            repViewConfig.MakeRepViewConfigChanges();

            XmlElement xElem;
            // The input starts empty, so if an element were not created, the lookup would return
            // null and GetAttribute would throw NullReferenceException. Each assertion therefore
            // also proves the element was created.
            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='ReportSubscription']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportViewSubLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='LoginUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.LoginLink));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authentication") as XmlElement;
            Assert.That(xElem.GetAttribute("mode"), Is.EqualTo("Forms"));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSusername']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.UserName));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSpassword']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.Password));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSdomain']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.Domain));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='SubscriptionUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportViewSubLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='WebRep.Reports.Viewer.ReportService.ReportingService']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportingServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='WebRep.Reports.Viewer.ReportService.Reference']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportingServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/connectionStrings/add[@name='ConfigurationDatabase']") as XmlElement;
            Assert.That(xElem.GetAttribute("connectionString"), Is.EqualTo("Data Source=local;Initial Catalog=localDB;Integrated Security=SSPI;"));

            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/WebRep.Reports.Viewer.Properties.Settings/setting[@name='WebRep_Reports_Viewer_ReportService_ReportExecutionService']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repViewConfig.ReportingServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='ReportDirectory']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportFolder));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='BackupRecoveryUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.BackupConsoleLink + "Pages/Main/Dashboard.aspx?nodeid=DASHBOARD"));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='AdministrationUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.WebCCLink + "Pages/Main/userManagement.aspx"));

            // The newly built allow element must carry users "*". In forms mode no deny element
            // may be added either.
            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/allow") as XmlElement;
            Assert.That(xElem.GetAttribute("users"), Is.EqualTo("*"));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/deny") as XmlElement;
            Assert.That(xElem == null);
        }

        /// <summary>
        /// Tests the Windows-authentication path with nodes already present. WebWinAuth true
        /// changes the results: mode Windows, LoginUrl set to a fixed NTLM login page, and access
        /// limited to Administrators plus ReportUserGroup, with everyone else denied.
        /// </summary>
        [Test]
        public void CanMakeRepViewConfigChangesIfSettingsExist()
        {
            string sXml = "<?xml version=\"1.0\"?><configuration><appSettings>";
            sXml += "<add key=\"ReportDirectory\" value=\"TalviVelReports\" />";
            sXml += "<add key=\"RSusername\" value=\"\" /><add key=\"RSpassword\" value=\"\" /><add key=\"RSdomain\" value=\"\" /><add key=\"RSTimeout\" value=\"-1\" /><add key=\"BackupRecoveryUrl\" value=\"http://localhost/BackupConsole/Pages/Main/Dashboard.aspx?nodeid=DASHBOARD\" />";
            sXml += "<add key=\"AdministrationUrl\" value=\"http://localhost/Login/Pages/Main/userManagement.aspx\" />";
            sXml += "<add key=\"WebRep.Reports.Viewer.TokenManager.TokenManager\" value=\"http:://localhost/ERLogin/loginTest.aspx\" />";
            sXml += "<add key=\"WebRep.Reports.Viewer.ReportService.ReportingService\" value=\"http://localhost/ReportServer2005/ReportService.asmx\" />";
            sXml += "<add key=\"SubscriptionUrl\" value=\"http://localhost/ReportManager\" />";
            sXml += "<add key=\"WebRep.Reports.Viewer.ReportService.Reference\" value=\"http://localhost/ReportServer2005/ReportService.asmx\" />";
            sXml += "<add key=\"LoginUrl\" value=\"http:://localhost/ERLogin/login.aspx\" />";
            sXml += "</appSettings>";
            // Here authentication and authorization sit directly under configuration. The
            // assertions query configuration/system.web, so what is checked is what the rewrite
            // places under system.web, not these root-level elements.
            sXml += "<authentication mode=\"Anonymous\">";
            sXml += "<forms name=\".ASPXFORMSDEMO\" loginUrl=\"default.aspx\" protection=\"All\" path=\"/\" timeout=\"30\" />";
            sXml += "</authentication>";
            sXml += "<authorization>";
            sXml += "<allow roles=\"AdministratorsTest\" /><deny users=\"*\" />";
            sXml += "</authorization>";
            sXml += "<applicationSettings>";
            sXml += "<WebRep.Reports.Viewer.Properties.Settings>";
            sXml += "<setting name=\"WebRep_Reports_Viewer_ReportService_ReportExecutionService\">";
            sXml += "<value>http://localhost:80/ReportServer_New_Val/ReportExecution2010.asmx</value>";
            sXml += "</setting>";
            // A second application setting, for the token manager, is present. The rewrite must
            // overwrite its value with TokenMgrLink.
            sXml += "<setting name=\"WebRep_Reports_Viewer_TokenManager_TokenManager\">";
            sXml += "<value>http://192.168.6.31/TokenManager/TokenManager.asmx</value>";
            sXml += "</setting>";
            sXml += "</WebRep.Reports.Viewer.Properties.Settings>";
            sXml += "</applicationSettings>";
            sXml += "<connectionStrings>";
            sXml += "<add name=\"ConfigurationDatabase\" connectionString=\"Data Source=(local);Initial Catalog=VaultReporting;Persist Security Info=True;User ID=sa;Password=PLACEHOLDER_PASSWORD\" />";
            sXml += "</connectionStrings>";
            sXml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(sXml));

            TalviVelReportsConfig repViewConfig = new TalviVelReportsConfig(xDoc);
            repViewConfig.SqlWinAuth = true;
            // WebWinAuth true is the setting behind the mode, login URL and authorization results
            // below; the other property values match the forms tests.
            repViewConfig.WebWinAuth = true;
            repViewConfig.PreviousVersion = 260;
            repViewConfig.TokenMgrLink = "http://tokenmgrlink";
            repViewConfig.IsUpgrade = false;
            repViewConfig.IntegrateWithWebCC = true;
            repViewConfig.ReportSubInstall = false;
            repViewConfig.DatabaseServer = "local";
            repViewConfig.DatabaseName = "localDB";
            repViewConfig.DatabaseLoginID = "sa";
            repViewConfig.DatabaseLoginPassword = "password";
            repViewConfig.ReportViewSubLink = "http://gsRepViewRepSubRef";
            repViewConfig.LoginLink = "http://gsRepViewLoginRef";
            repViewConfig.UserName = "testUser";
            repViewConfig.Password = "testPassword";
            repViewConfig.Domain = "domain";
            repViewConfig.ReportingServiceLink = "http://gsRepViewRepServRef";
            repViewConfig.BackupConsoleLink = "http://gszBackupConsoleURL";
            repViewConfig.WebCCLink = "http://gszWebCCURL";
            repViewConfig.ReportFolder = "reportFolder";
            repViewConfig.ReportViewerLink = "http://gsLoginRepViewRef";
            repViewConfig.ReportUserGroup = "usergroup";

            repViewConfig.MakeRepViewConfigChanges();

            XmlElement xElem;
            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='ReportSubscription']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportViewSubLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='LoginUrl']") as XmlElement;
            // LoginLink is set but not used in Windows mode; LoginUrl becomes a constant relative
            // page path instead.
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo("/ReportViewer/NTLMLogin.aspx"));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authentication") as XmlElement;
            Assert.That(xElem.GetAttribute("mode"), Is.EqualTo("Windows"));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSusername']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.UserName));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSpassword']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.Password));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSdomain']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.Domain));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='SubscriptionUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportViewSubLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='WebRep.Reports.Viewer.ReportService.ReportingService']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportingServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='WebRep.Reports.Viewer.ReportService.Reference']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportingServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/connectionStrings/add[@name='ConfigurationDatabase']") as XmlElement;
            Assert.That(xElem.GetAttribute("connectionString"), Is.EqualTo("Data Source=local;Initial Catalog=localDB;Integrated Security=SSPI;"));

            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/WebRep.Reports.Viewer.Properties.Settings/setting[@name='WebRep_Reports_Viewer_ReportService_ReportExecutionService']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repViewConfig.ReportingServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='ReportDirectory']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportFolder));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='BackupRecoveryUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.BackupConsoleLink + "Pages/Main/Dashboard.aspx?nodeid=DASHBOARD"));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='AdministrationUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.WebCCLink + "Pages/Main/userManagement.aspx"));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/allow") as XmlElement;
            // Worked example: ReportUserGroup "usergroup" gives roles "Administrators,usergroup",
            // replacing the original AdministratorsTest.
            Assert.That(xElem.GetAttribute("roles"), Is.EqualTo("Administrators" + "," + repViewConfig.ReportUserGroup));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/deny") as XmlElement;
            // Unlike the forms path, a deny element with users "*" must exist, so anyone outside
            // the allowed roles is refused.
            Assert.That(xElem.GetAttribute("users"), Is.EqualTo("*"));

            // Neither forms-mode test checks the token manager setting; both Windows-mode tests
            // require its value to equal TokenMgrLink.
            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/WebRep.Reports.Viewer.Properties.Settings/setting[@name='WebRep_Reports_Viewer_TokenManager_TokenManager']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repViewConfig.TokenMgrLink));

        }

        /// <summary>
        /// Tests the Windows path from an empty configuration element. Every element checked,
        /// including the token manager application setting, must be created.
        /// </summary>
        [Test]
        public void CanMakeRepViewConfigChangesIfSettingsNotExist()
        {
            string sXml = "<?xml version=\"1.0\"?><configuration></configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(sXml));

            TalviVelReportsConfig repViewConfig = new TalviVelReportsConfig(xDoc);
            repViewConfig.SqlWinAuth = true;
            repViewConfig.WebWinAuth = true;
            repViewConfig.PreviousVersion = 260;
            repViewConfig.TokenMgrLink = "http://tokenmgrlink";
            repViewConfig.IsUpgrade = false;
            repViewConfig.IntegrateWithWebCC = true;
            repViewConfig.ReportSubInstall = false;
            repViewConfig.DatabaseServer = "local";
            repViewConfig.DatabaseName = "localDB";
            repViewConfig.DatabaseLoginID = "sa";
            repViewConfig.DatabaseLoginPassword = "password";
            repViewConfig.ReportViewSubLink = "http://gsRepViewRepSubRef";
            repViewConfig.LoginLink = "http://gsRepViewLoginRef";
            repViewConfig.UserName = "testUser";
            repViewConfig.Password = "testPassword";
            repViewConfig.Domain = "domain";
            repViewConfig.ReportingServiceLink = "http://gsRepViewRepServRef";
            repViewConfig.BackupConsoleLink = "http://gszBackupConsoleURL";
            repViewConfig.WebCCLink = "http://gszWebCCURL";
            repViewConfig.ReportFolder = "reportFolder";
            repViewConfig.ReportViewerLink = "http://gsLoginRepViewRef";
            // The group text is "UserGroup" here and "usergroup" in the other Windows test. The
            // roles check compares against the property, so it passes only if the group text is
            // copied unchanged.
            repViewConfig.ReportUserGroup = "UserGroup";

            repViewConfig.MakeRepViewConfigChanges();

            XmlElement xElem;
            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='ReportSubscription']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportViewSubLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='LoginUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo("/ReportViewer/NTLMLogin.aspx"));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authentication") as XmlElement;
            Assert.That(xElem.GetAttribute("mode"), Is.EqualTo("Windows"));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSusername']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.UserName));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSpassword']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.Password));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSdomain']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.Domain));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='SubscriptionUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportViewSubLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='WebRep.Reports.Viewer.ReportService.ReportingService']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportingServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='WebRep.Reports.Viewer.ReportService.Reference']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportingServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/connectionStrings/add[@name='ConfigurationDatabase']") as XmlElement;
            Assert.That(xElem.GetAttribute("connectionString"), Is.EqualTo("Data Source=local;Initial Catalog=localDB;Integrated Security=SSPI;"));

            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/WebRep.Reports.Viewer.Properties.Settings/setting[@name='WebRep_Reports_Viewer_ReportService_ReportExecutionService']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repViewConfig.ReportingServiceLink));

            // The token manager setting must be created, along with its group and value element,
            // even though the input had no applicationSettings at all.
            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/WebRep.Reports.Viewer.Properties.Settings/setting[@name='WebRep_Reports_Viewer_TokenManager_TokenManager']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repViewConfig.TokenMgrLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='ReportDirectory']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportFolder));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='BackupRecoveryUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.BackupConsoleLink + "Pages/Main/Dashboard.aspx?nodeid=DASHBOARD"));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='AdministrationUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.WebCCLink + "Pages/Main/userManagement.aspx"));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/allow") as XmlElement;
            // With ReportUserGroup "UserGroup", roles must read "Administrators,UserGroup".
            Assert.That(xElem.GetAttribute("roles"), Is.EqualTo("Administrators" + "," + repViewConfig.ReportUserGroup));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/deny") as XmlElement;
            Assert.That(xElem.GetAttribute("users"), Is.EqualTo("*"));

        }

        /// <summary>
        /// MakeLoginConfigChanges works on a different document shape. It needs only TokenMgrLink
        /// and ReportViewerLink, and rewrites ReportServerUrl and the login application's token
        /// manager setting.
        /// </summary>
        [Test]
        public void CanMakeLoginConfigChangesIfSettingsExist()
        {
            string sXml = "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"ReportServerUrl\" value=\"http://localhost/WebRep.Reports.Viewer\"/>";
            // This appSettings entry also holds a token manager address but is never asserted on;
            // only the applicationSettings value is checked below.
            sXml += "<add key=\"WebRep.TokenManager.Test.TokenManagerWebService.TokenManager\" value=\"http://localhost/TokenManager/TokenManager.asmx\"/></appSettings>";
            sXml += "<applicationSettings>";
            sXml += "<WebRep.TokenManager.Login.Properties.Settings>";
            sXml += "<setting name=\"WebRep_TokenManager_Login_TokenManager_TokenManager\">";
            sXml += "<value>http://localhost/TokenManager/TokenManager.asmx</value>";
            sXml += "</setting>";
            sXml += "</WebRep.TokenManager.Login.Properties.Settings>";
            sXml += "</applicationSettings>";
            sXml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(sXml));

            // Only the two properties the login rewrite is checked against are set. The call must
            // succeed with every other property left at its default.
            TalviVelReportsConfig repViewConfig = new TalviVelReportsConfig(xDoc);
            repViewConfig.TokenMgrLink = "http://tokenmgrlink";
            repViewConfig.ReportViewerLink = "http://gsLoginRepViewRef";

            repViewConfig.MakeLoginConfigChanges();

            XmlElement xElem;
            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='ReportServerUrl']") as XmlElement;
            // ReportServerUrl must take ReportViewerLink, replacing the viewer address it started
            // with.
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportViewerLink));

            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/WebRep.TokenManager.Login.Properties.Settings/setting[@name='WebRep_TokenManager_Login_TokenManager_TokenManager']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repViewConfig.TokenMgrLink));

        }

        /// <summary>
        /// Same two values, starting from a bare configuration element: appSettings,
        /// applicationSettings, the login settings group and its value element must all be created.
        /// </summary>
        [Test]
        public void CanMakeLoginConfigChangesIfSettingsNotExist()
        {
            string sXml = "<?xml version=\"1.0\"?><configuration></configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(sXml));

            TalviVelReportsConfig repViewConfig = new TalviVelReportsConfig(xDoc);
            repViewConfig.TokenMgrLink = "http://tokenmgrlink";
            repViewConfig.ReportViewerLink = "http://gsLoginRepViewRef";

            repViewConfig.MakeLoginConfigChanges();

            XmlElement xElem;
            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='ReportServerUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repViewConfig.ReportViewerLink));

            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/WebRep.TokenManager.Login.Properties.Settings/setting[@name='WebRep_TokenManager_Login_TokenManager_TokenManager']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repViewConfig.TokenMgrLink));

        }

        /// <summary>
        /// MakeLoaderOrTokenMgrConfigChanges rewrites one appSettings entry,
        /// DatabaseConnectionString. That entry uses server, database, uid and pwd keywords rather
        /// than the Data Source style of the viewer connection string.
        /// </summary>
        [Test]
        public void CanMakeLoaderOrTokenMgrConfigChangesIfSettingsExist()
        {
            // The starting value uses integrated security. With SqlWinAuth false below, it must be
            // replaced by a SQL-login string.
            string sXml = "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"DatabaseConnectionString\" value=\"server=(localhost);database=VaultReporting;Integrated Security=SSPI;\" /></appSettings></configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(sXml));

            TalviVelReportsConfig repViewConfig = new TalviVelReportsConfig(xDoc);
            // SqlWinAuth false selects the login-and-password form, so DatabaseLoginID and
            // DatabaseLoginPassword must appear in the result.
            repViewConfig.SqlWinAuth = false;
            repViewConfig.DatabaseServer = "local";
            repViewConfig.DatabaseName = "localDB";
            repViewConfig.DatabaseLoginID = "sa";
            repViewConfig.DatabaseLoginPassword = "password";
            repViewConfig.MakeLoaderOrTokenMgrConfigChanges();

            {
                XmlElement xElem;
                xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='DatabaseConnectionString']") as XmlElement;
                // Worked example: server local, database localDB, login sa and password password
                // give exactly this string, with no trailing semicolon and no integrated security
                // part.
                Assert.That(xElem.GetAttribute("value"), Is.EqualTo("server=local;database=localDB;uid=sa;pwd=password"));
            }

        }

        /// <summary>
        /// appSettings exists but is empty, so the DatabaseConnectionString add element must be
        /// created inside it.
        /// </summary>
        [Test]
        public void CanMakeLoaderOrTokenMgrConfigChangesIfSettingsNotExist()
        {
            string sXml = "<?xml version=\"1.0\"?><configuration><appSettings></appSettings></configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(sXml));

            TalviVelReportsConfig repViewConfig = new TalviVelReportsConfig(xDoc);
            repViewConfig.SqlWinAuth = false;
            repViewConfig.DatabaseServer = "local";
            repViewConfig.DatabaseName = "localDB";
            repViewConfig.DatabaseLoginID = "sa";
            repViewConfig.DatabaseLoginPassword = "password";
            repViewConfig.MakeLoaderOrTokenMgrConfigChanges();

            {
                XmlElement xElem;
                xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='DatabaseConnectionString']") as XmlElement;
                Assert.That(xElem.GetAttribute("value"), Is.EqualTo("server=local;database=localDB;uid=sa;pwd=password"));
            }

        }

        /// <summary>
        /// This test exercises the XML parser, not the config class. The string opens configuration
        /// and never closes it, so XmlDocument.Load throws XmlException at end of input, before any
        /// TalviVelReportsConfig could be built from it.
        /// </summary>
        [Test]
        public void CannotLoadInvalidXml()
        {
            string sXml = "<?xml version=\"1.0\"?><configuration><appSettings></appSettings>";

            XmlDocument xDoc = new XmlDocument();
            Assert.Throws(typeof(XmlException), delegate
            {
                xDoc.Load(new StringReader(sXml));
            });
        }

        /// <summary>
        /// MakeRepSubConfigChanges rewrites the subscription configuration. The 2005 reference key
        /// and both 2010 application settings take ReportingSubServiceLink, the RS keys take the
        /// credentials, and the connection string follows SqlWinAuth.
        /// </summary>
        [Test]
        public void CanMakeRepSubConfigChangesIfSettingsExist()
        {
            string sXml = "<?xml version=\"1.0\"?><configuration>";
            sXml += "<connectionStrings>";
            // The starting connection string differs from the expected result in server, catalog
            // and password. The value must be rebuilt from the properties, not patched.
            sXml += "<add name=\"ConfigurationDatabase\" connectionString=\"Data Source(local);Initial Catalog=MumbaiQW2;Persist Security Info=True;User ID=sa;Password=sa\"/>";
            sXml += "</connectionStrings>";
            // authentication sits at the configuration root and is already Windows. The assertion
            // reads system.web/authentication, so the checked mode is whatever the rewrite puts
            // under system.web.
            sXml += "<authentication mode=\"Windows\"/>";
            sXml += "<appSettings>";
            sXml += "<add key=\"BackupRecoveryUrl\" value=\"http://localhost/Login/main.aspx?tab=BackupRecovery\" />";
            sXml += "<add key=\"AdministrationUrl\" value=\"http://localhost/Login/main.aspx?tab=Administration\" />";
            sXml += "<add key=\"WebReference.ReportService2005\" value=\"http://localhost/ReportServer/ReportService2005.asmx\"/>";
            sXml += "<add key=\"ReportDirectory\" value=\"TalviVelReports\"/>";
            sXml += "<add key=\"RSusername\" value=\"\"/>";
            sXml += "<add key=\"RSpassword\" value=\"\"/>";
            sXml += "<add key=\"RSdomain\" value=\"\"/>";
            sXml += "</appSettings>";
            sXml += "<applicationSettings>";
            // Two settings groups hold the same service address under different names. Each must
            // be updated, not just the first match.
            sXml += "<ReportSubscription.Properties.Settings>";
            sXml += "<setting name=\"ReportSubscription_WebReference_ReportingService2010\" serializeAs=\"String\">";
            sXml += "<value>http://localhost:80/ReportServer/ReportService2010.asmx</value>";
            sXml += "</setting>";
            sXml += "</ReportSubscription.Properties.Settings>";
            sXml += "<ReportSubscriptionWebApp.Properties.Settings>";
            sXml += "<setting name=\"ReportSubscriptionWebApp_WebReference_ReportingService2010\" serializeAs=\"String\">";
            sXml += "<value>http://localhost:80/ReportServer/ReportService2010.asmx</value>";
            sXml += "</setting>";
            sXml += "</ReportSubscriptionWebApp.Properties.Settings>";
            sXml += "</applicationSettings>";
            sXml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(sXml));

            TalviVelReportsConfig repSubConfig = new TalviVelReportsConfig(xDoc);
            // SqlWinAuth false with WebWinAuth true: a SQL login for the database, and Windows
            // authentication with role-based access on the web side.
            repSubConfig.SqlWinAuth = false;
            repSubConfig.WebWinAuth = true;
            repSubConfig.ReportSubInstall = true;
            repSubConfig.IntegrateWithWebCC = true;
            repSubConfig.DatabaseServer = "local";
            repSubConfig.DatabaseName = "localDB";
            repSubConfig.DatabaseLoginID = "sa";
            repSubConfig.DatabaseLoginPassword = "password";
            repSubConfig.UserName = "testUser";
            repSubConfig.Password = "testPassword";
            repSubConfig.Domain = "domain";
            repSubConfig.ReportingSubServiceLink = "http://gsRepViewRepServRef";
            repSubConfig.BackupConsoleLink = "http://gszBackupConsoleURL";
            repSubConfig.WebCCLink = "http://gszWebCCURL";
            repSubConfig.ReportUserGroup = "UserGroup";

            repSubConfig.MakeRepSubConfigChanges();

            XmlElement xElem;
            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='WebReference.ReportService2005']") as XmlElement;
            // The key named after 2005 must receive the same ReportingSubServiceLink value as the
            // two 2010 settings.
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.ReportingSubServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/ReportSubscription.Properties.Settings/setting[@name='ReportSubscription_WebReference_ReportingService2010']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repSubConfig.ReportingSubServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/ReportSubscriptionWebApp.Properties.Settings/setting[@name='ReportSubscriptionWebApp_WebReference_ReportingService2010']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repSubConfig.ReportingSubServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSusername']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.UserName));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSpassword']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.Password));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSdomain']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.Domain));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authentication") as XmlElement;
            Assert.That(xElem.GetAttribute("mode"), Is.EqualTo("Windows"));

            xElem = xDoc.SelectSingleNode("//configuration/connectionStrings/add[@name='ConfigurationDatabase']") as XmlElement;
            // Worked example for a SQL login: server local, catalog localDB, login sa and password
            // password give this string. The viewer tests, with integrated security, expect a
            // shorter string ending in Integrated Security=SSPI;.
            Assert.That(xElem.GetAttribute("connectionString"), Is.EqualTo("Data Source=local;Initial Catalog=localDB;Persist Security Info=True;User ID=sa;Password=password"));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='BackupRecoveryUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.BackupConsoleLink + "Pages/Main/Dashboard.aspx?nodeid=DASHBOARD"));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='AdministrationUrl']") as XmlElement;
            // The subscription AdministrationUrl appends the account management page, while the
            // viewer rewrite appends user management. The two Make methods produce different
            // results for the same WebCCLink.
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.WebCCLink + "Pages/Main/accountManagement.aspx"));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/allow") as XmlElement;
            // With ReportUserGroup "UserGroup", roles must read "Administrators,UserGroup".
            // Because WebWinAuth is true, a deny element with users "*" must follow.
            Assert.That(xElem.GetAttribute("roles"), Is.EqualTo("Administrators" + "," + repSubConfig.ReportUserGroup));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/deny") as XmlElement;
            Assert.That(xElem.GetAttribute("users"), Is.EqualTo("*"));

        }

        /// <summary>
        /// Same subscription expectations from a document holding only an empty appSettings.
        /// connectionStrings, system.web and both application settings groups must be created.
        /// </summary>
        [Test]
        public void CanMakeRepSubConfigChangesIfSettingsNotExist()
        {
            string sXml = "<?xml version=\"1.0\"?><configuration><appSettings></appSettings></configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(sXml));

            TalviVelReportsConfig repSubConfig = new TalviVelReportsConfig(xDoc);
            repSubConfig.SqlWinAuth = false;
            repSubConfig.WebWinAuth = true;
            repSubConfig.ReportSubInstall = true;
            repSubConfig.IntegrateWithWebCC = true;
            repSubConfig.DatabaseServer = "local";
            repSubConfig.DatabaseName = "localDB";
            repSubConfig.DatabaseLoginID = "sa";
            repSubConfig.DatabaseLoginPassword = "password";
            repSubConfig.UserName = "testUser";
            repSubConfig.Password = "testPassword";
            repSubConfig.Domain = "domain";
            repSubConfig.ReportingSubServiceLink = "http://gsRepViewRepServRef";
            repSubConfig.BackupConsoleLink = "http://gszBackupConsoleURL";
            repSubConfig.WebCCLink = "http://gszWebCCURL";
            // "Usergroup" here must produce roles "Administrators,Usergroup".
            repSubConfig.ReportUserGroup = "Usergroup";

            repSubConfig.MakeRepSubConfigChanges();

            XmlElement xElem;
            // Finding the entry at all proves it was created: if it were missing, GetAttribute
            // would throw NullReferenceException before the comparison ran.
            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='WebReference.ReportService2005']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.ReportingSubServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/ReportSubscription.Properties.Settings/setting[@name='ReportSubscription_WebReference_ReportingService2010']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repSubConfig.ReportingSubServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/applicationSettings/ReportSubscriptionWebApp.Properties.Settings/setting[@name='ReportSubscriptionWebApp_WebReference_ReportingService2010']" + "/value") as XmlElement;
            Assert.That(xElem.InnerText, Is.EqualTo(repSubConfig.ReportingSubServiceLink));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSusername']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.UserName));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSpassword']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.Password));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='RSdomain']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.Domain));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authentication") as XmlElement;
            Assert.That(xElem.GetAttribute("mode"), Is.EqualTo("Windows"));

            xElem = xDoc.SelectSingleNode("//configuration/connectionStrings/add[@name='ConfigurationDatabase']") as XmlElement;
            Assert.That(xElem.GetAttribute("connectionString"), Is.EqualTo("Data Source=local;Initial Catalog=localDB;Persist Security Info=True;User ID=sa;Password=password"));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='BackupRecoveryUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.BackupConsoleLink + "Pages/Main/Dashboard.aspx?nodeid=DASHBOARD"));

            xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='AdministrationUrl']") as XmlElement;
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo(repSubConfig.WebCCLink + "Pages/Main/accountManagement.aspx"));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/allow") as XmlElement;
            Assert.That(xElem.GetAttribute("roles"), Is.EqualTo("Administrators" + "," + repSubConfig.ReportUserGroup));

            xElem = xDoc.SelectSingleNode("//configuration/system.web/authorization/deny") as XmlElement;
            Assert.That(xElem.GetAttribute("users"), Is.EqualTo("*"));
        }

    }
}
