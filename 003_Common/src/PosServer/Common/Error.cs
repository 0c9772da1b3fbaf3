/*
 * An exception type that carries its own number, type and message and records an error twice: as
 * an entry in a dated log file in a log folder beside the executable, and as a stored procedure
 * call on a separate reporting database. The instance supplies the folder and the connection,
 * while the values written come from the Error passed in.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Security;

namespace TORVORIX.Common
{
    /// <summary>
    /// Summary description for Error
    /// </summary>
    public class Error : Exception
    {
        private int _id = 0;
        private string _type = string.Empty;
        /// <summary>
        /// This Message hides Exception.Message instead of overriding it, so code that holds the
        /// object as an Exception reads the base message, not this field.
        /// </summary>
        private string _message = string.Empty;
        private string _logDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location) + @"\log\";
        /// <summary>
        /// Built from a configuration setting each time an Error is constructed, before the
        /// constructor body runs.
        /// </summary>
        private SqlConnection _emDbConnection = new SqlConnection(Utility.GetSingleConfigurationSetting("ErrorReportConnectionString"));
        private SqlCommand _emDbCommand = new SqlCommand();

        public Error()
        { }

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }

        public void WriteErrrorLog(Error Error)
        {
            if (!Directory.Exists(_logDirectory))
                Directory.CreateDirectory(_logDirectory);

            StreamWriter SW;

            if (File.Exists(_logDirectory + @"\" + DateTime.Now.ToShortDateString().Replace("/", "-") + ".log"))
            {
                    FileInfo FI = new FileInfo(_logDirectory + @"\" + DateTime.Now.ToShortDateString().Replace("/", "-") + ".log");
                    // If the day's file was written within the last 15 minutes it is appended to;
                    // an older file is truncated. After a 20-minute gap, for example, the next
                    // error replaces everything logged earlier that day.
                    if (FI.LastWriteTime < DateTime.Now.AddMinutes(-15))
                        SW = new StreamWriter(_logDirectory + @"\" + DateTime.Now.ToShortDateString().Replace("/", "-") + ".log", false);
                    else
                        SW = new StreamWriter(_logDirectory + @"\" + DateTime.Now.ToShortDateString().Replace("/", "-") + ".log", true);
            }
            else
            {
                SW = new StreamWriter(_logDirectory + @"\" + DateTime.Now.ToShortDateString().Replace("/", "-") + ".log", false);
            }

            SW.Write(DateTime.Now.ToShortTimeString() + Environment.NewLine +
                            "Error Number: " + Error.Id + Environment.NewLine +
                            "Error Type: " + Error.Type + Environment.NewLine +
                            "Error Message: " + Error.Message + Environment.NewLine + Environment.NewLine);

            SW.Flush();
            SW.Dispose();

            // The file writing above runs outside this try, so its exceptions reach the caller.
            // Any failure while reporting to the database is swallowed, and the connection is
            // still closed.
            try
            {
                _emDbConnection.Open();

                //Open connection to central system for reporting of errors
                _emDbCommand = new SqlCommand("asp_ReportError_EXE", _emDbConnection);
                _emDbCommand.CommandType = CommandType.StoredProcedure;
                // The version text loses its spaces, has each v turned into 1., and then loses
                // every dot: v 2.3 becomes v2.3, then 1.2.3, then 123.
                _emDbCommand.Parameters.AddWithValue("@version", Utility.GetVersionInformation().Replace(" ", String.Empty).Replace("v", "1.").Replace(".", String.Empty));
                _emDbCommand.Parameters.AddWithValue("@errorno", Error.Id);
                _emDbCommand.Parameters.AddWithValue("@message", Error.Message);
                _emDbCommand.Parameters.AddWithValue("@store", Settings.Name);
                _emDbCommand.Parameters.AddWithValue("@email", Settings.Email);
                _emDbCommand.Parameters.AddWithValue("@phone", Settings.Phone);

                _emDbCommand.ExecuteNonQuery();
            }
            catch
            { }
            finally
            {
                _emDbConnection.Close();
            }
        }
    }
}
