/*
 * Holds a customer's account record: login details, name parts, contact data, notes, and credit
 * and tax settings. Properties read and write their backing fields directly with no validation,
 * and Address and Phone are held as references to objects this customer owns. Employee derives
 * from this class, so every field here is also part of an employee.
 */
using System;

namespace TORVORIX.Common
{
    public class Customer
    {
        /// <summary>
        /// new Guid() equals Guid.Empty, so this value cannot tell apart two customers whose ids
        /// were never assigned.
        /// </summary>
        private Guid _customerId = new Guid();
        private string _company = string.Empty;
        private string _username = string.Empty;
        private string _password = string.Empty;
        private string _prefix = string.Empty;
        private string _firstname = string.Empty;
        private string _middleName = string.Empty;
        private string _lastName = string.Empty;
        private string _suffix = string.Empty;
        /// <summary>
        /// Each customer builds its own Address and Phone at construction, so a fresh customer
        /// never returns null for them. The setters replace the reference and do accept null, after
        /// which callers must check before reading the parts.
        /// </summary>
        private Address _address = new Address();
        private Phone _phone = new Phone();
        private string _email = string.Empty;
        /// <summary>
        /// Birthdate is kept as free text and never parsed here, so any format the caller chooses
        /// is stored, including an empty string.
        /// </summary>
        private string _birthdate = string.Empty;
        private string _notes = string.Empty;
        private string _accountNumber = string.Empty;
        /// <summary>
        /// Both credit values default to zero and are independent. Nothing here keeps
        /// AvailableCredit at or below CreditLimit, so a caller that changes one must update the
        /// other itself.
        /// </summary>
        private double _creditLimit;
        private double _availableCredit;
        /// <summary>
        /// Defaults to true, the opposite of Product.Taxable, which starts false.
        /// </summary>
        private bool _taxable = true;
        private string _taxId = string.Empty;

        public Guid CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; }
        }

        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        public string UserName
        {
            get { return _username; }
            set { _username = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        public string FirstName
        {
            get { return _firstname; }
            set { _firstname = value; }
        }

        public string MiddleName
        {
            get { return _middleName; }
            set { _middleName = value; }
        }

        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        public string Suffix
        {
            get { return _suffix; }
            set { _suffix = value; }
        }

        public Address Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public Phone Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public string Birthdate
        {
            get { return _birthdate; }
            set { _birthdate = value; }
        }

        public string Notes
        {
            get { return _notes; }
            set { _notes = value; }
        }

        public string AccountNumber
        {
            get
            {
                return _accountNumber;
            }
            set
            {
                _accountNumber = value;
            }
        }

        public double CreditLimit
        {
            get
            {
                return _creditLimit;
            }
            set
            {
                _creditLimit = value;
            }
        }

        public double AvailableCredit
        {
            get
            {
                return _availableCredit;
            }
            set
            {
                _availableCredit = value;
            }
        }

        public bool IsTaxable
        {
            get
            {
                return _taxable;
            }
            set
            {
                _taxable = value;
            }
        }

        public string TaxId
        {
            get
            {
                return _taxId;
            }
            set
            {
                _taxId = value;
            }
        }
    }
}
