/*
 * Exercises LogSettings, which edits an in-memory XmlDocument holding an application config,
 * through five operations: declaring and adding a Logging section, updating its log path, removing
 * an appSettings key, removing system.diagnostics, and setting a trace switch value. Each test
 * builds a small config as a string, loads it into a fresh XmlDocument through a StringReader, and
 * calls one method on a new LogSettings. It then checks the int result and re-queries the document
 * with XPath to confirm the edit. The tests fix a return-code convention: 1 means the document was
 * changed, 0 means nothing was done, and -1 appears only from the diagnostics cleanup. The add and
 * update methods throw on a null document or a root other than configuration, while the cleanup
 * and switch methods return 0 instead.
 */
using System;
using System.IO;
using NUnit.Framework;
using System.Xml;

namespace ConfigFileUpgradeLibrary.Tests
{
    /// <summary>
    /// Every test creates its own LogSettings and XmlDocument and shares nothing with the others,
    /// so the tests can run in any order.
    /// </summary>
    [TestFixture]
    class LogSettingsTests
    {
        [Test]
        public void CannotAddLogSettingsToANullXmlDocument()
        {
            LogSettings logsettings = new LogSettings();
            // NUnit's Assert.Throws<Exception> passes only when the thrown type is exactly
            // System.Exception. A derived type such as ArgumentNullException would fail this test,
            // so the add method has to throw the base type for a null document.
            Assert.Throws<Exception>(() => logsettings.ApplyAddLogSettings(null, "BINARYNAME"));
        }

        [Test]
        public void CannotInsertNewLogSettingsWhenSettingsAlreadyInPlace()
        {
            // Builds a config that already holds both the section declaration under configSections
            // and a Logging element. This is the state the add method itself produces.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<configSections>";
            xmlToCheck += @"<section name=""Logging"" type=""TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, UI.Shared.Logging""/>";
            xmlToCheck += @"</configSections>";
            xmlToCheck += @"<Logging enabled=""true"" logPath=""LOGPATH"" minLevel=""Info"" archiveEnabled=""true""/>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            // The passed binary name differs from the assembly named in the existing type
            // attribute, yet the expected result is still 0.
            int result = logsettings.ApplyAddLogSettings(xDoc, "BINARY NAME");
            // 0 means nothing was added; the test does not re-read the document to confirm it is
            // unchanged.
            Assert.That(result == 0);
        }

        [Test]
        public void CannotInsertLogSettingsWhenConfigurationElementDoesntExist()
        {
            // With the root named NOTconfiguration there is no /configuration element, and the add
            // method is expected to throw rather than create a root.
            string xmlToCheck = @"<?xml version=""1.0""?><NOTconfiguration>";
            xmlToCheck += @"</NOTconfiguration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            // As with the null case, only an exception of exactly type System.Exception satisfies
            // this assertion.
            Assert.Throws<Exception>(() => logsettings.ApplyAddLogSettings(xDoc, "BINARYNAME"));
        }

        [Test]
        public void CanInsertNewLogSettingsWhenSectionElementDoesntExist()
        {
            // configSections is present but empty, while Logging already exists, so only the
            // section declaration is missing.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<configSections>";
            xmlToCheck += @"</configSections>";
            xmlToCheck += @"<Logging enabled=""true"" logPath=""LOGPATH"" minLevel=""Info"" archiveEnabled=""true""/>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            // The type attribute checked below is a fixed handler class name, then a comma and a
            // space, then the binary name. So passing UI.Shared.Logging yields a value ending in
            // ", UI.Shared.Logging".
            int result = logsettings.ApplyAddLogSettings(xDoc, "UI.Shared.Logging");
            Assert.That(result == 1);
            // SelectSingleNode returns null when nothing matches, and the as cast keeps it null.
            // If the section were not inserted, the next GetAttribute call would throw, and the
            // test would error instead of failing an assertion.
            XmlElement child = xDoc.SelectSingleNode("/configuration/configSections/section") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("name"), Is.EqualTo("Logging"));
            Assert.That(child.GetAttribute("type"), Is.EqualTo("TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, UI.Shared.Logging"));
        }

        [Test]
        public void CanInsertNewLogSettingsWhenConfigSectionsDoesntExist()
        {
            // With no configSections element at all, the method is expected to create one under
            // configuration and place the section inside it, as the XPath below requires.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<Logging enabled=""true"" logPath=""LOGPATH"" minLevel=""Info"" archiveEnabled=""true""/>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyAddLogSettings(xDoc, "UI.Shared.Logging");
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("/configuration/configSections/section") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("name"), Is.EqualTo("Logging"));
            Assert.That(child.GetAttribute("type"), Is.EqualTo("TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, UI.Shared.Logging"));
        }

        [Test]
        public void CanInsertNewLogSettingsWhenLoggingElementDoesntExist()
        {
            // Here the declaration exists but the Logging element does not, so only the element
            // has to be created.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<configSections>";
            xmlToCheck += @"<section name=""Logging"" type=""TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, UI.Shared.Logging""/>";
            xmlToCheck += @"</configSections>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyAddLogSettings(xDoc, "UI.Shared.Logging");
            // Returning 1 shows that adding only the element counts as a change, even though the
            // section was already declared.
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("/configuration/Logging") as System.Xml.XmlElement;
            // These three checks fix the defaults of a newly created Logging element: enabled
            // true, minLevel Info, archiveEnabled true. logPath is not checked in this test.
            Assert.That(child.GetAttribute("enabled"), Is.EqualTo("true"));
            Assert.That(child.GetAttribute("minLevel"), Is.EqualTo("Info"));
            Assert.That(child.GetAttribute("archiveEnabled"), Is.EqualTo("true"));
        }

        [Test]
        public void CanInsertNewLogSettingsWhenBinaryNameIsNullAndSectionElementDoesntExist()
        {
            // Same starting shape as the earlier empty-configSections test, but with a null binary
            // name.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<configSections>";
            xmlToCheck += @"</configSections>";
            xmlToCheck += @"<Logging enabled=""true"" logPath=""LOGPATH"" minLevel=""Info"" archiveEnabled=""true""/>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            // A null binary name must not throw and must still return 1.
            int result = logsettings.ApplyAddLogSettings(xDoc, null);
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("/configuration/configSections/section") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("name"), Is.EqualTo("Logging"));
            // The expected type is the handler name followed by just a comma and a space. C#
            // string concatenation with null gives exactly that, because null is treated as an
            // empty string.
            Assert.That(child.GetAttribute("type"), Is.EqualTo("TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, "));
        }

        [Test]
        public void CanInsertNewLogSettingsWhenTheConfigurationSectionAndLoggingElementDoesntExist()
        {
            // Starting from a bare configuration root, one call must create configSections with
            // its section and also the Logging element. It still returns 1, not a count of edits.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyAddLogSettings(xDoc, "BINARY NAME");
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("/configuration/configSections/section") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("name"), Is.EqualTo("Logging"));
            // With BINARY NAME the type ends in ", BINARY NAME"; the space inside the name is kept
            // as given.
            Assert.That(child.GetAttribute("type"), Is.EqualTo("TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, BINARY NAME"));
            child = xDoc.SelectSingleNode("/configuration/Logging") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("enabled"), Is.EqualTo("true"));
            Assert.That(child.GetAttribute("minLevel"), Is.EqualTo("Info"));
            Assert.That(child.GetAttribute("archiveEnabled"), Is.EqualTo("true"));
        }

        [Test]
        public void CannotUpdateLogSettingsToANullXmlDocument()
        {
            LogSettings logsettings = new LogSettings();
            // The update method shares the add method's guard: a null document throws exactly
            // System.Exception.
            Assert.Throws<Exception>(() => logsettings.ApplyUpdateLogSettings(null, "LOGPATH", "BINARYNAME"));
        }

        [Test]
        public void CannotUpdateLogSettingsWhenConfigurationElementDoesntExist()
        {
            string xmlToCheck = @"<?xml version=""1.0""?><NOTconfiguration>";
            xmlToCheck += @"</NOTconfiguration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            // A root other than configuration also makes the update throw, rather than return 0.
            Assert.Throws<Exception>(() => logsettings.ApplyUpdateLogSettings(xDoc, "LOGPATH", "BINARYNAME"));
        }

        [Test]
        public void CanUpdateLogSettingsWhenLoggingElementDoesntExist()
        {
            // The config lacks a Logging element, so the update is expected to create one.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<configSections>";
            xmlToCheck += @"<section name=""Logging"" type=""TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, UI.Shared.Logging""/>";
            xmlToCheck += @"</configSections>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            // The binary name is passed, but none of the assertions here look at the section's
            // type attribute.
            int result = logsettings.ApplyUpdateLogSettings(xDoc, "NEW LOGPATH", "BINARY NAME");
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("/configuration/Logging") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("enabled"), Is.EqualTo("true"));
            // logPath takes the value passed to the update. The other three attributes take the
            // same defaults the add method writes.
            Assert.That(child.GetAttribute("logPath"), Is.EqualTo("NEW LOGPATH"));
            Assert.That(child.GetAttribute("minLevel"), Is.EqualTo("Info"));
            Assert.That(child.GetAttribute("archiveEnabled"), Is.EqualTo("true"));
        }

        [Test]
        public void CanUpdateLogSettingsWhenLoggingElementAndSectionElementExists()
        {
            // Both pieces already exist and the current logPath is LOGPATH.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<configSections>";
            xmlToCheck += @"<section name=""Logging"" type=""TalviVel.UI.Shared.Logging.LoggingConfigSectionHandler, UI.Shared.Logging""/>";
            xmlToCheck += @"</configSections>";
            xmlToCheck += @"<Logging enabled=""true"" logPath=""LOGPATH"" minLevel=""Info"" archiveEnabled=""true""/>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            // The update must overwrite logPath with NEW LOGPATH and keep the other three
            // attributes. It returns 1 even though no element was created.
            int result = logsettings.ApplyUpdateLogSettings(xDoc, "NEW LOGPATH", "BINARY NAME");
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("/configuration/Logging") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("enabled"), Is.EqualTo("true"));
            Assert.That(child.GetAttribute("logPath"), Is.EqualTo("NEW LOGPATH"));
            Assert.That(child.GetAttribute("minLevel"), Is.EqualTo("Info"));
            Assert.That(child.GetAttribute("archiveEnabled"), Is.EqualTo("true"));
        }

        [Test]
        public void CannotCleanupLogLocationForANullXmlDocument()
        {
            LogSettings logsettings = new LogSettings();
            // Unlike add and update, the cleanup method reports a null document by returning 0
            // instead of throwing.
            int result = logsettings.ApplyCleanupLogLocation(null, "KEYNAME");
            Assert.That(result == 0);
        }

        [Test]
        public void CannotCleanupLogLocationWhenKeyDoesntExist()
        {
            // appSettings holds only a key that differs from the requested one, so nothing matches
            // and 0 is expected. The system.runtime.remoting block is unrelated content.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.runtime.remoting>";
            xmlToCheck += @"<customErrors mode=""Off""></customErrors>";
            xmlToCheck += @"</system.runtime.remoting>";
            xmlToCheck += @"<appSettings>";
            xmlToCheck += @"<add key=""INCORRECT KEY"" value=""""/>";
            xmlToCheck += @"</appSettings>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyCleanupLogLocation(xDoc, "KEYNAME");
            Assert.That(result == 0);
        }

        [Test]
        public void CannotCleanupLogLocationWhenappSettingsIsEmpty()
        {
            // An appSettings element with no add children is treated the same as a missing key and
            // yields 0.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.runtime.remoting>";
            xmlToCheck += @"<customErrors mode=""Off""></customErrors>";
            xmlToCheck += @"</system.runtime.remoting>";
            xmlToCheck += @"<appSettings>";
            xmlToCheck += @"</appSettings>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyCleanupLogLocation(xDoc, "ReportSite");
            Assert.That(result == 0);
        }

        [Test]
        public void CanCleanupLogLocationWhenKeyDoesExist()
        {
            // The one add entry has key ReportSite, which is the key passed to the cleanup below.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.runtime.remoting>";
            xmlToCheck += @"<customErrors mode=""Off""></customErrors>";
            xmlToCheck += @"</system.runtime.remoting>";
            xmlToCheck += @"<appSettings>";
            xmlToCheck += @"<add key=""ReportSite"" value=""""/>";
            xmlToCheck += @"</appSettings>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyCleanupLogLocation(xDoc, "ReportSite");
            Assert.That(result == 1);
            // After the call, the XPath filtering on that key must find nothing. The element is
            // removed rather than blanked, and the result is 1.
            XmlElement child = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='ReportSite']") as System.Xml.XmlElement;
            Assert.That(child == null);
        }

        [Test]
        public void CannotApplyCleanupSystemDiagnosticsWithANullXmlDocument()
        {
            LogSettings logsettings = new LogSettings();
            // A null document returns 0 here as well, not an exception.
            int result = logsettings.ApplyCleanupSystemDiagnostics(null);
            Assert.That(result == 0);
        }

        [Test]
        public void CannotCleanupSystemDiagnosticsWhenDetailedTraceTurnedOn()
        {
            // A switches element holding this particular switch entry makes the cleanup stop with
            // -1. That code is distinct from 0 (nothing to clean) and 1 (removed).
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.diagnostics>";
            xmlToCheck += @"<switches>";
            xmlToCheck += @"<add name=""AMP.File.TraceLevel""/>";
            xmlToCheck += @"</switches>";
            xmlToCheck += @"</system.diagnostics>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyCleanupSystemDiagnostics(xDoc);
            // The test checks only the code; it does not check whether system.diagnostics is still
            // present.
            Assert.That(result == -1);
        }

        [Test]
        public void CannotCleanupSystemDiagnosticsWhenSystemDiagnosticsDoesntExist()
        {
            // With no system.diagnostics element there is nothing to remove, so 0 is expected.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyCleanupSystemDiagnostics(xDoc);
            Assert.That(result == 0);
        }

        [Test]
        public void CanCleanupSystemDiagnosticsWhenSwitchesElementDoesntExist()
        {
            // An empty system.diagnostics with no switches child is removed outright.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.diagnostics>";
            xmlToCheck += @"</system.diagnostics>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyCleanupSystemDiagnostics(xDoc);
            Assert.That(result == 1);
            // The XPath must return null, which confirms the whole element, not just its contents,
            // was deleted.
            XmlElement child = xDoc.SelectSingleNode("//configuration/system.diagnostics") as System.Xml.XmlElement;
            Assert.That(child == null);
        }

        [Test]
        public void CannotUpdateSystemDiagnosticsForANullXmlDocument()
        {
            LogSettings logsettings = new LogSettings();
            // The switch update also reports a null document by returning 0.
            int result = logsettings.ApplyUpdateSystemDiagnostics(null, "SWITCHNAME", "VALUE");
            Assert.That(result == 0);
        }

        [Test]
        public void CannotUpdateSystemDiagnosticsWhenSystemDiagnosticsDoesntExist()
        {
            // A missing system.diagnostics element is not created; the method gives up with 0.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyUpdateSystemDiagnostics(xDoc, "SWITCHNAME", "VALUE");
            Assert.That(result == 0);
        }

        [Test]
        public void CannotUpdateSystemDiagnosticsWhenSystemDiagnosticsNodeDoesntExist()
        {
            // system.diagnostics exists but has no switches child. The method returns 0 here
            // rather than creating switches, unlike the add method, which does create a missing
            // configSections.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.diagnostics>";
            xmlToCheck += @"</system.diagnostics>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyUpdateSystemDiagnostics(xDoc, "SWITCHNAME", "VALUE");
            Assert.That(result == 0);
        }

        [Test]
        public void CanUpdateSystemDiagnosticsWhenSystemDiagnosticsExistsWithMultipleSwitchesTargetHasNoValue()
        {
            // There are two switches and the target has no value attribute. The call must add
            // value="VALUE" to that one entry, which is found again by its name attribute.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.diagnostics>";
            xmlToCheck += @"<switches>";
            xmlToCheck += @"<add name=""AMP.File.TraceLevel""/>";
            xmlToCheck += @"<add name=""SWITCHNAME""/>";
            xmlToCheck += @"</switches>";
            xmlToCheck += @"</system.diagnostics>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyUpdateSystemDiagnostics(xDoc, "SWITCHNAME", "VALUE");
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("//configuration/system.diagnostics/switches/add[@name='SWITCHNAME']") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("value"), Is.EqualTo("VALUE"));
        }

        [Test]
        public void CanUpdateSystemDiagnosticsWhenSystemDiagnosticsExistsWithSingleSwitchTargetHasNoValue()
        {
            // Same as the previous case but with the target as the only switch, so matching does
            // not depend on skipping other entries.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.diagnostics>";
            xmlToCheck += @"<switches>";
            xmlToCheck += @"<add name=""SWITCHNAME""/>";
            xmlToCheck += @"</switches>";
            xmlToCheck += @"</system.diagnostics>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyUpdateSystemDiagnostics(xDoc, "SWITCHNAME", "VALUE");
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("//configuration/system.diagnostics/switches/add[@name='SWITCHNAME']") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("value"), Is.EqualTo("VALUE"));
        }

        [Test]
        public void CanUpdateSystemDiagnosticsWhenSystemDiagnosticsExistsWithMultipleSwitchesTargetHasValue()
        {
            // The target already carries FAKEVALUE; the update is expected to replace it rather
            // than leave entries that already have a value.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.diagnostics>";
            xmlToCheck += @"<switches>";
            xmlToCheck += @"<add name=""AMP.File.TraceLevel""/>";
            xmlToCheck += @"<add name=""SWITCHNAME"" value=""FAKEVALUE""/>";
            xmlToCheck += @"</switches>";
            xmlToCheck += @"</system.diagnostics>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyUpdateSystemDiagnostics(xDoc, "SWITCHNAME", "VALUE");
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("//configuration/system.diagnostics/switches/add[@name='SWITCHNAME']") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("value"), Is.EqualTo("VALUE"));
        }

        [Test]
        public void CanUpdateSystemDiagnosticsWhenSystemDiagnosticsExistsWithSingleSwitchTargetHasValue()
        {
            // Same document shape as the previous test, and again the existing value must be
            // overwritten.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.diagnostics>";
            xmlToCheck += @"<switches>";
            xmlToCheck += @"<add name=""AMP.File.TraceLevel""/>";
            xmlToCheck += @"<add name=""SWITCHNAME"" value=""FAKEVALUE""/>";
            xmlToCheck += @"</switches>";
            xmlToCheck += @"</system.diagnostics>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyUpdateSystemDiagnostics(xDoc, "SWITCHNAME", "VALUE");
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("//configuration/system.diagnostics/switches/add[@name='SWITCHNAME']") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("value"), Is.EqualTo("VALUE"));
        }

        [Test]
        public void CanUpdateSystemDiagnosticsWhenInputValueIsNull()
        {
            // A single switch whose value is about to be set to null.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.diagnostics>";
            xmlToCheck += @"<switches>";
            xmlToCheck += @"<add name=""SWITCHNAME"" value=""FAKEVALUE""/>";
            xmlToCheck += @"</switches>";
            xmlToCheck += @"</system.diagnostics>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            // A null value must not throw and still returns 1.
            int result = logsettings.ApplyUpdateSystemDiagnostics(xDoc, "SWITCHNAME", null);
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("//configuration/system.diagnostics/switches/add[@name='SWITCHNAME']") as System.Xml.XmlElement;
            // XmlElement.GetAttribute returns an empty string both for an empty attribute and for
            // an absent one, so this assertion accepts either outcome.
            Assert.That(child.GetAttribute("value"), Is.EqualTo(""));
        }

        [Test]
        public void CanUpdateSystemDiagnosticsWhenTargetSwitchDoesntExist()
        {
            // Only FAKENAME exists, so the target switch is missing.
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.diagnostics>";
            xmlToCheck += @"<switches>";
            xmlToCheck += @"<add name=""FAKENAME"" value=""FAKEVALUE""/>";
            xmlToCheck += @"</switches>";
            xmlToCheck += @"</system.diagnostics>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            int result = logsettings.ApplyUpdateSystemDiagnostics(xDoc, "SWITCHNAME", "VALUE");
            // The method is expected to append a new add element with the given name and value,
            // and to return 1. A missing switch entry is created, whereas a missing switches
            // element yields 0.
            Assert.That(result == 1);
            XmlElement child = xDoc.SelectSingleNode("//configuration/system.diagnostics/switches/add[@name='SWITCHNAME']") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("value"), Is.EqualTo("VALUE"));
        }

        [Test]
        public void CanUpdateSystemDiagnosticsWhenSwitchNameInputIsNull()
        {
            string xmlToCheck = @"<?xml version=""1.0""?><configuration>";
            xmlToCheck += @"<system.diagnostics>";
            xmlToCheck += @"<switches>";
            xmlToCheck += @"</switches>";
            xmlToCheck += @"</system.diagnostics>";
            xmlToCheck += @"</configuration>";
            LogSettings logsettings = new LogSettings();
            System.Xml.XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(xmlToCheck));
            // A null switch name must not throw. The test expects an add element whose name
            // attribute is empty.
            int result = logsettings.ApplyUpdateSystemDiagnostics(xDoc, null, "VALUE");
            Assert.That(result == 1);
            // The XPath @name='' matches that element. Because switches starts empty, the newly
            // added entry is the only one it can find.
            XmlElement child = xDoc.SelectSingleNode("//configuration/system.diagnostics/switches/add[@name='']") as System.Xml.XmlElement;
            Assert.That(child.GetAttribute("value"), Is.EqualTo("VALUE"));
        }
    }
}
