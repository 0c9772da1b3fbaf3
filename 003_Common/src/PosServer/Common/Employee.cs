/*
 * Extends Customer with an employee's own Guid, a text employee number and an integer permissions
 * value, so an employee also carries every customer field.
 */
using System;

namespace TORVORIX.Common
{
    /// <summary>
    /// Summary description for Employee
    /// </summary>
    public class Employee : Customer
    {
        /// <summary>
        /// This Id is separate from the inherited CustomerId. Both start as Guid.Empty, and setting
        /// one never changes the other.
        /// </summary>
        private Guid _id = new Guid();
        private string _empid = String.Empty;
        private int _permissions;
    
        public Employee()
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

        public string EmployeeId
        {
            get
            {
                return _empid;
            }
            set
            {
                _empid = value;
            }
        }

        public int PermissionsFlag
        {
            get
            {
                return _permissions;
            }
            set
            {
                _permissions = value;
            }
        }
    }
}
