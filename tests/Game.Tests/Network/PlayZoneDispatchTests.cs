using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using AldaRix.GameEngine.Network;
using ProtoBuf;
using Server.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests.Network
{
    // The server's replies once the world starts: the play zone takes the connection's commands and
    // hands each to the handler registered for it.
    public class PlayZoneDispatchTests
    {
        [Fact]
        public void TeamMatchReplyReachesTeamUIManager()
        {
            using (World world = new World())
            {
                world.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AUTO_MATCH_ROLE, "7:1:23:2");
                Assert.True(world.RunUntil(() => TeamUIManager.CurTeamTarget == 23));
                Assert.Equal(TeamUIManager.NewTeamAutoMatchState.Matching, TeamUIManager.MatchState);
            }
        }

        [Fact]
        public void GoodsChangeArrivesUnpackedAndChangesTheLeadersGoods()
        {
            using (World world = new World())
            {
                GoodsData goods = new GoodsData { Id = 100, GoodsID = 1001, GCount = 5, Site = 0 };
                GameInstance.Game.CurrentSession.roleData = new RoleData { RoleID = 9, GoodsDataList = new List<GoodsData> { goods } };

                world.Send(TCPGameServerCmds.CMD_SPR_GOODSCHANGE, new SCModGoods { RoleID = 9, ID = 100, GoodsID = 1001, GCount = 3, BagIndex = 4 });
                Assert.True(world.RunUntil(() => goods.GCount == 3));
                Assert.Equal(4, goods.BagIndex);

                world.Send(TCPGameServerCmds.CMD_SPR_GOODSCHANGE, new SCModGoods { RoleID = 9, ID = 100, GoodsID = 1001, GCount = 0 });
                Assert.True(world.RunUntil(() => GameInstance.Game.CurrentSession.roleData.GoodsDataList.Count == 0));
            }
        }

        [Fact]
        public void PropertiesTheServerTellsBecomeTheLeadersProperties()
        {
            using (World world = new World())
            {
                AldaRix.GameEngine.Logic.Global.Data.CurrentPropData = null;
                try
                {
                    world.Send(TCPGameServerCmds.CMD_SPR_EQUIPPROPS, new EquipPropsData { Strength = 17, Dexterity = 4, DicProperty = new Dictionary<int, double> { { 13, 500 } } });
                    Assert.True(world.RunUntil(() => AldaRix.GameEngine.Logic.Global.Data.CurrentPropData != null));
                    Assert.Equal(17, AldaRix.GameEngine.Logic.Global.GetCurrentRoleProp(1, 0));
                    Assert.Equal(4, AldaRix.GameEngine.Logic.Global.GetCurrentRoleProp(1, 2));
                }
                finally
                {
                    AldaRix.GameEngine.Logic.Global.Data.CurrentPropData = null;
                }
            }
        }

        [Fact]
        public void FriendsListReplyFillsTheFriendsWindowWithTheFriendsOnly()
        {
            using (World world = new World())
            {
                GameInstance.Game.CurrentSession.roleData = new RoleData { RoleID = 9, Level = 10, GoodsDataList = new List<GoodsData>() };
                // The list an earlier world left is not this one's.
                AldaRix.GameEngine.Logic.Global.Data.FriendDataList = null;
                // The list as the server names its parts: friends as the add request names them, an enemy, a blocked role.
                world.Send(TCPGameServerCmds.CMD_SPR_QUERYFRIENDS, new List<FriendData>
                {
                    new FriendData { DbID = 1, OtherRoleID = 11, OtherRoleName = "Mira", FriendType = (int)FriendType.Friends },
                    new FriendData { DbID = 2, OtherRoleID = 12, OtherRoleName = "Toren", FriendType = (int)FriendType.FRT_FRIEND },
                    new FriendData { DbID = 3, OtherRoleID = 13, OtherRoleName = "Vex", FriendType = (int)FriendType.Enemy },
                    new FriendData { DbID = 4, OtherRoleID = 14, OtherRoleName = "Nox", FriendType = (int)FriendType.Shield },
                });
                Assert.True(world.RunUntil(() => AldaRix.GameEngine.Logic.Global.Data.FriendDataList != null));

                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_FriendUIFriends, true);
                try
                {
                    AldaRix.UIEngine.SelroRel window = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_FriendUIFriends);
                    Assert.True(world.RunUntil(() => window.isUILoadFinish));
                    Transform grid = window.aTmUIPanel.GetComponentsInChildren<UIGrid>(true).First(g => g.name == "ItemGrid").transform;
                    string[] names = Enumerable.Range(0, grid.childCount).Select(grid.GetChild).Where(t => t.gameObject.activeSelf)
                        .Select(t => t.GetComponentsInChildren<UILabel>(true).First(l => l.name == "Name").text).ToArray();
                    Assert.Equal(new[] { "Mira", "Toren" }, names.OrderBy(n => n).ToArray());
                }
                finally
                {
                    TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_FriendUIFriends, false);
                    AldaRix.GameEngine.Logic.Global.Data.FriendDataList = null;
                }
            }
        }

        [Fact]
        public void WindowReceivesItsRepliesOnlyWhileOpen()
        {
            using (World world = new World())
            {
                // A window closed is made anew in its type's place as its own class: the game's sign-in window goes
                // back there after.
                AldaRix.UIEngine.SelroRel signIn = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_FuLiMeiRi);
                SignInWindow window = new SignInWindow();
                try
                {
                    window.Open();
                    world.Send(TCPGameServerCmds.CMD_SPR_SIGN_INFO, "0:1:3");
                    Assert.True(world.RunUntil(() => window.Received == 1));

                    window.Close();
                    world.Send(TCPGameServerCmds.CMD_SPR_SIGN_INFO, "0:1:4");
                    world.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AUTO_MATCH_ROLE, "7:1:24:2");
                    Assert.True(world.RunUntil(() => TeamUIManager.CurTeamTarget == 24));
                    Assert.Equal(1, window.Received);

                    window.Open();
                    world.Send(TCPGameServerCmds.CMD_SPR_SIGN_INFO, "0:1:5");
                    Assert.True(world.RunUntil(() => window.Received == 2));
                }
                finally
                {
                    window.Close();
                    AldaRix.GameEngine.GameUIFrameLogic.GetInstance().Add(signIn);
                }
            }
        }

        // The play zone's registrations, made as the world first starts (InitPlayZone), take each command
        // once: the privilege mall's two answers were registered twice, and the second of each was refused and logged
        // ("指令已有处理"). The registrations once a process are made anew here into a fresh handler table, then the
        // game's table is put back.
        [Fact]
        public void ThePlayZoneRegistersEachCommandOnce()
        {
            using (World world = new World())
            {
                FieldInfo table = typeof(GameSocketCenterManager).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static);
                FieldInfo registered = typeof(PlayZone).GetField("m_SocketEventsRegistered", BindingFlags.NonPublic | BindingFlags.Static);
                object kept = table.GetValue(null);
                TextWriter err = Console.Error;
                StringWriter log = new StringWriter();
                table.SetValue(null, null);
                registered.SetValue(null, false);
                Console.SetError(log);
                try
                {
                    PlayZone.GetInstance().InitPlayZone();
                }
                finally
                {
                    Console.SetError(err);
                    table.SetValue(null, kept);
                    registered.SetValue(null, true);
                }
                Assert.DoesNotContain("指令已有处理", log.ToString());
            }
        }

        // A window that observes one reply while it is open, as the game's windows do in their
        // RegisterSocketEvent.
        private sealed class SignInWindow : AldaRix.UIEngine.SelroRel
        {
            public int Received;

            public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
            {
                return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_FuLiMeiRi;
            }

            protected override void OnUILoadFinish(bool bSuccess)
            {
            }

            protected override void RegisterSocketEvent()
            {
                RegisterObserver((int)TCPGameServerCmds.CMD_SPR_SIGN_INFO, e => Received++);
            }
        }

        // A game connection to a server on this machine, with the world started on it.
        private sealed class World : IDisposable
        {
            private readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly TcpClient m_Server;

            public World()
            {
                // The game of this test run, whose MainGame runs the main thread's queue.
                global::Game.Tests.Start.GameStart.Start();
                // The start is over once the login window is up (or the world holds the main screen): its connection is
                // not the one taken here.
                Assert.True(global::Game.Tests.Start.GameStart.RunUntil(() =>
                {
                    AldaRix.UIEngine.SelroRel login = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_LoginUI);
                    return login != null && login.isUILoadFinish || AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic.isUILoadFinish;
                }));
                m_Listener.Start();
                // A connection of its own, as a new login makes one.
                GameInstance.Game = new TCPGame();
                GameInstance.Game.Connect("127.0.0.1", ((IPEndPoint)m_Listener.LocalEndpoint).Port);
                m_Server = m_Listener.AcceptTcpClient();
                PlayZone.GetInstance().InitPlayZone();
            }

            public void Send(TCPGameServerCmds cmd, string text)
            {
                Send(cmd, Encoding.UTF8.GetBytes(text));
            }

            public void Send<T>(TCPGameServerCmds cmd, T data)
            {
                MemoryStream body = new MemoryStream();
                Serializer.Serialize(body, data);
                Send(cmd, body.ToArray());
            }

            private void Send(TCPGameServerCmds cmd, byte[] body)
            {
                NetworkStream stream = m_Server.GetStream();
                stream.Write(BitConverter.GetBytes(body.Length + 2));
                stream.Write(BitConverter.GetBytes((short)cmd));
                stream.Write(body);
            }

            // Runs frames (the main thread's queue) until the condition holds or five seconds pass.
            public bool RunUntil(Func<bool> condition)
            {
                DateTime end = DateTime.Now.AddSeconds(5);
                while (DateTime.Now < end)
                {
                    FrameLoop.RunFrame();
                    if (condition())
                    {
                        return true;
                    }
                    Thread.Sleep(10);
                }
                return false;
            }

            public void Dispose()
            {
                m_Server.Dispose();
                GameInstance.Game.Release();
                GameInstance.Game = new TCPGame();
                m_Listener.Stop();
                FrameLoop.RunFrame();
            }
        }
    }
}
