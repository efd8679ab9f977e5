using System;
using System.IO;
using System.Net;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Scene;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.Start;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.World
{
    // The world, entered as a player enters it: signed in against the servers' stand-in, a role made and the game
    // begun with it. The servers' stand-in of a test class (its fixture), whose new roles start at (3099, 3001) on
    // map 1, the start map src/GameRes ships (48 by 48 cells of 1 m, a rock at cells 34-37, 28-31, a walled yard
    // round 11-13, 35-37); after the class the game goes back to the login on a fresh connection, signed out.
    public sealed class InWorld : IDisposable
    {
        private readonly string m_StorePath = Path.Combine(Path.GetTempPath(), "world-" + Guid.NewGuid().ToString("N") + ".json");
        private readonly GameServers m_Servers;

        public readonly Settings Settings = Settings.Load(Path.Combine(AppContext.BaseDirectory, "settings.json"));
        public readonly Store Store;

        // The servers' stand-in itself: what it gives a role as it first begins (Seed), its connections; a test may
        // stop it and start it again on its ports.
        public GameServers Servers
        {
            get { return m_Servers; }
        }

        public InWorld()
        {
            Store = new Store(m_StorePath);
            Settings.StartMapCode = 1;
            Settings.StartPosX = 3099;
            Settings.StartPosY = 3001;
            m_Servers = new GameServers(Settings, Store);
            m_Servers.Output = null;
            m_Servers.Start(IPAddress.Loopback, 0, 0);
            WWW.proxy = "127.0.0.1:" + m_Servers.HttpPort;
        }

        // What the role is given as it first begins the game (the stand-in's seed); set before EnterWorld.
        public Seed Seed
        {
            set { m_Servers.Seed = value; }
        }

        public void Dispose()
        {
            BackToLogin();
            Super.HideNetWaiting();
            m_Servers.Stop();
            File.Delete(m_StorePath);
        }

        // The leader's life filled to the settings' LifeV, as a life drug fills it (the stand-in's Fight.AddLife), once the
        // client shows it: a class whose tests fight one after another starts each fight from full life, not from what
        // the fights before it left (a death there waits out the revive's countdown).
        public void FillLife()
        {
            Store.Role role = Store.Find(Global.Data.RoleID);
            m_Servers.Area<ServerStandIn.Fight>().AddLife(Leader.ConnectionOf(m_Servers, role.RoleID), role, Settings.LifeV);
            Assert.True(RunUntil(() => Global.Data.roleData.NewLifeV == Settings.LifeV));
        }

        // Back from the world to the login on a fresh connection, signed out of the platform as switching the account
        // does, and with no account known, as at the start.
        public static void BackToLogin()
        {
            if (PastTheLogin())
            {
                PlayZone.GetInstance().ReturnLogin();
                GameInstance.Game = new TCPGame();
            }
            Assert.True(RunUntil(() => Shown(out _)));
            PlatSDKMgr.ReLogin();
            Global.RootParams["uid"] = "-1";
        }

        // The login window open with its view, looked up again at each call: a window a class before closed (or the
        // return to the login) can make it anew some frames later, and a full run found it gone between two presses.
        private static bool Shown(out LoginLogic login)
        {
            login = Window<LoginLogic>(E_UIWindows_Type.E_UIWindows_LoginUI);
            return login != null && login.isOpen() && login.isUILoadFinish && login.aTmUIPanel != null;
        }

        // The world open, or the role selection or creation a sign-in opened (leaving the world closes its main screen).
        public static bool PastTheLogin()
        {
            MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
            SelroRel roles = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RoleManagerUI);
            return (main != null && main.isOpen()) || (roles != null && roles.isOpen());
        }

        // The scene the role "Walker" of the account "walker" plays in: the one it is in already, else the game is
        // begun from the login with that role made.
        public GScene EnterWorld()
        {
            GScene entered = Global.Data.GameScene;
            if (entered != null && entered.Leader != null && Global.Data.roleData != null && Global.Data.roleData.RoleName == "Walker")
            {
                return entered;
            }
            GameStart.Start();
            Assert.True(RunUntil(() => Window<LoginLogic>(E_UIWindows_Type.E_UIWindows_LoginUI)?.isUILoadFinish == true));
            BackToLogin();
            Global.RootParams["login"] = "1";
            // A fresh connection, as the reconnect dialog makes one: what an earlier connection still has queued
            // for the main thread stays with it.
            GameInstance.Game.Disconnect();
            GameInstance.Game.Release();
            GameInstance.Game = new TCPGame();
            // The leader's properties and the activity tabs an earlier world told are not this one's.
            Global.Data.CurrentPropData = null;
            ActivityTabData.m_ActivityTab = new AldaRix.Common.DictionaryView<int, Server.Data.MActivityTabItem>();

            Msdk.WGPlatformUnity.openId = "walker";
            LoginLogic login = null;
            Func<bool> shown = () => Shown(out login);
            Assert.True(RunUntil(shown));
            while (!Widget(login, "LoginUI/FuWuTiaoKuanRuKou/TongYi").GetComponent<UIToggle>().value)
            {
                Click(login, "LoginUI/FuWuTiaoKuanRuKou/TongYi");
                Assert.True(RunUntil(shown));
            }
            Click(login, "LoginUI/PlatformUserLogin/Login_Button");
            // The server the list recommends, the one the stand-in runs.
            Assert.True(RunUntil(() => Global.RootParams["uid"] == Store.UidOfKnown("walker") && shown() && login.CurServerInfo != null));
            Click(login, "LoginUI/PlatformUserLogin/Login_Button");

            // The account has no role yet: the role made begins the game.
            CreateRoleUILogic create = Window<CreateRoleUILogic>(E_UIWindows_Type.E_UIWindows_CreateRoleUI);
            Assert.True(RunUntil(() => create.isOpen() && create.isUILoadFinish));
            Type(create, "NameInput", "Walker");
            Click(create, "BtnCreate");
            // In the world once the leader is on its map and the server has told it the leader's properties, as it
            // does when the role enters the map.
            Assert.True(RunUntil(() => Global.Data.GameScene != null && Global.Data.GameScene.Leader != null && Global.Data.PlayGame && Global.Data.CurrentPropData != null));
            return Global.Data.GameScene;
        }
    }
}
