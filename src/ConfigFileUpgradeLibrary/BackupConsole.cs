/*
 * Edits a loaded web.config XmlDocument in three ways: adding an xhtmlConformance element, writing
 * a customErrors-off location block for one web service path, and replacing sessionState. Each
 * public entry method loads the file through ConfigFileProcesser, applies one change and saves
 * only when the change returns a positive result. Results follow one scheme: 1 means changed, 0
 * means already present or not needed, -1 means the needed parent element is missing or insertion
 * threw, and -2 means a null document.
 */
using System;
using System.Xml;

namespace ConfigFileUpgradeLibrary
{
    /// <summary>
    /// This class contains methods for upgrade .Net settings in web.config file for Backup Console.
    /// </summary>
    public class BackupConsole
    {
        /// <summary>
        /// AddxhtmlConformanceSetting reads this field instead of taking a parameter, so
        /// ApplyAddxhtmlConformanceSetting must assign it before calling.
        /// </summary>
        private XmlDocument doc;

        #region Public methods

        /// <summary>
        /// Performs an upgrade on the given web.config file.
        /// </summary>
        /// <param name="filename">Configuration file to upgrade.</param>
        /// <returns>Returns 0 if file upgrade did not occur, 1 if file upgrade occurred, -1 if file upgrade should occur, but failed</returns>
        /// <exception cref="Exception">System.Exception thrown if configuration file targeted for upgrade is invalid.</exception>
        public int UpgradeConfigFile(string filename, int version)
        {
            ConfigFileProcesser cfp = new ConfigFileProcesser(filename);
            doc = cfp.LoadFile();
            // A null document from LoadFile yields -2 here, and because only results above 0
            // trigger SaveFile, the file is left as it was for 0, -1 and -2.
            int result = ApplyAddxhtmlConformanceSetting(doc, version);
            if (result > 0)
            {
                cfp.SaveFile(doc);
            }

            return result;
        }

        /// <summary>
        /// Gates the xhtmlConformance change on the version number passed in and returns 0 when the
        /// gate is not passed.
        /// </summary>
        internal int ApplyAddxhtmlConformanceSetting(XmlDocument doc, int version)
        {
            if (doc == null)
            {
                return -2;
            }

            this.doc = doc;
            int result = 0;

            // For example, version 6799999 runs the insertion, while 6800000 or higher returns 0
            // without touching the document.
            if (version < 6800000)
            {
                result = AddxhtmlConformanceSetting();
            }

            return result;
        }

        /// <summary>
        /// Performs an upgrade on the given web.config file.
        /// </summary>
        /// <param name="filename">Configuration file to upgrade.</param>
        /// <returns>Returns 0 if file upgrade did not occur, 1 if file upgrade occurred, -1 if file upgrade should occur, but failed</returns>
        /// <exception cref="Exception">System.Exception thrown if configuration file targeted for upgrade is invalid.</exception>
        public int UpdateSessionStateSettings(string filename)
        {
            ConfigFileProcesser cfp = new ConfigFileProcesser(filename);
            doc = cfp.LoadFile();
            // AdjustSessionStateSettings returns 1 whenever system.web exists, so this method
            // rewrites the file on every call, even when the settings already match.
            int result = AdjustSessionStateSettings(doc);
            if (result > 0)
            {
                cfp.SaveFile(doc);
            }

            return result;
        }

        public int ApplyTurnOffCustomErrorsForRestoreWebService(string filename)
        {
            ConfigFileProcesser cfp = new ConfigFileProcesser(filename);
            doc = cfp.LoadFile();
            int result = TurnOffCustomErrorsForRestoreWebService(doc);
            if (result > 0)
            {
                cfp.SaveFile(doc);
            }

            return result;
        }

        internal int ApplyUpdateSessionStateSettings(XmlDocument xmlDoc)
        {
            if (xmlDoc == null)
            {
                return -2;
            }

            int result = AdjustSessionStateSettings(xmlDoc);

            return result;
        }

        #endregion

        #region Private methods

        private int AddxhtmlConformanceSetting()
        {
            // The descendant axis searches the whole document, so an xhtmlConformance element
            // anywhere, including inside a location block, stops the insertion.
            XmlNode XhtmlConformanceNode = doc.SelectSingleNode("descendant::xhtmlConformance");
            if (XhtmlConformanceNode != null)
            {
                return 0;
            }

            XmlElement XhtmlConformance = doc.CreateElement("xhtmlConformance");
            XhtmlConformance.SetAttribute("mode", "Legacy");

            try
            {
                XmlNode systemWebSection = doc.SelectSingleNode("/configuration/system.web");
                if (systemWebSection == null)
                {
                    return -1;
                }

                // The new element goes in as the last child of system.web; if system.web is empty,
                // LastChild is null and InsertAfter places it at the start instead.
                systemWebSection.InsertAfter(XhtmlConformance, systemWebSection.LastChild);
            }
            catch (Exception)
            {
                return -1;
            }

            return 1;
        }

        internal int TurnOffCustomErrorsForRestoreWebService(XmlDocument xmlDoc)
        {
            if (xmlDoc == null)
            {
                return -2;
            }

            // Finding a location element with this exact path at the top level makes the method
            // idempotent, so repeated runs do not stack duplicate blocks.
            if (xmlDoc.SelectSingleNode("/configuration/location[@path=\"Pages/Wizards/RestoreWizardPages/Restore.asmx\"]") != null)
            {
                return 0;
            }

            XmlElement customErrorsLocation = xmlDoc.CreateElement("location");
            XmlElement systemWeb = xmlDoc.CreateElement("system.web");
            XmlElement customErrors = xmlDoc.CreateElement("customErrors");
            customErrors.SetAttribute("mode", "Off");

            systemWeb.AppendChild(customErrors);
            customErrorsLocation.AppendChild(systemWeb);

            customErrorsLocation.SetAttribute("path", "Pages/Wizards/RestoreWizardPages/Restore.asmx");

            try
            {
                XmlNode configuration = xmlDoc.SelectSingleNode("/configuration");
                XmlNode webGroup = xmlDoc.SelectSingleNode("/configuration/system.web");
                if (configuration == null || webGroup == null)
                {
                    return -1;
                }

                // The block is inserted just before the first top-level system.web element; if
                // either node is missing, -1 is returned and nothing is attached.
                configuration.InsertBefore(customErrorsLocation, webGroup);
            }
            catch (Exception)
            {
                return -1;
            }

            return 1;
        }

        internal int AdjustSessionStateSettings(XmlDocument xmlDoc)
        {
            if (xmlDoc == null)
            {
                return -2;
            }

            // The element is built before system.web is looked up; when system.web is missing, it
            // is never attached and the document is unchanged.
            XmlElement sessionStateElement = xmlDoc.CreateElement("sessionState");
            sessionStateElement.SetAttribute("mode", "InProc");
            sessionStateElement.SetAttribute("stateConnectionString", "tcpip=127.0.0.1:42424");
            sessionStateElement.SetAttribute("sqlConnectionString", "data source=127.0.0.1;Trusted_Connection=yes");
            sessionStateElement.SetAttribute("cookieless", "false");
            sessionStateElement.SetAttribute("timeout", "20");

            XmlNode existingSessionState = xmlDoc.SelectSingleNode("/configuration/system.web/sessionState");
            XmlNode sysWeb = xmlDoc.SelectSingleNode("/configuration/system.web");
            if (sysWeb == null)
            {
                return -1;
            }

            if (existingSessionState == null)
            {
                sysWeb.InsertAfter(sessionStateElement, sysWeb.LastChild);
            }
            else
            {
                // Replacing the node drops every attribute and child of the old sessionState, so
                // any custom values are reset to the five written above.
                sysWeb.ReplaceChild(sessionStateElement, existingSessionState);
            }

            return 1;
        }
        #endregion
    }
}
