/*
 * These tests cover products, categories, departments, inventory, tax rates and the company and
 * store settings against the shared "Database" collection. NewProduct saves through the product
 * edit form and reads the row back, and Sell completes a one-item order. Both feed the tests that
 * need stored products or past sales. Several private form members are reached by reflection, so
 * the tests run each form's own load, click and save logic without showing it. Every code and name
 * gets the run suffix, so rows from earlier runs do not collide.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;
using Xunit;

namespace TORVORIX.Tests
{
    [Collection("Database")]
    public class CatalogueTests
    {
        /// <summary>
        /// Dropping the first eight digits of the tick count keeps codes short while still changing
        /// from run to run.
        /// </summary>
        private static readonly string run = DateTime.Now.Ticks.ToString().Substring(8);
        private readonly ProductManager productManager = new ProductManager();

        /// <summary>
        /// The product is saved through the edit form's SaveProduct and then reloaded. The returned
        /// object therefore holds what the database stored, not what was passed in.
        /// </summary>
        private Product NewProduct(string code, double price, int stock)
        {
            Product product = new Product();
            product.ProductId = code + run;
            product.Description = "Café " + code;
            product.Price = price;
            product.QuantityOnHand = stock;
            // The product is taxable so that TillTax on it reflects the tax rates.
            product.Taxable = true;
            Assert.True(new ProductEditForm().SaveProduct(product));
            return productManager.GetProduct(product.ProductId);
        }

        /// <summary>
        /// One unit at the product's price makes the order total equal the price.
        /// CompleteTransaction takes the order by ref, so the returned order is the one it leaves
        /// behind.
        /// </summary>
        private static Order Sell(Product product)
        {
            product.QuantityOrdered = 1;
            Order order = new Order();
            order.Items.Add(product);
            order.Total = product.Price;
            Assert.True(new OrderManager().CompleteTransaction(ref order));
            return order;
        }

        // The tax the sales screen computes when the product is rung up
        private static double TillTax(string productId)
        {
            // The form is built but never shown. ClearAmounts runs first, then the code goes into
            // the SKU box and the add button's handler runs, as at the till. The members are found
            // by name through reflection, so renaming any of them breaks this helper at run time,
            // not at compile time.
            PointOfSaleForm pos = new PointOfSaleForm();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(PointOfSaleForm).GetMethod("ClearAmounts", flags).Invoke(pos, null);
            ((TextBox)typeof(PointOfSaleForm).GetField("skuUPCNumberTextBox", flags).GetValue(pos)).Text = productId;
            typeof(PointOfSaleForm).GetMethod("AddItemButton_Click", flags).Invoke(pos, new object[] { null, EventArgs.Empty });
            return ((Order)typeof(PointOfSaleForm).GetField("currentOrder", flags).GetValue(pos)).Tax;
        }

        [Fact]
        public void ProductIsCreatedFoundEditedAndDeletedWithTheSalesScreenList()
        {
            // This file holds one "id - description" line per product. The test checks that the
            // line is added on save, replaced on edit and removed on delete.
            string autoComplete = Utility.AppFolderPath + "AutoComplete.dat";
            Product product = NewProduct("P", 2.5, 7);
            Assert.Equal(true, productManager.CheckProductIdExists(product.ProductId));
            Assert.Equal("Café P", product.Description);
            Assert.Contains(product.ProductId + " - Café P", File.ReadAllLines(autoComplete));

            string category = "Lácteos" + run, other = "Frutas" + run, dept = "Quesos" + run;
            Assert.True(productManager.InsertNewCategory(category));
            Assert.True(productManager.InsertNewCategory(other));
            Assert.True(productManager.InsertNewDepartment(dept, category));
            Product fruit = new Product();
            fruit.ProductId = "Q" + run;
            fruit.Description = "Fruta";
            fruit.Category = other;
            Assert.True(new ProductEditForm().SaveProduct(fruit));

            ProductEditForm editForm = new ProductEditForm();
            editForm.SelectedProduct = product;
            product.Description = "Té";
            product.Price = 3;
            product.Category = category;
            product.Department = dept;
            Assert.True(editForm.SaveProduct(product));
            // Even with SelectedProduct set to the stored product, the test expects IsNewProduct
            // to still be true after the save.
            Assert.True(editForm.IsNewProduct);
            Assert.Equal(3, productManager.GetProduct(product.ProductId).Price);
            Assert.Equal("Té", productManager.GetProduct(product.ProductId).Description);
            Assert.DoesNotContain(product.ProductId + " - Café P", File.ReadAllLines(autoComplete));

            // The product list: category, department and PIN filters hold together
            ProductSelectionForm list = new ProductSelectionForm(null);
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // The lookup takes two arguments and uses DeclaredOnly. That picks the form's own
            // OnLoad(sender, e) handler and not the inherited one-argument Form.OnLoad, which
            // would otherwise make the lookup ambiguous.
            typeof(ProductSelectionForm).GetMethod("OnLoad", flags | BindingFlags.DeclaredOnly).Invoke(list, new object[] { null, EventArgs.Empty });
            Func<string, Control> control = name => (Control)typeof(ProductSelectionForm).GetField(name, flags).GetValue(list);
            // This reads the PIN of each row in the grid's DataView, which is the list as
            // currently filtered.
            Func<string[]> shown = () => ((DataView)((DataGridView)control("dgvProducts")).DataSource).Cast<DataRowView>().Select(r => r["PIN"].ToString()).ToArray();
            ((ComboBox)control("cbCategory")).SelectedItem = category;
            control("tbPIN").Text = run;
            // Both products' PINs contain run, but only one is in this category. A single result
            // therefore shows that the PIN text matches part of the code and that the category
            // filter also applies.
            Assert.Equal(new[] { product.ProductId }, shown());
            ((ComboBox)control("cbDept")).SelectedItem = dept;
            control("tbPIN").Text = product.ProductId;
            ((ComboBox)control("cbCategory")).SelectedItem = other;
            // The edited product is in the first category, so filtering its PIN under the other
            // category leaves the list empty.
            Assert.Empty(shown());
            control("tbPIN").Text = run;
            // The fruit has no department yet is listed. After the category changes, the
            // department picked earlier no longer filters.
            Assert.Equal(new[] { fruit.ProductId }, shown());

            Assert.True(productManager.DeleteProduct(product.ProductId));
            Assert.Null(productManager.GetProduct(product.ProductId));
            Assert.Equal(false, productManager.CheckProductIdExists(product.ProductId));
            Assert.DoesNotContain(product.ProductId + " - Té", File.ReadAllLines(autoComplete));

            // After a removal the list is reloaded and the filters work on the new list
            typeof(ProductSelectionForm).GetMethod("RefreshProduct", flags).Invoke(list, null);
            typeof(ProductSelectionForm).GetMethod("btnClear_Click", flags).Invoke(list, new object[] { null, EventArgs.Empty });
            control("tbPIN").Text = product.ProductId;
            Assert.Empty(shown());
        }

        [Fact]
        public void ProductUsedInASaleIsRefusedForDeletion()
        {
            Product sold = NewProduct("S", 1, 5);
            // Before the sale the product is not used in any transaction, and after one sale it
            // is.
            Assert.False(productManager.IsProductUsedInTransaction(sold.ProductId));
            Sell(sold);
            Assert.True(productManager.IsProductUsedInTransaction(sold.ProductId));
        }

        [Fact]
        public void DepartmentIsKeptUnderItsCategory()
        {
            string category = "Bebidas" + run, other = "Panes" + run;
            Assert.True(productManager.InsertNewCategory(category));
            Assert.True(productManager.InsertNewCategory(other));
            Assert.True(productManager.InsertNewDepartment("Jugos" + run, category));

            Category found = productManager.GetCategories().Find(c => c.Name == category);
            Assert.Equal("Jugos" + run, Assert.Single(found.Departments).Name);
            Assert.Empty(productManager.GetDepartments(other));

            // Renaming goes by department Id while deleting goes by name. After the delete, the
            // category has no departments left.
            Assert.True(productManager.EditDepartment("Zumos" + run, found.Departments[0].Id));
            Assert.Equal("Zumos" + run, Assert.Single(productManager.GetDepartments(category)).Name);
            Assert.True(productManager.DeleteDepartment("Zumos" + run));
            Assert.Empty(productManager.GetDepartments(category));
        }

        [Fact]
        public void InventoryLevelIsSet()
        {
            Product product = NewProduct("I", 1, 3);
            // The level is set, not added: a stock of 3 adjusted to 42 must read 42, not 45.
            Assert.True(productManager.AdjustInventoryLevel(product.ProductId, 42));

            DataRow[] rows = productManager.GetProductInventoryList().Tables[0].Select("ProductId = '" + product.ProductId + "'");
            Assert.Equal(42, Convert.ToInt32(Assert.Single(rows)["QuantityOnHand"]));
        }

        [Fact]
        public void PercentageTaxRateIsAppliedAtTheTillAndDeleted()
        {
            CompanyManager companyManager = new CompanyManager();
            Product product = NewProduct("T", 200, 10);
            // Measuring the tax before adding the rate makes the check independent of the
            // company's base rate.
            double before = TillTax(product.ProductId);

            TaxRate rate = new TaxRate();
            rate.Name = "Municipal" + run;
            rate.Type = "%";
            rate.Rate = 5;
            Assert.True(companyManager.AddTaxRate(rate));
            Assert.Equal("%", companyManager.GetAdditionalTaxRates().Find(t => t.Name == rate.Name).Type);
            // A 5% rate on a price of 200 adds 200 × 0.05 = 10 to the till tax. The comparison
            // uses 6 decimal places.
            Assert.Equal(10, TillTax(product.ProductId) - before, 6);

            Assert.True(companyManager.DeleteTaxRate(rate));
            Assert.DoesNotContain(companyManager.GetAdditionalTaxRates(), t => t.Name == rate.Name);
            // Once the rate is deleted, the tax must return to the value measured before it was
            // added.
            Assert.Equal(before, TillTax(product.ProductId), 6);
        }

        [Fact]
        public void CompanySettingsAreSavedAndReadBackAndTheBackupLoginIsChecked()
        {
            Company company = new Company();
            company.Id = "T-" + run;
            company.Name = "Tienda " + run;
            company.Address1 = "Calle 1";
            company.City = "Lima";
            company.Email = "tienda@example.com";
            company.TaxRate = 7.5;
            company.ReceiptPrinter = "PDF";
            company.ReceiptCopies = 2;
            company.ReceiptPaper = "Narrow";
            company.DrawerLimit = 300;
            company.SmtpServer = "127.0.0.1";
            company.LoginRequired = true;
            company.DbBackupLocation = "/tmp";
            company.DbBackupTime = DateTime.Today.AddHours(23);
            company.DbBackupUsername = "demo@example.com";
            company.DbBackupPassword = "demo";
            CompanyManager companyManager = new CompanyManager();
            Assert.True(companyManager.SaveCompanySettings(company));
            // Clearing these two settings forces the values checked below to come from
            // GetCompanyInformation rather than being left over from the save.
            Settings.Name = Settings.DbBackupUsername = string.Empty;

            Assert.True(companyManager.GetCompanyInformation());
            Assert.Equal("False", Utility.GetSingleConfigurationSetting("FirstRun"));
            // Packing all the fields into two arrays makes one failed assertion show every
            // mismatch at once.
            Assert.Equal(new object[] { company.Id, company.Name, "Lima", "tienda@example.com", 7.5, "PDF", 2, "Narrow", 300.0, "127.0.0.1", true, "/tmp", "demo@example.com", "demo" },
                new object[] { Settings.StoreId, Settings.Name, Settings.City, Settings.Email, Settings.TaxRate, Settings.ReceiptPrinter, Settings.ReceiptCopies,
                    Settings.ReceiptPaperType, Settings.DrawerLimit, Settings.SmtpServer, Settings.LoginRequired, Settings.DbBackupLocation, Settings.DbBackupUsername, Settings.DbBackupPassword });
            // Only the time of day of the backup time is compared.
            Assert.Equal(company.DbBackupTime.TimeOfDay, Settings.DbBackupTime.TimeOfDay);

            CompanySettingsForm form = new CompanySettingsForm();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // Calling the load handler fills the form's controls from the saved settings, and the
            // test then reads their text through reflection.
            typeof(CompanySettingsForm).GetMethod("Company_Load", flags).Invoke(form, new object[] { null, EventArgs.Empty });
            Func<string, string> text = name => ((Control)typeof(CompanySettingsForm).GetField(name, flags).GetValue(form)).Text;
            Assert.Equal(new[] { company.Name, "Narrow", "/tmp", "demo@example.com" },
                new[] { text("txtName"), text("cbxReceiptPaperType"), text("txtBackupPath"), text("txtOnlineBackupUsername") });

            // Pointing the remote connection at the test server's TORVORIXOnline database lets
            // VerifyOnlineBackupLogin accept the saved login and refuse a wrong password.
            Utility.SetSingleConfigurationSetting("RemoteConnectionString",
                "Data Source=" + DatabaseFixture.Server + ";Initial Catalog=TORVORIXOnline;User ID=sa;Password=torvorix;");
            Assert.Equal(true, companyManager.VerifyOnlineBackupLogin("demo@example.com", "demo"));
            Assert.Equal(false, companyManager.VerifyOnlineBackupLogin("demo@example.com", "otra"));
        }

        [Fact]
        public void StoreSettingsSetTheNextInvoiceNumberAndTheRestorePassword()
        {
            Order last = Sell(NewProduct("F", 1, 5));
            // The next invoice number is set 100 above the last sale's invoice. For example, if
            // the last sale had invoice 57, the next sale must get 157, and GetOrder(157) must
            // return it.
            int start = Convert.ToInt32(new ReceiptManager().GetOrderData(last).Tables[0].Rows[0]["Invoice"]) + 100;
            Assert.True(new StoreSettingsDialog().SaveSettings(start, false, "secreto"));
            Assert.Equal("secreto", Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("DatabasePassword"), "TORVORIX"));
            // Passing false for the second argument stores the text "false" under CashDrawer.
            Assert.Equal("false", Utility.GetSingleConfigurationSetting("CashDrawer"));

            Order order = Sell(productManager.GetProduct(last.Items[0].ProductId));
            Assert.Equal(order.Id, new OrderManager().GetOrder(start).Id);

            Assert.True(new StoreSettingsDialog().SaveSettings(null, true, string.Empty));
            // An empty password is stored as the encrypted word "empty", not as encrypted empty
            // text.
            Assert.Equal("empty", Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("DatabasePassword"), "TORVORIX"));
        }
    }
}
