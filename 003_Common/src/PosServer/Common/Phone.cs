/*
 * Holds two phone numbers and a fax number as free-text strings, with no formatting or validation;
 * each Customer owns one instance.
 */
namespace TORVORIX.Common
{
    public class Phone
    {
        /// <summary>
        /// All three start empty rather than null, so a fresh Phone can be displayed without null
        /// checks.
        /// </summary>
        private string _phone1 = string.Empty;
        private string _phone2 = string.Empty;
        private string _fax = string.Empty;

        public Phone()
        { }

        public string Phone1
        {
            get
            {
                return _phone1;
            }
            set
            {
                _phone1 = value;
            }
        }

        public string Phone2
        {
            get
            {
                return _phone2;
            }
            set
            {
                _phone2 = value;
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
    }
}
