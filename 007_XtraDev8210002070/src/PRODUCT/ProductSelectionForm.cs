/*
 * Shows a product list in a grid and lets the user pick one product code, filtering the rows live
 * by PIN text, category and department. Employees with the CanModifyItemInfo permission can also
 * add, edit or remove products. On load, categories, departments and products are loaded in that
 * order. Every filter handler rewrites the RowFilter of the one DataView kept in dv, and picking a
 * category reloads the departments for it. The caller reads SelectedProductCode after the form
 * closes, and isBatching mutes the combo box handlers while Clear resets the filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

public sealed class ProductSelectionForm : Form
{
    private System.ComponentModel.IContainer components;
    private C1.Win.C1Sizer.C1SizerLight c1SizerLight1;
    private Button btnCancel;
    private Button btnOK;
    private TextBox tbPIN;
    private Label lblPIN;
    private DataGridView dgvProducts;
    private Label lblCategory;
    private ComboBox cbCategory;
    private ComboBox cbDept;
    private Label lblDept;
    private GroupBox gbFilter;
    private Button btnAdd;
    private Button btnEdit;
    private Button btnRemove;
    private GroupBox gbActions;
    private Button btnClear;

    private ProductManager prodManager = new ProductManager();
    private EmployeeManager empManager = new EmployeeManager();

    /// <summary>
    /// Holds the first-cell value of the selected row after OK and is emptied by Cancel; it stays
    /// empty if neither button sets it.
    /// </summary>
    public String SelectedProductCode = String.Empty;
    public String ProductNote = String.Empty;
    /// <summary>
    /// Its PermissionsFlag decides whether Add, Edit and Remove go ahead, so the constructor must
    /// be given an employee.
    /// </summary>
    private Employee emp;

    /// <summary>
    /// The view bound to the grid, set by RefreshProduct; every filter handler writes its
    /// RowFilter.
    /// </summary>
    private DataView dv;
    /// <summary>
    /// True only inside btnClear_Click, so the category and department handlers skip their own
    /// filtering while the lists are reset.
    /// </summary>
    private bool isBatching;

    public ProductSelectionForm(Employee e)
    {
        InitializeComponent();
        emp = e;
    }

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
        components = new System.ComponentModel.Container();
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductSelectionForm));
        c1SizerLight1 = new C1.Win.C1Sizer.C1SizerLight(components);
        btnCancel = new Button();
        btnOK = new Button();
        tbPIN = new TextBox();
        lblPIN = new Label();
        dgvProducts = new DataGridView();
        lblCategory = new Label();
        cbCategory = new ComboBox();
        cbDept = new ComboBox();
        lblDept = new Label();
        gbFilter = new GroupBox();
        btnAdd = new Button();
        btnEdit = new Button();
        btnRemove = new Button();
        gbActions = new GroupBox();
        btnClear = new Button();
        ((System.ComponentModel.ISupportInitialize)c1SizerLight1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)dgvProducts).BeginInit();
        gbFilter.SuspendLayout();
        gbActions.SuspendLayout();
        SuspendLayout();
        // 
        // btnCancel
        // 
        btnCancel.Location = new Point(162, 60);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(72, 35);
        btnCancel.TabIndex = 11;
        btnCancel.Text = "Cancel";
        btnCancel.UseVisualStyleBackColor = true;
        btnCancel.Click += new EventHandler(btnCancel_Click);
        // 
        // btnOK
        // 
        btnOK.Location = new Point(84, 60);
        btnOK.Name = "btnOK";
        btnOK.Size = new Size(72, 35);
        btnOK.TabIndex = 10;
        btnOK.Text = "OK";
        btnOK.UseVisualStyleBackColor = true;
        btnOK.Click += new EventHandler(btnOK_Click);
        // 
        // tbPIN
        // 
        tbPIN.Location = new Point(81, 73);
        tbPIN.Name = "tbPIN";
        tbPIN.Size = new Size(144, 20);
        tbPIN.TabIndex = 8;
        tbPIN.TextChanged += new EventHandler(tbPIN_TextChanged);
        // 
        // lblPIN
        // 
        lblPIN.AutoSize = true;
        lblPIN.Location = new Point(10, 76);
        lblPIN.Name = "lblPIN";
        lblPIN.Size = new Size(63, 13);
        lblPIN.TabIndex = 7;
        lblPIN.Text = "PIN";
        // 
        // dgvProducts
        // 
        dgvProducts.AllowUserToAddRows = false;
        dgvProducts.AllowUserToDeleteRows = false;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(255, 224, 192);
        dgvProducts.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
        dgvProducts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgvProducts.Location = new Point(12, 10);
        dgvProducts.Name = "dgvProducts";
        dgvProducts.RowHeadersVisible = false;
        dgvProducts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgvProducts.ShowEditingIcon = false;
        dgvProducts.Size = new Size(489, 297);
        dgvProducts.TabIndex = 27;
        dgvProducts.Resize += new EventHandler(dgvProducts_Resize);
        // 
        // lblCategory
        // 
        lblCategory.AutoSize = true;
        lblCategory.Location = new Point(10, 22);
        lblCategory.Name = "lblCategory";
        lblCategory.Size = new Size(52, 13);
        lblCategory.TabIndex = 28;
        lblCategory.Text = "Category";
        // 
        // cbCategory
        // 
        cbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
        cbCategory.FormattingEnabled = true;
        cbCategory.Location = new Point(81, 19);
        cbCategory.Name = "cbCategory";
        cbCategory.Size = new Size(144, 21);
        cbCategory.TabIndex = 29;
        cbCategory.SelectedIndexChanged += new EventHandler(cbCategory_SelectedIndexChanged);
        // 
        // cbDept
        // 
        cbDept.DropDownStyle = ComboBoxStyle.DropDownList;
        cbDept.FormattingEnabled = true;
        cbDept.Location = new Point(81, 46);
        cbDept.Name = "cbDept";
        cbDept.Size = new Size(144, 21);
        cbDept.TabIndex = 31;
        cbDept.SelectedIndexChanged += new EventHandler(cbDept_SelectedIndexChanged);
        // 
        // lblDept
        // 
        lblDept.AutoSize = true;
        lblDept.Location = new Point(10, 49);
        lblDept.Name = "lblDept";
        lblDept.Size = new Size(65, 13);
        lblDept.TabIndex = 30;
        lblDept.Text = "Department";
        // 
        // gbFilter
        // 
        gbFilter.Controls.Add(cbCategory);
        gbFilter.Controls.Add(cbDept);
        gbFilter.Controls.Add(lblCategory);
        gbFilter.Controls.Add(lblDept);
        gbFilter.Controls.Add(tbPIN);
        gbFilter.Controls.Add(lblPIN);
        gbFilter.Location = new Point(15, 319);
        gbFilter.Name = "gbFilter";
        gbFilter.Size = new Size(235, 106);
        gbFilter.TabIndex = 32;
        gbFilter.TabStop = false;
        gbFilter.Text = "Filter";
        // 
        // btnAdd
        // 
        btnAdd.Location = new Point(6, 19);
        btnAdd.Name = "btnAdd";
        btnAdd.Size = new Size(72, 35);
        btnAdd.TabIndex = 33;
        btnAdd.Text = "Add";
        btnAdd.UseVisualStyleBackColor = true;
        btnAdd.Click += new EventHandler(btnAdd_Click);
        // 
        // btnEdit
        // 
        btnEdit.Location = new Point(84, 19);
        btnEdit.Name = "btnEdit";
        btnEdit.Size = new Size(72, 35);
        btnEdit.TabIndex = 36;
        btnEdit.Text = "Edit";
        btnEdit.UseVisualStyleBackColor = true;
        btnEdit.Click += new EventHandler(btnEdit_Click);
        // 
        // btnRemove
        // 
        btnRemove.Location = new Point(162, 19);
        btnRemove.Name = "btnRemove";
        btnRemove.Size = new Size(72, 35);
        btnRemove.TabIndex = 37;
        btnRemove.Text = "Remove";
        btnRemove.UseVisualStyleBackColor = true;
        btnRemove.Click += new EventHandler(btnRemove_Click);
        // 
        // gbActions
        // 
        gbActions.Controls.Add(btnClear);
        gbActions.Controls.Add(btnAdd);
        gbActions.Controls.Add(btnRemove);
        gbActions.Controls.Add(btnEdit);
        gbActions.Controls.Add(btnOK);
        gbActions.Controls.Add(btnCancel);
        gbActions.Location = new Point(261, 319);
        gbActions.Name = "gbActions";
        gbActions.Size = new Size(240, 106);
        gbActions.TabIndex = 38;
        gbActions.TabStop = false;
        // 
        // btnClear
        // 
        btnClear.Location = new Point(6, 60);
        btnClear.Name = "btnClear";
        btnClear.Size = new Size(72, 35);
        btnClear.TabIndex = 38;
        btnClear.Text = "Clear";
        btnClear.UseVisualStyleBackColor = true;
        btnClear.Click += new EventHandler(btnClear_Click);
        // 
        // ProductSelectionForm
        // 
        c1SizerLight1.SetAutoResize(this, true);
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(512, 434);
        Controls.Add(gbActions);
        Controls.Add(gbFilter);
        Controls.Add(dgvProducts);
        Icon = (Icon)resources.GetObject("$this.Icon");
        MinimizeBox = false;
        Name = "ProductSelectionForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Products";
        Load += new EventHandler(OnLoad);
        ((System.ComponentModel.ISupportInitialize)c1SizerLight1).EndInit();
        ((System.ComponentModel.ISupportInitialize)dgvProducts).EndInit();
        gbFilter.ResumeLayout(false);
        gbFilter.PerformLayout();
        gbActions.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>
    /// Loads the form
    /// </summary>
    private void OnLoad(Object sender, EventArgs e)
    {
        // Load categories
        RefreshCategory();

        // Load departments
        RefreshDept();

        // Load Products
        RefreshProduct();

        // The view RefreshProduct just bound; reading it back keeps dv pointing at what the grid
        // shows.
        dv = (DataView)dgvProducts.DataSource;
    }

    /// <summary>
    /// Gets an up to date set of category data and load it into the parent group
    /// </summary>
    private void RefreshCategory()
    {
        // Clear the parent lists
        cbCategory.Items.Clear();

        //Load the categories into the parent list
        List<TORVORIX.Common.Category> categories = prodManager.GetCategories();

        // A null list leaves the combo box empty.
        if (categories != null)
        {
            foreach (TORVORIX.Common.Category c in categories)
            {
                cbCategory.Items.Add(c.Name);
            }
        }

        // With no category selected, ProductFilter adds no category term.
        cbCategory.SelectedIndex = -1;
    }

    /// <summary>
    /// Gets an up to date set of department data and load it into the department list
    /// </summary>
    private void RefreshDept()
    {
        // Clear the department list
        cbDept.Items.Clear();

        //Load the departments into the department list
        List<TORVORIX.Common.Department> depts = null;

        // With no category chosen the manager gets null; otherwise it is asked for the departments
        // of the shown category name.
        if (cbCategory.SelectedIndex < 0)
        {
            depts = prodManager.GetDepartments(null);
        }
        else
        {
            depts = prodManager.GetDepartments(cbCategory.Text);
        }

        if (depts != null)
        {
            foreach (TORVORIX.Common.Department d in depts)
            {
                cbDept.Items.Add(d.Name);
            }
        }

        // With no department selected, ProductFilter adds no department term.
        cbDept.SelectedIndex = -1;
    }

    private void RefreshProduct()
    {
        dgvProducts.AutoGenerateColumns = true;
        dgvProducts.DataSource = prodManager.GetProductList().Tables[0].DefaultView;
        // dv must follow each rebinding, or later filters would act on a view the grid no longer
        // shows.
        dv = (DataView)dgvProducts.DataSource;

        //Set Product List Column GUI
        dgvProducts_Resize(this, null);
        // Puts focus in the PIN box so typing starts filtering at once.
        tbPIN.Select();
    }

    // Size the columns of the grid
    private void dgvProducts_Resize(object sender, EventArgs e)
    {
        // Nothing is sized before at least four columns are bound.
        if (dgvProducts.Columns.Count < 4)
            return;
        // The shares add up to 100 percent; for the designer width of 489 they give 73, 288, 73
        // and 53 pixels after truncation.
        dgvProducts.Columns[0].Width = (int)(dgvProducts.Width * .15);
        dgvProducts.Columns[1].Width = (int)(dgvProducts.Width * .59);
        dgvProducts.Columns[2].Width = (int)(dgvProducts.Width * .15);
        dgvProducts.Columns[3].Width = (int)(dgvProducts.Width * .11);

        dgvProducts.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
        dgvProducts.AlternatingRowsDefaultCellStyle.BackColor = Color.SeaShell;
        // Shows the third column in fixed-point number format.
        dgvProducts.Columns[2].DefaultCellStyle.Format = "f";
        // Re-sorts by the second column on every call, so each filter change also restores this
        // order.
        dgvProducts.Sort(dgvProducts.Columns[1], System.ComponentModel.ListSortDirection.Ascending);

    }

    #region BUTTON CLICK HANDLERS

    /// <summary>
    /// Called when the ok button is pressed. Stores the selected product and closes, else pops up a message
    /// </summary>
    private void btnOK_Click(Object sender, EventArgs e)
    {
        if (dgvProducts.SelectedRows.Count > 0)
        {
            // The first column holds the product code; Edit and Remove read the same cell.
            SelectedProductCode = dgvProducts.SelectedRows[0].Cells[0].Value.ToString();
            Close();
        }
        else
        {
            //Pop up a message
            MessageBox.Show("Please Select Product");
        }
    }

    /// <summary>
    /// Called when the cancel button is pressed. Clears the selected product and closes the dialog
    /// </summary>
    private void btnCancel_Click(Object sender, EventArgs e)
    {
        SelectedProductCode = String.Empty;
        Close();
    }

    private void btnAdd_Click(object sender, EventArgs e)
    {
        //Permission : Admin / Supervisor / Maintenance
        if (!empManager.HasPermission(EmployeeManager.Permission.CanModifyItemInfo, emp.PermissionsFlag))
        {
            MessageBox.Show("Permission Required!\nOnly Admin / Supervisor / Maintenance can Modify Products!");
            return;
        }

        // The grid is reloaded only when the edit form reports IsNewProduct.
        ProductEditForm p = new ProductEditForm();
        p.ShowDialog();
        if (p.IsNewProduct)
        {
            RefreshProduct();
        }
        // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
        p.Dispose();
    }

    private void btnEdit_Click(object sender, EventArgs e)
    {
        //Permission : Admin / Supervisor / Maintenance
        if (!empManager.HasPermission(EmployeeManager.Permission.CanModifyItemInfo, emp.PermissionsFlag))
        {
            MessageBox.Show("Permission Required!\nOnly Admin / Supervisor / Maintenance can Modify Products!");
            return;
        }

        if (dgvProducts.SelectedRows.Count > 0)
        {
            ProductEditForm p = new ProductEditForm();
            // Loads the full product by the code in the first column before the edit form opens.
            p.SelectedProduct = prodManager.GetProduct(dgvProducts.SelectedRows[0].Cells[0].Value.ToString());
            p.ShowDialog();
            if (p.IsNewProduct)
            {
                RefreshProduct();
            }
            p.Dispose();
        }
        else
        {
            //Pop up a message
            MessageBox.Show("Please Select Product");
        }
    }

    private void btnRemove_Click(object sender, EventArgs e)
    {
        //Permission : Admin / Supervisor / Maintenance
        if (!empManager.HasPermission(EmployeeManager.Permission.CanModifyItemInfo, emp.PermissionsFlag))
        {
            MessageBox.Show("Permission Required!\nOnly Admin / Supervisor / Maintenance can Modify Products!");
            return;
        }

        if (dgvProducts.SelectedRows.Count > 0)
        {
            // Deletion needs a Yes answer and a product that no transaction uses.
            if (MessageBox.Show("Are you sure you want to remove?", "Important",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                //Check if product is used in other tables
                if (!prodManager.IsProductUsedInTransaction(dgvProducts.SelectedRows[0].Cells[0].Value.ToString()))
                {
                    if (prodManager.DeleteProduct(dgvProducts.SelectedRows[0].Cells[0].Value.ToString()) == false)
                    {
                        MessageBox.Show("Error Occurred During Deletion", "Error", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        // On failure the grid is left as it was, without a reload.
                        return;
                    }
                    RefreshProduct();
                }
                else
                {
                    MessageBox.Show("Sorry, this location is currently in use.\nPlease make it inactive if planned not to use");
                }

            }
        }
        else
        {
            //Pop up a message
            MessageBox.Show("Please Select Product");
        }

    }

    private void btnClear_Click(object sender, EventArgs e)
    {
        // tbPIN's handler is not muted by this flag, so clearing the text still sets a PIN-only
        // filter.
        isBatching = true;
        RefreshCategory();
        RefreshDept();
        tbPIN.Text = String.Empty;
        // Clearing the filter last overrides the filter that the text change just set.
        dv.RowFilter = String.Empty;
        isBatching = false;
    }
    #endregion

    // Escapes a value for use inside a LIKE pattern of a row filter
    private static string EscapeLikeValue(string value)
    {
        // Doubles single quotes so the value stays inside the quoted literal, and puts brackets,
        // percent and star inside brackets so they match as plain characters. For example 50%'x
        // becomes 50[%]''x.
        StringBuilder sb = new StringBuilder(value.Length);
        foreach (char c in value)
        {
            switch (c)
            {
                case '\'':
                    sb.Append("''");
                    break;
                case '[':
                case ']':
                case '%':
                case '*':
                    sb.Append('[').Append(c).Append(']');
                    break;
                default:
                    sb.Append(c);
                    break;
            }
        }
        return sb.ToString();
    }

    // Builds the row filter from the PIN text and the selected category and department
    private string ProductFilter()
    {
        // PIN is always part of the filter; empty text gives '%%'. With PIN 12 and category Food
        // the result is PIN like'%12%' AND Category like '%Food%'.
        string filter = "PIN like'%" + EscapeLikeValue(tbPIN.Text) + "%'";
        if (cbCategory.SelectedIndex >= 0)
        {
            // This is a contains match, so a category named Food also lets rows with Seafood
            // through.
            filter += " AND Category like '%" + EscapeLikeValue(cbCategory.Text) + "%'";
        }
        if (cbDept.SelectedIndex >= 0)
        {
            filter += " AND Dept like '%" + EscapeLikeValue(cbDept.Text) + "%'";
        }
        return filter;
    }

    private void tbPIN_TextChanged(object sender, EventArgs e)
    {
        dv.RowFilter = ProductFilter();
        // dgvProducts_Resize then sorts the grid again by its second column.
        dv.Sort = "Description";
        dgvProducts.DataSource = dv;
        dgvProducts_Resize(this, null);
    }

    private void cbCategory_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!isBatching)
        {
            // The departments are rebuilt and reset before the filter is built, so a department
            // from the old category never stays in the filter.
            dgvProducts.DataSource = dv;
            RefreshDept();
            dv.RowFilter = ProductFilter();
            dgvProducts_Resize(this, null);
        }
    }

    private void cbDept_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!isBatching)
        {
            // Uses the category still selected together with the new department and the PIN text.
            dv.RowFilter = ProductFilter();
            dgvProducts.DataSource = dv;
            dgvProducts_Resize(this, null);
        }
    }
}
