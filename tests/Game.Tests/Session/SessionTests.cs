using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Sessions
{
    // Leaving the world and what a session of play does besides, with the role InWorld makes ("Walker"): the settings
    // window's buttons as the function grid opens it, the reconnection after the servers' stand-in stopped, the
    // recharge window, and the windows that logged exceptions.
    public partial class SessionTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public SessionTests(InWorld world)
        {
            m_World = world;
        }

        // The window of that type once it is open with its first display done (a closed window's instance is a new one).
        internal static T Opened<T>(E_UIWindows_Type type) where T : SelroRel
        {
            Assert.True(RunUntil(() => Window<T>(type) != null && Window<T>(type).isOpen() && Window<T>(type).isUILoadFinish), type + " open");
            return Window<T>(type);
        }

        // A touch on a button of the function grid, opened from the main screen.
        internal static void ClickOnGrid(string button)
        {
            Click(GameUIFrameLogic.GetInstance().m_MainUILogic, "RightBottomAnchor/BtnGongNeng");
            Click(Opened<UIEntranceLogic>(E_UIWindows_Type.E_UIWindows_UIEntrance), button);
        }

        internal static SystemSettingUILogic OpenSettings()
        {
            ClickOnGrid("Right/rightGrid/CenterBtn_SheZhi");
            return Opened<SystemSettingUILogic>(E_UIWindows_Type.E_UIWindows_SystemSettingUI);
        }

        private static string Label(SelroRel window, string path)
        {
            return Widget(window, path).GetComponent<UILabel>().text;
        }

        // The role selection the way back to it opens, with the role listed and the world's windows closed, and the
        // game begun again with it, its main screen opened anew.
        private static void EnterAgainFromTheRoleSelection()
        {
            SelectRoleUILogic select = Opened<SelectRoleUILogic>(E_UIWindows_Type.E_UIWindows_SelectRoleUI);
            Assert.True(RunUntil(() => Label(select, "RightObj/RoleName") == "Walker"));
            GameUIFrameLogic frame = GameUIFrameLogic.GetInstance();
            Assert.False(frame.m_MainUILogic.isOpen());
            Assert.False(frame.m_HintQueueUILogic.isOpen());
            Assert.False(Window<SelroRel>(E_UIWindows_Type.E_UIWindows_TaskBox).isOpen());
            string roleClass = Label(select, "RightObj/typeLb");
            Click(select, "RightObj/EnterGame_Button");
            Assert.True(RunUntil(() => Global.Data.roleData != null && Global.Data.PlayGame && Global.Data.GameScene.Leader != null));
            Assert.Equal("Walker", Global.Data.roleData.RoleName);
            Assert.True(RunUntil(() => frame.m_MainUILogic.isUILoadFinish && frame.m_HintQueueUILogic.isOpen()));
            Assert.Equal("Walker", Label(frame.m_MainUILogic, "LeftAnchor/RoleInformation/Panel/RoleName"));
            // The class of the role's occupation (0), rank 0 (Config/NewZhuanZhi.xml).
            Assert.NotEqual(string.Empty, roleClass);
            Assert.Equal(ZhuanZhiVO.GetZhuanZhiName(0, 0), roleClass);
        }

        [Fact]
        public void TheSettingsSwitchRoleGoesBackToTheRoleSelectionAndTheGameBeginsAgain()
        {
            m_World.EnterWorld();
            SystemSettingUILogic settings = OpenSettings();
            Assert.Equal("1", Label(settings, "PnlGame/Profile/lblLevel"));

            Click(settings, "PnlGame/Profile/BtnJueSe");

            Assert.False(settings.isOpen());
            EnterAgainFromTheRoleSelection();
        }

        [Fact]
        public void TheSettingsQuitEndsThePlayer()
        {
            m_World.EnterWorld();
            GameObject quit = Widget(OpenSettings(), "PanelQuit/BtnQuitGame");

            // No frame runs after the touch: the player would end at its end.
            UICamera.Notify(quit, "OnPress", true);
            UICamera.Notify(quit, "OnPress", false);
            UICamera.Notify(quit, "OnClick", null);

            Assert.True(FrameLoop.QuitRequested);
            FrameLoop.QuitRequested = false;
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_SystemSettingUI, false);
        }

        // The hide-effects box ticked turns the particles off, and cleared turns them on again.
        [Fact]
        public void TheSettingsHideEffectsBoxTurnsTheParticlesOffWhenTickedAndOnWhenCleared()
        {
            m_World.EnterWorld();
            SystemSettingUILogic settings = OpenSettings();

            Click(settings, "PnlGame/ChkPingBiTeXiao");
            Assert.Equal(!Global.Data.SysSetting.HideGameEffect, LGQualityManager.ParticleEnabled);
            Click(settings, "PnlGame/ChkPingBiTeXiao");
            Assert.Equal(!Global.Data.SysSetting.HideGameEffect, LGQualityManager.ParticleEnabled);
            Click(settings, "BtnClose");
        }

        [Fact]
        public void TheServersStoppedAndStartedAgainBringTheReconnectionWhoseReconnectBeginsTheGameAgain()
        {
            m_World.EnterWorld();
            GameServers servers = m_World.Servers;

            servers.Stop();
            ReconnectionUI dialog = Opened<ReconnectionUI>(E_UIWindows_Type.E_UIWindow_ReconnectionUI);
            servers.Start(IPAddress.Loopback, servers.HttpPort, servers.TcpPort);
            Click(dialog, "ReconnectionPart/BtnReConn");

            EnterAgainFromTheRoleSelection();
        }

        [Fact]
        public void TheRechargeListsThePlatformsTiersAndATouchOnOneIsAnsweredUnpaid()
        {
            m_World.EnterWorld();
            // As the top bar's diamond button opens it.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi);
            ChongZhiUILogic recharge = Opened<ChongZhiUILogic>(E_UIWindows_Type.E_UIWindows_ChongZhi);
            Transform tiers = Widget(recharge, "ChongZhi/ChongZhiPanel/ChongZhiAward").transform;
            List<string> shown = new List<string>();
            for (int i = 0; i < tiers.childCount; i++)
            {
                shown.Add(tiers.GetChild(i).name + " " + tiers.GetChild(i).Find("centerParent/zuanshiNum").GetComponent<UILabel>().text);
            }
            Assert.Equal(new[] { "10 100", "50 500", "100 1000" }, shown);

            Click(recharge, "ChongZhi/ChongZhiPanel/ChongZhiAward/50");

            Assert.Equal(50, PlatSDKMgr._payMoney);
            Assert.False(recharge.aTmUIPanel.transform.Find("MsgBox").gameObject.activeSelf);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, false);
        }

        [Fact]
        public void TheRoleWindowClosedAfterTheGridTheMusicSwitchAndTheSettingsCloseLogNoException()
        {
            m_World.EnterWorld();
            TextWriter err = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                ClickOnGrid("Left/leftGrid/CenterBtn_JueSe");
                Opened<RoleUILogic>(E_UIWindows_Type.E_UIWindows_RoleUI);
                Click(GameUIFrameLogic.GetInstance().m_iPublicTopUILogic, "TopUI/Close_Button");
                Assert.True(RunUntil(() => !Window<RoleUILogic>(E_UIWindows_Type.E_UIWindows_RoleUI).isOpen()));
                FrameLoop.RunFrame();

                SystemSettingUILogic settings = OpenSettings();
                bool off = Global.Data.SysSetting.CloseGameMusic;
                Click(settings, "PnlGame/ChkMusic");
                Assert.NotEqual(off, Global.Data.SysSetting.CloseGameMusic);
                Click(settings, "PnlGame/ChkMusic");
                Assert.Equal(off, Global.Data.SysSetting.CloseGameMusic);
                Click(settings, "BtnClose");
                Assert.False(settings.isOpen());
            }
            finally
            {
                Console.SetError(err);
            }
            Assert.DoesNotContain("Exception: ", log.ToString());
            // The NPCs' model load compares each NPC with the wedding statue's (HunYanStatueEndShow): NPC 1 is not it.
            Assert.NotEqual(1, WeddingPartyManager.GetDiaoXiangNpcId());
        }
    }
}
