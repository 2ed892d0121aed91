using System;
using System.Xml;
using System.Collections.Generic;

/*  
Namespace:  ConfigFileUpgradeLibrary

This class provides the methods that apply the appropriate updates to app.settings, 
for a specified xml file input.
This class of functions aims to update a config file section by adding,
modifying, or deleting appSetting entries in the files.

*/

namespace ConfigFileUpgradeLibrary
{
    public class AppSettings
    {
        /// <summary>
        /// Shared document. GetAppSettingValue and ApplyUpdatesInFutureUpdatesList load into it,
        /// and FunctionCallsForApplyingUpdatesInFutureUpdatesList points it at the caller's
        /// document.
        /// </summary>
        XmlDocument doc = new XmlDocument();

        /// <summary>
        /// list of updates obtainted from the dashboard app.config,
        /// lists the changes needed to the config file specified
        /// </summary>
        internal List<Update> FutureUpdates = new List<Update>();

        /// <summary>
        ///     Default Constructor that does nothing but set up the necessary
        ///     inheritence between parent and child classes
        /// </summary>
        public AppSettings()
        {

        }

        /// <summary>
        ///     Builds an XPath string literal for the given value, also when it holds quotes
        /// </summary>
        /// <param name="value">The value to quote</param>
        /// <returns>XPath expression that evaluates to the value</returns>
        private static string XPathLiteral(string value)
        {
            // Callers must pass a non-null value; only the non-null paths below call this. An
            // empty value gives ''.
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            // An apostrophe cannot sit inside a single-quoted XPath literal, so each one is split
            // out as a double-quoted piece. Example: it's becomes concat('it',"'",'s').
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        ///     This function is used to get the value of an appSetting key
        /// </summary>
        /// <param name="fileName">The files containing the appSetting key
        /// generally only used for testing</param>
        /// <param name="key">The key that we want the value of</param>
        /// <returns>string value of the key, string.Empty if key not found</returns>
        public string GetAppSettingValue(string fileName, string key)
        {
            ConfigFileProcesser cfp = new ConfigFileProcesser(fileName);
            doc = cfp.LoadFile();
            return GetAppSettingValueFromConfig(doc, key);
        }

        /// <summary>
        ///     This function is used to get the value of an appSetting key
        /// </summary>
        /// <param name="doc">Input and output xml for service config file</param>
        /// <param name="key">The key that we want the value of</param>
        /// <returns>string value of the key, string.Empty if key not found</returns>
        internal string GetAppSettingValueFromConfig(XmlDocument doc, string key)
        {
            //Value is not found if xmldocument is null
            //or key is null (key is the value that is being passed in)
            if (doc == null || key == null)
            {
                return string.Empty;
            }



            //Declare new node to look for node with the specified key
            XmlElement val = doc.SelectSingleNode("//configuration/appSettings/add[@key=" + XPathLiteral(key) + "]") as XmlElement;

            //Return value of the node
            if (val == null)
            {
                return string.Empty;
            }
            else
            {
                return val.GetAttribute("value");
            }
        }


        /// <summary>
        /// This function is used to add a key and value to app settings
        /// </summary>
        /// <param name="doc">Input and output xml for service config file</param>
        /// <param name="keyName">This is the key we want to add to the config,
        /// if it already exists in the file, its entry is replaced</param>
        /// <param name="value">A value that corresponds to the key</param>
        /// <returns>1 integer value to indicate that the application performed correctly/returns 0 integer value to indicate faliure</returns>
        internal int ApplyAddAppSettings(XmlDocument doc, string keyName, string value)
        {
            // Return codes: 0 for no document, -1 for no key, 1 otherwise. A null value is stored
            // as an empty string.
            if (doc == null)
            {
                return 0;
            }
            if (keyName == null)
            {
                return -1;
            }
            if (value == null)
            {
                value = "";
            }

            //These two nodes are used to indicate the path to the node, following the file configuration path

            XmlNode root = doc.SelectSingleNode("//configuration/appSettings");
            // This lookup runs before any appSettings is created, so when root is missing it is
            // always null and the entry is added rather than replaced.
            XmlNode rootchild = doc.SelectSingleNode("//configuration/appSettings/add[@key=" + XPathLiteral(keyName) + "]");
            //Inserts the node, either as created or inserted below where you want it
            
            try
            {
                if (root == null)
                {
                    // If the document has no root element, AppendChild throws and the catch below
                    // turns it into the generic exception.
                    XmlElement child = doc.DocumentElement;
                    XmlElement parent = doc.CreateElement("appSettings");
                    child.AppendChild(parent);
                    // This finds the new section only when the document element is configuration.
                    // Otherwise root stays null and neither branch below adds anything.
                    root = doc.SelectSingleNode("//configuration/appSettings");

                }
            
                if (root != null && rootchild == null)
                {
                    XmlElement new_child = doc.CreateElement("add");        
                    new_child.SetAttribute("key", keyName);                 
                    new_child.SetAttribute("value", value);                 
                    root.AppendChild(new_child);
                }
                else if (root != null && rootchild != null)
                {
                    XmlElement new_child = doc.CreateElement("add");
                    new_child.SetAttribute("key", keyName);
                    new_child.SetAttribute("value", value);
                    // Replacing in place keeps the entry at its old position among its siblings.
                    root.ReplaceChild(new_child, rootchild);
                }
            }
            catch (Exception)
            {
                // The original exception is dropped.
                // FunctionCallsForApplyingUpdatesInFutureUpdatesList catches this and returns -1.
                throw new Exception("Failed to add appSetting.");
            }

            return 1;
        }


        /// <summary>
        /// This function is used to modify a key and value to app settings
        /// </summary>
        /// <param name="doc">Input and output xml for service config file</param>
        /// <param name="keyName">This is the key we want to modify,
        /// if it doesn't exist already, function will not run</param>
        /// <param name="value">A value that we want the key that we are modifying to change to
        /// what we are changing it to</param>
        /// <returns>1 integer value to indicate that the application performed correctly</returns>
        internal int ApplyModifyKeyAppSettings(XmlDocument doc, string keyName, string value)
        {
            // Returns 0 for no document or no matching key, -1 for no key, and 1 after the entry
            // is rewritten.
            if (doc == null)
            {
                return 0;
            }
            if (keyName == null)
            {
                return -1;
            }
            if (value == null)
            {
                value = "";
            }
            //These two nodes are used to indicate the path to the node, following the file configuration path
            XmlNode root = doc.SelectSingleNode("//configuration/appSettings");
            XmlNode rootchild = doc.SelectSingleNode("//configuration/appSettings/add[@key=" + XPathLiteral(keyName) + "]");
            if (rootchild == null)
            {
                return 0;
            }
            
            try
            {
                if (root != null && rootchild != null)
                {
                    XmlElement node = doc.SelectSingleNode("//configuration/appSettings/add[@key=" + XPathLiteral(keyName) + "]") as XmlElement;
                    string oldValue = node.GetAttribute("value");

                    //Create a new node, change the key to the value passed in by FutureUpdates and use the old "value" variable  
                    //for the new node value
                    XmlElement new_child = doc.CreateElement("add");
                    // This renames the key rather than changing the value. The new key is the
                    // passed value, and the old value is kept. Example: key A with value x and
                    // passed value B gives key B with value x.
                    new_child.SetAttribute("key", value);
                    new_child.SetAttribute("value", oldValue);

                    //Replace the node
                    root.ReplaceChild(new_child, rootchild);
                }
            }
            catch (Exception)
            {
                throw new Exception("Failed to modify key of appSetting.");
            }

            return 1;
        }

        /// <summary>
        /// This function is used to delete a key and value from app settings
        /// </summary>
        /// <param name="doc">Input and output xml for service config file</param>
        /// <param name="keyName">This is the key we want to delete,
        /// if it doesn't already exist, function doesn't do anything to the doc</param>
        /// <returns>1 integer value to indicate that the application performed correctly</returns>
        internal int ApplyDeleteKeyAppSetting(XmlDocument doc, string keyName)
        {
            // Returns 0 for no document or no matching key, -1 for no key, and 1 after removal.
            // Only the first matching entry is removed.
            if (doc == null)
            {
                return 0;
            }
            if (keyName == null)
            {
                return -1;
            }


            //These two nodes are used to indicate the path to the node, following the file configuration path
            XmlNode root = doc.SelectSingleNode("//configuration/appSettings");
            XmlNode rootchild = doc.SelectSingleNode("//configuration/appSettings/add[@key=" + XPathLiteral(keyName) + "]");
            if (rootchild == null)
            {
                return 0;
            }
            //Removes the node
            try
            {
                if (root != null && rootchild != null)
                {
                    root.RemoveChild(rootchild);
                }
            }
            catch (Exception)
            {
                throw new Exception("Failed to delete appSetting.");
            }
            return 1;
        }

        /// <summary>
        ///      adds updates to the update list that this class contains
        /// </summary>
        /// <param name="FunctionFlag">the "flag" is what type of update the key/value 
        ///                           pair needs to perform in config file</param>
        /// <param name="Key">the key to add/modify/delete in config file</param>
        /// <param name="Value">the value of addition/modification of the key value pair 
        /// in the config file</param>
        /// <returns></returns>
        public int AddUpdatesToUpdateList(string FunctionFlag, string Key, string Value)
        {
            Utilities utilities = new Utilities();
            Update newUpdate = new Update();

            // If any argument is null, nothing is queued.
            if (FunctionFlag == null || Key == null || Value == null)
            {
                return -1;
            }

            newUpdate.flag = utilities.CleanNullCharactersAndExtraAppendedDataFromInstallShieldData(FunctionFlag);
            newUpdate.key = utilities.CleanNullCharactersAndExtraAppendedDataFromInstallShieldData(Key);
            newUpdate.value = utilities.CleanNullCharactersAndExtraAppendedDataFromInstallShieldData(Value);

            // Duplicates are allowed and are applied in the order they were queued.
            FutureUpdates.Add(newUpdate);

            return 1;
        }

        /// <summary>
        /// Function used to apply the AddAppSetting, ModifyAppSetting, or DeleteAppSetting depending on the type of item in the FutureUpdates list
        /// 
        /// </summary>
        /// <param name="filename">file name of the file that we are changing</param>
        /// <returns></returns>
        public int ApplyUpdatesInFutureUpdatesList(string filename)
        {
            FileSanitization sanitization = new FileSanitization();
            // The file is rewritten on disk before Load reads it, so this must come first.
            sanitization.SanitizeInvalidNamespace(filename);
            // A null resolver keeps Load from fetching external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(filename);
            int output = FunctionCallsForApplyingUpdatesInFutureUpdatesList(doc);
            // The document is saved even when the result is -1, so updates applied before a
            // failure are written.
            doc.Save(filename);
            return output;
        }

        /// <summary>
        /// Function used to apply the AddAppSetting, ModifyAppSetting, or DeleteAppSetting depending on the type of item in the FutureUpdates list
        /// 
        /// </summary>
        /// <param name="doc">Input and output xml for service config file</param>
        /// <returns></returns>
        internal int FunctionCallsForApplyingUpdatesInFutureUpdatesList(XmlDocument doc)
        {
            // FutureUpdates is never cleared, so a second call applies the same list again.
            this.doc = doc;
            int returnvalue;

            if (doc == null)
            {
                return 0;
            }
            try
            {
                //For every item in the FutureUpdates list, check which flag it has as a member variable
                //and call the corresponding function related to that flag.
                foreach (Update update in FutureUpdates)
                {
                    if (update.flag != null && update.key != null && update.value != null)
                    {
                        // Flags are compared case-sensitively. Any other flag is skipped without
                        // error.
                        if (update.flag == "AddAppSetting")
                        {
                            // The 0 and -1 results of the Apply methods are ignored. The loop
                            // still reports 1 when a key was missing.
                            ApplyAddAppSettings(doc, update.key, update.value);
                        }
                        else if (update.flag == "ModifyKeyAppSetting")
                        {
                            ApplyModifyKeyAppSettings(doc, update.key, update.value);
                        }
                        else if (update.flag == "DeleteAppSetting")
                        {
                            ApplyDeleteKeyAppSetting(doc, update.key);
                        }
                    }
                }
                //java style return values, 1 for success/true, -1 for faliure/false
                returnvalue = 1;
            }
            catch
            {
                // One exception stops the remaining updates, but earlier changes stay in the
                // document.
                returnvalue = -1;
            }
            return returnvalue;
        }
    }
}
