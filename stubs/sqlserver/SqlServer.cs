// Stand-in for the SQL Server that holds database velnetra, which can't be had here: it listens on
// 127.0.0.1:1433, speaks enough TDS 7.4 for Mono's SqlClient (any login is accepted) and runs, on tables
// kept in memory and created from the schema file given as its argument, the two kinds of statement that
// FriendlyLinks.aspx sends: "select * from T where C=@p" and "insert into T (C, ...) values (@p, ...)".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

class SqlServer
{
    class Table
    {
        public List<string> Columns = new List<string>();
        public List<string[]> Rows = new List<string[]>();
    }

    static readonly Dictionary<string, Table> tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General_CI_AS

    static void Main(string[] args)
    {
        string schema = Regex.Replace(File.ReadAllText(args[0]), "--.*", "");
        foreach (Match m in Regex.Matches(schema, @"create\s+table\s+(\w+)\s*\((.*?)\)\s*;", RegexOptions.IgnoreCase | RegexOptions.Singleline))
        {
            Table table = new Table();
            foreach (string column in Regex.Split(m.Groups[2].Value, @",(?![^(]*\))"))
                table.Columns.Add(Regex.Match(column, @"\w+").Value);
            tables[m.Groups[1].Value] = table;
        }
        TcpListener listener = new TcpListener(IPAddress.Loopback, 1433);
        listener.Start();
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)).Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = Receive(stream, out type)) != null)
                {
                    MemoryStream answer = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(answer, Encoding.Unicode);
                    if (type == 0x12) // PRELOGIN: VERSION and ENCRYPTION = not supported
                        w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 0x02 });
                    else if (type == 0x10) // LOGIN7: ENVCHANGE collation, LOGINACK, DONE
                    {
                        w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7); w.Write((byte)5); w.Write(Collation); w.Write((byte)0);
                        string name = "SqlServer stand-in";
                        w.Write((byte)0xAD); w.Write((ushort)(10 + 2 * name.Length)); w.Write((byte)1);
                        w.Write(new byte[] { 0x74, 0, 0, 0x04 }); WriteName(w, name); w.Write(new byte[] { 11, 0, 0, 0 });
                        WriteDone(w, 0, 0, 0);
                    }
                    else if (type == 0x03)
                        Execute(message, w);
                    else
                        return;
                    Send(stream, answer.ToArray());
                }
            }
            catch (Exception e)
            {
                // Any failure, such as an unknown table or an unsupported statement, is logged
                // here and ends the connection, whereas SQL Server would send an ERROR token and
                // keep the session open.
                Console.Error.WriteLine(e.Message);
            }
        }
    }

    // one whole message, from as many packets as it takes; null when the client has gone
    static byte[] Receive(Stream stream, out byte type)
    {
        MemoryStream message = new MemoryStream();
        byte[] header = new byte[8];
        type = 0;
        do
        {
            if (!ReadFully(stream, header)) return null;
            type = header[0];
            byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadFully(stream, data)) return null;
            message.Write(data, 0, data.Length);
        } while ((header[1] & 0x01) == 0);
        return message.ToArray();
    }

    static bool ReadFully(Stream stream, byte[] buffer)
    {
        for (int read = 0, n; read < buffer.Length; read += n)
            if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
        return true;
    }

    static void Send(Stream stream, byte[] message)
    {
        int offset = 0;
        byte packetId = 1;
        do
        {
            int length = Math.Min(4088, message.Length - offset);
            bool last = offset + length == message.Length;
            stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packetId++, 0 }, 0, 8);
            stream.Write(message, offset, length);
            offset += length;
        } while (offset < message.Length);
    }

    // RPC of sp_executesql: the statement, its declarations, then the named NVARCHAR parameters
    static void Execute(byte[] message, BinaryWriter w)
    {
        BinaryReader r = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
        r.BaseStream.Position = r.ReadInt32(); // ALL_HEADERS
        ushort procName = r.ReadUInt16();
        if (procName == 0xFFFF) r.ReadUInt16(); else r.ReadBytes(2 * procName);
        r.ReadUInt16(); // option flags
        List<string> nameless = new List<string>();
        Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        while (r.BaseStream.Position < message.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(2 * r.ReadByte()));
            r.ReadByte(); // status
            if (r.ReadByte() != 0xE7) throw new NotSupportedException("only NVARCHAR parameters");
            r.ReadUInt16(); r.ReadBytes(5); // maximum length, collation
            ushort length = r.ReadUInt16();
            string value = length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
            if (name == "") nameless.Add(value); else parameters[name] = value;
        }
        string sql = nameless[0].Trim();
        Match select = Regex.Match(sql, @"^select\s+\*\s+from\s+(\w+)\s+where\s+(\w+)\s*=\s*(@\w+)$", RegexOptions.IgnoreCase);
        Match insert = Regex.Match(sql, @"^insert\s+into\s+(\w+)\s*\(([^)]*)\)\s*values\s*\(([^)]*)\)$", RegexOptions.IgnoreCase);
        lock (tables)
        {
            if (select.Success)
            {
                Table table = tables[select.Groups[1].Value];
                int column = IndexOf(table, select.Groups[2].Value);
                string wanted = parameters[select.Groups[3].Value];
                w.Write((byte)0x81); w.Write((ushort)table.Columns.Count);
                foreach (string name in table.Columns)
                {
                    // Every column is described as NVARCHAR with an 8000-byte maximum, whatever
                    // type the schema declares, whereas SQL Server reports each column's declared
                    // type.
                    w.Write(0); w.Write((ushort)1); w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(Collation);
                    WriteName(w, name);
                }
                int count = 0;
                foreach (string[] row in table.Rows)
                {
                    if (!SqlEquals(row[column], wanted)) continue;
                    w.Write((byte)0xD1);
                    foreach (string value in row)
                    {
                        if (value == null) { w.Write((ushort)0xFFFF); continue; }
                        w.Write((ushort)(2 * value.Length)); w.Write(Encoding.Unicode.GetBytes(value));
                    }
                    count++;
                }
                WriteDone(w, 0x10, 0xC1, count);
            }
            else if (insert.Success)
            {
                Table table = tables[insert.Groups[1].Value];
                string[] columns = insert.Groups[2].Value.Split(',');
                string[] values = insert.Groups[3].Value.Split(',');
                string[] row = new string[table.Columns.Count];
                // Columns left out of the insert stay null, and the schema's defaults, identity
                // values and constraints are not applied as SQL Server would apply them.
                for (int i = 0; i < columns.Length; i++)
                    row[IndexOf(table, columns[i].Trim())] = parameters[values[i].Trim()];
                table.Rows.Add(row);
                WriteDone(w, 0x10, 0xC3, 1);
            }
            else
                throw new NotSupportedException("statement not supported by this stand-in: " + sql);
        }
    }

    static int IndexOf(Table table, string column)
    {
        return table.Columns.FindIndex(c => c.Equals(column, StringComparison.OrdinalIgnoreCase));
    }

    // as SQL Server's default collation compares: without regard to case or trailing spaces
    static bool SqlEquals(string a, string b)
    {
        return a != null && b != null && a.TrimEnd(' ').Equals(b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase);
    }

    static void WriteName(BinaryWriter w, string name)
    {
        w.Write((byte)name.Length); w.Write(Encoding.Unicode.GetBytes(name));
    }

    static void WriteDone(BinaryWriter w, ushort status, ushort command, long rows)
    {
        w.Write((byte)0xFD); w.Write(status); w.Write(command); w.Write(rows);
    }
}
