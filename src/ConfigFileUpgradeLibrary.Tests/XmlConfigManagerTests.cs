/*
 * NUnit tests that pin down the behaviour expected of XMLConfigManager, which is handed an
 * XmlDocument and edits it through XPath queries. Each test builds a small configuration document
 * from a string and wraps it in a new manager. It then calls one operation: remove a node, set a
 * node's text, set one or several attributes, or read an attribute. Afterwards it queries the same
 * XmlDocument instance directly, so the checks only pass if the manager edits the instance it was
 * given. The create-mode tests cover both building a missing path and refusing to, and the other
 * tests fix the exact exception type each bad argument must raise.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using NUnit.Framework;
using ConfigFileUpgradeLibrary;

namespace ConfigFileUpgradeLibrary.Tests
{
    /// <summary>
    /// Every test loads its own document and builds its own manager, so no state carries between
    /// tests and they can run in any order.
    /// </summary>
    [TestFixture]
    public class XmlConfigManagerTests
    {
        [Test]
        public void CannotCreateXMLConfigManagerFromNullXmlDocument()
        {
            // A null document has to be rejected at construction, and NUnit's Assert.Throws
            // matches the exact type, so it must be ArgumentNullException itself.
            Assert.Throws<ArgumentNullException>(() => new XMLConfigManager(null));
        }

        [Test]
        public void CanContrscutXMLConfigManagerFromXMLDoucment()
        {
            // No assertion follows: the test passes as long as building a manager over an empty,
            // rootless XmlDocument throws nothing.
            XmlDocument xmlDocument = new XmlDocument();
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);
        }

        [Test]
        public void CannotRemoveXMLNodeFromNullXPath()
        {
            string xml = 
"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
"<configuration>" +
"<appSettings>" +
"<add key=\"test\" value=\"MyTest\"/>" +
"</appSettings>" +
"</configuration>";

            XmlDocument xmlDocument = CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // RemoveXMLNode must reject a null path with ArgumentNullException, whereas the Modify
            // methods further down are expected to raise XPathException for a null path.
            Assert.Throws<ArgumentNullException>(()=>configManager.RemoveXMLNode(null));                
        }

        [Test]
        public void CannotRemoveXMLNodeFromInvalidXPath()
        {
            string xml =
"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
"<configuration>" +
"<appSettings>" +
"<add key=\"test\" value=\"MyTest\"/>" +
"</appSettings>" +
"</configuration>";

            XmlDocument xmlDocument = CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // Because Assert.Throws matches the exact type, the XPathException from parsing the
            // malformed expression has to reach the caller as is, not wrapped in another
            // exception.
            Assert.Throws(typeof(XPathException), ()=>configManager.RemoveXMLNode("///?"));
        }

        [Test]
        public void CanRemoveXMLNodeFromXMLDoucmentWhenNodeExist()
        {
            string xml =
"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
"<configuration>" +
"<appSettings>" +
"<add key=\"test\" value=\"MyTest\"/>" +
"</appSettings>" +
"</configuration>";

            XmlDocument xmlDocument = CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);
            string xPath = "//configuration/appSettings/add[@key='test']";
            // This checks that the target node is present before the call, so the null check after
            // removal shows the node was removed and the path was valid.
            XmlNode matchingNode = xmlDocument.SelectSingleNode(xPath);
            Assert.That(matchingNode!=null);

            configManager.RemoveXMLNode(xPath);

            // The original XmlDocument is queried again, so removal must change the instance
            // passed to the constructor.
            matchingNode = xmlDocument.SelectSingleNode(xPath);
            Assert.That(matchingNode==null);
        }

        [Test]
        public void CanRemoveXMLNodeFromXMLDoucmentWhenNodeDoesNotExist()
        {
            // The declaration says utf-16 because a StringWriter reports UTF-16 as its encoding,
            // so the document saved below declares utf-16; with utf-8 here the two stripped
            // strings compared at the end would differ.
            string xml =
"<?xml version=\"1.0\" encoding=\"utf-16\"?>" +
"<configuration>" +
"<appSettings>" +
"<add key=\"test\" value=\"MyTest\"/>" +
"</appSettings>" +
"</configuration>";

            XmlDocument xmlDocument = CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);
            // No add element has the key testtest, so the removal has nothing to match.
            string xPath = "//configuration/appSettings/add[@key='testtest']";
            XmlNode matchingNode = xmlDocument.SelectSingleNode(xPath);
            Assert.That(matchingNode==null);

            // Stripping every whitespace run from both the input and the saved output makes the
            // comparison ignore indentation, line breaks and spacing that Save may add; for
            // example <add key="test" value="MyTest"/> becomes <addkey="test"value="MyTest"/> on
            // both sides.
            String pattern = @"\s+";
            string replacement=@"";
            string removeWhiteSpace = System.Text.RegularExpressions.Regex.Replace(xml, pattern, replacement);


            // Removing a path with no match must neither throw nor change the document, which the
            // text comparison below checks.
            configManager.RemoveXMLNode(xPath);

            StringWriter sWriter = new StringWriter();
            xmlDocument.Save(sWriter);
            
            string xmlAfterRemoveXmlNode = sWriter.ToString();
            xmlAfterRemoveXmlNode = System.Text.RegularExpressions.Regex.Replace(xmlAfterRemoveXmlNode, pattern, replacement);
            sWriter.Close();
            
            Assert.That(removeWhiteSpace, Is.EqualTo(xmlAfterRemoveXmlNode));
        }

        [Test]
        public void CanModifyExistingNodeAttributeValue()
        {
            string xml =
"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
"<configuration>" +
"<appSettings>" +
"<add key=\"test\" value=\"MyTest\"/>" +
"</appSettings>" +
"</configuration>";   

            string newValue = "New Value";
            string attribute="value";
            string xPath = "//configuration/appSettings/add[@key='test']";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // CreateIfNotExist is passed although the element already exists, so this test covers
            // only replacing an existing attribute value, not creating one.
            configManager.ModifyXMLNodeAttribute(xPath, attribute, newValue, CreateMode.CreateIfNotExist);
            string newValueAfterModify = GetAttributeValueForXPathQuery(xmlDocument, xPath, attribute);
            Assert.That(newValueAfterModify, Is.EqualTo(newValue));
        }

        [Test]
        public void CanModifyExistingNodeAttributeWithNullValue()
        {
            string xml =
"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
"<configuration>" +
"<appSettings>" +
"<add key=\"test\" value=\"MyTest\"/>" +
"</appSettings>" +
"</configuration>";

            string newValue = null;
            string attribute = "value";
            string xPath = "//configuration/appSettings/add[@key='test']";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            configManager.ModifyXMLNodeAttribute(xPath, attribute, newValue, CreateMode.CreateIfNotExist);
            string newValueAfterModify = GetAttributeValueForXPathQuery(xmlDocument, xPath, attribute);
            // XmlElement.GetAttribute returns String.Empty both for an empty attribute and for a
            // missing one, so for a null value this assertion accepts either outcome: the
            // attribute set to empty or the attribute removed.
            Assert.That(newValueAfterModify, Is.EqualTo(string.Empty));
        }

        [Test]
        public void CanModifyExistingNodeAttributeWithEmptyValue()
        {
            string xml =
"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
"<configuration>" +
"<appSettings>" +
"<add key=\"test\" value=\"MyTest\"/>" +
"</appSettings>" +
"</configuration>";

            string newValue = "";
            string attribute = "value";
            string xPath = "//configuration/appSettings/add[@key='test']";
            XmlDocument xmlDocument = CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            configManager.ModifyXMLNodeAttribute(xPath, attribute, newValue, CreateMode.CreateIfNotExist);
            string newValueAfterModify = GetAttributeValueForXPathQuery(xmlDocument, xPath, attribute);
            // An empty string must replace MyTest; read back through GetAttribute it looks the
            // same as the null case above.
            Assert.That(newValueAfterModify, Is.EqualTo(string.Empty));            
        }

        [Test]
        public void CanModifyExistingNodeValue()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "<appSettings>" +
                "<TestApp>oldValue</TestApp>" +
                "</appSettings>" +
                "</configuration>";

            string newValue = "New Value";
            string xPath = "//configuration/appSettings/TestApp";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);           

            // ModifyXMLNodeValue replaces the element's text: InnerText read back must be exactly
            // the new value, with oldValue gone.
            configManager.ModifyXMLNodeValue(xPath, newValue, CreateMode.CreateIfNotExist);
            XmlNode node = xmlDocument.SelectSingleNode(xPath);
            Assert.That(node.InnerText, Is.EqualTo(newValue));
        }

        [Test]
        public void CanModifyExistingNodeWithNullValue()
        {
            string xml =
"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
"<configuration>" +
"<appSettings>" +
"<TestApp>oldValue</TestApp>" +
"</appSettings>" +
"</configuration>";

            string newValue = null;
            string xPath = "//configuration/appSettings/TestApp";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            configManager.ModifyXMLNodeValue(xPath, newValue, CreateMode.CreateIfNotExist);
            XmlNode node = xmlDocument.SelectSingleNode(xPath);
            // A null value is expected to leave the element with no text, the same result as the
            // empty string in the next test.
            Assert.That(node.InnerText, Is.EqualTo(string.Empty));
        }

        [Test]
        public void CanModifyExistingNodeWithEmptyValue()
        {
            string xml =
"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
"<configuration>" +
"<appSettings>" +
"<TestApp>oldValue</TestApp>" +
"</appSettings>" +
"</configuration>";

            string newValue = "";
            string xPath = "//configuration/appSettings/TestApp";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            configManager.ModifyXMLNodeValue(xPath, newValue, CreateMode.CreateIfNotExist);
            XmlNode node = xmlDocument.SelectSingleNode(xPath);
            Assert.That(node.InnerText, Is.EqualTo(string.Empty));
        }

        [Test]
        public void CanModifyExistingNodeMultiAttributeValue()
        {
            string xml =
"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
"<configuration>" +
"<appSettings>" +
"<add key=\"test\" value1=\"v1\" value2=\"MyTest\"/>" +
"</appSettings>" +
"</configuration>";   

            // The array alternates attribute name and value: indexes 0 and 2 are names, 1 and 3
            // their values, so this one call sets value1 to vv1 and value2 to vv2.
            string[] attribuePair = new string[] {"value1", "vv1", "value2", "vv2"};
            string xPath = "//configuration/appSettings/add[@key='test']";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            configManager.ModifyXMLNodeMultiAttributes(xPath, attribuePair, CreateMode.CreateIfNotExist);
            XmlElement xmlElement = xmlDocument.SelectSingleNode(xPath) as XmlElement;
            Assert.That(xmlElement.GetAttribute("value1"),Is.EqualTo("vv1"));
            Assert.That(xmlElement.GetAttribute("value2"),Is.EqualTo("vv2"));
        }

        [Test]
        public void CanModifyExistingNodeMultiAttributeNullOrEmptyValue()
        {
            string xml =
"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
"<configuration>" +
"<appSettings>" +
"<add key=\"test\" value1=\"v1\" value2=\"MyTest\"/>" +
"</appSettings>" +
"</configuration>";

            // A null in a value slot (index 3) is accepted here, unlike a null in a name slot,
            // which a test further down expects to be rejected; both values read back as empty.
            string[] attribuePair = new string[] { "value1", "", "value2", null };
            string xPath = "//configuration/appSettings/add[@key='test']";
            XmlDocument xmlDocument = CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            configManager.ModifyXMLNodeMultiAttributes(xPath, attribuePair, CreateMode.CreateIfNotExist);
            XmlElement xmlElement = xmlDocument.SelectSingleNode(xPath) as XmlElement;
            Assert.That(xmlElement.GetAttribute("value1"), Is.EqualTo(string.Empty));
            Assert.That(xmlElement.GetAttribute("value2"), Is.EqualTo(string.Empty));
        }                

        [Test]
        public void CannotModifyExistingNodeValueWithInValidXPath()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "<appSettings>" +
                "</appSettings>" +
                "</configuration>";

            string newValue = "New Value";
            string xPath = "///&%";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // Even with CreateIfNotExist, the malformed expression must end in XPathException
            // rather than creating anything.
            Assert.Throws(typeof(XPathException),()=>configManager.ModifyXMLNodeValue(xPath, newValue, CreateMode.CreateIfNotExist));
        }

       
        [Test]
        public void CannotModifyExistingNodeValueWithNullXPath()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "<appSettings>" +
                "</appSettings>" +
                "</configuration>";

            string newValue = "New Value";
            string xPath = null;
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // A null path here is expected to raise XPathException, not ArgumentNullException as
            // in RemoveXMLNode, so callers catching by type must handle the two methods
            // differently.
            Assert.Throws(typeof(XPathException),()=>configManager.ModifyXMLNodeValue(xPath, newValue, CreateMode.CreateIfNotExist));
        }

        [Test]
        public void CannotModifyExistingNodeAttributeWithInValidXPath()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "<appSettings>" +
                "</appSettings>" +
                "</configuration>";

            string newValue = "New Value";
            string xPath = "///&%";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // "appSettings" is passed as the attribute name; it is a well-formed name, so the
            // malformed path is the only fault in the call.
            Assert.Throws(typeof(XPathException), () => configManager.ModifyXMLNodeAttribute(xPath, "appSettings", newValue, CreateMode.CreateIfNotExist));
        }

        [Test]
        public void CannotModifyExistingNodeAttributeWithNullXPath()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "<appSettings>" +
                "</appSettings>" +
                "</configuration>";

            string newValue = "New Value";
            string xPath = null;
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // The single-attribute method must treat a null path like the value method, with
            // XPathException.
            Assert.Throws(typeof(XPathException), () => configManager.ModifyXMLNodeAttribute(xPath, "appSettings", newValue, CreateMode.CreateIfNotExist));
        }

        [Test]
        public void CannotModifyExistingNodeMultiAttributeWithInValidXPath()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "<appSettings>" +
                "</appSettings>" +
                "</configuration>";

            // An empty array has an even length of zero and so is well-formed, leaving the path as
            // the only fault in the call.
            string[] attribuePair = new string[]{};
            string xPath = "///&%";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            Assert.Throws(typeof(XPathException), () => configManager.ModifyXMLNodeMultiAttributes(xPath, attribuePair, CreateMode.CreateIfNotExist));
        }

        [Test]
        public void CannotModifyExistingNodeMultiAttributeWithNullXPath()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "<appSettings>" +
                "</appSettings>" +
                "</configuration>";

            string[] attribuePair = new string[]{};
            string xPath = null;
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // A null path with a well-formed empty array must also raise XPathException.
            Assert.Throws(typeof(XPathException), () => configManager.ModifyXMLNodeMultiAttributes(xPath, attribuePair, CreateMode.CreateIfNotExist));
        }
                

        [Test]
        public void CannotModifyExistingNodeAttributeWithNullAttribute()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "<appSettings>" +
                "</appSettings>" +
                "</configuration>";

            string newValue = "New Value";
            string xPath = "//configuration/appSettings";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // Assert.Throws compares exact types, so a null attribute name must raise
            // ArgumentException itself; an ArgumentNullException, though derived from it, would
            // fail this test.
            Assert.Throws(typeof(ArgumentException), () => configManager.ModifyXMLNodeAttribute(xPath, null, newValue, CreateMode.CreateIfNotExist));
        }                

        [Test]
        public void CannotModifyExistingNodeMutiAttributeWithNullArray()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "<appSettings>" +
                "</appSettings>" +
                "</configuration>";

            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // A null array, by contrast, must raise ArgumentNullException.
            Assert.Throws(typeof(ArgumentNullException), () => configManager.ModifyXMLNodeMultiAttributes("//configuration/appSettings", null, CreateMode.CreateIfNotExist));            
        }

        [Test]
        public void CannotModifyExistingNodeMutiAttributeWithInValidArrayLength()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "<appSettings>" +
                "</appSettings>" +
                "</configuration>";

            // Three entries cannot form name/value pairs, because the last name would have no
            // value, so an odd length must be rejected with ArgumentException.
            string[] invalidArrayLength = new string[] { "test1","test2","test3"};
            string xPath = "//configuration/appSettings";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            Assert.Throws(typeof(ArgumentException), () => configManager.ModifyXMLNodeMultiAttributes(xPath, invalidArrayLength, CreateMode.CreateIfNotExist));
        }

        [Test]
        public void CannotModifyExistingNodeMutiAttributeWithInValidAttributeInArray()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "<appSettings>" +
                "</appSettings>" +
                "</configuration>";

            // Index 2 is a name slot, so this array pairs test1 with ok and then a null name with
            // test2; the null name must be rejected with ArgumentException.
            string[] invalidAttributeInArray = new string[] { "test1", "ok", null, "test2" };
            string xPath = "//configuration/appSettings";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            Assert.Throws(typeof(ArgumentException), () => configManager.ModifyXMLNodeMultiAttributes(xPath, invalidAttributeInArray, CreateMode.CreateIfNotExist));
        }        

        [Test]
        public void CanModifyExistingNodeValueIfNodeDoNotExistAndCreate()
        {
            // The document holds only the root, so neither appSettings nor connectionString exists
            // yet.
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +                
                "</configuration>";

            string newValue = "TestConnectionString";
            string xPath = "//configuration/appSettings/connectionString";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // With CreateIfNotExist the whole missing chain must be built: after the call,
            // configuration/appSettings/connectionString resolves to an element whose text is
            // TestConnectionString.
            configManager.ModifyXMLNodeValue(xPath, newValue, CreateMode.CreateIfNotExist);

            string nodeInnterTextAfterModify = GetNodeValueForXPathQuery(xmlDocument, xPath);
            Assert.That(nodeInnterTextAfterModify, Is.EqualTo(newValue));             
        }

        [Test]
        public void CanModifyExistingNodeAttributeValueIfNodeDoNotExistAndCreate()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "</configuration>";

            string attribute = "connection";
            string newValue = "TestConnectionString";
            string xPath = "//configuration/appSettings/connectionString";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // Building the path and setting the attribute happen in one call; the new
            // connectionString element must then carry connection="TestConnectionString".
            configManager.ModifyXMLNodeAttribute(xPath, attribute, newValue, CreateMode.CreateIfNotExist);

            string attributeAfterModify = GetAttributeValueForXPathQuery(xmlDocument, xPath, attribute);
            Assert.That(attributeAfterModify, Is.EqualTo(newValue));   
        }

        [Test]
        public void CanModifyExistingNodeMulitAttributeValueIfNodeDoNotExistAndCreate()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "</configuration>";

            string[] attributesValueInPair = new string[] { "value1", "v1", "value2", "v2" };
            string xPath = "//configuration/appSettings/connectionString";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // Both pairs must land on one newly created element, because the reads below take the
            // first match for the path and expect v1 and v2 on it.
            configManager.ModifyXMLNodeMultiAttributes(xPath, attributesValueInPair, CreateMode.CreateIfNotExist);

            string attribute1AfterValue = GetAttributeValueForXPathQuery(xmlDocument, xPath, "value1");
            Assert.That(attribute1AfterValue, Is.EqualTo("v1"));

            string attribute2AfterValue = GetAttributeValueForXPathQuery(xmlDocument, xPath, "value2");
            Assert.That(attribute2AfterValue, Is.EqualTo("v2"));

        }
               
        [Test]
        public void CannotModifyExistingNodeValueIfNodeDoNotExistAndNotCreate()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +                
                "</configuration>";

            string xPath = "//configuration/appSettings/connectionString";
            string newValue = "TestConnectionString";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);
            // DoNotCreateIfNotExist turns the missing path into an error; since Assert.Throws is
            // exact, the manager must throw System.Exception itself, not a subclass such as
            // InvalidOperationException.
            Assert.Throws(typeof(Exception),()=>configManager.ModifyXMLNodeValue(xPath, newValue, CreateMode.DoNotCreateIfNotExist));            
        }

        [Test]
        public void TestModifyExistingNodeAttributeValueIfNodeNotExistAndNotCreate()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "</configuration>";

            string xPath = "//configuration/appSettings/connectionString";
            string newValue = "TestConnectionString";
            string attribute = "connection";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // The single-attribute method follows the same rule: exactly System.Exception when the
            // node is missing and creation is not allowed.
            Assert.Throws(typeof(Exception),()=>configManager.ModifyXMLNodeAttribute(xPath, attribute, newValue, CreateMode.DoNotCreateIfNotExist));                       
        }

        [Test]
        public void CannotModifyExistingNodeMulitAttributeValueIfNodeNotExistAndNotCreate()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "</configuration>";

            string[] attributesValueInPair = new string[] { "value1", "v1", "value2", "v2" };
            string xPath = "//configuration/appSettings/connectionString";
            XmlDocument xmlDocument =CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // The multi-attribute method also throws exactly System.Exception for a missing node
            // under DoNotCreateIfNotExist, even though the pairs are well-formed.
            Assert.Throws(typeof(Exception),()=>configManager.ModifyXMLNodeMultiAttributes(xPath, attributesValueInPair, CreateMode.DoNotCreateIfNotExist));
        }

        [Test]
        public void GetAttributeFromXPathReturnsCorrectValue()
        {
            string xml =
                "<?xml version=\"1.0\"?><configuration>" +
                "<Plugins>" +
                "<Authentication>" +
                "<Plugin name=\"LdapByGroup\" type=\"TalviVel.UI.Shared.Authentication.Providers.LdapByGroupAuthenticationProvider, UI.Shared.Authentication\">" +
                "<domain autoDetectDomain=\"true\" groups=\"Domain Admins, SomethingElse, Administrators\" />" +
                "<autoLogin value=\"true\"/>" +
                "</Plugin>" +
                "</Authentication>" +
                "</Plugins>" +
                "</configuration>";

            // The path runs through Plugin, which has attributes and child elements of its own,
            // down to the domain element that holds groups.
            const string domainNodePath = "//configuration/Plugins/Authentication/Plugin/domain";
            XmlDocument xmlDocument = CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // The value must come back exactly as written, including the spaces after each comma;
            // no splitting or trimming is expected.
            string groupsAttribute = configManager.GetAttributeFromXPath(domainNodePath, "groups");

            Assert.That(groupsAttribute, Is.EqualTo("Domain Admins, SomethingElse, Administrators"));
        }

        [Test]
        public void GetAttributeThrowsIfAttributeDoesNotExist()
        {
            string xml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration>" +
                "</configuration>";

            // The document has only the root, so the domain element itself is absent, not just its
            // groups attribute.
            string xPath = "//configuration/Plugins/Authentication/Plugin/domain";
            XmlDocument xmlDocument = CreateXmlDocumentFromString(xml);
            XMLConfigManager configManager = new XMLConfigManager(xmlDocument);

            // Rather than returning null or an empty string, the lookup must throw exactly
            // System.Exception.
            Assert.Throws(typeof(Exception), () => configManager.GetAttributeFromXPath(xPath, "groups"));
        }

        private static XmlDocument CreateXmlDocumentFromString(string xml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Loading through a StringReader passes already-decoded characters to the parser, so
            // the encoding named in each declaration, utf-8 or utf-16, does not control decoding
            // and both load the same way.
            xmlDocument.Load(new StringReader(xml));
            return xmlDocument;
        }
                      
        private string GetAttributeValueForXPathQuery(XmlDocument xmlDocument, string xPath, string attribute)
        {
            // The as-cast yields null when the path matches nothing or matches a node that is not
            // an element, so a missing node makes the calling test error on the next line instead
            // of failing an assertion.
            XmlElement begin = xmlDocument.SelectSingleNode(xPath) as XmlElement;
            // GetAttribute returns String.Empty for an absent attribute, never null, which is why
            // several tests compare against string.Empty.
            string attributeValue = begin.GetAttribute(attribute);
            return attributeValue;
        }

        private string GetNodeValueForXPathQuery(XmlDocument xmlDocument, string xPath)
        {
            XmlElement begin = xmlDocument.SelectSingleNode(xPath) as XmlElement;
            // InnerText joins the text of all descendants; for the leaf elements these tests read,
            // that is just the element's own text.
            string nodeValue = begin.InnerText;
            return nodeValue;

        }

    }
}
