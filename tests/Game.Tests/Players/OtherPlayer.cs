/*
 * OtherPlayer's constructor finds the role by name or adds it, applies any holds to it in the
 * store and connects. It then starts a background reader and goes through logon, begin game and
 * new user, waiting for each answer through Next. The reader thread is the only writer of
 * m_Received and Next its reader, so tests take commands in the order they came. Disposing closes
 * the socket, which also ends the reader's loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Protocol;
using ServerStandIn;
using Xunit;

namespace Game.Tests.Players
{
    // A second player on the servers' stand-in of a test: a plain connection speaking the client's packets, logged on
    // with an account of its own, its role begun and entered on its map; what the server sends it is kept by command.
    public sealed class OtherPlayer : IDisposable
    {
        private readonly TcpClient m_Client;
        private readonly NetworkStream m_Stream;
        /// <summary>
        /// Commands in arrival order, as pairs of command id and body; ReadLoop fills it and Next
        /// empties it.
        /// </summary>
        private readonly ConcurrentQueue<KeyValuePair<int, byte[]>> m_Received = new ConcurrentQueue<KeyValuePair<int, byte[]>>();

        public readonly Store.Role Role;

        public OtherPlayer(GameServers servers, string account, string name, Action<Store.Role> holds = null)
        {
            string uid = servers.Store.UidOf(account);
            // A role of that name from an earlier test is reused, so store changes made to it
            // persist. A new role starts at level 12, 100 to the right of the start position.
            Role = servers.Store.FindByName(servers.Settings.ServerId, name) ?? servers.Store.Add(new Store.Role
            {
                UserID = uid, ZoneID = servers.Settings.ServerId, Name = name, Level = 12, MapCode = servers.Settings.StartMapCode,
                PosX = servers.Settings.StartPosX + 100, PosY = servers.Settings.StartPosY, BagNum = 10
            });
            if (holds != null)
            {
                // Holds are applied before logon, so the begin game answer already carries them.
                servers.Store.Change(Role, holds);
            }
            m_Client = new TcpClient("127.0.0.1", servers.TcpPort);
            m_Stream = m_Client.GetStream();
            // The reader starts before the first send, so no answer arrives unread; as a
            // background thread it does not keep the process alive.
            new Thread(ReadLoop) { IsBackground = true }.Start();
            Send(TCPGameServerCmds.CMD_CS_CLIENT_COMMAND, string.Join(":", uid, account, servers.AccountToken(uid, account), 0, 20140624, 1));
            Next(TCPGameServerCmds.CMD_CS_CLIENT_COMMAND);
            Send(TCPGameServerCmds.CMD_CS_BEGINGAME, uid + ":" + Role.RoleID);
            // Begin game is answered with CMD_ROLEDATA, not with its own command id.
            Next(TCPGameServerCmds.CMD_ROLEDATA);
            Send(TCPGameServerCmds.CMD_SPR_NEWUSER, Role.RoleID + ":0");
            Next(TCPGameServerCmds.CMD_SPR_NEWUSER);
        }

        public void Send(TCPGameServerCmds cmd, string text)
        {
            Send(cmd, Encoding.UTF8.GetBytes(text));
        }

        public void Send(TCPGameServerCmds cmd, byte[] body)
        {
            TCPOutPacket packet = new TCPOutPacket();
            packet.PacketCmdID = (short)cmd;
            // The body goes into a TCPOutPacket, and only the first PacketDataSize bytes of its
            // packet are written.
            packet.FinalWriteData(body, 0, body.Length);
            m_Stream.Write(packet.GetPacketBytes(), 0, packet.PacketDataSize);
        }

        // The next command of that id the server sends (those before it of other ids are passed over).
        public byte[] Next(TCPGameServerCmds cmd, int seconds = 10)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            // Polls every 10 ms until the deadline passes.
            while (DateTime.Now < until)
            {
                KeyValuePair<int, byte[]> next;
                if (m_Received.TryDequeue(out next))
                {
                    if (next.Key == (int)cmd)
                    {
                        return next.Value;
                    }
                    // The passed-over command is not put back, so a later Next for its id will not
                    // find it.
                    continue;
                }
                Thread.Sleep(10);
            }
            // Assert.Fail throws, so the null is never returned.
            Assert.Fail("no " + cmd + " came");
            return null;
        }

        public string NextText(TCPGameServerCmds cmd)
        {
            return Encoding.UTF8.GetString(Next(cmd));
        }

        public T NextProto<T>(TCPGameServerCmds cmd)
        {
            byte[] body = Next(cmd);
            // The whole body is turned into T by DataHelperEx.
            return DataHelperEx.BytesToObject<T>(body, 0, body.Length);
        }

        private void ReadLoop()
        {
            // Any read failure, such as the socket closing on Dispose, ends the loop silently.
            try
            {
                byte[] header = new byte[6];
                while (true)
                {
                    m_Stream.ReadExactly(header, 0, 6);
                    // The length field counts the 2-byte command id, so the body is 2 bytes
                    // shorter than it.
                    byte[] body = new byte[BitConverter.ToInt32(header, 0) - 2];
                    m_Stream.ReadExactly(body, 0, body.Length);
                    // The command id is read unsigned, so ids above 32767 stay positive when
                    // matched against the enum.
                    m_Received.Enqueue(new KeyValuePair<int, byte[]>(BitConverter.ToUInt16(header, 4), body));
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            m_Client.Close();
        }
    }
}
