using System;
using System.Collections;
using System.Management;
using System.IO;
using TORVORIX.Common;

namespace TORVORIX.Business
{
    /// <summary>
    /// Builds the hardware signature, checks the licence and counts trial sales. It uses the files
    /// under Utility's registration folder.
    /// </summary>
    public class RegistrationManager
    {
        Data.DataAccess _dataAccess = new Data.DataAccess();
        ArrayList _alKeys = new ArrayList();
        String _productKey = String.Empty;
        String _licenseKey = String.Empty;

        public RegistrationManager()
        {
            // This folder holds the trial-usage file read in ValidateRegistration. The licence,
            // product key and registration files live in Utility's registration folder instead.
            String _registrationDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\TORVORIX";

            // Create the directory if it doesn't exist
            if (!Directory.Exists(_registrationDir))
            {
                Directory.CreateDirectory(_registrationDir);
            }
        }

        /// <summary>
        /// Errors are logged and reported as false rather than thrown.
        /// </summary>
        public bool GenerateRegistration()
        {
            try
            {
                // Create our hardware signature
                GenerateSystemKey(true);
                return true;
            }
            catch (Exception ex)
            {
                Error err = new Error();
                err.Id = (int)Errorcode.RegistrationFileNotGenerated;
                err.Message = ex.Message;
                err.Type = ex.GetType().ToString();
                err.WriteErrrorLog(err);

                return false;
            }
        }

        private void GenerateSystemKey(bool WriteFile)
        {
            // Cleared so a validation run never compares against keys from an earlier call.
            _alKeys.Clear();

            // Collect system information for our registration key
            _alKeys.Add(GetKeyValue(new ManagementObjectSearcher("Select * From Win32_BaseBoard"),null));
            _alKeys.Add(GetKeyValue(new ManagementObjectSearcher("Select * From Win32_DiskDrive"), null));
            _alKeys.Add(GetKeyValue(new ManagementObjectSearcher("Select * From Win32_NetworkAdapterConfiguration"), null));
            _alKeys.Add(GetKeyValue(new ManagementObjectSearcher("Select * From Win32_Processor"), null));
            _alKeys.Add(GetKeyValue(new ManagementObjectSearcher("Select * From Win32_OperatingSystem"), null));
            // Any non-empty name makes GetKeyValue read TotalPhysicalMemory instead of
            // SerialNumber.
            _alKeys.Add(GetKeyValue(new ManagementObjectSearcher("SELECT * FROM Win32_BIOS"), "BIOS"));

            // Generate our key file if it was requested
            if (WriteFile)
            {
                // Write to file
                StreamWriter sw = new StreamWriter(Utility.RegistrationFile, true);
                String fileContents = String.Empty;

                foreach (String key in _alKeys)
                {
                    // Values are joined with no separator, and an empty value adds nothing.
                    fileContents += key;
                }

                sw.Write(Utility.Encryption.Encrypt(fileContents, "YOUR_ENCRYPTION_KEY"));
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }
        }

        /// <summary>
        /// Returns the first matching property over all returned objects, or String.Empty when none
        /// has it. A null property value throws from ToString.
        /// </summary>
        private String GetKeyValue(ManagementObjectSearcher mos, String ValueName)
        {
            if (String.IsNullOrEmpty(ValueName))
            {
                foreach (ManagementObject mo in mos.Get())
                {
                    foreach (PropertyData currentProperty in mo.Properties)
                    {
                        if (currentProperty.Name == "SerialNumber")
                        {
                            return currentProperty.Value.ToString();
                        }
                    }
                }
            }
            else
            {
                foreach (ManagementObject mo in mos.Get())
                {
                    foreach (PropertyData currentProperty in mo.Properties)
                    {
                        if (currentProperty.Name == "TotalPhysicalMemory")
                        {
                            return currentProperty.Value.ToString();
                        }
                    }
                }
            }
            return String.Empty;
        }

        public bool GenerateProductCode()
        {
            // Only generate a product key if one doesn't exist yet
            if (!File.Exists(Utility.ProductKeyFile))
            {
                // Generate the product key to place in the product key file
                Random rnd = new Random((int)(DateTime.Now.Ticks % System.Int32.MaxValue));
                // Next excludes its upper bound, so the groups are 100–998, 1000–9998 and 100–998.
                // That gives a fixed 3-4-3 digit layout such as "RP-512-4830-207".
                String key1 = rnd.Next(100, 999).ToString();
                String key2 = rnd.Next(1000, 9999).ToString();
                String key3 = rnd.Next(100, 999).ToString();

                if (Utility.ConfigurationFile.Contains("online"))
                    _productKey = "RO-" + key1 + "-" + key2 + "-" + key3;
                else
                    _productKey = "RP-" + key1 + "-" + key2 + "-" + key3;

                // Save product key to text file
                StreamWriter sw = new StreamWriter(Utility.ProductKeyFile, false);
                sw.Write(Utility.Encryption.Encrypt(_productKey, "YOUR_ENCRYPTION_KEY"));
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }

            if (GenerateRegistration())
                return true;
            else
                return false;
        }

        /// <summary>
        /// True means licensed and the hardware accepted. Null means running as a trial, with
        /// TrialTransactionsLeft reduced. False means a bad licence, a hardware mismatch under a
        /// licence, a failed count or any exception.
        /// </summary>
        public bool? ValidateRegistration(bool detectHardware)
        {
            try
            {
                // Validate the Registration information
                if (!File.Exists(Utility.RegistrationFile))
                {
                    // Registration does not exist - we need to generate it
                    GenerateProductCode();
                }

                StreamReader sr = new StreamReader(Utility.RegistrationFile);
                // Only the first line of the registration file is decrypted.
                String fileContent = Utility.Encryption.Decrypt(sr.ReadLine(), "YOUR_ENCRYPTION_KEY");
                sr.Close();

                int checkRegCode = 0;

                // Check to see wether we check for hardware changes or not
                bool allowProgramAccess = false;
                if (detectHardware)
                {
                    // Read through the hardware keys to make sure all the hardware areas are here
                    GenerateSystemKey(false);
                    foreach (String key in _alKeys)
                    {
                        if (fileContent.Contains(key))
                            checkRegCode++;
                    }

                    // At least three hardware values match - activate the program
                    if (checkRegCode >= 3)
                    {
                        allowProgramAccess = true;
                    }
                }
                else
                {
                    allowProgramAccess = true;
                }

                // Check to see if a license key exists. This key would have come from the user purchasing the software
                // and having key generated for its hardware that has not expired
                if (File.Exists(Utility.LicenseFile))
                {
                    // Get the license information from the license file
                    StreamReader licReader = new StreamReader(Utility.LicenseFile);
                    _licenseKey = Utility.Encryption.Decrypt(licReader.ReadLine(), "YOUR_ENCRYPTION_KEY");
                    licReader.Close();

                    // Get the product key so we can compare it with our license key later on
                    licReader = new StreamReader(Utility.ProductKeyFile);
                    _productKey = Utility.Encryption.Decrypt(licReader.ReadLine(), "YOUR_ENCRYPTION_KEY");
                    licReader.Close();

                    // With a licence file present, the trial count is never consulted. A failed
                    // licence or hardware check returns false.
                    if (ValidateLicense())
                    {
                        if (allowProgramAccess)
                        {
                            // Registration matches and is valid
                            Utility.ProgramIsRegistered = true;
                            return true;
                        }
                    }
                    return false;
                }
                // Data has been entered in the past - remove the trial transactions previously used from the total allowed
                else if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\TORVORIX\\" + Utility.TrialTransactionsUsedFile))
                {
                    StreamReader sr2 = new StreamReader(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\TORVORIX\\" + Utility.TrialTransactionsUsedFile);

                    // Evaluate only the new transactions - to see know many trial transactions the user has left
                    checkRegCode = _dataAccess.GetTotalTransactions() - int.Parse(Utility.Encryption.Decrypt(sr2.ReadLine(), "YOUR_ENCRYPTION_KEY"));
                }
                // Data has not been entered in the past - we need to evaluate all transactions
                else
                {
                    // Check to see if the transaction count is not over the limit
                    checkRegCode = _dataAccess.GetTotalTransactions();
                }

                // In the event an exception was thrown while trying to get the transaction count
                if (checkRegCode != (-1))
                {
                    // Subtracts from the current value. With 100 allowed and 30 sales, 70 remain;
                    // a second call in the same session deducts again.
                    Utility.TrialTransactionsLeft -= checkRegCode;
                    return null;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {                
                Error err = new Error();
                err.Id = (int)Errorcode.RegistrationValidationFailed;
                err.Message = ex.Message;
                err.Type = ex.GetType().ToString();
                err.WriteErrrorLog(err);
                return false;
            }
        }

        /// <summary>
        /// Throws when the product key file is missing or does not parse. A licence that does not
        /// parse reads as 0. A mismatch deletes the licence file.
        /// </summary>
        public bool ValidateLicense()
        {
            // Get a file ready to check why this is being done if the program is not validated
            StreamWriter validationFile = new StreamWriter(Utility.AppFolderPath + "\\License.txt");
            validationFile.Write("========= LICENSE CHECK =========" + Environment.NewLine);
            validationFile.Flush();

            StreamReader sr = new StreamReader(Utility.ProductKeyFile);
            // Dashes and the letters R and P are stripped before parsing, so "RP-512-4830-207"
            // becomes 5124830207.
            double dProductKey = double.Parse(Utility.Encryption.Decrypt(sr.ReadLine(), "YOUR_ENCRYPTION_KEY").Replace("-", String.Empty).Replace("R", String.Empty).Replace("P", String.Empty));
            sr.Close();

            sr = new StreamReader(Utility.LicenseFile);
            double dLicenseKey;
            double.TryParse(Utility.Encryption.Decrypt(sr.ReadLine(), "YOUR_ENCRYPTION_KEY"), out dLicenseKey);
            sr.Close();

            // Run the product key through the license key generation routine
            dProductKey = (dProductKey / 2) - 134679852456;
            dProductKey = dProductKey * 10;
            dProductKey = dProductKey * 2;
            // Adding twice the negated value leaves -dProductKey, so this step flips the sign.
            dProductKey = dProductKey + ((0 - dProductKey)) * 2;

            validationFile.Close();

            // Exact double comparison; any difference in the licence value fails.
            if (dProductKey == dLicenseKey)
                return true;
            else
            {
                // Remove the license file - it was bogus or obtained from another system.
                if (File.Exists(Utility.LicenseFile))
                    File.Delete(Utility.LicenseFile);
                return false;
            }
        }

        public String GetPurchaseLink(string version)
        {
            return _dataAccess.GetPurchaseLink(version);
        }
    }
}
