// Stand-in for Microsoft SQL Server for the TORVORIX POS project (TDS in front of SQLite); not the real thing.
// Sql.cs: the T-SQL tokenizer and the translation of T-SQL expressions and queries into SQLite SQL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn;

enum TK { Id, QId, Var, Str, Num, Op }

sealed class Tok
{
    public TK K; public string S; public int Pos, End;
    public bool Is(string w) => K == TK.Id && string.Equals(S, w, StringComparison.OrdinalIgnoreCase);
    public bool Op(string o) => K == TK.Op && S == o;
    public bool IsName => K == TK.Id || K == TK.QId;
    public string U => S.ToUpperInvariant();
}

/// <summary>An error to send to the client as an ERROR token.</summary>
sealed class SqlError : Exception
{
    public int Number; public byte Class = 16, State = 1;
    public SqlError(int number, string msg, byte cls = 16) : base(msg) { Number = number; Class = cls; }
}

static class Lexer
{
    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>();
        int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && s[i + 1] == '*')
            {
                int d = 0;
                do
                {
                    if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { d++; i += 2; }
                    else if (s[i] == '*' && i + 1 < n && s[i + 1] == '/') { d--; i += 2; }
                    else i++;
                } while (d > 0 && i < n);
                if (d > 0) throw new SqlError(113, "Missing end comment mark '*/'.");
                continue;
            }
            int st = i; TK k; string v;
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
            if (c == '\'')
            {
                var sb = new StringBuilder(); i++;
                while (true)
                {
                    if (i >= n) throw new SqlError(105, "Unclosed quotation mark after the character string '" + sb + "'.");
                    if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; } else { i++; break; } }
                    else sb.Append(s[i++]);
                }
                k = TK.Str; v = sb.ToString();
            }
            else if (c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : '"'; var sb = new StringBuilder(); i++;
                while (true)
                {
                    if (i >= n) throw new SqlError(105, "Unclosed quotation mark after the character string '" + sb + "'.");
                    if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; } else { i++; break; } }
                    else sb.Append(s[i++]);
                }
                k = TK.QId; v = sb.ToString();
            }
            else if (c == '@' || c == '#' || c == '_' || char.IsLetter(c))
            {
                i++;
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                k = c == '@' ? TK.Var : TK.Id; v = s.Substring(st, i - st);
            }
            else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                k = TK.Num;
                while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+'))
                { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                v = s.Substring(st, i - st);
            }
            else
            {
                k = TK.Op;
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two == "<>" || two == "!=" || two == "<=" || two == ">=" || two == "!<" || two == "!>" || two == "+=" || two == "-=" || two == "*=" || two == "/=")
                { v = two; i += 2; }
                else { v = c.ToString(); i++; }
            }
            r.Add(new Tok { K = k, S = v, Pos = st, End = i });
        }
        return r;
    }

    /// <summary>Index of the ')' matching the '(' at i.</summary>
    public static int Close(List<Tok> t, int i, int end)
    {
        int d = 0;
        for (int j = i; j < end; j++)
        {
            if (t[j].Op("(")) d++;
            else if (t[j].Op(")") && --d == 0) return j;
        }
        throw new SqlError(102, "Incorrect syntax near '('.");
    }

    /// <summary>Splits [a,b) at commas outside parentheses.</summary>
    public static List<(int a, int b)> Split(List<Tok> t, int a, int b)
    {
        var r = new List<(int, int)>(); int d = 0, s = a;
        for (int j = a; j < b; j++)
        {
            if (t[j].Op("(")) d++;
            else if (t[j].Op(")")) d--;
            else if (d == 0 && t[j].Op(",")) { r.Add((s, j)); s = j + 1; }
        }
        if (b > s || r.Count > 0) r.Add((s, b));
        return r;
    }

    public static string Text(List<Tok> t, int a, int b)
    {
        var sb = new StringBuilder();
        for (int j = a; j < b; j++) sb.Append(t[j].K == TK.QId ? t[j].S : t[j].K == TK.Str ? "'" + t[j].S + "'" : t[j].S);
        return sb.ToString();
    }
}

/// <summary>Translates one statement's tokens from T-SQL to SQLite SQL.</summary>
sealed class Tr
{
    readonly Engine E; readonly Session S; readonly Scope Sc; readonly List<Tok> T;
    public readonly HashSet<string> Vars = new HashSet<string>();
    public List<(int a, int b)> Items;                 // select list of the statement's first SELECT
    public List<(string v, int a, int b)> Assign;      // SELECT @v = expr, ...
    public string DropQual;                            // qualifier to drop (OUTPUT inserted.X)

    public Tr(Engine e, Session s, Scope sc, List<Tok> t) { E = e; S = s; Sc = sc; T = t; }

    static readonly HashSet<string> Kw = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
        "SELECT","FROM","WHERE","AND","OR","NOT","NULL","IS","IN","LIKE","BETWEEN","EXISTS","CASE","WHEN","THEN","ELSE","END","AS","ON",
        "JOIN","INNER","LEFT","RIGHT","OUTER","FULL","CROSS","GROUP","BY","ORDER","ASC","DESC","HAVING","UNION","ALL","DISTINCT","INTO",
        "VALUES","INSERT","UPDATE","SET","DELETE","DEFAULT","ESCAPE","EXCEPT","INTERSECT","ANY","SOME" };
    static readonly HashSet<string> SelEnd = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
        "FROM","INTO","WHERE","GROUP","HAVING","ORDER","UNION","EXCEPT","INTERSECT","OPTION","FOR" };

    static bool IsArith(string s) => s == "+" || s == "-" || s == "*" || s == "/" || s == "%" || s == "&" || s == "|" || s == "^" || s == "~";

    /// <summary>Translates tokens [a,b) forming one nesting level (a statement or the inside of parentheses).</summary>
    public string Seq(int a, int b, bool top)
    {
        var o = new StringBuilder(); string limit = null; int selStart = 0; bool union = false;
        int i = a;
        while (i < b)
        {
            var t = T[i];
            if (t.Is("SELECT"))
            {
                selStart = o.Length; o.Append("SELECT "); i++;
                if (i < b && (T[i].Is("DISTINCT") || T[i].Is("ALL"))) { o.Append(T[i].U).Append(' '); i++; }
                if (i < b && T[i].Is("TOP"))
                {
                    i++;
                    if (T[i].Op("(")) { int c = Lexer.Close(T, i, b); limit = Seq(i + 1, c, false); i = c + 1; }
                    else { limit = T[i].S; i++; }
                    // TOP n PERCENT is treated as TOP n because PERCENT is skipped, so n becomes a
                    // row count; SQL Server returns n percent of the rows instead.
                    if (i < b && T[i].Is("PERCENT")) i++;
                    // WITH TIES is skipped, so the LIMIT stops at exactly n rows; SQL Server also
                    // returns any further rows that tie with the last one on the ORDER BY.
                    if (i + 1 < b && T[i].Is("WITH") && T[i + 1].Is("TIES")) i += 2;
                }
                int e = i, d = 0;
                for (; e < b; e++)
                {
                    if (T[e].Op("(")) d++; else if (T[e].Op(")")) d--;
                    else if (d == 0 && T[e].K == TK.Id && SelEnd.Contains(T[e].S)) break;
                }
                var items = Lexer.Split(T, i, e);
                bool first = top && Items == null;
                if (first) Items = items;
                var parts = new List<string>();
                foreach (var (ia, ib) in items)
                {
                    if (ib - ia >= 3 && T[ia].K == TK.Var && T[ia + 1].Op("="))
                    {
                        if (first) (Assign ??= new List<(string, int, int)>()).Add((T[ia].S, ia + 2, ib));
                        parts.Add(Expr(ia + 2, ib));
                    }
                    else if (ib - ia >= 3 && (T[ia].IsName || T[ia].K == TK.Str) && T[ia + 1].Op("="))
                        parts.Add(Expr(ia + 2, ib) + " AS " + Q(T[ia].S));
                    else parts.Add(Expr(ia, ib));
                }
                o.Append(string.Join(", ", parts)).Append(' ');
                i = e; continue;
            }
            if (t.Is("UNION") || t.Is("EXCEPT") || t.Is("INTERSECT"))
            {
                if (limit != null) { o.Insert(selStart, "SELECT * FROM ("); o.Append(" LIMIT " + limit + ") "); limit = null; }
                union = true; o.Append(t.U).Append(' '); i++;
                if (i < b && T[i].Is("ALL")) { o.Append("ALL "); i++; }
                continue;
            }
            int j = i, dd = 0;
            for (; j < b; j++)
            {
                if (T[j].Op("(")) dd++; else if (T[j].Op(")")) dd--;
                else if (dd == 0 && (T[j].Is("SELECT") || T[j].Is("UNION") || T[j].Is("EXCEPT") || T[j].Is("INTERSECT"))) break;
            }
            o.Append(Expr(i, j)).Append(' ');
            i = j;
        }
        if (limit != null)
        {
            if (union) { o.Insert(selStart, "SELECT * FROM ("); o.Append(" LIMIT " + limit + ")"); }
            else o.Append(" LIMIT " + limit);
        }
        return o.ToString().TrimEnd();
    }

    public static string Q(string name) => "[" + name.Replace("]", "]]") + "]";
    public static string Lit(string s) => "'" + s.Replace("'", "''") + "'";

    /// <summary>Translates an expression-level token range (no SELECT at this level).</summary>
    public string Expr(int a, int b)
    {
        var P = new List<(string s, int k)>();   // k: 0 atom, 1 arithmetic operator, 2 anything else
        int i = a;
        while (i < b)
        {
            var t = T[i];
            if (t.K == TK.Op)
            {
                if (t.S == "(") { int c = Lexer.Close(T, i, b); P.Add(("(" + Seq(i + 1, c, false) + ")", 0)); i = c + 1; continue; }
                if (IsArith(t.S)) P.Add((t.S, 1));
                else if (t.S == "!<") P.Add((">=", 2));
                else if (t.S == "!>") P.Add(("<=", 2));
                else if (t.S == "." || t.S == ";") throw new SqlError(102, "Incorrect syntax near '" + t.S + "'.");
                else P.Add((t.S, 2));
                i++; continue;
            }
            if (t.K == TK.Str) { P.Add((Lit(t.S), 0)); i++; continue; }
            if (t.K == TK.Num) { P.Add((t.S, 0)); i++; continue; }
            if (t.K == TK.Var) { P.Add((VarRef(t.S), 0)); i++; continue; }
            bool call = t.K == TK.Id && i + 1 < b && T[i + 1].Op("(");
            if (t.K == TK.Id && Kw.Contains(t.S) && !call)
            {
                if (t.Is("CASE"))
                {
                    int e = CaseEnd(i, b);
                    P.Add(("CASE " + Expr(i + 1, e) + " END", 0)); i = e + 1; continue;
                }
                P.Add((t.U, t.Is("NULL") ? 0 : 2)); i++; continue;
            }
            if (t.Is("COLLATE") && i + 1 < b)
            {
                // Only a collation name containing _CS_ turns into BINARY, and every other
                // collation into NOCASE, so the rest of the name (accent or kana sensitivity, code
                // page) is ignored; SQL Server applies the whole collation.
                P.Add(("COLLATE " + (T[i + 1].S.IndexOf("_CS_", StringComparison.OrdinalIgnoreCase) >= 0 ? "BINARY" : "NOCASE"), 2));
                i += 2; continue;
            }
            if (t.K == TK.Id && !call)
            {
                string u = t.U;
                if (u == "CURRENT_TIMESTAMP") { P.Add(("tsql_now()", 0)); i++; continue; }
                // CURRENT_USER, SYSTEM_USER and SESSION_USER always give 'dbo' here, whatever
                // login the connection used; SQL Server returns the actual user or login name.
                if (u == "CURRENT_USER" || u == "SYSTEM_USER" || u == "SESSION_USER") { P.Add(("'dbo'", 0)); i++; continue; }
            }
            if (call)
            {
                int c = Lexer.Close(T, i + 1, b);
                P.Add((Func(t.U, i + 2, c), 0)); i = c + 1; continue;
            }
            // (dotted) name
            var parts = new List<string> { t.S }; int j = i + 1;
            while (j < b && T[j].Op("."))
            {
                if (j + 1 < b && T[j + 1].Op(".")) { parts.Add(""); j++; continue; }
                if (j + 1 < b && (T[j + 1].IsName || T[j + 1].Op("*"))) { parts.Add(T[j + 1].S); j += 2; }
                else break;
            }
            P.Add((Name(parts), 0)); i = j;
        }
        var o = new StringBuilder();
        for (int p = 0; p < P.Count;)
        {
            if (P[p].k == 2) { o.Append(P[p].s).Append(' '); p++; continue; }
            int q = p;
            while (q < P.Count && P[q].k != 2 && !(q > p && P[q].k == 0 && P[q - 1].k == 0)) q++;
            o.Append(Chain(P, p, q)).Append(' ');
            p = q;
        }
        return o.ToString().TrimEnd();
    }

    // Rewrites '+' in an operand chain: string concatenation when either side is a string (checked at run time).
    static string Chain(List<(string s, int k)> P, int p, int q)
    {
        bool plus = false;
        for (int x = p + 1; x < q; x++) if (P[x].k == 1 && P[x].s == "+" && P[x - 1].k == 0) plus = true;
        if (!plus) return string.Join(" ", P.Skip(p).Take(q - p).Select(z => z.s));
        string acc = null; bool accStr = false; string op = null;
        var term = new StringBuilder(); bool termStr = false; int termAtoms = 0;
        for (int x = p; x <= q; x++)
        {
            bool split = x == q || (P[x].k == 1 && (P[x].s == "+" || P[x].s == "-") && x > p && P[x - 1].k == 0);
            if (!split)
            {
                term.Append(P[x].s).Append(' ');
                if (P[x].k == 0) { termAtoms++; termStr = P[x].s.StartsWith("'"); }
                continue;
            }
            string ts = term.ToString().TrimEnd(); bool isStr = termAtoms == 1 && termStr;
            if (acc == null) { acc = ts; accStr = isStr; }
            else if (op == "-") { acc = "(" + acc + " - " + ts + ")"; accStr = false; }
            else if (accStr || isStr) { acc = "(" + acc + " || " + ts + ")"; accStr = true; }
            else acc = "tsql_add(" + acc + ", " + ts + ")";
            if (x < q) op = P[x].s;
            term.Clear(); termAtoms = 0; termStr = false;
        }
        return acc;
    }

    int CaseEnd(int i, int b)
    {
        int d = 0, p = 0;
        for (int j = i; j < b; j++)
        {
            if (T[j].Op("(")) p++; else if (T[j].Op(")")) p--;
            else if (T[j].Is("CASE")) d++;
            else if (T[j].Is("END") && --d == 0) return j;
        }
        throw new SqlError(102, "Incorrect syntax near 'CASE'.");
    }

    string VarRef(string v)
    {
        string l = v.ToLowerInvariant();
        switch (l)
        {
            case "@@identity": Vars.Add("@__identity"); return "@__identity";
            case "@@rowcount": Vars.Add("@__rowcount"); return "@__rowcount";
            // @@ERROR is always 0 here, even right after a failed statement, unlike SQL Server,
            // where it holds the error number of the last statement.
            case "@@error": return "0";
            case "@@version": return Lit(Engine.Version);
            case "@@servername": return "'TORVORIX'";
            // @@SPID is the same fixed number for every connection, while SQL Server gives each
            // session its own id.
            case "@@spid": return "51";
            // @@TRANCOUNT is always 0 here, even inside an open transaction; SQL Server counts the
            // nesting of BEGIN TRANSACTION.
            case "@@trancount": return "0";
        }
        if (l.StartsWith("@@")) throw new SqlError(137, "Must declare the scalar variable \"" + v + "\".");
        Vars.Add(l); return l;
    }

    public string Name(List<string> parts)
    {
        if (parts.Count == 2 && parts[0].Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))
            return Q("INFORMATION_SCHEMA_" + parts[1].ToUpperInvariant());
        string last = parts[parts.Count - 1];
        if (parts.Count == 1 && last.Equals("sysobjects", StringComparison.OrdinalIgnoreCase)) return Q("sys_objects");
        if (parts.Count >= 2 && parts[parts.Count - 2].Equals("sys", StringComparison.OrdinalIgnoreCase)) return Q("sys_" + last.ToLowerInvariant());
        var keep = new List<string>();
        for (int x = 0; x < parts.Count; x++)
        {
            if (x < parts.Count - 1 && (parts[x] == "" || parts[x].Equals("dbo", StringComparison.OrdinalIgnoreCase))) continue;
            keep.Add(parts[x]);
        }
        if (keep.Count > 2) keep.RemoveRange(0, keep.Count - 2);
        if (DropQual != null && keep.Count == 2 && keep[0].Equals(DropQual, StringComparison.OrdinalIgnoreCase)) keep.RemoveAt(0);
        return string.Join(".", keep.Select(z => z == "*" ? "*" : Q(z)));
    }

    string TypeText(int a, int b) => Lexer.Text(T, a, b).ToLowerInvariant();

    string Func(string name, int a, int b)
    {
        var args = Lexer.Split(T, a, b);
        string A(int n) => n < args.Count ? Seq(args[n].a, args[n].b, false) : "NULL";
        string All(int from) => string.Join(", ", args.Skip(from).Select(x => Seq(x.a, x.b, false)));
        string Part() => Lit(args.Count > 0 ? Lexer.Text(T, args[0].a, args[0].b).Trim('\'').ToLowerInvariant() : "");
        switch (name)
        {
            case "GETDATE": case "SYSDATETIME": return "tsql_now()";
            case "GETUTCDATE": case "SYSUTCDATETIME": return "tsql_utcnow()";
            case "NEWID": return "tsql_newid()";
            case "ISNULL": return "ifnull(" + All(0) + ")";
            case "LEN": return "length(rtrim(" + A(0) + "))";
            // DATALENGTH maps to SQLite length(), which counts characters for text values, while
            // SQL Server counts bytes (two per nvarchar character).
            case "DATALENGTH": return "length(" + A(0) + ")";
            case "SUBSTRING": return "substr(" + All(0) + ")";
            case "COUNT_BIG": return "count(" + All(0) + ")";
            case "CEILING": return "tsql_ceiling(" + A(0) + ")";
            case "CAST":
                {
                    int asAt = -1, d = 0;
                    for (int j = a; j < b; j++) { if (T[j].Op("(")) d++; else if (T[j].Op(")")) d--; else if (d == 0 && T[j].Is("AS")) asAt = j; }
                    if (asAt < 0) throw new SqlError(102, "Incorrect syntax near 'CAST'.");
                    return "tsql_conv(" + Seq(a, asAt, false) + ", " + Lit(TypeText(asAt + 1, b)) + ")";
                }
            case "CONVERT":
                return "tsql_conv(" + A(1) + ", " + Lit(TypeText(args[0].a, args[0].b)) + (args.Count > 2 ? ", " + A(2) : "") + ")";
            case "DATEADD": case "DATEDIFF": case "DATEPART":
                return "tsql_" + name.ToLowerInvariant() + "(" + Part() + ", " + All(1) + ")";
            case "YEAR": case "MONTH": case "DAY":
                return "tsql_datepart(" + Lit(name.ToLowerInvariant()) + ", " + A(0) + ")";
            // DB_NAME ignores any argument and always gives the session's current database; SQL
            // Server's DB_NAME(id) returns the name of the database with that id.
            case "DB_NAME": return Lit(S.Db);
            case "DB_ID": return "tsql_dbid(" + (args.Count == 0 ? Lit(S.Db) : A(0)) + ")";
            case "OBJECT_ID":
                return "(SELECT object_id FROM [sys_objects] WHERE name = tsql_objname(" + A(0) + ")" + (args.Count > 1 ? " AND type = trim(" + A(1) + ")" : "") + ")";
            case "SCOPE_IDENTITY": Vars.Add("@__scope_identity"); return "@__scope_identity";
            case "IDENT_CURRENT": return "(SELECT ifnull(cur, seed) FROM __ident WHERE tbl = tsql_objname(" + A(0) + "))";
            case "USER_NAME": case "SUSER_SNAME": return "'dbo'";
            case "IIF": return "CASE WHEN " + A(0) + " THEN " + A(1) + " ELSE " + A(2) + " END";
            case "SERVERPROPERTY": case "ISNUMERIC": case "QUOTENAME": case "CONCAT": case "LEFT": case "RIGHT": case "CHARINDEX": case "FLOOR":
                return "tsql_" + name.ToLowerInvariant() + "(" + All(0) + ")";
            default:
                return name.ToLowerInvariant() + "(" + All(0) + ")";
        }
    }

    /// <summary>Drops a trailing alias ("AS x" or a bare name after an operand) from [a,b); true if there was one.</summary>
    bool StripAlias(int a, ref int b)
    {
        if (b - a >= 3 && (T[b - 1].IsName || T[b - 1].K == TK.Str) && T[b - 2].Is("AS")) { b -= 2; return true; }
        if (b - a >= 3 && (T[a].IsName || T[a].K == TK.Var || T[a].K == TK.Str) && T[a + 1].Op("=")) return true;
        if (b - a >= 2 && T[b - 1].IsName && !T[b - 1].Is("END") && (T[b - 2].IsName || T[b - 2].K == TK.Str || T[b - 2].K == TK.Num || T[b - 2].Op(")") || T[b - 2].Is("END")) && !T[b - 2].Op("."))
        { if (T[b - 2].IsName && !T[b - 2].Is("END") && Kw.Contains(T[b - 2].S)) return false; b -= 1; return true; }
        return false;
    }

    /// <summary>True for a select item that SQL Server returns without a column name (an expression with no alias).</summary>
    public bool Unnamed(int a, int b)
    {
        if (StripAlias(a, ref b)) return false;
        for (int j = a; j < b; j += 2) if (!T[j].IsName || (j + 1 < b && !T[j + 1].Op("."))) return !(T[j].IsName && j + 1 == b);
        return false;
    }

    static readonly string[] Rank = { "datetime", "float", "decimal", "money", "bigint", "int", "bit" };

    /// <summary>Best guess of the T-SQL type of a select item, for columns SQLite gives no declared type.</summary>
    public string Guess(int a, int b)
    {
        if (b <= a) return null;
        if (b - a >= 3 && (T[a].K == TK.Var || T[a].IsName || T[a].K == TK.Str) && T[a + 1].Op("=")) return Guess(a + 2, b);
        StripAlias(a, ref b);
        var parts = new List<(int, int)>(); int d = 0, s = a; bool plus = false;
        for (int j = a + 1; j < b; j++)
        {
            if (T[j].Op("(")) d++; else if (T[j].Op(")")) d--;
            else if (T[j].Is("CASE")) d++; else if (T[j].Is("END")) d--;
            else if (d == 0 && T[j].K == TK.Op && "+-*/%".Contains(T[j].S) && !(T[j - 1].K == TK.Op && T[j - 1].S != ")")) { parts.Add((s, j)); s = j + 1; plus |= T[j].S == "+"; }
        }
        if (parts.Count == 0) return Guess1(a, b);
        parts.Add((s, b));
        var types = parts.Select(x => Guess1(x.Item1, x.Item2)).ToList();
        if (plus && types.Any(x => Conv.Fam(x) == "text")) return "nvarchar";
        string best = null; int br = 99;
        foreach (var x in types) { int r = Array.IndexOf(Rank, Conv.Fam(x)); if (r >= 0 && r < br) { br = r; best = x; } }
        return best ?? types[0];
    }

    string Guess1(int a, int b)
    {
        if (b <= a) return null;
        var t = T[a];
        if (t.K == TK.Var) return Sc?.TypeOf(t.S) ?? (t.S.Equals("@@identity", StringComparison.OrdinalIgnoreCase) ? "numeric(38,0)" : t.S.StartsWith("@@") ? "int" : null);
        // The lexer drops the N prefix, so N'x' and 'x' are both guessed as varchar, where SQL
        // Server types N'x' as nvarchar.
        if (t.K == TK.Str) return "varchar";
        // A literal with a dot is guessed as float, and one without a dot (exponent forms such as
        // 1e3 included) as int; SQL Server types 1.5 as numeric and 1e3 as float.
        if (t.K == TK.Num) return t.S.Contains('.') ? "float" : "int";
        if (t.Op("(")) { int c = Lexer.Close(T, a, b); return T[a + 1].Is("SELECT") ? null : Guess(a + 1, c); }
        if (t.Is("CASE"))
        {
            for (int j = a; j < b; j++) if (T[j].Is("THEN")) { int e = j + 1; while (e < b && !T[e].Is("WHEN") && !T[e].Is("ELSE") && !T[e].Is("END")) e++; return Guess(j + 1, e); }
            return null;
        }
        if (t.K == TK.Id && a + 1 < b && T[a + 1].Op("("))
        {
            int c = Lexer.Close(T, a + 1, b); var args = Lexer.Split(T, a + 2, c);
            switch (t.U)
            {
                case "CAST":
                    for (int j = c - 1; j > a; j--) if (T[j].Is("AS")) return TypeText(j + 1, c);
                    return null;
                case "CONVERT": return TypeText(args[0].a, args[0].b);
                // COUNT_BIG is guessed as int here, while SQL Server returns bigint for it.
                case "COUNT": case "COUNT_BIG": case "LEN": case "CHARINDEX": case "DATEDIFF": case "DATEPART": case "YEAR": case "MONTH": case "DAY": case "DATALENGTH": return "int";
                case "GETDATE": case "GETUTCDATE": case "DATEADD": case "SYSDATETIME": return "datetime";
                case "NEWID": return "uniqueidentifier";
                case "SCOPE_IDENTITY": case "IDENT_CURRENT": return "numeric(38,0)";
                case "ISNULL": case "COALESCE": case "MAX": case "MIN": case "SUM": case "AVG": case "ABS": case "ROUND": case "FLOOR": case "CEILING": case "NULLIF":
                    return args.Count > 0 ? Guess(args[0].a, args[0].b) : null;
                case "UPPER": case "LOWER": case "LTRIM": case "RTRIM": case "SUBSTRING": case "REPLACE": case "LEFT": case "RIGHT": case "DB_NAME": case "CONCAT": return "nvarchar";
                default: return null;
            }
        }
        if (t.IsName)
        {
            string qual = null, col = t.S; int j = a + 1;
            while (j + 1 < b && T[j].Op(".") && T[j + 1].IsName) { qual = col; col = T[j + 1].S; j += 2; }
            return E.ColumnType(S, qual, col);
        }
        return null;
    }
}
