// Does what Windows Installer does with the custom actions of the setup, which it runs on Windows only:
// creates the installer class, gives it the setup's parameters and calls it with a state dictionary.
//   InstallerHost install assemblypath=<folder>/SetupClass.dll Selection=Standard|Network   (Install, then Commit)
//   InstallerHost uninstall assemblypath=<folder>/SetupClass.dll
//   InstallerHost server webserver=<server> integrated=True|False dbname=<database> name=<name>   (InstallHelper)
// Not named TORVORIX: CustomInstaller.Uninstall stops every process whose name contains TORVORIX.
using System.Collections;
using System.Configuration.Install;
using TORVORIX.Common;

static class Program
{
    static void Main(string[] args)
    {
        Installer installer = args[0] == "server" ? (Installer)new InstallHelper() : new CustomInstaller.CustomInstaller();
        installer.Context = new InstallContext();
        for (int i = 1; i < args.Length; i++)
            installer.Context.Parameters[args[i].Substring(0, args[i].IndexOf('='))] = args[i].Substring(args[i].IndexOf('=') + 1);

        Hashtable state = new Hashtable();
        if (args[0] == "uninstall")
            installer.Uninstall(state);
        else
        {
            installer.Install(state);
            if (args[0] == "install")
                installer.Commit(state);
        }
    }
}
