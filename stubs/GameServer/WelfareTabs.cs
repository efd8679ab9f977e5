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
// paid, and no payment is ever made here: the packs' states (CMD_SPR_QUERY_PAYACTIVE_INFO roleID:18, Welfare.cs)
// answer 18:states, 0 (not bought) for each, and a pack's buy (CMD_SPR_GET_PAYACTIVE_AWARD roleID:18:id) answers them
// again; the fund's info (CMD_SPR_QUERY_INVEST_FANLI) answers an InvestInfo with no fund bought, and its buy and award
// (CMD_SPR_BUY_INVEST_FANLI, CMD_SPR_GET_INVEST_FANLI_AWARD) are not answered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class WelfareTabs : ICommandArea
    {
        public const int TeHuiPacks = 18;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GETTOTALLOGINAWARD, NineDayClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERY_COMBAT_GIFT, PowerGifts);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_COMBAT_GIFT, PowerGiftClaim);
            table.Add(TCPGameServerCmds.CMD_SPR_QJZL_QUERY, TravelInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_QJZL_ITEM, TravelExchange);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_PAYACTIVE_AWARD, PackBuy);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERY_INVEST_FANLI, FundInfo);
            table.Add(TCPGameServerCmds.CMD_SPR_BUY_INVEST_FANLI, Unpaid);
            table.Add(TCPGameServerCmds.CMD_SPR_GET_INVEST_FANLI_AWARD, Unpaid);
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
        /// The special packs' states, a 0 (not bought) for each of TeHuiGift's packs.
        /// </summary>
        public static string PackStates()
        {
            return TeHuiPacks + ":" + string.Join(",", ConfigRows.Rows("Config/ChongZhiFuLi/TeHuiGift.xml", "Gift").Select(g => 0));
        }

        private static void PackBuy(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) == null)
            {
                return;
            }
            if (request.IntField(1) != TeHuiPacks)
            {
                connection.Server.Log("{0} -> {1}: activity type {2} not kept, not answered", connection.Remote, CommandTable.NameOf(request.CmdId), request.IntField(1));
                return;
            }
            connection.Server.Log("{0} -> {1}: a paid pack, not bought (no payment is made here)", connection.Remote, CommandTable.NameOf(request.CmdId));
            connection.Send(TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, PackStates());
        }

        private static void FundInfo(Connection connection, Request request)
        {
            if (Leader.Of(connection, request) != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERY_INVEST_FANLI, new InvestInfo { InvestDic = new Dictionary<int, investDate>() });
            }
        }

        private static void Unpaid(Connection connection, Request request)
        {
            connection.Server.Log("{0} -> {1}: the fund is paid and none is bought here, not answered", connection.Remote, CommandTable.NameOf(request.CmdId));
        }
    }
}
