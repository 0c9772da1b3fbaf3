/*
 * Reads a discount from a text box as either a percentage or an amount. SetDiscount validates it
 * and stores the result in DiscountFactor and DiscountMode for the caller to read once the dialog
 * closes. Cancel, or Escape through CancelButton, sets the factor to 0. The control box is hidden,
 * so the buttons are the way out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// Asks for the discount of the sale: a percentage of every price or an amount off the total.
/// </summary>
public sealed class DiscountDialog : Form
{
  IContainer components = null;
  private Label label1;
  private TextBox txtDiscount;
  private RadioButton rbPercent;
  private RadioButton rbAmount;
  private Button btnOk;
  private Button btnCancel;

  /// <summary>
  /// "%": the factor every price is multiplied by (0.9 for 10%); "$": the amount taken off the total; 0: no discount.
  /// </summary>
  public double DiscountFactor;
  /// <summary>
  /// Cancel does not reset this field. Only a DiscountFactor of 0 marks that no discount was given.
  /// </summary>
  public string DiscountMode = "%";

  public DiscountDialog()
  {
    InitializeComponent();
  }

  /// <summary>
  /// Reads the entered discount; false when it is not a valid one.
  /// </summary>
  public bool SetDiscount(string text, bool percent)
  {
    double? value = Utility.ValidateDoubleData(text);
    // Rejects text that does not parse, zero or negative values, and percentages of 100 or more.
    // An amount has no upper limit here.
    if (!value.HasValue || value <= 0 || (percent && value >= 100))
      return false;
    DiscountMode = percent ? "%" : "$";
    // Example: 15 as a percentage gives 1 - 15/100 = 0.85; 15 as an amount gives 15.
    DiscountFactor = percent ? 1 - value.Value / 100d : value.Value;
    return true;
  }

  private void btnOk_Click(object sender, EventArgs e)
  {
    // On invalid input the dialog stays open and the text is selected for retyping.
    if (SetDiscount(txtDiscount.Text, rbPercent.Checked))
      Close();
    else
    {
      MessageBox.Show("Descuento inválido. Por favor entre un número mayor que cero (porcentaje menor que 100).");
      txtDiscount.SelectAll();
    }
  }

  private void btnCancel_Click(object sender, EventArgs e)
  {
    DiscountFactor = 0;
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
    txtDiscount = new TextBox();
    rbPercent = new RadioButton();
    rbAmount = new RadioButton();
    btnOk = new Button();
    btnCancel = new Button();
    SuspendLayout();

    label1.AutoSize = true;
    label1.Location = new Point(12, 15);
    label1.Name = "label1";
    label1.Text = "Descuento:";

    txtDiscount.Location = new Point(90, 12);
    txtDiscount.Name = "txtDiscount";
    txtDiscount.Size = new Size(100, 20);
    txtDiscount.TabIndex = 0;
    txtDiscount.TextAlign = HorizontalAlignment.Right;

    rbPercent.AutoSize = true;
    rbPercent.Checked = true;
    rbPercent.Location = new Point(15, 42);
    rbPercent.Name = "rbPercent";
    rbPercent.TabIndex = 1;
    rbPercent.Text = "Porcentaje (%)";

    rbAmount.AutoSize = true;
    rbAmount.Location = new Point(120, 42);
    rbAmount.Name = "rbAmount";
    rbAmount.TabIndex = 2;
    rbAmount.Text = "Monto ($)";

    btnOk.Location = new Point(34, 72);
    btnOk.Name = "btnOk";
    btnOk.Size = new Size(75, 30);
    btnOk.TabIndex = 3;
    btnOk.Text = "Aceptar";
    btnOk.Click += new EventHandler(btnOk_Click);

    btnCancel.Location = new Point(116, 72);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(75, 30);
    btnCancel.TabIndex = 4;
    btnCancel.Text = "Cancelar";
    btnCancel.Click += new EventHandler(btnCancel_Click);

    AcceptButton = btnOk;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnCancel;
    ClientSize = new Size(225, 112);
    ControlBox = false;
    Controls.Add(btnCancel);
    Controls.Add(btnOk);
    Controls.Add(rbAmount);
    Controls.Add(rbPercent);
    Controls.Add(txtDiscount);
    Controls.Add(label1);
    Name = "DiscountDialog";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Descuento";
    ResumeLayout(false);
    PerformLayout();
  }
}
