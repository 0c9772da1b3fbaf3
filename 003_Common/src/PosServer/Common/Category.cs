/*
 * Names a product category and holds the departments filed under it. The category is identified by
 * a Guid that callers assign.
 */
using System;
using System.Collections.Generic;

namespace TORVORIX.Common
{
    /// <summary>
    /// Summary description for Category
    /// </summary>
    public class Category
    {
        private Guid _id = new Guid();
        private string _name = String.Empty;
        /// <summary>
        /// Starts as an empty list, and the getter returns that same instance, so callers add
        /// departments in place. The setter replaces the whole list and accepts null.
        /// </summary>
        private List<Department> _departments = new List<Department>();

        public Category()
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

        public List<Department> Departments
        {
            get
            {
                return _departments;
            }
            set
            {
                _departments = value;
            }
        }
    }
}
