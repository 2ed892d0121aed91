using System;
using System.Xml;

namespace ConfigFileUpgradeLibrary
{
    /// <summary>
    /// This class contains the settings of the EDPM console's web.config file that the upgrade changes.
    /// </summary>
    public class WebSettingsConfig
    {
        private const string RetryTimeoutXPath = "//configuration/appSettings/add[@key='DatabaseConnectionRetryTimeoutInSecond']";
        private const string LdapDomainXPath = "//configuration/Plugins/Authentication/Plugin/domain";
        private const string AdministratorsGroup = "Administrators";

        private XmlDocument doc;

        /// <summary>
        /// The database connection retry timeout, in seconds, that UpdateDatabaseConnectionRetryTimeout writes.
        /// </summary>
        public int RetryTimeout { get; set; }

        // Make it impossible to create an instance without a config file.
        public WebSettingsConfig(XmlDocument doc)
        {
            // Every method works on this document, so it is rejected here rather than on first
            // use.
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            this.doc = doc;
        }

        /// <summary>
        /// Sets the appSettings key DatabaseConnectionRetryTimeoutInSecond to RetryTimeout,
        /// creating appSettings and the key where they are missing.
        /// </summary>
        public void UpdateDatabaseConnectionRetryTimeout()
        {
            XMLConfigManager configManager = new XMLConfigManager(doc);
            // RetryTimeout is 0 unless set before this call, and that value is written as is.
            configManager.ModifyXMLNodeAttribute(RetryTimeoutXPath, "value", RetryTimeout.ToString(), CreateMode.CreateIfNotExist);
        }

        /// <summary>
        /// Appends the local Administrators group to the groups of the Ldap authentication plugin's domain,
        /// unless it is one of them already.
        /// </summary>
        /// <exception cref="Exception">System.Exception thrown if the configuration file has no Ldap plugin domain.</exception>
        public void AddLocalAdministratorsToLdapGroups()
        {
            XMLConfigManager configManager = new XMLConfigManager(doc);
            string groups = configManager.GetAttributeFromXPath(LdapDomainXPath, "groups");

            // Entries are trimmed and compared case-sensitively, so "Users, Administrators" counts
            // as containing the group but "administrators" does not.
            foreach (string group in groups.Split(','))
            {
                if (group.Trim() == AdministratorsGroup)
                {
                    return;
                }
            }

            // An empty list becomes "Administrators", and "Users" becomes "Users, Administrators".
            // The domain node was just read, so it is not created here.
            configManager.ModifyXMLNodeAttribute(LdapDomainXPath, "groups",
                groups.Length == 0 ? AdministratorsGroup : groups + ", " + AdministratorsGroup, CreateMode.DoNotCreateIfNotExist);
        }
    }
}
