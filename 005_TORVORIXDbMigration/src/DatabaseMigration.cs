/*
 * Copies the data of a user-chosen backup database, read through OLE DB, into the current database
 * through the DataAccess object and the manager classes. btnMigrate_Click first checks that the
 * target database opens, then CountRecords sums the source row counts to size the progress bar,
 * then MigrateDatabase runs on the UI thread. Meanwhile a thread-pool work item shows the progress
 * form and pumps messages until completed or errorOcurred becomes true. Each section of
 * MigrateDatabase reads one whole source table into a list, closes the reader, and only then
 * inserts, because conn, cmd and rdr are shared fields reused by every query. Rows that cannot be
 * mapped are gathered in UnProcessedRecords and written to a log file at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TORVORIX.Common;
using TORVORIX.Business;
using TORVORIX.Data;
using System.Data.OleDb;
using System.Diagnostics;

namespace TORVORIX.DbMigration
{
    public partial class DatabaseMigration : Form
    {
        //database variables
        OleDbConnection conn = new OleDbConnection();
        /// <summary>
        /// Bound to conn once in btnMigrate_Click and reused by every query in CountRecords and
        /// MigrateDatabase. GetOrderDetails does not use it; it builds its own command and
        /// connection, so it can run while rdr is still open on this one.
        /// </summary>
        OleDbCommand cmd = new OleDbCommand();
        /// <summary>
        /// Holds the reader for whichever query cmd ran last. Each block closes it before the next
        /// ExecuteReader overwrites it.
        /// </summary>
        OleDbDataReader rdr;

        //managers
        private CustomerManager cm = new CustomerManager();
        /// <summary>
        /// Used to check whether an administrator already exists and to map a source employee id to
        /// a target employee Id for orders.
        /// </summary>
        private EmployeeManager em = new EmployeeManager();
        /// <summary>
        /// Used only to map a source ProdID on an order line to the Id of the product already
        /// inserted in the target.
        /// </summary>
        private ProductManager pm = new ProductManager();
        /// <summary>
        /// Performs every insert and vendor lookup into the target database. Its DbConn is also
        /// opened once in btnMigrate_Click purely as a connection check.
        /// </summary>
        private DataAccess da = new DataAccess();

        //the migration progress form
        MigrationProgress frmProgress = new MigrationProgress();

        //misc
        public bool completed = false;
        /// <summary>
        /// This flag and completed are the only signals that end the progress-form loop. Every way
        /// out of the migration therefore sets one of them to true.
        /// </summary>
        public bool errorOcurred = false;
        /// <summary>
        /// Sum of the row counts of the eight source tables. It sets the progress bar maximum and,
        /// at the end, the bar's final value.
        /// </summary>
        int recordCount = 0;

        //lists for verifying destinations
        ArrayList CategoryList = new ArrayList();
        /// <summary>
        /// CategoryList holds the non-empty names read from source tblDepartment, and
        /// DepartmentList those from source tblCategory. A product keeps its category or department
        /// only when the name is found in the matching list.
        /// </summary>
        ArrayList DepartmentList = new ArrayList();
        /// <summary>
        /// One line of text per skipped record. The lines are written to MigrationLog.txt only when
        /// the list is not empty.
        /// </summary>
        ArrayList UnProcessedRecords = new ArrayList();
        /// <summary>
        /// Contructor
        /// </summary>
        public DatabaseMigration()
        {
            //initialize the form
            InitializeComponent();
        }

        /// <summary>
        /// When the user clicks the migrate button, perform the migration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMigrate_Click(object sender, EventArgs e)
        {
            //make sure they actually chose a backup file
            if(txtFilename.Text.Length > 3)
            {
                //disable invalid cross thread calls
                Control.CheckForIllegalCrossThreadCalls = false;

                //start up the progress form
                ThreadPool.QueueUserWorkItem(x =>
                    {
                        // Shown on a pool thread; cross-thread checks were turned off just above.
                        // The loop below keeps pumping messages for this form while the UI thread
                        // is busy running the migration.
                        frmProgress.Show();

                        // Spins until MigrateDatabase sets completed, or any failure sets
                        // errorOcurred. If neither is ever set, this loop never exits.
                        while(completed == false && errorOcurred == false)
                        {
                            Application.DoEvents();
                        }

                        // Runs on the same pool thread once the loop ends, so the progress form
                        // closes on success and on failure alike.
                        frmProgress.Close();
                    }
                );

                //hide the migration wizard
                this.Hide();

                //set the connection string
                if(Utility.ConnectionString.Length == 0)
                {
                    // Falls back to a local named instance on this machine only when no connection
                    // string is configured yet.
                    Utility.ConnectionString = "Data Source=" + Environment.MachineName + @"\EZRPOSSQL;Initial Catalog=TORVORIX;User Id=EZRPOSuser;Password=<DB_PASSWORD>;";
                }

                //make sure they can connect to the sql database
                try
                {
                    // Opened only to prove the target database is reachable. The finally block
                    // closes it again on both paths.
                    da.DbConn.Open();
                }
                catch
                {
                    // The message box is owned by the progress form because this wizard form was
                    // hidden a few lines above.
                    MessageBox.Show(frmProgress, "There was a problem connecting to the database engine.  This could be caused by SQL 2008 Express not being properly installed during setup.\r\n\r\nPlease contact technical support for further instructions.");

                    // Setting errorOcurred ends the progress loop and makes the finally block
                    // close this wizard.
                    completed = false;
                    errorOcurred = true;

                    // The finally block still runs after this return, so the connection and the
                    // wizard are closed before the handler leaves.
                    return;
                }
                finally
                {
                    // Closes the connection on success too, so the check never leaves DbConn open.
                    da.DbConn.Close();

                    // Only the failure path closes the wizard here. On success, control falls
                    // through to the backup-file steps.
                    if(errorOcurred)
                    {
                        //close the wizard form
                        frmProgress.Hide();
                        Close();
                    }
                }

                //setup the backup file connection
                conn.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + txtFilename.Text + ";Jet OLEDB:Database Password=<BACKUP_PASSWORD>;";

                // All later queries in CountRecords and MigrateDatabase reuse this binding to the
                // backup file.
                cmd.Connection = conn;

                //count the number of records
                CountRecords();

                //perform the migration
                if(errorOcurred == false)
                    MigrateDatabase();

                //close the wizard
                Close();
            }
        }

        /// <summary>
        /// Asks for confirmation. Only a Yes answer closes the wizard; No leaves it open unchanged.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure that you want to exit the migration wizard?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                completed = false;
                Close();
            } 
        }

        /// <summary>
        /// The dialog's filter, set in the designer, shows only .mdb files. The chosen path goes
        /// into txtFilename, which btnMigrate_Click requires to be longer than three characters.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (ofdFile.ShowDialog() == DialogResult.OK)
            {
                txtFilename.Text = ofdFile.FileName;
            }
        }

        /// <summary>
        /// This function simply counts the number of records to be migrated
        /// </summary>
        private void CountRecords()
        {
            try
            {
                // One connection serves all eight COUNT queries. The finally block closes it even
                // when a count fails partway through.
                conn.Open();

                //count the records in the category table
                cmd.CommandText = "SELECT COUNT(*) as Total FROM tblCategory";
                // Each count overwrites rdr, so the previous reader must already be closed before
                // this call.
                rdr = cmd.ExecuteReader();

                if (rdr.Read())
                {
                    // COUNT(*) yields one row; its value is parsed from text and added to the
                    // total. For example, 12 source departments and then 30 source categories
                    // leave recordCount at 42 after the first two blocks.
                    recordCount = recordCount + int.Parse(rdr["Total"].ToString());
                }

                rdr.Close();

                //count the records in the department table
                cmd.CommandText = "SELECT COUNT(*) as Total FROM tblDepartment";
                rdr = cmd.ExecuteReader();

                if (rdr.Read())
                {
                    recordCount = recordCount + int.Parse(rdr["Total"].ToString());
                }

                rdr.Close();

                //count the records in the vendor table
                cmd.CommandText = "SELECT COUNT(*) as Total FROM tblVendor";
                rdr = cmd.ExecuteReader();

                if (rdr.Read())
                {
                    recordCount = recordCount + int.Parse(rdr["Total"].ToString());
                }

                rdr.Close();

                //count the records in the product table
                cmd.CommandText = "SELECT COUNT(*) as Total FROM tblProduct";
                rdr = cmd.ExecuteReader();

                if (rdr.Read())
                {
                    recordCount = recordCount + int.Parse(rdr["Total"].ToString());
                }

                rdr.Close();

                //count the records in the customer table
                cmd.CommandText = "SELECT COUNT(*) as Total FROM tblCustomer";
                rdr = cmd.ExecuteReader();

                if (rdr.Read())
                {
                    recordCount = recordCount + int.Parse(rdr["Total"].ToString());
                }

                rdr.Close();

                //count the records in the employee table
                cmd.CommandText = "SELECT COUNT(*) as Total FROM tblEmployee";
                rdr = cmd.ExecuteReader();

                if (rdr.Read())
                {
                    recordCount = recordCount + int.Parse(rdr["Total"].ToString());
                }

                rdr.Close();

                //count the records in the orders table
                cmd.CommandText = "SELECT COUNT(*) as Total FROM tblOrders";
                rdr = cmd.ExecuteReader();

                if (rdr.Read())
                {
                    recordCount = recordCount + int.Parse(rdr["Total"].ToString());
                }

                rdr.Close();

                //count the records in the order details table
                cmd.CommandText = "SELECT COUNT(*) as Total FROM tblOrderDetails";
                rdr = cmd.ExecuteReader();

                if (rdr.Read())
                {
                    recordCount = recordCount + int.Parse(rdr["Total"].ToString());
                }

                rdr.Close();

                // The maximum is 50 above the row total; for 42 rows it is 92. At the end,
                // MigrateDatabase sets Value to recordCount, not to this maximum.
                frmProgress.prgStatus.Maximum = recordCount + 50;

            }
            catch (Exception ex)
            {
                // After a failure here, btnMigrate_Click skips MigrateDatabase and closes the
                // wizard. errorOcurred also ends the progress loop.
                MessageBox.Show(frmProgress, "Error counting total number of records\r\n\r\nPlease contact technical support with the following message:\r\n\r\n" + ex.Message);
                Log.Write(ex.Message);
                errorOcurred = true;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// This function starts the actual database migration process
        /// </summary>
        private void MigrateDatabase()
        {
            try
            {
                // One open connection serves all reads of the backup. The finally block closes it
                // on success and after any exception.
                conn.Open();

                //setup a list to store the category data
                List<Category> cl = new List<Category>();

                #region Categories
                // Rows of the source tblDepartment become Category objects, and later rows of
                // tblCategory become Department objects. The two levels therefore swap names on
                // the way into the target.
                cmd.CommandText = "SELECT * FROM tblDepartment";
                rdr = cmd.ExecuteReader();

                Category c;
                while (rdr.Read())
                {
                    c = new Category();
                    c.Name = rdr["Department"].ToString();

                    // Every row goes into cl, including empty names, and cl is later handed to the
                    // DepartmentToCategory form. Only non-empty names go into CategoryList.
                    cl.Add(c);

                    //add it to the validation list
                    if(c.Name.Length > 0)
                        CategoryList.Add(c.Name);
                }
                rdr.Close();

                //insert the categories
                foreach (Category category in cl)
                {
                    // Empty names are not inserted, but they still advance the progress bar, so
                    // each source row counts once.
                    if(category.Name.Length > 0)
                    {
                        // A false return throws into the outer catch, which ends the whole
                        // migration. This method itself undoes nothing already inserted.
                        if (!da.InsertNewCategory(category.Name))
                            throw new Exception("Error migrating categories");
                    }

                    //increment the progress
                    frmProgress.prgStatus.Value += 1;
                    // Repaints the bar at once instead of waiting for the next message cycle.
                    frmProgress.prgStatus.Update();
                }
                #endregion

                #region Departments
                //setup a list to store the department data
                List<Department> dl = new List<Department>();

                //create a category sorting form for determining which department each category should go to
                DepartmentToCategory frmCategory = new DepartmentToCategory(cl);

                // Read only after the categories are inserted, so each department can be placed
                // under one of them.
                cmd.CommandText = "SELECT * FROM tblCategory";
                rdr = cmd.ExecuteReader();

                Department d;
                while (rdr.Read())
                {
                    d = new Department();
                    d.Name = rdr["Category"].ToString();

                    dl.Add(d);

                    //add it to the validation list
                    if(d.Name.Length > 0)
                        DepartmentList.Add(d.Name);
                }

                rdr.Close();

                // Warns the user that a modal dialog follows for each non-empty department name.
                MessageBox.Show(frmProgress, "On the following series of screens, select which department the specified category belongs to.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);

                //insert the departments
                foreach (Department department in dl)
                {
                    if(department.Name.Length > 0)
                    {
                        // The same form instance is reused for every department. The name is set
                        // before each ShowDialog, and selectedCategory is read after it returns,
                        // so this order must be kept.
                        frmCategory.department = department.Name;

                        frmCategory.ShowDialog();

                        // Inserts the department under the category the user picked in the dialog
                        // just closed.
                        if (!da.InsertNewDepartment(department.Name, frmCategory.selectedCategory))
                            throw new Exception("Error migrating departments");
                    }
                    
                    //increment the progress
                    frmProgress.prgStatus.Value += 1;
                    frmProgress.prgStatus.Update();
                }
                #endregion

                #region Vendors
                //setup a list to store the vendor data
                List<Vendor> vl = new List<Vendor>();

                cmd.CommandText = "SELECT * FROM tblVendor";
                rdr = cmd.ExecuteReader();

                Vendor v;
                while (rdr.Read())
                {
                    v = new Vendor();
                    // The source vendor id is kept on the vendor. Products later map their own
                    // VendorId through GetVendorIdForMigration.
                    v.VendorId = rdr["VendorId"].ToString();
                    v.Company = rdr["VName"].ToString();
                    v.Address.Address1 = rdr["Address"].ToString();
                    v.Address.Address2 = rdr["Address2"].ToString();
                    v.Address.City = rdr["City"].ToString();
                    v.Address.State = rdr["State"].ToString();
                    v.Address.Zip = rdr["Zip"].ToString();
                    v.Phone.Phone1 = rdr["Phone"].ToString();
                    v.Phone.Fax = rdr["Fax"].ToString();
                    v.Email = rdr["Email"].ToString();
                    v.Contact = rdr["Contact"].ToString();
                    // ValidateDouble returns 0.0 whenever Utility.ValidateDoubleData returns null
                    // for the text, so such a credit line does not throw.
                    v.CreditLine = ValidateDouble(rdr["CreditLine"].ToString());
                    v.AccountNumber = rdr["AccountNum"].ToString();

                    vl.Add(v);
                }

                rdr.Close();

                //insert the vendors
                foreach (Vendor vendor in vl)
                {
                    // Vendors must be inserted before the product section, because each product
                    // looks up its vendor in the target through da.
                    if(!da.InsertNewVendor(vendor))
                        throw new Exception("Error migrating vendors");

                    //increment the progress
                    frmProgress.prgStatus.Value += 1;
                    frmProgress.prgStatus.Update();
                }
                #endregion

                #region Products
                //setup a list to store the product data
                List<Product> pl = new List<Product>();

                // Read after categories, departments and vendors exist in the target, since each
                // product refers to all three.
                cmd.CommandText = "SELECT * FROM tblProduct";
                rdr = cmd.ExecuteReader();

                Product p;
                while (rdr.Read())
                {
                    p = new Product();
                    p.ProductId = rdr["ProdId"].ToString();
                    p.Description = rdr["Description"].ToString();
                    p.Description2 = rdr["Description2"].ToString();
                    p.Cost = ValidateDouble(rdr["Cost"].ToString());
                    p.Price = ValidateDouble(rdr["Price"].ToString());
                    // The text ".00" is removed before int.Parse, so "12.00" becomes 12. A value
                    // like "12.5" still throws and aborts the migration through the outer catch.
                    p.QuantityOnHand = int.Parse(rdr["Qty"].ToString().Replace(".00", ""));

                    // A name such as "Produce" is kept only if a non-empty source tblDepartment
                    // row had exactly that name. Anything else becomes "Unassigned".
                    if (CategoryList.Contains(rdr["Department"].ToString()))
                        p.Category = rdr["Department"].ToString();
                    else
                        p.Category = "Unassigned";

                    // Same rule against DepartmentList, which was built from the source
                    // tblCategory names.
                    if (DepartmentList.Contains(rdr["Category"].ToString()))
                        p.Department = rdr["Category"].ToString();
                    else
                        p.Department = "Unassigned";

                    // bool.Parse accepts only "True" or "False" text. Any other value throws and
                    // ends the migration, unlike the "1" test used for customers.
                    p.Taxable = bool.Parse(rdr["Taxable"].ToString());
                    p.Notes = rdr["Notes"].ToString();
                    // Two steps: the source vendor id is first mapped to the target vendor id, and
                    // that id is then used to load the vendor inserted above.
                    p.Vendor = da.GetVendor(da.GetVendorIdForMigration(rdr["VendorId"].ToString()).ToString());
                    
                    pl.Add(p);
                }

                rdr.Close();

                //insert the products
                foreach (Product product in pl)
                {
                    // As with every insert, a false return aborts the rest of the migration
                    // through the outer catch.
                    if(!da.InsertNewProduct(product))
                        throw new Exception("Error migrating products");

                    //increment the progress
                    frmProgress.prgStatus.Value += 1;
                    frmProgress.prgStatus.Update();
                }
                #endregion

                #region Customers
                //setup a list to store the customer data
                List<Customer> cul = new List<Customer>();

                // Customers are inserted before orders, because each order header looks up its
                // customer by account number.
                cmd.CommandText = "SELECT * FROM tblCustomer";
                rdr = cmd.ExecuteReader();

                Customer cu;
                while (rdr.Read())
                {
                    cu = new Customer();
                    cu.AccountNumber = rdr["AccountNum"].ToString();

                    // The name is split at the first space only when that space is not the first
                    // character. "Ann Lee Park" gives FirstName "Ann" and LastName "Lee Park".
                    if (rdr["Name"].ToString().IndexOf(" ") > 0)
                    {
                        cu.FirstName = rdr["Name"].ToString().Substring(0, rdr["Name"].ToString().IndexOf(" "));
                        cu.LastName = rdr["Name"].ToString().Substring(rdr["Name"].ToString().IndexOf(" ") + 1);
                    }
                    else
                    {
                        // With no space, or a leading space, the whole text goes into both
                        // FirstName and LastName.
                        cu.FirstName = rdr["Name"].ToString();
                        cu.LastName = rdr["Name"].ToString();
                    }

                    cu.Address.Address1 = rdr["Address"].ToString();
                    cu.Address.Address2 = rdr["Address2"].ToString();
                    cu.Address.City = rdr["City"].ToString();
                    cu.Address.State = rdr["State"].ToString();
                    cu.Address.Zip = rdr["Zip"].ToString();
                    cu.Phone.Phone1 = rdr["Phone"].ToString();
                    cu.Phone.Phone2 = rdr["Phone2"].ToString();
                    cu.Email = rdr["Email"].ToString();

                    // Only the exact text "1" marks a customer taxable; any other value, including
                    // "True", leaves IsTaxable false.
                    if (rdr["Taxable"].ToString() == "1")
                        cu.IsTaxable = true;
                    else
                        cu.IsTaxable = false;

                    cu.TaxId = rdr["TaxId"].ToString();
                    // Both credit fields fall back to 0.0 through ValidateDouble instead of
                    // throwing.
                    cu.CreditLimit = ValidateDouble(rdr["CreditLimit"].ToString());
                    cu.AvailableCredit = ValidateDouble(rdr["AvailableCredit"].ToString());
                    cu.Notes = rdr["Notes"].ToString();

                    cul.Add(cu);
                }

                rdr.Close();

                //insert the customers
                foreach (Customer customer in cul)
                {
                    // A false return aborts the migration through the outer catch.
                    if(!da.InsertNewCustomer(customer))
                        throw new Exception("Error migrating customers");

                    //increment the progress
                    frmProgress.prgStatus.Value += 1;
                    frmProgress.prgStatus.Update();
                }
                #endregion

                #region Employees
                //setup a list to store the employee data
                List<Employee> emp = new List<Employee>();

                // Employees are inserted before orders, because each order maps its EmpId to a
                // target employee Id.
                cmd.CommandText = "SELECT * FROM tblEmployee";
                rdr = cmd.ExecuteReader();

                Employee e;
                while (rdr.Read())
                {
                    e = new Employee();

                    // The same first-space name split as for customers.
                    if (rdr["Name"].ToString().IndexOf(" ") > 0)
                    {
                        e.FirstName = rdr["Name"].ToString().Substring(0, rdr["Name"].ToString().IndexOf(" "));
                        e.LastName = rdr["Name"].ToString().Substring(rdr["Name"].ToString().IndexOf(" ") + 1);
                    }
                    else
                    {
                        e.FirstName = rdr["Name"].ToString();
                        e.LastName = rdr["Name"].ToString();
                    }

                    e.EmployeeId = rdr["EmpId"].ToString();
                    // EmpId serves as both id and username, so the "admin" test below compares
                    // against the source EmpId.
                    e.UserName = rdr["EmpId"].ToString();
                    // The password text is copied exactly as stored in the backup.
                    e.Password = rdr["Password"].ToString();

                    //if this is an administrator, then set the permissions flag
                    if(rdr["Level"].ToString() == "3")
                        //set all permissions for all operations
                        e.PermissionsFlag = (int)EmployeeManager.Permission.Admin;

                    emp.Add(e);
                }

                rdr.Close();

                //insert the employees
                foreach (Employee employee in emp)
                {
                    // The comparison ignores case. Any other username is always inserted; "admin"
                    // is inserted only when em.AdminExists() is false. Otherwise it is logged as
                    // unprocessed and does not advance the progress bar.
                    if (employee.UserName.ToLower() != "admin")
                    {
                        if (!da.InsertNewEmployee(employee))
                            throw new Exception("Error migrating employees");

                        //increment the progress
                        frmProgress.prgStatus.Value += 1;
                        frmProgress.prgStatus.Update();
                    }
                    else if (em.AdminExists() == false)
                    {
                        //if this is the admin user and the admin's don't already exist, then let them in
                        if (!da.InsertNewEmployee(employee))
                            throw new Exception("Error migrating employees");

                        //increment the progress
                        frmProgress.prgStatus.Value += 1;
                        frmProgress.prgStatus.Update();
                    }
                    else
                        UnProcessedRecords.Add("Employee with username 'Admin' was not imported due to administrator user created by this version of the software");
                    
                }
                #endregion

                #region Invoices and Transactions
                //setup a list to store the order data
                List<Order> ol = new List<Order>();

                //migrate the invoice header
                cmd.CommandText = "SELECT * FROM tblOrders";
                // Order detail fields are read through GetOrderDetails, whose separate connections
                // let this reader stay open meanwhile.
                rdr = cmd.ExecuteReader();

                Order o;
                Discount dis;
                while (rdr.Read())
                {
                    //make sure that this record isn't the initial invoice thingy
                    if (rdr["AccountNum"].ToString() != "InitialInvoice")
                    {
                        // Any exception while building one header is caught here: a customer or
                        // employee lookup, a parse, or a null from GetOrderDetails passed to
                        // double.Parse. The order is then logged as unprocessed and the loop
                        // continues. The same message is recorded whatever the cause.
                        try
                        {
                            o = new Order();

                            //set the variables
                            o.Id = new Guid();
                            dis = new Discount();
                            o.Invoice = int.Parse(rdr["Order_ID"].ToString());
                            // Maps the source account number to the CustomerId of the customer
                            // inserted above.
                            o.AccountNumber = cm.GetCustomer(rdr["AccountNum"].ToString()).CustomerId;
                            // Unlike vendor and customer money fields, these use double.Parse
                            // directly. Blank text throws and drops only this order through the
                            // catch below.
                            o.SubTotal = double.Parse(rdr["Subtotal"].ToString());
                            dis.Amount = double.Parse(rdr["Discount"].ToString());
                            o.Discount = dis;
                            o.Tax = double.Parse(rdr["Tax"].ToString());
                            o.Total = double.Parse(rdr["Total"].ToString());

                            //these two fields exist in the details table
                            o.AmountTendered = double.Parse(GetOrderDetails("Tendered", o.Invoice.ToString()));
                            // Each of these six calls opens its own connection and reads the field
                            // from the first detail row of this order.
                            o.Change = double.Parse(GetOrderDetails("Change", o.Invoice.ToString()));
                            o.PaymentType = GetOrderDetails("PmtType", o.Invoice.ToString());
                            o.AuthorizationNumber = GetOrderDetails("AuthNo", o.Invoice.ToString());
                            // Needs the employee migrated above. A lookup failure is handled by
                            // the per-row catch.
                            o.EmployeeId = em.GetEmployee(GetOrderDetails("EmpId", o.Invoice.ToString())).Id;
                            o.CreateDate = DateTime.Parse(GetOrderDetails("Timestamp", o.Invoice.ToString()));

                            // "1" or "true" in any letter case marks the order voided. Otherwise
                            // Voided keeps its default.
                            if (rdr["Voided"].ToString() == "1" || rdr["Voided"].ToString().ToLower() == "true")
                                o.Voided = true;

                            //add the invoice to the list, after processing the items
                            ol.Add(o);
                        }
                        catch
                        {
                            // The reader is still open on this row, so Order_ID can still be read
                            // inside the catch.
                            UnProcessedRecords.Add("Invoice " + rdr["Order_ID"].ToString() + " could not be processed due to non-matching customer record");
                        }

                        //increment the progress
                        frmProgress.prgStatus.Value += 1;
                        // Advances once for every header that is not InitialInvoice, whether or
                        // not the order was kept.
                        frmProgress.prgStatus.Update();
                    }
                }
                rdr.Close();

                List<Product> tranp;
                Product tp;

                //setup the order detail
                foreach (Order order in ol)
                {
                    // A fresh list per order, so line items never carry over from one order to the
                    // next.
                    tranp = new List<Product>();

                    //run the sql query
                    cmd.CommandText = "SELECT * FROM tblOrderDetails WHERE Order_ID = ?";
                    // OLE DB binds ? placeholders by position, not by name. Clearing first leaves
                    // exactly one bound value for this query.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@OrderId", order.Invoice.ToString());
                    // Only orders whose headers were built successfully reach this point. Skipped
                    // headers never get their lines read.
                    rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        try
                        {
                            tp = new Product();

                            //set the properties
                            tp.Id = pm.GetProduct(rdr["ProdID"].ToString()).Id;
                            tp.ProductId = rdr["ProdID"].ToString();
                            tp.Description = rdr["Description"].ToString();
                            tp.QuantityOrdered = int.Parse(rdr["QtyOrdered"].ToString());
                            tp.Price = double.Parse(rdr["SalesPrice"].ToString());
                            tp.ExtendedPrice = double.Parse(rdr["ExtPrice"].ToString());

                            //add it to the list
                            tranp.Add(tp);

                            //increment the progress
                            frmProgress.prgStatus.Value += 1;
                            frmProgress.prgStatus.Update();
                        }
                        catch
                        {
                            // The progress bar does not advance for a dropped line.
                            UnProcessedRecords.Add("Invoice " + order.Invoice + " not processed due to Product Id " + rdr["ProdID"].ToString() + " not being found");
                        }
                    }
                    rdr.Close();
                    // Cleared again so the tblSettings query after this loop runs with no stale
                    // parameter bound.
                    cmd.Parameters.Clear();

                    //make sure the products are attached to the invoice before the insert
                    order.Items = tranp;

                    //migrate the order to the db
                    if(!da.MigrateTransaction(order))
                        throw new Exception("Error migrating transactions");
                }

                //set the number of transactions in the backup
                Utility.UpgradeTransactionCount = ol.Count;

                #endregion

                #region Company Settings
                // Only the first settings row is read. If the table is empty, a blank Company
                // object is saved.
                Company company = new Company();

                //read the settings table to get the settings
                cmd.CommandText = "SELECT * FROM tblSettings";
                rdr = cmd.ExecuteReader();

                if (rdr.Read())
                {
                    company.Name = rdr["CoName"].ToString();
                    company.Address1 = rdr["Address"].ToString();
                    company.Address2 = rdr["Address2"].ToString();
                    company.City = rdr["City"].ToString();
                    company.State = rdr["State"].ToString();
                    company.Zip = rdr["Zip"].ToString();
                    company.Phone = rdr["Phone"].ToString();
                    company.Fax = rdr["Fax"].ToString();
                    company.Email = rdr["Email"].ToString();
                    company.Website = rdr["Web"].ToString();
                    // These parse calls throw on blank or non-numeric text, which aborts the
                    // migration at this last step through the outer catch.
                    company.TaxRate = double.Parse(rdr["TaxRate"].ToString());
                    company.ReceiptCopies = int.Parse(rdr["InvCopy"].ToString());
                    company.ReceiptPrinter = rdr["ReceiptPrinter"].ToString();
                    company.DrawerLimit = double.Parse(rdr["DrawerLimit"].ToString());
                    company.EmailUsername = rdr["EmailUsername"].ToString();
                    company.EmailPassword = rdr["EmailPassword"].ToString();

                }

                rdr.Close();

                //update the db settings
                if (!da.SaveCompanySettings(company))
                    throw new Exception("Error migrating company settings");
                #endregion

                // Sets the bar to the counted total, whatever number of increments actually
                // happened.
                frmProgress.prgStatus.Value = recordCount;
                frmProgress.prgStatus.Update();

                #region Data Error Log
                // Both branches set completed, which ends the progress-form loop on the pool
                // thread.
                if (UnProcessedRecords.Count > 0)
                {
                    // This constructor overwrites any MigrationLog.txt left by an earlier run
                    // instead of appending to it.
                    StreamWriter sw = new StreamWriter(Utility.AppFolderPath + @"\MigrationLog.txt");

                    //write the log file
                    foreach (string s in UnProcessedRecords)
                    {
                        sw.WriteLine(s);
                    }

                    //close the file
                    sw.Close();
                    sw.Dispose();

                    // On Yes, the log path is passed to Process.Start to open it.
                    if(MessageBox.Show(frmProgress, "The data migration completed successfully, however there were some data errors found that may need your attention.  A log file has been created with detailed information.\r\n\r\nWould you like to view the log file?", "View log file?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        Process.Start(Utility.AppFolderPath + @"\MigrationLog.txt");

                    completed = true;
                }
                else
                {
                    // Unlike the other message boxes here, this one is shown without the progress
                    // form as its owner.
                    MessageBox.Show("Data migration successfully completed");
                    completed = true;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Reached from any insert that returned false or any uncaught parse or lookup
                // error. errorOcurred ends the progress loop, and btnMigrate_Click then closes the
                // wizard.
                MessageBox.Show(frmProgress, "An error ocurred during the migration process.\r\n\r\nPlease contact technical support with the following error message:\r\n\r\n" + ex.Message);
                Log.Write(ex.Message);
                errorOcurred = true;
            }
            finally
            {
                // Runs after success and after failure, so the backup file is not left open.
                conn.Close();
            }
        }

        /// <summary>
        /// This fuction grabs a single field from the tblOrderDetails table
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        private string GetOrderDetails(string fieldName, string orderId)
        {
            // A separate connection built from conn's connection string, so this query can run
            // while the orders reader holds conn.
            OleDbConnection d = new OleDbConnection();
            OleDbCommand c = new OleDbCommand();

            try
            {
                //copy the connection string
                d.ConnectionString = conn.ConnectionString;

                d.Open();

                //add the necessary commands
                c.CommandText = "SELECT " + fieldName + " AS Result FROM tblOrderDetails WHERE Order_ID = ?";
                // Only the order id is bound as a parameter. The field name is placed in the SQL
                // text, so it must be a valid tblOrderDetails column. A null id is bound as an
                // empty string.
                c.Parameters.AddWithValue("@OrderId", orderId ?? string.Empty);
                c.Connection = d;
                OleDbDataReader rd = c.ExecuteReader();

                // Only the first matching row is read. The method returns null when the order has
                // no detail rows.
                if (rd.Read())
                    return rd["Result"].ToString();

                return null;
            }
            catch (Exception ex)
            {
                //create an error object
                Error er = new Error();
                // Errors are logged through Error.WriteErrrorLog with the fixed id 1057, and null
                // is returned. The numeric callers then throw in their parse calls.
                er.Id = 1057;
                er.Message = ex.Message;
                er.Type = ex.GetType().ToString();

                //call the error logger
                er.WriteErrrorLog(er);

                return null;
            }
            finally
            {
                // Runs on every path, including both early returns, so each call releases its own
                // connection and command.
                d.Close();
                d.Dispose();
                c.Dispose();
            }
        }

        /// <summary>
        /// This fuction validates the converting of a string to a double
        /// Returns 0 if it fails
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private double ValidateDouble(string data)
        {
            //make sure it is a valid double before we return the value
            if (Utility.ValidateDoubleData(data) != null)
                return double.Parse(data);
            else
                return 0.0;
        }
    }
}
