using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using TORVORIX.Common;

internal static class Program
{
  /// <summary>
  /// Looks for hot-fixes on the update server, resumes an update after a restart, then starts the point of sale.
  /// </summary>
  [STAThread]
  private static void Main()
  {
    Directory.CreateDirectory(Application.StartupPath + @"\var");
    Application.Run(new UpdateForm { NeedsRestart = File.Exists(Application.StartupPath + @"\var\RebootInfo.txt") });

    // The point of sale starts only when the update run set RestartApplication; otherwise the
    // launcher just exits.
    if (Utility.RestartApplication)
      Process.Start(Path.Combine(Application.StartupPath, "TORVORIX.POS.exe"));
  }
}
