/*
 * Identifies one department by a Guid and a name; Category keeps a list of these. Both properties
 * are plain field accessors.
 */
using System;

namespace TORVORIX.Common
{
    /// <summary>
    /// Summary description for Department
    /// </summary>
    public class Department
    {
        /// <summary>
        /// Starts as Guid.Empty until a caller assigns an id.
        /// </summary>
        private Guid _id = new Guid();
        private string _name = String.Empty;

        public Department()
        {
        }

        public Guid Id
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
    }
}
