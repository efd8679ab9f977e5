// Stand-in for the game's servers: the leader's tasks. Taking a task from an NPC answers the new TaskData under its
// request (CMD_SPR_NEWTASK), handing one in answers roleID:npcID:taskID:state (CMD_SPR_COMPLETETASK, as
// GScene.ServerCompeteTask takes them) and counts for the day's activity (DailyActive.cs), giving one up roleID:dbID:taskID (CMD_SPR_ABANDONTASK), raising a task's
// stars ret:taskID:starLevel (CMD_SPR_DAILYTASK_UPDATE_STAR). A main task handed in is the role's last completed main
// task: the class and target of a task are the ones the game's task table gives (Config/Tasks.xml of src/GameRes, as
// the client downloads it). A task's progress: when the role's act meets a task's target (a kill of its monster, a
// use of its goods), its value goes on to the target and the client is told roleID:dbID:taskID:val1:val2
// (CMD_SPR_MODTASK); the values are kept for the next begin and the hand-in. Awards are the table's, which this
// stand-in does not apply. The bounty window's tasks (CMD_XUANSHANG_INFO_REQUEST): the rows of the bounty table
// (Config/XuanShangTask.Xml) within the role's level, none taken or done, all four takes left, no free refresh.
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

        // The bounty tasks a role may take a day, as the bounty window counts them.
        private const int BountyTakes = 4;

        private static readonly Dictionary<int, TaskRow> s_Tasks = ReadTasks();

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_NEWTASK, Take);
            table.Add(TCPGameServerCmds.CMD_SPR_COMPLETETASK, Complete);
            table.Add(TCPGameServerCmds.CMD_SPR_ABANDONTASK, Abandon);
            table.Add(TCPGameServerCmds.CMD_SPR_DAILYTASK_UPDATE_STAR, RaiseStars);
            table.Add(TCPGameServerCmd.CMD_XUANSHANG_INFO_REQUEST, Bounties);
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
        /// roleID. Answers RewardTaskMainData: the bounty table's tasks the role's level allows, the role's own, none
        /// taken or done.
        /// </summary>
        private static void Bounties(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            RewardTaskMainData answer = new RewardTaskMainData { ReceiveCount = BountyTakes, RewardTaskDataList = new List<RewardTaskData>() };
            XDocument table = ReadConfig("XuanShangTask.Xml");
            foreach (XElement task in table != null ? table.Root.Elements("Task") : new XElement[0])
            {
                if (((int?)task.Attribute("MinLevel") ?? 0) <= role.Level)
                {
                    answer.RewardTaskDataList.Add(new RewardTaskData { TaskId = (int)task.Attribute("ID"), RoleId = role.RoleID });
                }
            }
            connection.SendProto(TCPGameServerCmd.CMD_XUANSHANG_INFO_REQUEST, answer);
        }

        /// <summary>
        /// The connection's role killed a monster of that MonsterVO id: its tasks that target the monster go on.
        /// </summary>
        public static void MonsterKilled(Connection connection, int monsterID)
        {
            Advance(connection, TargetKillMonster, monsterID);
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
        /// the client is told each task's new values.
        /// </summary>
        private static void Advance(Connection connection, int targetType, int target)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role == null)
            {
                return;
            }
            List<string> told = new List<string>();
            connection.Server.Store.Change(role, r =>
            {
                foreach (Store.Task task in r.Tasks)
                {
                    TaskRow row;
                    if (s_Tasks.TryGetValue(task.TaskID, out row) && row.TargetType == targetType && row.Target == target && task.Val1 < TargetNeedNum)
                    {
                        task.Val1++;
                        told.Add(string.Join(":", r.RoleID, task.DbID, task.TaskID, task.Val1, task.Val2));
                    }
                }
            });
            foreach (string text in told)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_MODTASK, text);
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
                task = new Store.Task { DbID = server.Store.NewTaskDbID(), TaskID = taskID, AddTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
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
