/*
 * Keeps process-wide SQL Server objects in static fields: one set for a local database and a
 * parallel set for a remote one. Callers set a connection string, then take the shared command,
 * which is rebound to the current connection each time it is read. Because everything is static,
 * all code in the process shares the same connection and command objects.
 */
using System.Data.SqlClient;

namespace TORVORIX.Common
{
    /// <summary>
    /// Summary description for Database
    /// </summary>
    public static class Database
    {
        /// <summary>
        /// Both connections are created with no connection string, so ConnectionString or
        /// RemoteConnectionString must be set before they are opened. Changing that string while a
        /// connection is open makes SqlConnection throw.
        /// </summary>
        private static SqlConnection _dbConn = new SqlConnection();
        private static SqlCommand _dbCommand = new SqlCommand();
        private static SqlDataReader _dbReader;
        private static SqlDataAdapter _dbAdapter;

        private static SqlConnection _remoteDbConn = new SqlConnection();
        private static SqlCommand _remoteDbCommand = new SqlCommand();
        private static SqlDataReader _remoteDbReader;
        private static SqlDataAdapter _remoteDbAdapter;

        public static SqlConnection DbConn
        {
            get
            {
                return _dbConn;
            }
            set
            {
                _dbConn = value;
            }
        }

        public static SqlCommand DbCommand
        {
            get
            {
                // Because of this rebinding, a connection replaced through DbConn is used by the
                // next DbCommand read without setting the command's connection by hand. A command
                // assigned through the setter is likewise pointed at _dbConn the next time it is
                // read.
                _dbCommand.Connection = _dbConn;
                return _dbCommand;
            }
            set
            {
                _dbCommand = value;
            }
        }

        public static SqlDataReader DbReader
        {
            get
            {
                return _dbReader;
            }
            set
            {
                _dbReader = value;
            }
        }

        public static SqlDataAdapter DbAdapter
        {
            get
            {
                return _dbAdapter;
            }
            set
            {
                _dbAdapter = value;
            }
        }

        public static string ConnectionString
        {
            get
            {
                // Reads and writes the string on whatever connection object DbConn holds at the
                // time, so replacing DbConn drops any string set earlier.
                return DbConn.ConnectionString;
            }

            set
            {
                DbConn.ConnectionString = value;
            }
        }

        public static SqlConnection RemoteDbConn
        {
            get
            {
                return _remoteDbConn;
            }
            set
            {
                _remoteDbConn = value;
            }
        }

        public static SqlCommand RemoteDbCommand
        {
            get
            {
                _remoteDbCommand.Connection = _remoteDbConn;
                return _remoteDbCommand;
            }
            set
            {
                _remoteDbCommand = value;
            }
        }

        public static SqlDataReader RemoteDbReader
        {
            get
            {
                return _remoteDbReader;
            }
            set
            {
                _remoteDbReader = value;
            }
        }

        public static SqlDataAdapter RemoteDbAdapter
        {
            get
            {
                return _remoteDbAdapter;
            }
            set
            {
                _remoteDbAdapter = value;
            }
        }

        public static string RemoteConnectionString
        {
            get
            {
                return RemoteDbConn.ConnectionString;
            }

            set
            {
                RemoteDbConn.ConnectionString = value;
            }
        }
    }
}
