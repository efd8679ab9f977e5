using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.Start;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Login
{
    // The login path, driven through the windows' own handlers against the servers' stand-in on free loopback
    // ports: the platform sign-in and the account verify, the server list, the login server, the game server's
    // role list, role creation, and the begin of the game with the new role.
    public class LoginPathTests : IDisposable
    {
        private readonly string m_StorePath = Path.Combine(Path.GetTempPath(), "login-path-" + Guid.NewGuid().ToString("N") + ".json");
        private readonly Settings m_Settings = Settings.Load(Path.Combine(AppContext.BaseDirectory, "settings.json"));
        private readonly Store m_Store;
        private readonly GameServers m_Servers;

        public LoginPathTests()
        {
            m_Store = new Store(m_StorePath);
            m_Servers = new GameServers(m_Settings, m_Store);
            m_Servers.Output = null;
            m_Servers.Start(IPAddress.Loopback, 0, 0);
            // The host's settings: the web requests go through the stand-in, and the login is the platform's.
            WWW.proxy = "127.0.0.1:" + m_Servers.HttpPort;
            GameStart.Start();
            Assert.True(RunUntil(() => Login() != null && Login().isUILoadFinish));
            Global.RootParams["login"] = "1";
            FrameLoop.RunFrame();
            NewConnection();
        }

        public void Dispose()
        {
            NewConnection();
            for (int i = 0; i < 300; i++)
            {
                FrameLoop.RunFrame();
            }
            Super.HideNetWaiting();
            // The proxy setting stays on this machine: a request made later finds no server there.
            m_Servers.Stop();
            File.Delete(m_StorePath);
        }

        // The game's connection to the game server closes and a new one waits, as at the start.
        private static void NewConnection()
        {
            TCPGame game = GameInstance.Game;
            game.Disconnect();
            game.Release();
            game.ResetGameClient();
            game.GameState = TCPGame.GameStates.CLIENT_INIT;
            game.CurrentSession = new Session();
            Super.HideNetWaiting();
        }

        private static LoginLogic Login()
        {
            return Window<LoginLogic>(E_UIWindows_Type.E_UIWindows_LoginUI);
        }

        [Fact]
        public void ANewAccountSignsInPicksTheServerCreatesARoleAndBeginsTheGame()
        {
            // A role of another account already holds the name Taken on this server.
            m_Store.Add(new Store.Role { UserID = m_Store.UidOf("someone"), ZoneID = m_Settings.ServerId, Name = "Taken", Level = 1 });
            Msdk.WGPlatformUnity.openId = "newplayer";
            LoginLogic login = Login();

            // The terms agreed to, as the login button asks.
            if (!Widget(login, "LoginUI/FuWuTiaoKuanRuKou/TongYi").GetComponent<UIToggle>().value)
            {
                Click(login, "LoginUI/FuWuTiaoKuanRuKou/TongYi");
            }
            Click(login, "LoginUI/PlatformUserLogin/Login_Button");
            Assert.True(RunUntil(() => Global.RootParams["uid"] == m_Store.UidOfKnown("newplayer") && login.CurServerInfo != null));

            Click(login, "LoginUI/PlatformUserLogin/SpriteChangeServer");
            SelectServerLogic servers = Window<SelectServerLogic>(E_UIWindows_Type.E_UIWindows_SelectServer);
            Assert.True(RunUntil(() => servers.isOpen() && servers.isUILoadFinish));
            Click(servers, "PnlItemServersWidget/PnlItemServers/EachItemList/serverItem0");
            Assert.Equal(m_Settings.ServerName, login.CurServerInfo.strServerName);

            List<int> received = new List<int>();
            GameInstance.Game.SocketCommand += (s, e) =>
            {
                lock (received)
                {
                    received.Add(e.CmdID);
                }
            };
            Click(login, "LoginUI/PlatformUserLogin/Login_Button");
            CreateRoleUILogic create = Window<CreateRoleUILogic>(E_UIWindows_Type.E_UIWindows_CreateRoleUI);
            Assert.True(RunUntil(() => create.isOpen() && create.isUILoadFinish));

            // A taken name: the server refuses it, the client says so and stays at role creation.
            Type(create, "NameInput", "Taken");
            Click(create, "BtnCreate");
            // (A box an earlier connection of the run left behind is not this one.)
            Assert.True(RunUntil(() => MsgBoxUILogic.CurrentInstance != null && MsgBoxUILogic.CurrentInstance.aTmUIPanel != null
                && MsgBoxUILogic.CurrentInstance.aTmUIPanel.transform.Find("Context").GetComponent<UILabel>().text == Localization.Get("STR_CHUANGJIANJIAOSESHIBAI6635")));
            Widget(MsgBoxUILogic.CurrentInstance, "Context");
            MsgBoxUILogic.CurrentInstance.Close();
            Assert.True(create.isOpen());
            Assert.Null(GameInstance.Game.CurrentSession.roleData);

            Type(create, "NameInput", "Hero");
            Click(create, "BtnCreate");
            Assert.True(RunUntil(() =>
            {
                lock (received)
                {
                    return received.Contains((int)TCPGameServerCmds.CMD_ROLEDATA) && received.Contains((int)TCPGameServerCmds.CMD_ASK_TIME);
                }
            }));
            RoleData role = GameInstance.Game.CurrentSession.roleData;
            Assert.Equal("Hero", role.RoleName);
            Assert.Equal(m_Settings.StartMapCode, role.MapCode);
            Assert.Equal(1, Window<SelectRoleUILogic>(E_UIWindows_Type.E_UIWindows_SelectRoleUI).GetRolesCount());
        }
    }
}
