/*
 * Sets up the world shared by the social tests and the helpers they use. The constructor gives a
 * seed for Walker's role and enters the world. Rival() logs a second connection in and waits until
 * Walker's map shows it. Open, Text, Shown, Touch, Icon, TipButton and Held drive and read NGUI
 * windows, and InGuild makes Walker's guild when Walker has none. Every test gets the same InGuild
 * world, so helpers check what is already there (faction, goods, an earlier Rival) and the tests
 * can run in any order.
 */
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.Players;
using Game.Tests.World;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Social
{
    // Marriage, flowers, the guild, its wars and the market, used in the world as a player uses them: Walker (the game
    // under test, occupation 0) beside Rival (a second connection the test drives, occupation 2), both of level 50,
    // Walker given the ring goods 3001, flowers 40001 and money as it first begins the game.
    public partial class SocialTests : IClassFixture<InWorld>
    {
        /// <summary>
        /// The class fixture's world, kept for all tests of both halves of the class; the store in
        /// it is read and changed directly.
        /// </summary>
        private readonly InWorld m_World;

        public SocialTests(InWorld world)
        {
            m_World = world;
            // xUnit makes a new class instance for each test, so this seed is set before each
            // EnterWorld on the one shared world. Goods 20101 is given with no count set.
            world.Seed = new Seed
            {
                Level = 50, Money1 = 5000, YinLiang = 5000, Gold = 500, UserMoney = 1000,
                Goods = { new Seed.SeedGoods { GoodsID = 3001, GCount = 5 }, new Seed.SeedGoods { GoodsID = 40001, GCount = 9 }, new Seed.SeedGoods { GoodsID = 20101 } },
                GuildAuction = { 1 },
            };
            world.EnterWorld();
        }

        // Rival entered on Walker's map once the map shows it, of level 50 and occupation 2, with goods 3001 to sell.
        private OtherPlayer Rival()
        {
            // Looks up any Rival role already in the store and, if one exists, waits for its
            // sprite to leave Walker's map, so the new login is not mistaken for the old one.
            Store.Role before = m_World.Store.FindByName(m_World.Settings.ServerId, "Rival");
            Assert.True(before == null || RunUntil(() => ObjectsManager.FindSprite(before.RoleID) == null));
            // The role is fixed at level 50, occupation 2 and UserMoney 1000 on each login. Goods
            // 3001 are added only when Rival holds none, so repeated logins do not pile them up.
            OtherPlayer rival = new OtherPlayer(m_World.Servers, "rival", "Rival", r =>
            {
                r.Level = 50;
                r.Occupation = 2;
                r.UserMoney = 1000;
                if (!r.Goods.Any(g => g.GoodsID == 3001))
                {
                    Leader.AddToBag(m_World.Store, r, 3001, 5, 0);
                }
            });
            // Returns only once Walker's map shows Rival's sprite, which tests that target Rival
            // on the map depend on.
            Assert.True(RunUntil(() => ObjectsManager.FindSprite(rival.Role.RoleID) != null));
            return rival;
        }

        /// <summary>
        /// Opens the window through TMUITool and returns it only once it is open and loaded, so
        /// clicks never reach a half-built panel.
        /// </summary>
        private static T Open<T>(E_UIWindows_Type type) where T : SelroRel
        {
            TMUITool.UI(type, true);
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        /// <summary>
        /// Returns null when the path is missing. A path that exists but has no UILabel fails on
        /// the call.
        /// </summary>
        private static string Text(SelroRel window, string path)
        {
            Transform t = window.aTmUIPanel.transform.Find(path);
            return t != null ? t.GetComponent<UILabel>().text : null;
        }

        /// <summary>
        /// False when the path is missing or the widget or a parent is inactive.
        /// </summary>
        private static bool Shown(SelroRel window, string path)
        {
            Transform t = window.aTmUIPanel.transform.Find(path);
            return t != null && t.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Sends press, release and click to the widget as a touch does, then runs one frame so the
        /// handlers' effects take place.
        /// </summary>
        private static void Touch(Component widget)
        {
            UICamera.Notify(widget.gameObject, "OnPress", true);
            UICamera.Notify(widget.gameObject, "OnPress", false);
            UICamera.Notify(widget.gameObject, "OnClick", null);
            FrameLoop.RunFrame();
        }

        private static GoodsIcon Icon(SelroRel window, int goodsID)
        {
            // Returns the first icon in the window holding that goods ID, or null when none is
            // shown; icons with no goods data are skipped.
            return window.aTmUIPanel.GetComponentsInChildren<GoodsIcon>().FirstOrDefault(i => i.goodsData != null && i.goodsData.GoodsID == goodsID);
        }

        // Touches the goods icon and then its tip's bottom button of that name.
        private static void TipButton(GoodsIcon icon, string button)
        {
            Touch(icon);
            GoodIconTip tip = Window<GoodIconTip>(E_UIWindows_Type.E_UIWindows_GoodIconTip);
            // Waits until the tip's menu shows the named button before touching it, since the tip
            // builds its menu after it opens.
            Assert.True(RunUntil(() => tip.isOpen() && tip.GoodTipsPart != null && tip.GoodTipsPart.Menus.transform.Find(button).gameObject.activeInHierarchy));
            Touch(tip.GoodTipsPart.Menus.transform.Find(button));
        }

        private static int Held(int goodsID)
        {
            // Sums the counts of every stack of that goods: stacks of 3 and 2 give 5.
            return Global.Data.roleData.GoodsDataList.Where(g => g.GoodsID == goodsID).Sum(g => g.GCount);
        }

        // Walker's guild: made from the guild list's create panel when it has none, its house then open.
        private void InGuild()
        {
            // A role already in a guild keeps it, so the guild is made once per world and reused
            // by later tests.
            if (Global.Data.roleData.Faction > 0)
            {
                return;
            }
            FightTeamCreateLogic create = Open<FightTeamCreateLogic>(E_UIWindows_Type.E_UIWindows_FightTeamCreate);
            Click(create, "Btn_OpenCreatePanel");
            Type(create, "CreatePanel/Input", "Walkers");
            Click(create, "CreatePanel/Btn_Create");
            FightTeamHouseEventLogic house = Window<FightTeamHouseEventLogic>(E_UIWindows_Type.E_UIWindows_FightTeamHouse);
            // Creation is proved by the house window opening with the typed name, Walkers.
            Assert.True(RunUntil(() => house.isOpen() && Text(house, "Center/name") == "Walkers"));
            // The maker holds post 1, and no network wait is left pending.
            Assert.Equal(1, Global.Data.roleData.BHZhiWu);
            Assert.False(Super.IsNetWaiting);
            house.Close();
        }

        [Fact]
        public void AProposalAcceptedMarriesBothAndTheMarriagePageShowsThem()
        {
            using (OtherPlayer rival = Rival())
            {
                // Counted first: accepting the proposal must use exactly one ring.
                int rings = Held(3001);
                YuanFenUILogic page = Open<YuanFenUILogic>(E_UIWindows_Type.E_UIWindows_YuanFenUI);
                Click(page, "NOMarry/RequestBtn");
                TeamInviteListUILogic singles = Window<TeamInviteListUILogic>(E_UIWindows_Type.E_UIWindows_TeamNewInvite);
                Assert.True(RunUntil(() => singles.isOpen() && singles.isUILoadFinish));
                // The near tab lists roles on the map, where Rival's row gives the invite button.
                Click(singles, "Tabs/btnNear");
                Assert.True(RunUntil(() => Shown(singles, "HaveRequest/ScrollView/listBox/RoleItem/inviteBtn")));
                Click(singles, "HaveRequest/ScrollView/listBox/RoleItem/inviteBtn");
                RequestMarryUILogic request = Window<RequestMarryUILogic>(E_UIWindows_Type.E_UIWindows_RequestMarry);
                Assert.True(RunUntil(() => request.isOpen() && request.isUILoadFinish));
                Click(request, "Request/RequestBtn");
                // Rival is told the proposal as 0, Walker's role ID, Walker's name and an empty
                // last field.
                Assert.Equal(string.Join(":", 0, Global.Data.RoleID, "Walker", string.Empty), rival.NextText(TCPGameServerCmds.CMD_SPR_MARRY_NOTIFY));

                // Rival answers with its role ID, Walker's role ID and 1 to accept.
                rival.Send(TCPGameServerCmds.CMD_SPR_MARRY_REPLY, string.Join(":", rival.Role.RoleID, Global.Data.RoleID, 1));

                // Acceptance closes the list of roles and takes one ring from the bag; the
                // marriage page is then opened again to read both names.
                Assert.True(RunUntil(() => !singles.isOpen() && Held(3001) == rings - 1));
                page = Open<YuanFenUILogic>(E_UIWindows_Type.E_UIWindows_YuanFenUI);
                Assert.True(RunUntil(() => Text(page, "HasMarry/RightName_Label") == "Rival"));
                Assert.Equal("Walker", Text(page, "HasMarry/LeftName_Label"));
                page.Close();
            }
        }

        [Fact]
        public void AFlowerSentLeavesTheBagAndGivesTheTargetItsCharm()
        {
            using (OtherPlayer rival = Rival())
            {
                int flowers = Held(40001);
                FlowerUILogic flower = Open<FlowerUILogic>(E_UIWindows_Type.E_UIWindows_FlowerUI);
                // Sets the flower window's target to Rival, then waits for its name and the flower
                // icon to show.
                flower.InitTargetData(rival.Role.RoleID);
                Assert.True(RunUntil(() => Text(flower, "RoleNameLabel") == "Rival" && Icon(flower, 40001) != null));
                // Rival's charm is read from the window before sending, so the check is on the
                // change alone.
                int charm = int.Parse(Text(flower, "MeiLiZhiLabel"));

                Touch(Icon(flower, 40001));
                Click(flower, "ChooseNumPanel/SendBtn");

                // One flower of 40001 raises the charm by 10, and the bag loses that one flower.
                Assert.True(RunUntil(() => Text(flower, "MeiLiZhiLabel") == (charm + 10).ToString()));
                Assert.True(RunUntil(() => Held(40001) == flowers - 1));
                flower.Close();
            }
        }

        [Fact]
        public void AGuildMadeOpensItsHouseARoleAppliedJoinsItAndADonationIsCounted()
        {
            InGuild();
            using (OtherPlayer rival = Rival())
            {
                int bhid = Global.Data.roleData.Faction;
                rival.Send(TCPGameServerCmds.CMD_SPR_APPLYTOBHMEMBER, string.Join(":", rival.Role.RoleID, bhid, "Walkers"));
                string joined = rival.NextText(TCPGameServerCmds.CMD_SPR_APPLYTOBHMEMBER);
                // Both reply texts are accepted, either 0 or -1020 after the guild ID, since the
                // test checks the joining through the member count next.
                Assert.True(joined == bhid + ":0" || joined == bhid + ":-1020");
                FightTeamHouseEventLogic house = Open<FightTeamHouseEventLogic>(E_UIWindows_Type.E_UIWindows_FightTeamHouse);
                // Two members are shown, Walker and Rival, out of ten.
                Assert.True(RunUntil(() => Text(house, "Right/MemberCount/Value") == "2/10"));
                house.Close();

                // Earlier tests may have donated already, so the count done is summed from the
                // store's donation values first.
                int done = m_World.Store.Read(m_World.Store.Find(Global.Data.RoleID), r => r.Social.Donations.Values.Sum());
                long bound = Global.Data.roleData.Money1;
                long silver = Global.Data.roleData.YinLiang;
                FightTeamDonateLogic donate = Open<FightTeamDonateLogic>(E_UIWindows_Type.E_UIWindows_FightTeamDonate);
                Assert.True(RunUntil(() => Text(donate, "Lbl_JuanXian_Count/Value") == done + "/10"));
                Click(donate, "Donate1/Btn_JuanXian_1");
                // Each donation adds one to the count shown, out of the ten allowed.
                Assert.True(RunUntil(() => Text(donate, "Lbl_JuanXian_Count/Value") == (done + 1) + "/10"));
                // The first tier's cost is the bound gold the window names (Money1), told to the client.
                Assert.True(RunUntil(() => Global.Data.roleData.Money1 == bound - 1000));
                // The silver, YinLiang, must stay the same: only Money1 pays.
                Assert.Equal(silver, Global.Data.roleData.YinLiang);
                donate.Close();
            }
        }

        // A member off the game shows how long ago it left: the time its connection closed.
        [Fact]
        public void AMemberOffTheGameShowsItLeftJustNow()
        {
            InGuild();
            Store.Role left;
            // Rival joins the guild inside using, so the connection closes when the block ends and
            // the role goes off the game.
            using (OtherPlayer rival = Rival())
            {
                left = rival.Role;
                rival.Send(TCPGameServerCmds.CMD_SPR_APPLYTOBHMEMBER, string.Join(":", left.RoleID, Global.Data.roleData.Faction, "Walkers"));
                rival.NextText(TCPGameServerCmds.CMD_SPR_APPLYTOBHMEMBER);
            }
            // Takes 1000 off the client's time as a margin, so a log-off time stamped just before
            // this line still passes.
            long now = Global.GetCorrectLocalTime() - 1000;
            // The wait needs Rival gone from the map and its stored LogOffTime at or after that
            // time, before the list is opened.
            Assert.True(RunUntil(() => ObjectsManager.FindSprite(left.RoleID) == null && left.Social.LogOffTime >= now));

            FightTeamManagerLogic members = Open<FightTeamManagerLogic>(E_UIWindows_Type.E_UIWindows_FightTeamManager);

            // Rival's row must show the label key for a member who has just left.
            Assert.True(RunUntil(() => members.aTmUIPanel.GetComponentsInChildren<FightTeamManagerItem>().Any(i => i.RoleId == left.RoleID && i.Lbl_PlayerLastOnline.text == "STR_GANGGANGXIAXIAN5923")));
            members.Close();
        }

        [Fact]
        public void TheLeaderSignsTheGuildUpForTheBattleFromItsPagePayingFromTheFund()
        {
            InGuild();
            // Sends a donation request straight through the UI frame, so the guild fund can pay
            // the sign-up fee.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_JUAN_XIAN_REQUEST, Global.Data.RoleID + ":1");
            // Keeps the store's guild object and polls it, so changes to its Money are seen here
            // without another read.
            ServerStandIn.Guild guild = m_World.Store.ChangeSocial(world => world.Guilds.First(g => g.ID == Global.Data.roleData.Faction));
            // Waits for the fund to reach the fee of 100; the starting fund is then taken from it.
            Assert.True(RunUntil(() => guild.Money >= 100));
            int fund = guild.Money;
            ActivityFightTeamFightUILogic page = Open<ActivityFightTeamFightUILogic>(E_UIWindows_Type.E_UIWindows_ActivityFightTeamFightUI);
            Assert.True(RunUntil(() => Shown(page, "BtnEnter") && Widget(page, "BtnEnter").GetComponent<TMButton>().Text == "STR_LIJIBAOMING5256"));

            Click(page, "BtnEnter");
            // Pressing the button first shows a message box asking to confirm the spending; it is
            // confirmed with BtnOk.
            Assert.True(RunUntil(() => MsgBoxUILogic.CurrentInstance != null && MsgBoxUILogic.CurrentInstance.isUILoadFinish && MsgBoxUILogic.CurrentInstance.Message.Contains("STR_SHIFOUHUAFEIBAOMING5236")));
            Click(MsgBoxUILogic.CurrentInstance, "BtnOk");

            // Signing up sets the sign-up flag and disables the button, and the fund loses exactly
            // 100.
            Assert.True(RunUntil(() => FightTeamFightManager.FightTeamFightData.FightTeamIsSignUp && !Widget(page, "BtnEnter").GetComponent<TMButton>().isEnabled));
            Assert.Equal(fund - 100, guild.Money);
            page.Close();
        }

        [Fact]
        public void TheLeagueArenaShowsTheRolesRecordAndASignUpAloneSetsItMatching()
        {
            InGuild();
            FightTeamArenaUILogic arena = Open<FightTeamArenaUILogic>(E_UIWindows_Type.E_UIWindows_FightTeamArenaUI);
            // A new role's record shows 0 fights.
            Assert.True(RunUntil(() => Text(arena, "RightUp/RightUpFightNumberLabel") == "0"));

            Click(arena, "Single_Button");

            // Signing up alone swaps the single button for the matching one.
            Assert.True(RunUntil(() => Shown(arena, "Match_Button") && !Shown(arena, "Single_Button")));
            arena.Close();
        }

        [Fact]
        public void TheCastleWarPageShowsTheCastleHeldByNone()
        {
            CastleWarUILogic castle = Open<CastleWarUILogic>(E_UIWindows_Type.E_UIWindow_CastleWarUI);

            // With no holder, the title label shows that key.
            Assert.True(RunUntil(() => Text(castle, "CastleWarUIRightTitleTeam") == "STR_XUWEIYIDAI5026"));
            castle.Close();
        }

        [Fact]
        public void GoodsPutOnSaleAreListedAndLeaveTheListWhenBought()
        {
            using (OtherPlayer rival = Rival())
            {
                SellUILogic sell = Open<SellUILogic>(E_UIWindows_Type.E_UIWindows_Trade_Sell);
                Assert.True(RunUntil(() => Icon(sell, 3001) != null));
                int held = Held(3001);
                // The whole stack shown in the sell window is put on sale, so the bag loses this
                // count.
                int count = Icon(sell, 3001).goodsData.GCount;

                TipButton(Icon(sell, 3001), "ShangJia");
                PutonSaleTipsUILogic sale = Window<PutonSaleTipsUILogic>(E_UIWindows_Type.E_UIWindows_PutOnSale);
                Assert.True(RunUntil(() => sale.isOpen() && sale.isUILoadFinish));
                Click(sale, "BtnShangjia");

                Assert.True(RunUntil(() => Global.Data.SaleGoodsDataList.Count == 1 && Held(3001) == held - count));
                GoodsData listed = Global.Data.SaleGoodsDataList[0];
                // The listed price in SaleYuanBao is twice the count: 5 goods are listed at 10.
                Assert.Equal(new[] { 3001, count, 2 * count }, new[] { listed.GoodsID, listed.GCount, listed.SaleYuanBao });
                Assert.True(RunUntil(() => sell.aTmUIPanel.transform.Find("SellList/SellTable").GetComponentsInChildren<GoodsIcon>().Any(i => i.goodsData == listed)));

                // Rival buys the listing by its ID, giving the price and count the listing shows.
                rival.Send(TCPGameServerCmds.CMD_SPR_MARKETBUYGOODS2, string.Join(":", rival.Role.RoleID, listed.Id, 3001, 40, listed.SaleYuanBao, listed.GCount));

                // A reply of 0 and the listing's ID means the purchase went through, and the
                // client's sale list then empties.
                Assert.Equal("0:" + listed.Id, rival.NextText(TCPGameServerCmds.CMD_SPR_MARKETBUYGOODS2));
                Assert.True(RunUntil(() => Global.Data.SaleGoodsDataList.Count == 0));
                sell.Close();
            }
        }

        [Fact]
        public void GoodsBoughtInTheMarketComeToTheBagAndLeaveItsPage()
        {
            using (OtherPlayer rival = Rival())
            {
                // Reads the database ID of Rival's 3001 stack from the store, which the sell
                // request needs.
                long dbID = m_World.Store.Read(rival.Role, r => r.Goods.First(g => g.GoodsID == 3001).Id);
                // The last field, 3, is the count put on sale; the reply carries the listed goods
                // with that count.
                rival.Send(TCPGameServerCmds.CMD_SPR_SELL, string.Join(":", rival.Role.RoleID, dbID, -1, 0, 6, 0, 3));
                Assert.Equal(3, rival.NextProto<GoodsData>(TCPGameServerCmds.CMD_SPR_SELL).GCount);
                int held = Held(3001);
                BuyUILogic buy = Open<BuyUILogic>(E_UIWindows_Type.E_UIWindows_Trade_Buy);
                Assert.True(RunUntil(() => Icon(buy, 3001) != null));

                // Touches the first row of the buy list, which is the listing Rival just made.
                Touch(buy.aTmUIPanel.transform.Find("BuyScrollView/BuyListTable").GetChild(0));
                GoodIconTip tip = Window<GoodIconTip>(E_UIWindows_Type.E_UIWindows_GoodIconTip);
                Assert.True(RunUntil(() => tip.isOpen() && tip.GoodTipsPart != null && tip.GoodTipsPart.Menus.transform.Find("JiaoYiShuoGouMai").gameObject.activeInHierarchy));
                Touch(tip.GoodTipsPart.Menus.transform.Find("JiaoYiShuoGouMai"));

                // The bag gains the 3 goods bought and the listing leaves the page, with no
                // network wait left pending.
                Assert.True(RunUntil(() => Held(3001) == held + 3 && Icon(buy, 3001) == null));
                Assert.False(Super.IsNetWaiting);
                buy.Close();
            }
        }
    }
}
