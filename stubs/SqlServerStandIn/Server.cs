// Stand-in for Microsoft SQL Server as part 036 (File > SQL) reaches it through System.Data.SqlClient under Mono: a TDS
// listener on 127.0.0.1 that speaks only what that client sends for 036. PRELOGIN is answered without encryption, any
// LOGIN7 is accepted (LOGINACK, version 11.0, with the ENVCHANGEs of database, collation and packet size), and SQL
// batches and sp_executesql calls run on the tables of Database.cs; the answer is rows (COLMETADATA, ROW, DONE), a row
// count, or SQL Server's error token. Every text column comes back as nvarchar(max).
// Start: mono bin/SqlServerStandIn.exe [port] (1433 when none), then connect with its connection string (printed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    public class Server : IDisposable
    {
        const int cPacketSize = 4096;
        /// <summary>Latin1_General_CI_AS.</summary>
        static readonly byte[] cCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        readonly TcpListener cListener;
        readonly Database cDatabase = new Database();
        public readonly int Port;

        /// <summary>Listens on 127.0.0.1 at the port (0: a free one, then read Port).</summary>
        public Server(int pPort)
        {
            cListener = new TcpListener(IPAddress.Loopback, pPort);
            cListener.Start();
            Port = ((IPEndPoint)cListener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public string ConnectionString
        {
            get { return "Server=127.0.0.1," + Port + ";Database=poles;User Id=sa;Password=stand-in"; }
        }

        public static void Main(string[] args)
        {
            using (Server lServer = new Server(args.Length > 0 ? int.Parse(args[0]) : 1433))
            {
                Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + lServer.Port + ", connection string: " + lServer.ConnectionString + " (Enter stops)");
                if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            cListener.Stop();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient lClient = cListener.AcceptTcpClient();
                    new Thread(() => Serve(lClient)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
        }

        void Serve(TcpClient pClient)
        {
            using (pClient)
            using (NetworkStream lStream = pClient.GetStream())
            {
                try
                {
                    byte lType;
                    byte[] lMessage;
                    while ((lMessage = Read(lStream, out lType)) != null)
                    {
                        Tokens lOut = new Tokens();
                        if (lType == 0x12) PreLogin(lOut);
                        else if (lType == 0x10) Login(lMessage, lOut);
                        else Run(lType, lMessage, lOut);
                        Write(lStream, ((MemoryStream)lOut.BaseStream).ToArray());
                    }
                }
                catch (IOException) { }
            }
        }

        /// <summary>VERSION and ENCRYPTION "not supported": the client then sends its login in the clear.</summary>
        static void PreLogin(Tokens pOut)
        {
            pOut.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2 });
        }

        static void Login(byte[] pLogin, Tokens pOut)
        {
            int lAt = BitConverter.ToUInt16(pLogin, 68), lLength = BitConverter.ToUInt16(pLogin, 70);
            pOut.EnvChange(1, lLength == 0 ? "master" : Encoding.Unicode.GetString(pLogin, lAt, lLength * 2), "master");
            pOut.Write((byte)0xE3);
            pOut.Write((ushort)8);
            pOut.Write(new byte[] { 7, 5 });
            pOut.Write(cCollation);
            pOut.Write((byte)0);
            pOut.EnvChange(4, cPacketSize.ToString(), cPacketSize.ToString());
            byte[] lName = Encoding.Unicode.GetBytes("SQL Server stand-in");
            pOut.Write((byte)0xAD);
            pOut.Write((ushort)(10 + lName.Length));
            pOut.Write(new byte[] { 1, 0x74, 0, 0, 4, (byte)(lName.Length / 2) });
            pOut.Write(lName);
            pOut.Write(new byte[] { 11, 0, 0, 0 });
            pOut.Done(0, 0);
        }

        /// <summary>A SQL batch (type 1) or an sp_executesql call (type 3) with its parameters.</summary>
        void Run(byte pType, byte[] pMessage, Tokens pOut)
        {
            try
            {
                BinaryReader lReader = new BinaryReader(new MemoryStream(pMessage), Encoding.Unicode);
                lReader.ReadBytes(lReader.ReadInt32() - 4);
                Dictionary<string, object> lParameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                string lSql;
                // Only a batch (type 1) and an RPC naming procedure id 10 (sp_executesql) are run
                // here. SQL Server also runs other procedures, called by id or by name, where this
                // stub answers with error 50000.
                if (pType == 0x01) lSql = Encoding.Unicode.GetString(lReader.ReadBytes(pMessage.Length));
                else if (pType == 0x03 && lReader.ReadUInt16() == 0xFFFF && lReader.ReadUInt16() == 10)
                {
                    lReader.ReadUInt16();
                    lSql = null;
                    while (lReader.BaseStream.Position < pMessage.Length)
                    {
                        string lName = Encoding.Unicode.GetString(lReader.ReadBytes(lReader.ReadByte() * 2));
                        lReader.ReadByte();
                        object lValue = ReadValue(lReader);
                        if (lSql == null) lSql = (string)lValue;
                        else if (lName != "") lParameters[lName] = lValue;
                    }
                }
                else throw new SqlError(50000, 16, "The SQL Server stand-in runs SQL batches and sp_executesql only.");
                Database.Result lResult = cDatabase.Run(lSql, lParameters);
                if (lResult.Columns != null) pOut.Rows(lResult.Columns, lResult.Rows);
                else pOut.Done(lResult.Count < 0 ? 0 : 0x10, Math.Max(0, lResult.Count));
            }
            catch (Exception ex)
            {
                // Every failure becomes error 50000, severity 16, carrying the exception's text.
                // SQL Server reports each kind of failure under its own error number.
                pOut.Error(ex as SqlError ?? new SqlError(50000, 16, ex.Message));
            }
        }

        /// <summary>A parameter's TYPE_INFO and value, as the client sends them.</summary>
        static object ReadValue(BinaryReader pReader)
        {
            byte lType = pReader.ReadByte();
            int lLength;
            switch (lType)
            {
                case 0x24: case 0x26: case 0x68: case 0x6D:
                    pReader.ReadByte();
                    lLength = pReader.ReadByte();
                    if (lLength == 0) return null;
                    byte[] lBytes = pReader.ReadBytes(lLength);
                    if (lType == 0x24) return new Guid(lBytes);
                    if (lType == 0x68) return lBytes[0] != 0;
                    if (lType == 0x6D) return lLength == 8 ? BitConverter.ToDouble(lBytes, 0) : BitConverter.ToSingle(lBytes, 0);
                    return lLength == 8 ? BitConverter.ToInt64(lBytes, 0) : lLength == 4 ? BitConverter.ToInt32(lBytes, 0) : lLength == 2 ? BitConverter.ToInt16(lBytes, 0) : (object)lBytes[0];
                case 0x6A: case 0x6C:
                    pReader.ReadBytes(2);
                    byte lScale = pReader.ReadByte();
                    lLength = pReader.ReadByte();
                    if (lLength == 0) return null;
                    bool lNegative = pReader.ReadByte() == 0;
                    int[] lBits = new int[4];
                    Buffer.BlockCopy(pReader.ReadBytes(lLength - 1), 0, lBits, 0, Math.Min(12, lLength - 1));
                    return new decimal(lBits[0], lBits[1], lBits[2], lNegative, lScale);
                case 0xE7:
                    lLength = pReader.ReadUInt16();
                    pReader.ReadBytes(5);
                    if (lLength != 0xFFFF)
                    {
                        lLength = pReader.ReadUInt16();
                        return lLength == 0xFFFF ? null : Encoding.Unicode.GetString(pReader.ReadBytes(lLength));
                    }
                    if (pReader.ReadUInt64() == ulong.MaxValue) return null;
                    MemoryStream lText = new MemoryStream();
                    for (int lChunk; (lChunk = pReader.ReadInt32()) != 0; ) lText.Write(pReader.ReadBytes(lChunk), 0, lChunk);
                    return Encoding.Unicode.GetString(lText.ToArray());
                case 0x63:
                    pReader.ReadBytes(9);
                    lLength = pReader.ReadInt32();
                    return lLength < 0 ? null : Encoding.Unicode.GetString(pReader.ReadBytes(lLength));
                default:
                    throw new SqlError(50000, 16, "The SQL Server stand-in takes no parameter of TDS type 0x" + lType.ToString("X2") + ".");
            }
        }

        /// <summary>A whole message: its packets' bodies up to the one marked last.</summary>
        static byte[] Read(Stream pStream, out byte pType)
        {
            MemoryStream lMessage = new MemoryStream();
            byte[] lHeader = new byte[8];
            do
            {
                pType = 0;
                if (!Fill(pStream, lHeader)) return null;
                pType = lHeader[0];
                byte[] lBody = new byte[(lHeader[2] << 8 | lHeader[3]) - 8];
                if (!Fill(pStream, lBody)) return null;
                lMessage.Write(lBody, 0, lBody.Length);
            }
            while ((lHeader[1] & 1) == 0);
            return lMessage.ToArray();
        }

        static bool Fill(Stream pStream, byte[] pBuffer)
        {
            for (int lAt = 0, lRead; lAt < pBuffer.Length; lAt += lRead)
                if ((lRead = pStream.Read(pBuffer, lAt, pBuffer.Length - lAt)) == 0) return false;
            return true;
        }

        /// <summary>The answer as tabular result packets (type 4).</summary>
        static void Write(Stream pStream, byte[] pPayload)
        {
            for (int lAt = 0, lId = 1; ; lAt += cPacketSize - 8, lId++)
            {
                int lLength = Math.Min(cPacketSize - 8, pPayload.Length - lAt);
                bool lLast = lAt + lLength >= pPayload.Length;
                byte[] lPacket = new byte[lLength + 8];
                lPacket[0] = 4;
                lPacket[1] = (byte)(lLast ? 1 : 0);
                lPacket[2] = (byte)((lLength + 8) >> 8);
                lPacket[3] = (byte)(lLength + 8);
                lPacket[6] = (byte)lId;
                Buffer.BlockCopy(pPayload, lAt, lPacket, 8, lLength);
                pStream.Write(lPacket, 0, lPacket.Length);
                if (lLast) return;
            }
        }

        /// <summary>The tokens of an answer.</summary>
        class Tokens : BinaryWriter
        {
            public Tokens() : base(new MemoryStream(), Encoding.Unicode) { }

            void Text(string pText)
            {
                Write((byte)pText.Length);
                Write(Encoding.Unicode.GetBytes(pText));
            }

            public void EnvChange(byte pType, string pNew, string pOld)
            {
                Write((byte)0xE3);
                Write((ushort)(3 + 2 * (pNew.Length + pOld.Length)));
                Write(pType);
                Text(pNew);
                Text(pOld);
            }

            public void Done(int pStatus, long pCount)
            {
                Write((byte)0xFD);
                Write((ushort)pStatus);
                Write((ushort)0);
                Write(pCount);
            }

            public void Error(SqlError pError)
            {
                byte[] lMessage = Encoding.Unicode.GetBytes(pError.Message);
                Write((byte)0xAA);
                Write((ushort)(14 + lMessage.Length));
                Write(pError.Number);
                Write((byte)1);
                Write(pError.Class);
                Write((ushort)(lMessage.Length / 2));
                Write(lMessage);
                Write((ushort)0);
                Write(0);
                Done(2, 0);
            }

            public void Rows(List<Database.Column> pColumns, List<object[]> pRows)
            {
                Write((byte)0x81);
                Write((ushort)pColumns.Count);
                foreach (Database.Column lColumn in pColumns)
                {
                    // Marked nullable: the client then reads every value with its length, as the types below give it.
                    Write(0);
                    Write((ushort)1);
                    switch (lColumn.Type)
                    {
                        case "UNIQUEIDENTIFIER": Write(new byte[] { 0x24, 16 }); break;
                        case "BIT": Write(new byte[] { 0x68, 1 }); break;
                        case "INT": Write(new byte[] { 0x26, 4 }); break;
                        case "BIGINT": Write(new byte[] { 0x26, 8 }); break;
                        case "NUMERIC": Write(new byte[] { 0x6C, (byte)NumericLength(lColumn.Precision), (byte)lColumn.Precision, (byte)lColumn.Scale }); break;
                        default: Write((byte)0xE7); Write((ushort)0xFFFF); Write(cCollation); break;
                    }
                    Text(lColumn.Name);
                }
                foreach (object[] lRow in pRows)
                {
                    Write((byte)0xD1);
                    for (int i = 0; i < pColumns.Count; i++) Value(pColumns[i], lRow[i]);
                }
                Done(0x10, pRows.Count);
            }

            void Value(Database.Column pColumn, object pValue)
            {
                switch (pColumn.Type)
                {
                    case "UNIQUEIDENTIFIER": Sized(pValue == null ? null : ((Guid)pValue).ToByteArray()); break;
                    case "BIT": Sized(pValue == null ? null : new[] { (byte)((bool)pValue ? 1 : 0) }); break;
                    case "INT": Sized(pValue == null ? null : BitConverter.GetBytes((int)pValue)); break;
                    case "BIGINT": Sized(pValue == null ? null : BitConverter.GetBytes((long)pValue)); break;
                    case "NUMERIC":
                        byte[] lNumber = null;
                        if (pValue != null)
                        {
                            int[] lBits = decimal.GetBits(decimal.Truncate(Math.Abs((decimal)pValue) * Database.Power(pColumn.Scale)));
                            lNumber = new byte[NumericLength(pColumn.Precision)];
                            lNumber[0] = (byte)((decimal)pValue < 0 ? 0 : 1);
                            Buffer.BlockCopy(lBits, 0, lNumber, 1, Math.Min(12, lNumber.Length - 1));
                        }
                        Sized(lNumber);
                        break;
                    default:
                        if (pValue == null) { Write(ulong.MaxValue); break; }
                        byte[] lText = Encoding.Unicode.GetBytes((string)pValue);
                        Write((ulong)lText.Length);
                        if (lText.Length > 0) { Write(lText.Length); Write(lText); }
                        Write(0);
                        break;
                }
            }

            void Sized(byte[] pBytes)
            {
                Write((byte)(pBytes == null ? 0 : pBytes.Length));
                if (pBytes != null) Write(pBytes);
            }

            static int NumericLength(int pPrecision)
            {
                return pPrecision <= 9 ? 5 : pPrecision <= 19 ? 9 : pPrecision <= 28 ? 13 : 17;
            }
        }
    }
}
