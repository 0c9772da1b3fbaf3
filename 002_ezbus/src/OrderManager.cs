/*
 * Business-layer facade for sales orders, handing each call to its own DataAccess instance and
 * returning the result unchanged. CompleteTransaction is the one method with logic of its own: it
 * inserts the sale, then lowers the shared trial counter in Utility. GetOrder builds a new Order
 * with only its Id looked up.
 */
using System;
using System.Collections.Generic;
using TORVORIX.Common;

namespace TORVORIX.Business
{
    public class OrderManager
    {
        Data.DataAccess _DataAccess = new Data.DataAccess();

        public OrderManager()
        { 
        }

        /// <summary>
        /// The order is passed by ref, so whatever InsertNewTransaction assigns to the reference
        /// reaches the caller.
        /// </summary>
        public bool CompleteTransaction(ref Order order)
        {
            // Each completed sale uses one of the sales of a trial copy
            if (!_DataAccess.InsertNewTransaction(ref order))
                return false;
            // This runs only after the insert reports success; a failed insert returns false and
            // leaves the counter untouched.
            Utility.TrialTransactionsLeft--;
            return true;
        }

        public List<string> GetPaymentTypes()
        {
            return _DataAccess.GetPaymentTypes();
        }

        public bool SetStartingInvoice(int startingInvoice)
        {
            return _DataAccess.SetStartingInvoice(startingInvoice);
        }

        public Order GetOrder(int invoiceId)
        { 
            Order order = new Order();
			// Only Id is filled here and every other field keeps Order's defaults;
			// GetCompleteOrderInformation returns the full record.
			order.Id = _DataAccess.GetOrderId(invoiceId);

			return order;
		}

        public Order GetCompleteOrderInformation(int InvoiceNumber)
        {
            return _DataAccess.GetCompleteOrderInformation(InvoiceNumber);
        }

        public bool VoidTransaction(Guid orderId)
        { 
            return _DataAccess.VoidTransaction(orderId);
        }

        public bool RefundTransaction(Guid OrderId, double RefundAmount, bool IsFullRefund)
        {
            return _DataAccess.RefundTransaction(OrderId, RefundAmount, IsFullRefund);
        }

        public double? GetDailySalesTotals(string paymentType = null)
        {
            return _DataAccess.GetDailySalesTotals(paymentType);
        }
                
        public bool UpdateOrder(Order order)
        {
            return _DataAccess.UpdateOrder(order);
        }
    }
}
