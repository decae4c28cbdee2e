// TdsServer: a test/dev stand-in for SQL Server. It is NOT SQL Server: it speaks just enough TDS 7.4
// (no TLS, no MARS, no transactions) to System.Data.SqlClient and hands every statement to SQLite.
// This file: command line, listener, TDS packets, PRELOGIN/LOGIN7, SQL batches, RPC and the token writer.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

/// <summary>
/// Answers System.Data.SqlClient over TDS on the loopback address. Main opens one SQLite file and,
/// when the file is new, loads a schema into it. It then gives each accepted client its own Session
/// thread. The session reads request messages, answers PRELOGIN and LOGIN7, and runs SQL batches
/// and RPCs through Sql, writing the results as Tok token streams. Unlike SQL Server, which runs
/// sessions concurrently and isolates them with transactions, all sessions here share one SQLite
/// connection, and Program.Locked runs their work one at a time.
/// </summary>
static class Program
{
    public static SqliteConnection Db;
    static readonly object DbLock = new object();
    public static void Locked(Action a) { lock (DbLock) a(); }   // one shared SQLite connection, one session at a time

    static int Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        string Arg(string n) { int i = Array.IndexOf(args, n); return i >= 0 && i + 1 < args.Length ? args[i + 1] : null; }
        string db = Arg("--db"), schema = Arg("--schema");
        int port = int.Parse(Arg("--port") ?? "14330");
        if (db == null) { Console.Error.WriteLine("usage: TdsServer --port N --db FILE [--schema SCRIPT.sql]"); return 2; }
        bool fresh = !File.Exists(db);
        Db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = db, Pooling = false }.ToString());
        Db.Open();
        if (fresh && schema != null)
        {
            try { Sql.LoadSchema(Db, File.ReadAllText(schema)); }
            catch (Exception e) { Console.Error.WriteLine("TdsServer: schema failed: " + e.Message); Db.Close(); File.Delete(db); return 1; }
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"TdsServer listening on 127.0.0.1:{port}");
        int spid = 50;
        while (true) new Thread(new Session(listener.AcceptTcpClient(), ++spid).Run) { IsBackground = true }.Start();
    }
}

record Param(string Name, byte Status, object Value, int Ordinal);

class Session
{
    readonly TcpClient client; readonly NetworkStream ns; readonly int spid;
    int packetSize = 4096; byte packetId;

    public Session(TcpClient c, int spid) { client = c; ns = c.GetStream(); this.spid = spid; c.NoDelay = true; }

    public void Run()
    {
        try { while (Read(out byte type) is byte[] m) Handle(type, m); }
        catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine("TdsServer: session " + spid + ": " + e); }
        finally { client.Close(); }
    }

    byte[] Read(out byte type)
    {
        var ms = new MemoryStream(); var h = new byte[8]; type = 0;
        while (true)
        {
            try { ns.ReadExactly(h); } catch (EndOfStreamException) { return null; }
            type = h[0];
            var body = new byte[(h[2] << 8 | h[3]) - 8];
            ns.ReadExactly(body); ms.Write(body);
            if ((h[1] & 1) != 0) return ms.ToArray();
        }
    }

    void Send(byte[] data)
    {
        var o = new MemoryStream(); int max = packetSize - 8, off = 0;
        do
        {
            int n = Math.Min(max, data.Length - off), len = n + 8;
            bool last = off + n >= data.Length;
            o.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)(len >> 8), (byte)len, (byte)(spid >> 8), (byte)spid, ++packetId, 0 });
            o.Write(data, off, n); off += n;
        } while (off < data.Length);
        ns.Write(o.ToArray());
    }

    void Handle(byte type, byte[] m)
    {
        var t = new Tok();
        switch (type)
        {
            case 0x12: Send(PreLogin()); return;
            // The login is accepted without checking the user name or password, unlike SQL Server,
            // which authenticates each login and refuses bad credentials.
            case 0x10: Login(m, t); return;
            case 0x01: Safe(t, false, () => Sql.Run(t, Encoding.Unicode.GetString(m, Headers(m), m.Length - Headers(m)), null, Tok.DONE)); break;
            case 0x03: Safe(t, true, () => Rpc(m, t)); break;
            case 0x06: t.Done(Tok.DONE, 0x20, 0, 0); break;   // attention acknowledged
            // Unlike SQL Server, no transaction is begun, committed or rolled back here, so each
            // statement commits on its own in SQLite.
            case 0x0E: t.Done(Tok.DONE, 0, 0, 0); break;      // transaction manager request: nothing to do
            default: t.Error("TdsServer: unsupported TDS message type 0x" + type.ToString("X2")); t.Done(Tok.DONE, 2, 0, 0); break;
        }
        Send(t.ToArray());
    }

    static int Headers(byte[] m)   // ALL_HEADERS: DWORD total length including itself
    {
        int h = m.Length >= 4 ? BitConverter.ToInt32(m, 0) : 0;
        return h >= 4 && h <= m.Length ? h : 0;
    }

    static void Safe(Tok t, bool rpc, Action a)
    {
        try { a(); if (!rpc) t.EndBatch(); }
        catch (Exception e)
        {
            t.Reset();
            t.Error(e.Message);
            t.Done(rpc ? Tok.DONEPROC : Tok.DONE, 0x02, 0, 0);
        }
    }

    // PRELOGIN reply: VERSION 16.0.1000, ENCRYPTION = NOT_SUP (no TLS), INSTOPT 0, THREADID empty, MARS off.
    static byte[] PreLogin() => new byte[] {
        0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF,
        16, 0, 0x03, 0xE8, 0, 0, 2, 0, 0 };

    void Login(byte[] m, Tok t)
    {
        int asked = BitConverter.ToInt32(m, 8);
        int size = asked <= 0 ? 4096 : Math.Clamp(asked, 512, 32767);
        int ib = BitConverter.ToUInt16(m, 68), cch = BitConverter.ToUInt16(m, 70);
        string db = cch > 0 && ib + cch * 2 <= m.Length ? Encoding.Unicode.GetString(m, ib, cch * 2) : "DrivingSchool";
        t.EnvChange(1, Tok.BVarBytes(db), Tok.BVarBytes("master"));
        t.EnvChange(7, new byte[] { 5 }.Concat(Tok.Collation).ToArray(), new byte[] { 0 });
        t.EnvChange(4, Tok.BVarBytes(size.ToString()), Tok.BVarBytes("4096"));
        t.Sized(0xAD, b =>
        {
            b.B(1); b.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            b.BVar("TdsServer (SQLite stand-in for SQL Server)");
            b.Bytes(new byte[] { 16, 0, 0x03, 0xE8 });
        });
        t.Done(Tok.DONE, 0, 0, 0);
        Send(t.ToArray());
        packetSize = size;
    }

    static void Rpc(byte[] m, Tok t)
    {
        int p = Headers(m);
        int nl = BitConverter.ToUInt16(m, p); p += 2;
        string name;
        // Of the well-known procedure IDs, only sp_executesql is run; SQL Server also carries out
        // others, such as sp_prepexec and the sp_cursor calls, which here end in an error.
        if (nl == 0xFFFF) { int id = BitConverter.ToUInt16(m, p); p += 2; name = id == 10 ? "sp_executesql" : "ProcID " + id; }
        else { name = Encoding.Unicode.GetString(m, p, nl * 2); p += nl * 2; }
        p += 2;   // option flags
        var ps = new List<Param>();
        while (p < m.Length && m[p] != 0x80 && m[p] != 0xFF && m[p] != 0xFE)   // stops at a batch separator: one RPC per request
        {
            int n = m[p++];
            string pn = Encoding.Unicode.GetString(m, p, n * 2); p += n * 2;
            byte status = m[p++];
            ps.Add(new Param(pn, status, ReadValue(m, ref p), ps.Count));
        }
        string bare = name.Substring(name.LastIndexOf('.') + 1).Trim('[', ']');
        if (bare.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            if (ps.Count == 0 || ps[0].Value is not string sql) throw new Exception("sp_executesql: no statement");
            Sql.Run(t, sql, ps.Skip(2), Tok.DONEINPROC);
            t.Done(Tok.DONEPROC, 0, 0, 0);
        }
        else if (bare.Equals("proc_listPage", StringComparison.OrdinalIgnoreCase)) Sql.ListPage(t, ps);
        else throw new Exception($"Could not find stored procedure '{name}'.");
    }

    // One RPC parameter: TYPE_INFO and value. Returns long, double, string or DBNull; datetimes as text.
    static object ReadValue(byte[] b, ref int p)
    {
        byte t = b[p++]; int len;
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F:   // INTN BITN FLTN DATETIMEN
            {
                p++; len = b[p++];
                if (len == 0) return DBNull.Value;
                int s = p; p += len;
                if (t == 0x26) return len switch { 1 => (long)b[s], 2 => (long)BitConverter.ToInt16(b, s), 4 => (long)BitConverter.ToInt32(b, s), _ => BitConverter.ToInt64(b, s) };
                if (t == 0x68) return b[s] != 0 ? 1L : 0L;
                if (t == 0x6D) return len == 4 ? (double)BitConverter.ToSingle(b, s) : BitConverter.ToDouble(b, s);
                var d = new DateTime(1900, 1, 1);   // days since 1900-01-01 and 1/300 s (smalldatetime: days, minutes)
                return Sql.Fmt(len == 4 ? d.AddDays(BitConverter.ToUInt16(b, s)).AddMinutes(BitConverter.ToUInt16(b, s + 2))
                                        : d.AddDays(BitConverter.ToInt32(b, s)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, s + 4) * 10 / 3.0)));
            }
            case 0xA7: case 0xAF: case 0xE7: case 0xEF:   // VARCHAR CHAR NVARCHAR NCHAR
            {
                int max = BitConverter.ToUInt16(b, p); p += 2;
                var enc = t >= 0xE7 ? Encoding.Unicode : CodePage(b, p); p += 5;
                byte[] data;
                if (max == 0xFFFF) data = ReadPlp(b, ref p);
                else { len = BitConverter.ToUInt16(b, p); p += 2; data = len == 0xFFFF ? null : b[p..(p + len)]; if (data != null) p += len; }
                return data == null ? DBNull.Value : enc.GetString(data);
            }
            case 0x23: case 0x63:   // TEXT NTEXT
            {
                p += 4; var enc = t == 0x63 ? Encoding.Unicode : CodePage(b, p); p += 5;
                len = BitConverter.ToInt32(b, p); p += 4;
                if (len < 0) return DBNull.Value;
                p += len; return enc.GetString(b, p - len, len);
            }
            // SQL Server also takes parameters of other types, such as decimal, varbinary,
            // uniqueidentifier and datetime2; here they end the request with an error.
            default: throw new Exception($"TdsServer: parameter type 0x{t:X2} is not supported");
        }
    }

    static byte[] ReadPlp(byte[] b, ref int p)
    {
        ulong total = BitConverter.ToUInt64(b, p); p += 8;
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true)
        {
            int n = BitConverter.ToInt32(b, p); p += 4;
            if (n == 0) return ms.ToArray();
            ms.Write(b, p, n); p += n;
        }
    }

    static Encoding CodePage(byte[] b, int p)   // code page of a varchar's collation (by its LCID)
    {
        int lcid = b[p] | b[p + 1] << 8 | (b[p + 2] & 0x0F) << 16;
        return Encoding.GetEncoding(lcid switch { 0x0804 or 0x1004 => 936, 0x0404 or 0x0C04 => 950, 0x0411 => 932, 0x0412 => 949, _ => 1252 });
    }
}

// Token stream writer (little-endian). Column kinds: i int, I bigint, b bit, d datetime, f float, s nvarchar(max).
class Tok
{
    public const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
    public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };   // Chinese_PRC_CI_AS
    readonly MemoryStream ms = new MemoryStream(); readonly BinaryWriter w; int lastDone = -1;

    public Tok() { w = new BinaryWriter(ms); }
    public byte[] ToArray() => ms.ToArray();
    public void Reset() { ms.SetLength(0); lastDone = -1; }
    public void B(int v) => w.Write((byte)v);
    public void U16(int v) => w.Write((ushort)v);
    public void I32(int v) => w.Write(v);
    public void Bytes(byte[] v) => w.Write(v);
    public static byte[] BVarBytes(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();
    public void BVar(string s) => Bytes(BVarBytes(s ?? ""));

    public void Sized(byte token, Action<Tok> body)
    {
        var b = new Tok(); body(b); var data = b.ToArray();
        B(token); U16(data.Length); Bytes(data);
    }

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue) => Sized(0xE3, b => { b.B(type); b.Bytes(newValue); b.Bytes(oldValue); });

    public void Done(byte token, int status, int curCmd, long count) { B(token); lastDone = (int)ms.Position; U16(status); U16(curCmd); w.Write(count); }

    public void EndBatch() { if (lastDone >= 0) ms.GetBuffer()[lastDone] &= 0xFE; }   // a batch's last DONE: no DONE_MORE

    public void Error(string msg)   // number 50000, state 1, class 16, message, server, proc, line 1
    {
        if (msg.Length > 4000) msg = msg[..4000];
        // Whatever failed, the client sees the same number and class. SQL Server gives each kind
        // of error its own number and severity, so code that tests SqlException.Number cannot tell
        // errors apart here.
        Sized(0xAA, b => { b.I32(50000); b.B(1); b.B(16); b.U16(msg.Length); b.Bytes(Encoding.Unicode.GetBytes(msg)); b.BVar("TdsServer"); b.BVar(""); b.I32(1); });
    }

    public void TypeInfo(char k)
    {
        switch (k)
        {
            case 'i': B(0x26); B(4); break;
            case 'I': B(0x26); B(8); break;
            case 'b': B(0x68); B(1); break;
            case 'd': B(0x6F); B(8); break;
            case 'f': B(0x6D); B(8); break;
            default: B(0xE7); U16(0xFFFF); Bytes(Collation); break;
        }
    }

    public void Value(char k, object v)
    {
        if (v == null || v is DBNull) { if (k == 's') w.Write(ulong.MaxValue); else B(0); return; }
        switch (k)
        {
            case 'i': B(4); I32(Convert.ToInt32(v)); break;
            case 'I': B(8); w.Write(Convert.ToInt64(v)); break;
            case 'b': B(1); B((bool)v ? 1 : 0); break;
            case 'f': B(8); w.Write(Convert.ToDouble(v)); break;
            case 'd':
                var dt = (DateTime)v; int days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                long ticks = (long)Math.Round(dt.TimeOfDay.Ticks / 10000.0 * 0.3);
                if (ticks >= 25920000) { days++; ticks -= 25920000; }
                B(8); I32(days); w.Write((uint)ticks); break;
            default:
                var data = Encoding.Unicode.GetBytes((string)v);
                w.Write((ulong)data.Length);
                if (data.Length > 0) { I32(data.Length); Bytes(data); }
                I32(0); break;
        }
    }

    public void ColMeta(string[] names, char[] kinds)   // per column: UserType 0, flags nullable|updateable-unknown, TYPE_INFO, name
    {
        B(0x81); U16(names.Length);
        for (int i = 0; i < names.Length; i++) { I32(0); U16(0x0009); TypeInfo(kinds[i]); BVar(names[i]); }
    }

    public void Row(char[] kinds, object[] row) { B(0xD1); for (int i = 0; i < kinds.Length; i++) Value(kinds[i], row[i]); }

    public void ReturnValue(Param p, int? v)
    {
        B(0xAC); U16(p.Ordinal); BVar(p.Name); B(0x01); I32(0); U16(0x0009); TypeInfo('i'); Value('i', v);
    }
}
