/*
 * Exercises the data layer against the live SQL Server database set up by the Database collection
 * fixture. The first test drops the database and rebuilds it from the seed scripts. The other
 * tests insert, read, edit and delete customers, employees, vendors and categories through the
 * business managers, and check the report catalogue. Keys created here carry a per-run suffix, so
 * reruns on the same server add fresh rows instead of clashing with old ones. Test parallelization
 * is off for the assembly, so the drop-and-rebuild test never runs at the same time as the others.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using TORVORIX.Business;
using TORVORIX.Common;
using Xunit;

namespace TORVORIX.Tests
{
    /// <summary>
    /// Joining the Database collection makes xUnit build the fixture once before these tests, so
    /// the database already exists when they start.
    /// </summary>
    [Collection("Database")]
    public class DatabaseTests
    {
        /// <summary>
        /// Per-run suffix: the tick count's digits after the eighth, which keeps values short while
        /// still changing between runs. It is static, so every test in the class shares it.
        /// </summary>
        private static readonly string run = DateTime.Now.Ticks.ToString().Substring(8);

        /// <summary>
        /// True when the first table holds at least one row whose column equals the value. The
        /// value is quoted into a DataTable.Select filter, so it must contain no single quote.
        /// </summary>
        private static bool Rows(DataSet list, string column, string value)
        {
            return list.Tables[0].Select(column + " = '" + value + "'").Length > 0;
        }

        [Fact]
        public void SetupCreatesTheDatabaseFromTheShippedScriptsAndLeavesAnExistingOne()
        {
            // The manager is pointed at master. Database type and name are set encrypted with the
            // utility key, while server, user name and password come straight from the
            // configuration settings.
            DatabaseManager databaseManager = new DatabaseManager();
            databaseManager.DatabaseType = Utility.Encryption.Encrypt("Server", Utility.UtilityKey);
            databaseManager.Server = Utility.GetSingleConfigurationSetting("Server");
            databaseManager.DatabaseName = Utility.Encryption.Encrypt("master", Utility.UtilityKey);
            databaseManager.UserName = Utility.GetSingleConfigurationSetting("UserName");
            databaseManager.Password = Utility.GetSingleConfigurationSetting("Password");
            Utility.CreateDatabaseFile = true;
            using (SqlConnection master = new SqlConnection("Data Source=" + DatabaseFixture.Server + ";Initial Catalog=master;User ID=sa;Password=torvorix"))
            {
                master.Open();
                // The fixture has already created TORVORIXData, so dropping it here forces the
                // creation path below to run from scratch.
                new SqlCommand("DROP DATABASE TORVORIXData", master).ExecuteNonQuery();
            }

            // A one-character line in the seed script (a blank with a space) is no comment and no reason to fail
            string seed = Utility.AppFolderPath + "PreTransactions.txt";
            // The original bytes are kept so the seed file is restored exactly in the finally
            // block, even if creation throws.
            byte[] shipped = File.ReadAllBytes(seed);
            File.AppendAllText(seed, " \r\n");
            try
            {
                Assert.True(databaseManager.CreateLocalSqlDatabase());
            }
            finally
            {
                File.WriteAllBytes(seed, shipped);
            }
            // A category added after creation marks this database. The second creation call must
            // return false and keep that category, which shows an existing database is left in
            // place rather than rebuilt.
            Assert.True(new ProductManager().InsertNewCategory("Antes" + run));
            Assert.False(databaseManager.CreateLocalSqlDatabase());

            Assert.Contains(new ProductManager().GetCategories(), c => c.Name == "Antes" + run);
            // The seeded payment types must come back in exactly this order, and the seeded admin
            // login must resolve to employee id ADMIN.
            Assert.Equal(new[] { "Cash", "Visa", "Master", "Amex", "Cheque", "GC", "Other", "Charge" }, new OrderManager().GetPaymentTypes());
            Assert.Equal("ADMIN", new EmployeeManager().ValidateLogin("admin", "admin").EmployeeId);
        }

        [Fact]
        public void CustomersAreInsertedFoundEditedAndDeleted()
        {
            CustomerManager customers = new CustomerManager();
            Customer customer = new Customer();
            // The account number is the key for every later lookup, edit and delete in this test.
            customer.AccountNumber = "C" + run;
            customer.FirstName = "Ana";
            customer.LastName = "Rojas";
            customer.Email = "ana@example.com";
            customer.CreditLimit = 200;
            customer.AvailableCredit = 200;
            Assert.True(customers.InsertCustomer(customer));

            customer = customers.GetCustomer("C" + run);
            Assert.Equal("Rojas", customer.LastName);
            Assert.Equal(200, customer.AvailableCredit);
            Assert.True(Rows(customers.GetCustomerList(), "AccountNumber", "C" + run));

            // Only the available credit changes, from 200 to 150. The reload must show the new
            // value while the e-mail stays as inserted.
            customer.AvailableCredit = 150;
            Assert.True(customers.EditCustomer(customer));
            Assert.Equal(150, customers.GetCustomer("C" + run).AvailableCredit);
            Assert.Equal("ana@example.com", customers.GetCustomerEmail("C" + run));

            Assert.True(customers.DeleteCustomer("C" + run));
            // Once the customer is deleted, GetCustomer returns null instead of throwing.
            Assert.Null(customers.GetCustomer("C" + run));
        }

        [Fact]
        public void EmployeesAreListedFoundEditedAndDeleted()
        {
            EmployeeManager employees = new EmployeeManager();
            Employee employee = new Employee();
            employee.EmployeeId = "E" + run;
            employee.FirstName = "Luis";
            employee.UserName = "luis" + run;
            employee.Password = "clave";
            // Permissions are stored as the enum's integer value. The edit below replaces
            // VoidTransactions with MassEmail.
            employee.PermissionsFlag = (int)EmployeeManager.Permission.VoidTransactions;
            Assert.True(employees.InsertNewEmployee(employee));
            Assert.True(Rows(employees.GetEmployeeList(), "EmployeeId", "E" + run));

            employee = employees.GetEmployee("E" + run);
            employee.PermissionsFlag = (int)EmployeeManager.Permission.MassEmail;
            Assert.True(employees.EditEmployee(employee));
            Assert.Equal((int)EmployeeManager.Permission.MassEmail, employees.GetEmployee("E" + run).PermissionsFlag);

            Assert.True(employees.DeleteEmployee("E" + run));
            Assert.False(Rows(employees.GetEmployeeList(), "EmployeeId", "E" + run));
            // A deleted employee's login is refused: ValidateLogin then returns an employee whose
            // Id is Guid.Empty.
            Assert.Equal(Guid.Empty, employees.ValidateLogin("luis" + run, "clave").Id);
        }

        [Fact]
        public void VendorsAreInsertedFoundEditedAndDeleted()
        {
            VendorManager vendors = new VendorManager();
            Vendor vendor = new Vendor();
            vendor.VendorId = "V" + run;
            vendor.Company = "Distribuidora " + run;
            vendor.CreditLine = 500;
            Assert.True(vendors.InsertNewVendor(vendor));

            // The vendor is found again by company name. Its Guid id, as a string, is the key for
            // get, edit and delete.
            Guid id = vendors.GetVendorId("Distribuidora " + run);
            vendor = vendors.GetVendor(id.ToString());
            Assert.Equal("V" + run, vendor.VendorId);
            Assert.Contains(vendors.GetVendorList(), v => v.Company == "Distribuidora " + run);

            vendor.Contact = "Pedro";
            Assert.True(vendors.EditVendor(vendor));
            Assert.Equal("Pedro", vendors.GetVendor(id.ToString()).Contact);

            Assert.True(vendors.DeleteVendor(id.ToString()));
            Assert.DoesNotContain(vendors.GetVendorList(), v => v.Company == "Distribuidora " + run);
        }

        [Fact]
        public void CategoriesAreRenamedAndDeleted()
        {
            ProductManager products = new ProductManager();
            Assert.True(products.InsertNewCategory("Bebidas" + run));
            // Insertion only reports success, so the id is looked up from the list. Editing goes
            // by id, but deletion goes by the new name.
            Category category = products.GetCategories().Find(c => c.Name == "Bebidas" + run);

            Assert.True(products.EditCategory("Refrescos" + run, category.Id));
            Assert.Contains(products.GetCategories(), c => c.Name == "Refrescos" + run);
            Assert.True(products.DeleteCategory("Refrescos" + run));
            Assert.DoesNotContain(products.GetCategories(), c => c.Name == "Refrescos" + run);
        }

        [Fact]
        public void ReportTypesListTheirReports()
        {
            ReportManager reports = new ReportManager();
            Assert.Contains("Ventas", reports.GetReportTypes());
            Assert.Equal(new[] { "Ventas por Fecha", "Ventas por Producto" }, reports.GetReportList("Ventas"));
            // The All type returns five reports in total, and Inventario maps to its stored
            // procedure name.
            Assert.Equal(5, reports.GetReportList("All").Count);
            Assert.Equal("spReportInventory", reports.GetReportCommand("Inventario"));
        }
    }
}
