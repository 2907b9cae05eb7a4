// Stand-in for SQL Server, used only by this project's database log (stored procedure
// FSC_insertSiteLog, called from SiteLog.cs). It is NOT a database: it speaks just enough TDS
// (PRELOGIN without encryption, LOGIN7, RPC) for the SqlClient in Mono's System.Data, and appends
// each FSC_insertSiteLog call as one tab-separated line (caller, message, import) to a text file.
// Everything else (SQL batches, other procedures) gets an error reply.
// Usage: mono FSCSqlServer.exe [port=14330] [storeFile=FSC_SiteLog.txt beside the exe]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FSCSqlServer
{
    public static class Program
    {
        const int PacketSize = 4096;                  // announced to the client in LOGIN's ENVCHANGE
        const byte TabularResult = 0x04, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06,
                   Login7 = 0x10, PreLogin = 0x12;
        const ushort DoneFinal = 0x00, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;

        static string storePath;
        static readonly object storeLock = new object();

        public static int Main(string[] args)
        {
            // The default port differs from SQL Server's usual 1433, so the connection string has
            // to name this port.
            int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
            storePath = Path.GetFullPath(args.Length > 1 ? args[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FSC_SiteLog.txt"));
            // Accepts connections from this machine only, whereas SQL Server can take connections
            // over the network.
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("FSC SQL stand-in listening on 127.0.0.1:{0}, storing to {1}", port, storePath);
            Console.Out.Flush();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        // One connection: read whole messages and answer each one, until the client hangs up.
        static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    byte type;
                    byte[] msg;
                    while ((msg = ReadMessage(stream, out type)) != null)
                    {
                        byte[] reply;
                        switch (type)
                        {
                            case PreLogin: reply = PreLoginReply(); break;
                            case Login7: reply = LoginReply(msg); break;
                            case Rpc: reply = RpcReply(msg); break;
                            // Only acknowledges the attention. Nothing can be running by then,
                            // because each request is answered in full before the next one is
                            // read.
                            case Attention: reply = Done(0xFD, DoneAttn, 0, 0); break;
                            case SqlBatch:
                                reply = Concat(Error(50000, "The FSC SQL stand-in runs no SQL batches.", ""),
                                               Done(0xFD, DoneError, 0, 0));
                                break;
                            default:
                                reply = Concat(Error(50000, "Unsupported TDS message type 0x" + type.ToString("X2") + ".", ""),
                                               Done(0xFD, DoneError, 0, 0));
                                break;
                        }
                        WriteMessage(stream, reply);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("connection ended: " + ex.Message);
            }
        }

        // ---- TDS packets: 8-byte header (type, status, big-endian length, spid, id, window) ----

        static byte[] ReadMessage(Stream s, out byte type)
        {
            var data = new MemoryStream();
            type = 0;
            while (true)
            {
                byte[] header = ReadExactly(s, 8);
                if (header == null) return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = ReadExactly(s, length - 8);
                if (body == null) return null;
                data.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return data.ToArray();   // end of message
            }
        }

        static byte[] ReadExactly(Stream s, int count)
        {
            var buf = new byte[count];
            for (int done = 0; done < count; )
            {
                int n = s.Read(buf, done, count - done);
                if (n <= 0) return null;
                done += n;
            }
            return buf;
        }

        static void WriteMessage(Stream s, byte[] payload)
        {
            byte packetId = 1;
            int offset = 0;
            do
            {
                int chunk = Math.Min(PacketSize - 8, payload.Length - offset);
                bool last = offset + chunk >= payload.Length;
                var packet = new byte[chunk + 8];
                packet[0] = TabularResult;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((chunk + 8) >> 8);
                packet[3] = (byte)(chunk + 8);
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, chunk);
                s.Write(packet, 0, packet.Length);
                offset += chunk;
            } while (offset < payload.Length);
            s.Flush();
        }

        // ---- Replies ----

        // Options: VERSION 14.0, ENCRYPTION = NOT_SUP (2), INSTOPT ok, THREADID empty, MARS off.
        static byte[] PreLoginReply()
        {
            // Answers NOT_SUP for encryption whatever the client asked. A client that requires
            // encryption therefore cannot connect, unlike SQL Server set up with a certificate.
            byte[][] options = { new byte[] { 14, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 },
                                 new byte[0], new byte[] { 0 } };
            var ms = new MemoryStream();
            int dataOffset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                ms.WriteByte((byte)i);
                ms.WriteByte((byte)(dataOffset >> 8)); ms.WriteByte((byte)dataOffset);
                ms.WriteByte((byte)(options[i].Length >> 8)); ms.WriteByte((byte)options[i].Length);
                dataOffset += options[i].Length;
            }
            ms.WriteByte(0xFF);
            foreach (byte[] o in options) ms.Write(o, 0, o.Length);
            return ms.ToArray();
        }

        // Any login is accepted. The collation ENVCHANGE is needed: the client copies it into
        // every nvarchar parameter it sends.
        static byte[] LoginReply(byte[] login)
        {
            string database = "master";
            if (login.Length >= 72)
            {
                int off = BitConverter.ToUInt16(login, 68), len = BitConverter.ToUInt16(login, 70);
                // Whatever database the login names is echoed back as the current one without any
                // check that it exists. SQL Server refuses a login to a database it does not have.
                if (len > 0 && off + len * 2 <= login.Length) database = Encoding.Unicode.GetString(login, off, len * 2);
            }
            var t = new Tokens();
            t.EnvChange(1, BVarchar(database), BVarchar("master"));
            t.EnvChange(2, BVarchar("us_english"), BVarchar(""));
            t.EnvChange(7, new byte[] { 5, 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[] { 0 }); // Latin1_General_CI_AS
            t.EnvChange(4, BVarchar(PacketSize.ToString()), BVarchar("4096"));
            var ack = new MemoryStream();
            ack.WriteByte(1);                                   // interface: SQL_TSQL
            ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }, 0, 4); // TDS 7.4, big-endian
            byte[] name = BVarchar("FSC SQL stand-in");
            ack.Write(name, 0, name.Length);
            ack.Write(new byte[] { 14, 0, 0, 0 }, 0, 4);        // server version 14.0.0
            t.Token(0xAD, ack.ToArray());
            return Concat(t.ToArray(), Done(0xFD, DoneFinal, 0, 0));
        }

        static byte[] RpcReply(byte[] msg)
        {
            string proc = "?";
            try
            {
                var r = new BinaryReader(new MemoryStream(msg), Encoding.Unicode);
                r.BaseStream.Position = r.ReadUInt32();      // skip ALL_HEADERS (length includes itself)
                int nameLength = r.ReadUInt16();
                proc = nameLength == 0xFFFF ? "procedure id " + r.ReadUInt16()
                                            : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
                r.ReadUInt16();                                // option flags
                string shortName = proc.Substring(proc.LastIndexOf('.') + 1).Trim('[', ']');
                if (!shortName.Equals("FSC_insertSiteLog", StringComparison.OrdinalIgnoreCase))
                    return Concat(Error(2812, "Could not find stored procedure '" + proc + "'.", proc),
                                  Done(0xFE, DoneError, 0xE0, 0));

                var byName = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                while (r.BaseStream.Position < msg.Length && msg[r.BaseStream.Position] != 0x80
                       && msg[r.BaseStream.Position] != 0xFF)   // stop at a batch separator
                {
                    string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                    r.ReadByte();                              // status flags
                    byName[name.TrimStart('@')] = ReadValue(r);
                }
                string line = Clean(byName, "caller") + "\t" + Clean(byName, "message") + "\t" + Clean(byName, "import");
                lock (storeLock) File.AppendAllText(storePath, line + Environment.NewLine, new UTF8Encoding(false));

                var t = new Tokens();
                // The return status 0 and the row count of 1 are fixed, whatever the call
                // contained. SQL Server reports what the procedure actually did.
                t.Raw(0x79, BitConverter.GetBytes(0));        // RETURNSTATUS 0
                return Concat(t.ToArray(), Done(0xFE, DoneCount, 0xE0, 1)); // DONEPROC, 1 row
            }
            catch (Exception ex)
            {
                return Concat(Error(50000, "FSC SQL stand-in could not read the call: " + ex.Message, proc),
                              Done(0xFE, DoneError, 0xE0, 0));
            }
        }

        // The named parameter's value, with tabs and line breaks made spaces; "" when it was not sent.
        static string Clean(Dictionary<string, object> parameters, string name)
        {
            object value;
            parameters.TryGetValue(name, out value);
            return value == null ? "" : Convert.ToString(value).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        // TYPE_INFO followed by the value, for the types SqlClient uses for strings and integers.
        static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            switch (type)
            {
                case 0x30: return r.ReadByte();               // INT1
                case 0x34: return r.ReadInt16();              // INT2
                case 0x38: return r.ReadInt32();              // INT4
                case 0x7F: return r.ReadInt64();              // INT8
                case 0x26:                                     // INTN
                    r.ReadByte();
                    switch (r.ReadByte())
                    {
                        case 0: return null;
                        case 1: return r.ReadByte();
                        case 2: return r.ReadInt16();
                        case 4: return r.ReadInt32();
                        case 8: return r.ReadInt64();
                        default: throw new InvalidDataException("bad INTN length");
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF:   // NVARCHAR, NCHAR, VARCHAR, CHAR
                {
                    Encoding enc = (type == 0xE7 || type == 0xEF) ? Encoding.Unicode : Encoding.GetEncoding(28591);
                    ushort maxLength = r.ReadUInt16();
                    r.ReadBytes(5);                            // collation
                    if (maxLength != 0xFFFF)
                    {
                        ushort length = r.ReadUInt16();
                        return length == 0xFFFF ? null : enc.GetString(r.ReadBytes(length));
                    }
                    ulong total = r.ReadUInt64();              // (max) types: partially length-prefixed chunks
                    if (total == ulong.MaxValue) return null;
                    var data = new MemoryStream();
                    for (uint chunk; (chunk = r.ReadUInt32()) != 0; )
                        data.Write(r.ReadBytes((int)chunk), 0, (int)chunk);
                    return enc.GetString(data.ToArray());
                }
                default:
                    // Parameter types other than these integers and strings, such as datetime or
                    // bit, make the whole call fail with an error reply here, where SQL Server
                    // would accept them.
                    throw new InvalidDataException("unsupported parameter type 0x" + type.ToString("X2"));
            }
        }

        // ERROR token: number, state, class 16, message, server, procedure, line.
        static byte[] Error(int number, string message, string proc)
        {
            var body = new MemoryStream();
            var w = new BinaryWriter(body);
            w.Write(number); w.Write((byte)1); w.Write((byte)16);
            w.Write((ushort)message.Length); w.Write(Encoding.Unicode.GetBytes(message));
            w.Write(BVarchar("FSCSqlServer")); w.Write(BVarchar(proc)); w.Write(1);
            var t = new Tokens();
            t.Token(0xAA, body.ToArray());
            return t.ToArray();
        }

        // DONE (0xFD) / DONEPROC (0xFE): status, current command, 8-byte row count (TDS 7.2+).
        static byte[] Done(byte token, ushort status, ushort curCmd, long rowCount)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(token); w.Write(status); w.Write(curCmd); w.Write(rowCount);
            return ms.ToArray();
        }

        static byte[] BVarchar(string s)
        {
            return Concat(new[] { (byte)s.Length }, Encoding.Unicode.GetBytes(s));
        }

        static byte[] Concat(byte[] a, byte[] b)
        {
            var result = new byte[a.Length + b.Length];
            Buffer.BlockCopy(a, 0, result, 0, a.Length);
            Buffer.BlockCopy(b, 0, result, a.Length, b.Length);
            return result;
        }

        // Builds a token stream; Token() writes a token with a 2-byte length prefix.
        class Tokens
        {
            readonly MemoryStream ms = new MemoryStream();
            public void Raw(byte token, byte[] data) { ms.WriteByte(token); ms.Write(data, 0, data.Length); }
            public void Token(byte token, byte[] data)
            {
                Raw(token, Concat(BitConverter.GetBytes((ushort)data.Length), data));
            }
            public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
            {
                Token(0xE3, Concat(Concat(new[] { type }, newValue), oldValue));
            }
            public byte[] ToArray() { return ms.ToArray(); }
        }
    }
}
