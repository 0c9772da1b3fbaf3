/*
 * Creates, upgrades, backs up and restores the SQL Server database through one DataAccess whose
 * connection and command each method rebinds, opens and closes. CreateLocalSqlDatabase targets
 * this machine's SQLEXPRESS instance, and ConfigureRemoteDatabase builds a connection from the
 * encrypted properties; both then call ExecuteSqlStatement, which runs the schema and table
 * scripts. BackupDatabase writes table data and license lines to a temporary .ezbak file and
 * encrypts it to the given path. RestoreDatabase decrypts a downloaded or local backup into
 * tmp.ezbak and hands it to DataAccess.RestoreDatabase.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Management;
using System.Xml;

using TORVORIX.Common;
using TORVORIX.Data;
using TORVORIX.Business.TORVORIXOnlineBackupService;

namespace TORVORIX.Business
{
    public class DatabaseManager
    {
        /// <summary>
        /// When true, ConfigureRemoteDatabase connects to a non-server target with Windows
        /// authentication and ignores UserName and Password.
        /// </summary>
        private bool _trustedConnection;
        /// <summary>
        /// In Server mode, true connects to Utility.DataSource with Windows authentication instead
        /// of Server. It also lets ExecuteSqlStatement run the schema script and CREATE DATABASE.
        /// </summary>
        private bool _isServer;
        /// <summary>
        /// Every method here uses this DataAccess. Its DbConn and DbCommand are replaced or
        /// reconfigured per call, so one call's settings carry into the next.
        /// </summary>
        private DataAccess _dataAccess = new DataAccess();
        /// <summary>
        /// Server, user name, password, database name and type are kept encrypted;
        /// ConfigureRemoteDatabase decrypts them with Utility.UtilityKey when it uses them.
        /// </summary>
        private string _server = string.Empty;
        private string _userName = string.Empty;
        private string _password = string.Empty;
        private string _databaseName = string.Empty;
        private string _databaseType = string.Empty;
        private string _database = string.Empty;
        /// <summary>
        /// Allows one retry of ExecuteSqlStatement after a failed setup that had created the
        /// database. It is cleared before the retry and never set back, so each manager retries at
        /// most once.
        /// </summary>
        private bool SQLExpress = true;

        public DatabaseManager() { }

        /// <summary>
        /// Encrypted server name, used as the data source only in Server mode when IsServer is
        /// false.
        /// </summary>
        public string Server
        {
            get
            {
                return _server;
            }
            set
            {
                _server = value;
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        public bool TrustedConnection
        {
            get
            {
                return _trustedConnection;
            }
            set
            {
                _trustedConnection = value;
            }
        }

        public string DatabaseName
        {
            get
            {
                return _databaseName;
            }
            set
            {
                _databaseName = value;
            }
        }

        /// <summary>
        /// Encrypted mode name; once decrypted, ConfigureRemoteDatabase acts only on Server or
        /// Backup.
        /// </summary>
        public string DatabaseType
        {
            get
            {
                return _databaseType;
            }
            set
            {
                _databaseType = value;
            }
        }

        public bool IsServer
        {
            get
            {
                return _isServer;
            }
            set
            {
                _isServer = value;
            }
        }

        #region " Public Methods "

        /// <summary>
        /// Creates a new local MSSql Express database using the necessary schema.
        /// </summary>
        /// <returns>true if it was successful</returns>
        public bool CreateLocalSqlDatabase()
        {
            // Local uses this machine's SQLEXPRESS instance; any other Utility.DatabaseType defers
            // to ConfigureRemoteDatabase and returns its result.
            if (Utility.DatabaseType == "Local")
            {
                // Both DbConn and the global Utility.ConnectionString point at master on
                // SQLEXPRESS with Windows authentication. ExecuteSqlStatement opens the first for
                // the schema script and reconnects with the second for the table script.
                _dataAccess.DbConn = new SqlConnection(@"Data Source=" + Environment.MachineName + @"\SQLEXPRESS;Initial Catalog=master;Connect Timeout=20;Integrated Security=True;");
                Utility.ConnectionString = @"Data Source=" + Environment.MachineName + @"\SQLEXPRESS;Initial Catalog=master;Connect Timeout=20;Integrated Security=SSPI;";
                if (ExecuteSqlStatement())
                {
                    try
                    {
                        // Old backups are removed recursively after a successful setup. A failure,
                        // such as the folder not existing, is only logged and does not change the
                        // result.
                        System.IO.Directory.Delete(Utility.AppFolderPath + @"Backups", true);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(@"Failed to delete backups folder: " + ex.Message);
                    }

                    FileInfo backUpConfigFile = new FileInfo(Utility.BackupConfigurationFile);
                    // Windows refuses to overwrite a hidden file with FileMode.Create, so the
                    // hidden bit is cleared before Save. Setting Normal also clears every other
                    // attribute on the file.
                    if ((backUpConfigFile.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    {
                        backUpConfigFile.Attributes = FileAttributes.Normal;
                    }

                    XmlDocument xDoc = new XmlDocument();
                    xDoc.Load(Utility.BackupConfigurationFile);
                    // Only children of top-level nodes are visited, so a LastRestored element is
                    // updated only if it sits directly under the root. Each match gets the
                    // encrypted text Local.
                    foreach (XmlNode xRoot in xDoc.ChildNodes)
                    {
                        foreach (XmlNode xChild in xRoot.ChildNodes)
                        {
                            switch (xChild.Name)
                            {
                                case "LastRestored":
                                    xChild.InnerText = Utility.Encryption.Encrypt("Local", Utility.UtilityKey);
                                    break;
                            }
                        }
                    }
                    xDoc.Save(Utility.BackupConfigurationFile);

                    return true;
                }
                else
                {
                    // Setup failed; the backups folder and configuration file are left untouched.
                    return false;
                }
            }
            else
            {
                return ConfigureRemoteDatabase();
            }
        }

        /// <summary>
        /// Runs setup in up to three stages and returns true only if all of them finish. When
        /// local, IsServer or Utility.CreateDatabaseFile, it runs Express POS Database.sql on the
        /// current DbConn and creates TORVORIXData. It then reconnects with
        /// Utility.ConnectionString, runs the edited Express POS Local Database.txt as one batch
        /// and inserts the blank Emails row. Finally it runs each usable line of
        /// PreTransactions.txt when that file exists.
        /// </summary>
        private bool ExecuteSqlStatement()
        {
            Log.Write(@"The Application Folder: " + Utility.AppFolderPath);
            // The schema script must exist even when stage one is skipped. Without it the method
            // logs error 10001 and returns false before any connection is opened.
            if (File.Exists(Utility.AppFolderPath + @"Express POS Database.sql"))
            {
                // Set only after CREATE DATABASE succeeds, so the catch drops TORVORIXData only
                // when this call made it. An earlier failure, including the database already
                // existing, leaves it alone.
                bool created = false;
                StreamReader sr = null;
                StreamReader sr1 = null;
                try
                {
                    string s = string.Empty;

                    if (Utility.DatabaseType == "Local" || IsServer || Utility.CreateDatabaseFile)
                    {
                        Log.Write(@"Connection string: " + HidePassword(_dataAccess.DbConn.ConnectionString));
                        sr = new StreamReader(Utility.AppFolderPath + @"Express POS Database.sql");

                        _dataAccess.DbConn.Open();
                        _dataAccess.DbCommand = new SqlCommand();
                        _dataAccess.DbCommand.Connection = _dataAccess.DbConn;
                        // The whole file is sent as one batch, so it cannot hold GO separators,
                        // which SqlClient does not understand.
                        _dataAccess.DbCommand.CommandText = sr.ReadToEnd();

                        _dataAccess.DbCommand.ExecuteNonQuery();
                        sr.Close();

                        Log.Write(@"Create the database");
                        // If TORVORIXData already exists this throws, created stays false, and the
                        // method returns false without dropping anything.
                        _dataAccess.DbCommand.CommandText = @"CREATE DATABASE TORVORIXData";
                        _dataAccess.DbCommand.ExecuteNonQuery();
                        created = true;
                    }

                    Log.Write(@"Create the tables");
                    Log.Write(@"Data source: " + HidePassword(Utility.ConnectionString));
                    // Closing and reopening with Utility.ConnectionString moves stage two onto the
                    // configured target. DbCommand is rebound because DbConn may have been
                    // replaced since the command was made, as the Backup branch of
                    // ConfigureRemoteDatabase does.
                    _dataAccess.DbConn.Close();
                    _dataAccess.DbConn.ConnectionString = Utility.ConnectionString;
                    _dataAccess.DbConn.Open();
                    _dataAccess.DbCommand.Connection = _dataAccess.DbConn;
                    Log.Write(@"Reading the local db file");
                    sr1 = new StreamReader(Utility.AppFolderPath + @"Express POS Local Database.txt");
                    // Edits run in order: the quoted 'localdata' becomes a semicolon, joe' is
                    // removed, the COLLATE clause is removed, and each CRLF becomes a space.
                    // Because the script ends up on one line, a -- comment in it would swallow
                    // everything after it.
                    _dataAccess.DbCommand.CommandText = sr1.ReadToEnd().Replace(@"'localdata'", @";")
                        .Replace("joe'", string.Empty)
                        .Replace(", COLLATE SQL_Latin1_General_Cp1_CI_AS", string.Empty)
                        .Replace("\r\n", @" ");
                    _dataAccess.DbCommand.ExecuteNonQuery();
                    sr1.Close();

                    Log.Write(@"Insert Emails in the database");
                    // The VALUES list is positional with no column list, so Emails must have
                    // exactly nine insertable columns in this order: a number 0, then eight empty
                    // strings.
                    _dataAccess.DbCommand.CommandText = "INSERT INTO Emails VALUES(0,'','','','','','','','')";
                    _dataAccess.DbCommand.ExecuteNonQuery();

                    if (File.Exists(Utility.AppFolderPath + @"PreTransactions.txt"))
                    {
                        sr1 = new StreamReader(Utility.AppFolderPath + @"PreTransactions.txt");

                        while (!sr1.EndOfStream)
                        {
                            s = sr1.ReadLine();

                            // When upgrading, lines mentioning Receipt or Property Link Roll are
                            // blanked so the next check skips them; for example, a line containing
                            // Receipt Printer is not executed.
                            if (Utility.IsUpgrading == true)
                            {
                                if (s.Contains(@"Receipt") ||
                                    s.Contains(@"Property Link Roll"))
                                {
                                    s = string.Empty;
                                }
                            }
                            // Each remaining line is executed on its own, so every statement in
                            // PreTransactions.txt must fit on one line. Blank lines and lines
                            // starting with -- are skipped.
                            if (s.Length > 0 && !s.StartsWith("--"))
                            {
                                Log.Write(@"Completing the local database setup");
                                _dataAccess.DbCommand.Connection = _dataAccess.DbConn;
                                _dataAccess.DbCommand.CommandText = s;
                                _dataAccess.DbCommand.ExecuteNonQuery();
                            }
                        }
                        sr1.Close();
                        sr1.Dispose();
                    }

                    Log.Write(@"Complete successfully execute the database schema");
                    return true;
                }
                catch (Exception ex)
                {
                    Error error = new Error();
                    error.Id = 10001;
                    error.Message = @"Failed creating local database: " + ex.Message;
                    error.Type = ex.GetType().ToString();
                    error.WriteErrrorLog(error);

                    // Only a database that this setup created is dropped (on its own server), never one that was there before
                    if (created && _dataAccess.DbConn.State == ConnectionState.Open)
                    {
                        _dataAccess.DbConn.Close();
                        // A database cannot be dropped while in use, so this reconnects to master
                        // on the same server. It keeps the server and credentials from
                        // Utility.ConnectionString and changes only the catalog.
                        _dataAccess.DbConn = new SqlConnection(new SqlConnectionStringBuilder(Utility.ConnectionString) { InitialCatalog = "master" }.ConnectionString);
                        _dataAccess.DbConn.Open();
                        _dataAccess.DbCommand = new SqlCommand("DROP DATABASE TORVORIXData", _dataAccess.DbConn);
                        _dataAccess.DbCommand.CommandType = CommandType.Text;
                        _dataAccess.DbCommand.ExecuteNonQuery();

                        // Trace: the first run fails after the create, drops the database, flips
                        // SQLExpress to false and recurses. If the retry also fails after its
                        // create, it drops again and returns false because the flag is now false,
                        // and the outer call then returns false too.
                        if (SQLExpress)
                        {
                            SQLExpress = false;
                            _dataAccess.DbConn.Close();

                            if (ExecuteSqlStatement())
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                finally
                {
                    // Runs on every return path, including after the retry, so readers and the
                    // connection are closed whichever stage failed. Closing an already closed
                    // reader or connection is harmless.
                    if (sr != null) sr.Close();
                    if (sr1 != null) sr1.Close();
                    _dataAccess.DbConn.Close();
                }
            }
            else
            {
                Error error = new Error();
                error.Id = 10001;
                error.Message = @"Failed creating local database: Express POS Database.sql does not exist";
                error.Type = "System.IO.FileNotFoundException";
                error.WriteErrrorLog(error);
                return false;
            }
        }

        /// <summary>
        /// Masks the password for log lines: Data Source=s;User ID=u;Password=p comes back as Data
        /// Source=s;User ID=u;Password=*****. Strings without a password are only re-serialized,
        /// and a string the builder cannot parse yields an empty string, so logging never throws.
        /// </summary>
        private static string HidePassword(string connectionString)
        {
            try
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                if (!string.IsNullOrEmpty(builder.Password))
                {
                    builder.Password = "*****";
                }
                return builder.ConnectionString;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Decrypts DatabaseType and builds the connection for it. Server sets the connection
        /// string on the existing DbConn, and Backup replaces DbConn with one to Utility.DataSource
        /// with no catalog. Either branch then ends in ExecuteSqlStatement, while any other value
        /// returns false without touching the database.
        /// </summary>
        public bool ConfigureRemoteDatabase()
        {
            switch (Utility.Encryption.Decrypt(DatabaseType, Utility.UtilityKey))
            {
                case "Server":
                    if (IsServer)
                    {
                        // On the server machine itself, this uses Utility.DataSource, the
                        // decrypted database name as catalog, and the current Windows account.
                        _dataAccess.DbConn.ConnectionString = @"Data Source=" + Utility.DataSource +
                                ";Initial Catalog=" + Utility.Encryption.Decrypt(DatabaseName, Utility.UtilityKey) + ";Integrated Security=True;";
                        return ExecuteSqlStatement();
                    }
                    else
                    {
                        if (TrustedConnection)
                        {
                            _dataAccess.DbConn.ConnectionString = @"Data Source=" + Utility.Encryption.Decrypt(Server, Utility.UtilityKey) + 
                                    ";Initial Catalog=" + Utility.Encryption.Decrypt(DatabaseName, Utility.UtilityKey) + ";Integrated Security=True";
                        }
                        else
                        {
                            // The builder quotes values as needed, so a decrypted password
                            // containing ; or = still yields a valid connection string.
                            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                            builder.DataSource = Utility.Encryption.Decrypt(Server, Utility.UtilityKey);
                            builder.InitialCatalog = Utility.Encryption.Decrypt(DatabaseName, Utility.UtilityKey);
                            builder.UserID = Utility.Encryption.Decrypt(UserName, Utility.UtilityKey);
                            builder.Password = Utility.Encryption.Decrypt(Password, Utility.UtilityKey);
                            _dataAccess.DbConn.ConnectionString = builder.ConnectionString;
                        }
                        return ExecuteSqlStatement();
                    }
                    case "Backup":
                        // No catalog is given, so the schema script runs in the login's default
                        // database.
                        _dataAccess.DbConn = new SqlConnection(@"Data Source=" + Utility.DataSource + @";Connect Timeout=20;Integrated Security=True;");
                        return ExecuteSqlStatement();
            }
            return false;
        }

        /// <summary>
        /// Uses WMI in the root\microsoft\sqlserver namespace. Each service access point whose
        /// ServiceName is MSSQLSERVER and SystemCreationClassName is ROOT\Microsoft\SqlServer gets
        /// InstallServices and marks success. Only if one matched, the MSSQLSERVER service with
        /// SQLServiceType 1 gets ChangeStartMode when its StartMode is not 1, and is then started.
        /// Other MSSQLSERVER services start only when their StartMode is 1.
        /// </summary>
        private bool Prerequisites()
        {
            bool success = false;
            try
            {
                ManagementScope oMs = new ManagementScope(@"\root\microsoft\sqlserver");
                ManagementClass getSqlEngine = new ManagementClass(oMs, new ManagementPath("SqlService"), null);
                ManagementClass sqlInstance = new ManagementClass(oMs, new ManagementPath("CIM_ServiceAccessPoint"), null);

                getSqlEngine.Get();
                sqlInstance.Get();

                foreach (ManagementObject instanceName in sqlInstance.GetInstances())
                {
                    instanceName.Get();
                    if (((string)instanceName.GetPropertyValue(@"ServiceName")) == @"MSSQLSERVER" &&
                        ((string)instanceName.GetPropertyValue(@"SystemCreationClassName")) == @"ROOT\Microsoft\SqlServer")
                    {
                        instanceName.InvokeMethod(@"InstallServices", null);
                        success = true;
                    }
                }

                if (success)
                {
                    foreach (ManagementObject instance in getSqlEngine.GetInstances())
                    {
                        if ((((uint)instance.GetPropertyValue("SQLServiceType")) == 1) &&
                            instance.GetPropertyValue("ServiceName").ToString().ToUpper() == @"MSSQLSERVER")
                        {
                            instance.Get();
                            if (((uint)instance.GetPropertyValue("StartMode")) != 1)
                            {
                                instance.InvokeMethod("ChangeStartMode", null);
                            }
                            instance.InvokeMethod("StartService", null);
                        }
                        else if (instance.GetPropertyValue("ServiceName").ToString().ToUpper() == @"MSSQLSERVER")
                        {
                            instance.Get();
                            if (((uint)instance.GetPropertyValue("StartMode")) == 1)
                            {
                                instance.InvokeMethod("StartService", null);
                            }
                        }
                    }
                    // Return values of the invoked WMI methods are not checked, so true means an
                    // access point matched and no call threw.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any WMI error, such as the namespace being absent, is logged as error 1012 and
                // reported as false.
                Error error = new Error();
                error.Id = 1012;
                error.Message = @"A prerequisite failed.  Please make sure SQL Server is installed for local databases: " + ex.Message;
                error.Type = @"Prerequisites";
                error.WriteErrrorLog(error);
                return false;
            }
        }

        /// <summary>
        /// Builds a plain temporary file at path.ezbak, encrypts it into path with no extension
        /// added, and deletes the temporary file. If the table or column lists cannot be read, it
        /// removes the temporary file and returns false.
        /// </summary>
        public bool BackupDatabase(string path)
        {
            // Create a file to store the backup.
            StreamWriter sw = new StreamWriter(path + @".ezbak", false);

            // Get database table names.
            DataTable dtTables = _dataAccess.GetDatabaseTables();
            List<string> tables = new List<string>();
            // A null table list means the schema read failed; the just-created empty file is
            // closed and deleted.
            if (dtTables == null)
            {
                sw.Close();
                File.Delete(path + @".ezbak");
                return false;
            }

            // The third column of each row is taken as the table name; sysdiagrams is left out.
            foreach (DataRow dr in dtTables.Rows)
            {
                if (dr[2].ToString() != @"sysdiagrams")
                {
                    tables.Add(dr[2].ToString());
                }
            }

            // One list is reused for every table, and dbBackup.Columns refers to the same object.
            // The table data must therefore be written before columns.Clear() at the end of each
            // pass.
            List<string> columns = new List<string>();
            foreach (string tableName in tables)
            {
                // Get columns for this table.
                DataTable dtColumns = _dataAccess.GetTableColumns(tableName);
                if (dtColumns == null)
                {
                    sw.Close();
                    File.Delete(path + @".ezbak");
                    return false;
                }
                    
                foreach (DataRow dr in dtColumns.Rows)
                {
                    // The fourth column of each row is taken as the column name.
                    columns.Add(dr[3].ToString());
                }

                DatabaseBackup dbBackup = new DatabaseBackup();
                dbBackup.TableName = tableName;
                dbBackup.Columns = columns;

                // Identity insert is the only thing we need to take care of.
                sw.Write(@"--Table: " + tableName + Environment.NewLine);
                sw.Flush();
                
                // For tblOrderNumbers the output is the --Table header, SET IDENTITY_INSERT
                // tblOrderNumbers ON, the data, then SET IDENTITY_INSERT tblOrderNumbers OFF.
                // Other tables get only the header and their data.
                if (tableName == @"tblOrderNumbers")
                {
                    sw.Write(@"SET IDENTITY_INSERT " + tableName + @" ON" + Environment.NewLine);
                    sw.Flush();
                    sw.Write(_dataAccess.GetBackupTableData(dbBackup));
                    sw.Flush();
                    sw.Write(@"SET IDENTITY_INSERT " + tableName + @" OFF" + Environment.NewLine);
                }
                else
                {
                    sw.Write(_dataAccess.GetBackupTableData(dbBackup));
                }
                sw.Flush();
                columns.Clear();
            }

            // The product key file must exist; registration and license lines are added only when
            // those files exist. Each line is a fixed marker followed by the decrypted first line
            // of its file.
            StreamReader sr = new StreamReader(Utility.ProductKeyFile);
            sw.Write(@"EZRPOSPRODUCTKEY" + Utility.Encryption.Decrypt(sr.ReadLine(), Utility.UtilityKey) + Environment.NewLine);
            sr.Close();

            if (File.Exists(Utility.RegistrationFile))
            { 
                sr = new StreamReader(Utility.RegistrationFile);
                sw.Write(@"EZRPOSREGISTRATION" + Utility.Encryption.Decrypt(sr.ReadLine(), Utility.UtilityKey) + Environment.NewLine);
                sr.Close();
            }

            if (File.Exists(Utility.LicenseFile))
            {
                sr = new StreamReader(Utility.LicenseFile);
                sw.Write(@"EZRPOSLICENSE" + Utility.Encryption.Decrypt(sr.ReadLine(), Utility.UtilityKey) + Environment.NewLine);
                sr.Close();
            }

            sw.Close();
            sw.Dispose();
            
            // The decrypted values written above are in plain text only in the temporary file,
            // which is encrypted into path and then deleted.
            Utility.Encryption.Encrypt(path + @".ezbak", path, Utility.UtilityKey);
            File.Delete(path + @".ezbak");
            
            return true;
        }

        /// <summary>
        /// Both branches end the same way: the backup is decrypted into tmp.ezbak,
        /// Utility.RestoreDatabasePath is pointed at it, and DataAccess.RestoreDatabase does the
        /// load. Online, the decrypted License and ProductKey settings request
        /// Utility.RestoreFromOnlineFileName from the backup service. Locally, the file already
        /// named by RestoreDatabasePath is decrypted.
        /// </summary>
        public bool RestoreDatabase()
        {
            if (Utility.RestoreFromOnline)
            {
                string License = Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting(@"License"), Utility.UtilityKey);
                string ProductKey = Utility.Encryption.Decrypt(Utility.GetSingleConfigurationSetting(@"ProductKey"), Utility.UtilityKey);
                Service1 srv = new Service1();
                byte[] results = srv.RestoreData(License, ProductKey, Utility.RestoreFromOnlineFileName);
                // Null bytes mean the service returned no backup; the user-facing
                // Utility.ErrorMessage is set and false returned.
                if (results != null)
                {
                    try
                    {
                        // The downloaded bytes are written to restore3.ezef, replacing any earlier
                        // copy, so they can be decrypted file to file.
                        using (BinaryWriter writer = new BinaryWriter(File.Open(Utility.AppFolderPath + @"restore3.ezef", FileMode.Create, FileAccess.ReadWrite)))
                        {
                            writer.Write(results);
                            writer.Close();
                        }
                        Utility.Encryption.Decrypt(Utility.AppFolderPath + @"restore3.ezef", Utility.AppFolderPath + @"tmp.ezbak", Utility.UtilityKey);
                        Utility.RestoreDatabasePath = Utility.AppFolderPath + @"tmp.ezbak";
                        return _dataAccess.RestoreDatabase();
                    }
                    catch (Exception ex)
                    {
                        Utility.ErrorMessage = @"We encountered an issue while trying to restore your progress.  Please try back later.";
                        Log.Write(@"Database Restore Error: " + Environment.NewLine + ex.Message);
                        return false;
                    }
                }
                else
                {
                    Utility.ErrorMessage = @"We encountered an issue while trying to restore your progress.  Please try back later.";
                    Log.Write(@"Failed getting restore file.  You don't have anything saved online.");
                    return false;
                }
            }
            else
            {
                try
                {
                    // The decryption reads the current RestoreDatabasePath before it is
                    // overwritten below, so these two steps must stay in this order. A failure
                    // here is only logged and leaves Utility.ErrorMessage unchanged.
                    Utility.Encryption.Decrypt(Utility.RestoreDatabasePath, Utility.AppFolderPath + @"tmp.ezbak", Utility.UtilityKey);
                }
                catch (Exception ex)
                {
                    Log.Write(@"Database Restore Error: " + Environment.NewLine + ex.Message);
                    return false;
                }
                Utility.RestoreDatabasePath = Utility.AppFolderPath + @"tmp.ezbak";
                return _dataAccess.RestoreDatabase();
            }
        }

        public bool ResetDatabase()
        {
            return _dataAccess.ResetDatabase();
        }

        /// <summary>
        ///   Returns a string array list of all the available backups on the server.
        /// </summary>
        /// <returns>String array list of backups.</returns>
        public string[] GetAvailableOnlineBackups()
        {
            return _dataAccess.GetAvailableOnlineBackups();
        }

        /// <summary>
        /// Updates the database code.
        /// </summary>
        /// <returns>True when every upgrade was applied.</returns>
        public bool UpdateDatabaseCode()
        {
            // Statements run in this order on one open connection with no transaction. The first
            // one that throws stops the rest, logs error 1059 and returns false, while those
            // already run stay applied.
            try
            {
                _dataAccess.DbConn.Open();
                _dataAccess.DbCommand = new SqlCommand(DatabaseQueries.UPGRADE, _dataAccess.DbConn);
                _dataAccess.DbCommand.CommandType = CommandType.Text;
                _dataAccess.DbCommand.ExecuteNonQuery();
                _dataAccess.DbCommand = new SqlCommand(DatabaseQueries.UPGRADE_DISCOUNT, _dataAccess.DbConn);
                _dataAccess.DbCommand.CommandType = CommandType.Text;
                _dataAccess.DbCommand.ExecuteNonQuery();
                // COL_LENGTH returns NULL only when the column is missing, so the column is added
                // once. NOT NULL DEFAULT 0 gives existing rows the value 0.
                _dataAccess.DbCommand = new SqlCommand("IF COL_LENGTH(N'Transactions', N'TaxRate') IS NULL ALTER TABLE Transactions ADD TaxRate Float NOT NULL DEFAULT 0", _dataAccess.DbConn);
                _dataAccess.DbCommand.CommandType = CommandType.Text;
                _dataAccess.DbCommand.ExecuteNonQuery();

                _dataAccess.DbCommand = new SqlCommand("ALTER TABLE TaxRates ALTER COLUMN Name Nvarchar(max)", _dataAccess.DbConn);
                _dataAccess.DbCommand.CommandType = CommandType.Text;
                _dataAccess.DbCommand.ExecuteNonQuery();

                // SmallMoney holds -214,748.3648 to 214,748.3647. A stored value outside that
                // range, such as 300000, makes this ALTER fail and skips the later conversions.
                _dataAccess.DbCommand = new SqlCommand("ALTER TABLE TransactionDetails ALTER COLUMN UnitCost SmallMoney", _dataAccess.DbConn);
                _dataAccess.DbCommand.CommandType = CommandType.Text;
                _dataAccess.DbCommand.ExecuteNonQuery();

                _dataAccess.DbCommand = new SqlCommand("ALTER TABLE TransactionDetails ALTER COLUMN UnitPrice SmallMoney", _dataAccess.DbConn);
                _dataAccess.DbCommand.CommandType = CommandType.Text;
                _dataAccess.DbCommand.ExecuteNonQuery();

                _dataAccess.DbCommand = new SqlCommand("ALTER TABLE TransactionDetails ALTER COLUMN RetailPrice SmallMoney", _dataAccess.DbConn);
                _dataAccess.DbCommand.CommandType = CommandType.Text;
                _dataAccess.DbCommand.ExecuteNonQuery();

                _dataAccess.DbCommand = new SqlCommand("ALTER TABLE Products ALTER COLUMN UnitCost SmallMoney", _dataAccess.DbConn);
                _dataAccess.DbCommand.CommandType = CommandType.Text;
                _dataAccess.DbCommand.ExecuteNonQuery();

                _dataAccess.DbCommand = new SqlCommand("ALTER TABLE Products ALTER COLUMN UnitPrice SmallMoney", _dataAccess.DbConn);
                _dataAccess.DbCommand.CommandType = CommandType.Text;
                _dataAccess.DbCommand.ExecuteNonQuery();

                _dataAccess.DbCommand = new SqlCommand("ALTER TABLE Products ALTER COLUMN RetailPrice SmallMoney", _dataAccess.DbConn);
                _dataAccess.DbCommand.CommandType = CommandType.Text;
                _dataAccess.DbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1059;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
            finally
            {
                _dataAccess.DbConn.Close();
            }
        }

        public void UpdateOnlineInstance()
        {
            _dataAccess.UpdateOnlineInstance();
        }

        /// <summary>
        /// Runs any text as a non-query on a freshly opened connection and ignores the row count.
        /// Success returns an empty string; failure logs error 1085 and returns the exception
        /// message, so callers test for an empty result.
        /// </summary>
        public string ExecuteSql(string Command)
        {
            try
            {
                _dataAccess.DbConn.Open();
                _dataAccess.DbCommand = new SqlCommand(Command, _dataAccess.DbConn);
                _dataAccess.DbCommand.CommandType = CommandType.Text;
                _dataAccess.DbCommand.ExecuteNonQuery();
                return string.Empty;
            }
            catch (Exception ex)
            {
                Error error = new Error();
                error.Id = 1085;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return ex.Message;
            }
            finally
            {
                _dataAccess.DbConn.Close();
            }
        }
        #endregion
    }
}
