/*
 * Carries one vendor's record as plain get/set properties: a Guid key, a separate text code, the
 * company, address, phone, email, contact, credit line and account number.
 */
using System;

namespace TORVORIX.Common
{
    public class Vendor
    {
        /// <summary>
        /// Stays Guid.Empty until an id is assigned. It is a separate value from the string code in
        /// _vendorId.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _vendorId = string.Empty;
        private string _company = string.Empty;
        /// <summary>
        /// Address and Phone start as fresh instances, so reading a member of either on a new
        /// vendor does not hit a null. A caller can still assign null through the setters.
        /// </summary>
        private Address _address = new Address();
        private Phone _phone = new Phone();
        private string _email = string.Empty;
        private string _contact = string.Empty;
        /// <summary>
        /// Stored as a double, so credit amounts are subject to binary floating-point rounding.
        /// </summary>
        private double _creditLine = 0;
        private string _accountNumber = string.Empty;

        public Vendor()
        {
            // default constructor
        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string VendorId
        {
            get { return _vendorId; }
            set { _vendorId = value; }
        }

        public string Company
        {
            get { return _company; }
            set { _company = value; }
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

        public string Contact
        {
            get { return _contact; }
            set { _contact = value; }
        }

        public double CreditLine
        {
            get { return _creditLine; }
            set { _creditLine = value; }
        }

        public string AccountNumber
        {
            get { return _accountNumber; }
            set { _accountNumber = value; }
        }
    }
}
