/*
 * Runs the installer and the update launcher end to end as child processes on Mono. Installer
 * actions go through a host executable given its own HOME and config folder. The hotfix download
 * is served by a local Python FTP server, and patcher start-up is checked with a small shell
 * script. Each test works in new temporary folders named by a fresh Guid, so tests share no files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

namespace TORVORIX.Tests
{
    public class LauncherInstallerTests
    {
        private static string NewFolder()
        {
            // Returns the full path of a new, uniquely named folder under the system temp path.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }

        // Windows Installer's part, done by the example host in a home of its own (the installer resets the licence files there)
        private static void RunInstaller(string home, string action, string folder, string selection)
        {
            // The assembly path points at SetupClass.dll inside the target folder, and Selection
            // picks the edition. The host is started from the test output folder set as the
            // working directory.
            ProcessStartInfo start = new ProcessStartInfo("mono", "InstallerHost.exe " + action + " \"assemblypath=" + folder + "/SetupClass.dll\" Selection=" + selection);
            start.UseShellExecute = false;
            start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // HOME and XDG_CONFIG_HOME redirect the per-user files, so the licence reset and the
            // desktop link land inside the test's own home folder.
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
            using (Process host = Process.Start(start))
            {
                host.WaitForExit();
                // The test fails if the host exits with any code other than zero.
                Assert.Equal(0, host.ExitCode);
            }
        }

        [Fact]
        public void InstallWritesTheEditionFilesAndUninstallRemovesThem()
        {
            string home = NewFolder(), standard = NewFolder(), network = NewFolder();
            // A stale licence file placed in the config folder must be gone after the installs.
            string licence = Directory.CreateDirectory(Path.Combine(home, ".config", "MelviVia")).FullName + "/ezlic.dat";
            File.WriteAllText(licence, "old");

            RunInstaller(home, "install", standard, "Standard");
            RunInstaller(home, "install", network, "Network");

            // Each edition folder gets the shared cfg.cfg plus its own edition file, and never the
            // other edition's file.
            Assert.True(File.Exists(standard + "/std.cfg") && File.Exists(standard + "/cfg.cfg") && !File.Exists(standard + "/net.cfg"));
            Assert.True(File.Exists(network + "/net.cfg") && File.Exists(network + "/cfg.cfg") && !File.Exists(network + "/std.cfg"));
            Assert.False(File.Exists(licence));
            // Both installs share one home, and the desktop link must point at the program in the
            // Network folder, the later of the two.
            Assert.Contains("URL=file://" + network + "/TORVORIX.POS.exe\n", File.ReadAllText(home + "/Desktop/EZ Retail POS 2.0.lnk"));

            RunInstaller(home, "uninstall", standard, "Standard");
            // After uninstalling, Uninstall.log is the only file left in the Standard folder.
            Assert.Equal(new[] { standard + "/Uninstall.log" }, Directory.GetFiles(standard));
        }

        [Fact]
        public void LauncherDownloadsAListedHotFixIntoVar()
        {
            // The FTP root gets a setup/torvorix/hotfix folder holding one random 50,000-byte
            // patcher. The app folder gets a var folder to download into.
            string served = NewFolder(), app = NewFolder(), hotfix = Directory.CreateDirectory(served + "/setup/torvorix/hotfix").FullName;
            Directory.CreateDirectory(app + "/var");
            byte[] patcher = new byte[50000];
            new Random().NextBytes(patcher);
            File.WriteAllBytes(hotfix + "/Patcher.exe", patcher);

            ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p 21 -d " + served + " -u \"<ftp-user>\" -P \"<ftp-password>\"");
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            using (Process ftp = Process.Start(start))
            {
                try
                {
                    // Polls the launcher's update host on port 21 every 200 ms until it accepts a
                    // connection. The test fails after 50 tries, or at once if the server process
                    // has exited. The host name must resolve to the loopback address for this to
                    // succeed.
                    for (int i = 0; ; i++)
                    {
                        try { new TcpClient("updates.example", 21).Close(); break; }
                        catch (SocketException) { Assert.True(i < 50 && !ftp.HasExited, "no FTP server on updates.example:21"); Thread.Sleep(200); }
                    }

                    UpdateForm form = new UpdateForm();
                    string[] listed = form.ListFtpFiles();
                    Assert.Equal(new[] { "Patcher.exe" }, listed);

                    // Download is private, so reflection calls it with the app folder and the
                    // listed file name. The downloaded file must match the served bytes exactly.
                    typeof(UpdateForm).GetMethod("Download", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { app, listed[0] });
                    Assert.Equal(patcher, File.ReadAllBytes(app + "/var/Patcher.exe"));
                }
                finally
                {
                    // The server is killed even when an assertion fails, so port 21 is free again
                    // for later runs.
                    ftp.Kill();
                }
            }
        }

        [Fact]
        public void LauncherWaitsForThePatcherAndReportsOneThatCannotStart()
        {
            // The script sleeps one second before writing its arguments to the file ran. If
            // DoInstallation returned without waiting, the file would not exist yet when it is
            // read.
            string app = NewFolder(), cmd = app + "/cmd";
            File.WriteAllText(cmd, "#!/bin/sh\nsleep 1\necho \"$@\" > " + app + "/ran\n");
            // chmod makes the script executable. Waiting for chmod to exit ensures this is done
            // before the script is started.
            Process.Start(new ProcessStartInfo("chmod", "+x " + cmd) { UseShellExecute = false }).WaitForExit();
            MethodInfo install = typeof(UpdateForm).GetMethod("DoInstallation", BindingFlags.NonPublic | BindingFlags.Instance);
            UpdateForm form = new UpdateForm();

            // the setup mode starts the program with its arguments apart and waits for it
            Assert.True((bool)install.Invoke(form, new object[] { cmd, "/c Patcher.exe", true }));
            // echo writes the arguments joined by single spaces and ends the output with a
            // newline.
            Assert.Equal("/c Patcher.exe\n", File.ReadAllText(app + "/ran"));
            // The patcher path does not exist, so the program cannot start. DoInstallation reports
            // this by returning false; if it threw, the reflected call would fail the test.
            Assert.False((bool)install.Invoke(form, new object[] { app + "/var/Patcher.exe", "/Silent", false }));
        }
    }
}
