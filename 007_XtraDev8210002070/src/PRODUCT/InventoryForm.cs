/*
 * Shows ProductManager's inventory DataSet in a read-only grid that selects one full row at a
 * time. Selecting a row copies its QuantityOnHand into the text box. Ajustar validates the typed
 * whole number, sends it with the row's ProductId to AdjustInventoryLevel, then reloads the grid.
 * The first table must have QuantityOnHand and ProductId columns, since both are read by name.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Lists the stock levels of the products and sets the level of the selected one.
/// </summary>
public sealed class InventoryForm : Form
{
  private ProductManager productManager = new ProductManager();

  public InventoryForm()
  {
    InitializeComponent();
  }

  private void InventoryForm_Load(object sender, EventArgs e)
  {
    RefreshInventory();
  }

  private void RefreshInventory()
  {
    DataSet ds = productManager.GetProductInventoryList();
    // A null DataSet shows an error and leaves the previous grid contents in place.
    if (ds == null)
    {
      MessageBox.Show("Error al obtener el inventario.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      return;
    }
    dgvInventory.DataSource = ds.Tables[0].DefaultView;
    dgvInventory.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
  }

  private void dgvInventory_SelectionChanged(object sender, EventArgs e)
  {
    // The quantity cell's value is converted with ToString, so a DBNull quantity shows as empty
    // text.
    if (dgvInventory.SelectedRows.Count > 0)
      txtQuantity.Text = dgvInventory.SelectedRows[0].Cells["QuantityOnHand"].Value.ToString();
  }

  private void btnAdjust_Click(object sender, EventArgs e)
  {
    if (dgvInventory.SelectedRows.Count == 0)
    {
      MessageBox.Show("Por favor seleccione un producto.");
      return;
    }
    // Text that ValidateIntegerData rejects stops here, before anything is sent.
    int? quantity = Utility.ValidateIntegerData(txtQuantity.Text);
    if (quantity == null)
    {
      MessageBox.Show("La existencia debe ser un número entero.");
      txtQuantity.SelectAll();
      return;
    }
    // The row index is kept because RefreshInventory rebinds the grid.
    int row = dgvInventory.SelectedRows[0].Index;
    if (!productManager.AdjustInventoryLevel(dgvInventory.SelectedRows[0].Cells["ProductId"].Value.ToString(), quantity.Value))
    {
      MessageBox.Show("No se pudo ajustar el inventario.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      return;
    }
    RefreshInventory();
    // The same position is selected again only if it still exists. For example, index 5 is skipped
    // when the reloaded grid has only 5 rows.
    if (row < dgvInventory.Rows.Count)
      dgvInventory.CurrentCell = dgvInventory.Rows[row].Cells[0];
  }

  private void btnClose_Click(object sender, EventArgs e)
  {
    Close();
  }

  IContainer components = null;
  private DataGridView dgvInventory;
  private Label lblQuantity;
  private TextBox txtQuantity;
  private Button btnAdjust, btnClose;

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    dgvInventory = new DataGridView();
    lblQuantity = new Label();
    txtQuantity = new TextBox();
    btnAdjust = new Button();
    btnClose = new Button();
    ((ISupportInitialize)dgvInventory).BeginInit();
    SuspendLayout();

    dgvInventory.AllowUserToAddRows = false;
    dgvInventory.AllowUserToDeleteRows = false;
    dgvInventory.AlternatingRowsDefaultCellStyle.BackColor = Color.SeaShell;
    dgvInventory.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
    dgvInventory.Location = new Point(12, 12);
    dgvInventory.MultiSelect = false;
    dgvInventory.ReadOnly = true;
    dgvInventory.RowHeadersVisible = false;
    dgvInventory.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
    dgvInventory.Size = new Size(560, 300);
    dgvInventory.SelectionChanged += new EventHandler(dgvInventory_SelectionChanged);

    lblQuantity.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    lblQuantity.AutoSize = true;
    lblQuantity.Location = new Point(12, 328);
    lblQuantity.Text = "Nueva Existencia:";

    txtQuantity.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    txtQuantity.Location = new Point(110, 325);
    txtQuantity.Size = new Size(60, 20);
    txtQuantity.TextAlign = HorizontalAlignment.Right;

    btnAdjust.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
    btnAdjust.Location = new Point(180, 320);
    btnAdjust.Size = new Size(75, 30);
    btnAdjust.Text = "Ajustar";
    btnAdjust.UseVisualStyleBackColor = true;
    btnAdjust.Click += new EventHandler(btnAdjust_Click);

    btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    btnClose.DialogResult = DialogResult.Cancel;
    btnClose.Location = new Point(497, 320);
    btnClose.Size = new Size(75, 30);
    btnClose.Text = "Cerrar";
    btnClose.UseVisualStyleBackColor = true;
    btnClose.Click += new EventHandler(btnClose_Click);

    AcceptButton = btnAdjust;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnClose;
    ClientSize = new Size(584, 362);
    Controls.Add(dgvInventory);
    Controls.Add(lblQuantity);
    Controls.Add(txtQuantity);
    Controls.Add(btnAdjust);
    Controls.Add(btnClose);
    MinimizeBox = false;
    Name = "InventoryForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Inventario";
    Load += new EventHandler(InventoryForm_Load);
    ((ISupportInitialize)dgvInventory).EndInit();
    ResumeLayout(false);
    PerformLayout();
  }
}
