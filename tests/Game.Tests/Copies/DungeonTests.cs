using System;
using System.Linq;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Scene;
using AldaRix.UIEngine;
using Server.Data;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The leader stands on the map, loaded, with the server's answer to its entry.
        internal static bool OnMap(int mapCode)
        {
            GScene scene = Global.Data.GameScene;
            LoadingMapUILogic loading = Window<LoadingMapUILogic>(E_UIWindows_Type.E_UIWindows_LoadingMapUI);
            return Global.Data.roleData.MapCode == mapCode && scene != null && scene.Leader != null && Global.Data.PlayGame && (loading == null || !loading.isOpen());
        }

        // The copy map's one monster (101, or the code given, at 2400, 3000) killed with the skill bar, from beside it.
        internal static void KillTheCopysMonster(int code = 101)
        {
            GScene scene = Global.Data.GameScene;
            scene.AutoFindRoad(Global.Data.roleData.MapCode, new Point(2400, 2700));
            Assert.True(RunUntil(() => !StoryBoard.ContainStoryBoard(scene.Leader.RoleID)));
            MonsterData monster = null;
            Assert.True(RunUntil(() => (monster = Global.Data.SystemMonsters.Values.FirstOrDefault(m => m.ExtensionID == code && m.LifeV > 0 && ObjectsManager.FindSprite(m.RoleID) != null)) != null));
            MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
            Assert.True(RunUntil(() =>
            {
                Click(main, "RightBottomAnchor/Skills/Skill1");
                return monster.LifeV <= 0;
            }));
        }

        // Copy 1's entries of the day (its TimesID 0) in the servers' record, which the client is told.
        private void SetEntered(int entered)
        {
            int today = (int)(DateTime.Now.Date - new DateTime(2000, 1, 1)).TotalDays;
            m_World.Store.Change(Role, r =>
            {
                r.Copies.Counts.RemoveAll(c => c.TimesID == 0);
                r.Copies.Counts.Add(new ServerStandIn.CopyRecord.Count { TimesID = 0, DayID = today, EnterNum = entered });
            });
            GameInstance.Game.SpriteQueryFubenInfo();
            Assert.True(RunUntil(() => Global.GetFuBenData(1) != null && Global.GetFuBenData(1).EnterNum == entered));
        }

        // Story copy 1 from its window: entered (counted, its map 1001 loaded), its one monster killed with the skill
        // bar, passed (counted, its award goods 2001 given) and the role carried back where it came from on map 1.
        [Fact]
        public void AStoryCopyEnteredAndItsMonstersKilledIsPassedAndTheRoleCarriedBack()
        {
            SetEntered(0);
            Open<FuBenBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseFuBenUIlogic);
            Assert.True(RunUntil(() => Shown("1_DragWidget") != null));
            // The ring turns its card to the middle first.
            RunUntil(() => false, 1);
            Press("1_DragWidget");
            Assert.True(RunUntil(() => Shown("SingleEnter") != null));
            int held = Held(2001);

            Press("SingleEnter");

            Assert.True(RunUntil(() => OnMap(1001)));
            Assert.Equal(1, Global.GetFuBenData(1).EnterNum);
            KillTheCopysMonster();

            Assert.True(RunUntil(() => OnMap(1), 30));
            Assert.Equal(1, Global.GetFuBenData(1).FinishNum);
            Assert.Equal(held + 1, Held(2001));
            Assert.Equal(0, Role.Copies.InCopy);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseFuBenUIlogic, false);
        }

        // Copy 1's tracker, opened as its map 1001 loads, asks the copy's begin info (InitPartData) and counts the copy's
        // ten minutes (FuBenMap.Xml) down.
        [Fact]
        public void TheStoryCopysTrackerCountsItsTimeDown()
        {
            SetEntered(0);
            GameInstance.Game.SpriteEnterFuBen(1, false);
            Assert.True(RunUntil(() => OnMap(1001)));
            string first = null;
            Assert.True(RunUntil(() => (first = Text("LblTimeTic")).Contains("09:5")));
            Assert.True(RunUntil(() => string.CompareOrdinal(Text("LblTimeTic"), first) < 0));

            Press("Btn_Leave");
            Assert.True(RunUntil(() => Shown("Msgbox/BtnOk") != null));
            Press("Msgbox/BtnOk");
            Assert.True(RunUntil(() => OnMap(1)));
        }

        // An entry past the copy's entries of the day, or below its level, is refused and leaves the role where it is.
        [Fact]
        public void ACopyWhoseEntriesAreUsedOrWhoseLevelIsNotReachedIsRefused()
        {
            SetEntered(1);
            string answer = null;
            SocketConnectEventHandler handler = (s, e) =>
            {
                if (e.CmdID == (int)TCPGameServerCmds.CMD_SPR_ENTERFUBEN)
                {
                    answer = e.fields[1];
                }
            };
            GameInstance.Game.SocketCommand += handler;
            try
            {
                GameInstance.Game.SpriteEnterFuBen(1, false);
                Assert.True(RunUntil(() => answer != null));
                Assert.Equal("-6", answer);
                m_World.Store.Change(Role, r => r.Level = 1);
                answer = null;
                GameInstance.Game.SpriteEnterFuBen(101, false);
                Assert.True(RunUntil(() => answer != null));
                Assert.Equal("-5", answer);
            }
            finally
            {
                GameInstance.Game.SocketCommand -= handler;
                m_World.Store.Change(Role, r => r.Level = 10);
            }
            Assert.Equal(1, Global.Data.roleData.MapCode);
        }
    }
}
