// Stand-in for AutoBackup.exe, the maker's background backup program that CompanySettingsForm starts after saving an
// automatic backup; it is not in the sources. The form writes the flag file EZRPOS_Backup.dat, waits 3 s and starts it:
// the new instance takes the flag away, and a running one that sees the flag again (or the uninstaller's RstBck.dat) ends.
// Each day after DbBackupTime it backs the database up into DbBackupLocation\EZRPOSDB.DAT as Edit > Backup Database does.
using System;
using System.IO;
using System.Threading;
using TORVORIX.Business;
using TORVORIX.Common;

internal static class AutoBackup
{
    private static void Main()
    {
        // Mono takes the folder above for the application base when the path ends in "\AutoBackup.exe"
        if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "AutoBackup.exe"))
        {
            string exe = Path.GetFullPath(Environment.GetCommandLineArgs()[0].Replace('\\', '/'));
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = Path.GetDirectoryName(exe) + "/";
            AppDomain.CreateDomain("AutoBackup", null, setup).ExecuteAssembly(exe);
            return;
        }
        Run();
    }

    private static void Run()
    {
        string flag = Utility.AppFolderPath + "EZRPOS_Backup.dat", quit = Utility.AppFolderPath + "RstBck.dat";
        File.Delete(flag);
        DateTime tried = DateTime.MinValue;
        while (!File.Exists(flag) && !File.Exists(quit))
        {
            string path = Utility.GetSingleConfigurationSetting("DbBackupLocation") + "\\EZRPOSDB.DAT";
            DateTime time;
            if (path.Length > 13 && DateTime.TryParse(Utility.GetSingleConfigurationSetting("DbBackupTime"), out time)
                && DateTime.Now >= time && tried < time && File.GetLastWriteTime(path) < time)
            {
                tried = DateTime.Now;
                try
                {
                    Log.Write("Automatic backup to " + path + (new DatabaseManager().BackupDatabase(path) ? "" : " failed"));
                }
                catch (Exception ex)
                {
                    Log.Write("Automatic backup to " + path + " failed: " + ex.Message);
                }
            }
            Thread.Sleep(1000);
        }
    }
}
