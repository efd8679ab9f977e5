using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AldaRix.GameEngine.Network.Protocol;

namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// One TCP connection to a login or game server, in the packet format of TCPOutPacket both
    /// ways. The connect and receive work runs on a thread of its own, and SocketConnect is
    /// raised there; its handlers queue what they do onto the main thread. Each command
    /// received goes to ProcessServerCmd, which raises it through NotifyRecvData.
    /// </summary>
    public class TCPClient
    {
        public static ProcessServerCmdHandler ProcessServerCmd;

        private TCPOutPacketPool m_OutPacketPool = new TCPOutPacketPool();
        private object m_SendLock = new object();
        private volatile Socket m_Socket;
        private volatile bool m_Connected;
        private volatile bool m_Destroyed;

        public event SocketConnectEventHandler SocketConnect;

        public Socket CurrentSocket
        {
            get { return m_Socket; }
        }

        public TCPClient(int version)
        {
            Version = version;
        }

        /// <summary>
        /// The protocol version the received commands are raised with.
        /// </summary>
        public int Version { get; private set; }

        public TCPOutPacketPool OutPacketPool
        {
            get { return m_OutPacketPool; }
        }

        public bool Connected
        {
            get { return m_Connected; }
            set { m_Connected = value; }
        }

        /// <summary>
        /// Starts connecting and returns; the result comes as a Connect event whose Error is
        /// "Success" or the failure.
        /// </summary>
        public void Connect(string ip, int port)
        {
            Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            m_Destroyed = false;
            m_Connected = false;
            m_Socket = socket;
            Thread thread = new Thread(() => Run(socket, ip, port));
            thread.IsBackground = true;
            thread.Start();
        }

        private void Run(Socket socket, string ip, int port)
        {
            try
            {
                socket.Connect(ip, port);
            }
            catch (Exception ex)
            {
                Raise(socket, SocketConnectType.Connect, ex.Message);
                socket.Close();
                return;
            }

            if (socket == m_Socket)
            {
                m_Connected = true;
            }
            Raise(socket, SocketConnectType.Connect, "Success");

            byte[] header = new byte[TCPOutPacket.HeaderSize];
            byte[] body = new byte[1024];
            while (Receive(socket, header, header.Length))
            {
                int count = BinaryPrimitives.ReadInt32LittleEndian(header) - 2;
                int cmdID = BinaryPrimitives.ReadUInt16LittleEndian(header.AsSpan(4));
                if (count < 0)
                {
                    break;
                }
                if (body.Length < count)
                {
                    body = new byte[count];
                }
                if (!Receive(socket, body, count))
                {
                    break;
                }
                if (socket != m_Socket || m_Destroyed || null == ProcessServerCmd)
                {
                    continue;
                }
                try
                {
                    ProcessServerCmd(this, cmdID, body, count);
                }
                catch (Exception ex)
                {
                    MUDebug.LogException(ex);
                }
            }

            socket.Close();
            if (socket == m_Socket)
            {
                m_Connected = false;
            }
            Raise(socket, SocketConnectType.DisConnect, "DisConnect");
        }

        private static bool Receive(Socket socket, byte[] buffer, int count)
        {
            int read = 0;
            try
            {
                while (read < count)
                {
                    int n = socket.Receive(buffer, read, count - read, SocketFlags.None);
                    if (n <= 0)
                    {
                        return false;
                    }
                    read += n;
                }
            }
            catch (SocketException)
            {
                return false;
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
            return true;
        }

        private void Raise(Socket socket, SocketConnectType type, string error)
        {
            if (socket != m_Socket)
            {
                return;
            }
            try
            {
                NotifyRecvData(new MUSocketConnectEventArgs()
                {
                    RemoteEndPoint = GetRemoteEndPoint(),
                    Error = error,
                    NetSocketType = (int)type,
                });
            }
            catch (Exception ex)
            {
                MUDebug.LogException(ex);
            }
        }

        /// <summary>
        /// Raises SocketConnect with e, unless the client was destroyed.
        /// </summary>
        public void NotifyRecvData(MUSocketConnectEventArgs e)
        {
            SocketConnectEventHandler handler = SocketConnect;
            if (!m_Destroyed && null != handler)
            {
                handler(this, e);
            }
        }

        public EndPoint GetRemoteEndPoint()
        {
            Socket socket = m_Socket;
            try
            {
                return null != socket && socket.Connected ? socket.RemoteEndPoint : null;
            }
            catch (ObjectDisposedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the packet whole and gives it back to the pool. A failing send raises SendError.
        /// </summary>
        public bool SendData(TCPOutPacket packet)
        {
            Socket socket = m_Socket;
            if (null == packet)
            {
                return false;
            }
            string error = null;
            if (null != socket && m_Connected)
            {
                try
                {
                    lock (m_SendLock)
                    {
                        socket.Send(packet.GetPacketBytes(), 0, packet.PacketDataSize, SocketFlags.None);
                    }
                }
                catch (SocketException ex)
                {
                    error = ex.Message;
                }
                catch (ObjectDisposedException ex)
                {
                    error = ex.Message;
                }
            }
            else
            {
                error = "NotConnected";
            }
            m_OutPacketPool.Push(packet);
            if (null != error && m_Connected)
            {
                Raise(socket, SocketConnectType.SendError, error);
            }
            return null == error;
        }

        /// <summary>
        /// Sends data packed by protobuf under the command id.
        /// </summary>
        public bool SendData<T>(T data, short cmdID)
        {
            byte[] bytes = DataHelperEx.ObjectToBytes<T>(data);
            return SendData(TCPOutPacket.MakeTCPOutPacket(m_OutPacketPool, bytes, 0, bytes.Length, cmdID));
        }

        /// <summary>
        /// Shuts the socket down on the side given. Once the receive side is down the connection
        /// ends and a DisConnect event follows.
        /// </summary>
        public void Disconnect(SocketShutdown how)
        {
            Socket socket = m_Socket;
            if (null == socket)
            {
                return;
            }
            try
            {
                socket.Shutdown(how);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Closes the connection without raising any more events.
        /// </summary>
        public void Destroy()
        {
            m_Destroyed = true;
            m_Connected = false;
            Socket socket = m_Socket;
            m_Socket = null;
            if (null != socket)
            {
                socket.Close();
            }
        }
    }
}
