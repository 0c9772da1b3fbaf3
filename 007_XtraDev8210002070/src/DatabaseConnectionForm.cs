/*
 * Edits and saves the connection to the database server. TestConnection opens a connection once
 * and returns its error text, or an empty string on success. Connect checks the server and login
 * against master and then against the chosen database. It then saves the four values encrypted,
 * resets Utility.ConnectionString so it is built from them, and creates the database through
 * DatabaseManager when the database was missing. The form shows the saved values decrypted, tests
 * them on request, and closes with OK only when Connect succeeds.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

/// <summary>
/// Responsible for the connection to the database server (F9 and the first start).
/// </summary>
public sealed class DatabaseConnectionForm : Form
{
  IContainer components = null;
  private Label lblServer;
  private Label lblDatabase;
  private Label lblUserName;
  private Label lblPassword;
  private TextBox txtServer;
  private TextBox txtDatabase;
  private TextBox txtUserName;
  private TextBox txtPassword;
  private Button btnTest;
  private Button btnOk;
  private Button btnCancel;

  #region Constructor
  public DatabaseConnectionForm()
  {
    InitializeComponent();
  }
  #endregion

  #region Methods

  /// <summary>
  /// Tries to open the given database; returns the error, or an empty string.
  /// </summary>
  public static string TestConnection(string server, string database, string userName, string password)
  {
    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
    builder.DataSource = server;
    builder.InitialCatalog = database;
    builder.UserID = userName;
    builder.Password = password;
    // Ten seconds keeps a test against a server that cannot be reached from holding up the form
    // for long.
    builder.ConnectTimeout = 10;
    return TestConnection(builder.ConnectionString);
  }

  /// <summary>
  /// Tries to open a connection string, such as the saved one; returns the error, or an empty string.
  /// </summary>
  public static string TestConnection(string connectionString)
  {
    try
    {
      using (SqlConnection connection = new SqlConnection(connectionString))
      {
        // The connection closes again as soon as it opens, because only whether Open succeeds
        // matters.
        connection.Open();
      }
      return string.Empty;
    }
    catch (Exception ex)
    {
      // Every failure, a malformed connection string included, comes back as its message; an empty
      // string means success.
      return ex.Message;
    }
  }

  /// <summary>
  /// Keeps the connection in the settings and creates the database when the server does not have it yet.
  /// </summary>
  public static string Connect(string server, string database, string userName, string password)
  {
    // Testing against master first tells a wrong server or login apart from a database that does
    // not exist yet.
    string error = TestConnection(server, "master", userName, password);
    if (error.Length > 0)
      return error;

    // The setup scripts create TORVORIXData; another database must exist already
    error = TestConnection(server, database, userName, password);
    // A failed test lets the method go on only for TORVORIXData, and there it marks that the
    // database must be created below.
    if (error.Length > 0 && database != "TORVORIXData")
      return error;

    // The values are saved before any database is created, so a failed create still leaves the new
    // settings stored.
    Utility.SetSingleConfigurationSetting("Server", Utility.Encryption.Encrypt(server, Utility.UtilityKey));
    Utility.SetSingleConfigurationSetting("DatabaseName", Utility.Encryption.Encrypt(database, Utility.UtilityKey));
    Utility.SetSingleConfigurationSetting("UserName", Utility.Encryption.Encrypt(userName, Utility.UtilityKey));
    Utility.SetSingleConfigurationSetting("Password", Utility.Encryption.Encrypt(password, Utility.UtilityKey));
    // Clearing the session value makes ConnectionString build from the settings just written.
    Utility.ConnectionString = string.Empty;

    if (error.Length > 0)
    {
      DatabaseManager databaseManager = new DatabaseManager();
      // DatabaseManager takes encrypted values. The server, user and password are read back
      // already encrypted, while the type and the master catalog are encrypted here.
      databaseManager.DatabaseType = Utility.Encryption.Encrypt("Server", Utility.UtilityKey);
      databaseManager.Server = Utility.GetSingleConfigurationSetting("Server");
      databaseManager.DatabaseName = Utility.Encryption.Encrypt("master", Utility.UtilityKey);
      databaseManager.UserName = Utility.GetSingleConfigurationSetting("UserName");
      databaseManager.Password = Utility.GetSingleConfigurationSetting("Password");
      // Overrides the settings file for the rest of the process.
      Utility.CreateDatabaseFile = true;

      if (!databaseManager.CreateLocalSqlDatabase())
        return "No se pudo crear la base de datos " + database + ".";
    }
    return string.Empty;
  }

  #endregion

  #region Events
  private void DatabaseConnectionForm_Load(object sender, EventArgs e)
  {
    // With no saved server the boxes keep their defaults, which include TORVORIXData as the
    // database.
    if (Utility.GetSingleConfigurationSetting("Server").Length > 0)
    {
      txtServer.Text = Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("Server"), Utility.UtilityKey);
      txtDatabase.Text = Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("DatabaseName"), Utility.UtilityKey);
      txtUserName.Text = Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("UserName"), Utility.UtilityKey);
      txtPassword.Text = Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("Password"), Utility.UtilityKey);
    }
  }

  private void btnTest_Click(object sender, EventArgs e)
  {
    // Tests the typed values without saving them.
    string error = TestConnection(txtServer.Text, txtDatabase.Text, txtUserName.Text, txtPassword.Text);
    MessageBox.Show(error.Length == 0 ? "La conexión con la base de datos es correcta." : error);
  }

  private void btnOk_Click(object sender, EventArgs e)
  {
    // Connect runs on the UI thread, so the wait cursor shows until it returns.
    Cursor = Cursors.WaitCursor;
    string error = Connect(txtServer.Text, txtDatabase.Text, txtUserName.Text, txtPassword.Text);
    Cursor = Cursors.Default;
    if (error.Length > 0)
    {
      MessageBox.Show(error);
      return;
    }
    // Setting DialogResult closes a form shown with ShowDialog and reports success to the caller.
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
    lblServer = new Label();
    lblDatabase = new Label();
    lblUserName = new Label();
    lblPassword = new Label();
    txtServer = new TextBox();
    txtDatabase = new TextBox();
    txtUserName = new TextBox();
    txtPassword = new TextBox();
    btnTest = new Button();
    btnOk = new Button();
    btnCancel = new Button();
    SuspendLayout();

    lblServer.AutoSize = true;
    lblServer.Location = new Point(12, 15);
    lblServer.Text = "Servidor:";
    lblDatabase.AutoSize = true;
    lblDatabase.Location = new Point(12, 41);
    lblDatabase.Text = "Base de Datos:";
    lblUserName.AutoSize = true;
    lblUserName.Location = new Point(12, 67);
    lblUserName.Text = "Usuario:";
    lblPassword.AutoSize = true;
    lblPassword.Location = new Point(12, 93);
    lblPassword.Text = "Contraseña:";

    txtServer.Location = new Point(100, 12);
    txtServer.Name = "txtServer";
    txtServer.Size = new Size(180, 20);
    txtServer.TabIndex = 0;
    txtDatabase.Location = new Point(100, 38);
    txtDatabase.Name = "txtDatabase";
    txtDatabase.Size = new Size(180, 20);
    txtDatabase.TabIndex = 1;
    txtDatabase.Text = "TORVORIXData";
    txtUserName.Location = new Point(100, 64);
    txtUserName.Name = "txtUserName";
    txtUserName.Size = new Size(180, 20);
    txtUserName.TabIndex = 2;
    txtPassword.Location = new Point(100, 90);
    txtPassword.Name = "txtPassword";
    txtPassword.PasswordChar = '*';
    txtPassword.Size = new Size(180, 20);
    txtPassword.TabIndex = 3;

    btnTest.Location = new Point(12, 124);
    btnTest.Name = "btnTest";
    btnTest.Size = new Size(100, 30);
    btnTest.TabIndex = 4;
    btnTest.Text = "Probar Conexión";
    btnTest.UseVisualStyleBackColor = true;
    btnTest.Click += new EventHandler(btnTest_Click);

    btnOk.Location = new Point(118, 124);
    btnOk.Name = "btnOk";
    btnOk.Size = new Size(80, 30);
    btnOk.TabIndex = 5;
    btnOk.Text = "Guardar";
    btnOk.UseVisualStyleBackColor = true;
    btnOk.Click += new EventHandler(btnOk_Click);

    btnCancel.DialogResult = DialogResult.Cancel;
    btnCancel.Location = new Point(204, 124);
    btnCancel.Name = "btnCancel";
    btnCancel.Size = new Size(80, 30);
    btnCancel.TabIndex = 6;
    btnCancel.Text = "Cancelar";
    btnCancel.UseVisualStyleBackColor = true;

    AcceptButton = btnOk;
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CancelButton = btnCancel;
    ClientSize = new Size(296, 166);
    Controls.Add(btnCancel);
    Controls.Add(btnOk);
    Controls.Add(btnTest);
    Controls.Add(txtPassword);
    Controls.Add(txtUserName);
    Controls.Add(txtDatabase);
    Controls.Add(txtServer);
    Controls.Add(lblPassword);
    Controls.Add(lblUserName);
    Controls.Add(lblDatabase);
    Controls.Add(lblServer);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "DatabaseConnectionForm";
    StartPosition = FormStartPosition.CenterScreen;
    Text = "Conexión a la Base de Datos";
    Load += new EventHandler(DatabaseConnectionForm_Load);
    ResumeLayout(false);
    PerformLayout();
  }
}
