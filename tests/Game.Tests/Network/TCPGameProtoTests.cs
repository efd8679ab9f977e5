using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using AldaRix.Drawing;
using AldaRix.GameEngine.Network;
using ProtoBuf;
using Server.Data;
using Xunit;

namespace Game.Tests.Network
{
    // The protobuf contracts the game's connection unpacks from the server and packs for it.
    public class TCPGameProtoTests
    {
        [Fact]
        public void GameUnpacksAProtobufCommandAndPacksOneForTheServer()
        {
            // The game runs, so the connection's success, which the client takes on the main thread, is taken in this
            // test's last frame and does not mark a later test's game connected.
            global::Game.Tests.Start.GameStart.Start();
            TCPGame game = GameInstance.Game;
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            BlockingCollection<MUSocketConnectEventArgs> commands = new BlockingCollection<MUSocketConnectEventArgs>();
            SocketConnectEventHandler onCommand = (sender, e) => commands.Add(e);
            game.SocketCommand += onCommand;
            game.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    NetworkStream stream = server.GetStream();
                    MemoryStream body = new MemoryStream();
                    Serializer.Serialize(body, new SCMoveEnd { RoleID = 42, MapCode = 7, ToMapX = 100, ToMapY = -3, clientTicks = 1L << 40 });
                    stream.Write(BitConverter.GetBytes((int)body.Length + 2));
                    stream.Write(BitConverter.GetBytes((short)TCPGameServerCmds.CMD_CS_MOVE_END));
                    stream.Write(body.ToArray());
                    MUSocketConnectEventArgs e;
                    Assert.True(commands.TryTake(out e, 5000));
                    Assert.Equal((int)TCPGameServerCmds.CMD_CS_MOVE_END, e.CmdID);
                    SCMoveEnd got = Assert.IsType<SCMoveEnd>(e.objectData);
                    Assert.Equal(new long[] { 42, 7, 100, -3, 1L << 40 }, new long[] { got.RoleID, got.MapCode, got.ToMapX, got.ToMapY, got.clientTicks });

                    game.CurrentSession.PlayGame = true;
                    game.CurrentSession.RoleID = 9;
                    game.CurrentSession.roleData = new RoleData { MapCode = 5 };
                    game.SpriteMoveEnd(new Point(12, 34), 6, false);
                    byte[] header = new byte[6];
                    stream.ReadExactly(header, 0, 6);
                    Assert.Equal((short)TCPGameServerCmds.CMD_CS_MOVE_END, BitConverter.ToInt16(header, 4));
                    byte[] sent = new byte[BitConverter.ToInt32(header, 0) - 2];
                    stream.ReadExactly(sent, 0, sent.Length);
                    SCMoveEnd read = Serializer.Deserialize<SCMoveEnd>(new MemoryStream(sent));
                    Assert.Equal(new[] { 9, 5, 12, 34, 6, 0 }, new[] { read.RoleID, read.MapCode, read.ToMapX, read.ToMapY, read.ToDiection, read.NeedBroadcast });
                }
            }
            finally
            {
                UnityEngine.FrameLoop.RunFrame();
                game.SocketCommand -= onCommand;
                game.Release();
                game.ResetGameClient();
                game.GameState = TCPGame.GameStates.CLIENT_INIT;
                game.CurrentSession = new Session();
                listener.Stop();
            }
        }

        [Fact]
        public void ASoulBeastUpgradeRequestCarriesTheBeastAndTheGoodsItNames()
        {
            global::Game.Tests.Start.GameStart.Start();
            TCPGame game = GameInstance.Game;
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            game.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    NetworkStream stream = server.GetStream();
                    stream.ReadTimeout = 5000;
                    game.CurrentSession.PlayGame = true;
                    game.CMD_SOUL_BEAST_UPGRADE(3, 1L << 40);
                    byte[] header = new byte[6];
                    stream.ReadExactly(header, 0, 6);
                    byte[] sent = new byte[BitConverter.ToInt32(header, 0) - 2];
                    stream.ReadExactly(sent, 0, sent.Length);
                    SoulBeastUpgradeReqProto read = Serializer.Deserialize<SoulBeastUpgradeReqProto>(new MemoryStream(sent));
                    Assert.Equal(3, read.SoulBeastID);
                    Assert.Equal(1L << 40, read.dbid);
                }
            }
            finally
            {
                UnityEngine.FrameLoop.RunFrame();
                game.Release();
                game.ResetGameClient();
                game.GameState = TCPGame.GameStates.CLIENT_INIT;
                game.CurrentSession = new Session();
                listener.Stop();
            }
        }
    }
}
