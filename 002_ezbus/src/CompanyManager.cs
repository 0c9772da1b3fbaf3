using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;

using TORVORIX.Common;
using TORVORIX.Data;

namespace TORVORIX.Business
{
    public class CompanyManager
    {
        private DataAccess _dataAccess = new DataAccess();  
      
        public CompanyManager() { }

        public bool SaveCompanySettings(Company company)
        {
            return _dataAccess.SaveCompanySettings(company);
        }

        //Populates the settings class with company info for use
        public bool GetCompanyInformation()
        {  
            Company currentCompany;
            Error error;

            currentCompany = _dataAccess.GetCompanyInformation();
            if (currentCompany == null)
            {
                return false;
            }

            try
            {
                Settings.StoreId = currentCompany.Id;
                Settings.Name = currentCompany.Name;
                Settings.Address1 = currentCompany.Address1;
                Settings.Address2 = currentCompany.Address2;
                Settings.City = currentCompany.City;
                Settings.State = currentCompany.State;
                Settings.Zip = currentCompany.Zip;
                Settings.Phone = currentCompany.Phone;
                Settings.Email = currentCompany.Email;
                Settings.Website = currentCompany.Website;
                Settings.TaxRate = currentCompany.TaxRate;
                Settings.ReceiptPrinter = currentCompany.ReceiptPrinter;
                Settings.ReceiptCopies = currentCompany.ReceiptCopies;
                Settings.ReceiptPaperType = currentCompany.ReceiptPaper;
                Settings.DrawerLimit = currentCompany.DrawerLimit;
                Settings.DrawerAllowableOffset = currentCompany.DrawerAllowableOffset;
                Settings.EmailUsername = currentCompany.EmailUsername;
                Settings.EmailPassword = currentCompany.EmailPassword;
                Settings.SmtpServer = currentCompany.SmtpServer;
                Settings.LoginRequired = currentCompany.LoginRequired;
                Settings.DbBackupLocation = currentCompany.DbBackupLocation;
                Settings.DbBackupTime = currentCompany.DbBackupTime;
                
                Settings.DbBackupUsername = currentCompany.DbBackupUsername;
                Settings.DbBackupPassword = currentCompany.DbBackupPassword;
                
                return true;
            }
            catch (Exception ex)
            {
                error = new Error();
                error.Id = 1020;
                error.Message = ex.Message;
                error.Type = ex.GetType().ToString();
                error.WriteErrrorLog(error);
                return false;
            }
        }

        /// <summary>
        ///   Gets a list of additional tax rates.
        /// </summary>
        /// <returns>List of TaxRate objects.</returns>
        public List<TaxRate> GetAdditionalTaxRates()
        {
            return _dataAccess.GetAdditionalTaxRates();
        }

        /// <summary>
        ///   Adds the given tax rate to the database and returns true on success, 
        ///   or false on failure.
        /// </summary>
        /// <param name="TaxRate">The tax rate to add.</param>
        /// <returns>True on success, false on failure.</returns>
        public bool AddTaxRate(TaxRate TaxRate)
        {
            return _dataAccess.AddTaxRate(TaxRate);
        }

        /// <summary>
        ///   Deletes the given tax rate from the database.
        /// </summary>
        /// <param name="TaxRate">The tax rate to delete.</param>
        /// <returns>True on success, false on failure.</returns>
        public bool DeleteTaxRate(TaxRate TaxRate)
        {
            return _dataAccess.DeleteTaxRate(TaxRate);
        }

        /// <summary>
        ///   Verifies online backup login information.
        /// </summary>
        /// <returns>True on success, false on failure and null if there's a connection issue.</returns>
        public bool? VerifyOnlineBackupLogin(string Username, string Password)
        {
            return _dataAccess.VerifyOnlineBackupLogin(Username, Password);
        }

        /// <summary>
        ///   Returns true if a company with the given email address exists, false otherwise.
        /// </summary>
        /// <param name="email">Company email address to check.</param>
        /// <returns>True if the company exists, false otherwise.</returns>
        public bool CompanyExists(string email)
        {
            return _dataAccess.CompanyExists(email);
        }

        /// <summary>
        ///   Sends a message to sales representatives about a new Express POS signup or update.
        /// </summary>
        /// <param name="company">Company to notify representatives about.</param>
        public void SendInternalNotification(Company company)
        {
            // Runs outside the try below, so exceptions from the data layer reach the caller. Only
            // the mail part is suppressed.
            _dataAccess.SendInternalNotification(company);
            
            try
            {
                StreamReader sr;
                MailMessage mailMessage;
                SmtpClient smtpMail;
                string productKey;
                string appType;
                string fromMail;
                string toMail;
                string subject;
                string body;

                // The product key is read only when the file exists, and only its first line is
                // used.
                if (File.Exists(Utility.ProductKeyFile))
                {
                    sr = new StreamReader(Utility.ProductKeyFile);
                    productKey = Utility.Encryption.Decrypt(sr.ReadLine(), Utility.UtilityKey);
                    sr.Close();
                    sr.Dispose();
                }

                // The presence of InUse.txt in the application folder marks a service
                // installation. Otherwise the installation is reported as desktop.
                if (File.Exists(Utility.AppFolderPath + @"InUse.txt"))
                {
                    appType = @"Service";
                }
                else
                {
                    appType = @"Desktop";
                }

                fromMail = "TORVORIX4@gmail.com";
                toMail = "TORVORIX4@gmail.com";
                // The subject carries the application version so notifications from different
                // builds can be told apart.
                subject = @"New TORVORIX Customer Notification (Version " + Utility.GetVersionInformation() + @")";

                body = "A new or updated customer has been configured.  His/her information is:\r\nCompany Name: " + company.Name
                    + "\r\nCompany Address: " + company.Address1
                    + "\r\nCompany Address 2: " + company.Address2
                    + "\r\nCompany City: " + company.City
                    + "\r\nCompany State: " + company.State
                    + "\r\nCompany Zip: " + company.Zip
                    + "\r\nCompany Phone: " + company.Phone
                    + "\r\nCompany Email: " + company.Email
                    + "\r\nApplication Type: " + appType;

                // Both the message and the client are disposed when the block ends, including when
                // Send throws.
                using (mailMessage = new MailMessage(fromMail, toMail, subject, body))
                using (smtpMail = new SmtpClient("smtp.gmail.com", 587))
                {
                    smtpMail.Send(mailMessage);
                }
            }
            catch
            {
                // Suppress exceptions.
            }
        }
    }
}
