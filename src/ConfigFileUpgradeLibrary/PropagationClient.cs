using System;
using System.Xml;

namespace ConfigFileUpgradeLibrary
{
    /// <summary>
    /// Updates the propagation client remoting settings in a config file.
    /// </summary>
    public class PropagationClient
    {
        // The document that will be used through the class
        private XmlDocument doc = new XmlDocument();

        /// <summary>
        /// This is the constructor for this class.  It does nothing
        /// </summary>
        public PropagationClient()
        {
        }

        /// <summary>
        /// This function does all the work in the class.  It loads the file provided, then passes off the document to the other function to modify the web.config file.  
        /// It then saves the document.
        /// </summary>
        /// <param name="filename">The file to be updated</param>
        /// <param name="serverIP">The ipaddress Of the server (Should be entered as is like 127.0.0.1)</param>
        /// <param name="port">The prot to be used with the server( Should be entered as is like 7788)</param>
        /// <returns>0 if it did not modify anything, otherwise 1</returns>
        public int UpdateClientSettings(String filename, String serverIP, String port)
        {
            // Load the document to be passed in
            new FileSanitization().SanitizeInvalidNamespace(filename);
            // External DTDs and entities are not fetched while loading. The sanitizer runs first,
            // so Load reads the sanitized file.
            doc.XmlResolver = null;
            // The file is saved after this even when the update returns 0 and nothing was changed.
            doc.Load(filename);

            // ---------------- Call the external function ---------
            int modifications = ApplyUpdateClientSettings(doc, serverIP, port);

            // Save the file.
            doc.Save(filename);

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        ///  This function uses the information passed and does a simple find & replace for the url attributes in the client nodes.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="serverIP">The ipaddress Of the server (Should be entered as is like 127.0.0.1)</param>
        /// <param name="port">The prot to be used with the server( Should be entered as is like 7788)</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful)</returns>
        internal int ApplyUpdateClientSettings(XmlDocument doc, String serverIP, String port)
        {
            Utilities utilities = new Utilities();

            // If the doc is null that is an error, return 0
            if (doc == null || serverIP == null || port == null)
            {
                // Nulls are rejected before cleaning, so the cleanup calls only ever receive
                // non-null strings.
                return 0;
            }

            // Ensure new entries are clean in case user provided them
            serverIP = utilities.CleanNullCharactersAndExtraAppendedDataFromInstallShieldData(serverIP);
            port = utilities.CleanNullCharactersAndExtraAppendedDataFromInstallShieldData(port);

            // Attempt to retrieve the selected nodes & the parent node incase they don't exist
            try
            {
                XmlNode clientConfigNode = doc.SelectSingleNode("//configuration/system.runtime.remoting/application/client/wellknown");
                // Matches the first client element that already has a url attribute. The next
                // branch handles one without it.
                XmlNode selectedNode = doc.SelectSingleNode("//configuration/system.runtime.remoting/application/client[@url]");

                // there was no node found so stop and fail
                if (clientConfigNode == null)
                {
                    // With no wellknown entry, nothing is changed, not even the client url.
                    return 0;
                }

                // If the client node has no url attribute, add one, or fail if there is no client node
                if (selectedNode == null)
                {
                    if (doc.SelectSingleNode("//configuration/system.runtime.remoting/application/client") != null)
                    {
                        selectedNode = doc.SelectSingleNode("//configuration/system.runtime.remoting/application/client");
                        // An empty url attribute is added so the [@url] query below finds this
                        // client element and overwrites the value.
                        XmlAttribute newValue = doc.CreateAttribute("url");
                        selectedNode.Attributes.Append(newValue);
                    }
                    else
                    {
                        return 0;
                    }
                }

                // Update the node selected
                if (doc.SelectSingleNode("//configuration/system.runtime.remoting/application/client[@url]") != null)
                {
                    XmlElement client = doc.SelectSingleNode("//configuration/system.runtime.remoting/application/client[@url]") as XmlElement;
                    client.SetAttribute("url", "tcp://" + serverIP + ":" + port);
                }

                // update the other node with the same identifier
                if (clientConfigNode != null)
                {
                    XmlElement wellknown = doc.SelectSingleNode("//configuration/system.runtime.remoting/application/client/wellknown") as XmlElement;
                    wellknown.SetAttribute("type", "TalviVel.WebCC.PropagationRmt.PropagationManager, TalviVel.WebCC.PropagationRmt");
                    wellknown.SetAttribute("url", "tcp://" + serverIP + ":" + port + "/PropagationRmt");
                }
            }
            catch (Exception)
            {
                // Any failure while selecting or setting nodes reaches the caller as this single
                // generic exception.
                throw new Exception("Failed to Update a node.");
            }
            
            // Success
            return 1;
        }
    }
}
