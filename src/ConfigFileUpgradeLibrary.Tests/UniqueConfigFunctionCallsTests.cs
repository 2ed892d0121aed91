/*
 * Checks how UniqueConfigFunctionCalls adds add and remove entries to the httpHandlers list under
 * configuration/system.web. The tests share one status convention: 0 when the document or a
 * required argument is null or an identical entry already exists, -1 when system.web is absent,
 * and 1 after an element has been written. A missing httpHandlers element is created on demand,
 * while a missing system.web makes the call return -1 instead. Each positive test reads the new
 * element back with an XPath predicate on its attributes, so the methods must write the attribute
 * names type, validate, path and verb exactly as spelled.
 */
using System.Xml;
using System.IO;
using NUnit.Framework;
using ConfigFileUpgradeLibrary;

namespace ConfigFileUpgradeLibrary.Tests
{
  [TestFixture()]
  internal class UniqueConfigFunctionCallsTests
  {
        #region ApplyAddhttpHandlerToFile
        [Test()]
        public void CannotInsertHttpHandlersIntoNullDocument()
        {
          // Arrange
          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          
          // Act
          int result = functions.ApplyAddhttpHandlerToFile(null, "Testtype", "TestValidate", "TestPath", "TestVerb");

          Assert.That(result == 0);
        }

        [Test()]
        public void CannotCreateHttpHandlerWithANullType()
        {
          // Arrange
          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          // configDoc is an empty XmlDocument with no root; since a missing system.web yields -1
          // in a later test, getting 0 here shows the null type is rejected before the document is
          // searched.
          XmlDocument configDoc = new XmlDocument();
          
          // Act
          int result = functions.ApplyAddhttpHandlerToFile(configDoc, null, "TestValidate", "TestPath", "TestVerb");

          Assert.That(result == 0);
        }

        [Test()]
        public void CannotCreateHttpHandlerWithANullPath()
        {
          // Arrange
          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          // Same reasoning as the null-type case: path is required, and without that check the
          // empty document would have produced -1.
          XmlDocument configDoc = new XmlDocument();

          // Act
          int result = functions.ApplyAddhttpHandlerToFile(configDoc, "TestType", "TestValidate", null, "TestVerb");

          Assert.That(result == 0);
        }


        [Test()]
        public void CannotInsertNewAddHttpHandlerElementWhenHttpHandlersAndOtherElementsExist()
        {
          // Arrange
          string testConfig = "<?xml version=\"1.0\"?><configuration>";
          testConfig += "<system.web>";
          testConfig += "<httpHandlers>";
          testConfig += "<add type= \"Testtype\" path= \"TestPath\" verb= \"TestVerb\"/>";
          testConfig += "</httpHandlers>";
          testConfig += "</system.web>";
          testConfig += "</configuration>";

          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          XmlDocument testDoc = new XmlDocument();
          testDoc.Load(new StringReader(testConfig));

          // Act
          int result = functions.ApplyAddhttpHandlerToFile(testDoc, "Testtype", null, "TestPath", "TestVerb");
   
          Assert.That(result == 0);

          // The pre-existing element is still found by type with its original path and verb after
          // the refused call.
          XmlElement added = testDoc.SelectSingleNode("//configuration/system.web/httpHandlers/add[@type=\"Testtype\"]") as XmlElement;
          Assert.That(added.GetAttribute("type"), Is.EqualTo("Testtype"));
          Assert.That(added.GetAttribute("path"), Is.EqualTo("TestPath"));
          Assert.That(added.GetAttribute("verb"), Is.EqualTo("TestVerb"));

        }

        [Test()]
        public void CannotInsertNewAddHttpHandlerElementWhenSystemWebNodeDoesntExist()
        {
          // Arrange
          string testConfig = "<?xml version=\"1.0\"?><configuration>";
          testConfig += "</configuration>";

          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          XmlDocument testDoc = new XmlDocument();
          testDoc.Load(new StringReader(testConfig));

          // Act
          int result = functions.ApplyAddhttpHandlerToFile(testDoc, "Testtype", null, "TestPath", "TestVerb");

          Assert.That(result == -1);

        }

        [Test()]
        public void CanInsertNewAddHttpHandlerElementWhenHttpHandlersDoesntExist()
        {
          // Arrange
          string testConfig = "<?xml version=\"1.0\"?><configuration>";
          testConfig += "<system.web>";
          testConfig += "</system.web>";
          testConfig += "</configuration>";

          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          XmlDocument testDoc = new XmlDocument();
          testDoc.Load(new StringReader(testConfig));

          // Act
          int result = functions.ApplyAddhttpHandlerToFile(testDoc, "Testtype", null, "TestPath", "TestVerb");

          Assert.That(result == 1);

          XmlElement added = testDoc.SelectSingleNode("//configuration/system.web/httpHandlers/add[@type=\"Testtype\"]") as XmlElement;
          Assert.That(added.GetAttribute("type"), Is.EqualTo("Testtype"));
          Assert.That(added.GetAttribute("path"), Is.EqualTo("TestPath"));
          Assert.That(added.GetAttribute("verb"), Is.EqualTo("TestVerb"));
        }

        [Test()]
        public void CanInsertNewAddHttpHandlerElementWhenHttpHandlersDoesExist()
        {
          // Arrange
          string testConfig = "<?xml version=\"1.0\"?><configuration>";
          testConfig += "<system.web>";
          testConfig += "<httpHandlers>";
          testConfig += "</httpHandlers>";
          testConfig += "</system.web>";
          testConfig += "</configuration>";

          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          XmlDocument testDoc = new XmlDocument();
          testDoc.Load(new StringReader(testConfig));

          // Act
          int result = functions.ApplyAddhttpHandlerToFile(testDoc, "Testtype", null, "TestPath", "TestVerb");

          Assert.That(result == 1);

          XmlElement added = testDoc.SelectSingleNode("//configuration/system.web/httpHandlers/add[@type=\"Testtype\"]") as XmlElement;
          Assert.That(added.GetAttribute("type"), Is.EqualTo("Testtype"));
          Assert.That(added.GetAttribute("path"), Is.EqualTo("TestPath"));
          Assert.That(added.GetAttribute("verb"), Is.EqualTo("TestVerb"));
        }

        [Test()]
        public void CanInsertNewAddHttpHandlerElementWithValidationWhenHttpHandlersDoesExist()
        {
          // Arrange
          string testConfig = "<?xml version=\"1.0\"?><configuration>";
          testConfig += "<system.web>";
          testConfig += "<httpHandlers>";
          testConfig += "</httpHandlers>";
          testConfig += "</system.web>";
          testConfig += "</configuration>";

          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          XmlDocument testDoc = new XmlDocument();
          testDoc.Load(new StringReader(testConfig));

          // Act
          int result = functions.ApplyAddhttpHandlerToFile(testDoc, "Testtype", "VALIDATION", "TestPath", "TestVerb");

          Assert.That(result == 1);

          XmlElement added = testDoc.SelectSingleNode("//configuration/system.web/httpHandlers/add[@type=\"Testtype\"]") as XmlElement;
          Assert.That(added.GetAttribute("type"), Is.EqualTo("Testtype"));
          Assert.That(added.GetAttribute("validate"), Is.EqualTo("VALIDATION"));
          Assert.That(added.GetAttribute("path"), Is.EqualTo("TestPath"));
          Assert.That(added.GetAttribute("verb"), Is.EqualTo("TestVerb"));

        }


        [Test()]
        public void CanInsertNewAddHttpHandlerElementWhenHttpHandlersAndOtherElementsExist()
        {
          // Arrange
          string testConfig = "<?xml version=\"1.0\"?><configuration>";
          testConfig += "<system.web>";
          testConfig += "<httpHandlers>";
          testConfig += "<add type= \"FAKETYPE\" path= \"FAKEPATH\" verb= \"FAKEVERB\"/>";
          testConfig += "</httpHandlers>";
          testConfig += "</system.web>";
          testConfig += "</configuration>";

          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          XmlDocument testDoc = new XmlDocument();
          testDoc.Load(new StringReader(testConfig));

          // Act
          int result = functions.ApplyAddhttpHandlerToFile(testDoc, "Testtype", null, "TestPath", "TestVerb");

          Assert.That(result == 1);

          XmlElement added = testDoc.SelectSingleNode("//configuration/system.web/httpHandlers/add[@type=\"Testtype\"]") as XmlElement;
          Assert.That(added.GetAttribute("type"), Is.EqualTo("Testtype"));
          Assert.That(added.GetAttribute("path"), Is.EqualTo("TestPath"));
          Assert.That(added.GetAttribute("verb"), Is.EqualTo("TestVerb"));
        }
        #endregion

        #region ApplyRemovehttpHandlerToFile

        [Test()]
        public void CannotInsertRemoveHttpHandlersIntoNullDocument()
        {
          // Arrange
          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();

          // Act
          int result = functions.ApplyRemovehttpHandlerToFile(null, "TestPath", "TestVerb");

          Assert.That(result == 0);
        }

        [Test()]
        public void CannotCreateRemoveHttpHandlerWithANullPath()
        {
          // Arrange
          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          // Both path and verb are required for a remove entry; with the empty document, the 0
          // result shows the null path is caught before any node lookup, which would otherwise
          // have given -1.
          XmlDocument configDoc = new XmlDocument();

          // Act
          int result = functions.ApplyRemovehttpHandlerToFile(configDoc, null, "TestVerb");

          Assert.That(result == 0);
        }

        [Test()]
        public void CannotCreateRemoveHttpHandlerWithANullVerb()
        {
          // Arrange
          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          // verb is checked the same way as path, and a null verb also yields 0.
          XmlDocument configDoc = new XmlDocument();

          // Act
          int result = functions.ApplyRemovehttpHandlerToFile(configDoc, "TestPath", null);

          Assert.That(result == 0);
        }


        [Test()]
        public void CannotInsertRemoveHttpHandlerElementWhenHttpHandlersAndElementExists()
        {
          // Arrange
          string testConfig = "<?xml version=\"1.0\"?><configuration>";
          testConfig += "<system.web>";
          testConfig += "<httpHandlers>";
          testConfig += "<remove path= \"TestPath\" verb= \"TestVerb\"/>";
          testConfig += "</httpHandlers>";
          testConfig += "</system.web>";
          testConfig += "</configuration>";

          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          XmlDocument testDoc = new XmlDocument();
          testDoc.Load(new StringReader(testConfig));

          // Act
          int result = functions.ApplyRemovehttpHandlerToFile(testDoc, "TestPath", "TestVerb");

          Assert.That(result == 0);

        }

        [Test()]
        public void CannotInsertNewRemoveHttpHandlerElementWhenSystemWebNodeDoesntExist()
        {
          // Arrange
          string testConfig = "<?xml version=\"1.0\"?><configuration>";
          testConfig += "</configuration>";

          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          XmlDocument testDoc = new XmlDocument();
          testDoc.Load(new StringReader(testConfig));

          // Act
          int result = functions.ApplyRemovehttpHandlerToFile(testDoc, "TestPath", "TestVerb");

          Assert.That(result == -1);

        }

        [Test()]
        public void CanInsertNewRemoveHttpHandlerElementWhenHttpHandlersDoesntExist()
        {
          // Arrange
          string testConfig = "<?xml version=\"1.0\"?><configuration>";
          testConfig += "<system.web>";
          testConfig += "</system.web>";
          testConfig += "</configuration>";

          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          XmlDocument testDoc = new XmlDocument();
          testDoc.Load(new StringReader(testConfig));

          // Act
          int result = functions.ApplyRemovehttpHandlerToFile(testDoc, "TestPath", "TestVerb");

          Assert.That(result == 1);

          XmlElement added = testDoc.SelectSingleNode("//configuration/system.web/httpHandlers/remove[@path=\"TestPath\" and @verb=\"TestVerb\"]") as XmlElement;
          Assert.That(added.GetAttribute("path"), Is.EqualTo("TestPath"));
          Assert.That(added.GetAttribute("verb"), Is.EqualTo("TestVerb"));
        }

        [Test()]
        public void CanInsertNewRemoveHttpHandlerElementWhenHttpHandlersDoesExist()
        {
          // Arrange
          string testConfig = "<?xml version=\"1.0\"?><configuration>";
          testConfig += "<system.web>";
          testConfig += "<httpHandlers>";
          testConfig += "</httpHandlers>";
          testConfig += "</system.web>";
          testConfig += "</configuration>";

          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          XmlDocument testDoc = new XmlDocument();
          testDoc.Load(new StringReader(testConfig));

          // Act
          int result = functions.ApplyRemovehttpHandlerToFile(testDoc, "TestPath", "TestVerb");

          Assert.That(result == 1);

          XmlElement added = testDoc.SelectSingleNode("//configuration/system.web/httpHandlers/remove[@path=\"TestPath\" and @verb=\"TestVerb\"]") as XmlElement;
          Assert.That(added.GetAttribute("path"), Is.EqualTo("TestPath"));
          Assert.That(added.GetAttribute("verb"), Is.EqualTo("TestVerb"));
        }


        [Test()]
        public void CanInsertNewRemoveHttpHandlerElementWhenHttpHandlersAndOtherElementsExist()
        {
          // Arrange
          string testConfig = "<?xml version=\"1.0\"?><configuration>";
          testConfig += "<system.web>";
          testConfig += "<httpHandlers>";
          testConfig += "<add type= \"FAKETYPE\" path= \"FAKEPATH\" verb= \"FAKEVERB\"/>";
          testConfig += "</httpHandlers>";
          testConfig += "</system.web>";
          testConfig += "</configuration>";

          UniqueConfigFunctionCalls functions = new UniqueConfigFunctionCalls();
          XmlDocument testDoc = new XmlDocument();
          testDoc.Load(new StringReader(testConfig));

          // Act
          int result = functions.ApplyRemovehttpHandlerToFile(testDoc, "TestPath", "TestVerb");

          Assert.That(result == 1);

          XmlElement added = testDoc.SelectSingleNode("//configuration/system.web/httpHandlers/remove[@path=\"TestPath\" and @verb=\"TestVerb\"]") as XmlElement;
          Assert.That(added.GetAttribute("path"), Is.EqualTo("TestPath"));
          Assert.That(added.GetAttribute("verb"), Is.EqualTo("TestVerb"));
        }
        #endregion

  }
}
