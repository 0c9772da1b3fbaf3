/*
 * Runs the DatabaseMigration form as the main window on a single-threaded apartment thread.
 */
using System;
using System.Windows.Forms;

namespace TORVORIX.DbMigration
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new DatabaseMigration());
        }
    }
}
