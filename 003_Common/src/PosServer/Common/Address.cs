/*
 * Plain holder for a postal address: six string properties, each reading and writing one backing
 * field, with no validation, formatting or change tracking. Customer keeps one of these by
 * reference, so edits made through Customer.Address change that customer's data directly.
 */
namespace TORVORIX.Common
{
    /// <summary>
    /// Summary description for Address
    /// </summary>
    public class Address
    {
        /// <summary>
        /// Every field starts as an empty string, not null, so callers can join or compare the
        /// parts of a fresh address without null checks. Only an explicit null passed to a setter
        /// changes that.
        /// </summary>
        private string _address1 = string.Empty;
        private string _address2 = string.Empty;
        private string _city = string.Empty;
        private string _state = string.Empty;
        private string _zip = string.Empty;
        private string _country = string.Empty;

        public Address()
        {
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

        public string Country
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
