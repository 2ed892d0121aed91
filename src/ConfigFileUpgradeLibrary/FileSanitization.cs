using System.Xml;

namespace ConfigFileUpgradeLibrary
{
    /// <summary>
    /// Cleans a configuration file on disk so that the plain XPath queries of this library can read it.
    /// </summary>
    public class FileSanitization
    {
        /// <summary>
        /// Rewrites the file without the default namespace (xmlns="...") of its root configuration element,
        /// as Visual Studio writes it into web.config files, so that a query such as //configuration/appSettings finds its nodes.
        /// A file without one, a file whose root is not configuration and the namespaces declared deeper in the file stay as they are.
        /// </summary>
        /// <param name="fileName">The configuration file to sanitize.</param>
        public void SanitizeInvalidNamespace(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // Keeps indentation and line breaks, so the rewritten file differs only in the removed
            // namespace.
            doc.PreserveWhitespace = true;
            doc.XmlResolver = null;
            doc.Load(fileName);

            XmlElement root = doc.DocumentElement;
            // Only an unprefixed xmlns on the root counts. Otherwise the file is not rewritten at
            // all.
            if (root.LocalName != "configuration" || !root.HasAttribute("xmlns"))
            {
                return;
            }

            doc.ReplaceChild(RemoveDefaultNamespace(doc, root, root.NamespaceURI), root);
            doc.Save(fileName);
        }

        /// <summary>
        /// Builds a copy of the element, and of its descendants in the same default namespace, with no namespace.
        /// </summary>
        /// <param name="doc">The document that owns the element.</param>
        /// <param name="element">The element to copy; its children are moved into the copy.</param>
        /// <param name="defaultNamespace">The default namespace to remove.</param>
        /// <returns>The element without the namespace.</returns>
        private XmlElement RemoveDefaultNamespace(XmlDocument doc, XmlElement element, string defaultNamespace)
        {
            // XmlDocument cannot change an element's namespace in place, so a new element without
            // one is built.
            XmlElement plainElement = doc.CreateElement(element.LocalName);

            foreach (XmlAttribute attribute in element.Attributes)
            {
                // Prefixed declarations such as xmlns:x have a different Name and are kept.
                if (attribute.Name != "xmlns")
                {
                    plainElement.Attributes.Append((XmlAttribute)attribute.CloneNode(true));
                }
            }

            // Taking the first child until none is left moves every child in order. Enumerating
            // ChildNodes while removing from it would skip nodes.
            while (element.FirstChild != null)
            {
                XmlNode child = element.RemoveChild(element.FirstChild);
                XmlElement childElement = child as XmlElement;
                // Elements with a prefix or another namespace, and everything below them, are
                // moved unchanged.
                if (childElement != null && childElement.Prefix.Length == 0 && childElement.NamespaceURI == defaultNamespace)
                {
                    child = RemoveDefaultNamespace(doc, childElement, defaultNamespace);
                }
                plainElement.AppendChild(child);
            }

            return plainElement;
        }
    }
}
