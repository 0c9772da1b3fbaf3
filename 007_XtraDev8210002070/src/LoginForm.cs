/*
 * Collects a user name and password. Login passes them to EmployeeManager.ValidateLogin and tells
 * apart a null result (no database) from an employee whose Id is Guid.Empty (wrong credentials).
 * On success, the employee goes into Utility.AuthenticatedEmployee and its Id into
 * Settings.EmployeeId, and the dialog returns OK. Salir returns Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Responsible for the employee logging in to the point of sale.
/// </summary>
public sealed class LoginForm : Form
{
  IContainer components = null;
  private Label lblUserName;
  private Label lblPassword;
  private TextBox txtUserName;
  private TextBox txtPassword;
  private Button btnOk;
  private Button btnCancel;

  #region Constructor
  public LoginForm()
  {
    InitializeComponent();
  }
  #endregion

  #region Methods

  /// <summary>
  /// Validates the login and makes the employee the authenticated one; returns the message to show when it fails.
  /// </summary>
  public string Login(string userName, string password)
  {
    Employee employee = new EmployeeManager().ValidateLogin(userName, password);

    if (employee == null)
      return "No se pudo conectar con la base de datos.";
    if (employee.Id == Guid.Empty)
      return "El usuario o la contraseña son incorrectos.";

    Utility.AuthenticatedEmployee = employee;
    Settings.EmployeeId = employee.Id;
    // An empty string means success, which btnOk_Click detects by its length.
    return string.Empty;
  }

  #endregion

  #region Events
  private void btnOk_Click(object sender, EventArgs e)
  {
    string message = Login(txtUserName.Text, txtPassword.Text);
    if (message.Length > 0)
    {
      MessageBox.Show(message);
      // The dialog stays open with the password selected for retyping.
      txtPassword.SelectAll();
      return;
    }
    // Setting DialogResult closes the modal dialog with OK.
    DialogResult = DialogResult.OK;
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
    lblUserName = new Label();
    lblPassword = new Label();
    txtUserName = new TextBox();
    txtPassword = new TextBox();
    btnOk = new Button();
    btnCancel = new Button();
    SuspendLayout();

    lblUserName.AutoSize = true;
    lblUserName.Location = new Point(12, 15);
    lblUserName.Name = "lblUserName";
    lblUserName.Text = "Usuario:";

    lblPassword.AutoSize = true;
    lblPassword.Location = new Point(12, 41);
    lblPassword.Name = "lblPassword";
    lblPassword.Text = "Contraseña:";

    txtUserName.Location = new Point(90, 12);
    txtUserName.Name = "txtUserName";
    txtUserName.Size = new Size(150, 20);
    txtUserName.TabIndex = 0;

    txtPassword.Location = new Point(90, 38);
    txtPassword.Name = "txtPassword";
    txtPassword.PasswordChar = '*';
    txtPassword.Size = new Size(150, 20);
    txtPassword.TabIndex = 1;

    btnOk.Location = new Point(44, 72);
    btnOk.Name = "btnOk";
    btnOk.Size = new Size(90, 30);
    btnOk.TabIndex = 2;
    btnOk.Text = "Entrar";
    btnOk.UseVisualStyleBackColor = true;
    btnOk.Click += new EventHandler(btnOk_Click);

    btnCancel.DialogResult = DialogResult.Cancel;
    btnCancel.Location = new Point(140, 72);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(90, 30);
    btnCancel.TabIndex = 3;
    btnCancel.Text = "Salir";
    btnCancel.UseVisualStyleBackColor = true;

    AcceptButton = btnOk;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnCancel;
    ClientSize = new Size(256, 114);
    Controls.Add(btnCancel);
    Controls.Add(btnOk);
    Controls.Add(txtPassword);
    Controls.Add(txtUserName);
    Controls.Add(lblPassword);
    Controls.Add(lblUserName);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "LoginForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Iniciar Sesión";
    ResumeLayout(false);
    PerformLayout();
  }
}
