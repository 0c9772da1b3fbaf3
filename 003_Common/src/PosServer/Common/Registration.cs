/*
 * Holds a product code and a registration code as two plain strings that both start empty, with no
 * check of either value or of how they relate to each other.
 */
namespace TORVORIX.Common
{
    public class Registration
    {
        private string _productcode = string.Empty;
        private string _regcode = string.Empty;

        public Registration()
        {}

        public string ProductCode
        {
            get
            {
                return _productcode;
            }
            set
            {
                _productcode = value;
            }
        }

        public string RegistrationCode
        {
            get
            {
                return _regcode;
            }
            set
            {
                _regcode = value;
            }
        }

    }
}
