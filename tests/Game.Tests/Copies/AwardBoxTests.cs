using System.Linq;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using ServerStandIn;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The mall's weekly shop (shop 3) shows its offer, the gift pack 45001, in the award box with what the pack
        // holds; a buy there brings the pack to the bag.
        [Fact]
        public void TheWeeklyShopsAwardBoxShowsThePacksGoodsAndItsBuyBringsThePack()
        {
            m_World.Store.Change(Role, r => r.Events.ShopBuys.Remove("3:4"));
            GameStoreBaseUILogic mall = Open<GameStoreBaseUILogic>(E_UIWindows_Type.E_UIWindow_BaseStore);
            Assert.True(RunUntil(() => Shown("BottomGrid/3") != null));
            Press("BottomGrid/3");
            GoodsIcon pack = null;
            Assert.True(RunUntil(() => GameStore.instance.storeData.nShopType == 3 && (pack = mall.aTmUIPanel.GetComponentsInChildren<GoodsIcon>().FirstOrDefault(i => i.goodsData != null && i.goodsData.GoodsID == 45001)) != null));
            int held = Held(45001);

            UICamera.Notify(pack.gameObject, "OnPress", true);
            UICamera.Notify(pack.gameObject, "OnPress", false);
            UICamera.Notify(pack.gameObject, "OnClick", null);

            BoxAwardUILogic box = Window<BoxAwardUILogic>(E_UIWindows_Type.E_UIWindows_BoxAwardUI);
            Assert.True(RunUntil(() => box.isOpen() && box.isUILoadFinish));
            Assert.Equal(new[] { 2001, 3001 }, box.aTmUIPanel.GetComponentsInChildren<GoodsIcon>().Where(i => i.gameObject.activeInHierarchy && i.goodsData != null).Select(i => i.goodsData.GoodsID));
            Press("BtnBuy");
            Assert.True(RunUntil(() => Shown("Msgbox/BtnOk") != null));
            Press("Msgbox/BtnOk");
            Assert.True(RunUntil(() => Held(45001) == held + 1));
            Assert.False(box.isOpen());
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, false);
        }

        // An offer of the weekly shop that is no pack (goods 2001, whose ExecMagic names a drop list the client has
        // no row of) opens the award box on that goods, with no contents listed and the arrows to the shop's other offer.
        [Fact]
        public void TheWeeklyShopsAwardBoxOpensOnAnOfferThatIsNoPack()
        {
            Mall.Shop weekly = Mall.Setup.Shops.First(s => s.Id == 3);
            Mall.Offer drug = new Mall.Offer { ShopDataID = 90, SalesID = 90, PlacesID = 2, GoodsID = 2001, Price = 8, MoneyType = 50, GouMaiNum = 3, BangDing = 1 };
            weekly.Goods.Add(drug);
            try
            {
                GameStoreBaseUILogic mall = Open<GameStoreBaseUILogic>(E_UIWindows_Type.E_UIWindow_BaseStore);
                // The shop's tab of this mall, not of one closed in the frame before.
                Assert.True(RunUntil(() => Shown("BottomGrid/3") != null && Shown("BottomGrid/3").GetComponentInParent<TMUIModulePanel>() == mall.aTmUIPanel));
                Press("BottomGrid/3");
                GoodsIcon offer = null;
                Assert.True(RunUntil(() => GameStore.instance.storeData.nShopType == 3 && (offer = mall.aTmUIPanel.GetComponentsInChildren<GoodsIcon>().FirstOrDefault(i => i.gameObject.activeInHierarchy && i.goodsData != null && i.goodsData.GoodsID == 2001)) != null));

                World.GoodsRowsTests.Touch(offer);

                BoxAwardUILogic box = Window<BoxAwardUILogic>(E_UIWindows_Type.E_UIWindows_BoxAwardUI);
                Assert.True(RunUntil(() => box.isOpen() && box.isUILoadFinish));
                Assert.Empty(box.aTmUIPanel.GetComponentsInChildren<GoodsIcon>().Where(i => i.gameObject.activeInHierarchy && i.goodsData != null));
                Assert.Contains(box.aTmUIPanel.GetComponentsInChildren<UISprite>(), a => a.name == "GoRight" && a.gameObject.activeInHierarchy);
            }
            finally
            {
                weekly.Goods.Remove(drug);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_BoxAwardUI, false);
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, false);
                // Until the closed windows' panels are gone.
                RunUntil(() => false, 1);
            }
        }
    }
}
