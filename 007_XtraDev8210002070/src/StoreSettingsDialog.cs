/*
 * Loads and saves three store settings. The cash drawer flag and the encrypted restore password go
 * to the configuration, and an optional starting invoice number goes through OrderManager.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// The store values: starting invoice number, cash drawer and the password asked before a restore.
/// </summary>
public sealed class StoreSettingsDialog : Form
{
  private OrderManager orderManager = new OrderManager();

  public StoreSettingsDialog()
  {
    InitializeComponent();
  }

  private void StoreSettingsDialog_Load(object sender, EventArgs e)
  {
    // Any stored value other than exactly "false" checks the box.
    chkCashDrawer.Checked = Utility.GetSingleConfigurationSetting("CashDrawer") != "false";
    string password = Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("DatabasePassword"), "TORVORIX");
    // "empty" is the stored marker for no password (see SaveSettings) and is shown as a blank box,
    // whatever its case.
    txtPassword.Text = password.ToLower() == "empty" ? string.Empty : password;
  }

  private void btnOK_Click(object sender, EventArgs e)
  {
    int? invoice = Utility.ValidateIntegerData(txtStartingInvoice.Text);
    // A blank field passes; a filled one must be an integer of at least 1, so "0" or "abc" is
    // refused.
    if (txtStartingInvoice.Text.Length > 0 && (invoice == null || invoice < 1))
    {
      MessageBox.Show("El número de factura inicial debe ser un número entero positivo.");
      txtStartingInvoice.SelectAll();
      return;
    }
    if (SaveSettings(invoice, chkCashDrawer.Checked, txtPassword.Text))
      Close();
    else
      MessageBox.Show("No se pudo establecer el número de factura inicial.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
  }

  /// <summary>
  /// Saves the values; the invoice number only when one is given.
  /// </summary>
  public bool SaveSettings(int? startingInvoice, bool cashDrawer, string restorePassword)
  {
    Utility.SetSingleConfigurationSetting("CashDrawer", cashDrawer ? "true" : "false");
    Utility.SetSingleConfigurationSetting("DatabasePassword",
      Utility.Encryption.Encrypt(restorePassword.Length > 0 ? restorePassword : "empty", "TORVORIX"));
    // Both configuration values are already written by this point, so false here means only the
    // invoice number was not set.
    return startingInvoice == null || orderManager.SetStartingInvoice(startingInvoice.Value);
  }

  private void btnCancel_Click(object sender, EventArgs e)
  {
    Close();
  }

  IContainer components = null;
  private TextBox txtStartingInvoice, txtPassword;
  private CheckBox chkCashDrawer;
  private Button btnOK, btnCancel;

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    Label lblInvoice = new Label(), lblPassword = new Label();
    txtStartingInvoice = new TextBox();
    txtPassword = new TextBox();
    chkCashDrawer = new CheckBox();
    btnOK = new Button();
    btnCancel = new Button();
    SuspendLayout();

    lblInvoice.AutoSize = true;
    lblInvoice.Location = new Point(12, 15);
    lblInvoice.Text = "Factura Inicial:";
    txtStartingInvoice.Location = new Point(165, 12);
    txtStartingInvoice.Size = new Size(100, 20);
    txtStartingInvoice.TextAlign = HorizontalAlignment.Right;

    lblPassword.AutoSize = true;
    lblPassword.Location = new Point(12, 43);
    lblPassword.Text = "Contraseña de Restauración:";
    txtPassword.Location = new Point(165, 40);
    txtPassword.PasswordChar = '*';
    txtPassword.Size = new Size(100, 20);

    chkCashDrawer.AutoSize = true;
    chkCashDrawer.Location = new Point(15, 70);
    chkCashDrawer.Text = "Usar Cajón de Dinero";

    btnOK.Location = new Point(109, 100);
    btnOK.Size = new Size(75, 30);
    btnOK.Text = "OK";
    btnOK.UseVisualStyleBackColor = true;
    btnOK.Click += new EventHandler(btnOK_Click);
    btnCancel.DialogResult = DialogResult.Cancel;
    btnCancel.Location = new Point(190, 100);
    btnCancel.Size = new Size(75, 30);
    btnCancel.Text = "Cancelar";
    btnCancel.UseVisualStyleBackColor = true;
    btnCancel.Click += new EventHandler(btnCancel_Click);

    AcceptButton = btnOK;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnCancel;
    ClientSize = new Size(277, 142);
    Controls.AddRange(new Control[] { lblInvoice, txtStartingInvoice, lblPassword, txtPassword, chkCashDrawer, btnOK, btnCancel });
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "StoreSettingsDialog";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Información de la Tienda";
    Load += new EventHandler(StoreSettingsDialog_Load);
    ResumeLayout(false);
    PerformLayout();
  }
}
