namespace TORVORIX.Common
{
    public class TaxRate
    {
        private string _name = string.Empty;
        private string _type = string.Empty;
        private double _rate = 0;

        public TaxRate()
        {
            // default constructor
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// "%" for a percentage of the price, "$" for a fixed amount.
        /// </summary>
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public double Rate
        {
            get { return _rate; }
            set { _rate = value; }
        }
    }
}
