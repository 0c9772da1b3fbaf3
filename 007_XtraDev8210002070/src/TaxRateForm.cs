/*
 * Lists the additional tax rates from CompanyManager in a list view and adds or deletes them,
 * reloading the whole list after each change. Each rate is stored with a type of "%" or "$", taken
 * from the radio buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Adds and deletes the additional tax rates charged on taxable items besides the store's sales tax.
/// </summary>
public sealed class TaxRateForm : Form
{
  private CompanyManager companyManager = new CompanyManager();
  /// <summary>
  /// Kept in the same order as the list view rows, so a row index picks the rate to delete.
  /// </summary>
  private List<TaxRate> taxRates = new List<TaxRate>();

  public TaxRateForm()
  {
    InitializeComponent();
  }

  private void TaxRateForm_Load(object sender, EventArgs e)
  {
    RefreshTaxRates();
  }

  private void RefreshTaxRates()
  {
    lvTaxRates.Items.Clear();
    // A null result is shown as an empty list.
    taxRates = companyManager.GetAdditionalTaxRates() ?? new List<TaxRate>();
    foreach (TaxRate tr in taxRates)
      lvTaxRates.Items.Add(new ListViewItem(new string[] { tr.Name, tr.Rate.ToString(), tr.Type }));
  }

  private void btnAdd_Click(object sender, EventArgs e)
  {
    double? rate = Utility.ValidateDoubleData(txtRate.Text);
    if (txtName.Text.Trim().Length == 0 || rate == null)
    {
      MessageBox.Show("Por favor entre el nombre y una tasa válida.");
      return;
    }
    TaxRate tr = new TaxRate();
    tr.Name = Utility.ValidateText(txtName.Text.Trim());
    // The percent button starts checked, so "%" is the default type.
    tr.Type = rbPercent.Checked ? "%" : "$";
    tr.Rate = rate.Value;
    if (!companyManager.AddTaxRate(tr))
    {
      MessageBox.Show("No se pudo agregar la tasa de impuesto.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      return;
    }
    // The inputs are cleared only after a successful add, so a failed add keeps them for another
    // try.
    txtName.Clear();
    txtRate.Clear();
    RefreshTaxRates();
  }

  private void btnDelete_Click(object sender, EventArgs e)
  {
    if (lvTaxRates.SelectedIndices.Count == 0)
    {
      MessageBox.Show("Por favor seleccione una tasa de impuesto.");
      return;
    }
    if (MessageBox.Show("¿Está seguro que desea eliminar la tasa de impuesto seleccionada?", "Confirmación",
      MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
    {
      // MultiSelect is off, so the first selected index is the only one.
      if (!companyManager.DeleteTaxRate(taxRates[lvTaxRates.SelectedIndices[0]]))
        MessageBox.Show("No se pudo eliminar la tasa de impuesto.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      // The list is reloaded even when the delete fails, so it shows what the store now holds.
      RefreshTaxRates();
    }
  }

  private void btnClose_Click(object sender, EventArgs e)
  {
    Close();
  }

  IContainer components = null;
  private ListView lvTaxRates;
  private TextBox txtName, txtRate;
  private RadioButton rbPercent, rbAmount;
  private Button btnAdd, btnDelete, btnClose;

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    lvTaxRates = new ListView();
    Label lblName = new Label(), lblRate = new Label();
    txtName = new TextBox();
    txtRate = new TextBox();
    rbPercent = new RadioButton();
    rbAmount = new RadioButton();
    btnAdd = new Button();
    btnDelete = new Button();
    btnClose = new Button();
    SuspendLayout();

    lvTaxRates.Columns.Add("Nombre", 150);
    lvTaxRates.Columns.Add("Tasa", 70, HorizontalAlignment.Right);
    lvTaxRates.Columns.Add("Tipo", 40);
    lvTaxRates.FullRowSelect = true;
    lvTaxRates.HideSelection = false;
    lvTaxRates.Location = new Point(12, 12);
    lvTaxRates.MultiSelect = false;
    lvTaxRates.Size = new Size(280, 150);
    lvTaxRates.View = View.Details;

    lblName.AutoSize = true;
    lblName.Location = new Point(12, 175);
    lblName.Text = "Nombre:";
    txtName.Location = new Point(65, 172);
    txtName.Size = new Size(145, 20);

    lblRate.AutoSize = true;
    lblRate.Location = new Point(12, 203);
    lblRate.Text = "Tasa:";
    txtRate.Location = new Point(65, 200);
    txtRate.Size = new Size(60, 20);
    txtRate.TextAlign = HorizontalAlignment.Right;
    rbPercent.Checked = true;
    rbPercent.Location = new Point(135, 201);
    rbPercent.Size = new Size(35, 20);
    rbPercent.Text = "%";
    rbAmount.Location = new Point(175, 201);
    rbAmount.Size = new Size(35, 20);
    rbAmount.Text = "$";

    btnAdd.Location = new Point(217, 168);
    btnAdd.Size = new Size(75, 30);
    btnAdd.Text = "Agregar";
    btnAdd.UseVisualStyleBackColor = true;
    btnAdd.Click += new EventHandler(btnAdd_Click);
    btnDelete.Location = new Point(136, 235);
    btnDelete.Size = new Size(75, 30);
    btnDelete.Text = "Eliminar";
    btnDelete.UseVisualStyleBackColor = true;
    btnDelete.Click += new EventHandler(btnDelete_Click);
    btnClose.DialogResult = DialogResult.Cancel;
    btnClose.Location = new Point(217, 235);
    btnClose.Size = new Size(75, 30);
    btnClose.Text = "Cerrar";
    btnClose.UseVisualStyleBackColor = true;
    btnClose.Click += new EventHandler(btnClose_Click);

    AcceptButton = btnAdd;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnClose;
    ClientSize = new Size(304, 277);
    Controls.AddRange(new Control[] { lvTaxRates, lblName, txtName, lblRate, txtRate, rbPercent, rbAmount, btnAdd, btnDelete, btnClose });
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "TaxRateForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Impuestos Adicionales";
    Load += new EventHandler(TaxRateForm_Load);
    ResumeLayout(false);
    PerformLayout();
  }
}
