// Stand-in for the game's servers: the abyss bounty (the cross-server world's bounty, the task window's ShenYuanShangJin
// rows), whose tasks are Config/Tasks.xml rows of the class ShenYuanShangJin, kept in the role's record (BountyRecord).
// A role offered abyss tasks (the seed's AbyssTasks) is told its list (KF_Info) as it enters its map
// (CMD_SPR_GET_SYRW_LIST, answered alike when asked); take (CMD_SPR_JIESHOUSYRW roleID:dbID: the role's task, told as
// CMD_SPR_NEWTASK, then its entry, KF_TaskData), give up (CMD_SPR_FANSHENGWU roleID:dbID: the task goes, told as
// CMD_SPR_ABANDONTASK, then dbID), refresh (CMD_SPR_SHUAXINSYRW roleID: the offered entries dealt anew, free
// FreeRefreshNum times a day, then for RefreshGoodsNum of the goods RefreshGoodsID, else for RefreshResPrices UserMoney:
// KF_Info) and the award (CMD_SPR_SHILINGJIANGLI roleID:dbID: a done task handed in, told as CMD_SPR_COMPLETETASK, its
// goods to the bag: KF_Info). A task taken and done (its kill counted by Tasks.cs) is told in the list again. The
// counts and costs are Config/KFTaskConfigs.xml's (DayMaxNum tasks finished a day); each task's award, goods 2001, is
// chosen here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class AbyssBounty : ICommandArea
    {
        // An entry's state, as the task window reads it: offered, taken, done.
        public const int Offered = 0;
        public const int Taken = 1;
        public const int Done = 2;

        private const int AwardGoods = 2001;
        private const int AwardCount = 1;

        public void Register(CommandTable table)
        {
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, List);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_SYRW_LIST, List);
            table.Add(TCPGameServerCmds.CMD_SPR_JIESHOUSYRW, Take);
            table.Add(TCPGameServerCmds.CMD_SPR_FANSHENGWU, GiveUp);
            table.Add(TCPGameServerCmds.CMD_SPR_SHUAXINSYRW, Refresh);
            table.Add(TCPGameServerCmds.CMD_SPR_SHILINGJIANGLI, Award);
        }

        /// <summary>
        /// A value of Config/KFTaskConfigs.xml; 0 for none.
        /// </summary>
        private static int Param(string name, int index = 0)
        {
            XElement row = ConfigRows.Rows("Config/KFTaskConfigs.xml", "Config").FirstOrDefault(r => ConfigRows.Str(r, "Name") == name);
            string[] values = ConfigRows.Str(row, "Value").Split(',');
            int value;
            return int.TryParse(values[Math.Min(index, values.Length - 1)], out value) ? value : 0;
        }

        /// <summary>
        /// The role's record with the day's counts anew on a new day, under the store's lock.
        /// </summary>
        private static BountyRecord Current(Store.Role role)
        {
            int today = (int)(DateTimeOffset.Now.ToUnixTimeSeconds() / (24 * 3600));
            if (role.Bounty.AbyssDay != today)
            {
                role.Bounty.AbyssDay = today;
                role.Bounty.AbyssFinished = 0;
                role.Bounty.AbyssRefreshes = 0;
            }
            return role.Bounty;
        }

        /// <summary>
        /// The offered entries dealt anew (count of them, at least one), under the store's lock: the class's task rows
        /// that follow the last one offered, round the table, each with a new DbID.
        /// </summary>
        public static void Deal(Store store, Store.Role role, int count)
        {
            List<int> rows = ConfigRows.Rows("Config/Tasks.xml", "Task").Where(t => ConfigRows.Int(t, "TaskClass") == (int)TaskClasses.ShenYuanShangJin).Select(t => ConfigRows.Int(t, "ID")).ToList();
            List<BountyRecord.Abyss> tasks = role.Bounty.AbyssTasks;
            int next = tasks.Count > 0 ? rows.IndexOf(tasks[tasks.Count - 1].TaskID) + 1 : 0;
            tasks.RemoveAll(a => a.State == Offered);
            for (int i = 0; i < Math.Max(count, 1) && rows.Count > 0; i++)
            {
                tasks.Add(new BountyRecord.Abyss { DbID = store.NewTaskDbID(), TaskID = rows[(next + i) % rows.Count] });
            }
        }

        /// <summary>
        /// The role's task of that DbID reached its target, under the store's lock: its entry, taken, is done; true
        /// when it was an abyss task.
        /// </summary>
        public static bool Reached(Store.Role role, int dbID)
        {
            BountyRecord.Abyss entry = role.Bounty.AbyssTasks.FirstOrDefault(a => a.DbID == dbID && a.State == Taken);
            if (entry != null)
            {
                entry.State = Done;
            }
            return entry != null;
        }

        private static KF_TaskData Entry(BountyRecord.Abyss entry)
        {
            return new KF_TaskData
            {
                DBID = entry.DbID,
                TaskID = entry.TaskID,
                State = entry.State,
                RewardList = new List<KF_TaskReward> { new KF_TaskReward { RewardType = AwardGoods, RewardCount = AwardCount } },
            };
        }

        private static KF_Info Info(BountyRecord bounty)
        {
            return new KF_Info { FinishTimes = bounty.AbyssFinished, RefreshTimes = bounty.AbyssRefreshes, TaskDataList = bounty.AbyssTasks.Select(Entry).ToList() };
        }

        /// <summary>
        /// Tells the role on the connection its abyss list (CMD_SPR_GET_SYRW_LIST).
        /// </summary>
        public static void SendList(Connection connection, Store.Role role)
        {
            KF_Info info = null;
            connection.Server.Store.Change(role, r => info = Info(Current(r)));
            connection.SendProto(TCPGameServerCmds.CMD_SPR_GET_SYRW_LIST, info);
        }

        /// <summary>
        /// roleID. Answers the role's abyss list; as the role enters its map, only a role offered abyss tasks is told.
        /// </summary>
        private static void List(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null && (request.CmdId == (int)TCPGameServerCmds.CMD_SPR_GET_SYRW_LIST || role.Bounty.AbyssTasks.Count > 0))
            {
                SendList(connection, role);
            }
        }

        /// <summary>
        /// roleID:dbID. An offered entry is taken, while no other is taken and the day's DayMaxNum are not all finished:
        /// the role does its task (CMD_SPR_NEWTASK), and the entry is answered. Else not answered.
        /// </summary>
        private static void Take(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int dbID = request.IntField(1);
            Store.Task task = null;
            KF_TaskData answer = null;
            connection.Server.Store.Change(role, r =>
            {
                BountyRecord bounty = Current(r);
                BountyRecord.Abyss entry = bounty.AbyssTasks.FirstOrDefault(a => a.DbID == dbID && a.State == Offered);
                if (entry == null || bounty.AbyssTasks.Any(a => a.State != Offered) || bounty.AbyssFinished >= Param("DayMaxNum"))
                {
                    return;
                }
                entry.State = Taken;
                task = new Store.Task { DbID = entry.DbID, TaskID = entry.TaskID, AddTime = CopyBegin.Now() };
                r.Tasks.Add(task);
                answer = Entry(entry);
            });
            if (answer == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} cannot take abyss task {3}, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, dbID);
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_NEWTASK, Leader.ToTaskData(task));
            connection.SendProto(TCPGameServerCmds.CMD_SPR_JIESHOUSYRW, answer);
        }

        /// <summary>
        /// roleID:dbID. A taken entry is offered again and the role's task goes (CMD_SPR_ABANDONTASK roleID:dbID:taskID);
        /// answers dbID. An entry not taken: not answered.
        /// </summary>
        private static void GiveUp(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int dbID = request.IntField(1);
            BountyRecord.Abyss given = null;
            connection.Server.Store.Change(role, r =>
            {
                given = r.Bounty.AbyssTasks.FirstOrDefault(a => a.DbID == dbID && a.State == Taken);
                if (given != null)
                {
                    given.State = Offered;
                    r.Tasks.RemoveAll(t => t.DbID == dbID);
                }
            });
            if (given == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} has no abyss task {3} taken, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, dbID);
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_ABANDONTASK, string.Join(":", role.RoleID, dbID, given.TaskID));
            connection.Send(TCPGameServerCmds.CMD_SPR_FANSHENGWU, dbID.ToString());
        }

        /// <summary>
        /// roleID. The offered entries dealt anew: free FreeRefreshNum times a day, then for RefreshGoodsNum of the goods
        /// RefreshGoodsID while the role holds them, else for RefreshResPrices UserMoney (each the value of the paid
        /// refresh's turn, the last for every later one); answers the list. Too little money: not answered.
        /// </summary>
        private static void Refresh(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            KF_Info answer = null;
            List<SCModGoods> changes = null;
            connection.Server.Store.Change(role, r =>
            {
                BountyRecord bounty = Current(r);
                int paid = bounty.AbyssRefreshes - Param("FreeRefreshNum");
                if (paid >= 0)
                {
                    changes = Growth.Take(r, new[] { new KeyValuePair<int, int>(Param("RefreshGoodsID"), Param("RefreshGoodsNum", paid)) });
                    if (changes == null && r.UserMoney < Param("RefreshResPrices", paid))
                    {
                        return;
                    }
                    if (changes == null)
                    {
                        ServerStandIn.Award.Take(r, (int)MoneyTypes.YuanBao, Param("RefreshResPrices", paid));
                    }
                }
                bounty.AbyssRefreshes++;
                Deal(connection.Server.Store, r, bounty.AbyssTasks.Count(a => a.State == Offered));
                answer = Info(bounty);
            });
            if (answer == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} has too little to refresh the abyss tasks, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID);
                return;
            }
            Growth.Send(connection, changes);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_SHUAXINSYRW, answer);
        }

        /// <summary>
        /// roleID:dbID. A done entry's task is handed in (CMD_SPR_COMPLETETASK roleID:0:taskID:0), its goods go to the
        /// bag and the day's finished count goes up; the offered entries, it with them, are dealt anew; answers the list.
        /// An entry not done, or a full bag: not answered.
        /// </summary>
        private static void Award(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int dbID = request.IntField(1);
            BountyRecord.Abyss done = null;
            List<Store.Goods> added = null;
            KF_Info answer = null;
            connection.Server.Store.Change(role, r =>
            {
                BountyRecord bounty = Current(r);
                done = bounty.AbyssTasks.FirstOrDefault(a => a.DbID == dbID && a.State == Done);
                if (done == null || !ServerStandIn.Award.HasRoom(r, 1))
                {
                    done = null;
                    return;
                }
                r.Tasks.RemoveAll(t => t.DbID == dbID);
                added = ServerStandIn.Award.Give(connection.Server.Store, r, new[] { new Seed.SeedGoods { GoodsID = AwardGoods, GCount = AwardCount } });
                bounty.AbyssFinished++;
                done.State = Offered;
                Deal(connection.Server.Store, r, bounty.AbyssTasks.Count(a => a.State == Offered));
                answer = Info(bounty);
            });
            if (answer == null)
            {
                connection.Server.Log("{0} -> {1}: role {2} has no abyss task {3} done, or no room, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), role.RoleID, dbID);
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_COMPLETETASK, string.Join(":", role.RoleID, 0, done.TaskID, 0));
            ServerStandIn.Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_SHILINGJIANGLI, answer);
        }
    }
}
