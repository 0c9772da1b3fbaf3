/*
 * Runs SQL Server stored procedures, encrypts and decrypts data with Rijndael keyed from a
 * password, checks user input, sends SMTP mail and probes for network reachability.
 * SiteConnections picks a connection string from ConnectionStrings by site name and forwards calls
 * to a private DataConnections. DataConnections reports failure by returning null or false and
 * writing the exception text to the shared static Errors.Message. Every password-based crypto
 * overload derives a 32-byte key and then a 16-byte IV from the password with one fixed salt, so
 * data is recovered only by the matching Decrypt overload with the same password. Email collects
 * recipients, attachments and server settings in properties, then builds and sends the message in
 * one SendEmail call.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Net.Mail;

namespace MelviVia
{
    /// <summary>
    /// One process-wide message shared by every DataConnections and SiteConnections instance. The
    /// shown code sets it only on failure and never resets it, so it keeps the last error, from
    /// whichever caller, even after later calls succeed.
    /// </summary>
    public static class Errors
    {
        private static string message = "";

        public static string Message
        {
            get { return message; }
            set { message = value; }
        }
    }

    #region Data Private Class

    /// <summary>
    /// Wraps a single SqlConnection that both methods reuse. The fields are public so
    /// SiteConnections can assign the connection string directly before any call.
    /// </summary>
    class DataConnections
    {
        #region Variables

        public SqlConnection DbConn = new SqlConnection();
        public SqlCommand DbCommand = new SqlCommand();
        public SqlDataAdapter DbAdapter = null;
        public SqlDataReader DbReader = null;

        #endregion Variables

        public DataConnections()
        {

        }

        /// <summary>
        /// Each Parameters entry is a string "name|value"; every value is passed as a string.
        /// Returns the filled table, or null on any failure with the reason in Errors.Message. An
        /// entry without '|' makes IndexOf return -1, so Substring throws; that is caught and gives
        /// null.
        /// </summary>
        public DataTable GetData(String StoredProcName, ArrayList Parameters)
        {
            DataTable dt = new DataTable();

            // Open throws on a SqlConnection that is already open, so this polls every millisecond
            // until the shared connection is closed by the finally block of an earlier call.
            while (DbConn.State != ConnectionState.Closed)
            {
                Thread.Sleep(1);
            }

            try
            {
                //Create Command Object using Stored Procedure and Conn object
                DbCommand = new SqlCommand(StoredProcName, DbConn);

                //Set the Command Object to a Stord Procedure
                DbCommand.CommandType = CommandType.StoredProcedure;

                //Add any parameters to Stored Procedure
                if (Parameters != null)
                {
                    string str = "";
                    string val = "";

                    foreach (string sValue in Parameters)
                    {
                        // Name is the text before the first '|', e.g. "@Id|42" gives name "@Id".
                        str = sValue.Substring(0, sValue.IndexOf("|"));
                        // Drops everything up to and including the first '|', so the value may
                        // itself contain '|': "@Note|a|b" gives value "a|b".
                        val = sValue.Remove(0, sValue.IndexOf("|") + 1);

                        DbCommand.Parameters.AddWithValue(str, val);
                    }

                    str = null;
                    val = null;
                }

                // Opened explicitly and closed in finally, so the connection is back to Closed for
                // the next call's wait loop whether Fill succeeds or throws.
                DbConn.Open();
                DbAdapter = new SqlDataAdapter(DbCommand);
                DbAdapter.Fill(dt);

                return dt;
            }
            catch (Exception ex)
            {
                Errors.Message = "Error retrieving data:" + 
                        System.Environment.NewLine + System.Environment.NewLine + ex.Message;
                return null;
            }
            finally
            {
                // Also runs after the return in the try and after the catch, so the connection is
                // closed on both paths.
                DbConn.Close();

                DbCommand.Dispose();
                if (DbAdapter != null)
                    DbAdapter.Dispose();
            }
        }




        /// <summary>
        /// Uses the same "name|value" parameter format and wait loop as GetData but runs
        /// ExecuteNonQuery. Returns true on success, or false with the reason in Errors.Message.
        /// </summary>
        public Boolean SaveData(String StoredProcName, ArrayList Parameters)
        {
            while (DbConn.State != ConnectionState.Closed)
            {
                Thread.Sleep(1);
            }

            try
            {
                //Create Command Object using Stored Procedure and Conn object
                DbCommand = new SqlCommand(StoredProcName, DbConn);

                //Set the Command Object to a Stord Procedure
                DbCommand.CommandType = CommandType.StoredProcedure;

                //Add any parameters to Stored Procedure
                if (Parameters != null)
                {
                    string str = "";
                    string val = "";

                    foreach (string sValue in Parameters)
                    {
                        str = sValue.Substring(0, sValue.IndexOf("|"));
                        val = sValue.Remove(0, sValue.IndexOf("|") + 1);

                        DbCommand.Parameters.AddWithValue(str, val);
                    }

                    str = null;
                    val = null;
                }

                DbConn.Open();
                DbCommand.ExecuteNonQuery();
                return true;
                
            }
            catch (Exception ex)
            {
                Errors.Message = "Error saving data:" + 
                        System.Environment.NewLine + System.Environment.NewLine + ex.Message;
                return false;
            }
            finally
            {
                DbConn.Close();
                DbCommand.Dispose();
            }
        }
    }

    #endregion Data Private Class

    #region Site Connections Class

    /// <summary>
    /// Maps a site name to a connection string when constructed. GetData then uses that string on
    /// the shared DataConnections.
    /// </summary>
    public class SiteConnections
    {
        DataConnections dc = new DataConnections();
        ConnectionStrings cs = new ConnectionStrings();

        public SiteConnections(string SiteName)
        {
            // The match ignores case, so "MelviVia" and "melvivia" both select cs.MelviVia. A null
            // SiteName throws here.
            switch (SiteName.ToLower())
            {
                case "melvivia":
                    dc.DbConn.ConnectionString = cs.MelviVia;
                    break;

                case "velvavia":
                    dc.DbConn.ConnectionString = cs.VelvaVia;
                    break;

                default:
                    // An unknown site leaves an empty connection string, so a later GetData fails
                    // at Open and returns null.
                    dc.DbConn.ConnectionString = "";
                    break;
            }
        }

        public DataTable GetData(string StoredProcName, ArrayList Parameters)
        {
            return dc.GetData(StoredProcName, Parameters);
        }

        /// <summary>
        /// Reads the static Errors.Message, so it may hold a failure from another instance.
        /// </summary>
        public string ErrorMessage
        {
            get { return Errors.Message; }
        }

    }

    #endregion Site Connections


    #region Utilities Class

    public class Utilities
    {
        public Utilities()
        {

        }

        #region Encryption Classes

        /// <summary>
        /// Writes the data through a CryptoStream into memory. Close must come before ToArray,
        /// because Close flushes the final padded block. With Rijndael.Create's default CBC mode
        /// and PKCS7 padding, output is rounded up to the next 16 bytes: 10 bytes give 16 and 16
        /// bytes give 32. Key must be 16, 24 or 32 bytes and IV 16 bytes, or the setters throw.
        /// </summary>
        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(),
                                                        CryptoStreamMode.Write);

            cs.Write(clearData, 0, clearData.Length);
            cs.Close();

            byte[] encryptedData = ms.ToArray();

            return encryptedData;
        }

        /// <summary>
        /// Text is encoded as UTF-16, two bytes per character. For example "abc" is 6 bytes, which
        /// gives 16 cipher bytes and a 24-character Base64 string.
        /// </summary>
        public static string Encrypt(string clearText, string Password)
        {
            byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);

            byte[] saltBytes = {0x01, 0x02, 0x03, 0x04, 
                                0x05, 0x06, 0x07, 0x08, 
                                0x09, 0x0A, 0x0B, 0x0C, 
                                0x0D };

            // Every overload builds the deriver from the same salt. Key and IV are then drawn in
            // sequence from it, 32 bytes then 16. The Decrypt overloads draw in the same order, so
            // swapping the two calls would derive different values.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, saltBytes);

            byte[] encryptedData = Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16));

            return Convert.ToBase64String(encryptedData);
        }


        /// <summary>
        /// Same derivation as the string overload but returns raw ciphertext without Base64.
        /// </summary>
        public static byte[] Encrypt(byte[] clearData, string Password)
        {
            byte[] saltBytes = {0x01, 0x02, 0x03, 0x04, 
                                0x05, 0x06, 0x07, 0x08, 
                                0x09, 0x0A, 0x0B, 0x0C, 
                                0x0D };

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, saltBytes);

            return Encrypt(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }




        /// <summary>
        /// Streams a file through the encryptor in 4096-byte chunks. FileMode.Create truncates any
        /// existing output file.
        /// </summary>
        public static void Encrypt(string fileIn, string fileOut, string Password)
        {
            FileStream fsIn = new FileStream(fileIn, FileMode.Open, FileAccess.Read);
            FileStream fsOut = new FileStream(fileOut, FileMode.Create, FileAccess.Write);

            byte[] saltBytes = {0x01, 0x02, 0x03, 0x04, 
                                0x05, 0x06, 0x07, 0x08, 
                                0x09, 0x0A, 0x0B, 0x0C, 
                                0x0D };

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, saltBytes);

            Rijndael alg = Rijndael.Create();
            alg.Key = pdb.GetBytes(32);
            alg.IV = pdb.GetBytes(16);
            CryptoStream cs = new CryptoStream(fsOut, alg.CreateEncryptor(), CryptoStreamMode.Write);

            int bufferLen = 4096;
            byte[] buffer = new byte[bufferLen];
            int bytesRead;

            try
            {
                // The loop ends only after a read returns 0. That final pass writes zero bytes,
                // which adds nothing to the output.
                do
                {
                    bytesRead = fsIn.Read(buffer, 0, bufferLen);
                    cs.Write(buffer, 0, bytesRead);
                } while (bytesRead != 0);

                // Closing the CryptoStream writes the padded last block and closes fsOut. The
                // finally block then closes both files even if a read or write throws.
                cs.Close();
            }
            finally
            {
                fsOut.Close();
                fsIn.Close();
            }
        }

        #endregion Encryption Classes

        #region Decryption Classes

        /// <summary>
        /// Mirrors the byte Encrypt overload. Padding is checked when Close flushes the last block,
        /// so a wrong key or damaged data usually raises a CryptographicException there rather than
        /// returning bytes.
        /// </summary>
        public static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();

            alg.Key = Key;
            alg.IV = IV;

            CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

            cs.Write(cipherData, 0, cipherData.Length);
            cs.Close();

            byte[] decryptedData = ms.ToArray();

            return decryptedData;
        }

        /// <summary>
        /// Input must be Base64 from Encrypt(string, string); invalid Base64 throws FormatException
        /// before any decryption. The result is decoded as UTF-16 to match the encoding used there.
        /// </summary>
        public static string Decrypt(string cipherText, string Password)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            byte[] saltBytes = {0x01, 0x02, 0x03, 0x04, 
                                0x05, 0x06, 0x07, 0x08, 
                                0x09, 0x0A, 0x0B, 0x0C, 
                                0x0D };

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, saltBytes);

            byte[] decryptedData = Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));

            return System.Text.Encoding.Unicode.GetString(decryptedData);
        }

        public static byte[] Decrypt(byte[] cipherData, string Password)
        {
            byte[] saltBytes = {0x01, 0x02, 0x03, 0x04, 
                                0x05, 0x06, 0x07, 0x08, 
                                0x09, 0x0A, 0x0B, 0x0C, 
                                0x0D };

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, saltBytes);

            return Decrypt(cipherData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        /// <summary>
        /// Mirror of the file Encrypt overload, with the same chunked loop and closing order; a
        /// wrong password typically throws when cs.Close processes the final block.
        /// </summary>
        public static void Decrypt(string fileIn, string fileOut, string Password)
        {
            FileStream fsIn = new FileStream(fileIn, FileMode.Open, FileAccess.Read);
            FileStream fsOut = new FileStream(fileOut, FileMode.Create, FileAccess.Write);

            byte[] saltBytes = {0x01, 0x02, 0x03, 0x04, 
                                0x05, 0x06, 0x07, 0x08, 
                                0x09, 0x0A, 0x0B, 0x0C, 
                                0x0D };

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, saltBytes);

            Rijndael alg = Rijndael.Create();
            alg.Key = pdb.GetBytes(32);
            alg.IV = pdb.GetBytes(16);
            CryptoStream cs = new CryptoStream(fsOut, alg.CreateDecryptor(), CryptoStreamMode.Write);

            int bufferLen = 4096;
            byte[] buffer = new byte[bufferLen];
            int bytesRead;

            try
            {
                do
                {
                    bytesRead = fsIn.Read(buffer, 0, bufferLen);
                    cs.Write(buffer, 0, bytesRead);
                } while (bytesRead != 0);

                cs.Close();
            }
            finally
            {
                fsOut.Close();
                fsIn.Close();
            }
        }

        #endregion Decryption Classes




        public static class ValidateText
        {
            /// <summary>
            /// Doubles every single quote, e.g. "O'Neil" becomes "O''Neil". A null argument throws
            /// NullReferenceException.
            /// </summary>
            public static string ValidateUserInput(string data)
            {
                return data.Replace("'", "''");
            }
            /// <summary>
            /// True only if the text parses as a 32-bit integer in the current culture. "42", "-7"
            /// and " 7 " pass. "4.2", "3000000000" (overflow), "" and null return false because the
            /// exception is caught.
            /// </summary>
            public static bool ValidateNumericInput(string data)
            {
                try
                {
                    Int32.Parse(data);

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }


        #region Netowrking Utilities


        /// <summary>
        /// Callers fill the properties and then call SendEmail, which reads them all at send time.
        /// </summary>
        public class Email
        {
            #region Helper Classes

            /// <summary>
            /// Derives from Email, so each Attachments object carries its own separate list and
            /// settings. Files added through it are sent only by that object's own inherited
            /// SendEmail, not by another Email instance.
            /// </summary>
            public class Attachments : Email
            {
                public void Add(string Filename)
                {
                    AttachmentCollection.Add(Filename);
                }
                /// <summary>
                /// ArrayList.Contains compares strings by ordinal, case-sensitive value equality,
                /// so "a.txt" and "A.TXT" differ.
                /// </summary>
                public bool Contains(string Filename)
                {
                    if (AttachmentCollection.Contains(Filename))
                        return true;
                    else
                        return false;

                }
                public int Count()
                {
                    return AttachmentCollection.Count;
                }
                public void Clear()
                {
                    AttachmentCollection.Clear();
                }
                /// <summary>
                /// Add allows duplicates, and this removes only the first matching entry.
                /// </summary>
                public void Remove(string Filename)
                {
                    if (AttachmentCollection.Contains(Filename))
                        AttachmentCollection.Remove(Filename);
                }
            }


            #endregion Helper Classes

            #region Variables

            ArrayList _toAddress = new ArrayList();
            string _fromAddress = "";
            string _replyTo = "";
            string _mailServer = "";
            string _userName = "";
            string _password = "";
            bool _smtpAuthentication = false;
            string _errorMessage = "";
            string _subject = "";
            string _body = "";
            ArrayList _bcc = new ArrayList();
            ArrayList _cc = new ArrayList();
            ArrayList _attachments = new ArrayList();
            /// <summary>
            /// Standard unencrypted SMTP port unless SmtpPort is set.
            /// </summary>
            int _smtpPort = 25;

            #endregion Variables

            #region Properties


            public int SmtpPort
            {
                get { return _smtpPort; }
                set { _smtpPort = value; }
            }
            private ArrayList AttachmentCollection
            {
                get { return _attachments; }
                set { _attachments = value; }
            }

            public ArrayList Cc
            {
                get { return _cc; }
                set { _cc = value; }
            }
            public ArrayList Bcc
            {
                get { return _bcc; }
                set { _bcc = value; }
            }

            public string Body
            {
                get { return _body; }
                set { _body = value; }
            }

            public string Subject
            {
                get { return _subject; }
                set { _subject = value; }
            }

            public string ErrorMessage
            {
                get { return _errorMessage; }
                set { _errorMessage = value; }
            }

            public bool SmtpAuthentication
            {
                get { return _smtpAuthentication; }
                set { _smtpAuthentication = value; }
            }

            public string Password
            {
                get { return _password; }
                set { _password = value; }
            }

            public string UserName
            {
                get { return _userName; }
                set { _userName = value; }
            }

            public string MailServer
            {
                get { return _mailServer; }
                set { _mailServer = value; }
            }

            public string ReplyTo
            {
                get { return _replyTo; }
                set { _replyTo = value; }
            }

            public string FromAddress
            {
                get { return _fromAddress; }
                set { _fromAddress = value; }
            }

            public ArrayList ToAddress
            {
                get { return _toAddress; }
                set { _toAddress = value; }
            }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Returns "Success" or, on any exception, null with the reason in ErrorMessage. An
            /// empty or malformed FromAddress or recipient makes MailAddress throw, and so does a
            /// bad Cc or Bcc entry; each ends in null. Each attachment entry is opened as a file
            /// path, so a missing file also gives null.
            /// </summary>
            public string SendEmail()
            {
                try
                {
                    MailMessage myMessage = new MailMessage();

                    //Recepients
                    foreach (string tAddr in ToAddress)
                        myMessage.To.Add(tAddr);
                    foreach (string cAddr in Cc)
                        myMessage.CC.Add(cAddr);
                    foreach (string bAddr in Bcc)
                        myMessage.Bcc.Add(bAddr);

                    myMessage.From = new MailAddress(FromAddress);

                    // ReplyTo is applied only when non-empty, since an empty string would make
                    // MailAddress throw.
                    if(ReplyTo.Length > 0)
                        myMessage.ReplyTo = new MailAddress(ReplyTo);

                    //Message
                    myMessage.Subject = Subject;
                    myMessage.Body = Body;

                    if (AttachmentCollection.Count > 0)
                    {
                        foreach (string att in AttachmentCollection)
                        {
                            myMessage.Attachments.Add(new Attachment(att));
                        }
                    }
                    
                    // Host and port come from the properties. Credentials are attached only when
                    // SmtpAuthentication is true; otherwise the client sends without them.
                    SmtpClient client = new SmtpClient();
                    client.Host = MailServer;
                    client.Port = SmtpPort;

                    NetworkCredential SMTPUserInfo;

                    if (SmtpAuthentication)
                    {
                        SMTPUserInfo = new NetworkCredential(UserName, Password);

                        client.Credentials = SMTPUserInfo;
                    }

                    client.Send(myMessage);
                    // Releases the file handles opened by the attachments once the send has gone
                    // through.
                    myMessage.Attachments.Dispose();
                    myMessage.Dispose();

                    return "Success";
                }
                catch (Exception ex)
                {
                    // ErrorMessage is not cleared on success, so callers should test the return
                    // value rather than this property.
                    ErrorMessage = "Error sending email: " + ex.Message;

                    return null;
                }
 
            }

            #endregion Methods
        }

        public class Internet
        {
            /// <summary>
            /// Returns true if a TCP connection to port 80 on a public web host opens. Any
            /// exception returns false, including DNS failure, refusal or timeout. The call blocks
            /// until the connection attempt ends.
            /// </summary>
            public bool IsConnected()
            {
                try
                {
                    TcpClient tcpClient = new TcpClient("www.google.com", 80);
                    tcpClient.Close();

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        #endregion Networking Utilities
    }

    #endregion Utilities

    #region Connection Strings

    /// <summary>
    /// Each field is read from the configuration's connectionStrings section by name when an
    /// instance is created. The ?. yields null instead of throwing when that name is absent.
    /// Setters change only this instance, not the configuration.
    /// </summary>
    public class ConnectionStrings
    {
        private string MelviViaConn = ConfigurationManager.ConnectionStrings["MelviVia"]?.ConnectionString;
        public string MelviVia
        {
            get { return MelviViaConn; }
            set { MelviViaConn = value; }
        }


        private string WelteRoPreviewConn = ConfigurationManager.ConnectionStrings["WelteRoPreview"]?.ConnectionString;

        public string WelteRoPreview
        {
            get { return WelteRoPreviewConn; }
            set { WelteRoPreviewConn = value; }
        }


        /// <summary>
        /// Reads the entry named "WelteRo", which the WelteRo property returns.
        /// </summary>
        private string WelteRoLiveConn = ConfigurationManager.ConnectionStrings["WelteRo"]?.ConnectionString;

        public string WelteRo
        {
            get { return WelteRoLiveConn; }
            set { WelteRoLiveConn = value; }
        }


        private string DorleNorConn = ConfigurationManager.ConnectionStrings["DorleNor"]?.ConnectionString;

        public string DorleNor
        {
            get { return DorleNorConn; }
            set { DorleNorConn = value; }
        }


        private string VelvaViaConn = ConfigurationManager.ConnectionStrings["VelvaVia"]?.ConnectionString;

        public string VelvaVia
        {
            get { return VelvaViaConn; }
            set { VelvaViaConn = value; }
        }

    }


    #endregion Connection Strings
}
