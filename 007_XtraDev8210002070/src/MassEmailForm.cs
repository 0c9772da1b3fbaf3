/*
 * Sends one subject and body to every customer whose stored e-mail address passes
 * Utility.IsValidEmail. On load the addresses are read once into a list and counted on a label.
 * Send checks the inputs, sends one message per address on port 25 with the server and credentials
 * from Settings, and reports how many went out. The form closes only when every message was sent,
 * so after a partial failure the user can read the error and try again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Responsible for sending one message to every customer with an e-mail address.
/// </summary>
public sealed class MassEmailForm : Form
{
  /// <summary>
  /// Reset at the start of each SendEmail call and overwritten by each failure, so after a run it
  /// holds only the text of the last failed address.
  /// </summary>
  public string ErrorMessage = string.Empty;

  private CustomerManager customerManager = new CustomerManager();
  /// <summary>
  /// Filled in Load, and btnSend_Click refuses to send while it is empty.
  /// </summary>
  private List<string> addresses = new List<string>();

  private IContainer components = null;
  private Label lblRecipients;
  private Label lblSubject;
  private Label lblBody;
  private TextBox txtSubject;
  private TextBox txtBody;
  private Button btnSend;
  private Button btnCancel;

  public MassEmailForm()
  {
    InitializeComponent();
  }

  private void MassEmailForm_Load(object sender, EventArgs e)
  {
    addresses = GetCustomerAddresses();
    lblRecipients.Text = "Destinatarios: " + addresses.Count + " clientes con correo electrónico";
  }

  /// <summary>
  /// The valid e-mail addresses of the customers.
  /// </summary>
  public List<string> GetCustomerAddresses()
  {
    // Only rows whose Email passes IsValidEmail are kept, and a null DataSet gives an empty list.
    List<string> list = new List<string>();
    DataSet customers = customerManager.GetCustomerList();
    if (customers != null)
      foreach (DataRow row in customers.Tables[0].Rows)
        if (Utility.IsValidEmail(row["Email"].ToString()))
          list.Add(row["Email"].ToString());
    return list;
  }

  /// <summary>
  /// Sends the message to each address through the company's SMTP server.
  /// </summary>
  /// <returns>The number of messages sent.</returns>
  public int SendEmail(List<string> toAddresses, string subject, string body, int smtpPort)
  {
    int sent = 0;
    ErrorMessage = string.Empty;
    foreach (string address in toAddresses)
    {
      // A new message object is made for each address, so each recipient gets a separate mail that
      // carries only that one address.
      MelviVia.Utilities.Email email = new MelviVia.Utilities.Email();
      email.ToAddress.Add(address);
      email.FromAddress = Settings.Email;
      email.MailServer = Settings.SmtpServer;
      email.SmtpPort = smtpPort;
      email.UserName = Settings.EmailUsername;
      email.Password = Settings.EmailPassword;
      // Authentication is switched on only when a password is stored, and an empty password sends
      // without logging in.
      email.SmtpAuthentication = Settings.EmailPassword.Length > 0;
      email.Subject = subject;
      email.Body = body;

      // A non-null result from the helper counts as sent, and otherwise the helper's error text is
      // kept.
      if (email.SendEmail() != null)
        sent++;
      else
        ErrorMessage = email.ErrorMessage;
    }
    return sent;
  }

  private void btnSend_Click(object sender, EventArgs e)
  {
    if (txtSubject.Text.Trim().Length == 0 || txtBody.Text.Trim().Length == 0 || addresses.Count == 0)
    {
      MessageBox.Show("Por favor escriba el asunto y el mensaje. Debe haber al menos un cliente con correo electrónico.");
      return;
    }

    Cursor = Cursors.WaitCursor;
    int sent = SendEmail(addresses, txtSubject.Text, txtBody.Text, 25);
    Cursor = Cursors.Default;

    MessageBox.Show("Se enviaron " + sent + " de " + addresses.Count + " mensajes." + "\r\n" + ErrorMessage, "Correo Masivo",
      MessageBoxButtons.OK, sent == addresses.Count ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
    // For example, with 10 addresses and 8 sent, the box shows "8 de 10" with a warning icon and
    // the form stays open.
    if (sent == addresses.Count)
      Close();
  }

  private void btnCancel_Click(object sender, EventArgs e)
  {
    Close();
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    lblRecipients = new Label();
    lblSubject = new Label();
    lblBody = new Label();
    txtSubject = new TextBox();
    txtBody = new TextBox();
    btnSend = new Button();
    btnCancel = new Button();
    SuspendLayout();

    lblRecipients.AutoSize = true;
    lblRecipients.Location = new Point(12, 12);
    lblRecipients.Name = "lblRecipients";

    lblSubject.AutoSize = true;
    lblSubject.Location = new Point(12, 40);
    lblSubject.Text = "Asunto:";

    txtSubject.Location = new Point(70, 37);
    txtSubject.Name = "txtSubject";
    txtSubject.Size = new Size(380, 20);
    txtSubject.TabIndex = 0;

    lblBody.AutoSize = true;
    lblBody.Location = new Point(12, 68);
    lblBody.Text = "Mensaje:";

    txtBody.Location = new Point(70, 65);
    txtBody.Multiline = true;
    txtBody.Name = "txtBody";
    txtBody.ScrollBars = ScrollBars.Vertical;
    txtBody.Size = new Size(380, 200);
    txtBody.TabIndex = 1;

    btnSend.Location = new Point(294, 275);
    btnSend.Name = "btnSend";
    btnSend.Size = new Size(75, 30);
    btnSend.TabIndex = 2;
    btnSend.Text = "Enviar";
    btnSend.UseVisualStyleBackColor = true;
    btnSend.Click += new EventHandler(btnSend_Click);

    btnCancel.Location = new Point(375, 275);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(75, 30);
    btnCancel.TabIndex = 3;
    btnCancel.Text = "Cancelar";
    btnCancel.UseVisualStyleBackColor = true;
    btnCancel.Click += new EventHandler(btnCancel_Click);

    CancelButton = btnCancel;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(462, 317);
    Controls.Add(lblRecipients);
    Controls.Add(lblSubject);
    Controls.Add(txtSubject);
    Controls.Add(lblBody);
    Controls.Add(txtBody);
    Controls.Add(btnSend);
    Controls.Add(btnCancel);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "MassEmailForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Correo Masivo";
    Load += new EventHandler(MassEmailForm_Load);
    ResumeLayout(false);
    PerformLayout();
  }
}
