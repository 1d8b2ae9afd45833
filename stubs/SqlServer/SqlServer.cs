// Stand-in for Microsoft SQL Server, which does not run on these machines. It listens on
// 127.0.0.1 and speaks the part of TDS 7.4 that the site's System.Data.SqlClient uses: PRELOGIN
// (no encryption), LOGIN7, SQL batches and RPC sp_executesql. Each statement runs on SQLite
// through Mono.Data.Sqlite; rows, row counts and SQLite's errors go back as TDS tokens.
// Usage: mono SqlServer.exe <port> <schema.sql> <database file>; the schema is run when the
// database file does not exist yet.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

static class SqlServer
{
    const byte PacketResult = 4, PacketBatch = 1, PacketRpc = 3, PacketAttention = 6, PacketLogin = 16, PacketPrelogin = 18;
    const byte TypeInt = 0x26, TypeFloat = 0x6D, TypeMoney = 0x6E, TypeNVarChar = 0xE7;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static SqliteConnection database;

    static void Main(string[] args)
    {
        bool create = !File.Exists(args[2]);
        database = new SqliteConnection("Data Source=" + args[2]);
        database.Open();
        if (create)
        {
            using (var command = new SqliteCommand(File.ReadAllText(args[1]), database))
            {
                command.ExecuteNonQuery();
            }
        }
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + args[0]);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    var reply = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                    switch (type)
                    {
                        case PacketPrelogin:
                            // VERSION (6 bytes at 11), ENCRYPTION (1 byte at 17: not supported), end.
                            reply.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 2 });
                            break;
                        case PacketLogin:
                            LoginAck(reply);
                            break;
                        case PacketBatch:
                            int headers = HeadersLength(message);
                            Execute(reply, Encoding.Unicode.GetString(message, headers, message.Length - headers), null);
                            Done(reply, 0xFD, 0, 0, 0);
                            break;
                        case PacketRpc:
                            Rpc(reply, message);
                            break;
                        case PacketAttention:
                            Done(reply, 0xFD, 0x20, 0, 0);
                            break;
                        default:
                            return;
                    }
                    Send(stream, ((MemoryStream)reply.BaseStream).ToArray());
                }
            }
            catch (IOException)
            {
            }
        }
    }

    static byte[] ReadMessage(Stream stream, out byte type)
    {
        var message = new MemoryStream();
        byte status;
        do
        {
            var header = ReadExactly(stream, 8);
            if (header == null)
            {
                type = 0;
                return null;
            }
            type = header[0];
            status = header[1];
            int length = ((header[2] << 8) | header[3]) - 8;
            message.Write(ReadExactly(stream, length), 0, length);
        } while ((status & 1) == 0);
        return message.ToArray();
    }

    static byte[] ReadExactly(Stream stream, int count)
    {
        var buffer = new byte[count];
        for (int read = 0, n; read < count; read += n)
        {
            if ((n = stream.Read(buffer, read, count - read)) == 0)
            {
                return null;
            }
        }
        return buffer;
    }

    static void Send(Stream stream, byte[] data)
    {
        const int chunk = 4096 - 8;
        for (int offset = 0, id = 1; offset < data.Length || offset == 0; offset += chunk, id++)
        {
            int length = Math.Min(chunk, data.Length - offset);
            bool last = offset + length >= data.Length;
            stream.Write(new byte[] { PacketResult, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, (byte)id, 0 }, 0, 8);
            stream.Write(data, offset, length);
            if (last)
            {
                break;
            }
        }
    }

    static int HeadersLength(byte[] message)
    {
        return BitConverter.ToInt32(message, 0);
    }

    static void LoginAck(BinaryWriter reply)
    {
        // Only LOGINACK, one collation ENVCHANGE and DONE go back, whereas SQL Server also sends
        // ENVCHANGE tokens for the database, language and packet size, plus informational
        // messages.
        var name = Encoding.Unicode.GetBytes("SQL Server stand-in");
        reply.Write((byte)0xAD);
        reply.Write((ushort)(10 + name.Length));
        reply.Write(new byte[] { 1, 0x74, 0, 0, 4, (byte)(name.Length / 2) });
        reply.Write(name);
        reply.Write(new byte[] { 15, 0, 0, 0 });
        // ENVCHANGE: the server's collation, which the client gives to the strings it sends.
        reply.Write(new byte[] { 0xE3, 8, 0, 7, (byte)Collation.Length });
        reply.Write(Collation);
        reply.Write((byte)0);
        Done(reply, 0xFD, 0, 0, 0);
    }

    /// <summary>
    /// RPC: sp_executesql (procedure id 10) with the statement, the parameter declarations and the
    /// parameters' values.
    /// </summary>
    static void Rpc(BinaryWriter reply, byte[] message)
    {
        var reader = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
        reader.BaseStream.Position = HeadersLength(message);
        ushort nameLength = reader.ReadUInt16();
        if (nameLength != 0xFFFF || reader.ReadUInt16() != 10)
        {
            Error(reply, "Only sp_executesql is served by this stand-in.");
            Done(reply, 0xFE, 0x02, 0, 0);
            return;
        }
        reader.ReadUInt16();
        var values = new List<KeyValuePair<string, object>>();
        while (reader.BaseStream.Position < message.Length)
        {
            var name = new string(reader.ReadChars(reader.ReadByte()));
            reader.ReadByte();
            values.Add(new KeyValuePair<string, object>(name, ReadValue(reader)));
        }
        Execute(reply, (string)values[0].Value, values.GetRange(2, values.Count - 2));
        reply.Write((byte)0x79);
        reply.Write(0);
        Done(reply, 0xFE, 0, 0, 0);
    }

    static object ReadValue(BinaryReader reader)
    {
        byte type = reader.ReadByte();
        if (type == TypeNVarChar)
        {
            reader.ReadUInt16();
            reader.ReadBytes(Collation.Length);
            ushort length = reader.ReadUInt16();
            return length == 0xFFFF ? (object)DBNull.Value : Encoding.Unicode.GetString(reader.ReadBytes(length));
        }
        if (type != TypeInt && type != TypeFloat && type != TypeMoney)
        {
            throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not served by this stand-in.");
        }
        reader.ReadByte();
        switch (reader.ReadByte())
        {
            case 0:
                return DBNull.Value;
            case 1:
                return (long)reader.ReadByte();
            case 2:
                return (long)reader.ReadInt16();
            case 4:
                return type == TypeFloat ? reader.ReadSingle() : type == TypeMoney ? reader.ReadInt32() / 10000m : (object)(long)reader.ReadInt32();
            default:
                if (type == TypeFloat)
                {
                    return reader.ReadDouble();
                }
                long value = type == TypeMoney ? ((long)reader.ReadInt32() << 32) | reader.ReadUInt32() : reader.ReadInt64();
                return type == TypeMoney ? value / 10000m : (object)value;
        }
    }

    /// <summary>
    /// Runs one request on SQLite and writes its result sets, its row count or its error, each
    /// followed by a DONE token that says more follows; the caller writes the final one.
    /// </summary>
    static void Execute(BinaryWriter reply, string sql, List<KeyValuePair<string, object>> parameters)
    {
        // T-SQL joins strings with "+", SQLite with "||": a "+" beside a string literal is a join.
        sql = Regex.Replace(sql, @"\+(?=\s*')|(?<='\s*)\+", "||");
        byte done = parameters == null ? (byte)0xFD : (byte)0xFF;
        // One connection under one lock serves every client, so requests from all connections run
        // one at a time, whereas SQL Server runs sessions side by side.
        lock (database)
        {
            try
            {
                using (var command = new SqliteCommand(sql, database))
                {
                    foreach (var parameter in parameters ?? new List<KeyValuePair<string, object>>())
                    {
                        command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                    }
                    using (var reader = command.ExecuteReader())
                    {
                        bool rows = false;
                        do
                        {
                            if (reader.FieldCount > 0)
                            {
                                rows = true;
                                Done(reply, done, 0x11, 0xC1, WriteRows(reply, reader));
                            }
                        } while (reader.NextResult());
                        if (!rows)
                        {
                            Done(reply, done, 0x11, 0, Math.Max(reader.RecordsAffected, 0));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Error(reply, e.Message);
                Done(reply, done, 0x03, 0, 0);
            }
        }
    }

    static int WriteRows(BinaryWriter reply, SqliteDataReader reader)
    {
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        // A column takes its declared type, or the type of its first value that is not null.
        var types = new byte[reader.FieldCount];
        reply.Write((byte)0x81);
        reply.Write((ushort)types.Length);
        for (int i = 0; i < types.Length; i++)
        {
            var type = reader.GetFieldType(i);
            foreach (var row in rows)
            {
                if (!(row[i] is DBNull))
                {
                    type = row[i].GetType();
                    break;
                }
            }
            // Every integer or bool column goes out as an 8-byte INTN and every other non-numeric
            // column as nvarchar(4000), whatever its declared size, unlike SQL Server, which
            // reports each column's own type and length.
            types[i] = type == typeof(decimal) ? TypeMoney
                : type == typeof(double) || type == typeof(float) ? TypeFloat
                : type == typeof(long) || type == typeof(int) || type == typeof(short) || type == typeof(byte) || type == typeof(bool) ? TypeInt
                : TypeNVarChar;
            reply.Write(0);
            reply.Write((ushort)1);
            reply.Write(types[i]);
            if (types[i] == TypeNVarChar)
            {
                reply.Write((ushort)8000);
                reply.Write(Collation);
            }
            else
            {
                reply.Write((byte)8);
            }
            reply.Write((byte)reader.GetName(i).Length);
            reply.Write(reader.GetName(i).ToCharArray());
        }
        foreach (var row in rows)
        {
            reply.Write((byte)0xD1);
            for (int i = 0; i < types.Length; i++)
            {
                if (row[i] is DBNull)
                {
                    reply.Write(types[i] == TypeNVarChar ? new byte[] { 0xFF, 0xFF } : new byte[] { 0 });
                }
                else if (types[i] == TypeNVarChar)
                {
                    var text = Convert.ToString(row[i], CultureInfo.InvariantCulture);
                    // Text past 4000 characters is cut off, whereas SQL Server returns an
                    // nvarchar(max) value whole.
                    text = text.Length > 4000 ? text.Substring(0, 4000) : text;
                    reply.Write((ushort)(text.Length * 2));
                    reply.Write(text.ToCharArray());
                }
                else
                {
                    reply.Write((byte)8);
                    if (types[i] == TypeFloat)
                    {
                        reply.Write(Convert.ToDouble(row[i], CultureInfo.InvariantCulture));
                    }
                    else if (types[i] == TypeMoney)
                    {
                        long money = (long)Math.Round(Convert.ToDecimal(row[i], CultureInfo.InvariantCulture) * 10000m);
                        reply.Write((int)(money >> 32));
                        reply.Write((uint)money);
                    }
                    else
                    {
                        reply.Write(Convert.ToInt64(row[i], CultureInfo.InvariantCulture));
                    }
                }
            }
        }
        return rows.Count;
    }

    static void Done(BinaryWriter reply, byte token, ushort status, ushort command, long count)
    {
        reply.Write(token);
        reply.Write(status);
        reply.Write(command);
        reply.Write(count);
    }

    static void Error(BinaryWriter reply, string message)
    {
        var server = "stand-in";
        reply.Write((byte)0xAA);
        reply.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
        reply.Write(50000);
        reply.Write((byte)1);
        reply.Write((byte)16);
        reply.Write((ushort)message.Length);
        reply.Write(message.ToCharArray());
        reply.Write((byte)server.Length);
        reply.Write(server.ToCharArray());
        reply.Write((byte)0);
        reply.Write(0);
    }
}
