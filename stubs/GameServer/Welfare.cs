// Stand-in for the game's servers: the welfare panels, from the role's own record and the shipped rows of Config/FuLi.
// Each day the role begins the game counts once (the server's date). The sign-in of the month is a day mask (bit d-1
// for day d): the info answers roleID:day:mask:claimed (CMD_SPR_SIGN_INFO; the milestones claimed, WelfarePresses.cs),
// signing today and making up the first day missed this month answer result:roleID:mask (CMD_SPR_SIGN_UP,
// CMD_SPR_SIGN_SUPPLEMENT: 0 done, 1 not today's date, 2 signed already, 6 no room in the bag, 9 no day to make up, 11
// too few diamonds) and give the day's QianDaoGift goods (GoodsOne, GoodsTwo); a make-up costs the BuQian parameter
// in diamonds. The login days answer roleID:days:claimed:left (CMD_SPR_QUERYTOTALLOGININFO). The role's activity data
// (CMD_SPR_GETHUODONGDATA: HuodongData, the online gifts claimed today and their goods; no sign-in milestone claimed)
// is sent as the role enters the map and when asked.
// The online gifts (OnLineGift.Xml, in ID order) count the role's time since its first begin game of the day: the
// info answers roleID:claimed (CMD_SPR_UPDATEEVERYDAYONLINEAWARDGIFTINFO), a claim gives every gift whose Timemins
// that time has reached and that is not claimed, answering 0:count:claimed:0:goodsID... (one goods id a gift given,
// CMD_SPR_GETEVERYDAYONLINEAWARDGIFT). The level gifts (UpLevelGift.xml, the role's occupation's rows) answer the
// claimed ones as a bit list (bit ID*2+1, CMD_SPR_QUERYUPLEVELGIFTINFO) and a claim of one the role's level reaches
// its GoodsIDs and its ID (CMD_SPR_GETUPLEVELGIFTAWARD; -1 a level not reached or no such row, -2 claimed already,
// -3 no room in the bag). A gift code (the page validate.php that ActiveCodeURL names, JSON codeNo and roleId) gives
// the role playing in the game the code's goods of the stand-in's settings (events.json: the client holds no table of
// codes), answering 0, or 2 no room in the bag, -11 no such code, -14 used already by the role.
// The gift tabs' top-up states (CMD_SPR_QUERY_PAYACTIVE_INFO) and the recharge window's charged amounts
// (CMD_SPR_GETFIRSTCHARGEINFO) answer nothing charged: no payment is ever made. The first week's spending rebate
// (CMD_SPR_QUERY_CONSUME_FANLI, its claim CMD_SPR_GET_CONSUME_FANLI_AWARD) counts the diamonds the role spent by day. A
// role beginning the game after CallBack.AwayDays away is a returning one from that day (Events.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Welfare : ICommandArea
    {
        private const int SignDone = 0;
        private const int SignWrongDate = 1;
        private const int SignedAlready = 2;
        private const int SignBagFull = 6;
        private const int NothingToMakeUp = 9;
        private const int MakeUpTooFewDiamonds = 11;

        private const int GiftNotReached = -1;
        private const int GiftClaimedAlready = -2;
        private const int GiftBagFull = -3;

        private const int CodeDone = 0;
        private const int CodeBagFull = 2;
        private const int CodeUnknown = -11;
        private const int CodeUsed = -14;

        private const int Diamonds = (int)MoneyTypes.ZuanShi;

        /// <summary>
        /// The sign-in panel counts make-up days among the month's first 29.
        /// </summary>
        private const int MakeUpDays = 29;

        public void Register(CommandTable table)
        {
            table.After(TCPGameServerCmds.CMD_CS_BEGINGAME, CountLoginDay);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYTOTALLOGININFO, LoginDays);
            table.Add(TCPGameServerCmds.CMD_SPR_SIGN_INFO, SignInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_SIGN_UP, SignToday);
            table.Add(TCPGameServerCmds.CMD_SPR_SIGN_SUPPLEMENT, MakeUp);
            table.Add(TCPGameServerCmds.CMD_SPR_GETHUODONGDATA, ActivityData);
            table.After(TCPGameServerCmds.CMD_SPR_NEWUSER, ActivityData);
            table.Add(TCPGameServerCmds.CMD_SPR_UPDATEEVERYDAYONLINEAWARDGIFTINFO, OnlineInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_GETEVERYDAYONLINEAWARDGIFT, OnlineClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERYUPLEVELGIFTINFO, LevelGiftInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_GETUPLEVELGIFTAWARD, LevelGiftClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, PayActiveInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_GETFIRSTCHARGEINFO, FirstChargeInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERY_CONSUME_FANLI, RebateInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_CONSUME_FANLI_AWARD, RebateClaim);
        }

        /// <summary>
        /// The goods of the day's sign-in gift (QianDaoGift.Xml, keyed by Day).
        /// </summary>
        private static List<Seed.SeedGoods> SignGift(int day)
        {
            XElement row = ConfigRows.Row("Config/FuLi/QianDaoGift.Xml", "QianDaoGift", day, "Day");
            return ConfigRows.Goods(ConfigRows.Str(row, "GoodsOne")).Concat(ConfigRows.Goods(ConfigRows.Str(row, "GoodsTwo"))).ToList();
        }

        /// <summary>
        /// The online gifts claimed today, under the store's lock (a new day starts with none).
        /// </summary>
        private static int OnlineToday(Store.Role role, string today)
        {
            if (role.Events.OnlineDate != today)
            {
                role.Events.OnlineDate = today;
                role.Events.OnlineStep = 0;
            }
            return role.Events.OnlineStep;
        }

        private static int Month(DateTime date)
        {
            return date.Year * 100 + date.Month;
        }

        /// <summary>
        /// The role's sign-in mask of this month (a new month starts with none), under the store's lock.
        /// </summary>
        internal static int ThisMonth(Store.Role role, DateTime today)
        {
            if (role.SignMonth != Month(today))
            {
                role.SignMonth = Month(today);
                role.SignMask = 0;
                role.SignAwardMask = 0;
            }
            return role.SignMask;
        }

        /// <summary>
        /// Once the role has begun the game on the connection: a day not counted yet counts.
        /// </summary>
        private static void CountLoginDay(Connection connection, Request request)
        {
            if (connection.RoleID < 0)
            {
                return;
            }
            Store.Role role = connection.Server.Store.Find(connection.RoleID);
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            connection.Server.Store.Change(role, r =>
            {
                if (r.LastLoginDate != today)
                {
                    DateTime last;
                    if (DateTime.TryParse(r.LastLoginDate, out last) && (DateTime.Now.Date - last.Date).TotalDays >= Mall.Setup.CallBack.AwayDays)
                    {
                        r.Events.CallBackDate = today;
                        r.Events.GuideLoginClaims.Clear();
                        r.Events.GuideTaskClaims.Clear();
                    }
                    r.LastLoginDate = today;
                    r.LoginDays++;
                    r.Events.OnlineSince = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                }
            });
        }

        /// <summary>
        /// roleID. Answers the nine-day login as WelfareTabs.NineDays gives it: roleID:days:claimed:daysLeft.
        /// </summary>
        private static void LoginDays(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_QUERYTOTALLOGININFO, connection.Server.Store.Read(role, WelfareTabs.NineDays));
            }
        }

        /// <summary>
        /// roleID (the entry on the map: roleID:ticks). Answers the role's HuodongData: the online gifts claimed
        /// today and their goods; no sign-in milestone claimed.
        /// </summary>
        private static void ActivityData(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                HuodongData data = new HuodongData();
                connection.Server.Store.Change(role, r =>
                {
                    data.EveryDayOnLineAwardStep = OnlineToday(r, today);
                    data.EveryDayOnLineAwardGoodsID = string.Join(",", OnlineGifts().Take(data.EveryDayOnLineAwardStep).Select(g => g.Goods.Count > 0 ? g.Goods[0].GoodsID : 0));
                });
                connection.SendProto(TCPGameServerCmds.CMD_SPR_GETHUODONGDATA, data);
            }
        }

        /// <summary>
        /// roleID. Answers roleID:day:mask:claimed.
        /// </summary>
        private static void SignInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            DateTime today = DateTime.Now;
            int mask = 0;
            int claimed = 0;
            connection.Server.Store.Change(role, r =>
            {
                mask = ThisMonth(r, today);
                claimed = r.SignAwardMask;
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_SIGN_INFO, string.Join(":", role.RoleID, today.Day, mask, claimed));
        }

        /// <summary>
        /// roleID:day. Today's day is signed and its gift given.
        /// </summary>
        private static void SignToday(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            DateTime today = DateTime.Now;
            int day = request.IntField(1);
            int result = SignDone;
            int mask = 0;
            List<Seed.SeedGoods> gift = SignGift(day);
            List<Store.Goods> added = new List<Store.Goods>();
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                mask = ThisMonth(r, today);
                if (day != today.Day)
                {
                    result = SignWrongDate;
                }
                else if ((mask & (1 << (day - 1))) != 0)
                {
                    result = SignedAlready;
                }
                else if (!Award.HasRoom(r, gift.Count))
                {
                    result = SignBagFull;
                }
                else
                {
                    mask = r.SignMask = mask | (1 << (day - 1));
                    added = Award.Give(server.Store, r, gift);
                }
            });
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_SIGN_UP, string.Join(":", result, role.RoleID, mask));
        }

        /// <summary>
        /// roleID. The first day of this month before today not signed is signed and its gift given, for BuQian
        /// diamonds.
        /// </summary>
        private static void MakeUp(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            DateTime today = DateTime.Now;
            int result = NothingToMakeUp;
            int mask = 0;
            int price = Global.SafeConvertToInt32(ConfigRows.SystemParam("BuQian"));
            List<Store.Goods> added = new List<Store.Goods>();
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                mask = ThisMonth(r, today);
                for (int d = 1; d < today.Day && d <= MakeUpDays; d++)
                {
                    if ((mask & (1 << (d - 1))) == 0)
                    {
                        List<Seed.SeedGoods> gift = SignGift(d);
                        if (!Award.HasRoom(r, gift.Count))
                        {
                            result = SignBagFull;
                        }
                        else if (!Award.Take(r, Diamonds, price))
                        {
                            result = MakeUpTooFewDiamonds;
                        }
                        else
                        {
                            mask = r.SignMask = mask | (1 << (d - 1));
                            added = Award.Give(server.Store, r, gift);
                            result = SignDone;
                        }
                        break;
                    }
                }
            });
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_SIGN_SUPPLEMENT, string.Join(":", result, role.RoleID, mask));
        }
    
        private sealed class OnlineGift
        {
            public int Minutes;
            public List<Seed.SeedGoods> Goods;
        }

        /// <summary>
        /// The online gifts (OnLineGift.Xml) in ID order, as the panel lists them.
        /// </summary>
        private static List<OnlineGift> OnlineGifts()
        {
            return ConfigRows.Rows("Config/FuLi/OnLineGift.Xml", "OnLineGift").OrderBy(r => ConfigRows.Int(r, "ID"))
                .Select(r => new OnlineGift { Minutes = ConfigRows.Int(r, "Timemins"), Goods = ConfigRows.Goods(ConfigRows.Str(r, "Goods")) }).ToList();
        }

        /// <summary>
        /// roleID. Answers roleID:claimed (the online gifts claimed today).
        /// </summary>
        private static void OnlineInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                int step = 0;
                connection.Server.Store.Change(role, r => step = OnlineToday(r, today));
                connection.Send(TCPGameServerCmds.CMD_SPR_UPDATEEVERYDAYONLINEAWARDGIFTINFO, role.RoleID + ":" + step);
            }
        }

        /// <summary>
        /// roleID:slot. The gifts not claimed whose minutes the role's time since its first begin game today has
        /// reached, in order, while the bag has room; answers 0:gifts:claimed:0:goodsID...
        /// </summary>
        private static void OnlineClaim(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            List<OnlineGift> gifts = OnlineGifts();
            List<int> given = new List<int>();
            List<Store.Goods> added = new List<Store.Goods>();
            int step = 0;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                step = OnlineToday(r, today);
                long seconds = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - r.Events.OnlineSince;
                while (step < gifts.Count && gifts[step].Minutes * 60L <= seconds && Award.HasRoom(r, gifts[step].Goods.Count))
                {
                    added.AddRange(Award.Give(server.Store, r, gifts[step].Goods));
                    given.Add(gifts[step].Goods.Count > 0 ? gifts[step].Goods[0].GoodsID : 0);
                    step++;
                }
                r.Events.OnlineStep = step;
            });
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_GETEVERYDAYONLINEAWARDGIFT, string.Join(":", new[] { 0, gifts.Count, step, 0 }.Concat(given)));
        }

        /// <summary>
        /// The level gifts of the occupation (UpLevelGift.xml rows of its original occupation).
        /// </summary>
        private static List<XElement> LevelGifts(Store.Role role)
        {
            int occupation = (int)Global.CalcOriginalOccupationID(role.Occupation);
            return ConfigRows.Rows("Config/FuLi/UpLevelGift.xml", "UpLevelGift").Where(r => ConfigRows.Int(r, "Occupation") == occupation).ToList();
        }

        /// <summary>
        /// roleID. Answers the claimed gifts as a list of bits (bit ID*2+1 of the ints in order).
        /// </summary>
        private static void LevelGiftInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<int> bits = new List<int>();
            foreach (int id in connection.Server.Store.Read(role, r => r.Events.LevelGifts.ToList()))
            {
                int bit = id * 2 + 1;
                while (bits.Count <= bit / 32)
                {
                    bits.Add(0);
                }
                bits[bit / 32] |= 1 << (bit % 32);
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERYUPLEVELGIFTINFO, bits);
        }

        /// <summary>
        /// roleID:giftID. A gift of the role's occupation whose level (ToZhuanSheng*180+ToLevel, as the panel
        /// counts) the role has reached, once: its GoodsIDs; answers the gift's ID, or a negative code.
        /// </summary>
        private static void LevelGiftClaim(Connection connection, Request request)
        {
            GiftClaim(connection, request, LevelGifts, (r, row) => r.Level >= ConfigRows.Int(row, "ToZhuanSheng") * 180 + ConfigRows.Int(row, "ToLevel"), r => r.Events.LevelGifts);
        }

        /// <summary>
        /// roleID:giftID. The gift of that ID among the role's rows, reached and not claimed, once (the claimed list
        /// keeps it): its GoodsIDs to the bag; answers the gift's ID, or -1 not reached or no such row, -2 claimed
        /// already, -3 no room in the bag (the level gifts here, the power gifts of WelfareTabs.cs).
        /// </summary>
        internal static void GiftClaim(Connection connection, Request request, Func<Store.Role, List<XElement>> rows, Func<Store.Role, XElement, bool> reached, Func<Store.Role, List<int>> claimed)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int id = request.IntField(1);
            int result = id;
            List<Store.Goods> added = new List<Store.Goods>();
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                XElement row = rows(r).FirstOrDefault(g => ConfigRows.Int(g, "ID") == id);
                List<Seed.SeedGoods> goods = ConfigRows.Goods(ConfigRows.Str(row, "GoodsIDs"));
                if (row == null || !reached(r, row))
                {
                    result = GiftNotReached;
                }
                else if (claimed(r).Contains(id))
                {
                    result = GiftClaimedAlready;
                }
                else if (!Award.HasRoom(r, goods.Count))
                {
                    result = GiftBagFull;
                }
                else
                {
                    added = Award.Give(server.Store, r, goods);
                    claimed(r).Add(id);
                }
            });
            Award.Send(connection, added);
            connection.Send((TCPGameServerCmds)request.CmdId, result.ToString());
        }

        /// <summary>
        /// The gift code page (validate.php): a JSON body with codeNo and roleId. The code's goods of the settings
        /// go to the role, which must be playing (its connection is told); answers the result as text.
        /// </summary>
        public static string RedeemCode(GameServers server, byte[] body)
        {
            string code = null;
            int roleID = -1;
            try
            {
                using (System.Text.Json.JsonDocument json = System.Text.Json.JsonDocument.Parse(body))
                {
                    code = json.RootElement.GetProperty("codeNo").ToString();
                    roleID = int.Parse(json.RootElement.GetProperty("roleId").ToString());
                }
            }
            catch (Exception)
            {
                return CodeUnknown.ToString();
            }
            Mall.GiftCode gift = Mall.Setup.GiftCodes.FirstOrDefault(c => string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase));
            Connection connection = Leader.ConnectionOf(server, roleID);
            Store.Role role = server.Store.Find(roleID);
            if (gift == null || connection == null || role == null)
            {
                return CodeUnknown.ToString();
            }
            int result = CodeDone;
            List<Store.Goods> added = new List<Store.Goods>();
            server.Store.Change(role, r =>
            {
                if (r.Events.GiftCodes.Contains(gift.Code))
                {
                    result = CodeUsed;
                }
                else if (!Award.HasRoom(r, gift.Goods.Count))
                {
                    result = CodeBagFull;
                }
                else
                {
                    added = Award.Give(server.Store, r, gift.Goods);
                    r.Events.GiftCodes.Add(gift.Code);
                }
            });
            server.Log("gift code {0} of role {1}: {2}", code, roleID, result);
            Award.Send(connection, added);
            return result.ToString();
        }

        private const int DailyTopUp = 27;
        private const int FirstTopUp = 1;
        private const int CumulativeTopUp = 38;
        private const int RebateDone = 0;
        private const int RebateNotDue = -1;
        private const int RebateClaimedAlready = -2;
        private const int RebateDays = 7;

        /// <summary>
        /// What the role has charged: no payment is ever made.
        /// </summary>
        private static int Charged(Store.Role role)
        {
            return 0;
        }

        /// <summary>
        /// The gifts of a top-up table's first list, in order.
        /// </summary>
        private static List<XElement> TopUpGifts(string file)
        {
            XElement list = ConfigRows.Rows(file, "GiftList").FirstOrDefault();
            return list != null ? list.Elements("Gift").ToList() : new List<XElement>();
        }

        /// <summary>
        /// roleID:activityType. The top-up gifts' state, 0 not reached (none is: nothing is charged), answered
        /// activityType:...: 27 the day's gifts (DayChongZhi.xml) as a ',' list, 1 the first top-up's state, 38 the
        /// cumulative tiers (LeiJiChongZhi.xml) as a ',' list and the amount charged. Another type is not answered.
        /// </summary>
        private static void PayActiveInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            int type = request.IntField(1);
            if (role == null)
            {
                return;
            }
            int charged = connection.Server.Store.Read(role, Charged);
            Func<string, string> states = file => string.Join(",", TopUpGifts(file).Select(g => charged >= ConfigRows.Int(g, "MinYuanBao") ? 1 : 0));
            switch (type)
            {
                case DailyTopUp:
                    connection.Send(TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, type + ":" + states("Config/ChongZhiFuLi/DayChongZhi.xml"));
                    break;
                case FirstTopUp:
                    connection.Send(TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, type + ":" + (charged > 0 ? 1 : 0));
                    break;
                case CumulativeTopUp:
                    connection.Send(TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, string.Join(":", type, states("Config/FuLi/LeiJiChongZhi.xml"), charged));
                    break;
                case WelfareTabs.TeHuiPacks:
                    connection.Send(TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, connection.Server.Store.Read(role, WelfareTabs.PackStates));
                    break;
                default:
                    connection.Server.Log("{0} -> {1}: activity type {2} not kept, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), type);
                    break;
            }
        }

        /// <summary>
        /// roleID. Answers roleID:amounts, the amounts the role has charged (none).
        /// </summary>
        private static void FirstChargeInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_GETFIRSTCHARGEINFO, role.RoleID + ":");
            }
        }

        /// <summary>
        /// The diamonds the role spent on each day of its first week (day 1 the day it was made).
        /// </summary>
        private static List<int> WeekSpent(Store.Role role)
        {
            DateTime made = DateTimeOffset.FromUnixTimeSeconds(role.RegTime).LocalDateTime.Date;
            return Enumerable.Range(0, RebateDays).Select(d => role.Events.SpentOn(made.AddDays(d))).ToList();
        }

        /// <summary>
        /// roleID. Answers the first week's spending and whether its rebate is claimed: d1,...,d7,claimed.
        /// </summary>
        private static void RebateInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.Send(TCPGameServerCmds.CMD_SPR_QUERY_CONSUME_FANLI, connection.Server.Store.Read(role, r => string.Join(",", WeekSpent(r)) + "," + (r.Events.RebateClaimed ? 1 : 0)));
            }
        }

        /// <summary>
        /// roleID. After the role's first week, the week's spending back as bound diamonds, each day's no more than its
        /// cap (the MeiRiFanLi parameter: day,cap pairs), once: answers 0, -1 the week not over or nothing spent, -2
        /// claimed already.
        /// </summary>
        private static void RebateClaim(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            List<int> caps = ConfigRows.SystemParam("MeiRiFanLi").Split('|').Select(p => p.Split(',')).Where(p => p.Length == 2).Select(p => int.Parse(p[1])).ToList();
            int result = RebateDone;
            connection.Server.Store.Change(role, r =>
            {
                List<int> spent = WeekSpent(r);
                int back = spent.Select((d, i) => i < caps.Count ? Math.Min(d, caps[i]) : d).Sum();
                if (r.Events.RebateClaimed)
                {
                    result = RebateClaimedAlready;
                }
                else if ((DateTime.Now.Date - DateTimeOffset.FromUnixTimeSeconds(r.RegTime).LocalDateTime.Date).TotalDays < RebateDays || back <= 0)
                {
                    result = RebateNotDue;
                }
                else
                {
                    r.Gold += back;
                    r.Events.RebateClaimed = true;
                }
            });
            connection.Send(TCPGameServerCmds.CMD_SPR_GET_CONSUME_FANLI_AWARD, result.ToString());
        }
    }
}
