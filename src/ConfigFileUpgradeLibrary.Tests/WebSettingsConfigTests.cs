/*
 * Runs WebSettingsConfig against small in-memory XmlDocuments and checks the XML it leaves behind.
 * Each test builds a configuration string, parses it, calls one WebSettingsConfig member and reads
 * the result back with an XPath query. The cases cover the constructor's null check and the
 * DatabaseConnectionRetryTimeoutInSecond entry in appSettings, both when it already exists and
 * when there is no appSettings element. They also cover the groups attribute of the authentication
 * plugin's domain element, where "Administrators" is expected to be appended exactly once and
 * earlier entries kept in order.
 */
using System;
using System.IO;
using System.Xml;
using NUnit.Framework;

namespace ConfigFileUpgradeLibrary.Tests
{
    [TestFixture]
    public class WebSettingsConfigTests
    {
        /// <summary>
        /// The constructor is expected to reject a null document at once with
        /// ArgumentNullException, before any other member is used.
        /// </summary>
        [Test]
        public void CannotLoadEDPMConsoleConfigFromNullXmlDocument()
        {
            Assert.Throws<ArgumentNullException>(() => new WebSettingsConfig(null));
        }

        /// <summary>
        /// An empty XmlDocument with no root element is accepted by the constructor; the test
        /// passes as long as construction does not throw.
        /// </summary>
        [Test]
        public void CanLoadEDPMConsoleConfigFromXMLDoucment()
        {
            XmlDocument xmlDoc = new XmlDocument();
            new WebSettingsConfig(xmlDoc);
        }

        /// <summary>
        /// The fixture already holds DatabaseConnectionRetryTimeoutInSecond with value 30, so this
        /// checks the overwrite path: after setting 90 and updating, the attribute must read "90".
        /// </summary>
        [Test]
        public void CanUpdateExistingTimeoutSetting()
        {
            string xml = @"<?xml version=""1.0""?><configuration><appSettings>";
            xml += @"<add key=""WebCC.Sql.Connection"" value=""Data Source=(local);Database=WebCC;User Id=sa;Password=;""/>";
            xml += @"<add key=""UserManagement.Sql.Connection"" value=""Data Source=(local);Database=UserManagement;User Id=sa;Password=;""/>";
            xml += @"<add key=""SiteManagement.Sql.Connection"" value=""Data Source=(local);Database=SiteManagement;User Id=sa;Password=;""/>";
            xml += @"<add key=""LoadDataFromAgents"" value=""False""/>";
            xml += @"<add key=""SiteLanguage"" value=""EN""/>";
            xml += @"<add key=""ProgressDetailsRefreshRate"" value=""5000""/>";
            xml += @"<add key=""MaxPropagationThreads"" value=""2""/>";
            xml += @"<add key=""Help.Base.Url"" value=""/EDPMDocumentation/""/>";
            xml += @"<add key=""BackupConsole.CurrentCulture"" value=""en-US""/>";
            xml += @"<add key=""LogTranslationDllsPath"" value=""c:\inetpub\wwwroot\backupconsole\bin\""/>";
            xml += @"<add key=""UseDynamicMessageUserFilter"" value=""False""/>";
            xml += @"<add key=""RequiredAgentVersionFile"" value=""C:\inetpub\wwwroot\backupconsole\""/>";
            xml += @"<add key=""DownloadAgentSite"" value=""""/>";
            xml += @"<add key=""RegExPassword"" value=""(?=^.{6,30}$)((?=.*\p{N})(?=.*\p{Lu})(?=.*\p{Ll})|(?=.*\p{N})(?=.*[^\p{L}\p{N}])(?=.*\p{Ll})|(?=.*[^\p{L}\p{N}])(?=.*\p{Lu})(?=.*\p{Ll})|(?=.*\p{N})(?=.*\p{Lu})(?=.*[^\p{L}\p{N}]))^.*"" />";
            xml += @"<add key=""ComponentArtScriptControls"" value=""Grid,TreeView,Menu,Splitter,Slider,CallBack,Dialog,TabStrip""/>";
            xml += @"<add key=""OffsiteProtectionEnabledSupportUrl"" value=""""/>";
            xml += @"<add key=""OffsiteProtectionDisabledSupportUrl"" value=""""/>";
            // This is the entry the test rewrites; its starting value 30 differs from the 90
            // written later, so an unchanged file would fail the assertion.
            xml += @"<add key=""DatabaseConnectionRetryTimeoutInSecond"" value=""30"" />";
            xml += @"</appSettings>";
            xml += @"</configuration>";

            // The XML is parsed through a StringReader because XmlDocument.Load with a plain
            // string would treat that string as a file path or URL, not as markup.
            var doc = new XmlDocument();
            doc.Load(new StringReader(xml));

            WebSettingsConfig config = new WebSettingsConfig(doc);
            // RetryTimeout is assigned before UpdateDatabaseConnectionRetryTimeout is called, so
            // the update sees 90 rather than the object's initial value.
            config.RetryTimeout = 90;
            config.UpdateDatabaseConnectionRetryTimeout();
            // The XPath picks the add element by its key attribute; if the element is missing, the
            // cast yields null and GetAttribute throws, which fails the test.
            XmlElement appSetting = doc.SelectSingleNode(@"//configuration/appSettings/add[@key='DatabaseConnectionRetryTimeoutInSecond']") as XmlElement;

            // The expected text comes from RetryTimeout.ToString(), so 90 is compared as the
            // string "90".
            Assert.That(appSetting.GetAttribute("value"), Is.EqualTo(config.RetryTimeout.ToString()));
        }

        /// <summary>
        /// The document has only an empty configuration root and no appSettings, so the update is
        /// expected to create appSettings and an add element whose value is "60".
        /// </summary>
        [Test]
        public void CanAddTimeoutSetting()
        {
            string xml = @"<?xml version=""1.0""?><configuration></configuration>";

            var doc = new XmlDocument();
            doc.Load(new StringReader(xml));

            WebSettingsConfig config = new WebSettingsConfig(doc);
            config.RetryTimeout = 60;
            config.UpdateDatabaseConnectionRetryTimeout();
            XmlElement appSetting = doc.SelectSingleNode(@"//configuration/appSettings/add[@key='DatabaseConnectionRetryTimeoutInSecond']") as XmlElement;

            Assert.That(appSetting.GetAttribute("value"), Is.EqualTo(config.RetryTimeout.ToString()));
        }

        /// <summary>
        /// The domain element starts with groups "Domain Admins"; after the call the test expects
        /// "Domain Admins, Administrators", with a comma and a space as the separator.
        /// </summary>
        [Test]
        public void CanUpdateAuthenticationSetting()
        {
            string xml = @"<?xml version=""1.0""?><configuration><appSettings>";
            xml += @"<add key=""WebCC.Sql.Connection"" value=""Data Source=(local);Database=WebCC;User Id=sa;Password=;""/>";
            xml += @"<add key=""UserManagement.Sql.Connection"" value=""Data Source=(local);Database=UserManagement;User Id=sa;Password=;""/>";
            xml += @"<add key=""SiteManagement.Sql.Connection"" value=""Data Source=(local);Database=SiteManagement;User Id=sa;Password=;""/>";
            xml += @"<add key=""LoadDataFromAgents"" value=""False""/>";
            xml += @"<add key=""SiteLanguage"" value=""EN""/>";
            xml += @"<add key=""ProgressDetailsRefreshRate"" value=""5000""/>";
            xml += @"<add key=""MaxPropagationThreads"" value=""2""/>";
            xml += @"<add key=""Help.Base.Url"" value=""/EDPMDocumentation/""/>";
            xml += @"<add key=""BackupConsole.CurrentCulture"" value=""en-US""/>";
            xml += @"<add key=""LogTranslationDllsPath"" value=""c:\inetpub\wwwroot\backupconsole\bin\""/>";
            xml += @"<add key=""UseDynamicMessageUserFilter"" value=""False""/>";
            xml += @"<add key=""RequiredAgentVersionFile"" value=""C:\inetpub\wwwroot\backupconsole\""/>";
            xml += @"<add key=""DownloadAgentSite"" value=""""/>";
            xml += @"<add key=""RegExPassword"" value=""(?=^.{6,30}$)((?=.*\p{N})(?=.*\p{Lu})(?=.*\p{Ll})|(?=.*\p{N})(?=.*[^\p{L}\p{N}])(?=.*\p{Ll})|(?=.*[^\p{L}\p{N}])(?=.*\p{Lu})(?=.*\p{Ll})|(?=.*\p{N})(?=.*\p{Lu})(?=.*[^\p{L}\p{N}]))^.*"" />";
            xml += @"<add key=""ComponentArtScriptControls"" value=""Grid,TreeView,Menu,Splitter,Slider,CallBack,Dialog,TabStrip""/>";
            xml += @"<add key=""OffsiteProtectionEnabledSupportUrl"" value=""""/>";
            xml += @"<add key=""OffsiteProtectionDisabledSupportUrl"" value=""""/>";
            xml += @"<add key=""DatabaseConnectionRetryTimeoutInSecond"" value=""30"" />";
            xml += @"</appSettings>";
            xml += @"<Plugins>";
            xml += @"<Authentication>";
            xml += @"<Plugin name=""LdapByGroup"" type=""TalviVel.UI.Shared.Authentication.Providers.LdapByGroupAuthenticationProvider, UI.Shared.Authentication"">";
            // Only the groups attribute is checked; autoDetectDomain and the sibling autoLogin
            // element are present so that the call runs against a realistic plugin block.
            xml += @"<domain autoDetectDomain=""true"" groups=""Domain Admins"" />";
            xml += @"<autoLogin value=""true""/>";
            xml += @"</Plugin>";
            xml += @"</Authentication>";
            xml += @"</Plugins>";
            xml += @"</configuration>";

            var doc = new XmlDocument();
            doc.Load(new StringReader(xml));

            WebSettingsConfig config = new WebSettingsConfig(doc);
            config.AddLocalAdministratorsToLdapGroups();
            // The query returns the first domain element under any Plugin in the Authentication
            // section; the fixture has just one.
            XmlElement domain = doc.SelectSingleNode(@"//configuration/Plugins/Authentication/Plugin/domain") as XmlElement;

            Assert.That(domain.GetAttribute("groups"), Is.EqualTo("Domain Admins, Administrators"));
        }

        /// <summary>
        /// "Administrators" is already the last entry in groups, so the call must not append it
        /// again; the expected string equals the input.
        /// </summary>
        [Test]
        public void DoesNotChangeSettingWhenValueAlreadyExists()
        {
            string xml = @"<?xml version=""1.0""?><configuration><appSettings>";
            xml += @"<add key=""WebCC.Sql.Connection"" value=""Data Source=(local);Database=WebCC;User Id=sa;Password=;""/>";
            xml += @"<add key=""UserManagement.Sql.Connection"" value=""Data Source=(local);Database=UserManagement;User Id=sa;Password=;""/>";
            xml += @"<add key=""SiteManagement.Sql.Connection"" value=""Data Source=(local);Database=SiteManagement;User Id=sa;Password=;""/>";
            xml += @"<add key=""LoadDataFromAgents"" value=""False""/>";
            xml += @"<add key=""SiteLanguage"" value=""EN""/>";
            xml += @"<add key=""ProgressDetailsRefreshRate"" value=""5000""/>";
            xml += @"<add key=""MaxPropagationThreads"" value=""2""/>";
            xml += @"<add key=""Help.Base.Url"" value=""/EDPMDocumentation/""/>";
            xml += @"<add key=""BackupConsole.CurrentCulture"" value=""en-US""/>";
            xml += @"<add key=""LogTranslationDllsPath"" value=""c:\inetpub\wwwroot\backupconsole\bin\""/>";
            xml += @"<add key=""UseDynamicMessageUserFilter"" value=""False""/>";
            xml += @"<add key=""RequiredAgentVersionFile"" value=""C:\inetpub\wwwroot\backupconsole\""/>";
            xml += @"<add key=""DownloadAgentSite"" value=""""/>";
            xml += @"<add key=""RegExPassword"" value=""(?=^.{6,30}$)((?=.*\p{N})(?=.*\p{Lu})(?=.*\p{Ll})|(?=.*\p{N})(?=.*[^\p{L}\p{N}])(?=.*\p{Ll})|(?=.*[^\p{L}\p{N}])(?=.*\p{Lu})(?=.*\p{Ll})|(?=.*\p{N})(?=.*\p{Lu})(?=.*[^\p{L}\p{N}]))^.*"" />";
            xml += @"<add key=""ComponentArtScriptControls"" value=""Grid,TreeView,Menu,Splitter,Slider,CallBack,Dialog,TabStrip""/>";
            xml += @"<add key=""OffsiteProtectionEnabledSupportUrl"" value=""""/>";
            xml += @"<add key=""OffsiteProtectionDisabledSupportUrl"" value=""""/>";
            xml += @"<add key=""DatabaseConnectionRetryTimeoutInSecond"" value=""30"" />";
            xml += @"</appSettings>";
            xml += @"<Plugins>";
            xml += @"<Authentication>";
            xml += @"<Plugin name=""LdapByGroup"" type=""TalviVel.UI.Shared.Authentication.Providers.LdapByGroupAuthenticationProvider, UI.Shared.Authentication"">";
            // The existing list puts "Administrators" after other entries, so the call must find
            // it anywhere in the list, not only at the start.
            xml += @"<domain autoDetectDomain=""true"" groups=""Domain Admins, SomethingElse, Administrators"" />";
            xml += @"<autoLogin value=""true""/>";
            xml += @"</Plugin>";
            xml += @"</Authentication>";
            xml += @"</Plugins>";
            xml += @"</configuration>";

            var doc = new XmlDocument();
            doc.Load(new StringReader(xml));

            WebSettingsConfig config = new WebSettingsConfig(doc);
            config.AddLocalAdministratorsToLdapGroups();
            XmlElement domain = doc.SelectSingleNode(@"//configuration/Plugins/Authentication/Plugin/domain") as XmlElement;

            Assert.That(domain.GetAttribute("groups"), Is.EqualTo("Domain Admins, SomethingElse, Administrators"));
        }

        /// <summary>
        /// With two groups present and "Administrators" absent, both must be kept in their order
        /// and "Administrators" added at the end.
        /// </summary>
        [Test]
        public void DoesNotRemoveOtherSettingsWhenOtherValuesExist()
        {
            string xml = @"<?xml version=""1.0""?><configuration><appSettings>";
            xml += @"<add key=""WebCC.Sql.Connection"" value=""Data Source=(local);Database=WebCC;User Id=sa;Password=;""/>";
            xml += @"<add key=""UserManagement.Sql.Connection"" value=""Data Source=(local);Database=UserManagement;User Id=sa;Password=;""/>";
            xml += @"<add key=""SiteManagement.Sql.Connection"" value=""Data Source=(local);Database=SiteManagement;User Id=sa;Password=;""/>";
            xml += @"<add key=""LoadDataFromAgents"" value=""False""/>";
            xml += @"<add key=""SiteLanguage"" value=""EN""/>";
            xml += @"<add key=""ProgressDetailsRefreshRate"" value=""5000""/>";
            xml += @"<add key=""MaxPropagationThreads"" value=""2""/>";
            xml += @"<add key=""Help.Base.Url"" value=""/EDPMDocumentation/""/>";
            xml += @"<add key=""BackupConsole.CurrentCulture"" value=""en-US""/>";
            xml += @"<add key=""LogTranslationDllsPath"" value=""c:\inetpub\wwwroot\backupconsole\bin\""/>";
            xml += @"<add key=""UseDynamicMessageUserFilter"" value=""False""/>";
            xml += @"<add key=""RequiredAgentVersionFile"" value=""C:\inetpub\wwwroot\backupconsole\""/>";
            xml += @"<add key=""DownloadAgentSite"" value=""""/>";
            xml += @"<add key=""RegExPassword"" value=""(?=^.{6,30}$)((?=.*\p{N})(?=.*\p{Lu})(?=.*\p{Ll})|(?=.*\p{N})(?=.*[^\p{L}\p{N}])(?=.*\p{Ll})|(?=.*[^\p{L}\p{N}])(?=.*\p{Lu})(?=.*\p{Ll})|(?=.*\p{N})(?=.*\p{Lu})(?=.*[^\p{L}\p{N}]))^.*"" />";
            xml += @"<add key=""ComponentArtScriptControls"" value=""Grid,TreeView,Menu,Splitter,Slider,CallBack,Dialog,TabStrip""/>";
            xml += @"<add key=""OffsiteProtectionEnabledSupportUrl"" value=""""/>";
            xml += @"<add key=""OffsiteProtectionDisabledSupportUrl"" value=""""/>";
            xml += @"<add key=""DatabaseConnectionRetryTimeoutInSecond"" value=""30"" />";
            xml += @"</appSettings>";
            xml += @"<Plugins>";
            xml += @"<Authentication>";
            xml += @"<Plugin name=""LdapByGroup"" type=""TalviVel.UI.Shared.Authentication.Providers.LdapByGroupAuthenticationProvider, UI.Shared.Authentication"">";
            xml += @"<domain autoDetectDomain=""true"" groups=""Domain Admins, SomethingElse"" />";
            xml += @"<autoLogin value=""true""/>";
            xml += @"</Plugin>";
            xml += @"</Authentication>";
            xml += @"</Plugins>";
            xml += @"</configuration>";

            var doc = new XmlDocument();
            doc.Load(new StringReader(xml));

            WebSettingsConfig config = new WebSettingsConfig(doc);
            config.AddLocalAdministratorsToLdapGroups();
            XmlElement domain = doc.SelectSingleNode(@"//configuration/Plugins/Authentication/Plugin/domain") as XmlElement;

            Assert.That(domain.GetAttribute("groups"), Is.EqualTo("Domain Admins, SomethingElse, Administrators"));
        }
    }
}
