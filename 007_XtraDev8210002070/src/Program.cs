using System;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;

internal static class Program
{
  /// <summary>
  /// Starts the point of sale: database connection, licence, company settings, updates, login and the sales screen.
  /// </summary>
  [STAThread]
  private static void Main()
  {
    Application.EnableVisualStyles();
    Application.SetCompatibleTextRenderingDefault(false);

    // The database server is chosen on the first start, and corrected when the saved connection cannot be opened
    if (Utility.ConnectionString.Length == 0)
    {
      new SettingsForm().ShowDialog();
      if (new DatabaseConnectionForm().ShowDialog() != DialogResult.OK)
        return;
    }
    else
    {
      string connectionError = DatabaseConnectionForm.TestConnection(Utility.ConnectionString);
      if (connectionError.Length > 0)
      {
        MessageBox.Show("No se pudo abrir la base de datos:\r\n" + connectionError, "Conexión a la Base de Datos",
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        if (new DatabaseConnectionForm().ShowDialog() != DialogResult.OK)
          return;
      }
    }

    // Registered, trial or invalid licence
    bool? registered = new RegistrationManager().ValidateRegistration(true);
    if (registered == false)
    {
      new LicenseForm().ShowDialog();
      if (new RegistrationManager().ValidateRegistration(true) != true)
        return;
    }
    else if (registered == null && Utility.TrialTransactionsLeft <= 0)
    {
      new LicenseForm().ShowDialog();
      return;
    }

    // The company settings are entered on the first run (Initial Setup)
    CompanyManager companyManager = new CompanyManager();
    if (!companyManager.GetCompanyInformation())
    {
      new CompanySettingsForm().ShowDialog();
      if (!companyManager.GetCompanyInformation())
        return;
    }

    if (UpdateManager.UpdateAvailable())
      new UpdateForm2().ShowDialog();

    // The sales screen, until the employee exits without logging out
    bool loginRequired = Settings.LoginRequired;
    PointOfSaleForm pointOfSaleForm;
    do
    {
      if (loginRequired)
      {
        if (new LoginForm().ShowDialog() != DialogResult.OK)
          return;
      }
      else
      {
        Utility.AuthenticatedEmployee = new Employee();
      }
      loginRequired = true;

      pointOfSaleForm = new PointOfSaleForm();
      Application.Run(pointOfSaleForm);
    } while (pointOfSaleForm.ExitRequested);
  }
}
