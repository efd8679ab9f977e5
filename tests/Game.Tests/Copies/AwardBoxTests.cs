using System.Linq;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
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
    }
}
