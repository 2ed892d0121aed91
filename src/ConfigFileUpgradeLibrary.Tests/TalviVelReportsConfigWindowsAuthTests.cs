/*
 * Builds an in-memory config with an empty appSettings, passes installer properties through
 * AddKeyValue, and checks the connection string that MakeLoaderOrTokenMgrConfigChanges writes when
 * Windows database authentication is on.
 */
namespace ConfigFileUpgradeLibrary.Tests
{
    using System.IO;
    using System.Xml;
    using NUnit.Framework;

    [TestFixture]
    public class TalviVelReportsConfigWindowsAuthTests
    {
        [Test]
        public void CanMakeLoaderOrTokenMgrConfigChangesForWindowsDatabaseAuthentication()
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader("<?xml version=\"1.0\"?><configuration><appSettings></appSettings></configuration>"));

            TalviVelReportsConfig loaderConfig = new TalviVelReportsConfig(xDoc);
            // true sets SqlWinAuth, so the string gets Integrated Security=SSPI; in place of a
            // user id and password.
            loaderConfig.AddKeyValue("gbNTAuth", "true");
            loaderConfig.AddKeyValue("gszServerName", "local");
            loaderConfig.AddKeyValue("gszDBName", "localDB");
            loaderConfig.MakeLoaderOrTokenMgrConfigChanges();

            XmlElement xElem = xDoc.SelectSingleNode("//configuration/appSettings/add[@key='DatabaseConnectionString']") as XmlElement;
            // Traced: "server=" + local + ";database=" + localDB + ";" + "Integrated
            // Security=SSPI;".
            Assert.That(xElem.GetAttribute("value"), Is.EqualTo("server=local;database=localDB;Integrated Security=SSPI;"));
        }
    }
}
