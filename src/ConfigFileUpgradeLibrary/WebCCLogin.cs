namespace ConfigFileUpgradeLibrary
{
   using System.Xml;
   using System;

   /// <summary>
   /// This class adds the settings that the Web CentralControl login site needs
   /// to its web.config file.
   /// </summary>
   public class WebCCLogin
   {
      /// <summary>
      /// Appended to each class name below to form the full type string, for example
      /// "System.Web.Configuration.ScriptingSectionGroup" followed by this suffix.
      /// </summary>
      private const string ExtensionsType =
         ", System.Web.Extensions, Version=3.5.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35";
      private const string ExtensionsGroupXPath =
         "//configuration/configSections/sectionGroup[@name='system.web.extensions']";
      /// <summary>
      /// Each group path extends its parent's, so the scripting and webServices groups can only be
      /// matched inside system.web.extensions.
      /// </summary>
      private const string ScriptingGroupXPath = ExtensionsGroupXPath + "/sectionGroup[@name='scripting']";
      private const string WebServicesGroupXPath = ScriptingGroupXPath + "/sectionGroup[@name='webServices']";

      /// <summary>
      /// The section groups and sections of system.web.extensions: XPath of the node, then its attributes in pairs.
      /// Parents come before their children.
      /// </summary>
      private static readonly string[][] PageConfigurationSettings =
      {
         new string[] { ExtensionsGroupXPath,
            "type", "System.Web.Configuration.SystemWebExtensionsSectionGroup" + ExtensionsType },
         new string[] { ScriptingGroupXPath,
            "type", "System.Web.Configuration.ScriptingSectionGroup" + ExtensionsType },
         new string[] { ScriptingGroupXPath + "/section[@name='scriptResourceHandler']",
            "type", "System.Web.Configuration.ScriptingScriptResourceHandlerSection" + ExtensionsType,
            "requirePermission", "false", "allowDefinition", "MachineToApplication" },
         new string[] { WebServicesGroupXPath,
            "type", "System.Web.Configuration.ScriptingWebServicesSectionGroup" + ExtensionsType },
         new string[] { WebServicesGroupXPath + "/section[@name='jsonSerialization']",
            "type", "System.Web.Configuration.ScriptingJsonSerializationSection" + ExtensionsType,
            "requirePermission", "false", "allowDefinition", "Everywhere" },
         new string[] { WebServicesGroupXPath + "/section[@name='profileService']",
            "type", "System.Web.Configuration.ScriptingProfileServiceSection" + ExtensionsType,
            "requirePermission", "false", "allowDefinition", "MachineToApplication" },
         new string[] { WebServicesGroupXPath + "/section[@name='authenticationService']",
            "type", "System.Web.Configuration.ScriptingAuthenticationServiceSection" + ExtensionsType,
            "requirePermission", "false", "allowDefinition", "MachineToApplication" },
         new string[] { WebServicesGroupXPath + "/section[@name='roleService']",
            "type", "System.Web.Configuration.ScriptingRoleServiceSection" + ExtensionsType,
            "requirePermission", "false", "allowDefinition", "MachineToApplication" }
      };

      /// <summary>
      /// Constructor for this class so nothing special here 
      /// </summary>
      public WebCCLogin()
      {
      }//end of WebCCLogin

      /// <summary>
      /// Adds the HttpGet and HttpPost protocols to the webServices section of system.web,
      /// creating webServices and protocols where they are missing.
      /// </summary>
      /// <param name="doc">The web.config document to update</param>
      /// <returns>1 = Added, 0 = protocols there already, -2 = no document</returns>
      public int AddWebServicesProtocols(XmlDocument doc)
      {
         if (doc == null)
         {
            return -2;
         }

         // A missing system.web throws here, while a null document returns -2.
         if (doc.SelectSingleNode("//configuration/system.web") == null)
         {
            throw new Exception("Failed to find system.web for the webServices protocols.");
         }

         // Rows carry only an XPath, so the protocol entries are created with no attributes beyond
         // what the XPath itself gives.
         string[][] protocols =
         {
            new string[] { "//configuration/system.web/webServices/protocols/add[@name='HttpGet']" },
            new string[] { "//configuration/system.web/webServices/protocols/add[@name='HttpPost']" }
         };

         return AddMissingNodes(doc, protocols);
      }//end of AddWebServicesProtocols

      /// <summary>
      /// Adds the system.web.extensions section group, with its scripting and webServices groups
      /// and their sections, to configSections.
      /// </summary>
      /// <param name="doc">The web.config document to update</param>
      /// <returns>1 = Added, 0 = settings there already, -2 = no document</returns>
      public int AddPageConfigurationSettings(XmlDocument doc)
      {
         if (doc == null)
         {
            return -2;
         }

         // A missing configSections throws rather than being created.
         if (doc.SelectSingleNode("//configuration/configSections") == null)
         {
            throw new Exception("Failed to find configSections for the page configuration settings.");
         }

         return AddMissingNodes(doc, PageConfigurationSettings);
      }//end of AddPageConfigurationSettings

      /// <summary>
      /// Adds a control to the pages section of system.web, creating pages and controls where they are missing.
      /// </summary>
      /// <param name="doc">The web.config document to update</param>
      /// <param name="tagPrefix">tagPrefix attribute of the control</param>
      /// <param name="nameSpace">namespace attribute of the control</param>
      /// <param name="assembly">assembly attribute of the control</param>
      /// <returns>1 = Added, 0 = control there already, -1 = system.web missing, -2 = missing argument</returns>
      public int AddPageControl(XmlDocument doc, string tagPrefix, string nameSpace, string assembly)
      {
         if (doc == null || tagPrefix == null || nameSpace == null || assembly == null)
         {
            return -2;
         }

         if (doc.SelectSingleNode("//configuration/system.web") == null)
         {
            return -1;
         }

         // All three attributes must match for the control to count as present. Each value sits
         // inside single quotes and must not contain an apostrophe.
         if (doc.SelectSingleNode("//configuration/system.web/pages/controls/add[@tagPrefix='" + tagPrefix +
            "' and @namespace='" + nameSpace + "' and @assembly='" + assembly + "']") != null)
         {
            return 0;
         }

         string[][] pagesAndControls =
         {
            new string[] { "//configuration/system.web/pages", "enableViewStateMac", "true", "validateRequest", "false" },
            new string[] { "//configuration/system.web/pages/controls" }
         };
         // The return value is ignored here. An existing pages node is skipped by AddMissingNodes,
         // so its enableViewStateMac and validateRequest are left as they are.
         AddMissingNodes(doc, pagesAndControls);

         XmlElement control = doc.CreateElement("add");
         control.SetAttribute("tagPrefix", tagPrefix);
         control.SetAttribute("namespace", nameSpace);
         control.SetAttribute("assembly", assembly);
         // The controls node exists by now because the call above created it if it was missing.
         doc.SelectSingleNode("//configuration/system.web/pages/controls").AppendChild(control);

         return 1;
      }//end of AddPageControl

      /// <summary>
      /// Creates each node that the document does not hold yet, with its attributes.
      /// </summary>
      /// <param name="doc">The document to update</param>
      /// <param name="nodes">Each node's XPath, then its attributes in pairs</param>
      /// <returns>1 = a node was added, 0 = every node was there already</returns>
      private int AddMissingNodes(XmlDocument doc, string[][] nodes)
      {
         XMLConfigManager webCfgManager = new XMLConfigManager(doc);
         int result = 0;

         foreach (string[] node in nodes)
         {
            // An existing node is skipped entirely, even if its attributes differ from the row.
            if (doc.SelectSingleNode(node[0]) == null)
            {
               // Everything after the XPath is passed as name/value pairs. A row with an XPath and
               // four strings gives four entries, which is two attributes. An XPath-only row gives
               // an empty array.
               string[] attributes = new string[node.Length - 1];
               Array.Copy(node, 1, attributes, 0, attributes.Length);
               webCfgManager.ModifyXMLNodeMultiAttributes(node[0], attributes, CreateMode.CreateIfNotExist);
               // The result stays 1 once any row has created a node, even if later rows were
               // already there.
               result = 1;
            }
         }

         return result;
      }//end of AddMissingNodes

   };//end of WebCCLogin
}//end of namespace
