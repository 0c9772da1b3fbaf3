// Stand-in for Microsoft SQL Server for the TORVORIX POS project (TDS in front of SQLite); not the real thing.
// Engine.cs: databases (one SQLite file each), sessions, and the T-SQL statement parser and interpreter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn;

sealed class Var { public string Type; public object Val; }

/// <summary>Variables of one batch, procedure or dynamic SQL.</summary>
sealed class Scope
{
    public readonly Dictionary<string, Var> V = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
    public string Proc; public int? Ret;
    public string TypeOf(string v) => V.TryGetValue(v, out var x) ? x.Type : null;
}

sealed class Session
{
    public string Db = "master", LoginDb = "master", User = "", IdIns;
    public bool NoCount, HadError;
    public object ScopeIdentity, Identity; public long RowCount;
    public Out O; public int Depth, Nest;
    public List<string> Errors;
    public void Reset() { Db = LoginDb; NoCount = false; IdIns = null; ScopeIdentity = Identity = null; }
}

sealed class Db
{
    public string Name, File; public SqliteConnection C; public bool Tx;
    public readonly Dictionary<string, string> ColTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
}

sealed class TableInfo { public string Name, Ident; public List<(string Name, string Type, bool NotNull)> Cols; }

/// <summary>A statement: K is the kind (BLOCK, IF, or the leading keyword); tokens [A,B).</summary>
sealed class Stmt { public string K; public int A, B; public List<Stmt> Body; public Stmt Then, Else; }

/// <summary>Source text and tokens of a batch or procedure.</summary>
sealed class Code { public string Src; public List<Tok> T; public Code(string s) { Src = s; T = Lexer.Lex(s); } }

sealed class Proc { public string Name; public Code C; public List<(string Name, string Type, int DA, int DB, bool Out)> Params; public List<Stmt> Body; }

/// <summary>Splits tokens into statements (T-SQL needs no semicolons: a statement ends where the next one starts).</summary>
sealed class Parser
{
    readonly List<Tok> T; int i; readonly int end;
    public Parser(List<Tok> t, int a, int b) { T = t; i = a; end = b; }
    static readonly HashSet<string> Starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
        "SELECT","INSERT","UPDATE","DELETE","DECLARE","SET","IF","ELSE","WHILE","BEGIN","END","EXEC","EXECUTE","CREATE","DROP","ALTER","USE",
        "PRINT","RAISERROR","RETURN","DBCC","TRUNCATE","GOTO","BREAK","CONTINUE","COMMIT","ROLLBACK","SAVE","THROW","GRANT","DENY","REVOKE","MERGE" };

    bool IsStart(int j)
    {
        var t = T[j]; if (t.K != TK.Id) return false;
        if (t.Is("WITH")) return j + 2 < end && T[j + 1].IsName && (T[j + 2].Is("AS") || T[j + 2].Op("("));
        if (!Starts.Contains(t.S)) return false;
        var p = j > 0 ? T[j - 1] : null;
        if (p != null && t.Is("IF") && (p.Is("TABLE") || p.Is("VIEW") || p.Is("PROCEDURE") || p.Is("PROC") || p.Is("DATABASE") || p.Is("INDEX") || p.Is("FUNCTION"))) return false;
        if (p != null && (t.Is("DELETE") || t.Is("UPDATE")) && p.Is("ON")) return false;
        if (p != null && t.Is("SET") && (p.Is("DELETE") || p.Is("UPDATE"))) return false;
        if ((t.Is("ALTER") || t.Is("DROP")) && j + 1 < end && (T[j + 1].Is("COLUMN") || T[j + 1].Is("CONSTRAINT"))) return false;
        return true;
    }

    public List<Stmt> Batch()
    {
        var l = new List<Stmt>();
        if (i < end && T[i].IsName && !Starts.Contains(T[i].S) && !T[i].Is("WITH"))
        { int e = Scan(i, "EXEC"); l.Add(new Stmt { K = "EXECPROC", A = i, B = e }); i = e; }
        while (i < end) { if (T[i].Op(";")) { i++; continue; } l.Add(One()); }
        return l;
    }

    void Semis() { while (i < end && T[i].Op(";")) i++; }

    Stmt One()
    {
        var t = T[i]; string k = t.K == TK.Id ? t.U : "";
        if (k == "BEGIN" && i + 1 < end)
        {
            var n = T[i + 1];
            if (n.Is("TRAN") || n.Is("TRANSACTION") || n.Is("DISTRIBUTED"))
            {
                int a = i; i += n.Is("DISTRIBUTED") ? 3 : 2;
                if (i < end && (T[i].K == TK.Var || (T[i].IsName && !Starts.Contains(T[i].S)))) i++;
                return new Stmt { K = "TRAN", A = a, B = i };
            }
            i++;
            return new Stmt { K = "BLOCK", Body = Until() };
        }
        if (k == "IF")
        {
            int a = ++i, d = 0, cs = 0;
            for (; i < end; i++)
            {
                if (T[i].Op("(")) d++; else if (T[i].Op(")")) d--;
                else if (d == 0 && T[i].Is("CASE")) cs++;
                else if (d == 0 && cs > 0 && T[i].Is("END")) cs--;
                else if (d == 0 && cs == 0 && IsStart(i)) break;
            }
            if (i >= end) throw new SqlError(102, "Incorrect syntax near '" + T[end - 1].S + "'.");
            var s = new Stmt { K = k, A = a, B = i };
            s.Then = One();
            int save = i; Semis(); if (i < end && T[i].Is("ELSE")) { i++; s.Else = One(); } else i = save;
            return s;
        }
        if ((k == "CREATE" || k == "ALTER") && i + 1 < end)
        {
            int j = i + 1; if (T[j].Is("OR") && j + 2 < end) j += 2;
            // These take the rest of the batch wherever they stand, whereas SQL Server raises
            // error 111 unless such a statement is the first in its batch; FUNCTION and TRIGGER
            // are then rejected by Ddl.
            if (T[j].Is("PROC") || T[j].Is("PROCEDURE") || T[j].Is("VIEW") || T[j].Is("FUNCTION") || T[j].Is("TRIGGER"))
            { var s = new Stmt { K = k, A = i, B = end }; i = end; return s; }
        }
        if (k == "")
            throw new SqlError(102, "Incorrect syntax near '" + t.S + "'.");
        int e = Scan(i, k);
        var r = new Stmt { K = k, A = i, B = e }; i = e;
        return r;
    }

    List<Stmt> Until()
    {
        var l = new List<Stmt>();
        while (true)
        {
            Semis();
            if (i >= end) throw new SqlError(102, "Incorrect syntax: END expected.");
            if (T[i].Is("END")) { i++; return l; }
            l.Add(One());
        }
    }

    int Scan(int a, string k)
    {
        int d = 0, cs = 0; bool sel = k == "INSERT" || k == "WITH", set = k == "UPDATE", exec = k == "INSERT";
        bool grant = k == "GRANT" || k == "DENY" || k == "REVOKE";
        for (int j = a + 1; j < end; j++)
        {
            var t = T[j];
            if (t.Op("(")) { d++; continue; }
            if (t.Op(")")) { d--; continue; }
            if (d > 0) continue;
            if (t.Op(";")) return j;
            if (t.K != TK.Id) continue;
            if (t.Is("CASE")) { cs++; continue; }
            if (t.Is("END") && cs > 0) { cs--; continue; }
            if (cs > 0) continue;
            if (grant) { if (t.Is("TO")) grant = false; continue; }
            if (k == "INSERT" && (t.Is("VALUES") || t.Is("DEFAULT"))) { sel = false; exec = false; }
            if (!IsStart(j)) continue;
            if (t.Is("SELECT"))
            {
                var p = T[j - 1];
                if (p.Is("UNION") || p.Is("ALL") || p.Is("EXCEPT") || p.Is("INTERSECT")) continue;
                if (sel) { sel = false; exec = false; continue; }
            }
            else if (t.Is("SET") && set) { set = false; continue; }
            else if ((t.Is("EXEC") || t.Is("EXECUTE")) && exec) { exec = false; sel = false; continue; }
            return j;
        }
        return end;
    }
}

sealed partial class Engine
{
    public const string Version = "Microsoft SQL Server 2012 - 11.0.7001.0 (X64) - stand-in for the TORVORIX POS project (TDS in front of SQLite)";
    public readonly object Lock = new object();
    readonly string Dir; readonly bool Verbose;
    readonly Dictionary<string, Db> Open = new Dictionary<string, Db>(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, Proc> Procs = new Dictionary<string, Proc>();

    public Engine(string dir, bool verbose)
    {
        Dir = dir; Verbose = verbose; Directory.CreateDirectory(dir);
        if (!Exists("master")) CreateDb("master");
    }

    public void Log(Session s, string text) { if (Verbose) Console.Error.WriteLine("[" + s.Db + "] " + text); }

    /// <summary>
    /// Only these five names are known, with fixed values, and every other name gives null, whereas
    /// SQL Server answers many more properties with values of the running server.
    /// </summary>
    public static object ServerProperty(string p)
    {
        switch ((p ?? "").ToLowerInvariant())
        {
            case "productversion": return "11.0.7001.0";
            case "productlevel": return "SP4";
            case "edition": return "Express Edition (64-bit)";
            case "servername": return "TORVORIX";
            case "collation": return "SQL_Latin1_General_CP1_CI_AS";
            default: return null;
        }
    }

    // ---------------------------------------------------------------- databases

    string FindFile(string name)
    {
        foreach (var f in Directory.GetFiles(Dir, "*.db"))
            if (Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase)) return f;
        return null;
    }
    public bool Exists(string name) => FindFile(name) != null;
    public string Canon(string name) => Path.GetFileNameWithoutExtension(FindFile(name));
    string[] Names() => Directory.GetFiles(Dir, "*.db").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n.Equals("master", StringComparison.OrdinalIgnoreCase) ? "" : n).ToArray();
    /// <summary>
    /// Ids are positions in the sorted file list, with master first, so creating or dropping a
    /// database can shift them, whereas SQL Server keeps a database's id fixed. With files master,
    /// Archive and Sales, Sales is 3; once a database Bank exists, Sales becomes 4.
    /// </summary>
    public object DbId(string name) { int k = Array.FindIndex(Names(), n => n.Equals(name, StringComparison.OrdinalIgnoreCase)); return k < 0 ? null : (object)(long)(k + 1); }

    public Db Get(string name)
    {
        if (Open.TryGetValue(name, out var d)) return d;
        var f = FindFile(name) ?? throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
        return OpenFile(f);
    }

    Db OpenFile(string f)
    {
        var d = new Db { Name = Path.GetFileNameWithoutExtension(f), File = f };
        d.C = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = f, Pooling = false }.ToString());
        d.C.Open();
        Conv.Register(d.C, this);
        string db = Tr.Lit(d.Name), hide = "name NOT LIKE '\\_\\_%' ESCAPE '\\' AND name NOT LIKE 'sqlite\\_%' ESCAPE '\\'";
        // Every object is reported in schema dbo, and the columns view leaves precision, scale,
        // collation and domain columns NULL. sys_objects lists only tables (U), views (V) and
        // procedures (P), with ids made from SQLite rowids and procedures offset by 1000000. SQL
        // Server fills these columns per object and column and lists other object kinds too.
        Exec(d, "PRAGMA synchronous=NORMAL; PRAGMA recursive_triggers=OFF; " +
            "CREATE TABLE IF NOT EXISTS __ident(tbl TEXT PRIMARY KEY COLLATE NOCASE, col TEXT, seed INTEGER, incr INTEGER, cur INTEGER); " +
            "CREATE TABLE IF NOT EXISTS __procs(name TEXT PRIMARY KEY COLLATE NOCASE, def TEXT, created TEXT); " +
            "CREATE TEMP VIEW [INFORMATION_SCHEMA_TABLES] AS SELECT " + db + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name COLLATE NOCASE AS TABLE_NAME, " +
            "CASE type WHEN 'table' THEN 'BASE TABLE' ELSE 'VIEW' END AS TABLE_TYPE FROM main.sqlite_master WHERE type IN ('table','view') AND " + hide + "; " +
            "CREATE TEMP VIEW [INFORMATION_SCHEMA_COLUMNS] AS SELECT " + db + " AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name COLLATE NOCASE AS TABLE_NAME, " +
            "p.name COLLATE NOCASE AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, p.dflt_value AS COLUMN_DEFAULT, " +
            "CASE WHEN p.\"notnull\" OR EXISTS (SELECT 1 FROM main.__ident i WHERE i.tbl = m.name AND i.col = p.name) THEN 'NO' ELSE 'YES' END AS IS_NULLABLE, " +
            "tsql_typename(p.type) AS DATA_TYPE, tsql_typelen(p.type) AS CHARACTER_MAXIMUM_LENGTH, NULL AS CHARACTER_OCTET_LENGTH, " +
            "NULL AS NUMERIC_PRECISION, NULL AS NUMERIC_PRECISION_RADIX, NULL AS NUMERIC_SCALE, NULL AS DATETIME_PRECISION, NULL AS CHARACTER_SET_CATALOG, " +
            "NULL AS CHARACTER_SET_SCHEMA, NULL AS CHARACTER_SET_NAME, NULL AS COLLATION_CATALOG, NULL AS COLLATION_SCHEMA, NULL AS COLLATION_NAME, " +
            "NULL AS DOMAIN_CATALOG, NULL AS DOMAIN_SCHEMA, NULL AS DOMAIN_NAME " +
            "FROM main.sqlite_master m JOIN pragma_table_info(m.name, 'main') p WHERE m.type IN ('table','view') AND m." + hide.Replace(" name", " m.name") + "; " +
            "CREATE TEMP VIEW [sys_objects] AS SELECT name COLLATE NOCASE AS name, rowid AS object_id, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS type, " +
            "CASE type WHEN 'table' THEN 'USER_TABLE' ELSE 'VIEW' END AS type_desc, 1 AS schema_id FROM main.sqlite_master WHERE type IN ('table','view') AND " + hide +
            " UNION ALL SELECT name, 1000000 + rowid, 'P', 'SQL_STORED_PROCEDURE', 1 FROM main.__procs; " +
            "CREATE TEMP VIEW [sys_tables] AS SELECT * FROM [sys_objects] WHERE type = 'U';");
        Open[d.Name] = d;
        return d;
    }

    public void CreateDb(string name)
    {
        if (string.IsNullOrEmpty(name) || name.Any(ch => !(char.IsLetterOrDigit(ch) || ch == '_' || ch == '-' || ch == ' ' || ch == '.')))
            throw new SqlError(102, "Incorrect syntax near '" + name + "'.");
        if (Exists(name)) throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
        OpenFile(Path.Combine(Dir, name + ".db"));
    }

    public void DropDb(Session s, string name)
    {
        var f = FindFile(name) ?? throw new SqlError(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.");
        string n = Path.GetFileNameWithoutExtension(f);
        if (n.Equals("master", StringComparison.OrdinalIgnoreCase) || n.Equals(s.Db, StringComparison.OrdinalIgnoreCase))
            throw new SqlError(3702, "Cannot drop database \"" + n + "\" because it is currently in use.");
        if (Open.TryGetValue(n, out var d))
        {
            if (d.Tx) { Exec(d, "COMMIT"); d.Tx = false; }
            d.C.Close(); d.C.Dispose(); Open.Remove(n);
        }
        File.Delete(f); if (File.Exists(f + "-journal")) File.Delete(f + "-journal");
    }

    /// <summary>The session's current database, inside a transaction that is committed when the request ends.</summary>
    Db Use(Session s)
    {
        var d = Get(s.Db);
        if (!d.Tx) { Exec(d, "BEGIN"); d.Tx = true; }
        return d;
    }

    void CommitAll()
    {
        foreach (var d in Open.Values)
            if (d.Tx) { try { Exec(d, "COMMIT"); } catch (SqliteException) { try { Exec(d, "ROLLBACK"); } catch (SqliteException) { } } d.Tx = false; }
    }

    public void Closed(Session s) { try { CommitAll(); } catch (Exception) { } }

    static int Exec(Db d, string sql, params (string, object)[] ps)
    {
        using var c = d.C.CreateCommand(); c.CommandText = sql;
        foreach (var (n, v) in ps) c.Parameters.AddWithValue(n, v ?? DBNull.Value);
        return c.ExecuteNonQuery();
    }

    static object Scalar(Db d, string sql, params (string, object)[] ps)
    {
        using var c = d.C.CreateCommand(); c.CommandText = sql;
        foreach (var (n, v) in ps) c.Parameters.AddWithValue(n, v ?? DBNull.Value);
        return Conv.N(c.ExecuteScalar());
    }

    TableInfo Table(Db d, string name)
    {
        var ti = new TableInfo { Cols = new List<(string, string, bool)>() };
        using (var c = d.C.CreateCommand())
        {
            c.CommandText = "SELECT name, type, \"notnull\" FROM pragma_table_info(@t)"; c.Parameters.AddWithValue("@t", name);
            using var r = c.ExecuteReader();
            while (r.Read()) ti.Cols.Add((r.GetString(0), r.GetString(1), r.GetInt64(2) != 0));
        }
        if (ti.Cols.Count == 0) return null;
        ti.Name = (string)Scalar(d, "SELECT name FROM sqlite_master WHERE name = @t COLLATE NOCASE", ("@t", name)) ?? name;
        ti.Ident = (string)Scalar(d, "SELECT col FROM __ident WHERE tbl = @t", ("@t", ti.Name));
        return ti;
    }

    public string ColumnType(Session s, string qual, string col)
    {
        var d = Get(s.Db); string key = (qual ?? "") + "." + col;
        if (d.ColTypes.TryGetValue(key, out var t)) return t;
        using (var c = d.C.CreateCommand())
        {
            c.CommandText = "SELECT m.name, p.type FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table','view') AND p.name = @c COLLATE NOCASE";
            c.Parameters.AddWithValue("@c", col);
            using var r = c.ExecuteReader();
            while (r.Read())
            {
                if (t == null || (qual != null && r.GetString(0).Equals(qual, StringComparison.OrdinalIgnoreCase))) t = r.GetString(1);
            }
        }
        return d.ColTypes[key] = t;
    }

    static SqlError Map(SqliteException e)
    {
        string m = e.Message; int q = m.IndexOf(": '"); if (q >= 0 && m.EndsWith("'.")) m = m.Substring(q + 3, m.Length - q - 5);
        string Tail(string p) => m.Substring(m.IndexOf(p) + p.Length).Trim();
        if (m.Contains("no such table: ")) return new SqlError(208, "Invalid object name '" + Tail("no such table: ").Replace("main.", "") + "'.");
        if (m.Contains("no such column: ")) return new SqlError(207, "Invalid column name '" + Tail("no such column: ").Trim('[', ']') + "'.");
        if (m.Contains("no such function: ")) return new SqlError(195, "'" + Tail("no such function: ") + "' is not a recognized built-in function name.");
        if (m.Contains("UNIQUE constraint failed")) return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key (" + Tail("failed:") + ").");
        if (m.Contains("NOT NULL constraint failed: ")) { var tc = Tail("failed: ").Split('.'); return new SqlError(515, "Cannot insert the value NULL into column '" + tc.Last() + "', table '" + tc[0] + "'; column does not allow nulls. INSERT fails."); }
        if (m.Contains("values for") || m.Contains("has ") && m.Contains("columns but")) return new SqlError(213, "Column name or number of supplied values does not match table definition.");
        if (m.Contains("already exists")) return new SqlError(2714, "There is already an object named '" + m.Split(' ').Reverse().Skip(2).FirstOrDefault() + "' in the database.");
        if (m.StartsWith("Conversion failed") || m.StartsWith("Error converting")) return new SqlError(245, m);
        return new SqlError(102, m.Contains("syntax error") ? "Incorrect syntax (" + m + ")." : m);
    }

    // ---------------------------------------------------------------- requests

    public void Batch(Session s, string sql)
    {
        s.HadError = false;
        Guard(s, () => RunText(s, new Code(sql), new Scope()));
        s.O.Done(0xFD, (ushort)(s.HadError ? 2 : 0), 0, 0);
    }

    public void Rpc(Session s, string name, List<Arg> args, bool last)
    {
        s.HadError = false; int rc = 0;
        s.Depth++;
        try { Guard(s, () => rc = Call(s, ProcName(name), args)); }
        finally { s.Depth--; }
        // Only the return status goes back to the client, and OUTPUT parameter values are not
        // sent, whereas SQL Server returns them after the status.
        s.O.ReturnStatus(s.HadError && rc == 0 ? -6 : rc);
        s.O.Done(0xFE, (ushort)((s.HadError ? 2 : 0) | (last ? 0 : 1)), 0, 0);
    }

    static string ProcName(string name) { var t = Lexer.Lex(name); return t.Count == 0 ? name : ObjName(t, 0).name; }

    void Guard(Session s, Action a)
    {
        try { a(); }
        catch (SqlError e) { Error(s, e); }
        catch (SqliteException e) { Error(s, Map(e)); }
        catch (Exception e) { Console.Error.WriteLine(e); Error(s, new SqlError(50000, "Internal error of the SQL Server stand-in: " + e.Message)); }
        finally { try { CommitAll(); } catch (Exception) { } }
    }

    void Error(Session s, SqlError e)
    {
        s.HadError = true; Log(s, "-- error " + e.Number + ": " + e.Message); s.Errors?.Add(e.Number + ": " + e.Message);
        s.O.Message(true, e.Number, e.Class, e.State, e.Message);
    }

    void RunText(Session s, Code c, Scope sc)
    {
        var list = new Parser(c.T, 0, c.T.Count).Batch();
        foreach (var st in list) if (!Run(s, sc, c, st)) break;
    }

    void Done(Session s, ushort cmd, long n)
    {
        s.O.Done(s.Depth > 0 ? (byte)0xFF : (byte)0xFD, (ushort)(s.NoCount ? 1 : 0x11), cmd, s.NoCount ? 0 : n);
    }

    /// <summary>Runs a statement; false when RETURN ends the batch or procedure.</summary>
    bool Run(Session s, Scope sc, Code c, Stmt st)
    {
        switch (st.K)
        {
            case "BLOCK":
                foreach (var x in st.Body) if (!Run(s, sc, c, x)) return false;
                return true;
            case "IF":
                if (Cond(s, sc, c.T, st.A, st.B)) return Run(s, sc, c, st.Then);
                return st.Else == null || Run(s, sc, c, st.Else);
        }
        try { return Simple(s, sc, c, st); }
        catch (SqliteException e) { throw Map(e); }
    }

    bool Simple(Session s, Scope sc, Code c, Stmt st)
    {
        var T = c.T; int a = st.A, b = st.B;
        switch (st.K)
        {
            case "SELECT": case "WITH": Select(s, sc, T, a, b); return true;
            case "INSERT": Insert(s, sc, T, a, b); return true;
            case "UPDATE": case "DELETE": Dml(s, sc, T, a, b); return true;
            case "DECLARE": Declare(s, sc, T, a, b); return true;
            case "SET": SetStmt(s, sc, T, a, b); return true;
            case "EXEC": case "EXECUTE": case "EXECPROC": ExecStmt(s, sc, T, st.K == "EXECPROC" ? a : a + 1, b); return true;
            case "CREATE": case "ALTER": Ddl(s, sc, c, a, b); return true;
            case "DROP": Drop(s, T, a, b); return true;
            case "USE":
                {
                    string n = T[a + 1].S;
                    if (!Exists(n)) throw new SqlError(911, "Database '" + n + "' does not exist. Make sure that the name is entered correctly.");
                    string old = s.Db; s.Db = Canon(n);
                    if (s.Nest == 0) { s.O.Env(1, s.Db, old); s.O.Message(false, 5701, 0, 1, "Changed database context to '" + s.Db + "'."); }
                    return true;
                }
            case "PRINT": s.O.Message(false, 0, 0, 1, Conv.Text(Eval(s, sc, T, a + 1, b)) ?? ""); return true;
            case "RAISERROR": Raise(s, sc, T, a, b); return true;
            case "RETURN":
                if (b > a + 1) sc.Ret = Convert.ToInt32(Eval(s, sc, T, a + 1, b) ?? 0);
                return false;
            case "DBCC": Dbcc(s, sc, T, a, b); return true;
            // Transaction and permission statements are accepted and do nothing. Each database's
            // work is committed when the request ends, because Guard calls CommitAll, so a
            // ROLLBACK here undoes nothing, whereas SQL Server undoes the transaction's changes
            // and applies the permissions.
            case "TRAN": case "COMMIT": case "ROLLBACK": case "SAVE": case "GRANT": case "DENY": case "REVOKE": return true;
            // WHILE, GOTO, BREAK, CONTINUE, TRUNCATE, THROW and MERGE are split into statements by
            // Parser but reach this case and fail, whereas SQL Server runs them.
            default: throw new SqlError(102, "Incorrect syntax near '" + T[a].S + "' (statement not supported by the SQL Server stand-in).");
        }
    }

    static SqlError Invalid(string name) => new SqlError(208, "Invalid object name '" + name + "'.");

    /// <summary>Parses a (dotted, bracketed) object name at i; returns its last part (schema and database dropped).</summary>
    public static (string name, int next) ObjName(List<Tok> T, int i)
    {
        if (i >= T.Count || !(T[i].IsName || T[i].K == TK.Str || T[i].Op("."))) throw new SqlError(102, "Incorrect syntax near '" + (i < T.Count ? T[i].S : "end") + "'.");
        if (T[i].K == TK.Str) { var inner = Lexer.Lex(T[i].S); return (inner.Count > 0 ? ObjName(inner, 0).name : T[i].S, i + 1); }
        string name = T[i].Op(".") ? "" : T[i].S; int j = T[i].Op(".") ? i : i + 1;
        while (j < T.Count && T[j].Op("."))
        {
            if (j + 1 < T.Count && T[j + 1].IsName) { name = T[j + 1].S; j += 2; } else j++;
        }
        return (name, j);
    }

    SqliteCommand Cmd(Db d, string sql, Tr tr, Scope sc, Session s)
    {
        var c = d.C.CreateCommand(); c.CommandText = sql;
        foreach (var v in tr.Vars) c.Parameters.AddWithValue(v, VarVal(v, sc, s) ?? DBNull.Value);
        return c;
    }

    static object VarVal(string v, Scope sc, Session s)
    {
        switch (v)
        {
            case "@__identity": return s.Identity;
            case "@__scope_identity": return s.ScopeIdentity;
            case "@__rowcount": return s.RowCount;
        }
        if (sc.V.TryGetValue(v, out var x)) return x.Val is Guid g ? Conv.Store(g, "uniqueidentifier") : x.Val;
        throw new SqlError(137, "Must declare the scalar variable \"" + v + "\".");
    }

    object Eval(Session s, Scope sc, List<Tok> T, int a, int b)
    {
        var d = Use(s); var tr = new Tr(this, s, sc, T);
        using var c = Cmd(d, "SELECT " + tr.Expr(a, b), tr, sc, s);
        return Conv.N(c.ExecuteScalar());
    }

    bool Cond(Session s, Scope sc, List<Tok> T, int a, int b)
    {
        var d = Use(s); var tr = new Tr(this, s, sc, T);
        using var c = Cmd(d, "SELECT CASE WHEN " + tr.Expr(a, b) + " THEN 1 ELSE 0 END", tr, sc, s);
        return Convert.ToInt64(c.ExecuteScalar()) == 1;
    }

    static string[] DeclTypes(Db d, string sql)
    {
        if (raw.sqlite3_prepare_v2(d.C.Handle, sql, out sqlite3_stmt st) != 0) return null;
        using (st)
        {
            var r = new string[raw.sqlite3_column_count(st)];
            for (int i = 0; i < r.Length; i++) r[i] = raw.sqlite3_column_decltype(st, i).utf8_to_string();
            return r;
        }
    }

    /// <summary>Runs a query and sends its rows as a result set typed like SQL Server would type it.</summary>
    void Emit(Session s, Db d, SqliteCommand c, Tr tr, List<Tok> T)
    {
        var decl = DeclTypes(d, c.CommandText);
        var rows = new List<object[]>(); string[] names;
        using (var r = c.ExecuteReader())
        {
            names = new string[r.FieldCount];
            for (int i = 0; i < names.Length; i++) names[i] = r.GetName(i);
            while (r.Read()) { var row = new object[names.Length]; r.GetValues(row); rows.Add(row); }
        }
        var items = tr.Items;
        if (items != null && (items.Count != names.Length || items.Any(x => T[x.b - 1].Op("*") && (x.b - x.a == 1 || T[x.b - 2].Op("."))))) items = null;
        var cols = new List<Col>();
        for (int i = 0; i < names.Length; i++)
        {
            string type = decl != null && i < decl.Length ? decl[i] : null;
            if (type == null && items != null) type = tr.Guess(items[i].a, items[i].b);
            cols.Add(Out.MakeCol(items != null && tr.Unnamed(items[i].a, items[i].b) ? "" : names[i], type, rows, i));
        }
        s.O.Result(cols, rows);
        s.RowCount = rows.Count;
        Done(s, 0xC1, rows.Count);
    }

    void Select(Session s, Scope sc, List<Tok> T, int a, int b)
    {
        var d = Use(s); var tr = new Tr(this, s, sc, T);
        string sql = tr.Seq(a, b, true);
        using var c = Cmd(d, sql, tr, sc, s);
        if (tr.Assign == null) { Emit(s, d, c, tr, T); return; }
        long n = 0;
        using (var r = c.ExecuteReader())
            while (r.Read())
            {
                n++;
                for (int k = 0; k < tr.Assign.Count; k++)
                {
                    var v = sc.V.TryGetValue(tr.Assign[k].v, out var x) ? x : throw new SqlError(137, "Must declare the scalar variable \"" + tr.Assign[k].v + "\".");
                    v.Val = Conv.Store(r.GetValue(k), v.Type);
                }
            }
        s.RowCount = n; Done(s, 0xC1, n);
    }

    void Insert(Session s, Scope sc, List<Tok> T, int a, int b)
    {
        var d = Use(s); int i = a + 1; if (T[i].Is("INTO")) i++;
        var (tn, ni) = ObjName(T, i); i = ni;
        var ti = Table(d, tn) ?? throw Invalid(tn);
        List<string> cols = null;
        if (i < b && T[i].Op("(") && !T[i + 1].Is("SELECT"))
        {
            int c = Lexer.Close(T, i, b);
            cols = Lexer.Split(T, i + 1, c).Select(x => ObjName(T, x.a).name).ToList(); i = c + 1;
        }
        int oa = -1, ob = -1;
        if (i < b && T[i].Is("OUTPUT"))
        {
            oa = ++i; int dd = 0;
            while (i < b && !(dd == 0 && (T[i].Is("VALUES") || T[i].Is("SELECT") || T[i].Is("DEFAULT") || T[i].Is("INTO") || T[i].Is("EXEC"))))
            { if (T[i].Op("(")) dd++; else if (T[i].Op(")")) dd--; i++; }
            ob = i;
            if (i < b && T[i].Is("INTO")) throw new SqlError(102, "OUTPUT ... INTO is not supported by the SQL Server stand-in.");
        }
        bool idIns = ti.Ident != null && string.Equals(s.IdIns, d.Name + "." + ti.Name, StringComparison.OrdinalIgnoreCase);
        if (cols == null)
        {
            if (idIns) throw new SqlError(8101, "An explicit value for the identity column in table '" + ti.Name + "' can only be specified when a column list is used and IDENTITY_INSERT is ON.");
            cols = ti.Cols.Where(x => !x.Name.Equals(ti.Ident, StringComparison.OrdinalIgnoreCase)).Select(x => x.Name).ToList();
        }
        else if (ti.Ident != null && !idIns && cols.Contains(ti.Ident, StringComparer.OrdinalIgnoreCase))
            throw new SqlError(544, "Cannot insert explicit value for identity column in table '" + ti.Name + "' when IDENTITY_INSERT is set to OFF.");
        var tr = new Tr(this, s, sc, T); string sql;
        if (i + 1 < b && T[i].Is("DEFAULT") && T[i + 1].Is("VALUES")) sql = "INSERT INTO " + Tr.Q(ti.Name) + " DEFAULT VALUES";
        else if (i < b && (T[i].Is("EXEC") || T[i].Is("EXECUTE"))) throw new SqlError(102, "INSERT ... EXEC is not supported by the SQL Server stand-in.");
        else sql = "INSERT INTO " + Tr.Q(ti.Name) + " (" + string.Join(", ", cols.Select(Tr.Q)) + ") " + tr.Seq(i, b, false);
        int n;
        using (var c = Cmd(d, sql, tr, sc, s)) n = c.ExecuteNonQuery();
        long last = (long)Scalar(d, "SELECT last_insert_rowid()");
        // ScopeIdentity belongs to the session, and Call and ExecuteSql do not restore it. An
        // insert inside a procedure or dynamic SQL therefore changes it for the caller too,
        // whereas SQL Server's SCOPE_IDENTITY ignores inserts made in nested scopes.
        if (n > 0 && ti.Ident != null) s.ScopeIdentity = s.Identity = Scalar(d, "SELECT " + Tr.Q(ti.Ident) + " FROM " + Tr.Q(ti.Name) + " WHERE rowid = " + last);
        s.RowCount = n;
        if (oa < 0) { Done(s, 0xC3, n); return; }
        var tro = new Tr(this, s, sc, T) { DropQual = "inserted" };
        string osql = "SELECT " + tro.Expr(oa, ob) + " FROM " + Tr.Q(ti.Name) + " WHERE rowid > " + (last - n) + " AND rowid <= " + last + " ORDER BY rowid";
        using var oc = Cmd(d, osql, tro, sc, s);
        Emit(s, d, oc, tro, T);
    }

    void Dml(Session s, Scope sc, List<Tok> T, int a, int b)
    {
        var d = Use(s);
        var L = T.GetRange(a, b - a);
        if (L[0].Is("DELETE") && L.Count > 1 && !L[1].Is("FROM")) L.Insert(1, new Tok { K = TK.Id, S = "FROM" });
        var tr = new Tr(this, s, sc, L);
        int n;
        using (var c = Cmd(d, tr.Seq(0, L.Count, false), tr, sc, s)) n = c.ExecuteNonQuery();
        s.RowCount = n; Done(s, L[0].Is("DELETE") ? (ushort)0xC4 : (ushort)0xC5, n);
    }

    static string TypeText(List<Tok> T, int a, int b)
    {
        string t = Lexer.Text(T, a, b).ToLowerInvariant().Replace(" ", "");
        return t.Replace("(max)", "");
    }

    static int TypeEnd(List<Tok> T, int j, int b)
    {
        int te = j + 1;
        if (te < b && T[te].Op("(")) te = Lexer.Close(T, te, b) + 1;
        return te;
    }

    void Declare(Session s, Scope sc, List<Tok> T, int a, int b)
    {
        foreach (var (x, y) in Lexer.Split(T, a + 1, b))
        {
            if (T[x].K != TK.Var) throw new SqlError(102, "Incorrect syntax near '" + T[x].S + "'.");
            int j = x + 1; if (j < y && T[j].Is("AS")) j++;
            if (j >= y || T[j].Is("TABLE") || T[j].Is("CURSOR")) throw new SqlError(102, "DECLARE of table variables or cursors is not supported by the SQL Server stand-in.");
            int te = TypeEnd(T, j, y); string type = TypeText(T, j, te);
            object val = null;
            if (te < y && T[te].Op("=")) val = Conv.Store(Eval(s, sc, T, te + 1, y), type);
            sc.V[T[x].S.ToLowerInvariant()] = new Var { Type = type, Val = val };
        }
    }

    void SetStmt(Session s, Scope sc, List<Tok> T, int a, int b)
    {
        var t = T[a + 1];
        if (t.K == TK.Var)
        {
            if (!sc.V.TryGetValue(t.S, out var v)) throw new SqlError(137, "Must declare the scalar variable \"" + t.S + "\".");
            if (!T[a + 2].Op("=")) throw new SqlError(102, "Incorrect syntax near '" + T[a + 2].S + "'.");
            v.Val = Conv.Store(Eval(s, sc, T, a + 3, b), v.Type);
            return;
        }
        bool on = T[b - 1].Is("ON");
        // Only NOCOUNT and IDENTITY_INSERT take effect, and ON is judged by the last token alone.
        // Any other option, such as ANSI_NULLS, XACT_ABORT or DATEFORMAT, is accepted and ignored,
        // whereas SQL Server applies it.
        if (t.Is("NOCOUNT")) s.NoCount = on;
        else if (t.Is("IDENTITY_INSERT"))
        {
            var d = Use(s); string tn = ObjName(T, a + 2).name;
            var ti = Table(d, tn) ?? throw Invalid(tn);
            if (ti.Ident == null) throw new SqlError(8106, "Table '" + ti.Name + "' does not have the identity property. Cannot perform SET operation.");
            string key = d.Name + "." + ti.Name;
            if (on && s.IdIns != null && !s.IdIns.Equals(key, StringComparison.OrdinalIgnoreCase))
                throw new SqlError(8107, "IDENTITY_INSERT is already ON for table '" + s.IdIns + "'. Cannot perform SET operation for table '" + ti.Name + "'.");
            s.IdIns = on ? key : null;
        }
    }

    void Raise(Session s, Scope sc, List<Tok> T, int a, int b)
    {
        int i = a + 1; if (!T[i].Op("(")) throw new SqlError(102, "Incorrect syntax near 'RAISERROR'.");
        int c = Lexer.Close(T, i, b); var args = Lexer.Split(T, i + 1, c).Select(x => Eval(s, sc, T, x.a, x.b)).ToList();
        int num = 50000; string msg;
        if (args[0] is long l) { num = (int)l; msg = "User-defined error " + l + "."; } else msg = Conv.Text(args[0]) ?? "";
        int sev = args.Count > 1 ? Convert.ToInt32(args[1]) : 16, state = args.Count > 2 ? Convert.ToInt32(args[2]) : 1;
        int k = 3;
        // Flags, width and precision in a placeholder are matched but dropped, because the
        // argument's text replaces the whole placeholder. With 7 as the argument, %5d gives 7
        // here, whereas SQL Server pads it to four spaces and 7. Placeholders beyond the given
        // arguments stay as written.
        msg = System.Text.RegularExpressions.Regex.Replace(msg, @"%[-+ 0#]*\d*(?:\.\d+)?(?:h|l)?([sdiuxXo])", m => k < args.Count ? Conv.Text(args[k++]) ?? "(null)" : m.Value);
        var e = new SqlError(num, msg, (byte)Math.Clamp(sev, 0, 25)) { State = (byte)Math.Clamp(state, 0, 255) };
        if (sev <= 10) s.O.Message(false, num, (byte)sev, e.State, msg);
        else Error(s, e);
    }

    void Dbcc(Session s, Scope sc, List<Tok> T, int a, int b)
    {
        // Any DBCC command other than CHECKIDENT returns without doing anything, whereas SQL
        // Server runs it. CHECKIDENT without RESEED and a value only checks that the table has an
        // identity column and does not report the current identity value as SQL Server does.
        if (!T[a + 1].Is("CHECKIDENT")) return;
        int i = a + 2, c = Lexer.Close(T, i, b); var args = Lexer.Split(T, i + 1, c);
        var d = Use(s); string tn = ObjName(T, args[0].a).name;
        var ti = Table(d, tn) ?? throw Invalid(tn);
        if (ti.Ident == null) throw new SqlError(7997, "'" + ti.Name + "' does not contain an identity column.");
        if (args.Count < 3 || !T[args[1].a].Is("RESEED")) return;
        long v = Convert.ToInt64(Eval(s, sc, T, args[2].a, args[2].b));
        Exec(d, "UPDATE __ident SET seed = CASE WHEN cur IS NULL THEN @v ELSE seed END, cur = CASE WHEN cur IS NULL THEN NULL ELSE @v END WHERE tbl = @t", ("@v", v), ("@t", ti.Name));
    }

    // ---------------------------------------------------------------- procedures

    void ExecStmt(Session s, Scope sc, List<Tok> T, int i, int b)
    {
        if (i < b && T[i].Op("("))
        {
            int c = Lexer.Close(T, i, b);
            string text = Conv.Text(Eval(s, sc, T, i + 1, c)) ?? "";
            Log(s, "-- exec() " + text);
            string db = s.Db, idIns = s.IdIns; bool noCount = s.NoCount; s.Nest++;
            try { RunText(s, new Code(text), new Scope()); }
            finally { s.Nest--; s.Db = db; s.NoCount = noCount; s.IdIns = idIns; }
            return;
        }
        string retVar = null;
        if (T[i].K == TK.Var && i + 1 < b && T[i + 1].Op("=")) { retVar = T[i].S; i += 2; }
        string name;
        if (T[i].K == TK.Var) { name = Conv.Text(VarVal(T[i].S.ToLowerInvariant(), sc, s)); i++; name = ProcName(name ?? ""); }
        else (name, i) = ObjName(T, i);
        var args = new List<Arg>();
        if (i < b)
            foreach (var (x, y) in Lexer.Split(T, i, b))
            {
                int j = x, e = y; string pn = null;
                if (T[j].K == TK.Var && j + 1 < e && T[j + 1].Op("=")) { pn = T[j].S; j += 2; }
                if (e == j + 1 && T[j].Is("DEFAULT")) { args.Add(new Arg { Name = pn, Default = true }); continue; }
                object v = e == j + 1 && T[j].IsName && !T[j].Is("NULL") ? T[j].S : Eval(s, sc, T, j, e);
                args.Add(new Arg { Name = pn, Val = v });
            }
        int rc = Call(s, name, args);
        // Only the return status is copied back, and the caller's variables are never updated from
        // OUTPUT parameters, whereas SQL Server writes the procedure's final values into them.
        if (retVar != null && sc.V.TryGetValue(retVar, out var rv)) rv.Val = (long)rc;
    }

    Proc ParseProc(string def)
    {
        if (Procs.TryGetValue(def, out var p)) return p;
        var c = new Code(def); var T = c.T; int i = 1;
        if (T[i].Is("OR")) i += 2;
        i++;
        p = new Proc { C = c, Params = new List<(string, string, int, int, bool)>() };
        (p.Name, i) = ObjName(T, i);
        if (i < T.Count && T[i].Op(";")) i += 2;
        bool paren = i < T.Count && T[i].Op("(");
        if (paren) i++;
        while (i < T.Count && T[i].K == TK.Var)
        {
            string pn = T[i].S; i++; if (T[i].Is("AS")) i++;
            int te = TypeEnd(T, i, T.Count); string type = TypeText(T, i, te); i = te;
            if (i < T.Count && T[i].Is("VARYING")) i++;
            int da = -1, db = -1;
            if (i < T.Count && T[i].Op("="))
            {
                da = ++i; int dd = 0;
                while (i < T.Count && !(dd == 0 && (T[i].Op(",") || T[i].Is("OUTPUT") || T[i].Is("OUT") || T[i].Is("READONLY") || T[i].Is("AS") || T[i].Is("WITH"))))
                { if (T[i].Op("(")) dd++; else if (T[i].Op(")")) { if (dd == 0) break; dd--; } i++; }
                db = i;
            }
            bool o = false;
            while (i < T.Count && (T[i].Is("OUTPUT") || T[i].Is("OUT") || T[i].Is("READONLY"))) { o |= !T[i].Is("READONLY"); i++; }
            p.Params.Add((pn, type, da, db, o));
            if (i < T.Count && T[i].Op(",")) i++;
        }
        if (paren) { if (!T[i].Op(")")) throw new SqlError(102, "Incorrect syntax near '" + T[i].S + "'."); i++; }
        while (i < T.Count && !T[i].Is("AS")) i++;
        if (i >= T.Count) throw new SqlError(156, "Incorrect syntax near the keyword 'PROCEDURE': AS expected.");
        p.Body = new Parser(T, i + 1, T.Count).Batch();
        if (Procs.Count > 2000) Procs.Clear();
        return Procs[def] = p;
    }

    int Call(Session s, string name, List<Arg> args)
    {
        switch (name.ToLowerInvariant())
        {
            case "sp_executesql": return ExecuteSql(s, args);
            case "sp_columns_managed": ColumnsManaged(s, args); return 0;
            case "sp_reset_connection": s.Reset(); return 0;
            // These security and configuration procedures return 0 and change nothing, whereas SQL
            // Server creates or alters the logins, users, roles and settings they name.
            case "sp_addrolemember": case "sp_addlogin": case "sp_adduser": case "sp_grantdbaccess": case "sp_grantlogin": case "sp_defaultdb": case "sp_droprolemember":
            case "sp_changedbowner": case "sp_dboption": case "sp_configure": case "sp_droplogin": case "sp_dropuser": case "sp_addsrvrolemember": case "sp_revokedbaccess":
                return 0;
        }
        if (s.Depth > 32) throw new SqlError(217, "Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32).");
        var d = Use(s);
        string def = (string)Scalar(d, "SELECT def FROM __procs WHERE name = @n", ("@n", name))
            ?? throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
        var p = ParseProc(def);
        var sc = new Scope { Proc = p.Name };
        var given = new bool[p.Params.Count]; int pos = 0; bool named = false;
        foreach (var a in args)
        {
            int k;
            if (a.Name == null)
            {
                if (named) throw new SqlError(119, "Must pass parameter number " + (pos + 1) + " and subsequent parameters as '@name = value'. After the form '@name = value' has been used, all subsequent parameters must be passed in the form '@name = value'.");
                k = pos++;
                if (k >= p.Params.Count) throw new SqlError(8144, "Procedure or function " + p.Name + " has too many arguments specified.");
            }
            else
            {
                named = true; string an = a.Name.StartsWith("@") ? a.Name : "@" + a.Name;
                k = p.Params.FindIndex(x => x.Name.Equals(an, StringComparison.OrdinalIgnoreCase));
                if (k < 0) throw new SqlError(8145, an + " is not a parameter for procedure " + p.Name + ".");
            }
            if (a.Default) continue;
            given[k] = true;
            object v;
            try { v = Conv.Store(a.Val, p.Params[k].Type); }
            catch (SqlError) { throw new SqlError(8114, "Error converting data type " + (a.Val is string ? "nvarchar" : "value") + " to " + p.Params[k].Type + "."); }
            sc.V[p.Params[k].Name.ToLowerInvariant()] = new Var { Type = p.Params[k].Type, Val = v };
        }
        for (int k = 0; k < p.Params.Count; k++)
        {
            if (given[k]) continue;
            var pr = p.Params[k];
            if (pr.DA < 0)
            {
                // An omitted OUTPUT parameter that has no default starts as NULL here, whereas SQL
                // Server raises error 201 for it as it does for other parameters.
                if (!pr.Out) throw new SqlError(201, "Procedure or function '" + p.Name + "' expects parameter '" + pr.Name + "', which was not supplied.");
                sc.V[pr.Name.ToLowerInvariant()] = new Var { Type = pr.Type };
                continue;
            }
            sc.V[pr.Name.ToLowerInvariant()] = new Var { Type = pr.Type, Val = Conv.Store(Eval(s, new Scope(), p.C.T, pr.DA, pr.DB), pr.Type) };
        }
        s.Depth++; string db = s.Db, idIns = s.IdIns; bool noCount = s.NoCount; s.Db = d.Name;
        try { foreach (var st in p.Body) if (!Run(s, sc, p.C, st)) break; }
        finally { s.Depth--; s.Db = db; s.NoCount = noCount; s.IdIns = idIns; }
        return sc.Ret ?? 0;
    }

    int ExecuteSql(Session s, List<Arg> args)
    {
        if (args.Count == 0) throw new SqlError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
        string sql = Conv.Text(args[0].Val) ?? "";
        var sc = new Scope();
        if (args.Count > 1 && args[1].Val is string decl && decl.Trim() != "")
        {
            var T = Lexer.Lex(decl);
            foreach (var (x, y) in Lexer.Split(T, 0, T.Count))
            {
                int j = x + 1; if (T[j].Is("AS")) j++;
                int te = TypeEnd(T, j, y);
                sc.V[T[x].S.ToLowerInvariant()] = new Var { Type = TypeText(T, j, te) };
            }
        }
        // Values after the declaration list must be named here, and a positional value throws
        // 8145, whereas SQL Server also takes values in declaration order. A declared parameter
        // that gets no value stays NULL here instead of raising SQL Server's error 8178.
        foreach (var a in args.Skip(2))
        {
            string an = a.Name == null ? null : a.Name.StartsWith("@") ? a.Name : "@" + a.Name;
            if (an == null || !sc.V.TryGetValue(an, out var v)) throw new SqlError(8145, (an ?? "parameter") + " is not a parameter for procedure sp_executesql.");
            if (!a.Default) v.Val = Conv.Store(a.Val, v.Type);
        }
        Log(s, sql);
        s.Nest++; string db = s.Db, idIns = s.IdIns; bool noCount = s.NoCount;
        try { RunText(s, new Code(sql), sc); }
        finally { s.Nest--; s.Db = db; s.NoCount = noCount; s.IdIns = idIns; }
        return 0;
    }

    void ColumnsManaged(Session s, List<Arg> args)
    {
        var d = Use(s);
        object A(int k) => k < args.Count && !args[k].Default ? Conv.N(args[k].Val) : null;
        using var c = d.C.CreateCommand();
        c.CommandText = "SELECT *, 0 AS IS_SPARSE, 0 AS IS_COLUMN_SET, 0 AS IS_FILESTREAM FROM [INFORMATION_SCHEMA_COLUMNS] WHERE (@c IS NULL OR TABLE_CATALOG = @c COLLATE NOCASE) " +
            "AND (@o IS NULL OR TABLE_SCHEMA = @o COLLATE NOCASE) AND (@t IS NULL OR TABLE_NAME = @t) AND (@n IS NULL OR COLUMN_NAME = @n) ORDER BY TABLE_NAME, ORDINAL_POSITION";
        c.Parameters.AddWithValue("@c", A(0) ?? DBNull.Value); c.Parameters.AddWithValue("@o", A(1) ?? DBNull.Value);
        c.Parameters.AddWithValue("@t", A(2) ?? DBNull.Value); c.Parameters.AddWithValue("@n", A(3) ?? DBNull.Value);
        Emit(s, d, c, new Tr(this, s, null, new List<Tok>()), new List<Tok>());
    }
}
