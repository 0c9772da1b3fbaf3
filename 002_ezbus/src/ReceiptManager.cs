using System;
using System.Data;
using TORVORIX.Common;
using System.Net;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;

namespace TORVORIX.Business
{
    public class ReceiptManager
    {
        Data.DataAccess _DataAccess = new Data.DataAccess();

        public ReceiptManager()
        {

        }

        public DataSet GetOrderData(Order order)
        {
            return _DataAccess.GetOrderData(order);
        }

        public DataSet GetOrderDetailData(Order order)
        {
            return _DataAccess.GetOrderDetailData(order);
        }

        /// <summary>
        /// Never throws. The result is "Success" or "Failure: " plus the exception message, so
        /// callers must test the string.
        /// </summary>
        public String SendEmailWithAttachment(String ToAddress, String FromAddress, String SmtpServer, int SmtpPort, String EmailUserName, String EmailPassword, bool UseAuthentication, String EmailSubject, String EmailBody, String AttachmentName, String FileAttachment)
        {
            MailMessage objMailMessage = null;
            try
            {
                // Setup the mail message
                objMailMessage = new MailMessage(FromAddress, ToAddress, EmailSubject, EmailBody);

                // Make sure the attachment exists first
                if (FileAttachment != String.Empty && File.Exists(FileAttachment))
                {
                    // Get the attachment and setup the attachment properties
                    FileStream fs = new FileStream(FileAttachment, FileMode.Open, FileAccess.Read);
                    Attachment oAttachment = new Attachment(fs, AttachmentName);
                    oAttachment.Name = AttachmentName;
                    // Labelled text/plain whatever the file holds.
                    oAttachment.ContentType = new ContentType("text/plain");

                    // Add the attachment to the mail message
                    objMailMessage.Attachments.Add(oAttachment);
                }

                // Create the smtp client object and send the email
                SmtpClient objSMTPClient = new SmtpClient(SmtpServer, SmtpPort);
                // If we need to authenticate with the SMTP server - we should use a network credential
                if (UseAuthentication)
                {
                    NetworkCredential objCredential = new NetworkCredential(EmailUserName, EmailPassword);
                    objSMTPClient.Credentials = objCredential;
                }
                // Blocks until the server accepts the message or an exception is raised.
                objSMTPClient.Send(objMailMessage);

                return "Success";
            }
            catch (Exception ex)
            {
                return "Failure: " + ex.Message;
            }
            finally
            {
                // Release the message and its attachment's file for the next receipt, sent or not (Mono's message does not release it)
                if (objMailMessage != null)
                {
                    objMailMessage.Attachments.Dispose();
                    objMailMessage.Dispose();
                }
            }
        }
    }
}
