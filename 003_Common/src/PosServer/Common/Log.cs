/*
 * Writes timestamped lines to a per-day log file in a log folder beside the executable. One static
 * method opens, writes and closes the file on every call.
 */
using System;
using System.IO;
using System.Reflection;

namespace TORVORIX.Common
{
    /// <summary>
    /// Summary description for Log
    /// </summary>
    public class Log
    {
        public Log() { }

        private static string _directory = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location) + @"\log\";

        public static void Write(string message)
        {

            if (!Directory.Exists(_directory))
                Directory.CreateDirectory(_directory);

            StreamWriter SW;

            if (File.Exists(_directory + @"\" + DateTime.Now.ToShortDateString().Replace("/", "-") + ".log"))
            {
                FileInfo FI = new FileInfo(_directory + @"\" + DateTime.Now.ToShortDateString().Replace("/", "-") + ".log");
                // A file last written more than five minutes ago is truncated before writing, a
                // shorter window than the fifteen minutes Error uses.
                if (FI.LastWriteTime < DateTime.Now.AddMinutes(-5))
                    SW = new StreamWriter(_directory + @"\" + DateTime.Now.ToShortDateString().Replace("/", "-") + ".log", false);
                else
                    SW = new StreamWriter(_directory + @"\" + DateTime.Now.ToShortDateString().Replace("/", "-") + ".log", true);
            }
            else
            {
                SW = new StreamWriter(_directory + @"\" + DateTime.Now.ToShortDateString().Replace("/", "-") + ".log", false);
            }

            // An empty message writes a bare line break with no timestamp, which separates
            // entries. A null message is not empty, so it gets a timestamp with nothing after it.
            if (message == string.Empty)
                SW.Write(Environment.NewLine);
            else
                SW.Write(DateTime.Now + ": " + message + Environment.NewLine);

            SW.Flush();
            SW.Close();
            SW.Dispose();
        }
    }
}
