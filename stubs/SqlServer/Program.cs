// Stand-in for Microsoft SQL Server for the TORVORIX POS project (TDS in front of SQLite); not the real thing.
// Program.cs: command line, seed databases, and the TCP listener on 127.0.0.1.
//   dotnet SqlServer.dll [port=1433] [dataFolder=<project>/data] [seedFolder=<project>/seed]
//   SQLSTANDIN_LOG=1 logs every batch, RPC call and error to stderr.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn;

static class Program
{
    static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
        string home = Home();
        string data = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(home, "data"));
        string seed = Path.GetFullPath(args.Length > 2 ? args[2] : Path.Combine(home, "seed"));
        var e = new Engine(data, Environment.GetEnvironmentVariable("SQLSTANDIN_LOG") == "1");
        if (Directory.Exists(seed))
            foreach (var f in Directory.GetFiles(seed, "*.sql").OrderBy(x => x, StringComparer.Ordinal))
            {
                string db = Path.GetFileNameWithoutExtension(f);
                if (e.Exists(db)) continue;
                var chunks = Regex.Split(File.ReadAllText(f), @"^[ \t]*GO[ \t]*;?[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
                var errors = e.Seed(db, chunks);
                Console.WriteLine("SQL Server stand-in: created database " + db + " from " + f + (errors.Count == 0 ? "" : " with " + errors.Count + " error(s)"));
                foreach (var m in errors) Console.WriteLine("  " + m);
            }
        var l = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        Console.WriteLine("SQL Server stand-in (TDS in front of SQLite) listening on 127.0.0.1:" + port + ", data in " + data);
        while (true)
        {
            var c = l.AcceptTcpClient(); c.NoDelay = true;
            new Thread(() => new Conn(c, e).Run()) { IsBackground = true }.Start();
        }
    }

    static string Home()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (File.Exists(Path.Combine(d.FullName, "SqlServer.csproj"))) return d.FullName;
        return Directory.GetCurrentDirectory();
    }
}

sealed partial class Engine
{
    /// <summary>Creates a database and runs its seed script, one batch per GO-separated chunk; returns the errors.</summary>
    public System.Collections.Generic.List<string> Seed(string db, string[] batches)
    {
        lock (Lock)
        {
            CreateDb(db);
            var s = new Session { Db = Canon(db), LoginDb = Canon(db), Errors = new System.Collections.Generic.List<string>() };
            foreach (var b in batches)
                if (b.Trim() != "") { s.O = new Out(); Batch(s, b); }
            return s.Errors;
        }
    }
}
