// Stand-in for Microsoft SQL Server for the TORVORIX POS project (TDS in front of SQLite); not the real thing.
// Values.cs: T-SQL types and conversions, and the T-SQL built-in functions registered in SQLite (tsql_*).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

static class Conv
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public const string DateFmt = "yyyy-MM-dd HH:mm:ss.fff";
    static readonly DateTime Base = new DateTime(1900, 1, 1);

    /// <summary>Type family of a declared T-SQL type: bit int bigint float money decimal datetime guid binary text (null if none).</summary>
    public static string Fam(string type)
    {
        if (string.IsNullOrEmpty(type)) return null;
        string t = type.Trim().ToLowerInvariant(); int p = t.IndexOf('('); if (p >= 0) t = t.Substring(0, p).Trim();
        switch (t)
        {
            case "bit": return "bit";
            case "int": case "smallint": case "tinyint": case "integer": return "int";
            case "bigint": return "bigint";
            case "float": case "real": case "double": return "float";
            case "money": case "smallmoney": return "money";
            case "decimal": case "numeric": return "decimal";
            // date, datetime2 and datetimeoffset all collapse into one datetime family that stores
            // millisecond text. SQL Server keeps these as distinct types, each with its own range
            // and precision, and datetimeoffset keeps its offset.
            case "datetime": case "smalldatetime": case "date": case "datetime2": case "datetimeoffset": return "datetime";
            case "uniqueidentifier": return "guid";
            case "binary": case "varbinary": case "image": case "blob": case "timestamp": case "rowversion": return "binary";
            default: return "text";
        }
    }

    /// <summary>(precision, scale) of decimal(p,s); defaults (18,0).</summary>
    public static (byte, byte) PrecScale(string type)
    {
        var m = Regex.Match(type ?? "", @"\(\s*(\d+)\s*(?:,\s*(\d+))?\s*\)");
        if (!m.Success) return (18, 0);
        int p = Math.Min(38, Math.Max(1, int.Parse(m.Groups[1].Value))), s = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
        return ((byte)p, (byte)Math.Min(s, p));
    }

    static int Len(string type)
    {
        var m = Regex.Match(type ?? "", @"\(\s*(\d+)\s*\)");
        return m.Success ? int.Parse(m.Groups[1].Value) : -1;
    }

    public static object N(object v) => v is DBNull ? null : v;

    static Exception Fail(object v, string type) =>
        new SqlError(245, "Conversion failed when converting the " + (v is string ? "nvarchar value '" + v + "'" : "value '" + Text(v) + "'") + " to data type " + type + ".");

    /// <summary>Converts a value to the form stored for a column or variable of the given T-SQL type.</summary>
    public static object Store(object v, string type)
    {
        v = N(v);
        if (v == null || type == null) return v;
        if (v is bool bo) v = bo ? 1L : 0L;
        if (v is int iv) v = (long)iv;
        if (v is decimal de) v = (double)de;
        string f = Fam(type);
        switch (f)
        {
            case "bit":
                if (v is long l) return l != 0 ? 1L : 0L;
                if (v is double d) return d != 0 ? 1L : 0L;
                if (v is string s)
                {
                    s = s.Trim();
                    if (s.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                    if (s.Equals("false", StringComparison.OrdinalIgnoreCase) || s == "") return 0L;
                    if (double.TryParse(s, NumberStyles.Float, Inv, out d)) return d != 0 ? 1L : 0L;
                }
                throw Fail(v, type);
            case "int":
            case "bigint":
                if (v is long) return v;
                if (v is double d2) return (long)Math.Truncate(d2);
                if (v is string s2)
                {
                    s2 = s2.Trim(); if (s2 == "") return 0L;
                    if (long.TryParse(s2, NumberStyles.Integer, Inv, out long l2)) return l2;
                    if (double.TryParse(s2, NumberStyles.Float, Inv, out d2)) return (long)Math.Truncate(d2);
                }
                throw Fail(v, type);
            case "float":
            case "money":
            case "decimal":
                double r;
                if (v is long l3) r = l3;
                else if (v is double d3) r = d3;
                else if (v is string s3)
                {
                    s3 = s3.Trim().Replace("$", "").Replace(",", "");
                    if (s3 == "") r = 0;
                    else if (!double.TryParse(s3, NumberStyles.Float, Inv, out r)) throw Fail(v, type);
                }
                else throw Fail(v, type);
                if (f == "money") r = Math.Round(r, 4);
                else if (f == "decimal") r = Math.Round(r, PrecScale(type).Item2);
                return r;
            case "datetime":
                if (v is DateTime dt) return dt.ToString(DateFmt, Inv);
                // Here, integers shaped like yyyymmdd, from 17530101 to 99991231, are read as that
                // calendar date, so 20240315 gives 2024-03-15. SQL Server reads any integer as a
                // day count from 1900-01-01, so such values overflow there.
                if (v is long l4 && l4 >= 17530101 && l4 <= 99991231 && Date(l4.ToString(Inv)) is DateTime ymd) return ymd.ToString(DateFmt, Inv);
                if (v is long l4b) return Base.AddDays(l4b).ToString(DateFmt, Inv);
                if (v is double d4) return Base.AddDays(d4).ToString(DateFmt, Inv);
                if (v is string s4)
                {
                    var x = Date(s4);
                    if (x == null) throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
                    return x.Value.ToString(type.StartsWith("date", StringComparison.OrdinalIgnoreCase) && Fam(type) == "datetime" && type.Trim().Equals("date", StringComparison.OrdinalIgnoreCase) ? "yyyy-MM-dd 00:00:00.000" : DateFmt, Inv);
                }
                throw Fail(v, type);
            case "guid":
                if (v is Guid g) return g.ToString("D").ToUpperInvariant();
                if (v is byte[] b && b.Length == 16) return new Guid(b).ToString("D").ToUpperInvariant();
                if (v is string s5 && Guid.TryParse(s5.Trim(), out g)) return g.ToString("D").ToUpperInvariant();
                throw new SqlError(8169, "Conversion failed when converting from a character string to uniqueidentifier.");
            case "binary":
                if (v is string s6) return Encoding.Unicode.GetBytes(s6);
                return v;
            default:
                string t = Text(v); int n = Len(type);
                return n > 0 && t.Length > n ? t.Substring(0, n) : t;
        }
    }

    public static string Text(object v)
    {
        switch (N(v))
        {
            case null: return null;
            case string s: return s;
            case double d: return d.ToString("0.###############", Inv);
            case byte[] b: return "0x" + Convert.ToHexString(b);
            case IFormattable f: return f.ToString(null, Inv);
            default: return v.ToString();
        }
    }

    public static DateTime? Date(string s)
    {
        s = s.Trim();
        if (s == "") return Base;
        string[] iso = { DateFmt, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd", "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF" };
        if (DateTime.TryParseExact(s, iso, Inv, DateTimeStyles.None, out var d)) return d;
        if (DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
        return null;
    }

    static DateTime D(object v)
    {
        v = N(v);
        if (v is string s) return Date(s) ?? throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
        if (v is long l) return Base.AddDays(l);
        if (v is double x) return Base.AddDays(x);
        throw Fail(v, "datetime");
    }

    /// <summary>
    /// Only year, month, dayofyear, day, weekday, hour, minute and second are known here. Quarter,
    /// week, millisecond and other dateparts raise error 155 in this stub, while SQL Server accepts
    /// them in DATEADD, DATEDIFF and DATEPART.
    /// </summary>
    static string Part(object p)
    {
        switch (((string)p).ToLowerInvariant())
        {
            case "yy": case "yyyy": case "year": return "year";
            case "mm": case "m": case "month": return "month";
            case "dy": case "y": case "dayofyear": return "dayofyear";
            case "dd": case "d": case "day": return "day";
            case "dw": case "w": case "weekday": return "weekday";
            case "hh": case "hour": return "hour";
            case "mi": case "n": case "minute": return "minute";
            case "ss": case "s": case "second": return "second";
            default: throw new SqlError(155, "'" + p + "' is not a recognized datepart option.");
        }
    }

    static object DateAdd(object p, object n, object d)
    {
        if (N(n) == null || N(d) == null) return null;
        var x = D(d); double k = Convert.ToDouble(n, Inv); int i = (int)k;
        switch (Part(p))
        {
            case "year": x = x.AddYears(i); break;
            case "month": x = x.AddMonths(i); break;
            case "hour": x = x.AddHours(i); break;
            case "minute": x = x.AddMinutes(i); break;
            case "second": x = x.AddSeconds(i); break;
            default: x = x.AddDays(i); break;
        }
        return x.ToString(DateFmt, Inv);
    }

    static object DateDiff(object p, object a, object b)
    {
        if (N(a) == null || N(b) == null) return null;
        DateTime x = D(a), y = D(b);
        switch (Part(p))
        {
            case "year": return (long)(y.Year - x.Year);
            case "month": return (long)((y.Year - x.Year) * 12 + y.Month - x.Month);
            case "hour": return (long)Math.Floor((Trunc(y, TimeSpan.TicksPerHour) - Trunc(x, TimeSpan.TicksPerHour)).TotalHours);
            case "minute": return (long)Math.Floor((Trunc(y, TimeSpan.TicksPerMinute) - Trunc(x, TimeSpan.TicksPerMinute)).TotalMinutes);
            case "second": return (long)Math.Floor((Trunc(y, TimeSpan.TicksPerSecond) - Trunc(x, TimeSpan.TicksPerSecond)).TotalSeconds);
            default: return (long)(y.Date - x.Date).Days;
        }
    }
    static DateTime Trunc(DateTime d, long unit) => new DateTime(d.Ticks / unit * unit);

    static object DatePart(object p, object d)
    {
        if (N(d) == null) return null;
        var x = D(d);
        switch (Part(p))
        {
            case "year": return (long)x.Year;
            case "month": return (long)x.Month;
            case "dayofyear": return (long)x.DayOfYear;
            case "weekday": return (long)x.DayOfWeek + 1;
            case "hour": return (long)x.Hour;
            case "minute": return (long)x.Minute;
            case "second": return (long)x.Second;
            default: return (long)x.Day;
        }
    }

    /// <summary>CAST / CONVERT: value to type, with a CONVERT style for date to text.</summary>
    public static object Cast(object v, string type, object style)
    {
        v = N(v);
        if (v == null) return null;
        if (Fam(type) == "text" && style != null && N(style) != null && v is string s && Date(s) is DateTime d && s.Trim() != "")
        {
            string f;
            switch (Convert.ToInt32(style, Inv))
            {
                case 101: f = "MM/dd/yyyy"; break;
                case 103: f = "dd/MM/yyyy"; break;
                case 110: f = "MM-dd-yyyy"; break;
                case 112: f = "yyyyMMdd"; break;
                case 8: case 108: f = "HH:mm:ss"; break;
                case 20: case 120: f = "yyyy-MM-dd HH:mm:ss"; break;
                case 23: f = "yyyy-MM-dd"; break;
                case 21: case 121: f = DateFmt; break;
                default: f = "MMM d yyyy h:mmtt"; break;
            }
            return Store(d.ToString(f, Inv), type);
        }
        return Store(v, type);
    }

    /// <summary>T-SQL '+': concatenation when a side is text (and not a number), else addition.</summary>
    public static object Add(object a, object b)
    {
        a = N(a); b = N(b);
        if (a == null || b == null) return null;
        if (a is string sa && b is string sb) return sa + sb;
        if (a is string || b is string)
        {
            string s = a as string ?? (string)b; object o = a is string ? b : a;
            if (double.TryParse(s, NumberStyles.Float, Inv, out double x)) return o is long l ? (object)(x % 1 == 0 ? (long)x + l : x + l) : x + Convert.ToDouble(o, Inv);
            if (o is long || o is double) { var dd = Date(s); if (dd != null && s.Length >= 8) return dd.Value.AddDays(Convert.ToDouble(o, Inv)).ToString(DateFmt, Inv); }
            // A non-numeric string added to a number is concatenated here, so 'abc' + 1 gives
            // 'abc1'. SQL Server instead converts the string to the numeric type by data type
            // precedence and raises a conversion error.
            return Text(a) + Text(b);
        }
        if (a is long la && b is long lb) return la + lb;
        return Convert.ToDouble(a, Inv) + Convert.ToDouble(b, Inv);
    }

    static string ObjName(object v)
    {
        if (N(v) == null) return null;
        string s = ((string)v).Trim();
        var parts = s.Split('.').Select(x => x.Trim().Trim('[', ']', '"')).ToArray();
        return parts[parts.Length - 1];
    }

    static (string name, int len) TypeInfo(object t)
    {
        string s = (string)N(t) ?? ""; string name = s; int p = s.IndexOf('('); if (p >= 0) name = s.Substring(0, p).Trim();
        return (name.ToLowerInvariant(), Len(s));
    }

    static long? L(object o) => N(o) == null ? (long?)null : Convert.ToInt64(o, Inv);

    /// <summary>Registers the tsql_* functions that translated SQL calls.</summary>
    public static void Register(SqliteConnection c, Engine e)
    {
        c.CreateFunction("tsql_now", () => DateTime.Now.ToString(DateFmt, Inv), false);
        c.CreateFunction("tsql_utcnow", () => DateTime.UtcNow.ToString(DateFmt, Inv), false);
        c.CreateFunction("tsql_newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant(), false);
        c.CreateFunction("tsql_conv", (object v, object t) => Cast(v, (string)t, null), true);
        c.CreateFunction("tsql_conv", (object v, object t, object s) => Cast(v, (string)t, s), true);
        c.CreateFunction("tsql_add", (object a, object b) => Add(a, b), true);
        c.CreateFunction("tsql_dateadd", (object p, object n, object d) => DateAdd(p, n, d), true);
        c.CreateFunction("tsql_datediff", (object p, object a, object b) => DateDiff(p, a, b), true);
        c.CreateFunction("tsql_datepart", (object p, object d) => DatePart(p, d), true);
        // A negative length is clamped to 0 here and yields an empty string. SQL Server's LEFT
        // raises an invalid length error for a negative length.
        c.CreateFunction("tsql_left", (object s, object n) => N(s) == null || N(n) == null ? null : Text(s).Substring(0, (int)Math.Clamp(L(n).Value, 0, Text(s).Length)), true);
        c.CreateFunction("tsql_right", (object s, object n) => { if (N(s) == null || N(n) == null) return null; var t = Text(s); int k = (int)Math.Clamp(L(n).Value, 0, t.Length); return t.Substring(t.Length - k); }, true);
        c.CreateFunction("tsql_charindex", (object f, object s) => N(f) == null || N(s) == null ? (object)null : (long)Text(s).IndexOf(Text(f), StringComparison.OrdinalIgnoreCase) + 1, true);
        c.CreateFunction("tsql_quotename", (object s) => N(s) == null ? null : "[" + Text(s).Replace("]", "]]") + "]", true);
        c.CreateFunction("tsql_concat", (object[] a) => string.Concat(a.Select(x => Text(x) ?? "")), true);
        c.CreateFunction("tsql_isnumeric", (object v) => N(v) is long || N(v) is double || (N(v) is string s && double.TryParse(s, NumberStyles.Any, Inv, out _)) ? 1L : 0L, true);
        c.CreateFunction("tsql_floor", (object v) => N(v) is long ? v : N(v) == null ? null : (object)Math.Floor(Convert.ToDouble(v, Inv)), true);
        c.CreateFunction("tsql_ceiling", (object v) => N(v) is long ? v : N(v) == null ? null : (object)Math.Ceiling(Convert.ToDouble(v, Inv)), true);
        c.CreateFunction("tsql_objname", (object v) => ObjName(v), true);
        c.CreateFunction("tsql_dbid", (object v) => N(v) == null ? null : e.DbId(Text(v)), false);
        c.CreateFunction("tsql_serverproperty", (object v) => Engine.ServerProperty(Text(v)), true);
        c.CreateFunction("tsql_typename", (object t) => TypeInfo(t).name, true);
        c.CreateFunction("tsql_typelen", (object t) =>
        {
            var i = TypeInfo(t); string f = Fam(i.name);
            return f != "text" && f != "binary" ? null : (object)(long)(i.len > 0 ? i.len : i.name == "ntext" || i.name == "text" || i.name == "image" ? 1073741823 : -1);
        }, true);
    }
}
