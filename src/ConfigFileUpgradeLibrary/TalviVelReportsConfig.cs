using System;
using System.Xml;

/*  
Namespace:  ConfigFileUpgradeLibrary

This class provides the methods that write the installer's settings into the web.config files
of the TalviVel Reports applications: the report viewer, the report subscription, the login,
the loader and the token manager.

*/

namespace ConfigFileUpgradeLibrary
{
    public class TalviVelReportsConfig
    {
        private const string AppSettingXPath = "//configuration/appSettings/add[@key='{0}']";
        private const string SettingValueXPath = "//configuration/applicationSettings/{0}/setting[@name='{1}']/value";
        private const string ConfigurationDatabaseXPath = "//configuration/connectionStrings/add[@name='ConfigurationDatabase']";
        private const string AuthorizationXPath = "//configuration/system.web/authorization";

        //XmlDocument of the web.config file that the Make... methods modify
        XmlDocument doc;

        //The installer's settings, which AddKeyValue sets from the installer properties
        public bool WebWinAuth { get; set; }
        public bool SqlWinAuth { get; set; }
        public bool IsUpgrade { get; set; }
        public bool IntegrateWithWebCC { get; set; }
        public bool ReportSubInstall { get; set; }
        public int PreviousVersion { get; set; }
        public string DatabaseServer { get; set; }
        public string DatabaseName { get; set; }
        public string DatabaseLoginID { get; set; }
        public string DatabaseLoginPassword { get; set; }
        public string TokenMgrLink { get; set; }
        public string ReportViewSubLink { get; set; }
        public string LoginLink { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        public string ReportingServiceLink { get; set; }
        public string ReportingSubServiceLink { get; set; }
        public string BackupConsoleLink { get; set; }
        public string WebCCLink { get; set; }
        public string ReportFolder { get; set; }
        public string ReportViewerLink { get; set; }
        public string ReportUserGroup { get; set; }

        /// <summary>
        ///     Default constructor, for collecting the installer's settings with AddKeyValue
        /// </summary>
        public TalviVelReportsConfig()
        {
        }

        /// <summary>
        ///     Constructor for the web.config document that the Make... methods modify
        /// </summary>
        /// <param name="doc">Input and output xml for the web.config file</param>
        public TalviVelReportsConfig(XmlDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            this.doc = doc;
        }

        /// <summary>
        /// Sets the setting that an installer property stands for
        /// </summary>
        /// <param name="key">Name of the installer property</param>
        /// <param name="value">Value of the installer property; only szRSDomain may be null</param>
        /// <exception cref="ArgumentException">Thrown for a null key, or a null value</exception>
        /// <exception cref="FormatException">Thrown if gnPrevVersion is not a number</exception>
        public void AddKeyValue(string key, string value)
        {
            if (key == null)
            {
                throw new ArgumentException("Key cannot be null.", "key");
            }
            if (value == null && key != "szRSDomain")
            {
                throw new ArgumentException("Value of " + key + " cannot be null.", "value");
            }

            switch (key)
            {
                case "NTLM Login": WebWinAuth = bool.Parse(value); break;
                case "gbNTAuth": SqlWinAuth = bool.Parse(value); break;
                case "gbIsUpgrade": IsUpgrade = bool.Parse(value); break;
                case "gbIntegrateWithWebCC": IntegrateWithWebCC = bool.Parse(value); break;
                case "gbInstall": ReportSubInstall = bool.Parse(value); break;
                case "gnPrevVersion": PreviousVersion = int.Parse(value); break;
                case "gszServerName": DatabaseServer = value; break;
                case "gszDBName": DatabaseName = value; break;
                case "gszLoginID": DatabaseLoginID = value; break;
                case "gszLoginPassword": DatabaseLoginPassword = value; break;
                case "gsRepViewTokManRef": TokenMgrLink = value; break;
                case "gsRepViewRepSubRef": ReportViewSubLink = value; break;
                case "gsRepViewLoginRef": LoginLink = value; break;
                case "szRSUsername": UserName = value; break;
                case "gsRepViewRSPassword": Password = value; break;
                case "szRSDomain": Domain = value; break;
                case "gsRepViewRepServRef": ReportingServiceLink = value; break;
                case "gsRepSubRepServRef": ReportingSubServiceLink = value; break;
                case "gszBackupConsoleURL": BackupConsoleLink = value; break;
                case "gszWebCCURL": WebCCLink = value; break;
                case "RS_FOLDER_NAME": ReportFolder = value; break;
                case "gsLoginRepViewRef": ReportViewerLink = value; break;
                case "gsReportUserGroup": ReportUserGroup = value; break;
            }
        }

        /// <summary>
        /// Writes the settings into the report viewer's web.config document
        /// </summary>
        public void MakeRepViewConfigChanges()
        {
            XMLConfigManager configManager = new XMLConfigManager(doc);

            SetAppSetting(configManager, "ReportSubscription", ReportViewSubLink);
            SetAppSetting(configManager, "SubscriptionUrl", ReportViewSubLink);
            SetAppSetting(configManager, "LoginUrl", WebWinAuth ? "/ReportViewer/NTLMLogin.aspx" : LoginLink);
            SetAppSetting(configManager, "WebRep.Reports.Viewer.ReportService.ReportingService", ReportingServiceLink);
            SetAppSetting(configManager, "WebRep.Reports.Viewer.ReportService.Reference", ReportingServiceLink);
            SetAppSetting(configManager, "ReportDirectory", ReportFolder);
            SetReportingServiceAccount(configManager);
            SetLinks(configManager, "Pages/Main/userManagement.aspx");
            SetSetting(configManager, "WebRep.Reports.Viewer.Properties.Settings", "WebRep_Reports_Viewer_ReportService_ReportExecutionService", ReportingServiceLink);
            SetSetting(configManager, "WebRep.Reports.Viewer.Properties.Settings", "WebRep_Reports_Viewer_TokenManager_TokenManager", TokenMgrLink);
            SetConfigurationDatabase(configManager);
            SetWebAuthentication(configManager);
        }

        /// <summary>
        /// Writes the settings into the report subscription's web.config document
        /// </summary>
        public void MakeRepSubConfigChanges()
        {
            XMLConfigManager configManager = new XMLConfigManager(doc);

            SetAppSetting(configManager, "WebReference.ReportService2005", ReportingSubServiceLink);
            SetReportingServiceAccount(configManager);
            SetLinks(configManager, "Pages/Main/accountManagement.aspx");
            SetSetting(configManager, "ReportSubscription.Properties.Settings", "ReportSubscription_WebReference_ReportingService2010", ReportingSubServiceLink);
            SetSetting(configManager, "ReportSubscriptionWebApp.Properties.Settings", "ReportSubscriptionWebApp_WebReference_ReportingService2010", ReportingSubServiceLink);
            SetConfigurationDatabase(configManager);
            SetWebAuthentication(configManager);
        }

        /// <summary>
        /// Writes the settings into the login's web.config document
        /// </summary>
        public void MakeLoginConfigChanges()
        {
            XMLConfigManager configManager = new XMLConfigManager(doc);

            SetAppSetting(configManager, "ReportServerUrl", ReportViewerLink);
            SetSetting(configManager, "WebRep.TokenManager.Login.Properties.Settings", "WebRep_TokenManager_Login_TokenManager_TokenManager", TokenMgrLink);
        }

        /// <summary>
        /// Writes the database connection into the loader's or the token manager's web.config document
        /// </summary>
        public void MakeLoaderOrTokenMgrConfigChanges()
        {
            XMLConfigManager configManager = new XMLConfigManager(doc);

            string connection = "server=" + DatabaseServer + ";database=" + DatabaseName + ";";
            connection += SqlWinAuth ? "Integrated Security=SSPI;" : "uid=" + DatabaseLoginID + ";pwd=" + DatabaseLoginPassword;
            SetAppSetting(configManager, "DatabaseConnectionString", connection);
        }

        private void SetAppSetting(XMLConfigManager configManager, string key, string value)
        {
            configManager.ModifyXMLNodeAttribute(string.Format(AppSettingXPath, key), "value", value, CreateMode.CreateIfNotExist);
        }

        private void SetSetting(XMLConfigManager configManager, string settingsSection, string name, string value)
        {
            configManager.ModifyXMLNodeValue(string.Format(SettingValueXPath, settingsSection, name), value, CreateMode.CreateIfNotExist);
        }

        /// <summary>
        /// Writes the account that the application uses with the reporting service
        /// </summary>
        private void SetReportingServiceAccount(XMLConfigManager configManager)
        {
            SetAppSetting(configManager, "RSusername", UserName);
            SetAppSetting(configManager, "RSpassword", Password);
            SetAppSetting(configManager, "RSdomain", Domain);
        }

        /// <summary>
        /// Writes the links to the backup console's dashboard and to the Web CentralControl's administration page
        /// </summary>
        private void SetLinks(XMLConfigManager configManager, string administrationPage)
        {
            SetAppSetting(configManager, "BackupRecoveryUrl", BackupConsoleLink + "Pages/Main/Dashboard.aspx?nodeid=DASHBOARD");
            SetAppSetting(configManager, "AdministrationUrl", WebCCLink + administrationPage);
        }

        /// <summary>
        /// Writes the connection string of the configuration database, with Windows or SQL database authentication
        /// </summary>
        private void SetConfigurationDatabase(XMLConfigManager configManager)
        {
            string connection = "Data Source=" + DatabaseServer + ";Initial Catalog=" + DatabaseName + ";";
            connection += SqlWinAuth ? "Integrated Security=SSPI;" : "Persist Security Info=True;User ID=" + DatabaseLoginID + ";Password=" + DatabaseLoginPassword;
            configManager.ModifyXMLNodeAttribute(ConfigurationDatabaseXPath, "connectionString", connection, CreateMode.CreateIfNotExist);
        }

        /// <summary>
        /// Windows authentication lets in the Administrators and the report user group and denies everybody else;
        /// Forms authentication leaves the login to the application and lets every user in.
        /// </summary>
        private void SetWebAuthentication(XMLConfigManager configManager)
        {
            configManager.ModifyXMLNodeAttribute("//configuration/system.web/authentication", "mode",
                WebWinAuth ? "Windows" : "Forms", CreateMode.CreateIfNotExist);

            configManager.RemoveXMLNode(AuthorizationXPath);
            if (WebWinAuth)
            {
                configManager.ModifyXMLNodeAttribute(AuthorizationXPath + "/allow", "roles", "Administrators," + ReportUserGroup, CreateMode.CreateIfNotExist);
                configManager.ModifyXMLNodeAttribute(AuthorizationXPath + "/deny", "users", "*", CreateMode.CreateIfNotExist);
            }
            else
            {
                configManager.ModifyXMLNodeAttribute(AuthorizationXPath + "/allow", "users", "*", CreateMode.CreateIfNotExist);
            }
        }
    }
}
