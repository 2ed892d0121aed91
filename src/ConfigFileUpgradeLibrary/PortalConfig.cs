using System;
using System.IO;
using System.Xml;
using System.Collections;

namespace ConfigFileUpgradeLibrary
{
    /// <summary>
    /// This Class has been made to modify the Portal web.config files without breaking the xml structure of the file.  
    /// (It just finds and replaces a value.)
    /// </summary>
    public class PortalConfig
    {
        // The document that will be used through the class
        private XmlDocument doc = new XmlDocument();

        /// <summary>
        /// This is the constructor for this class.  It does nothing
        /// </summary>
        public PortalConfig()
        {
        }

        /// <summary>
        /// This function loads the file provided.  It then passes off the newly created document to the other function to modify the web.config file.  
        /// If it modifies a document, it saves the updated document.
        /// </summary>
        /// <param name="fileName">The file to be updated</param>
        /// <param name="name">the name attribute to add</param>
        /// <returns>0 if it did not modify anything, otherwise 1</returns>
        public int AddOrUpdateConnectionString(String fileName, String name, String connectionString, String provider)
        {
            // Load the document to be passed in
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            // Every public method reloads the shared document, and LoadFile may already rewrite
            // the file to drop a default namespace before any change is made. An empty file name
            // gives a null document, which the helper turns into its failure code.
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = AddOrUpdateConnectionStringToConfig(doc, name, connectionString, provider);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                // Saving only on a positive result means 0 and -1 both leave the file as loaded.
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// Adds a new connectionString to the connectionStrings section. If the connectionString already exists, it updates the provider and connection fields
        /// </summary>
        /// <param name="doc">The XML document to update</param>
        /// <param name="name">Name attribute for the connection string</param>
        /// <param name="connectionString">the connection string information</param>
        /// <param name="provider">The db providor</param>
        /// <returns>0 if it fails, otherwise 1</returns>
        internal int AddOrUpdateConnectionStringToConfig(XmlDocument doc, String name, String connectionString, String provider)
        {
            // If the doc is null that is an error, return 0
            if (doc == null || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(connectionString))
            {
                // The provider is optional, while name and connection string are required; an
                // empty one changes nothing.
                return 0;
            }


            // Attempt to retrieve the selected nodes & the connectionStrings node
            XmlNode connectionStringsNode = doc.SelectSingleNode("//configuration/connectionStrings");
            // The name is placed inside single quotes in the XPath, so it must not contain one.
            XmlNode selectedNode = doc.SelectSingleNode("//configuration/connectionStrings/add[@name='" + name + "']");

            // If the connectionStrings node doesn't exist, create it
            if (connectionStringsNode == null)
            {
                XmlElement root = doc.DocumentElement;
                XmlElement connectionStringsElement = doc.CreateElement("connectionStrings");
                // The new connectionStrings element is appended as the last child of the root,
                // whatever the root is named.
                root.AppendChild(connectionStringsElement);
                // Looked up again by path, so it is found only when the root element is named
                // configuration.
                connectionStringsNode = doc.SelectSingleNode("//configuration/connectionStrings");
            }

            // If the connectionStrings node existed but the value was new, create the new value
            if (connectionStringsNode != null && selectedNode == null)
            {
                XmlElement newValue = doc.CreateElement("add");
                newValue.SetAttribute("name", name);
                newValue.SetAttribute("connectionString", connectionString);
                if (!string.IsNullOrEmpty(provider))
                {
                    newValue.SetAttribute("providerName", provider);
                }
                // New entries go at the end of connectionStrings, after any clear or remove
                // elements already there.
                connectionStringsNode.AppendChild(newValue);
            }
            // Otherwise the connectionStrings node was pre-existing and so was the value, so update the value
            else if (connectionStringsNode != null && selectedNode != null)
            {
                // The entry is rebuilt rather than edited. Attributes of the old add other than
                // these three are dropped, and an empty provider removes an existing providerName.
                XmlElement newConnection = doc.CreateElement("add");
                newConnection.SetAttribute("name", name);
                newConnection.SetAttribute("connectionString", connectionString);
                if (!string.IsNullOrEmpty(provider))
                {
                    newConnection.SetAttribute("providerName", provider);
                }
                // ReplaceChild keeps the entry at its old position among its siblings.
                connectionStringsNode.ReplaceChild(newConnection, selectedNode);
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="name">the endpoint name attribute</param>
        /// <param name="address">The new address</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int SetEndPointAddressForSoapApi(String fileName, String name, String address)
        {
            // Load the file as an XmlDocument
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = SetEndPointAddressForSoapApiInConfigFile(doc, name, address);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        ///  This function uses the information passed and does a simple find & replace for the address attribute in the endpoint node.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="name">the name attribute of the endpoint</param>
        /// <param name="address">The new Uri</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful)</returns>
        internal int SetEndPointAddressForSoapApiInConfigFile(XmlDocument doc, String name, String address)
        {
            // If the doc is null that is an error, return 0
            if (doc == null || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(address))
            {
                // Returns 0 for a null document or an empty name or address, so the wrapper saves
                // nothing.
                return 0;
            }

            // Attempt to retrieve the selected nodes & the parent node incase they don't exist
            XmlNode clientNode = doc.SelectSingleNode("//configuration/system.serviceModel/client");
            // Only the first endpoint with this name is changed, and both the client element and
            // the endpoint must exist.
            XmlNode selectedNode = doc.SelectSingleNode("//configuration/system.serviceModel/client/endpoint[@name='" + name + "']");

            // If the selected node did not exist, fail, otherwise make modifications
            if (clientNode != null && selectedNode != null && selectedNode.Attributes != null)
            {
                // The endpoint must already carry an address attribute; the method does not add
                // one.
                selectedNode.Attributes["address"].Value = address;
            }
            else
            {
                return 0;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="url">the new Api URI</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int SetAPIURLForRestApi(String fileName, String url)
        {
            // Load the file as an XmlDocument
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = SetApiUrlForRestApiInConfigFile(doc, url);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        ///  This function uses the information passed and does a simple find & replace for the ApiUrl attribute in the TalviVelRestService node.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="url">The new url</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful)</returns>
        internal int SetApiUrlForRestApiInConfigFile(XmlDocument doc, String url)
        {
            // If the doc is null that is an error, return 0
            if (doc == null || string.IsNullOrEmpty(url))
            {
                // Returns 0 for a null document or an empty URL.
                return 0;
            }

            // Attempt to retrieve the selected node
            XmlNode selectedNode = doc.SelectSingleNode("//configuration/TalviVelRestService");

            // If the selected node did not exist, fail, otherwise make modifications
            if (selectedNode != null && selectedNode.Attributes != null)
            {
                // Only the first TalviVelRestService element is changed, and it must already have
                // an ApiUrl attribute.
                selectedNode.Attributes["ApiUrl"].Value = url;
            }
            else
            {
                return 0;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="instanceName">The quartz.scheduler.instanceName</param>
        /// <param name="connectionString">The new connection string</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int UpdateQuartzConnectionString(String fileName, String instanceName, String connectionString)
        {
            // Load the Document
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = UpdateQuartzConnectionStringInConfig(doc, instanceName, connectionString);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function uses the information passed and does a simple find & replace for the value attribute in the Quartz.NET element.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="instanceName">the quartz.scheduler.instanceName to look for in the element.</param>
        /// <param name="connectionString">The new connection string</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful)</returns>
        internal int UpdateQuartzConnectionStringInConfig(XmlDocument doc, String instanceName, String connectionString)
        {
            // If the doc is null that is an error, return 0
            if (doc == null || string.IsNullOrEmpty(instanceName) || string.IsNullOrEmpty(connectionString))
            {
                return 0;
            }

            // Attempt to retrieve the selected node
            XmlNode selectedNode = doc.SelectSingleNode("/configuration/Quartz.NET[@quartz.scheduler.instanceName='" + instanceName + "']");

            // If the selected node did not exist, fail, otherwise make modifications
            if (selectedNode != null && selectedNode.Attributes != null)
            {
                // The lookup starts at /configuration rather than //configuration, so only a
                // Quartz.NET element directly under the root matches. The instance name sits
                // inside single quotes in the XPath, and the connection string attribute must
                // already exist.
                selectedNode.Attributes["quartz.dataSource.default.connectionString"].Value = connectionString;
            }
            else
            {
                return 0;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="storeLocation">The storeLocation Value</param>
        /// <param name="storeName">The storeName</param>
        /// <param name="findType">The findType</param>
        /// <param name="findValue">The findValue</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int UpdateClientCertificateInHiveEndpoint(String fileName, String storeLocation, String storeName, String findType, String findValue)
        {
            // Load the file
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = UpdateClientCertificateInHiveEndpointInConfig(doc, storeLocation, storeName, findType, findValue);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function uses the information passed and does a simple find & replace for the attributes in the clientCertificate element.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="storeLocation">The new store location value</param>
        /// <param name="storeName">The new store name</param>
        /// <param name="findType">the new find type</param>
        /// <param name="findValue">The new find type value</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful)</returns>
        internal int UpdateClientCertificateInHiveEndpointInConfig(XmlDocument doc, String storeLocation, String storeName, String findType, String findValue)
        {
            // If the doc is null that is an error, return 0
            if (doc == null)
            {
                // Only the document is checked; the four values are written as given.
                return 0;
            }

            // Attempt to retrieve the selected node
            XmlNode selectedNode = doc.SelectSingleNode("//configuration/system.serviceModel/behaviors/endpointBehaviors/behavior[@name='hiveEndpointBehavior']/clientCredentials/clientCertificate");

            // If the selected node did not exist, fail, otherwise make modifications
            if (selectedNode != null && selectedNode.Attributes != null)
            {
                // All four attributes must already exist on clientCertificate, and each assignment
                // takes effect as it runs.
                selectedNode.Attributes["storeLocation"].Value = storeLocation;
                selectedNode.Attributes["storeName"].Value = storeName;
                selectedNode.Attributes["x509FindType"].Value = findType;
                selectedNode.Attributes["findValue"].Value = findValue;
            }
            else
            {
                return 0;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="logPath">The new log path</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int UpdateLogLocation(String fileName, String logPath)
        {
            // Load the Document
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = UpdateLogLocationInWebConfig(doc, logPath);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function uses the information passed and does a simple find & replace for the logPath attribute in the Logging element.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="logPath">The log path</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful)</returns>
        internal int UpdateLogLocationInWebConfig (XmlDocument doc, String logPath)
        {
            // If the doc is null that is an error, return 0
            if (doc == null || string.IsNullOrEmpty(logPath))
            {
                // Returns 0 for a null document or an empty log path.
                return 0;
            }

            // Attempt to retrieve the selected node
            XmlNode selectedNode = doc.SelectSingleNode("//configuration/Logging");

            // If the selected node did not exist, fail, otherwise make modifications
            if (selectedNode != null && selectedNode.Attributes != null)
            {
               // NUL characters are removed because XML 1.0 does not allow U+0000 in a document. A
               // path with a trailing NUL is written without it.
               selectedNode.Attributes["logPath"].Value = logPath.Replace("\0", "");
            }
            else
            {
                return 0;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="targetName">The target node name attribute</param>
        /// <param name="logLocation">The new file location</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int UpdateNLogFileLocation(String fileName, String targetName, String logLocation)
        {
            // Load the Document
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = UpdateNLogFileLocationInWebConfig(doc, targetName, logLocation);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function uses the information passed and does a simple find & replace for the fileName attribute in the target node with the name provided.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="targetName">the name attribute in the target node</param>
        /// <param name="logLocation">The new log location</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful)</returns>
        internal int UpdateNLogFileLocationInWebConfig(XmlDocument doc, String targetName, String logLocation)
        {
            // If the doc is null that is an error, return 0
            if (doc == null || string.IsNullOrEmpty(logLocation) || string.IsNullOrEmpty(targetName))
            {
                // Returns 0 when the document, the target name or the location is missing.
                return 0;
            }

            // Attempt to retrieve the desired target node
            XmlNode selectedNode = GetTargetNode(doc, targetName);

            // If the selected node did not exist, fail, otherwise make modifications
            if (selectedNode != null)
            {
                // The target must already have a fileName attribute. NUL characters are removed
                // since XML 1.0 cannot hold them.
                selectedNode.Attributes["fileName"].Value = logLocation.Replace("\0", "");
            }
            else
            {
                return 0;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="targetName">The target node name attribute</param>
        /// <param name="targetEmail">The new email destination</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int UpdateNLogEmailDestination(String fileName, String targetName, String targetEmail)
        {
            // Load the Document
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = UpdateNLogEmailDestinationInWebConfig(doc, targetName, targetEmail);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function uses the information passed and does a simple find & replace for the new email destination.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="targetName">The target node name attribute</param>
        /// <param name="targetEmail">The new email destination</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful, -1 for fail)</returns>
        internal int UpdateNLogEmailDestinationInWebConfig(XmlDocument doc, String targetName, String targetEmail)
        {
            // If the doc is null that is an error, return -1
            if (doc == null || string.IsNullOrEmpty(targetName))
            {
                // A null document or an empty target name gives -1 here, where the sibling methods
                // give 0; the wrapper saves in neither case. An empty email is accepted.
                return -1;
            }

            // Attempt to retrieve the desired target node
            XmlNode selectedNode = GetTargetNode(doc, targetName);

            // If the selected node did not exist, fail, otherwise make modifications
            if (selectedNode != null)
            {
                // The target must already have a "to" attribute.
                selectedNode.Attributes["to"].Value = targetEmail;
            }
            else
            {
                return 0;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This is a helper function to find the target node desired in the web.config file
        /// </summary>
        /// <param name="doc">the web.config File</param>
        /// <param name="targetName">The desired target Node Name</param>
        /// <returns>The Target Node, or null if they aren't able to be found.</returns>
        internal XmlNode GetTargetNode(XmlDocument doc, String targetName)
        {
            // Search through the document for the desired element
            XmlNode target = null;
            // Only direct children of the root named nlog are examined. An nlog section nested
            // deeper, or one written with a prefix, is not found.
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name == "nlog")
                {
                    foreach (XmlNode nlogChild in node)
                    {
                        if (nlogChild.Name == "targets")
                        {
                            // Loop through until you finde the target node with the name attribute passed in
                            foreach (XmlNode targetsChild in nlogChild)
                            {
                                // A match needs an element named target whose name attribute
                                // equals targetName exactly, case included.
                                if (targetsChild.Name == "target" && targetsChild.Attributes != null && targetsChild.Attributes["name"].Value == targetName)
                                {
                                    target = targetsChild;
                                    break;
                                }
                            }
                            break; // targets node was searched so exit loop
                        }
                    }
                    // Only the first nlog element and its first targets element are searched. The
                    // breaks end the search there even when no target matched.
                    break; // nlog node was searched so exit loop
                }
            }

            // return the target node
            return target;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="targetName">The target node name attribute</param>
        /// <param name="logLocation">The new log location</param>
        /// <param name="logArchiveLocation">the new general archive location</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int UpdateNLogFileLocationAndArchiveInNlog(String fileName, String targetName, String logLocation, String logArchiveLocation)
        {
            // Load the Document
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = UpdateNLogFileLocationAndArchiveInNlogConfig(doc, targetName, logLocation, logArchiveLocation);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function uses the information passed and does a simple find & replace for the value attribute in the nlog config file.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="targetName">The target node name attribute</param>
        /// <param name="logLocation">The log location</param>
        /// <param name="logArchiveLocation">The archived log location</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful)</returns>
        internal int UpdateNLogFileLocationAndArchiveInNlogConfig(XmlDocument doc, String targetName, String logLocation, String logArchiveLocation)
        {
            // If the doc is null that is an error, return 0
            if (doc == null || string.IsNullOrEmpty(logLocation) || string.IsNullOrEmpty(targetName) || string.IsNullOrEmpty(logArchiveLocation))
            {
                return 0;
            }

            // Search through nodes to find a specific target node from its name attribute.
            XmlNode selectedNode = null;
            // Unlike GetTargetNode, this expects a standalone NLog file whose root holds targets
            // directly. Only the first targets element is searched.
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name == "targets")
                {
                    foreach (XmlNode targetsChild in node)
                    {
                        // Any child with a matching name attribute matches, whatever its element
                        // name. Children without one are skipped.
                        if (targetsChild.Attributes != null  && targetsChild.Attributes["name"] != null && targetsChild.Attributes["name"].Value == targetName)
                        {
                            selectedNode = targetsChild;
                            break;
                        }
                    }
                    break; // targets node was searched so exit loop
                }
            }

            // If the selected node did not exist, fail, otherwise make modifications
            if (selectedNode != null)
            {
                // Both fileName and archiveFileName must already exist on the target, and NUL
                // characters are removed from each value.
                selectedNode.Attributes["fileName"].Value = logLocation.Replace("\0", "");
                selectedNode.Attributes["archiveFileName"].Value = logArchiveLocation.Replace("\0", "");
            }
            else
            {
                return 0;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="elementLocation">The element identifier</param>
        /// <param name="attributes">The attribute list to add or update</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int AddOrUpdateAttributesInElement(String fileName, String elementLocation, ArrayList attributes)
        {
            // Load the file
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = AddOrUpdateAttributesInElementInConfig(doc, elementLocation, attributes);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function uses the information passed and adds or updates the attributes in the element specified.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="elementLocation">The element identifier</param>
        /// <param name="attributes">The attribute list to add or update</param>
        /// <returns>returns the number of modifications to the file(1 is successful, -1 for fail)</returns>
        internal int AddOrUpdateAttributesInElementInConfig(XmlDocument doc, String elementLocation, ArrayList attributes)
        {
            // If the doc is null that is an error, return -1
            if (doc == null || string.IsNullOrEmpty(elementLocation))
            {
                // Returns -1 for a null document or an empty location, so the wrapper saves
                // nothing.
                return -1;
            }

            // Must have even number of attributes to make sense in this function
            int numberOfAttributes = attributes.Count;
            // The list alternates names and values: {"a", "1", "b", "2"} sets a="1" and b="2". An
            // odd count, such as a name without a value, rejects the whole list.
            if ((numberOfAttributes % 2) != 0)
            {
                return -1;
            }

            // Attempt to retrieve the selected node
            XmlNode selectedNode = doc.SelectSingleNode(elementLocation) as XmlElement;

            // If the selected node did not exist, fail, otherwise make modifications
            if (selectedNode != null && selectedNode.Attributes != null)
            {
                // Loop through list and add the items
                for(int itr = 0; itr < numberOfAttributes; itr += 2)
                {
                    // Each item is converted with ToString, so non-string values are written in
                    // their string form, with NUL characters removed.
                    XmlAttribute newValue = doc.CreateAttribute(attributes[itr].ToString().Replace("\0", string.Empty));
                    newValue.Value = attributes[itr + 1].ToString().Replace("\0", string.Empty);
                    // Appending an attribute whose name is already present replaces the old one,
                    // which is what makes this an add-or-update.
                    selectedNode.Attributes.Append(newValue);
                }
            }
            else
            {
                // The location is an XPath. A path that selects no node, or a node that is not an
                // element, gives -1.
                return -1;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="element">The element identifier</param>
        /// <param name="attributeName">The attribute on the node to verify is correct</param>
        /// <param name="attributeValue">the value of the attribute to verify</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int RemoveElement(String fileName, String element, String attributeName, String attributeValue)
        {
            // Load the file
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = RemoveElementFromConfigFile(doc, element, attributeName, attributeValue);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function uses the information passed and to look for and remove the specified node from the element.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="elementToRemove">The element identifier</param>
        /// <param name="attributeName">The attribute on the node to verify is correct</param>
        /// <param name="attributeValue">the value of the attribute to verify</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful, -1 for fail)</returns>
        internal int RemoveElementFromConfigFile(XmlDocument doc, string elementToRemove, string attributeName, string attributeValue)
        {
            // If the doc is null that is an error, return -1
            if (doc == null || string.IsNullOrEmpty(elementToRemove))
            {
                return -1;
            }

            // Attempt to retrieve the selected node
            XmlNode selectedNode = null;
            // Without an attribute name, the first node the path selects is removed, provided it
            // is an element.
            if (string.IsNullOrEmpty(attributeName))
            {
                selectedNode = doc.SelectSingleNode(elementToRemove) as XmlElement;
            }
            else
            {
                // When an attribute name is given is means multiple nodes are listed so this section checks for multiple and attribute.
                XmlNodeList foundNodes = doc.SelectNodes(elementToRemove);
                if (foundNodes == null) { return 0; }

                // Every node the path selects is cast to XmlElement, so the path must select
                // elements only.
                foreach (XmlElement element in foundNodes)
                {
                    // GetAttribute returns an empty string for a missing attribute. An empty
                    // attributeValue therefore matches elements that lack the attribute, while a
                    // null one matches none.
                    if (element.GetAttribute(attributeName) == attributeValue)
                    {
                        selectedNode = element;
                        break;
                    }
                }

            }
            
            // If the selected node did not exist, fail, otherwise make modifications
            if (selectedNode != null)
            {
                // Only the first matching element is removed; further matches stay.
                selectedNode.ParentNode.RemoveChild(selectedNode);
            }
            else
            {
               return 0;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="comment">The comment to search for</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int RemoveComment(String fileName, String comment)
        {
            // Load the file
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = RemoveCommentFromConfigFile(doc, comment);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function will find the first instance of a comment node in the XML path identified by the comment parameter.
        /// The comment will then be removed from the document
        /// </summary>
        /// <param name="doc">The web.config document</param>
        /// <param name="comment">The comment to remove</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful, -1 for fail)</returns>
        internal int RemoveCommentFromConfigFile(XmlDocument doc, string comment)
        {
            // If the doc is null that is an error, return -1
            if (doc == null || string.IsNullOrEmpty(comment))
            {
                return -1;
            }

            // Find all nodes within the comment section
            XmlNodeList foundComments = doc.SelectNodes(comment);
            // The comment parameter is an XPath, such as /configuration/comment(). An empty result
            // gives 0.
            if (foundComments == null || foundComments.Count == 0) { return 0; }

            // if the comment node is the first node then remove it
            XmlComment foundComment = foundComments[0] as XmlComment;
            // Only the first selected node is considered. If it is not a comment the method
            // returns 0, even when later nodes are comments.
            if (foundComment != null)
            {
                foundComment.ParentNode.RemoveChild(foundComment);
            }
            else
            {
                return 0;
            }

            // Successful Removal.
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="element">The element where the attribute exists</param>
        /// <param name="elementName">The element name in some cases with multiple nodes</param>
        /// <param name="attributeToRemove">the attribute to remove</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int RemoveAttribute(String fileName, String element, String elementName, String attributeToRemove)
        {
            // Load the file
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = RemoveAttributeInConfigFile(doc, element, elementName, attributeToRemove);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function uses the information passed and to look for and remove the specified attribute from the element.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="element">The element identifier</param>
        /// <param name="elementName">The element name in some cases with multiple nodes</param>
        /// <param name="attributeToRemove">The attribute to remove</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful, -1 for fail)</returns>
        internal int RemoveAttributeInConfigFile(XmlDocument doc, String element, String elementName, String attributeToRemove)
        {
            // If the doc is null that is an error, return -1
            if (doc == null || string.IsNullOrEmpty(element) || string.IsNullOrEmpty(attributeToRemove))
            {
                return -1;
            }

            // Attempt to retrieve the selected node
            XmlNode selectedNode = null;
            // Without an element name the first selected element is used. With one, it is the
            // first selected element whose name attribute equals it.
            if (string.IsNullOrEmpty(elementName))
            {
                selectedNode = doc.SelectSingleNode(element) as XmlElement;
            }
            else
            {
                // When an element name is given is means multiple nodes are listed so this section checks for multiple and the element.
                XmlNodeList foundNodes = doc.SelectNodes(element);
                if (foundNodes == null) { return 0; }

                // The same cast to XmlElement applies, so the path must select elements only.
                foreach (XmlElement node in foundNodes)
                {
                    if (node.GetAttribute("name") == elementName)
                    {
                        selectedNode = node;
                        break;
                    }
                }

            }

            // If the selected node was found, remove the attribute from it
            if (selectedNode != null)
            {
                foreach (XmlAttribute attribute in selectedNode.Attributes)
                {
                    if (attribute.Name == attributeToRemove)
                    {
                        // Returning straight after the removal ends the enumeration before the
                        // changed collection is read again.
                        selectedNode.Attributes.Remove(attribute);
                        return 1;
                    }
                }
            }

            // the attribute did not exist.
            return 0;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="elementParent">The parent element to add the node to</param>
        /// <param name="elementName">The element name to add</param>
        /// <param name="attributes">The attributes of the new element</param>
        /// <param name="referenceNodeName">The reference node to append after</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int AddElement(String fileName, String elementParent, String elementName, ArrayList attributes, String referenceNodeName)
        {
            // Load the file
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = AddElementToConfigFile(doc, elementParent, elementName, attributes, referenceNodeName);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This method will add a new element into the xml document
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="elementParent">The parent element to add the node to</param>
        /// <param name="elementName">The element name to add</param>
        /// <param name="attributes">The attributes of the new element</param>
        /// <param name="referenceNodeName">The reference node to append after</param>
        /// <returns>returns the number of modifications to the file(0 if none, 1 is successful, -1 for fail)</returns>
        internal int AddElementToConfigFile(XmlDocument doc, String elementParent, String elementName, ArrayList attributes, String referenceNodeName)
        {
            // If doc or any of the arguments are null or empty return fail
            if (doc == null || string.IsNullOrEmpty(elementParent) || string.IsNullOrEmpty(elementName))
            {
                // Returns -1 for a null document or an empty parent or element name. The attribute
                // list follows the same name, value pairs as above.
                return -1;
            }

            // Must have even number of attributes to make sense in this function
            int numberOfAttributes = attributes.Count;
            if ((numberOfAttributes % 2) != 0)
            {
                return -1;
            }

            // Find the node where new element will be placed
            XmlNode selectedNode = doc.SelectSingleNode(elementParent) as XmlElement;

            // If the parent node is found then create the new element to add
            if (selectedNode != null)
            {
                // Create the new element desired
                XmlNode newElement = doc.CreateNode(XmlNodeType.Element, elementName, null);

                // Loop through list add attributes to the new element
                for (int itr = 0; itr < numberOfAttributes; itr += 2)
                {
                    XmlAttribute newAttribute = doc.CreateAttribute(attributes[itr].ToString().Replace("\0", string.Empty));
                    newAttribute.Value = attributes[itr + 1].ToString().Replace("\0", string.Empty);
                    // The new element and its attributes have no namespace.
                    newElement.Attributes.Append(newAttribute);
                }

                // if the reference name is null then just append it to the back, otherwise search for the reference node and append after it.
                if (string.IsNullOrEmpty(referenceNodeName))
                {
                    // With no reference the element goes last in the parent.
                    selectedNode.AppendChild(newElement);
                }
                else
                {
                    // The reference is a separate XPath evaluated from the document root and must
                    // select a child of the parent, or InsertAfter throws. When it selects nothing
                    // the reference is null, and the element becomes the parent's first child.
                    XmlNode referenceNode = doc.SelectSingleNode(referenceNodeName) as XmlElement;
                    selectedNode.InsertAfter(newElement, referenceNode);
                 }
            }
            else
            {
                // A missing parent gives 0 here, not -1.
                return 0;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that retrieves a value from the config file.
        /// </summary>
        /// <param name="fileName">The file to read from.</param>
        /// <param name="element">The element to pull the attribute from</param>
        /// <param name="elementIdentifier">The attribute used to identify different nodes with the same name</param>
        /// <param name="identifierValue">The value to look for in the node identifier tag provided</param>
        /// <param name="attributeName">The attribute to retrieve</param>
        /// <returns>The attribute retrieved</returns>
        public String RetrieveAttributeValue(String fileName, String element, String elementIdentifier, String identifierValue, String attributeName)
        {
            // Load the file
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            string attribute = RetrieveAttributeValueFromConfigFile(doc, element, elementIdentifier, identifierValue, attributeName);

            // The file is only read here and nothing is saved, though LoadFile may already have
            // rewritten it.
            return attribute;
        }

        /// <summary>
        /// This function retrieves the value from the attribute in the element desired.
        /// </summary>
        /// <param name="doc">XmlDocument to read from</param>
        /// <param name="element">The element identifier</param>
        /// <param name="elementIdentifier">The attribute used to identify different nodes with the same name</param>
        /// <param name="identifierValue">The value to look for in the node identifier tag provided</param>
        /// <param name="attributeName">The attribute to retrieve</param>
        /// <returns>returns the value retrieved from the node selected.</returns>
        internal String RetrieveAttributeValueFromConfigFile(XmlDocument doc, String element, String elementIdentifier, String identifierValue, String attributeName)
        {
            // If the doc is null that is an error, return null
            if (doc == null || string.IsNullOrEmpty(element) || string.IsNullOrEmpty(attributeName))
            {
                // Returns null for invalid arguments as well as when no node holds the attribute.
                return null;
            }

            // Default Return Value
            string returnValue = null;

            // Attempt to retrieve the selected nodes
            XmlNodeList nodesFound = doc.SelectNodes(element);
            // With neither identifier nor value, the first selected node is used. If that node
            // lacks the attribute, the loop runs with an empty identifier, matches nothing, and
            // null is returned.
            if (nodesFound != null && nodesFound.Count > 0)
            {
                // no node identifier or identifier value specified : Most likely no multiple nodes and the attribute is found on the first found node
                if (string.IsNullOrEmpty(elementIdentifier) && string.IsNullOrEmpty(identifierValue) && nodesFound[0].Attributes[attributeName] != null)
                {
                    returnValue = nodesFound[0].Attributes[attributeName].Value;
                }
                else // Multiple nodes with the same name could exist so the node indentifier and indentifier value need to used to find the right node.
                {
                    // Loop through each node until you find the specific node
                    foreach (XmlNode node in nodesFound)
                    {
                        // A node matches when its identifier attribute equals the value exactly
                        // and it has the requested attribute. The first such node wins.
                        if (node.Attributes[elementIdentifier] != null && node.Attributes[elementIdentifier].Value == identifierValue && node.Attributes[attributeName] != null)
                        {
                            returnValue = node.Attributes[attributeName].Value;
                            break;
                        }
                    }
                }
            }

            // return the attribute from the node passed.
            return returnValue;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="elementParent">The parent element to add the node to</param>
        /// <param name="elementName">The element name to add</param>
        /// <param name="attributes">The attributes of the new element</param>
        /// <param name="prefixName">The new namespace prefix</param>
        /// <param name="chosenNamespace">The new name space identifier</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int AddElementInConfigWithSetNamespace(String fileName, String elementParent, String elementName, ArrayList attributes, string prefixName, String chosenNamespace)
        {
            // Load the file
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = AddElementInSetNamespaceConfig(doc, elementParent, elementName, attributes, prefixName, chosenNamespace);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This method will add a new element into the xml document
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="elementParent">The parent element to add the node to</param>
        /// <param name="elementName">The element name to add</param>
        /// <param name="attributes">The attributes of the new element</param>
        /// <param name="prefixName">The new namespace prefix</param>
        /// <param name="chosenNamespace">The new name space identifier</param>
        /// <returns>returns the number of modifications to the file(1 is successful, -1 for fail)</returns>
        internal int AddElementInSetNamespaceConfig(XmlDocument doc, String elementParent, String elementName, ArrayList attributes, String prefixName, string chosenNamespace)
        {
            // If doc or any of the arguments are null or empty return fail
            if (doc == null || string.IsNullOrEmpty(elementParent) || string.IsNullOrEmpty(elementName) || string.IsNullOrEmpty(chosenNamespace) || string.IsNullOrEmpty(prefixName))
            {
                // All five text arguments are required, and -1 leaves the file unsaved.
                return -1;
            }

            // Must have even number of attributes to make sense in this function
            int numberOfAttributes = attributes.Count;
            if ((numberOfAttributes % 2) != 0)
            {
                return -1;
            }

            // Create the namespace manager and add the namespace and prefix
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            // The prefix is bound only for this lookup, so elementParent may use it; for example,
            // prefix x with the path /configuration/x:runtime.
            nsmgr.AddNamespace(prefixName.Replace("\0", string.Empty), chosenNamespace.Replace("\0", string.Empty));

            // Find the node where new element will be placed
            XmlNode selectedNode = doc.SelectSingleNode(elementParent, nsmgr);

            // If the parent node is found then create the new element to add
            if (selectedNode != null)
            {
               // Create the new element desired
                XmlNode newElement = doc.CreateNode(XmlNodeType.Element, elementName, chosenNamespace.Replace("\0", string.Empty));

                // Loop through list add attributes to the new element
                for (int itr = 0; itr < numberOfAttributes; itr += 2)
                {
                    XmlAttribute newAttribute = doc.CreateAttribute(attributes[itr].ToString().Replace("\0", string.Empty));
                    newAttribute.Value = attributes[itr + 1].ToString().Replace("\0", string.Empty);
                    newElement.Attributes.Append(newAttribute);
                }

                // The new element is created in the chosen namespace and appended last, while its
                // attributes have no namespace.
                selectedNode.AppendChild(newElement);
                
            }
            else
            {
                // A missing parent gives -1 here, so nothing is saved.
                return -1;
            }

            // Success
            return 1;
        }

        /// <summary>
        /// This method loads the file provided and then calls on a function that modifies the file.  
        /// If the document has been changed, the method then saves the new file.
        /// </summary>
        /// <param name="fileName">The file to update</param>
        /// <param name="newParentName">The new parent node element name</param>
        /// <param name="newParentAttributes">The array list of attributes for the new parent node element</param>
        /// <param name="existingNode">The node to be moved under the new parent node</param>
        /// <returns>0 if it did not modify anything, otherwise the number of changes made</returns>
        public int AddParentToExistingNode(String fileName, String newParentName, ArrayList newParentAttributes, String existingNode)
        {
            // Load the file
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();

            // ---------------- Call the external function ---------
            int modifications = AddParentToExistingNodeInConfigFile(doc, newParentName, newParentAttributes, existingNode);

            // Save the file if there have been adjustments made to the document
            if (modifications > 0)
            {
                cfp.SaveFile(doc);
            }

            // Return to show if the file has been modified.
            return modifications;
        }

        /// <summary>
        /// This function uses the information passed to create a new parent node for an existing node.
        /// </summary>
        /// <param name="doc">XmlDocument to be modified</param>
        /// <param name="newParentName">The new parent node element name</param>
        /// <param name="newParentAttributes">The array list of attributes for the new parent node element</param>
        /// <param name="existingNode">The node to be moved under the new parent node</param>
        /// <returns>returns the number of modifications to the file(1 is successful, -1 for fail)</returns>
        internal int AddParentToExistingNodeInConfigFile(XmlDocument doc, String newParentName, ArrayList newParentAttributes, String existingNode)
        {
            // If the doc is null that is an error, return -1
            if (doc == null || string.IsNullOrEmpty(newParentName) || string.IsNullOrEmpty(existingNode))
            {
                // Returns -1 for a null document or empty names. The attribute list must be name,
                // value pairs.
                return -1;
            }

            // Must have even number of attributes to make sense in this function
            int numberOfAttributes = newParentAttributes.Count;
            if ((numberOfAttributes % 2) != 0)
            {
                return -1;
            }

            // try to find the node and add the new node with the details provided
            try
            {
                // Attempt to retrieve the selected node & the parent node
                XmlNode selectedNode = doc.SelectSingleNode(existingNode);
                if (selectedNode != null)
                {
                    // Parent and previous sibling are captured first, because moving the node into
                    // the new element detaches it from both.
                    XmlNode foundNodeParentNode = selectedNode.ParentNode;
                    XmlNode foundNodePreviousSibling = selectedNode.PreviousSibling;

                    // Create the new element desired
                    XmlNode newElement = doc.CreateNode(XmlNodeType.Element, newParentName, null);

                    // Loop through list add attributes to the new element
                    for (int itr = 0; itr < numberOfAttributes; itr += 2)
                    {
                        XmlAttribute newAttribute = doc.CreateAttribute(newParentAttributes[itr].ToString().Replace("\0", string.Empty));
                        newAttribute.Value = newParentAttributes[itr + 1].ToString().Replace("\0", string.Empty);
                        newElement.Attributes.Append(newAttribute);
                    }

                    // Move node into new element and then insert element where old node was.
                    newElement.AppendChild(selectedNode);
                    // For a node that was the first child, the previous sibling is null.
                    // InsertAfter with null puts the wrapper at the start, which is the node's old
                    // place.
                    foundNodeParentNode.InsertAfter(newElement, foundNodePreviousSibling);
                }
                else
                {
                    return -1;
                }
            }
            catch
            {
                // Any failure while moving, such as a path that selects an attribute, gives -1.
                return -1;
            }

            // Success
            return 1;
        }
    }
}
