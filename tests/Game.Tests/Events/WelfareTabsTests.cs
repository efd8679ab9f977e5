using System.Collections.Concurrent;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.Copies;
using Game.Tests.World;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Events
{
    // The guild's skills, the team finder, the arena's awards, the merged-server boss and five welfare tabs,
    // each page opened as its opener opens it and pressed, answered by the servers' stand-in (InWorld) for a role given
    // what stubs/GameServer/seed.welfaretabs.json gives: level 10, the leader of a guild with 100 merit, goods 3001 x3.
    public class WelfareTabsTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public WelfareTabsTests(InWorld servers)
        {
            m_Servers = servers;
        }

        private static int Rows(string list)
        {
            Transform rows = Shown(list).transform;
            return Enumerable.Range(0, rows.childCount).Count(i => rows.GetChild(i).gameObject.activeSelf);
        }

        private static int Held(int goodsID)
        {
            return Global.Data.roleData.GoodsDataList.Where(g => g.GoodsID == goodsID && g.Site == 0).Sum(g => g.GCount);
        }

        private static bool Enabled(string button)
        {
            return ShownSoon(button) && Shown(button).GetComponent<TMButton>().isEnabled;
        }

        // The welfare's tab, opened as a jump opens it while the welfare is up, in place of its first tab (the sign-in).
        private static T Tab<T>(E_UIWindows_Type type) where T : SelroRel
        {
            CopiesTests.Open<FuLiPartLogic>(E_UIWindows_Type.E_UIWindow_FuLiLogic);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiMeiRi, false);
            return CopiesTests.Open<T>(type);
        }

        [Fact]
        public void AGuildSkillRaisedShowsItsNextLevel()
        {
            CharacterGrowth.GrowthTouch.Seed(m_Servers, "seed.welfaretabs.json");
            CopiesTests.Open<FightTeamSkillDetailUILogic>(E_UIWindows_Type.E_UIWindows_FightTeamSkillDetailUI);
            Assert.Equal("STR_JI1986 1", Text("SkillLevelLabel"));

            Press("UP_Button");

            Assert.True(RunUntil(() => Text("SkillLevelLabel") == "STR_JI1986 2" && ShownSoon("LevelAllLabel")));
            Assert.Equal("20", Text("Level"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamSkillDetailUI, false);
        }

        [Fact]
        public void TheTeamFinderListsItsTargetsAndATeamMadeForOneNamesIt()
        {
            CharacterGrowth.GrowthTouch.Seed(m_Servers, "seed.welfaretabs.json");
            CopiesTests.Open<TeamTargetListUILogic>(E_UIWindows_Type.E_UIWindows_TeamNewTargetList);
            Assert.Equal(2, Rows("TargetTable"));

            Press("BtnCreate");

            TeamShowUILogic team = Window<TeamShowUILogic>(E_UIWindows_Type.E_UIWindows_TeamNewShow);
            Assert.True(RunUntil(() => team.isOpen() && team.isUILoadFinish && Text("TargetValLb") == "1"));
            TeamUIManager.RequestLeaveTeam();
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewShow, false);
        }

        [Fact]
        public void TheArenaAwardsListTheTiersAndAClaimGivesTheRanksGoods()
        {
            CharacterGrowth.GrowthTouch.Seed(m_Servers, "seed.welfaretabs.json");
            CopiesTests.Open<JingJiChangAwardLogic>(E_UIWindows_Type.E_UIWindow_JingJiChangAward);
            Assert.True(RunUntil(() => Text("MyRank") == "1"));
            Assert.Equal(3, Rows("Grid_AwardList"));
            int held = Held(2001);

            Press("Btn_Submint");

            Assert.True(RunUntil(() => Held(2001) == held + 5 && !Shown("Btn_Submint").GetComponent<TMButton>().isEnabled));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingJiChangAward, false);
        }

        [Fact]
        public void TheMergedServerBossPageShowsItsTimeAndRules()
        {
            CharacterGrowth.GrowthTouch.Seed(m_Servers, "seed.welfaretabs.json");
            CopiesTests.Open<HeFuHuoDongMainUILogic>(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Main);
            CopiesTests.Open<HeFuHuoDongBossUILogic>(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_BossUI);

            Assert.Equal(HeFuHuoDongDataManager.Instance.GetActivityStartAndEndTimeString(HeFuHuoDongType.HeFuHoushengunBoss), Text("activityTimeLabelValue"));
            Assert.Equal("STR_HeFuHuoDong_BossZhanDesc", Text("guizeLabeValue"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Main, false);
        }

        [Fact]
        public void TheNineDayLoginsFirstChestIsClaimedIntoTheBag()
        {
            CharacterGrowth.GrowthTouch.Seed(m_Servers, "seed.welfaretabs.json");
            Tab<FuLiTotalLoginLogic>(E_UIWindows_Type.E_UIWindow_FuLiQiRi);
            Assert.True(RunUntil(() => Text("totalLoginDayLb") == "1" && ShownSoon("BtnGet")));
            Assert.Equal("8", Text("lastDayLb"));
            int held = Held(2001);

            Press("BtnGet");

            Assert.True(RunUntil(() => ShownSoon("DoneStateObj") && Held(2001) == held + 2));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiQiRi, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }

        [Fact]
        public void APowerGiftReachedIsClaimedIntoTheBag()
        {
            CharacterGrowth.GrowthTouch.Seed(m_Servers, "seed.welfaretabs.json");
            Tab<FuLiPartZhanLiLogic>(E_UIWindows_Type.E_UIWindow_FuLiItemZhanLi);
            Assert.True(RunUntil(() => Enabled("BtnGet")));
            int held = Held(2001);

            Press("BtnGet");

            Assert.True(RunUntil(() => ShownSoon("yiwancheng") && Held(2001) == held + 2));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiItemZhanLi, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }

        [Fact]
        public void TheTravelExchangeTakesItsCostAndGivesItsGoods()
        {
            CharacterGrowth.GrowthTouch.Seed(m_Servers, "seed.welfaretabs.json");
            Tab<FuLiPartTravelLogic>(E_UIWindows_Type.E_UIWindow_FuLiTravel);
            Assert.True(RunUntil(() => Enabled("BtnGet")));
            int cost = Held(3001);
            int held = Held(2001);

            Press("BtnGet");

            Assert.True(RunUntil(() => Held(3001) == cost - 1 && Held(2001) == held + 1 && Text("day").EndsWith(" 1/2")));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiTravel, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }

        // The special packs are sold for the game's diamonds: the first (100 diamonds, goods 2001 x5) confirmed,
        // its diamonds taken, its goods given and it shows bought.
        [Fact]
        public void ASpecialPackIsBoughtForItsDiamondsAndGivesItsGoods()
        {
            CharacterGrowth.GrowthTouch.Seed(m_Servers, "seed.welfaretabs.json");
            FuLiGiftTeHuiLogic packs = Tab<FuLiGiftTeHuiLogic>(E_UIWindows_Type.E_UIWindow_FuLiGiftTeHui);
            // The states come by the boxes' places (0 the first), the keys the list holds from the start.
            Assert.True(RunUntil(() => packs.FuLiGiftTeHuiItemDataList.ContainsKey(0) && ShownSoon("UpGrid/1/BtnZhiGou")));
            int diamonds = Global.Data.roleData.UserMoney;
            int held = Held(2001);

            Press("UpGrid/1/BtnZhiGou");
            Assert.True(ShownSoon("Msgbox/BtnOk"));
            Press("Msgbox/BtnOk");

            Assert.True(RunUntil(() => packs.FuLiGiftTeHuiItemDataList[0] == 2 && ShownSoon("UpGrid/1/yiwancheng") && Held(2001) == held + 5));
            Assert.Equal(diamonds - 100, Global.Data.roleData.UserMoney);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiGiftTeHui, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }

        // The level fund is sold for its 500 diamonds; its return, the role's level 10 reached, is then claimed
        // (CMD_SPR_GET_INVEST_FANLI_AWARD, taken by OnGetAwardInfo): 100 bound diamonds, 20% of the price, which the award
        // tip shows as their goods (7005).
        [Fact]
        public void TheFundIsBoughtForItsDiamondsAndAReturnClaimed()
        {
            CharacterGrowth.GrowthTouch.Seed(m_Servers, "seed.welfaretabs.json");
            Tab<FuLiGiftTouZiLogic>(E_UIWindows_Type.E_UIWindow_FuLiGiftTouZi);
            Assert.True(RunUntil(() => Text("nobuy") == "STR_NINHUANWEIGOUMAITOU6017"));
            int diamonds = Global.Data.roleData.UserMoney;
            int bound = Global.Data.roleData.Gold;

            Press("FuLiPartTouZiPart/BtnGet");
            Assert.True(RunUntil(() => Text("nobuy") == string.Empty && Enabled("TouZiBtnGet")));
            Assert.Equal(diamonds - 500, Global.Data.roleData.UserMoney);
            Press("TouZiBtnGet");

            Assert.True(RunUntil(() => ShownSoon("yiwanchengLabel") && Global.Data.roleData.Gold == bound + 100 && Text("yilingqufanliNum") == "20%"));
            SelroRel award = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic);
            Assert.True(RunUntil(() => award.isOpen() && award.aTmUIPanel.GetComponentsInChildren<GoodsIcon>().Any(i => i.goodsData.GoodsID == UIConst.BangDingZuanShi_GOOD_ID && i.goodsData.GCount == 100)));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiGiftTouZi, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }

        // A top-up gift tier of two rewards (the 100 diamonds' tier's GoodsIDs, set here to goods 2001 and 3001) shows
        // both, side by side, once the tiers' states have come.
        [Fact]
        public void ATopUpGiftTierOfTwoRewardsShowsBoth()
        {
            CharacterGrowth.GrowthTouch.Seed(m_Servers, "seed.welfaretabs.json");
            FuLiChongZhiVO tier = ConfigVO<FuLiChongZhiTypeVO>.Instance.GetData(0).AllItemVO[1];
            string was = tier.GoodsIDs;
            tier.GoodsIDs = "2001,1,1,0,0,0,0|3001,2,1,0,0,0,0";
            int states = 0;
            System.Action<AldaRix.GameEngine.Network.MUSocketConnectEventArgs> counted = e => states++;
            MELLALIA.Framework.NotificationCenter.Instance.RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, counted);
            try
            {
                FuLiGiftChongZhiLogic gifts = Tab<FuLiGiftChongZhiLogic>(E_UIWindows_Type.E_UIWindow_FuLiGiftChongZhi);
                System.Func<GoodsIcon[]> icons = () =>
                {
                    Transform rows = gifts.aTmUIPanel.transform.Find("panel/Award");
                    Transform row = Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i)).First(r => r.Find("item/day").GetComponent<UILabel>().text == "100");
                    return row.Find("item/award").GetComponentsInChildren<GoodsIcon>();
                };

                Assert.True(RunUntil(() => states > 0 && icons().Select(i => i.goodsData.GoodsID).SequenceEqual(new[] { 2001, 3001 })
                    && icons()[0].transform.localPosition != icons()[1].transform.localPosition));
            }
            finally
            {
                tier.GoodsIDs = was;
                MELLALIA.Framework.NotificationCenter.Instance.UnRegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_QUERY_PAYACTIVE_INFO, counted);
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiGiftChongZhi, false);
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
            }
        }
    }

    // The fund pressed with too few diamonds (400 of its 500) is refused by the stand-in, which answers
    // nothing: the diamonds stay and the fund, asked again, is still unbought.
    public class FundTooFewDiamondsTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public FundTooFewDiamondsTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Seed = new Seed { Level = 10, UserMoney = 400 };
        }

        [Fact]
        public void TheFundIsLeftUnboughtWithTooFewDiamonds()
        {
            m_Servers.EnterWorld();
            CopiesTests.Open<FuLiPartLogic>(E_UIWindows_Type.E_UIWindow_FuLiLogic);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiMeiRi, false);
            CopiesTests.Open<FuLiGiftTouZiLogic>(E_UIWindows_Type.E_UIWindow_FuLiGiftTouZi);
            Assert.True(RunUntil(() => Text("nobuy") == "STR_NINHUANWEIGOUMAITOU6017"));
            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            m_Servers.Servers.Output = lines.Enqueue;

            Press("FuLiPartTouZiPart/BtnGet");

            Assert.True(RunUntil(() => lines.Any(l => l.Contains("CMD_SPR_BUY_INVEST_FANLI: fund 1 not bought"))));
            m_Servers.Servers.Output = null;
            Assert.Equal(400, Global.Data.roleData.UserMoney);
            Assert.True(ShownSoon("FuLiPartTouZiPart/BtnGet"));
            CopiesTests.Open<FuLiGiftTouZiLogic>(E_UIWindows_Type.E_UIWindow_FuLiGiftTouZi);
            Assert.True(RunUntil(() => Text("nobuy") == "STR_NINHUANWEIGOUMAITOU6017" && ShownSoon("FuLiPartTouZiPart/BtnGet")));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiGiftTouZi, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }
    }

    // The merit a donation gives and a raise takes is told (CMD_SPR_MONEYCHANGE, MoneyTypes.ZhanGong)
    // and taken into RoleData.BangGong: the top bar shows it after each donation, and the raise the seed's 35 merit
    // lacked (50) is sent once two donations (10 each) have brought it to 55, without a new sign-in.
    public class GuildMeritTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public GuildMeritTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Seed = new Seed { Level = 10, Money1 = 5000, GuildSkills = new GuildSkills.SeedPart { Guild = "Keepers", BangGong = 35 } };
        }

        [Fact]
        public void TheMeritOfTheDonationsIsShownAndLetsTheRaiseGo()
        {
            m_Servers.EnterWorld();
            CopiesTests.Open<FightTeamDonateLogic>(E_UIWindows_Type.E_UIWindows_FightTeamDonate);

            Press("Btn_JuanXian_1");
            Assert.True(RunUntil(() => Text("XiaoHaoHuoBi_Label") == "45"));
            Press("Btn_JuanXian_1");
            Assert.True(RunUntil(() => Text("XiaoHaoHuoBi_Label") == "55"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamDonate, false);
            CopiesTests.Open<FightTeamSkillDetailUILogic>(E_UIWindows_Type.E_UIWindows_FightTeamSkillDetailUI);
            Press("UP_Button");

            Assert.True(RunUntil(() => Text("SkillLevelLabel") == "STR_JI1986 2" && Global.Data.roleData.BangGong == 5));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamSkillDetailUI, false);
        }
    }

    // The harmless mistake: a guild skill's raise whose next level asks a role level above the role's (row
    // 2001, RoleLv 10, for a role of level 5) shows its hint and sends nothing.
    public class GuildSkillRoleLevelTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public GuildSkillRoleLevelTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Seed = new Seed { Level = 5, GuildSkills = new GuildSkills.SeedPart { Guild = "Keepers", BangGong = 100 } };
        }

        [Fact]
        public void ARaiseAboveTheRolesLevelHintsAndSendsNothing()
        {
            m_Servers.EnterWorld();
            CopiesTests.Open<FightTeamSkillDetailUILogic>(E_UIWindows_Type.E_UIWindows_FightTeamSkillDetailUI);
            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            m_Servers.Servers.Output = lines.Enqueue;

            Press("UP_Button");

            Assert.True(RunUntil(() => GameUIFrameLogic.GetInstance().m_MainHintLogic.aTmUIPanel.GetComponentsInChildren<UILabel>().Any(l => l.text.StartsWith("STR_SHENGXIAYIJIZHANMENG342"))));
            RunUntil(() => false, 1);
            m_Servers.Servers.Output = null;
            Assert.DoesNotContain(lines, l => l.Contains("CMD_SPR_UPGRADE_BANGHUI_SKILL"));
            Assert.Equal("STR_JI1986 1", Text("SkillLevelLabel"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamSkillDetailUI, false);
        }
    }
}
