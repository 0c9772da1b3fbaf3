/*
 * An empty outer class that only groups the nested Parameter type, a simple pair of name and value
 * strings.
 */
namespace TORVORIX.Common
{
    /// <summary>
    /// Summary description for DataObjects
    /// </summary>
    public class DataObjects
    {
        public DataObjects()
        {
        }

        public class Parameter
        {
            /// <summary>
            /// These fields have no initializer, unlike most fields in this namespace, so both
            /// start as null.
            /// </summary>
            private string _name;
            private string _value;

            public Parameter() { }

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public string Value
            {
                get { return _value; }
                set { _value = value; }
            }
        }
    }
}
