using System.Xml;

/*  
Namespace:  ConfigFileUpgradeLibrary

This class provides the methods to modify the config.xml DatabaseConnection tag that defines the session timeout value.
*/

namespace ConfigFileUpgradeLibrary
{
    public class EDPMConsole
    {
        /// <summary>
        /// This is null until initXmlFile runs, which each public method calls first.
        /// </summary>
        WebSettingsConfig configSettings; 

        XmlDocument doc = new XmlDocument();

        /// <summary>
        /// Default Constructor that does nothing but set up the necessary
        ///     inheritence between parent and child classes
        /// </summary>
        public EDPMConsole()
        {
        }

        /// <summary>
        /// This function allows the xml file configuration to be loaded into the class and
        /// calls the webSettingsConfig class and updates the dashboard object configSettings
        /// </summary>
        /// <param name="fileName"> name of the xml file to be loaded into configSettings</param>
        private void initXmlFile(string fileName)
        {
            FileSanitization sanitization = new FileSanitization();
            // The file is rewritten on disk before Load reads it, so sanitizing must come first.
            sanitization.SanitizeInvalidNamespace(fileName);
            doc.XmlResolver = null;
            doc.Load(fileName);
            // A new WebSettingsConfig is built from the freshly loaded document on every call, so
            // nothing carries over between files.
            configSettings = new WebSettingsConfig(doc);
        }

        /// <summary>
        /// This function updates the timeout value by updating the DatabaseConnectionTimeout field
        ///     in the config file with a value of 60 seconds.
        /// </summary>
        /// <param name="fileName">xml file you wish to modify</param>
        public void updateTimeoutValue(string fileName)
        {
            initXmlFile(fileName);
            // RetryTimeout must be set before UpdateDatabaseConnectionRetryTimeout runs.
            configSettings.RetryTimeout = 60;
            configSettings.UpdateDatabaseConnectionRetryTimeout();
            doc.Save(fileName);
        }

        /// <summary>
        /// This function adds entries for the local administrators to the Ldap groups of the access control,
        /// then saves the file.
        /// </summary>
        /// <param name="fileName">xml file you wish to modify</param>
        public void addLocalAdministratorsToLdapGroups(string fileName)
        {
            initXmlFile(fileName);
            configSettings.AddLocalAdministratorsToLdapGroups();
            doc.Save(fileName);
        }
    }
}
