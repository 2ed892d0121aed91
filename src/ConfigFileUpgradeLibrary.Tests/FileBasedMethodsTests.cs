/*
 * Writes XML config text to temporary files, calls a public file-based method of the library on
 * each path as an installer would, then reloads the file from disk and checks its nodes and
 * attributes with XPath. Most tests start from the shared WebConfig sample, some with a default
 * namespace added to its root, while a few write a smaller document of their own. Each file
 * created goes into the files list, and the teardown deletes those paths after each test. Most
 * calls are expected to return a count of 1; one returns a bool, and two return nothing that is
 * checked.
 */
namespace ConfigFileUpgradeLibrary.Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using NUnit.Framework;

    /// <summary>
    /// Calls the public file-based methods as an installer does, with a config file's path and strings,
    /// and checks the file on disk afterwards.
    /// </summary>
    [TestFixture]
    public class FileBasedMethodsTests
    {
        /// <summary>
        /// Default namespace attribute, leading space included, that WriteWebConfig splices into
        /// the root tag. The tests that use it check that the methods still find nodes with
        /// unprefixed XPath such as //configuration/appSettings, which matches nothing while the
        /// root and its descendants sit in a namespace.
        /// </summary>
        private const string VisualStudioNamespace = @" xmlns=""http://schemas.microsoft.com/.NET/Configuration/V2.0""";

        /// <summary>
        /// Holds one instance of each section the tests touch: the Logging section and its
        /// declaration, the LogLocation app setting, an empty connectionStrings, one comment, the
        /// endpoint, certificate, remoting client and nlog target, and an assemblyBinding in its
        /// own namespace. The bare &lt;configuration&gt; tag must stay written exactly so, because
        /// WriteWebConfig replaces that text.
        /// </summary>
        private const string WebConfig = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""Logging"" type=""TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, Old.dll"" />
  </configSections>
  <Logging enabled=""true"" logPath=""C:\OldLogs"" minLevel=""Info"" archiveEnabled=""true"" />
  <appSettings>
    <add key=""LogLocation"" value=""C:\OldLogs"" />
  </appSettings>
  <connectionStrings />
  <!-- remove on upgrade -->
  <TalviVelRestService ApiUrl=""http://old/api"" />
  <Quartz.NET quartz.scheduler.instanceName=""Scheduler"" quartz.dataSource.default.connectionString=""old"" />
  <Plugins><Authentication><Plugin name=""LdapByGroup""><domain groups=""Domain Admins"" /></Plugin></Authentication></Plugins>
  <system.web>
    <compilation debug=""false"" />
  </system.web>
  <system.diagnostics><switches><add name=""UI.TraceLevel"" value=""1"" /></switches></system.diagnostics>
  <system.serviceModel>
    <client><endpoint name=""SoapApi"" address=""http://old/soap"" /></client>
    <behaviors><endpointBehaviors><behavior name=""hiveEndpointBehavior""><clientCredentials>
      <clientCertificate storeLocation=""LocalMachine"" storeName=""My"" x509FindType=""FindBySubjectName"" findValue=""old"" />
    </clientCredentials></behavior></endpointBehaviors></behaviors>
  </system.serviceModel>
  <system.runtime.remoting><application>
    <channels />
    <client url=""tcp://old:1""><wellknown type=""Old"" url=""tcp://old:1/PropagationRmt"" /></client>
  </application></system.runtime.remoting>
  <nlog><targets><target name=""mail"" fileName=""C:\OldLogs\mail.log"" to=""old@example.com"" /></targets></nlog>
  <runtime>
    <assemblyBinding xmlns=""urn:schemas-microsoft-com:asm.v1""><dependentAssembly /></assemblyBinding>
  </runtime>
</configuration>";

        /// <summary>
        /// NUnit shares one fixture instance across tests by default, so the list keeps paths from
        /// earlier tests; File.Delete does nothing for a path that no longer exists, so later
        /// teardowns pass over them.
        /// </summary>
        private List<string> files = new List<string>();

        /// <summary>
        /// Runs after each test, whether it passed or failed, and deletes every path that WriteFile
        /// recorded.
        /// </summary>
        [TearDown]
        public void DeleteFiles()
        {
            files.ForEach(File.Delete);
        }

        private string WriteFile(string xml)
        {
            // GetTempFileName creates a unique empty file. Recording the path before writing means
            // the teardown removes the file even if the write fails.
            string fileName = Path.GetTempFileName();
            files.Add(fileName);
            File.WriteAllText(fileName, xml);
            return fileName;
        }

        private string WriteWebConfig(string rootAttributes = "")
        {
            // rootAttributes goes just before the closing bracket of the root tag, so it must
            // start with a space. With the default empty string the sample is written unchanged;
            // with VisualStudioNamespace the root becomes <configuration xmlns="...">.
            return WriteFile(WebConfig.Replace("<configuration>", "<configuration" + rootAttributes + ">"));
        }

        /// <summary>
        /// A fresh load from disk, so the assertions see what the method saved rather than any
        /// document it held in memory.
        /// </summary>
        private XmlDocument Load(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            return doc;
        }

        private string Attribute(string fileName, string xpath, string attribute)
        {
            // Takes the first node the XPath matches. GetAttribute returns an empty string for a
            // missing attribute, and a path that matches nothing gives null, so the call throws
            // NullReferenceException and the test fails.
            return ((XmlElement)Load(fileName).SelectSingleNode(xpath)).GetAttribute(attribute);
        }

        [Test]
        public void AppSettingsAppliesQueuedInstallShieldUpdatesToTheFile()
        {
            string file = WriteWebConfig();
            AppSettings appSettings = new AppSettings();
            // Each argument carries a NUL character followed by junk. The assertion at the end
            // expects InstallDirectory to be stored with the path and without the junk after the
            // NUL.
            appSettings.AddUpdatesToUpdateList("AddAppSetting\0", "InstallDirectory\0junk", "C:\\Program Files\\TalviVel\0junk");
            // Queues the deletion of the sample's existing LogLocation setting, with an empty
            // value.
            appSettings.AddUpdatesToUpdateList("DeleteAppSetting", "LogLocation", "");

            // Two updates were queued, yet the expected count is 1.
            Assert.AreEqual(1, appSettings.ApplyUpdatesInFutureUpdatesList(file));

            Assert.AreEqual(@"C:\Program Files\TalviVel", new AppSettings().GetAppSettingValue(file, "InstallDirectory"));
            // An empty string is the value expected back for a key that is no longer in the file.
            Assert.AreEqual("", new AppSettings().GetAppSettingValue(file, "LogLocation"));
        }

        [Test]
        public void BackupConsoleAddsXhtmlConformanceToAnOlderVersionsFile()
        {
            string file = WriteWebConfig();
            // The sample has no xhtmlConformance element, so the assertion that follows shows that
            // this call, given the number 6700000, created it under system.web.
            Assert.AreEqual(1, new BackupConsole().UpgradeConfigFile(file, 6700000));
            Assert.AreEqual("Legacy", Attribute(file, "/configuration/system.web/xhtmlConformance", "mode"));
        }

        [Test]
        public void BackupConsoleUpdatesSessionStateInTheFile()
        {
            string file = WriteWebConfig();
            // The sample has no sessionState element, so mode InProc in the saved file comes from
            // this call.
            Assert.AreEqual(1, new BackupConsole().UpdateSessionStateSettings(file));
            Assert.AreEqual("InProc", Attribute(file, "/configuration/system.web/sessionState", "mode"));
        }

        [Test]
        public void BackupConsoleTurnsOffCustomErrorsForTheRestoreWebServiceInTheFile()
        {
            string file = WriteWebConfig();
            // The expected customErrors element sits inside a location element for the restore
            // service's path, so it does not change the settings of the rest of the site.
            Assert.AreEqual(1, new BackupConsole().ApplyTurnOffCustomErrorsForRestoreWebService(file));
            Assert.AreEqual("Off", Attribute(file,
                "/configuration/location[@path='Pages/Wizards/RestoreWizardPages/Restore.asmx']/system.web/customErrors", "mode"));
        }

        [Test]
        public void BackupConsoleThrowsForAMissingOrMalformedFile()
        {
            // Appending .missing to a new temp file name gives a path that does not exist. The
            // temp file that WriteFile created is still recorded, so it is deleted.
            Assert.Throws<FileNotFoundException>(() => new BackupConsole().UpdateSessionStateSettings(WriteFile("") + ".missing"));
            // Unclosed elements are not well-formed XML, so the call is expected to throw
            // XmlException.
            Assert.Throws<XmlException>(() => new BackupConsole().UpdateSessionStateSettings(WriteFile("<configuration><system.web>")));
        }

        [Test]
        public void BrandingConfigAddsTheProductNameToTheFile()
        {
            // A document whose root is not configuration. The method is expected to add a
            // PortalProductName element holding the given name under BrandingInfo.
            string file = WriteFile("<BrandingInfo><CompanyName>TalviVel</CompanyName></BrandingInfo>");
            Assert.AreEqual(1, new BrandingConfig().AddDefaultPortalProductNameField(file, "Portal"));
            Assert.AreEqual("Portal", Load(file).SelectSingleNode("//BrandingInfo/PortalProductName").InnerText);
        }

        [Test]
        public void EDPMConsoleUpdatesTheRetryTimeoutInTheFile()
        {
            string file = WriteWebConfig(VisualStudioNamespace);
            // The return value is not checked, only the file. The sample has no
            // DatabaseConnectionRetryTimeoutInSecond setting, so a value of 60 shows that the
            // method added it.
            new EDPMConsole().updateTimeoutValue(file);
            Assert.AreEqual("60", Attribute(file, "//configuration/appSettings/add[@key='DatabaseConnectionRetryTimeoutInSecond']", "value"));
        }

        [Test]
        public void EDPMConsoleAddsLocalAdministratorsToTheLdapGroupsInTheFile()
        {
            string file = WriteWebConfig(VisualStudioNamespace);
            new EDPMConsole().addLocalAdministratorsToLdapGroups(file);
            // Administrators is appended after a comma and a space to the existing Domain Admins.
            Assert.AreEqual("Domain Admins, Administrators", Attribute(file, "//configuration/Plugins/Authentication/Plugin/domain", "groups"));

            // an empty group list gets the group alone
            file = WriteFile(WebConfig.Replace(@"groups=""Domain Admins""", @"groups="""""));
            new EDPMConsole().addLocalAdministratorsToLdapGroups(file);
            Assert.AreEqual("Administrators", Attribute(file, "//configuration/Plugins/Authentication/Plugin/domain", "groups"));
        }

        [Test]
        public void EDPMDashboardWritesTheOffsiteProtectionURLsToTheFile()
        {
            string file = WriteWebConfig();
            // This method reports success as a bool rather than a count. The sample has no
            // OffsiteProtectionEnabledSupportUrl setting, so the method is expected to add it with
            // a fixed value.
            Assert.IsTrue(new EDPMDashboard().upgradeForOffsiteProtectionURLs(file));
            Assert.AreEqual("http://Cancelcloudconnected.edpm.lanviro.com",
                Attribute(file, "//configuration/appSettings/add[@key='OffsiteProtectionEnabledSupportUrl']", "value"));
        }

        [Test]
        public void LogSettingsAddsLogSettingsToTheFile()
        {
            // A minimal file with neither configSections nor a Logging element, so the method must
            // create both the section declaration and the element.
            string file = WriteFile("<configuration><appSettings /></configuration>");
            Assert.AreEqual(1, new LogSettings().AddLogSettings(file, @"D:\Logs", "Web.dll"));
            Assert.AreEqual(@"D:\Logs", Attribute(file, "//configuration/Logging", "logPath"));
            // Only the end of the section type is checked: it should end with the assembly name
            // from the last argument, after a comma and a space.
            Assert.That(Attribute(file, "//configuration/configSections/section[@name='Logging']", "type"), Does.EndWith(", Web.dll"));
        }

        [Test]
        public void LogSettingsUpdatesLogSettingsInTheFile()
        {
            string file = WriteWebConfig();
            // The sample already declares the Logging section with another assembly and has
            // another logPath, so both values are expected to be replaced, not duplicated.
            Assert.AreEqual(1, new LogSettings().UpdateLogSettings(file, @"D:\Logs", "Web.dll"));
            Assert.AreEqual(@"D:\Logs", Attribute(file, "//configuration/Logging", "logPath"));
            Assert.That(Attribute(file, "//configuration/configSections/section[@name='Logging']", "type"), Does.EndWith(", Web.dll"));
        }

        [Test]
        public void LogSettingsCleansUpTheLogLocationInAFileWithTheDefaultNamespace()
        {
            string file = WriteWebConfig(VisualStudioNamespace);
            // The second argument names the app setting key to remove. The test expects the add
            // element to be gone from the namespaced file.
            Assert.AreEqual(1, new LogSettings().CleanupLogLocation(file, "LogLocation"));
            Assert.IsNull(Load(file).SelectSingleNode("//configuration/appSettings/add[@key='LogLocation']"));
        }

        [Test]
        public void LogSettingsUpdatesASystemDiagnosticsSwitchInAFileWithTheDefaultNamespace()
        {
            string file = WriteWebConfig(VisualStudioNamespace);
            // The UI.TraceLevel switch holds 1 in the sample and is expected to hold 4 afterwards.
            Assert.AreEqual(1, new LogSettings().UpdateSystemDiagnostics(file, "UI.TraceLevel", "4"));
            Assert.AreEqual("4", Attribute(file, "//configuration/system.diagnostics/switches/add[@name='UI.TraceLevel']", "value"));
        }

        [Test]
        public void LogSettingsCleansUpSystemDiagnosticsInTheFile()
        {
            string file = WriteWebConfig();
            // The whole system.diagnostics element is expected to be removed, not just its
            // switches.
            Assert.AreEqual(1, new LogSettings().CleanupSystemDiagnostics(file));
            Assert.IsNull(Load(file).SelectSingleNode("//configuration/system.diagnostics"));
        }

        [Test]
        public void PortalConfigAddsAConnectionStringToAFileWithTheDefaultNamespace()
        {
            string file = WriteWebConfig(VisualStudioNamespace);
            // The sample's connectionStrings element is empty, so a Portal entry with this
            // connection string has to be added.
            Assert.AreEqual(1, new PortalConfig().AddOrUpdateConnectionString(file, "Portal", "Data Source=db;Initial Catalog=Portal", "System.Data.SqlClient"));

            XmlDocument doc = Load(file);
            // An empty NamespaceURI means the saved root no longer carries the default namespace
            // that WriteWebConfig gave it.
            Assert.AreEqual("", doc.DocumentElement.NamespaceURI);
            Assert.AreEqual("Data Source=db;Initial Catalog=Portal",
                ((XmlElement)doc.SelectSingleNode("//configuration/connectionStrings/add[@name='Portal']")).GetAttribute("connectionString"));
            // a namespace declared deeper in the file stays
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            // XPath 1.0 has no default namespace for unprefixed names, so the nested
            // assemblyBinding namespace can only be queried through a prefix bound in a namespace
            // manager.
            nsmgr.AddNamespace("asm", "urn:schemas-microsoft-com:asm.v1");
            Assert.IsNotNull(doc.SelectSingleNode("//configuration/runtime/asm:assemblyBinding/asm:dependentAssembly", nsmgr));
        }

        [Test]
        public void PortalConfigSetsTheSoapApiEndpointAddressInTheFile()
        {
            string file = WriteWebConfig();
            // The first argument selects the endpoint by name; the address is expected to change
            // from the sample's value to the new one.
            Assert.AreEqual(1, new PortalConfig().SetEndPointAddressForSoapApi(file, "SoapApi", "http://new/soap"));
            Assert.AreEqual("http://new/soap", Attribute(file, "//configuration/system.serviceModel/client/endpoint", "address"));
        }

        [Test]
        public void PortalConfigSetsTheRestApiUrlInTheFile()
        {
            string file = WriteWebConfig();
            // The ApiUrl attribute of the sample's rest service element is expected to change to
            // the new value.
            Assert.AreEqual(1, new PortalConfig().SetAPIURLForRestApi(file, "http://new/api"));
            Assert.AreEqual("http://new/api", Attribute(file, "//configuration/TalviVelRestService", "ApiUrl"));
        }

        [Test]
        public void PortalConfigUpdatesTheQuartzConnectionStringInTheFile()
        {
            string file = WriteWebConfig();
            // Scheduler matches the sample's instanceName. Only the data source's connection
            // string attribute is checked afterwards.
            Assert.AreEqual(1, new PortalConfig().UpdateQuartzConnectionString(file, "Scheduler", "Data Source=db"));
            Assert.AreEqual("Data Source=db", Attribute(file, "//configuration/Quartz.NET", "quartz.dataSource.default.connectionString"));
        }

        [Test]
        public void PortalConfigUpdatesTheHiveClientCertificateInTheFile()
        {
            string file = WriteWebConfig();
            // Only findValue is asserted. The store location, store name and find type are passed
            // in but not checked.
            Assert.AreEqual(1, new PortalConfig().UpdateClientCertificateInHiveEndpoint(file, "CurrentUser", "Root", "FindByThumbprint", "ab12"));
            // The // step searches through the nested behaviors, endpointBehaviors, behavior and
            // clientCredentials elements down to the certificate.
            Assert.AreEqual("ab12", Attribute(file, "//configuration/system.serviceModel//clientCertificate", "findValue"));
        }

        [Test]
        public void PortalConfigUpdatesTheLogLocationInTheFile()
        {
            string file = WriteWebConfig();
            // The expected result is the same logPath change that LogSettings.UpdateLogSettings
            // makes.
            Assert.AreEqual(1, new PortalConfig().UpdateLogLocation(file, @"D:\Logs"));
            Assert.AreEqual(@"D:\Logs", Attribute(file, "//configuration/Logging", "logPath"));
        }

        [Test]
        public void PortalConfigUpdatesAnNLogTargetOfTheFile()
        {
            string file = WriteWebConfig();
            // The two calls are separate loads and saves of the same file, so the second must keep
            // the first's change; both attributes are checked afterwards.
            Assert.AreEqual(1, new PortalConfig().UpdateNLogFileLocation(file, "mail", @"D:\Logs\mail.log"));
            Assert.AreEqual(1, new PortalConfig().UpdateNLogEmailDestination(file, "mail", "ops@example.com"));
            Assert.AreEqual(@"D:\Logs\mail.log", Attribute(file, "//configuration/nlog/targets/target", "fileName"));
            Assert.AreEqual("ops@example.com", Attribute(file, "//configuration/nlog/targets/target", "to"));
        }

        [Test]
        public void PortalConfigUpdatesAnNLogFileAndKeepsItsNamespace()
        {
            // The nlog root carries its own default namespace and is not named configuration. The
            // test expects that namespace to survive the save, so an unprefixed XPath such as
            // //target would not find the target in the result.
            string nlog = @"<nlog xmlns=""http://www.nlog-project.org/schemas/NLog.xsd""><targets><default-target-parameters keepFileOpen=""false"" />" +
                @"<target name=""file"" fileName=""C:\old.log"" archiveFileName=""C:\old.{#}.log"" /></targets></nlog>";
            string file = WriteFile(nlog);

            Assert.AreEqual(1, new PortalConfig().UpdateNLogFileLocationAndArchiveInNlog(file, "file", @"D:\app.log", @"D:\app.{#}.log"));

            // Reached by position rather than XPath because of the namespace: the first child of
            // nlog is targets, and its last child is the target that follows
            // default-target-parameters.
            XmlElement target = (XmlElement)Load(file).DocumentElement.FirstChild.LastChild;
            Assert.AreEqual("http://www.nlog-project.org/schemas/NLog.xsd", target.NamespaceURI);
            Assert.AreEqual(@"D:\app.log", target.GetAttribute("fileName"));
            Assert.AreEqual(@"D:\app.{#}.log", target.GetAttribute("archiveFileName"));
        }

        [Test]
        public void PortalConfigAddsOrUpdatesAttributesOfAnElementInTheFile()
        {
            string file = WriteWebConfig();
            // The list alternates names and values. Here debug replaces an existing attribute and
            // targetFramework adds a new one.
            ArrayList attributes = new ArrayList { "debug", "true", "targetFramework", "4.8" };
            Assert.AreEqual(1, new PortalConfig().AddOrUpdateAttributesInElement(file, "//configuration/system.web/compilation", attributes));
            Assert.AreEqual("true", Attribute(file, "//configuration/system.web/compilation", "debug"));
            Assert.AreEqual("4.8", Attribute(file, "//configuration/system.web/compilation", "targetFramework"));
        }

        [Test]
        public void PortalConfigRemovesAnElementFromTheFile()
        {
            string file = WriteWebConfig();
            // The element is chosen by its XPath together with an attribute name and value; the
            // sample has one endpoint, named SoapApi.
            Assert.AreEqual(1, new PortalConfig().RemoveElement(file, "//configuration/system.serviceModel/client/endpoint", "name", "SoapApi"));
            Assert.IsNull(Load(file).SelectSingleNode("//configuration/system.serviceModel/client/endpoint"));
        }

        [Test]
        public void PortalConfigRemovesACommentFromTheFile()
        {
            string file = WriteWebConfig();
            // comment() selects the comment directly under configuration. The sample holds exactly
            // one comment, so none should remain anywhere in the file.
            Assert.AreEqual(1, new PortalConfig().RemoveComment(file, "//configuration/comment()"));
            Assert.IsNull(Load(file).SelectSingleNode("//comment()"));
        }

        [Test]
        public void PortalConfigRemovesAnAttributeFromTheFile()
        {
            string file = WriteWebConfig();
            // debug is the attribute removed from compilation; HasAttribute is expected to report
            // false afterwards.
            Assert.AreEqual(1, new PortalConfig().RemoveAttribute(file, "//configuration/system.web/compilation", null, "debug"));
            Assert.IsFalse(((XmlElement)Load(file).SelectSingleNode("//configuration/system.web/compilation")).HasAttribute("debug"));
        }

        [Test]
        public void PortalConfigAddsAnElementToTheFile()
        {
            string file = WriteWebConfig();
            ArrayList attributes = new ArrayList { "maxRequestLength", "4096" };
            // The sample has no httpRuntime element, so the method is expected to append one under
            // system.web with maxRequestLength set to 4096.
            Assert.AreEqual(1, new PortalConfig().AddElement(file, "//configuration/system.web", "httpRuntime", attributes, null));
            Assert.AreEqual("4096", Attribute(file, "//configuration/system.web/httpRuntime", "maxRequestLength"));
        }

        [Test]
        public void PortalConfigRetrievesAnAttributeValueFromTheFile()
        {
            string file = WriteWebConfig();
            // Read only: finds the endpoint whose name attribute is SoapApi and returns its
            // address attribute as it stands in the sample.
            Assert.AreEqual("http://old/soap", new PortalConfig().RetrieveAttributeValue(file,
                "//configuration/system.serviceModel/client/endpoint", "name", "SoapApi", "address"));
        }

        [Test]
        public void PortalConfigAddsAnElementInANamespaceToTheFile()
        {
            string file = WriteWebConfig();
            ArrayList attributes = new ArrayList { "name", "Added" };
            // The parent XPath uses the asm prefix, bound to the namespace URI passed as the last
            // two arguments. The new element is expected in that namespace, as the later lookup
            // through the prefixed path shows.
            Assert.AreEqual(1, new PortalConfig().AddElementInConfigWithSetNamespace(file, "//configuration/runtime/asm:assemblyBinding",
                "dependentAssembly", attributes, "asm", "urn:schemas-microsoft-com:asm.v1"));

            XmlDocument doc = Load(file);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("asm", "urn:schemas-microsoft-com:asm.v1");
            // The name filter distinguishes the added element from the empty dependentAssembly
            // already in the sample.
            Assert.IsNotNull(doc.SelectSingleNode("//asm:assemblyBinding/asm:dependentAssembly[@name='Added']", nsmgr));
        }

        [Test]
        public void PortalConfigAddsAParentToAnExistingNodeInTheFile()
        {
            string file = WriteWebConfig();
            ArrayList attributes = new ArrayList { "path", "." };
            // The existing system.web is expected to be wrapped in a new location element with
            // path '.', keeping its children, which the compilation lookup under the new parent
            // checks.
            Assert.AreEqual(1, new PortalConfig().AddParentToExistingNode(file, "location", attributes, "//configuration/system.web"));
            Assert.IsNotNull(Load(file).SelectSingleNode("//configuration/location[@path='.']/system.web/compilation"));
        }

        [Test]
        public void PropagationClientPointsTheRemotingClientAtTheServerInAFileWithTheDefaultNamespace()
        {
            string file = WriteWebConfig(VisualStudioNamespace);
            // The expected url combines the given host and port with the PropagationRmt path,
            // replacing the sample's value.
            Assert.AreEqual(1, new PropagationClient().UpdateClientSettings(file, "localhost", "7788"));
            Assert.AreEqual("tcp://localhost:7788/PropagationRmt",
                Attribute(file, "//configuration/system.runtime.remoting/application/client/wellknown", "url"));
        }

        [Test]
        public void PropagationAddsTheTcpChannelToTheFile()
        {
            string file = WriteWebConfig();
            // The sample's channels element is empty; afterwards a channel with ref tcp and port
            // 16254 is expected inside it.
            Assert.AreEqual(1, new Propagation().UpdateChannelSettings(file));
            Assert.AreEqual("16254", Attribute(file, "/configuration/system.runtime.remoting/application/channels/channel[@ref='tcp']", "port"));
        }

        [Test]
        public void SharedConfigFileModificationsAddsSystemWebExtensionsToTheFile()
        {
            string file = WriteWebConfig();
            // The sample has no part of the system.web.extensions chain, so every level down to
            // jsonSerialization has to be created to hold maxJsonLength.
            Assert.AreEqual(1, new SharedConfigFileModifications().ApplyAddSystemWebExtentions(file));
            Assert.AreEqual("2000000", Attribute(file,
                "/configuration/system.web.extensions/scripting/webServices/jsonSerialization", "maxJsonLength"));
        }

        [Test]
        public void SharedConfigFileModificationsTurnsOffCustomErrorsForAPathInTheFile()
        {
            string file = WriteWebConfig();
            // The path argument becomes the location's path attribute, and customErrors is
            // expected to be turned off only inside that location.
            Assert.AreEqual(1, new SharedConfigFileModifications().ApplyTurnOffCustomErrors(file, "Api.asmx"));
            Assert.AreEqual("Off", Attribute(file, "/configuration/location[@path='Api.asmx']/system.web/customErrors", "mode"));
        }

        [Test]
        public void UniqueConfigFunctionCallsAddsHttpHandlersToAFileWithTheDefaultNamespace()
        {
            string file = WriteWebConfig(VisualStudioNamespace);
            UniqueConfigFunctionCalls calls = new UniqueConfigFunctionCalls();
            // Two handlers are added to the same file in turn; the second call also takes a
            // validate value. Each add element is told apart by its type attribute in the checks
            // below.
            Assert.AreEqual(1, calls.AddhttpHandlerToFile(file, "Handler", "*.axd", "GET"));
            Assert.AreEqual(1, calls.AddhttpHandlerToFileWithValidation(file, "Checked", "false", "*.ashx", "*"));

            Assert.AreEqual("GET", Attribute(file, "//configuration/system.web/httpHandlers/add[@type='Handler']", "verb"));
            Assert.AreEqual("false", Attribute(file, "//configuration/system.web/httpHandlers/add[@type='Checked']", "validate"));
        }

        [Test]
        public void UniqueConfigFunctionCallsAddsAnHttpHandlerRemovalToAFileWithTheDefaultNamespace()
        {
            string file = WriteWebConfig(VisualStudioNamespace);
            // A remove entry for the given path and verb is expected under httpHandlers.
            Assert.AreEqual(1, new UniqueConfigFunctionCalls().AddhttpHandlerRemovalToFile(file, "*.asmx", "*"));
            Assert.AreEqual("*", Attribute(file, "//configuration/system.web/httpHandlers/remove[@path='*.asmx']", "verb"));
        }
    }
}
