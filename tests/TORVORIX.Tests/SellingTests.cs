/*
 * Drives the point-of-sale workflow against the shared database. Helpers create products, ring
 * items through the sales form's private handlers by reflection, complete orders, render receipts
 * to PDF and receive mail on a loopback SMTP listener. The tests compare totals, taxes, discounts,
 * payments, stock levels, voids, refunds and e-mail with what the managers store. xUnit builds a
 * new instance for each test, so the constructor resets the static tax rate and store name every
 * time. Ids carry a per-run tick suffix so reruns add fresh rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using C1.Win.C1Report;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using TORVORIX.Business;
using TORVORIX.Common;
using Xunit;

namespace TORVORIX.Tests
{
    [Collection("Database")]
    public class SellingTests
    {
        /// <summary>
        /// The full tick count is appended to product ids, account numbers and tax-rate names, so
        /// each run uses new keys.
        /// </summary>
        private static readonly string run = DateTime.Now.Ticks.ToString();
        private readonly ProductManager products = new ProductManager();
        private readonly OrderManager orders = new OrderManager();

        public SellingTests()
        {
            // Settings are static and shared. The expected tax figures below assume this 10
            // percent base rate.
            Settings.TaxRate = 10;
            Settings.Name = "Tienda La Esquina";
        }

        /// <summary>
        /// Inserts a product whose id is the name plus the run suffix, and returns that id. The
        /// description stays the bare name, which the receipt test searches for in the PDF.
        /// </summary>
        private string NewProduct(string name, double price, int stock, bool taxable)
        {
            Product product = new Product();
            product.ProductId = name + run;
            product.Description = name;
            product.Price = price;
            product.QuantityOnHand = stock;
            product.Taxable = taxable;
            Assert.True(products.InsertNewProduct(product));
            return product.ProductId;
        }

        private static object Call(object form, string method, params object[] args)
        {
            // Calls a private instance method by name. An exception thrown inside arrives wrapped
            // in TargetInvocationException, and a method name that does not exist ends in a
            // NullReferenceException.
            return form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }

        private static T Member<T>(object form, string field)
        {
            // Reads a field of any access level by name and casts it. It is used for designer
            // controls and for the form's current order.
            return (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        // The cashier enters each SKU and quantity on the sales screen and adds the item.
        private static PointOfSaleForm Ring(params object[] skuAndQuantity)
        {
            PointOfSaleForm form = new PointOfSaleForm();
            // The form's own reset runs before any item is added.
            Call(form, "ClearAmounts");
            // Arguments are read two at a time: the SKU as a string and the quantity turned into
            // text. Each pair is then added through the Add Item click handler, as if the cashier
            // typed it.
            for (int i = 0; i < skuAndQuantity.Length; i += 2)
            {
                Member<TextBox>(form, "skuUPCNumberTextBox").Text = (string)skuAndQuantity[i];
                Member<TextBox>(form, "quantityTextBox").Text = skuAndQuantity[i + 1].ToString();
                Call(form, "AddItemButton_Click", null, EventArgs.Empty);
            }
            return form;
        }

        private Order Complete(Order order)
        {
            // Pays the whole total in cash, so no change is due.
            order.PaymentType = "Cash";
            order.AmountTendered = order.Total;
            Assert.True(orders.CompleteTransaction(ref order));
            // The invoice number comes from the first row of the receipt data, cast to int. The
            // order is then reloaded by that number, so callers get what the database holds.
            return orders.GetCompleteOrderInformation((int)new ReceiptManager().GetOrderData(order).Tables[0].Rows[0]["Invoice"]);
        }

        // What ReportViewer.PrintReceipt binds (it reads REPORT.xml beside the test host, not here), then its e-mail export.
        private static string RenderReceipt(Order order)
        {
            // Only the viewer's C1Report component and its e-mail export are used. The component
            // is given the ShowThermalprint layout and the order's header rows directly.
            TORVORIX.Reports.ReportViewer viewer = new TORVORIX.Reports.ReportViewer(order, "TORVORIX.Reports.Templates.InvoiceFPReceipt.rdlc", "", null);
            C1Report report = Member<C1Report>(viewer, "c1Report1");
            report.Load(Path.Combine(Utility.AppFolderPath, "REPORT.xml"), "ShowThermalprint");
            report.DataSource.Recordset = new ReceiptManager().GetOrderData(order).Tables[0];
            // The store name goes into lblInfo1, and every subreport is fed the order's line
            // items.
            foreach (Field field in report.Fields)
            {
                if (field.Name == "lblInfo1")
                    field.Text = Settings.Name;
                if (field.Subreport != null)
                    field.Subreport.DataSource.Recordset = new ReceiptManager().GetOrderDetailData(order).Tables[0];
            }
            Call(viewer, "EmailReceipt");
            // Every render exports to this same file, so each receipt overwrites the one before
            // it.
            return Utility.AppFolderPath + @"Temp\AutoSave.pdf";
        }

        private static string PdfText(string path)
        {
            StringBuilder text = new StringBuilder();
            // Opens the PDF for import and decodes each page's content streams as Windows-1252
            // text. Text drawn on a page then shows up as PDF literal strings in parentheses,
            // which the receipt assertions look for.
            foreach (PdfPage page in PdfReader.Open(path, PdfDocumentOpenMode.Import).Pages)
                foreach (PdfItem content in page.Contents.Elements)
                    text.Append(Encoding.GetEncoding(1252).GetString(((PdfDictionary)((PdfReference)content).Value).Stream.UnfilteredValue));
            return text.ToString();
        }

        [Fact]
        public void SaleOfTwoItemsIsStoredWithItsTotalsAndLowersTheStock()
        {
            string coffee = NewProduct("Cafe", 10, 20, true), milk = NewProduct("Leche", 2.5, 50, false);
            // Coffee is rung twice, 2 and then 1, and the two merge into one line of 3. The
            // subtotal is 3 × 10 + 1 × 2.5 = 32.5.
            PointOfSaleForm form = Ring(coffee, 2, milk, 1, coffee, 1);
            Order sale = Member<Order>(form, "currentOrder");
            Assert.Equal(2, sale.Items.Count);
            Assert.Equal(32.5, sale.SubTotal, 6);
            // The grand total box shows the total with a dollar sign and default number
            // formatting.
            Assert.Equal("$" + sale.Total, Member<TextBox>(form, "grandTotalTextBox").Text);

            // The stored order must match the form's total and tax to two decimals and hold 3
            // coffees at 30 extended. Stock drops from 20 to 17 and from 50 to 49.
            Order stored = Complete(sale);
            Assert.Equal(sale.Total, stored.Total, 2);
            Assert.Equal(sale.Tax, stored.Tax, 2);
            Assert.Equal(3, stored.Items.Find(p => p.ProductId == coffee).QuantityOrdered);
            Assert.Equal(30, stored.Items.Find(p => p.ProductId == coffee).ExtendedPrice, 2);
            Assert.Equal(17, products.GetProduct(coffee).QuantityOnHand);
            Assert.Equal(49, products.GetProduct(milk).QuantityOnHand);
        }

        [Fact]
        public void PercentageAndAmountDiscountsLowerTheTotal()
        {
            List<TaxRate> rates = new CompanyManager().GetAdditionalTaxRates();
            // The expected percentage adds every additional % rate in the database to the 10
            // percent base; for example, 10 + 2 = 12 gives 0.12. The $ rates are summed separately
            // and are charged per taxable unit.
            double percent = (Settings.TaxRate + rates.FindAll(r => r.Type == "%").Sum(r => r.Rate)) / 100;
            double perUnit = rates.FindAll(r => r.Type == "$").Sum(r => r.Rate);
            string coffee = NewProduct("Descuento", 10, 20, true);

            DiscountDialog dialog = new DiscountDialog();
            // With the second argument true, the value is a percentage. Text that is not a number
            // and 100 percent are refused, and 10 percent is accepted.
            Assert.False(dialog.SetDiscount("cien", true));
            Assert.False(dialog.SetDiscount("100", true));
            Assert.True(dialog.SetDiscount("10", true));
            PointOfSaleForm form = Ring(coffee, 2);
            Order sale = Member<Order>(form, "currentOrder");
            sale.Discount.Amount = dialog.DiscountFactor;
            sale.Discount.Type = dialog.DiscountMode;
            Call(form, "UpdateAmounts", sale);
            // 10 percent off 2 × 10 = 20 gives 18, for both the line and the subtotal, and tax is
            // charged on 18.
            Assert.Equal(18, sale.SubTotal, 6);
            Assert.Equal(18, sale.Items[0].ExtendedPrice, 6);
            Assert.Equal(18 + 18 * percent + 2 * perUnit, sale.Total, 6);

            Assert.True(dialog.SetDiscount("5", false));
            form = Ring(coffee, 2);
            sale = Member<Order>(form, "currentOrder");
            sale.Discount.Amount = dialog.DiscountFactor;
            sale.Discount.Type = dialog.DiscountMode;
            Call(form, "UpdateAmounts", sale);
            // With an amount discount of 5, tax is charged on 15. For example, at 12 percent and
            // no $ rates the total is 20 − 5 + 1.8 + 0 = 16.8.
            Assert.Equal(20 - 5 + 15 * percent + 2 * perUnit, sale.Total, 6);
        }

        [Fact]
        public void ChargeToAccountLowersTheAvailableCredit()
        {
            CustomerManager customers = new CustomerManager();
            Customer customer = new Customer();
            customer.AccountNumber = "Cargo" + run;
            // The credit limit and the available credit both start at 100.
            customer.CreditLimit = customer.AvailableCredit = 100;
            Assert.True(customers.InsertCustomer(customer));

            PaymentForm2 payment = new PaymentForm2();
            payment.TotalDue = 30;
            payment.customerNumber = customer.AccountNumber;
            Member<TextBox>(payment, "txtAmtTend").Text = "30";
            // The private click handler is called with the credit button as its sender. Charging
            // 30 to the account leaves 100 − 30 = 70 available.
            Call(payment, "button_Click", Member<Button>(payment, "btnCredit"), EventArgs.Empty);

            Assert.True(payment.IsPaymentCompleted);
            Assert.Equal("Charge", payment.selectedMethod);
            Assert.Equal(70, customers.GetCustomer(customer.AccountNumber).AvailableCredit, 2);
        }

        [Fact]
        public void ChequeShortOfTheTotalIsRefusedAndMoreGivesTheChange()
        {
            PaymentForm2 payment = new PaymentForm2();
            payment.TotalDue = 32.5;
            // The form is never shown, so its load handler is called by hand.
            Call(payment, "PaymentForm2_Load", null, EventArgs.Empty);
            Member<TextBox>(payment, "txtAmtTend").Text = "30";
            Call(payment, "button_Click", Member<Button>(payment, "btnCheque"), EventArgs.Empty);
            // 30 is short of 32.5, so the cheque is refused and the payment stays incomplete.
            Assert.False(payment.IsPaymentCompleted);

            Member<TextBox>(payment, "txtAmtTend").Text = "40";
            Call(payment, "button_Click", Member<Button>(payment, "btnCheque"), EventArgs.Empty);
            Assert.True(payment.IsPaymentCompleted);
            // 40 tendered against 32.5 gives 7.5 change.
            Assert.Equal(7.5, payment.ChangeAmount, 6);
        }

        [Fact]
        public void ReceiptIsRenderedToPdfWithTheOrderLines()
        {
            string coffee = NewProduct("Cafe molido", 10, 20, true), milk = NewProduct("Leche entera", 2.5, 50, false);
            // The order is completed and reloaded, so the receipt carries the stored invoice
            // number.
            Order sale = Complete(Member<Order>(Ring(coffee, 3, milk, 1), "currentOrder"));

            string text = PdfText(RenderReceipt(sale));
            // The parentheses match how literal text is written in a PDF content stream. The total
            // is formatted with thousands separators and two decimals.
            Assert.Contains("(Tienda La Esquina)", text);
            Assert.Contains("(Comprobante No. " + sale.Invoice + ")", text);
            Assert.Contains("(Cafe molido)", text);
            Assert.Contains("(Leche entera)", text);
            Assert.Contains("(" + sale.Total.ToString("#,##0.00") + ")", text);
        }

        [Fact]
        public void ReceiptIsEmailedToTheCustomerWithThePdfAttached()
        {
            CustomerManager customers = new CustomerManager();
            Customer customer = new Customer();
            customer.AccountNumber = "Correo" + run;
            customer.Email = "correo" + run + "@example.com";
            Assert.True(customers.InsertCustomer(customer));
            Order sale = Member<Order>(Ring(NewProduct("Correo", 4, 10, true), 1), "currentOrder");
            // The order's AccountNumber holds the customer's id. The receipt data's
            // CustomerAccount column leads back to the e-mail address.
            sale.AccountNumber = customers.GetCustomer(customer.AccountNumber).CustomerId;
            sale = Complete(sale);
            string address = customers.GetCustomerEmail(new ReceiptManager().GetOrderData(sale).Tables[0].Rows[0]["CustomerAccount"].ToString());
            Assert.Equal(customer.Email, address);

            string pdf = RenderReceipt(sale);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                // The SMTP session runs on a task while this thread sends. Result waits for the
                // message DATA.
                Task<string> received = Task.Run(() => ReceiveOne(listener));
                Assert.Equal("Success", new ReceiptManager().SendEmailWithAttachment(address, "tienda@example.com", "127.0.0.1",
                    ((IPEndPoint)listener.LocalEndpoint).Port, "", "", false, "Comprobante", "Gracias", "PDF", pdf));
                // Rewriting the file with its own bytes also shows the send released the
                // attachment, because the write would throw if the file were still held open.
                File.WriteAllBytes(pdf, File.ReadAllBytes(pdf)); // the next receipt is written there
                // Captures the base64 body that follows the attachment part's Content-Disposition
                // header and the blank line after it. Decoded, it must equal the PDF bytes.
                Match attachment = Regex.Match(received.Result, @"(?i)content-disposition: attachment[^\r\n]*\r\n(?:[^\r\n]+\r\n)*\r\n([A-Za-z0-9+/=\r\n]+)");
                Assert.Equal(File.ReadAllBytes(pdf), Convert.FromBase64String(attachment.Groups[1].Value.Replace("\r\n", string.Empty)));
                Assert.Contains("To: " + address, received.Result);
            }
            finally
            {
                listener.Stop();
            }
        }

        // A local SMTP listener: takes one message and returns its DATA.
        private static string ReceiveOne(TcpListener listener)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (StreamReader reader = new StreamReader(client.GetStream()))
            using (StreamWriter writer = new StreamWriter(client.GetStream()))
            {
                StringBuilder data = new StringBuilder();
                // SMTP lines end in CRLF, and AutoFlush sends each reply at once, so the client
                // never waits on buffered output.
                writer.NewLine = "\r\n";
                writer.AutoFlush = true;
                writer.WriteLine("220 localhost");
                for (string line = reader.ReadLine(); line != null && line != "QUIT"; line = reader.ReadLine())
                {
                    if (line == "DATA")
                    {
                        writer.WriteLine("354 end with .");
                        // Message lines are collected, each ended with CRLF, until the line
                        // holding a single dot. No dot-unstuffing is done.
                        for (string text = reader.ReadLine(); text != "."; text = reader.ReadLine())
                            data.Append(text).Append("\r\n");
                    }
                    // The same 250 reply answers every command, and after DATA it accepts the
                    // message.
                    writer.WriteLine("250 ok");
                }
                // QUIT or the client closing the connection ends the loop, and 221 is sent before
                // the streams close.
                writer.WriteLine("221 bye");
                return data.ToString();
            }
        }

        [Fact]
        public void VoidRestoresTheStockAndMarksTheSaleCancelled()
        {
            string coffee = NewProduct("Anular", 10, 20, true);
            Order sale = Complete(Member<Order>(Ring(coffee, 3), "currentOrder"));
            // Selling 3 from a stock of 20 leaves 17. The void must restore 20 and set the Voided
            // column.
            Assert.Equal(17, products.GetProduct(coffee).QuantityOnHand);

            Assert.True(orders.VoidTransaction(sale.Id));
            Assert.Equal(20, products.GetProduct(coffee).QuantityOnHand);
            Assert.True((bool)new ReceiptManager().GetOrderData(sale).Tables[0].Rows[0]["Voided"]);
        }

        [Fact]
        public void PartialRefundKeepsTheOtherItemsAndRestocksTheReturnedOnes()
        {
            string coffee = NewProduct("Devolver", 10, 20, true), milk = NewProduct("Conservar", 2.5, 50, false);
            PointOfSaleForm form = Ring(coffee, 2, milk, 1);
            Order sale = Complete(Member<Order>(form, "currentOrder"));

            // The items are picked in OrderRefundForm, then the sales screen updates the order (menuReportRefund_Click).
            OrderRefundForm pick = new OrderRefundForm();
            pick.orderId = sale.Invoice;
            // The load handler fills the grid with the order's items. Only the row whose second
            // cell holds the coffee id gets its check-box cell ticked.
            Call(pick, "OrderRefundForm_Load", null, EventArgs.Empty);
            foreach (DataGridViewRow row in Member<DataGridView>(pick, "items_data_grid_view").Rows)
                row.Cells[0].Value = (string)row.Cells[1].Value == coffee;
            // refundTransactionItems is static and shared, so it is cleared before OK to keep out
            // items left from earlier tests.
            Utility.refundTransactionItems.Clear();
            Call(pick, "ok_btn_Click", null, EventArgs.Empty);
            Assert.True(pick.itemSelected);

            Order refund = orders.GetCompleteOrderInformation(sale.Invoice);
            // After OK the static list holds the kept items. The returned items are the order's
            // items missing from it; here that is the 2 coffees.
            List<Product> returned = refund.Items.FindAll(p => !Utility.refundTransactionItems.Exists(k => k.ProductId == p.ProductId));
            double paid = refund.Total;
            refund.Items = Utility.refundTransactionItems;
            object[] args = { refund };
            // UpdateAmounts recalculates the order over the kept items only. The drop from the
            // paid total must equal the refund the pick form computed.
            Call(form, "UpdateAmounts", args);
            Assert.Equal(paid - refund.Total, pick.refundTotal, 2);
            Assert.True(orders.UpdateOrder(refund));
            Assert.True(orders.RefundTransaction(refund.Id, paid - refund.Total, false));
            // The returned quantities are added back to stock by hand: 18 + 2 = 20 coffees.
            foreach (Product p in returned)
                products.UpdateInventoryLevel(p.ProductId, p.QuantityOrdered);

            Order updated = orders.GetCompleteOrderInformation(sale.Invoice);
            Assert.Equal(milk, updated.Items[0].ProductId);
            Assert.Single(updated.Items);
            // Only the untaxed milk at 2.5 remains, and the stored Refund column holds the rest of
            // the paid total.
            Assert.Equal(2.5, updated.Total, 2);
            Assert.Equal(paid - 2.5, Convert.ToDouble(new ReceiptManager().GetOrderData(updated).Tables[0].Rows[0]["Refund"]), 2);
            Assert.Equal(20, products.GetProduct(coffee).QuantityOnHand);
            Assert.Equal(49, products.GetProduct(milk).QuantityOnHand);
        }

        [Fact]
        public void TaxAddsTheAdditionalPercentageAndFixedRates()
        {
            string coffee = NewProduct("Impuesto", 10, 20, true), milk = NewProduct("Exento", 2.5, 50, false);
            PointOfSaleForm form = Ring(coffee, 2, milk, 4);
            Order sale = Member<Order>(form, "currentOrder");
            // The tax is captured before the two new rates exist, to serve as the baseline.
            double tax = sale.Tax;

            CompanyManager company = new CompanyManager();
            TaxRate percent = new TaxRate(), fixedRate = new TaxRate();
            percent.Name = "Municipal" + run;
            percent.Type = "%";
            percent.Rate = 2;
            fixedRate.Name = "Envase" + run;
            fixedRate.Type = "$";
            fixedRate.Rate = 0.5;
            Assert.True(company.AddTaxRate(percent));
            Assert.True(company.AddTaxRate(fixedRate));
            try
            {
                Call(form, "UpdateAmounts", sale);
                // The new 2 percent applies to the 20 of taxable goods, giving 0.4. The 0.5 fixed
                // rate applies to each of the 2 taxable units, giving 1.0. The subtotal is 2 × 10
                // + 4 × 2.5 = 30.
                Assert.Equal(tax + 20 * 0.02 + 2 * 0.5, sale.Tax, 6);
                Assert.Equal(30 + sale.Tax, sale.Total, 6);

                // A refund of the taxed item gives back its price and the same taxes
                OrderRefundForm pick = new OrderRefundForm();
                pick.orderId = Complete(sale).Invoice;
                Call(pick, "OrderRefundForm_Load", null, EventArgs.Empty);
                foreach (DataGridViewRow row in Member<DataGridView>(pick, "items_data_grid_view").Rows)
                    row.Cells[0].Value = (string)row.Cells[1].Value == coffee;
                Call(pick, "ok_btn_Click", null, EventArgs.Empty);
                // Refunding the coffees keeps only the milk's 10, so the refund is the total minus
                // 10.
                Assert.Equal(sale.Total - 10, pick.refundTotal, 6);
            }
            finally
            {
                // The added rates are deleted even when an assertion fails, because the other
                // tests read the same rate table.
                company.DeleteTaxRate(percent);
                company.DeleteTaxRate(fixedRate);
            }
        }

        [Fact]
        public void ReceiptThatCannotBeSentReleasesItsAttachment()
        {
            string pdf = Path.GetTempFileName();
            // Starting and then stopping a listener yields a free local port that refuses
            // connections, so the send below fails.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            Assert.StartsWith("Failure", new ReceiptManager().SendEmailWithAttachment("cliente@example.com", "tienda@example.com", "127.0.0.1",
                port, "", "", false, "Comprobante", "Gracias", "PDF", pdf));
            // Writing and then deleting the attachment shows the failed send left no open handle
            // on it.
            File.WriteAllText(pdf, "siguiente comprobante");
            File.Delete(pdf);
        }

        [Fact]
        public void OrderOfADeletedCustomerIsStillLoaded()
        {
            CustomerManager customers = new CustomerManager();
            Customer customer = new Customer();
            customer.AccountNumber = "Borrado" + run;
            Assert.True(customers.InsertCustomer(customer));
            Order sale = Member<Order>(Ring(NewProduct("Borrado", 4, 10, true), 1), "currentOrder");
            sale.AccountNumber = customers.GetCustomer(customer.AccountNumber).CustomerId;
            sale = Complete(sale);

            Assert.True(customers.DeleteCustomer(customer.AccountNumber));
            // The order still loads after its customer is deleted, keeping the customer id and its
            // single line.
            Order loaded = orders.GetCompleteOrderInformation(sale.Invoice);
            Assert.NotNull(loaded);
            Assert.Equal(sale.AccountNumber, loaded.AccountNumber);
            Assert.Single(loaded.Items);
        }

        [Fact]
        public void UnknownProductIsNotFoundAndAQuantityMustBeANumber()
        {
            Assert.Null(products.GetProduct("NoExiste" + run));
            // ValidateIntegerData returns null for text that is not an integer, and the parsed
            // value otherwise.
            Assert.Null(Utility.ValidateIntegerData("dos"));
            Assert.Equal(2, Utility.ValidateIntegerData("2"));
        }
    }
}
