/*
 * Describes a product as stocked and as sold: identifiers, two description lines, cost and price,
 * quantities, a tax flag, category and department names, a vendor and notes. Order keeps its items
 * as Product objects, so the same type carries both catalogue data and per-line quantities.
 */
using System;

namespace TORVORIX.Common
{
    public class Product
    {
        /// <summary>
        /// Uses Guid.Empty directly. The other classes' new Guid() gives the same value, so all
        /// unassigned ids compare equal.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _productId = string.Empty;
        private string _description = string.Empty;
        private string _description2 = string.Empty;
        private double _cost = 0;
        private double _price = 0;
        /// <summary>
        /// Stored, not derived: nothing here multiplies Price by QuantityOrdered, so the value
        /// stays whatever was last assigned even after either input changes.
        /// </summary>
        private double _extendedPrice = 0;
        private int _quantityOrdered = 0;
        private int _quantityOnHand = 0;
        /// <summary>
        /// False by default, the opposite of Customer.IsTaxable.
        /// </summary>
        private bool _taxable = false;
        /// <summary>
        /// Category and department are held as name strings, not as Category and Department
        /// objects, so renaming one of those does not change products that copied the old name.
        /// </summary>
        private string _category = string.Empty;
        private string _department = string.Empty;
        private Vendor _vendor = new Vendor();
        private string _notes = string.Empty;

        public Product()
        {
            // default constructor
        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Description2
        {
            get { return _description2; }
            set { _description2 = value; }
        }

        public double Cost
        {
            get { return _cost; }
            set { _cost = value; }
        }

        public double Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public int QuantityOrdered
        {
            get { return _quantityOrdered; }
            set { _quantityOrdered = value; }
        }

        public int QuantityOnHand
        {
            get { return _quantityOnHand; }
            set { _quantityOnHand = value; }
        }

        public bool Taxable
        {
            get { return _taxable; }
            set { _taxable = value; }
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public string Department
        {
            get { return _department; }
            set { _department = value; }
        }

        public Vendor Vendor
        {
            get { return _vendor; }
            set { _vendor = value; }
        }

        public string Notes
        {
            get { return _notes; }
            set { _notes = value; }
        }

        public double ExtendedPrice
        {
            get { return _extendedPrice; }
            set { _extendedPrice = value; }
        }
    }
}
