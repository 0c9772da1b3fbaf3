/*
 * Holds the application's shared state and its access to settings. Most settings live in an XML
 * file in the application folder, which GetSingleConfigurationSetting and
 * SetSingleConfigurationSetting load on every call. Many properties are thin views over single
 * keys of that file, and a few values come from the app.config instead. ConnectionString builds
 * the database connection from four encrypted keys unless a value was set for the session.
 * Registration files sit in a per-user folder that is created on demand, and the session
 * properties carry state from one form to the next.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Win32;

namespace TORVORIX.Common
{
    /// <summary>
    /// Application wide settings, file locations and the state the forms share.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// The key every licence file and encrypted setting of the application is protected with.
        /// </summary>
        public const string UtilityKey = "YOUR_ENCRYPTION_KEY";

        /// <summary>
        /// Number of sales a trial copy may make.
        /// </summary>
        public const int TrialTransactions = 100;

        /// <summary>
        /// Empty means that ConnectionString is built from the settings file; the property's setter
        /// stores a session value here.
        /// </summary>
        private static string _connectionString = string.Empty;
        /// <summary>
        /// Null until CreateDatabaseFile is assigned; after that the assigned value wins over the
        /// settings file for the rest of the process.
        /// </summary>
        private static bool? _createDatabaseFile;

        public static List<Product> refundTransactionItems = new List<Product>();
        /// <summary>
        /// Read once, when the class is first initialised; only the exact text "True" counts.
        /// </summary>
        public static bool firstTimeRun = GetSingleConfigurationSetting("FirstRun") == "True";

        #region File Locations

        /// <summary>
        /// The folder the application runs from, with its trailing separator.
        /// </summary>
        public static string AppFolderPath
        {
            get
            {
                string folder = AppDomain.CurrentDomain.BaseDirectory;
                // The separator is added only when it is missing, so file names can be appended
                // directly.
                return folder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? folder : folder + Path.DirectorySeparatorChar;
            }
        }

        public static string SettingsFile
        {
            get { return AppFolderPath + "AppSettings.xml"; }
        }

        public static string BackupConfigurationFile
        {
            get { return AppFolderPath + "BackupSettings.xml"; }
        }

        /// <summary>
        /// The edition file the installer left in the application folder.
        /// </summary>
        public static string ConfigurationFile
        {
            get
            {
                // The names are tried in this order and the first one present wins; the result is
                // a bare file name, not a path.
                foreach (string name in new string[] { "std.cfg", "net.cfg", "cfg.cfg" })
                {
                    if (File.Exists(AppFolderPath + name))
                        return name;
                }
                // Empty when none of the three files is present.
                return string.Empty;
            }
        }

        public static string LicenseFile
        {
            get { return RegistrationFolder + "ezlic.dat"; }
        }

        public static string ProductKeyFile
        {
            get { return RegistrationFolder + "ezpk.dat"; }
        }

        public static string RegistrationFile
        {
            get { return RegistrationFolder + "ezhid.dat"; }
        }

        public static string TrialTransactionsUsedFile
        {
            // Unlike the three files above, this is a bare name with no folder.
            get { return "ezhupg.dat"; }
        }

        private static string RegistrationFolder
        {
            get
            {
                // Lies under the user's roaming application data; the folder is created on any
                // access that finds it missing, so the paths built on it point into an existing
                // folder.
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MelviVia\\";
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string BackupFolderPath { get; set; } = string.Empty;
        public static string RestoreDatabasePath { get; set; } = string.Empty;
        public static bool RestoreFromOnline { get; set; }
        public static string RestoreFromOnlineFileName { get; set; } = string.Empty;

        #endregion

        #region Database

        /// <summary>
        /// The POS database: set for this session, otherwise built from the connection settings
        /// (Server, DatabaseName, UserName and Password, encrypted as DatabaseManager holds them).
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                // A session value set through the setter wins; with no such value and no Server
                // key, the empty string is returned.
                if (_connectionString.Length > 0 || GetSingleConfigurationSetting("Server").Length == 0)
                    return _connectionString;

                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                // Each part is stored encrypted and read from the settings file again here, so a
                // value saved there takes effect on the next read.
                builder.DataSource = Encryption.Decrypt(GetSingleConfigurationSetting("Server"), UtilityKey);
                builder.InitialCatalog = Encryption.Decrypt(GetSingleConfigurationSetting("DatabaseName"), UtilityKey);
                builder.UserID = Encryption.Decrypt(GetSingleConfigurationSetting("UserName"), UtilityKey);
                builder.Password = Encryption.Decrypt(GetSingleConfigurationSetting("Password"), UtilityKey);
                return builder.ConnectionString;
            }
            // Setting null or empty makes the getter build from the settings again.
            set { _connectionString = value ?? string.Empty; }
        }

        /// <summary>
        /// The vendor's online database.
        /// </summary>
        public static string RemoteConnectionString
        {
            get { return GetSingleConfigurationSetting("RemoteConnectionString"); }
        }

        /// <summary>
        /// "Local" for a database on this computer, as chosen in the server type settings.
        /// </summary>
        public static string DatabaseType
        {
            // Comes from the app.config, not from the XML settings file; a missing key gives an
            // empty string.
            get { return ConfigurationManager.AppSettings["DatabaseType"] ?? string.Empty; }
        }

        public static string DataSource
        {
            get { return GetSingleConfigurationSetting("DataSource"); }
        }

        public static bool CreateDatabaseFile
        {
            // Without an assigned value, only "True" in the settings counts.
            get { return _createDatabaseFile ?? GetSingleConfigurationSetting("CreateDatabaseFile") == "True"; }
            set { _createDatabaseFile = value; }
        }

        public static bool IsClientPC
        {
            get { return GetSingleConfigurationSetting("ClientPC") == "True"; }
        }

        public static bool IsUpgrading { get; set; }
        public static string ErrorMessage { get; set; } = string.Empty;

        #endregion

        #region Session

        public static Employee AuthenticatedEmployee { get; set; }
        public static string CustomerAccount { get; set; } = string.Empty;
        public static bool EmailReceipt { get; set; }
        public static string EmailReceiptAddress { get; set; } = string.Empty;
        public static string EmailReceiptMessage { get; set; } = string.Empty;
        public static bool CashDrawerDateSelected { get; set; }
        public static DateTime CashDrawerFromDate { get; set; } = DateTime.Today;
        public static DateTime CashDrawerToDate { get; set; } = DateTime.Now;
        public static bool UpdateAutocompleteEntries { get; set; }
        public static bool RestartApplication { get; set; }
        public static bool ProgramIsRegistered { get; set; }
        public static int TrialTransactionsLeft { get; set; } = TrialTransactions;
        public static int UpgradeTransactionCount { get; set; }

        /// <summary>
        /// Customers are charged and found by their account number.
        /// </summary>
        public static bool UseAccountNumber
        {
            // True unless the key holds exactly "False", so a missing key means account numbers
            // are used.
            get { return GetSingleConfigurationSetting("UseAccountNumber") != "False"; }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Reads one value of the settings file; empty when it is not there.
        /// </summary>
        public static string GetSingleConfigurationSetting(string key)
        {
            // The file is loaded anew on every call; a file that is present but not well-formed
            // makes Load throw.
            if (!File.Exists(SettingsFile))
                return string.Empty;

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(SettingsFile);
            // Finds the first child of the root element with that name; nested elements are not
            // searched.
            XmlNode node = xDoc.DocumentElement[key];
            return node == null ? string.Empty : node.InnerText;
        }

        /// <summary>
        /// Writes one value of the settings file.
        /// </summary>
        public static void SetSingleConfigurationSetting(string key, string value)
        {
            XmlDocument xDoc = new XmlDocument();
            if (File.Exists(SettingsFile))
            {
                // Attributes such as read-only are cleared first, so the Save below can overwrite
                // the file.
                File.SetAttributes(SettingsFile, FileAttributes.Normal);
                xDoc.Load(SettingsFile);
            }
            else
            {
                // A missing file is started as a declaration plus an empty Settings root element.
                xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "utf-8", null));
                xDoc.AppendChild(xDoc.CreateElement("Settings"));
            }

            XmlNode node = xDoc.DocumentElement[key];
            if (node == null)
                node = xDoc.DocumentElement.AppendChild(xDoc.CreateElement(key));
            node.InnerText = value ?? string.Empty;
            xDoc.Save(SettingsFile);
        }

        /// <summary>
        /// The product name and version, e.g. "EZ Retail POS v2.0.0.0".
        /// </summary>
        public static string GetVersionInformation()
        {
            // A missing version key concatenates as empty, so a missing minor part gives
            // "v2..0.0".
            return "EZ Retail POS v" + ConfigurationManager.AppSettings["VersionMajor"] + "." +
                ConfigurationManager.AppSettings["VersionMinor"] + "." +
                ConfigurationManager.AppSettings["VersionRevision"] + "." +
                ConfigurationManager.AppSettings["VersionBuild"];
        }

        #endregion

        #region Validation

        /// <summary>
        /// Turns a displayed amount ("$1,234.50", "1.234,50") into a number of the current culture.
        /// </summary>
        public static string ConvertForeignMoney(string amount)
        {
            // Keeps only digits, '.', ',' and '-', so "$1,234.50" becomes "1,234.50".
            string number = Regex.Replace(amount ?? string.Empty, @"[^0-9.,\-]", string.Empty);
            // The last '.' or ',' is taken as the decimal separator, whichever of the two it is.
            int separator = Math.Max(number.LastIndexOf('.'), number.LastIndexOf(','));
            if (separator >= 0)
            {
                // "1,234.50" and "1.234,50" both become "1234", then the culture's separator, then
                // "50"; a lone "1,234" becomes "1", the separator and "234".
                number = number.Substring(0, separator).Replace(".", string.Empty).Replace(",", string.Empty) +
                    CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + number.Substring(separator + 1);
            }
            // Input with no digits or separators left gives "0".
            return number.Length == 0 ? "0" : number;
        }

        public static string ValidateText(string text)
        {
            return MelviVia.Utilities.ValidateText.ValidateUserInput(text ?? string.Empty);
        }

        public static int? ValidateIntegerData(string text)
        {
            int value;
            // Parses with the current culture; null or unparsable text gives null instead of
            // throwing.
            return int.TryParse(text, out value) ? value : (int?)null;
        }

        public static double? ValidateDoubleData(string text)
        {
            double value;
            return double.TryParse(text, out value) ? value : (double?)null;
        }

        public static bool IsValidEmail(string email)
        {
            return Regex.IsMatch(email ?? string.Empty, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        #endregion

        #region Windows

        /// <summary>
        /// Windows left a file operation for the next start of the computer.
        /// </summary>
        public static bool IsRebootRequired()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Session Manager"))
            {
                // A missing key and a missing value both mean that no restart is pending.
                return key != null && key.GetValue("PendingFileRenameOperations") != null;
            }
        }

        public static class WindowsReboot
        {
            public enum RestartOptions
            {
                LogOff = 0,
                ShutDown = 1,
                Reboot = 2,
                PowerOff = 8
            }

            public static class WindowsController
            {
                [DllImport("user32.dll")]
                private static extern bool ExitWindowsEx(int flags, int reason);

                /// <summary>
                /// Asks Windows to log off, shut down or restart; other systems are only told in the log.
                /// </summary>
                public static void ExitWindows(RestartOptions how, bool force)
                {
                    Log.Write("Windows restart requested: " + how);
                    // The request is always logged, but ExitWindowsEx is called only on Windows NT
                    // systems.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        ExitWindowsEx((int)how | (force ? 4 : 0), 0);
                }
            }
        }

        #endregion

        public static class Encryption
        {
            public static string Encrypt(string clearText, string password)
            {
                return MelviVia.Utilities.Encrypt(clearText, password);
            }

            public static void Encrypt(string fileIn, string fileOut, string password)
            {
                MelviVia.Utilities.Encrypt(fileIn, fileOut, password);
            }

            public static string Decrypt(string cipherText, string password)
            {
                // Null or empty cipher text gives an empty string without calling the library, so
                // a setting that was never saved decrypts to empty.
                if (string.IsNullOrEmpty(cipherText))
                    return string.Empty;
                return MelviVia.Utilities.Decrypt(cipherText, password);
            }

            public static void Decrypt(string fileIn, string fileOut, string password)
            {
                MelviVia.Utilities.Decrypt(fileIn, fileOut, password);
            }
        }
    }
}
