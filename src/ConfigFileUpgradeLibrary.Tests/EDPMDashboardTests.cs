/*
 * Exercises EDPMDashboard.ApplyUpgradeForOffsiteProtectionURLs, which edits the appSettings
 * section of a configuration held in memory and reports success as a bool. Each test builds the
 * XML from concatenated strings, loads it through a StringReader, runs the upgrade on a new
 * instance and reads back the add elements by key with XPath. Together the cases show that a null
 * document or a missing appSettings gives false. Otherwise both OffsiteProtectionEnabledSupportUrl
 * and OffsiteProtectionDisabledSupportUrl end up holding fixed values: a key that exists is
 * overwritten and a key that is absent is added. Unrelated keys and the file attribute on
 * appSettings appear in several inputs, but no test asserts on them.
 */
using System.IO;
using System.Xml;
using ConfigFileUpgradeLibrary;
using NUnit.Framework;

namespace ConfigFileUpgradeLibrary.Tests
{
    /// <summary>
    /// Tests for EDPMDashboard
    /// </summary>
    [TestFixture]
    public class EDPMDashboardTests
    {
        #region ApplyUpgradeForOffsiteProtectionURLs

        /// <summary>
        /// Test that a null xml doc is handled gracefully
        /// </summary>
        [Test]
        public void CannotApplyUpgradeForOffsiteProtectionURLsWithANullXmlDoc()
        {
            EDPMDashboard edpmDashBoardUpgrade = new EDPMDashboard();
            // Failure is a plain false rather than an integer code, so a null document and a
            // missing section give the same result.
            bool success = edpmDashBoardUpgrade.ApplyUpgradeForOffsiteProtectionURLs(null);
            Assert.That(!success);
        }

        /// <summary>
        /// Cant apply the upgrade for support urls to an xmldoc if the
        /// xmldoc doesnt have an appSettings ELEMENT
        /// </summary>
        [Test]
        public void CannotApplyUpgradeForOffsiteProtectionURLsWhenappSettingsDoesntExist()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";
            // This configuration is empty and has no appSettings; the method does not create that
            // section, so it returns false.
            xmlString += @"</configuration>";

            EDPMDashboard edpmDashBoardUpgrade = new EDPMDashboard();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            bool success = edpmDashBoardUpgrade.ApplyUpgradeForOffsiteProtectionURLs(xmlDocument);

            Assert.That(!success);

        }

        /// <summary>
        /// Can succesfully modify the edpm dashboard config file to include new offsite protection url keys
        /// </summary>
        [Test]
        public void CanApplyUpgradeForOffsiteProtectionURLsWhenOnlyOffsetEnabledKeyisPresent()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            // The appSettings element carries a file attribute and four unrelated keys; the tests
            // read back only the two offsite protection entries.
            xmlString += @"<appSettings file=""local.config"">";
            xmlString += @"<add key=""WebCC.Sql.Connection"" value=""Data Source=localhost;Database=WebCC;User Id=sa;Password=password;""/>";
            xmlString += @"<add key=""ConsoleVirtualDir"" value=""TalviVelConsole""/>";
            xmlString += @"<add key=""Help.Base.Url"" value=""/EDPMDocumentation/""/>";
            xmlString += @"<add key=""DpmProxyServiceUrl"" value=""net.tcp://127.0.0.1:1234/DpmProxy""/>";
            // Only the Enabled key is present, holding an old value, so the Disabled key has to be
            // added.
            xmlString += @"<add key=""OffsiteProtectionEnabledSupportUrl"" value=""http://www.lanviro.com""/>";
            xmlString += @"</appSettings>";

            xmlString += @"</configuration>";

            EDPMDashboard edpmDashBoardUpgrade = new EDPMDashboard();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            // true here means both keys now hold their new values.
            bool success = edpmDashBoardUpgrade.ApplyUpgradeForOffsiteProtectionURLs(xmlDocument);

            Assert.That(success);

            // The predicate selects the add element by its key attribute. If no element matches,
            // the as-cast gives null and the next GetAttribute call throws, so the test errors out
            // instead of failing the assertion.
            XmlElement newElement = xmlDocument.SelectSingleNode(@"/configuration/appSettings/add[@key=""OffsiteProtectionEnabledSupportUrl""]") as XmlElement;

            // The Enabled key's old value has been replaced. Since SelectSingleNode returns the
            // first match, this shows the existing entry was updated in place and not shadowed by
            // a second one added later.
            Assert.That(newElement.GetAttribute("value"), Is.EqualTo("http://Cancelcloudconnected.edpm.lanviro.com"));

            newElement = xmlDocument.SelectSingleNode(@"/configuration/appSettings/add[@key=""OffsiteProtectionDisabledSupportUrl""]") as XmlElement;

            // The Disabled key, absent from the input, was created with its own value.
            Assert.That(newElement.GetAttribute("value"), Is.EqualTo("http://Cloudconnected.edpm.lanviro.com"));
        }

        /// <summary>
        /// Can successfully modify the edpm dash board config file to include new offisite protection url keys
        /// </summary>
        [Test]
        public void CanApplyUpgradeForOffsiteProtectionURLsWhenOnlyOffsetDisabledKeyIsPresent()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            xmlString += @"<appSettings file=""local.config"">";
            xmlString += @"<add key=""WebCC.Sql.Connection"" value=""Data Source=localhost;Database=WebCC;User Id=sa;Password=password;""/>";
            xmlString += @"<add key=""ConsoleVirtualDir"" value=""TalviVelConsole""/>";
            xmlString += @"<add key=""Help.Base.Url"" value=""/EDPMDocumentation/""/>";
            xmlString += @"<add key=""DpmProxyServiceUrl"" value=""net.tcp://127.0.0.1:1234/DpmProxy""/>";
            // Mirror of the previous case: only the Disabled key exists, so the Enabled key must
            // be added.
            xmlString += @"<add key=""OffsiteProtectionDisabledSupportUrl"" value=""http://www.lanviro.com""/>";
            xmlString += @"</appSettings>";

            xmlString += @"</configuration>";

            EDPMDashboard edpmDashBoardUpgrade = new EDPMDashboard();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            bool success = edpmDashBoardUpgrade.ApplyUpgradeForOffsiteProtectionURLs(xmlDocument);

            Assert.That(success);

            XmlElement newElement = xmlDocument.SelectSingleNode(@"/configuration/appSettings/add[@key=""OffsiteProtectionDisabledSupportUrl""]") as XmlElement;

            // The existing Disabled entry was rewritten from its old value to the new one.
            Assert.That(newElement.GetAttribute("value"), Is.EqualTo("http://Cloudconnected.edpm.lanviro.com"));

            newElement = xmlDocument.SelectSingleNode(@"/configuration/appSettings/add[@key=""OffsiteProtectionEnabledSupportUrl""]") as XmlElement;

            // The Enabled entry, missing from the input, now exists with its value.
            Assert.That(newElement.GetAttribute("value"), Is.EqualTo("http://Cancelcloudconnected.edpm.lanviro.com"));
        }

        /// <summary>
        /// Can succesfully modify the edpm dashboard config file when both keys are there.
        /// </summary>
        [Test]
        public void CanApplyUpgradeWhenBothEnabledAndDisabledKeysArePresent()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            xmlString += @"<appSettings file=""local.config"">";
            xmlString += @"<add key=""WebCC.Sql.Connection"" value=""Data Source=localhost;Database=WebCC;User Id=sa;Password=password;""/>";
            xmlString += @"<add key=""ConsoleVirtualDir"" value=""TalviVelConsole""/>";
            xmlString += @"<add key=""Help.Base.Url"" value=""/EDPMDocumentation/""/>";
            xmlString += @"<add key=""DpmProxyServiceUrl"" value=""net.tcp://127.0.0.1:1234/DpmProxy""/>";
            xmlString += @"<add key=""OffsiteProtectionEnabledSupportUrl"" value=""http://www.lanviro.com""/>";
            // Both keys are present with the same old value, and each must be rewritten to its
            // own, different value.
            xmlString += @"<add key=""OffsiteProtectionDisabledSupportUrl"" value=""http://www.lanviro.com""/>";
            xmlString += @"</appSettings>";

            xmlString += @"</configuration>";

            EDPMDashboard edpmDashBoardUpgrade = new EDPMDashboard();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            bool success = edpmDashBoardUpgrade.ApplyUpgradeForOffsiteProtectionURLs(xmlDocument);

            Assert.That(success);

            XmlElement newElement = xmlDocument.SelectSingleNode(@"/configuration/appSettings/add[@key=""OffsiteProtectionDisabledSupportUrl""]") as XmlElement;

            // The existing Disabled entry was overwritten.
            Assert.That(newElement.GetAttribute("value"), Is.EqualTo("http://Cloudconnected.edpm.lanviro.com"));

            newElement = xmlDocument.SelectSingleNode(@"/configuration/appSettings/add[@key=""OffsiteProtectionEnabledSupportUrl""]") as XmlElement;

            // The existing Enabled entry was overwritten.
            Assert.That(newElement.GetAttribute("value"), Is.EqualTo("http://Cancelcloudconnected.edpm.lanviro.com"));
        }

        /// <summary>
        /// Can succesfully modify the edpm dash board config file when neither key is present.
        /// </summary>
        [Test]
        public void CanApplyUpgradeWhenNeitherEnabledOrDisabledKeysArePresent()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            xmlString += @"<appSettings file=""local.config"">";
            xmlString += @"<add key=""WebCC.Sql.Connection"" value=""Data Source=localhost;Database=WebCC;User Id=sa;Password=password;""/>";
            xmlString += @"<add key=""ConsoleVirtualDir"" value=""TalviVelConsole""/>";
            xmlString += @"<add key=""Help.Base.Url"" value=""/EDPMDocumentation/""/>";
            xmlString += @"<add key=""DpmProxyServiceUrl"" value=""net.tcp://127.0.0.1:1234/DpmProxy""/>";
            // Neither key exists, so both are added among the four unrelated entries.
            xmlString += @"</appSettings>";

            xmlString += @"</configuration>";

            EDPMDashboard edpmDashBoardUpgrade = new EDPMDashboard();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            bool success = edpmDashBoardUpgrade.ApplyUpgradeForOffsiteProtectionURLs(xmlDocument);

            Assert.That(success);

            XmlElement newElement = xmlDocument.SelectSingleNode(@"/configuration/appSettings/add[@key=""OffsiteProtectionDisabledSupportUrl""]") as XmlElement;

            // The Disabled key was created, since none was in the input.
            Assert.That(newElement.GetAttribute("value"), Is.EqualTo("http://Cloudconnected.edpm.lanviro.com"));

            newElement = xmlDocument.SelectSingleNode(@"/configuration/appSettings/add[@key=""OffsiteProtectionEnabledSupportUrl""]") as XmlElement;

            // The Enabled key was created as well.
            Assert.That(newElement.GetAttribute("value"), Is.EqualTo("http://Cancelcloudconnected.edpm.lanviro.com"));
        }

        /// <summary>
        /// Can succesfully modify the edpm dash board config file when the appsettings element is there but is empty
        /// </summary>
        [Test]
        public void CanApplyUpgradeappSettingsElementIsempty()
        {
            string xmlString = @"<?xml version=""1.0""?><configuration>";

            // This appSettings has no children and no file attribute; the method still adds both
            // keys, so it needs no existing add element to work from.
            xmlString += @"<appSettings>";
            xmlString += @"</appSettings>";

            xmlString += @"</configuration>";

            EDPMDashboard edpmDashBoardUpgrade = new EDPMDashboard();

            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.Load(new StringReader(xmlString));

            bool success = edpmDashBoardUpgrade.ApplyUpgradeForOffsiteProtectionURLs(xmlDocument);

            Assert.That(success);

            XmlElement newElement = xmlDocument.SelectSingleNode(@"/configuration/appSettings/add[@key=""OffsiteProtectionDisabledSupportUrl""]") as XmlElement;

            // The Disabled key was added to the empty section.
            Assert.That(newElement.GetAttribute("value"), Is.EqualTo("http://Cloudconnected.edpm.lanviro.com"));

            newElement = xmlDocument.SelectSingleNode(@"/configuration/appSettings/add[@key=""OffsiteProtectionEnabledSupportUrl""]") as XmlElement;

            // The Enabled key was added alongside it.
            Assert.That(newElement.GetAttribute("value"), Is.EqualTo("http://Cancelcloudconnected.edpm.lanviro.com"));
        }
        #endregion
    }
}
