using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Copies.CopiesTests;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    public partial class UnjoinedTests
    {
        // The direct-purchase store lists the offers of its first tab, the one on a timer counting down and the one
        // of a level the role lacks its level asked; the new secret store shows its offer.
        [Fact]
        public void TheDirectPurchaseAndSecretStoresListTheirOffers()
        {
            Open<ZhiGouStroeUILogic>(E_UIWindows_Type.E_UIWindow_ZhiGouStore);
            Assert.True(RunUntil(() => Shown("StoreScrollView/Table/5002_1/RemainTime") != null));
            Assert.Equal("30 1", Text("StoreScrollView/Table/5002_1/CostType/Label"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_ZhiGouStore, false);

            Open<NewSecretStoreUILogic>(E_UIWindows_Type.E_UIWindows_NewSecretStore);
            Assert.True(RunUntil(() => Global.Data.newSecreStoreInfo != null && Text("SecretStoreDescription") == "300"));
            Assert.Equal(2, Global.Data.newSecreStoreInfo.goods.Count);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewSecretStore, false);
        }

        // The offer on a timer shows its countdown where the pack template keeps the countdown hidden until shown.
        [Fact]
        public void TheDirectPurchaseStoreShowsTheCountdownTheTemplateKeepsHidden()
        {
            ZhiGouStroeUILogic store = Open<ZhiGouStroeUILogic>(E_UIWindows_Type.E_UIWindow_ZhiGouStore);
            store.aTmUIPanel.transform.Find("Items/StoreItem/RemainTime").gameObject.SetActive(false);
            Assert.True(RunUntil(() => Shown("StoreScrollView/Table/5002_1/RemainTime") != null));
            Assert.StartsWith("STR_SHENGYU389", Text("StoreScrollView/Table/5002_1/RemainTime"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_ZhiGouStore, false);
        }

        // The cross-server store lists shop 1000's offers; one bought with bound diamonds comes to the bag and the
        // server's count of it falls.
        [Fact]
        public void TheCrossServerStoreListsItsOffersAndSellsOne()
        {
            int held = Held(2001);
            int gold = Global.Data.roleData.Gold;
            Open<KuaFuStoreUILogic>(E_UIWindows_Type.E_UIWindows_KuaFuStore);
            Assert.True(RunUntil(() => GameStore.instance.kuaFuStoreData.commoditys != null && Shown("1_0_GoodsIcon") != null));
            Press("1_0_GoodsIcon");
            Assert.True(RunUntil(() => Shown("GGoodTipsPart/Menus/Goumai") != null));
            Press("GGoodTipsPart/Menus/Goumai");
            Assert.True(RunUntil(() => Held(2001) == held + 1 && Global.Data.roleData.Gold == gold - 5));
            Assert.True(RunUntil(() => Text("1_0/TotalNumValue").EndsWith("99/100")));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuStore, false);
        }
    }
}
