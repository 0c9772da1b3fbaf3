/*
 * Holds one sale: identifiers, register and invoice numbers, the line items, money amounts,
 * discount, payment details, a void flag and a creation time. Every property stores what it is
 * given, and the class computes no totals, tax or change. Callers must keep SubTotal, Tax, Total,
 * AmountTendered and Change consistent with each other and with Items.
 */
using System;
using System.Collections.Generic;


namespace TORVORIX.Common
{
    /// <summary>
    /// Summary description for Order
    /// </summary>
    public class Order
    {
        private Guid _id = new Guid();
        private int _invoice = 0;
        private int _register = 0;
        private Guid _accountNumber = new Guid();
        /// <summary>
        /// Each order starts with its own empty item list and its own Discount. The getters return
        /// those live objects, so changes made through them alter the order itself.
        /// </summary>
        private List<Product> _items = new List<Product>();
        private double _subTotal = 0;
        private double _tax = 0;
        private double _total = 0;
        private Discount _discount = new Discount();
        private Guid _employeeId = new Guid();
        private double _shipping = 0;
        private double _tendered = 0;
        private double _change = 0;
        /// <summary>
        /// Payment type and authorisation number are free text, and no fixed set of values is
        /// checked here.
        /// </summary>
        private string _paymentType = string.Empty;
        private string _authNbr = string.Empty;
        /// <summary>
        /// False by default; voiding only flips this flag and leaves every amount and item in
        /// place.
        /// </summary>
        private bool _voided = false;
        /// <summary>
        /// Set to the local time when the object is built, so an order keeps its construction time
        /// unless CreateDate is assigned later.
        /// </summary>
        private DateTime _createDate = DateTime.Now;

        public Order()
        {
        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Invoice
        {
            get { return _invoice; }
            set { _invoice = value; }
        }

        public int RegisterNumber
        {
            get { return _register; }
            set { _register = value; }
        }

        public Guid AccountNumber
        {
            get { return _accountNumber; }
            set { _accountNumber = value; }
        }

        public List<Product> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public double SubTotal
        {
            get { return _subTotal; }
            set { _subTotal = value; }
        }

        public double Tax
        {
            get { return _tax; }
            set { _tax = value; }
        }

        public double Total
        {
            get { return _total; }
            set { _total = value; }
        }

        public Discount Discount
        {
            get { return _discount; }
            set { _discount = value; }
        }

        public Guid EmployeeId
        {
            get { return _employeeId; }
            set { _employeeId = value; }
        }

        public double Shipping
        {
            get { return _shipping; }
            set { _shipping = value; }
        }

        public double AmountTendered
        {
            get { return _tendered; }
            set { _tendered = value; }
        }

        public double Change
        {
            get { return _change; }
            set { _change = value; }
        }

        public string PaymentType
        {
            get { return _paymentType; }
            set { _paymentType = value; }
        }

        public string AuthorizationNumber
        {
            get { return _authNbr; }
            set { _authNbr = value; }
        }

        public bool Voided
        {
            get { return _voided; }
            set { _voided = value; }
        }

        public DateTime CreateDate
        {
            get { return _createDate; }
            set { _createDate = value; }
        }
    }
}
