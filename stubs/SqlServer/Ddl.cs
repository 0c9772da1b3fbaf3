// Stand-in for Microsoft SQL Server for the TORVORIX POS project (TDS in front of SQLite); not the real thing.
// Ddl.cs: CREATE / ALTER / DROP of databases, tables (IDENTITY, defaults), views, procedures and indexes.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

sealed class ColDef
{
    public string Name, Type, Default; public bool NotNull, Pk, Unique, Ident; public long Seed = 1, Incr = 1;
    public string Sql()
    {
        string f = Conv.Fam(Type);
        // Text and guid-family columns always get SQLite's NOCASE collation, which folds only
        // ASCII letters, and ParseCol skips any COLLATE clause, whereas SQL Server uses the
        // declared or database collation, which may be case-sensitive.
        return Tr.Q(Name) + " " + Type + (NotNull && !Ident ? " NOT NULL" : "") + (Pk ? " PRIMARY KEY" : "") + (Unique ? " UNIQUE" : "")
             + (f == "text" || f == "guid" ? " COLLATE NOCASE" : "") + (Default != null ? " DEFAULT (" + Default + ")" : "");
    }
}

sealed partial class Engine
{
    void Ddl(Session s, Scope sc, Code c, int a, int b)
    {
        var T = c.T; bool alter = T[a].Is("ALTER"), orAlter = false; int i = a + 1;
        if (T[i].Is("OR")) { orAlter = true; i += 2; }
        switch (T[i].U)
        {
            // ALTER DATABASE does nothing here, and CREATE DATABASE uses only the name and ignores
            // any file or collation options that SQL Server would apply.
            case "DATABASE": if (!alter) CreateDb(ObjName(T, i + 1).name); return;
            case "TABLE": if (alter) AlterTable(s, T, i + 1, b); else CreateTable(s, T, i + 1, b); return;
            case "VIEW": View(s, sc, T, i + 1, b, alter || orAlter); return;
            case "PROC": case "PROCEDURE": ProcDef(s, c, a, b, alter, orAlter); return;
            // Logins, users, schemas and roles are accepted and nothing is created or changed,
            // unlike SQL Server.
            case "LOGIN": case "USER": case "SCHEMA": case "ROLE": return;
            default: throw new SqlError(102, "'" + T[a].S + " " + T[i].S + "' is not supported by the SQL Server stand-in.");
        }
    }

    static int ExprEnd(List<Tok> T, int k, int y)
    {
        if (T[k].Op("(")) return Lexer.Close(T, k, y) + 1;
        if (T[k].Op("-") || T[k].Op("+")) return k + 2;
        if (T[k].K == TK.Id && k + 1 < y && T[k + 1].Op("(")) return Lexer.Close(T, k + 1, y) + 1;
        return k + 1;
    }

    ColDef ParseCol(Session s, List<Tok> T, int k, int y)
    {
        var cd = new ColDef { Name = T[k].S }; k++;
        if (k >= y || T[k].Is("AS")) throw new SqlError(156, "Incorrect syntax near the keyword 'AS' (computed columns are not supported by the SQL Server stand-in).");
        int te = TypeEnd(T, k, y); cd.Type = TypeText(T, k, te); k = te;
        while (k < y)
        {
            var t = T[k];
            if (t.Is("IDENTITY"))
            {
                cd.Ident = true; k++;
                if (k < y && T[k].Op("("))
                {
                    int c = Lexer.Close(T, k, y); var ar = Lexer.Split(T, k + 1, c);
                    cd.Seed = long.Parse(Lexer.Text(T, ar[0].a, ar[0].b)); if (ar.Count > 1) cd.Incr = long.Parse(Lexer.Text(T, ar[1].a, ar[1].b));
                    k = c + 1;
                }
            }
            else if (t.Is("NOT") && k + 1 < y && T[k + 1].Is("NULL")) { cd.NotNull = true; k += 2; }
            else if (t.Is("NOT") && k + 1 < y && T[k + 1].Is("FOR")) k += 3;
            else if (t.Is("CONSTRAINT")) k += 2;
            else if (t.Is("DEFAULT")) { int e = ExprEnd(T, k + 1, y); cd.Default = new Tr(this, s, null, T).Expr(k + 1, e); k = e; }
            else if (t.Is("PRIMARY")) { cd.Pk = true; k += 2; }
            else if (t.Is("UNIQUE")) { cd.Unique = true; k++; }
            else if (t.Is("COLLATE")) k += 2;
            else if (t.Is("REFERENCES"))
            {
                k = ObjName(T, k + 1).next;
                if (k < y && T[k].Op("(")) k = Lexer.Close(T, k, y) + 1;
                while (k + 1 < y && T[k].Is("ON")) { k += 2; k += T[k].Is("NO") || T[k].Is("SET") ? 2 : 1; }
            }
            else if (t.Op("(")) k = Lexer.Close(T, k, y) + 1;
            else k++;
        }
        return cd;
    }

    string Cols(List<Tok> T, int k, int y)
    {
        while (k < y && !T[k].Op("(")) k++;
        int c = Lexer.Close(T, k, y);
        return string.Join(", ", Lexer.Split(T, k + 1, c).Select(x => Tr.Q(ObjName(T, x.a).name)));
    }

    void CreateTable(Session s, List<Tok> T, int i, int b)
    {
        var d = Use(s); var (name, j) = ObjName(T, i);
        if (name.StartsWith("#")) throw new SqlError(102, "Temporary tables are not supported by the SQL Server stand-in.");
        if (j >= b || !T[j].Op("(")) throw new SqlError(102, "Incorrect syntax near '" + name + "'.");
        if (Table(d, name) != null) throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
        int close = Lexer.Close(T, j, b);
        var defs = new List<string>(); ColDef ident = null;
        foreach (var (x, y) in Lexer.Split(T, j + 1, close))
        {
            int k = x;
            if (T[k].Is("CONSTRAINT")) k += 2;
            if (T[k].Is("PRIMARY") || T[k].Is("UNIQUE")) { defs.Add((T[k].Is("PRIMARY") ? "PRIMARY KEY (" : "UNIQUE (") + Cols(T, k, y) + ")"); continue; }
            // Table-level FOREIGN KEY, CHECK and INDEX clauses are dropped, and ParseCol likewise
            // skips REFERENCES and column CHECK clauses, so none of them is created or enforced,
            // unlike SQL Server.
            if (T[k].Is("FOREIGN") || T[k].Is("CHECK") || T[k].Is("INDEX")) continue;
            var cd = ParseCol(s, T, k, y);
            if (cd.Ident) ident = cd;
            defs.Add(cd.Sql());
        }
        Exec(d, "CREATE TABLE " + Tr.Q(name) + " (\n  " + string.Join(",\n  ", defs) + "\n)");
        if (ident != null) Exec(d, "INSERT OR REPLACE INTO __ident VALUES (@t, @c, @s, @i, NULL)", ("@t", name), ("@c", ident.Name), ("@s", ident.Seed), ("@i", ident.Incr));
        Triggers(d, name);
    }

    /// <summary>Triggers that keep stored values normalised to the declared types and number IDENTITY columns.</summary>
    void Triggers(Db d, string table)
    {
        d.ColTypes.Clear();
        Exec(d, "DROP TRIGGER IF EXISTS " + Tr.Q("__ai_" + table) + "; DROP TRIGGER IF EXISTS " + Tr.Q("__au_" + table));
        var ti = Table(d, table); if (ti == null) return;
        string q = Tr.Q(ti.Name), lit = Tr.Lit(ti.Name);
        var conv = ti.Cols.Where(c => c.Name != ti.Ident && Conv.Fam(c.Type) != "text" && Conv.Fam(c.Type) != "binary")
                          .Select(c => Tr.Q(c.Name) + " = tsql_conv(" + Tr.Q(c.Name) + ", " + Tr.Lit(c.Type) + ")").ToList();
        if (conv.Count > 0)
            Exec(d, "CREATE TRIGGER " + Tr.Q("__au_" + ti.Name) + " AFTER UPDATE ON " + q + " BEGIN UPDATE " + q + " SET " + string.Join(", ", conv) + " WHERE rowid = NEW.rowid; END");
        string pre = "";
        if (ti.Ident != null)
        {
            string id = Tr.Q(ti.Ident);
            pre = "UPDATE __ident SET cur = CASE WHEN NEW." + id + " IS NULL THEN ifnull(cur + incr, seed) WHEN cur IS NULL OR NEW." + id + " > cur THEN NEW." + id +
                  " ELSE cur END WHERE tbl = " + lit + "; ";
            conv.Insert(0, id + " = ifnull(" + id + ", (SELECT cur FROM __ident WHERE tbl = " + lit + "))");
        }
        if (conv.Count > 0)
            Exec(d, "CREATE TRIGGER " + Tr.Q("__ai_" + ti.Name) + " AFTER INSERT ON " + q + " BEGIN " + pre + "UPDATE " + q + " SET " + string.Join(", ", conv) + " WHERE rowid = NEW.rowid; END");
    }

    /// <summary>ALTER TABLE t ADD column, ... (the only ALTER TABLE form the stand-in takes).</summary>
    void AlterTable(Session s, List<Tok> T, int i, int b)
    {
        var d = Use(s); var (tn, j) = ObjName(T, i);
        var ti = Table(d, tn) ?? throw Invalid(tn);
        if (j >= b || !T[j].Is("ADD") || T[j + 1].Is("CONSTRAINT") || T[j + 1].Is("PRIMARY") || T[j + 1].Is("FOREIGN"))
            throw new SqlError(102, "This form of ALTER TABLE is not supported by the SQL Server stand-in (only ALTER TABLE ... ADD column).");
        foreach (var (x, y) in Lexer.Split(T, j + 1, b))
        {
            var cd = ParseCol(s, T, x, y);
            if (cd.Ident || cd.Pk || cd.Unique) throw new SqlError(4901, "ALTER TABLE ADD of IDENTITY, PRIMARY KEY or UNIQUE columns is not supported by the SQL Server stand-in.");
            if (cd.NotNull && cd.Default == null && Scalar(d, "SELECT 1 FROM " + Tr.Q(ti.Name) + " LIMIT 1") != null)
                throw new SqlError(4901, "ALTER TABLE only allows columns to be added that can contain nulls, or have a DEFAULT definition specified. Column '" + cd.Name + "' cannot be added to non-empty table '" + ti.Name + "'.");
            Exec(d, "ALTER TABLE " + Tr.Q(ti.Name) + " ADD COLUMN " + cd.Sql());
        }
        Triggers(d, ti.Name);
    }

    void View(Session s, Scope sc, List<Tok> T, int i, int b, bool replace)
    {
        var d = Use(s); var (vn, j) = ObjName(T, i); string cols = "";
        if (T[j].Op("(")) { cols = " (" + Cols(T, j, b) + ")"; j = Lexer.Close(T, j, b) + 1; }
        while (j < b && !T[j].Is("AS")) j++;
        var tr = new Tr(this, s, sc, T); string sel = tr.Seq(j + 1, b, false);
        if (tr.Vars.Count > 0) throw new SqlError(137, "Must declare the scalar variable \"" + tr.Vars.First() + "\".");
        if (replace) Exec(d, "DROP VIEW IF EXISTS " + Tr.Q(vn));
        else if (Table(d, vn) != null) throw new SqlError(2714, "There is already an object named '" + vn + "' in the database.");
        Exec(d, "CREATE VIEW " + Tr.Q(vn) + cols + " AS " + sel);
        d.ColTypes.Clear();
    }

    void ProcDef(Session s, Code c, int a, int b, bool alter, bool orAlter)
    {
        var T = c.T; string def = c.Src.Substring(T[a].Pos, T[b - 1].End - T[a].Pos);
        var p = ParseProc(def); var d = Use(s);
        bool exists = Scalar(d, "SELECT 1 FROM __procs WHERE name = @n", ("@n", p.Name)) != null;
        if (exists && !alter && !orAlter) throw new SqlError(2714, "There is already an object named '" + p.Name + "' in the database.");
        if (!exists && alter && !orAlter) throw new SqlError(208, "Invalid object name '" + p.Name + "'.");
        Exec(d, "INSERT OR REPLACE INTO __procs(name, def, created) VALUES (@n, @d, @c)", ("@n", p.Name), ("@d", def), ("@c", DateTime.Now.ToString(Conv.DateFmt)));
    }

    void Drop(Session s, List<Tok> T, int a, int b)
    {
        string w = T[a + 1].U; int i = a + 2; bool ifex = false;
        if (i + 1 < b && T[i].Is("IF") && T[i + 1].Is("EXISTS")) { ifex = true; i += 2; }
        if (w == "LOGIN" || w == "USER" || w == "SCHEMA" || w == "ROLE") return;
        foreach (var (x, _) in Lexer.Split(T, i, b))
        {
            string n = ObjName(T, x).name;
            if (w == "DATABASE") { if (!(ifex && !Exists(n))) DropDb(s, n); continue; }
            var d = Use(s); d.ColTypes.Clear();
            string what = w == "PROC" ? "procedure" : w.ToLowerInvariant();
            var gone = new SqlError(3701, "Cannot drop the " + what + " '" + n + "', because it does not exist or you do not have permission.");
            switch (w)
            {
                case "TABLE":
                    var ti = Table(d, n);
                    if (ti == null || Scalar(d, "SELECT 1 FROM sqlite_master WHERE type = 'view' AND name = @n COLLATE NOCASE", ("@n", n)) != null) { if (ifex) continue; throw gone; }
                    Exec(d, "DROP TABLE " + Tr.Q(ti.Name)); Exec(d, "DELETE FROM __ident WHERE tbl = @t", ("@t", ti.Name));
                    break;
                case "VIEW":
                    var vn = (string)Scalar(d, "SELECT name FROM sqlite_master WHERE type = 'view' AND name = @n COLLATE NOCASE", ("@n", n));
                    if (vn == null) { if (ifex) continue; throw gone; }
                    Exec(d, "DROP VIEW " + Tr.Q(vn));
                    break;
                case "PROC":
                case "PROCEDURE":
                    if (Exec(d, "DELETE FROM __procs WHERE name = @n", ("@n", n)) == 0 && !ifex) throw gone;
                    break;
                // Any other kind, such as an index, function or trigger, is reported as not
                // existing, or skipped under IF EXISTS, whereas SQL Server drops it.
                default:
                    if (ifex) continue;
                    throw gone;
            }
        }
    }
}
