/*
 * Lets the user pick a start and end date-time and passes them back through static Utility
 * members. CashDrawerDateSelected tells the caller whether CashDrawerFromDate and CashDrawerToDate
 * were set by this dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Common;

/// <summary>
/// Responsible for choosing the period the cash drawer is balanced for.
/// </summary>
public sealed class CashDrawerDateDialog : Form
{
  private IContainer components = null;
  private Label lblFrom;
  private Label lblTo;
  private DateTimePicker dtpFrom;
  private DateTimePicker dtpTo;
  private Button btnOk;
  private Button btnCancel;

  public CashDrawerDateDialog()
  {
    InitializeComponent();
    // The flag is cleared first, so closing the window any way other than Aceptar leaves it false.
    Utility.CashDrawerDateSelected = false;
    // The range defaults to midnight today up to the current moment.
    dtpFrom.Value = DateTime.Today;
    dtpTo.Value = DateTime.Now;
  }

  private void btnOk_Click(object sender, EventArgs e)
  {
    // Equal values pass. A start later than the end is refused, and the dialog stays open.
    if (dtpFrom.Value > dtpTo.Value)
    {
      MessageBox.Show("La fecha inicial debe ser anterior a la fecha final.");
      return;
    }
    Utility.CashDrawerFromDate = dtpFrom.Value;
    Utility.CashDrawerToDate = dtpTo.Value;
    Utility.CashDrawerDateSelected = true;
    Close();
  }

  private void btnCancel_Click(object sender, EventArgs e)
  {
    Utility.CashDrawerDateSelected = false;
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
    lblFrom = new Label();
    lblTo = new Label();
    dtpFrom = new DateTimePicker();
    dtpTo = new DateTimePicker();
    btnOk = new Button();
    btnCancel = new Button();
    SuspendLayout();

    lblFrom.AutoSize = true;
    lblFrom.Location = new Point(12, 16);
    lblFrom.Text = "Desde:";

    dtpFrom.CustomFormat = "dd/MM/yyyy HH:mm";
    dtpFrom.Format = DateTimePickerFormat.Custom;
    dtpFrom.Location = new Point(60, 12);
    dtpFrom.Name = "dtpFrom";
    dtpFrom.Size = new Size(140, 20);
    dtpFrom.TabIndex = 0;

    lblTo.AutoSize = true;
    lblTo.Location = new Point(12, 44);
    lblTo.Text = "Hasta:";

    dtpTo.CustomFormat = "dd/MM/yyyy HH:mm";
    dtpTo.Format = DateTimePickerFormat.Custom;
    dtpTo.Location = new Point(60, 40);
    dtpTo.Name = "dtpTo";
    dtpTo.Size = new Size(140, 20);
    dtpTo.TabIndex = 1;

    btnOk.Location = new Point(44, 74);
    btnOk.Name = "btnOk";
    btnOk.Size = new Size(75, 30);
    btnOk.TabIndex = 2;
    btnOk.Text = "Aceptar";
    btnOk.UseVisualStyleBackColor = true;
    btnOk.Click += new EventHandler(btnOk_Click);

    btnCancel.Location = new Point(125, 74);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(75, 30);
    btnCancel.TabIndex = 3;
    btnCancel.Text = "Cancelar";
    btnCancel.UseVisualStyleBackColor = true;
    btnCancel.Click += new EventHandler(btnCancel_Click);

    AcceptButton = btnOk;
    CancelButton = btnCancel;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(214, 116);
    Controls.Add(lblFrom);
    Controls.Add(dtpFrom);
    Controls.Add(lblTo);
    Controls.Add(dtpTo);
    Controls.Add(btnOk);
    Controls.Add(btnCancel);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    Name = "CashDrawerDateDialog";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Periodo del Cajón";
    ResumeLayout(false);
    PerformLayout();
  }
}
