// Stand-in for the game's servers: the role's record in the growth systems of the character, equipment, synthesis,
// wings and mounts (kept in the store with the role, given at begin game as RoleData carries it), what a run's seed
// file gives of it (--seed, its "Growth" part), and the costs of the client's config tables (ConfigRows) these systems'
// answers take from what the role holds.
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Growth
    {
        /// <summary>
        /// The attribute points the role has earned, and those it has put into each attribute.
        /// </summary>
        public int Points { get; set; }

        public int Strength { get; set; }

        public int Intelligence { get; set; }

        public int Dexterity { get; set; }

        public int Constitution { get; set; }

        /// <summary>
        /// The fruits eaten (Fruits.cs), by their goods id.
        /// </summary>
        public Dictionary<int, int> Fruits { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// The titles the role holds (goods of the titles' table, out of the bag) and the two worn (ChengHaoVO ids:
        /// a permanent one and a limited one).
        /// </summary>
        public List<Store.Goods> Titles { get; set; } = new List<Store.Goods>();

        public int TitleID1 { get; set; }

        public int TitleID2 { get; set; }

        /// <summary>
        /// The gems set in the role's equipment (the ids its grooves hold).
        /// </summary>
        public List<Store.Goods> Gems { get; set; } = new List<Store.Goods>();

        /// <summary>
        /// The class rank reached (NewZhuanZhi.xml's Rank).
        /// </summary>
        public int ZhuanZhiLv { get; set; }

        /// <summary>
        /// The role's wing (its row of Config/Wing/Wing_&lt;occupation&gt;.xml; 0 for none), its infusion and its
        /// feathers' levels (by Lingyu.xml ID).
        /// </summary>
        public int WingID { get; set; }

        public int WingZhuLingValue { get; set; }

        public Dictionary<int, int> LingYu { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// The role's mount; null for none.
        /// </summary>
        public MountRecord Mount { get; set; }

        public sealed class MountRecord
        {
            /// <summary>
            /// The row of Config/MountsLevelUp.xml (its rank and star) the mount stands at.
            /// </summary>
            public int MountID { get; set; }

            public int StarExp { get; set; }

            public int FailedNum { get; set; }

            public int Level { get; set; }

            /// <summary>
            /// Whether the mount is in use, and the skins made active (DuiHuanMounts.xml's ID) with when.
            /// </summary>
            public bool IsUse { get; set; }

            public List<int> SkinIDs { get; set; } = new List<int>();

            public List<string> SkinGainTimes { get; set; } = new List<string>();

            /// <summary>
            /// The exp gathered in the mount's level (Config/MountsLevel.xml's Exp fills it).
            /// </summary>
            public int LevelExp { get; set; }

            /// <summary>
            /// The awakening's souls raised (MountAwakening.cs); a soul not here stands at its first row.
            /// </summary>
            public List<MountAwakening.Soul> Souls { get; set; } = new List<MountAwakening.Soul>();
        }

        /// <summary>
        /// The skill bar's sets as the role has changed them (by scheme: the skills of its keys).
        /// </summary>
        public Dictionary<int, int[]> SkillBars { get; set; } = new Dictionary<int, int[]>();

        /// <summary>
        /// The power tempering gives and awakening takes (RoleData.EquipPower).
        /// </summary>
        public int EquipPower { get; set; }

        /// <summary>
        /// The alchemy exchanges' uses (by ZhiHuan.xml ID) on the day (yyyy-MM-dd) they count for.
        /// </summary>
        public string LianZhiDate { get; set; }

        public Dictionary<int, int> LianZhi { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// What the seed file gives of the record, once.
        /// </summary>
        public sealed class SeedPart
        {
            public int Points { get; set; }

            public List<int> Titles { get; set; } = new List<int>();

            /// <summary>
            /// Titles given for a time: the title's goods id and the days from the role's first entry it lasts.
            /// </summary>
            public Dictionary<int, int> TimedTitles { get; set; } = new Dictionary<int, int>();

            /// <summary>
            /// The mount given: the row of Config/MountsLevelUp.xml it stands at; 0 for none.
            /// </summary>
            public int Mount { get; set; }

            /// <summary>
            /// The wing given: its row of Config/Wing/Wing_&lt;occupation&gt;.xml; 0 for none.
            /// </summary>
            public int Wing { get; set; }

            /// <summary>
            /// Goods given worn (equipment: the client puts each at the place its goods' category takes), with its gem
            /// grooves.
            /// </summary>
            public List<WornGoods> Wear { get; set; } = new List<WornGoods>();

            public void Give(Store store, Store.Role role)
            {
                Growth growth = role.Growth;
                growth.Points += Points;
                foreach (int title in Titles ?? new List<int>())
                {
                    if (!growth.Titles.Any(t => t.GoodsID == title))
                    {
                        growth.Titles.Add(new Store.Goods { Id = store.NewGoodsID(), GoodsID = title, GCount = 1, Site = TitleSite });
                    }
                }
                foreach (KeyValuePair<int, int> title in (TimedTitles ?? new Dictionary<int, int>()).Where(t => !growth.Titles.Any(held => held.GoodsID == t.Key)))
                {
                    DateTime got = DateTime.Now;
                    growth.Titles.Add(new Store.Goods { Id = store.NewGoodsID(), GoodsID = title.Key, GCount = 1, Site = TitleSite, Starttime = got.ToString("yyyy-MM-dd HH:mm:ss"), Endtime = got.AddDays(title.Value).ToString("yyyy-MM-dd HH:mm:ss") });
                }
                if (Wing > 0 && growth.WingID == 0)
                {
                    growth.WingID = Wing;
                }
                if (Mount > 0 && growth.Mount == null)
                {
                    growth.Mount = new MountRecord { MountID = Mount, Level = 1 };
                }
                foreach (WornGoods goods in Wear ?? new List<WornGoods>())
                {
                    role.Goods.Add(new Store.Goods { Id = store.NewGoodsID(), GoodsID = goods.GoodsID, GCount = 1, Site = Leader.BagSite, Using = 1, Jewellist = goods.Jewellist });
                }
            }
        }

        public sealed class WornGoods
        {
            public int GoodsID { get; set; }

            public string Jewellist { get; set; }
        }

        /// <summary>
        /// The site the titles' goods stand at, out of the bag.
        /// </summary>
        public const int TitleSite = 4000;

        /// <summary>
        /// The site the gems set in equipment stand at, out of the bag.
        /// </summary>
        public const int GemSite = 4001;

        /// <summary>
        /// What RoleData carries of the record as the game begins.
        /// </summary>
        public static void Fill(Store store, Store.Role role, RoleData data)
        {
            store.Read(role, r =>
            {
                data.TitleID1 = r.Growth.TitleID1;
                data.TitleID2 = r.Growth.TitleID2;
                data.ZhuanZhiLv = r.Growth.ZhuanZhiLv;
                data.UsingGemGoodsList = r.Growth.Gems.Select(Leader.ToGoodsData).ToList();
                data.mountsDataV2 = GrowthMounts.ToMountsData(r.Growth.Mount);
                data.MyWingData = GrowthWings.ToWingData(r.Growth);
                data.WingZhuLingValue = r.Growth.WingZhuLingValue;
                data.EquipPower = r.Growth.EquipPower;
                return data;
            });
        }

        /// <summary>
        /// The attribute points in the leader's properties: those earned, and those put into each attribute.
        /// </summary>
        public static void FillPoints(Store store, Store.Role role, EquipPropsData data)
        {
            store.Read(role, r =>
            {
                data.PointsByLevelUp = r.Growth.Points;
                data.Strength = r.Growth.Strength;
                data.Intelligence = r.Growth.Intelligence;
                data.Dexterity = r.Growth.Dexterity;
                data.Constitution = r.Growth.Constitution;
                return data;
            });
        }

        /// <summary>
        /// The goods of a config cost ("goodsID,count|goodsID,count").
        /// </summary>
        public static List<KeyValuePair<int, int>> Costs(string text)
        {
            List<KeyValuePair<int, int>> costs = new List<KeyValuePair<int, int>>();
            foreach (string item in (text ?? string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = item.Split(',');
                int goodsID, count;
                if (parts.Length > 1 && int.TryParse(parts[0], out goodsID) && int.TryParse(parts[1], out count) && goodsID > 0)
                {
                    costs.Add(new KeyValuePair<int, int>(goodsID, count));
                }
            }
            return costs;
        }

        /// <summary>
        /// How many of the goods the role holds in its bag.
        /// </summary>
        public static int Held(Store.Role role, int goodsID)
        {
            return role.Goods.Where(g => g.GoodsID == goodsID && g.Site == Leader.BagSite && g.Using == 0).Sum(g => g.GCount);
        }

        /// <summary>
        /// Takes the goods from the role's bag, under the store's lock, when it holds them all: the goods changes the
        /// client's bag takes (a count of 0 for goods used up); null, taking nothing, when it does not.
        /// </summary>
        public static List<SCModGoods> Take(Store.Role role, IEnumerable<KeyValuePair<int, int>> costs)
        {
            List<KeyValuePair<int, int>> all = costs.GroupBy(c => c.Key).Select(g => new KeyValuePair<int, int>(g.Key, g.Sum(c => c.Value))).ToList();
            if (all.Any(c => Held(role, c.Key) < c.Value))
            {
                return null;
            }
            List<SCModGoods> changes = new List<SCModGoods>();
            foreach (KeyValuePair<int, int> cost in all)
            {
                int left = cost.Value;
                foreach (Store.Goods goods in role.Goods.Where(g => g.GoodsID == cost.Key && g.Site == Leader.BagSite && g.Using == 0).ToList())
                {
                    if (left <= 0)
                    {
                        break;
                    }
                    int used = Math.Min(left, goods.GCount);
                    goods.GCount -= used;
                    left -= used;
                    if (goods.GCount <= 0)
                    {
                        role.Goods.Remove(goods);
                    }
                    changes.Add(Goods.Change(role.RoleID, (int)ModGoodsTypes.ModValue, goods, goods.GCount));
                }
            }
            return changes;
        }

        public static void Send(Connection connection, IEnumerable<SCModGoods> changes)
        {
            foreach (SCModGoods change in changes ?? new List<SCModGoods>())
            {
                connection.SendProto(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_GOODSCHANGE, change);
            }
        }
    }
}
