/*
 * Balances the cash drawer in one grid. Each row is one payment type from OrderManager, with its
 * sold total and an editable counted cell that starts at "0". The summary line recomputes the
 * counted total and the difference whenever a counted cell changes. Saving first warns if counted
 * cash is over Settings.DrawerLimit. It then asks for confirmation when the difference exceeds
 * Settings.DrawerAllowableOffset. Finally it passes the "@name;value" strings from GetTotals to
 * CashDrawerManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Responsible for balancing the cash drawer: the sales of the chosen period by payment type against the amounts counted.
/// </summary>
public sealed class CashDrawerForm : Form
{
  private OrderManager orderManager = new OrderManager();
  private CashDrawerManager cashDrawerManager = new CashDrawerManager();
  /// <summary>
  /// The overall sales total comes from the parameterless GetDailySalesTotals, not from summing the
  /// grid rows. Every difference is measured against it.
  /// </summary>
  private double salesTotal;

  private IContainer components = null;
  private Label lblPeriod;
  private Label lblSummary;
  private DataGridView dgvTotals;
  private Button btnSave;
  private Button btnClose;

  public CashDrawerForm()
  {
    InitializeComponent();
  }

  private void CashDrawerForm_Load(object sender, EventArgs e)
  {
    LoadTotals();
  }

  /// <summary>
  /// Fills one row per payment type with its sales of the period in Utility.CashDrawerFromDate/ToDate.
  /// </summary>
  public void LoadTotals()
  {
    lblPeriod.Text = "Periodo: " + Utility.CashDrawerFromDate.ToString("g") + " - " + Utility.CashDrawerToDate.ToString("g");
    // Clearing first lets LoadTotals run again without duplicating rows.
    dgvTotals.Rows.Clear();
    List<string> paymentTypes = orderManager.GetPaymentTypes();
    // A null list leaves the grid empty. A null per-type total or overall total shows as 0.
    if (paymentTypes != null)
      foreach (string paymentType in paymentTypes)
        dgvTotals.Rows.Add(paymentType, orderManager.GetDailySalesTotals(paymentType) ?? 0.0, "0");
    salesTotal = orderManager.GetDailySalesTotals() ?? 0.0;
    UpdateSummary();
  }

  private double Counted(int row)
  {
    // Column 2 holds the counted amount. Text that ValidateDoubleData rejects counts as 0, so a
    // cell holding "abc" adds nothing to the counted total.
    return Utility.ValidateDoubleData(Convert.ToString(dgvTotals.Rows[row].Cells[2].Value)) ?? 0.0;
  }

  private double CountedTotal()
  {
    double counted = 0.0;
    for (int i = 0; i < dgvTotals.Rows.Count; i++)
      counted += Counted(i);
    return counted;
  }

  private void UpdateSummary()
  {
    // Example: sales 1,500.00 and counted 1,450.00 show a difference of -50.00. A negative value
    // means less was counted than sold.
    lblSummary.Text = string.Format("Total ventas: P {0:#,#0.00}     Total contado: P {1:#,#0.00}     Diferencia: P {2:#,#0.00}",
      salesTotal, CountedTotal(), CountedTotal() - salesTotal);
  }

  /// <summary>
  /// The totals as spCashDrawerTotals_Insert takes them: "@PaymentType;sold", then @Total, @Counted and @Difference.
  /// </summary>
  public ArrayList GetTotals()
  {
    ArrayList totals = new ArrayList();
    // Each row becomes "@<payment type>;<sold>", for example "@Cash;1200". The cell values are
    // used as they stand. Counted amounts per type are not sent, only their sum in @Counted.
    foreach (DataGridViewRow row in dgvTotals.Rows)
      totals.Add("@" + row.Cells[0].Value + ";" + row.Cells[1].Value);
    totals.Add("@Total;" + salesTotal);
    totals.Add("@Counted;" + CountedTotal());
    totals.Add("@Difference;" + (CountedTotal() - salesTotal));
    return totals;
  }

  private void dgvTotals_CellValueChanged(object sender, DataGridViewCellEventArgs e)
  {
    // Events with a row index below 0 are ignored.
    if (e.RowIndex >= 0)
      UpdateSummary();
  }

  private void btnSave_Click(object sender, EventArgs e)
  {
    for (int i = 0; i < dgvTotals.Rows.Count; i++)
    {
      // The payment type is matched against "cash" after lowering its case. The check is skipped
      // when DrawerLimit is 0 or less. It only warns, and saving goes on.
      if (Convert.ToString(dgvTotals.Rows[i].Cells[0].Value).ToLower() == "cash" && Settings.DrawerLimit > 0 && Counted(i) > Settings.DrawerLimit)
        MessageBox.Show(string.Format("El efectivo contado (P {0:#,#0.00}) excede el límite del cajón (P {1:#,#0.00}). Por favor retire el excedente.",
          Counted(i), Settings.DrawerLimit), "Cajón De Caja Registradora", MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    double difference = CountedTotal() - salesTotal;
    // Example: counted 1,450 against sales 1,500 gives -50. With an allowed offset of 20, |-50| >
    // 20, so the totals are saved only if the user answers Yes.
    if (Math.Abs(difference) > Settings.DrawerAllowableOffset && MessageBox.Show(string.Format("El cajón no cuadra: la diferencia es de P {0:#,#0.00}"
      + " y la permitida es de P {1:#,#0.00}.\r\n¿Desea guardar los totales de todos modos?", difference, Settings.DrawerAllowableOffset),
      "Cajón De Caja Registradora", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
      return;

    // The form closes only after a successful save. On failure it stays open and keeps the
    // entries.
    if (cashDrawerManager.SaveCashDrawerTotals(GetTotals()))
    {
      MessageBox.Show("Los totales del cajón han sido guardados.");
      Close();
    }
    else
      MessageBox.Show("No se pudieron guardar los totales del cajón.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
  }

  private void btnClose_Click(object sender, EventArgs e)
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
    lblPeriod = new Label();
    lblSummary = new Label();
    dgvTotals = new DataGridView();
    btnSave = new Button();
    btnClose = new Button();
    ((ISupportInitialize)dgvTotals).BeginInit();
    SuspendLayout();

    lblPeriod.AutoSize = true;
    lblPeriod.Location = new Point(12, 12);
    lblPeriod.Name = "lblPeriod";

    dgvTotals.AllowUserToAddRows = false;
    dgvTotals.AllowUserToDeleteRows = false;
    dgvTotals.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
    dgvTotals.ColumnCount = 3;
    dgvTotals.Columns[0].HeaderText = "Tipo de pago";
    dgvTotals.Columns[0].ReadOnly = true;
    dgvTotals.Columns[1].HeaderText = "Vendido";
    dgvTotals.Columns[1].ReadOnly = true;
    dgvTotals.Columns[1].DefaultCellStyle.Format = "#,#0.00";
    dgvTotals.Columns[2].HeaderText = "Contado";
    dgvTotals.Location = new Point(12, 35);
    dgvTotals.Name = "dgvTotals";
    dgvTotals.RowHeadersVisible = false;
    dgvTotals.Size = new Size(420, 230);
    dgvTotals.TabIndex = 0;
    dgvTotals.CellValueChanged += new DataGridViewCellEventHandler(dgvTotals_CellValueChanged);

    lblSummary.AutoSize = true;
    lblSummary.Location = new Point(12, 275);
    lblSummary.Name = "lblSummary";

    btnSave.Location = new Point(276, 300);
    btnSave.Name = "btnSave";
    btnSave.Size = new Size(75, 30);
    btnSave.TabIndex = 1;
    btnSave.Text = "Guardar";
    btnSave.UseVisualStyleBackColor = true;
    btnSave.Click += new EventHandler(btnSave_Click);

    btnClose.Location = new Point(357, 300);
    btnClose.Name = "btnClose";
    btnClose.Size = new Size(75, 30);
    btnClose.TabIndex = 2;
    btnClose.Text = "Cerrar";
    btnClose.UseVisualStyleBackColor = true;
    btnClose.Click += new EventHandler(btnClose_Click);

    CancelButton = btnClose;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(444, 342);
    Controls.Add(lblPeriod);
    Controls.Add(dgvTotals);
    Controls.Add(lblSummary);
    Controls.Add(btnSave);
    Controls.Add(btnClose);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "CashDrawerForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Cajón De Caja Registradora";
    Load += new EventHandler(CashDrawerForm_Load);
    ((ISupportInitialize)dgvTotals).EndInit();
    ResumeLayout(false);
    PerformLayout();
  }
}
