using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using ServerStandIn;
using Xunit;
using static Game.Tests.Login.Touch;
using static Game.Tests.World.BagTests;

namespace Game.Tests.World
{
    // The warehouse's stacks: goods put in join its stacks of the same goods up to their stack size (99 for these), and
    // its sort joins them too and shows its goods in the grids the store holds. The role begins with 3001 x5 in the bag
    // and 10301 x60, 2001 x3, 12001, 2001 x4 and 3001 x98 in the warehouse.
    public class WarehouseStacksTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public WarehouseStacksTests(InWorld servers)
        {
            m_Servers = servers;
            servers.Seed = new Seed
            {
                Level = 50,
                Goods =
                {
                    new Seed.SeedGoods { GoodsID = 3001, GCount = 5 },
                    new Seed.SeedGoods { GoodsID = 10301, GCount = 60, Site = Goods.WarehouseSite },
                    new Seed.SeedGoods { GoodsID = 2001, GCount = 3, Site = Goods.WarehouseSite },
                    new Seed.SeedGoods { GoodsID = 12001, Site = Goods.WarehouseSite },
                    new Seed.SeedGoods { GoodsID = 2001, GCount = 4, Site = Goods.WarehouseSite },
                    new Seed.SeedGoods { GoodsID = 3001, GCount = 98, Site = Goods.WarehouseSite },
                },
            };
        }

        // The warehouse opened from the bag, its list come and its moving of goods on.
        private CangKuUILogic OpenWarehouse(out NewBackpackUILogic bag)
        {
            m_Servers.EnterWorld();
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewBackPack, true);
            NewBackpackUILogic opened = bag = Window<NewBackpackUILogic>(E_UIWindows_Type.E_UIWindows_NewBackPack);
            Assert.True(RunUntil(() => opened.isOpen() && opened.isUILoadFinish));
            Click(bag, "Btn_CangKu");
            CangKuUILogic warehouse = Window<CangKuUILogic>(E_UIWindows_Type.E_UIWindows_CangKu);
            Assert.True(RunUntil(() => warehouse.isOpen() && warehouse.isUILoadFinish && Global.Data.PortableGoodsDataList != null && Shown(warehouse).Length > 0 && !opened.isShowTips));
            return warehouse;
        }

        // The warehouse's icons as shown: goods id, count and the count's label.
        private static string[] Shown(CangKuUILogic warehouse)
        {
            return Icons(warehouse.beiLogic, "BagScrollView/BagTable").Select(i => i.goodsData.GoodsID + " x" + i.goodsData.GCount + " " + i.GoodsNum.text).ToArray();
        }

        private Store.Goods[] Held(int site)
        {
            return m_Servers.Store.Read(m_Servers.Store.Find(Global.Data.RoleID), r => r.Goods.Where(g => g.Site == site).OrderBy(g => g.BagIndex).ToArray());
        }

        [Fact]
        public void GoodsPutInJoinTheWarehousesStackUpToItsSize()
        {
            NewBackpackUILogic bag;
            CangKuUILogic warehouse = OpenWarehouse(out bag);

            GoodsRowsTests.Touch(Icon(bag, "BagScrollView/BagTable", 3001));

            Assert.True(RunUntil(() => Shown(warehouse).Where(s => s.StartsWith("3001 ")).SequenceEqual(new[] { "3001 x99 99", "3001 x4 4" })));
            Assert.Equal(new[] { 99, 4 }, Held(Goods.WarehouseSite).Where(g => g.GoodsID == 3001).Select(g => g.GCount).ToArray());
            Assert.DoesNotContain(Held(Leader.BagSite), g => g.GoodsID == 3001);
            warehouse.Close();
            bag.Close();
        }

        [Fact]
        public void TheWarehousesSortJoinsItsStacksAndShowsTheStoresGrids()
        {
            NewBackpackUILogic bag;
            CangKuUILogic warehouse = OpenWarehouse(out bag);

            GoodsRowsTests.Touch(Widget(warehouse.beiLogic, "BtnZhengLi").transform);

            Assert.True(RunUntil(() => Held(Goods.WarehouseSite).Count(g => g.GoodsID == 2001) == 1
                && Shown(warehouse).SequenceEqual(Held(Goods.WarehouseSite).Select(g => g.GoodsID + " x" + g.GCount + " " + (g.GCount > 1 ? g.GCount.ToString() : string.Empty)))));
            Assert.Equal("2001 x7 7", Shown(warehouse)[0]);
            warehouse.Close();
            bag.Close();
        }
    }
}
