// Stand-in for the game's servers: what their database keeps of a role in the mall, VIP, welfare, operator events and
// draws (a part of the role's record in the store, Store.Role.Events), and how the server gives goods and takes
// money for them: goods to the bag's free grids, told with CMD_SPR_ADD_GOODS as Goods.cs does; money taken from the
// role's by the currency ids the client names (MoneyTypes: 1 Money1, 8 YinLiang, 40 UserMoney, 50 Gold, 128 DigMoney), the
// diamonds (UserMoney) kept as what the role spent that day.
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

namespace ServerStandIn
{
    public sealed class EventRecord
    {
        /// <summary>
        /// The mall: how many of each offer the role has bought, by "shopID:salesID".
        /// </summary>
        public Dictionary<string, int> ShopBuys { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// The VIP experience (the VIP level is the highest MuVip row it reaches), and the levels whose gift is
        /// claimed and whose pack is bought (bit n for level n).
        /// </summary>
        public int VipExp { get; set; }

        public int VipAwardFlag { get; set; }

        public int VipBoughtFlag { get; set; }

        /// <summary>
        /// The online gifts claimed today (yyyy-MM-dd, the server's date): how many; and when the role first began
        /// the game today (unix seconds), from which its time online today counts.
        /// </summary>
        public string OnlineDate { get; set; }

        public long OnlineSince { get; set; }

        public int OnlineStep { get; set; }

        /// <summary>
        /// The level gifts claimed (UpLevelGift IDs) and the gift codes redeemed.
        /// </summary>
        public List<int> LevelGifts { get; set; } = new List<int>();

        public List<string> GiftCodes { get; set; } = new List<string>();

        /// <summary>
        /// The seven-day goals claimed, by "day:itemID", and the merged-server login gifts claimed, by
        /// "yyyy-MM-dd:MergeLogin ID" (a gift a day).
        /// </summary>
        public List<string> SevenDayClaims { get; set; } = new List<string>();

        public List<string> MergeLoginClaims { get; set; } = new List<string>();

        /// <summary>
        /// The merged-server pages' awards claimed (MergePages.cs), by "type:row ID".
        /// </summary>
        public List<string> MergePageClaims { get; set; } = new List<string>();

        /// <summary>
        /// The returning players' awards claimed, by "activityID:achievementID".
        /// </summary>
        public List<string> ActivityClaims { get; set; } = new List<string>();

        /// <summary>
        /// The diamonds (UserMoney) the role has spent, by day (yyyy-MM-dd), and whether the week's spending rebate is
        /// claimed.
        /// </summary>
        public Dictionary<string, int> SpentByDay { get; set; } = new Dictionary<string, int>();

        public bool RebateClaimed { get; set; }

        /// <summary>
        /// The draws taken of each award-draw activity, by the activity's id (WelfarePresses.cs).
        /// </summary>
        public Dictionary<int, int> ActivityDraws { get; set; } = new Dictionary<int, int>();

        public int SpentOn(System.DateTime day)
        {
            int spent;
            SpentByDay.TryGetValue(day.ToString("yyyy-MM-dd"), out spent);
            return spent;
        }

        /// <summary>
        /// The day (yyyy-MM-dd) the role came back after a long time away, and the returning players' guide's login
        /// days and tasks whose awards it has claimed.
        /// </summary>
        public string CallBackDate { get; set; }

        public List<int> GuideLoginClaims { get; set; } = new List<int>();

        public List<int> GuideTaskClaims { get; set; } = new List<int>();

        /// <summary>
        /// The dragon treasure's currency (RoleData.DigMoney, MoneyTypes 128).
        /// </summary>
        public int DigMoney { get; set; }

        /// <summary>
        /// The gods' treasure: the role's keys, points and progress, and how many of each prize of its pool it has
        /// drawn (by the prize's id).
        /// </summary>
        public int GodTreasureKeys { get; set; }

        public int GodTreasurePoints { get; set; }

        public int GodTreasureProgress { get; set; }

        public Dictionary<string, int> GodTreasureDrawn { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// The welfare's tabs (WelfareTabs.cs): the nine-day chests claimed (bit n for NineDayAward n), the power gifts
        /// claimed (ZhanLiGift IDs) and the travel exchanges made (by QiJiZhiLv ID).
        /// </summary>
        public int NineDayClaims { get; set; }

        public List<int> PowerGifts { get; set; } = new List<int>();

        public Dictionary<int, int> TravelExchanges { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// The special packs bought (TeHuiGift IDs), and the funds bought (by FundSet's PageID) with their returns
        /// claimed (bit n for Fund row n).
        /// </summary>
        public List<int> PacksBought { get; set; } = new List<int>();

        public Dictionary<int, int> Funds { get; set; } = new Dictionary<int, int>();
    }

    public static class Award
    {
        /// <summary>
        /// The role's money of a currency id; -1 for one the role's record does not hold.
        /// </summary>
        public static long Money(Store.Role role, int moneyType)
        {
            switch (moneyType)
            {
                case (int)MoneyTypes.TongQian:
                    return role.Money1;
                case (int)MoneyTypes.YinLiang:
                    return role.YinLiang;
                case (int)MoneyTypes.YuanBao:
                    return role.UserMoney;
                case (int)MoneyTypes.BindYuanBao:
                    return role.Gold;
                case (int)MoneyTypes.DigMoney:
                    return role.Events.DigMoney;
            }
            return -1;
        }

        /// <summary>
        /// Takes the amount of the currency from the role, under the store's lock; false (nothing taken) when it
        /// holds less.
        /// </summary>
        public static bool Take(Store.Role role, int moneyType, long amount)
        {
            if (amount <= 0)
            {
                return true;
            }
            if (Money(role, moneyType) < amount)
            {
                return false;
            }
            switch (moneyType)
            {
                case (int)MoneyTypes.TongQian:
                    role.Money1 -= amount;
                    break;
                case (int)MoneyTypes.YinLiang:
                    role.YinLiang -= amount;
                    break;
                case (int)MoneyTypes.YuanBao:
                    role.UserMoney -= (int)amount;
                    role.Events.SpentByDay[System.DateTime.Now.ToString("yyyy-MM-dd")] = role.Events.SpentOn(System.DateTime.Now) + (int)amount;
                    break;
                case (int)MoneyTypes.BindYuanBao:
                    role.Gold -= (int)amount;
                    break;
                case (int)MoneyTypes.DigMoney:
                    role.Events.DigMoney -= (int)amount;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Whether the bag has a free grid for each of the goods.
        /// </summary>
        public static bool HasRoom(Store.Role role, int count)
        {
            int taken = role.Goods.Count(g => g.Site == Leader.BagSite && g.Using == 0);
            return role.BagNum - taken >= count;
        }

        /// <summary>
        /// Puts the goods in the bag's free grids, under the store's lock (call HasRoom first); gives what was added.
        /// </summary>
        public static List<Store.Goods> Give(Store store, Store.Role role, IEnumerable<Seed.SeedGoods> goods)
        {
            List<Store.Goods> added = new List<Store.Goods>();
            foreach (Seed.SeedGoods g in goods)
            {
                Store.Goods one = Leader.AddToBag(store, role, g.GoodsID, g.GCount, g.Binding);
                if (one != null)
                {
                    added.Add(one);
                }
            }
            return added;
        }

        /// <summary>
        /// Tells the client of the goods put in its bag.
        /// </summary>
        public static void Send(Connection connection, IEnumerable<Store.Goods> added)
        {
            foreach (Store.Goods goods in added)
            {
                connection.SendProto(TCPGameServerCmds.CMD_SPR_ADD_GOODS, Leader.ToGoodsData(goods));
            }
        }
    }
}
