/*
 * Checks helpers that need no database: permission bits, encryption of strings and files with the
 * utility key, e-mail delivery to every recipient list, quote escaping, the settings file and
 * licence validation. The e-mail test reuses the SMTP receive helper from
 * StaffCustomerReportTests. It runs that helper on a background thread against a loopback listener
 * and shares a recipient list with it.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TORVORIX.Business;
using TORVORIX.Common;
using Xunit;

namespace TORVORIX.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void PermissionIsGrantedOnlyWhenItsBitIsSet()
        {
            EmployeeManager manager = new EmployeeManager();
            // Two permission bits combined with OR. The assertions show that VoidReceipts is
            // granted by this mask and All is refused for it, while the Admin value is granted
            // All.
            int cashier = (int)EmployeeManager.Permission.VoidTransactions | (int)EmployeeManager.Permission.MassEmail;

            Assert.True(manager.HasPermission(EmployeeManager.Permission.VoidReceipts, cashier));
            Assert.False(manager.HasPermission(EmployeeManager.Permission.EmployeeManagement, cashier));
            Assert.False(manager.HasPermission(EmployeeManager.Permission.All, cashier));
            Assert.True(manager.HasPermission(EmployeeManager.Permission.All, (int)EmployeeManager.Permission.Admin));
        }

        [Fact]
        public void EncryptionRoundTripsStringsAndFilesWithTheProductKey()
        {
            string cipher = Utility.Encryption.Encrypt("RP-123-4567-890", Utility.UtilityKey);
            Assert.NotEqual("RP-123-4567-890", cipher);
            Assert.Equal("RP-123-4567-890", Utility.Encryption.Decrypt(cipher, Utility.UtilityKey));

            // One temp name yields three files: the plain source, an .ezef encrypted copy and an
            // .ezbak decrypted copy.
            string plain = Path.GetTempFileName(), encrypted = plain + ".ezef", decrypted = plain + ".ezbak";
            File.WriteAllText(plain, "INSERT INTO tblCategory(Name) VALUES ('Bebidas')");
            // Longer files of an earlier backup are replaced, not overwritten in part
            File.WriteAllText(encrypted, new string('x', 500));
            File.WriteAllText(decrypted, new string('x', 500));
            Utility.Encryption.Encrypt(plain, encrypted, Utility.UtilityKey);
            Utility.Encryption.Decrypt(encrypted, decrypted, Utility.UtilityKey);

            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(encrypted));
            // Text equality after the round trip also proves the 500-character files left from
            // before were replaced, because leftover x characters would follow the plain text.
            Assert.Equal(File.ReadAllText(plain), File.ReadAllText(decrypted));
        }

        [Fact]
        public void EmailIsSentToTheCcAndBccAddressesToo()
        {
            // Port 0 lets the operating system pick a free port, which is read back from
            // LocalEndpoint for SmtpPort.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            List<string> recipients = new List<string>();
            Thread receiver = new Thread(() => StaffCustomerReportTests.Receive(listener, recipients));
            // As a background thread, the receiver cannot keep the test process alive if its
            // session never ends.
            receiver.IsBackground = true;
            receiver.Start();
            try
            {
                MelviVia.Utilities.Email email = new MelviVia.Utilities.Email();
                email.ToAddress.Add("cliente@example.com");
                email.Cc.Add("gerente@example.com");
                email.Bcc.Add("contador@example.com");
                email.FromAddress = "tienda@example.com";
                email.MailServer = "127.0.0.1";
                email.SmtpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                email.Subject = "Cierre";
                email.Body = "Ventas del día.";

                // SendEmail reports success with the string Success. The recipients must then
                // arrive as To, Cc and Bcc in that order, each in angle brackets as in the SMTP
                // envelope.
                Assert.Equal("Success", email.SendEmail());
                lock (recipients)
                    Assert.Equal(new[] { "<cliente@example.com>", "<gerente@example.com>", "<contador@example.com>" }, recipients);
            }
            finally
            {
                // The listener is stopped even when an assertion fails, which frees its port.
                listener.Stop();
            }
        }

        [Fact]
        public void ValidateTextDoublesSingleQuotes()
        {
            Assert.Equal("O''Brien", Utility.ValidateText("O'Brien"));
        }

        [Fact]
        public void SettingsAreStoredInTheSettingsFile()
        {
            // This writes to the real settings file, so the value is still there after the test
            // ends.
            Utility.SetSingleConfigurationSetting("ReceiptCopies", "2");

            Assert.Contains("<ReceiptCopies>2</ReceiptCopies>", File.ReadAllText(Utility.SettingsFile));
            Assert.Equal("2", Utility.GetSingleConfigurationSetting("ReceiptCopies"));
            // A setting that is missing reads back as an empty string, not null.
            Assert.Equal(string.Empty, Utility.GetSingleConfigurationSetting("NoSuchSetting"));
        }

        [Fact]
        public void WrongLicenceIsRefusedAndDeleted()
        {
            // Both values are written encrypted with the utility key. The licence does not
            // validate against this product key, so it is refused and its file is deleted.
            File.WriteAllText(Utility.ProductKeyFile, Utility.Encryption.Encrypt("RP-123-4567-890", Utility.UtilityKey));
            File.WriteAllText(Utility.LicenseFile, Utility.Encryption.Encrypt("1234567890", Utility.UtilityKey));

            Assert.False(new RegistrationManager().ValidateLicense());
            Assert.False(File.Exists(Utility.LicenseFile));
        }
    }
}
