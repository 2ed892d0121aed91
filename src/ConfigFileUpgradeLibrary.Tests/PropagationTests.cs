/*
 * Exercises two channel-rewriting methods of Propagation against small remoting configuration
 * documents built in memory. Each test concatenates an XML string, loads it into an XmlDocument
 * through a StringReader, calls the method on a fresh Propagation instance, and checks both the
 * integer status code and the edited document. AdjustChannelSettings is expected to return -1 for
 * a null document or a missing application element, and 1 after it has written a channel.
 * ApplyUpdateChannelSettings returns -2 for a null document, -1 when no channels element exists,
 * and 1 on success. Both methods edit the passed document in place, which is why the assertions
 * query testDoc itself.
 */
using System.Xml;
using System.IO;
using NUnit.Framework;
using ConfigFileUpgradeLibrary;

namespace ConfigFileUpgradeLibrary.Tests
{
  [TestFixture()]
  public class PropagationTests
  {
    #region Test AdjustChannelSettings
    /// <summary>
    /// AdjustChannelSettings answers a null document with -1, while ApplyUpdateChannelSettings uses
    /// -2 for the same case, so the two methods do not share one table of status codes.
    /// </summary>
    [Test]
    public void CannotAdjustChannelSettingsFromNullXmlDocument()
    {
      // Arrange
      Propagation Propagation = new Propagation();

      // Act
      int result = Propagation.AdjustChannelSettings(null);

      // Assert

      Assert.That(result == -1);
    }

    [Test]
    public void CannotAdjustChannelSettingsWithNoApplicationSection()
    {

      // Arrange

      string testConfig = "<?xml version=\"1.0\"?><configuration>";
      testConfig += "<system.runtime.remoting>";
      testConfig += "<customErrors mode=\"Off\"></customErrors>";
      testConfig += "</system.runtime.remoting>";
      testConfig += "<appSettings>";
      testConfig += "</appSettings>";
      testConfig += "</configuration>";

      Propagation Propagation = new Propagation();
      XmlDocument testDoc = new XmlDocument();
      testDoc.Load(new StringReader(testConfig));

      // Act
      int result = Propagation.AdjustChannelSettings(testDoc);

      Assert.That(result == -1);
    }

    [Test]
    public void CanAddChannelSettingsWhenSettingsNotThere()
    {

      // Arrange

      string testConfig = "<?xml version=\"1.0\"?><configuration>";
      testConfig += "<system.runtime.remoting>";
      testConfig += "<customErrors mode=\"Off\"></customErrors>";
      testConfig += "<application>";
      testConfig += "<lifetime ";
      testConfig += "leaseTime=\"30S\" ";
      testConfig += "sponsorshipTimeOut=\"1M\" ";
      testConfig += "renewOnCallTime=\"10S\" ";
      testConfig += "leaseManagerPollTime=\"10S\"";
      testConfig += "/>";
      testConfig += "<channels>";
      testConfig += "</channels>";
      testConfig += "<service>";
      testConfig += "<wellknown mode=\"Singleton\" ";
      testConfig += "type=\"TalviVel.WebCC.PropagationRmt.PropagationManager, TalviVel.WebCC.PropagationRmt\" ";
      testConfig += "objectUri=\"PropagationRmt\" />";
      testConfig += "<activated type=\"TalviVel.WebCC.PropagationRmt.LogFileReader, TalviVel.WebCC.PropagationRmt\"/>";
      testConfig += "</service>";
      testConfig += "</application>";
      testConfig += "</system.runtime.remoting>";
      testConfig += "<appSettings>";
      testConfig += "</appSettings>";
      testConfig += "</configuration>";

      Propagation Propagation = new Propagation();
      XmlDocument testDoc = new XmlDocument();
      testDoc.Load(new StringReader(testConfig));

      // Act
      int result = Propagation.AdjustChannelSettings(testDoc);

      Assert.That(result == 1);

      Assert.That(testDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/channels/channel") != null);
    }

    [Test]
    public void CanUpateChannelSettingsWhenSettingsAreThere()
    {

      // Arrange

      string testConfig = "<?xml version=\"1.0\"?><configuration>";
      testConfig += "<system.runtime.remoting>";
      testConfig += "<customErrors mode=\"Off\"></customErrors>";
      testConfig += "<application>";
      testConfig += "<lifetime ";
      testConfig += "leaseTime=\"30S\" ";
      testConfig += "sponsorshipTimeOut=\"1M\" ";
      testConfig += "renewOnCallTime=\"10S\" ";
      testConfig += "leaseManagerPollTime=\"10S\"";
      testConfig += "/>";
      testConfig += "<channels>";
      testConfig += "<channel ref=\"tcp\" port=\"1234\" />";
      testConfig += "</channels>";
      testConfig += "<service>";
      testConfig += "<wellknown mode=\"Singleton\" ";
      testConfig += "type=\"TalviVel.WebCC.PropagationRmt.PropagationManager, TalviVel.WebCC.PropagationRmt\" ";
      testConfig += "objectUri=\"PropagationRmt\" />";
      testConfig += "<activated type=\"TalviVel.WebCC.PropagationRmt.LogFileReader, TalviVel.WebCC.PropagationRmt\"/>";
      testConfig += "</service>";
      testConfig += "</application>";
      testConfig += "</system.runtime.remoting>";
      testConfig += "<appSettings>";
      testConfig += "</appSettings>";
      testConfig += "</configuration>";

      Propagation Propagation = new Propagation();
      XmlDocument testDoc = new XmlDocument();
      testDoc.Load(new StringReader(testConfig));

      // Act

      int result = Propagation.AdjustChannelSettings(testDoc);

      Assert.That(result == 1);

      // SelectSingleNode returns the first channel in document order, so this passes only if that
      // first channel now carries port 16254 instead of the old 1234.
      XmlElement lease = testDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/channels/channel") as XmlElement;
      Assert.That(lease.GetAttribute("port"), Is.EqualTo("16254"));

    }
   
    [Test()]
    public void CanUpgradePropagationXmlFileFromVersion682()
    {
      // Arrange
      string testConfig = "<?xml version=\"1.0\"?><configuration>";
      testConfig += "<system.runtime.remoting>";
      testConfig += "<customErrors mode=\"Off\"></customErrors>";
      testConfig += "<application>";
      testConfig += "<lifetime ";
      testConfig += "leaseTime=\"30S\" ";
      testConfig += "sponsorshipTimeOut=\"1M\" ";
      testConfig += "renewOnCallTime=\"10S\" ";
      testConfig += "leaseManagerPollTime=\"10S\"";
      testConfig += "/>";
      testConfig += "<channels>";
      testConfig += "<channel ref=\"tcp\" port=\"16254\" />";
      testConfig += "</channels>";
      testConfig += "<service>";
      testConfig += "<wellknown mode=\"Singleton\" ";
      testConfig += "type=\"TalviVel.WebCC.PropagationRmt.PropagationManager, TalviVel.WebCC.PropagationRmt\" ";
      testConfig += "objectUri=\"PropagationRmt\" />";
      testConfig += "<activated type=\"TalviVel.WebCC.PropagationRmt.LogFileReader, TalviVel.WebCC.PropagationRmt\"/>";
      testConfig += "</service>";
      testConfig += "</application>";
      testConfig += "</system.runtime.remoting>";
      testConfig += "<appSettings>";
      testConfig += "</appSettings>";
      testConfig += "</configuration>";

      Propagation Propagation = new Propagation();
      XmlDocument testDoc = new XmlDocument();
      testDoc.Load(new StringReader(testConfig));

      // Act
      int result = Propagation.AdjustChannelSettings(testDoc);

      Assert.That(result == 1);
      
      // serverProviders is looked up as a direct child of channel, so a non-null result shows the
      // written channel carries nested provider configuration, not only ref and port attributes.
      XmlElement serverProvider = testDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/channels/channel/serverProviders") as XmlElement;
      Assert.That(serverProvider, Is.Not.Null);

    }
    #endregion

    #region Test ApplyUpdateChannelSettings
    /// <summary>
    /// ApplyUpdateChannelSettings reports a null document with -2, distinct from the -1 it uses
    /// when the channels element is missing.
    /// </summary>
    [Test]
    public void CannotUpdateChannelSettingsOnANullXmlDoc()
    {
      // Arrange
      Propagation Propagation = new Propagation();

      // Act

      int result = Propagation.ApplyUpdateChannelSettings(null);

      // Assert

      Assert.That(result == -2);
    }

    [Test]
    public void CannotAdjustChannelSettingsWhenChannelsDoNotExist()
    {
      // Arrange

      string testConfig = "<?xml version=\"1.0\"?><configuration>";
      testConfig += "<system.runtime.remoting>";
      testConfig += "<customErrors mode=\"Off\"></customErrors>";
      testConfig += "<application>";
      testConfig += "</application>";
      testConfig += "</system.runtime.remoting>";
      testConfig += "<appSettings>";
      testConfig += "</appSettings>";
      testConfig += "</configuration>";

      Propagation Propagation = new Propagation();
      XmlDocument testDoc = new XmlDocument();
      testDoc.Load(new StringReader(testConfig));

      // Act

      int result = Propagation.ApplyUpdateChannelSettings(testDoc);

      // Assert
      Assert.That(result == -1);
    }

    [Test]
    public void CanInsertNewChannelElementWhenNoChannelElementCurrentlyExists()
    {

      // Arrange

      string testConfig = "<?xml version=\"1.0\"?><configuration>";
      testConfig += "<system.runtime.remoting>";
      testConfig += "<customErrors mode=\"Off\"></customErrors>";
      testConfig += "<application>";
      testConfig += "<channels>";
      testConfig += "</channels>";
      testConfig += "</application>";
      testConfig += "</system.runtime.remoting>";
      testConfig += "<appSettings>";
      testConfig += "</appSettings>";
      testConfig += "</configuration>";

      Propagation Propagation = new Propagation();
      XmlDocument testDoc = new XmlDocument();
      testDoc.Load(new StringReader(testConfig));

      // Act

      int result = Propagation.ApplyUpdateChannelSettings(testDoc);

      Assert.That(result == 1);

      Assert.That(testDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/channels/channel") != null);
    }

    [Test]
    public void CanReplaceCurrentChannelElementWithNewOne()
    {

      // Arrange

      string testConfig = "<?xml version=\"1.0\"?><configuration>";
      testConfig += "<system.runtime.remoting>";
      testConfig += "<application>";
      testConfig += "<channels>";
      testConfig += "<channel ref=\"tcp\" port=\"99999\" />";
      testConfig += "</channels>";
      testConfig += "</application>";
      testConfig += "</system.runtime.remoting>";
      testConfig += "<appSettings>";
      testConfig += "</appSettings>";
      testConfig += "</configuration>";

      Propagation Propagation = new Propagation();
      XmlDocument testDoc = new XmlDocument();
      testDoc.Load(new StringReader(testConfig));

      // Act

      int result = Propagation.ApplyUpdateChannelSettings(testDoc);

      Assert.That(result == 1);

      XmlElement lease = testDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/channels/channel") as XmlElement;
      // This is the same fixed port that AdjustChannelSettings writes, so both methods leave the
      // channel in the same state.
      Assert.That(lease.GetAttribute("port"), Is.EqualTo("16254"));

    }

    #endregion
  }
}
