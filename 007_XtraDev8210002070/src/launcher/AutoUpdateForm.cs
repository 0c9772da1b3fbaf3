/*
 * Runs an update dialog that lists the files in a remote FTP hotfix folder, downloads an updater
 * and a patcher from it into the application's var folder, and runs the patcher. On load, the form
 * fills its list box from the directory listing. The first button click picks a 64- or 32-bit file
 * set and calls CheckForUpdate, which downloads through Download and then hands off to
 * ApplyUpdate. The updateConfigExecuted flag is shared across these steps: it is set before the
 * downloads, cleared by any failed download, and it decides whether the patcher is launched. A
 * second click, once the button reads "OK", flags the application for restart and closes the form.
 */
using TORVORIX.Common;
using TORVORIX.Business.FTPManager;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Threading;
using System.Diagnostics;

public sealed class UpdateForm : Form
{
    /// <summary>
    /// When set before the form loads, the Load handler runs ApplyUpdate with a mode other than
    /// "OK", so only its silent patcher step runs.
    /// </summary>
    public bool NeedsRestart = false;
    /// <summary>
    /// Cleared by Download on any failure; CheckForUpdate and ApplyUpdate read it to decide
    /// whether, and how, the patcher is launched.
    /// </summary>
    public bool updateConfigExecuted = false;

    private IContainer components = null;
    private Label lblStatus;
    private ProgressBarControl progressBarControl1;
    private Button btnOk;
    private MarqueeProgressBarControl marqueeProgressBarControl1;
    private ListBox listBox1;

    public UpdateForm()
    {
        InitializeComponent();
    }

    private void AutoUpdateForm_Load(object sender, EventArgs e)
    {
        // This runs before the remote listing is fetched, so an already-downloaded patcher is
        // started first.
        if (NeedsRestart)
        {
            ApplyUpdate("x64");
        }

        // ListFtpFiles returns null on any error, which leaves the list box empty.
        string[] arr = ListFtpFiles();

        if (arr != null)
        {
            foreach (string file in arr)
            {
                listBox1.Items.Add(file);
            }
        }
    }

    private void CheckForUpdate(int x64_Check)
    {
        // These paths are relative to the working directory, or to the root of its drive for the
        // backslash forms. A match forces the check to 0, so neither download branch runs. Because
        // btnOk_Click has already set updateConfigExecuted, the message and ApplyUpdate below
        // still follow.
        if (File.Exists("Patcher.exe") || 
            File.Exists("patcher_64.exe") || 
            File.Exists("\\patcher.exe") || 
            File.Exists("\\Patcher.exe"))
            x64_Check = 0;

        if (x64_Check == 64)
        {
            updateConfigExecuted = true;
            Download(Application.StartupPath, "TORVORIX.AutoUpdate_7z.exe");
            listBox1.Items.Add("Extracted: TORVORIX.AutoUpdate_7z.exe");
            listBox1.Update();
            Download(Application.StartupPath, "patcher_64.exe");
            listBox1.Items.Add("Extracted: Patcher.exe");
            listBox1.Update();
        }
        else if (x64_Check == 32)
        {
            // A major version below 6 selects the non-7z updater; every other version takes the 7z
            // one.
            int OSNum = Environment.OSVersion.Version.Major;
            if (OSNum < 6)
            {
                Download(Application.StartupPath, "TORVORIX.AutoUpdate.exe");
                listBox1.Items.Add("Extracted: TORVORIX.AutoUpdate_7z.exe");
                listBox1.Update();
            }
            else if (OSNum >= 6)
            {
                Download(Application.StartupPath, "TORVORIX.AutoUpdate_7z.exe");
                listBox1.Items.Add("Extracted: TORVORIX.AutoUpdate_7z.exe");
                listBox1.Update();
            }

            Download(Application.StartupPath, "Patcher.exe");
            listBox1.Items.Add("Extracted: Patcher.exe");
            listBox1.Update();
        }
        // Stays true only if every Download above succeeded, since any failure clears it.
        if (updateConfigExecuted)
        {
            MessageBox.Show("Update available.");
            ApplyUpdate("OK");
        }
        btnOk.Enabled = true;
    }

    /// <summary>
    /// Walks the FTP session into the hotfix folder one segment at a time, listing the working
    /// directory after each step. It then lists the remote files, asks the user to confirm, and
    /// downloads the updater and patcher into the startup folder under fixed local names.
    /// </summary>
    private void DownloadUpdate(double Check_x64)
    {

        lblStatus.Text = "Initializing ftp";
        lblStatus.Update();

        try
        {
            FtpUpload ftp = new FtpUpload();
            ftp.Connect("updates.example", "<ftp-user>", "<ftp-password>");

            Thread.Sleep(500);
            listBox1.Items.Add(ftp.Directories.GetWorkingDirectory());
            FtpUpload.FTPPlumbing.SendCommand("/");

            Thread.Sleep(500);
            listBox1.Items.Add(ftp.Directories.GetWorkingDirectory());
            FtpUpload.FTPPlumbing.SendCommand("setup");

            Thread.Sleep(500);
            listBox1.Items.Add(ftp.Directories.GetWorkingDirectory());
            FtpUpload.FTPPlumbing.SendCommand("torvorix");

            Thread.Sleep(500);
            listBox1.Items.Add(ftp.Directories.GetWorkingDirectory());
            FtpUpload.FTPPlumbing.SendCommand("hotfix");

            Thread.Sleep(500);
            listBox1.Items.Add(ftp.Directories.GetWorkingDirectory());
            listBox1.Update();

            ftp.Files.RebuildFileList();

            if (ftp.Files.Count > 0)
            {
                foreach (string remoteFile in ftp.Files)
                {
                    listBox1.Items.Add(remoteFile);
                }
                listBox1.Update();
            }

            // Answering No requests an exit; nothing in this method returns early afterwards.
            if (MessageBox.Show("Application Updates are available. Do you want to proceed?", string.Empty, MessageBoxButtons.YesNo) == DialogResult.No)
            {
                Application.Exit();
            }

            #region
            // Check_x64 is a double here, so only an exact 64 takes this branch; 32 or any other
            // value falls through to the OS-version branch.
            if (Check_x64 == 64d)
            {
                listBox1.Items.Add("TORVORIX.AutoUpdate_7z.exe");
                listBox1.Update();
                ftp.Files.Download("TORVORIX.AutoUpdate_7z.exe", Application.StartupPath + @"\EZRPOS.AutoUpdate.exe");

                // Polls until the first transfer completes, so the patcher download does not start
                // while the updater is still transferring.
                while (!ftp.Files.DownloadComplete)
                {
                    double percentComplete = ftp.Files.PercentComplete;
                }


                listBox1.Items.Add("patcher_64.exe");
                listBox1.Update();
                ftp.Files.Download("patcher_64.exe", Application.StartupPath + @"\patcher.exe");
            }
            else
            {
                int OSNum = Environment.OSVersion.Version.Major;
                if (OSNum < 6)
                {
                    listBox1.Items.Add("TORVORIX.AutoUpdate.exe");
                    listBox1.Update();

                    ftp.Files.Download("TORVORIX.AutoUpdate.exe", Application.StartupPath + @"\EZRPOS.AutoUpdate.exe");
                }
                else if (OSNum >= 6)
                {
                    listBox1.Items.Add("TORVORIX.AutoUpdate_7z.exe");
                    listBox1.Update();
                    ftp.Files.Download("TORVORIX.AutoUpdate_7z.exe", Application.StartupPath + @"\EZRPOS.AutoUpdate.exe");
                }

                while (!ftp.Files.DownloadComplete)
                {
                    double percentComplete = ftp.Files.PercentComplete;
                }

                listBox1.Items.Add("Patcher.exe");
                listBox1.Update();
                ftp.Files.Download("Patcher.exe", Application.StartupPath + @"\Patcher.exe"); 
            }

            // Shows the progress of the last download started; PercentComplete is assigned
            // directly to the bar position.
            while (!ftp.Files.DownloadComplete)
            {
                this.progressBarControl1.Position = ftp.Files.PercentComplete;
                this.progressBarControl1.Update();
            }

            lblStatus.Text = "Update Downloaded, click OK to proceeed. (for Small Updates unexpectedly thread will close & change in version will be visible.)";
            lblStatus.Update();

            this.progressBarControl1.Visible = false;
            this.marqueeProgressBarControl1.Visible = true;
            this.marqueeProgressBarControl1.Properties.Stopped = false;
            // Blocks the UI thread for five seconds before the OK button is enabled.
            System.Threading.Thread.Sleep(5000);
            btnOk.Enabled = true;
            #endregion
        }

        catch (Exception ex)
        {
            // Any failure in the session, listing or download is logged, reported and ends the
            // application.
            Log.Write(ex.Message);
            MessageBox.Show("Unexpected error occured during download.");
            Application.Exit();
        }
    }

    /// <summary>
    /// Mode "OK" launches the patcher found in var and writes a reboot marker if one is needed.
    /// Every mode then shows the form and runs the patcher again with /Silent in a hidden process.
    /// </summary>
    public void ApplyUpdate(string mode)
    {
        string patcher = string.Empty;

        if (mode == "OK")
        {
            
            // When both patchers exist, Patcher.exe wins because it is checked second. When
            // neither exists, patcher stays empty and the path points at the var folder itself.
            if (File.Exists(Application.StartupPath + @"\var\patcher_64.exe"))
            {
                patcher = "patcher_64.exe";
            }
            if (File.Exists(Application.StartupPath + @"\var\Patcher.exe"))
            {
                patcher = "Patcher.exe";
            }

            if (updateConfigExecuted)
            {
                DoInstallation("cmd", "/c \"\"" + Application.StartupPath + @"\var\" + patcher + "\"\"", true); // cmd /c drops the outer pair of quotes
            }
            else
            {
                DoInstallation(Application.StartupPath + @"\var\" + patcher, @"", true);
            }
           
            if (Utility.IsRebootRequired())
            {
                // Writes the single character "R" to RebootInfo.txt and overwrites any earlier
                // file before the reboot is requested.
                System.IO.StreamWriter file = new System.IO.StreamWriter(Application.StartupPath + @"\var\RebootInfo.txt");
                file.Write("R");
                file.Flush();
                file.Close();
                file.Dispose();

                MessageBox.Show("Please Click OK to reboot your computer.", "TORVORIX Thick Client Update", MessageBoxButtons.OK, MessageBoxIcon.Information);

                TORVORIX.Common.Utility.WindowsReboot.WindowsController.ExitWindows(TORVORIX.Common.Utility.WindowsReboot.RestartOptions.Reboot, true);
                Application.Exit();
            }
        }

        this.Visible = true;
        Activate();

        // Falls back to patcher_64.exe without checking that it exists; a missing file makes
        // DoInstallation log the error and return false.
        if (File.Exists(Application.StartupPath + @"\var\Patcher.exe"))
        {
            patcher = "Patcher.exe";
        }
        else
        {
            patcher = "patcher_64.exe";
        }

        // Passing false runs the patcher hidden, with its output redirected, and waits on the UI
        // thread until it exits.
        bool installed = DoInstallation(Application.StartupPath + @"\var\" + patcher, @"/Silent", false);
        if (Utility.IsRebootRequired())
        {
            MessageBox.Show("Please Click OK to reboot your computer.", "TORVORIX Thick Client Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
            TORVORIX.Common.Utility.WindowsReboot.WindowsController.ExitWindows(TORVORIX.Common.Utility.WindowsReboot.RestartOptions.Reboot, true);
            Application.Exit();
        }
       
        // The message and icon both depend on whether DoInstallation returned true.
        MessageBox.Show(installed ? "Click OK to Close & Export Advertisements" : "Unexpected error occurred during update.", "TORVORIX Thick Client Update", MessageBoxButtons.OK, installed ? MessageBoxIcon.Asterisk : MessageBoxIcon.Error);
        btnOk.Enabled = true;
    }

    /// <summary>
    /// Returns true once the process has started and exited, without reading its exit code; any
    /// exception from starting or waiting is logged and gives false. When IssSetup is true, the
    /// program is started with its default window; otherwise the launch is logged in the list box
    /// and the process runs hidden.
    /// </summary>
    private bool DoInstallation(string programPath, string arguments, bool IssSetup)
    {
        try
        {
            Process patchProcess;
            if (IssSetup)
            {
                patchProcess = Process.Start(programPath, arguments);
            }
            else
            {
                this.listBox1.Items.Add("Open: " + programPath);
                this.listBox1.Update();
                this.listBox1.Refresh();

                ProcessStartInfo processInfo = new ProcessStartInfo(programPath);
                processInfo.Arguments = arguments;
                processInfo.RedirectStandardOutput = true;
                processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // Redirecting standard output requires UseShellExecute to be false, so programPath
                // must be an executable rather than a document.
                processInfo.UseShellExecute = false;

                patchProcess = Process.Start(processInfo);
            }

            // The output stream is fetched only when it was redirected, because StandardOutput
            // throws if redirection is off.
            var output = IssSetup ? null : patchProcess.StandardOutput;
            patchProcess.WaitForExit();
            return true;
        }
        catch (Exception ex)
        {
            Log.Write("Failed to execute " + programPath + Environment.NewLine + Environment.NewLine + ex.Message);
            return false;
        }
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
        // The button text acts as the form's state: "Update" starts the download, and "OK"
        // finishes. The button is disabled until CheckForUpdate re-enables it.
        if (btnOk.Text != "OK")
        {
            btnOk.Text = "OK";
            btnOk.Enabled = false;

            // The presence of this folder is the only test used for a 64-bit system.
            if (Directory.Exists(@"C:\Program Files (x86)"))
            {
                updateConfigExecuted = true;
                CheckForUpdate(64);
            }
            else
            {
                updateConfigExecuted = true;
                CheckForUpdate(32);
            }
        }
        else
        {
            Utility.RestartApplication = true;
            this.Close();
        }
    }

    /// <summary>
    /// Returns the names from the hotfix folder listing, one per line, or null after showing the
    /// error.
    /// </summary>
    public string[] ListFtpFiles()
    {
        string[] downloadFiles;
        StringBuilder result = new StringBuilder();
        FtpWebRequest reqFTP;
        WebResponse response = null;
        StreamReader reader = null;
        try
        {
            reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://updates.example" + "/setup/torvorix/hotfix/"));
            reqFTP.UseBinary = true;
            reqFTP.Credentials = new NetworkCredential("<ftp-user>", "<ftp-password>");
            reqFTP.Method = WebRequestMethods.Ftp.ListDirectory;
            response = reqFTP.GetResponse();
            reader = new StreamReader(response.GetResponseStream());
            string line = reader.ReadLine();
            while (line != null)
            {
                result.Append(line);
                result.Append("\n");
                line = reader.ReadLine();
            }
            // Strips the trailing newline so Split yields no empty last entry; for example,
            // "a\nb\n" becomes ["a", "b"]. An empty listing makes LastIndexOf return -1, so Remove
            // throws and the catch returns null.
            result.Remove(result.ToString().LastIndexOf('\n'), 1);
            reader.Close();
            response.Close();
            downloadFiles = result.ToString().Split('\n');
        }
        catch (Exception ex)
        {
            if (reader != null) reader.Close();
            if (response != null) response.Close();
            MessageBox.Show(ex.Message);
            downloadFiles = null;
        }
        return downloadFiles;
    }

    /// <summary>
    /// Streams one remote file into path\var\fileName, overwriting any existing copy, and updates
    /// the progress bar as it goes. Any failure closes the open streams and clears
    /// updateConfigExecuted.
    /// </summary>
    private void Download(string path, string fileName)
    {
        FileStream fs = null;
        FtpWebResponse response = null;
        try
        {
            fs = new FileStream(path + @"\var\" + fileName, FileMode.Create);
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://updates.example" + "/setup/torvorix/hotfix/" + fileName));
            ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
            ftpRequest.UseBinary = true;
            ftpRequest.Credentials = new NetworkCredential("<ftp-user>", "<ftp-password>");
            response = (FtpWebResponse)ftpRequest.GetResponse();
            Stream ftpStream = response.GetResponseStream();
            long cl = response.ContentLength;
            int bufferSize = 2048;
            int readCount;
            byte[] buffer = new byte[bufferSize];

            readCount = ftpStream.Read(buffer, 0, bufferSize);
            while (readCount > 0)
            {
                fs.Write(buffer, 0, readCount);
                readCount = ftpStream.Read(buffer, 0, bufferSize);
                // ContentLength is -1 when the server sends no size, so progress is updated only
                // for a positive length. For example, 4096 bytes written of 8192 sets the position
                // to 50.
                if (cl > 0)
                {
                    this.progressBarControl1.Position = (int)((fs.Length * 100) / cl);
                }
                this.progressBarControl1.Update();
            }

            ftpStream.Close();
            fs.Close();
            response.Close();
        }
        catch (Exception ex)
        {
            if (fs != null) fs.Close();
            if (response != null) response.Close();
            MessageBox.Show(ex.Message);
            updateConfigExecuted = false;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The button's initial text "Update" is the state that btnOk_Click checks. The hidden marquee
    /// bar sits at the same spot as the progress bar, so the two replace each other.
    /// </summary>
    private void InitializeComponent()
    {
        this.lblStatus = new Label();
        this.progressBarControl1 = new ProgressBarControl();
        this.btnOk = new Button();
        this.marqueeProgressBarControl1 = new MarqueeProgressBarControl();
        this.listBox1 = new ListBox();
        ((ISupportInitialize)this.progressBarControl1.Properties).BeginInit();
        ((ISupportInitialize)this.marqueeProgressBarControl1.Properties).BeginInit();
        this.SuspendLayout();
        // 
        // lblStatus
        // 
        this.lblStatus.AutoSize = true;
        this.lblStatus.Location = new Point(44, 18);
        this.lblStatus.Name = "lblStatus";
        this.lblStatus.Size = new Size(169, 13);
        this.lblStatus.TabIndex = 0;
        this.lblStatus.Text = "Checking for application updates";
        // 
        // progressBarControl1
        // 
        this.progressBarControl1.Location = new Point(12, 51);
        this.progressBarControl1.Name = "progressBarControl1";
        this.progressBarControl1.Size = new Size(232, 18);
        this.progressBarControl1.TabIndex = 1;
        // 
        // btnOk
        // 
        this.btnOk.Location = new Point(91, 86);
        this.btnOk.Name = "btnOk";
        this.btnOk.Size = new Size(75, 23);
        this.btnOk.TabIndex = 2;
        this.btnOk.Text = "Update";
        this.btnOk.UseVisualStyleBackColor = true;
        this.btnOk.Click += new EventHandler(this.btnOk_Click);
        // 
        // marqueeProgressBarControl1
        // 
        this.marqueeProgressBarControl1.Location = new Point(12, 51);
        this.marqueeProgressBarControl1.Name = "marqueeProgressBarControl1";
        this.marqueeProgressBarControl1.Size = new Size(232, 18);
        this.marqueeProgressBarControl1.TabIndex = 3;
        this.marqueeProgressBarControl1.Visible = false;
        // 
        // listBox1
        // 
        this.listBox1.FormattingEnabled = true;
        this.listBox1.Location = new Point(12, 126);
        this.listBox1.Name = "listBox1";
        this.listBox1.Size = new Size(685, 186);
        this.listBox1.TabIndex = 4;
        // 
        // UpdateForm
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(709, 328);
        this.ControlBox = false;
        this.Controls.Add(this.listBox1);
        this.Controls.Add(this.marqueeProgressBarControl1);
        this.Controls.Add(this.btnOk);
        this.Controls.Add(this.progressBarControl1);
        this.Controls.Add(this.lblStatus);
        this.Name = "UpdateForm";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Application Update";
        this.Load += new EventHandler(this.AutoUpdateForm_Load);
        ((ISupportInitialize)this.progressBarControl1.Properties).EndInit();
        ((ISupportInitialize)this.marqueeProgressBarControl1.Properties).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
