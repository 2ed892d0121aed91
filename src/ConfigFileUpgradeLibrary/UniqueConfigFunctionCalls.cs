namespace ConfigFileUpgradeLibrary
{
   using System.Xml;
   using System;

   /// <summary>
   /// This class encapsulates specific functions for specific Disk Safe configuration
   /// changes with a single call.
   /// </summary>
   public class UniqueConfigFunctionCalls
   {
      /// <summary>
      /// Constructor for this class so nothing special here 
      /// </summary>
      public UniqueConfigFunctionCalls()
      {
      }//end of UniqueConfigFunctionCalls

      /// <summary>
      /// Calls the ApplyAddhttpHandlerToFile function to add an entry to the httpHandlers section
      /// of the specified system file.
      /// </summary>
      /// <param name="filename">Name of the file to update</param>
      /// <param name="typeAttribute">Type attribute value to search for</param>
      /// <param name="pathAttribute">Path value to search for</param>
      /// <param name="verbAttribute">Verb value to search for</param>
      public int AddhttpHandlerToFile(string filename, string typeAttribute, 
         string pathAttribute, string verbAttribute)
      {

         XmlDocument xmldoc = new XmlDocument();
         // Sanitizing runs on the file before Load, so the document is parsed from the sanitized
         // file.
         new FileSanitization().SanitizeInvalidNamespace(filename);
         xmldoc.Load(filename);
         // Passing null for validate means the entry gets no validate attribute.
         int result = ApplyAddhttpHandlerToFile(xmldoc, typeAttribute, null, pathAttribute, verbAttribute);

         // Only 1 triggers a save. Both 0 (nothing to do or missing argument) and -1 (no
         // system.web) leave the loaded document unsaved.
         if (result > 0)
         {
            xmldoc.Save(filename);
         }

         return result;
      }//end of AddhttpHandlerToFile

      /// <summary>
      /// Calls the ApplyAddhttpHandlerToFile function to add an entry to the httpHandlers section
      /// of the specified file. This version takes in the validate attribute since it is needed
      /// for certain entries. 
      /// </summary>
      /// <param name="filename">Name of the file to update</param>
      /// <param name="typeAttribute">Type attribute value to search for</param>
      /// <param name="validate">Validate attribute value</param>
      /// <param name="pathAttribute">Path value to search for</param>
      /// <param name="verbAttribute">Verb value to search for</param>
      public int AddhttpHandlerToFileWithValidation(string filename, string typeAttribute, 
         string validate, string pathAttribute, string verbAttribute)
      {

         XmlDocument xmldoc = new XmlDocument();
         new FileSanitization().SanitizeInvalidNamespace(filename);
         xmldoc.Load(filename);
         int result = ApplyAddhttpHandlerToFile(xmldoc, typeAttribute, validate, pathAttribute, verbAttribute);

         if (result > 0)
         {
            xmldoc.Save(filename);
         }

         return result;
      }//end of AddhttpHandlerToFileWithValidation

      /// <summary>
      /// Returns 0 for a null document, type or path, or when a matching entry exists. Returns -1
      /// when system.web is missing and 1 when an add entry is appended.
      /// </summary>
      internal int ApplyAddhttpHandlerToFile(XmlDocument doc, string typeAttribute, 
         string validateAttribute, string pathAttribute, string verbAttribute)
      {
         if (doc == null)
         {
            return 0;
         }

         if (typeAttribute == null)
         {
            return 0;
         }

         if (pathAttribute == null)
         {
            return 0;
         }

         XmlNode systemWeb = doc.SelectSingleNode("//configuration/system.web");
         XmlNode httpNode = doc.SelectSingleNode("//configuration/system.web/httpHandlers");
         // A match needs only type and path, so an entry differing only in verb or validate counts
         // as present. Both values sit inside single quotes in the XPath and must not contain an
         // apostrophe.
         XmlNode httpNodeAdd = doc.SelectSingleNode
            ("//configuration/system.web/httpHandlers/add[@type='" + typeAttribute + "' and @path='" + pathAttribute + "']");

         try
         {
            if (systemWeb == null)
            {
               return -1;
            }

            if (httpNode == null)
            {
               XmlNode newNode = doc.CreateElement("httpHandlers");
               // A missing httpHandlers is placed first under system.web.
               systemWeb.PrependChild(newNode);
               httpNode = doc.SelectSingleNode("//configuration/system.web/httpHandlers");
            }

            if (httpNodeAdd == null)
            {
               XmlElement addNode = doc.CreateElement("add");
               addNode.SetAttribute("verb", verbAttribute);
               addNode.SetAttribute("path", pathAttribute);

               if (validateAttribute != null)
               {
                  addNode.SetAttribute("validate", validateAttribute);
               }
               addNode.SetAttribute("type", typeAttribute);
               // The new add entry always goes last among the existing handlers.
               httpNodeAdd = httpNode.InsertAfter(addNode, httpNode.LastChild);
            }
            else
            {
               // An existing matching entry returns 0 from inside the try, so nothing is changed
               // or saved.
               return 0;
            }
         }
         catch (Exception)
         {
            throw new Exception("Failed to add node into httpHandlers.");
         }

         return 1;
      }//end of ApplyAddhttpHandlerToFile

      /// <summary>
      /// Add a remove entry into the httpHandlers section of the specified file
      /// </summary>
      /// <param name="filename">Name of file to modify</param>
      /// <param name="pathAttribute">Path attribute value</param>
      /// <param name="verbAttribute">Verb attribute value</param>
      public int AddhttpHandlerRemovalToFile(string filename, string pathAttribute, 
         string verbAttribute)
      {
         XmlDocument xmldoc = new XmlDocument();
         new FileSanitization().SanitizeInvalidNamespace(filename);
         xmldoc.Load(filename);
         int result = ApplyRemovehttpHandlerToFile(xmldoc, pathAttribute, verbAttribute);

         if (result > 0)
         {
            xmldoc.Save(filename);
         }

         return result;
      }//end of AddhttpHandlerRemovalToFile

      /// <summary>
      /// Returns 0 for a null document, path or verb, or when a remove for this path exists.
      /// Returns -1 without system.web and 1 when a remove entry is appended.
      /// </summary>
      internal int ApplyRemovehttpHandlerToFile(XmlDocument doc, string pathAttribute, 
         string verbAttribute)
      {
         if (doc == null)
         {
            return 0;
         }

         if (pathAttribute == null)
         {
            return 0;
         }

         if (verbAttribute == null)
         {
            return 0;
         }


         XmlNode systemWeb = doc.SelectSingleNode("//configuration/system.web");
         XmlNode httpNode = doc.SelectSingleNode("//configuration/system.web/httpHandlers");
         // Only the path is matched, so an existing remove with a different verb still counts as
         // present. The path must not contain an apostrophe.
         XmlNode httpNodeAdd = doc.SelectSingleNode("//configuration/system.web/httpHandlers/remove[@path='" + 
            pathAttribute + "']");

         try
         {
            if (systemWeb == null)
            {
               return -1;
            }

            if (httpNode == null)
            {
               XmlNode newNode = doc.CreateElement("httpHandlers");
               // As with add entries, a created httpHandlers goes first under system.web, and the
               // remove entry is appended after any existing handlers.
               systemWeb.PrependChild(newNode);
               httpNode = doc.SelectSingleNode("//configuration/system.web/httpHandlers");
            }

            if (httpNodeAdd == null)
            {
               XmlElement addNode = doc.CreateElement("remove");
               addNode.SetAttribute("verb", verbAttribute);
               addNode.SetAttribute("path", pathAttribute);

               httpNodeAdd = httpNode.InsertAfter(addNode, httpNode.LastChild);
            }
            else
            {
               return 0;
            }
         }
         catch (Exception)
         {
            throw new Exception("Failed to add node into httpHandlers.");
         }

         return 1;
      }//end of ApplyRemovehttpHandlerToFile


   };//end of UniqueConfigFunctionCalls
}//end of namespace
