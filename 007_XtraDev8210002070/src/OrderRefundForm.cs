/*
 * Lets the user mark which items of an order are being returned and totals the refund. The caller
 * sets orderId before the form loads. Load then fetches the complete order through OrderManager
 * and fills one grid row per item. On OK, each checked row adds its extended price to refundTotal,
 * plus Settings.TaxRate and each additional company tax rate when the product is taxable. For each
 * unchecked row, the transaction item is collected in Utility.refundTransactionItems. The results
 * stay in the public fields refundTotal and itemSelected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TORVORIX.Common;
using TORVORIX.Business;

public sealed class OrderRefundForm : Form
{
    #region PRIVATE MEMBERS
    /// <summary>
    /// Must be set before the form loads, because Load fetches this order.
    /// </summary>
    public int orderId;
    public bool itemSelected;
    /// <summary>
    /// Sum for the checked rows, added to in ok_btn_Click.
    /// </summary>
    public double refundTotal;
    Order TheOrderRecord;
    OrderManager manager = new OrderManager();
    ProductManager productmanager = new ProductManager();
    CompanyManager companymanager = new CompanyManager();
    #endregion

    #region CONSTRUCTOR
    public OrderRefundForm()
    {
        InitializeComponent();

    }
    #endregion

    #region FORM METHODS
    private void OrderRefundForm_Load(object sender, EventArgs e)
    {

        // materialize the order record
        TheOrderRecord = manager.GetCompleteOrderInformation(this.orderId);
        // A null order adds no rows, so the grid stays empty.
        if (TheOrderRecord != null)
        {
            // if everything is correct, the  order record should have a valid id
            if (TheOrderRecord.Id == System.Guid.Empty)
            {
                MessageBox.Show(Resources.GetString(Prompts.ORDER_INFO_NOT_FOUND));
                this.Close();
            }


            // Index of the row just added. The grid does not let the user add rows, so rows and
            // items stay in step.
            int count = 0;
            // Populate the items in the sale order TheOrderRecord.Items
            foreach (Product p in TheOrderRecord.Items)
            {
                items_data_grid_view.Rows.Add();
                // Column 1 is the ProductID, it is hidden on the form but it is a readonly field
                items_data_grid_view.Rows[count].Cells[1].Value = p.ProductId; ;
                // Collumn 2 is the product description
                items_data_grid_view.Rows[count].Cells[2].Value = p.Description;
                // Column 3 is the Quantity ordered
                items_data_grid_view.Rows[count].Cells[3].Value = p.QuantityOrdered;
                // Column 4 is the price of the item
                items_data_grid_view.Rows[count].Cells[4].Value = p.Price;
                // Colulm 5 is the extpricee
                items_data_grid_view.Rows[count].Cells[5].Value = p.ExtendedPrice;
                count++;
            }
        }
    }
  
    private void ok_btn_Click(object sender, EventArgs e)
    {
        // Cleared first so the list holds only the unchecked items from this press of OK.
        Utility.refundTransactionItems.Clear();
        // Read all the checked products
        foreach (DataGridViewRow dr in items_data_grid_view.Rows)
        {
            // Cell[0] is the check box of the data grid
            if (dr.Cells[0].Value != null && bool.Parse(dr.Cells[0].Value.ToString()) == true)
            {
                // Cell[1] is the product ID
                if (productmanager.CheckProductIsTaxable(dr.Cells[1].Value.ToString()))
                {
                    // Example: an extended price of 100 with Settings.TaxRate 16 adds 100 + 0.16 *
                    // 100 = 116. Values are parsed from the grid cells, and the quantity and
                    // extended-price columns are not read-only.
                    refundTotal += double.Parse(dr.Cells[5].Value.ToString()) 
                        + (Settings.TaxRate / 100d
                        * double.Parse(dr.Cells[5].Value.ToString()));

                    foreach (TaxRate tr1 in companymanager.GetAdditionalTaxRates())
                    {
                        // A fixed-amount rate is charged per unit, e.g. rate 2 with quantity 3
                        // adds 6. Any other type is a percentage of the extended price, e.g. 5 on
                        // 100 adds 5.
                        if (tr1.Type == Resources.GetString(Prompts.FIXEDAMOUNT))
                        {
                            refundTotal += tr1.Rate
                               * double.Parse(dr.Cells[3].Value.ToString());
                        }
                        else
                        {
                            refundTotal += (tr1.Rate / 100d)
                               * double.Parse(dr.Cells[5].Value.ToString());
                        }
                    }
                }
                else
                {
                    // Non-taxable items refund only their extended price.
                    refundTotal += (double.Parse(dr.Cells[5].Value.ToString()));
                }
                itemSelected = true;
            }
            else
            {
                // record the transaction item of each unchecked product on the utility layer
                Utility.refundTransactionItems.Add
                (productmanager.GetTransactionItem(TheOrderRecord.Id, dr.Cells[1].Value.ToString()));

            }
        }
        // If nothing was checked, OK on the warning closes the form with itemSelected false, and
        // Cancel returns to the grid so items can be checked.
        if (itemSelected == false)
        {
            if (MessageBox.Show(this, Resources.GetString(Prompts.NOTHING_TO_REFUND), string.Empty,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                Close();
                return;
            }
            else
            {
                return;
            }
        }
        // Close the form
        Close();
    }

    private void cancel_btn_Click(object sender, EventArgs e)
    {
        // Close the form
        Close();

    }
    #endregion

    #region DESIGNER
    private IContainer components = null;
    private Label info_label;
    private Button ok_btn;
    private Button cancel_btn;
    private DataGridView items_data_grid_view;
    /// <summary>
    /// Column order fixes the cell indexes used in code: 0 check box, 1 product id, 2 description,
    /// 3 quantity, 4 price, 5 extended price.
    /// </summary>
    private DataGridViewCheckBoxColumn refund_column;
    private DataGridViewTextBoxColumn product_id_column;
    private DataGridViewTextBoxColumn description_column;
    private DataGridViewTextBoxColumn quantity_column;
    private DataGridViewTextBoxColumn price_column;
    private DataGridViewTextBoxColumn extended_price_column;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.info_label = new Label();
        this.ok_btn = new Button();
        this.cancel_btn = new Button();
        this.items_data_grid_view = new DataGridView();
        this.refund_column = new DataGridViewCheckBoxColumn();
        this.product_id_column = new DataGridViewTextBoxColumn();
        this.description_column = new DataGridViewTextBoxColumn();
        this.quantity_column = new DataGridViewTextBoxColumn();
        this.price_column = new DataGridViewTextBoxColumn();
        this.extended_price_column = new DataGridViewTextBoxColumn();
        ((ISupportInitialize)(this.items_data_grid_view)).BeginInit();
        this.SuspendLayout();
        // info_label
        this.info_label.Location = new Point(12, 9);
        this.info_label.Name = "info_label";
        this.info_label.Size = new Size(289, 37);
        this.info_label.TabIndex = 1;
        this.info_label.Text = "Marque los artículos que el cliente devuelve.";
        // ok_btn
        this.ok_btn.Location = new Point(142, 189);
        this.ok_btn.Name = "ok_btn";
        this.ok_btn.Size = new Size(75, 23);
        this.ok_btn.TabIndex = 2;
        this.ok_btn.Text = "Aceptar";
        this.ok_btn.UseVisualStyleBackColor = true;
        this.ok_btn.Click += new EventHandler(this.ok_btn_Click);
        // cancel_btn
        this.cancel_btn.Location = new Point(223, 189);
        this.cancel_btn.Name = "cancel_btn";
        this.cancel_btn.Size = new Size(75, 23);
        this.cancel_btn.TabIndex = 3;
        this.cancel_btn.Text = "Cancelar";
        this.cancel_btn.UseVisualStyleBackColor = true;
        this.cancel_btn.Click += new EventHandler(this.cancel_btn_Click);
        // items_data_grid_view
        this.items_data_grid_view.AllowUserToAddRows = false;
        this.items_data_grid_view.AllowUserToDeleteRows = false;
        this.items_data_grid_view.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.items_data_grid_view.Columns.AddRange(new DataGridViewColumn[] {
            this.refund_column,
            this.product_id_column,
            this.description_column,
            this.quantity_column,
            this.price_column,
            this.extended_price_column});
        this.items_data_grid_view.Location = new Point(13, 50);
        this.items_data_grid_view.Name = "items_data_grid_view";
        this.items_data_grid_view.RowHeadersVisible = false;
        this.items_data_grid_view.Size = new Size(285, 133);
        this.items_data_grid_view.TabIndex = 4;
        // refund_column
        this.refund_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        this.refund_column.HeaderText = "Devolver";
        this.refund_column.Name = "refund_column";
        this.refund_column.Width = 43;
        // product_id_column
        this.product_id_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        this.product_id_column.HeaderText = "Código";
        this.product_id_column.Name = "product_id_column";
        this.product_id_column.ReadOnly = true;
        this.product_id_column.Width = 59;
        // description_column
        this.description_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        this.description_column.HeaderText = "Descripción";
        this.description_column.Name = "description_column";
        this.description_column.ReadOnly = true;
        this.description_column.Width = 85;
        // quantity_column
        this.quantity_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        this.quantity_column.HeaderText = "Cantidad";
        this.quantity_column.Name = "quantity_column";
        this.quantity_column.Width = 48;
        // price_column
        this.price_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        this.price_column.HeaderText = "Precio";
        this.price_column.Name = "price_column";
        this.price_column.ReadOnly = true;
        this.price_column.Width = 56;
        // extended_price_column
        this.extended_price_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
        this.extended_price_column.HeaderText = "Importe";
        this.extended_price_column.Name = "extended_price_column";
        this.extended_price_column.Width = 96;
        // form
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(310, 224);
        this.ControlBox = false;
        this.Controls.Add(this.items_data_grid_view);
        this.Controls.Add(this.cancel_btn);
        this.Controls.Add(this.ok_btn);
        this.Controls.Add(this.info_label);
        this.Name = "OrderRefundForm";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Devolución de Artículos";
        this.Load += new EventHandler(this.OrderRefundForm_Load);
        ((ISupportInitialize)(this.items_data_grid_view)).EndInit();
        this.ResumeLayout(false);
    }
    #endregion

}
