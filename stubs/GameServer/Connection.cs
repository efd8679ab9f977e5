// Stand-in for the game's servers: one client connection to the login and game server, in the client's framing
// (TCPOutPacket: little-endian int32 length of what follows, int16 command id, body), and what the server keeps
// of the account and role that it logs on.
using System;
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;
using AldaRix.GameEngine.Network.Protocol;

namespace ServerStandIn
{
    public sealed class Connection
    {
        private readonly TcpClient m_Client;
        private readonly NetworkStream m_Stream;
        private readonly object m_SendLock = new object();

        public Connection(GameServers server, TcpClient client)
        {
            Server = server;
            m_Client = client;
            m_Stream = client.GetStream();
            Remote = client.Client.RemoteEndPoint.ToString();
        }

        public GameServers Server { get; private set; }

        public string Remote { get; private set; }

        /// <summary>
        /// The account that logged on to the game server (CMD_CS_CLIENT_COMMAND); null before.
        /// </summary>
        public string UserID;

        public string UserName;

        /// <summary>
        /// The role that began the game on this connection; -1 before.
        /// </summary>
        public int RoleID = -1;

        /// <summary>
        /// The next command, or null when the client has closed.
        /// </summary>
        public Request Receive()
        {
            byte[] header = new byte[TCPOutPacket.HeaderSize];
            if (!Read(header, header.Length))
            {
                return null;
            }
            int count = BinaryPrimitives.ReadInt32LittleEndian(header) - 2;
            if (count < 0)
            {
                return null;
            }
            int cmdId = BinaryPrimitives.ReadUInt16LittleEndian(header.AsSpan(4));
            byte[] body = new byte[count];
            if (!Read(body, count))
            {
                return null;
            }
            return new Request(cmdId, body);
        }

        private bool Read(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = m_Stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        public void Send<TCmd>(TCmd cmd, string text) where TCmd : Enum
        {
            TellMoney(Convert.ToInt32(cmd));
            Server.Log("{0} <- {1} {2}", Remote, CommandTable.NameOf(Convert.ToInt32(cmd)), text);
            Send(Convert.ToInt32(cmd), Encoding.UTF8.GetBytes(text));
        }

        public void SendProto<TCmd, T>(TCmd cmd, T data) where TCmd : Enum
        {
            TellMoney(Convert.ToInt32(cmd));
            byte[] bytes = DataHelperEx.ObjectToBytes<T>(data);
            Server.Log("{0} <- {1} {2} ({3} bytes)", Remote, CommandTable.NameOf(Convert.ToInt32(cmd)), typeof(T).Name, bytes.Length);
            Send(Convert.ToInt32(cmd), bytes);
        }

        /// <summary>
        /// The money a command has changed, told before any other answer of it.
        /// </summary>
        private void TellMoney(int cmdId)
        {
            if (cmdId != (int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_MONEYCHANGE)
            {
                Money.TellChanges(Server);
            }
        }

        private void Send(int cmdId, byte[] body)
        {
            TCPOutPacket packet = new TCPOutPacket();
            packet.PacketCmdID = (short)cmdId;
            packet.FinalWriteData(body, 0, body.Length);
            lock (m_SendLock)
            {
                // A connection whose client has gone (told of another role, as that one's client closes it) takes
                // nothing; its own loop ends on its next read.
                try
                {
                    m_Stream.Write(packet.GetPacketBytes(), 0, packet.PacketDataSize);
                }
                catch (System.IO.IOException ex)
                {
                    Server.Log("{0} <- not sent: {1}", Remote, ex.Message);
                }
                catch (ObjectDisposedException ex)
                {
                    Server.Log("{0} <- not sent: {1}", Remote, ex.Message);
                }
            }
        }

        public void Close()
        {
            m_Client.Close();
        }
    }

    /// <summary>
    /// One command received: its id and body, and the body as the colon-separated text most commands are.
    /// </summary>
    public sealed class Request
    {
        public Request(int cmdId, byte[] bytes)
        {
            CmdId = cmdId;
            Bytes = bytes;
        }

        public int CmdId { get; private set; }

        public byte[] Bytes { get; private set; }

        public string Text
        {
            get { return Encoding.UTF8.GetString(Bytes); }
        }

        /// <summary>
        /// The text for the log, or the size of a body that is not text (protobuf).
        /// </summary>
        public string Describe()
        {
            foreach (byte b in Bytes)
            {
                if (b < 0x20)
                {
                    return "(" + Bytes.Length + " bytes)";
                }
            }
            return Text;
        }

        public string[] Fields
        {
            get { return Text.Split(':'); }
        }

        /// <summary>
        /// Field i, or an empty string past the end.
        /// </summary>
        public string Field(int i)
        {
            string[] fields = Fields;
            return i < fields.Length ? fields[i] : string.Empty;
        }

        public int IntField(int i)
        {
            int value;
            return int.TryParse(Field(i), out value) ? value : -1;
        }
    }
}
