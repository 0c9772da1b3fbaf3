using System;
using System.Data.SqlClient;


namespace TORVORIX.Common
{
    /// <summary>
    /// Process-wide static store configuration. Every caller sees and changes the same values.
    /// Error reads Name, Email and Phone from here when reporting, so those must be loaded before
    /// the first error report. This class has no loading or saving of its own. It holds only what
    /// was last assigned.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// StoreId is text, matching Company.Id rather than the Guid ids used elsewhere.
        /// </summary>
        private static string _storeId = string.Empty;
        private static string _name = string.Empty;
        private static string _address1 = string.Empty;
        private static string _address2 = string.Empty;
        private static string _city = string.Empty;
        private static string _state = string.Empty;
        private static string _zip = string.Empty;
        private static string _phone = string.Empty;
        private static string _email = string.Empty;
        private static string _website = string.Empty;
        /// <summary>
        /// TaxRate, DrawerLimit and DrawerAllowableOffset default to 0.0 and are not range-checked,
        /// so any scale or sign a caller assigns is kept as is.
        /// </summary>
        private static double _taxRate = 0.0;
        private static string _receiptPrinter = string.Empty;
        /// <summary>
        /// ReceiptCopies starts at 0 and is not clamped.
        /// </summary>
        private static int _receiptCopies = 0;
        /// <summary>
        /// This is called ReceiptPaperType here and ReceiptPaper in Company. Copying between the
        /// two requires mapping the names by hand.
        /// </summary>
        private static string _receiptPaperType = string.Empty;
        private static double _drawerLimit = 0.0;
        private static double _drawerAllowableOffset = 0.0;
        private static string _emailUsername = string.Empty;
        private static string _emailPassword = string.Empty;
        private static string _smtpServer = string.Empty;
        private static bool _loginRequired = false;
        /// <summary>
        /// EmployeeId starts as Guid.Empty. No employee is set until a caller assigns one.
        /// </summary>
        private static Guid _employeeId = new Guid();
        private static string _title = string.Empty;
        private static string _dbBackupLocation = string.Empty;
        /// <summary>
        /// The default is the local time when the static class is first initialized. It stays at
        /// that moment until a caller assigns a value.
        /// </summary>
        private static DateTime _dbBackupTime = DateTime.Now;
        private static string _dbBackupUsername = string.Empty;
        private static string _dbBackupPassword = string.Empty;
        /// <summary>
        /// Country is the only field with a non-empty default. Address.Country starts empty.
        /// </summary>
        private static string _country = "US";

        public static string StoreId
        {
            get
            {
                return _storeId;
            }
            set
            {
                _storeId = value;
            }
        }

        public static string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public static string Address1
        {
            get
            {
                return _address1;
            }
            set
            {
                _address1 = value;
            }
        }

        public static string Address2
        {
            get
            {
                return _address2;
            }
            set
            {
                _address2 = value;
            }
        }

        public static string City
        {
            get
            {
                return _city;
            }
            set
            {
                _city = value;
            }
        }

        public static string State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public static string Zip
        {
            get
            {
                return _zip;
            }
            set
            {
                _zip = value;
            }
        }

        public static string Phone
        {
            get
            {
                return _phone;
            }
            set
            {
                _phone = value;
            }
        }

        public static string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
            }
        }

        public static string Website
        {
            get
            {
                return _website;
            }
            set
            {
                _website = value;
            }
        }

        public static double TaxRate
        {
            get
            {
                return _taxRate;
            }
            set
            {
                _taxRate = value;
            }
        }

        public static string ReceiptPrinter
        {
            get
            {
                return _receiptPrinter;
            }
            set
            {
                _receiptPrinter = value;
            }
        }

        public static int ReceiptCopies
        {
            get
            {
                return _receiptCopies;
            }
            set
            {
                _receiptCopies = value;
            }
        }

        public static string ReceiptPaperType
        {
            get
            {
                return _receiptPaperType;
            }
            set
            {
                _receiptPaperType = value;
            }
        }

        public static double DrawerLimit
        {
            get
            {
                return _drawerLimit;
            }
            set
            {
                _drawerLimit = value;
            }
        }

        public static double DrawerAllowableOffset
        {
            get
            {
                return _drawerAllowableOffset;
            }
            set
            {
                _drawerAllowableOffset = value;
            }
        }

        public static string EmailUsername
        {
            get
            {
                return _emailUsername;
            }
            set
            {
                _emailUsername = value;
            }
        }

        public static string EmailPassword
        {
            get
            {
                return _emailPassword;
            }
            set
            {
                _emailPassword = value;
            }
        }

        public static string SmtpServer
        {
            get
            {
                return _smtpServer;
            }
            set
            {
                _smtpServer = value;
            }
        }

        public static bool LoginRequired
        {
            get
            {
                return _loginRequired;
            }
            set
            {
                _loginRequired = value;
            }
        }

        /// <summary>
        /// Holds a single employee id for the whole process, so only one value can be held here at
        /// any time.
        /// </summary>
        public static Guid EmployeeId
        {
            get
            {
                return _employeeId;
            }
            set
            {
                _employeeId = value;
            }
        }

        /// <summary>
        /// The public name is ApplicationTitle, but the backing field is _title.
        /// </summary>
        public static string ApplicationTitle
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        public static string DbBackupLocation
        {
            get
            {
                return _dbBackupLocation;
            }
            set
            {
                _dbBackupLocation = value;
            }
        }

        public static DateTime DbBackupTime
        {
            get
            {
                return _dbBackupTime;
            }
            set
            {
                _dbBackupTime = value;
            }
        }

        public static string DbBackupUsername
        {
            get
            {
                return _dbBackupUsername;
            }
            set
            {
                _dbBackupUsername = value;
            }
        }

        public static string DbBackupPassword
        {
            get
            {
                return _dbBackupPassword;
            }
            set
            {
                _dbBackupPassword = value;
            }
        }

        public static string Country
        {
            get
            {
                return _country;
            }
            set
            {
                _country = value;
            }
        }
    }
}
