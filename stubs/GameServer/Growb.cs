// Stand-in for the game's servers: the role's record in the growth systems of pets, fashion, accessories, the holy
// shield, the god-head, the constellation and the element guard (kept in the store with the role, given at begin
// game as RoleData carries it), what a run's seed file gives of it (--seed, its "Growb" part), and the client's config
// rows these systems' answers read: the XML tables and the goods' binary rows (GoodVO parts) of src/GameRes, found
// above the program's folder as MapSettings finds the map settings, read with the client's own reader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace ServerStandIn
{
    public sealed class Growb
    {
        /// <summary>
        /// What a goods of the role has risen to beyond its count: its level (Forge_level), its stars
        /// (AppendPropLev) and its awakening (EquipAwakeLevel, with the seals undone, UnSealNum), by the goods' id.
        /// </summary>
        public sealed class Levels
        {
            public int Forge_level { get; set; }

            public int AppendPropLev { get; set; }

            public int EquipAwakeLevel { get; set; }

            public int UnSealNum { get; set; }

            /// <summary>
            /// A fashion's stars (Forge_Star, OutFitStar.xml).
            /// </summary>
            public int Forge_Star { get; set; }
        }

        public Dictionary<long, Levels> GoodsLevels { get; set; } = new Dictionary<long, Levels>();

        /// <summary>
        /// The worn fashions the role hides (their goods' ids).
        /// </summary>
        public List<long> HiddenSurfaces { get; set; } = new List<long>();

        /// <summary>
        /// The holy shield: its HolyShield.xml row (0 before the first raise: the table's first) and the exp gathered
        /// towards the next.
        /// </summary>
        public int HolyShieldID { get; set; }

        public int HolyShieldExp { get; set; }

        /// <summary>
        /// The artifact (archangel weapon): its DaTianShiLevelUp level and the steps raised in it.
        /// </summary>
        public int ArtifactLevel { get; set; }

        public int ArtifactSteps { get; set; }

        /// <summary>
        /// Whether the artifact is shown (DaTianShiWingState: 0 Hide, 1 Show), the common value DaTianShiIsShow.
        /// </summary>
        public int ArtifactShow { get; set; }

        /// <summary>
        /// The god-head: its step, its main personality, the points of each personality saved and those rolled by the
        /// last refining, not yet saved; the LingLi its refining and awakening cost; the awakening's stage and level (0
        /// before it is awakened).
        /// </summary>
        public int GodHeadLevel { get; set; }

        public int GodHeadMain { get; set; }

        public Dictionary<int, int> GodHeadProps { get; set; } = new Dictionary<int, int>();

        public Dictionary<int, int> GodHeadUnsaved { get; set; } = new Dictionary<int, int>();

        public int LingLi { get; set; }

        public int AwakenStage { get; set; }

        public int AwakenLevel { get; set; }

        /// <summary>
        /// The awakening's tick to use LingLi (1 on), the common value JueXingLingliOpen.
        /// </summary>
        public int KeepLingLi { get; set; }

        /// <summary>
        /// The goods refined into LingLi on the day Refined names (yyyy-MM-dd), by goods id (GoodsSpirit.xml's Limit).
        /// </summary>
        public string RefinedDay { get; set; }

        public Dictionary<int, int> Refined { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// The star marks' fortune (StarYunShi.xml's ID, 0 before the first refresh) and its refreshes.
        /// </summary>
        public int YunShiID { get; set; }

        public int YunShiRefreshes { get; set; }

        /// <summary>
        /// The constellation's call money, which summons star marks.
        /// </summary>
        public int GalaxyCallMoney { get; set; }

        /// <summary>
        /// The seconds played counted toward the bag's and the warehouse's next grids (RoleData.OpenGridTime,
        /// OpenPortableGridTime), the warehouse's grids opened for diamonds, and the grids unlocked of each element guard
        /// store (GridUnlock.cs).
        /// </summary>
        public long OpenGridTime { get; set; }

        public long OpenPortableGridTime { get; set; }

        public int PortableGridsOpened { get; set; }

        public Dictionary<int, int> UnlockedGrids { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// The ornaments fitted, by their hole (ShiPinLanWei.xml's ID).
        /// </summary>
        public Dictionary<int, long> OrnamentHoles { get; set; } = new Dictionary<int, long>();

        /// <summary>
        /// The holes opened for their price (ShiPinLanWei.xml's ID) and the ornaments' powder (LingWenOfOrnament).
        /// </summary>
        public List<int> OrnamentUnlocked { get; set; } = new List<int>();

        public long OrnamentPowder { get; set; }

        /// <summary>
        /// The element spirits' grades and levels, by element (1 until raised); the star sand the star marks' decompose
        /// gives.
        /// </summary>
        public Dictionary<int, int> SpiritGrades { get; set; } = new Dictionary<int, int>();

        public Dictionary<int, int> SpiritLevels { get; set; } = new Dictionary<int, int>();

        public int GalaxyMoney { get; set; }

        /// <summary>
        /// The pets' spirit crystal (FairyLingJingMoney), which their levels cost.
        /// </summary>
        public long FairyLingJing { get; set; }

        /// <summary>
        /// The element heart (ElementHeart.cs): the powder its summons cost (ElementPowderMoney), the summons' stage
        /// (RefineType.xml's ID, 0 before the first summon: stage 1) and the slots opened for their cost.
        /// </summary>
        public int ElementPowder { get; set; }

        public int HeartStage { get; set; }

        public List<int> HeartSlots { get; set; } = new List<int>();

        /// <summary>
        /// Prestige: the reputation held and the medal's level and star (DunPai.xml; level 0 before the first raise, read
        /// as level 1).
        /// </summary>
        public int ShengWang { get; set; }

        public int ShieldLevel { get; set; }

        public int ShieldStar { get; set; }

        public sealed class SeedPet
        {
            public int GoodsID { get; set; }

            public int Level { get; set; } = 1;
        }

        /// <summary>
        /// What the seed file gives of the record, once.
        /// </summary>
        public sealed class SeedPart
        {
            public int LingLi { get; set; }

            public int GalaxyCallMoney { get; set; }

            public long FairyLingJing { get; set; }

            public int ElementPowder { get; set; }

            /// <summary>
            /// Element hearts in the hearts' bag, by their goods id.
            /// </summary>
            public List<int> Hearts { get; set; } = new List<int>();

            public int ShengWang { get; set; }

            /// <summary>
            /// Star marks in the marks' bag, by their goods id.
            /// </summary>
            public List<int> Marks { get; set; } = new List<int>();

            /// <summary>
            /// Pets on battle, in their slots from the first (the one worn), at the level given.
            /// </summary>
            public List<SeedPet> Pets { get; set; } = new List<SeedPet>();

            public void Give(Store store, Store.Role role)
            {
                role.Growb.FairyLingJing += FairyLingJing;
                role.Growb.ElementPowder += ElementPowder;
                foreach (int heart in Hearts ?? new List<int>())
                {
                    int index = role.Goods.Count(g => g.Site == ElementHeart.HeartsBag);
                    role.Goods.Add(new Store.Goods { Id = store.NewGoodsID(), GoodsID = heart, GCount = 1, Site = ElementHeart.HeartsBag, BagIndex = index });
                }
                foreach (SeedPet pet in Pets ?? new List<SeedPet>())
                {
                    int slot = role.Goods.Count(g => g.Site == ServerStandIn.Pets.BattleSite);
                    Store.Goods goods = new Store.Goods { Id = store.NewGoodsID(), GoodsID = pet.GoodsID, GCount = 1, Site = ServerStandIn.Pets.BattleSite, BagIndex = slot, Using = slot == 0 ? 1 : 0 };
                    role.Goods.Add(goods);
                    LevelsOf(role, goods.Id).Forge_level = pet.Level;
                }
                role.Growb.LingLi += LingLi;
                role.Growb.GalaxyCallMoney += GalaxyCallMoney;
                role.Growb.ShengWang += ShengWang;
                foreach (int mark in Marks ?? new List<int>())
                {
                    int index = role.Goods.Count(g => g.Site == Constellation.MarksBag);
                    role.Goods.Add(new Store.Goods { Id = store.NewGoodsID(), GoodsID = mark, GCount = 1, Site = Constellation.MarksBag, BagIndex = index });
                }
            }
        }

        public static Levels LevelsOf(Store.Role role, long id)
        {
            Levels levels;
            if (!role.Growb.GoodsLevels.TryGetValue(id, out levels))
            {
                levels = new Levels();
                role.Growb.GoodsLevels[id] = levels;
            }
            return levels;
        }

        /// <summary>
        /// The goods as the client reads them, with what they have risen to.
        /// </summary>
        public static GoodsData ToGoodsData(Store.Role role, Store.Goods goods)
        {
            GoodsData data = Leader.ToGoodsData(goods);
            Levels levels;
            if (role.Growb.GoodsLevels.TryGetValue(goods.Id, out levels))
            {
                data.Forge_level = levels.Forge_level;
                data.AppendPropLev = levels.AppendPropLev;
                data.EquipAwakeLevel = levels.EquipAwakeLevel;
                data.UnSealNum = levels.UnSealNum;
                data.Forge_Star = levels.Forge_Star;
            }
            return data;
        }

        /// <summary>
        /// What RoleData carries of the record as the game begins (over the values begin game gives first): the goods'
        /// levels, the fashions worn, the holy shield, the artifact, the LingLi, the god-head's awakening, the call money, the pets' crystal,
        /// the prestige medal and the reputation; the star marks stay among the goods at their sites (the marks' bag, the chart).
        /// </summary>
        public static void Fill(Store store, Store.Role role, RoleData data)
        {
            store.Read(role, r =>
            {
                data.GoodsDataList.RemoveAll(g => g.Site == Pets.BattleSite || g.Site == PetsBag.Site || (g.Site >= ElementGuard.Guards && g.Site <= ElementGuard.LastStones));
                ElementGuard.FillGrids(r, data);
                GridUnlock.Begin(store, r, data);
                foreach (GoodsData goods in data.GoodsDataList)
                {
                    Store.Goods held = r.Goods.First(g => g.Id == goods.Id);
                    GoodsData risen = ToGoodsData(r, held);
                    goods.Forge_level = risen.Forge_level;
                    goods.AppendPropLev = risen.AppendPropLev;
                    goods.EquipAwakeLevel = risen.EquipAwakeLevel;
                    goods.UnSealNum = risen.UnSealNum;
                    goods.Forge_Star = risen.Forge_Star;
                }
                Ornaments.Fill(r, data);
                data.surfaceList = Fashion.Worn(r);
                data.HolyShieldID = HolyShield.Current(r);
                data.HolyShieldExp = r.Growb.HolyShieldExp;
                data.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiQiLevel] = r.Growb.ArtifactLevel;
                data.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiUPNumber] = r.Growb.ArtifactSteps;
                data.RoleCommonUseIntPamams[(int)EFuncParams.DaTianShiIsShow] = r.Growb.ArtifactShow;
                data.LingLi = r.Growb.LingLi;
                data.GalaxyCallMoney = r.Growb.GalaxyCallMoney;
                data.GalaxyMoney = r.Growb.GalaxyMoney;
                data.LingWenOfOrnament = r.Growb.OrnamentPowder;
                data.FairyLingJingMoney = r.Growb.FairyLingJing;
                ElementHeart.Fill(r, data);
                PetCodex.Fill(r, data);
                data.MyShieldData = Prestige.Medal(r);
                data.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.ShengWang] = r.Growb.ShengWang;
                data.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.JueXingLingliOpen] = r.Growb.KeepLingLi;
                data.MyGHAData = r.Growb.AwakenStage > 0 ? new GodHoodArousalData { Stage = r.Growb.AwakenStage, Level = r.Growb.AwakenLevel } : null;
                return data;
            });
        }

        /// <summary>
        /// The rows of a config table of the client (&lt;file&gt; of the GameRes bundle, Config/... or at its root):
        /// the root's children; none when src/GameRes ships no such file.
        /// </summary>
        public static IEnumerable<XElement> Rows(string file)
        {
            string path = GameRes(Path.Combine("GameRes.unity3d", file));
            return path != null ? XDocument.Load(path).Root.Elements() : new XElement[0];
        }

        /// <summary>
        /// The value of a system parameter of Config/SystemParams.xml; empty for one it does not name.
        /// </summary>
        public static string Param(string name)
        {
            return ConfigRows.SystemParam(name);
        }

        public static int Int(XElement row, string name)
        {
            return ConfigRows.Int(row, name);
        }

        public static string Text(XElement row, string name)
        {
            return ConfigRows.Str(row, name);
        }

        private static Dictionary<int, GoodVO> s_Goods;

        /// <summary>
        /// The goods' row of the client's binary goods table (every GoodVO part of the GameRes_VO bundle, read with the
        /// client's VOBinOperator); null for goods it has no row of.
        /// </summary>
        public static GoodVO GoodsRow(int goodsID)
        {
            if (s_Goods == null)
            {
                Dictionary<int, GoodVO> rows = new Dictionary<int, GoodVO>();
                string dir = GameRes("GameRes_VO.unity3d");
                foreach (string part in dir != null ? Directory.GetFiles(dir, "GoodVO_*.bytes") : new string[0])
                {
                    DictionaryView<int, GoodVO> read = new DictionaryView<int, GoodVO>();
                    VOBinOperator reader = new VOBinOperator();
                    reader.SetBuffer(File.ReadAllBytes(part));
                    reader.ParseBinToVOByTrdPairs(new GoodVO(), new GoodVO(), read, VOBinOperator.BuildPropertyIndexDict(typeof(GoodVO)));
                    foreach (KeyValuePair<int, GoodVO> row in read)
                    {
                        rows[row.Key] = row.Value;
                    }
                }
                s_Goods = rows;
            }
            GoodVO vo;
            return s_Goods.TryGetValue(goodsID, out vo) ? vo : null;
        }

        /// <summary>
        /// A file or folder of the web root's GameSite/local of the repository's src/GameRes, found above the program's
        /// folder; null when there is none.
        /// </summary>
        private static string GameRes(string name)
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "src", "GameRes", "GameSite", "local", name);
                if (File.Exists(path) || Directory.Exists(path))
                {
                    return path;
                }
            }
            return null;
        }
    }
}
