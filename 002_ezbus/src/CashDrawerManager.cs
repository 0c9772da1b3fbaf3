/*
 * Hands a list of cash drawer totals straight to a DataAccess instance owned by each manager and
 * returns its success flag unchanged.
 */
using System.Collections;

using TORVORIX.Data;
using TORVORIX.Common;

namespace TORVORIX.Business
{
    public class CashDrawerManager
    {
        private DataAccess _dataAccess = new DataAccess();

        public CashDrawerManager() { }

        public bool SaveCashDrawerTotals(ArrayList Totals)
        {
            return _dataAccess.SaveCashDrawerTotals(Totals);
        }
    }
}
