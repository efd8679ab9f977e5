using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Events
{
    public partial class EventsTests
    {
        // The mall lists the servers' shops as tabs, opens the first with its first page's offers, and a goods bought
        // from its tip comes to the bag, the offer's count left going down and its price taken, which the client is told.
        [Fact]
        public void AGoodsBoughtInTheMallComesToTheBagAndItsOfferCountsIt()
        {
            GameStoreBaseUILogic mall = Open<GameStoreBaseUILogic>(E_UIWindows_Type.E_UIWindow_BaseStore);
            Assert.True(RunUntil(() => GameStore.instance.storeData.nShopType == 2 && Icon(mall, 2001) != null));
            Assert.Equal(new[] { "2", "3", "600" }, new[] { 0, 1, 2 }.Select(i => Widget(mall, "BottomGrid").transform.GetChild(i).name).ToArray());
            int held = Held(2001);
            int money = Role.UserMoney;
            string left = Widget(mall, "StoreScrollView/Table/1_0/CanBuyNumValue").GetComponent<UILabel>().text;

            Touch(Icon(mall, 2001));
            GoodIconTip tip = Window<GoodIconTip>(E_UIWindows_Type.E_UIWindows_GoodIconTip);
            Assert.True(RunUntil(() => tip.GoodTipsPart != null && tip.GoodTipsPart.Menus.transform.Find("Goumai").gameObject.activeInHierarchy));
            Touch(tip.GoodTipsPart.Menus.transform.Find("Goumai"));

            Assert.True(RunUntil(() => Held(2001) == held + 1));
            Assert.True(RunUntil(() => Widget(mall, "StoreScrollView/Table/1_0/CanBuyNumValue").GetComponent<UILabel>().text == (int.Parse(left) - 1).ToString()));
            Assert.Equal(money - 10, Role.UserMoney);
            Assert.True(RunUntil(() => Global.Data.roleData.UserMoney == money - 10));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, false);
        }
    }
}
