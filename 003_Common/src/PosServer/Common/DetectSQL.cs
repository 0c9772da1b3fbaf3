/*
 * Lists the SQL Server instances visible on the network. For a local setup, it also points the
 * application's connection string at this machine's SQLEXPRESS instance and writes a marker file
 * beside the executable. CheckSqlRunning is the entry point and relies on GetSQLServer, which
 * refills the shared ServerList. The private helpers query Windows Management Instrumentation for
 * installed products and pick apart instance names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Sql;
using Microsoft.Win32;
using System.Data;
using System.Management;
using System.IO;

namespace TORVORIX.Common
{ 
    public static class DetectSQL
    {
        static StreamWriter SW;
        public static ArrayList ServerList = new ArrayList();
        
        public static bool CheckSqlRunning(bool IsLocalDatabase)
        {
            if (GetSQLServer())
            {
                // The result depends only on whether any instance was listed, not on which one.
                // The flag decides only whether the connection string and SQLServer.txt are
                // written, and the file is overwritten each time.
                if (IsLocalDatabase)
                {
                    Utility.ConnectionString = @"Data Source=" + Environment.MachineName + "\\SQLEXPRESS;Initial Catalog=TORVORIX;Integrated Security=True;User Instance=False;Connection Timeout=7;";
                    SW = new StreamWriter(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location) + @"\SQLServer.txt", false);
                    SW.Write("TORVORIX");
                    SW.Flush();
                    SW.Close();
                    SW.Dispose();
                }
                return true;
            }
            else
                return false;
        }

        private static bool GetSQLServer()
        {
              SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
              DataTable table = instance.GetDataSources();
              ServerList.Clear();
              string serverData;
              foreach (DataRow drow in table.Rows)
              {
                  // Columns 0 and 1 hold the server and instance names, so server POS1 with
                  // instance SQLEXPRESS becomes POS1\SQLEXPRESS. A default instance has no
                  // instance name, which leaves a trailing backslash.
                  serverData = String.Format(@"{0}\{1}", drow[0], drow[1]);
                  ServerList.Add(serverData);
              }
              if (ServerList.Count > 0)
                  return true;
              else
                  return false;
        }

        private static string GetSQLType()
        {
            // do a wmi query for a feature
            string SQLInstalled = @"SQL Server";
            List<string> result = new List<string>();

            try
            {
                ManagementScope scope = new ManagementScope(SQLInstalled);
                ManagementClass wmi = new ManagementClass(scope, new ManagementPath("Win32_Product"), null);

                foreach (ManagementObject o in wmi.GetInstances())
                {
                    result.Add(o["Name"].ToString());
                }
            }
            catch (ManagementException err)
            {
                Console.WriteLine("An error occurred while querying for " + "WMI data: " + err.Message);
            }

            // Both recognised product names add the same suffix, giving SQL Server.SQLEXPRESS. Any
            // other list, or an empty one after a caught ManagementException, returns an empty
            // string.
            if (result.Count > 0)
            {
                if (result.Contains(@"Microsoft SQL Server 2005 Express Edition (SQLEXPRESS)"))
                {
                    SQLInstalled += @".SQLEXPRESS";
                }
                else if (result.Contains(@"Microsoft SQL Server 2008 (64-bit)"))
                {
                    SQLInstalled += @".SQLEXPRESS";
                }
                else
                {
                    SQLInstalled = string.Empty;
                }
                
            }
            else
            {
                SQLInstalled = string.Empty;
            }
            return SQLInstalled; 
        }

        private static string sqlInstance(string connectionName)
        {
            if (!string.IsNullOrEmpty(connectionName))
            {
                    // A null or empty name returns empty. For any name other than (local), the
                    // text after the first dollar sign is kept, so MSSQL$SQLEXPRESS gives
                    // SQLEXPRESS. With no dollar sign, IndexOf returns -1 and the whole name comes
                    // back unchanged.
                    if (string.Equals(connectionName, "(local)", StringComparison.OrdinalIgnoreCase))
                        return connectionName;
                    else
                        return connectionName.Substring(connectionName.IndexOf('$') + 1, connectionName.Length - connectionName.IndexOf('$') - 1);
            }
            else
                return string.Empty; ;
        }

        private static string SQLUninstallString(string KeySearchName, string WMISearchClass, string WMISearchField)
        {
            string UninstallString = string.Empty;

            // Backslashes and single quotes are escaped so the value can sit inside a quoted WQL
            // string; a null search name becomes an empty one.
            string safeSearchName = (KeySearchName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            string Search = string.Format("SELECT * FROM Win32_Product WHERE {0}='{1}'", WMISearchField, safeSearchName);
            ManagementObjectSearcher moSearcher = new ManagementObjectSearcher(WMISearchClass, Search);

            // If several products match, the last one's uninstall string wins; with no match, the
            // empty default is returned.
            foreach (ManagementObject mo in moSearcher.Get())
            {
                UninstallString = mo["UninstallString"].ToString();
            }
            return UninstallString;
        }
    }
}
