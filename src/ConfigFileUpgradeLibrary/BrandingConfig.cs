using System;
using System.Xml;

/*  
Namespace:  ConfigFileUpgradeLibrary

This class provides the methods for the branding config field
updates.

*/

namespace ConfigFileUpgradeLibrary
{
    public class BrandingConfig
    {
        //XmlDocument in BrandingConfig object that will be modified with the AddDefaultPortalProductNameField method
        XmlDocument doc = new XmlDocument();
        //Stores the product name that gets set during upgrades
        internal string portalProductName;

        /// <summary>
        /// This function is used to add a default productname field
        /// </summary>
        /// <param name="filename">The files including object model
        /// generally only used for testing</param>
        /// <param name="portalProductName">The product name of the field we are adding to the configuration</param>
        /// <returns>Integer value to indicate that the application performed correctly</returns>
        public int AddDefaultPortalProductNameField(string filename, string portalProductName)
        {
            //if portalProductName is empty or null, kick back and return 0
            if (String.IsNullOrEmpty(portalProductName))
            {
                // A null or empty name leaves the file untouched and unsaved.
                return 0;
            }

            //make sure the portalProductName has a value when going to be passed into the xml as an innerText value
            this.portalProductName = portalProductName;

            // A null resolver keeps Load from fetching external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(filename);

            int return_val = AddDefaultPortalProductField(doc);

            // The file is saved even when 0 is returned because there is no BrandingInfo.
            doc.Save(filename);
            return return_val;
        }

        /// <summary>
        /// This function is used to add a default productname field
        /// </summary>
        /// <param name="doc">Input and output xml for branding.config file</param>
        /// <returns>Integer value to indicate that the application performed correctly</returns>
        internal int AddDefaultPortalProductField(XmlDocument doc)
        {
            if (doc == null)
            {
                return 0;
            }

            //rootchild will either be non null when the productname field exists and root is non null,
            //or null otherwise
            XmlNode root = doc.SelectSingleNode("//BrandingInfo");
            // Both queries match the first such element anywhere in the document.
            XmlNode rootchild = doc.SelectSingleNode("//BrandingInfo/PortalProductName");

            if (root != null && rootchild == null)
            {
                //set up the node to be inserted into the configuration file, with appropriate string value inserted
                XmlElement new_child = doc.CreateElement("PortalProductName");
                // InnerText escapes markup characters in the name rather than parsing them.
                new_child.InnerText = portalProductName;
                root.AppendChild(new_child);                 

            }
            else if (root != null && rootchild != null)
            {
                //Replaces the child because the PortalProductName already exists
                XmlElement new_child = doc.CreateElement("PortalProductName");
                new_child.InnerText = portalProductName;                 
                // Replacing rather than appending keeps a single PortalProductName at its old
                // position.
                root.ReplaceChild(new_child, rootchild);

            }
            //return argument to indicate function success, or 0 when there is no BrandingInfo to add to
            return root == null ? 0 : 1;
        }
    }
}
