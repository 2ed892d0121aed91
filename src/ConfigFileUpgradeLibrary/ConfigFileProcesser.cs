using System.Xml;

namespace ConfigFileUpgradeLibrary
{
    /// <summary>
    /// Loads a configuration file as an XmlDocument and saves the document back to the same file.
    /// </summary>
    public class ConfigFileProcesser
    {
        private string fileName;

        /// <summary>
        /// Constructor for the configuration file that LoadFile reads and SaveFile writes.
        /// </summary>
        /// <param name="fileName">The configuration file to load and save.</param>
        public ConfigFileProcesser(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Sanitizes the file's default namespace, then loads it without an XML resolver.
        /// </summary>
        /// <returns>The document of the configuration file, null if no file name was given.</returns>
        /// <exception cref="System.Exception">Thrown if the file is missing or is not valid XML.</exception>
        public XmlDocument LoadFile()
        {
            // A missing name yields null instead of throwing, and every caller turns a null
            // document into its own failure code.
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            FileSanitization sanitization = new FileSanitization();
            // Sanitizing rewrites the file on disk before loading. The default namespace is
            // therefore gone even when the upgrade later saves nothing.
            sanitization.SanitizeInvalidNamespace(fileName);

            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs and external entities referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(fileName);
            return doc;
        }

        /// <summary>
        /// Saves the document to the configuration file.
        /// </summary>
        /// <param name="doc">The document to save.</param>
        public void SaveFile(XmlDocument doc)
        {
            doc.Save(fileName);
        }
    }
}
