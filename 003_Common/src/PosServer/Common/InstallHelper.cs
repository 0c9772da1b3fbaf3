/*
 * An installer found by setup tooling through RunInstaller. After the base install, it writes four
 * key=value lines from the install context parameters to a fixed ini file, replacing any earlier
 * file.
 */
using System.Collections.Generic;
using System.Configuration.Install;
using System.IO;

namespace TORVORIX.Common
{
    [System.ComponentModel.RunInstaller(true)]
    public class InstallHelper : Installer
    {
        public InstallHelper()
        { 
        }

        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);

            // A parameter that was not passed reads as null and produces a line with nothing after
            // the equals sign.
            string integrated = Context.Parameters["integrated"];
            string webserver = Context.Parameters["webserver"];
            StreamWriter SW = new StreamWriter(@"C:\Windows\TORVORIX.ini");

            SW.WriteLine(@"webserver=" + webserver);
            SW.WriteLine(@"integrated=" + integrated);
            SW.WriteLine(@"dbname=" + Context.Parameters["dbname"]);
            SW.WriteLine(@"name=" + Context.Parameters["name"]);

            SW.Flush();
            SW.Close();
        }
    }
}
