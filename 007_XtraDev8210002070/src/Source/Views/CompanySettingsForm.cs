/*
 * Loads stored company, receipt-printer, cash-drawer, email and backup settings into the form's
 * controls, checks them, and saves them as a Company object through CompanyManager. On load it
 * fills the printer list and a 24-entry time list before copying Settings values into the
 * controls, and it copies those values only when the FirstRun setting reads "False". Saving runs
 * ValidateForm first, then persists the settings. If automatic backup is on, it also writes a
 * marker file and launches AutoBackup.exe, and it then starts a background thread that may send a
 * notification. The online-backup login must pass the Verify button, and any later edit to the
 * username or password resets that flag.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;
using static MelviVia.Utilities;

public sealed partial class CompanySettingsForm : Form
{
    #region Declaration

    /// <summary>
    /// Set true only by a successful Verify click and cleared by any text change in either
    /// online-backup login box. ValidateForm refuses to save while either box has text and this is
    /// false.
    /// </summary>
    private bool OnlineBackupVerified;
    /// <summary>
    /// Set true only after SaveCompanySettings succeeds, so the caller can tell after the form
    /// closes whether anything was stored.
    /// </summary>
    public bool SettingsSaved;
    private CompanyManager _companyManager = new CompanyManager();

    #endregion //Declaration

    #region Constructor

    public CompanySettingsForm()
    {
        InitializeComponent();
    }

    #endregion //Constructor

    #region Form and Control Events

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    void Company_Load(object sender, EventArgs e)
    {
        // The group is hidden only when MinDAC.dll exists and CashDrawer is exactly "false"; a
        // value of "False" leaves it visible.
        if (File.Exists(Utility.AppFolderPath + @"\MinDAC.dll") && Utility.GetSingleConfigurationSetting("CashDrawer") == "false")
            grpCashDrawer.Hide();
       

        // Printers are added before the saved values are loaded so that setting
        // cbxReceiptPrinter.Text can match an existing item in the drop-down list.
        foreach (string p in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            cbxReceiptPrinter.Items.Add(p);

        // Filled before cbxBackupTime.Text is set from Settings, for the same reason as the
        // printer list.
        FillTimeComboBox();
        
        // On first run the stored values are skipped and the fields keep the designer defaults,
        // for example tax rate "0", copies "1" and drawer values "0".
        if (Utility.GetSingleConfigurationSetting("FirstRun") == "False")
        {
            // Close here still raises FormClosing, so during first run the exit prompt can appear.
            if (_companyManager.GetCompanyInformation())
            {
                txtCompanyID.Text = Settings.StoreId;
                txtName.Text = Settings.Name;
                txtAddress1.Text = Settings.Address1;
                txtAddress2.Text = Settings.Address2;
                txtCity.Text = Settings.City;
                txtState.Text = Settings.State;
                txtZip.Text = Settings.Zip;
                txtPhone.Text = Settings.Phone;
                txtEmail.Text = Settings.Email;
                txtWeb.Text = Settings.Website;
                txtTaxRate.Text = Settings.TaxRate.ToString();
                cbxReceiptPrinter.Text = Settings.ReceiptPrinter;
                cbxReceiptPaperType.Text = Settings.ReceiptPaperType;
                txtReceiptCopies.Text = Settings.ReceiptCopies.ToString();
                txtDrawerLimit.Text = Settings.DrawerLimit.ToString();
                txtDrawerOffset.Text = Settings.DrawerAllowableOffset.ToString();
                txtSMTPEmailAddress.Text = Settings.EmailUsername;
                txtSMTPEmailPassword.Text = Settings.EmailPassword;
                txtSMTPServer.Text = Settings.SmtpServer;
                chkRequireLogin.Checked = Settings.LoginRequired;

                // An empty DbBackupLocation means automatic backup is off. Checking the box fires
                // chkAutoBackup_CheckedChanged, which enables the path box and Browse button
                // before the path is written.
                if (Settings.DbBackupLocation.Length > 0)
                {
                    chkAutoBackup.Checked = true;
                    txtBackupPath.Text = Settings.DbBackupLocation;
                    cbxBackupTime.Text = Settings.DbBackupTime.ToShortTimeString();
                }

                // "None" is the value btnOK_Click stores when online backup is off. Checking the
                // box enables the login boxes, and filling them fires TextChanged, so a loaded
                // login must be verified again before saving.
                if (Settings.DbBackupUsername != "None")
                {
                    chkOnlineBackup.Checked = true;
                    txtOnlineBackupUsername.Text = Settings.DbBackupUsername;
                    txtOnlineBackupPassword.Text = Settings.DbBackupPassword;
                }
            }
            else
            {
                MessageBox.Show("There was an issue starting the Point of Sale system. Please try again.");
                Close();
            }
        }

        // In demo mode the designer texts stay. Otherwise the labels are renamed and lblTaxAmount
        // moves 40 pixels left, from x 190 to x 150.
        if(System.Configuration.ConfigurationManager.AppSettings["DemoMode"].ToLower() == "true")
        {
            lblTaxId.Text = "ZIP Code";
            lblTaxAmount.Text = "Tax Rato:";
            lblTaxAmount.Location = new Point(190, 161);
        }
        else
        {
            lblTaxId.Text = "Tax Id";
            lblTaxAmount.Text = "Sales Tax:";
            lblTaxAmount.Location = new Point(150, 161);
        }

        Activate();

        // Leaves the store ID text selected so typing replaces it.
        txtCompanyID.SelectAll();
    }

    /// <summary>
    /// Warns the user that the Initial Setup is required and asks
    /// for confirmation before the form is closed.
    /// </summary>
    void Company_FormClosing(object sender, FormClosingEventArgs e)
    {
        // This handler runs for every close, including Save, Cancel and a failed load. On Yes it
        // resets the attributes of AppSettings.xml, or of AppSettings.xml.old when the first is
        // absent, to Normal.
        if (Utility.GetSingleConfigurationSetting("FirstRun") == "True")
        {
            if (MessageBox.Show("You must finish the Initial Setup. Are you sure you wish to exit?", String.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                FileInfo settingsFile;

                if (File.Exists(Application.StartupPath + @"\AppSettings.xml"))
                    settingsFile = new FileInfo(Application.StartupPath + @"\AppSettings.xml");
                else
                    settingsFile = new FileInfo(Application.StartupPath + @"\AppSettings.xml.old");

                settingsFile.Attributes = FileAttributes.Normal;
            }
            else
            {
                // Answering No keeps the form open.
                e.Cancel = true;
            }
        }
    }

    //General button click event handler
    void btnOK_Click(object sender, System.EventArgs e)
    {
        // The wait screen is shown modeless and owned by this form. Refresh paints it before the
        // synchronous work below blocks the UI thread.
        TORVORIX.Reports.WaitScreen frmControl = new TORVORIX.Reports.WaitScreen();
        frmControl.lblMessage.Text = "Saving";
        frmControl.Show(this);

        frmControl.Refresh();

        // When validation fails, only the wait screen closes and the form stays open; ValidateForm
        // has already shown its message.
        if (ValidateForm())
        {
            Company c = new Company();
            c.Id = txtCompanyID.Text;
            c.Name = txtName.Text;
            c.Address1 = txtAddress1.Text;
            c.Address2 = txtAddress2.Text;
            c.City = txtCity.Text;
            c.State = txtState.Text;
            c.Zip = txtZip.Text;
            c.Phone = txtPhone.Text;
            c.Email = txtEmail.Text;
            c.Website = txtWeb.Text;
            // These parses rely on ValidateForm having accepted the same texts through the Utility
            // validators; for example "7.25" becomes 7.25.
            c.TaxRate = Double.Parse(txtTaxRate.Text);
            c.ReceiptPrinter = cbxReceiptPrinter.Text;
            c.ReceiptCopies = Int32.Parse(txtReceiptCopies.Text);
            c.ReceiptPaper = cbxReceiptPaperType.Text;
            c.DrawerLimit = Double.Parse(txtDrawerLimit.Text);
            c.DrawerAllowableOffset = Double.Parse(txtDrawerOffset.Text);
            c.EmailUsername = txtSMTPEmailAddress.Text;
            c.EmailPassword = txtSMTPEmailPassword.Text;
            c.SmtpServer = txtSMTPServer.Text;
            c.LoginRequired = chkRequireLogin.Checked;

            if (chkAutoBackup.Checked)
            {
                c.DbBackupLocation = txtBackupPath.Text;
                // DateTime.Parse of a short time such as "2:00 AM" yields that time on the current
                // date.
                c.DbBackupTime = DateTime.Parse(cbxBackupTime.Text);
            }

            if(chkOnlineBackup.Checked)
            {
                c.DbBackupUsername = txtOnlineBackupUsername.Text;
                c.DbBackupPassword = txtOnlineBackupPassword.Text;
            }
            else
            {
                // The "None" values are the ones Company_Load tests to decide whether online
                // backup was enabled.
                c.DbBackupUsername = "None";
                c.DbBackupPassword = "None";
            }

            if (_companyManager.SaveCompanySettings(c))
            {
                if (chkAutoBackup.Checked)
                {
                    // Creates or empties the marker file EZRPOS_Backup.dat, then blocks the UI
                    // thread for 3 seconds before starting AutoBackup.exe.
                    StreamWriter wf = new StreamWriter(Application.StartupPath + @"\EZRPOS_Backup.dat");
                    wf.Close();
                    wf.Dispose();

                    System.Threading.Thread.Sleep(3000);

                    Process.Start(Application.StartupPath + @"\AutoBackup.exe");
                }

                SettingsSaved = true;
                // Reloads company information so Settings reflects what was just saved.
                _companyManager.GetCompanyInformation();
                MessageBox.Show("Company information changes have been successfully saved.");

                try
                {
                    // CheckForIllegalCrossThreadCalls is static, so this turns the check off for
                    // every control in the process from here on.
                    Control.CheckForIllegalCrossThreadCalls = false;
                    Thread SendEmail = new Thread(SendInternalNotification);
                    // The Company is passed as the thread argument. The empty catch covers only
                    // creating and starting the thread; exceptions inside SendInternalNotification
                    // occur on the new thread and are not caught here.
                    SendEmail.Start(c);
                }
                catch
                {
                }
            }
            else
            {
                MessageBox.Show("Company information not saved properly. Please try again or contact for help.", "Notice", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs after any valid form, whether or not the save succeeded.
            Close();
        }

        frmControl.Close();
    }

    /// <summary>
    /// Ensures that all required inputs are not blank.
    /// </summary>
    /// <returns>True or False</returns>
    bool ValidateForm()
    {
        // Checks run in a fixed order. The first failure shows a message, usually switches to the
        // tab holding the field, and returns false.
        if (cbxReceiptPrinter.Text == string.Empty)
        {
            MessageBox.Show("You must pick a receipt printer in order to continue.");
            tabControl.SelectedTab = tsHardware;
            cbxReceiptPrinter.SelectAll();
            return false;
        }

        if (cbxReceiptPaperType.Text == string.Empty)
        {
            MessageBox.Show("You must select a receipt paper size in order to continue.");
            tabControl.SelectedTab = tsHardware;
            cbxReceiptPaperType.SelectAll();
            return false;
        }

        // A null result from the Utility validators is treated as unparseable text.
        if (Utility.ValidateDoubleData(txtTaxRate.Text) == null)
        {
            MessageBox.Show("The Tax Rate value you have entered must be a valid number.");
            tabControl.SelectedTab = tabCompany;
            txtTaxRate.SelectAll();
            return false;
        }

        if (Utility.ValidateIntegerData(txtReceiptCopies.Text) == null)
        {
            MessageBox.Show("The receipt copies number must be a valid number.");
            tabControl.SelectedTab = tsHardware;
            txtReceiptCopies.SelectAll();
            return false;
        }

        if (Utility.ValidateDoubleData(txtDrawerLimit.Text) == null)
        {
            MessageBox.Show("The drawer limit must be a valid number.");
            tabControl.SelectedTab = tsHardware;
            txtDrawerLimit.SelectAll();
            return false;
        }

        if (Utility.ValidateDoubleData(txtDrawerOffset.Text) == null)
        {
            MessageBox.Show("The allowable offset must be a valid number.");
            tabControl.SelectedTab = tsHardware;
            txtDrawerOffset.SelectAll();
            return false;
        }

        // No tab switch here, so the Company tab must be shown for the selection to be visible.
        if (!Utility.IsValidEmail(txtEmail.Text))
        {
            MessageBox.Show("The email you entered is invalid.");
            txtEmail.SelectAll();
            return false;
        }

        // Any path of at least three characters passes, so a drive root such as "C:\" is accepted.
        if (chkAutoBackup.Checked && txtBackupPath.Text.Length < 3)
        {
            MessageBox.Show("You must fill in a backup location for your point of sale database.");
            tabControl.SelectedTab = tsBackup;
            return false;
        }

        // The backup time is rejected unless an item in the list is selected.
        if (chkAutoBackup.Checked && cbxBackupTime.SelectedIndex < 0)
        {
            MessageBox.Show("You must pick a time where you want the backup to be made.");
            tabControl.SelectedTab = tsBackup;
            return false;
        }

        // Fails when online backup is on and either the username or the password is empty.
        if ((chkOnlineBackup.Checked && txtOnlineBackupPassword.Text.Length == 0) ||
            (chkOnlineBackup.Checked && txtOnlineBackupUsername.Text.Length == 0))
        {
            MessageBox.Show("You must enter both a username and password for online database backups.");
            tabControl.SelectedTab = tsBackup;
            return false;
        }

        // Verification is required whenever either box has text, independent of the checkbox.
        // Unchecking online backup clears both boxes, which avoids this check.
        if ((txtOnlineBackupUsername.Text.Length > 0 || txtOnlineBackupPassword.Text.Length > 0))
        {
            if (!this.OnlineBackupVerified)
            {
                MessageBox.Show("You must verify the online database backup login.");
                tabControl.SelectedTab = tsBackup;
                return false;
            }
        }

        // Assumes every direct child of each tab page is a GroupBox, because the foreach cast
        // would throw otherwise. Only controls inside group boxes tagged "Required" are checked,
        // including the paper-size combo box.
        foreach (TabPage tp in tabControl.Controls)
        {
            foreach (GroupBox gb in tp.Controls)
            {
                foreach (Control o in gb.Controls)
                {
                    if (o.Tag != null)
                    {
                        if (o.Tag.ToString() == "Required" && o.Text.Length == 0)
                        {
                            MessageBox.Show("Please make sure that all required fields are complete.");
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }

    private void chkOnlineBackup_CheckedChanged(object sender, EventArgs e)
    {
        // Toggles on the username box's Enabled state rather than Checked, starting from the
        // designer's disabled state. Clearing the text fires TextChanged, which also resets the
        // verified flag.
        if (txtOnlineBackupUsername.Enabled)
        {
            txtOnlineBackupUsername.Text = string.Empty;
            txtOnlineBackupPassword.Text = string.Empty;
            txtOnlineBackupUsername.Enabled = false;
            txtOnlineBackupPassword.Enabled = false;
        }
        else
        {
            if (chkAutoBackup.Checked == false)
            {
                MessageBox.Show("You must check automatic backup before enabling online backup.");
                // Checking automatic backup fires its handler, which enables the path box and
                // Browse button.
                chkAutoBackup.Checked = true;
            }

            txtOnlineBackupUsername.Enabled = true;
            txtOnlineBackupPassword.Enabled = true;
        }
    }

    private void chkAutoBackup_CheckedChanged(object sender, EventArgs e)
    {
        // Uses the same Enabled-based toggle. Turning the option off clears the path, but the time
        // box stays as it is.
        if (txtBackupPath.Enabled)
        {
            btnBrowseBackup.Enabled = false;
            txtBackupPath.Text = string.Empty;
            txtBackupPath.Enabled = false;
        }
        else
        {
            btnBrowseBackup.Enabled = true;
            txtBackupPath.Enabled = true;
        }
    }

    private void btnBrowseBackup_Click(object sender, EventArgs e)
    {
        if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            txtBackupPath.Text = folderBrowserDialog.SelectedPath;
    }

    private void FillTimeComboBox()
    {
        // Subtracting the current hour and minute gives midnight of today with the seconds left
        // over. The short-time format hides those seconds, so the list reads "12:00 AM", "1:00 AM"
        // through "11:00 PM" in US culture.
        DateTime time = DateTime.Now.AddHours(-DateTime.Now.Hour);
        time = time.AddMinutes(-DateTime.Now.Minute);

        for (int i = 0; i < 24; i++)
        {
            cbxBackupTime.Items.Add(time.AddHours(i).ToShortTimeString());
        }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void lnkGoPremium_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Opens the pricing page in the default browser only when a connection is reported.
        Internet i = new Internet();

        if (i.IsConnected())
            Process.Start("http://www.retailsuite.example/pricing?aff=1");
        else
            MessageBox.Show("Sorry. An Internet connection is not available right now.");
    }

    /// <summary>
    /// Runs on the background thread started by btnOK_Click. It sends the notification only when no
    /// company with this email is found.
    /// </summary>
    private void SendInternalNotification(object company)
    {
        Company c = (Company)company;
        if (!_companyManager.CompanyExists(c.Email))
        {
            _companyManager.SendInternalNotification(c);
        }
    } 
    
    private void btnTaxRateLookup_Click(object sender, EventArgs e)
    {
        // The dialog is modal, and nothing is read back from it into txtTaxRate here.
        TaxRateForm m = new TaxRateForm();
        m.ShowDialog();
        m.Dispose();
    }

    private void btnVerifyOnlineBackup_Click(object sender, EventArgs e)
    {
        // Uses a three-state result: null means the check could not run, false means the username
        // is not registered, and true is the only case that sets OnlineBackupVerified.
        bool? validUsername = _companyManager.VerifyOnlineBackupLogin(txtOnlineBackupUsername.Text, txtOnlineBackupPassword.Text);

        if (validUsername == null)
        {
            MessageBox.Show("Unable to verify online database backup login. Check your Internet connection and try again.");
        }
        else if(validUsername == false)
        {
            MessageBox.Show("The username you entered is not registered. Please check your username and try again.");
        }
        else if (validUsername == true)
        {
            MessageBox.Show("You have successfully verified the online backup login information!");
            OnlineBackupVerified = true;
        }
    }

    // A changed login must be verified again
    private void txtOnlineBackupLogin_TextChanged(object sender, EventArgs e)
    {
        // Both the username and the password boxes use this handler, so any keystroke in either
        // requires verifying again.
        OnlineBackupVerified = false;
    }

    #endregion
}
