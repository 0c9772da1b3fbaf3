/*
 * Looks up one product by the typed item code through ProductManager.GetProduct and shows its
 * description and price in the list. Search stores the result in a field that Select reads to fill
 * SelectedProductId before closing. Cancel clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Common;
using TORVORIX.Business;

/// <summary>
/// Find the product.
/// </summary>
public sealed class ProductLookupForm : Form
{
  IContainer components = null;
  Product product;

  private Label label1;
  private TextBox txtItemCode;
  private ListView lvItemCode;
  private ColumnHeader colDescription;
  private ColumnHeader colPrice;
  private Button btnSearch;
  private Button btnSelect;
  private Button btnCancel;

  #region Constructor
  public ProductLookupForm()
  {
    InitializeComponent();
  }
  #endregion

  #region Properties
  public string SelectedProductId = string.Empty;
  #endregion

  #region Events
  private void btnSearch_Click(object sender, EventArgs e)
  {
    if (txtItemCode.Text.Length > 0)
    {
      lvItemCode.Items.Clear();

      ProductManager productManager = new ProductManager();
      // A failed search sets product to null, so Select refuses rather than returning an earlier
      // match.
      product = productManager.GetProduct(txtItemCode.Text);

      if (product != null)
      {
        lvItemCode.Items.Add(product.Description);
        lvItemCode.Items[0].SubItems.Add(product.Price.ToString());
      }

      // The form starts at a client height of 42, which hides the list and the Select and Cancel
      // buttons; the first search enlarges the form to show them.
      Size = new Size(320, 180);
    }
    else
    {
      MessageBox.Show("Please enter item code.");
      txtItemCode.Select();
    }
  }

  private void btnSelect_Click(object sender, EventArgs e)
  {
    if (product != null)
    {
      SelectedProductId = product.ProductId;
      Close();
    }
    else
      MessageBox.Show("Please search for an item.");
  }

  private void btnCancel_Click(object sender, EventArgs e)
  {
      SelectedProductId = string.Empty;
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
    ComponentResourceManager resources = new ComponentResourceManager(typeof(ProductLookupForm));
    label1 = new Label();
    txtItemCode = new TextBox();
    lvItemCode = new ListView();
    colDescription = new ColumnHeader();
    colPrice = new ColumnHeader();
    btnSearch = new Button();
    btnSelect = new Button();
    btnCancel = new Button();
    SuspendLayout();

    label1.AutoSize = true;
    label1.Location = new Point(14, 15);
    label1.Name = "label1";
    label1.Size = new Size(61, 13);
    label1.TabIndex = 0;
    label1.Text = "Item Code:";

    txtItemCode.Location = new Point(81, 12);
    txtItemCode.Name = "txtItemCode";
    txtItemCode.Size = new Size(130, 20);
    txtItemCode.TabIndex = 1;

    lvItemCode.Columns.AddRange(new ColumnHeader[] { colDescription, colPrice });
    lvItemCode.Location = new Point(12, 50);
    lvItemCode.Name = "lvItemCode";
    lvItemCode.Size = new Size(280, 57);
    lvItemCode.TabIndex = 2;
    lvItemCode.UseCompatibleStateImageBehavior = false;
    lvItemCode.View = View.Details;

    colDescription.Text = "Description";
    colDescription.Width = 195;

    colPrice.Text = "Price";
    colPrice.Width = 80;

    btnSearch.Location = new Point(217, 10);
    btnSearch.Name = "btnSearch";
    btnSearch.Size = new Size(75, 23);
    btnSearch.TabIndex = 3;
    btnSearch.Text = "Search";
    btnSearch.UseVisualStyleBackColor = true;
    btnSearch.Click += new EventHandler(btnSearch_Click);

    btnSelect.Location = new Point(136, 113);
    btnSelect.Name = "btnSelect";
    btnSelect.Size = new Size(75, 23);
    btnSelect.TabIndex = 4;
    btnSelect.Text = "Select";
    btnSelect.UseVisualStyleBackColor = true;
    btnSelect.Click += new EventHandler(btnSelect_Click);

    btnCancel.Location = new Point(217, 113);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(75, 23);
    btnCancel.TabIndex = 5;
    btnCancel.Text = "Cancel";
    btnCancel.UseVisualStyleBackColor = true;
    btnCancel.Click += new EventHandler(btnCancel_Click);

    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(304, 42);
    Controls.Add(btnCancel);
    Controls.Add(btnSelect);
    Controls.Add(btnSearch);
    Controls.Add(lvItemCode);
    Controls.Add(txtItemCode);
    Controls.Add(label1);
    Icon = (Icon)resources.GetObject("$this.Icon");
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "Search";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Search Product";
    ResumeLayout(false);
    PerformLayout();
  }
}
