using System;
using System.Linq;
using System.Xml;

namespace ConfigFileUpgradeLibrary
{
    /// <summary>
    /// Edits the supplied XmlDocument in place; this class never saves it.
    /// </summary>
    public class XMLConfigManager
    {
        private XmlDocument xmlDocument;

        // Make it impossible to create an instance without a config file.
        public XMLConfigManager(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }
            this.xmlDocument = xmlDocument;
        }

        /// <summary>
        /// Removes single node based on XPath.
        /// Must remove first node from xpath because we cant remove node from node descendants(children).
        /// </summary>
        /// <param name="nodeXPath">NodeXPath corresponding to node (including attributes value).</param>
        public void RemoveXMLNode(string nodeXPath)
        {
            if (nodeXPath == null)
            {
                throw new ArgumentNullException("nodeXPath");
            }

            XmlNode node = xmlDocument.SelectSingleNode(nodeXPath);

            // A missing node is ignored. The document node has no parent, so an XPath of "/"
            // removes nothing, while the root element can be removed.
            if (node != null && node.ParentNode != null)
            {
                node.ParentNode.RemoveChild(node);
            }
        }

		
		/// <summary>
		/// Overwrites the value of an element of the XML documnet.
		/// </summary>
		/// <param name="nodeXPath">NodeXPath corresponding to node (including attributes value).</param>
		/// <param name="newValue">New string value for element of XML documnet.</param>
		/// <param name="mode">Creates a node then set value if mode is CreateMode.CreateIfNotExist. Else, element of XML is not modified.</param>
        public void ModifyXMLNodeValue(string nodeXPath, string newValue, CreateMode mode)
        {
            // Only NUL characters at either end are trimmed; null and empty values pass through
            // unchanged.
            newValue = string.IsNullOrEmpty(newValue) ? newValue : newValue.Trim('\0');
            XmlNode node = GetNodeFromXPath(nodeXPath, mode);

            // Change the innerText of the node
            node.InnerText = newValue;
        }

        /// <summary>
		/// Overwrites the value of an attribute of an element of the XML documnet.
		/// </summary>
		/// <param name="nodeXPath">NodeXPath corresponding to node (including attributes value)</param>
		/// <param name="attribute">Name of attribute.</param>
		/// <param name="newValue">New string value for element of XML documnet.</param>
		/// <param name="mode">Creates a node then set value if mode is CreateMode.CreateIfNotExist. Else, element of XML is not modified.</param>
        public void ModifyXMLNodeAttribute(string nodeXPath, string attribute, string newValue, CreateMode mode)
        {
            string[] attributes = { attribute, newValue };

            ModifyXMLNodeMultiAttributes(nodeXPath, attributes, mode);
        }

		/// <summary>
		/// Overwrites the multiple value of an attribute of an element of the XML documnet.
		/// </summary>
		/// <param name="nodeXPath">NodeXPath corresponding to node (including attributes value).</param>
		/// <param name="moreAttributesInPair">More attributes in pair where array value is attribute and index value+1 is full string attribute value.</param>
		/// <param name="mode">Creates a node then set value if mode is CreateMode.CreateIfNotExist. Else, element of XML is not modified.</param>
        public void ModifyXMLNodeMultiAttributes(string nodeXPath, string[] moreAttributesInPair, CreateMode mode)
        {
            if ( moreAttributesInPair == null)
            {
                throw new ArgumentNullException("moreAttributesInPair");
            }
            if (moreAttributesInPair.Length % 2 != 0)
            {
                throw new ArgumentException("Array values passed in must be in key/value pair.", "moreAttributesInPair");
            }

            // The node is found or created before any pair is checked, so a null attribute name
            // can still leave a newly created node behind. The cast throws if the XPath selects a
            // non-element node such as an attribute.
            XmlNode node = GetNodeFromXPath(nodeXPath, mode);

            // Change attribute for the node.
            for (int i = 0; i < moreAttributesInPair.Length; i += 2)
            {
                string attribute = moreAttributesInPair[i];
                string newValue = moreAttributesInPair[i+1];

                // Pairs before a null name have already been applied; nothing is rolled back.
                if (attribute == null)
                {
                    throw new ArgumentException("Attribute cannot be null.");
                }

                ((XmlElement)node).SetAttribute(attribute, string.IsNullOrEmpty(newValue) ? newValue : newValue.Trim('\0'));
            }
            return;
        }

		/// <summary>
        /// Gets the attribute value of the node from the given XPath and attribute name.
		/// </summary>
		/// <param name="nodeXPath">NodeXPath corresponding to node (including attribute values).</param>
		/// <param name="attributeName">Attribute name of desired attribute to get value from.</param>
        /// <returns>Attribute value of node with specified attribute.</returns>
        public string GetAttributeFromXPath(string nodeXPath, string attributeName)
        {
            // A non-element match becomes null here and raises this generic exception.
            // GetAttribute returns an empty string when the attribute is absent.
            XmlElement node = GetNodeFromXPath(nodeXPath, CreateMode.DoNotCreateIfNotExist) as XmlElement;
            if (node == null)
            {
                throw new Exception("Provided Node is null.");
            }
            return node.GetAttribute(attributeName);
        }

		/// <summary>
		/// Finds the XML node given an Xpath. Creates node if not found if specified.
		/// </summary>
		/// <param name="nodeXPath">XPath corresponding to node.</param>
		/// <param name="mode">Creates a node if mode is CreateMode.CreateIfNotExist. Else, mode is for searching only.</param>
		/// <returns>Node found by xpath.</returns>
        private XmlNode GetNodeFromXPath(string nodeXPath, CreateMode mode)
        {
            // Only the first match is used when the XPath matches several nodes.
            XmlNode node = xmlDocument.SelectSingleNode(nodeXPath);

            if (node == null)
            {
                // Create mode is to create a node if it cant be found or not.
                if (mode == CreateMode.CreateIfNotExist)
                {
                    // Creation walks from the document node, so existing steps are found again and
                    // reused, and only the missing ones are built.
                    node = MakeXPath(xmlDocument, nodeXPath);
                }
                else
                {
                    throw new Exception(string.Format("Failed to find node with path:{0}.", nodeXPath));
                }
            }

            return node;
        }

		/// <summary>
		/// Creates an XmlNode, and sets the given attribute with its value.
		/// Correctly handles a number of edge cases, such as when parent node does not exist, attribute does not exist, etc.
		/// </summary>
		/// <param name="doc">XMLDocument.</param>
		/// <param name="xpath">XPath corresponding to node.</param>
		/// <returns>Node found by xpath.</returns>
        private XmlNode MakeXPath(XmlDocument doc, string xpath)
        {
            return MakeXPath(doc, doc, xpath);
        }

        private XmlNode MakeXPath(XmlDocument doc, XmlNode parent, string xpath)
        {
            // Split the xpath. Expecting forward-slash separated xpath.
            // i.e. '/Class/Students/Student[@ID='10']' wewhere 'Class' is root node.
            string trimmedXPath = xpath.Trim('/');

            // Extract subpath of remaining xpath.
            string[] xPathElements = trimmedXPath.Split('/');
            // Slashes at both ends are trimmed, so each step is looked up relative to parent.
            // Example: "/Class/Students/Student[@ID='10']" splits into "Class", "Students" and
            // "Student[@ID='10']".
            string partialXpath = xPathElements.First();

            // An empty step means the path is used up, and the node reached so far is the result.
            if (string.IsNullOrEmpty(partialXpath))
            {
                // Empty partialXpath
                return parent;
            }

            // Getting nodes from current child.
            XmlNode child = parent.SelectSingleNode(partialXpath);

            // Child does not yet exist.
            if (child == null)
            {
                string possibleAttribute;
                int indexStartOfPartialXpath = partialXpath.IndexOf('[');
                // Example: "Student[@ID='10']" gives nodeName "Student" and possibleAttribute
                // "@ID='10'". Splitting on '=' then gives the attribute ID with value 10. Only a
                // single predicate of the form @name='value' is handled.
                string nodeName = indexStartOfPartialXpath >= 0 ? partialXpath.Substring(0, indexStartOfPartialXpath) : partialXpath;

                // Check if given elementpath contains attribute e.g. '[ID='10']'
                possibleAttribute = indexStartOfPartialXpath >= 0 ? partialXpath.Substring((indexStartOfPartialXpath + 1), (partialXpath.IndexOf(']') - (indexStartOfPartialXpath + 1))) : null;

                // Parse that possible attribute.
				string[] attributes = indexStartOfPartialXpath >= 0 ? possibleAttribute.Split('=') : null;

                // Create an xml element based on node name. Main work of this function is in this step.
                XmlElement xmlElement = doc.CreateElement(nodeName);
                if (attributes != null)
                {
                    // Has attribute.
                    xmlElement.SetAttribute(attributes.First().Trim('@'), attributes.Last().Trim('\''));
                }
                // The new element goes after any existing siblings. At the document level this
                // succeeds only while the document has no root element.
                child = parent.AppendChild(xmlElement);
            }

            // Substring remaining sub-xpath.
            string substringSubPath = string.Join("/", xPathElements.Skip(1).ToArray());
            // Recursive call.
            return MakeXPath(doc, child, substringSubPath);
        }
    }

	/*
	 * The mode to create a XMLNode if it does not exist.
	 */
    public enum CreateMode
    {
        /// <summary>
        /// Chooses whether a missing path is built or makes the lookup throw.
        /// </summary>
        CreateIfNotExist,
        DoNotCreateIfNotExist
    }
}
