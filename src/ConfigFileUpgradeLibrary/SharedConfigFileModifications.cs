using System;
using System.Xml;

namespace ConfigFileUpgradeLibrary
{
    /// <summary>
    /// Shared modifications applied to web.config files.
    /// </summary>
    public class SharedConfigFileModifications
    {
        /// <summary>
        /// The document that will be used
        /// </summary>
        private XmlDocument doc;

        /// <summary>
        /// Constructor for this class
        /// </summary>
        public SharedConfigFileModifications()
        {
        }

        /// <summary>
        /// This function does all the work in the class.  It loads the file provided, then passes off the document to the other function to modify the web.config file.  
        /// If it modifies a document, it saves the updated document.
        /// </summary>
        /// <param name="filename">The file to be updated</param>
        /// <returns>0 if it did not modify anything, otherwise 1</returns>
        public int ApplyAddSystemWebExtentions(String filename)
        {
            // Load the document to be passed in
            ConfigFileProcesser cfp = new ConfigFileProcesser(filename);
            // The loaded document is kept in the doc field and replaced on every call, so the
            // field only ever holds the last file loaded.
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = AddSystemWebExtentions(doc);

            // Save the file there are edits to save.
            if (modifications > 0)
            {
                // Only a positive result is saved, so the -2 return and the 0 return leave the
                // file untouched on disk.
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        ///  This function will search the <pre>web.config</pre> file for the scenerios listed below and then edit the file
        /// <code>
        ///  If the web.config file already contains the jsonSerialization node, then the file is not updated
        ///  else create the necessary configuration items as neccessary and add the jsonSerialization node
        /// </code>
        /// </summary>
        /// <param name="xmlDoc">The document to look through</param>
        /// <returns>-2 for improper arguments, 1 for success, 0 for node already exists</returns>
        internal int AddSystemWebExtentions(XmlDocument xmlDoc)
        {
            // Verified the document passed in was valid.
            if (xmlDoc == null)
            {
                // Returns -2 rather than throwing, so a null document is reported through the
                // return value and never saved.
                return -2;
            }

            // Retrieve if the configuration node exists
            XmlNode config = xmlDoc.SelectSingleNode("//configuration");

            // Have to ensure the nodes needed are able to be found, have to find even if it is deep
            XmlNode systemWebExtentions = xmlDoc.SelectSingleNode("//configuration/system.web.extensions");
            // These lookups run before anything is inserted. The null checks below use these
            // values, so a missing system.web.extensions also leaves scripting and webServices
            // null, and all three get created in order.
            XmlNode scripting = xmlDoc.SelectSingleNode("//configuration/system.web.extensions/scripting");
            XmlNode webServices = xmlDoc.SelectSingleNode("//configuration/system.web.extensions/scripting/webServices");

            // If the webConfig already contains the Web Services information then exit
            if (xmlDoc.SelectSingleNode("/configuration/system.web.extensions/scripting/webServices/jsonSerialization") != null)
            {
                // Only jsonSerialization decides whether to stop. Parent nodes that already exist
                // without it are reused, and a new jsonSerialization is still added under them.
                return 0;
            }

            // If config doesn't exist then throw exception
            if (config == null)
            {
                // This check comes after the jsonSerialization test. A document with no
                // configuration node therefore throws here instead of returning -2.
                throw new Exception("Configuration Node was not found.  WebExtention settings could not be created");
            }

            // Add in the system.web.extensions if it doesn't exist
            if (systemWebExtentions == null)
            {
                // Create the system.web.extensions and add it into the xmlDoc
                XmlElement newSystemWebExtentions = xmlDoc.CreateElement("system.web.extensions");
                // InsertAfter on LastChild places the new node as the last child. If configuration
                // has no children, it becomes the only child.
                systemWebExtentions = config.InsertAfter(newSystemWebExtentions, config.LastChild);
                if (systemWebExtentions == null)
                {
                    throw new Exception("Failed to create the system.web.extensions.");
                }
            }

            // Add in scripting if it doesn't exist
            if (scripting == null)
            {
                // Create the scripting node and add it into the xmlDoc
                XmlElement newScripting = xmlDoc.CreateElement("scripting");
                scripting = systemWebExtentions.InsertAfter(newScripting, systemWebExtentions.LastChild);
                if (scripting == null)
                {
                    throw new Exception("Failed to create the scripting node.");
                }
            }

            // Add in webServices if it doesn't exist
            if (webServices == null)
            {
                // Create the webServices node and add it into the xmlDoc
                XmlElement newWebServices = xmlDoc.CreateElement("webServices");
                webServices = scripting.InsertAfter(newWebServices, scripting.LastChild);
                if (webServices == null)
                {
                    throw new Exception("Failed to create the WebServices Node.");
                }
            }

            // Create the new jsonSerialization Node
            XmlElement newJsonNode = xmlDoc.CreateElement("jsonSerialization");
            // The limit is written as the string "2000000". Changing it changes what every
            // upgraded file receives.
            newJsonNode.SetAttribute("maxJsonLength", "2000000");

            // Add the jsonSerialization Node
            try
            {
                // Add the whole group into the webservices node
                webServices.AppendChild(newJsonNode);
            }
            catch (Exception)
            {
                // Callers see only this message. The original exception is not attached.
                throw new Exception("Failed to add the jsonSerialization node.");
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This function does all the work in the class.  It loads the file provided, then passes off the document to the other function to modify the web.config file.  
        /// If it modifies a document, it saves the updated document.
        /// </summary>
        /// <param name="filename">The file to be updated</param>
        /// <param name="path">The path of the file to turn custom errors off for</param>
        /// <returns>0 if it did not modify anything, otherwise 1</returns>
        public int ApplyTurnOffCustomErrors(String filename, String path)
        {
            // Load the document to be passed in
            ConfigFileProcesser cfp = new ConfigFileProcesser(filename);
            // The field is overwritten here as well, so it holds whichever file either Apply
            // method loaded last.
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = TurnOffCustomErrors(doc, path);

            // Save the file there are edits to save.
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function will make it so users are not redirected to the error page to display the site.
        /// </summary>
        /// <param name="xmlDoc">The web.config doc to edit</param>
        /// <param name="path">The path of the file where we are excluding errors</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful)</returns>
        internal int TurnOffCustomErrors(XmlDocument xmlDoc, String path)
        {
            // Verified the document passed in was valid.
            if (xmlDoc == null || string.IsNullOrEmpty(path))
            {
                // A null document or a null or empty path gives -2, which the caller does not
                // save.
                return -2;
            }

            // Check to see if the location node path is equal to the specified path
            foreach (XmlElement location in xmlDoc.SelectNodes("/configuration/location"))
            {
                // The comparison is exact and case-sensitive. Any top-level location with this
                // path counts as done, even one without customErrors.
                if (location.GetAttribute("path") == path)
                {
                    return 0; // Files already up to date
                }
            }

            // Create location node with the path provided
            XmlElement locationNode = xmlDoc.CreateElement("location");
            // The whole location, system.web and customErrors subtree is built detached first. If
            // the insertion point is missing, nothing has been added to the document.
            locationNode.SetAttribute("path", path);

            // Create the system web node to add to the location node
            XmlElement systemWebNode = xmlDoc.CreateElement("system.web");

            // Create the customErrors node and set the attribute for it.
            XmlElement customErrorsNode = xmlDoc.CreateElement("customErrors");
            customErrorsNode.SetAttribute("mode", "Off");
            
            // Append the customErrors into the system.web node
            systemWebNode.AppendChild(customErrorsNode);

            // Append the system.web node into the location node
            locationNode.AppendChild(systemWebNode);

            // Add the node before the /configuration/system.web node
            try
            {
                // Find the required nodes
                XmlNode configruation = xmlDoc.SelectSingleNode("/configuration");
                XmlNode system = xmlDoc.SelectSingleNode("/configuration/system.web");

                // The new location must go before system.web. Without a system.web there is no
                // anchor, so nothing is inserted.
                if (configruation == null || system == null)
                {
                    // -1 is not positive, so ApplyTurnOffCustomErrors does not save the file.
                    return -1;
                }

                // Add the node before the system.web node
                configruation.InsertBefore(locationNode, system);
            }
            catch (Exception)
            {
                throw new Exception("Failed to add node into location.");
            }

            // Success
            return 1;
        }
    }
}
