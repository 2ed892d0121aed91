/*
 * Tests PropagationClient.ApplyUpdateClientSettings, which takes a loaded XmlDocument, a server
 * address and a port, and returns a count. Each test builds a small configuration string, loads it
 * through a StringReader into a fresh XmlDocument, calls the method, and checks the count. On
 * success it also checks the rewritten url attributes. The failing cases walk the path
 * configuration, system.runtime.remoting, application, client, wellknown, with one argument or
 * level missing each time, and each expects 0 with no exception. The passing cases vary whether
 * client already has a url attribute and whether another element sits beside wellknown.
 */
namespace ConfigFileUpgradeLibrary.Tests
{
    using System.IO;
    using System.Xml;
    using NUnit.Framework;

    [TestFixture]
    public class PropagationClientTests
    {
        [Test]
        public void CannotUpdateClientSettingsForNullDocument()
        {
            // No XML is needed because the null document is what is under test. The call must
            // return 0 rather than throw, since an uncaught exception would fail the test before
            // the assertion.
            var classToTest = new PropagationClient();
            int updated = classToTest.ApplyUpdateClientSettings(null, "serverIP", "port");

            Assert.That( updated == 0);
        }

        [Test]
        public void CannotUpdateClientSettingsWhenServerIPIsNull()
        {
            // This minimal document has the remoting section but no application element, and the
            // next three tests reuse the same shape. Here the case being exercised is a null
            // server address with a valid port.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<system.runtime.remoting>";
            xml += "</system.runtime.remoting>";
            xml += "</configuration>";

            var classToTest = new PropagationClient();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            int updated = classToTest.ApplyUpdateClientSettings(xDoc, null, "port");

            Assert.That(updated == 0);
        }

        [Test]
        public void CannotUpdateClientSettingsWhenPortIsNull()
        {
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<system.runtime.remoting>";
            xml += "</system.runtime.remoting>";
            xml += "</configuration>";

            var classToTest = new PropagationClient();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            // The mirror of the previous test: a valid server address with a null port must also
            // give 0.
            int updated = classToTest.ApplyUpdateClientSettings(xDoc, "serverIP", null);

            Assert.That(updated == 0);
        }

        [Test]
        public void CannotUpdateClientSettingsWhenApplicationNodeDoesntExist()
        {
            // Same document as the two tests above, but both arguments are valid, so the missing
            // application element is the only reason for the 0 result.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<system.runtime.remoting>";
            xml += "</system.runtime.remoting>";
            xml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            var classToTest = new PropagationClient();

            int updated = classToTest.ApplyUpdateClientSettings(xDoc, "serverIP", "port");
            Assert.That(updated == 0);
        }

        [Test]
        public void CannotUpdateClientSettingsWhenSystemRuntimeRemotingNodeDoesntExist()
        {
            // The configuration root is empty, so the lookup fails at system.runtime.remoting, the
            // first level below the root.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            var classToTest = new PropagationClient();

            int updated = classToTest.ApplyUpdateClientSettings(xDoc, "serverIP", "port");
            Assert.That(updated == 0);
        }
        [Test]
        public void CannotUpdateClientSettingsWhenClientNodeDoesntExist()
        {
            // The application element exists but has no client child, so the path stops one level
            // deeper than in the previous test.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<system.runtime.remoting>";
            xml += "<application>";
            xml += "</application>";
            xml += "</system.runtime.remoting>";
            xml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            var classToTest = new PropagationClient();

            int updated = classToTest.ApplyUpdateClientSettings(xDoc, "serverIP", "port");
            Assert.That(updated == 0);
        }

        [Test]
        public void CannotUpdateClientSettingsWhenClientNodeWithUrlAttributeExistsButWellknownNodeDoesntExist()
        {
            // A client with a url attribute is not enough on its own. Without a wellknown child
            // nothing is written and the count stays 0.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<system.runtime.remoting>";
            xml += "<application>";
            xml += "<client url=\"tcp://127.0.0.1:16254\">";
            xml += "</client>";
            xml += "</application>";
            xml += "</system.runtime.remoting>";
            xml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            var classToTest = new PropagationClient();

            int updated = classToTest.ApplyUpdateClientSettings(xDoc, "serverIP", "port");
            Assert.That(updated == 0);
        }

        [Test]
        public void CannotUpdateClientSettingsWhenClientNodeWithoutUrlAttributeExistsButWellknownNodeDoesntExist()
        {
            // Same as the previous case, but client has no url attribute. The result is still 0
            // because wellknown is what the update depends on.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<system.runtime.remoting>";
            xml += "<application>";
            xml += "<client>";
            xml += "</client>";
            xml += "</application>";
            xml += "</system.runtime.remoting>";
            xml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            var classToTest = new PropagationClient();

            int updated = classToTest.ApplyUpdateClientSettings(xDoc, "serverIP", "port");
            Assert.That(updated == 0);
        }

        [Test]
        public void CanUpdateClientSettingsWhenClientNodeWithoutUrlAttributeExistsAndWellknownNodeDoesExist()
        {
            // The wellknown url holds IP and PORT placeholder text. The assertions below show that
            // the host and port part is rebuilt from the arguments, while the /PropagationRmt path
            // segment is kept.
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<system.runtime.remoting>";
            xml += "<application>";
            xml += "<client>";
            xml += "<wellknown type=\"TalviVel.WebCC.PropagationRmt.PropagationManager, TalviVel.WebCC.PropagationRmt\" url=\"tcp://IP:PORT/PropagationRmt\" />";
            xml += "</client>";
            xml += "</application>";
            xml += "</system.runtime.remoting>";
            xml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            var classToTest = new PropagationClient();

            // The arguments are plain strings, not a real host and port. The expected url contains
            // them verbatim, so the test requires no validation or reformatting of either value.
            int updated = classToTest.ApplyUpdateClientSettings(xDoc, "serverIP", "newport");

            // The [@url] predicate matches only a client that has a url attribute, so finding one
            // here proves the attribute was created. If it was not, clientNode is null and
            // GetAttribute throws, which fails the test.
            var clientNode = xDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/client[@url]") as XmlElement;
            Assert.That(clientNode.GetAttribute("url"), Is.EqualTo("tcp://serverIP:newport"));
            var wellknowNode = xDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/client/wellknown") as XmlElement;
            Assert.That(wellknowNode.GetAttribute("url"), Is.EqualTo("tcp://serverIP:newport/PropagationRmt"));

            // Two attributes changed, on client and on wellknown, yet the expected return is 1,
            // not the number of attributes written.
            Assert.That(updated == 1);
        }


        [Test]
        public void CanUpdateClientSettingsWhenClientNodeWithUrlAttributeExistsAndWellknownNodeDoesExist()
        {
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<system.runtime.remoting>";
            xml += "<application>";
            // The existing client url names a different host and port. The assertions below expect
            // it to be overwritten with the new values, not kept.
            xml += "<client url=\"tcp://127.0.0.1:16254\">";
            xml += "<wellknown type=\"TalviVel.WebCC.PropagationRmt.PropagationManager, TalviVel.WebCC.PropagationRmt\" url=\"tcp://IP:PORT/PropagationRmt\" />";
            xml += "</client>";
            xml += "</application>";
            xml += "</system.runtime.remoting>";
            xml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            var classToTest = new PropagationClient();

            int updated = classToTest.ApplyUpdateClientSettings(xDoc, "serverIP", "newport");

            var clientNode = xDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/client[@url]") as XmlElement;
            Assert.That(clientNode.GetAttribute("url"), Is.EqualTo("tcp://serverIP:newport"));

            var wellknowNode = xDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/client/wellknown") as XmlElement;
            Assert.That(wellknowNode.GetAttribute("url"), Is.EqualTo("tcp://serverIP:newport/PropagationRmt"));

            Assert.That(updated == 1);
        }

        [Test]
        public void CanUpdateClientSettingsWhenClientNodeWithoutUrlAttributeExistsWellknownNodeDoesExistPlusAnotherNode()
        {
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<system.runtime.remoting>";
            xml += "<application>";
            xml += "<client>";
            // An activated element comes before wellknown inside client. The method must therefore
            // find wellknown by name rather than by taking the first child of client.
            xml += "<activated type=\"TalviVel.WebCC.PropagationRmt.LogFileReader, TalviVel.WebCC.PropagationRmt\" />";
            xml += "<wellknown type=\"TalviVel.WebCC.PropagationRmt.PropagationManager, TalviVel.WebCC.PropagationRmt\" url=\"tcp://IP:PORT/PropagationRmt\" />";
            xml += "</client>";
            xml += "</application>";
            xml += "</system.runtime.remoting>";
            xml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            var classToTest = new PropagationClient();

            int updated = classToTest.ApplyUpdateClientSettings(xDoc, "serverIP", "newport");

            var clientNode = xDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/client[@url]") as XmlElement;
            Assert.That(clientNode.GetAttribute("url"), Is.EqualTo("tcp://serverIP:newport"));
            // This XPath returns the first wellknown under client. With the activated sibling
            // present it still resolves to the single wellknown element, whose url must be
            // rewritten.
            var wellknowNode = xDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/client/wellknown") as XmlElement;
            Assert.That(wellknowNode.GetAttribute("url"), Is.EqualTo("tcp://serverIP:newport/PropagationRmt"));

            Assert.That(updated == 1);
        }

        [Test]
        public void CanUpdateClientSettingsWhenClientNodeWithUrlAttributeExistsWellknownNodeDoesExistPlusAnotherNode()
        {
            string xml = "<?xml version=\"1.0\"?><configuration>";
            xml += "<system.runtime.remoting>";
            xml += "<application>";
            xml += "<client url=\"tcp://127.0.0.1:16254\">";
            // Combines the extra activated sibling with an existing client url, completing the
            // four combinations of url present or absent and sibling present or absent.
            xml += "<activated type=\"TalviVel.WebCC.PropagationRmt.LogFileReader, TalviVel.WebCC.PropagationRmt\" />";
            xml += "<wellknown type=\"TalviVel.WebCC.PropagationRmt.PropagationManager, TalviVel.WebCC.PropagationRmt\" url=\"tcp://IP:PORT/PropagationRmt\" />";
            xml += "</client>";
            xml += "</application>";
            xml += "</system.runtime.remoting>";
            xml += "</configuration>";

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xml));

            var classToTest = new PropagationClient();

            int updated = classToTest.ApplyUpdateClientSettings(xDoc, "serverIP", "newport");

            var clientNode = xDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/client[@url]") as XmlElement;
            Assert.That(clientNode.GetAttribute("url"), Is.EqualTo("tcp://serverIP:newport"));
            var wellknowNode = xDoc.SelectSingleNode("/configuration/system.runtime.remoting/application/client/wellknown") as XmlElement;
            Assert.That(wellknowNode.GetAttribute("url"), Is.EqualTo("tcp://serverIP:newport/PropagationRmt"));

            Assert.That(updated == 1);

        }
    }
}
