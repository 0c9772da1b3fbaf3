/*
 * Gates a database restore behind the stored restore password and records the chosen source in
 * shared Utility fields. The constructor clears the previous choice, and Load marks the restore as
 * cancelled and lists the online backups. Each button calls ConfirmRestore, which clears
 * RestoreCancelled only when the password matches. The caller reads RestoreCancelled and the
 * Utility fields after the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Asks the restore password the store set and offers the online backups (Edit > Restore).
/// </summary>
public sealed class RestoreBackupForm : Form
{
  IContainer components = null;
  private Label lblPassword;
  private TextBox txtPassword;
  private Label lblBackups;
  private ListBox lstBackups;
  private Button btnFile;
  private Button btnOnline;
  private Button btnCancel;

  #region Constructor
  public RestoreBackupForm()
  {
    InitializeComponent();
    // Every restore starts without the choices of the previous one
    Utility.RestoreFromOnline = false;
    Utility.RestoreDatabasePath = string.Empty;
  }
  #endregion

  #region Properties
  /// <summary>
  /// True while the restore is held back (password not given); the caller then browses for no file.
  /// </summary>
  public bool RestoreCancelled;
  #endregion

  #region Methods

  /// <summary>
  /// The online backups of the account in the company settings, as "date - reference".
  /// </summary>
  private void LoadOnlineBackups()
  {
    lstBackups.Items.Clear();
    // A null array from the manager counts as no backups, and null entries are skipped. Each
    // "date;reference" entry is shown with " - " in place of the semicolon.
    foreach (string backup in new DatabaseManager().GetAvailableOnlineBackups() ?? new string[0])
    {
      if (backup != null)
        lstBackups.Items.Add(backup.Replace(";", " - "));
    }
    // Without any backups, the online button stays disabled.
    btnOnline.Enabled = lstBackups.Items.Count > 0;
  }

  /// <summary>
  /// Checks the restore password; when it is right, restores from a file (no reference) or the online backup named.
  /// </summary>
  public bool ConfirmRestore(string password, string reference)
  {
    // The stored setting is decrypted and compared with the typed text exactly, case included, and
    // a mismatch changes nothing.
    if (password != Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("DatabasePassword"), "TORVORIX"))
      return false;

    // An empty reference means a restore from a file, and any other reference selects that online
    // backup.
    Utility.RestoreFromOnline = reference.Length > 0;
    Utility.RestoreFromOnlineFileName = reference;
    RestoreCancelled = false;
    return true;
  }

  #endregion

  #region Events
  private void RestoreBackupForm_Load(object sender, EventArgs e)
  {
    RestoreCancelled = true;
    LoadOnlineBackups();
  }

  private void btnFile_Click(object sender, EventArgs e)
  {
    if (ConfirmRestore(txtPassword.Text, string.Empty))
      Close();
    else
      MessageBox.Show("La contraseña de restauración es incorrecta.");
  }

  private void btnOnline_Click(object sender, EventArgs e)
  {
    if (lstBackups.SelectedItem == null)
    {
      MessageBox.Show("Por favor seleccione un respaldo en línea.");
      return;
    }
    string backup = lstBackups.SelectedItem.ToString();
    // Takes the text after the first " - ", so an item "A - B7" yields the reference "B7".
    if (ConfirmRestore(txtPassword.Text, backup.Substring(backup.IndexOf(" - ") + 3)))
      Close();
    else
      MessageBox.Show("La contraseña de restauración es incorrecta.");
  }
  #endregion

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  /// <summary>
  /// Cancel closes through its DialogResult and has no handler, so RestoreCancelled stays true as
  /// Load set it.
  /// </summary>
  private void InitializeComponent()
  {
    lblPassword = new Label();
    txtPassword = new TextBox();
    lblBackups = new Label();
    lstBackups = new ListBox();
    btnFile = new Button();
    btnOnline = new Button();
    btnCancel = new Button();
    SuspendLayout();

    lblPassword.AutoSize = true;
    lblPassword.Location = new Point(12, 15);
    lblPassword.Text = "Contraseña de Restauración:";
    txtPassword.Location = new Point(170, 12);
    txtPassword.Name = "txtPassword";
    txtPassword.PasswordChar = '*';
    txtPassword.Size = new Size(150, 20);
    txtPassword.TabIndex = 0;

    lblBackups.AutoSize = true;
    lblBackups.Location = new Point(12, 44);
    lblBackups.Text = "Respaldos en Línea:";
    lstBackups.Location = new Point(12, 62);
    lstBackups.Name = "lstBackups";
    lstBackups.Size = new Size(308, 82);
    lstBackups.TabIndex = 1;

    btnFile.Location = new Point(12, 154);
    btnFile.Name = "btnFile";
    btnFile.Size = new Size(100, 30);
    btnFile.TabIndex = 2;
    btnFile.Text = "Desde Archivo";
    btnFile.UseVisualStyleBackColor = true;
    btnFile.Click += new EventHandler(btnFile_Click);

    btnOnline.Location = new Point(118, 154);
    btnOnline.Name = "btnOnline";
    btnOnline.Size = new Size(100, 30);
    btnOnline.TabIndex = 3;
    btnOnline.Text = "Desde Internet";
    btnOnline.UseVisualStyleBackColor = true;
    btnOnline.Click += new EventHandler(btnOnline_Click);

    btnCancel.DialogResult = DialogResult.Cancel;
    btnCancel.Location = new Point(224, 154);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(96, 30);
    btnCancel.TabIndex = 4;
    btnCancel.Text = "Cancelar";
    btnCancel.UseVisualStyleBackColor = true;

    AcceptButton = btnFile;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnCancel;
    ClientSize = new Size(332, 196);
    Controls.Add(btnCancel);
    Controls.Add(btnOnline);
    Controls.Add(btnFile);
    Controls.Add(lstBackups);
    Controls.Add(lblBackups);
    Controls.Add(txtPassword);
    Controls.Add(lblPassword);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "RestoreBackupForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Restaurar Respaldo";
    Load += new EventHandler(RestoreBackupForm_Load);
    ResumeLayout(false);
    PerformLayout();
  }
}
