using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

using TORVORIX.Common;
using static TORVORIX.Common.DataObjects;

namespace TORVORIX.Data
{
    /// <summary>
    /// Each method assumes the shared connection is closed when it is entered, since it calls Open,
    /// and leaves it closed through its finally block; anything that calls another method of this
    /// class while holding the connection must close it first.
    /// </summary>
    public class DataAccess
    {
        #region Constructors

        public DataAccess()
        {
            // Assigning through DbConn runs its getter first, which may already fill the string;
            // this assignment then sets it to Utility.ConnectionString regardless. Setting
            // ConnectionString throws if the shared connection is open when an instance is
            // constructed.
            DbConn.ConnectionString = Utility.ConnectionString;
        }
        #endregion

        public SqlConnection DbConn
        {
            get
            {
                // The text Initial is looked for because a usable string names its database with
                // Initial Catalog; only when that is missing and the connection is closed is the
                // string replaced, since changing ConnectionString on an open SqlConnection
                // throws.
                if (!Database.DbConn.ConnectionString.Contains("Initial"))
                {
                    if(Database.DbConn.State == ConnectionState.Closed)
                    {
                        Database.DbConn.ConnectionString = Utility.ConnectionString;
                    }
                }
                return Database.DbConn;
            }
            set
            {
                Database.DbConn = value;
            }
        }

        /// <summary>
        /// Most methods replace the shared command with a new SqlCommand;
        /// IsProductUsedInTransaction instead reuses whatever command object is already held here.
        /// </summary>
        public SqlCommand DbCommand
        {
            get
            {
                return Database.DbCommand;
            }
            set
            {
                Database.DbCommand = value;
            }
        }

        /// <summary>
        /// Few methods close the reader themselves; most leave it to the connection's Close in
        /// their finally block, so a second reader must not be opened on the same connection before
        /// the first is finished.
        /// </summary>
        public SqlDataReader DbReader
        {
            get
            {
                return Database.DbReader;
            }
            set
            {
                Database.DbReader = value;
            }
        }

        /// <summary>
        /// The DataSet methods build the adapter from Database.DbCommand, so it always runs the
        /// command assigned through DbCommand just before.
        /// </summary>
        public SqlDataAdapter DbAdapter
        {
            get
            {
                return Database.DbAdapter;
            }
            set
            {
                Database.DbAdapter = value;
            }
        }

        public string ConnectionString
        {
            get
            {
                return Database.ConnectionString;
            }
            set
            {
                Database.ConnectionString = value;
            }
        }

        #region Remote Connection
        /// <summary>
        /// Remote counterparts of the objects above; each remote method sets RemoteConnectionString
        /// from Utility immediately before it opens RemoteDbConn.
        /// </summary>
        public SqlConnection RemoteDbConn
        {
            get
            {
                return Database.RemoteDbConn;
            }
            set
            {
                Database.RemoteDbConn = value;
            }
        }

        public SqlCommand RemoteDbCommand
        {
            get
            {
                return Database.RemoteDbCommand;
            }
            set
            {
                Database.RemoteDbCommand = value;
            }
        }

        public SqlDataReader RemoteDbReader
        {
            get
            {
                return Database.RemoteDbReader;
            }
            set
            {
                Database.RemoteDbReader = value;
            }
        }

        public SqlDataAdapter RemoteDbAdapter
        {
            get
            {
                return Database.RemoteDbAdapter;
            }
            set
            {
                Database.RemoteDbAdapter = value;
            }
        }

        public string RemoteConnectionString
        {
            get
            {
                return Database.RemoteConnectionString;
            }
            set
            {
                Database.RemoteConnectionString = value;
            }
        }       
        #endregion

        #region Misc

        /// <summary>
        /// Inserts a single product code verification key into the database.
        /// </summary>
        public bool SaveProductCode(string productCode)
        {
            // A null code is sent as an empty string, not as DBNull. The method returns true as
            // soon as the procedure runs without an exception; the affected row count is not
            // checked, and any failure is logged under id 1011 and reported as false.
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spProductActivation_Set", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@ProductCode", productCode ?? string.Empty);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1011;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                // The finally closes the shared connection on every path, including when Open
                // itself threw, so the next method finds it closed.
                DbConn.Close();
            }
        }

        /// <summary>
        /// Retrieves the total number of transactions.
        /// </summary>
        public int GetTotalTransactions()
        {
            // Starts at -1 so the catch can hand it back as an error marker, distinct from 0 for
            // an empty result and from any real count.
            int TotalTransactions = -1;

            try
            {
                DbConn.Open();
                // CommandType is left at Text, so the procedure name is sent as a one-statement
                // batch and no parameters are passed.
                DbCommand = new SqlCommand("spOrder_Total", DbConn);
                DbReader = DbCommand.ExecuteReader();

                if (DbReader.Read())
                {
                    // The value is read through its string form; a DBNull total prints as an empty
                    // string, int.Parse throws, and the catch returns -1.
                    TotalTransactions = int.Parse(DbReader["Total"].ToString());
                    return TotalTransactions;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1016;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return TotalTransactions;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Retrieves the link where the application can be purchased.
        /// </summary>
        public string GetPurchaseLink(string version)
        {
            try
            {
                // The remote connection string is refreshed from Utility on every call, before the
                // connection is opened.
                RemoteConnectionString = Utility.RemoteConnectionString;
                RemoteDbConn.Open();
                RemoteDbCommand = new SqlCommand("spVersionLinkByType_Get", RemoteDbConn);
                RemoteDbCommand.CommandType = CommandType.StoredProcedure;
                // The country sent is fixed; only the @Type and @Data values vary from call to
                // call.
                RemoteDbCommand.Parameters.AddWithValue("@Country", "US");

                // For kiosk version.  Kiosk interface has a hardcoded version number.
                if (Utility.ConfigurationFile.Contains("Kiosk") && Utility.IsClientPC)
                {
                    // Both conditions must hold: a kiosk configuration running on a machine that
                    // is not a client PC sends the caller's version instead of the fixed one.
                    RemoteDbCommand.Parameters.AddWithValue("@Type", "6.0.0.0");
                }
                else
                {
                    RemoteDbCommand.Parameters.AddWithValue("@Type", version);
                }

                // @Data tells the procedure only whether a license file is present under the
                // roaming application-data folder; the file's contents are not read here.
                if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\EZRPOS\torvorix.lic"))
                {
                    RemoteDbCommand.Parameters.AddWithValue("@Data", true);
                }
                else
                {
                    RemoteDbCommand.Parameters.AddWithValue("@Data", false);
                }

                RemoteDbReader = RemoteDbCommand.ExecuteReader();

                // Only the FilePath of the first returned row is used; further rows are ignored.
                if (RemoteDbReader.Read())
                {
                    return RemoteDbReader["FilePath"].ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                // Every failure, an unreachable server included, gives an empty string with
                // nothing logged, which is the same value as no matching row.
                return string.Empty;
            }
            finally
            {
                RemoteDbConn.Close();
            }
        }

        /// <summary>
        /// Lists the base tables of the connected database (views excluded) from
        /// INFORMATION_SCHEMA.TABLES into a DataTable named TableList, one row per table with the
        /// standard schema columns; returns null after logging on error.
        /// </summary>
        public DataTable GetDatabaseTables()
        {
            DataTable TableList = new DataTable("TableList");

            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("select * from information_schema.tables where table_type = 'BASE TABLE'", DbConn);
                DbCommand.Connection = DbConn;
                // DataTable.Load consumes the whole reader; CommandBehavior.Default leaves the
                // connection open, so the finally block is what closes it.
                TableList.Load(DbCommand.ExecuteReader(CommandBehavior.Default));

                return TableList;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1021;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Reads column metadata through the ADO.NET schema collection rather than a query,
        /// returning one row per column; null after logging on error.
        /// </summary>
        public DataTable GetTableColumns(string tableName)
        {
            DataTable columns = new DataTable();
            // Restrictions follow the Columns collection order catalog, owner, table, column; the
            // nulls leave those parts unrestricted, so a table name present in several schemas
            // yields the columns of all of them, and a null tableName yields every column of every
            // table.
            string[] restrictions = {null, null, tableName, null};

            try
            {
                DbConn.Open();
                columns = DbConn.GetSchema("Columns", restrictions);
                return columns;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1022;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Turns every row that spBackup_Get returns for backup.TableName into one INSERT statement
        /// per line, naming only the columns listed in backup.Columns, and returns all lines
        /// concatenated; a table with no rows gives an empty string, a failure gives null.
        /// </summary>
        public string GetBackupTableData(DatabaseBackup backup)
        {
            string data = string.Empty;
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spBackup_Get", DbConn);
                DbCommand.Connection = DbConn;
                DbCommand.CommandType = CommandType.StoredProcedure;

                // Only the table name goes to the procedure; which columns appear in the output is
                // decided by backup.Columns alone.
                DbCommand.Parameters.AddWithValue("@TableName", backup.TableName);

                DbReader = DbCommand.ExecuteReader();

                while (DbReader.Read())
                {
                    // The table name and the column names are written into the statement text
                    // exactly as given, without brackets or quoting.
                    data += @"INSERT INTO " + backup.TableName + @"(";
                    foreach (string col in backup.Columns)
                    {
                        data += col + @",";
                    }
                    // The marker is appended and then removed together with the comma in front of
                    // it, which strips the trailing comma of the column list: A,B,%LEAVEOFF
                    // becomes A,B.
                    data += "%LEAVEOFF";
                    // Replace runs over the whole text built so far; earlier rows are unaffected
                    // because their markers were already consumed when those rows were finished.
                    data = data.Replace(@",%LEAVEOFF", "");

                    data += @") VALUES (";

                    foreach (string col in backup.Columns)
                    {
                        // Values are read by column name, so every entry in backup.Columns must
                        // exist in the procedure's result set or the reader throws and the method
                        // returns null.
                        object value = DbReader[col];
                        // Each value becomes an N'...' literal, or NULL for DBNull; dates use a
                        // fixed year-month-day pattern with milliseconds and other values use
                        // invariant-culture text, so 1.5 keeps its dot. Single quotes are doubled
                        // and CR and LF are swapped for tokens so the statement stays on one line:
                        // O'Brien followed by a CRLF becomes N'O''Brien%sqlCR%sqlLF'.
                        data += value is DBNull ? @"NULL," : @"N'" + (value is DateTime ? ((DateTime)value).ToString(@"yyyy-MM-ddTHH:mm:ss.fff") : Convert.ToString(value, CultureInfo.InvariantCulture))
                            .Replace(@"'", @"''").Replace("\r", "%sqlCR").Replace("\n", "%sqlLF") + @"',";
                    }
                    // The same marker trick closes the values list and replaces the last comma
                    // with the closing parenthesis.
                    data += "%LEAVEOFF";
                    // Worked example: table T, columns A and B, values 1 and x give INSERT INTO
                    // T(A,B) VALUES (N'1',N'x') followed by a newline, the one-statement-per-line
                    // shape RestoreDatabase expects.
                    data = data.Replace(@",%LEAVEOFF", ")") + Environment.NewLine;
                }

                // The column list is cleared only after a successful read, so the caller must fill
                // backup.Columns again before reusing the same object; on error it is left as it
                // was.
                backup.Columns.Clear();

                return data;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1023;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Restores an entire application database from a flat file backup.
        /// </summary>
        public bool RestoreDatabase()
        {
            // The reader is declared outside the try so the finally block can close it when the
            // restore stops part way through.
            System.IO.StreamReader reader = null;
            string data = string.Empty;

            try
            {
                // The file is opened before the connection, so a missing or unreadable backup file
                // fails before anything in the database is changed.
                reader = new System.IO.StreamReader(Utility.RestoreDatabasePath);
                DbConn.Open();
                Log.Write("Truncating all transaction data tables prior to database restore.");

                // This runs before any line of the file is read, so whatever sp_droptable does to
                // the dbtrans tables is already done even if a later line fails.
                DbCommand = new SqlCommand("EXEC sp_droptable 'dbtrans'", DbConn);
                DbCommand.ExecuteNonQuery();

                // Each line is handled as one unit, either a key line or one complete SQL
                // statement, which is why GetBackupTableData escapes line breaks inside values.
                while (!reader.EndOfStream)
                {
                    data = reader.ReadLine();

                    // Marker lines are recognised with Contains, so the marker may sit anywhere in
                    // the line; the marker text is removed and the rest is encrypted with
                    // Utility.UtilityKey and written to the matching file. The checks run in
                    // order, so a line holding several markers is handled by the first match only.
                    if (data.Contains("EZRPOSPRODUCTKEY"))
                    {
                        // A StreamWriter opened with append set to false replaces the previous
                        // contents of the key file rather than adding to them.
                        System.IO.StreamWriter writer = new System.IO.StreamWriter(Utility.ProductKeyFile, false);
                        writer.Write(Utility.Encryption.Encrypt(data.Replace("EZRPOSPRODUCTKEY", string.Empty), Utility.UtilityKey));
                        writer.Flush();
                        writer.Close();
                        writer.Dispose();
                        continue;
                    }
                    else if (data.Contains("EZRPOSREGISTRATION"))
                    {
                        System.IO.StreamWriter writer = new System.IO.StreamWriter(Utility.RegistrationFile, false);
                        writer.Write(Utility.Encryption.Encrypt(data.Replace("EZRPOSREGISTRATION", string.Empty), Utility.UtilityKey));
                        writer.Flush();
                        writer.Close();
                        writer.Dispose();
                        continue;
                    }
                    else if (data.Contains("EZRPOSLICENSE"))
                    {
                        System.IO.StreamWriter writer = new System.IO.StreamWriter(Utility.LicenseFile, false);
                        writer.Write(Utility.Encryption.Encrypt(data.Replace("EZRPOSLICENSE", string.Empty), Utility.UtilityKey));
                        writer.Flush();
                        writer.Close();
                        writer.Dispose();
                        continue;
                    }
                    else
                    {
                        // Every other line is treated as SQL; it is logged in full before it runs,
                        // so the log mirrors the statements executed, including the one that
                        // failed.
                        Log.Write("Executing command : " + data);
                        // Decoding reverses the backup escapes: %sqlCR and %sqlLF restore the line
                        // breaks removed by GetBackupTableData, and the remaining tokens restore
                        // the equals sign, commas, the less-than sign and single quotes, three
                        // different tokens all mapping to a single quote.
                        DbCommand = new SqlCommand(data.Replace("%insertEQUALS", " = ").Replace("%comma", ",")
                            .Replace("%cpsLEAVEOFF", "'").Replace("%startSinglequote", "'").Replace("%endSingleQuote", "'")
                            .Replace("%sqlLESSTHAN", "<").Replace("%sqlCR", "\r").Replace("%sqlLF", "\n"), DbConn);
                        // Statements run one at a time without a transaction; the first failure
                        // ends the loop, leaves every earlier statement applied and makes the
                        // method return false. A blank line fails the same way, since an empty
                        // CommandText cannot be executed.
                        DbCommand.ExecuteNonQuery();
                    }
                }

                Log.Write("Resetting Identity Columns");
                // The identity reset runs only after every line of the file has executed without
                // error.
                DbCommand = new SqlCommand("EXEC spIdentityReset_Set", DbConn);
                DbCommand.ExecuteNonQuery();

                reader.Close();
                reader.Dispose();

                // The two backup files in the application folder are deleted only after a complete
                // restore; a failed restore leaves them in place.
                if (System.IO.File.Exists(Utility.AppFolderPath + @"\Backup.txt"))
                {
                    System.IO.File.Delete(Utility.AppFolderPath + @"\Backup.txt");
                }

                if (System.IO.File.Exists(Utility.AppFolderPath + @"\Backup.ds"))
                {
                    System.IO.File.Delete(Utility.AppFolderPath + @"\Backup.ds");
                }

                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1024;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                // The reader may still be open when an exception came after it was created;
                // closing an already closed StreamReader does nothing, so the success path's
                // earlier Close does no harm.
                if (reader != null) reader.Close();
                DbConn.Close();
            }
        }

        /// <summary>
        /// Resets the database and removes all data.
        /// </summary>
        public bool ResetDatabase()
        {
            try
            {
                // All statements below run through one command object whose text is replaced each
                // time; none run in a transaction, so a failure part way leaves the earlier
                // deletes applied and returns false.
                DbConn.Open();
                // Order detail rows are removed before the orders they belong to.
                DbCommand = new SqlCommand("Delete from [dbo].[dbtrans_Order_Detail]", DbConn);
                DbCommand.CommandType = CommandType.Text;
                DbCommand.ExecuteNonQuery();

                DbCommand.CommandText = "Delete from [dbo].[dbtrans_Order]";
                DbCommand.ExecuteNonQuery();

                // Products themselves are kept; only their stock count is set to zero.
                DbCommand.CommandText = "Update tblProducts set QuantityOnHand = 0";
                DbCommand.ExecuteNonQuery();

                DbCommand.CommandText = "Delete from [dbo].[tblCustomer]";
                DbCommand.ExecuteNonQuery();

                DbCommand.CommandText = "Delete from [dbo].[tblVendor]";
                DbCommand.ExecuteNonQuery();

                // The order-number identity is reseeded at 10000 before the general identity reset
                // procedure runs.
                DbCommand.CommandText = "DBCC CHECKIDENT (tblOrderNumbers, RESEED, 10000)";
                DbCommand.ExecuteNonQuery();

                DbCommand.CommandText = "EXEC spIdentityReset_Set";
                DbCommand.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1083;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }
        #endregion

        #region Customers
        
        /// <summary>
        /// Retrieves an instance of TORVORIX.Common.Customer from the database
        /// </summary>
        /// <param name="accountNumber">The account number of the customer.</param>
        /// <returns>An instance of TORVORIX.Common.Customer with all information from the database.</returns>
        public Customer GetCustomer(string accountNumber)
        {
            // Returns a filled Customer for the first row, null when no row matches, and null on
            // any error, so a caller cannot tell not-found from failure by the result alone.
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spCustomer_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@AccountNumber", accountNumber);
                DbReader = DbCommand.ExecuteReader();

                if (DbReader.Read())
                {
                    Customer customer = new Customer();
                    // new Guid throws when the stored value is not Guid text; that lands in the
                    // catch, is logged, and the method returns null.
                    customer.CustomerId = new Guid(DbReader["CustomerId"].ToString());
                    customer.AccountNumber = DbReader["AccountNumber"].ToString();
                    customer.FirstName = DbReader["FirstName"].ToString();
                    customer.LastName = DbReader["LastName"].ToString();
                    customer.Address.Address1 = DbReader["Address1"].ToString();
                    customer.Address.Address2 = DbReader["Address2"].ToString();
                    customer.Address.City = DbReader["City"].ToString();
                    customer.Address.State = DbReader["State"].ToString();
                    customer.Address.Zip = DbReader["Zip"].ToString();
                    customer.Address.Country = DbReader["Country"].ToString();
                    customer.Phone.Phone1 = DbReader["Phone1"].ToString();
                    customer.Phone.Phone2 = DbReader["Phone2"].ToString();
                    customer.Phone.Fax = DbReader["Fax"].ToString();
                    customer.Email = DbReader["Email"].ToString();
                    // The reader's value is first printed with the current culture and then parsed
                    // with the same culture, so the two agree; a DBNull credit limit prints as
                    // empty, fails to parse, and the whole lookup returns null.
                    customer.CreditLimit = double.Parse(DbReader["CreditLimit"].ToString());
                    customer.AvailableCredit = double.Parse(DbReader["AvailableCredit"].ToString());
                    customer.Notes = DbReader["Notes"].ToString();
                    // A bit column prints as True or False, which bool.Parse accepts; a DBNull
                    // prints as empty and makes the lookup return null.
                    customer.IsTaxable = bool.Parse(DbReader["Taxable"].ToString());
                    customer.TaxId = DbReader["TaxId"].ToString();

                    return customer;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                // Id 1004 is also logged by GetCustomerEmail and GetProduct, so the id alone does
                // not say which lookup failed.
                error.Id = 1004;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }

            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Retrieves only a customers email address.
        /// </summary>
        public string GetCustomerEmail(string accountNumber)
        {
            // Returns the Email column of the first matching row; not-found and failure both give
            // an empty string.
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("select Email from tblCustomer where AccountNumber = @AccountNumber", DbConn);
                DbCommand.CommandType = CommandType.Text;
                // A null account number is sent as an empty string, so it matches only a customer
                // whose account number is empty.
                DbCommand.Parameters.AddWithValue("@AccountNumber", accountNumber ?? string.Empty);
                DbReader = DbCommand.ExecuteReader();

                if (DbReader.Read())
                {
                    return DbReader["Email"].ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1004;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return string.Empty;
            }

            finally
            {
                DbConn.Close();
            }
        }
        
        /// <summary>
        /// Retrieves a list of Customers in a DataSet.
        /// </summary>
        /// <returns>A list of Customers in a DataSet</returns>
        public DataSet GetCustomerList()
        {
            DataSet ds = new DataSet();
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spCustomerList_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // The adapter wraps Database.DbCommand, which is the command just assigned through
                // the DbCommand property.
                DbAdapter = new SqlDataAdapter(Database.DbCommand);
                // Fill runs on the connection already opened above and leaves it open, so the
                // finally block is what closes it.
                DbAdapter.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1005;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
                // Disposing the DataSet does not clear its tables, so the set returned to the
                // caller is still usable.
                ds.Dispose();
                DbAdapter.Dispose();
            }
        }

        /// <summary>
        /// Adds a new customer to the database.
        /// </summary>
        public bool InsertNewCustomer(Customer customer)
        {
            return EditCustomer(customer, true);
        }

        /// <summary>
        /// Edits an existing customer in the database.
        /// </summary>
        public bool EditCustomer(Customer customer, bool IsNewCustomer)
        {
            // The flag chooses between the insert and update procedures, which both receive the
            // same parameter set; it also picks the logged error id, 1006 for an insert and 1007
            // for an update.
            try
            {
                DbConn.Open();
                if (IsNewCustomer)
                {
                    DbCommand = new SqlCommand("spCustomer_Insert", DbConn);
                }
                else
                {
                    DbCommand = new SqlCommand("spCustomer_Update", DbConn);
                }

                DbCommand.CommandType = CommandType.StoredProcedure;

                #region Parameterize the query  
                DbCommand.Parameters.AddWithValue("@FirstName", customer.FirstName);
                DbCommand.Parameters.AddWithValue("@LastName", customer.LastName);
                DbCommand.Parameters.AddWithValue("@Address1", customer.Address.Address1);
                DbCommand.Parameters.AddWithValue("@Address2", customer.Address.Address2);
                DbCommand.Parameters.AddWithValue("@City", customer.Address.City);
                DbCommand.Parameters.AddWithValue("@State", customer.Address.State);
                DbCommand.Parameters.AddWithValue("@Zip", customer.Address.Zip);
                DbCommand.Parameters.AddWithValue("@Country", customer.Address.Country);
                DbCommand.Parameters.AddWithValue("@Phone1", customer.Phone.Phone1);
                DbCommand.Parameters.AddWithValue("@Phone2", customer.Phone.Phone2);
                DbCommand.Parameters.AddWithValue("@Fax", customer.Phone.Fax);
                DbCommand.Parameters.AddWithValue("@Email", customer.Email);
                DbCommand.Parameters.AddWithValue("@AccountNumber", customer.AccountNumber);
                // The credit values are doubles, so AddWithValue types these parameters as SQL
                // float.
                DbCommand.Parameters.AddWithValue("@CreditLimit", customer.CreditLimit);
                DbCommand.Parameters.AddWithValue("@AvailableCredit", customer.AvailableCredit);
                DbCommand.Parameters.AddWithValue("@Notes", customer.Notes);
                DbCommand.Parameters.AddWithValue("@IsTaxable", customer.IsTaxable);
                DbCommand.Parameters.AddWithValue("@TaxId", customer.TaxId);
                #endregion

                DbCommand.ExecuteNonQuery();

                if (!Utility.UseAccountNumber)
                {
                    DbCommand = new SqlCommand("update tblCustomer set AccountNumber = '" + Guid.Empty + "'", DbConn);
                    DbCommand.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                if (IsNewCustomer)
                {
                    error.Id = 1006;
                }
                else
                {
                    error.Id = 1007;
                }
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Deletes by account number; true means the procedure ran without error, not that a
        /// customer row existed.
        /// </summary>
        public bool DeleteCustomer(string accountNumber)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spCustomer_Delete", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@AccountNumber", accountNumber);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1008;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// The account comes from Utility.CustomerAccount rather than a parameter, so the caller
        /// must set that value before calling; amount and payment type are passed as given.
        /// </summary>
        public bool ProcessCustomerPayment(double Amount, string PaymentType)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spCustomerPayment_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@AccountNumber", Utility.CustomerAccount);
                DbCommand.Parameters.AddWithValue("@PaymentAmount", Amount);
                DbCommand.Parameters.AddWithValue("@PaymentType", PaymentType);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1080;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }
        #endregion

        #region Products

        /// <summary>
        /// Retrieves a single TORVORIX.Common.Product from the database.
        /// </summary>
        /// <param name="productId">The Id of the product to find.</param>
        public Product GetProduct(string productId)
        {
            // The found product's ProductId is copied from the argument rather than read back from
            // the row; null on not-found and on error alike.
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spProduct_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@ProductId", productId);
                DbReader = DbCommand.ExecuteReader();

                if (DbReader.Read())
                {
                    Product product = new Product();
                    // Id is the row's Guid key, separate from the text ProductId that callers
                    // search by.
                    product.Id = new Guid(DbReader["Id"].ToString());
                    product.ProductId = productId;
                    product.Description = DbReader["Description"].ToString();
                    product.Description2 = DbReader["Description2"].ToString();
                    product.Cost = double.Parse(DbReader["Cost"].ToString());
                    product.Price = double.Parse(DbReader["Price"].ToString());
                    // QuantityOnHand goes through int.Parse, so a DBNull or non-integer value
                    // makes the lookup return null.
                    product.QuantityOnHand = int.Parse(DbReader["QuantityOnHand"].ToString());
                    product.Taxable = bool.Parse(DbReader["Taxable"].ToString());
                    product.Category = DbReader["Category"].ToString();
                    product.Department = DbReader["Department"].ToString();
                    product.Notes = DbReader["Notes"].ToString();
                    // Only the vendor's company name is filled, from the Vendor column; its other
                    // fields keep whatever the Product gives them by default.
                    product.Vendor.Company = DbReader["Vendor"].ToString();

                    return product;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1004;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets a list of products and returns the data in a DataSet.
        /// </summary>
        public DataSet GetProductList()
        {
            // The DataSet is named ProductList; the tables that Fill adds take the adapter's
            // default names Table, Table1 and so on.
            DataSet ds = new DataSet("ProductList");
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spProductList_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbAdapter = new SqlDataAdapter(Database.DbCommand);
                DbAdapter.Fill(ds);

                return ds;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1025;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

         /// <summary>
        /// Gets a list of products and returns the data in a DataSet.
        /// </summary>
        public DataSet GetProductInventoryList()
        {
            // Same shape and DataSet name as GetProductList, but filled from spInventory_Get and
            // logged under id 1060.
            DataSet ds = new DataSet("ProductList");
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spInventory_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbAdapter = new SqlDataAdapter(Database.DbCommand);
                DbAdapter.Fill(ds);

                return ds;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1060;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }
        
        /// <summary>
        /// Determines whether a ProductId already exists in the database.
        /// </summary>
        /// <param name="productId">The Id of the product to check for.</param>
        /// <returns>A bool indicating if the ProductId exists or not.</returns>
        public bool? CheckProductIdExists(string productId)
        {
            // The nullable result separates three cases: true when the procedure returns any row,
            // false when it returns none, and null when the check itself failed.
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("[dbo].[spProduct_Exists]", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@ProductId", productId);
                DbReader = DbCommand.ExecuteReader();

                if (DbReader.Read())
                {
                    return true;  // Retrieved ProductId exists.
                }
                else
                {
                    return false;  // No ProductId found.
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1036;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }

            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Checks to see if a particular product is marked as taxable.
        /// </summary>
        /// <param name="ProductId">The product to check.</param>
        /// <returns>True if product is taxable, false if not.</returns>
        public bool CheckProductIsTaxable(string ProductId)
        {
            // False covers three cases, product not found, product not taxable, and any error;
            // only a first row whose Taxable prints as True gives true.
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spProductTaxable_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@ProductId", ProductId);
                DbReader = DbCommand.ExecuteReader();

                if (DbReader.Read())
                {
                    // Product is taxable.
                    if (bool.Parse(DbReader["Taxable"].ToString()))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1068;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Adds a new product to the database.
        /// </summary>
        /// <param name="product">The product to add.</param>
        public bool InsertNewProduct(Product product)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spProduct_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@ProductId", product.ProductId);
                DbCommand.Parameters.AddWithValue("@Description", product.Description);
                DbCommand.Parameters.AddWithValue("@Description2", product.Description2);
                DbCommand.Parameters.AddWithValue("@Cost", product.Cost);
                DbCommand.Parameters.AddWithValue("@Price", product.Price);
                DbCommand.Parameters.AddWithValue("@QuantityOnHand", product.QuantityOnHand);
                DbCommand.Parameters.AddWithValue("@Taxable", product.Taxable);
                DbCommand.Parameters.AddWithValue("@Category", product.Category);
                DbCommand.Parameters.AddWithValue("@Department", product.Department);
                DbCommand.Parameters.AddWithValue("@Notes", product.Notes);
                // A product with no vendor object is stored with the empty Guid as its VendorId.
                if (product.Vendor != null)
                {
                    DbCommand.Parameters.AddWithValue("@VendorId", product.Vendor.Id);
                }
                else
                {
                    DbCommand.Parameters.AddWithValue("@VendorId", Guid.Empty);
                }

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1033;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Edits an existing product in the database.
        /// </summary>
        /// <param name="product">The product to edit.</param>
        public bool EditProduct(Product product)
        {
            // Updates by ProductId with the same fields as InsertNewProduct except the vendor,
            // which this procedure does not receive.
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spProduct_Update", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@ProductId", product.ProductId);
                DbCommand.Parameters.AddWithValue("@Description", product.Description);
                DbCommand.Parameters.AddWithValue("@Description2", product.Description2);
                DbCommand.Parameters.AddWithValue("@Cost", product.Cost);
                DbCommand.Parameters.AddWithValue("@Price", product.Price);
                DbCommand.Parameters.AddWithValue("@QuantityOnHand", product.QuantityOnHand);
                DbCommand.Parameters.AddWithValue("@Taxable", product.Taxable);
                DbCommand.Parameters.AddWithValue("@Category", product.Category);
                DbCommand.Parameters.AddWithValue("@Department", product.Department);
                DbCommand.Parameters.AddWithValue("@Notes", product.Notes);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1034;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Deletes a product from the database.
        /// </summary>
        /// <param name="productId">The Id of the product to delete.</param>
        public bool DeleteProduct(string productId)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spProduct_Delete", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                // The procedure receives the product id under the name @ProdId.
                DbCommand.Parameters.AddWithValue("@ProdId", productId);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1035;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Updates the inventory for a specified product.
        /// </summary>
        /// <param name="productId">The product to change the inventory level for.</param>
        /// <param name="newQuantity">The number to add or remove.</param>
        /// <param name="isAdd">True if quantity is to be added, false if quantity is to be removed.</param>
        public bool UpdateInventoryLevel(string productId, int newQuantity, bool isAdd)
        {
            // Reads the current stock through GetProduct, which opens and closes the shared
            // connection on its own, before this method opens it again for the write.
            Product product = GetProduct(productId);
            // An unknown product, or a failed read, returns false before anything is written.
            if (product == null)
            {
                return false;
            }
            if (isAdd)
            {
                // Worked example: 10 on hand and newQuantity 3 give 13 with isAdd true and 7 with
                // isAdd false. No lower bound is applied, so 2 on hand minus 5 writes -3.
                newQuantity = product.QuantityOnHand + newQuantity;
            }
            else
            {
                newQuantity = product.QuantityOnHand - newQuantity;
            }

            // The read above and the write below are separate database calls with no transaction
            // around them.
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spInventory_Update", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@ProductId", productId);
                DbCommand.Parameters.AddWithValue("@QuantityOnHand", newQuantity);

                DbCommand.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1061;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Sets the inventory level for a specified product to the value passed to it.
        /// </summary>
        /// <param name="productId">The product to change the inventory level for.</param>
        /// <param name="newQuantity">The new quantity on hand.</param>
        public bool AdjustInventoryLevel(string productId, int newQuantity)
        {
            // Uses the same procedure as UpdateInventoryLevel but writes newQuantity as the
            // absolute stock level, with no read of the current value first.
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spInventory_Update", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@ProductId", productId);
                DbCommand.Parameters.AddWithValue("@QuantityOnHand", newQuantity);

                DbCommand.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1086;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Determines if a product has been previously sold.
        /// </summary>
        public bool IsProductUsedInTransaction(string ProductId)
        {
            try
            {
                DbConn.Open();
                // Reuses the command object currently held in Database instead of creating one, so
                // its connection, text and type are all reset here.
                DbCommand.Connection = DbConn;
                DbCommand.CommandText = "select * from dbo.tblOrder where ProductId = @ProductId";
                DbCommand.CommandType = CommandType.Text;
                // Clear drops the parameters left over from whatever command ran before, which
                // would otherwise be sent along with this one.
                DbCommand.Parameters.Clear();
                DbCommand.Parameters.AddWithValue("@ProductId", ProductId ?? string.Empty);

                DbReader = DbCommand.ExecuteReader();

                // Any row in tblOrder with this ProductId counts as a previous sale; an error also
                // reports false.
                if(DbReader.Read())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                Error error = new Error();
                error.Id = 1082;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }
        #endregion

        #region Departments

        /// <summary>
        /// Retrieves a list of Departments.
        /// </summary>
        /// <param name="category">The category to search departments by (optional).</param>
        public List<Department> GetDepartments(string category)
        {
            List<Department> departmentList = new List<Department>();
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spDepartment_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                // A null category leaves the parameter off the call entirely, while an empty
                // string is still sent.
                if (category != null)
                {
                    DbCommand.Parameters.AddWithValue("@Category", category);
                }
                DbReader = DbCommand.ExecuteReader();

                // No rows yields an empty list, whereas an error yields null.
                while (DbReader.Read())
                {
                    Department department = new Department();
                    department.Id = new Guid(DbReader["Id"].ToString());
                    department.Name = DbReader["Name"].ToString();
                    
                    departmentList.Add(department);
                }
                return departmentList;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1026;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Inserts a new department into the database.
        /// </summary>
        /// <param name="name">The name of the new department.</param>
        /// <param name="category">The category the department is under.</param>
        public bool InsertNewDepartment(string name, string category)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spDepartment_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@Name",  name);
                DbCommand.Parameters.AddWithValue("@Category", category);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1049;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Edits an existing department.
        /// </summary>
        /// <param name="name">The new name of the department.</param>
        /// <param name="departmentId">The Id (Guid) of the department to edit.</param>
        public bool EditDepartment(string name, Guid departmentId)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spDepartment_Update", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // The department's Guid is passed under @ProdId.
                DbCommand.Parameters.AddWithValue("@ProdId", departmentId);
                DbCommand.Parameters.AddWithValue("@Name", name);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1032;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Deletes an existing department.
        /// </summary>
        public bool DeleteDepartment(string name)
        {
            // Deletes by department name, not by Guid.
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spDepartment_Delete", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@Name", name);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1028;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }
        #endregion

        #region Categories
        
       /// <summary>
        /// Gets a list of Categories.
        /// </summary>
        public List<Category> GetCategories()
        {
            List<Category> categoryList = new List<Category>();

            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spCategory_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbReader = DbCommand.ExecuteReader();

                while (DbReader.Read())
                {
                    Category category = new Category();
                    category.Id = new Guid(DbReader["Id"].ToString());
                    category.Name = DbReader["Name"].ToString();

                    categoryList.Add(category);
                }
                // The reader and connection are closed here, inside the try, because
                // GetDepartments opens the same shared connection and Open would throw if it were
                // still open.
                DbReader.Close();
                DbConn.Close();

                #region Get Departments We Already Have the Categories
                // One extra query runs per category; a category whose department query fails gets
                // null for Departments rather than failing the whole list.
                foreach (Category category in categoryList)
                {
                    category.Departments = GetDepartments(category.Name);
                }
                #endregion

                return categoryList;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                // Id 1027 is also logged by InsertNewCategory.
                error.Id = 1027;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Adds a new category to the database.
        /// </summary>
        /// <param name="name">The name of the new category.</param>
        public bool InsertNewCategory(string name)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spCategory_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@Name", name);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1027;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Edits an existing category in the database
        /// </summary>
        /// <param name="name">The new name of the category.</param>
        /// <param name="categoryId">The Id (Guid) of the category.</param>
        public bool EditCategory(string name, Guid categoryId)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spCategory_Update", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // The category's Guid goes under @ProdId and the new name under @Category.
                DbCommand.Parameters.AddWithValue("@ProdId", categoryId);
                DbCommand.Parameters.AddWithValue("@Category", name);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1030;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Deletes a specified category from the database.
        /// </summary>
        /// <param name="name">The name of the category to delete.</param>
        public bool DeleteCategory(string name)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spCategory_Delete", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // Deletes by category name, passed as @Category.
                DbCommand.Parameters.AddWithValue("@Category", name);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1029;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }
        #endregion

        #region Company & Settings
        
        /// <summary>
        /// Gets all company settings and information.
        /// </summary>
        public Company GetCompanyInformation()
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spCompany_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbReader = DbCommand.ExecuteReader();

                // Only name, email, website, drawer limits, mail settings and the login flag come
                // from the database row; address, phone, tax rate, receipt and backup settings are
                // read from the configuration through Utility.
                if (DbReader.Read())
                {
                    Company company = new Company();
                    // Values stored encrypted in the configuration are decrypted here with
                    // Utility.Encryption, matching the Encrypt calls in SaveCompanySettings.
                    company.Id = Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("CompanyId"), "ENCRYPTION-KEY-PLACEHOLDER");
                    company.Name = DbReader["Name"].ToString();
                    company.Address1 = Utility.GetSingleConfigurationSetting("Address1");
                    company.Address2 = Utility.GetSingleConfigurationSetting("Address2");
                    company.City = Utility.GetSingleConfigurationSetting("City");
                    company.State = Utility.GetSingleConfigurationSetting("State");
                    company.Zip = Utility.GetSingleConfigurationSetting("Zip");
                    company.Phone = Utility.GetSingleConfigurationSetting("Phone");
                    company.Email = DbReader["Email"].ToString();
                    company.Website = DbReader["Website"].ToString();
                    // Parsed with the current culture, matching how SaveCompanySettings writes the
                    // rate with ToString; a missing or unparsable setting throws and the whole
                    // result becomes null.
                    company.TaxRate = double.Parse(Utility.GetSingleConfigurationSetting("TaxRate"));
                    company.ReceiptPrinter = Utility.GetSingleConfigurationSetting("ReceiptPrinter");
                    company.ReceiptCopies = int.Parse(Utility.GetSingleConfigurationSetting("ReceiptCopies").ToString());
                    company.ReceiptPaper = Utility.GetSingleConfigurationSetting("ReceiptPaper").ToString();
                    company.DrawerLimit = double.Parse(DbReader["DrawerLimit"].ToString());
                    company.DrawerAllowableOffset = double.Parse(DbReader["DrawerAllowableOffset"].ToString());
                    company.EmailUsername = DbReader["EmailUsername"].ToString();
                    company.EmailPassword = DbReader["EmailPassword"].ToString();
                    company.SmtpServer = DbReader["SmtpServer"].ToString();
                    company.LoginRequired = bool.Parse(DbReader["LoginRequired"].ToString());
                    company.DbBackupLocation = Utility.GetSingleConfigurationSetting("DbBackupLocation");
                    // The time is stored in short form without a date, so DateTime.Parse returns
                    // today's date at that time of day.
                    company.DbBackupTime = DateTime.Parse(Utility.GetSingleConfigurationSetting("DbBackupTime"));
                    company.DbBackupUsername = Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("DbBackupUsername"), "ENCRYPTION-KEY-PLACEHOLDER");
                    company.DbBackupPassword = Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("DbBackupPassword"), "ENCRYPTION-KEY-PLACEHOLDER");
                    
                    return company;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1019;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Saves company information and settings to the database.
        /// </summary>
        /// <param name="company">The company object to save.</param>
        public bool SaveCompanySettings(Company company)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spCompany_Update", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@Name", company.Name);
                DbCommand.Parameters.AddWithValue("@Email", company.Email);
                DbCommand.Parameters.AddWithValue("@Website", company.Website);
                DbCommand.Parameters.AddWithValue("@DrawerLimit", company.DrawerLimit);
                DbCommand.Parameters.AddWithValue("@DrawerAllowableOffset", company.DrawerAllowableOffset);
                DbCommand.Parameters.AddWithValue("@EmailUsername", company.EmailUsername);
                DbCommand.Parameters.AddWithValue("@EmailPassword", company.EmailPassword);
                DbCommand.Parameters.AddWithValue("@SmtpServer", company.SmtpServer);
                DbCommand.Parameters.AddWithValue("@LoginRequired", company.LoginRequired);
                // @FirstTimeRun is always sent as 0, and Utility.firstTimeRun and the FirstRun
                // setting are cleared below to match it.
                DbCommand.Parameters.AddWithValue("@FirstTimeRun", 0);

                // The database update runs before the configuration writes; if one of those writes
                // throws, the database keeps the new values while the method returns false.
                DbCommand.ExecuteNonQuery();

                Utility.firstTimeRun = false;

                Utility.SetSingleConfigurationSetting("CompanyId", Utility.Encryption.Encrypt(company.Id, "ENCRYPTION-KEY-PLACEHOLDER"));
                Utility.SetSingleConfigurationSetting("Address1", company.Address1);
                Utility.SetSingleConfigurationSetting("Address2", company.Address2);
                Utility.SetSingleConfigurationSetting("City", company.City);
                Utility.SetSingleConfigurationSetting("State", company.State);
                Utility.SetSingleConfigurationSetting("Zip", company.Zip);
                Utility.SetSingleConfigurationSetting("Phone", company.Phone);
                // The tax rate is written with the current culture, so 7.25 becomes 7,25 under a
                // comma-decimal culture and GetCompanyInformation parses it back with that same
                // culture.
                Utility.SetSingleConfigurationSetting("TaxRate", company.TaxRate.ToString());
                Utility.SetSingleConfigurationSetting("ReceiptPrinter", company.ReceiptPrinter);
                Utility.SetSingleConfigurationSetting("ReceiptCopies", company.ReceiptCopies.ToString());
                Utility.SetSingleConfigurationSetting("ReceiptPaper", company.ReceiptPaper);
                Utility.SetSingleConfigurationSetting("DbBackupLocation", company.DbBackupLocation);
                // ToShortTimeString drops the date and seconds, so a backup time of 14:30:45 is
                // stored as the short form of 14:30.
                Utility.SetSingleConfigurationSetting("DbBackupTime", company.DbBackupTime.ToShortTimeString());
                Utility.SetSingleConfigurationSetting("DbBackupUsername", Utility.Encryption.Encrypt(company.DbBackupUsername, "ENCRYPTION-KEY-PLACEHOLDER"));
                Utility.SetSingleConfigurationSetting("DbBackupPassword", Utility.Encryption.Encrypt(company.DbBackupPassword, "ENCRYPTION-KEY-PLACEHOLDER"));

                // Mark that the company information has been saved.
                Utility.SetSingleConfigurationSetting("FirstRun", "False");

                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                // Id 1021 is also logged by GetDatabaseTables.
                error.Id = 1021;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets a list of all available payment types.
        /// </summary>
        /// <returns>List of available payment types.</returns>
        public List<string> GetPaymentTypes()
        {
            // Collects the Name column of every row in returned order; an error gives null and is
            // logged under 1049, the id InsertNewDepartment also uses.
            List<string> PaymentTypes = new List<string>();
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spPaymentTypes_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbReader = DbCommand.ExecuteReader();

                while (DbReader.Read())
                {
                    PaymentTypes.Add(DbReader["Name"].ToString());
                }
                
                return PaymentTypes;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1049;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Verifies that a company already exists at the online database.
        /// </summary>
        /// <param name="email">The email of the company to verify.</param>
        /// <returns>True if company already exists, false if not.</returns>
        public bool CompanyExists(string email)
        {
            // Asks the remote server for a company with this email; a row means it is registered
            // there. The bare catch turns every failure, including no network, into false with
            // nothing logged, so false does not prove the company is absent.
            try
            {
                RemoteConnectionString = Utility.RemoteConnectionString;
                RemoteDbConn.Open();
                RemoteDbCommand = new SqlCommand("spCompany_Get", RemoteDbConn);
                RemoteDbCommand.CommandType = CommandType.StoredProcedure;
                RemoteDbCommand.Parameters.AddWithValue("@Email", email);
                RemoteDbReader = RemoteDbCommand.ExecuteReader();

                if (RemoteDbReader.Read())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                RemoteDbConn.Close();
            }
        }
        #endregion

        #region Additional Tax Rates
        
        /// <summary>
        /// Adds an additional tax rate to the database
        /// </summary>
        /// <param name="TaxRate">The tax rate to add to the database.</param>
        /// <returns>True if successfull, false otherwise.</returns>
        public bool AddTaxRate(TaxRate TaxRate)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spTaxRate_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@Name", TaxRate.Name);
                // Type % sends the rate as @RatePerc; any other type, null included, sends it as
                // @RateAmt, so only one of the two parameters is ever passed.
                if (TaxRate.Type == "%")
                {
                    DbCommand.Parameters.AddWithValue("@RatePerc", TaxRate.Rate);
                }
                else
                {
                    DbCommand.Parameters.AddWithValue("@RateAmt", TaxRate.Rate);
                }


                // ExecuteReader is used for this write; the reader is never read and ends when the
                // connection closes in finally.
                DbCommand.ExecuteReader();

                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1069;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Deletes an additional tax rate in the database.
        /// </summary>
        /// <param name="TaxRate">The tax rate record to delete.</param>
        /// <returns>True if successfull, false otherwise.</returns>
        public bool DeleteTaxRate(TaxRate TaxRate)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spTaxRate_Delete", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // Deletes by name only; other fields of the passed TaxRate are not sent.
                DbCommand.Parameters.AddWithValue("@Name", TaxRate.Name);

                DbCommand.ExecuteReader();

                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1071;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets a list of additional tax rates in the database.
        /// </summary>
        public List<TaxRate> GetAdditionalTaxRates()
        {
            List<TaxRate> TaxRates = new List<TaxRate>();
            TaxRate TaxRate;

            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spTaxRate_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbReader = DbCommand.ExecuteReader();

                while (DbReader.Read())
                {
                    TaxRate = new TaxRate();
                    TaxRate.Name = DbReader["Name"].ToString();

                    // DBNull prints as an empty string, so this test picks the first rate column
                    // that holds a value, RatePerc winning when both are set. Example: RatePerc
                    // empty and RateAmt 0.50 give Type $ and Rate 0.5. When both are empty the
                    // rate keeps its default Type and Rate but is still added.
                    if (DbReader["RatePerc"].ToString() != null && DbReader["RatePerc"].ToString() != string.Empty)
                    {
                        TaxRate.Type = "%";
                        TaxRate.Rate = double.Parse(DbReader["RatePerc"].ToString());
                    }
                    else if (DbReader["RateAmt"].ToString() != null && DbReader["RateAmt"].ToString() != string.Empty)
                    {
                        TaxRate.Type = "$";
                        TaxRate.Rate = double.Parse(DbReader["RateAmt"].ToString());
                    }
                    TaxRates.Add(TaxRate);
                }

                return TaxRates;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1072;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }
        #endregion

        #region Online Backups
        
        public bool? VerifyOnlineBackupLogin(string Username, string Password)
        {
            // Uses a local connection built from Utility.RemoteConnectionString rather than the
            // shared remote objects. Returns true when a row matches the username and password,
            // false when none does, and null when the check failed.
            SqlConnection OnlineConn = new SqlConnection(Utility.RemoteConnectionString);

            try
            {
                OnlineConn.Open();
                SqlCommand OnlineCmd = new SqlCommand("spBackupLogin_Get", OnlineConn);
                OnlineCmd.CommandType = CommandType.StoredProcedure;
                OnlineCmd.Parameters.AddWithValue("@Username", Username);
                OnlineCmd.Parameters.AddWithValue("@Password", Password);

                // This local DbReader hides the property of the same name inside this method; it
                // is not closed explicitly and ends when OnlineConn closes in finally.
                SqlDataReader DbReader = OnlineCmd.ExecuteReader();
                if (DbReader.Read())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1075;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                OnlineConn.Close();
            }
        }

        public string[] GetAvailableOnlineBackups()
        {
            // The array holds at most five entries; unused slots stay null, and a sixth row throws
            // IndexOutOfRangeException, which the catch logs and turns into null.
            string[] BackupList = new string[5];
            int count = 0;

            SqlConnection OnlineConn = new SqlConnection(Utility.RemoteConnectionString);

            try
            {
                OnlineConn.Open();
                SqlCommand OnlineCmd = new SqlCommand("spBackup_List", OnlineConn);
                OnlineCmd.CommandType = CommandType.StoredProcedure;
                // The username sent is the decrypted DbBackupUsername setting, the same value
                // GetCompanyInformation exposes.
                OnlineCmd.Parameters.AddWithValue("@Username",
                Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting("DbBackupUsername"), "ENCRYPTION-KEY-PLACEHOLDER"));

                SqlDataReader DbReader = OnlineCmd.ExecuteReader();
                while (DbReader.Read())
                {
                    // Each entry is the creation date in short-date form, a semicolon, then the
                    // Reference text.
                    BackupList[count] = DateTime.Parse(DbReader["CreateDate"].ToString()).ToShortDateString() + ";" + DbReader["Reference"].ToString();
                    count++;
                }

                return BackupList;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1076;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                OnlineConn.Close();
            }
        }
        #endregion

        #region Vendors
        
        /// <summary>
        /// Returns the Guid of the first vendor with that name, or Guid.Empty both when none
        /// matches and when the lookup fails.
        /// </summary>
        public Guid GetVendorId(string vendorName)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spVendor_GetId", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@Name", vendorName);

                DbReader = DbCommand.ExecuteReader();
                if (DbReader.Read())
                {
                    return new Guid(DbReader["Id"].ToString());
                }
                else
                {
                    return Guid.Empty;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1056;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return Guid.Empty;
            }
            finally
            {
                DbConn.Close();
            }
        }

        public Guid GetVendorIdForMigration(string OldId)
        {
            try
            {
                DbConn.Open();
                // Matches on the OldId column and returns the Id of the first row; a null OldId is
                // sent as an empty string.
                DbCommand = new SqlCommand("select * from tblVendor where OldId = @OldId", DbConn);
                DbCommand.CommandType = CommandType.Text;
                DbCommand.Parameters.AddWithValue("@OldId", OldId ?? string.Empty);

                DbReader = DbCommand.ExecuteReader();
                if (DbReader.Read())
                {
                    return new Guid(DbReader["Id"].ToString());
                }
                else
                {
                    return Guid.Empty;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1084;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return Guid.Empty;
            }
            finally
            {
                DbConn.Close();
            }
        }

        public Vendor GetVendor(string vendorId)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spVendor_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                // The id text is converted to a Guid before the call; text that is not a Guid
                // throws here and the method returns null after logging.
                DbCommand.Parameters.AddWithValue("@Id", new Guid(vendorId));

                DbReader = DbCommand.ExecuteReader();
                if (DbReader.Read())
                {
                    Vendor vendor = new Vendor();
                    vendor.Id = new Guid(DbReader["Id"].ToString());
                    vendor.VendorId = DbReader["VendorId"].ToString();
                    vendor.Company = DbReader["Company"].ToString();
                    vendor.Address.Address1 = DbReader["Address1"].ToString();
                    vendor.Address.Address2 = DbReader["Address2"].ToString();
                    vendor.Address.City = DbReader["City"].ToString();
                    vendor.Address.State = DbReader["State"].ToString();
                    vendor.Address.Zip = DbReader["Zip"].ToString();
                    // The vendor row has one Phone column, which fills Phone1.
                    vendor.Phone.Phone1 = DbReader["Phone"].ToString();
                    vendor.Phone.Fax = DbReader["Fax"].ToString();
                    vendor.Email = DbReader["Email"].ToString();
                    vendor.Contact = DbReader["Contact"].ToString();
                    vendor.CreditLine = double.Parse(DbReader["CreditLine"].ToString());
                    vendor.AccountNumber = DbReader["AccountNumber"].ToString();
                    return vendor;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1037;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        public List<Vendor> GetVendorList()
        {
            List<Vendor> VendorList = new List<Vendor>();

            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spVendor_List", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbReader = DbCommand.ExecuteReader();

                while (DbReader.Read())
                {
                    // Unlike GetVendor, the Guid Id is not read from the row, so each Vendor keeps
                    // its default Id.
                    Vendor vendor = new Vendor();
                    vendor.VendorId = DbReader["VendorId"].ToString();
                    vendor.Company = DbReader["Company"].ToString();
                    vendor.Address.Address1 = DbReader["Address1"].ToString();
                    vendor.Address.Address2 = DbReader["Address2"].ToString();
                    vendor.Address.City = DbReader["City"].ToString();
                    vendor.Address.State = DbReader["State"].ToString();
                    vendor.Address.Zip = DbReader["Zip"].ToString();
                    vendor.Phone.Phone1 = DbReader["Phone"].ToString();
                    vendor.Phone.Fax = DbReader["Fax"].ToString();
                    vendor.Email = DbReader["Email"].ToString();
                    vendor.Contact = DbReader["Contact"].ToString();
                    // One row whose CreditLine cannot be parsed discards the whole list and
                    // returns null.
                    vendor.CreditLine = double.Parse(DbReader["CreditLine"].ToString());
                    vendor.AccountNumber = DbReader["AccountNumber"].ToString();

                    VendorList.Add(vendor);
                }

                return VendorList;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1037;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets vendor list in the form of a dataset.
        /// </summary>
        public DataSet GetVendorList(bool AsDataset)
        {
            // Returns the same spVendor_List result as a DataSet instead of Vendor objects.
            DataSet ds = new DataSet();

            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spVendor_List", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbAdapter = new SqlDataAdapter(Database.DbCommand);
                DbAdapter.Fill(ds);
                return ds;
                
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1037;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        public bool InsertNewVendor(Vendor vendor)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spVendor_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // Phone1 and Fax are the vendor's two phone fields; the Guid Id is not sent on
                // insert.
                DbCommand.Parameters.AddWithValue("@VendorId", vendor.VendorId);
                DbCommand.Parameters.AddWithValue("@Company", vendor.Company);
                DbCommand.Parameters.AddWithValue("@Address1", vendor.Address.Address1);
                DbCommand.Parameters.AddWithValue("@Address2", vendor.Address.Address2);
                DbCommand.Parameters.AddWithValue("@City", vendor.Address.City);
                DbCommand.Parameters.AddWithValue("@State", vendor.Address.State);
                DbCommand.Parameters.AddWithValue("@Zip", vendor.Address.Zip);
                DbCommand.Parameters.AddWithValue("@Phone1", vendor.Phone.Phone1);
                DbCommand.Parameters.AddWithValue("@Fax", vendor.Phone.Fax);
                DbCommand.Parameters.AddWithValue("@Email", vendor.Email);
                DbCommand.Parameters.AddWithValue("@Contact", vendor.Contact);
                DbCommand.Parameters.AddWithValue("@CreditLine", vendor.CreditLine);
                DbCommand.Parameters.AddWithValue("@AccountNumber", vendor.AccountNumber);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1041;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        public bool EditVendor(Vendor vendor)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spVendor_Update", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // The vendor is identified by its Guid Id, followed by the same fields as
                // InsertNewVendor.
                DbCommand.Parameters.AddWithValue("@Id", vendor.Id);
                DbCommand.Parameters.AddWithValue("@VendorId", vendor.VendorId);
                DbCommand.Parameters.AddWithValue("@Company", vendor.Company);
                DbCommand.Parameters.AddWithValue("@Address1", vendor.Address.Address1);
                DbCommand.Parameters.AddWithValue("@Address2", vendor.Address.Address2);
                DbCommand.Parameters.AddWithValue("@City", vendor.Address.City);
                DbCommand.Parameters.AddWithValue("@State", vendor.Address.State);
                DbCommand.Parameters.AddWithValue("@Zip", vendor.Address.Zip);
                DbCommand.Parameters.AddWithValue("@Phone1", vendor.Phone.Phone1);
                DbCommand.Parameters.AddWithValue("@Fax", vendor.Phone.Fax);
                DbCommand.Parameters.AddWithValue("@Email", vendor.Email);
                DbCommand.Parameters.AddWithValue("@Contact", vendor.Contact);
                DbCommand.Parameters.AddWithValue("@CreditLine", vendor.CreditLine);
                DbCommand.Parameters.AddWithValue("@AccountNumber", vendor.AccountNumber);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1039;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        public bool DeleteVendor(string vendorId)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spVendor_Delete", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@Id", vendorId);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1040;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }
        #endregion

        #region Users
        
        /// <summary>
        /// Determines whether one or more administrative accounts have been created.
        /// </summary>
        public bool AdminExists()
        {
            try
            {
                DbConn.Open();
                // Counts employees whose PermissionsFlag equals one exact value; an employee with
                // any other combination of flags is not counted.
                DbCommand = new SqlCommand("select count(*) from dbo.tblEmployees where PermissionsFlag = 16383", DbConn);
                DbCommand.CommandType = CommandType.Text;

                DbReader = DbCommand.ExecuteReader();
                // Read succeeds even when the count is zero, so the count itself decides the
                // answer.
                if (DbReader.Read() && Convert.ToInt32(DbReader[0]) > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any failure returns true without logging.
                return true;
            }
            finally
            {
                DbConn.Close();
            }
        }
        
        /// <summary>
        /// Validates the user login information.
        /// </summary>
        /// <param name="username">The username to validate.</param>
        /// <param name="password">The password to validate.</param>
        /// <returns>A logged in Employee if login information is valid.</returns>
        public Employee ValidateLogin(string username, string password)
        {
            string employeeId = string.Empty;
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spEmployeeLogin_Process", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@Username", username);
                DbCommand.Parameters.AddWithValue("@Password", password);

                // Three results are possible: the matched Employee from GetEmployee, which can
                // itself be null, a new empty Employee when no row matches, and null on error.
                DbReader = DbCommand.ExecuteReader();

                if (DbReader.Read())
                {
                    employeeId = DbReader["EmployeeId"].ToString();
                    // The connection is closed before GetEmployee because GetEmployee opens the
                    // same shared connection; the finally then closes an already closed
                    // connection, which does nothing.
                    DbConn.Close();
                    return GetEmployee(employeeId);
                }
                else
                {
                    return new Employee();
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1042;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }

            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Retrieves an existing employee from the database.
        /// </summary>
        /// <param name="employeeId">The Id of the employee to retrieve.</param>
        public Employee GetEmployee(string employeeId)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spEmployee_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@EmployeeId", employeeId);
                DbReader = DbCommand.ExecuteReader();

                if (DbReader.Read())
                {
                    Employee employee = new Employee();
                    employee.Id = new Guid(DbReader["Id"].ToString());
                    employee.EmployeeId = DbReader["EmployeeId"].ToString();
                    employee.FirstName = DbReader["FirstName"].ToString();
                    employee.LastName = DbReader["LastName"].ToString();
                    employee.Address.Address1 = DbReader["Address1"].ToString();
                    employee.Address.Address2 = DbReader["Address2"].ToString();
                    employee.Address.City = DbReader["City"].ToString();
                    employee.Address.State = DbReader["State"].ToString();
                    employee.Address.Zip = DbReader["Zip"].ToString();
                    employee.Phone.Phone1 = DbReader["Phone1"].ToString();
                    employee.Phone.Phone2 = DbReader["Phone2"].ToString();
                    employee.Email = DbReader["Email"].ToString();
                    employee.UserName = DbReader["UserName"].ToString();
                    employee.Password = DbReader["Password"].ToString();
                    // The whole flag set is parsed as one int; AdminExists compares this same
                    // column against one exact value.
                    employee.PermissionsFlag = int.Parse(DbReader["PermissionsFlag"].ToString());

                    return employee;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1047;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }
        
        /// <summary>
        /// Gets a list of employees from the database.
        /// </summary>
        public DataSet GetEmployeeList()
        {
            DataSet ds = new DataSet();
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spEmployeeList_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbAdapter = new SqlDataAdapter(Database.DbCommand);
                DbAdapter.Fill(ds);

                return ds;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1043;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Adds a new employee to the database.
        /// </summary>
        /// <param name="employee">The employee to add.</param>
        public bool InsertNewEmployee(Employee employee)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spEmployee_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // Sends every Employee field except the Guid Id.
                DbCommand.Parameters.AddWithValue("@EmployeeId", employee.EmployeeId);
                DbCommand.Parameters.AddWithValue("@FirstName", employee.FirstName);
                DbCommand.Parameters.AddWithValue("@LastName", employee.LastName);
                DbCommand.Parameters.AddWithValue("@Address1", employee.Address.Address1);
                DbCommand.Parameters.AddWithValue("@Address2", employee.Address.Address2);
                DbCommand.Parameters.AddWithValue("@City", employee.Address.City);
                DbCommand.Parameters.AddWithValue("@State", employee.Address.State);
                DbCommand.Parameters.AddWithValue("@Zip", employee.Address.Zip);
                DbCommand.Parameters.AddWithValue("@Phone1", employee.Phone.Phone1);
                DbCommand.Parameters.AddWithValue("@Phone2", employee.Phone.Phone2);
                DbCommand.Parameters.AddWithValue("@Email", employee.Email);
                DbCommand.Parameters.AddWithValue("@UserName", employee.UserName);
                DbCommand.Parameters.AddWithValue("@Password", employee.Password);
                DbCommand.Parameters.AddWithValue("@PermissionsFlag", employee.PermissionsFlag);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1044;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }
        
        /// <summary>
        /// Edits an existing employee in the database.
        /// </summary>
        /// <param name="employee">The employee to edit.</param>
        public bool EditEmployee(Employee employee)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spEmployee_Update", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // Updates by EmployeeId with the same fields as InsertNewEmployee.
                DbCommand.Parameters.AddWithValue("@EmployeeId", employee.EmployeeId);
                DbCommand.Parameters.AddWithValue("@FirstName", employee.FirstName);
                DbCommand.Parameters.AddWithValue("@LastName", employee.LastName);
                DbCommand.Parameters.AddWithValue("@Address1", employee.Address.Address1);
                DbCommand.Parameters.AddWithValue("@Address2", employee.Address.Address2);
                DbCommand.Parameters.AddWithValue("@City", employee.Address.City);
                DbCommand.Parameters.AddWithValue("@State", employee.Address.State);
                DbCommand.Parameters.AddWithValue("@Zip", employee.Address.Zip);
                DbCommand.Parameters.AddWithValue("@Phone1", employee.Phone.Phone1);
                DbCommand.Parameters.AddWithValue("@Phone2", employee.Phone.Phone2);
                DbCommand.Parameters.AddWithValue("@Email", employee.Email);
                DbCommand.Parameters.AddWithValue("@UserName", employee.UserName);
                DbCommand.Parameters.AddWithValue("@Password", employee.Password);
                DbCommand.Parameters.AddWithValue("@PermissionsFlag", employee.PermissionsFlag);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1045;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Deletes an existing employee in the database.
        /// </summary>
        /// <param name="employeeId">The Id of the employee to delete.</param>
        public bool DeleteEmployee(string employeeId)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spEmployee_Delete", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@EmployeeId", employeeId);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1046;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Sets the starting invoice number.
        /// </summary>
        /// <param name="startingInvoice">The starting invoice number.</param>
        public bool SetStartingInvoice(int startingInvoice)
        {
            try
            {
                DbConn.Open();

                DbCommand = new SqlCommand("spOrderNumber_Set", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // The starting number goes to spOrderNumber_Set as @SeedValue; ResetDatabase
                // reseeds the same order-number identity directly instead.
                DbCommand.Parameters.AddWithValue("@SeedValue", startingInvoice);

                DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1050;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }
        #endregion

        #region Transactions
        
        /// <summary>
        /// Inserts a new transaction into the database and gets 
        /// it ready to insert the ordered products.
        /// </summary>
        /// <param name="order">The order to insert into the database.</param>
        public bool InsertNewTransaction(ref Order order)
        {
            Guid returnId = Guid.Empty;
            try
            {
                DbConn.Open();
                // The header insert goes through ExecuteReader because the procedure returns the
                // new order's Id as a row.
                DbCommand = new SqlCommand("spOrders_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@AccountNumber", order.AccountNumber);
                DbCommand.Parameters.AddWithValue("@SubTotal", order.SubTotal);
                DbCommand.Parameters.AddWithValue("@Discount", order.Discount.Amount);
                DbCommand.Parameters.AddWithValue("@Tax", order.Tax);
                DbCommand.Parameters.AddWithValue("@Shipping", order.Shipping);
                DbCommand.Parameters.AddWithValue("@Total", order.Total);
                DbCommand.Parameters.AddWithValue("@AmountTendered", order.AmountTendered);
                DbCommand.Parameters.AddWithValue("@Change", order.Change);
                DbCommand.Parameters.AddWithValue("@PaymentType", order.PaymentType);
                DbCommand.Parameters.AddWithValue("@AuthorizationNumber", order.AuthorizationNumber);
                DbCommand.Parameters.AddWithValue("@EmployeeId", order.EmployeeId);

                DbReader = DbCommand.ExecuteReader();
                // The returned Id is written into order through the ref parameter; if no row comes
                // back, false is returned before any detail row is written.
                if (DbReader.Read())
                {
                    returnId = new Guid(DbReader["Id"].ToString());
                    order.Id = returnId;
                }
                else
                {
                    return false;
                }

                // The reader must be closed before the next command runs on this connection, since
                // a SqlConnection allows only one open reader unless MARS is enabled.
                DbReader.Close();

                // One detail command is reused for every item; its parameters are cleared after
                // each execution so the next item can add the same names again.
                DbCommand = new SqlCommand("spOrderDetail_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                foreach (Product product in order.Items)
                {

                    DbCommand.Parameters.AddWithValue("@OrderId", returnId);
                    // The detail row refers to the product by its Guid Id, while the stock update
                    // below uses the text ProductId.
                    DbCommand.Parameters.AddWithValue("@ProductId", product.Id);
                    DbCommand.Parameters.AddWithValue("@QuantityOrdered", product.QuantityOrdered);
                    DbCommand.Parameters.AddWithValue("@Price", product.Price);
                    DbCommand.Parameters.AddWithValue("@ExtendedPrice", product.ExtendedPrice);

                    // Header and details are not in a transaction; if one detail insert fails, the
                    // header and earlier details remain and the method returns false without
                    // touching stock.
                    DbCommand.ExecuteNonQuery();

                    DbCommand.Parameters.Clear();
                }
                // Closed here because UpdateInventoryLevel opens the shared connection itself for
                // every item.
                DbConn.Close();

                // Subtract the quantity ordered from each product.
                foreach (Product product in order.Items)
                {
                    // Each item's ordered quantity is subtracted from stock; the results are not
                    // checked, so the method still returns true when a stock update reports false.
                    UpdateInventoryLevel(product.ProductId, product.QuantityOrdered, false);
                }
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1048;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets an Order Id from the database.
        /// </summary>
        /// <param name="invoiceId">The Id of the order to retrieve.</param>
        /// <returns>The Id (Guid) of the Order.</returns>
        public Guid GetOrderId(int invoiceId)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spOrder_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@Invoice", invoiceId);

                DbReader = DbCommand.ExecuteReader();
                if (DbReader.Read())
                {
                    return new Guid(DbReader["Id"].ToString());
                }
                else
                {
                    return Guid.Empty;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1062;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return Guid.Empty;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets an order from the database.
        /// </summary>
        /// <param name="InvoiceNumber">The invoice number of the order to retrieve.</param>
        /// <returns>An instance of TORVORIX.Common.Order with complete order information.</returns>
        public Order GetCompleteOrderInformation(int InvoiceNumber)
        {
            Order order = new Order();

            order.Id = GetOrderId(InvoiceNumber);
            // An unknown invoice, or a failed id lookup, returns a fresh Order whose Id is
            // Guid.Empty, which differs from the null returned when a later step fails.
            if (order.Id == Guid.Empty)
            {
                return order;
            }

            string strCustomer = string.Empty;
            string strEmployee = string.Empty;

            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spOrder_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@OrderId", order.Id);

                DbReader = DbCommand.ExecuteReader();
                if (DbReader.Read())
                {
                    order.Id = new Guid(DbReader["Id"].ToString());
                    order.Invoice = int.Parse(DbReader["Invoice"].ToString());
                    // The customer and employee keys are kept as text until the connection is free
                    // for the nested lookups below.
                    strCustomer = DbReader["AccountNumber"].ToString();
                    strEmployee = DbReader["EmployeeId"].ToString();
                    order.PaymentType = DbReader["PaymentType"].ToString();
                    order.SubTotal = double.Parse(DbReader["SubTotal"].ToString());
                    order.Tax = double.Parse(DbReader["Tax"].ToString());
                    order.Total = double.Parse(DbReader["Total"].ToString());
                    order.AmountTendered = double.Parse(DbReader["AmountTendered"].ToString());
                    order.Discount.Amount = double.Parse(DbReader["Discount"].ToString());
                    order.Change = double.Parse(DbReader["Change"].ToString());

                    #region Try to parse the time in a friendly format
                    // The culture's general parse is tried first; if it throws, the compact form
                    // yyyyMMdd HH:mm:ss is parsed exactly and passed through an MM/dd/yyyy hh:mm
                    // tt string, which drops the seconds, so a stored 14:05:30 comes back as
                    // 14:05:00.
                    try
                    {
                        order.CreateDate = DateTime.Parse(DbReader["CreateDate"].ToString());
                    }
                    catch
                    {
                        DateTime dateTime = DateTime.ParseExact(DbReader["CreateDate"].ToString(), "yyyyMMdd HH:mm:ss", CultureInfo.CurrentCulture);
                        order.CreateDate = DateTime.Parse(dateTime.ToString("MM/dd/yyyy hh:mm tt"));
                    }
                    #endregion

                    // The connection is closed before GetCustomer and GetEmployee, which each open
                    // the shared connection themselves, and is reopened afterwards for the detail
                    // query.
                    DbConn.Close();
                    Customer customer = GetCustomer(strCustomer);
                    // When no customer matches, the stored key text is parsed as a Guid itself; if
                    // that text is not a Guid it throws and the whole result becomes null.
                    order.AccountNumber = customer == null ? new Guid(strCustomer) : customer.CustomerId;

                    Employee employee = GetEmployee(strEmployee);
                    // Same fallback for the employee: a missing employee falls back to parsing the
                    // stored key text as a Guid.
                    order.EmployeeId = employee == null ? new Guid(strEmployee) : employee.Id;

                    DbConn.Open();
                    DbCommand = new SqlCommand("spOrderDetail_Get", DbConn);
                    DbCommand.CommandType = CommandType.StoredProcedure;
                    DbCommand.Parameters.AddWithValue("@OrderId", order.Id);
                    
                    DbReader = DbCommand.ExecuteReader();

                    // Detail items carry only ProductId, Description, quantity, price and extended
                    // price; every other Product field stays at its default.
                    while (DbReader.Read())
                    {
                        Product product = new Product();
                        product.ProductId = DbReader["ProductId"].ToString();
                        product.Description = DbReader["Description"].ToString();
                        product.QuantityOrdered = int.Parse(DbReader["QuantityOrdered"].ToString());
                        product.Price = double.Parse(DbReader["Price"].ToString());
                        product.ExtendedPrice = double.Parse(DbReader["ExtendedPrice"].ToString());

                        order.Items.Add(product);
                    }
                }
                return order;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                // Id 1068 is also logged by CheckProductIsTaxable.
                error.Id = 1068;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Retrieves order header information in a dataset.
        /// </summary>
        /// <param name="order">The order to retrieve information for.</param>
        /// <returns>DataSet containing order header information.</returns>
        public DataSet GetOrderData(Order order)
        {
            DataSet ds = new DataSet();
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spOrder_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                // Only the Id of the passed order is used; the DataSet holds whatever header rows
                // spOrder_Get returns for it.
                DbCommand.Parameters.AddWithValue("@OrderId", order.Id);

                DbAdapter = new SqlDataAdapter(Database.DbCommand);
                DbAdapter.Fill(ds);

                return ds;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1051;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Retrieves order detail information in a dataset.
        /// </summary>
        /// <param name="order">The order to retrieve information for.</param>
        /// <returns>DataSet containing order detail information.</returns>
        public DataSet GetOrderDetailData(Order order)
        {
            DataSet ds = new DataSet();
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spOrderDetail_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@OrderId", order.Id);

                DbAdapter = new SqlDataAdapter(Database.DbCommand);
                DbAdapter.Fill(ds);

                return ds;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                // Logged under 1051, the same id GetOrderData uses.
                error.Id = 1051;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Voids an entire transaction and restores items back to the product inventory.
        /// </summary>
        /// <param name="orderId">The Id of a transaction to void.</param>
        /// <returns>True if a transaction is voided, false otherwise.</returns>
        public bool VoidTransaction(Guid orderId)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spTransaction_Void", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@OrderId", orderId);
                // The void procedure runs first and stock is restored only afterwards; no
                // transaction joins the two steps.
                DbCommand.ExecuteNonQuery();

                // Detail lines are collected into memory as ProductId;Quantity text so the reader
                // and connection can be closed before UpdateInventoryLevel opens the shared
                // connection again.
                ArrayList List = new ArrayList();

                DbCommand = new SqlCommand("spOrderDetail_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@OrderId", orderId);
                DbReader = DbCommand.ExecuteReader();

                while (DbReader.Read())
                {
                    List.Add(DbReader["ProductId"].ToString() + ";" + DbReader["QuantityOrdered"].ToString());
                }

                DbReader.Close();
                DbConn.Close();

                string ProductId = string.Empty;
                string orderQuantity = string.Empty;

                string val = string.Empty;
                foreach (string s in List)
                {
                    val = s;
                    // Worked example: ABC-1;3 splits at the first semicolon into ProductId ABC-1
                    // and quantity 3, which is added back to stock.
                    ProductId = val.Substring(0, val.IndexOf(";"));
                    val = val.Remove(0, val.IndexOf(";") + 1);
                    orderQuantity = val;
                    // If a quantity is not an integer, int.Parse throws mid-loop: earlier items
                    // are already restocked, later ones are not, and the method returns false
                    // although the void itself has run.
                    UpdateInventoryLevel(ProductId, int.Parse(orderQuantity), true);
                }

                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1063;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Processes a return or refund for a transaction.
        /// </summary>
        public bool RefundTransaction(Guid OrderId, double RefundAmount, bool IsFullRefund)
        {
            if (IsFullRefund)
            {
                // A full refund is handled entirely as a void, which also restocks every item of
                // the order.
                if (VoidTransaction(OrderId))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            try
            {
                DbConn.Open();
                // A partial refund passes only the order id and amount to spOrderDetail_Update;
                // stock is not changed on this path.
                DbCommand = new SqlCommand("spOrderDetail_Update", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@OrderId", OrderId);
                DbCommand.Parameters.AddWithValue("@Refund", RefundAmount);

                // ExecuteReader is used for this write; the reader is never read and ends when the
                // connection closes.
                DbCommand.ExecuteReader();

                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1070;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Retrieves transactions that have occurred since the date 
        /// stored in the Utility class.
        /// </summary>
        /// <returns>The amount of all cash transactions since the stored date.</returns>
        public double? GetDailySalesTotals(string paymentType = null)
        {
            double SalesTotal = 0.0;
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spTransaction_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // The date range comes from Utility.CashDrawerFromDate and CashDrawerToDate, which
                // the caller must set before calling.
                DbCommand.Parameters.AddWithValue("@FromDate", Utility.CashDrawerFromDate);
                DbCommand.Parameters.AddWithValue("@ToDate", Utility.CashDrawerToDate);

                DbReader = DbCommand.ExecuteReader();

                while (DbReader.Read())
                {
                    // With paymentType null every row counts; otherwise the type must match
                    // exactly, case included. Example: rows Cash 10, Card 5 and Cash 2.5 give 17.5
                    // for null and 12.5 for Cash.
                    if (paymentType == null || DbReader["PaymentType"].ToString() == paymentType)
                        SalesTotal += double.Parse(DbReader["Total"].ToString());
                }

                // An empty range returns 0, not null; null means the query or a parse failed.
                return SalesTotal;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1064;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets information about the specific product purchased in an order.
        /// </summary>
        /// <returns>A product instance with complete order information for the product.</returns>
        public Product GetTransactionItem(Guid OrderId, string ProductId)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spTransactionItem_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@OrderId", OrderId);
                DbCommand.Parameters.AddWithValue("@ProductId", ProductId);

                DbReader = DbCommand.ExecuteReader();

                // A matching row gives a fully filled Product including QuantityOrdered and
                // ExtendedPrice; no row gives a blank Product and an error gives null.
                if (DbReader.Read())
                {
                    Product product = new Product();
                    product.Id = new Guid(DbReader["Id"].ToString());
                    product.ProductId = ProductId;
                    product.Description = DbReader["Description"].ToString();
                    product.Description2 = DbReader["Description2"].ToString();
                    product.Cost = double.Parse(DbReader["Cost"].ToString());
                    product.Price = double.Parse(DbReader["Price"].ToString());
                    product.QuantityOnHand = int.Parse(DbReader["QuantityOnHand"].ToString());
                    product.Taxable = bool.Parse(DbReader["Taxable"].ToString());
                    product.Category = DbReader["Category"].ToString();
                    product.Department = DbReader["Department"].ToString();
                    product.Notes = DbReader["Notes"].ToString();
                    product.QuantityOrdered = int.Parse(DbReader["QuantityOrdered"].ToString());
                    product.ExtendedPrice = double.Parse(DbReader["ExtendedPrice"].ToString());

                    return product;
                }
                return new Product();
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1074;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        public bool UpdateOrder(Order order)
        {
            try
            {
                DbConn.Open();
                // Rewrites an existing order: the header is updated, every detail row is removed,
                // and the current order.Items are inserted again, all on one open connection
                // without a transaction.
                DbCommand = new SqlCommand("spOrder_Update", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@OrderId", order.Id);
                DbCommand.Parameters.AddWithValue("@SubTotal", order.SubTotal);
                DbCommand.Parameters.AddWithValue("@Discount", order.Discount.Amount);
                DbCommand.Parameters.AddWithValue("@Tax", order.Tax);
                DbCommand.Parameters.AddWithValue("@Total", order.Total);
                // AmountTendered is sent as order.Total and Change as the text 0.0, whatever
                // values the order object holds.
                DbCommand.Parameters.AddWithValue("@AmountTendered", order.Total);
                DbCommand.Parameters.AddWithValue("@Change", "0.0");

                DbCommand.ExecuteNonQuery();

                // Because rows are removed before the reinsert, a failure during the inserts
                // leaves the order with only the items already written.
                DbCommand = new SqlCommand("spOrderDetail_Remove", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@OrderId", order.Id);
                DbCommand.ExecuteNonQuery();

                DbCommand = new SqlCommand("spOrderDetail_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // Stock is not adjusted here for items added or removed, unlike
                // InsertNewTransaction.
                foreach (Product product in order.Items)
                {
                    DbCommand.Parameters.AddWithValue("@OrderId", order.Id);
                    DbCommand.Parameters.AddWithValue("@ProductId", product.Id);
                    DbCommand.Parameters.AddWithValue("@QuantityOrdered", product.QuantityOrdered);
                    DbCommand.Parameters.AddWithValue("@Price", product.Price);
                    DbCommand.Parameters.AddWithValue("@ExtendedPrice", product.ExtendedPrice);

                    DbCommand.ExecuteNonQuery();

                    DbCommand.Parameters.Clear();
                }
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1073;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }
        #endregion

        #region Reporting
        
        /// <summary>
        /// Gets a list of distinct report types.
        /// </summary>
        /// <returns>List of Strings with report type.</returns>
        public List<string> GetReportTypes()
        {
            List<string> ReportTypes = new List<string>();

            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spReportTypes_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbReader = DbCommand.ExecuteReader();

                while (DbReader.Read())
                {
                    ReportTypes.Add(DbReader["ReportType"].ToString());
                }

                return ReportTypes;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1055;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets a list of distinct reports, based on a report type.
        /// </summary>
        /// <param name="reportType">Type of Report to filter by.</param>
        /// <returns>List of Strings with report description.</returns>
        public List<string> GetReportList(string reportType)
        {
            List<string> ReportList = new List<string>();

            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spReportList_get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                // The value All means no filter: the parameter is left off the call.
                if (reportType != "All")
                {
                    DbCommand.Parameters.AddWithValue("@ReportType", reportType);
                }
                DbReader = DbCommand.ExecuteReader();

                while (DbReader.Read())
                {
                    ReportList.Add(DbReader["ReportDescription"].ToString());
                }

                return ReportList;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1053;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets the command necessary for retrieving a report result set.
        /// </summary>
        /// <param name="reportDescription">The description of the report to retrieve.</param>
        /// <returns>The command to retrieve a report result set.</returns>
        public string GetReportCommand(string reportDescription)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spReport_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@ReportDescription", reportDescription);


                DbReader = DbCommand.ExecuteReader();
                if (DbReader.Read())
                {
                    // The Report column holds the text that GetReportData executes as a stored
                    // procedure name; an unknown description gives an empty string and an error
                    // gives null.
                    return DbReader["Report"].ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1054;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets a report for the specified report name or description.
        /// </summary>
        /// <param name="reportName">The report  to retrieve</param>
        /// <returns>DataSet containing the report data.</returns>
        public DataSet GetReportData(string reportName)
        {
            string report = GetReportCommand(reportName);
            // Only null is treated as failure here; an empty name from an unknown report goes on,
            // executing it fails, and the catch returns null.
            if (report == null)
            {
                return null;
            }

            DataSet ReportDataSet = new DataSet();

            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand(report, DbConn);
                // The looked-up text is executed as a stored procedure name.
                DbCommand.CommandType = CommandType.StoredProcedure;

                // When Utility.CustomerAccount holds an account it is added as @AccountNumber;
                // with an empty account the report runs without that parameter.
                if (Utility.CustomerAccount.Length > 0)
                {
                    DbCommand.Parameters.AddWithValue("@AccountNumber", Utility.CustomerAccount);
                }

                DbAdapter = new SqlDataAdapter(Database.DbCommand);
                DbAdapter.Fill(ReportDataSet);

                return ReportDataSet;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1059;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets a report for the specified report name or description.
        /// </summary>
        /// <param name="reportName">The report  to retrieve</param>
        /// <returns>DataSet containing the report data.</returns>
        public DataSet GetReportData(string reportName, List<Parameter> parms)
        {
            string report = GetReportCommand(reportName);
            if (report == null)
            {
                return null;
            }

            DataSet ReportDataSet = new DataSet();

            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand(report, DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                // Every supplied Parameter is added by its Name and Value as given;
                // Utility.CustomerAccount is not consulted in this overload.
                foreach (Parameter parm in parms)
                {
                    DbCommand.Parameters.AddWithValue(parm.Name, parm.Value);
                }
               

                DbAdapter = new SqlDataAdapter(Database.DbCommand);
                DbAdapter.Fill(ReportDataSet);

                return ReportDataSet;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1059;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Gets a report descriptive title.
        /// </summary>
        /// <param name="reportName">The name of the report to get a title for.</param>
        /// <returns>String containing the report title.</returns>
        public string GetReportTitle(string reportName)
        {
            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spReportTitle_Get", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                DbCommand.Parameters.AddWithValue("@ReportName", reportName);

                DbReader = DbCommand.ExecuteReader();
                if (DbReader.Read())
                {
                    // An unknown report name and an error both give null.
                    return DbReader["ReportTitle"].ToString();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1058;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Saves cash drawer totals for cash drawer reporting.
        /// </summary>
        /// <param name="Totals">An array list of CashDrawerTotal Values.</param>
        /// <returns>True if successfull, false if not.</returns>
        public bool SaveCashDrawerTotals(ArrayList Totals)
        {
            string Description = string.Empty;
            string Sold = string.Empty;

            try
            {
                DbConn.Open();
                DbCommand = new SqlCommand("spCashDrawerTotals_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;
                // Each entry is text of the form Name;Value, and Name is used directly as a
                // parameter name of spCashDrawerTotals_Insert.
                foreach (string val in Totals)
                {
                    Description = val.Substring(0, val.IndexOf(";"));
                    // Removing every occurrence of Name followed by a semicolon leaves just the
                    // value part.
                    Sold = val.Replace(Description + ";", string.Empty);

                    // Quotes, opening parentheses and the %LEAVEOFF marker are stripped before
                    // parsing with the current culture. Example: the entry @Cash;"125.50" becomes
                    // parameter @Cash with value 125.5.
                    DbCommand.Parameters.AddWithValue(Description, double.Parse(Sold.Replace(@"""", string.Empty).Replace(@"(", string.Empty).Replace(@"%LEAVEOFF", string.Empty)));
                }
                // All totals go in one call after the loop, so one malformed entry stops the save
                // before anything is written.
                DbCommand.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1077;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }

        /// <summary>
        /// Takes a transaction from TORVORIX v5.6 and migrates it to the current TORVORIX version.
        /// </summary>
        public bool MigrateTransaction(Order order)
        {
            Guid returnId = Guid.Empty;
            try
            {
                DbConn.Open();
                // Unlike InsertNewTransaction, the invoice number, create date and voided flag
                // come from the caller, shipping is fixed at the text 0.0, and stock is not
                // adjusted afterwards.
                DbCommand = new SqlCommand("spOrder_Migrate", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                DbCommand.Parameters.AddWithValue("@Invoice", order.Invoice);
                DbCommand.Parameters.AddWithValue("@AccountNumber", order.AccountNumber);
                DbCommand.Parameters.AddWithValue("@SubTotal", order.SubTotal);
                DbCommand.Parameters.AddWithValue("@Discount", order.Discount.Amount);
                DbCommand.Parameters.AddWithValue("@Tax", order.Tax);
                DbCommand.Parameters.AddWithValue("@Shipping", "0.0");
                DbCommand.Parameters.AddWithValue("@Total", order.Total);
                DbCommand.Parameters.AddWithValue("@AmountTendered", order.AmountTendered);
                DbCommand.Parameters.AddWithValue("@Change", order.Change);
                DbCommand.Parameters.AddWithValue("@PaymentType", order.PaymentType);
                DbCommand.Parameters.AddWithValue("@AuthorizationNumber", order.AuthorizationNumber);
                DbCommand.Parameters.AddWithValue("@EmployeeId", order.EmployeeId);
                DbCommand.Parameters.AddWithValue("@CreateDate", order.CreateDate);
                DbCommand.Parameters.AddWithValue("@Voided", order.Voided);

                DbReader = DbCommand.ExecuteReader();
                if (DbReader.Read())
                {
                    // The new Id is written into order; no returned row means false before any
                    // detail insert, and the detail loop below mirrors InsertNewTransaction.
                    returnId = new Guid(DbReader["Id"].ToString());
                    order.Id = returnId;
                }
                else
                {
                    return false;
                }

                DbReader.Close();

                DbCommand = new SqlCommand("spOrderDetail_Insert", DbConn);
                DbCommand.CommandType = CommandType.StoredProcedure;

                foreach (Product product in order.Items)
                {

                    DbCommand.Parameters.AddWithValue("@OrderId", returnId);
                    DbCommand.Parameters.AddWithValue("@ProductId", product.Id);
                    DbCommand.Parameters.AddWithValue("@QuantityOrdered", product.QuantityOrdered);
                    DbCommand.Parameters.AddWithValue("@Price", product.Price);
                    DbCommand.Parameters.AddWithValue("@ExtendedPrice", product.ExtendedPrice);

                    DbCommand.ExecuteNonQuery();

                    DbCommand.Parameters.Clear();
                }
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1058;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                DbConn.Close();
            }
        }
        #endregion
        

        #region Application Updates
        public Update UpdateAvailable()
        {
            Update update = new Update();

            try
            {
                // Asks the remote server for the current release of this edition and returns it
                // only when it is newer than the version in the application settings; otherwise a
                // blank Update, and null on error.
                RemoteConnectionString = Utility.RemoteConnectionString;
                RemoteDbConn.Open();
                RemoteDbCommand = new SqlCommand("spVersionInformation_Get", RemoteDbConn);
                RemoteDbCommand.CommandType = CommandType.StoredProcedure;

                // The edition key is Kiosk- or Full- followed by Settings.Country, chosen by
                // whether the version text mentions Kiosk.
                if (Utility.GetVersionInformation().Contains("Kiosk"))
                {
                    RemoteDbCommand.Parameters.AddWithValue("@Type", "Kiosk-" + Settings.Country);
                }
                else
                {
                    RemoteDbCommand.Parameters.AddWithValue("@Type", "Full-" + Settings.Country);
                }

                RemoteDbCommand.Parameters.AddWithValue("@Current", true);

                RemoteDbReader = RemoteDbCommand.ExecuteReader();
                if (RemoteDbReader.Read())
                {
                    update.VersionMajor = int.Parse(RemoteDbReader["VersionMajor"].ToString());
                    update.VersionMinor = int.Parse(RemoteDbReader["VersionMinor"].ToString());
                    update.VersionRevision = int.Parse(RemoteDbReader["VersionRevision"].ToString());
                    update.VersionBuild = int.Parse(RemoteDbReader["VersionBuild"].ToString());
                    update.ReleaseDate = DateTime.Parse(RemoteDbReader["ReleaseDate"].ToString());
                    update.Description = RemoteDbReader["Description"].ToString();
                    update.DownloadLink = RemoteDbReader["DownloadLink"].ToString();
                }
                else
                {
                    // No current release row gives a blank Update, the same result as no newer
                    // version.
                    return update;
                }

                RemoteDbReader.Close();

                if (update.VersionMajor > int.Parse(System.Configuration.ConfigurationSettings.AppSettings["VersionMajor"].ToString()))
                {
                    return update;
                }
                else if (update.VersionMajor < int.Parse(System.Configuration.ConfigurationSettings.AppSettings["VersionMajor"].ToString()))
                {
                    return new Update();
                }
                else if (update.VersionMinor > int.Parse(System.Configuration.ConfigurationSettings.AppSettings["VersionMinor"].ToString()))
                {
                    return update;
                }
                else if (update.VersionMinor < int.Parse(System.Configuration.ConfigurationSettings.AppSettings["VersionMinor"].ToString()))
                {
                    return new Update();
                }
                else if (update.VersionRevision > int.Parse(System.Configuration.ConfigurationSettings.AppSettings["VersionRevision"].ToString()))
                {
                    return update;
                }
                else if (update.VersionRevision < int.Parse(System.Configuration.ConfigurationSettings.AppSettings["VersionRevision"].ToString()))
                {
                    return new Update();
                }
                else if (update.VersionBuild > int.Parse(System.Configuration.ConfigurationSettings.AppSettings["VersionBuild"].ToString()))
                {
                    return update;
                }
                else
                {
                    // Equal versions and a remote build older than the local one both end here
                    // with a blank Update.
                    return new Update();
                }
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1065;
                error.Message = "Version Check Error: " + ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return null;
            }
            finally
            {
                RemoteDbConn.Close();
            }
        }

        /// <summary>
        /// Sends a notification for new companies that install the software.
        /// </summary>
        /// <param name="company">The company information to send.</param>
        public void SendInternalNotification(Company company)
        {
            try
            {
                // Sends the company name, email and phone to the remote server; every failure is
                // swallowed without logging, so the caller gets no signal either way.
                RemoteConnectionString = Utility.RemoteConnectionString;
                RemoteDbConn.Open();
                RemoteDbCommand = new SqlCommand("spNewCompanyNotification_Process", RemoteDbConn);
                RemoteDbCommand.CommandType = CommandType.StoredProcedure;
                RemoteDbCommand.Parameters.AddWithValue("@Name", company.Name);
                RemoteDbCommand.Parameters.AddWithValue("@Email", company.Email);
                RemoteDbCommand.Parameters.AddWithValue("@Phone", company.Phone);

                RemoteDbCommand.ExecuteReader();
            }
            catch
            {

            }
            finally
            {
                RemoteDbConn.Close();
            }
        }

        /// <summary>
        /// Updates an online instance of the software.
        /// </summary>
        public void UpdateOnlineInstance()
        {
            // Each key starts empty and stays empty when its file is missing, so the remote update
            // still runs with an empty value for it.
            string ProductKey = string.Empty;
            string LicenseKey = string.Empty;
            string RegistrationKey = string.Empty;

            // The files are read outside the try, so an I/O or decryption error here reaches the
            // caller instead of being swallowed like the remote errors below.
            if(System.IO.File.Exists(Utility.ProductKeyFile))
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(Utility.ProductKeyFile);
                // Only the first line is read and decrypted with Utility.UtilityKey, the key
                // RestoreDatabase uses when it writes these files.
                ProductKey = Utility.Encryption.Decrypt(reader.ReadLine(), Utility.UtilityKey);
                reader.Close();
                reader.Dispose();
            }

            if (System.IO.File.Exists(Utility.LicenseFile))
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(Utility.LicenseFile);
                LicenseKey = Utility.Encryption.Decrypt(reader.ReadLine(), Utility.UtilityKey);
                reader.Close();
                reader.Dispose();
            }

            if (System.IO.File.Exists(Utility.RegistrationFile))
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(Utility.RegistrationFile);
                RegistrationKey = Utility.Encryption.Decrypt(reader.ReadLine(), Utility.UtilityKey);
                reader.Close();
                reader.Dispose();
            }

            try
            {
                RemoteConnectionString = Utility.RemoteConnectionString;
                RemoteDbConn.Open();
                RemoteDbCommand = new SqlCommand("spCompanyData_Update", RemoteDbConn);
                RemoteDbCommand.CommandType = CommandType.StoredProcedure;
                // Company name and email come from Settings, not from the database.
                RemoteDbCommand.Parameters.AddWithValue("@Company", Settings.Name);
                RemoteDbCommand.Parameters.AddWithValue("@Email", Settings.Email);
                RemoteDbCommand.Parameters.AddWithValue("@ProductKey", ProductKey);
                RemoteDbCommand.Parameters.AddWithValue("@License", LicenseKey);
                RemoteDbCommand.Parameters.AddWithValue("@Registration", RegistrationKey);
                // The version text is GetVersionInformation with its fixed product prefix and the
                // words Os and Kiosk removed.
                RemoteDbCommand.Parameters.AddWithValue("@Version",
                    Utility.GetVersionInformation().Replace("EZ Retail POS v", string.Empty).Replace("Os ", string.Empty).Replace("Kiosk ", string.Empty));

                // The row count is ignored, and any remote failure is swallowed by the empty
                // catch.
                RemoteDbCommand.ExecuteNonQuery();
            }
            catch
            {

            }
            finally
            {
                RemoteDbConn.Close();
            }
        }
        #endregion
    }
}
