/*
 * Unit tests that drive WebCCLogin's three web.config editing methods through XML documents built
 * in memory. The methods are AddWebServicesProtocols, AddPageConfigurationSettings and
 * AddPageControl. Each test builds a configuration string, loads it into an XmlDocument, calls one
 * method and checks the integer code it returns. It then uses XPath to check the resulting
 * document. Across the tests, -2 means a null argument, -1 means a missing system.web for
 * AddPageControl, 0 means the setting was already present and nothing changed, and 1 means nodes
 * were added. Two missing-section cases are expected to throw System.Exception instead of
 * returning a code.
 */
namespace ConfigFileUpgradeLibrary.Tests
{
   using System;
   using System.IO;
   using System.Xml;
   using NUnit.Framework;

   /// <summary>
   /// Every test creates its own WebCCLogin and XmlDocument, so no state is shared between tests
   /// and they can run in any order.
   /// </summary>
   [TestFixture]
   public class WebCCLoginTests
   {
      /// <summary>
      /// A null document for AddWebServicesProtocols must come back as -2 rather than throwing.
      /// </summary>
      [Test]
      public void CannotAddWebServicesSectionToNullXmlDocument()
      {
         WebCCLogin webCfgLogin = new WebCCLogin();
         int retVal = webCfgLogin.AddWebServicesProtocols(null);
         Assert.That(retVal == -2);

      }//end of CannotAddWebServicesSectionToNullXmlDocument

      [Test]
      public void CannotAddWebServicesSectionWithNoSystemWebSection()
      {
         // The configuration root is left empty, so there is no system.web element for the method
         // to add webServices under.
         string xml = @"<?xml version=""1.0""?><configuration>";
         xml += 
            @"</configuration>";

         WebCCLogin webcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         // XmlDocument.Load over a StringReader parses the string in memory, so these tests never
         // touch the file system.
         xDoc.Load(new StringReader(xml));

         // NUnit's Assert.Throws<Exception> passes only when exactly System.Exception is thrown,
         // so a derived exception such as NullReferenceException, or a -1 return, fails this test.
         Assert.Throws<Exception> (
            delegate
            {
               webcfgLogin.AddWebServicesProtocols(xDoc);
            }
            );
             
      }//CannotAddWebServicesSectionWithNoSystemWebSection

      [Test]
      public void AddWebServicesSectionWhenSettingsAreThereDoesNothing()
      {
         string xml = @"<?xml version=""1.0""?><configuration>";
         // The location element holds its own nested system.web. The XPath
         // //configuration/system.web matches only system.web elements that are direct children of
         // configuration, so this nested copy never satisfies the assertions below.
         xml += 
            @"<location path=""Pages/Wizards/RestoreWizardPages/Restore.asmx""><system.web><customErrors mode=""Off"" /></system.web></location>";
         // Here webServices/protocols already lists HttpGet and HttpPost, so this is the no-change
         // case.
         xml += @"<system.web>";
         xml += @"<webServices>";
         xml += @"<protocols>";
         xml += @"<add name=""HttpGet""/>";
         xml += @"<add name=""HttpPost""/>";
         xml += @"</protocols>";
         xml += @"</webServices>";
         xml += @"</system.web>";
         xml += @"</configuration>";

         WebCCLogin wcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         xDoc.Load(new StringReader(xml));

         int retVal = wcfgLogin.AddWebServicesProtocols(xDoc);

         // Return code 0 marks the protocols entry as already present. The second assertion
         // confirms the existing protocols node is still in place afterwards.
         Assert.That(retVal == 0);
         Assert.That(xDoc.SelectSingleNode 
            ("//configuration/system.web/webServices/protocols") != null);


      }//AddWebServicesSectionWhenSettingsAreThereDoesNothing

      [Test]
      public void AddProtocolsSectionWhenWebServicesSectionExists()
      {
         string xml = @"<?xml version=""1.0""?><configuration>";
         xml += 
            @"<location path=""Pages/Wizards/RestoreWizardPages/Restore.asmx""><system.web><customErrors mode=""Off"" /></system.web></location>";
         xml += @"<system.web>";
         // The webServices element is present but empty, so only protocols has to be created
         // inside it.
         xml += @"<webServices>";
         xml += @"</webServices>";
         xml += @"</system.web>";
         xml += @"</configuration>";

         WebCCLogin wcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         xDoc.Load(new StringReader(xml));

         int retVal = wcfgLogin.AddWebServicesProtocols(xDoc);

         // Return code 1 means the document was changed, here by putting protocols under the
         // existing webServices.
         Assert.That(retVal == 1);
         Assert.That(xDoc.SelectSingleNode 
            ("//configuration/system.web/webServices/protocols") != null);

      }//AddProtocolsSectionWhenWebServicesSectionExists

      [Test]
      public void AddProtocolsSectionWhenWebServicesSectionDoesNotExists()
      {
         string xml = @"<?xml version=""1.0""?><configuration>";
         xml += 
            @"<location path=""Pages/Wizards/RestoreWizardPages/Restore.asmx""><system.web><customErrors mode=""Off"" /></system.web></location>";
         // The system.web element has no webServices child, so both webServices and protocols must
         // be created. The expected code is still 1, the same as when only protocols was missing.
         xml += @"<system.web>";
         xml += @"</system.web>";
         xml += @"</configuration>";

         WebCCLogin wcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         xDoc.Load(new StringReader(xml));

         int retVal = wcfgLogin.AddWebServicesProtocols(xDoc);

         Assert.That(retVal == 1);
         Assert.That(xDoc.SelectSingleNode 
            ("//configuration/system.web/webServices/protocols") != null);

      }//AddProtocolsSectionWhenWebServicesSectionDoesNotExists


      [Test]
      public void CannotAddPageConfigurationSettingsToNullXmlDocument()
      {
         WebCCLogin webCfgLogin = new WebCCLogin();
         // AddPageConfigurationSettings uses the same -2 code as AddWebServicesProtocols for a
         // null document.
         int retVal = webCfgLogin.AddPageConfigurationSettings(null);

         Assert.That(retVal == -2);
      }//end of CannotAddPageConfigurationSettingsToNullXmlDocument

      [Test]
      public void CannotAddPageConfigurationSettingsWhenConfigSectionsDoesNotExist()
      {
         // The document has no configSections. The expected result is a thrown System.Exception,
         // unlike AddPageControl, which reports a missing section with -1.
         string xml = @"<?xml version=""1.0""?><configuration>";
         xml +=
            @"</configuration>";

         WebCCLogin webcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         xDoc.Load(new StringReader(xml));

         Assert.Throws<Exception>(
            delegate
            {
               webcfgLogin.AddPageConfigurationSettings(xDoc);
            }
            );

      }//CannotAddPageConfigurationSettingsWhenConfigSectionsDoesNotExist

      [Test]
      public void AddPageConfigurationSettingsWhenSettingsAreThereDoesNothing()
      {
         string xml = @"<?xml version=""1.0""?><configuration>";
         // The nested sectionGroups system.web.extensions, scripting and webServices are all
         // present, together with their section entries, so nothing should be added.
         xml += @"<configSections>";
         xml += @"<sectionGroup name=""system.web.extensions"" type=""System.Web.Configuration.SystemWebExtensionsSectionGroup, System.Web.Extensions, Version=3.5.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35"">";
         xml += @"<sectionGroup name=""scripting"" type=""System.Web.Configuration.ScriptingSectionGroup, System.Web.Extensions, Version=3.5.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35"">";
         xml += @"<section name=""scriptResourceHandler"" type=""System.Web.Configuration.ScriptingScriptResourceHandlerSection, System.Web.Extensions, Version=3.5.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35"" requirePermission=""false"" allowDefinition=""MachineToApplication"" />";
         xml += @"<sectionGroup name=""webServices"" type=""System.Web.Configuration.ScriptingWebServicesSectionGroup, System.Web.Extensions, Version=3.5.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35"">";
         xml += @"<section name=""jsonSerialization"" type=""System.Web.Configuration.ScriptingJsonSerializationSection, System.Web.Extensions, Version=3.5.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35"" requirePermission=""false"" allowDefinition=""Everywhere"" />";
         xml += @"<section name=""profileService"" type=""System.Web.Configuration.ScriptingProfileServiceSection, System.Web.Extensions, Version=3.5.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35"" requirePermission=""false"" allowDefinition=""MachineToApplication"" />";
         xml += @"<section name=""authenticationService"" type=""System.Web.Configuration.ScriptingAuthenticationServiceSection, System.Web.Extensions, Version=3.5.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35"" requirePermission=""false"" allowDefinition=""MachineToApplication"" />";
         xml += @"<section name=""roleService"" type=""System.Web.Configuration.ScriptingRoleServiceSection, System.Web.Extensions, Version=3.5.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35"" requirePermission=""false"" allowDefinition=""MachineToApplication"" />";
         xml += @"</sectionGroup>";
         xml += @"</sectionGroup>";
         xml += @"</sectionGroup>";
         xml += @"</configSections>";

         xml +=      @"</configuration>";

         WebCCLogin wcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         xDoc.Load(new StringReader(xml));

         int retVal = wcfgLogin.AddPageConfigurationSettings(xDoc);

         // Return code 0 with all three sectionGroup levels still present. Only the groups are
         // checked by name, not the individual section elements inside them.
         Assert.That(retVal == 0);
         Assert.That(xDoc.SelectSingleNode
            ("//configuration/configSections/sectionGroup[@name='system.web.extensions']") != null);
         Assert.That(xDoc.SelectSingleNode
            ("//configuration/configSections/sectionGroup[@name='system.web.extensions']/sectionGroup[@name='scripting']") != null);           
         Assert.That(xDoc.SelectSingleNode
            ("//configuration/configSections/sectionGroup[@name='system.web.extensions']/sectionGroup[@name='scripting']/sectionGroup[@name='webServices']") != null);     
      }//AddPageConfigurationSettingsWhenSettingsAreThereDoesNothing

      [Test]
      public void CanAddPageConfigurationSettingsWhenSettingsDoNotExist()
      {
         string xml = @"<?xml version=""1.0""?><configuration>";
         // The configSections element exists but is empty, so the whole three-level sectionGroup
         // chain has to be built.
         xml += @"<configSections>";
         xml +=      @"</configSections>";

         xml += @"</configuration>";

         WebCCLogin wcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         xDoc.Load(new StringReader(xml));

         int retVal = wcfgLogin.AddPageConfigurationSettings(xDoc);

         // Return code 1, and each level is looked up by its name attribute to confirm
         // system.web.extensions, scripting and webServices were created in that nesting.
         Assert.That(retVal == 1);
         Assert.That(xDoc.SelectSingleNode
            ("//configuration/configSections/sectionGroup[@name='system.web.extensions']") != null);
         Assert.That(xDoc.SelectSingleNode
            ("//configuration/configSections/sectionGroup[@name='system.web.extensions']/sectionGroup[@name='scripting']") != null);
         Assert.That(xDoc.SelectSingleNode
            ("//configuration/configSections/sectionGroup[@name='system.web.extensions']/sectionGroup[@name='scripting']/sectionGroup[@name='webServices']") != null);

      }//CanAddPageConfigurationSettingsWhenSettingsDoNotExist

      [Test]
      public void CannotAddPageControlsToNullXmlDocument()
      {
         WebCCLogin webCfgLogin = new WebCCLogin();
         // A null document yields -2 even when the tagPrefix, namespace and assembly strings are
         // all valid.
         int retVal = webCfgLogin.AddPageControl(null,"tagPrefix", 
            "namespace", "assembly");

         Assert.That(retVal == -2);
      }//end of CannotAddPageControlsToNullXmlDocument

      [Test]
      public void CannotAddPageControlsWithNullTagPrefix()
      {
         WebCCLogin webCfgLogin = new WebCCLogin();
         // The document is empty, so a lookup would also find no system.web. Expecting -2 rather
         // than -1 means the null-argument checks must run before any section lookup.
         int retVal = webCfgLogin.AddPageControl(new System.Xml.XmlDocument(), null, 
            "namespace", "assembly");

         Assert.That(retVal == -2);
      }//end of CannotAddPageControlsWithNullTagPrefix

      [Test]
      public void CannotAddPageControlsWithNullNamespace()
      {
         WebCCLogin webCfgLogin = new WebCCLogin();
         // A null namespace is rejected with the same -2 code as a null tagPrefix.
         int retVal = webCfgLogin.AddPageControl(new System.Xml.XmlDocument(), "tagPrefix", 
            null, "assembly");

         Assert.That(retVal == -2);
      }//end of CannotAddPageControlsWithNullNamespace

      [Test]
      public void CannotAddPageControlsWithNullAssembly()
      {
         WebCCLogin webCfgLogin = new WebCCLogin();
         // A null assembly also gives -2, so all three string arguments are required.
         int retVal = webCfgLogin.AddPageControl(new System.Xml.XmlDocument(), "tagPrefix", 
            "namespace", null);

         Assert.That(retVal == -2);
      }//end of CannotAddPageControlsWithNullAssembly

      [Test]
      public void CannotAddPageControlsWhenSystemWebSectionDoesNotExist()
      {
         // There is no system.web element here. AddPageControl must report this with -1 rather
         // than throwing, unlike the two section-missing tests above.
         string xml = @"<?xml version=""1.0""?><configuration>";
         xml += 
            @"</configuration>";

         WebCCLogin webcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         xDoc.Load(new StringReader(xml));

         int retVal = webcfgLogin.AddPageControl(xDoc,
            "tagprefix", "namespace", "assembly");

         Assert.That(retVal == -1);
      }//CannotAddPageControlsWhenSystemWebSectionDoesNotExist

      [Test]
      public void CanAddPageControlsWhenSettingsAreThereDoesNothing()
      {
         string xml = @"<?xml version=""1.0""?><configuration>";
         xml += 
            @"<location path=""Pages/Wizards/RestoreWizardPages/Restore.asmx""><system.web><customErrors mode=""Off"" /></system.web></location>";
         xml += @"<system.web>";
         xml += @"<pages enableViewStateMac=""true"" validateRequest=""false"">";
         xml += @"<controls>";
         string namespace1 = "namespace1";
         // Two add entries share the same tagPrefix and assembly and differ only in namespace.
         // Both are already present, so neither call below should change the document.
         xml += @"<add tagPrefix=""tagprefix"" namespace=""" + namespace1 + @""" assembly=""assembly"" />";

         string namespace2 = "namespace2";
         xml += @"<add tagPrefix=""tagprefix"" namespace=""" + namespace2 + @""" assembly=""assembly"" />";
         xml += @"</controls>";
         xml += @"</pages>";
         xml += @"</system.web>";
         xml += @"</configuration>";

         WebCCLogin wcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         xDoc.Load(new StringReader(xml));

         // This call matches an existing entry by all three attributes, so it is expected to
         // return 0.
         int retVal = wcfgLogin.AddPageControl(xDoc, "tagprefix",
            namespace1, "assembly");
         Assert.That(retVal == 0);

         // This second call must also return 0. If the method matched on tagPrefix alone, it would
         // still find namespace1's entry, so the test relies on each exact triple already
         // existing.
         retVal = wcfgLogin.AddPageControl(xDoc, "tagprefix",
            namespace2, "assembly");
         Assert.That(retVal == 0);

         // The XPath wraps tagPrefix and assembly in escaped double quotes and namespace in single
         // quotes; XPath accepts both as string delimiters. Both original entries must still be
         // present after the calls.
         Assert.That(xDoc.SelectSingleNode
            ("//configuration/system.web/pages/controls/add[@tagPrefix=\"tagprefix\" and @namespace='" + namespace1 + 
            "' and @assembly=\"assembly\"]") != null);

         Assert.That(xDoc.SelectSingleNode
                     ("//configuration/system.web/pages/controls/add[@tagPrefix=\"tagprefix\" and @namespace='" + namespace2 +
                     "' and @assembly=\"assembly\"]") != null);
      }//CanAddPageControlsWhenSettingsAreThereDoesNothing

      [Test]
      public void AddPageControlsWhenPageAndControlsSectionsExist()
      {
         string xml = @"<?xml version=""1.0""?><configuration>";
         xml += 
            @"<location path=""Pages/Wizards/RestoreWizardPages/Restore.asmx""><system.web><customErrors mode=""Off"" /></system.web></location>";
         xml += @"<system.web>";
         xml += @"<pages enableViewStateMac=""true"" validateRequest=""false"">";
         // The pages and controls elements exist but controls has no children, so a single add
         // element is expected.
         xml += @"<controls>";
         xml += @"</controls>";
         xml += @"</pages>";
         xml += @"</system.web>";
         xml += @"</configuration>";

         WebCCLogin wcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         xDoc.Load(new StringReader(xml));

         string namespace1 = "namespace";
         int retVal = wcfgLogin.AddPageControl(xDoc, "tagprefix" ,
            namespace1, "assembly");

         // Return code 1 once the new add element is in controls. The assertion then looks it up
         // by tagPrefix, namespace and assembly.
         Assert.That(retVal == 1);
         Assert.That(xDoc.SelectSingleNode
            ("//configuration/system.web/pages/controls/add[@tagPrefix=\"tagprefix\" and @namespace='" + namespace1 +
            "' and @assembly=\"assembly\"]") != null);
      }//AddPageControlsWhenPageAndControlsSectionsExist

      [Test]
      public void CanAddPageControlsWhenPageSectionExistsButControlSectionDoesNotExist()
      {
         string xml = @"<?xml version=""1.0""?><configuration>";
         xml += 
            @"<location path=""Pages/Wizards/RestoreWizardPages/Restore.asmx""><system.web><customErrors mode=""Off"" /></system.web></location>";
         xml += @"<system.web>";
         // The pages element has no controls child, so the method has to create controls under the
         // existing pages before adding the entry.
         xml += @"<pages enableViewStateMac=""true"" validateRequest=""false"">";
        
         xml += @"</pages>";
         xml += @"</system.web>";
         xml += @"</configuration>";

         WebCCLogin wcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         xDoc.Load(new StringReader(xml));

         string namespace1 = "namespace";
         int retVal = wcfgLogin.AddPageControl(xDoc, "tagprefix", 
            namespace1, "assembly");

         Assert.That(retVal == 1);
         // This checks that the controls container was created under the existing pages,
         // separately from the add element checked next.
         Assert.That(xDoc.SelectSingleNode
                     ("//configuration/system.web/pages/controls") != null);
         Assert.That(xDoc.SelectSingleNode
            ("//configuration/system.web/pages/controls/add[@tagPrefix=\"tagprefix\" and @namespace='" + namespace1 +
            "' and @assembly=\"assembly\"]") != null);
      }//CanAddPageControlsWhenPageSectionExistsButControlSectionDoesNotExist

      [Test]
      public void CanAddPageControlsWhenPageSectionAndControlSectionDoesNotExist()
      {
         string xml = @"<?xml version=""1.0""?><configuration>";
         xml += 
            @"<location path=""Pages/Wizards/RestoreWizardPages/Restore.asmx""><system.web><customErrors mode=""Off"" /></system.web></location>";
         // The system.web element is empty, so pages, controls and add must all be created.
         xml += @"<system.web>";
         
         xml += @"</system.web>";
         xml += @"</configuration>";

         WebCCLogin wcfgLogin = new WebCCLogin();

         System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
         xDoc.Load(new StringReader(xml));

         string namespace1 = "namespace";
         int retVal = wcfgLogin.AddPageControl(xDoc,"tagprefix", namespace1,"assembly");

         Assert.That(retVal == 1);
         // A newly created pages element is expected to carry enableViewStateMac="true" and
         // validateRequest="false". These are the same values the earlier tests write into their
         // hand-made pages elements.
         Assert.That(xDoc.SelectSingleNode
                     ("//configuration/system.web/pages[@enableViewStateMac='true']") != null);
         Assert.That(xDoc.SelectSingleNode
                     ("//configuration/system.web/pages[@validateRequest='false']") != null);
         // This checks that controls was created under the new pages element before its add entry
         // is looked up.
         Assert.That(xDoc.SelectSingleNode
                     ("//configuration/system.web/pages/controls") != null);
         Assert.That(xDoc.SelectSingleNode
            ("//configuration/system.web/pages/controls/add[@tagPrefix=\"tagprefix\" and @namespace='" + namespace1 +
            "' and @assembly=\"assembly\"]") != null);
         
      }//CanAddPageControlsWhenPageSectionAndControlSectionDoesNotExist


   }//end of WebCCLoginTests


}//end of namespace
