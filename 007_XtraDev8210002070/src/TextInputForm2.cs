/*
 * A dialog that returns one line of text in EnteredText. OK stores the text after
 * Utility.ValidateText, while Cancel or Escape stores an empty string. A caller can preset
 * EnteredText to prefill the box on load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Common;

public sealed class TextInputForm2 : Form
{
  IContainer components = null;
  private Label label1;
  private TextBox txtCustomerName;
  private Button btnOk;
  private Button btnCancel;

  #region Constructor
  public TextInputForm2()
  {
    InitializeComponent();
  }
  #endregion

  #region Properties
  public string EnteredText = string.Empty;
  #endregion

  #region Events
  private void btnOk_Click(object sender, EventArgs e)
  {
      // Pressing Enter also runs this, through AcceptButton.
      EnteredText = Utility.ValidateText(txtCustomerName.Text);
      Close();
  }

  private void btnCancel_Click(object sender, EventArgs e)
  {
    EnteredText = string.Empty;
    Close();
  }

  private void TextInputForm2_Load(object sender, EventArgs e)
  {
    if (EnteredText.Length > 0)
      txtCustomerName.Text = EnteredText;
  }
  #endregion

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    label1 = new Label();
    txtCustomerName = new TextBox();
    btnOk = new Button();
    btnCancel = new Button();
    SuspendLayout();

    label1.AutoSize = true;
    label1.Location = new Point(12, 15);
    label1.Name = "label1";
    label1.Size = new Size(38, 13);
    label1.TabIndex = 0;
    label1.Text = "Name:";

    txtCustomerName.Location = new Point(56, 12);
    txtCustomerName.Name = "txtCustomerName";
    txtCustomerName.Size = new Size(157, 20);
    txtCustomerName.TabIndex = 1;

    btnOk.Location = new Point(34, 46);
    btnOk.Name = "btnOk";
    btnOk.Size = new Size(75, 30);
    btnOk.TabIndex = 2;
    btnOk.Text = "OK";
    btnOk.UseVisualStyleBackColor = true;
    btnOk.Click += new EventHandler(btnOk_Click);

    btnCancel.DialogResult = DialogResult.Cancel;
    btnCancel.Location = new Point(116, 46);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(75, 30);
    btnCancel.TabIndex = 3;
    btnCancel.Text = "Cancel";
    btnCancel.UseVisualStyleBackColor = true;
    btnCancel.Click += new EventHandler(btnCancel_Click);

    AcceptButton = btnOk;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnCancel;
    ClientSize = new Size(225, 86);
    ControlBox = false;
    Controls.Add(btnCancel);
    Controls.Add(btnOk);
    Controls.Add(txtCustomerName);
    Controls.Add(label1);
    Name = "Customer";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Customer";
    Load += new EventHandler(TextInputForm2_Load);
    ResumeLayout(false);
    PerformLayout();
  }
}
