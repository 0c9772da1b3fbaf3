using System.IO;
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

            string plain = Path.GetTempFileName(), encrypted = plain + ".ezef", decrypted = plain + ".ezbak";
            File.WriteAllText(plain, "INSERT INTO tblCategory(Name) VALUES ('Bebidas')");
            Utility.Encryption.Encrypt(plain, encrypted, Utility.UtilityKey);
            Utility.Encryption.Decrypt(encrypted, decrypted, Utility.UtilityKey);

            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(encrypted));
            Assert.Equal(File.ReadAllText(plain), File.ReadAllText(decrypted));
        }

        [Fact]
        public void ValidateTextDoublesSingleQuotes()
        {
            Assert.Equal("O''Brien", Utility.ValidateText("O'Brien"));
        }

        [Fact]
        public void SettingsAreStoredInTheSettingsFile()
        {
            Utility.SetSingleConfigurationSetting("ReceiptCopies", "2");

            Assert.Contains("<ReceiptCopies>2</ReceiptCopies>", File.ReadAllText(Utility.SettingsFile));
            Assert.Equal("2", Utility.GetSingleConfigurationSetting("ReceiptCopies"));
            Assert.Equal(string.Empty, Utility.GetSingleConfigurationSetting("NoSuchSetting"));
        }

        [Fact]
        public void WrongLicenceIsRefusedAndDeleted()
        {
            File.WriteAllText(Utility.ProductKeyFile, Utility.Encryption.Encrypt("RP-123-4567-890", Utility.UtilityKey));
            File.WriteAllText(Utility.LicenseFile, Utility.Encryption.Encrypt("1234567890", Utility.UtilityKey));

            Assert.False(new RegistrationManager().ValidateLicense());
            Assert.False(File.Exists(Utility.LicenseFile));
        }
    }
}
