/*
 * Installer custom action that runs during the setup's install, commit and uninstall phases, and
 * always calls the base method before doing its own work. Install creates configuration files
 * holding fresh GUIDs, but only when cfg.cfg is not already beside the installed assembly. Commit
 * adds a desktop shortcut to the executable through the Windows Script Host COM library. Uninstall
 * removes per-user data files, signals and stops running processes, then deletes the install
 * directory's files while writing a log. Every path comes from the directory of the "assemblypath"
 * context parameter, which the installer host fills before calling these methods.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Diagnostics;
using System.Threading;
using IWshRuntimeLibrary;
using File = System.IO.File;

namespace CustomInstaller
{

    [System.ComponentModel.RunInstaller(true)]
    public partial class CustomInstaller : Installer {

        /// <summary>
        /// Edition name read from the "Selection" parameter; set and read only inside
        /// SetConfigurationFile.
        /// </summary>
        private string installedVersion = "";
        /// <summary>
        /// Directory of the installed assembly; also set and read only inside SetConfigurationFile.
        /// </summary>
        private string installDirectory = "";

        /// <summary>
        /// RunInstaller(true) lets install tooling create this class through its public
        /// parameterless constructor.
        /// </summary>
        public CustomInstaller()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Because cfg.cfg gates SetConfigurationFile, reinstalling over an existing copy keeps the
        /// old GUID files and the per-user data files.
        /// </summary>
        public override void Install(IDictionary stateSaver) {
            base.Install(stateSaver);

            //Set Config
            if (!File.Exists(Path.GetDirectoryName(Context.Parameters["assemblypath"]) + "\\cfg.cfg")) SetConfigurationFile();
        }

        
        /// <summary>
        /// Commit runs only after every Install step has succeeded, so no shortcut is created for a
        /// rolled-back install.
        /// </summary>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            //Create Desktop icon
            CreateShortcut("EZ Retail POS 2.0", "EZ Retail POS 2.0", Environment.SpecialFolder.Desktop);
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);

            // The log sits in the install directory and is created before any deletion. The final
            // delete loop skips any path containing "Uninstall.log", so the open log survives.
            // AutoFlush pushes every Write to disk at once, so entries remain even if a later step
            // throws.
            StreamWriter Log = new StreamWriter(Path.GetDirectoryName(Context.Parameters["assemblypath"]) + "\\Uninstall.log");
            Log.AutoFlush = true;

            // Errors are logged and never rethrown, so cleanup failures cannot abort the
            // uninstall. The finally block closes the log on every path.
            try {
                //Purge the Configuration Files.
                if(File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezpk.dat")) File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezpk.dat");
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezhid.dat")) File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezhid.dat");
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezhupg.dat")) File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezhupg.dat");
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezlic.dat")) File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezlic.dat");
                
                //Delete Auxillary Files
                if (File.Exists(Path.GetDirectoryName(Context.Parameters["assemblypath"]) + "\\Autocomplete.txt"))
                {
                    //Delete the Auto Complete Cache
                    Log.Write("Deleting Autocomplete.txt" + Environment.NewLine);
                    File.Delete(Path.GetDirectoryName(Context.Parameters["assemblypath"]) + "\\Autocomplete.txt");
                }

                if (File.Exists(Path.GetDirectoryName(Context.Parameters["assemblypath"]) + "\\receipt.pdf"))
                {
                    //Delete the last receipt
                    Log.Write("Deleting receipt.pdf" + Environment.NewLine);
                    File.Delete(Path.GetDirectoryName(Context.Parameters["assemblypath"]) + "\\receipt.pdf");
                }   

                //Delete the file so the new product will be installed.
                try {
                    //Notify the subprocess about the uninstall.
                    StreamWriter Notification = new StreamWriter(Path.GetDirectoryName(Context.Parameters["assemblypath"]) + "\\RstBck.dat");
                    // The file is empty; only its presence is the signal. The 5000 ms sleep gives
                    // a watching process time to react before the kill pass.
                    Notification.Close();
                    Notification.Dispose();

                    //Give the subprocess time to shut down.
                    Thread.Sleep(5000);

                    //Find any active TORVORIX Processes and try to stop it.
                    Process[] ActiveProcesses = Process.GetProcesses();

                    foreach (Process P in ActiveProcesses) {
                        // Each process has its own try, so a failed kill or an exited process is
                        // logged and the loop continues. The name match is a case-sensitive
                        // substring. The "Shutting down" line is written only after Kill returns.
                        try {
                            if (P.ProcessName.Contains("TORVORIX")) {
                                P.Kill();
                                Log.Write("Shutting down " + P.ProcessName + Environment.NewLine);
                            }
                        }
                        catch (Exception ex) {
                            Log.Write("Error shutting down a process:" + Environment.NewLine + ex.Message + Environment.NewLine);
                        }
                    }
                    
                    // Only top-level files are removed; subdirectories stay. The first file that
                    // fails to delete jumps to the catch below, which leaves the remaining files
                    // in place.
                    foreach (string I in Directory.GetFiles(Path.GetDirectoryName(Context.Parameters["assemblypath"]) + "\\")) {
                        if(!I.Contains("Uninstall.log")) {
                            Log.Write("Deleting " + I + Environment.NewLine);
                            File.Delete(I);
                        }
                    }
                }
                catch (Exception ex) {
                    // Errors from the signal, kill and delete steps are logged here, so the outer
                    // catch sees only failures from the earlier deletes.
                    Log.Write("Error cleaning up installation files:" + Environment.NewLine + ex.Message);    
                }    
            }
            catch (Exception ex) {
                Log.Write(ex.Message);
            }
            finally {
                Log.Flush();
                Log.Close();
                Log.Dispose();
            }
        }

        /// <summary>
        /// A "Standard" selection writes std.cfg, "Network" writes net.cfg, and any other value
        /// writes neither; the match is exact and case-sensitive. For example, with Network and the
        /// assembly in D:\App, the method writes D:\App\net.cfg and D:\App\cfg.cfg, each holding a
        /// 36-character GUID string. Any failure is rethrown as InstallException, which fails the
        /// install.
        /// </summary>
        private void SetConfigurationFile() {
            try {
                installedVersion = Context.Parameters["Selection"];
                installDirectory = Path.GetDirectoryName(Context.Parameters["assemblypath"]);

                /////////////////////////////////////// Set Configuration ////////////////////////////
                StreamWriter Config;

                //Create a [std] or [net] configuration file.
                if (installedVersion.Length >= 0) {
                    if (installedVersion == "Standard") {
                        Config = new StreamWriter(installDirectory + "\\std.cfg");
                        Config.Write(Guid.NewGuid());
                        Config.Flush(); Config.Close(); Config.Dispose();
                    }
                    else if (installedVersion == "Network") {
                        Config = new StreamWriter(installDirectory + "\\net.cfg");
                        Config.Write(Guid.NewGuid());
                        Config.Flush();Config.Close();Config.Dispose();
                    }
                }

                //Check to see if the ezsys.dat file exists and remove it.
                if (File.Exists(@"C:\ezsys.dat")) File.Delete(@"C:\ezsys.dat");
                // These match the per-user files that Uninstall removes, except ezhupg.dat, which
                // is kept here.
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezpk.dat")) File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezpk.dat");
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezhid.dat")) File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezhid.dat");
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezlic.dat")) File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\ezlic.dat");

                //Create a [cfg] configuration file.
                Config = new StreamWriter(installDirectory + "\\cfg.cfg");
                // cfg.cfg is written last, so if an earlier step throws it does not exist, and the
                // next Install run creates the configuration again.
                Config.Write(Guid.NewGuid());
                Config.Flush(); Config.Close(); Config.Dispose();
            }
            catch (Exception ex) {
                throw new InstallException("The configuration files could not be created.", ex);
            }
        }

        /// <summary>
        /// The shortcut is written to the given special folder as DisplayText plus ".lnk". Its
        /// target executable and icon are both expected in the install directory, and nothing
        /// reaches disk until Save is called.
        /// </summary>
        private void CreateShortcut(String DisplayText, String Description, System.Environment.SpecialFolder Folder) {
            WshShell Shell = new WshShell();
            IWshShortcut Link = (IWshShortcut)Shell.CreateShortcut(Environment.GetFolderPath(Folder)+"\\"+DisplayText+".lnk");

            Link.TargetPath = Path.GetDirectoryName(Context.Parameters["assemblypath"]) + "\\TORVORIX.POS.exe";
            Link.Description = Description;
            Link.IconLocation = Path.GetDirectoryName(Context.Parameters["assemblypath"]) + "\\money.ico";
            Link.Save();
        }
    }

}
