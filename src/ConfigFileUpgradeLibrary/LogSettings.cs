using System;
using System.Xml;

namespace ConfigFileUpgradeLibrary
{
    /// <summary>
    /// This class contains methods for Add/Update/Cleanup Log Settings and Log Location in a Web/CSManager.exe.config file.
    /// </summary>
    public class LogSettings
    {
        /// <summary>
        /// One document is shared by every method. Each public method reloads it from its file, and
        /// the Apply methods replace it with the document they are given.
        /// </summary>
        private XmlDocument doc = new XmlDocument();
        private string logPath = null;

        /// <summary>
        /// Adds log settings for the config file.
        /// </summary>
        /// <param name="filename">Configuration file to upgrade.</param>
        /// <param name="logPath">The log path Logging setting to add to the configuration file.</param>
        /// <param name="binaryName">The binary(dll or exe) name that uses this configuration file.</param>
        /// <returns>Returns 0 if file upgrade did not occur, 1 if file upgrade occurred</returns>
        /// <exception cref="Exception">System.Exception thrown if configuration file targeted for upgrade is invalid.</exception>
        public int AddLogSettings(string filename, string logPath, string binaryName)
        {
            // Sanitizing first lets //configuration match a root that was written with a default
            // namespace.
            FileSanitization sanitizeFile = new FileSanitization();
            sanitizeFile.SanitizeInvalidNamespace(filename);

            doc.Load(filename);
            this.logPath = logPath;

            int result = ApplyAddLogSettings(doc, binaryName);

            // Saved only when a section declaration or Logging element was missing, so a file that
            // already has both is not rewritten.
            if (result > 0)
            {
                doc.Save(filename);
            }

            return result;
        }

        /// <summary>
        /// Unlike the cleanup methods, a null document throws instead of returning 0.
        /// </summary>
        internal int ApplyAddLogSettings(XmlDocument doc, string binaryName)
        {
            if (doc == null)
            {
                throw new Exception("Failed to load the Configuration File.");
            }

            this.doc = doc;
            int result = InsertLogSettings(binaryName);

            return result;
        }

        /// <summary>
        /// Updates log settings in the configuration file.
        /// </summary>
        /// <param name="filename">Configuration file to upgrade.</param>
        /// <param name="logPath">The log path Logging setting to add to the configuration file.</param>
        /// <param name="binaryName">The binary(dll, exe, etc) name that uses this configuration file.</param>
        /// <returns>Returns 1 when the log settings have been written.</returns>
        /// <exception cref="Exception">System.Exception thrown if configuration file targeted for upgrade is invalid.</exception>
        public int UpdateLogSettings(string filename, string logPath, string binaryName)
        {
            FileSanitization sanitizeFile = new FileSanitization();
            sanitizeFile.SanitizeInvalidNamespace(filename);
            doc.Load(filename);
            this.logPath = logPath;
            int result = ApplyUpdateLogSettings(doc, logPath, binaryName);
            // Saved unconditionally, since ApplyUpdateLogSettings either returns 1 or throws.
            doc.Save(filename);

            return result;
        }

        /// <summary>
        /// Any existing Logging element is removed, and a fresh one is written with the given log
        /// path and fixed defaults. The section type is rewritten only when the Logging section
        /// already exists; a missing section is not added here.
        /// </summary>
        internal int ApplyUpdateLogSettings(XmlDocument doc, string logPath, string binaryName)
        {
            // Stored before the null check because AddLoggingElement reads the log path from the
            // field.
            this.logPath = logPath;
            this.doc = doc;

            if (doc == null)
            {
                throw new Exception("Failed to load the Configuration File.");
            }

            XmlNode configuration = doc.SelectSingleNode("//configuration");
            XmlNode loggingChildNode = doc.SelectSingleNode("//configuration/Logging");
            XmlNode configSectionsNode = doc.SelectSingleNode("//configuration/configSections");
            XmlNode section = doc.SelectSingleNode("//configuration/configSections/section[@name='Logging']");

            if (configuration == null)
            {
                throw new Exception("Configuration section not found.");
            }
            if (loggingChildNode != null)
            {
                configuration.RemoveChild(loggingChildNode);
            }
            if (configSectionsNode != null && section != null)
            {
                XmlElement sectionNode = doc.CreateElement("section");
                sectionNode.SetAttribute("name", "Logging");
                // For a binaryName of Foo the type becomes
                // "TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, Foo".
                sectionNode.SetAttribute("type", "TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, " + binaryName);
                configSectionsNode.ReplaceChild(sectionNode, section);
            }
            AddLoggingElement(configuration);
            return 1;
        }

        /// <summary>
        /// This method removes the log location setting from a config file.
        /// </summary>
        /// <param name="filename">Name of the config file to be upgraded.</param>
        /// <param name="keyName">Name of the key to remove.</param>
        /// <returns>Returns 0 if no key matching the "keyName" is found, 1 if the key is removed and 
        /// the file is saved.</returns>
        public int CleanupLogLocation(string filename, string keyName)
        {
            FileSanitization sanitizeFile = new FileSanitization();
            sanitizeFile.SanitizeInvalidNamespace(filename);

            doc.Load(filename);
            int result = ApplyCleanupLogLocation(doc, keyName);
            doc.Save(filename);

            return result;
        }

        /// <summary>
        /// Returns 0 for a null document or a missing key and 1 otherwise. The caller saves in both
        /// cases.
        /// </summary>
        internal int ApplyCleanupLogLocation(XmlDocument doc, string keyName)
        {
            if (doc == null)
            {
                return 0;
            }

            XmlNode appSettings = doc.SelectSingleNode("//configuration/appSettings");
            // The key name is placed inside single quotes in the XPath, so it must not contain
            // one.
            XmlNode key = doc.SelectSingleNode("//configuration/appSettings/add[@key='" + keyName + "']");

            if (key == null)
            {
                return 0;
            }

            try
            {
                if (appSettings != null && key != null)
                {
                    appSettings.RemoveChild(key);
                }
            }
            catch (Exception)
            {
            }
            return 1;
        }

        /// <summary>
        /// Updates the trace level for the UI logging.
        /// </summary>
        /// <param name="filename">Configuration file to upgrade.</param>
        /// <param name="switchName">Name of the switch.</param>
        /// <param name="value">Value of the switch.</param>
        /// <returns>Returns 0 if file upgrade did not occur, 1 if file upgrade occurred</returns>
        /// <exception cref="Exception">System.Exception thrown if the switch cannot be written.</exception>
        public int UpdateSystemDiagnostics(string filename, string switchName, string value)
        {
            FileSanitization sanitizeFile = new FileSanitization();
            sanitizeFile.SanitizeInvalidNamespace(filename);

            doc.Load(filename);
            int result = ApplyUpdateSystemDiagnostics(doc, switchName, value);
            doc.Save(filename);

            return result;
        }

        /// <summary>
        /// Returns 0 for a null document or when system.diagnostics/switches is absent. Otherwise
        /// the add with this switch name is replaced or appended, and 1 is returned.
        /// </summary>
        internal int ApplyUpdateSystemDiagnostics(XmlDocument doc, string switchName, string value)
        {
            int result = 0;
            this.doc = doc;

            if (doc == null)
            {
                return result;
            }

            XmlNode configuration = doc.SelectSingleNode("//configuration/system.diagnostics");
            XmlNode configDiagnostics = doc.SelectSingleNode("//configuration/system.diagnostics/switches");
            XmlNode switchKey = doc.SelectSingleNode("//configuration/system.diagnostics/switches/add[@name='" + switchName + "']");

            try
            {
                if (configuration == null || configDiagnostics == null)
                {
                    return result;
                }

                if (switchKey != null && configDiagnostics != null)
                {
                    // The replacement holds only name and value, so any other attribute on the old
                    // switch is dropped.
                    XmlElement newSwitch = doc.CreateElement("add");
                    newSwitch.SetAttribute("name", switchName);
                    newSwitch.SetAttribute("value", value);
                    configDiagnostics.ReplaceChild(newSwitch, switchKey);
                }
                else if (switchKey == null && configDiagnostics != null)
                {
                    XmlElement newSwitch = doc.CreateElement("add");
                    newSwitch.SetAttribute("name", switchName);
                    newSwitch.SetAttribute("value", value);
                    // On an empty switches element the reference is null, and the switch becomes
                    // its only child.
                    switchKey = configDiagnostics.InsertAfter(newSwitch, configDiagnostics.LastChild);
                }
            }
            catch (Exception)
            {
                throw new Exception("Failed to Update System Diagnostics.");
            }
            return 1;
        }

        /// <summary>
        /// Removes the system diagnostics trace lvel section from the config file.
        /// </summary>
        /// <param name="filename">Configuration file to upgrade.</param>
        /// <returns>Returns 0 if no system.diagnostics section exists, 1 if the section is removed and 
        /// the file is saved, -1 if the section still holds the "AMP.File.TraceLevel" switch.</returns>
        public int CleanupSystemDiagnostics(string filename)
        {
            FileSanitization sanitizeFile = new FileSanitization();
            sanitizeFile.SanitizeInvalidNamespace(filename);

            doc.Load(filename);
            int result = ApplyCleanupSystemDiagnostics(doc);
            doc.Save(filename);

            return result;
        }

        /// <summary>
        /// Returns 0 when there is no system.diagnostics section, -1 when it still holds the
        /// AMP.File.TraceLevel switch, and 1 when it was removed.
        /// </summary>
        internal int ApplyCleanupSystemDiagnostics(XmlDocument doc)
        {
            this.doc = doc;
            if (doc == null)
            {
                return 0;
            }

            XmlNode configuration = doc.SelectSingleNode("//configuration");
            XmlNode systemDiagnostics = doc.SelectSingleNode("//configuration/system.diagnostics");
            XmlNode traceKey =
                doc.SelectSingleNode("//configuration/system.diagnostics/switches/add[@name='AMP.File.TraceLevel']");

            if (systemDiagnostics == null)
            {
                return 0;
            }
            // Checked before removal, so a section holding that switch is never removed.
            if (traceKey != null)
            {
                return -1;
            }
            try
            {
                if (configuration != null && systemDiagnostics != null)
                {
                    configuration.RemoveChild(systemDiagnostics);
                }
            }
            catch (Exception)
            {
            }
            return 1;
        }

        /// <summary>
        /// Returns 0 only when both the Logging section declaration and the Logging element exist.
        /// Whichever is missing is added, and 1 is returned.
        /// </summary>
        private int InsertLogSettings(string binaryName)
        {
            XmlElement configSections;
            XmlNode configuration = doc.SelectSingleNode("//configuration");
            XmlNode logConfigSections = doc.SelectSingleNode("//configuration/configSections");
            XmlNode logSection = doc.SelectSingleNode("//configuration/configSections/section[@name='Logging']");
            XmlNode logSettings = doc.SelectSingleNode("//configuration/Logging");

            if (logSettings != null && logSection != null)
            {
                return 0;
            }

            if (logConfigSections == null)
            {
                // The .NET configuration system requires configSections to be the first child of
                // configuration, hence the insertion before the first child.
                configSections = doc.CreateElement("configSections");
                if (configuration == null)
                {
                    throw new Exception("Configuration section not found.");
                }
                logConfigSections = configuration.InsertBefore(configSections, configuration.FirstChild);
                if (logConfigSections == null)
                {
                    throw new Exception("Failed to create the configSections.");
                }
            }
            if (logSection == null)
            {
                try
                {
                    XmlElement logSettingsSection = doc.CreateElement("section");
                    logSettingsSection.SetAttribute("name", "Logging");
                    logSettingsSection.SetAttribute("type",
                                                    "TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, " + binaryName);
                    // The declaration goes after the first child. It therefore becomes second in
                    // an existing configSections and the only child of a new, empty one.
                    logSection = logConfigSections.InsertAfter(logSettingsSection, logConfigSections.FirstChild);
                }
                catch (Exception)
                {
                    throw new Exception("Failed to create the section:Logging section.");
                }
            }
            if (logSettings == null)
            {
                try
                {
                    AddLoggingElement(configuration);
                }
                catch (Exception)
                {
                    throw new Exception("Failed to create the Configuration:Logging section.");
                }
            }
            return 1;
        }

        /// <summary>
        /// Inserting after the parent's first child keeps a leading configSections first. With no
        /// children the element becomes the only one.
        /// </summary>
        private int AddLoggingElement(XmlNode parentNode)
        {
            if (parentNode == null)
            {
                throw new Exception("Parent node does not exist when trying to create Configuration:Logging section.");
            }
            XmlElement loggingElement = doc.CreateElement("Logging");
            loggingElement.SetAttribute("enabled", "true");
            loggingElement.SetAttribute("logPath", logPath);
            loggingElement.SetAttribute("minLevel", "Info");
            loggingElement.SetAttribute("archiveEnabled", "true");
            parentNode.InsertAfter(loggingElement, parentNode.FirstChild);
            return 1;
        }
    }
}
