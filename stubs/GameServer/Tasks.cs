// Stand-in for the game's servers: the leader's tasks. Taking a task from an NPC answers the new TaskData under its
// request (CMD_SPR_NEWTASK), handing one in answers roleID:npcID:taskID:state (CMD_SPR_COMPLETETASK, as
// GScene.ServerCompeteTask takes them) and counts for the day's activity (DailyActive.cs), giving one up roleID:dbID:taskID (CMD_SPR_ABANDONTASK), raising a task's
// stars ret:taskID:starLevel (CMD_SPR_DAILYTASK_UPDATE_STAR). A main task handed in is the role's last completed main
// task: the class and target of a task are the ones the game's task table gives (Config/Tasks.xml of src/GameRes, as
// the client downloads it). A task's progress: when the role's act meets a task's target (a kill of its monster, a
// use of its goods), its value goes on to the target and the client is told roleID:dbID:taskID:val1:val2
// (CMD_SPR_MODTASK); the values are kept for the next begin and the hand-in. Awards are the table's, which this
// stand-in does not apply. The bounty tasks (the bounty table's rows, Config/XuanShangTask.Xml, within the role's
// level), kept in the role's record (BountyRecord): the info (CMD_XUANSHANG_INFO_REQUEST: RewardTaskMainData), a take
// (CMD_XUANSHANG_JIEQU_REQUEST: taskID), a refresh (CMD_XUANSHANG_REFRESH_REQUEST: the new deal), a helper's
// invitation (the roles to ask, CMD_XUANSHANG_YAOQINGLIST_REQUEST: the roles playing), sent on to the one asked and
// its answer to the inviter (CMD_XUANSHANG_INVITATION: state:roleID:taskID:roleName), the award
// (CMD_XUANSHANG_REWARD_REQUEST: RewardTaskMainData); a kill of a taken task's monster counts toward it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Tasks : ICommandArea
    {
        // CMD_SPR_DAILYTASK_UPDATE_STAR's ret: raised, no such task of the role.
        private const int StarDone = 0;
        private const int StarNoTask = -1;

        // The task table's target types: kill monsters (TargetNPC1), use goods (PropsName1). A target is reached at 1,
        // as the client counts it (Super.TaskTargetNeedNum: the table carries no amount).
        private const int TargetKillMonster = 1;
        private const int TargetUseGoods = 4;
        private const int TargetNeedNum = 1;

        /// <summary>
        /// A row of the task table: its class, its target type and what it targets (a monster, a goods id).
        /// </summary>
        private sealed class TaskRow
        {
            public int TaskClass;
            public int TargetType;
            public int Target;
        }

        // The bounty tasks a role may take (the window's four: one comes back an interval after the first of those
        // used), the tasks a deal holds, the free refreshes of a day, a paid refresh's cost in UserMoney (the window's
        // five) and the bounty's class that kills monsters (SelfTarget "monsterID,count").
        public const int BountyTakes = 4;
        private const int BountyDeal = 2;
        private const int BountyFreeRefreshes = 1;
        private const int BountyRefreshCost = 5;
        private const int BountyKill = 1;

        // CMD_XUANSHANG_INVITATION's state: invite, accept, refuse.
        private const int InviteAsk = 0;
        private const int InviteAccept = 1;

        private static readonly Dictionary<int, TaskRow> s_Tasks = ReadTasks();

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_NEWTASK, Take);
            table.Add(TCPGameServerCmds.CMD_SPR_COMPLETETASK, Complete);
            table.Add(TCPGameServerCmds.CMD_SPR_ABANDONTASK, Abandon);
            table.Add(TCPGameServerCmds.CMD_SPR_DAILYTASK_UPDATE_STAR, RaiseStars);
            table.Add(TCPGameServerCmd.CMD_XUANSHANG_INFO_REQUEST, Bounties);
            table.Add(TCPGameServerCmd.CMD_XUANSHANG_JIEQU_REQUEST, TakeBounty);
            table.Add(TCPGameServerCmd.CMD_XUANSHANG_REFRESH_REQUEST, RefreshBounties);
            table.Add(TCPGameServerCmd.CMD_XUANSHANG_YAOQINGLIST_REQUEST, BountyHelpers);
            table.Add(TCPGameServerCmd.CMD_XUANSHANG_INVITATION, InviteToBounty);
            table.Add(TCPGameServerCmd.CMD_XUANSHANG_REWARD_REQUEST, BountyAward);
        }

        /// <summary>
        /// A table of the game's config (Config/<file>, as the client downloads it); null when it is not there.
        /// </summary>
        private static XDocument ReadConfig(string file)
        {
            string path = MapSettings.GameRes("GameSite", "local", "GameRes.unity3d", "Config", file);
            return path != null ? XDocument.Load(path) : null;
        }

        /// <summary>
        /// The task table's rows; none when it is not there.
        /// </summary>
        private static Dictionary<int, TaskRow> ReadTasks()
        {
            Dictionary<int, TaskRow> rows = new Dictionary<int, TaskRow>();
            XDocument table = ReadConfig("Tasks.xml");
            foreach (XElement task in table != null ? table.Root.Elements("Task") : new XElement[0])
            {
                int type = (int?)task.Attribute("TargetType1") ?? 0;
                int target;
                int.TryParse(type == TargetUseGoods ? (string)task.Attribute("PropsName1") : (string)task.Attribute("TargetNPC1"), out target);
                rows[(int)task.Attribute("ID")] = new TaskRow { TaskClass = (int?)task.Attribute("TaskClass") ?? 0, TargetType = type, Target = target };
            }
            return rows;
        }

        /// <summary>
        /// roleID. Answers RewardTaskMainData: the role's bounty tasks (a first deal when it has none), its takes left and
        /// free refreshes.
        /// </summary>
        private static void Bounties(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            RewardTaskMainData answer = null;
            connection.Server.Store.Change(role, r => answer = MainData(r, Current(r, CopyBegin.Now())));
            connection.SendProto(TCPGameServerCmd.CMD_XUANSHANG_INFO_REQUEST, answer);
        }

        /// <summary>
        /// taskID (of the connection's role). A task dealt to the role and not taken is taken, a take used: answers
        /// taskID. None left, or no such task: not answered.
        /// </summary>
        private static void TakeBounty(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, connection.RoleID, request);
            if (role == null)
            {
                return;
            }
            int taskID = request.IntField(0);
            bool taken = false;
            long now = CopyBegin.Now();
            connection.Server.Store.Change(role, r =>
            {
                BountyRecord bounty = Current(r, now);
                BountyRecord.Bounty task = bounty.Tasks.FirstOrDefault(t => t.TaskId == taskID && !t.Taken);
                if (task == null || bounty.Takes <= 0)
                {
                    return;
                }
                if (bounty.Takes == BountyTakes)
                {
                    bounty.TakeTime = now;
                }
                bounty.Takes--;
                task.Taken = true;
                task.AddTime = now;
                taken = true;
            });
            if (!taken)
            {
                connection.Server.Log("{0} -> {1}: role {2} cannot take bounty {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, taskID);
                return;
            }
            connection.Send(TCPGameServerCmd.CMD_XUANSHANG_JIEQU_REQUEST, taskID.ToString());
        }

        /// <summary>
        /// roleID. A new deal in place of the role's tasks: free while the day's free refreshes last, else for
        /// BountyRefreshCost UserMoney; answers the new tasks (List of RewardTaskData). Too little money: not answered.
        /// </summary>
        private static void RefreshBounties(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<RewardTaskData> answer = null;
            connection.Server.Store.Change(role, r =>
            {
                BountyRecord bounty = Current(r, CopyBegin.Now());
                if (bounty.FreeUsed < BountyFreeRefreshes)
                {
                    bounty.FreeUsed++;
                }
                else if (r.UserMoney >= BountyRefreshCost)
                {
                    Award.Take(r, (int)MoneyTypes.ZuanShi, BountyRefreshCost);
                }
                else
                {
                    return;
                }
                Deal(r);
                answer = MainData(r, bounty).RewardTaskDataList;
            });
            if (answer == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} has no free refresh left and too little money, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID);
                return;
            }
            connection.SendProto(TCPGameServerCmd.CMD_XUANSHANG_REFRESH_REQUEST, answer);
        }

        /// <summary>
        /// No fields. Answers the roles the connection's role may ask to help (List of HuZhuPlayerInfo): the others
        /// playing.
        /// </summary>
        private static void BountyHelpers(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, connection.RoleID, request);
            if (role == null)
            {
                return;
            }
            List<HuZhuPlayerInfo> answer = new List<HuZhuPlayerInfo>();
            foreach (Connection other in connection.Server.Connections.Where(c => c.RoleID >= 0 && c.RoleID != role.RoleID))
            {
                Store.Role helper = connection.Server.Store.Find(other.RoleID);
                if (helper != null)
                {
                    answer.Add(new HuZhuPlayerInfo { Id = helper.RoleID, Level = helper.Level, Name = helper.Name, Occupation = helper.Occupation });
                }
            }
            connection.SendProto(TCPGameServerCmd.CMD_XUANSHANG_YAOQINGLIST_REQUEST, answer);
        }

        /// <summary>
        /// state:roleID:taskID. 0: the connection's role asks the role playing roleID to help with its taken task taskID
        /// (kept). 1: the one asked accepts the invitation of roleID's task: it helps. 2: it refuses: the invitation goes.
        /// The other side (the one asked, the inviter) is told state:roleID:taskID:roleName, roleID the connection's.
        /// </summary>
        private static void InviteToBounty(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, connection.RoleID, request);
            if (role == null)
            {
                return;
            }
            int state = request.IntField(0);
            int otherID = request.IntField(1);
            int taskID = request.IntField(2);
            Store.Role owner = state == InviteAsk ? role : connection.Server.Store.Find(otherID);
            int invited = state == InviteAsk ? otherID : role.RoleID;
            bool done = false;
            if (owner != null && (state != InviteAsk || Leader.ConnectionOf(connection.Server, otherID) != null))
            {
                connection.Server.Store.Change(owner, r =>
                {
                    BountyRecord.Bounty task = r.Bounty.Tasks.FirstOrDefault(t => t.TaskId == taskID && t.Taken && t.BuddyId == 0);
                    if (task == null || (state != InviteAsk && task.InvitedId != invited))
                    {
                        return;
                    }
                    task.InvitedId = state == InviteAsk ? invited : 0;
                    if (state == InviteAccept)
                    {
                        task.BuddyId = role.RoleID;
                        task.BuddyName = role.Name;
                    }
                    done = true;
                });
            }
            if (!done)
            {
                connection.Server.Log("{0} -> {1}: no bounty {2} of role {3} to invite role {4} to, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), taskID, owner != null ? owner.RoleID : otherID, invited);
                return;
            }
            Connection otherConnection = Leader.ConnectionOf(connection.Server, state == InviteAsk ? invited : owner.RoleID);
            if (otherConnection != null)
            {
                otherConnection.Send(TCPGameServerCmd.CMD_XUANSHANG_INVITATION, string.Join(":", state, role.RoleID, taskID, role.Name));
            }
        }

        /// <summary>
        /// roleID:taskID. The role's done task's award (the row's Taskaward) goes to its bag, the task claimed: answers
        /// RewardTaskMainData. A task not done or claimed, or a bag too full: not answered.
        /// </summary>
        private static void BountyAward(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int taskID = request.IntField(1);
            List<Seed.SeedGoods> award = ConfigRows.Goods(ConfigRows.Str(ConfigRows.Row("Config/XuanShangTask.Xml", "Task", taskID), "Taskaward"));
            List<Store.Goods> added = null;
            RewardTaskMainData answer = null;
            connection.Server.Store.Change(role, r =>
            {
                BountyRecord.Bounty task = r.Bounty.Tasks.FirstOrDefault(t => t.TaskId == taskID && t.Done && !t.Claimed);
                if (task == null || !Award.HasRoom(r, award.Count))
                {
                    return;
                }
                task.Claimed = true;
                added = Award.Give(connection.Server.Store, r, award);
                answer = MainData(r, Current(r, CopyBegin.Now()));
            });
            if (answer == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} has no award of bounty {3} to claim, or no room, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, taskID);
                return;
            }
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmd.CMD_XUANSHANG_REWARD_REQUEST, answer);
        }

        /// <summary>
        /// The role's bounty record brought to now, under the store's lock: a take back for each interval (the second
        /// field of XuanShangTaskTime, hours) since the first of those used, the free refreshes anew on a new day, the
        /// first deal.
        /// </summary>
        private static BountyRecord Current(Store.Role role, long now)
        {
            BountyRecord bounty = role.Bounty;
            long interval = long.Parse(ConfigRows.SystemParam("XuanShangTaskTime").Split(',')[1]) * 3600 * 1000;
            for (; bounty.Takes < BountyTakes && now >= bounty.TakeTime + interval; bounty.TakeTime += interval)
            {
                bounty.Takes++;
            }
            int today = (int)(now / (24 * 3600 * 1000));
            if (bounty.FreeDay != today)
            {
                bounty.FreeDay = today;
                bounty.FreeUsed = 0;
            }
            if (bounty.Tasks.Count == 0)
            {
                Deal(role);
            }
            return bounty;
        }

        /// <summary>
        /// A new deal in place of the role's tasks, under the store's lock: the rows its level allows that follow the
        /// last one dealt, round the table.
        /// </summary>
        private static void Deal(Store.Role role)
        {
            List<XElement> rows = ConfigRows.Rows("Config/XuanShangTask.Xml", "Task").Where(t => ConfigRows.Int(t, "MinLevel") <= role.Level).ToList();
            List<BountyRecord.Bounty> tasks = role.Bounty.Tasks;
            int last = tasks.Count > 0 ? rows.FindIndex(t => ConfigRows.Int(t, "ID") == tasks[tasks.Count - 1].TaskId) : -1;
            tasks.Clear();
            for (int i = 1; i <= Math.Min(BountyDeal, rows.Count); i++)
            {
                tasks.Add(new BountyRecord.Bounty { TaskId = ConfigRows.Int(rows[(last + i) % rows.Count], "ID") });
            }
        }

        private static RewardTaskMainData MainData(Store.Role role, BountyRecord bounty)
        {
            return new RewardTaskMainData
            {
                FreeCount = BountyFreeRefreshes - bounty.FreeUsed,
                LastRrefreshTime = bounty.Takes < BountyTakes ? bounty.TakeTime : 0,
                ReceiveCount = bounty.Takes,
                RewardTaskDataList = bounty.Tasks.Select(t => new RewardTaskData
                {
                    TaskId = t.TaskId,
                    RoleId = role.RoleID,
                    IsAccess = t.Taken ? 1 : 0,
                    AddTime = t.AddTime,
                    DoingTaskVal1 = t.Val1,
                    TaskStatus = t.Done ? 1 : 0,
                    OwenerGetReward = t.Claimed ? 1 : 0,
                    BuddyId = t.BuddyId,
                    BuddyName = t.BuddyName,
                }).ToList(),
            };
        }

        /// <summary>
        /// The connection's role killed a monster of that MonsterVO id: its tasks and taken bounty tasks that target the monster go on.
        /// </summary>
        public static void MonsterKilled(Connection connection, int monsterID)
        {
            Advance(connection, TargetKillMonster, monsterID);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                return;
            }
            connection.Server.Store.Change(role, r =>
            {
                foreach (BountyRecord.Bounty task in r.Bounty.Tasks.Where(t => t.Taken && !t.Done))
                {
                    XElement row = ConfigRows.Row("Config/XuanShangTask.Xml", "Task", task.TaskId);
                    string[] target = ConfigRows.Str(row, "SelfTarget").Split(',');
                    if (ConfigRows.Int(row, "TaskClass") == BountyKill && target.Length == 2 && target[0] == monsterID.ToString())
                    {
                        task.Val1++;
                        task.Done = task.Val1 >= int.Parse(target[1]);
                    }
                }
            });
        }

        /// <summary>
        /// The connection's role used goods of that id: its tasks that target the goods go on.
        /// </summary>
        public static void GoodsUsed(Connection connection, int goodsID)
        {
            Advance(connection, TargetUseGoods, goodsID);
        }

        /// <summary>
        /// Each task of the connection's role whose target is of that type and id, and not reached, goes on by one;
        /// the client is told each task's new values, and the abyss list again when an abyss task is done.
        /// </summary>
        private static void Advance(Connection connection, int targetType, int target)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                return;
            }
            List<string> told = new List<string>();
            bool abyssDone = false;
            connection.Server.Store.Change(role, r =>
            {
                foreach (Store.Task task in r.Tasks)
                {
                    TaskRow row;
                    if (s_Tasks.TryGetValue(task.TaskID, out row) && row.TargetType == targetType && row.Target == target && task.Val1 < TargetNeedNum)
                    {
                        task.Val1++;
                        told.Add(string.Join(":", r.RoleID, task.DbID, task.TaskID, task.Val1, task.Val2));
                        abyssDone |= task.Val1 >= TargetNeedNum && AbyssBounty.Reached(r, task.DbID);
                    }
                }
            });
            foreach (string text in told)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_MODTASK, text);
            }
            if (abyssDone)
            {
                AbyssBounty.SendList(connection, role);
            }
        }

        /// <summary>
        /// roleID:npcID:taskID. Answers the new task's TaskData; a task the role is doing already is not answered.
        /// </summary>
        private static void Take(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int taskID = request.IntField(2);
            Store.Task task = null;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                if (taskID <= 0 || r.Tasks.Any(t => t.TaskID == taskID))
                {
                    return;
                }
                task = new Store.Task { DbID = server.Store.NewTaskDbID(), TaskID = taskID, AddTime = CopyBegin.Now() };
                r.Tasks.Add(task);
            });
            if (task == null)
            {
                server.Log("{0} -> {1}: role {2} is doing task {3} already, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, taskID);
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_NEWTASK, Leader.ToTaskData(task));
        }

        /// <summary>
        /// roleID:npcID:taskID:dbID:useYuanBao. The role's task goes; answers roleID:npcID:taskID:0. A task the role
        /// is not doing is not answered.
        /// </summary>
        private static void Complete(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int taskID = request.IntField(2);
            int dbID = request.IntField(3);
            bool done = false;
            TaskRow row;
            bool main = s_Tasks.TryGetValue(taskID, out row) && row.TaskClass == (int)TaskClasses.Main;
            connection.Server.Store.Change(role, r =>
            {
                done = r.Tasks.RemoveAll(t => t.DbID == dbID && t.TaskID == taskID) > 0;
                if (done)
                {
                    DailyActive.TaskHandedIn(r);
                }
                if (done && main)
                {
                    r.CompletedMainTaskID = taskID;
                }
            });
            if (!done)
            {
                connection.Server.Log("{0} -> {1}: role {2} is not doing task {3} ({4}), not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, taskID, dbID);
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_COMPLETETASK, string.Join(":", role.RoleID, request.Field(1), taskID, 0));
        }

        /// <summary>
        /// roleID:dbID:taskID. The role's task goes; answers roleID:dbID:taskID. A task the role is not doing is not
        /// answered.
        /// </summary>
        private static void Abandon(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int dbID = request.IntField(1);
            int taskID = request.IntField(2);
            bool done = false;
            connection.Server.Store.Change(role, r => done = r.Tasks.RemoveAll(t => t.DbID == dbID && t.TaskID == taskID) > 0);
            if (!done)
            {
                connection.Server.Log("{0} -> {1}: role {2} is not doing task {3} ({4}), not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, taskID, dbID);
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_ABANDONTASK, string.Join(":", role.RoleID, dbID, taskID));
        }

        /// <summary>
        /// roleID:taskID:dbID. The task's stars go up by one: answers 0:taskID:stars, or -1:taskID:0 for a task the
        /// role is not doing.
        /// </summary>
        private static void RaiseStars(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int taskID = request.IntField(1);
            int dbID = request.IntField(2);
            int stars = -1;
            connection.Server.Store.Change(role, r =>
            {
                Store.Task task = r.Tasks.FirstOrDefault(t => t.DbID == dbID && t.TaskID == taskID);
                if (task != null)
                {
                    stars = ++task.StarLevel;
                }
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_DAILYTASK_UPDATE_STAR, stars < 0 ? string.Join(":", StarNoTask, taskID, 0) : string.Join(":", StarDone, taskID, stars));
        }
    }
}
