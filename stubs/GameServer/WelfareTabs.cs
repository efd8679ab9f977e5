// Stand-in for the game's servers: five of the welfare's tabs, from the role's record (Store.Role.Events) and the
// shipped rows.
// The nine-day login (Config/NineDayAward.xml: a chest a row, reached at Day login days; the event lasts TotalDay days
// from the day the role was made): the login days (CMD_SPR_QUERYTOTALLOGININFO, Welfare.cs) answer
// roleID:days:claimed:daysLeft (bit n of claimed for chest n; daysLeft the days after today, -1 once the event is over),
// and a chest's claim (CMD_SPR_GETTOTALLOGINAWARD roleID:id) gives its GoodsID goods when the role's login days reach its
// Day, it is not claimed, the event runs and the bag has room, answering the same.
// The power gifts (Config/FuLi/ZhanLiGift.xml, the role's occupation's rows): their states (CMD_SPR_QUERY_COMBAT_GIFT
// roleID) are a Dictionary of ID to 2 claimed, 1 reached (the role's combat force reaches NeedZhanLi), 0 not; a claim
// (CMD_SPR_GET_COMBAT_GIFT roleID:ID) gives its GoodsIDs and answers the ID, or -1 not reached or no such row, -2
// claimed, -3 no room in the bag.
// The travel exchange (Config/QiJiZhiLv.xml, its AcitvityID 1 rows, open while SystemParams' QiJiZhiLvTime runs): the
// exchanges made (bare 3004, CMD_SPR_QJZL_QUERY roleID) are a Dictionary of ID to count; an exchange (bare 3005,
// CMD_SPR_QJZL_ITEM roleID:ID) takes the row's ConsumeGoods from the bag and gives its Goods, up to Quantityl times,
// and answers ID:count (the count unchanged when it is refused).
// The special packs (Config/ChongZhiFuLi/TeHuiGift.xml, activity type 18) and the fund (FundSet.xml, Fund.xml) are
// sold for the game's diamonds. The packs' states (CMD_SPR_QUERY_PAYACTIVE_INFO roleID:18, Welfare.cs) answer 18:states,
// in the rows' order, 2 bought and 0 not; a pack's buy (CMD_SPR_GET_PAYACTIVE_AWARD roleID:18:id), once a role, takes
// its CostYuanBao diamonds and gives its GoodsOne and GoodsTwo goods (refused, nothing taken, when bought already, the
// diamonds short or the bag full), answering the states again. The fund's info (CMD_SPR_QUERY_INVEST_FANLI) answers an
// InvestInfo of the funds bought (by FundSet's PageID: bit n of getRewardFlag for Fund row n claimed, rewardValue the
// RewardCount claimed); a buy (CMD_SPR_BUY_INVEST_FANLI roleID:page), once, takes the FundSet row's Price in diamonds at
// its MinVip and answers the page; a return (CMD_SPR_GET_INVEST_FANLI_AWARD roleID:page:id) of a fund bought, its Fund
// row's GoalType the page and its GoalNum reached (1: "changeLife,level" by the role's level, 2: the days since the role
// was made, the first day 1), gives its RewardCount (RewardType 1 bound diamonds, as the window shows it, another a
// currency of that type) once and answers page:id. A refused buy or return is logged and not answered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class WelfareTabs : ICommandArea
    {
        public const int TeHuiPacks = 18;

        private const int Diamonds = (int)MoneyTypes.ZuanShi;
        private const int BoundDiamonds = (int)MoneyTypes.BindYuanBao;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GETTOTALLOGINAWARD, NineDayClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERY_COMBAT_GIFT, PowerGifts);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_COMBAT_GIFT, PowerGiftClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_QJZL_QUERY, TravelInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_QJZL_ITEM, TravelExchange);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_PAYACTIVE_AWARD, PackBuy);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERY_INVEST_FANLI, FundInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_BUY_INVEST_FANLI, FundBuy);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_INVEST_FANLI_AWARD, FundClaim);
        }

        private static List<XElement> NineDayRows()
        {
            return ConfigRows.Rows("Config/NineDayAward.xml", "NineDayAward");
        }

        /// <summary>
        /// The nine-day login as the welfare tab reads it: roleID:days:claimed:daysLeft, under the store's lock.
        /// </summary>
        public static string NineDays(Store.Role role)
        {
            int totalDays = NineDayRows().Select(r => ConfigRows.Int(r, "TotalDay")).DefaultIfEmpty(0).Max();
            int since = (int)(DateTime.Now.Date - DateTimeOffset.FromUnixTimeSeconds(role.RegTime).LocalDateTime.Date).TotalDays;
            int left = Math.Max(totalDays - since - 1, -1);
            return string.Join(":", role.RoleID, role.LoginDays, role.Events.NineDayClaims, left);
        }

        private static void NineDayClaim(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int id = request.IntField(1);
            XElement row = NineDayRows().FirstOrDefault(r => ConfigRows.Int(r, "ID") == id);
            List<Seed.SeedGoods> goods = ConfigRows.Goods(ConfigRows.Str(row, "GoodsID"));
            List<Store.Goods> added = new List<Store.Goods>();
            string answer = null;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                bool running = !NineDays(r).EndsWith(":-1");
                if (row != null && running && id >= 0 && id < 31 && r.LoginDays >= ConfigRows.Int(row, "Day") && (r.Events.NineDayClaims & (1 << id)) == 0 && Award.HasRoom(r, goods.Count))
                {
                    r.Events.NineDayClaims |= 1 << id;
                    added = Award.Give(server.Store, r, goods);
                }
                answer = NineDays(r);
            });
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_GETTOTALLOGINAWARD, answer);
        }

        private static List<XElement> PowerRows(Store.Role role)
        {
            return ConfigRows.Rows("Config/FuLi/ZhanLiGift.xml", "ZhanLiGift").Where(r => ConfigRows.Int(r, "Occupation") == role.Occupation).ToList();
        }

        private static void PowerGifts(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            long force = Properties.Of(connection.Server, role).CombatForce;
            Dictionary<int, int> states = connection.Server.Store.Read(role, r => PowerRows(r).ToDictionary(g => ConfigRows.Int(g, "ID"),
                g => r.Events.PowerGifts.Contains(ConfigRows.Int(g, "ID")) ? 2 : force >= ConfigRows.Int(g, "NeedZhanLi") ? 1 : 0));
            connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERY_COMBAT_GIFT, states);
        }

        private static void PowerGiftClaim(Connection connection, Request request)
        {
            Welfare.GiftClaim(connection, request, PowerRows, (r, row) => Properties.Of(connection.Server, r).CombatForce >= ConfigRows.Int(row, "NeedZhanLi"), r => r.Events.PowerGifts);
        }

        /// <summary>
        /// Whether QiJiZhiLvTime runs now: "2,start,end" (dates) or "1,fromDay,toDay" (days from the server's start,
        /// which here is the day the role was made).
        /// </summary>
        private static bool TravelOpen(Store.Role role)
        {
            string[] parts = ConfigRows.SystemParam("QiJiZhiLvTime").Split(',');
            DateTime start, end;
            if (parts.Length == 3 && parts[0] == "2" && DateTime.TryParse(parts[1], CultureInfo.InvariantCulture, DateTimeStyles.None, out start)
                && DateTime.TryParse(parts[2], CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
            {
                return DateTime.Now >= start && DateTime.Now <= end;
            }
            int from, to;
            if (parts.Length == 3 && parts[0] == "1" && int.TryParse(parts[1], out from) && int.TryParse(parts[2], out to))
            {
                DateTime made = DateTimeOffset.FromUnixTimeSeconds(role.RegTime).LocalDateTime.Date;
                return DateTime.Now >= made.AddDays(from) && DateTime.Now <= made.AddDays(to);
            }
            return false;
        }

        private static void TravelInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_QJZL_QUERY, connection.Server.Store.Read(role, r => new Dictionary<int, int>(r.Events.TravelExchanges)));
            }
        }

        private static void TravelExchange(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int id = request.IntField(1);
            XElement row = ConfigRows.Rows("Config/QiJiZhiLv.xml", "QiJiZhiLv").FirstOrDefault(r => ConfigRows.Int(r, "ID") == id && ConfigRows.Int(r, "AcitvityID") == 1);
            List<Seed.SeedGoods> goods = ConfigRows.Goods(ConfigRows.Str(row, "Goods"));
            List<SCModGoods> taken = null;
            List<Store.Goods> added = new List<Store.Goods>();
            int count = 0;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                r.Events.TravelExchanges.TryGetValue(id, out count);
                if (row == null || !TravelOpen(r) || count >= ConfigRows.Int(row, "Quantityl") || !Award.HasRoom(r, goods.Count))
                {
                    return;
                }
                taken = Growth.Take(r, Growth.Costs(ConfigRows.Str(row, "ConsumeGoods")));
                if (taken != null)
                {
                    r.Events.TravelExchanges[id] = ++count;
                    added = Award.Give(server.Store, r, goods);
                }
            });
            Growth.Send(connection, taken);
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_QJZL_ITEM, id + ":" + count);
        }

        /// <summary>
        /// The special packs' states, in TeHuiGift's order: 2 bought, 0 not; under the store's lock.
        /// </summary>
        public static string PackStates(Store.Role role)
        {
            return TeHuiPacks + ":" + string.Join(",", ConfigRows.Rows("Config/ChongZhiFuLi/TeHuiGift.xml", "Gift").Select(g => role.Events.PacksBought.Contains(ConfigRows.Int(g, "ID")) ? 2 : 0));
        }

        private static void PackBuy(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            if (request.IntField(1) != TeHuiPacks)
            {
                connection.Server.Log("{0} -> {1}: activity type {2} not kept, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), request.IntField(1));
                return;
            }
            int id = request.IntField(2);
            XElement row = ConfigRows.Row("Config/ChongZhiFuLi/TeHuiGift.xml", "Gift", id);
            List<Seed.SeedGoods> goods = ConfigRows.Goods(ConfigRows.Str(row, "GoodsOne")).Concat(ConfigRows.Goods(ConfigRows.Str(row, "GoodsTwo"))).ToList();
            List<Store.Goods> added = new List<Store.Goods>();
            string states = null;
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                if (row != null && !r.Events.PacksBought.Contains(id) && Award.HasRoom(r, goods.Count) && Award.Take(r, Diamonds, ConfigRows.Int(row, "CostYuanBao")))
                {
                    r.Events.PacksBought.Add(id);
                    added = Award.Give(server.Store, r, goods);
                }
                states = PackStates(r);
            });
            Award.Send(connection, added);
            connection.Send(TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, states);
        }

        private static void FundInfo(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERY_INVEST_FANLI, connection.Server.Store.Read(role, r => new InvestInfo
                {
                    InvestDic = r.Events.Funds.ToDictionary(f => f.Key, f => new investDate
                    {
                        getRewardFlag = f.Value,
                        rewardValue = ConfigRows.Rows("Config/ChongZhiFuLi/Fund.xml", "Fund").Where(g => ConfigRows.Int(g, "GoalType") == f.Key && (f.Value >> ConfigRows.Int(g, "ID") & 1) == 1).Sum(g => ConfigRows.Int(g, "RewardCount")),
                    }),
                }));
            }
        }

        private static void FundBuy(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int page = request.IntField(1);
            XElement row = ConfigRows.Row("Config/ChongZhiFuLi/FundSet.xml", "FundSet", page, "PageID");
            bool bought = false;
            connection.Server.Store.Change(role, r =>
            {
                bought = row != null && !r.Events.Funds.ContainsKey(page) && Vip.Level(r.Events.VipExp) >= ConfigRows.Int(row, "MinVip") && Award.Take(r, Diamonds, ConfigRows.Int(row, "Price"));
                if (bought)
                {
                    r.Events.Funds[page] = 0;
                }
            });
            if (!bought)
            {
                connection.Server.Log("{0} -> {1}: fund {2} not bought (no row, bought already, the VIP level or the diamonds short), not answered", connection.Remote, CommandTable.NameOf(request.CmdId), page);
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_BUY_INVEST_FANLI, page.ToString());
        }

        /// <summary>
        /// Whether the role reaches a Fund row's GoalNum, under the store's lock.
        /// </summary>
        private static bool FundReached(Store.Role role, XElement row)
        {
            string[] goal = ConfigRows.Str(row, "GoalNum").Split(',');
            int a, b;
            if (ConfigRows.Int(row, "GoalType") == 1 && goal.Length == 2 && int.TryParse(goal[0], out a) && int.TryParse(goal[1], out b))
            {
                return role.Level >= a * 10000 + b;
            }
            DateTime made = DateTimeOffset.FromUnixTimeSeconds(role.RegTime).LocalDateTime.Date;
            return ConfigRows.Int(row, "GoalType") == 2 && int.TryParse(goal[0], out a) && (DateTime.Now.Date - made).TotalDays + 1 >= a;
        }

        private static void FundClaim(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int page = request.IntField(1);
            int id = request.IntField(2);
            XElement row = ConfigRows.Row("Config/ChongZhiFuLi/Fund.xml", "Fund", id);
            int rewardType = ConfigRows.Int(row, "RewardType");
            bool claimed = false;
            connection.Server.Store.Change(role, r =>
            {
                int flags;
                if (row != null && ConfigRows.Int(row, "GoalType") == page && id >= 0 && id < 31 && r.Events.Funds.TryGetValue(page, out flags) && (flags >> id & 1) == 0
                    && FundReached(r, row) && GrowthSynthesis.ChangeMoney(r, rewardType == 1 ? BoundDiamonds : rewardType, ConfigRows.Int(row, "RewardCount")))
                {
                    r.Events.Funds[page] = flags | 1 << id;
                    claimed = true;
                }
            });
            if (!claimed)
            {
                connection.Server.Log("{0} -> {1}: return {2} of fund {3} not claimed (not bought, not reached or claimed), not answered", connection.Remote, CommandTable.NameOf(request.CmdId), id, page);
                return;
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_GET_INVEST_FANLI_AWARD, page + ":" + id);
        }
    }
}
