/*
 * Collects the recipient address and covering message for an e-mailed receipt and passes them to
 * the caller through static fields on Utility. SendConfirmed tells the caller, after the dialog
 * closes, whether to send.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// Asks the address and the message of an e-mailed receipt.
/// </summary>
public sealed class EmailReceiptDialog : Form
{
  IContainer components = null;
  private Label label1;
  private Label label2;
  public TextBox txtEmail;
  private TextBox txtMessage;
  private Button btnOk;
  private Button btnCancel;

  /// <summary>
  /// True when the receipt is to be sent.
  /// </summary>
  public bool SendConfirmed;

  public EmailReceiptDialog()
  {
    InitializeComponent();
  }

  private void btnOk_Click(object sender, EventArgs e)
  {
    // An invalid address keeps the dialog open with the text selected for retyping, and nothing is
    // written to Utility.
    if (!Utility.IsValidEmail(txtEmail.Text))
    {
      MessageBox.Show("Dirección de correo electrónico inválida.");
      txtEmail.SelectAll();
      return;
    }
    Utility.EmailReceiptAddress = txtEmail.Text;
    Utility.EmailReceiptMessage = txtMessage.Text;
    SendConfirmed = true;
    Close();
  }

  private void btnCancel_Click(object sender, EventArgs e)
  {
    // Escape also lands here, because the form's CancelButton is btnCancel.
    SendConfirmed = false;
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
    label1 = new Label();
    label2 = new Label();
    txtEmail = new TextBox();
    txtMessage = new TextBox();
    btnOk = new Button();
    btnCancel = new Button();
    SuspendLayout();

    label1.AutoSize = true;
    label1.Location = new Point(12, 15);
    label1.Name = "label1";
    label1.Text = "Correo electrónico:";

    txtEmail.Location = new Point(120, 12);
    txtEmail.Name = "txtEmail";
    txtEmail.Size = new Size(230, 20);
    txtEmail.TabIndex = 0;

    label2.AutoSize = true;
    label2.Location = new Point(12, 42);
    label2.Name = "label2";
    label2.Text = "Mensaje:";

    txtMessage.Location = new Point(15, 60);
    txtMessage.Multiline = true;
    txtMessage.Name = "txtMessage";
    txtMessage.Size = new Size(335, 80);
    txtMessage.TabIndex = 1;
    txtMessage.Text = "Adjuntamos su comprobante de compra. ¡Gracias por su preferencia!";

    btnOk.Location = new Point(194, 150);
    btnOk.Name = "btnOk";
    btnOk.Size = new Size(75, 30);
    btnOk.TabIndex = 2;
    btnOk.Text = "Enviar";
    btnOk.Click += new EventHandler(btnOk_Click);

    btnCancel.Location = new Point(275, 150);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(75, 30);
    btnCancel.TabIndex = 3;
    btnCancel.Text = "Cancelar";
    btnCancel.Click += new EventHandler(btnCancel_Click);

    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnCancel;
    ClientSize = new Size(362, 190);
    ControlBox = false;
    Controls.Add(btnCancel);
    Controls.Add(btnOk);
    Controls.Add(txtMessage);
    Controls.Add(label2);
    Controls.Add(txtEmail);
    Controls.Add(label1);
    Name = "EmailReceiptDialog";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Enviar Comprobante por Correo";
    ResumeLayout(false);
    PerformLayout();
  }
}
