/*
 * Carries one store's settings as a flat set of properties: identity and contact details, tax
 * rate, receipt and report printers, cash drawer limits, outgoing mail settings, a login switch
 * and database backup details. Each property reads and writes a single backing field with no
 * checks, conversion or rules linking fields, so any meaning of the numbers lies with the code
 * that fills and reads them. Strings start empty rather than null, numbers start at zero and the
 * flag starts false.
 */
using System;

namespace TORVORIX.Common
{
    /// <summary>
    /// Summary description for Company
    /// </summary>
    public class Company
    {
        /// <summary>
        /// Id is a string here, unlike the Guid identifiers used by Category, Department, Customer
        /// and Order, so a Guid must be turned into text before it can be assigned.
        /// </summary>
        private string _id = string.Empty;
        private string _name = string.Empty;
        /// <summary>
        /// The address parts are separate strings rather than an Address object, so a Company and
        /// an Address never share an instance and a change to one never shows in the other.
        /// </summary>
        private string _address1 = string.Empty;
        private string _address2 = string.Empty;
        private string _city = string.Empty;
        private string _state = string.Empty;
        private string _zip = string.Empty;
        private string _phone = string.Empty;
        private string _fax = string.Empty;
        private string _email = string.Empty;
        private string _website = string.Empty;
        /// <summary>
        /// Stored as given; nothing here fixes its scale, so a rate written as a percentage and one
        /// written as a fraction are both accepted. The default of zero stays until a caller sets a
        /// rate.
        /// </summary>
        private double _taxRate = 0;
        private string _receiptPrinter = string.Empty;
        private string _reportPrinter = string.Empty;
        /// <summary>
        /// Defaults to zero; the class sets no lower bound, so zero or negative counts are kept as
        /// entered.
        /// </summary>
        private int _receiptCopies = 0;
        private string _receiptPaper = string.Empty;
        /// <summary>
        /// Both drawer values are plain doubles that start at zero and are never compared with each
        /// other here; this class does no check of a drawer count against them.
        /// </summary>
        private double _drawerLimit = 0;
        private double _drawerAllowableOffset = 0;
        /// <summary>
        /// Mail user name, password and server name are plain strings with no format check, so an
        /// empty server name is kept as is.
        /// </summary>
        private string _emailUsername = string.Empty;
        private string _emailPassword = string.Empty;
        private string _smtpServer = string.Empty;
        /// <summary>
        /// False by default, so a newly built Company reports that no login is needed until a
        /// caller turns it on.
        /// </summary>
        private bool _loginRequired = false;
        private string _dbBackupLocation = string.Empty;
        /// <summary>
        /// Set to the moment the Company is constructed, so an object whose backup time was never
        /// assigned reports its own creation time rather than a fixed or empty value.
        /// </summary>
        private DateTime _dbBackupTime = DateTime.Now;
        /// <summary>
        /// The backup credentials are separate from the mail ones; setting one pair never changes
        /// the other.
        /// </summary>
        private string _dbBackupUsername = string.Empty;
        private string _dbBackupPassword = string.Empty;

        public Company()
        {
        }

        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Name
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

        public string Address1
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

        public string Address2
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

        public string City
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

        public string State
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

        public string Zip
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

        public string Phone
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

        public string Fax
        {
            get
            {
                return _fax;
            }
            set
            {
                _fax = value;
            }
        }

        public string Email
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

        public string Website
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

        public double TaxRate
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

        public string ReceiptPrinter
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

        public string ReportPrinter
        {
            get
            {
                return _reportPrinter;
            }
            set
            {
                _reportPrinter = value;
            }
        }

        public int ReceiptCopies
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

        public string ReceiptPaper
        {
            get
            {
                return _receiptPaper;
            }
            set
            {
                _receiptPaper = value;
            }
        }

        public double DrawerLimit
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

        public double DrawerAllowableOffset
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

        public string EmailUsername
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

        public string EmailPassword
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

        public string SmtpServer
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

        public bool LoginRequired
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

        public string DbBackupLocation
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

        public DateTime DbBackupTime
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

        public string DbBackupUsername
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

        public string DbBackupPassword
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
    }
}
