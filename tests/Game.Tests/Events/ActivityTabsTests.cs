using System;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Events
{
    public partial class EventsTests
    {
        private static string Text(SelroRel window, string name)
        {
            Transform shown = Named(window, name);
            return shown != null ? shown.GetComponent<UILabel>().text : null;
        }

        // The welfare window, once the server's tabs have come.
        private static FuLiPartLogic OpenWelfare()
        {
            Assert.True(RunUntil(() => ActivityTabData.m_ActivityTab.Count > 0));
            return Open<FuLiPartLogic>(E_UIWindows_Type.E_UIWindow_FuLiLogic);
        }

        // The welfare window with the tab of that id pressed (again, till the tabs take a press: a press is refused for
        // half a second after the one before).
        private static T OpenTab<T>(int tab, E_UIWindows_Type type) where T : SelroRel
        {
            FuLiPartLogic welfare = OpenWelfare();
            T window = Window<T>(type);
            Assert.True(RunUntil(() =>
            {
                Touch(welfare.CacheBtnDic[tab].transform.Find("FuLiTypeButton"));
                return window.isOpen() && window.isUILoadFinish;
            }));
            return window;
        }

        // The role's activity tabs, asked as the world starts, fill the activity tab table by activity id, open now;
        // the role back from its time away is told it is a returning one.
        [Fact]
        public void TheServersActivityTabsFillTheTableAsTheWorldStarts()
        {
            int[] listed = Mall.Setup.Activities.Where(a => a.UIID > 0).Select(a => a.Id).OrderBy(i => i).ToArray();
            Assert.True(RunUntil(() => ActivityTabData.m_ActivityTab.Keys.OrderBy(i => i).SequenceEqual(listed)));
            Assert.Equal(7, ActivityTabData.GetDataByUIID((int)E_UIWindows_Type.E_UIWindows_DailyCharge).ActID);
            Assert.True(ActivityTabData.CanShowBtn(7));
            Assert.True(Global.Data.isCallBackRole);
        }

        // The welfare lists its FuLiTab tabs, then the server's tabs of its group in their order; the daily top-up's tab
        // opens its window with the day's goals and a stage, none reached: nothing is ever charged.
        [Fact]
        public void TheWelfareListsTheServersTabsAndTheDailyTopUpOpensUnreached()
        {
            FuLiPartLogic welfare = OpenWelfare();
            Assert.Equal(new[] { 271, 272, 273, 275, 284, 1030, 1031, 1035, 270, 274, 502, 288, 289, 3, 4, 5, 6, 7, 8, 9, 14 }, welfare.BtnType.ToArray());

            DailyChargeUILogic daily = OpenTab<DailyChargeUILogic>(7, E_UIWindows_Type.E_UIWindows_DailyCharge);

            Assert.True(RunUntil(() => Text(daily, "ChargeProgress_Lbl") == "[F94F4FFF]0/100[-]"));
            Assert.Equal(2, Widget(daily, "EverydayCondition_Grid").transform.childCount);
            Assert.Contains("（0/300）", Named(daily, "StageDes_Lbl").GetComponent<UILabel>().text);
            Assert.False(Named(daily, "GetAward_Btn").GetComponent<TMButton>().isEnabled);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }

        // The charm tab ranks the zone's roles by their charm, each in the first rank whose least value it reaches,
        // and shows the role's own; the top-up ranks hold no one, as no one has charged.
        [Fact]
        public void TheCharmTabRanksTheRoleByItsCharmAndTheTopUpRanksNoOne()
        {
            m_Servers.Store.Change(Role, r => r.Social.Charm = 60);

            FuLiPartCharmUILogic charm = OpenTab<FuLiPartCharmUILogic>(8, E_UIWindows_Type.E_UIWindows_FULIPARTCHARM);

            Assert.True(RunUntil(() => Text(charm, "TotalCharmCount") == "60"));
            Assert.Equal(new[] { "STR_XUWEIYIDAI5026", "Walker", "STR_XUWEIYIDAI5026" }, charm.aTmUIPanel.GetComponentsInChildren<UILabel>().Where(l => l.name == "GetName").Select(l => l.text).ToArray());

            FuLiPartChargeRankUILogic ranks = OpenTab<FuLiPartChargeRankUILogic>(9, E_UIWindows_Type.E_UIWindows_FULIPARTCHARGERANK);

            Assert.True(RunUntil(() => ranks.aTmUIPanel.GetComponentsInChildren<UILabel>().Count(l => l.name == "GetName") == 2));
            Assert.All(ranks.aTmUIPanel.GetComponentsInChildren<UILabel>().Where(l => l.name == "GetName"), l => Assert.Equal("STR_XUWEIYIDAI5026", l.text));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }

        // The server-open events, a tab of the welfare the server lists, list their own tabs once their times come;
        // the advanced gift the role's level reaches is claimed into the bag and shows claimed, the other not.
        [Fact]
        public void AServerOpenGiftTheLevelReachesIsClaimedIntoTheBag()
        {
            KaiFuHuoDongMainUI serverOpen = OpenTab<KaiFuHuoDongMainUI>(5, E_UIWindows_Type.E_UIWindow_KaiFuHuoDongMainUI);
            Assert.True(RunUntil(() => serverOpen.BtnType.SequenceEqual(new[] { 11, 12 })));
            AdvanceGiftActivityUILogic gifts = Window<AdvanceGiftActivityUILogic>(E_UIWindows_Type.E_UIWindows_AdvancedGiftActivity);
            TMButton claim = null;
            Assert.True(RunUntil(() => gifts.isOpen() && (claim = gifts.aTmUIPanel.GetComponentsInChildren<TMButton>().FirstOrDefault(b => b.name == "TouZiBtnGet" && b.isEnabled)) != null));
            Assert.Equal(2, gifts.aTmUIPanel.GetComponentsInChildren<TMButton>().Count(b => b.name == "TouZiBtnGet"));
            int held = Held(2001);

            Touch(claim);

            Assert.True(RunUntil(() => Held(2001) == held + 2 && !gifts.aTmUIPanel.GetComponentsInChildren<TMButton>().Any(b => b.name == "TouZiBtnGet" && b.isEnabled)));
            Assert.Contains("11:1", Role.Events.ActivityClaims);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_KaiFuHuoDongMainUI, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }

        // The call-back events list the guide for a returning role only; its first login day's award and the task
        // the role's level reaches are claimed into the bag.
        [Fact]
        public void AReturningRolesGuideAwardsAreClaimedAndOthersSeeNoGuide()
        {
            Global.Data.isCallBackRole = false;
            CallBackActivityLogic callBack = OpenTab<CallBackActivityLogic>(4, E_UIWindows_Type.E_UIWindow_CallBackActivityMainUI);
            Assert.Empty(callBack.BtnType);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_CallBackActivityMainUI, false);
            Global.Data.isCallBackRole = true;

            callBack = OpenTab<CallBackActivityLogic>(4, E_UIWindows_Type.E_UIWindow_CallBackActivityMainUI);
            Assert.Equal(new[] { 10 }, callBack.BtnType.ToArray());
            CallBackGuideUILogic guide = Window<CallBackGuideUILogic>(E_UIWindows_Type.E_UIWindows_CALLBACKGUIDE);
            Assert.True(RunUntil(() => guide.isOpen() && Shown(guide, "LoginScroll/LoginGrid/1/BtnGet")));
            int held = Held(2001);
            int material = Held(3001);

            Touch(Widget(guide, "LoginScroll/LoginGrid/1/BtnGet").transform);
            Assert.True(RunUntil(() => Held(2001) == held + 5 && !Shown(guide, "LoginScroll/LoginGrid/1/BtnGet")));
            Touch(Widget(guide, "TaskScroll/UpGrid/1/BtnDo").transform);
            Assert.True(RunUntil(() => Held(3001) == material + 1 && !Shown(guide, "TaskScroll/UpGrid/1/BtnDo")));

            Assert.Equal(new[] { 1 }, Role.Events.GuideLoginClaims.ToArray());
            Assert.Equal("[8DACC8]30[-](10/30)", Widget(guide, "TaskScroll/UpGrid/2/GetName").GetComponent<UILabel>().text);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_CallBackActivityMainUI, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }

        // The week's spending rebate counts the diamonds spent today, a mall buy's among them; the first top-up shows
        // a top-up link, as no payment is made.
        [Fact]
        public void TheRebateCountsAMallBuyAndTheTopUpGiftsStayUnreached()
        {
            GameStoreBaseUILogic mall = Open<GameStoreBaseUILogic>(E_UIWindows_Type.E_UIWindow_BaseStore);
            Assert.True(RunUntil(() => GameStore.instance.storeData.nShopType == 2 && Icon(mall, 2001) != null));
            int spent = Role.Events.SpentOn(DateTime.Now);
            Touch(Icon(mall, 2001));
            GoodIconTip tip = Window<GoodIconTip>(E_UIWindows_Type.E_UIWindows_GoodIconTip);
            Assert.True(RunUntil(() => tip.GoodTipsPart != null && tip.GoodTipsPart.Menus.transform.Find("Goumai").gameObject.activeInHierarchy));
            Touch(tip.GoodTipsPart.Menus.transform.Find("Goumai"));
            Assert.True(RunUntil(() => Role.Events.SpentOn(DateTime.Now) == spent + 10));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, false);

            FuLiGiftXiaoFeiLogic rebate = OpenTab<FuLiGiftXiaoFeiLogic>(1031, E_UIWindows_Type.E_UIWindow_FuLiGiftXiaoFei);
            Assert.True(RunUntil(() => Text(rebate, "shuzhi") == (spent + 10).ToString()));
            Assert.Equal("(" + (spent + 10) + "/100)", Text(rebate, "leijishuzhi"));

            FuLiGiftShouChongLogic first = OpenTab<FuLiGiftShouChongLogic>(1030, E_UIWindows_Type.E_UIWindow_FuLiGiftShouChong);
            Assert.True(RunUntil(() => Named(first, "BtnXuanKuWang") != null && Named(first, "BtnXuanKuWang").GetComponent<TMButton>().Label.text == "STR_CHONGZHI463"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }
    }
}
