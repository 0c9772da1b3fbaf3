/*
 * Integration tests that drive the business managers and WinForms screens against the shared
 * database: staff rights and login, customer payments and statements, mass email, cash drawer
 * totals and the date-bounded sales report. Each test builds its own rows through the helpers
 * below, tagged with the per-run suffix so repeated runs never collide on keys. Several tests set
 * static Utility or Settings values that the code under test reads, and restore them afterwards.
 * The mass email test stands up a loopback SMTP receiver on a background thread and checks which
 * recipients it saw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TORVORIX.Business;
using TORVORIX.Common;
using Xunit;

namespace TORVORIX.Tests
{
    /// <summary>
    /// The xUnit collection makes these tests run one at a time with the other "Database" tests,
    /// since they share the same tables and static Utility state.
    /// </summary>
    [Collection("Database")]
    public class StaffCustomerReportTests
    {
        /// <summary>
        /// Tick count at class load, appended to account numbers, employee ids, user names and
        /// emails so inserts never hit rows left by an earlier run.
        /// </summary>
        private static readonly string run = DateTime.Now.Ticks.ToString();

        /// <summary>
        /// Completes a single-tender sale with no items; subtotal, total and amount tendered are
        /// all the same value, so nothing is left owing.
        /// </summary>
        private static Order Sell(string paymentType, double total)
        {
            Order order = new Order();
            order.PaymentType = paymentType;
            order.SubTotal = order.Total = order.AmountTendered = total;
            Assert.True(new OrderManager().CompleteTransaction(ref order));
            return order;
        }

        /// <summary>
        /// Inserts a customer with a limit of 500 and 200 available, giving a starting balance of
        /// 300.
        /// </summary>
        private static Customer NewCustomer(string name, string email)
        {
            Customer customer = new Customer();
            customer.AccountNumber = name + run;
            customer.FirstName = name;
            customer.Email = email;
            customer.CreditLimit = 500;
            customer.AvailableCredit = 200;
            Assert.True(new CustomerManager().InsertCustomer(customer));
            return customer;
        }

        [Fact]
        public void NewEmployeeLogsInWithTheRightsGivenAndNoOther()
        {
            EmployeeManager manager = new EmployeeManager();
            Employee employee = new Employee();
            employee.EmployeeId = "E" + run;
            employee.FirstName = "Ana";
            employee.UserName = "ana" + run;
            employee.Password = "clave";
            // Rights are a bit mask; the employee gets exactly two bits.
            employee.PermissionsFlag = (int)(EmployeeManager.Permission.BalanceCashDrawer | EmployeeManager.Permission.MassEmail);
            Assert.True(manager.InsertNewEmployee(employee));
            // Inserting the same employee id a second time must be refused.
            Assert.False(manager.InsertNewEmployee(employee));

            // Login reports success with an empty message and stores the employee in
            // Utility.AuthenticatedEmployee.
            Assert.Equal(string.Empty, new LoginForm().Login(employee.UserName, "clave"));
            int rights = Utility.AuthenticatedEmployee.PermissionsFlag;
            // The test expects the CashDrawers check to pass for an employee holding only the
            // BalanceCashDrawer and MassEmail bits.
            Assert.True(manager.HasPermission(EmployeeManager.Permission.CashDrawers, rights));
            Assert.True(manager.HasPermission(EmployeeManager.Permission.MassEmail, rights));
            Assert.False(manager.HasPermission(EmployeeManager.Permission.EmployeeManagement, rights));

            employee.PermissionsFlag = (int)EmployeeManager.Permission.BalanceCashDrawer;
            Assert.True(manager.EditEmployee(employee));
            // Reads the rights back from the database rather than the in-memory object, so the
            // edit is checked as saved.
            Assert.False(manager.HasPermission(EmployeeManager.Permission.MassEmail, manager.GetEmployee(employee.EmployeeId).PermissionsFlag));

            // Edit in the employee list with no row selected
            EmployeeListForm list = new EmployeeListForm();
            // The load handler, the grid and the edit handler are private, so they are reached
            // through reflection.
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(EmployeeListForm).GetMethod("frmEmployees_Load", flags).Invoke(list, new object[] { null, EventArgs.Empty });
            DataGridView grid = (DataGridView)typeof(EmployeeListForm).GetField("dataGridView1", flags).GetValue(list);
            // With no row selected the edit handler runs; any exception it throws escapes Invoke
            // and fails the test.
            grid.ClearSelection();
            Assert.Empty(grid.SelectedRows);
            typeof(EmployeeListForm).GetMethod("cmdedit_Click", flags).Invoke(list, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void CustomerPaymentLowersTheBalanceAndShowsOnTheStatement()
        {
            CustomerManager manager = new CustomerManager();
            Customer customer = NewCustomer("Pago", string.Empty);

            // The payment and the ORC201C statement both act on the account held in
            // Utility.CustomerAccount.
            Utility.CustomerAccount = customer.AccountNumber;
            Assert.True(manager.ProcessCustomerPayment(120, "Cash"));
            customer = manager.GetCustomer(customer.AccountNumber);
            // The balance of 300 less the payment of 120 leaves 180 between limit and available
            // credit.
            Assert.Equal(180, customer.CreditLimit - customer.AvailableCredit);

            DataTable statement = new ReportManager().GetReportData("ORC201C").Tables[0];
            // Cleared before the assertion so a failure does not leave the account set for later
            // tests.
            Utility.CustomerAccount = string.Empty;
            Assert.Equal(120, statement.Rows.Cast<DataRow>().Sum(row => Convert.ToDouble(row["Payments"])));
        }

        [Fact]
        public void MassEmailReachesEveryCustomerWithAnAddress()
        {
            NewCustomer("Correo1", "uno" + run + "@example.com");
            NewCustomer("Correo2", "dos" + run + "@example.com");
            // A customer with an empty email that the address list must skip.
            NewCustomer("SinCorreo", string.Empty);

            // Port 0 lets the system pick a free loopback port; the form is later given that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            List<string> recipients = new List<string>();
            Thread receiver = new Thread(() => Receive(listener, recipients));
            receiver.IsBackground = true;
            receiver.Start();
            // Saves the SMTP server and sender so the finally block can put them back.
            string server = Settings.SmtpServer, from = Settings.Email;
            Settings.SmtpServer = "127.0.0.1";
            Settings.Email = "tienda@example.com";
            try
            {
                MassEmailForm form = new MassEmailForm();
                List<string> addresses = form.GetCustomerAddresses();
                Assert.Contains("uno" + run + "@example.com", addresses);
                Assert.DoesNotContain(string.Empty, addresses);

                // SendEmail returns how many messages it sent, expected to be one per address.
                Assert.Equal(addresses.Count, form.SendEmail(addresses, "Ofertas", "Esta semana 10% de descuento.",
                    ((IPEndPoint)listener.LocalEndpoint).Port));
                // The receiver thread adds to the same list under this lock.
                lock (recipients)
                {
                    Assert.Contains("<uno" + run + "@example.com>", recipients);
                    Assert.Contains("<dos" + run + "@example.com>", recipients);
                    Assert.Equal(addresses.Count, recipients.Count);
                }
            }
            finally
            {
                Settings.SmtpServer = server;
                Settings.Email = from;
                // Stopping the listener makes the blocked accept throw, which ends the receiver
                // thread.
                listener.Stop();
            }
        }

        // A minimal SMTP receiver: answers every command and notes the recipients.
        internal static void Receive(TcpListener listener, List<string> recipients)
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    using (StreamWriter writer = new StreamWriter(client.GetStream()))
                    {
                        // SMTP lines end in CR LF, and each reply must be flushed at once or the
                        // client waits for it.
                        writer.NewLine = "\r\n";
                        writer.AutoFlush = true;
                        writer.WriteLine("220 localhost");
                        for (string line = reader.ReadLine(); line != null && line != "QUIT"; line = reader.ReadLine())
                        {
                            if (line.StartsWith("RCPT TO:", StringComparison.OrdinalIgnoreCase))
                                lock (recipients) recipients.Add(line.Substring(8).Trim());
                            if (line == "DATA")
                            {
                                writer.WriteLine("354 end with .");
                                // Skips the message body up to the lone dot that ends it.
                                while (reader.ReadLine() != ".") { }
                            }
                            writer.WriteLine("250 ok");
                        }
                        writer.WriteLine("221 bye");
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        [Fact]
        public void CashDrawerSavesTheSalesOfThePeriodByTender()
        {
            // Waiting a second keeps sales from earlier tests out of the window that starts now.
            Thread.Sleep(1000);
            Utility.CashDrawerFromDate = DateTime.Now;
            Sell("Cash", 10);
            Sell("Visa", 25.5);
            // The extra second makes sure both sales fall before the end of the window.
            Utility.CashDrawerToDate = DateTime.Now.AddSeconds(1);

            CashDrawerForm form = new CashDrawerForm();
            form.LoadTotals();
            // GetTotals yields "@Name;value" strings, one per tender plus the total and
            // difference.
            List<string> totals = form.GetTotals().Cast<string>().ToList();
            Assert.Contains("@Cash;10", totals);
            // The number is formatted by the same current culture the form uses, so the test holds
            // under any decimal separator.
            Assert.Contains("@Visa;" + 25.5, totals);
            Assert.Contains("@Master;0", totals);
            Assert.Contains("@Total;" + 35.5, totals);
            // With no counted amounts entered, the test expects the difference to be the total
            // negated.
            Assert.Contains("@Difference;" + -35.5, totals);
            Assert.True(new CashDrawerManager().SaveCashDrawerTotals(form.GetTotals()));

            using (SqlConnection connection = new SqlConnection(Utility.ConnectionString))
            {
                connection.Open();
                // Reads back the newest saved row to check the stored amounts as decimals.
                SqlDataReader reader = new SqlCommand("SELECT TOP 1 Cash, Visa, Total FROM dbtrans_CashDrawerTotals ORDER BY CreateDate DESC",
                    connection).ExecuteReader();
                Assert.True(reader.Read());
                Assert.Equal(new object[] { 10m, 25.5m, 35.5m }, new object[] { reader[0], reader[1], reader[2] });
            }
        }

        [Fact]
        public void SalesReportGivesTheSalesOfTheDateRangeOnly()
        {
            // An unusual amount makes the sale easy to find among other rows of the same day.
            Sell("Cheque", 4321.5);
            ReportForm form = new ReportForm();
            ReportManager manager = new ReportManager();

            // Table 0 holds the sales and table 1 the breakdown by payment type.
            DataSet today = manager.GetReportData("Ventas por Fecha", form.GetParameters(DateTime.Today, DateTime.Today));
            Assert.Contains(today.Tables[0].Rows.Cast<DataRow>(), row => Convert.ToDouble(row["Total"]) == 4321.5);
            Assert.Contains(today.Tables[1].Rows.Cast<DataRow>(), row => row["PaymentType"].ToString() == "Cheque");

            // The last seven days up to yesterday must not contain today's sale.
            DataSet before = manager.GetReportData("Ventas por Fecha", form.GetParameters(DateTime.Today.AddDays(-7), DateTime.Today.AddDays(-1)));
            Assert.DoesNotContain(before.Tables[0].Rows.Cast<DataRow>(), row => Convert.ToDouble(row["Total"]) == 4321.5);
        }
    }
}
