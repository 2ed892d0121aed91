/*
 * Takes exactly one argument, the path of a web.config, and runs several library updates against
 * that same file in a fixed order, printing each call's result. It then reads the InstallDirectory
 * app setting back from the file.
 */
using System;
using ConfigFileUpgradeLibrary;

// Does an installer's part: upgrades the web.config whose path it is given, in place.
if (args.Length != 1)
{
    Console.Error.WriteLine("usage: ConfigFileUpgradeExample <path of a web.config>");
    // Exit code 2 marks a wrong argument count; nothing has been touched yet.
    return 2;
}
string webConfig = args[0];

AppSettings appSettings = new AppSettings();
Console.WriteLine("AddUpdatesToUpdateList: " + appSettings.AddUpdatesToUpdateList("AddAppSetting", "InstallDirectory", @"C:\Program Files\TalviVel"));
Console.WriteLine("ApplyUpdatesInFutureUpdatesList: " + appSettings.ApplyUpdatesInFutureUpdatesList(webConfig));

PortalConfig portalConfig = new PortalConfig();
Console.WriteLine("AddOrUpdateConnectionString: " + portalConfig.AddOrUpdateConnectionString(webConfig, "ConfigurationDatabase",
    "Data Source=(local);Initial Catalog=Portal;Integrated Security=SSPI;", "System.Data.SqlClient"));

BackupConsole backupConsole = new BackupConsole();
Console.WriteLine("UpdateSessionStateSettings: " + backupConsole.UpdateSessionStateSettings(webConfig));

// Read after every write above, so it runs against the file as the earlier steps left it.
Console.WriteLine("InstallDirectory = " + appSettings.GetAppSettingValue(webConfig, "InstallDirectory"));
return 0;
