/*
 * Checks TCPClient's framing both ways against a raw loopback listener. Every packet is a 4-byte
 * length that counts the 2-byte command id plus the body, then the command id, then the UTF-8
 * body. The client's events arrive from its own threads, so the test gathers them in a
 * BlockingCollection and waits up to 5 seconds for each: connect, command, then disconnect.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Protocol;
using Xunit;

namespace Game.Tests.Network
{
    public class TCPClientTests
    {
        [Fact]
        public void CommandGoesOutPackedAndTheReplyArrivesAsFields()
        {
            // Set before connecting; the reply's fields checked below come through this handler.
            TCPClient.ProcessServerCmd = TCPCmdHandler.ProcessServerCmd;
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            BlockingCollection<MUSocketConnectEventArgs> events = new BlockingCollection<MUSocketConnectEventArgs>();
            TCPClient client = new TCPClient(1);
            client.SocketConnect += (sender, e) => events.Add(e);
            client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    NetworkStream stream = server.GetStream();
                    MUSocketConnectEventArgs e;
                    Assert.True(events.TryTake(out e, 5000));
                    Assert.Equal((int)NetSocketTypes.Connect, e.NetSocketType);
                    Assert.Equal("Success", e.Error);

                    Assert.True(client.SendData(TCPOutPacket.MakeTCPOutPacket(client.OutPacketPool, "u1:n:t:5", 1503)));
                    // The 8 body bytes of "u1:n:t:5" plus the 6-byte header make 14, and the
                    // length field holds 8 + 2 = 10.
                    byte[] sent = new byte[14];
                    stream.ReadExactly(sent, 0, sent.Length);
                    Assert.Equal(10, BitConverter.ToInt32(sent, 0));
                    Assert.Equal(1503, BitConverter.ToInt16(sent, 4));
                    Assert.Equal("u1:n:t:5", Encoding.UTF8.GetString(sent, 6, 8));

                    byte[] body = Encoding.UTF8.GetBytes("-2:abc");
                    // The reply is framed the same way: "-2:abc" is 6 bytes, so the length written
                    // is 8.
                    stream.Write(BitConverter.GetBytes(body.Length + 2));
                    stream.Write(BitConverter.GetBytes((short)1612));
                    stream.Write(body);
                    Assert.True(events.TryTake(out e, 5000));
                    Assert.Equal((int)NetSocketTypes.SocketCmd, e.NetSocketType);
                    Assert.Equal(1612, e.CmdID);
                    Assert.Equal(new[] { "-2", "abc" }, e.fields);
                }
                MUSocketConnectEventArgs closed;
                // Disposing the accepted socket closes the connection from the server side. This
                // must reach the client as a Disconnect event and clear Connected.
                Assert.True(events.TryTake(out closed, 5000));
                Assert.Equal((int)NetSocketTypes.Disconnect, closed.NetSocketType);
                Assert.False(client.Connected);
            }
            finally
            {
                // Runs even when an assert fails, so no client or listener stays open for later
                // tests.
                client.Destroy();
                listener.Stop();
            }
        }
    }
}
