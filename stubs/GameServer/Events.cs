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
// The operators' activities are the stand-in's own settings (events.json: the client holds no table of them). Their
// tab list (MsgMActivityListReq, CMD_SPR_ACTIVITY_GET_LIST) answers MsgMActivityListRsp: each activity's tab (the group
// of the windows that list it, the window it opens, open from today for its days; the returning players' groups and
// their welfare tabs to a returning role only) and whether the role is a returning one (back after the settings'
// AwayDays away, for the guide's days). An activity asked by id (MsgMActivityReq,
// 17225) answers MsgMActivityRsp with its awards (each with its goods for every occupation), top-up rows, ranks (the
// zone's roles by the activity's value, those above 0) and shown goods, the role's value (its login days, level,
// today's diamonds spent, charm, or what it has charged: no payment is ever made, so none) and the state of each
// award and row (0 not reached, 1 to claim, 2 claimed; an award of Type 25 counts the VIP level); a claim of a reached
// one (MsgMActivityAwardReq, CMD_SPR_ACTIVITY_AWARD) gives its goods and answers the activity again. An activity not
// kept is not answered. The server-open events' times (CMD_SPR_NEWZONE_TIME) are the week from the day this stand-in
// started. The returning players' guide (bare 3333-3335): a returning role's info answers TaskUiInfo (the day of its
// return, the login awards by day and those claimed, the tasks with the role's level as their progress: 2 reached, 1
// claimed); a login day's award (from its day on) and a reached task's award are given once and answered ResOne with
// the id; not answered otherwise.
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
        private const int MergeLoginType = (int)HeFuHuoDongType.HFHDT_DengLuLiBao;
        private const int MergeNotTake = (int)MergeRewardState.NOT_TAKE;
        private const int MergeTaken = (int)MergeRewardState.ALREADY_TAKE;
        private const int MergeBagFull = (int)MergeActivityErrorCode.BAG_SPACE_NO_ENOUGH;
        private const int MergeNoRow = (int)MergeActivityErrorCode.INPUT_PARAMS_ERROR;
        private const int MergeClaimed = (int)MergeActivityErrorCode.REPEAT_REWARD_ERROR;
        private const int MergeNotVip = (int)MergeActivityErrorCode.REWARD_CONDITION_ERROR;
        private const int MergeDone = (int)MergeActivityErrorCode.SUCCESS;

        /// <summary>
        /// The day the merged-server events began: the day this stand-in started.
        /// </summary>
        internal static readonly DateTime s_MergeDay = DateTime.Now.Date;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_QUERY_7DAY_INFO, SevenDayInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_FEACH_7DAY_AWARD, SevenDayClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_MERGESERVER_OPENTIME, MergeOpenTime);
            table.Add(TCPGameServerCmds.CMD_SPR_MERGESERVER_INFOS, MergeInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_MERGESERVER_AWARD, MergeClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, ActivityInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARD, ActivityClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_LIST, ActivityList);
            table.Add(TCPGameServerCmds.CMD_SPR_NEWZONE_TIME, NewZoneTime);
            table.Add(TCPGameServerCmds.CMD_SPR_RA_GET_ACTIIVITY_INFO, GuideInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_RA_TAKE_LOGIN_AWARD, GuideLoginClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_RA_TAKE_TASK_AWARD, GuideTaskClaim);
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
                if (asked == null || role == null || !MergePages.Info(connection, role, asked.type))
                {
                    connection.Server.Log("{0} -> {1}: not the login gift, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                }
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
                if (asked == null || role == null || !MergePages.Claim(connection, role, asked.type, asked.value))
                {
                    connection.Server.Log("{0} -> {1}: not the login gift, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                }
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
        private const int AwardNotReached = (int)MActivityAwardState.NotGain;
        private const int AwardToClaim = (int)MActivityAwardState.CanGain;
        private const int AwardClaimed = (int)MActivityAwardState.Gained;
        private const int StageCharge = 23;

        /// <summary>
        /// The day the server-open events began: the day this stand-in started.
        /// </summary>
        private static readonly DateTime s_OpenDay = DateTime.Now.Date;

        /// <summary>
        /// The server-open events whose times the server-open window reads (KaiFuHuoDongMainUI.CanShowBtn).
        /// </summary>
        private static readonly int[] s_NewZoneEvents = { 33, 36, 47 };

        /// <summary>
        /// The activity's tab: open from today for its days.
        /// </summary>
        private static MActivityTabItem TabOf(Mall.Activity a)
        {
            return new MActivityTabItem
            {
                ActID = a.Id, Group = a.Group, UIID = a.UIID, Index = a.Index, Type = a.Type, Name = a.Name, Param = a.Param,
                StringParam = a.StringParam, Background = a.Background, Image = a.Image, Question = a.Question,
                Exclamation = a.Exclamation, RedPoint = a.RedPoint, Switch = true, FromDate = DateTime.Now.Date,
                ToDate = DateTime.Now.Date.AddDays(a.Days).AddSeconds(-1),
            };
        }

        /// <summary>
        /// Whether the role is a returning one: back from AwayDays or more away, its return no more than the guide's
        /// days ago.
        /// </summary>
        public static bool IsCallBack(Store.Role role)
        {
            DateTime back;
            return DateTime.TryParse(role.Events.CallBackDate, out back) && (DateTime.Now.Date - back.Date).TotalDays < Mall.Setup.CallBack.Days;
        }

        /// <summary>
        /// Whether the activity is a returning role's only: of the call-back or returning-exclusive events' groups
        /// (FuLiTabVO.TYPE_FULITAB 8 and 9), or the welfare's tab that opens them (790, 797).
        /// </summary>
        private static bool ForReturning(Mall.Activity a)
        {
            return a.Group == (int)FuLiTabVO.TYPE_FULITAB.CALLBACK || a.Group == (int)FuLiTabVO.TYPE_FULITAB.HuiGuiZhuanShuActivity
                || a.UIID == (int)AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CallBackActivityMainUI
                || a.UIID == (int)AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_HuiGuiZhuanShuActivityMain;
        }

        /// <summary>
        /// MsgMActivityListReq. Answers the tabs of the activities kept (a returning role's only to a returning role),
        /// and whether the role is a returning one.
        /// </summary>
        private static void ActivityList(Connection connection, Request request)
        {
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            if (role != null)
            {
                bool callBack = connection.Server.Store.Read(role, IsCallBack);
                connection.SendProto(TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_LIST, new MsgMActivityListRsp
                {
                    m_list = Mall.Setup.Activities.Where(a => a.UIID > 0 && (callBack || !ForReturning(a))).Select(TabOf).ToList(),
                    m_isCallBackRole = callBack,
                });
            }
        }

        /// <summary>
        /// roleID. Answers the server-open events' times: the week from the day the server opened.
        /// </summary>
        private static void NewZoneTime(Connection connection, Request request)
        {
            string from = s_OpenDay.ToString("yyyy-MM-dd HH:mm:ss");
            string to = s_OpenDay.AddDays(7).AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss");
            connection.SendProto(TCPGameServerCmds.CMD_SPR_NEWZONE_TIME, s_NewZoneEvents.ToDictionary(id => id, id => new NewZoneAwardTime
            {
                ActivityStartTime = from, ActivityEndTime = to, AwardStartTime = from, AwardEndTime = to,
            }));
        }

        /// <summary>
        /// The role's value the activity counts: its level, today's diamonds spent, its charm, what it has charged (no
        /// payment is ever made: none) or the days it has begun the game on.
        /// </summary>
        internal static int ValueOf(Store.Role role, Mall.Activity activity)
        {
            switch (activity.Value)
            {
                case "Level":
                    return role.Level;
                case "Spent":
                    return role.Events.SpentOn(DateTime.Now);
                case "Charm":
                    return role.Social.Charm;
                case "Charged":
                    return 0;
            }
            return role.LoginDays;
        }

        private static int AwardValue(Store.Role role, Mall.Activity activity, Mall.Achievement award)
        {
            return award.Type == VipAward ? Vip.Level(role.Events.VipExp) : ValueOf(role, activity);
        }

        /// <summary>
        /// 2 claimed, 1 the value reaches the target, else 0.
        /// </summary>
        private static int StateOf(Store.Role role, Mall.Activity activity, int id, int value, int target)
        {
            if (role.Events.ActivityClaims.Contains(activity.Id + ":" + id))
            {
                return AwardClaimed;
            }
            return value >= target ? AwardToClaim : AwardNotReached;
        }

        private static int AwardState(Store.Role role, Mall.Activity activity, Mall.Achievement award)
        {
            return StateOf(role, activity, award.ID, AwardValue(role, activity, award), award.Condition1);
        }

        private static int RowState(Store.Role role, Mall.Activity activity, Mall.DailyCharge row)
        {
            return StateOf(role, activity, row.ID, ValueOf(role, activity), row.Type == StageCharge ? row.Condition1 : row.Condition2);
        }

        private static List<GoodsData> GoodsOf(List<Seed.SeedGoods> goods)
        {
            return goods.Select(g => new GoodsData { GoodsID = g.GoodsID, GCount = g.GCount, Binding = g.Binding, Props = string.Empty, Jewellist = string.Empty, Starttime = Leader.NoTime, Endtime = Leader.NoTime }).ToList();
        }

        /// <summary>
        /// The goods for each occupation.
        /// </summary>
        private static Dictionary<int, List<GoodsData>> ForEach(List<Seed.SeedGoods> goods)
        {
            Dictionary<int, List<GoodsData>> all = new Dictionary<int, List<GoodsData>>();
            for (int occupation = (int)AldaRix.GameEngine.Logic.Occupation.Warrior; occupation < (int)AldaRix.GameEngine.Logic.Occupation.MaxOccupation; occupation++)
            {
                all[occupation] = GoodsOf(goods);
            }
            return all;
        }

        /// <summary>
        /// The activity's awards, top-up rows, ranks (and the zone's roles ranked by its value, those above 0) and
        /// shown goods, and the role's value and state of each award and row.
        /// </summary>
        internal static MsgMActivityRsp ActivityOf(Store store, Store.Role role, Mall.Activity activity)
        {
            MsgMActivityRsp rsp = new MsgMActivityRsp
            {
                m_activity = new MActivityData { m_Id = activity.Id, m_beginDate = DateTime.Now.Date, m_endDate = DateTime.Now.Date.AddDays(activity.Days), m_rankList = new List<MActivityRankItem>() },
                m_archiements = new Dictionary<int, MsgAchievementItem>(),
                m_dailyCharges = new Dictionary<int, MsgDataDailyCharge>(),
                m_awards = new Dictionary<int, MsgRankItem>(),
                m_awardsGoods = activity.AwardsGoods.ToDictionary(g => int.Parse(g.Key), g => GoodsOf(g.Value)),
                m_roleActivity = new MRoleActivity { m_achievements = new Dictionary<int, MActivityRoleAchievement>(), m_custom = WelfarePresses.DrawsTaken(role, activity), m_value = ValueOf(role, activity) },
            };
            foreach (Mall.Achievement award in activity.Achievements)
            {
                rsp.m_archiements[award.ID] = new MsgAchievementItem { ActID = activity.Id, ID = award.ID, Name = award.Name, Type = award.Type, Condition1 = award.Condition1, Description = award.Description, Awards = ForEach(award.Goods) };
                rsp.m_roleActivity.m_achievements[award.ID] = new MActivityRoleAchievement { m_id = award.ID, m_value = AwardValue(role, activity, award), m_awardState = AwardState(role, activity, award) };
            }
            foreach (Mall.DailyCharge row in activity.DailyCharges)
            {
                rsp.m_dailyCharges[row.ID] = new MsgDataDailyCharge { ActID = activity.Id, ID = row.ID, Type = row.Type, Name = row.Name, Description = row.Description, condition1 = row.Condition1, condition2 = row.Condition2, m_awards = ForEach(row.Goods) };
                rsp.m_roleActivity.m_achievements[row.ID] = new MActivityRoleAchievement { m_id = row.ID, m_value = ValueOf(role, activity), m_awardState = RowState(role, activity, row) };
            }
            foreach (Mall.RankAward rank in activity.Ranks)
            {
                rsp.m_awards[rank.Rank] = new MsgRankItem { m_minValue = rank.MinValue, m_displayMinValue = 1, m_displayRankValue = 1, m_awards = GoodsOf(rank.Goods) };
            }
            if (activity.Ranks.Count > 0)
            {
                rsp.m_activity.m_rankList = store.RolesIn(role.ZoneID).Select(r => new MActivityRankItem { m_roleName = r.Name, m_roleValue = ValueOf(r, activity) })
                    .Where(r => r.m_roleValue > 0).OrderByDescending(r => r.m_roleValue).Take(activity.Ranks.Count).ToList();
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
            Store store = connection.Server.Store;
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, store.Read(role, r => ActivityOf(store, r, activity)));
        }

        /// <summary>
        /// MsgMActivityAwardReq. A reached award or top-up row, once (and while the bag has room; a returning role's
        /// activity, for a returning role): its goods; answers the activity.
        /// </summary>
        private static void ActivityClaim(Connection connection, Request request)
        {
            MsgMActivityAwardReq asked = DataHelperEx.BytesToObject<MsgMActivityAwardReq>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            Mall.Activity activity = asked != null ? Mall.Setup.Activities.FirstOrDefault(a => a.Id == asked.m_Id) : null;
            Mall.Achievement award = activity != null ? activity.Achievements.FirstOrDefault(a => a.ID == asked.m_achiementId) : null;
            Mall.DailyCharge row = activity != null ? activity.DailyCharges.FirstOrDefault(a => a.ID == asked.m_achiementId) : null;
            if (role == null || (award == null && row == null))
            {
                connection.Server.Log("{0} -> {1}: no such award, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            List<Seed.SeedGoods> goods = award != null ? award.Goods : row.Goods;
            List<Store.Goods> added = new List<Store.Goods>();
            MsgMActivityRsp rsp = null;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                int state = award != null ? AwardState(r, activity, award) : RowState(r, activity, row);
                if (state == AwardToClaim && (!ForReturning(activity) || IsCallBack(r)) && Award.HasRoom(r, goods.Count))
                {
                    added = Award.Give(server.Store, r, goods);
                    r.Events.ActivityClaims.Add(activity.Id + ":" + asked.m_achiementId);
                }
                rsp = ActivityOf(server.Store, r, activity);
            });
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARD, rsp);
        }

        private const int GuideTaskClaimed = 1;
        private const int GuideTaskReached = 2;

        /// <summary>
        /// Goods as the client's goods texts: goodsID,count,binding with '|' between them.
        /// </summary>
        private static string GoodsText(IEnumerable<Seed.SeedGoods> goods)
        {
            return string.Join("|", goods.Select(g => g.GoodsID + "," + g.GCount + "," + g.Binding));
        }

        /// <summary>
        /// The day of the returning role's guide: 1 on the day it came back.
        /// </summary>
        private static int GuideDay(Store.Role role)
        {
            return (int)(DateTime.Now.Date - DateTime.Parse(role.Events.CallBackDate).Date).TotalDays + 1;
        }

        /// <summary>
        /// A guide task's state (TaskState): 1 claimed, 2 the role's level reaches its target, else 0.
        /// </summary>
        private static int GuideTaskState(Store.Role role, Mall.GuideTask task)
        {
            if (role.Events.GuideTaskClaims.Contains(task.ID))
            {
                return GuideTaskClaimed;
            }
            return role.Level >= task.Level ? GuideTaskReached : 0;
        }

        /// <summary>
        /// roleID. A returning role's guide (TaskUiInfo): the day of its return, its login awards by day and those
        /// claimed (bit d-1 for day d), its tasks with the role's level and their state. Not answered to another role.
        /// </summary>
        private static void GuideInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            Mall.CallBackGuide guide = Mall.Setup.CallBack;
            TaskUiInfo info = role == null ? null : connection.Server.Store.Read(role, r => !IsCallBack(r) ? null : new TaskUiInfo
            {
                TaskDay = GuideDay(r),
                LoginTaskState = r.Events.GuideLoginClaims.Sum(d => 1 << (d - 1)),
                dailyItems = guide.LoginAwards.ToDictionary(d => int.Parse(d.Key), d => GoodsText(new[] { d.Value })),
                TaskConfig = guide.Tasks.ToDictionary(t => t.ID, t => new TaskItem { ConditionValue = t.Level, Description = t.Description, Goods = GoodsText(t.Goods), Link = t.Link }),
                TaskValue = guide.Tasks.ToDictionary(t => t.ID, t => new TaskStateValue { state = GuideTaskState(r, t), value = r.Level }),
            });
            if (info == null)
            {
                connection.Server.Log("{0} -> {1}: not a returning role, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_RA_GET_ACTIIVITY_INFO, info);
        }

        /// <summary>
        /// Gives a returning role the goods when the claim may be made (and the bag has room) and answers ResOne with
        /// the claimed id; else nothing is answered.
        /// </summary>
        private static void GuideClaim(Connection connection, Request request, Func<Store.Role, int, List<Seed.SeedGoods>> claimable, Action<Store.Role, int> claimed)
        {
            ReqOne asked = DataHelperEx.BytesToObject<ReqOne>(request.Bytes, 0, request.Bytes.Length);
            Store.Role role = connection.RoleID >= 0 ? connection.Server.Store.Find(connection.RoleID) : null;
            List<Store.Goods> added = null;
            GameServers server = connection.Server;
            if (asked != null && role != null)
            {
                server.Store.Change(role, r =>
                {
                    List<Seed.SeedGoods> goods = IsCallBack(r) ? claimable(r, asked.ID) : null;
                    if (goods != null && Award.HasRoom(r, goods.Count))
                    {
                        added = Award.Give(server.Store, r, goods);
                        claimed(r, asked.ID);
                    }
                });
            }
            if (added == null)
            {
                server.Log("{0} -> {1}: nothing to claim, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
                return;
            }
            Award.Send(connection, added);
            connection.SendProto((TCPGameServerCmds)request.CmdId, new ResOne { ID = asked.ID });
        }

        /// <summary>
        /// ReqOne (the day). A login day's award of the guide, on or after that day, once.
        /// </summary>
        private static void GuideLoginClaim(Connection connection, Request request)
        {
            GuideClaim(connection, request, (r, day) =>
            {
                Seed.SeedGoods goods;
                return day <= GuideDay(r) && !r.Events.GuideLoginClaims.Contains(day) && Mall.Setup.CallBack.LoginAwards.TryGetValue(day.ToString(), out goods) ? new List<Seed.SeedGoods> { goods } : null;
            }, (r, day) => r.Events.GuideLoginClaims.Add(day));
        }

        /// <summary>
        /// ReqOne (the task). A guide task's award, once its target is reached, once.
        /// </summary>
        private static void GuideTaskClaim(Connection connection, Request request)
        {
            GuideClaim(connection, request, (r, id) =>
            {
                Mall.GuideTask task = Mall.Setup.CallBack.Tasks.FirstOrDefault(t => t.ID == id);
                return task != null && GuideTaskState(r, task) == GuideTaskReached ? task.Goods : null;
            }, (r, id) => r.Events.GuideTaskClaims.Add(id));
        }
    }
}
