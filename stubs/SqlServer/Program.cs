// SQL Server stand-in for CompanyAccount: not SQL Server. It speaks TDS 7.4 on a loopback port
// (no TLS) to SqlClient and runs the statements on SQLite, translating the T-SQL that the page
// writes. Usage: SqlServer <port> [script.sql ...]; each script is run first, split at GO lines.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

static class Program
{
    static string database;
    static readonly Dictionary<string, string> procedures = new(StringComparer.OrdinalIgnoreCase);

    static int Main(string[] args)
    {
        int port = int.Parse(args[0]);
        string file = Path.Combine(Path.GetTempPath(), $"sqlserver-standin-{port}.db");
        foreach (string old in new[] { file, file + "-wal", file + "-shm" }) File.Delete(old);
        database = $"Data Source={file};Pooling=False";
        using (SqliteConnection setup = Open())
        {
            new SqliteCommand("PRAGMA journal_mode=WAL", setup).ExecuteNonQuery();
            foreach (string script in args.Skip(1))
                foreach (string batch in Regex.Split(File.ReadAllText(script), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (batch.Trim() == "") continue;
                    try { Run(setup, batch, new Dictionary<string, object>(), out _); }
                    catch (SqliteException ex) { Console.Error.WriteLine($"{script}: {ex.Message}"); return 1; }
                }
        }
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static SqliteConnection Open()
    {
        SqliteConnection con = new SqliteConnection(database);
        con.Open();
        // SQL Server's default collation: case-insensitive, trailing spaces ignored.
        con.CreateCollation("SQLSRV", (x, y) => string.Compare(x.TrimEnd(' '), y.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
        con.CreateFunction("getdate", () => Text(DateTime.Now), isDeterministic: false);
        con.CreateFunction("convert", (string type, string value, long style) => Convert(type, value, style));
        con.CreateFunction("datediff", (string part, string start, string end) =>
        {
            // Only the day datepart is handled and any other throws, whereas SQL Server's DATEDIFF
            // takes many dateparts; both count calendar-day boundaries crossed.
            if (!Regex.IsMatch(part, "^(dd|d|day)$", RegexOptions.IgnoreCase)) throw new NotSupportedException("datediff " + part);
            if (start == null || end == null) return (long?)null;
            return (long)(Parse(end).Date - Parse(start).Date).TotalDays;
        });
        return con;
    }

    static string Convert(string type, string value, long style)
    {
        // Only CONVERT to datetime with style 103 is handled and anything else throws, while SQL
        // Server accepts many target types and styles.
        if (!type.Equals("datetime", StringComparison.OrdinalIgnoreCase) || style != 103) throw new NotSupportedException($"convert({type}, …, {style})");
        return value == null ? null : Text(DateTime.ParseExact(value.Trim(), "d/M/yyyy", CultureInfo.InvariantCulture));
    }

    static string Text(DateTime value) => value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
    static DateTime Parse(string value) => DateTime.Parse(value, CultureInfo.InvariantCulture);

    // The T-SQL of the page on SQLite: '+' beside a string literal joins strings, the first
    // argument of datediff and convert is a name, and character columns take SQL Server's collation.
    static string Translate(string sql)
    {
        string[] parts = Regex.Split(sql, "('(?:[^']|'')*')");
        for (int i = 0; i < parts.Length; i += 2)
        {
            if (i > 0) parts[i] = Regex.Replace(parts[i], @"^\s*\+", "||");
            if (i < parts.Length - 1) parts[i] = Regex.Replace(parts[i], @"\+\s*$", "||");
            parts[i] = Regex.Replace(parts[i], @"\b(datediff|convert)\s*\(\s*(\w+)\s*,", "$1('$2',", RegexOptions.IgnoreCase);
            parts[i] = Regex.Replace(parts[i], @"\b(n?(?:var)?char\s*\(\s*\d+\s*\))", "$1 COLLATE SQLSRV", RegexOptions.IgnoreCase);
        }
        return string.Concat(parts);
    }

    class Result
    {
        public List<string> Names = new();
        public List<byte> Types = new();
        public List<object[]> Rows = new();
    }

    // Runs one batch; returns its result sets and the rows that it changed (-1 when none were written).
    static List<Result> Run(SqliteConnection con, string sql, Dictionary<string, object> parameters, out int changed)
    {
        Match proc = Regex.Match(sql, @"^\s*CREATE\s+PROC(?:EDURE)?\s+(?:dbo\.)?(\w+)[\s\S]*?\bAS\s+(?:BEGIN\b([\s\S]*)\bEND\s*$|([\s\S]*))", RegexOptions.IgnoreCase);
        if (proc.Success)
        {
            changed = -1;
            procedures[proc.Groups[1].Value] = proc.Groups[2].Success ? proc.Groups[2].Value : proc.Groups[3].Value;
            return new List<Result>();
        }
        SqliteCommand cmd = new SqliteCommand(Translate(sql), con);
        foreach (var p in parameters) cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
        List<Result> results = new List<Result>();
        using (SqliteDataReader reader = cmd.ExecuteReader())
        {
            do
            {
                if (reader.FieldCount == 0) continue;
                Result result = new Result();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    result.Names.Add(reader.GetName(i));
                    result.Types.Add(TypeOf(reader.GetDataTypeName(i)));
                }
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    result.Rows.Add(row);
                }
                results.Add(result);
            } while (reader.NextResult());
            changed = reader.RecordsAffected;
        }
        return results;
    }

    const byte IntN = 0x26, DateTimeN = 0x6F, NVarChar = 0xE7;

    // A column's TDS type: from its declared type, or for an expression the type of its first value.
    static byte TypeOf(string declared)
    {
        declared = declared.ToLowerInvariant();
        // Columns go out as int, datetime or nvarchar only, so bit, decimal or float values arrive
        // as text, unlike SQL Server, which sends each with its own type.
        if (declared.Contains("date")) return DateTimeN;
        return declared.Contains("int") ? IntN : NVarChar;
    }

    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS

    class Connection
    {
        public NetworkStream Net;
        public SqliteConnection Db;
        public bool InTransaction;
        public long TransactionID;
        public int PacketSize = 4096;
    }

    static void Serve(TcpClient client)
    {
        Connection c = new Connection { Net = client.GetStream() };
        try
        {
            while (ReadMessage(c.Net, out byte type, out byte status) is byte[] message)
            {
                // On the reset-connection flag this only rolls back an open transaction, whereas
                // SQL Server also resets the rest of the session's state.
                if ((status & 0x08) != 0 && c.InTransaction) EndTransaction(c, "ROLLBACK", new Writer());
                Writer w = new Writer();
                switch (type)
                {
                    case 0x12: PreLogin(w); break;
                    case 0x10: Login(c, message, w); break;
                    case 0x01: Batch(c, Encoding.Unicode.GetString(message, Headers(message), message.Length - Headers(message)), w); break;
                    case 0x03: Rpc(c, message, w); break;
                    case 0x0E: TransactionRequest(c, message, w); break;
                    // Other message types, such as attention, throw here, which is logged and
                    // closes the connection; SQL Server handles them.
                    default: throw new NotSupportedException($"TDS message type {type}");
                }
                Send(c, w.ToArray());
            }
        }
        catch (Exception ex) when (ex is IOException || ex is SocketException) { }
        catch (Exception ex) { Console.Error.WriteLine(ex); }
        finally { c.Db?.Dispose(); client.Close(); }
    }

    static byte[] ReadMessage(Stream s, out byte type, out byte status)
    {
        MemoryStream message = new MemoryStream();
        type = status = 0;
        byte[] header = new byte[8];
        bool first = true;
        while (true)
        {
            if (s.ReadAtLeast(header, 8, false) < 8) return null;
            if (first) { type = header[0]; status = header[1]; first = false; }
            byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
            s.ReadExactly(body);
            message.Write(body);
            if ((header[1] & 0x01) != 0) return message.ToArray();
        }
    }

    static void Send(Connection c, byte[] payload)
    {
        int offset = 0, packet = 1, chunk = c.PacketSize - 8;
        do
        {
            int n = Math.Min(chunk, payload.Length - offset);
            bool last = offset + n == payload.Length;
            int length = n + 8;
            c.Net.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)(length >> 8), (byte)length, 0, 0, (byte)packet++, 0 });
            c.Net.Write(payload, offset, n);
            offset += n;
        } while (offset < payload.Length);
    }

    static void PreLogin(Writer w)
    {
        // Options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then their data.
        byte[][] data = { new byte[] { 16, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        int offset = data.Length * 5 + 1;
        for (int i = 0; i < data.Length; i++)
        {
            w.U8((byte)i); w.U8((byte)(offset >> 8)); w.U8((byte)offset); w.U8(0); w.U8((byte)data[i].Length);
            offset += data[i].Length;
        }
        w.U8(0xFF);
        foreach (byte[] d in data) w.Bytes(d);
    }

    static void Login(Connection c, byte[] m, Writer w)
    {
        c.PacketSize = Math.Clamp(BitConverter.ToInt32(m, 8), 512, 32767);
        int at = BitConverter.ToUInt16(m, 68), length = BitConverter.ToUInt16(m, 70);
        // The database name is only echoed back, every connection opens the same SQLite file, and
        // no user name or password is checked, unlike SQL Server.
        string name = length > 0 ? Encoding.Unicode.GetString(m, at, length * 2) : "master";
        c.Db = Open();
        w.EnvChange(1, w.BVarChar(name), w.BVarChar("master"));
        w.EnvChange(7, w.BVarByte(Collation), w.BVarByte(new byte[0]));
        w.EnvChange(4, w.BVarChar(c.PacketSize.ToString()), w.BVarChar("4096"));
        Writer ack = new Writer();
        ack.U8(1); ack.Bytes(new byte[] { 0x74, 0, 0, 0x04 }); ack.Bytes(ack.BVarChar("SQL Server stand-in")); ack.Bytes(new byte[] { 16, 0, 0, 0 });
        w.U8(0xAD); w.U16(ack.Length); w.Bytes(ack.ToArray());
        w.Done(0xFD, 0, 0, 0);
    }

    // The ALL_HEADERS block that starts a batch, an RPC or a transaction request: its length.
    static int Headers(byte[] m) => BitConverter.ToInt32(m, 0);

    static void Batch(Connection c, string sql, Writer w) => Execute(c, sql, new Dictionary<string, object>(), w, false);

    static void Rpc(Connection c, byte[] m, Writer w)
    {
        BinaryReader r = new BinaryReader(new MemoryStream(m));
        r.BaseStream.Position = Headers(m);
        int nameLength = r.ReadUInt16();
        // Of the numbered procedure IDs only 10, sp_executesql, is known; any other leaves the
        // name null and ends in the could-not-find error, where SQL Server runs procedures such as
        // sp_prepare.
        string name = nameLength == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : null) : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
        r.ReadUInt16(); // option flags
        List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
        while (r.BaseStream.Position < m.Length)
        {
            string parameter = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            r.ReadByte(); // status flags
            values.Add(new KeyValuePair<string, object>(parameter, ReadValue(r)));
        }
        name = name?.Split('.').Last();
        string sql;
        if ("sp_executesql".Equals(name, StringComparison.OrdinalIgnoreCase))
        {
            sql = (string)values[0].Value;
            values.RemoveRange(0, 2);
        }
        else if (name == null || !procedures.TryGetValue(name, out sql))
        {
            w.Error(2812, 16, $"Could not find stored procedure '{name}'.");
            w.Done(0xFE, 0x02, 0, 0);
            return;
        }
        Execute(c, sql, values.ToDictionary(v => v.Key, v => v.Value), w, true);
    }

    static object ReadValue(BinaryReader r)
    {
        byte type = r.ReadByte();
        switch (type)
        {
            case 0x26: // INTN
            {
                r.ReadByte();
                int n = r.ReadByte();
                return n == 0 ? null : n == 1 ? r.ReadByte() : n == 2 ? r.ReadInt16() : n == 4 ? r.ReadInt32() : (object)r.ReadInt64();
            }
            case 0x6F: // DATETIMN
            {
                r.ReadByte();
                int n = r.ReadByte();
                if (n == 0) return null;
                return Text(new DateTime(1900, 1, 1).AddDays(r.ReadInt32()).AddMilliseconds(Math.Round(r.ReadUInt32() * 10 / 3.0)));
            }
            case 0xE7: case 0xA7: // NVARCHAR, VARCHAR
            {
                int max = r.ReadUInt16();
                r.ReadBytes(5);
                // Parameters declared as (max), and any type other than int, datetime, nvarchar or
                // varchar, are rejected, though SQL Server accepts them.
                if (max == 0xFFFF) throw new NotSupportedException("(max) parameters");
                int n = r.ReadUInt16();
                if (n == 0xFFFF) return null;
                byte[] bytes = r.ReadBytes(n);
                return (type == 0xE7 ? Encoding.Unicode : Encoding.Latin1).GetString(bytes);
            }
            default: throw new NotSupportedException($"parameter type 0x{type:X2}");
        }
    }

    static void Execute(Connection c, string sql, Dictionary<string, object> parameters, Writer w, bool rpc)
    {
        byte done = rpc ? (byte)0xFF : (byte)0xFD;
        try
        {
            List<Result> results = Run(c.Db, sql, parameters, out int changed);
            foreach (Result result in results)
            {
                w.Result(result);
                w.Done(done, 0x11, 0xC1, result.Rows.Count);
            }
            // The rows changed by the whole batch go out in one DONE token, where SQL Server
            // reports a count for each statement.
            if (changed >= 0) w.Done(done, (ushort)(rpc ? 0x11 : 0x10), 0xC5, changed);
            else if (!rpc) w.Done(0xFD, 0, 0, 0);
        }
        catch (Exception ex)
        {
            int code = (ex as SqliteException)?.SqliteExtendedErrorCode ?? 0;
            bool key = code == 1555 || code == 2067; // PRIMARY KEY, UNIQUE
            // Only key violations map to SQL Server's error 2627; every other failure is sent as
            // error 50000 with SQLite's own message.
            w.Error(key ? 2627 : 50000, key ? (byte)14 : (byte)16, key ? "Violation of PRIMARY KEY constraint. Cannot insert duplicate key. " + ex.Message : ex.Message);
            w.Done(done, 0x02, 0, 0);
        }
        if (rpc)
        {
            // The return status is always 0, whatever the procedure does.
            w.U8(0x79); w.U32(0);
            w.Done(0xFE, 0, 0, 0);
        }
    }

    static void TransactionRequest(Connection c, byte[] m, Writer w)
    {
        int request = BitConverter.ToUInt16(m, Headers(m));
        if (request == 5)
        {
            new SqliteCommand("BEGIN", c.Db).ExecuteNonQuery();
            c.InTransaction = true;
            c.TransactionID++;
            w.EnvChange(8, w.BVarByte(BitConverter.GetBytes(c.TransactionID)), w.BVarByte(new byte[0]));
        }
        else if (request == 7 || request == 8)
        {
            if (c.InTransaction) EndTransaction(c, request == 7 ? "COMMIT" : "ROLLBACK", w);
        }
        else throw new NotSupportedException($"transaction request {request}");
        w.Done(0xFD, 0, 0, 0);
    }

    static void EndTransaction(Connection c, string how, Writer w)
    {
        new SqliteCommand(how, c.Db).ExecuteNonQuery();
        c.InTransaction = false;
        w.EnvChange(how == "COMMIT" ? (byte)9 : (byte)10, w.BVarByte(new byte[0]), w.BVarByte(BitConverter.GetBytes(c.TransactionID)));
    }

    class Writer
    {
        readonly MemoryStream s = new MemoryStream();
        public int Length => (int)s.Length;
        public byte[] ToArray() => s.ToArray();
        public void U8(byte v) => s.WriteByte(v);
        public void U16(int v) => Bytes(BitConverter.GetBytes((ushort)v));
        public void U32(int v) => Bytes(BitConverter.GetBytes(v));
        public void Bytes(byte[] v) => s.Write(v);
        public byte[] BVarChar(string v) => new[] { (byte)v.Length }.Concat(Encoding.Unicode.GetBytes(v)).ToArray();
        public byte[] BVarByte(byte[] v) => new[] { (byte)v.Length }.Concat(v).ToArray();
        public void UsVarChar(string v) { U16(v.Length); Bytes(Encoding.Unicode.GetBytes(v)); }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            U8(0xE3); U16(1 + newValue.Length + oldValue.Length); U8(type); Bytes(newValue); Bytes(oldValue);
        }

        public void Done(byte token, ushort status, ushort command, long count)
        {
            U8(token); U16(status); U16(command); Bytes(BitConverter.GetBytes(count));
        }

        public void Error(int number, byte severity, string message)
        {
            Writer e = new Writer();
            e.U32(number); e.U8(1); e.U8(severity); e.UsVarChar(message); e.Bytes(e.BVarChar("standin")); e.Bytes(e.BVarChar("")); e.U32(1);
            U8(0xAA); U16(e.Length); Bytes(e.ToArray());
        }

        public void Result(Result result)
        {
            U8(0x81); U16(result.Names.Count);
            for (int i = 0; i < result.Names.Count; i++)
            {
                U32(0); U16(0x0001); U8(result.Types[i]);
                if (result.Types[i] == NVarChar) { U16(8000); Bytes(Collation); }
                else U8(result.Types[i] == IntN ? (byte)4 : (byte)8);
                Bytes(BVarChar(result.Names[i]));
            }
            foreach (object[] row in result.Rows)
            {
                U8(0xD1);
                for (int i = 0; i < row.Length; i++) Value(result.Types[i], row[i]);
            }
        }

        void Value(byte type, object v)
        {
            if (v == DBNull.Value) { if (type == NVarChar) U16(0xFFFF); else U8(0); return; }
            switch (type)
            {
                case IntN: U8(4); U32(System.Convert.ToInt32(v, CultureInfo.InvariantCulture)); break;
                case DateTimeN:
                    DateTime d = Parse(System.Convert.ToString(v, CultureInfo.InvariantCulture));
                    U8(8); U32((d.Date - new DateTime(1900, 1, 1)).Days); U32((int)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                default:
                    byte[] text = Encoding.Unicode.GetBytes(System.Convert.ToString(v, CultureInfo.InvariantCulture));
                    U16(text.Length); Bytes(text);
                    break;
            }
        }
    }
}
