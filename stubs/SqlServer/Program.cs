// Stand-in for SQL Server: a TDS 7.4 listener for the site's System.Data.SqlClient. It answers
// PRELOGIN (no encryption) and LOGIN7, takes SQL batches and RPCs (sp_executesql and stored
// procedures by name), runs them through Database (SQLite) and sends the results back as TDS tokens.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

/// <summary>
/// Main reads its options in pairs, opens one Database for the whole process and starts a
/// background thread for each TCP connection. Each Session reads one whole TDS message at a time
/// and dispatches on its packet type. It builds the reply token stream in memory, so nothing is
/// sent until the whole request has run. A failure while encoding a result drops that result's
/// partial bytes and ends the reply with an error.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        int port = 1433;
        string db = null, schema = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--db": db = args[i + 1]; break;
                case "--schema": schema = args[i + 1]; break;
                default: Console.Error.WriteLine("usage: SqlServer [--port N] [--db PATH] [--schema PATH]"); return 2;
            }
        }
        var root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory();
        var database = new Database(db ?? Path.Combine(root, "data", "VALMEMEX.db"), schema ?? Path.Combine(root, "database", "VALMEMEX.sql"));
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        Console.Out.Flush();
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(client, database).Run()) { IsBackground = true }.Start();
        }
    }

    // The repository root: the nearest directory above dir holding database/VALMEMEX.sql.
    static string FindRoot(string dir)
    {
        for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
            if (File.Exists(Path.Combine(d.FullName, "database", "VALMEMEX.sql"))) return d.FullName;
        return null;
    }
}

// One client connection.
class Session
{
    const byte DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // SQL_Latin1_General_CP1_CI_AS
    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly Database db;
    Microsoft.Data.Sqlite.SqliteConnection conn;
    int packetSize = 4096;
    byte packetId;

    public Session(TcpClient client, Database db)
    {
        this.client = client;
        this.db = db;
        stream = client.GetStream();
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, msg) = ReadMessage();
                if (msg == null) break;
                switch (type)
                {
                    case 0x12: Send(PreloginReply()); break;
                    // Every LOGIN7 is accepted: the user name, password and requested database are
                    // never read, where SQL Server checks them.
                    case 0x10: Send(Login(msg)); break;
                    case 0x01: Send(Batch(msg)); break;
                    case 0x03: Send(Rpc(msg)); break;
                    // An attention only gets its acknowledgement, because each request runs to the
                    // end before the next message is read, so there is nothing left to cancel.
                    case 0x06: Send(Done(0xFD, DoneAttn, 0, 0)); break;
                    default: Send(Error(50000, "Unsupported request.", 0xFD)); break;
                }
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        finally
        {
            conn?.Dispose();
            client.Close();
        }
    }

    // Reads one message (packets up to the one with the end-of-message bit); null at end of stream.
    (byte, byte[]) ReadMessage()
    {
        var body = new MemoryStream();
        var header = new byte[8];
        byte type = 0;
        while (true)
        {
            if (!ReadFull(header, 8)) return (0, null);
            type = header[0];
            int len = header[2] << 8 | header[3];
            var data = new byte[len - 8];
            if (!ReadFull(data, data.Length)) return (0, null);
            body.Write(data);
            if ((header[1] & 0x01) != 0) return (type, body.ToArray());
        }
    }

    bool ReadFull(byte[] buf, int n)
    {
        for (int got = 0; got < n;)
        {
            int k = stream.Read(buf, got, n - got);
            if (k <= 0) return false;
            got += k;
        }
        return true;
    }

    // Sends a reply (type 4) split into packets of the negotiated size.
    void Send(byte[] data)
    {
        int chunk = packetSize - 8, pos = 0;
        do
        {
            int n = Math.Min(chunk, data.Length - pos);
            var packet = new byte[n + 8];
            packet[0] = 4;
            packet[1] = (byte)(pos + n >= data.Length ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[5] = 51;
            packet[6] = ++packetId;
            Buffer.BlockCopy(data, pos, packet, 8, n);
            stream.Write(packet);
            pos += n;
        } while (pos < data.Length);
    }

    static byte[] PreloginReply()
    {
        // Options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then their data.
        byte[] data = { 15, 0, 0x07, 0xD0, 0, 0, 0x02, 0, 0, 0, 0, 0, 0 };
        int[] lengths = { 6, 1, 1, 4, 1 };
        var w = new BinaryWriter(new MemoryStream());
        int offset = 5 * 5 + 1;
        for (int i = 0; i < 5; i++)
        {
            w.Write((byte)i);
            w.Write((byte)(offset >> 8)); w.Write((byte)offset);
            w.Write((byte)0); w.Write((byte)lengths[i]);
            offset += lengths[i];
        }
        w.Write((byte)0xFF);
        w.Write(data);
        return ((MemoryStream)w.BaseStream).ToArray();
    }

    byte[] Login(byte[] msg)
    {
        int requested = BitConverter.ToInt32(msg, 8);
        if (requested >= 512 && requested <= 32767) packetSize = requested;
        conn = db.Open();
        var w = Writer();
        // The database is always reported as VALMEMEX, whatever database the client asked for.
        EnvChange(w, 1, "VALMEMEX", "master");
        w.Write((byte)0xE3); w.Write((ushort)(3 + Collation.Length)); w.Write((byte)7); w.Write((byte)Collation.Length); w.Write(Collation); w.Write((byte)0);
        EnvChange(w, 4, packetSize.ToString(), "4096");
        var prog = Encoding.Unicode.GetBytes("Microsoft SQL Server");
        w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + prog.Length + 4));
        w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 0x04 });
        w.Write((byte)(prog.Length / 2)); w.Write(prog);
        w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        WriteDone(w, 0xFD, 0, 0, 0);
        return Bytes(w);
    }

    static void EnvChange(BinaryWriter w, byte type, string value, string old)
    {
        w.Write((byte)0xE3); w.Write((ushort)(3 + 2 * value.Length + 2 * old.Length)); w.Write(type);
        w.Write((byte)value.Length); w.Write(Encoding.Unicode.GetBytes(value));
        w.Write((byte)old.Length); w.Write(Encoding.Unicode.GetBytes(old));
    }

    static int SkipHeaders(byte[] msg) => BitConverter.ToInt32(msg, 0);

    byte[] Batch(byte[] msg)
    {
        int start = SkipHeaders(msg);
        var sql = Encoding.Unicode.GetString(msg, start, msg.Length - start);
        return Run(false, results => db.Execute(conn, sql, new Dictionary<string, object>(), results));
    }

    byte[] Rpc(byte[] msg)
    {
        var r = new Reader(msg, SkipHeaders(msg));
        int nameLen = r.U16();
        string proc = null;
        int procId = 0;
        if (nameLen == 0xFFFF) procId = r.U16(); else proc = r.Str(nameLen);
        r.U16();   // option flags
        var values = new List<(string, object)>();
        try
        {
            while (r.Pos < msg.Length && msg[r.Pos] != 0xFF && msg[r.Pos] != 0x80)
            {
                var name = r.Str(r.U8());
                r.U8();   // status flags
                values.Add((name, r.Value()));
            }
        }
        catch (Exception e) when (e is not IOException)
        {
            return Error(8000, "Unsupported parameter type: " + e.Message, 0xFE);
        }
        var args = new Dictionary<string, object>();
        // For sp_executesql the first value is the statement. The second, the parameter
        // declarations, is skipped unparsed, so declared types and OUTPUT markers have no effect
        // and parameters are typed only by the values sent.
        bool executeSql = procId == 10 || (proc != null && proc.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase));
        foreach (var (name, value) in values.Skip(executeSql ? 2 : 0))
            args[(name.StartsWith("@") ? name : "@" + name).ToLowerInvariant()] = value;
        if (executeSql) return Run(true, results => db.Execute(conn, values[0].Item2 as string ?? "", args, results));
        // Of the procedure ids only 10 (sp_executesql) runs. SQL Server also accepts others, such
        // as sp_prepare, which get error 2812 here.
        if (proc == null) return Error(2812, $"Procedure id {procId} is not supported.", 0xFE);
        return Run(true, results => db.Procedure(conn, proc, args, results));
    }

    // Runs the work and encodes its results; an error ends the reply with ERROR and DONE(error).
    byte[] Run(bool rpc, Action<List<ResultSet>> work)
    {
        var results = new List<ResultSet>();
        SqlError error = null;
        try { work(results); }
        catch (SqlError e) { error = e; }
        catch (Exception e) { error = new SqlError(50000, e.Message); }
        var w = Writer();
        byte done = rpc ? (byte)0xFF : (byte)0xFD;
        for (int i = 0; i < results.Count; i++)
        {
            var rs = results[i];
            long start = w.BaseStream.Position;
            try { WriteResult(w, rs); }
            catch (Exception e)
            {
                w.BaseStream.SetLength(start);
                error = e as SqlError ?? new SqlError(50000, e.Message);
                break;
            }
            bool last = !rpc && error == null && i == results.Count - 1;
            byte status = (byte)((last ? 0 : DoneMore) | (rs.Count >= 0 ? DoneCount : 0));
            WriteDone(w, done, status, rs.Names != null ? (ushort)0xC1 : (ushort)0, Math.Max(rs.Count, 0));
        }
        if (error != null)
        {
            WriteError(w, error.Number, error.Message);
            WriteDone(w, rpc ? (byte)0xFE : (byte)0xFD, DoneError, 0, 0);
        }
        else if (rpc)
        {
            // The return status is always 0 and no RETURNVALUE tokens follow, so OUTPUT parameters
            // and a procedure's RETURN value never reach the client.
            w.Write((byte)0x79); w.Write(0);   // RETURNSTATUS 0
            WriteDone(w, 0xFE, 0, 0, 0);
        }
        else if (results.Count == 0) WriteDone(w, 0xFD, 0, 0, 0);
        return Bytes(w);
    }

    static void WriteResult(BinaryWriter w, ResultSet rs)
    {
        if (rs.Names == null) return;
        w.Write((byte)0x81); w.Write((ushort)rs.Names.Length);
        for (int i = 0; i < rs.Names.Length; i++)
        {
            var t = rs.Types[i];
            w.Write(0); w.Write((ushort)0x0001);   // user type, flags: nullable
            switch (t.Kind)
            {
                // SMALLINT and TINYINT columns are also sent as a 4-byte int, because KindOf maps
                // both to kind i.
                case 'i': w.Write((byte)0x26); w.Write((byte)4); break;
                case 'l': w.Write((byte)0x26); w.Write((byte)8); break;
                case 'b': w.Write((byte)0x68); w.Write((byte)1); break;
                case 'f': w.Write((byte)0x6D); w.Write((byte)8); break;
                case 'd': w.Write((byte)0x6A); w.Write((byte)17); w.Write(t.Precision); w.Write(t.Scale); break;
                case 't': w.Write((byte)0x6F); w.Write((byte)8); break;
                case 'x': w.Write((byte)0xA5); w.Write((ushort)(t.Len < 0 ? 0xFFFF : t.Len)); break;
                default: w.Write((byte)0xE7); w.Write((ushort)(t.Len < 0 ? 0xFFFF : 2 * t.Len)); w.Write(Collation); break;
            }
            var name = rs.Names[i].Length > 128 ? rs.Names[i].Substring(0, 128) : rs.Names[i];
            w.Write((byte)name.Length); w.Write(Encoding.Unicode.GetBytes(name));
        }
        foreach (var row in rs.Rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < row.Length; i++) WriteValue(w, rs.Types[i], row[i]);
        }
    }

    static void WriteValue(BinaryWriter w, ColType t, object v)
    {
        var inv = Database.Inv;
        bool isNull = v == null || v == DBNull.Value;
        if (isNull && t.Kind != 's' && t.Kind != 'x') { w.Write((byte)0); return; }
        switch (t.Kind)
        {
            case 'i': w.Write((byte)4); w.Write(Convert.ToInt32(Number(v), inv)); break;
            case 'l': w.Write((byte)8); w.Write(Convert.ToInt64(Number(v), inv)); break;
            case 'b': w.Write((byte)1); w.Write((byte)(Convert.ToDouble(Number(v), inv) != 0 ? 1 : 0)); break;
            case 'f': w.Write((byte)8); w.Write(Convert.ToDouble(Number(v), inv)); break;
            case 'd':
                var d = Math.Round(Convert.ToDecimal(Number(v), inv), t.Scale, MidpointRounding.AwayFromZero);
                var bits = decimal.GetBits(decimal.Truncate(Math.Abs(d) * Pow10(t.Scale)));
                w.Write((byte)17); w.Write((byte)(d < 0 ? 0 : 1));
                w.Write(bits[0]); w.Write(bits[1]); w.Write(bits[2]); w.Write(0);
                break;
            case 't':
                // A datetime column holding anything but parseable text, such as a number, fails
                // the whole reply with error 241, even where SQL Server would have stored and
                // returned a valid date.
                if (!(v is string s) || !DateTime.TryParse(s, inv, System.Globalization.DateTimeStyles.None, out var dt))
                    throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
                int days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                if (ticks >= 300L * 86400) { days++; ticks = 0; }
                w.Write((byte)8); w.Write(days); w.Write((uint)ticks);
                break;
            case 'x':
            default:
                byte[] data = isNull ? null
                    : t.Kind == 'x' ? (v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, inv)))
                    : Encoding.Unicode.GetBytes(v is byte[] b ? Convert.ToHexString(b) : Convert.ToString(v, inv));
                if (t.Len >= 0)
                {
                    w.Write((ushort)(data == null ? 0xFFFF : data.Length));
                    if (data != null) w.Write(data);
                }
                else if (data == null) w.Write(ulong.MaxValue);
                else
                {
                    w.Write((ulong)data.Length);
                    if (data.Length > 0) { w.Write(data.Length); w.Write(data); }
                    w.Write(0);
                }
                break;
        }
    }

    static object Number(object v)
    {
        if (v is string s && !double.TryParse(s, System.Globalization.NumberStyles.Float, Database.Inv, out _))
            throw new SqlError(8114, "Error converting data type nvarchar to numeric.");
        return v;
    }

    static decimal Pow10(int n)
    {
        decimal p = 1;
        for (int i = 0; i < n; i++) p *= 10;
        return p;
    }

    static void WriteDone(BinaryWriter w, byte token, byte status, ushort curCmd, long count)
    {
        w.Write(token); w.Write((ushort)status); w.Write(curCmd); w.Write(count);
    }

    static void WriteError(BinaryWriter w, int number, string message)
    {
        var text = Encoding.Unicode.GetBytes(message);
        var server = Encoding.Unicode.GetBytes("VALMEMEX");
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4));
        // Severity is always 16 and state always 1, and the line number sent is always 1,
        // whichever statement failed.
        w.Write(number); w.Write((byte)1); w.Write((byte)16);
        w.Write((ushort)message.Length); w.Write(text);
        w.Write((byte)(server.Length / 2)); w.Write(server);
        w.Write((byte)0);
        w.Write(1);
    }

    static byte[] Error(int number, string message, byte doneToken)
    {
        var w = Writer();
        WriteError(w, number, message);
        WriteDone(w, doneToken, DoneError, 0, 0);
        return Bytes(w);
    }

    static byte[] Done(byte token, byte status, ushort curCmd, long count)
    {
        var w = Writer();
        WriteDone(w, token, status, curCmd, count);
        return Bytes(w);
    }

    static BinaryWriter Writer() => new BinaryWriter(new MemoryStream());
    static byte[] Bytes(BinaryWriter w) => ((MemoryStream)w.BaseStream).ToArray();
}

// Reads RPC parameter values (TYPE_INFO followed by the value).
class Reader
{
    readonly byte[] b;
    public int Pos;
    public Reader(byte[] b, int pos) { this.b = b; Pos = pos; }

    public byte U8() => b[Pos++];
    public int U16() { int v = BitConverter.ToUInt16(b, Pos); Pos += 2; return v; }
    int I32() { int v = BitConverter.ToInt32(b, Pos); Pos += 4; return v; }
    public string Str(int chars) { var s = Encoding.Unicode.GetString(b, Pos, 2 * chars); Pos += 2 * chars; return s; }
    byte[] Take(int n) { var r = new byte[n]; Buffer.BlockCopy(b, Pos, r, 0, n); Pos += n; return r; }

    public object Value()
    {
        byte type = U8();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:   // INTN BITN FLTN MONEYN DATETIMN GUID
            {
                U8();
                int len = U8();
                if (len == 0) return DBNull.Value;
                var v = Take(len);
                switch (type)
                {
                    case 0x26: return len == 1 ? v[0] : len == 2 ? BitConverter.ToInt16(v) : len == 4 ? BitConverter.ToInt32(v) : BitConverter.ToInt64(v);
                    case 0x68: return v[0] != 0;
                    case 0x6D: return len == 4 ? BitConverter.ToSingle(v) : BitConverter.ToDouble(v);
                    case 0x6E: return (len == 4 ? BitConverter.ToInt32(v) : ((long)BitConverter.ToInt32(v) << 32 | BitConverter.ToUInt32(v, 4))) / 10000m;
                    case 0x24: return new Guid(v);
                    default:
                        return len == 4
                            ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(v)).AddMinutes(BitConverter.ToUInt16(v, 2))
                            : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v)).AddTicks((long)Math.Round(BitConverter.ToUInt32(v, 4) * (TimeSpan.TicksPerSecond / 300.0) / 10000) * 10000);
                }
            }
            case 0x6A: case 0x6C:   // DECIMALN NUMERICN
            {
                U8();
                U8();
                byte scale = U8();
                int len = U8();
                if (len == 0) return DBNull.Value;
                var v = Take(len);
                var m = new int[4];
                for (int i = 0; i < Math.Min(3, (len - 1) / 4); i++) m[i] = BitConverter.ToInt32(v, 1 + 4 * i);
                return new decimal(m[0], m[1], m[2], v[0] == 0, scale);
            }
            case 0x28: case 0x2A: case 0x2B:   // DATE DATETIME2 DATETIMEOFFSET
            {
                byte scale = type == 0x28 ? (byte)0 : U8();
                int len = U8();
                if (len == 0) return DBNull.Value;
                var v = Take(len);
                int timeLen = type == 0x28 ? 0 : type == 0x2A ? len - 3 : len - 5;
                long time = 0;
                for (int i = timeLen - 1; i >= 0; i--) time = time << 8 | v[i];
                for (int i = scale; i < 7; i++) time *= 10;
                int days = v[timeLen] | v[timeLen + 1] << 8 | v[timeLen + 2] << 16;
                var dt = new DateTime(1, 1, 1).AddDays(days).AddTicks(time);
                return type == 0x2B ? dt.AddMinutes(BitConverter.ToInt16(v, timeLen + 3)) : dt;
            }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:   // NVARCHAR NCHAR VARCHAR CHAR VARBINARY BINARY
            {
                int max = U16();
                if (type != 0xA5 && type != 0xAD) Pos += 5;   // collation
                byte[] data;
                if (max == 0xFFFF)
                {
                    long total = BitConverter.ToInt64(b, Pos);
                    Pos += 8;
                    if (total == -1) return DBNull.Value;
                    var ms = new MemoryStream();
                    for (int n; (n = I32()) != 0;) ms.Write(Take(n));
                    data = ms.ToArray();
                }
                else
                {
                    int len = U16();
                    if (len == 0xFFFF) return DBNull.Value;
                    data = Take(len);
                }
                if (type == 0xA5 || type == 0xAD) return data;
                return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
            }
            default: throw new NotSupportedException("0x" + type.ToString("X2"));
        }
    }
}
