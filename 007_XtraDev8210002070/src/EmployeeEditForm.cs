/*
 * Edits a new or an existing employee. When SelectedEmployee is set, the fields and permission
 * checks are loaded from it and the code is locked; otherwise the empty form creates a new
 * employee. Each permission is one bit: the check box at index i stands for 1 << i. Those bits are
 * read through EmployeeManager.HasPermission on load and OR-ed back into PermissionsFlag on save.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Responsible for adding or editing an employee and the rights he is given.
/// </summary>
public sealed class EmployeeEditForm : Form
{
  /// <summary>
  /// Set to true after any successful save, including edits of existing employees.
  /// </summary>
  public bool IsNewEmployee;
  /// <summary>
  /// Assign this before showing the form; null means a new employee. Edits are written into this
  /// same object.
  /// </summary>
  public Employee SelectedEmployee;

  private EmployeeManager employeeManager = new EmployeeManager();

  // One check box per bit of EmployeeManager.Permission, lowest bit first
  private static readonly string[] permissionNames = { "Configuración de la empresa", "Productos", "Clientes", "Proveedores",
    "Empleados", "Respaldar la base de datos", "Restaurar la base de datos", "Anular ventas", "Devoluciones", "Pagos de clientes",
    "Cajón de caja registradora", "Reportes", "Descuentos", "Correo masivo" };

  private IContainer components = null;
  private Label lblCode;
  private Label lblFirstName;
  private Label lblLastName;
  private Label lblUserName;
  private Label lblPassword;
  private TextBox txtCode;
  private TextBox txtFirstName;
  private TextBox txtLastName;
  private TextBox txtUserName;
  private TextBox txtPassword;
  private CheckedListBox clbPermissions;
  private Button btnOk;
  private Button btnCancel;

  public EmployeeEditForm()
  {
    InitializeComponent();
  }

  private void EmployeeEditForm_Load(object sender, EventArgs e)
  {
    // The fourteen names map to bits 0 to 13; for example, index 2 ("Clientes") is 1 << 2 = 4.
    // With no SelectedEmployee, every box starts unchecked.
    for (int i = 0; i < permissionNames.Length; i++)
      clbPermissions.Items.Add(permissionNames[i], SelectedEmployee != null
        && employeeManager.HasPermission((EmployeeManager.Permission)(1 << i), SelectedEmployee.PermissionsFlag));

    if (SelectedEmployee == null)
      return;

    txtCode.Text = SelectedEmployee.EmployeeId;
    // The code cannot be changed while editing an existing employee.
    txtCode.ReadOnly = true;
    txtFirstName.Text = SelectedEmployee.FirstName;
    txtLastName.Text = SelectedEmployee.LastName;
    txtUserName.Text = SelectedEmployee.UserName;
    txtPassword.Text = SelectedEmployee.Password;
  }

  private void btnOk_Click(object sender, EventArgs e)
  {
    // The code and user name must be non-blank after trimming. The password is checked untrimmed,
    // so a password made only of spaces passes.
    if (txtCode.Text.Trim().Length == 0 || txtUserName.Text.Trim().Length == 0 || txtPassword.Text.Length == 0)
    {
      MessageBox.Show("Por favor ingrese el código, el usuario y la contraseña del empleado.");
      return;
    }

    // When editing, the values are written into SelectedEmployee itself, so it holds the new
    // values even if the save then fails.
    Employee employee = SelectedEmployee ?? new Employee();
    employee.EmployeeId = txtCode.Text.Trim();
    employee.FirstName = txtFirstName.Text.Trim();
    employee.LastName = txtLastName.Text.Trim();
    employee.UserName = txtUserName.Text.Trim();
    employee.Password = txtPassword.Text;
    // The flag is reset before OR-ing so that unchecked boxes clear their bits. For example, boxes
    // 0 and 3 checked give 1 | 8 = 9.
    employee.PermissionsFlag = 0;
    foreach (int i in clbPermissions.CheckedIndices)
      employee.PermissionsFlag |= 1 << i;

    if (SelectedEmployee == null ? employeeManager.InsertNewEmployee(employee) : employeeManager.EditEmployee(employee))
    {
      IsNewEmployee = true;
      Close();
    }
    else
      MessageBox.Show("No se pudo guardar el empleado. Verifique que el código no esté en uso.", "Error",
        MessageBoxButtons.OK, MessageBoxIcon.Error);
  }

  private void btnCancel_Click(object sender, EventArgs e)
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
    lblCode = new Label();
    lblFirstName = new Label();
    lblLastName = new Label();
    lblUserName = new Label();
    lblPassword = new Label();
    txtCode = new TextBox();
    txtFirstName = new TextBox();
    txtLastName = new TextBox();
    txtUserName = new TextBox();
    txtPassword = new TextBox();
    clbPermissions = new CheckedListBox();
    btnOk = new Button();
    btnCancel = new Button();
    SuspendLayout();

    Label[] labels = { lblCode, lblFirstName, lblLastName, lblUserName, lblPassword };
    TextBox[] boxes = { txtCode, txtFirstName, txtLastName, txtUserName, txtPassword };
    string[] texts = { "Código:", "Nombre:", "Apellido:", "Usuario:", "Contraseña:" };
    for (int i = 0; i < labels.Length; i++)
    {
      labels[i].AutoSize = true;
      labels[i].Location = new Point(12, 15 + i * 28);
      labels[i].Text = texts[i];
      boxes[i].Location = new Point(90, 12 + i * 28);
      boxes[i].Size = new Size(180, 20);
      boxes[i].TabIndex = i;
      Controls.Add(labels[i]);
      Controls.Add(boxes[i]);
    }
    txtPassword.UseSystemPasswordChar = true;

    clbPermissions.CheckOnClick = true;
    clbPermissions.Location = new Point(285, 12);
    clbPermissions.Name = "clbPermissions";
    clbPermissions.Size = new Size(210, 229);
    clbPermissions.TabIndex = 5;

    btnOk.Location = new Point(335, 250);
    btnOk.Name = "btnOk";
    btnOk.Size = new Size(75, 30);
    btnOk.TabIndex = 6;
    btnOk.Text = "Guardar";
    btnOk.UseVisualStyleBackColor = true;
    btnOk.Click += new EventHandler(btnOk_Click);

    btnCancel.Location = new Point(420, 250);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(75, 30);
    btnCancel.TabIndex = 7;
    btnCancel.Text = "Cancelar";
    btnCancel.UseVisualStyleBackColor = true;
    btnCancel.Click += new EventHandler(btnCancel_Click);

    AcceptButton = btnOk;
    CancelButton = btnCancel;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(507, 292);
    Controls.Add(clbPermissions);
    Controls.Add(btnOk);
    Controls.Add(btnCancel);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "EmployeeEditForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Información del Empleado";
    Load += new EventHandler(EmployeeEditForm_Load);
    ResumeLayout(false);
    PerformLayout();
  }
}
