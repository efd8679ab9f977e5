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
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.World
{
    // Tasks in the world (InWorld's role, which begins with goods 2001 in its bag and task 1 handed in, so that task 2 is
    // the main task it does next): the tracker's touch walks to the
    // target of the main task held, and the progress the server tells reaches the tracker and the task window. Main
    // task 1 kills monster 101 (its spawn on map 1 at (3000, 4000)), task 2 uses goods 2001 at (2000, 2500); NPC 1 gives
    // and takes both.
    public class TasksTests : IClassFixture<InWorld>
    {
        private const int Npc1RoleID = 0x7F000000 + 1;

        private readonly InWorld m_Servers;

        public TasksTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Servers.Seed = new Seed { CompletedMainTaskID = 1, Goods = new List<Seed.SeedGoods> { new Seed.SeedGoods { GoodsID = 2001, GCount = 5 } } };
        }

        // The role holds that main task alone, taken from NPC 1, none of its target reached.
        private static TaskData HoldOnly(int taskID)
        {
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
    }
}
