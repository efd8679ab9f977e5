using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.World;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.KuaFu
{
    // The cross-server hub's pages, the merged-server pages and the privilege mall, used in the world as a
    // player uses them (InWorld), by a role given what stubs/GameServer/seed.kuafu.json gives (kuafu.script's seed).
    public class HubPagesTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public HubPagesTests(InWorld world)
        {
            Seed(world, "seed.kuafu.json");
            m_World = world;
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
            RunUntil(() => false, 1);
        }

        // The window of that type (opened first when asked), once open with its view loaded.
        private static T Opened<T>(E_UIWindows_Type type, bool open = false) where T : SelroRel
        {
            if (open)
            {
                TMUITool.UI(type, true);
            }
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish), type + " open");
            return window;
        }

        private static int Rows(string grid)
        {
            return Shown(grid).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        }

        private static int Held(int goodsID)
        {
            return (Global.Data.roleData.GoodsDataList ?? new List<Server.Data.GoodsData>()).Where(g => g.GoodsID == goodsID).Sum(g => g.GCount);
        }

        // The hub's cross-server tab with the card of that ActivityAll row pressed (its join button, or the card).
        private static void PressCard(int row, string widget = "ActivityTabBtn{0}")
        {
            Opened<ActityBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, true);
            Press("NormalState/E_UIWindows_KuaFuActivity");
            Opened<KuaFuActivityUILogic>(E_UIWindows_Type.E_UIWindows_KuaFuActivity);
            Assert.True(ShownSoon(string.Format(widget, row)));
            Press(string.Format(widget, row));
        }

        private static T Card<T>(int row, E_UIWindows_Type type) where T : SelroRel
        {
            PressCard(row);
            return Opened<T>(type);
        }

        // The hegemony wants a guild: a role without one is refused at its card; one is made from the guild list.
        private static void InGuild()
        {
            if (Global.Data.roleData.Faction > 0)
            {
                return;
            }
            PressCard(84001);
            Assert.True(RunUntil(() => Hinted("STR_NINMEIYOUZHANMENGWU319")));
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
            FightTeamCreateLogic create = Opened<FightTeamCreateLogic>(E_UIWindows_Type.E_UIWindows_FightTeamCreate, true);
            Click(create, "Btn_OpenCreatePanel");
            Type(create, "CreatePanel/Input", "Heroes");
            Click(create, "CreatePanel/Btn_Create");
            Assert.True(RunUntil(() => Global.Data.roleData.Faction > 0));
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
            RunUntil(() => false, 1);
        }

        // The hegemony's map has a cell a territory of ShenYuanZhengBa.xml; grade B is not open to a guild that held
        // none (its info refused), grade C's info opens with the roles on its map and ZhengBaInfo's capacity and time.
        [Fact]
        public void TheHegemonysMapShowsItsTerritoriesAndAnOpenGradesInfo()
        {
            InGuild();
            Card<ShenYuanZhengBaMainUILogic>(84001, E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_MainUI);
            Assert.True(RunUntil(() => ShenYuanZhengBaDataManager.Instance.AllInfor != null && ShenYuanZhengBaDataManager.Instance.AllInfor.Count == 2));
            Assert.Equal(2, Rows("CastleWarUILeft"));

            Press("CastleWarUILeft/2");
            Assert.True(RunUntil(() => Hinted("STR_GAILINGDIZHENGBAYI534")));
            Press("CastleWarUILeft/1");
            Opened<ShenYuanZhengBaRequestFightUILogic>(E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_RequestFightUI);
            Assert.True(RunUntil(() => Text("currentPlaySizeValue") == "0/50"));
            Assert.Equal("-/05:00", Text("QiZhiTimeValue"));
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
        }

        // The daily award's answer opens its window with ZhengBaReward's rows of the grades open to the role (C).
        [Fact]
        public void TheHegemonysDailyAwardListsTheOpenGradesRows()
        {
            InGuild();
            Card<ShenYuanZhengBaMainUILogic>(84001, E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_MainUI);
            Press("CastleWarUIEverydaySprite");
            Opened<ShenYuanZhengBaAwardUILogic>(E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_AwardUI);
            Assert.True(RunUntil(() => Rows("AwardGrid") == 1));
            Assert.Equal("1", Text("AwardGrid"));
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
        }

        // The Babel tower's awards: the floors' page and the ranks' page each BabietaReward's rows of their type; no
        // floor passed, so "my award" is none and a claim is refused (NotGetAward).
        [Fact]
        public void TheBabelTowersAwardsListTheFloorAndRankBandsAndRefuseAClaimNoneDue()
        {
            PressCard(83001, "ActivityTab{0}/ItemCollider");
            Opened<BaBieTaUILogic>(E_UIWindows_Type.E_UIWindows_BaBieTa);
            Press("ActivityPanel/BtnAward");
            Opened<BaBieTaAwardUILogic>(E_UIWindows_Type.E_UIWindows_BaBieTaReward);
            Assert.True(RunUntil(() => Rows("ScrollView/Grid") == 2 && Text("Right/RankLb") == "STR_Common_None"));

            Press("Right/BtnGet");
            Assert.True(RunUntil(() => Hinted("STR_NINDANGQIANMEIYOULING343")));
            Press("BtnGrid/BtnRank");
            Assert.True(RunUntil(() => Shown("ScrollView/Grid").GetComponentsInChildren<UILabel>().Any(l => l.text == "STR_DIMING340")));
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
        }

        // The cross-server arena ranks the role as the arena does; its awards list MoFangJingJi's bands and the band of
        // the role's rank.
        [Fact]
        public void TheCrossServerArenasAwardsListTheBandsAndTheRolesOwn()
        {
            Card<KuaFuJingJiChangLogic>(89001, E_UIWindows_Type.E_UIWindow_KuaFuJingJiChang);
            Assert.True(RunUntil(() => m_World.Store.Find(Global.Data.RoleID).Copies.ArenaRank > 0 && Text("Left/MyRankLabel") == m_World.Store.Find(Global.Data.RoleID).Copies.ArenaRank.ToString()));
            Press("Right/Award");
            Opened<KuaFuJingJiChangAwardLogic>(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangAward);
            Assert.True(RunUntil(() => Rows("ScrollView/Grid_AwardList") == 3 && Rows("LeftInfo/Grid_MyAward") == 1));
            Assert.Equal(m_World.Store.Find(Global.Data.RoleID).Copies.ArenaRank.ToString(), Text("LeftInfo/MyRank"));
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
        }

        // The cross-server siege's feast shows its three tiers (KuaFuGleeFeast*) and, its info answered (joined), none
        // held: the hold button; the siege's wing sprite shows the wing of Exterior 1.
        [Fact]
        public void TheSiegesFeastShowsItsTiersAndItsWingShows()
        {
            Card<KuaFuCastleWarUILogic>(130101, E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarUI);
            Press("CastleWarUIEatSprite");
            Opened<KuaFuCastleWarEatUILogic>(E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarEatUI);
            Assert.True(RunUntil(() => Text("CastleWarEatBtnGet") == "STR_JUBAN194"));
            Assert.Equal("50STR_RENCI5018", Text("CastleWarTipItem1/CastleWarTipLevel"));
            Assert.Equal("4000", Text("CastleWarTipItem3/LeftHuoBi_Label"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarEatUI, false);

            Press("CastleWarUIMountSprite");
            Assert.True(RunUntil(() => Text("NoLabel") == "STR_CHENGWEISHENYUANLUOLAN295"));
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
        }

        // The siege's feast held by a guild's leader: with no tier chosen the page refuses the hold; tier 1 chosen, it is
        // held for its 1000 bound gold (GleeFeastAward's ConductBindJinBi) and the page, opened again, shows it held.
        [Fact]
        public void TheSiegesFeastIsHeldByAGuildsLeaderForItsTiersCost()
        {
            InGuild();
            m_World.Store.ChangeSocial(world => world.SiegeFeast = null);
            m_World.Store.Change(m_World.Store.Find(Global.Data.RoleID), r => r.Money1 = 1500);
            Card<KuaFuCastleWarUILogic>(130101, E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarUI);
            Press("CastleWarUIEatSprite");
            Opened<KuaFuCastleWarEatUILogic>(E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarEatUI);
            Assert.True(RunUntil(() => Text("CastleWarEatBtnGet") == "STR_JUBAN194"));
            Press("CastleWarEatBtnGet");
            Assert.True(RunUntil(() => Hinted("STR_QINGXIANXUANZHONGYIGE5015")));

            Press("CastleWarTipItem1/tween");
            Press("CastleWarEatBtnGet");

            Assert.True(RunUntil(() => Text("CastleWarEatBtnGet") == "STR_YIJUBAN5017" && Global.Data.roleData.Money1 == 500));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarEatUI, false);
            Press("CastleWarUIEatSprite");
            Opened<KuaFuCastleWarEatUILogic>(E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarEatUI);
            Assert.True(RunUntil(() => Text("CastleWarEatBtnGet") == "STR_YIJUBAN5017"));
            m_World.Store.ChangeSocial(world => world.SiegeFeast = null);
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
        }

        // A merged-server page of the container, by its FuLiTab tab.
        private static T MergedPage<T>(int tab, E_UIWindows_Type type) where T : SelroRel
        {
            HeFuHuoDongMainUILogic merged = Opened<HeFuHuoDongMainUILogic>(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Main, true);
            T page = Window<T>(type);
            Assert.True(RunUntil(() =>
            {
                Press(merged.CacheBtnDic[tab].transform.Find("FuLiTypeButton").gameObject);
                return page.isOpen() && page.isUILoadFinish;
            }));
            return page;
        }

        // The accumulated logins: day 1 (the role's first day since the merge) claimed into the bag and marked; day 2,
        // not reached, refused (13).
        [Fact]
        public void TheMergedLoginPageClaimsTheDayReachedIntoTheBag()
        {
            MergedPage<HeFuRecordUpLoginUILogic>(1177, E_UIWindows_Type.E_UIWindows_HeFuHuoDong_TotalLogin);
            Assert.True(RunUntil(() => Rows("Award_Panel/AwardItem_Grid") == 2 && Shown("AwardItem_Grid/1/GetAward_Btn").GetComponent<TMButton>().isEnabled));
            Assert.False(Shown("AwardItem_Grid/2/GetAward_Btn").GetComponent<TMButton>().isEnabled);
            int held = Held(2001);

            Press("AwardItem_Grid/1/GetAward_Btn");
            Assert.True(RunUntil(() => Held(2001) == held + 1 && ShownSoon("AwardItem_Grid/1/HasGetAward_Spr")));
            HeFuRecordUpManager.Instance.CMD_SPR_MERGESERVER_AWARD_UpMsg(HeFuHuoDongType.EMergeLoginActProp, 2);
            Assert.True(RunUntil(() => Hinted("STR_LINGQUTIAOJIANWEIDA222")));
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
        }

        // The accumulated spending counts the diamonds spent since the merge (a row reached), the top-ups nothing
        // charged (none reached); the castle-war page lists its two awards, the role neither lord nor noble.
        [Fact]
        public void TheMergedPagesCountTheSpendingAndNoTopUp()
        {
            m_World.Store.Change(m_World.Store.Find(Global.Data.RoleID), r => r.Events.SpentByDay[DateTime.Now.ToString("yyyy-MM-dd")] = 10);
            MergedPage<HeFuRecordUpCostUILogic>(1176, E_UIWindows_Type.E_UIWindows_HeFuHuoDong_TotalCost);
            Assert.True(RunUntil(() => Text("ListGrid/CostValue_Lbl") == "10" && Shown("AwardItem_Grid/1/GetAward_Btn").GetComponent<TMButton>().isEnabled));
            Assert.False(Shown("AwardItem_Grid/2/GetAward_Btn").GetComponent<TMButton>().isEnabled);

            MergedPage<HeFuRecordUpChargeUILogic>(1175, E_UIWindows_Type.E_UIWindows_HeFuHuoDong_TotalCharge);
            Assert.True(RunUntil(() => Text("ListGrid/ChargeValue_Lbl") == "0" && Rows("Award_Panel/AwardItem_Grid") == 1));
            Assert.False(Shown("AwardItem_Grid/1/GetAward_Btn").GetComponent<TMButton>().isEnabled);

            MergedPage<HeFuHuoDongLuoLanZhengBaUILogic>(1172, E_UIWindows_Type.E_UIWindows_HeFuHuoDong_LuoLanZhengBa);
            Assert.True(RunUntil(() => Rows("itemGrid") == 2));
            Assert.DoesNotContain(Shown("itemGrid").GetComponentsInChildren<TMButton>(), b => b.isEnabled);
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
        }

        // The privilege mall is the welfare's tab of the server's activity 796, the number it looks its tab up by; with
        // no privilege title among the client's titles (none worn here; another class's worn title is cleared) it lists
        // no goods; a buy (as the box's sends it) is refused for want of diamonds, then one within the role's is bought.
        [Fact]
        public void ThePrivilegeMallOpensAsItsTabAndABuyIsRefusedForMoneyThenBought()
        {
            Assert.True(RunUntil(() => ActivityTabData.GetDataByUIID(796) != null));
            UIGlobal.ChengHaoData.Clear();
            FuLiPartLogic welfare = Opened<FuLiPartLogic>(E_UIWindows_Type.E_UIWindow_FuLiLogic, true);
            PrivilegeMallUILogic mall = Window<PrivilegeMallUILogic>(E_UIWindows_Type.E_UIWindows_PrivilegeMall);
            Assert.True(RunUntil(() =>
            {
                Press(welfare.CacheBtnDic[ActivityTabData.GetDataByUIID(796).ActID].transform.Find("FuLiTypeButton").gameObject);
                return mall.isOpen() && mall.isUILoadFinish;
            }));
            Assert.Equal(0, Rows("ScrollView/GridItem"));

            int diamonds = Global.Data.roleData.UserMoney;
            int held = Held(2001);
            GameInstance.Game.CMD_SPR_SIR_BUY_GOODS(2, 1);
            Assert.True(RunUntil(() => Hinted("STR_ZUANSHIBUZU2988")));
            GameInstance.Game.CMD_SPR_SIR_BUY_GOODS(1, 1);
            Assert.True(RunUntil(() => Held(2001) == held + 1 && Global.Data.roleData.UserMoney == diamonds - 10));
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
        }

        // On a device whose culture writes a decimal comma, the mall still lists its two goods for a worn
        // privilege title, the first at half price ("5"); the discount's text was split on '.' and threw at the first.
        [Fact]
        public void ThePrivilegeMallListsItsDiscountedGoodsInADecimalCommaCulture()
        {
            Assert.True(RunUntil(() => ActivityTabData.GetDataByUIID(796) != null));
            UIGlobal.ChengHaoData.Clear();
            UIGlobal.ChengHaoData.Add(new Server.Data.GoodsData { GoodsID = 10101, Starttime = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"), Endtime = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd HH:mm:ss") });
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                FuLiPartLogic welfare = Opened<FuLiPartLogic>(E_UIWindows_Type.E_UIWindow_FuLiLogic, true);
                PrivilegeMallUILogic mall = Window<PrivilegeMallUILogic>(E_UIWindows_Type.E_UIWindows_PrivilegeMall);
                Assert.True(RunUntil(() =>
                {
                    Press(welfare.CacheBtnDic[ActivityTabData.GetDataByUIID(796).ActID].transform.Find("FuLiTypeButton").gameObject);
                    return mall.isOpen() && mall.isUILoadFinish;
                }));
                Assert.True(RunUntil(() => Rows("ScrollView/GridItem") == 2));
                Assert.Contains(Shown("ScrollView/GridItem/1").GetComponentsInChildren<UILabel>(), l => l.text == "5STR_HeFuHuoDong_ShangDian_Zhe");
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
                UIGlobal.ChengHaoData.Clear();
                GameUIFrameLogic.GetInstance().CloseAllUIInStack();
            }
        }
    }
}
