/*
 * Drives the cross-server activities through their windows. One helper opens the activity hub's
 * cross-server tab and a given row's window, then waits for the world's conditions to arrive;
 * another reads a window's private alive count by reflection. Both tests first reach map 140
 * unless the role is already there with loading done, so they can run in either order. The first
 * test walks the golden troop's window onto that map, kills a boss and checks the chaos demon's
 * count. The second checks the conditions and the introduction, then rewrites events.json to close
 * the switch and restores it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    public partial class RestTests
    {
        private static bool OnMap140()
        {
            LoadingMapUILogic loading = Window<LoadingMapUILogic>(E_UIWindows_Type.E_UIWindows_LoadingMapUI);
            // Every part must hold, not just the map code: the scene, the leader and the play
            // state are checked too, and any loading window must be closed.
            return Global.Data.roleData.MapCode == 140 && Global.Data.GameScene != null && Global.Data.GameScene.Leader != null && Global.Data.PlayGame && (loading == null || !loading.isOpen());
        }

        // A cross-server activity's window from the hub's cross-server tab, with the world's conditions come.
        private static T CrossServerWindow<T>(int row, E_UIWindows_Type type) where T : SelroRel
        {
            // Cleared first so that the wait at the end sees the answer to this opening, not one
            // left from an earlier window.
            KuaFuMainUILogic.kuaFuCondition = null;
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, true);
            Opened<ActityBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
            Press("NormalState/E_UIWindows_KuaFuActivity");
            Opened<KuaFuActivityUILogic>(E_UIWindows_Type.E_UIWindows_KuaFuActivity);
            // The tab buttons are built after the window opens, so the row's button is waited for
            // before it is pressed.
            Assert.True(ShownSoon("ActivityTabBtn" + row));
            Press("ActivityTabBtn" + row);
            T window = Opened<T>(type);
            Assert.True(RunUntil(() => KuaFuMainUILogic.kuaFuCondition != null));
            return window;
        }

        private static int Alive(HunDunActivityUILogic window)
        {
            // GetAliveCount is not public, so it is found with the NonPublic and Instance flags
            // and invoked with no arguments; the boxed result is cast to int.
            return (int)typeof(HunDunActivityUILogic).GetMethod("GetAliveCount", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
        }

        // The golden troop's window waits for the world's conditions (HandleMsg) before its go-button carries the role to
        // its bosses' map; there a boss killed, the chaos demon's window counts one of the two alive (HandleInfo).
        [Fact]
        public void TheGoldenTroopGoesOnceTheConditionsComeAndTheChaosDemonCountsItsBossesAlive()
        {
            if (!OnMap140())
            {
                CrossServerWindow<HuanJinBuDuiActivityUILogic>(10101, E_UIWindows_Type.E_UIWindows_HuanJinBuDui);
                // The go-button is pressed only once all four of InfoGrid's labels have text.
                Assert.True(RunUntil(() => Shown("InfoGrid").transform.Cast<UnityEngine.Transform>().Count(t => t.GetComponent<UILabel>().text.Length > 0) == 4));
                Press("BtnEnter");
                Assert.True(RunUntil(OnMap140));
            }
            int respawn = m_World.Settings.RespawnSeconds;
            // A respawn of 600 seconds keeps the killed boss down while the count is read; the old
            // value is put back in the finally block.
            m_World.Settings.RespawnSeconds = 600;
            try
            {
                Copies.CopiesTests.KillTheCopysMonster();
                HunDunActivityUILogic chaos = CrossServerWindow<HunDunActivityUILogic>(10111, E_UIWindows_Type.E_UIWindows_KunDunNinXi);
                Assert.True(RunUntil(() => Alive(chaos) == 1));
                Press("BtnEnter");
                Assert.True(RunUntil(() => Hinted("STR_YIJINGDAODADANGQIAN2253")));
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_KunDunNinXi, false);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuActivity, false);
            }
            finally
            {
                m_World.Settings.RespawnSeconds = respawn;
            }
        }

        // On a general map the cross-server map's touch checks the conditions the play zone keeps: the players reached,
        // the operators' switch open, the side task not finished, so its hint and the introduction (HandleKuaFuCondition)
        // with the open times and the server; with the switch closed, the touch is refused.
        [Fact]
        public void TheCrossServerMapsTouchOpensTheIntroductionWithTheConditions()
        {
            if (!OnMap140())
            {
                GameInstance.Game.SpriteGotToMap(140);
                Assert.True(RunUntil(OnMap140));
            }
            KuaFuMainUILogic.kuaFuCondition = null;
            Assert.True(ShownSoon("BtnMap"));
            Press("BtnMap");
            Opened<AreaNavigationUILogic>(E_UIWindows_Type.E_UIWindows_AreaNavigation);
            Press("NormalState/E_UIWindows_KuaFuMap");
            Opened<KuaFuNavigationUILogic>(E_UIWindows_Type.E_UIWindows_KuaFuMap);
            Assert.True(RunUntil(() => KuaFuMainUILogic.kuaFuCondition != null));
            KuaFuCondition condition = KuaFuMainUILogic.kuaFuCondition;
            Assert.True(condition.ConditionRoleCountEnough);
            Assert.Equal(0, condition.MyZhiXianTaskFinish);
            Assert.Equal(new[] { m_World.Settings.ServerId }, condition.OriginalServerID);
            // The condition never holds, so this only lets frames run until the limit of 1 passes
            // before the map is touched.
            RunUntil(() => false, 1);
            Press("hanbingpingyuan");
            Assert.True(RunUntil(() => Hinted("STR_WEIMIANRENWUWEIWAN2017")));
            Opened<KuaFuMainUILogic>(E_UIWindows_Type.E_UIWindows_KuaFuMain);
            Assert.True(RunUntil(() => Text("KuaFuZhanTipsContextLabel").Length > 0));
            // While the switch is open, the label must not hold this key.
            Assert.NotEqual("STR_DANGQIANBUZAIKAIQI6282", Text("KuaFuZhanTipsContextLabel"));
            Press("KuaFuZhanTipsBtnLookUp");
            Assert.True(ShownSoon("serverGrid"));
            // The server list's entry is built as S, then the server ID, a dot and the server
            // name.
            Assert.Equal("S" + m_World.Settings.ServerId + "." + m_World.Settings.ServerName, Shown("serverGrid").GetComponentInChildren<UILabel>().text);
            Press("KuaFuZhanTipsServerCancel");
            Press("KuaFuZhanTipsSelfToggle2");
            Assert.Equal("STR_TIAOJIANWANCHENGSHENYUAN6276", Text("KuaFuZhanTipsSelfAim/AimLabel"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuMain, false);

            string events = Path.Combine(AppContext.BaseDirectory, "events.json");
            string setup = File.ReadAllText(events);
            try
            {
                // Only the exact text with that spacing is replaced; the original stays in setup
                // and is written back in the finally block, whatever the outcome.
                File.WriteAllText(events, setup.Replace("\"KuaFu\": { \"Open\": true", "\"KuaFu\": { \"Open\": false"));
                KuaFuMainUILogic.kuaFuCondition = null;
                // Reopening the map window asks for the conditions again, so the answer awaited
                // below comes after the file changed.
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuMap, true);
                Opened<KuaFuNavigationUILogic>(E_UIWindows_Type.E_UIWindows_KuaFuMap);
                Assert.True(RunUntil(() => KuaFuMainUILogic.kuaFuCondition != null));
                RunUntil(() => false, 1);
                Press("hanbingpingyuan");
                Assert.True(RunUntil(() => Hinted("STR_WEIMIANPENGZHUANGTIAOJIAN2015")));
                // With the touch refused, the introduction window must stay closed.
                Assert.False(Window<KuaFuMainUILogic>(E_UIWindows_Type.E_UIWindows_KuaFuMain).isOpen());
            }
            finally
            {
                File.WriteAllText(events, setup);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuMap, false);
            }
        }
    }
}
