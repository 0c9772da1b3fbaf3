// Stand-in for Microsoft SQL Server for the TORVORIX POS project (TDS in front of SQLite); not the real thing.
// Tds.cs: the TDS 7.4 wire protocol (packets, PRELOGIN, LOGIN7, SQL batch, RPC, result tokens), as SqlClient expects it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A result column: name and T-SQL type family (see Conv.Fam).</summary>
sealed class Col { public string Name, Fam; public byte Prec, Scale; public bool Plp; }

/// <summary>An argument of a procedure call (RPC parameter or EXEC argument).</summary>
sealed class Arg { public string Name; public object Val; public bool Default; }

/// <summary>Builds the token stream of one response.</summary>
sealed class Out
{
    readonly MemoryStream M = new MemoryStream();
    readonly BinaryWriter W;
    public Out() { W = new BinaryWriter(M, Encoding.Unicode); }
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    public byte[] Bytes() => M.ToArray();

    void BVar(string s) { s ??= ""; W.Write((byte)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }
    void UsVar(string s) { s ??= ""; W.Write((ushort)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }

    public void Done(byte token, ushort status, ushort cmd, long count)
    { W.Write(token); W.Write(status); W.Write(cmd); W.Write(count); }

    public void Message(bool error, int number, byte cls, byte state, string msg, string proc = "")
    {
        var b = new Out(); b.W.Write(number); b.W.Write(state); b.W.Write(cls); b.UsVar(msg); b.BVar("TORVORIX"); b.BVar(proc); b.W.Write(1);
        var body = b.Bytes();
        W.Write((byte)(error ? 0xAA : 0xAB)); W.Write((ushort)body.Length); W.Write(body);
    }

    public void Env(byte type, string nv, string ov)
    {
        var b = new Out(); b.W.Write(type); b.BVar(nv); b.BVar(ov); var body = b.Bytes();
        W.Write((byte)0xE3); W.Write((ushort)body.Length); W.Write(body);
    }

    public void EnvBytes(byte type, byte[] nv)
    {
        W.Write((byte)0xE3); W.Write((ushort)(3 + nv.Length)); W.Write(type); W.Write((byte)nv.Length); W.Write(nv); W.Write((byte)0);
    }

    public void LoginAck()
    {
        var b = new Out(); b.W.Write((byte)1); b.W.Write(new byte[] { 0x74, 0, 0, 4 }); b.BVar("Microsoft SQL Server");
        b.W.Write(new byte[] { 11, 0, 0x1B, 0x59 }); var body = b.Bytes();
        W.Write((byte)0xAD); W.Write((ushort)body.Length); W.Write(body);
    }

    public void ReturnStatus(int v) { W.Write((byte)0x79); W.Write(v); }

    /// <summary>Writes COLMETADATA and the ROW tokens of one result set.</summary>
    public void Result(List<Col> cols, List<object[]> rows)
    {
        W.Write((byte)0x81); W.Write((ushort)cols.Count);
        foreach (var c in cols)
        {
            W.Write(0); W.Write((ushort)0x0009);
            switch (c.Fam)
            {
                case "guid": W.Write((byte)0x24); W.Write((byte)16); break;
                case "bit": W.Write((byte)0x68); W.Write((byte)1); break;
                case "int": W.Write((byte)0x26); W.Write((byte)4); break;
                case "bigint": W.Write((byte)0x26); W.Write((byte)8); break;
                case "float": W.Write((byte)0x6D); W.Write((byte)8); break;
                case "money": W.Write((byte)0x6E); W.Write((byte)8); break;
                case "datetime": W.Write((byte)0x6F); W.Write((byte)8); break;
                case "decimal": W.Write((byte)0x6A); W.Write((byte)17); W.Write(c.Prec); W.Write(c.Scale); break;
                case "binary": W.Write((byte)0xA5); W.Write((ushort)(c.Plp ? 0xFFFF : 8000)); break;
                default: W.Write((byte)0xE7); W.Write((ushort)(c.Plp ? 0xFFFF : 8000)); W.Write(Collation); break;
            }
            BVar(c.Name);
        }
        foreach (var r in rows)
        {
            W.Write((byte)0xD1);
            for (int i = 0; i < cols.Count; i++) Value(cols[i], r[i]);
        }
    }

    void Value(Col c, object v)
    {
        bool nul = !Enc(c.Fam, v, c.Scale, out object x) || x == null;
        switch (c.Fam)
        {
            case "guid": if (nul) W.Write((byte)0); else { W.Write((byte)16); W.Write(((Guid)x).ToByteArray()); } break;
            case "bit": if (nul) W.Write((byte)0); else { W.Write((byte)1); W.Write((byte)((bool)x ? 1 : 0)); } break;
            case "int": if (nul) W.Write((byte)0); else { W.Write((byte)4); W.Write((int)(long)x); } break;
            case "bigint": if (nul) W.Write((byte)0); else { W.Write((byte)8); W.Write((long)x); } break;
            case "float": if (nul) W.Write((byte)0); else { W.Write((byte)8); W.Write((double)x); } break;
            case "money":
                if (nul) W.Write((byte)0);
                else { long m = (long)Math.Round((double)x * 10000); W.Write((byte)8); W.Write((int)(m >> 32)); W.Write((uint)m); }
                break;
            case "datetime":
                if (nul) W.Write((byte)0);
                else
                {
                    var d = (DateTime)x; int days = (d.Date - new DateTime(1900, 1, 1)).Days;
                    long t = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (t >= 300L * 86400) { days++; t = 0; }
                    W.Write((byte)8); W.Write(days); W.Write((uint)t);
                }
                break;
            case "decimal":
                if (nul) W.Write((byte)0);
                else
                {
                    decimal m = (decimal)x; var u = new BigInteger(Math.Abs(m) * (decimal)Math.Pow(10, c.Scale));
                    var bytes = new byte[16]; var ub = u.ToByteArray(); Array.Copy(ub, bytes, Math.Min(16, ub.Length));
                    W.Write((byte)17); W.Write((byte)(m < 0 ? 0 : 1)); W.Write(bytes);
                }
                break;
            default:
                byte[] data = nul ? null : x as byte[] ?? Encoding.Unicode.GetBytes((string)x);
                if (c.Plp)
                {
                    if (data == null) { W.Write(ulong.MaxValue); break; }
                    W.Write((ulong)data.Length); if (data.Length > 0) { W.Write(data.Length); W.Write(data); }
                    W.Write(0);
                }
                else if (data == null) W.Write((ushort)0xFFFF);
                else { W.Write((ushort)data.Length); W.Write(data); }
                break;
        }
    }

    /// <summary>Converts a SQLite value to the CLR value sent for a type family; false if it does not fit.</summary>
    public static bool Enc(string fam, object v, byte scale, out object r)
    {
        r = null; v = Conv.N(v);
        if (v == null) return true;
        try
        {
            switch (fam)
            {
                case "guid": r = Guid.Parse(Conv.Store(v, "uniqueidentifier").ToString()); return true;
                case "bit": r = (long)Conv.Store(v, "bit") != 0; return true;
                case "int":
                case "bigint":
                    if (v is double d && d % 1 != 0) return false;
                    if (v is string s && !long.TryParse(s.Trim(), out _)) return false;
                    long l = (long)Conv.Store(v, "bigint"); r = l;
                    return fam == "bigint" || (l >= int.MinValue && l <= int.MaxValue);
                case "float": r = (double)Conv.Store(v, "float"); return true;
                case "money": r = (double)Conv.Store(v, "money"); return Math.Abs((double)r) < 9e14;
                case "decimal": r = Math.Round((decimal)(double)Conv.Store(v, "float"), scale); return true;
                case "datetime":
                    if (v is string ds) { var dt = Conv.Date(ds); r = dt; return dt != null && dt.Value.Year >= 1753; }
                    r = Conv.Date((string)Conv.Store(v, "datetime")); return true;
                case "binary": r = v is byte[] ? v : Conv.Store(v, "varbinary"); return true;
                default: r = Conv.Text(v); return true;
            }
        }
        catch (SqlError) { return false; }
        catch (FormatException) { return false; }
        catch (OverflowException) { return false; }
    }

    /// <summary>Chooses the column type from the declared (or guessed) T-SQL type and the values.</summary>
    public static Col MakeCol(string name, string type, List<object[]> rows, int i)
    {
        var c = new Col { Name = name, Fam = Conv.Fam(type) };
        if (c.Fam == "decimal") (c.Prec, c.Scale) = Conv.PrecScale(type);
        if (c.Fam != null && rows.All(r => Enc(c.Fam, r[i], c.Scale, out _))) { }
        else
        {
            var vals = rows.Select(r => Conv.N(r[i])).Where(v => v != null).ToList();
            c.Fam = vals.Any(v => v is byte[]) ? "binary" : vals.Any(v => v is string) ? "text" : vals.Any(v => v is double) ? "float"
                  : vals.Any(v => v is long l && (l > int.MaxValue || l < int.MinValue)) ? "bigint" : "int";
        }
        if (c.Fam == "text" || c.Fam == "binary")
            c.Plp = rows.Any(r => Conv.N(r[i]) is string s && s.Length > 4000 || Conv.N(r[i]) is byte[] b && b.Length > 8000);
        return c;
    }
}

/// <summary>Reads a request payload.</summary>
sealed class Rd
{
    readonly byte[] B; public int P;
    public Rd(byte[] b, int p = 0) { B = b; P = p; }
    public bool More => P < B.Length;
    public byte U8() => B[P++];
    public ushort U16() { var v = BitConverter.ToUInt16(B, P); P += 2; return v; }
    public int I32() { var v = BitConverter.ToInt32(B, P); P += 4; return v; }
    public long I64() { var v = BitConverter.ToInt64(B, P); P += 8; return v; }
    public byte[] Take(int n) { var r = new byte[n]; Array.Copy(B, P, r, 0, n); P += n; return r; }
    public string Ucs(int chars) { var s = Encoding.Unicode.GetString(B, P, chars * 2); P += chars * 2; return s; }
    public byte Peek => B[P];

    byte[] Plp()
    {
        ulong total = (ulong)I64();
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true) { int n = I32(); if (n == 0) break; ms.Write(B, P, n); P += n; }
        return ms.ToArray();
    }

    static object Str(byte[] b, bool unicode) => b == null ? null : unicode ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);

    /// <summary>Reads one RPC parameter value (TYPE_INFO + data) as an engine value.</summary>
    public object Value(byte t)
    {
        int len;
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                U8(); len = U8();
                if (len == 0) return null;
                if (t == 0x24) return new Guid(Take(16));
                if (t == 0x6D) return len == 4 ? (double)BitConverter.ToSingle(Take(4), 0) : BitConverter.ToDouble(Take(8), 0);
                if (t == 0x6E) { if (len == 4) return I32() / 10000.0; long hi = I32(); uint lo = (uint)I32(); return (hi << 32 | lo) / 10000.0; }
                if (t == 0x6F)
                {
                    if (len == 4) { int dd = U16(), mins = U16(); return new DateTime(1900, 1, 1).AddDays(dd).AddMinutes(mins); }
                    int days = I32(); uint ticks = (uint)I32();
                    return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(ticks * (TimeSpan.TicksPerSecond / 300.0)));
                }
                return len == 1 ? (long)U8() : len == 2 ? (long)(short)U16() : len == 4 ? I32() : I64();
            case 0x6A: case 0x6C:
                {
                    U8(); U8(); byte scale = U8(); len = U8();
                    if (len == 0) return null;
                    bool pos = U8() == 1; var mag = Take(len - 1);
                    var u = new BigInteger(mag.Concat(new byte[] { 0 }).ToArray());
                    double d = (double)u / Math.Pow(10, scale);
                    return pos ? d : -d;
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                {
                    int max = U16(); bool text = t != 0xA5 && t != 0xAD;
                    if (text) Take(5);
                    byte[] b;
                    if (max == 0xFFFF) b = Plp();
                    else { len = U16(); b = len == 0xFFFF ? null : Take(len); }
                    return text ? Str(b, t == 0xE7 || t == 0xEF) : b;
                }
            // Any parameter type outside the cases above fails with error 8016 in this stub. SQL
            // Server accepts further TDS types, such as datetime2, date, time and table-valued
            // parameters.
            default: throw new SqlError(8016, "The stand-in for SQL Server does not support parameter type 0x" + t.ToString("X2") + ".");
        }
    }
}

/// <summary>One client connection.</summary>
sealed class Conn
{
    readonly TcpClient C; readonly NetworkStream N; readonly Engine E; readonly Session S;
    int PacketSize = 4096; byte PacketId;

    public Conn(TcpClient c, Engine e) { C = c; N = c.GetStream(); E = e; S = new Session(); }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, status, data) = Read();
                if (data == null) break;
                if (!Handle(type, status, data)) break;
            }
        }
        catch (IOException) { }
        catch (Exception ex) { Console.Error.WriteLine("SqlServer stand-in: connection error: " + ex); }
        finally { lock (E.Lock) E.Closed(S); C.Close(); }
    }

    (byte, byte, byte[]) Read()
    {
        var ms = new MemoryStream(); byte type = 0, first = 0; bool firstPacket = true; var h = new byte[8];
        while (true)
        {
            if (!Fill(h)) return (0, 0, null);
            int len = h[2] << 8 | h[3];
            var body = new byte[len - 8]; if (!Fill(body)) return (0, 0, null);
            if (firstPacket) { type = h[0]; first = h[1]; firstPacket = false; }
            ms.Write(body);
            if ((h[1] & 1) != 0) return (type, first, ms.ToArray());
        }
    }

    bool Fill(byte[] b)
    {
        int n = 0;
        while (n < b.Length) { int k = N.Read(b, n, b.Length - n); if (k <= 0) return false; n += k; }
        return true;
    }

    void Send(byte type, byte[] data)
    {
        int max = PacketSize - 8, off = 0;
        do
        {
            int n = Math.Min(max, data.Length - off); bool last = off + n >= data.Length;
            var p = new byte[n + 8];
            p[0] = type; p[1] = (byte)(last ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[4] = 0; p[5] = 51; p[6] = ++PacketId; p[7] = 0;
            Array.Copy(data, off, p, 8, n); N.Write(p, 0, p.Length); off += n;
        } while (off < data.Length);
    }

    bool Handle(byte type, byte status, byte[] data)
    {
        var o = new Out(); S.O = o;
        switch (type)
        {
            case 0x12: Send(4, PreLogin()); return true;
            case 0x10: bool ok = Login(data, o); Send(4, o.Bytes()); return ok;
            case 0x06: o.Done(0xFD, 0x20, 0, 0); Send(4, o.Bytes()); return true;
            case 0x01:
            case 0x03:
                var r = new Rd(data);
                if (data.Length >= 4 && BitConverter.ToInt32(data, 0) is int hl && hl >= 4 && hl <= data.Length) r.P = hl;   // ALL_HEADERS
                lock (E.Lock)
                {
                    if ((status & 0x08) != 0 || (status & 0x10) != 0) { S.Reset(); o.EnvBytes(18, new byte[0]); }
                    if (type == 0x01)
                    {
                        string sql = Encoding.Unicode.GetString(data, r.P, data.Length - r.P);
                        E.Log(S, sql);
                        E.Batch(S, sql);
                    }
                    else Rpc(r, o);
                }
                Send(4, o.Bytes()); return true;
            case 0x0E:
                // Transaction manager requests always get error 8509 here, so SqlTransaction
                // cannot be used against this stub. SQL Server instead begins, commits and rolls
                // back such transactions.
                o.Message(true, 8509, 16, 1, "The stand-in for SQL Server does not support client transactions (SqlTransaction)."); o.Done(0xFD, 2, 0, 0);
                Send(4, o.Bytes()); return true;
            default: return false;
        }
    }

    byte[] PreLogin()
    {
        // The encryption option is answered with 2, which means encryption is not supported. A
        // client that requires encryption therefore cannot connect to this stub, whereas SQL
        // Server can negotiate TLS.
        var opts = new (byte tok, byte[] data)[] { (0, new byte[] { 11, 0, 0x1B, 0x59, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (4, new byte[] { 0 }) };
        var ms = new MemoryStream(); int off = opts.Length * 5 + 1;
        foreach (var (tok, d) in opts) { ms.WriteByte(tok); ms.WriteByte((byte)(off >> 8)); ms.WriteByte((byte)off); ms.WriteByte(0); ms.WriteByte((byte)d.Length); off += d.Length; }
        ms.WriteByte(0xFF);
        foreach (var (_, d) in opts) ms.Write(d);
        return ms.ToArray();
    }

    bool Login(byte[] d, Out o)
    {
        string Str(int at) { int ib = BitConverter.ToUInt16(d, at), cch = BitConverter.ToUInt16(d, at + 2); return Encoding.Unicode.GetString(d, ib, cch * 2); }
        int size = BitConverter.ToInt32(d, 8);
        string user = Str(40), db = Str(68);
        if (string.IsNullOrEmpty(db)) db = "master";
        bool integrated = (d[25] & 0x80) != 0;
        lock (E.Lock)
        {
            // Integrated (Windows) authentication always fails here with error 18452. SQL Server
            // accepts it when the server is configured for it.
            if (integrated)
            {
                o.Message(true, 18452, 14, 1, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication (the SQL Server stand-in takes SQL logins only).");
                o.Done(0xFD, 2, 0, 0); return false;
            }
            if (!E.Exists(db))
            {
                o.Message(true, 4060, 11, 1, "Cannot open database \"" + db + "\" requested by the login. The login failed.");
                o.Message(true, 18456, 14, 1, "Login failed for user '" + user + "'.");
                o.Done(0xFD, 2, 0, 0); return false;
            }
            S.User = user; S.LoginDb = S.Db = E.Canon(db);
        }
        PacketSize = size >= 512 && size <= 32767 ? size : 4096;
        o.Env(1, S.Db, "master");
        o.Message(false, 5701, 0, 2, "Changed database context to '" + S.Db + "'.");
        o.EnvBytes(7, Out.Collation);
        o.Env(2, "us_english", "");
        o.LoginAck();
        o.Env(4, PacketSize.ToString(), "4096");
        o.Done(0xFD, 0, 0, 0);
        E.Log(S, "-- login " + user + " to " + S.Db);
        return true;
    }

    void Rpc(Rd r, Out o)
    {
        while (r.More)
        {
            int nl = r.U16(); string name;
            if (nl == 0xFFFF)
            {
                int id = r.U16();
                name = id == 10 ? "sp_executesql" : id == 13 ? "sp_prepexec" : id == 12 ? "sp_execute" : id == 11 ? "sp_prepare" : "sp_unknown" + id;
            }
            else name = r.Ucs(nl);
            r.U16();
            var args = new List<Arg>(); SqlError bad = null;
            while (r.More && r.Peek != 0x80 && r.Peek != 0xFF && r.Peek != 0xFE)
            {
                string pn = r.Ucs(r.U8()); byte st = r.U8(); byte t = r.U8();
                try
                {
                    object v = r.Value(t);
                    args.Add(new Arg { Name = pn == "" ? null : pn, Val = v, Default = (st & 2) != 0 });
                }
                catch (SqlError e) { bad = e; break; }
            }
            E.Log(S, "-- rpc " + name + " " + string.Join(", ", args.Select(a => (a.Name ?? "") + "=" + (a.Val == null ? "NULL" : Conv.Text(a.Val is Guid g ? g.ToString() : a.Val is DateTime dt ? dt.ToString(Conv.DateFmt) : a.Val)))));
            if (bad != null) { o.Message(true, bad.Number, 16, 1, bad.Message); o.Done(0xFE, 2, 0, 0); return; }
            E.Rpc(S, name, args, !(r.More && (r.Peek == 0x80 || r.Peek == 0xFF)));
            if (r.More) r.U8();
        }
    }
}
