// Stand-in for the game's servers: the operator events, from the role's record and the shipped rows. The seven-day
// event (Config/XinFuKuangHuan: GoalType.xml the days' tabs, SevenDayGoal.xml their goals) runs from the role's
// creation: day 1 is the day it was made. Its info answers each day so far with its tabs' goals, the role's progress
// (a level goal, TypeGoal 1: the role's level; others none) and their state, 0 not reached, 1 reached, 2 claimed
// (CMD_SPR_QUERY_7DAY_INFO: day -> SevenDaysActivityData2Client list); a claim of a reached goal gives its GoodsOne and
// GoodsTwo and answers day:tabID:itemID:result:value1:value2:state (CMD_SPR_FEACH_7DAY_AWARD: 0 done, -1000 no such
// goal of that day's tab, -1001 claimed already, -1002 not reached, -1006 no room in the bag).
// The merged-server events began the day this stand-in started (CMD_SPR_MERGESERVER_OPENTIME: its date); their login
// gift (Config/MergeActivity/MergeLogin.xml, type 81) is a gift a day of each row, the rows with a VIP level for a role
// of that VIP level: the info answers ResHFActivityData with ResMergeServerLoginData (the plain and the VIP gift's
// state: 1 to claim, 2 claimed, 0 neither; CMD_SPR_MERGESERVER_INFOS), a claim gives the row's goods and answers
// ResHFActivityAwardData with the row's id (CMD_SPR_MERGESERVER_AWARD; MergeActivityErrorCode: 16 done, 12 claimed
// already, 13 not its VIP level, 3 no room in the bag, 5 no such row). The other merged-server events are not answered.
// The operators' activities asked by id (the returning players' awards: MsgMActivityReq, 17225) are the stand-in's own
// settings (events.json: the client holds no table of them): the info answers MsgMActivityRsp with the awards, each
// with its goods for every occupation, and the role's value and state of each (0 not reached, 1 to claim, 2 claimed;
// the value the role's VIP level for an award of Type 25, else the days it has begun the game on); a claim of a
// reached award (MsgMActivityAwardReq, CMD_SPR_ACTIVITY_AWARD) gives its goods and answers the activity again. An
// activity not kept is not answered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Events : ICommandArea
    {
        private const string GoalTypes = "Config/XinFuKuangHuan/GoalType.xml";
        private const string Goals = "Config/XinFuKuangHuan/SevenDayGoal.xml";

        private const int SevenDayDone = 0;
        private const int SevenDayNoGoal = -1000;
        private const int SevenDayClaimed = -1001;
        private const int SevenDayNotReached = -1002;
        private const int SevenDayBagFull = -1006;

        private const int StateNotReached = 0;
        private const int StateReached = 1;
        private const int StateClaimed = 2;

        private const int LevelGoal = 1;

        private const string MergeLogins = "Config/MergeActivity/MergeLogin.xml";
        private const int MergeLoginType = 81;
        private const int MergeNotTake = 1;
        private const int MergeTaken = 2;
        private const int MergeBagFull = 3;
        private const int MergeNoRow = 5;
        private const int MergeClaimed = 12;
        private const int MergeNotVip = 13;
        private const int MergeDone = 16;

        /// <summary>
        /// The day the merged-server events began: the day this stand-in started.
        /// </summary>
        private static readonly DateTime s_MergeDay = DateTime.Now.Date;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_QUERY_7DAY_INFO, SevenDayInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_FEACH_7DAY_AWARD, SevenDayClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_MERGESERVER_OPENTIME, MergeOpenTime);
            table.Add(TCPGameServerCmds.CMD_SPR_MERGESERVER_INFOS, MergeInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_MERGESERVER_AWARD, MergeClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, ActivityInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARD, ActivityClaim);
        }

        /// <summary>
        /// The seven-day event's day of the role: 1 on the day it was made, no later than the last day of GoalType.
        /// </summary>
        private static int SevenDay(Store.Role role)
        {
            int last = ConfigRows.Rows(GoalTypes, "GoalType").Select(r => ConfigRows.Int(r, "day")).DefaultIfEmpty(0).Max();
            DateTime made = DateTimeOffset.FromUnixTimeSeconds(role.RegTime).LocalDateTime.Date;
            return Math.Min(last, (int)(DateTime.Now.Date - made).TotalDays + 1);
        }

        /// <summary>
        /// The goals of a tab (GoalType's Lx_shijian: goal ids separated by ',').
        /// </summary>
        private static List<XElement> TabGoals(XElement tab)
        {
            List<XElement> goals = ConfigRows.Rows(Goals, "SevenDayGoal");
            List<XElement> list = new List<XElement>();
            foreach (string id in ConfigRows.Str(tab, "Lx_shijian").Split(','))
            {
                XElement goal = goals.FirstOrDefault(g => ConfigRows.Str(g, "ID") == id.Trim());
                if (goal != null)
                {
                    list.Add(goal);
                }
            }
            return list;
        }

        private static int Progress(Store.Role role, XElement goal)
        {
            return ConfigRows.Int(goal, "TypeGoal") == LevelGoal ? role.Level : 0;
        }

        private static int State(Store.Role role, int day, XElement goal)
        {
            if (role.Events.SevenDayClaims.Contains(day + ":" + ConfigRows.Int(goal, "ID")))
            {
                return StateClaimed;
            }
            return Progress(role, goal) >= ConfigRows.Int(goal, "Lx_mubiao1") ? StateReached : StateNotReached;
        }

        /// <summary>
        /// roleID. Answers each day so far with its tabs' goals, the role's progress and their state.
        /// </summary>
        private static void SevenDayInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            Dictionary<int, List<SevenDaysActivityData2Client>> days = new Dictionary<int, List<SevenDaysActivityData2Client>>();
            connection.Server.Store.Read(role, r =>
            {
                int today = SevenDay(r);
                foreach (XElement tab in ConfigRows.Rows(GoalTypes, "GoalType").Where(t => ConfigRows.Int(t, "day") <= today))
                {
                    int day = ConfigRows.Int(tab, "day");
                    if (!days.ContainsKey(day))
                    {
                        days[day] = new List<SevenDaysActivityData2Client>();
                    }
                    days[day].Add(new SevenDaysActivityData2Client
                    {
                        TabID = ConfigRows.Int(tab, "ID"),
                        ActivityGoalList = TabGoals(tab).Select(g => new SevenDaysActivityData
                        {
                            ItemId = ConfigRows.Int(g, "ID"),
                            Goods = ConfigRows.Str(g, "GoodsOne"),
                            MoneyType = ConfigRows.Int(g, "MoneyType"),
                            Value_1 = Progress(r, g),
                            mState = State(r, day, g),
                        }).ToList(),
                    });
                }
                return days;
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERY_7DAY_INFO, days);
        }

        /// <summary>
        /// roleID:day:itemID:tabID. A reached goal of that day's tab, once: its goods.
        /// </summary>
        private static void SevenDayClaim(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int day = request.IntField(1);
            int itemID = request.IntField(2);
            int tabID = request.IntField(3);
            int result = SevenDayDone;
            int value = 0;
            int state = StateNotReached;
            List<Store.Goods> added = new List<Store.Goods>();
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                XElement tab = ConfigRows.Row(GoalTypes, "GoalType", tabID);
                XElement goal = tab != null && ConfigRows.Int(tab, "day") == day && day <= SevenDay(r) ? TabGoals(tab).FirstOrDefault(g => ConfigRows.Int(g, "ID") == itemID) : null;
                if (goal == null)
                {
                    result = SevenDayNoGoal;
                    return;
                }
                value = Progress(r, goal);
                state = State(r, day, goal);
                List<Seed.SeedGoods> goods = ConfigRows.Goods(ConfigRows.Str(goal, "GoodsOne")).Concat(ConfigRows.Goods(ConfigRows.Str(goal, "GoodsTwo"))).ToList();
                if (state == StateClaimed)
                {
                    result = SevenDayClaimed;
                }
                else if (state == StateNotReached)
                {
                    result = SevenDayNotReached;
                }
                else if (!Award.HasRoom(r, goods.Count))
                {
                    result = SevenDayBagFull;
                }
                else
                {
                    added = Award.Give(server.Store, r, goods);
                    r.Events.SevenDayClaims.Add(day + ":" + itemID);
                    state = StateClaimed;
                }
            });
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_FEACH_7DAY_AWARD, string.Join(":", day, tabID, itemID, result, value, 0, state));
        }
    
        /// <summary>
        /// ReqHFActivityData. Answers the date the merged-server events began.
        /// </summary>
        private static void MergeOpenTime(Connection connection, Request request)
        {
            if (connection.RoleID >= 0)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_MERGESERVER_OPENTIME, new ResHFMergeServerActivityOpenTime { starttime = s_MergeDay.ToString("yyyy-MM-dd HH:mm:ss") });
            }
        }

        /// <summary>
        /// The login gift's state of a MergeLogin row for the role today.
        /// </summary>
        private static int MergeState(Store.Role role, XElement row)
        {
            if (row == null || Vip.Level(role.Events.VipExp) < ConfigRows.Int(row, "VIP"))
            {
                return 0;
            }
            return role.Events.MergeLoginClaims.Contains(DateTime.Now.ToString("yyyy-MM-dd") + ":" + ConfigRows.Int(row, "ID")) ? MergeTaken : MergeNotTake;
        }

        /// <summary>
        /// ReqNYActivityData (type). The login gift (81): the plain and the VIP row's state today.
        /// </summary>
        private static void MergeInfo(Connection connection, Request request)
        {
            ReqNYActivityData asked = DataHelperEx.BytesToObject<ReqNYActivityData>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (asked == null || role == null || asked.type != MergeLoginType)
            {
                connection.Server.Log("{0} -> {1}: not the login gift, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            List<XElement> rows = ConfigRows.Rows(MergeLogins, "MergeLogin");
            ResMergeServerLoginData state = connection.Server.Store.Read(role, r => new ResMergeServerLoginData
            {
                resCode = MergeDone,
                loginState = MergeState(r, rows.FirstOrDefault(x => ConfigRows.Int(x, "VIP") <= 0)),
                vipLoginState = MergeState(r, rows.FirstOrDefault(x => ConfigRows.Int(x, "VIP") > 0)),
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MERGESERVER_INFOS, new ResHFActivityData { type = MergeLoginType, objArray = DataHelperEx.ObjectToBytes(state) });
        }

        /// <summary>
        /// ReqHFActivityAwardData (type, the MergeLogin row). Today's gift of the row, once.
        /// </summary>
        private static void MergeClaim(Connection connection, Request request)
        {
            ReqHFActivityAwardData asked = DataHelperEx.BytesToObject<ReqHFActivityAwardData>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (asked == null || role == null || asked.type != MergeLoginType)
            {
                connection.Server.Log("{0} -> {1}: not the login gift, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            XElement row = ConfigRows.Row(MergeLogins, "MergeLogin", asked.value);
            List<Seed.SeedGoods> goods = ConfigRows.Goods(ConfigRows.Str(row, "Goods"));
            int result = MergeDone;
            List<Store.Goods> added = new List<Store.Goods>();
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                int state = MergeState(r, row);
                if (row == null)
                {
                    result = MergeNoRow;
                }
                else if (state == MergeTaken)
                {
                    result = MergeClaimed;
                }
                else if (state != MergeNotTake)
                {
                    result = MergeNotVip;
                }
                else if (!Award.HasRoom(r, goods.Count))
                {
                    result = MergeBagFull;
                }
                else
                {
                    added = Award.Give(server.Store, r, goods);
                    r.Events.MergeLoginClaims.Add(DateTime.Now.ToString("yyyy-MM-dd") + ":" + asked.value);
                }
            });
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MERGESERVER_AWARD, new ResHFActivityAwardData { type = MergeLoginType, value = asked.value, resCode = result });
        }
    
        private const int VipAward = 25;
        private const int AwardNotReached = 0;
        private const int AwardToClaim = 1;
        private const int AwardClaimed = 2;

        private static int AwardValue(Store.Role role, Mall.Achievement award)
        {
            return award.Type == VipAward ? Vip.Level(role.Events.VipExp) : role.LoginDays;
        }

        private static int AwardState(Store.Role role, Mall.Activity activity, Mall.Achievement award)
        {
            if (role.Events.ActivityClaims.Contains(activity.Id + ":" + award.ID))
            {
                return AwardClaimed;
            }
            return AwardValue(role, award) >= award.Condition1 ? AwardToClaim : AwardNotReached;
        }

        /// <summary>
        /// The activity's awards and the role's value and state of each.
        /// </summary>
        private static MsgMActivityRsp ActivityOf(Store.Role role, Mall.Activity activity)
        {
            MsgMActivityRsp rsp = new MsgMActivityRsp
            {
                m_activity = new MActivityData { m_Id = activity.Id, m_beginDate = DateTime.Now.Date, m_endDate = DateTime.Now.Date.AddDays(7) },
                m_archiements = new Dictionary<int, MsgAchievementItem>(),
                m_roleActivity = new MRoleActivity { m_achievements = new Dictionary<int, MActivityRoleAchievement>(), m_custom = string.Empty },
            };
            foreach (Mall.Achievement award in activity.Achievements)
            {
                Dictionary<int, List<GoodsData>> goods = new Dictionary<int, List<GoodsData>>();
                for (int occupation = (int)AldaRix.GameEngine.Logic.Occupation.Warrior; occupation < (int)AldaRix.GameEngine.Logic.Occupation.MaxOccupation; occupation++)
                {
                    goods[occupation] = award.Goods.Select(g => new GoodsData { GoodsID = g.GoodsID, GCount = g.GCount, Binding = g.Binding, Props = string.Empty, Jewellist = string.Empty, Starttime = Leader.NoTime, Endtime = Leader.NoTime }).ToList();
                }
                rsp.m_archiements[award.ID] = new MsgAchievementItem { ActID = activity.Id, ID = award.ID, Name = award.Name, Type = award.Type, Condition1 = award.Condition1, Description = string.Empty, Awards = goods };
                rsp.m_roleActivity.m_achievements[award.ID] = new MActivityRoleAchievement { m_id = award.ID, m_value = AwardValue(role, award), m_awardState = AwardState(role, activity, award) };
            }
            return rsp;
        }

        /// <summary>
        /// MsgMActivityReq. Answers the activity kept of that id.
        /// </summary>
        private static void ActivityInfo(Connection connection, Request request)
        {
            MsgMActivityReq asked = DataHelperEx.BytesToObject<MsgMActivityReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            Mall.Activity activity = asked != null ? Mall.Setup.Activities.FirstOrDefault(a => a.Id == asked.m_Id) : null;
            if (role == null || activity == null)
            {
                connection.Server.Log("{0} -> {1}: no such activity, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, connection.Server.Store.Read(role, r => ActivityOf(r, activity)));
        }

        /// <summary>
        /// MsgMActivityAwardReq. A reached award, once (and while the bag has room): its goods; answers the
        /// activity.
        /// </summary>
        private static void ActivityClaim(Connection connection, Request request)
        {
            MsgMActivityAwardReq asked = DataHelperEx.BytesToObject<MsgMActivityAwardReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            Mall.Activity activity = asked != null ? Mall.Setup.Activities.FirstOrDefault(a => a.Id == asked.m_Id) : null;
            Mall.Achievement award = activity != null ? activity.Achievements.FirstOrDefault(a => a.ID == asked.m_achiementId) : null;
            if (role == null || award == null)
            {
                connection.Server.Log("{0} -> {1}: no such award, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            List<Store.Goods> added = new List<Store.Goods>();
            MsgMActivityRsp rsp = null;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                if (AwardState(r, activity, award) == AwardToClaim && Award.HasRoom(r, award.Goods.Count))
                {
                    added = Award.Give(server.Store, r, award.Goods);
                    r.Events.ActivityClaims.Add(activity.Id + ":" + award.ID);
                }
                rsp = ActivityOf(r, activity);
            });
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARD, rsp);
        }
    }
}
