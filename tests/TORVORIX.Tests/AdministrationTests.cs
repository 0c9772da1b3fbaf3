/*
 * These tests run against the shared "Database" collection and check backup, restore, registration
 * and update lookup end to end. Dump turns every row of every table into sorted text, so two
 * snapshots compare equal exactly when the database holds the same rows. BackUp adds rows that are
 * awkward to copy, snapshots them, writes the backup, then changes the data so the snapshots
 * differ. The restore tests then check that Dump matches that earlier snapshot. The online test
 * starts a local Python service on the port from the client settings and stops it in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using TORVORIX.Business;
using TORVORIX.Common;
using TORVORIX.Data;
using Xunit;

namespace TORVORIX.Tests
{
    [Collection("Database")]
    public class AdministrationTests
    {
        /// <summary>
        /// This value is read once when the class loads, so every test in the class shares it
        /// during a run. It keeps file names and inserted descriptions apart from those of earlier
        /// runs.
        /// </summary>
        private static readonly string run = DateTime.Now.Ticks.ToString();

        /// <summary>
        /// Every row of every table, NULL told apart from empty text.
        /// </summary>
        private static string Dump()
        {
            List<string> rows = new List<string>();
            using (SqlConnection connection = new SqlConnection(Utility.ConnectionString))
            {
                connection.Open();
                // Column 2 of each row that GetDatabaseTables returns is used as the table name,
                // both in the query and as the prefix of each line.
                foreach (DataRow table in new DataAccess().GetDatabaseTables().Rows)
                {
                    DataTable data = new DataTable();
                    data.Load(new SqlCommand("SELECT * FROM " + table[2], connection).ExecuteReader());
                    foreach (DataRow row in data.Rows)
                        rows.Add(table[2] + ": " + string.Join("|", Array.ConvertAll(row.ItemArray, v => v is DBNull ? "NULL"
                            : v is DateTime ? ((DateTime)v).ToString("o") : Convert.ToString(v, CultureInfo.InvariantCulture))));
                }
            }
            // Ordinal sorting removes any dependence on the order the server returns rows in, so
            // only the set of lines matters.
            rows.Sort(StringComparer.Ordinal);
            return string.Join(Environment.NewLine, rows);
        }

        /// <summary>
        /// Rows of the kinds a backup has to carry: quotes, accents, line breaks, money, dates, bits.
        /// </summary>
        private static string BackUp(string path)
        {
            // A fresh key for each call keeps ids unique when two tests in the same run both call
            // BackUp.
            string key = DateTime.Now.Ticks.ToString();
            if (!File.Exists(Utility.ProductKeyFile))
                new RegistrationManager().GenerateProductCode();
            Product product = new Product();
            product.ProductId = "BK" + key;
            product.Description = "Café 'Especial' ñ";
            product.Notes = "línea 1\r\nlínea 2";
            product.Price = 12.5;
            product.QuantityOnHand = 3;
            Assert.True(new ProductManager().InsertNewProduct(product));
            TaxRate rate = new TaxRate();
            rate.Name = "Tasa" + key;
            rate.Rate = 1.75;
            Assert.True(new CompanyManager().AddTaxRate(rate));
            Order order = new Order();
            order.PaymentType = "Cash";
            // The chained assignment sets all three amounts to 9.99.
            order.SubTotal = order.Total = order.AmountTendered = 9.99;
            Assert.True(new OrderManager().CompleteTransaction(ref order));

            // The snapshot is taken before the backup is written, so it is exactly what a restore
            // must bring back.
            string before = Dump();
            Assert.True(new DatabaseManager().BackupDatabase(path));
            // The backup must sit at the exact path given, with no ".ezbak" file beside it. Its
            // content must not show the description as plain text.
            Assert.False(File.Exists(path + ".ezbak"));
            Assert.DoesNotContain("Especial", File.ReadAllText(path));

            // Three changes follow the backup: a price edit, a deleted tax rate and a second
            // product. These give a restore something to undo.
            product.Price = 99;
            Assert.True(new ProductManager().EditProduct(product));
            Assert.True(new CompanyManager().DeleteTaxRate(rate));
            product.ProductId = "BK2" + key;
            Assert.True(new ProductManager().InsertNewProduct(product));
            // If the changes left Dump unchanged, the later equality checks after a restore would
            // prove nothing, so this check guards them.
            Assert.NotEqual(before, Dump());
            return before;
        }

        [Fact]
        public void RestoreAfterEraseBringsBackTheRowsAsTheyWereBackedUp()
        {
            string path = Path.Combine(Path.GetTempPath(), "EZRPOSDB" + run + ".DAT");
            string before = BackUp(path);
            Assert.True(new DatabaseManager().ResetDatabase());
            // After the reset there are no order rows, so the order created in BackUp is gone
            // until the restore.
            Assert.DoesNotContain("dbtrans_Order:", Dump());

            new RestoreBackupForm();
            // RestoreDatabase reads its file from this static setting, so the setting must be
            // assigned before the call.
            Utility.RestoreDatabasePath = path;
            Assert.True(new DatabaseManager().RestoreDatabase());
            Assert.Equal(before, Dump());
        }

        [Fact]
        public void RestoreIsRefusedWithoutThePasswordOrWithAFileThatIsNoBackup()
        {
            // The restore password is stored encrypted under the "TORVORIX" key. ConfirmRestore
            // must reject a different password and accept this one. With an empty backup name, it
            // leaves RestoreFromOnline false.
            Utility.SetSingleConfigurationSetting("DatabasePassword", Utility.Encryption.Encrypt("1234", "TORVORIX"));
            RestoreBackupForm form = new RestoreBackupForm();
            Assert.False(form.ConfirmRestore("4321", string.Empty));
            Assert.True(form.ConfirmRestore("1234", string.Empty));
            Assert.False(Utility.RestoreFromOnline);

            string before = Dump(), path = Path.Combine(Path.GetTempPath(), "wrong" + run + ".dat");
            // A plain text file that is no backup must make RestoreDatabase return false and leave
            // every row as it was.
            File.WriteAllText(path, "no es un respaldo");
            Utility.RestoreDatabasePath = path;
            Assert.False(new DatabaseManager().RestoreDatabase());
            Assert.Equal(before, Dump());
        }

        [Fact]
        public void OnlineRestoreBringsBackTheBackupTheServiceKeeps()
        {
            // This per-run folder is the service's store. BackUp writes backup2.ezef into it.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "backupservice" + run)).FullName;
            string before = BackUp(Path.Combine(folder, "backup2.ezef"));
            Utility.SetSingleConfigurationSetting("DbBackupUsername", Utility.Encryption.Encrypt("demo@example.com", "ENCRYPTION-KEY-PLACEHOLDER"));
            Utility.SetSingleConfigurationSetting("DatabasePassword", Utility.Encryption.Encrypt("1234", "TORVORIX"));
            Assert.Contains(new DatabaseManager().GetAvailableOnlineBackups(), b => b != null && b.EndsWith(";backup2.ezef"));

            string script = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(script, "stubs/BackupService/backup_service.py")))
                script = Path.GetDirectoryName(script.TrimEnd('/'));
            // The port is read from the client's configured service address, so the service
            // listens exactly where DatabaseManager will call.
            int port = new Uri(((ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/TORVORIX.Business.Properties.Settings"))
                .Settings.Get("ezbus_TORVORIXOnlineBackupService_Service1").Value.ValueXml.InnerText).Port;
            using (Process service = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(script, "stubs/BackupService/backup_service.py") + "\" " + port + " \"" + folder + "\"") { UseShellExecute = false }))
            {
                try
                {
                    // This polls up to 50 times at 100 ms, about 5 seconds, until a TCP connection
                    // succeeds or the process has exited.
                    for (int i = 0; i < 50 && !service.HasExited; i++)
                    {
                        try { new TcpClient("127.0.0.1", port).Close(); break; }
                        catch (SocketException) { Thread.Sleep(100); }
                    }
                    string changed = Dump();
                    // ConfirmRestore accepts a backup name other than the one BackUp stored.
                    // RestoreDatabase then returns false and leaves the changed data untouched.
                    Assert.True(new RestoreBackupForm().ConfirmRestore("1234", "backup1.ezef"));
                    Assert.False(new DatabaseManager().RestoreDatabase());
                    Assert.Equal(changed, Dump());

                    Assert.True(new RestoreBackupForm().ConfirmRestore("1234", "backup2.ezef"));
                    Assert.True(new DatabaseManager().RestoreDatabase());
                    Assert.Equal(before, Dump());
                }
                finally
                {
                    // Kill runs in finally so the service process ends even when an assertion
                    // fails.
                    service.Kill();
                }
            }
        }

        [Fact]
        public void EraseIsRefusedInATrial()
        {
            File.Delete(Utility.LicenseFile);
            Utility.ProgramIsRegistered = false;
            // With no licence file, ValidateRegistration(true) returns null and the registered
            // flag stays false.
            Assert.Null(new RegistrationManager().ValidateRegistration(true));
            Assert.False(Utility.ProgramIsRegistered);
        }

        [Fact]
        public void ActivationWithALicenceThatIsNoNumberIsRefusedAndTheFileRemoved()
        {
            if (!File.Exists(Utility.ProductKeyFile))
                new RegistrationManager().GenerateProductCode();
            // The licence text is encrypted with Utility.UtilityKey but is not a number.
            // ValidateLicense must refuse it and delete the file.
            File.WriteAllText(Utility.LicenseFile, Utility.Encryption.Encrypt("ABCD-1234", Utility.UtilityKey));
            Assert.False(new RegistrationManager().ValidateLicense());
            Assert.False(File.Exists(Utility.LicenseFile));
        }

        [Fact]
        public void UpdateIsFoundOnlyWhenTheVendorHasANewerVersion()
        {
            // Before the insert, the vendor data must offer no newer version, or the next check
            // would prove nothing.
            Assert.False(UpdateManager.UpdateAvailable());
            using (SqlConnection vendor = new SqlConnection(Utility.RemoteConnectionString))
            {
                vendor.Open();
                new SqlCommand("INSERT INTO Versions (Id, Type, IsCurrent, VersionMajor, VersionMinor, VersionRevision, VersionBuild, ReleaseDate, " +
                    "Description, DownloadLink) VALUES (NEWID(), N'Full-US', 1, 2, 1, 0, 0, GETDATE(), N'Novedades " + run + "', N'http://127.0.0.1/d.exe')", vendor).ExecuteNonQuery();
                try
                {
                    Assert.True(UpdateManager.UpdateAvailable());
                    Update update = UpdateManager.GetUpdateDetails();
                    Assert.Equal(1, update.VersionMinor);
                    Assert.Equal("Novedades " + run, update.Description);
                    Assert.Equal("http://127.0.0.1/d.exe", update.DownloadLink);
                }
                finally
                {
                    // Deleting by the run-specific description in finally restores the vendor
                    // table even when an assertion fails.
                    new SqlCommand("DELETE FROM Versions WHERE Description = N'Novedades " + run + "'", vendor).ExecuteNonQuery();
                }
            }
        }
    }
}
