// TdsServer: a test/dev stand-in for SQL Server (TDS over SQLite); it is NOT SQL Server.
// This file: loading the SQL Server schema script, the small T-SQL -> SQLite rewriting this project needs,
// running statements in SQLite and writing their results as TDS tokens, and the proc_listPage procedure.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

static class Sql
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    const RegexOptions I = RegexOptions.IgnoreCase;

    public static string Fmt(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);

    public static void LoadSchema(SqliteConnection db, string script)
    {
        using var tx = db.BeginTransaction();
        foreach (var batch in Regex.Split(script, @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | I))
        {
            if (Regex.IsMatch(batch, @"\bcreate\s+proc(edure)?\b", I)) continue;   // proc_listPage is carried out by the stub
            string s = Translate(batch);
            if (Regex.IsMatch(s, @"\bcreate\s+table\b", I))   // SQL Server's *_CI_* collations compare text case-insensitively
                s = Regex.Replace(s, @"\b(n?var)?n?char\s*\(\s*(\d+|max)\s*\)", "$0 collate nocase", I);
            using var cmd = db.CreateCommand();
            cmd.Transaction = tx; cmd.CommandText = s; cmd.ExecuteNonQuery();
        }
        tx.Commit();
    }

    // ---- T-SQL -> SQLite ----

    public static string Translate(string sql)
    {
        var sb = new StringBuilder(); int i = 0, start = 0;   // text outside literals goes through Code(), literals through DateLiteral()
        while (i < sql.Length)
        {
            char c = sql[i];
            if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-') { int e = sql.IndexOf('\n', i); i = e < 0 ? sql.Length : e; continue; }
            if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*') { int e = sql.IndexOf("*/", i + 2); i = e < 0 ? sql.Length : e + 2; continue; }
            if (c != '\'') { i++; continue; }
            string code = sql[start..i];
            if (code.Length > 0 && code[^1] is 'N' or 'n' && (code.Length == 1 || !IsIdent(code[^2]))) code = code[..^1];   // N'...'
            sb.Append(Code(code));
            int j = i + 1; var lit = new StringBuilder();
            while (j < sql.Length)
            {
                if (sql[j] == '\'') { if (j + 1 < sql.Length && sql[j + 1] == '\'') { lit.Append('\''); j += 2; continue; } break; }
                lit.Append(sql[j++]);
            }
            sb.Append('\'').Append(DateLiteral(lit.ToString()).Replace("'", "''")).Append('\'');
            i = start = Math.Min(j + 1, sql.Length);
        }
        sb.Append(Code(sql[start..]));
        return DateDiff(sb.ToString());
    }

    static bool IsIdent(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';

    static string Code(string s)
    {
        s = Regex.Replace(s, @"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)\s*primary\s+key\b", "integer primary key autoincrement", I);
        s = Regex.Replace(s, @"@@identity\b|\bscope_identity\s*\(\s*\)", "last_insert_rowid()", I);
        return s;
    }

    static readonly Regex Ymd = new(@"^(\d{4})[-/](\d{1,2})[-/](\d{1,2})(?:[ T]+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(\.\d{1,7})?)?)?(?:\s*(AM|PM|上午|下午))?$", I);
    static readonly Regex Mdy = new(@"^(\d{1,2})/(\d{1,2})/(\d{4})(?:\s+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(\.\d{1,7})?)?)?(?:\s*(AM|PM|上午|下午))?$", I);

    // A literal that is a date (y-m-d, y/m/d or .NET's m/d/y, with an optional time) becomes 'yyyy-MM-dd HH:mm:ss.fff',
    // the form datetime parameters are stored in, so that text comparison orders them as SQL Server orders datetimes.
    static string DateLiteral(string lit)
    {
        string t = lit.Trim(); Match m; int y, mo, d;
        if ((m = Ymd.Match(t)).Success) { y = G(m, 1); mo = G(m, 2); d = G(m, 3); }
        else if ((m = Mdy.Match(t)).Success) { mo = G(m, 1); d = G(m, 2); y = G(m, 3); if (mo > 12) (mo, d) = (d, mo); }
        else return lit;
        int h = G(m, 4); string ap = m.Groups[8].Value.ToUpperInvariant();
        if ((ap == "PM" || ap == "下午") && h < 12) h += 12;
        if ((ap == "AM" || ap == "上午") && h == 12) h = 0;
        if (mo < 1 || mo > 12 || d < 1 || d > DateTime.DaysInMonth(Math.Clamp(y, 1, 9999), mo) || h > 23 || G(m, 5) > 59 || G(m, 6) > 59) return lit;
        string r = new DateTime(y, mo, d, h, G(m, 5), G(m, 6)).ToString("yyyy-MM-dd HH:mm:ss", Inv);
        return r + (m.Groups[7].Success ? m.Groups[7].Value : ".").PadRight(4, '0')[..4];
    }

    static int G(Match m, int k) => m.Groups[k].Success ? int.Parse(m.Groups[k].Value, Inv) : 0;

    static readonly Regex DateDiffCall = new(@"\bdatediff\s*\(", I);

    static string DateDiff(string s)
    {
        for (var m = DateDiffCall.Match(s); m.Success; m = DateDiffCall.Match(s, m.Index + 1))
        {
            var a = Args(s, m.Index + m.Length - 1, out int close);
            if (a == null || a.Count != 3) continue;
            string x = DateDiff(a[1].Trim()), y = DateDiff(a[2].Trim());
            // SQL Server's datediff also takes units such as month, year, hour and minute; only
            // day is rewritten here.
            if (a[0].Trim().ToLowerInvariant() is not ("day" or "dd" or "d")) throw new Exception("TdsServer: datediff supports only day");
            s = s[..m.Index] + $"cast(julianday(date({y})) - julianday(date({x})) as integer)" + s[(close + 1)..];
        }
        return s;
    }

    // The top-level arguments of a call whose '(' is at s[open]; quote-aware.
    static List<string> Args(string s, int open, out int close)
    {
        var args = new List<string>(); int depth = 0, from = open + 1;
        for (int i = open + 1; i < s.Length; i++)
        {
            char c = s[i];
            if (c == '\'') { i = s.IndexOf('\'', i + 1); if (i < 0) break; }
            else if (c == '(') depth++;
            else if (c == ')' && depth-- == 0) { args.Add(s[from..i]); close = i; return args; }
            else if (c == ',' && depth == 0) { args.Add(s[from..i]); from = i + 1; }
        }
        close = -1; return null;
    }

    // ---- running statements ----

    // Runs a batch; each result set -> COLMETADATA, ROWs, done token; rows changed by other statements -> done token with the count.
    public static void Run(Tok t, string sql, IEnumerable<Param> ps, byte done)
    {
        Program.Locked(() =>
        {
            using var cmd = Program.Db.CreateCommand();
            cmd.CommandText = Translate(sql);
            foreach (var p in ps ?? Enumerable.Empty<Param>())
                if (p.Name.Length > 0) cmd.Parameters.AddWithValue(p.Name[0] == '@' ? p.Name : "@" + p.Name, p.Value);
            using var r = cmd.ExecuteReader();
            long last = 0; bool any = false;
            while (true)
            {
                long ra = Math.Max(0, r.RecordsAffected);
                if (ra > last) { t.Done(done, 0x11, 0, ra - last); last = ra; any = true; }
                if (r.FieldCount > 0) { long n = WriteResult(t, r); t.Done(done, 0x11, 0xC1, n); any = true; }
                if (!r.NextResult()) break;
            }
            long fin = Math.Max(0, r.RecordsAffected);
            if (fin > last || !any) t.Done(done, 0x11, 0, fin - last);
        });
    }

    static long WriteResult(Tok t, SqliteDataReader r)
    {
        int n = r.FieldCount;
        var names = new string[n]; var decl = new string[n]; var kinds = new char[n];
        for (int i = 0; i < n; i++) { names[i] = r.GetName(i); decl[i] = r.GetDataTypeName(i); }
        var rows = new List<object[]>();
        while (r.Read()) { var v = new object[n]; r.GetValues(v); rows.Add(v); }
        for (int i = 0; i < n; i++)
        {
            // Result columns are reported only as int, bigint, bit, datetime, float or
            // nvarchar(max). SQL Server sends decimal, money and varchar columns with their own
            // types, but here they arrive as float or nvarchar.
            char k = kinds[i] = Kind(decl[i], rows, i);
            foreach (var row in rows) row[i] = Convert(k, row[i]);
            if (k == 'i' && rows.Any(row => row[i] is long l && (l < int.MinValue || l > int.MaxValue))) kinds[i] = 'I';
        }
        t.ColMeta(names, kinds);
        foreach (var row in rows) t.Row(kinds, row);
        return rows.Count;
    }

    // Column kind from the declared type; for expressions (no declared type: Microsoft.Data.Sqlite then reports
    // the storage class in capitals) from the values: integers -> int (bigint when one does not fit), real -> float, else text.
    static char Kind(string decl, List<object[]> rows, int i)
    {
        if (decl is null or "" or "INTEGER" or "REAL" or "TEXT" or "BLOB")
        {
            var v = rows.Select(row => row[i]).FirstOrDefault(x => x is not DBNull);
            return v is long ? 'i' : v is double ? 'f' : 's';
        }
        bool Has(params string[] w) => w.Any(x => decl.Contains(x, StringComparison.OrdinalIgnoreCase));
        return Has("int") ? 'i' : Has("bit") ? 'b' : Has("date", "time") ? 'd' : Has("char", "text") ? 's' : Has("real", "floa", "doub", "dec", "num", "money") ? 'f' : 's';
    }

    static object Convert(char k, object v)
    {
        if (v is DBNull) return v;
        string s = v as string;
        switch (k)
        {
            case 'i': case 'I': return v is long ? v : v is double dv ? (object)(long)dv : long.TryParse(s, out var l) ? l : DBNull.Value;
            case 'b': return v is long b ? b != 0 : s != null && (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase));
            case 'f': return v is long or double ? System.Convert.ToDouble(v) : double.TryParse(s, NumberStyles.Float, Inv, out var f) ? f : DBNull.Value;
            case 'd': return s != null && DateTime.TryParse(s, Inv, DateTimeStyles.None, out var d) ? d : DBNull.Value;
            default: return v is byte[] bytes ? System.Convert.ToBase64String(bytes) : System.Convert.ToString(v, Inv);
        }
    }

    // ---- proc_listPage: the schema script's paging procedure, carried out here ----

    public static void ListPage(Tok t, List<Param> ps)
    {
        object P(string n) => ps.FirstOrDefault(p => p.Name.TrimStart('@').Equals(n, StringComparison.OrdinalIgnoreCase))?.Value;
        string S(string n) => P(n) is string s && s.Trim().Length > 0 ? s.Trim() : null;
        long L(string n, long d) => P(n) switch { long v => v, double v => (long)v, string s when long.TryParse(s, out var v) => v, _ => d };

        string tbl = S("tblName") ?? throw new Exception("proc_listPage: @tblName is required");
        string id = S("ID"), fld = S("fldName") ?? "*", sort = S("fldSort") ?? id, cond = P("strCondition") as string ?? "";
        bool dist = L("Dist", 0) != 0, desc = L("Sort", 0) != 0;
        long size = L("pageSize", 10), page = Math.Max(1, L("page", 1)), counts = 0;
        string where = " where 1=1 " + cond, distinct = dist ? "distinct " : "";
        Program.Locked(() =>
        {
            using (var c = Program.Db.CreateCommand())
            {
                c.CommandText = Translate($"select count({(dist && id != null ? distinct + id : "*")}) from {tbl}{where}");
                counts = System.Convert.ToInt64(c.ExecuteScalar());
            }
            string order = sort != null ? $" order by {sort} {(desc ? "desc" : "asc")}" : "";
            Run(t, $"select {distinct}{fld} from {tbl}{where}{order} limit {Math.Max(0, size)} offset {(page - 1) * Math.Max(0, size)}", null, Tok.DONEINPROC);
        });
        long pages = counts == 0 || size <= 0 ? 0 : (counts + size - 1) / size;
        t.B(0x79); t.I32(0);   // RETURNSTATUS 0
        foreach (var p in ps.Where(p => (p.Status & 1) != 0))
        {
            string n = p.Name.TrimStart('@').ToLowerInvariant();
            if (n == "pagecount") t.ReturnValue(p, (int)pages);
            else if (n == "counts") t.ReturnValue(p, (int)counts);
        }
        t.Done(Tok.DONEPROC, 0, 0, 0);
    }
}
