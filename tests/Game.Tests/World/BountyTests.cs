using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Players;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.World
{
    // The bounty tab of the task window (XuanShangTaskUILogic) on InWorld's role, which begins with 7 UserMoney (one
    // paid refresh of 5): each test starts the role's bounty record anew (the first deal: bounties 5001 and 5002, kill
    // monster 101, awards goods 2001; the next: 5003 and 5004, 5004 a task for two), the takes all left and the day's
    // one free refresh.
    public class BountyTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public BountyTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Servers.Seed = new Seed { UserMoney = 7 };
        }

        // The bounty tab opened from the task window on the role's record as the change leaves it, its rows shown.
        private XuanShangTaskUILogic OpenBounty(System.Action<BountyRecord> record = null)
        {
            m_Servers.EnterWorld();
            m_Servers.Store.Change(Role, r =>
            {
                r.Bounty = new BountyRecord();
                if (record != null)
                {
                    record(r.Bounty);
                }
            });
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, true);
            SelroRel taskWindow = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_TaskUI);
            Assert.True(RunUntil(() => taskWindow.isUILoadFinish));
            Click(taskWindow, "xuanShangTaskBtn");
            XuanShangTaskUILogic bounty = Window<XuanShangTaskUILogic>(E_UIWindows_Type.E_UIWindows_XuanShangTask);
            Assert.True(RunUntil(() => bounty.isOpen() && bounty.isUILoadFinish && Rows(bounty).Length == 2));
            return bounty;
        }

        private Store.Role Role
        {
            get { return m_Servers.Store.Find(Global.Data.RoleID); }
        }

        // The tasks the bounty tab shows, by their rows' names (C| to take alone, B| the role's own for two).
        private static string[] Rows(XuanShangTaskUILogic bounty)
        {
            return Widget(bounty, "XSTaskGrid").GetComponent<UIGrid>().GetChildList().Where(r => r.gameObject.activeSelf).Select(r => r.name).OrderBy(n => n).ToArray();
        }

        private static string Text(XuanShangTaskUILogic bounty, string path)
        {
            return Widget(bounty, path).GetComponent<UILabel>().text;
        }

        // The server's answer to the panel's info, after whatever the client sent before it.
        private static void Answered(XuanShangTaskUILogic bounty)
        {
            int infos = 0;
            System.Action<MUSocketConnectEventArgs> counted = e => infos++;
            MELLALIA.Framework.NotificationCenter.Instance.RegisterObserver((int)TCPGameServerCmd.CMD_XUANSHANG_INFO_REQUEST, counted);
            GameInstance.Game.XuanShangTaskPanelInfo();
            Assert.True(RunUntil(() => infos > 0));
            MELLALIA.Framework.NotificationCenter.Instance.UnRegisterObserver((int)TCPGameServerCmd.CMD_XUANSHANG_INFO_REQUEST, counted);
        }

        [Fact]
        public void ATakeShowsTheTaskTakenWithATakeFewerAndARefreshDealsAnewFreeThenPaidThenNotForTooLittleMoney()
        {
            XuanShangTaskUILogic bounty = OpenBounty();
            Assert.Equal(new[] { "C|5001", "C|5002" }, Rows(bounty));
            Assert.Equal("4/4", Text(bounty, "XSChallengeNumLabel"));

            Click(bounty, "XSTaskGrid/C|5001/XSItemBtn");

            Assert.True(RunUntil(() => Text(bounty, "XSChallengeNumLabel") == "3/4"));
            Assert.Equal("STR_TASK_MAINTASK_GOTASK", Text(bounty, "XSTaskGrid/C|5001/XSItemBtn/Label"));
            Assert.True(Role.Bounty.Tasks.Single(t => t.TaskId == 5001).Taken);

            Assert.Equal("1", Text(bounty, "XSCountLabel"));
            Click(bounty, "RefreshBtn");
            Assert.True(RunUntil(() => Rows(bounty).SequenceEqual(new[] { "B|5004", "C|5003" })));
            Assert.Equal("5", Text(bounty, "XSCostCountLabel"));
            Assert.Equal(7, Role.UserMoney);

            Click(bounty, "RefreshBtn");
            SelroRel spend = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_SpendTipsUI);
            if (spend.isOpen())
            {
                Click(spend, "BtnOK");
            }
            Assert.True(RunUntil(() => Rows(bounty).SequenceEqual(new[] { "C|5001", "C|5002" }) && Global.Data.roleData.UserMoney == 2));
            Assert.Equal(2, Role.UserMoney);

            // Too little money: the client asks nothing and opens the guide to diamonds; asked all the same, the server
            // deals nothing and takes nothing.
            Click(bounty, "RefreshBtn");
            SelroRel guide = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_BaodianGuide);
            Assert.True(RunUntil(() => guide.isOpen() && guide.isUILoadFinish));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaodianGuide, false);
            GameInstance.Game.RefreshXuanShangTask();
            Answered(bounty);
            Assert.Equal(new[] { "C|5001", "C|5002" }, Rows(bounty));
            Assert.Equal(new[] { 5001, 5002 }, Role.Bounty.Tasks.Select(t => t.TaskId).ToArray());
            Assert.Equal(2, Role.UserMoney);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, false);
        }

        [Fact]
        public void AKillFinishesATakenBountyAndItsAwardGivesTheRowsGoodsAndShowsItClaimed()
        {
            XuanShangTaskUILogic bounty = OpenBounty();
            Click(bounty, "XSTaskGrid/C|5001/XSItemBtn");
            Assert.True(RunUntil(() => Text(bounty, "XSChallengeNumLabel") == "3/4"));
            int held = GoodsManager.GetTotalGoodsCountByID(2001);

            Tasks.MonsterKilled(Leader.ConnectionOf(m_Servers.Servers, Global.Data.RoleID), 101);
            Answered(bounty);

            Assert.Equal("5001 1/1", Text(bounty, "XSTaskGrid/C|5001/OnlyMeTargetLabel"));
            Assert.Equal("5002 0/1", Text(bounty, "XSTaskGrid/C|5002/OnlyMeTargetLabel"));
            Click(bounty, "XSTaskGrid/C|5001/XSLingQuBtn");

            Assert.True(RunUntil(() => bounty.aTmUIPanel.transform.Find("XSTaskGrid/C|5001/XSOverSpr").gameObject.activeInHierarchy));
            Assert.Equal(held + 1, GoodsManager.GetTotalGoodsCountByID(2001));
            Assert.True(Role.Bounty.Tasks.Single(t => t.TaskId == 5001).Claimed);
            Assert.Equal(held + 1, Role.Goods.Where(g => g.GoodsID == 2001).Sum(g => g.GCount));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, false);
        }

        [Fact]
        public void AnInvitedPlayerWhoAcceptsHelpsWithTheTaskAndTheInviterSeesIt()
        {
            using (OtherPlayer helper = new OtherPlayer(m_Servers.Servers, "helper", "Helper"))
            {
                XuanShangTaskUILogic bounty = OpenBounty(b => b.Tasks.AddRange(new[] { new BountyRecord.Bounty { TaskId = 5003 }, new BountyRecord.Bounty { TaskId = 5004 } }));
                Click(bounty, "XSTaskGrid/B|5004/XSItemBtn");
                Assert.True(RunUntil(() => Text(bounty, "XSChallengeNumLabel") == "3/4"));

                Click(bounty, "XSTaskGrid/B|5004/XSTaskZZSpr/XSTaskYaoQing");
                string helperRow = "HaoYouGrid/" + helper.Role.RoleID;
                Assert.True(RunUntil(() => bounty.aTmUIPanel.transform.Find(helperRow) != null && bounty.aTmUIPanel.transform.Find(helperRow).gameObject.activeInHierarchy));
                Assert.Equal("Helper", Text(bounty, helperRow + "/NameLabel"));
                Click(bounty, helperRow + "/YaoQingBtn");
                Assert.True(RunUntil(() => Role.Bounty.Tasks.Single(t => t.TaskId == 5004).InvitedId == helper.Role.RoleID));

                // An answer to no invitation (task 5003 asked of no one) helps with nothing.
                helper.Send((TCPGameServerCmds)TCPGameServerCmd.CMD_XUANSHANG_INVITATION, "1:" + Global.Data.RoleID + ":5003");
                helper.Send((TCPGameServerCmds)TCPGameServerCmd.CMD_XUANSHANG_INVITATION, "1:" + Global.Data.RoleID + ":5004");

                Assert.True(RunUntil(() => Text(bounty, "XSTaskGrid/B|5004/XSTaskZZSpr/ZhuZhanLabel") == "HelperSTR_ZHUZHANZHONG6794"));
                Assert.Equal(helper.Role.RoleID, Role.Bounty.Tasks.Single(t => t.TaskId == 5004).BuddyId);
                Assert.Equal(0, Role.Bounty.Tasks.Single(t => t.TaskId == 5003).BuddyId);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, false);
            }
        }

        // With another role on the map (GameServer's roles of the players' camp, Config/CreditTypes.xml: friends in the
        // peace mode), the go of a taken bounty fights the task's monster, not the role, and the kill finishes it.
        [Fact]
        public void TheGoOfABountyBesideAnotherRoleKillsTheTasksMonster()
        {
            using (OtherPlayer other = new OtherPlayer(m_Servers.Servers, "beside", "Beside"))
            {
                XuanShangTaskUILogic bounty = OpenBounty();
                Assert.True(RunUntil(() => ObjectsManager.FindSprite(other.Role.RoleID) != null));
                Click(bounty, "XSTaskGrid/C|5001/XSItemBtn");
                Assert.True(RunUntil(() => Text(bounty, "XSChallengeNumLabel") == "3/4"));
                m_Servers.FillLife();
                try
                {
                    Click(bounty, "XSTaskGrid/C|5001/XSItemBtn");

                    Assert.True(RunUntil(() => Role.Bounty.Tasks.Single(t => t.TaskId == 5001).Done, 60));
                }
                finally
                {
                    Global.Data.GameScene.CancelAutoFight();
                }
            }
        }

        // Another role's invitation to help with its bounty 5004 shows its card on the main screen: refused, the card
        // goes and the inviter is told; invited again and accepted, the role helps and the inviter is told.
        [Fact]
        public void AnInvitationsCardRefusedGoesAndTellsTheInviterAndAcceptedMakesTheRoleTheHelper()
        {
            m_Servers.EnterWorld();
            TCPGameServerCmds invitation = (TCPGameServerCmds)TCPGameServerCmd.CMD_XUANSHANG_INVITATION;
            using (OtherPlayer inviter = new OtherPlayer(m_Servers.Servers, "inviter", "Inviter", r => r.Bounty = new BountyRecord { Tasks = { new BountyRecord.Bounty { TaskId = 5004, Taken = true } } }))
            {
                MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
                string card = "YaoQingTip" + inviter.Role.RoleID;
                inviter.Send(invitation, "0:" + Global.Data.RoleID + ":5004");
                Assert.True(RunUntil(() => main.aTmUIPanel.transform.Find(card) != null));
                Assert.Equal("Inviter", Widget(main, card + "/Titles/TitleCenter").GetComponent<UILabel>().text);

                Click(main, card + "/DisAgreeBtn");

                Assert.Equal("2:" + Global.Data.RoleID + ":5004:Walker", inviter.NextText(invitation));
                Assert.True(RunUntil(() => main.aTmUIPanel.transform.Find(card) == null));
                Assert.Equal(0, m_Servers.Store.Find(inviter.Role.RoleID).Bounty.Tasks[0].InvitedId);

                inviter.Send(invitation, "0:" + Global.Data.RoleID + ":5004");
                Assert.True(RunUntil(() => main.aTmUIPanel.transform.Find(card) != null));
                Click(main, card + "/AgreeBtn");

                Assert.Equal("1:" + Global.Data.RoleID + ":5004:Walker", inviter.NextText(invitation));
                Assert.Equal(Global.Data.RoleID, m_Servers.Store.Find(inviter.Role.RoleID).Bounty.Tasks[0].BuddyId);
            }
        }

        // The task window's abyss tab (its list asked, as the server tells it when the role enters its map): a take makes
        // the role do the task, which the tracker shows; giving it up drops it from the tracker and offers it again; taken
        // again and its monster killed, its award gives goods 2001 and counts one of the day's finished.
        [Fact]
        public void TheAbyssTabsTakeAndGiveUpShowAndDropTheTaskInTheTrackerAndADoneTasksAwardIsClaimed()
        {
            m_Servers.EnterWorld();
            m_Servers.Store.Change(Role, r =>
            {
                r.Bounty = new BountyRecord();
                AbyssBounty.Deal(m_Servers.Store, r, 2);
            });
            string row = "SYSJCenter/" + Role.Bounty.AbyssTasks[0].DbID + "/";
            GameInstance.Game.InitSYSJTaskLiat();
            Assert.True(RunUntil(() => TaskManager.SYSJTaskData != null && TaskManager.SYSJTaskData.TaskDataList.Count == 2 && TaskManager.SYSJTaskData.TaskDataList[0].TaskID == 4));
            UILabel tracker = Widget(GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic, "TaskTransform/TaskScrollView/TaskTable/E|ShenYuanShangJinTaskInfo").GetComponent<UILabel>();
            string waiting = tracker.text;
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, true);
            SelroRel taskWindow = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_TaskUI);
            Assert.True(RunUntil(() => taskWindow.isUILoadFinish));
            Click(taskWindow, "shangJinTaskBtn");
            Assert.Equal("0/3", Widget(taskWindow, "SYSJTaskJinDu").GetComponent<UILabel>().text);

            Click(taskWindow, row + "GetTaskBtn");

            Assert.True(RunUntil(() => TaskManager.GetTaskDataByID(4) != null && taskWindow.aTmUIPanel.transform.Find(row + "GiveUpBtn").gameObject.activeInHierarchy));
            Assert.NotEqual(waiting, tracker.text);

            Click(taskWindow, row + "GiveUpBtn");
            CharacterGrowth.GrowthTouch.Press("Msgbox/BtnOk");

            Assert.True(RunUntil(() => TaskManager.GetTaskDataByID(4) == null && taskWindow.aTmUIPanel.transform.Find(row + "GetTaskBtn").gameObject.activeInHierarchy));
            Assert.Equal(waiting, tracker.text);
            Assert.DoesNotContain(Role.Tasks, t => t.TaskID == 4);

            Click(taskWindow, row + "GetTaskBtn");
            Assert.True(RunUntil(() => TaskManager.GetTaskDataByID(4) != null));
            int held = GoodsManager.GetTotalGoodsCountByID(2001);
            Tasks.MonsterKilled(Leader.ConnectionOf(m_Servers.Servers, Global.Data.RoleID), 101);
            Assert.True(RunUntil(() => taskWindow.aTmUIPanel.transform.Find(row + "GetAwardBtn").gameObject.activeInHierarchy));
            Click(taskWindow, row + "GetAwardBtn");

            Assert.True(RunUntil(() => TaskManager.SYSJTaskData.FinishTimes == 1 && TaskManager.GetTaskDataByID(4) == null));
            Assert.Equal("1/3", Widget(taskWindow, "SYSJTaskJinDu").GetComponent<UILabel>().text);
            Assert.Equal(held + 1, GoodsManager.GetTotalGoodsCountByID(2001));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, false);
        }

        // A record of one task (one of the deal taken by another, say): its row shows, and the list is laid out to its
        // end, the takes left shown after it.
        [Fact]
        public void ARecordOfOneTaskShowsItsRowAndTheTakesLeft()
        {
            m_Servers.EnterWorld();
            m_Servers.Store.Change(Role, r =>
            {
                r.Bounty = new BountyRecord { Takes = 1, TakeTime = CopyBegin.Now() };
                r.Bounty.Tasks.Add(new BountyRecord.Bounty { TaskId = 5001 });
            });
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, true);
            SelroRel taskWindow = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_TaskUI);
            Assert.True(RunUntil(() => taskWindow.isUILoadFinish));
            Click(taskWindow, "xuanShangTaskBtn");
            XuanShangTaskUILogic bounty = Window<XuanShangTaskUILogic>(E_UIWindows_Type.E_UIWindows_XuanShangTask);
            Assert.True(RunUntil(() => bounty.isOpen() && bounty.isUILoadFinish && Text(bounty, "XSChallengeNumLabel") == "1/4"));
            Assert.Equal(new[] { "C|5001" }, Rows(bounty));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, false);
        }

        // A take comes back each interval (XuanShangTaskTime's second field, 2 hours) after the first of those used, and
        // the free refreshes anew on a new day; with no take left the server takes no task.
        [Fact]
        public void TakesComeBackEachIntervalFreeRefreshesEachDayAndNoTaskIsTakenWithNoTakeLeft()
        {
            long now = CopyBegin.Now();
            long hour = 3600 * 1000;
            XuanShangTaskUILogic bounty = OpenBounty(b =>
            {
                b.Takes = 0;
                b.TakeTime = now - 5 * hour;
                b.FreeDay = (int)(now / (24 * hour)) - 1;
                b.FreeUsed = 1;
            });
            Assert.Equal("2/4", Text(bounty, "XSChallengeNumLabel"));
            Assert.Equal("1", Text(bounty, "XSCountLabel"));
            Assert.Equal(now - hour, Role.Bounty.TakeTime);

            m_Servers.Store.Change(Role, r =>
            {
                r.Bounty.Takes = 0;
                r.Bounty.TakeTime = now;
            });
            GameInstance.Game.JieQuXuanShangTask(5001);
            Answered(bounty);
            Assert.Equal("0/4", Text(bounty, "XSChallengeNumLabel"));
            Assert.Equal("STR_JIEQU6793", Text(bounty, "XSTaskGrid/C|5001/XSItemBtn/Label"));
            Assert.False(Role.Bounty.Tasks.Single(t => t.TaskId == 5001).Taken);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, false);
        }
    }
}
