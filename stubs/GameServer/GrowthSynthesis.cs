// Stand-in for the game's servers: synthesis and alchemy, from the client's config tables and what the role holds:
// making goods by a recipe (CMD_SPR_GET_MERGENEWGOODS: a row of Config/GoodsMergeItems.xml, its materials and money
// taken, its goods given, answered with the client's code: the count made, or -10 materials short, -4 money short) and
// the alchemy exchanges of the day (CMD_SPR_QUERY_LIANZHICOUNT: each exchange's uses today; CMD_SPR_EXEC_LIANZHI: one
// use of a row of Config/ZhiHuan.xml, free for its FreeTime uses, then at its cost, giving its currency and goods;
// both answered QueryLianZhiData, ErrorCode 1 done).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class GrowthSynthesis : ICommandArea
    {
        // The synthesis window's codes (HeChengLogic.RefreshData): money short, materials short.
        private const int MergeNoMoney = -4;
        private const int MergeNoGoods = -10;

        // The alchemy window's codes (AlchemyUILogic.NotifyLianzhiResult): done, no such exchange or none left
        // today, money short, the bag full.
        private const int LianZhiDone = 1;
        private const int LianZhiRefused = 0;
        private const int LianZhiNoMoney = -9;
        private const int LianZhiBagFull = -100;

        // The currencies of the exchanges (ConsumeType, GetCType) the role's money holds: gold, bound gold, diamonds,
        // bound diamonds.
        private const int Money1 = (int)MoneyTypes.TongQian;
        private const int YinLiang = (int)MoneyTypes.YinLiang;
        private const int UserMoney = (int)MoneyTypes.YuanBao;
        private const int Gold = (int)MoneyTypes.BindYuanBao;

        public void Register(CommandTable table)
        {
            table.Add(TCPGameServerCmds.CMD_SPR_GET_MERGENEWGOODS, Merge);
            table.Add(TCPGameServerCmds.CMD_SPR_QUERY_LIANZHICOUNT, LianZhiCount);
            table.Add(TCPGameServerCmds.CMD_SPR_EXEC_LIANZHI, LianZhi);
        }

        /// <summary>
        /// roleID:mergeItemID:luckyGoodsID:dbId1:dbId2:bindFirst:count:useDiamond:mergeType. count times the row's
        /// OrigGoodsIDs and Money (Money1 and YinLiang together) are taken and its NewGoodsCode given, count of them,
        /// in a free grid of the bag. Sends the goods changes, then the code.
        /// </summary>
        private static void Merge(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int count = Math.Max(1, request.IntField(6));
            int code = MergeNoGoods;
            List<SCModGoods> changes = null;
            Store.Goods made = null;
            GameServers server = connection.Server;
            XElement row = ConfigRows.Rows("Config/GoodsMergeItems.xml", "Item").FirstOrDefault(x => ConfigRows.Int(x, "ID") == request.IntField(1));
            server.Store.Change(role, r =>
            {
                if (row == null || Leader.FreeBagIndex(r) < 0)
                {
                    return;
                }
                long money = (long)Math.Max(0, ConfigRows.Int(row, "Money")) * count;
                if (r.Money1 + r.YinLiang < money)
                {
                    code = MergeNoMoney;
                    return;
                }
                changes = Growth.Take(r, Growth.Costs(ConfigRows.Str(row, "OrigGoodsIDs")).Select(c => new KeyValuePair<int, int>(c.Key, c.Value * count)));
                if (changes == null)
                {
                    return;
                }
                long fromYinLiang = Math.Min(money, r.YinLiang);
                r.YinLiang -= fromYinLiang;
                r.Money1 -= money - fromYinLiang;
                made = Leader.AddToBag(server.Store, r, ConfigRows.Int(row, "NewGoodsCode"), count, 0);
                code = count;
            });
            Growth.Send(connection, changes);
            if (made != null)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_ADD_GOODS, Leader.ToGoodsData(made));
            }
            connection.Send(TCPGameServerCmds.CMD_SPR_GET_MERGENEWGOODS, code.ToString());
        }

        /// <summary>
        /// The role's uses of each exchange today (none kept from an earlier day).
        /// </summary>
        private static Dictionary<int, int> UsesToday(Store.Role role)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (role.Growth.LianZhiDate != today)
            {
                role.Growth.LianZhiDate = today;
                role.Growth.LianZhi = new Dictionary<int, int>();
            }
            return role.Growth.LianZhi;
        }

        /// <summary>
        /// roleID. Answers QueryLianZhiData: 1 and the uses today of each row of Config/ZhiHuan.xml.
        /// </summary>
        private static void LianZhiCount(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            QueryLianZhiData data = new QueryLianZhiData { ErrorCode = LianZhiDone, HadDoCnt = new Dictionary<int, int>() };
            connection.Server.Store.Change(role, r =>
            {
                Dictionary<int, int> uses = UsesToday(r);
                foreach (XElement row in ConfigRows.Rows("Config/ZhiHuan.xml", "ZhiHuan"))
                {
                    int id = ConfigRows.Int(row, "ID");
                    int used;
                    data.HadDoCnt[id] = uses.TryGetValue(id, out used) ? used : 0;
                }
            });
            connection.SendProto(TCPGameServerCmds.CMD_SPR_QUERY_LIANZHICOUNT, data);
        }

        /// <summary>
        /// The number of a comma list at the use's place (the last for uses past its end), as the client reads it.
        /// </summary>
        private static int AtUse(string list, int use)
        {
            string[] items = (list ?? string.Empty).Split(',');
            int value;
            return items.Length > 1 && int.TryParse(items[Math.Min(use, items.Length - 1)], out value) ? value : 0;
        }

        /// <summary>
        /// The role's money of a currency, changed by a count (negative to take); false, changing nothing, when it
        /// has too little or the currency is none the role holds.
        /// </summary>
        public static bool ChangeMoney(Store.Role role, int currency, long change)
        {
            switch (currency)
            {
                case Money1:
                    if (role.Money1 + change < 0)
                    {
                        return false;
                    }
                    role.Money1 += change;
                    return true;
                case YinLiang:
                    if (role.YinLiang + change < 0)
                    {
                        return false;
                    }
                    role.YinLiang += change;
                    return true;
                case UserMoney:
                    if (role.UserMoney + change < 0)
                    {
                        return false;
                    }
                    role.UserMoney += (int)change;
                    return true;
                case Gold:
                    if (role.Gold + change < 0)
                    {
                        return false;
                    }
                    role.Gold += (int)change;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// roleID:type. One use of the row (Config/ZhiHuan.xml, ID the type), while uses today are under its FreeTime
        /// and the first of its ChangeTimeVIP (a role with no VIP level): free for FreeTime uses, then its ConsumeNum
        /// at the paid use's place of ConsumeType. Gives its GetCNum at that place of GetCType and its GetItem goods.
        /// Answers QueryLianZhiData with the row's uses today, after the goods given.
        /// </summary>
        private static void LianZhi(Connection connection, Request request)
        {
            Store.Role role = Leader.Of(connection, request);
            if (role == null)
            {
                return;
            }
            int type = request.IntField(1);
            XElement row = ConfigRows.Rows("Config/ZhiHuan.xml", "ZhiHuan").FirstOrDefault(x => ConfigRows.Int(x, "ID") == type);
            QueryLianZhiData data = new QueryLianZhiData { ErrorCode = LianZhiRefused, HadDoCnt = new Dictionary<int, int>() };
            List<Store.Goods> given = new List<Store.Goods>();
            GameServers server = connection.Server;
            server.Store.Change(role, r =>
            {
                Dictionary<int, int> uses = UsesToday(r);
                int used;
                uses.TryGetValue(type, out used);
                int free = row != null ? ConfigRows.Int(row, "FreeTime") : 0;
                if (row == null || used >= free + AtUse(ConfigRows.Str(row, "ChangeTimeVIP"), 0))
                {
                    return;
                }
                List<KeyValuePair<int, int>> items = Growth.Costs(ConfigRows.Str(row, "GetItem"));
                if (r.Goods.Count(g => g.Site == Leader.BagSite && g.Using == 0) + items.Count > r.BagNum)
                {
                    data.ErrorCode = LianZhiBagFull;
                    return;
                }
                int paid = Math.Max(0, used - free);
                if (used >= free && !ChangeMoney(r, ConfigRows.Int(row, "ConsumeType"), -AtUse(ConfigRows.Str(row, "ConsumeNum"), paid)))
                {
                    data.ErrorCode = LianZhiNoMoney;
                    return;
                }
                ChangeMoney(r, ConfigRows.Int(row, "GetCType"), AtUse(ConfigRows.Str(row, "GetCNum"), paid));
                foreach (KeyValuePair<int, int> item in items)
                {
                    given.Add(Leader.AddToBag(server.Store, r, item.Key, item.Value, 0));
                }
                uses[type] = used + 1;
                data.ErrorCode = LianZhiDone;
                data.HadDoCnt[type] = used + 1;
            });
            foreach (Store.Goods goods in given.Where(g => g != null))
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_ADD_GOODS, Leader.ToGoodsData(goods));
            }
            connection.SendProto(TCPGameServerCmds.CMD_SPR_EXEC_LIANZHI, data);
        }
    }
}
