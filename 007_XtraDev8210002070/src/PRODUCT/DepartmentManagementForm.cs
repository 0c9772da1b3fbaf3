/*
 * Lists the departments of the category chosen in the combo box and lets the user add, rename or
 * delete them through ProductManager. Load fills the combo with category names, and selecting the
 * first one triggers RefreshListBox. That method reloads both departmentslist and the list box, so
 * their indexes stay in step. Every add, edit or delete is followed by a refresh, whether the
 * manager call succeeded or not. The buttons are built in code by AddButton in one column beside
 * the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Adds, renames and deletes the departments of a category.
/// </summary>
public sealed class DepartmentManagementForm : Form
{
  ProductManager productmanager = new ProductManager();
  /// <summary>
  /// Runs parallel to departments_list_box.Items: list box item i is the Name of
  /// departmentslist[i], and the edit handler relies on this to find the Id.
  /// </summary>
  List<Department> departmentslist = new List<Department>();

  public DepartmentManagementForm()
  {
    InitializeComponent();
  }

  #region FORM METHODS
  private void DepartmentManagementForm_Load(object sender, EventArgs e)
  {
    List<Category> categories = productmanager.GetCategories();
    // A null result is treated as a read failure and closes the form, while an empty list just
    // leaves the combo empty.
    if (categories == null)
    {
      MessageBox.Show(Resources.GetString(Prompts.RETRIEVE_CATEGORY_ERROR), Resources.GetString(Captions.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
      Close();
      return;
    }
    foreach (Category c in categories)
      category_combo_box.Items.Add(c.Name);
    // Setting SelectedIndex raises SelectedIndexChanged, which loads the first category's
    // departments.
    if (category_combo_box.Items.Count > 0)
      category_combo_box.SelectedIndex = 0;
  }

  void RefreshListBox()
  {
    departments_list_box.Items.Clear();
    // A null from GetDepartments becomes an empty list, so the loop and later index lookups never
    // see null.
    departmentslist = productmanager.GetDepartments(category_combo_box.Text) ?? new List<Department>();
    foreach (Department d in departmentslist)
      departments_list_box.Items.Add(d.Name);
  }

  private void category_combo_box_SelectedIndexChanged(object sender, EventArgs e)
  {
    RefreshListBox();
  }

  private void add_department_btn_Click(object sender, EventArgs e)
  {
    if (category_combo_box.SelectedIndex < 0)
    {
      MessageBox.Show(Resources.GetString(Prompts.NO_CATEGORY_ROW_SELECTED));
      return;
    }
    TextInputForm2 dfrm = new TextInputForm2();
    dfrm.Text = "Nuevo Departamento";
    dfrm.ShowDialog();
    // An empty EnteredText skips both the insert and the refresh.
    if (dfrm.EnteredText.Length > 0)
    {
      if (!productmanager.InsertNewDepartment(dfrm.EnteredText, category_combo_box.Text))
        MessageBox.Show("No se pudo crear el departamento.", Resources.GetString(Captions.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
      RefreshListBox();
    }
    dfrm.Dispose();
  }

  private void edit_department_btn_Click(object sender, EventArgs e)
  {
    if (departments_list_box.SelectedItem == null)
    {
      MessageBox.Show("Por favor seleccione un departamento.");
      return;
    }
    TextInputForm2 dfrm = new TextInputForm2();
    dfrm.Text = "Editar Departamento";
    // The current name is prefilled, so the user edits it instead of retyping it.
    dfrm.EnteredText = departments_list_box.SelectedItem.ToString();
    dfrm.ShowDialog();
    if (dfrm.EnteredText.Length > 0)
    {
      // The Id is taken from departmentslist at the list box's selected index, which
      // RefreshListBox keeps aligned.
      if (!productmanager.EditDepartment(dfrm.EnteredText, departmentslist[departments_list_box.SelectedIndex].Id))
        MessageBox.Show("No se pudo actualizar el departamento.", Resources.GetString(Captions.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
      RefreshListBox();
    }
    dfrm.Dispose();
  }

  private void delete_department_btn_Click(object sender, EventArgs e)
  {
    if (departments_list_box.SelectedItem == null)
    {
      MessageBox.Show("Por favor seleccione un departamento.");
      return;
    }
    if (MessageBox.Show("¿Está seguro que desea eliminar el departamento seleccionado?", Resources.GetString(Captions.CONFIRMATION),
      MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
    {
      // Deletion passes the department's displayed name, not its Id.
      if (!productmanager.DeleteDepartment(departments_list_box.SelectedItem.ToString()))
        MessageBox.Show("No se pudo eliminar el departamento.");
      RefreshListBox();
    }
  }

  private void close_btn_Click(object sender, EventArgs e)
  {
    Close();
  }
  #endregion

  #region DESIGNER
  private IContainer components = null;
  private ComboBox category_combo_box;
  private ListBox departments_list_box;
  private Button add_department_btn, edit_department_btn, delete_department_btn, close_btn;

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    category_combo_box = new ComboBox();
    departments_list_box = new ListBox();
    add_department_btn = AddButton("Agregar", 39, add_department_btn_Click);
    edit_department_btn = AddButton("Editar", 80, edit_department_btn_Click);
    delete_department_btn = AddButton("Eliminar", 121, delete_department_btn_Click);
    close_btn = AddButton("Cerrar", 162, close_btn_Click);
    SuspendLayout();
    category_combo_box.DropDownStyle = ComboBoxStyle.DropDownList;
    category_combo_box.Location = new Point(12, 12);
    category_combo_box.Name = "category_combo_box";
    category_combo_box.Size = new Size(255, 21);
    category_combo_box.SelectedIndexChanged += new EventHandler(category_combo_box_SelectedIndexChanged);
    departments_list_box.FormattingEnabled = true;
    departments_list_box.Location = new Point(12, 39);
    departments_list_box.Name = "departments_list_box";
    departments_list_box.Size = new Size(174, 160);
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(277, 211);
    ControlBox = false;
    Controls.Add(category_combo_box);
    Controls.Add(departments_list_box);
    Name = "DepartmentManagementForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Departamentos";
    Load += new EventHandler(DepartmentManagementForm_Load);
    ResumeLayout(false);
  }

  /// <summary>
  /// Creates a 75×35 button at x=192 and the given top, wires its click handler and adds it to
  /// Controls. With tops 39, 80, 121 and 162, the buttons stand 6 pixels apart.
  /// </summary>
  private Button AddButton(string text, int top, EventHandler click)
  {
    Button button = new Button();
    button.Location = new Point(192, top);
    button.Size = new Size(75, 35);
    button.Text = text;
    button.UseVisualStyleBackColor = true;
    button.Click += click;
    Controls.Add(button);
    return button;
  }
  #endregion
}
