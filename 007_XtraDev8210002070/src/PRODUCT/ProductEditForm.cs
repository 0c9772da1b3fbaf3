/*
 * Shows a dialog that fills the category and vendor boxes, loads SelectedProduct into the fields
 * when one is given, and on save checks the input, builds a Product and inserts or updates it
 * through ProductManager. The category list is kept in a field so the department box can be
 * refilled from the chosen category. After a successful save, the product's code and description
 * are also written to AutoComplete.dat, and ProductCode and IsNewProduct are set for the caller to
 * read. SelectedProduct must be set before the form loads, because Load decides between new and
 * edit mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Creates a new product or edits the one given in SelectedProduct.
/// </summary>
public sealed class ProductEditForm : Form
{
  IContainer components = null;
  private ProductManager productManager = new ProductManager();
  private VendorManager vendorManager = new VendorManager();
  /// <summary>
  /// Held in the same order as cbCategory's items, so a combo index is also an index into this
  /// list.
  /// </summary>
  private List<Category> categories;

  /// <summary>True once the product has been saved (the callers refresh their lists).</summary>
  public bool IsNewProduct;
  public string ProductCode = string.Empty;
  public Product SelectedProduct;

  public ProductEditForm()
  {
    InitializeComponent();
  }

  #region Events
  private void ProductEditForm_Load(object sender, EventArgs e)
  {
    categories = productManager.GetCategories() ?? new List<Category>();
    foreach (Category c in categories)
      cbCategory.Items.Add(c.Name);

    // The blank first entry lets a product have no vendor. The vendor id is later looked up by
    // name, so this shift of indices against the vendor list has no effect.
    cbVendor.Items.Add(string.Empty);
    foreach (Vendor v in vendorManager.GetVendorList() ?? new List<Vendor>())
      cbVendor.Items.Add(v.Company);

    if (SelectedProduct != null)
    {
      Text = "Editar Producto";
      txtCode.Text = SelectedProduct.ProductId;
      txtCode.ReadOnly = true;
      txtDescription.Text = SelectedProduct.Description;
      txtDescription2.Text = SelectedProduct.Description2;
      txtCost.Text = SelectedProduct.Cost.ToString();
      txtPrice.Text = SelectedProduct.Price.ToString();
      txtStock.Text = SelectedProduct.QuantityOnHand.ToString();
      chkTaxable.Checked = SelectedProduct.Taxable;
      // Setting the category index raises SelectedIndexChanged, which refills the department box,
      // so the department can only be found after this line. A name that is not in the list gives
      // -1, which clears the selection.
      cbCategory.SelectedIndex = cbCategory.FindStringExact(SelectedProduct.Category);
      cbDepartment.SelectedIndex = cbDepartment.FindStringExact(SelectedProduct.Department);
      cbVendor.SelectedIndex = cbVendor.FindStringExact(SelectedProduct.Vendor.Company);
      // spProduct_Update keeps the vendor the product was created with
      cbVendor.Enabled = false;
      txtNotes.Text = SelectedProduct.Notes;
    }
  }

  private void cbCategory_SelectedIndexChanged(object sender, EventArgs e)
  {
    cbDepartment.Items.Clear();
    // A SelectedIndex of -1 (nothing chosen) leaves the department box empty.
    if (cbCategory.SelectedIndex >= 0 && categories[cbCategory.SelectedIndex].Departments != null)
      foreach (Department d in categories[cbCategory.SelectedIndex].Departments)
        cbDepartment.Items.Add(d.Name);
  }

  private void btnSave_Click(object sender, EventArgs e)
  {
    string code = txtCode.Text.Trim();
    if (code.Length == 0 || txtDescription.Text.Trim().Length == 0)
    {
      MessageBox.Show("Por favor entre el código y la descripción del producto.");
      return;
    }
    if (Utility.ValidateDoubleData(txtCost.Text) == null || Utility.ValidateDoubleData(txtPrice.Text) == null)
    {
      MessageBox.Show("El costo y el precio deben ser números válidos.");
      return;
    }
    if (Utility.ValidateIntegerData(txtStock.Text) == null)
    {
      MessageBox.Show("La existencia debe ser un número entero.");
      return;
    }
    if (SelectedProduct == null)
    {
      bool? exists = productManager.CheckProductIdExists(code);
      // Null means the check itself failed, so both a taken code (true) and an error (null) stop
      // the save; only false lets it go on.
      if (exists != false)
      {
        MessageBox.Show(exists == true ? "Ya existe un producto con ese código." : "Error al verificar el código del producto.");
        txtCode.SelectAll();
        return;
      }
    }

    Product product = new Product();
    product.ProductId = code;
    product.Description = Utility.ValidateText(txtDescription.Text.Trim());
    product.Description2 = Utility.ValidateText(txtDescription2.Text.Trim());
    product.Cost = double.Parse(txtCost.Text);
    product.Price = double.Parse(txtPrice.Text);
    product.QuantityOnHand = int.Parse(txtStock.Text);
    product.Taxable = chkTaxable.Checked;
    product.Category = cbCategory.Text;
    product.Department = cbDepartment.Text;
    product.Notes = Utility.ValidateText(txtNotes.Text);
    // An empty text is the blank vendor entry, and in that case the product's vendor fields are
    // not set here.
    if (cbVendor.Text.Length > 0)
    {
      product.Vendor.Company = cbVendor.Text;
      product.Vendor.Id = vendorManager.GetVendorId(cbVendor.Text);
    }

    if (SaveProduct(product))
      Close();
    else
      MessageBox.Show("No se pudo guardar el producto.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
  }

  private void btnCancel_Click(object sender, EventArgs e)
  {
    Close();
  }
  #endregion

  #region Methods
  /// <summary>
  /// Inserts the product (or updates the selected one) and keeps the sales screen's auto-complete entries.
  /// </summary>
  public bool SaveProduct(Product product)
  {
    // After a failed insert or update, it returns before the auto-complete file is touched.
    if (!(SelectedProduct == null ? productManager.InsertNewProduct(product) : productManager.EditProduct(product)))
      return false;

    string autoCompleteFile = Utility.AppFolderPath + "AutoComplete.dat";
    List<string> entries = new List<string>();
    // Every line for this code is dropped and one new line is appended, so editing A1 turns "A1 -
    // Old" into "A1 - New". The " - " in the prefix keeps "A10 - ..." from matching.
    if (File.Exists(autoCompleteFile))
      foreach (string line in File.ReadAllLines(autoCompleteFile))
        if (!line.StartsWith(product.ProductId + " - "))
          entries.Add(line);
    entries.Add(product.ProductId + " - " + product.Description);
    File.WriteAllLines(autoCompleteFile, entries.ToArray());
    Utility.UpdateAutocompleteEntries = true;

    // Set on every successful save, edits included, so a caller that sees IsNewProduct true can
    // read ProductCode.
    ProductCode = product.ProductId;
    IsNewProduct = true;
    return true;
  }
  #endregion

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  private TextBox txtCode, txtDescription, txtDescription2, txtCost, txtPrice, txtStock, txtNotes;
  private ComboBox cbCategory, cbDepartment, cbVendor;
  private CheckBox chkTaxable;
  private Button btnSave, btnCancel;

  private void InitializeComponent()
  {
    SuspendLayout();
    string[] labels = { "Código:", "Descripción:", "Descripción 2:", "Costo:", "Precio:", "Existencia:",
      "Categoría:", "Departamento:", "Proveedor:", "Notas:" };
    for (int i = 0; i < labels.Length; i++)
    {
      Label label = new Label();
      label.AutoSize = true;
      label.Location = new Point(12, 15 + i * 27);
      label.Text = labels[i];
      Controls.Add(label);
    }
    txtCode = AddTextBox(0, 150);
    txtDescription = AddTextBox(1, 250);
    txtDescription2 = AddTextBox(2, 250);
    txtCost = AddTextBox(3, 80);
    txtCost.Text = "0";
    txtPrice = AddTextBox(4, 80);
    txtPrice.Text = "0";
    txtStock = AddTextBox(5, 80);
    txtStock.Text = "0";
    chkTaxable = new CheckBox();
    chkTaxable.Location = new Point(200, 147);
    chkTaxable.AutoSize = true;
    chkTaxable.Text = "Sujeto a Impuesto";
    chkTaxable.Checked = true;
    Controls.Add(chkTaxable);
    cbCategory = AddComboBox(6);
    cbCategory.SelectedIndexChanged += new EventHandler(cbCategory_SelectedIndexChanged);
    cbDepartment = AddComboBox(7);
    cbVendor = AddComboBox(8);
    txtNotes = AddTextBox(9, 250);
    txtNotes.Multiline = true;
    txtNotes.Height = 60;

    btnSave = new Button();
    btnSave.Location = new Point(116, 327);
    btnSave.Size = new Size(75, 30);
    btnSave.Text = "Guardar";
    btnSave.UseVisualStyleBackColor = true;
    btnSave.Click += new EventHandler(btnSave_Click);

    btnCancel = new Button();
    btnCancel.DialogResult = DialogResult.Cancel;
    btnCancel.Location = new Point(197, 327);
    btnCancel.Size = new Size(75, 30);
    btnCancel.Text = "Cancelar";
    btnCancel.UseVisualStyleBackColor = true;
    btnCancel.Click += new EventHandler(btnCancel_Click);

    AcceptButton = btnSave;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnCancel;
    ClientSize = new Size(370, 369);
    Controls.Add(btnSave);
    Controls.Add(btnCancel);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "ProductEditForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Nuevo Producto";
    Load += new EventHandler(ProductEditForm_Load);
    ResumeLayout(false);
    PerformLayout();
  }

  private TextBox AddTextBox(int row, int width)
  {
    TextBox textBox = new TextBox();
    // Rows are 27 pixels apart starting at y=12, so row 9 (notes) sits at 255. The labels use 15 +
    // i*27, which lines them up 3 pixels lower than their boxes.
    textBox.Location = new Point(100, 12 + row * 27);
    textBox.Size = new Size(width, 20);
    Controls.Add(textBox);
    return textBox;
  }

  private ComboBox AddComboBox(int row)
  {
    ComboBox comboBox = new ComboBox();
    // DropDownList allows no typed text, so Text is always an item's name or empty, which the save
    // relies on.
    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
    comboBox.Location = new Point(100, 12 + row * 27);
    comboBox.Size = new Size(250, 21);
    Controls.Add(comboBox);
    return comboBox;
  }
}
