/*
 * Forwards login checks, employee reads and edits, and the admin-exists check to one DataAccess
 * instance per manager. It also defines the Permission flags used to read an int permission mask.
 * HasPermission tests one flag of such a mask at a time, so a caller needing several permissions
 * checks each in turn.
 */
using System.Data;

using TORVORIX.Data;
using TORVORIX.Common;

namespace TORVORIX.Business
{
    public class EmployeeManager
    {
        private DataAccess _dataAccess = new DataAccess();

        public EmployeeManager() { }

        public Employee ValidateLogin(string username, string password)
        {
            return _dataAccess.ValidateLogin(username, password);
        }

        public Employee GetEmployee(string employeeId)
        {
            return _dataAccess.GetEmployee(employeeId);
        }

        public DataSet GetEmployeeList()
        {
            return _dataAccess.GetEmployeeList();
        }

        public bool InsertNewEmployee(Employee employee)
        {
            return _dataAccess.InsertNewEmployee(employee);
        }

        public bool EditEmployee(Employee employee)
        {
            return _dataAccess.EditEmployee(employee);
        }

        public bool DeleteEmployee(string employeeId)
        {
            return _dataAccess.DeleteEmployee(employeeId);
        }

        /// <summary>
        /// Fourteen single-bit permissions run from 1 to 8192, alongside aliases that reuse those
        /// values. Admin is the sum of all fourteen bits, 16383, and None is 0.
        /// </summary>
        public enum Permission
        {
            None                    = 0,
            ModifyCompanySettings   = 1,
            ModifyProducts          = 2,
            ModifyCustomers         = 4,
            ModifyVendors           = 8,
            ModifyEmployees         = 16,
            BackupDatabase          = 32,
            RestoreDatabase         = 64,
            VoidTransactions        = 128,
            RefundTransactions      = 256,
            ProcessCustomerPayments = 512,
            BalanceCashDrawer       = 1024,
            GenerateReports         = 2048,
            DiscountSales           = 4096,
            MassEmail               = 8192,
            /// <summary>
            /// C# lets an enum member refer to one declared later, so All takes Admin's value,
            /// 16383.
            /// </summary>
            All                     = Admin,
            /// <summary>
            /// Aliases carry the same numbers as their base flags, so passing StoreSettings to
            /// HasPermission lands in the ModifyCompanySettings case. For the same reason these
            /// names cannot appear as separate case labels.
            /// </summary>
            CompanySettings         = ModifyCompanySettings,
            StoreSettings           = ModifyCompanySettings,
            ProductMaintenance      = ModifyProducts,
            CanModifyItemInfo       = ModifyProducts,
            CustomerMaintenance     = ModifyCustomers,
            EmployeeManagement      = ModifyEmployees,
            VoidReceipts            = VoidTransactions,
            Refunding               = RefundTransactions,
            CashDrawers             = BalanceCashDrawer,
            TransactionHistory      = GenerateReports,
            Admin                   = 1 + 2 + 4 + 8 + 16 + 32 + 64 + 128 + 256 + 512 + 1024 + 2048 + 4096 + 8192
        }

        /// <summary>
        /// Masks bitFlagValue with the flag's bits and compares the result to the flag. For a mask
        /// of 34 (32 + 2), BackupDatabase gives 34 &amp; 32 = 32 and is true, and ModifyCustomers
        /// gives 34 &amp; 4 = 0 and is false. Admin gives 34 rather than 16383, so it is also
        /// false.
        /// </summary>
        public bool HasPermission(Permission permission, int bitFlagValue)
        {
            switch (permission)
            {
                // Admin, and All with the same value, is true only when every one of the fourteen
                // bits is set.
                case Permission.Admin:                  return ((bitFlagValue & (int)Permission.Admin) == (int)Permission.Admin);
                case Permission.BackupDatabase:         return ((bitFlagValue & (int)Permission.BackupDatabase) == (int)Permission.BackupDatabase);
                case Permission.BalanceCashDrawer:      return ((bitFlagValue & (int)Permission.BalanceCashDrawer) == (int)Permission.BalanceCashDrawer);
                case Permission.DiscountSales:          return ((bitFlagValue & (int)Permission.DiscountSales) == (int)Permission.DiscountSales);
                case Permission.GenerateReports:        return ((bitFlagValue & (int)Permission.GenerateReports) == (int)Permission.GenerateReports);
                case Permission.ModifyCompanySettings:  return ((bitFlagValue & (int)Permission.ModifyCompanySettings) == (int)Permission.ModifyCompanySettings);
                case Permission.ModifyCustomers:        return ((bitFlagValue & (int)Permission.ModifyCustomers) == (int)Permission.ModifyCustomers);
                case Permission.ModifyEmployees:        return ((bitFlagValue & (int)Permission.ModifyEmployees) == (int)Permission.ModifyEmployees);
                case Permission.ModifyProducts:         return ((bitFlagValue & (int)Permission.ModifyProducts) == (int)Permission.ModifyProducts);
                case Permission.ModifyVendors:          return ((bitFlagValue & (int)Permission.ModifyVendors) == (int)Permission.ModifyVendors);
                case Permission.ProcessCustomerPayments:return ((bitFlagValue & (int)Permission.ProcessCustomerPayments) == (int)Permission.ProcessCustomerPayments);
                case Permission.RefundTransactions:     return ((bitFlagValue & (int)Permission.RefundTransactions) == (int)Permission.RefundTransactions);
                case Permission.RestoreDatabase:        return ((bitFlagValue & (int)Permission.RestoreDatabase) == (int)Permission.RestoreDatabase);
                case Permission.VoidTransactions:       return ((bitFlagValue & (int)Permission.VoidTransactions) == (int)Permission.VoidTransactions);
                case Permission.MassEmail:              return ((bitFlagValue & (int)Permission.MassEmail) == (int)Permission.MassEmail);
                // None (0) and any value that is not a listed flag, such as the combination 3,
                // return false rather than being tested bit by bit.
                default:                                return false;
            }
        }

        /// <summary>
        ///   Verifies if an administrator account exists.
        /// </summary>
        /// <returns>True if admin account exists, false otherwise.</returns>
        public bool AdminExists()
        {
            return _dataAccess.AdminExists();
        }
    }
}
