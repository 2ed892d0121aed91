namespace ConfigFileUpgradeLibrary
{
   using System.Xml;

   /// <summary>
   /// This class sets the channel and serverProviders section that is
   /// needed to enable propagation for Continuous Protection
   /// </summary>
   public class Propagation
   {
      XmlDocument doc = new XmlDocument();

      /// <summary>
      /// Constructor
      /// </summary>
      public Propagation()
      {
      }

      /// <summary>
      /// This function takes in a file name and then does the changes for
      /// continuous protection. This function was created for use by the
      /// native installer and is simply a wrapper for ApplyUpdateChannelSettings
      /// </summary>
      /// <param name="filename">Name of the file to update</param>
      /// <returns>1 = Success, -1 = channels section missing, -2 = no document</returns>
      public int UpdateChannelSettings(string filename)
      {
         ConfigFileProcesser cfgProc = new ConfigFileProcesser(filename);
         XmlDocument xmlDoc = cfgProc.LoadFile();
         int result = ApplyUpdateChannelSettings(xmlDoc);

         // Only a positive result is saved, so a missing channels section or a null document
         // leaves the file on disk as it was.
         if (result > 0)
         {
            cfgProc.SaveFile(xmlDoc);
         }
         return result;
      }//end of UpdateChannelSettings
       
      /// <summary>
      /// Checks the document and applies the channel settings to it.
      /// </summary>
      /// <param name="xmlDoc">System.Xml.XmlDocument document to apply the settings to</param>
      /// <returns>Success/Fail</returns>
      internal int ApplyUpdateChannelSettings
         (
         XmlDocument xmlDoc
         )
      {
         if (xmlDoc == null)
         {
            // A null document returns -2, so AdjustChannelSettings' own -1 for null is never
            // reached from here.
            return -2;
         }

         return AdjustChannelSettings(xmlDoc);
      }//end ApplyUpdateChannelSettings

      /// <summary>
      /// Adds or replaces the remoting channel with a tcp channel that uses
      /// a binary formatter server provider.
      /// </summary>
      /// <param name="xmlDoc">Xml Docucment</param>
      /// <returns>Disk Safe Error Codes</returns>
      internal int AdjustChannelSettings(XmlDocument xmlDoc)
      {
         if (xmlDoc == null)
         {
            return -1;
         }

         // The new channel is built before the lookups. If the channels section is missing, it
         // stays unattached and the document is not changed.
         XmlElement xe_channel = xmlDoc.CreateElement("channel");
         xe_channel.SetAttribute("ref", "tcp");
         xe_channel.SetAttribute("port", "16254");

         XmlElement xe_serverProviders = 
            xmlDoc.CreateElement("serverProviders");
            
         XmlElement xe_formatter = xmlDoc.CreateElement("formatter");
         xe_formatter.SetAttribute("ref", "binary");
         xe_formatter.SetAttribute("typeFilterLevel", "Full");

         xe_serverProviders.AppendChild(xe_formatter);
         xe_channel.AppendChild(xe_serverProviders);

         // Only the first channel under channels is matched, so any further channel elements are
         // left as they are.
         XmlNode nodeChannel =
            xmlDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/channels/channel");
         XmlNode nodeChannels =
            xmlDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/channels");

         if (nodeChannels == null)
         {
            return -1;
         }

         if (nodeChannel == null)
         {
            // With an empty channels element, LastChild is null and InsertAfter puts the channel
            // at the start. This is still the only child.
            nodeChannels.InsertAfter(xe_channel, nodeChannels.LastChild);
         }
         else
         {
            // The replacement drops the old channel's attributes and children entirely; nothing is
            // merged.
            nodeChannels.ReplaceChild(xe_channel, nodeChannel);
         }

         return 1;
      }//end of AdjustChannelSettings

   };//end of Propagation
}//end of namespace
