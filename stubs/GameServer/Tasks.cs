// Stand-in for the game's servers: the leader's tasks. Taking a task from an NPC answers the new TaskData under its
// request (CMD_SPR_NEWTASK), handing one in answers roleID:npcID:taskID:state (CMD_SPR_COMPLETETASK, as
// GScene.ServerCompeteTask takes them), giving one up roleID:dbID:taskID (CMD_SPR_ABANDONTASK), raising a task's
// stars ret:taskID:starLevel (CMD_SPR_DAILYTASK_UPDATE_STAR). A main task handed in is the role's last completed main
// task: the class of a task is the one the game's task table gives (Config/Tasks.xml of src/GameRes, as the client
// downloads it). Awards and targets are the table's, which this stand-in does not apply.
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

        private readonly Dictionary<int, int> m_TaskClasses = ReadTaskClasses();

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_NEWTASK, Take);
            table.Add(TCPGameServerCmds.CMD_SPR_COMPLETETASK, Complete);
            table.Add(TCPGameServerCmds.CMD_SPR_ABANDONTASK, Abandon);
            table.Add(TCPGameServerCmds.CMD_SPR_DAILYTASK_UPDATE_STAR, RaiseStars);
        }

        /// <summary>
        /// The task table's class of each task, from the repository's src/GameRes found above the program's folder;
        /// none when it is not there.
        /// </summary>
        private static Dictionary<int, int> ReadTaskClasses()
        {
            Dictionary<int, int> classes = new Dictionary<int, int>();
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "src", "GameRes", "GameSite", "local", "GameRes.unity3d", "Config", "Tasks.xml");
                if (File.Exists(path))
                {
                    foreach (XElement task in XDocument.Load(path).Root.Elements("Task"))
                    {
                        classes[(int)task.Attribute("ID")] = (int?)task.Attribute("TaskClass") ?? 0;
                    }
                    break;
                }
            }
            return classes;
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
        private void Complete(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int taskID = request.IntField(2);
            int dbID = request.IntField(3);
            bool done = false;
            int taskClass;
            bool main = m_TaskClasses.TryGetValue(taskID, out taskClass) && taskClass == (int)TaskClasses.Main;
            connection.Server.Store.Change(role, r =>
            {
                done = r.Tasks.RemoveAll(t => t.DbID == dbID && t.TaskID == taskID) > 0;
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
