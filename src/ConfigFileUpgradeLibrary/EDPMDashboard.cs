using System;
using System.Xml;

/*  
Namespace:  ConfigFileUpgradeLibrary

This class provides the methods that apply the appropriate updates to app.settings, 
for a specified xml file input oriented to updating the dashboard configuration xml.
This class of functions aims to update the offsite protection URL entries
of the appSettings section in the files.

*/

namespace ConfigFileUpgradeLibrary
{
    public class EDPMDashboard
    {
        //store offsite URL keys constants
        private const string OffsiteEnabledKey = "OffsiteProtectionEnabledSupportUrl";
        private const string OffsiteDisabledKey = "OffsiteProtectionDisabledSupportUrl";
        //offsite URL values to be added
        private const string CancelOffsiteURLValue = "http://Cancelcloudconnected.edpm.lanviro.com";
        private const string SignupForOffsiteURLValue = "http://Cloudconnected.edpm.lanviro.com";

        /// <summary>
        ///     Default constructor that does nothing but set up the necessary inheritence between parent and child classes
        /// </summary>
        public EDPMDashboard()
        {
        }

        /// <summary>
        /// This function is intended to wrap the upgrading of the webconfig offsite URLs.  
        /// 
        /// It calls LoadFile() in the ConfigFileProcesser class to take the configFile parameter and 
        /// process it into an xml document.  Next ApplyUpgradeForOffsiteProtectionURLs 
        /// is called to find the corresponding keys for the offsite URLs and replace them with
        /// the values that have already been set up.  Afterwards SaveFile is called
        /// and the configfile is overridden.
        /// </summary>
        /// <param name="configFileName">The string of the config file we wish to modify</param>
        /// <returns>returns true if the update is performed succesfully, false otherwise</returns>
        public bool upgradeForOffsiteProtectionURLs(string configFileName)
        {
            ConfigFileProcesser processFile = new ConfigFileProcesser(configFileName);
            XmlDocument doc = processFile.LoadFile();
            bool returnval = ApplyUpgradeForOffsiteProtectionURLs(doc);
            // The file is saved even when the upgrade returns false.
            processFile.SaveFile(doc);
            return returnval;

        }

        /// <summary>
        /// This function finds the keys for the offsite URLs in the specified XmlDocument and 
        /// replaces the URLs with the appropriate corresponding value.
        /// It returns a boolean value to represent it's success or failure.
        /// </summary>
        /// <param name="doc">XmlDocument corresponding to the xml file to modify</param>
        /// <returns>bool value of true if the method is succesfully completed, and false if the function encounters an error</returns>
        internal bool ApplyUpgradeForOffsiteProtectionURLs(XmlDocument doc)
        {
            if (doc == null)
            {
                return false;
            }

            //store true or false if the keys exist in the file
            bool offSiteEnabledBool = false;
            bool offSiteDisabledBool = false;

            //setup new Url child nodes to either have the replacement URL attribute,
            //or be added to the xml file
            XmlElement newUrlOffEnabledChild = doc.CreateElement("add");
            newUrlOffEnabledChild.SetAttribute("key", OffsiteEnabledKey);
            newUrlOffEnabledChild.SetAttribute("value", CancelOffsiteURLValue);

            XmlElement newUrlOffDisabledChild = doc.CreateElement("add");
            newUrlOffDisabledChild.SetAttribute("key", OffsiteDisabledKey);
            newUrlOffDisabledChild.SetAttribute("value", SignupForOffsiteURLValue);


            try
            {
                //search for keys in the document
                XmlNode appnode = doc.SelectSingleNode("/configuration/appSettings");
                XmlNode offEnabledNode = null;
                XmlNode offDisabledNode = null;
                
                //At least we should try to see if the above node is null
                if (appnode == null)
                {
                    return false;
                }

                //loop through all of appSettings url nodes in the config file
                //set nodes for the url keys if the configuration file contains them, 
                //store true if the key exists in the variables above
                foreach (XmlNode node in appnode.ChildNodes)
                {
                    // Matching is a substring search of the whole markup, so the key name found in
                    // a value or a comment also counts. If a node holds both names, it counts only
                    // as the enabled one.
                    if (node.OuterXml.Contains(OffsiteEnabledKey))
                    {
                        offEnabledNode = node;
                        offSiteEnabledBool = true;
                    }
                    else if (node.OuterXml.Contains(OffsiteDisabledKey))
                    {
                        offDisabledNode = node;
                        offSiteDisabledBool = true;
                    }
                    // The loop stops once both keys are seen. Until then, a later match for the
                    // same key overwrites the earlier one, and only one node per key is removed.
                    if (offSiteEnabledBool && offSiteDisabledBool)
                    {
                        break;
                    }
                }

                //if the offsite URL's already exist in the configuration file then remove them
                if (offSiteEnabledBool)
                {
                    // If the removals succeed and an insert then throws, the document keeps the
                    // removals and the caller still saves it.
                    appnode.RemoveChild(offEnabledNode);
                }
                if (offSiteDisabledBool)
                {
                    appnode.RemoveChild(offDisabledNode);
                }

                //insert new child nodes that were set up at the start of this function instance
                //with correctly set attributes for the replacement URLs
                appnode.InsertAfter(newUrlOffEnabledChild, appnode.LastChild);
                appnode.InsertAfter(newUrlOffDisabledChild, appnode.LastChild);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
