/*
 * Forwards customer lookups, list reads, inserts, edits, deletes and payments to one DataAccess
 * instance per manager and returns its results unchanged, adding no checks of its own.
 */
using System.Data;

using TORVORIX.Data;
using TORVORIX.Common;

namespace TORVORIX.Business
{
    public class CustomerManager
    {
        private DataAccess _dataAccess = new DataAccess();      

        public CustomerManager() { }

        public Customer GetCustomer(string accountNumber)
        {
            return _dataAccess.GetCustomer(accountNumber);
        }

        public string GetCustomerEmail(string accountNumber)
        {
            return _dataAccess.GetCustomerEmail(accountNumber);
        }

        public DataSet GetCustomerList()
        {
            return _dataAccess.GetCustomerList();
        }

        public bool InsertCustomer(Customer customer)
        {
            // Insert and edit share one data call; true here marks the customer as new, while
            // EditCustomer below passes false for an update.
            return _dataAccess.EditCustomer(customer, true);
        }

        public bool EditCustomer(Customer customer)
        {
            return _dataAccess.EditCustomer(customer, false);
        }

        public bool DeleteCustomer(string accountNumber)
        {
            return _dataAccess.DeleteCustomer(accountNumber);
        }

        public bool ProcessCustomerPayment(double Amount, string PaymentType)
        {
            return _dataAccess.ProcessCustomerPayment(Amount, PaymentType);
        }

    }
}
