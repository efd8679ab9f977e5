using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Players;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;
using static Game.Tests.World.BagTests;

namespace Game.Tests.World
{
    // What the goods' rows give the bag's goods: a drug's life, a sale's price, the bag's tabs by the goods' kinds, the
    // stacks goods bought join, the warehouse's sort and the market's type of drugs. The role is given goods 1001 (armour),
    // 2001 x5 (a life drug, 10 life each, with a life 10 below its limit), 3001 x98 (a material, stacks of 99), 10301 x3
    // (a material sold for 1 bound gold each), 12001 and 20301 (for the warehouse) and diamonds.
    public class GoodsRowsTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public GoodsRowsTests(InWorld servers)
        {
            m_Servers = servers;
            servers.Seed = new Seed
            {
                LifeV = 90,
                UserMoney = 1000,
                Goods =
                {
                    new Seed.SeedGoods { GoodsID = 1001 },
                    new Seed.SeedGoods { GoodsID = 2001, GCount = 5 },
                    new Seed.SeedGoods { GoodsID = 3001, GCount = 98 },
                    new Seed.SeedGoods { GoodsID = 10301, GCount = 3 },
                    new Seed.SeedGoods { GoodsID = 12001 },
                    new Seed.SeedGoods { GoodsID = 20301 },
                },
            };
        }

        private static T Open<T>(E_UIWindows_Type type) where T : SelroRel
        {
            TMUITool.UI(type, true);
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        private NewBackpackUILogic OpenBag()
        {
            m_Servers.EnterWorld();
            NewBackpackUILogic bag = Open<NewBackpackUILogic>(E_UIWindows_Type.E_UIWindows_NewBackPack);
            Assert.True(RunUntil(() => Icons(bag, "BagScrollView/BagTable").Length >= 3));
            return bag;
        }

        // The counts of the stacks of the goods the leader's bag holds, the least first.
        private static int[] Stacks(int goodsID)
        {
            return Global.Data.roleData.GoodsDataList.Where(g => g.GoodsID == goodsID && g.Site == 0 && g.Using == 0).Select(g => g.GCount).OrderBy(c => c).ToArray();
        }

        internal static void Touch(Component widget)
        {
            UICamera.Notify(widget.gameObject, "OnPress", true);
            UICamera.Notify(widget.gameObject, "OnPress", false);
            UICamera.Notify(widget.gameObject, "OnClick", null);
            FrameLoop.RunFrame();
        }

        [Fact]
        public void ALifeDrugRaisesTheLifeToItsLimitAndAtFullLifeIsRefused()
        {
            NewBackpackUILogic bag = OpenBag();
            TipButton(Icon(bag, "BagScrollView/BagTable", 2001), "Shiyong");
            Assert.True(RunUntil(() => Global.Data.roleData.NewLifeV == 100 && Global.Data.roleData.NewMaxLifeV == 100));
            int held = Stacks(2001).Sum();

            TipButton(Icon(bag, "BagScrollView/BagTable", 2001), "Shiyong");

            Assert.True(RunUntil(() => Hinted("STR_NINDANGQIANDEZHUANGTAI2127")));
            Assert.Equal(held, m_Servers.Store.Read(m_Servers.Store.Find(Global.Data.RoleID), r => r.Goods.Where(g => g.GoodsID == 2001).Sum(g => g.GCount)));
            bag.Close();
        }

        [Fact]
        public void ASaleGivesTheRowsPriceOfBoundGoldWhichTheClientIsTold()
        {
            NewBackpackUILogic bag = OpenBag();
            long money = Global.Data.roleData.Money1;
            long silver = Global.Data.roleData.YinLiang;

            TipButton(Icon(bag, "BagScrollView/BagTable", 10301), "Chushou");

            Assert.True(RunUntil(() => Global.Data.roleData.Money1 == money + 3));
            Assert.Equal(silver, Global.Data.roleData.YinLiang);
            Assert.Equal(money + 3, m_Servers.Store.Find(Global.Data.RoleID).Money1);
            bag.Close();
        }

        [Fact]
        public void TheBagsTabsListTheGoodsOfTheirKind()
        {
            NewBackpackUILogic bag = OpenBag();
            foreach (string tab in new[] { "EquipTab", "CostItemTab", "MaterialItemTab" })
            {
                int kind = tab == "EquipTab" ? 1001 : tab == "CostItemTab" ? 2001 : 3001;
                Click(bag, "BagTabSprite/" + tab);
                Assert.True(RunUntil(() =>
                {
                    int[] shown = Icons(bag, "BagScrollView/BagTable").Select(i => i.goodsData.GoodsID).ToArray();
                    return shown.Contains(kind) && new[] { 1001, 2001, 3001 }.Count(shown.Contains) == 1;
                }), tab);
            }
            Click(bag, "BagTabSprite/AllTab");
            bag.Close();
        }

        [Fact]
        public void GoodsBoughtJoinTheStackHeldUpToItsLimit()
        {
            m_Servers.EnterWorld();
            Assert.Equal(new[] { 98 }, Stacks(3001));
            GameStoreBaseUILogic mall = Open<GameStoreBaseUILogic>(E_UIWindows_Type.E_UIWindow_BaseStore);
            Assert.True(RunUntil(() => Icon(mall, "StoreScrollView", 3001) != null));

            TipButton(Icon(mall, "StoreScrollView", 3001), "Goumai");
            Assert.True(RunUntil(() => Stacks(3001).SequenceEqual(new[] { 99 })));
            TipButton(Icon(mall, "StoreScrollView", 3001), "Goumai");

            Assert.True(RunUntil(() => Stacks(3001).SequenceEqual(new[] { 1, 99 })));
            mall.Close();
        }

        [Fact]
        public void TheWarehousesSortPutsItsGoodsInOrder()
        {
            NewBackpackUILogic bag = OpenBag();
            Click(bag, "Btn_CangKu");
            CangKuUILogic warehouse = Window<CangKuUILogic>(E_UIWindows_Type.E_UIWindows_CangKu);
            // Open with its list come and its moving of goods on (a bag's touch then moves, not shows the tip).
            Assert.True(RunUntil(() => warehouse.isOpen() && warehouse.isUILoadFinish && Global.Data.PortableGoodsDataList != null && !bag.isShowTips));
            foreach (int goodsID in new[] { 20301, 12001 })
            {
                Touch(Icon(bag, "BagScrollView/BagTable", goodsID));
                Assert.True(RunUntil(() => Global.Data.PortableGoodsDataList.Any(g => g.GoodsID == goodsID)));
            }

            Touch(Widget(warehouse.beiLogic, "BtnZhengLi").transform);

            Assert.True(RunUntil(() => Global.Data.PortableGoodsDataList.Select(g => g.GoodsID).SequenceEqual(new[] { 12001, 20301 })
                && Icons(warehouse.beiLogic, "BagScrollView/BagTable").Select(i => i.goodsData.GoodsID).SequenceEqual(new[] { 12001, 20301 })));
            warehouse.Close();
            bag.Close();
        }

        [Fact]
        public void DrugsPutOnSaleByAnotherRoleAreListedUnderTheMarketsDrugTypeAndJoinTheStackBought()
        {
            m_Servers.EnterWorld();
            using (OtherPlayer rival = new OtherPlayer(m_Servers.Servers, "rival", "Rival", r => Leader.AddToBag(m_Servers.Store, r, 2001, 2, 0)))
            {
                long dbID = m_Servers.Store.Read(rival.Role, r => r.Goods.First(g => g.GoodsID == 2001).Id);
                rival.Send(TCPGameServerCmds.CMD_SPR_SELL, string.Join(":", rival.Role.RoleID, dbID, -1, 0, 4, 0, 2));
                Assert.Equal(2, rival.NextProto<GoodsData>(TCPGameServerCmds.CMD_SPR_SELL).GCount);
                int held = Stacks(2001).Sum();
                BuyUILogic buy = Open<BuyUILogic>(E_UIWindows_Type.E_UIWindows_Trade_Buy);
                Transform drugs = null;
                Assert.True(RunUntil(() => (drugs = buy.aTmUIPanel.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == "2" && t.parent.name == "ItemList")) != null));
                Assert.Null(Icon(buy, "BuyScrollView/BuyListTable", 2001));

                Touch(drugs);
                Assert.True(RunUntil(() => Icon(buy, "BuyScrollView/BuyListTable", 2001) != null));
                Touch(buy.aTmUIPanel.transform.Find("BuyScrollView/BuyListTable").GetChild(0));
                GoodIconTip tip = Window<GoodIconTip>(E_UIWindows_Type.E_UIWindows_GoodIconTip);
                Assert.True(RunUntil(() => tip.isOpen() && tip.GoodTipsPart != null && tip.GoodTipsPart.Menus.transform.Find("JiaoYiShuoGouMai").gameObject.activeInHierarchy));
                Touch(tip.GoodTipsPart.Menus.transform.Find("JiaoYiShuoGouMai"));

                Assert.True(RunUntil(() => Stacks(2001).SequenceEqual(new[] { held + 2 })));
                buy.Close();
            }
        }

        // Armour sought in the market (BuyUILogic.selectIndex, as BaodianUILogic's link sets it) while the armour type is the
        // role's occupation's (its row's Occupation, set here), which puts it first in its tab: the market opens on the
        // armour type and lists the armour on sale.
        [Fact]
        public void ArmourSoughtOfTheOccupationsTypeOpensItsTypeAndListsIt()
        {
            m_Servers.EnterWorld();
            JiaoYiTypeVO armour = ConfigVO<JiaoYiTypeVO>.Instance.GetData(3);
            int was = armour.Occupation;
            armour.Occupation = Global.Data.roleData.Occupation;
            using (OtherPlayer rival = new OtherPlayer(m_Servers.Servers, "armourer", "Armourer", r => Leader.AddToBag(m_Servers.Store, r, 1001, 1, 0)))
            {
                long dbID = m_Servers.Store.Read(rival.Role, r => r.Goods.First(g => g.GoodsID == 1001).Id);
                rival.Send(TCPGameServerCmds.CMD_SPR_SELL, string.Join(":", rival.Role.RoleID, dbID, -1, 0, 30, 0, 1));
                long listing = rival.NextProto<GoodsData>(TCPGameServerCmds.CMD_SPR_SELL).Id;
                try
                {
                    BuyUILogic.selectIndex = 1001;
                    BuyUILogic buy = Open<BuyUILogic>(E_UIWindows_Type.E_UIWindows_Trade_Buy);

                    Transform armourType = null;
                    Assert.True(RunUntil(() => (armourType = buy.aTmUIPanel.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == "3" && t.parent.name == "ItemList")) != null
                        && armourType.GetComponent<UIToggle>().value && Icon(buy, "BuyScrollView/BuyListTable", 1001) != null));
                }
                finally
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_Buy, false);
                    armour.Occupation = was;
                    BuyUILogic.selectIndex = 0;
                    rival.Send(TCPGameServerCmds.CMD_SPR_SELL, string.Join(":", rival.Role.RoleID, listing, 0, 0, 0, 0, 1));
                    rival.NextProto<GoodsData>(TCPGameServerCmds.CMD_SPR_SELL);
                }
            }
        }

        // The materials' second page shown, then the drugs' type chosen: the first list that comes is the drugs' first
        // page, with the drug on sale, not their second page, empty.
        [Fact]
        public void AnotherTypeChosenOnALaterPageListsItsFirstPage()
        {
            m_Servers.EnterWorld();
            using (OtherPlayer rival = new OtherPlayer(m_Servers.Servers, "pager", "Pager", r =>
            {
                Leader.AddToBag(m_Servers.Store, r, 3001, 11, 0);
                Leader.AddToBag(m_Servers.Store, r, 2001, 1, 0);
            }))
            {
                System.Collections.Generic.List<long> listed = new System.Collections.Generic.List<long>();
                foreach (int goodsID in new[] { 3001, 3001, 3001, 3001, 3001, 3001, 3001, 3001, 3001, 3001, 3001, 2001 })
                {
                    long dbID = m_Servers.Store.Read(rival.Role, r => r.Goods.First(g => g.GoodsID == goodsID && g.Site == 0).Id);
                    rival.Send(TCPGameServerCmds.CMD_SPR_SELL, string.Join(":", rival.Role.RoleID, dbID, -1, 0, 50, 0, 1));
                    listed.Add(rival.NextProto<GoodsData>(TCPGameServerCmds.CMD_SPR_SELL).Id);
                }
                System.Collections.Generic.List<SaleGoodsSearchResultData> lists = new System.Collections.Generic.List<SaleGoodsSearchResultData>();
                System.Action<MUSocketConnectEventArgs> taken = e => lists.Add(DataHelperEx.BytesToObject<SaleGoodsSearchResultData>(e.bytesData, 0, e.bytesData.Length));
                try
                {
                    BuyUILogic buy = Open<BuyUILogic>(E_UIWindows_Type.E_UIWindows_Trade_Buy);
                    Assert.True(RunUntil(() => Icons(buy, "BuyScrollView/BuyListTable").Length == 10));
                    Touch(buy.aTmUIPanel.GetComponentsInChildren<Transform>().First(t => t.name == "AddPage"));
                    Assert.True(RunUntil(() => Icons(buy, "BuyScrollView/BuyListTable").Length == 1));
                    MELLALIA.Framework.NotificationCenter.Instance.RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MARKETGOODSLIST2, taken);

                    Touch(buy.aTmUIPanel.GetComponentsInChildren<Transform>().First(t => t.name == "2" && t.parent.name == "ItemList"));

                    Assert.True(RunUntil(() => lists.Count > 0 && Icon(buy, "BuyScrollView/BuyListTable", 2001) != null));
                    Assert.Contains(lists[0].saleGoodsDataList ?? new System.Collections.Generic.List<SaleGoodsData>(), s => s.SalingGoodsData.GoodsID == 2001);
                }
                finally
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_Buy, false);
                    MELLALIA.Framework.NotificationCenter.Instance.UnRegisterObserver((int)TCPGameServerCmds.CMD_SPR_MARKETGOODSLIST2, taken);
                    // The drug comes back (the materials, dearer than the drugs' test's, stay on sale: the rival's bag has
                    // too few free grids for them all).
                    rival.Send(TCPGameServerCmds.CMD_SPR_SELL, string.Join(":", rival.Role.RoleID, listed.Last(), 0, 0, 0, 0, 1));
                    rival.NextProto<GoodsData>(TCPGameServerCmds.CMD_SPR_SELL);
                }
            }
        }
    }
}
