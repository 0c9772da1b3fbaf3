/*
 * Integration tests for start-up: trial licensing with its sale counter, refusal of a wrong
 * licence or a licence from other hardware, the database connection check, the seeded
 * administrator login, the admin check, and detection of missing company settings. The licensing
 * tests first delete the registration, product key and licence files and reset the trial counter,
 * so validation runs as on a fresh machine. Tests that change the configuration or the ADMIN
 * employee put the old value back in a finally block.
 */
using System;
using System.IO;
using TORVORIX.Business;
using TORVORIX.Common;
using Xunit;

namespace TORVORIX.Tests
{
    [Collection("Database")]
    public class StartupTests
    {
        /// <summary>
        /// Removes every licensing file and refills the in-memory trial counter, as on a fresh
        /// install.
        /// </summary>
        private static void NewMachine()
        {
            File.Delete(Utility.RegistrationFile);
            File.Delete(Utility.ProductKeyFile);
            File.Delete(Utility.LicenseFile);
            Utility.TrialTransactionsLeft = Utility.TrialTransactions;
        }

        private static void Sell()
        {
            ProductManager productManager = new ProductManager();
            Product product = new Product();
            product.ProductId = "TRIAL-1";
            product.Description = "Prueba";
            product.Price = 1;
            product.QuantityOnHand = 10;
            // The product is inserted only on the first run and reused afterwards.
            if (productManager.GetProduct(product.ProductId) == null)
                Assert.True(productManager.InsertNewProduct(product));

            product = productManager.GetProduct(product.ProductId);
            product.QuantityOrdered = 1;
            Order order = new Order();
            order.Items.Add(product);
            Assert.True(new OrderManager().CompleteTransaction(ref order));
        }

        [Fact]
        public void NewMachineRunsATrialThatCountsTheSales()
        {
            NewMachine();
            // On a fresh machine validation yields null, for trial mode, and writes the product
            // key and registration files.
            Assert.Null(new RegistrationManager().ValidateRegistration(true));
            int left = Utility.TrialTransactionsLeft;
            Assert.True(File.Exists(Utility.ProductKeyFile) && File.Exists(Utility.RegistrationFile));

            Sell();
            Assert.Equal(left - 1, Utility.TrialTransactionsLeft);
            // Refilling the in-memory counter and validating again shows that the count was saved
            // and is read back from storage.
            Utility.TrialTransactionsLeft = Utility.TrialTransactions;
            Assert.Null(new RegistrationManager().ValidateRegistration(true));
            Assert.Equal(left - 1, Utility.TrialTransactionsLeft);
        }

        [Fact]
        public void WrongLicenceOrOtherHardwareIsRefused()
        {
            NewMachine();
            new RegistrationManager().GenerateProductCode();
            // A licence that does not match the generated product code must be refused and the
            // program left unregistered.
            File.WriteAllText(Utility.LicenseFile, Utility.Encryption.Encrypt("2693597049120", Utility.UtilityKey));
            Assert.False(new RegistrationManager().ValidateRegistration(true));
            Assert.False(Utility.ProgramIsRegistered);

            // A registration file naming other hardware makes validation fail and delete the
            // licence file.
            File.WriteAllText(Utility.RegistrationFile, Utility.Encryption.Encrypt("OTHER-BOARD OTHER-DISK OTHER-SYSTEM", Utility.UtilityKey));
            File.WriteAllText(Utility.LicenseFile, Utility.Encryption.Encrypt("2693597049120", Utility.UtilityKey));
            Assert.False(new RegistrationManager().ValidateRegistration(true));
            Assert.False(File.Exists(Utility.LicenseFile));
        }

        [Fact]
        public void SavedConnectionToAMissingDatabaseDoesNotOpen()
        {
            string database = Utility.GetSingleConfigurationSetting("DatabaseName");
            // The setting is stored encrypted; a database name that does not exist must make the
            // check fail with a message naming it.
            Utility.SetSingleConfigurationSetting("DatabaseName", Utility.Encryption.Encrypt("TORVORIXMovida", Utility.UtilityKey));
            try
            {
                Assert.Contains("TORVORIXMovida", DatabaseConnectionForm.TestConnection(Utility.ConnectionString));
            }
            finally
            {
                Utility.SetSingleConfigurationSetting("DatabaseName", database);
            }
            // With the real name restored, the same check succeeds and returns an empty message.
            Assert.Equal(string.Empty, DatabaseConnectionForm.TestConnection(Utility.ConnectionString));
        }

        [Fact]
        public void SeededAdministratorLogsInAndWrongPasswordIsRefused()
        {
            LoginForm login = new LoginForm();
            // A failed login returns a non-empty message.
            Assert.NotEqual(string.Empty, login.Login("admin", "wrong"));
            Assert.Equal(string.Empty, login.Login("admin", "admin"));
            Assert.Equal((int)EmployeeManager.Permission.Admin, Utility.AuthenticatedEmployee.PermissionsFlag);
            // Login also copies the employee id into Settings.
            Assert.Equal(Utility.AuthenticatedEmployee.Id, Settings.EmployeeId);
        }

        [Fact]
        public void AdministratorIsFoundOnlyWhileOneExists()
        {
            EmployeeManager employees = new EmployeeManager();
            Employee admin = employees.GetEmployee("ADMIN");
            Assert.True(employees.AdminExists());
            // Demoting ADMIN should leave no employee with Admin rights, and the finally block
            // restores them.
            admin.PermissionsFlag = (int)EmployeeManager.Permission.VoidTransactions;
            Assert.True(employees.EditEmployee(admin));
            try
            {
                Assert.False(employees.AdminExists());
            }
            finally
            {
                admin.PermissionsFlag = (int)EmployeeManager.Permission.Admin;
                employees.EditEmployee(admin);
            }
        }

        [Fact]
        public void FirstRunFindsTheCompanySettingsMissing()
        {
            string taxRate = Utility.GetSingleConfigurationSetting("TaxRate");
            Utility.SetSingleConfigurationSetting("TaxRate", string.Empty);
            // An empty tax rate counts as missing company settings.
            Assert.False(new CompanyManager().GetCompanyInformation());
            Utility.SetSingleConfigurationSetting("TaxRate", "8.25");
            Utility.SetSingleConfigurationSetting("ReceiptCopies", "1");
            Utility.SetSingleConfigurationSetting("DbBackupTime", "23:00");
            Assert.True(new CompanyManager().GetCompanyInformation());
            Utility.SetSingleConfigurationSetting("TaxRate", taxRate);
        }
    }
}
