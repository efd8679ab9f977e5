// Stand-in for the game's servers: the merged-server pages beside the login gift (Events.cs hands them the types it does
// not answer itself, CMD_SPR_MERGESERVER_INFOS and CMD_SPR_MERGESERVER_AWARD). The merge began the day the stand-in
// started (Events.cs). The accumulated logins (82, Config/MergeAccumulatedLogin.xml) answer ResHFActivityLoginData:
// the days the role has begun the game since the merge (its login days, no more than the days the merge has run) and
// the rows claimed as bits (bit ID); the accumulated top-ups (83, MergeAccumulatedCharge.xml) ResHFActivityTotalChargeData:
// nothing charged (the pay stand-in never charges), every row not reached; the accumulated spending (84,
// MergeAccumulatedExpenditure.xml) ResHFActivityTotalConsumeData: the diamonds the role spent since the merge (kept by
// day, EventRecord.SpentByDay) and each row's state (0 not reached, 1 to claim, 2 claimed). These three pages take 1 as
// success (HeFuRecordUpUILogic compares with 1). A claim of a reached row gives its goods and answers
// ResHFActivityAwardData with the row: 1 done, else MergeActivityErrorCode 12 claimed, 13 not reached, 3 a full bag, 5
// no such row. The castle-war awards (88, Config/MergeActivity/MergeRoland.xml) answer ResNYActivityLuoLanData: 16
// (SUCCESS, which that page reads) and the role's identity, none (0: no castle war is fought here, Guild.cs), so a
// claim is not reached (13).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public static class MergePages
    {
        private const int TotalLogin = (int)HeFuHuoDongType.EMergeLoginActProp;
        private const int TotalCharge = (int)HeFuHuoDongType.EMergeTotalRechargeProp;
        private const int TotalCost = (int)HeFuHuoDongType.EMergeTotalConsumeProp;
        private const int CastleWar = (int)HeFuHuoDongType.HFHDT_LuoLanZhengBa;

        private const int PageDone = 1;
        private const int BagFull = 3;
        private const int NoRow = 5;
        private const int Claimed = 12;
        private const int NotReached = 13;
        private const int Success = 16;

        private const int NotEnough = 0;
        private const int NotTaken = 1;
        private const int Taken = 2;

        private static readonly Dictionary<int, string[]> s_Tables = new Dictionary<int, string[]>
        {
            { TotalLogin, new[] { "Config/MergeAccumulatedLogin.xml", "MergeAccumulatedLogin" } },
            { TotalCharge, new[] { "Config/MergeAccumulatedCharge.xml", "MergeAccumulatedCharge" } },
            { TotalCost, new[] { "Config/MergeAccumulatedExpenditure.xml", "MergeAccumulatedExpenditure" } },
        };

        private static List<XElement> Rows(int type)
        {
            return ConfigRows.Rows(s_Tables[type][0], s_Tables[type][1]);
        }

        private static int LoginDays(Store.Role role)
        {
            return Math.Min(role.LoginDays, (DateTime.Now.Date - Events.s_MergeDay).Days + 1);
        }

        private static int Spent(Store.Role role)
        {
            int spent = 0;
            for (DateTime day = Events.s_MergeDay; day <= DateTime.Now.Date; day = day.AddDays(1))
            {
                spent += role.Events.SpentOn(day);
            }
            return spent;
        }

        /// <summary>
        /// Whether the row of the page is reached: its day logged in, its diamonds spent (a top-up never is).
        /// </summary>
        private static bool Reached(Store.Role role, int type, XElement row)
        {
            return type == TotalLogin ? ConfigRows.Int(row, "ID") <= LoginDays(role)
                : type == TotalCost && Spent(role) >= ConfigRows.Int(row, "MinZuanShi");
        }

        private static int State(Store.Role role, int type, XElement row)
        {
            return role.Events.MergePageClaims.Contains(type + ":" + ConfigRows.Int(row, "ID")) ? Taken : Reached(role, type, row) ? NotTaken : NotEnough;
        }

        /// <summary>
        /// The page's data for the role; false for a type no page here answers.
        /// </summary>
        public static bool Info(Connection connection, Store.Role role, int type)
        {
            object data = connection.Server.Store.Read(role, r => Data(r, type));
            if (data == null)
            {
                return false;
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MERGESERVER_INFOS, new ResHFActivityData { type = type, objArray = DataHelperEx.ObjectToBytes(data) });
            return true;
        }

        private static object Data(Store.Role role, int type)
        {
            switch (type)
            {
                case TotalLogin:
                    return new ResHFActivityLoginData
                    {
                        resCode = PageDone,
                        dayIndex = LoginDays(role),
                        value = Rows(type).Where(x => State(role, type, x) == Taken).Sum(x => 1 << (ConfigRows.Int(x, "ID") - 1)),
                    };
                case TotalCharge:
                    return new ResHFActivityTotalChargeData { resCode = PageDone, nAwardTakeFlags = Rows(type).ToDictionary(x => ConfigRows.Int(x, "ID"), x => State(role, type, x)) };
                case TotalCost:
                    return new ResHFActivityTotalConsumeData
                    {
                        resCode = PageDone,
                        nTotalConsume = Spent(role),
                        consumeList = Rows(type).Select(x => new ResHFActivityTotalConsumInfo { id = ConfigRows.Int(x, "ID"), state = State(role, type, x) }).ToList(),
                    };
                case CastleWar:
                    return new ResNYActivityLuoLanData { resCode = Success };
                default:
                    return null;
            }
        }

        /// <summary>
        /// A claim of the page's row (its ID; the castle-war page sends 0); false for a type no page here answers.
        /// </summary>
        public static bool Claim(Connection connection, Store.Role role, int type, int id)
        {
            if (type == CastleWar)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_MERGESERVER_AWARD, new ResHFActivityAwardData { type = type, value = id, resCode = NotReached });
                return true;
            }
            if (!s_Tables.ContainsKey(type))
            {
                return false;
            }
            XElement row = Rows(type).FirstOrDefault(x => ConfigRows.Int(x, "ID") == id);
            List<Seed.SeedGoods> goods = row == null ? new List<Seed.SeedGoods>() : ConfigRows.Goods(ConfigRows.Str(row, "Goods"));
            int result = PageDone;
            List<Store.Goods> added = new List<Store.Goods>();
            Store store = connection.Server.Store;
            store.Change(role, r =>
            {
                int state = row == null ? NotEnough : State(r, type, row);
                result = row == null ? NoRow : state == Taken ? Claimed : state == NotEnough ? NotReached : !Award.HasRoom(r, goods.Count) ? BagFull : PageDone;
                if (result == PageDone)
                {
                    added = Award.Give(store, r, goods);
                    r.Events.MergePageClaims.Add(type + ":" + id);
                }
            });
            Award.Send(connection, added);
            connection.SendProto(TCPGameServerCmds.CMD_SPR_MERGESERVER_AWARD, new ResHFActivityAwardData { type = type, value = id, resCode = result });
            return true;
        }
    }
}
