/*
 * Asks for the receipt number to refund and whether the whole receipt goes back, and returns both
 * through public fields. OK accepts only text that Utility.ValidateIntegerData recognizes, then
 * parses it into InvoiceNumber and records the checkbox before closing. Cancel sets InvoiceNumber
 * to 0, which callers read as no selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// Asks the receipt to refund and whether all of it is returned.
/// </summary>
public sealed class RefundSelectionDialog : Form
{
  IContainer components = null;
  private Label label1;
  private TextBox txtInvoice;
  private CheckBox chkWholeReceipt;
  private Button btnOk;
  private Button btnCancel;

  /// <summary>
  /// The receipt (invoice) number; 0 when cancelled.
  /// </summary>
  public int InvoiceNumber;
  /// <summary>
  /// True when the whole receipt is returned, false to pick the items.
  /// </summary>
  public bool IsFullRefund;
  /// <summary>
  /// The amount refunded.
  /// </summary>
  public double RefundAmount;

  public RefundSelectionDialog()
  {
    InitializeComponent();
  }

  private void btnOk_Click(object sender, EventArgs e)
  {
    if (!Utility.ValidateIntegerData(txtInvoice.Text).HasValue)
    {
      MessageBox.Show("Entrada Inválida. Por Favor entre el número de comprobante.");
      txtInvoice.SelectAll();
      return;
    }
    InvoiceNumber = int.Parse(txtInvoice.Text);
    IsFullRefund = chkWholeReceipt.Checked;
    // Emptying the shared list makes each refund start without items left over from an earlier
    // one.
    Utility.refundTransactionItems.Clear();
    Close();
  }

  private void btnCancel_Click(object sender, EventArgs e)
  {
    InvoiceNumber = 0;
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
    txtInvoice = new TextBox();
    chkWholeReceipt = new CheckBox();
    btnOk = new Button();
    btnCancel = new Button();
    SuspendLayout();

    label1.AutoSize = true;
    label1.Location = new Point(12, 15);
    label1.Name = "label1";
    label1.Text = "Número de Comprobante:";

    txtInvoice.Location = new Point(150, 12);
    txtInvoice.Name = "txtInvoice";
    txtInvoice.Size = new Size(80, 20);
    txtInvoice.TabIndex = 0;
    txtInvoice.TextAlign = HorizontalAlignment.Right;

    chkWholeReceipt.AutoSize = true;
    chkWholeReceipt.Location = new Point(15, 42);
    chkWholeReceipt.Name = "chkWholeReceipt";
    chkWholeReceipt.TabIndex = 1;
    chkWholeReceipt.Text = "Devolver todo el comprobante";

    btnOk.Location = new Point(74, 72);
    btnOk.Name = "btnOk";
    btnOk.Size = new Size(75, 30);
    btnOk.TabIndex = 2;
    btnOk.Text = "Aceptar";
    btnOk.Click += new EventHandler(btnOk_Click);

    btnCancel.Location = new Point(155, 72);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(75, 30);
    btnCancel.TabIndex = 3;
    btnCancel.Text = "Cancelar";
    btnCancel.Click += new EventHandler(btnCancel_Click);

    AcceptButton = btnOk;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnCancel;
    ClientSize = new Size(245, 112);
    ControlBox = false;
    Controls.Add(btnCancel);
    Controls.Add(btnOk);
    Controls.Add(chkWholeReceipt);
    Controls.Add(txtInvoice);
    Controls.Add(label1);
    Name = "RefundSelectionDialog";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Devolución de Artículos";
    ResumeLayout(false);
    PerformLayout();
  }
}
