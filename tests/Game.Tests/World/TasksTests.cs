using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Scene;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.World
{
    // Tasks and maps in the world (InWorld's role, which begins with goods 2001 in its bag and task 1 handed in, so that
    // task 2 is the main task it does next): the tracker's touch walks to the target of the main task held, and the
    // progress the server tells reaches the tracker and the task window; the task window's tabs and the bounty list;
    // NPC 1's dialogue; the world map's and the portal's map changes. Main task 1 kills monster 101 (its spawn on map 1
    // at (3000, 4000)), task 2 uses goods 2001 at (2000, 2500); NPC 1 gives and takes both.
    public class TasksTests : IClassFixture<InWorld>
    {
        private const int Npc1RoleID = 0x7F000000 + 1;

        private readonly InWorld m_Servers;

        public TasksTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Servers.Seed = new Seed { CompletedMainTaskID = 1, Goods = new List<Seed.SeedGoods> { new Seed.SeedGoods { GoodsID = 2001, GCount = 5 } } };
        }

        // The role holds that main task alone, taken from NPC 1, none of its target reached: the fight a tracker's touch
        // of the kill task began on its own (a test before) is stopped first, lest its kill reach the task taken.
        private static TaskData HoldOnly(int taskID)
        {
            Global.Data.GameScene.CancelAutoFight();
            foreach (TaskData held in (Global.Data.roleData.TaskDataList ?? new List<TaskData>()).ToArray())
            {
                GameInstance.Game.SpriteAbandonTask(held.DbID, held.DoingTaskID);
            }
            Assert.True(RunUntil(() => Global.Data.roleData.TaskDataList == null || Global.Data.roleData.TaskDataList.Count == 0));
            GameInstance.Game.SpriteNewTask(Npc1RoleID, taskID);
            Assert.True(RunUntil(() => TaskManager.GetTaskDataByID(taskID) != null));
            return TaskManager.GetTaskDataByID(taskID);
        }

        // Touches the main task in the tracker and waits till the leader stands; gives its cell.
        private static Point TouchTheTrackersTask(GScene scene, TaskBoxMiniUILogic tracker)
        {
            Click(tracker, "TaskTransform/TaskScrollView/TaskTable/A|MainTaskInfo");
            Assert.True(RunUntil(() => !StoryBoard.ContainStoryBoard(scene.Leader.RoleID)));
            return scene.CurrentMapData.CentiMeter2Grid(scene.Leader.Coordinate);
        }

        // Runs the touches with the error console taken; fails with what the game logged there as an exception (a
        // touch's handler that throws is logged, as the engine logs it).
        private static void NoExceptionLogged(System.Action touches)
        {
            System.IO.TextWriter err = System.Console.Error;
            System.IO.StringWriter log = new System.IO.StringWriter();
            System.Console.SetError(log);
            try
            {
                touches();
            }
            finally
            {
                System.Console.SetError(err);
            }
            Assert.DoesNotContain("Exception: ", log.ToString());
        }

        [Fact]
        public void TheTrackersTouchWalksToTheSpawnOfTheMonsterToKillAndTheKillTheServerTellsShowsTheHandIn()
        {
            GScene scene = m_Servers.EnterWorld();
            TaskData task = HoldOnly(1);
            TaskBoxMiniUILogic tracker = GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic;
            UILabel shown = Widget(tracker, "TaskTransform/TaskScrollView/TaskTable/A|MainTaskInfo").GetComponent<UILabel>();
            Assert.EndsWith("101(0/1)", shown.text);

            Assert.Equal(new Point(30, 40), TouchTheTrackersTask(scene, tracker));

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, true);
            SelroRel taskWindow = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_TaskUI);
            Assert.True(RunUntil(() => taskWindow.isUILoadFinish));
            UILabel desc = Widget(taskWindow, "taskDesc").GetComponent<UILabel>();
            Tasks.MonsterKilled(Leader.ConnectionOf(m_Servers.Servers, Global.Data.RoleID), 102);
            Tasks.MonsterKilled(Leader.ConnectionOf(m_Servers.Servers, Global.Data.RoleID), 101);

            Assert.True(RunUntil(() => task.DoingTaskVal1 == 1));
            string handIn = Super.GetTaskDestNPCDesc(ConfigVO<TaskVO>.Instance.GetData(1), true);
            Assert.Equal(handIn, shown.text);
            Assert.Contains(handIn, desc.text);
            Assert.Equal(1, m_Servers.Store.Find(Global.Data.RoleID).Tasks.Single().Val1);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, false);
        }

        [Fact]
        public void TheTrackersTouchOfATaskToUseGoodsWalksToItsPlaceAndUsesThemAndTheServerMovesTheTaskOn()
        {
            GScene scene = m_Servers.EnterWorld();
            TaskData task = HoldOnly(2);
            int held = GoodsManager.GetGoodsDataByID(2001).GCount;

            Assert.Equal(new Point(20, 25), TouchTheTrackersTask(scene, GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic));

            Assert.True(RunUntil(() => task.DoingTaskVal1 == 1));
            Assert.Equal(held - 1, GoodsManager.GetGoodsDataByID(2001).GCount);
            Store.Role role = m_Servers.Store.Find(Global.Data.RoleID);
            Assert.Equal(1, role.Tasks.Single().Val1);
            Assert.Equal(held - 1, role.Goods.Single(g => g.GoodsID == 2001).GCount);
        }

        [Fact]
        public void TheTaskWindowsTabsSwitchOverTheHiddenTabsAndTheBountyTabListsTheRolesBountyTasks()
        {
            m_Servers.EnterWorld();
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, true);
            SelroRel taskWindow = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_TaskUI);
            Assert.True(RunUntil(() => taskWindow.isUILoadFinish));
            Assert.False(taskWindow.aTmUIPanel.transform.Find("dailyTaskBtn").gameObject.activeSelf);

            XuanShangTaskUILogic bounty = Window<XuanShangTaskUILogic>(E_UIWindows_Type.E_UIWindows_XuanShangTask);
            UIGrid grid = null;
            NoExceptionLogged(() =>
            {
                Click(taskWindow, "xuanShangTaskBtn");
                Assert.True(RunUntil(() => bounty.isOpen() && bounty.isUILoadFinish));
                grid = Widget(bounty, "XSTaskGrid").GetComponent<UIGrid>();
                Assert.True(RunUntil(() => grid.GetChildList().Count == 2));
            });
            Assert.Equal(new[] { "5001 0/1", "5002 0/1" }, grid.GetChildList().Select(row => row.Find("OnlyMeTargetLabel").GetComponent<UILabel>().text).OrderBy(t => t).ToArray());
            Assert.Equal("4/4", Widget(bounty, "XSChallengeNumLabel").GetComponent<UILabel>().text);

            NoExceptionLogged(() =>
            {
                Click(taskWindow, "zhiXianTaskBtn");
                Assert.False(bounty.isOpen());
                Click(taskWindow, "mainTaskBtn");
            });
            Assert.True(taskWindow.aTmUIPanel.transform.Find("maintask").gameObject.activeSelf);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, false);
        }

        [Fact]
        public void NPC1sDialogueShowsItsGreetingAndTheOperationsTheServerAnswersAndItsWindowOperationOpensTheTaskWindow()
        {
            GScene scene = m_Servers.EnterWorld();
            Global.Data.npcData = null;

            scene.ExternalCallNpcDialog(1);

            NPCDialogUILogic dialogue = Window<NPCDialogUILogic>(E_UIWindows_Type.E_UIWindows_NPCDialogUI);
            Assert.True(RunUntil(() => dialogue.isOpen() && dialogue.isUILoadFinish && Global.Data.npcData != null));
            Assert.Equal(1, Global.Data.npcData.ExtensionID);
            Assert.Equal(0x7F000000 + 1, Global.Data.npcData.NPCID);
            Assert.Equal("5001", Widget(dialogue, "NpcTalk").GetComponent<UILabel>().text);
            UIGrid options = Widget(dialogue, "OptionGrid").GetComponent<UIGrid>();
            Transform operation = options.GetChildList().Single(o => o.name == (options.GetChildList().Count - 1).ToString());
            Assert.Equal("1", operation.Find("OptionName").GetComponent<UILabel>().text);

            Click(dialogue, "OptionGrid/" + operation.name);

            Assert.False(dialogue.isOpen());
            SelroRel taskWindow = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_TaskUI);
            Assert.True(RunUntil(() => taskWindow.isOpen() && taskWindow.isUILoadFinish));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, false);
        }

        // The task window's go button walks the leader to the target of the main task held, as the tracker's touch does:
        // task 1's monster 101 at its spawn.
        [Fact]
        public void TheTaskWindowsGoButtonWalksToTheTargetOfTheMainTask()
        {
            GScene scene = m_Servers.EnterWorld();
            HoldOnly(1);
            Assert.True(scene.AutoFindRoad(1, new Point(1050, 2050)));
            Assert.True(RunUntil(() => !StoryBoard.ContainStoryBoard(scene.Leader.RoleID)));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, true);
            SelroRel taskWindow = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_TaskUI);
            Assert.True(RunUntil(() => taskWindow.isUILoadFinish));

            NoExceptionLogged(() => Click(taskWindow, "GoTask"));

            Assert.True(RunUntil(() => !StoryBoard.ContainStoryBoard(scene.Leader.RoleID) && Math.Abs(scene.Leader.Coordinate.Y - 4000) <= 150));
            Assert.True(Math.Abs(scene.Leader.Coordinate.X - 3000) <= 150);
        }

        // The area map opens on map 20 (the duel's town) and map 10, whose rows give no award goods, a touch on its map
        // walks the leader, and its world map carries the leader from the town to map 10 (a town is a plain map).
        [Fact]
        public void TheAreaMapOpensOnMaps20And10AndWalksTheLeaderAndItsWorldMapLeavesTheTown()
        {
            GScene scene = m_Servers.EnterWorld();
            SelroRel loading = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_LoadingMapUI);
            ServerStandIn.World.ChangeMap(Leader.ConnectionOf(m_Servers.Servers, Global.Data.RoleID), 20, 2450, 2450);
            Assert.True(RunUntil(() => Global.Data.LastMapCode == 20 && Global.Data.PlayGame && !loading.isOpen()));
            try
            {
                foreach (int map in new[] { 20, 10 })
                {
                    AreaNavigationUILogic area = Window<AreaNavigationUILogic>(E_UIWindows_Type.E_UIWindows_AreaNavigation);
                    NoExceptionLogged(() =>
                    {
                        Click(GameUIFrameLogic.GetInstance().m_MainUILogic, "RightTopAnchor/Panel/BtnMap");
                        Assert.True(RunUntil(() => area.isOpen() && area.isUILoadFinish));
                    });
                    Assert.Equal(map.ToString(), Widget(area, "regionname").GetComponent<UILabel>().text);
                    Point before = scene.Leader.Coordinate;
                    UICamera.lastTouchPosition = new Vector2(Screen.width * 0.6f, Screen.height * 0.5f);
                    Click(area, "mapimage");
                    Assert.True(RunUntil(() => scene.Leader.Coordinate != before && !StoryBoard.ContainStoryBoard(scene.Leader.RoleID)));

                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_WorldNavigation, true);
                    SelroRel worldMap = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_WorldNavigation);
                    Assert.True(RunUntil(() => worldMap.isUILoadFinish));
                    Click(worldMap, map == 20 ? "Yongzhedalu" : "Xianzonglin");
                    Assert.True(RunUntil(() => Global.Data.LastMapCode == 30 - map && Global.Data.PlayGame && !loading.isOpen()));
                }
                Assert.Equal(20, m_Servers.Store.Find(Global.Data.RoleID).MapCode);
            }
            finally
            {
                ServerStandIn.World.ChangeMap(Leader.ConnectionOf(m_Servers.Servers, Global.Data.RoleID), 1, 3000, 3000);
                Assert.True(RunUntil(() => Global.Data.LastMapCode == 1 && Global.Data.PlayGame && !loading.isOpen()));
            }
        }

        [Fact]
        public void TheWorldMapCarriesTheLeaderToMap10WhichLoadsAndItsPortalCarriesItBackToMap1()
        {
            GScene scene = m_Servers.EnterWorld();
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_WorldNavigation, true);
            SelroRel worldMap = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_WorldNavigation);
            Assert.True(RunUntil(() => worldMap.isUILoadFinish));

            Click(worldMap, "Yongzhedalu");

            Assert.True(RunUntil(() => Global.Data.LastMapCode == 10 && Global.Data.PlayGame && !Window<SelroRel>(E_UIWindows_Type.E_UIWindows_LoadingMapUI).isOpen()));
            Assert.Equal(new Point(2450, 2450), scene.Leader.Coordinate);
            Assert.Equal(10, Global.Data.roleData.MapCode);
            Assert.False(Global.Data.LeaderTeleporting);
            Assert.Equal(10, m_Servers.Store.Find(Global.Data.RoleID).MapCode);

            Assert.True(scene.AutoFindRoad(10, new Point(2450, 3450)));

            Assert.True(RunUntil(() => Global.Data.LastMapCode == 1 && !Window<SelroRel>(E_UIWindows_Type.E_UIWindows_LoadingMapUI).isOpen()));
            Assert.Equal(new Point(3000, 3000), scene.Leader.Coordinate);
            Assert.Equal(1, m_Servers.Store.Find(Global.Data.RoleID).MapCode);
        }
    }
}
