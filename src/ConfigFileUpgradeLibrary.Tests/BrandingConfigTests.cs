using NUnit.Framework;
using System.IO;
using System.Xml;

namespace ConfigFileUpgradeLibrary.Tests
{
    /// <summary>
    /// Tests functions in the BrandingConfig class.
    /// </summary>
    [TestFixture]
    public class BrandingConfigTests
    {
        #region Test Methods
        /// <summary>
        /// Verifies that a null document argument won't cause AddDefaultPortalProductField() to fail.
        /// </summary>
        [Test]
        public void CannotAddPortalProductNameFieldToNullDocument()
        {
            BrandingConfig brandingConfig = new BrandingConfig();
            // A null document should yield 0 rather than throw.
            Assert.AreEqual(brandingConfig.AddDefaultPortalProductField(null), 0);
        }

        /// <summary>
        /// Verifies that a null portalProductName value won't cause AddDefaultPortalProductNameField() to fail.
        /// </summary>
        [Test]
        public void CannotAddPortalProductNameFieldWithNullName()
        {
            BrandingConfig brandingConfig = new BrandingConfig();
            // The file name is an arbitrary value; only the product name differs between this test
            // and the empty-name test.
            Assert.AreEqual(brandingConfig.AddDefaultPortalProductNameField("fileName", null), 0);
        }

        /// <summary>
        /// Verifies that an empty portalProductName value won't cause AddDefaultPortalProductNameField() to fail.
        /// </summary>
        [Test]
        public void CannotAddPortalProductNameFieldWithEmptyName()
        {
            BrandingConfig brandingConfig = new BrandingConfig();
            Assert.AreEqual(brandingConfig.AddDefaultPortalProductNameField("fileName", ""), 0);
        }

        /// <summary>
        /// Verifies that AddDefaultPortalProductField() can change the value of an existing PortalProductName field in the Branding.Cfg file.
        /// </summary>
        [Test]
        public void CanModifyExistingPortalProductNameFieldInBrandingCfgFile()
        {
            string oldPortalProductName = "Existing Name";

            // This is the branding.cfg content to run the test on.
            string fileContent = "<?xml version=\"1.0\"?>";
            // The root only declares prefixed namespaces and no default one, so the elements stay
            // in no namespace and the plain XPath queries match them without a namespace manager.
            fileContent += "<BrandingInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">";
            fileContent += "<CompanyName>TalviVel, A Dalvetia Company</CompanyName>";
            fileContent += "<ProductName>Web CentralControl</ProductName>";
            fileContent += "<ServiceName>TalviVel Software</ServiceName>";
            fileContent += "<PrivateBrand>false</PrivateBrand>";
            fileContent += "<PortalProductName>" + oldPortalProductName + "</PortalProductName>";
            fileContent += "</BrandingInfo>";

            BrandingConfig brandingConfig = new BrandingConfig();

            // Load the XML from the fileContent argument.
            XmlDocument doc = new XmlDocument();
            // Loading through a StringReader parses the string as XML content; passing the string
            // directly to Load would treat it as a path.
            doc.Load(new StringReader(fileContent));

            XmlElement portalProductNameElement;
            // Get the XmlElement that that will be operated on.
            portalProductNameElement = doc.SelectSingleNode("//BrandingInfo/PortalProductName") as XmlElement;
            // Confirms the starting value first, so the later check shows a real replacement
            // rather than an untouched element.
            Assert.AreEqual(portalProductNameElement.InnerText, oldPortalProductName);
            // OK, we're all set up. Time to modify the existing value.

            brandingConfig.portalProductName = oldPortalProductName = "New Name";
            // The chained assignment above also puts "New Name" in oldPortalProductName, so the
            // check below compares against the new value, not the original one.
            int retVal = brandingConfig.AddDefaultPortalProductField(doc);

            // Make sure that the old node was found and the new content has replaced it.
            portalProductNameElement = doc.SelectSingleNode("//BrandingInfo/PortalProductName") as XmlElement;
            Assert.AreEqual(retVal, 1);
            Assert.AreEqual(portalProductNameElement.InnerText, oldPortalProductName);
        }

        /// <summary>
        /// Verifies that AddDefaultPortalProductField() can add a PortalProductName field at the default position in the Branding.Cfg file.
        /// </summary>
        [Test]
        public void CanAddPortalProductNameFieldToBrandingCfgFile()
        {
            // This is the branding.cfg content to run the test on.
            string fileContent = "<?xml version=\"1.0\"?>";
            fileContent += "<BrandingInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">";
            fileContent += "<CompanyName>TalviVel, A Dalvetia Company</CompanyName>";
            fileContent += "<ProductName>Web CentralControl</ProductName>";
            fileContent += "<ServiceName>TalviVel Software</ServiceName>";
            fileContent += "<PrivateBrand>false</PrivateBrand>";
            // No PortalProductName element is present, so the method has to create it rather than
            // update one.
            fileContent += "</BrandingInfo>";

            BrandingConfig brandingConfig = new BrandingConfig();
            brandingConfig.portalProductName = "The Portal";

            // Load the XML from the fileContent argument.
            XmlDocument doc = new XmlDocument();
            doc.Load(new StringReader(fileContent));

            int retVal = brandingConfig.AddDefaultPortalProductField(doc);

            XmlElement portalProductNameElement;
            // Get the XmlElement that was added and run a comparison test on it.
            portalProductNameElement = doc.SelectSingleNode("//BrandingInfo/PortalProductName") as XmlElement;
            // A return of 1 means the field was written; the null and empty cases above expect 0.
            Assert.AreEqual(retVal, 1);
            Assert.AreEqual(portalProductNameElement.InnerText, brandingConfig.portalProductName);
        }
        #endregion
    }
}
