using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Scene;
using AldaRix.UIEngine;
using Game.Tests.Start;
using ProtoBuf;
using Server.Data;
using Xunit;

namespace Game.Tests.World
{
    // Entering the world after the time check (RoleManagerUILogic.StartGameByRole) with the role data as the game
    // server delivers it, on the start map src/GameRes ships (48 by 48 cells, a rock at cells 34-37, 28-31, a
    // walled yard round 11-13, 35-37); a socket here takes what the client tells the server and answers its entry.
    public class WorldTests : IClassFixture<WorldTests.Connection>
    {
        // The socket standing for the game server while these tests run; after them the game goes back to the
        // login on a fresh connection, as the play zone's return to the login does.
        public sealed class Connection : IDisposable
        {
            public void Dispose()
            {
                if (s_Server != null)
                {
                    PlayZone.GetInstance().ReturnLogin();
                    GameInstance.Game = new TCPGame();
                    s_Server.Close();
                    s_Server = null;
                    GameStart.RunUntil(() =>
                    {
                        LoginLogic login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
                        return login != null && login.isOpen() && login.isUILoadFinish;
                    }, 300);
                }
            }
        }

        private const int RoleID = 7;

        private static TcpClient s_Server;

        // What the client sent while entering the world.
        private static List<KeyValuePair<int, byte[]>> s_EntrySent;

        private static GScene EnterWorld()
        {
            if (Global.Data.GameScene != null && Global.Data.GameScene.Leader != null)
            {
                return Global.Data.GameScene;
            }
            Assert.True(GameStart.RunUntil(() =>
            {
                LoginLogic login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
                return login != null && login.isUILoadFinish;
            }));
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            GameInstance.Game = new TCPGame();
            GameInstance.Game.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            s_Server = listener.AcceptTcpClient();
            listener.Stop();

            byte[] roleData = DataHelperEx.ObjectToBytes(new RoleData
            {
                RoleID = RoleID,
                RoleName = "Hero",
                MapCode = 1,
                PosX = 3099,
                PosY = 3001,
                RoleDirection = 2,
                Level = 1,
                NewLifeV = 100,
                NewMaxLifeV = 100,
            });
            GameInstance.Game.CurrentSession.RoleID = RoleID;
            GameInstance.Game.CurrentSession.roleData = DataHelperEx.BytesToObject<RoleData>(roleData, 0, roleData.Length);
            RoleManagerUILogic roleManager = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RoleManagerUI) as RoleManagerUILogic;
            roleManager.StartGameByRole(null, EventArgs.Empty);
            Assert.True(GameStart.RunUntil(() => Global.Data.GameScene != null && Global.Data.GameScene.Leader != null, 600));
            s_EntrySent = Sent();
            // The server's answer to CMD_SPR_NEWUSER lets the role play.
            byte[] body = Encoding.UTF8.GetBytes(RoleID.ToString());
            NetworkStream stream = s_Server.GetStream();
            stream.Write(BitConverter.GetBytes(body.Length + 2));
            stream.Write(BitConverter.GetBytes((short)TCPGameServerCmds.CMD_SPR_NEWUSER));
            stream.Write(body);
            Assert.True(GameStart.RunUntil(() => Global.Data.PlayGame, 300));
            return Global.Data.GameScene;
        }

        // The commands the client sent since the last call: id and body.
        private static List<KeyValuePair<int, byte[]>> Sent()
        {
            List<KeyValuePair<int, byte[]>> sent = new List<KeyValuePair<int, byte[]>>();
            NetworkStream stream = s_Server.GetStream();
            System.Threading.Thread.Sleep(100);
            while (s_Server.Available > 0)
            {
                byte[] header = new byte[6];
                stream.ReadExactly(header, 0, 6);
                byte[] body = new byte[BitConverter.ToInt32(header, 0) - 2];
                stream.ReadExactly(body, 0, body.Length);
                sent.Add(new KeyValuePair<int, byte[]>(BitConverter.ToUInt16(header, 4), body));
            }
            return sent;
        }

        private static T SentOnce<T>(List<KeyValuePair<int, byte[]>> sent, TCPGameServerCmds cmd)
        {
            KeyValuePair<int, byte[]> packet = Assert.Single(sent, p => p.Key == (int)cmd);
            return Serializer.Deserialize<T>(new MemoryStream(packet.Value));
        }

        private static Point Cell(GScene scene)
        {
            return scene.CurrentMapData.CentiMeter2Grid(scene.Leader.Coordinate);
        }

        // Walks to the cell of the point given on the map, as the area map's ground click does, and waits until the
        // leader stands.
        private static void WalkTo(GScene scene, Point pos)
        {
            Assert.True(scene.AutoFindRoad(1, pos));
            Assert.True(GameStart.RunUntil(() => !StoryBoard.ContainStoryBoard(RoleID), 600));
        }

        [Fact]
        public void BeginGamePutsTheLeaderOnTheMapAtTheCellOfItsRoleDataPosition()
        {
            GScene scene = EnterWorld();

            Assert.Equal(new Point(3099, 3001), scene.Leader.Coordinate);
            Assert.Equal(new Point(30, 30), Cell(scene));
            Assert.Equal(4800, scene.CurrentMapData.MapWidth);
            Assert.True(scene.CurrentMapData.OnObstructionByGrid(new Point(35, 29)));
            Assert.True(GameUIFrameLogic.GetInstance().m_MainUILogic.isOpen());
            Assert.Same(scene, PlayZone.GetInstance().scene);
            KeyValuePair<int, byte[]> newUser = Assert.Single(s_EntrySent, p => p.Key == (int)TCPGameServerCmds.CMD_SPR_NEWUSER);
            Assert.StartsWith(RoleID + ":", Encoding.UTF8.GetString(newUser.Value));
        }

        [Fact]
        public void AClickOnTheGroundWalksTheLeaderAlongTheFoundPathToThatCellAndTellsTheServer()
        {
            GScene scene = EnterWorld();
            WalkTo(scene, new Point(2000, 3000));
            Sent();
            Point from = Cell(scene);

            WalkTo(scene, new Point(1050, 2050));

            Assert.Equal(new Point(1050, 2050), scene.Leader.Coordinate);
            List<KeyValuePair<int, byte[]>> sent = Sent();
            SpriteMoveData move = SentOnce<SpriteMoveData>(sent, TCPGameServerCmds.CMD_SPR_MOVETO);
            Assert.Equal(new[] { RoleID, 1, (int)GActions.Run, 10, 20 }, new[] { move.roleID, move.mapCode, move.action, move.toX / 100, move.toY / 100 });
            Assert.Equal(new[] { from.X, from.Y }, move.pathString.GetRange(0, 2).ToArray());
            Assert.Equal(new[] { 10, 20 }, move.pathString.GetRange(move.pathString.Count - 2, 2).ToArray());
            for (int i = 2; i < move.pathString.Count; i += 2)
            {
                Assert.True(Math.Abs(move.pathString[i] - move.pathString[i - 2]) <= 1 && Math.Abs(move.pathString[i + 1] - move.pathString[i - 1]) <= 1);
            }
            SCMoveEnd end = SentOnce<SCMoveEnd>(sent, TCPGameServerCmds.CMD_CS_MOVE_END);
            Assert.Equal(new[] { RoleID, 1050, 2050 }, new[] { end.RoleID, end.ToMapX, end.ToMapY });
        }

        [Fact]
        public void AWalkToABlockedOrWalledOffCellEndsOnAnOpenCellOutsideIt()
        {
            GScene scene = EnterWorld();
            WalkTo(scene, new Point(3050, 3050));
            Sent();

            WalkTo(scene, new Point(3550, 2950));

            Point stop = Cell(scene);
            Assert.False(scene.CurrentMapData.OnObstructionByGrid(stop));
            Assert.True(stop.X >= 33 && stop.X <= 38 && stop.Y >= 27 && stop.Y <= 32 && (stop.X == 33 || stop.X == 38 || stop.Y == 27 || stop.Y == 32));
            SpriteMoveData move = SentOnce<SpriteMoveData>(Sent(), TCPGameServerCmds.CMD_SPR_MOVETO);
            for (int i = 0; i < move.pathString.Count; i += 2)
            {
                Assert.False(scene.CurrentMapData.OnObstructionByGrid(new Point(move.pathString[i], move.pathString[i + 1])));
            }

            WalkTo(scene, new Point(1250, 3650));

            stop = Cell(scene);
            Assert.False(scene.CurrentMapData.OnObstructionByGrid(stop));
            Assert.False(stop.X >= 10 && stop.X <= 14 && stop.Y >= 34 && stop.Y <= 38);
        }
    }
}
