/*
 * Names one database table and lists its columns, as two settable properties with no behaviour of
 * their own.
 */
using System;
using System.Collections.Generic;

namespace TORVORIX.Common
{
    /// <summary>
    /// Summary description for DatabaseBackup
    /// </summary>
    public class DatabaseBackup
    {
        private string _tablename = String.Empty;
        /// <summary>
        /// The getter returns the live list, so callers add column names to it directly; duplicates
        /// are not filtered.
        /// </summary>
        private List<string> _columns = new List<string>();

        public DatabaseBackup()
        {
        }

        public string TableName
        {
            get
            {
                return _tablename;
            }
            set
            {
                _tablename = value;
            }
        }

        public List<string> Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                _columns = value;
            }
        }
    }
}
