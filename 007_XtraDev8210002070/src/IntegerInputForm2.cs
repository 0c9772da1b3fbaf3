/*
 * Collects an integer in a small dialog: OK checks the text, stores it in _Code and closes the
 * form, while Cancel stores 0 and closes. After the form shuts, callers read the result through
 * EnteredValue, GetValue or Confirmed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// Responsible for entering a numeric code.
/// </summary>
public sealed class IntegerInputForm2 : Form
{
  IContainer components = null;
  private Label label1;
  private TextBox txtCode;
  private Button btnOk;
  private Button btnCancel;

  #region Constructor
  public IntegerInputForm2()
  {
    InitializeComponent();
  }

  #endregion

  #region Properties
  private int _Code;

  public bool Confirmed
  {
    // Zero is the cancel marker, so a typed 0 also reads as not confirmed.
    get { return _Code != 0; }
  }

  public int EnteredValue
  {
    get { return _Code; }
  }
  #endregion

  #region Methods

  public int GetValue()
  {
      return _Code;
  }

  public void SetValue(int value)
  {
      _Code = value;
  }

  #endregion

  #region Events
  private void IntegerInputForm2_Load(object sender, EventArgs e)
  {
    
  }

  private void btnOk_Click(object sender, EventArgs e)
  {
    // When the check fails, the form stays open and the text is selected for retyping.
    if (Utility.ValidateIntegerData(txtCode.Text).HasValue)
    {
      // The text is parsed only after ValidateIntegerData returned a value.
      SetValue(int.Parse(txtCode.Text));
      Close();
    }
    else
    {
      MessageBox.Show("Code already used.");
      txtCode.SelectAll();
    }
  }

  private void btnCancel_Click(object sender, EventArgs e)
  {
    SetValue(0);
    Close();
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
    txtCode = new TextBox();
    btnOk = new Button();
    btnCancel = new Button();
    SuspendLayout();

    label1.AutoSize = true;
    label1.Location = new Point(12, 19);
    label1.Name = "label1";
    label1.Size = new Size(75, 13);
    label1.TabIndex = 0;
    label1.Text = "Sender Code:";

    txtCode.Location = new Point(93, 16);
    txtCode.Name = "txtCode";
    txtCode.Size = new Size(60, 20);
    txtCode.TabIndex = 1;
    txtCode.Text = "0";
    txtCode.TextAlign = HorizontalAlignment.Right;

    btnOk.Location = new Point(12, 50);
    btnOk.Name = "btnOk";
    btnOk.Size = new Size(60, 30);
    btnOk.TabIndex = 2;
    btnOk.Text = "OK";
    btnOk.UseVisualStyleBackColor = true;
    btnOk.Click += new EventHandler(btnOk_Click);

    btnCancel.Location = new Point(93, 50);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(60, 30);
    btnCancel.TabIndex = 3;
    btnCancel.Text = "Cancel";
    btnCancel.UseVisualStyleBackColor = true;
    btnCancel.Click += new EventHandler(btnCancel_Click);

    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(168, 91);
    ControlBox = false;
    Controls.Add(btnCancel);
    Controls.Add(btnOk);
    Controls.Add(txtCode);
    Controls.Add(label1);
    Name = "SenderCode";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Sender Code";
    Load += new EventHandler(IntegerInputForm2_Load);
    ResumeLayout(false);
    PerformLayout();
  }
}
