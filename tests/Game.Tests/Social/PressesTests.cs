using System;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.Copies;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Social
{
    // The guild's, welfare's and chat's presses, each through its window as the game joins it.
    public partial class SocialTests
    {
        // The shown widget of that name anywhere under the window, or null.
        private static Transform Named(SelroRel window, string name)
        {
            return window.aTmUIPanel.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name.Replace("(Clone)", string.Empty) == name && t.gameObject.activeInHierarchy);
        }

        private Store.Role Walker
        {
            get { return m_World.Store.Find(Global.Data.RoleID); }
        }

        private ServerStandIn.Guild WalkersGuild()
        {
            return m_World.Store.ChangeSocial(world => world.Guilds.First(g => g.ID == Global.Data.roleData.Faction));
        }

        // The first chest pressed before the day's fund reaches its 100 shows its goods and that it cannot be opened,
        // asking nothing; once a donation brings the fund there it opens, its goods to the bag, and shows opened.
        [Fact]
        public void ADonationChestOpensOnlyOnceTheDaysFundReachesIt()
        {
            InGuild();
            m_World.Store.ChangeSocial(world => WalkersGuild().TodayMoney = 0);
            int done = m_World.Store.Read(Walker, r => r.Social.Donations.Values.Sum());
            FightTeamDonateLogic donate = Open<FightTeamDonateLogic>(E_UIWindows_Type.E_UIWindows_FightTeamDonate);
            Assert.True(RunUntil(() => Text(donate, "Lbl_JuanXian_Count/Value") == done + "/10"));
            int held = Held(2001);

            // Pressed till the record has come: the box not reached shows its goods and that it cannot be opened.
            Assert.True(RunUntil(() =>
            {
                Click(donate, "Gifts/Spr_Gift_1");
                return Shown(donate, "AwardPanel/CanNot");
            }));
            Click(donate, "AwardPanel/CloseBak");
            Click(donate, "Donate1/Btn_JuanXian_1");
            Assert.True(RunUntil(() => Text(donate, "Lbl_JuanXian_Count/Value") == (done + 1) + "/10"));

            Click(donate, "Gifts/Spr_Gift_1");

            Assert.True(RunUntil(() => Held(2001) == held + 1 && Shown(donate, "Gifts/Spr_Gift_1/YiLingQu_1")));
            Assert.Contains(1, Walker.Social.DonationAwards);
            donate.Close();
        }

        // A chest pressed as the window opens, before the day's record has come, shows its goods and that it cannot be
        // opened yet; the record then comes as ever.
        [Fact]
        public void ADonationChestPressedBeforeTheRecordComesShowsItCannotBeOpenedYet()
        {
            InGuild();
            int done = m_World.Store.Read(Walker, r => r.Social.Donations.Values.Sum());
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamDonate, true);
            FightTeamDonateLogic donate = Window<FightTeamDonateLogic>(E_UIWindows_Type.E_UIWindows_FightTeamDonate);
            Assert.True(donate.isOpen() && donate.isUILoadFinish);

            Click(donate, "Gifts/Spr_Gift_1");

            Assert.True(Shown(donate, "AwardPanel/CanNot"));
            Assert.True(RunUntil(() => Text(donate, "Lbl_JuanXian_Count/Value") == done + "/10"));
            donate.Close();
        }

        // The leader's dividend switch pauses the dividend: the house shows it paused, and so do the guild's details
        // when the house opens again.
        [Fact]
        public void TheDividendSwitchIsTurnedAndTheGuildKeepsIt()
        {
            InGuild();
            m_World.Store.ChangeSocial(world => WalkersGuild().ShareStatus = 0);
            FightTeamHouseEventLogic house = Open<FightTeamHouseEventLogic>(E_UIWindows_Type.E_UIWindows_FightTeamHouse);
            Assert.True(RunUntil(() => Text(house, "FenHongIconBtn/Label") == "STR_JIJINFENHONG5828"));

            Touch(Named(house, "FenHongBtn"));

            Assert.True(RunUntil(() => Text(house, "FenHongIconBtn/Label") == "STR_ZANTINGFENHONG5829" && !Super.IsNetWaiting));
            Assert.Equal(1, WalkersGuild().ShareStatus);
            house.Close();
            house = Open<FightTeamHouseEventLogic>(E_UIWindows_Type.E_UIWindows_FightTeamHouse);
            Assert.True(RunUntil(() => Text(house, "FenHongIconBtn/Label") == "STR_ZANTINGFENHONG5829"));
            house.Close();
        }

        // The auction opened from the house lists the guild's lot (the seed's row 1, put up as the guild was made, at
        // its BidPrice of 10), and its record window both its lists, empty.
        [Fact]
        public void TheGuildAuctionListsTheGuildsLotAndItsRecords()
        {
            InGuild();
            FightTeamHouseEventLogic house = Open<FightTeamHouseEventLogic>(E_UIWindows_Type.E_UIWindows_FightTeamHouse);
            FightTeamAuctionLogic auction = Window<FightTeamAuctionLogic>(E_UIWindows_Type.E_UIWindows_FightTeamAuctionUI);
            Click(house, "Center/zhanmengpaimai");

            Assert.True(RunUntil(() => auction.isOpen() && Named(auction, "jingjianum") != null));
            Assert.Equal("10", Named(auction, "jingjianum").GetComponent<UILabel>().text);
            FightTeamAuctionRecodLogic record = Window<FightTeamAuctionRecodLogic>(E_UIWindows_Type.E_UIWindows_FightTeamAuctionRecordUI);
            Click(auction, "RecordBtn");
            Assert.True(RunUntil(() => record.isOpen() && Named(record, "NoRecordText") != null && Named(record, "NoRecordText").GetComponent<UILabel>().text == "STR_ZANWUPAIMAIJILU396"));
            record.Close();
            auction.Close();
        }

        // The guild list's search asks for the text (CMD_SPR_SEARCH_BANGHUI_LIST) and the list shows the guilds whose
        // names hold it, here Walker's by a part of its name.
        [Fact]
        public void TheGuildListFindsAGuildByAPartOfItsName()
        {
            InGuild();
            FightTeamCreateLogic list = Open<FightTeamCreateLogic>(E_UIWindows_Type.E_UIWindows_FightTeamCreate);
            Named(list, "SerchInput").GetComponent<UIInput>().value = "LKER";

            Touch(Named(list, "SearchBtn"));

            Assert.True(RunUntil(() => list.aTmUIPanel.GetComponentsInChildren<UILabel>().Any(l => l.text == "Walkers" && l.gameObject.activeInHierarchy)));
            list.Close();
        }

        // The sign-in's first milestone card (one day signed) is claimed once today is signed: its goods come to the
        // bag and the card shows claimed (the month's mask, bit 0).
        [Fact]
        public void AReachedSignInMilestoneIsClaimedIntoTheBag()
        {
            m_World.Store.Change(Walker, r => r.SignAwardMask = 0);
            Open<FuLiPartLogic>(E_UIWindows_Type.E_UIWindow_FuLiLogic);
            FuLiPartEveryDayLogic signIn = Window<FuLiPartEveryDayLogic>(E_UIWindows_Type.E_UIWindow_FuLiMeiRi);
            Assert.True(RunUntil(() => signIn.isOpen() && signIn.isUILoadFinish && Named(signIn, "BtnSign") != null));
            Touch(Named(signIn, "BtnSign"));
            Assert.True(RunUntil(() => signIn.dailyTotalSignItem.ContainsKey(0) && signIn.dailyTotalSignItem[0].transform.Find("BtnGet").GetComponent<TMButton>().isEnabled));
            int held = Held(2001);

            Touch(signIn.dailyTotalSignItem[0].transform.Find("BtnGet"));

            Assert.True(RunUntil(() => Held(2001) == held + 1 && signIn.dailyTotalSignItem[0].transform.Find("yiwancheng").gameObject.activeSelf));
            Assert.Equal(1, Walker.SignAwardMask);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }

        // The server-open page 826 gives a draw for each 100 diamonds spent today: with 100 spent, Get takes one, its
        // goods (1001) to the bag, the page counting it taken (m_custom 1) and no draw left.
        [Fact]
        public void AnAwardDrawIsTakenForTheDiamondsSpent()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            m_World.Store.Change(Walker, r =>
            {
                r.Events.SpentByDay[today] = 100;
                r.Events.ActivityDraws.Remove(12);
            });
            Assert.True(RunUntil(() => ActivityTabData.m_ActivityTab.ContainsKey(12)));
            HunQiJiangLinActivityNewUILogic page = Window<HunQiJiangLinActivityNewUILogic>(E_UIWindows_Type.E_UIWindows_HunQiJiangLinNewUI);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HunQiJiangLinNewUI, true, true, true, true, ActivityTabData.m_ActivityTab[12]);
            Assert.True(RunUntil(() => page.isOpen() && Named(page, "point") != null));
            int held = Held(1001);

            Click(page, "BtnGet");

            Assert.True(RunUntil(() => Held(1001) == held + 1 && Named(page, "point") == null));
            Assert.Equal(1, Walker.Events.ActivityDraws[12]);
            page.Close();
        }

        // A red packet sent from the world channel's list (5 diamonds in 2) takes the diamonds, closes the send window
        // and is listed; the history shows it sent.
        [Fact]
        public void ARedPacketSentIsListedAndInTheHistory()
        {
            InGuild();
            int diamonds = Global.Data.roleData.UserMoney;
            FightTeamHouseEventLogic house = Open<FightTeamHouseEventLogic>(E_UIWindows_Type.E_UIWindows_FightTeamHouse);
            Assert.True(RunUntil(() => Text(house, "Center/name") == "Walkers"));
            RedBagUILogic list = Window<RedBagUILogic>(E_UIWindows_Type.E_UIWindows_RedBagUI);
            Touch(Named(house, "RedBagIconBtn"));
            Assert.True(RunUntil(() => list.isOpen() && list.isUILoadFinish));
            RedBagSendUILogic send = Window<RedBagSendUILogic>(E_UIWindows_Type.E_UIWindows_RedBagSendUI);
            Click(list, "BtnSend");
            Assert.True(RunUntil(() => send.isOpen() && send.isUILoadFinish));
            Click(send, "Types/TypeDiamond");
            for (int i = 0; i < 4; i++)
            {
                Click(send, "Cost/AddCostBtn");
            }
            Click(send, "Number/AddNumBtn");

            Click(send, "BtnSend");

            Assert.True(RunUntil(() => !send.isOpen() && Global.Data.roleData.UserMoney == diamonds - 5));
            Assert.True(RunUntil(() => Named(list, "BtnLabel") != null));
            RedBagRecordUILogic record = Window<RedBagRecordUILogic>(E_UIWindows_Type.E_UIWindows_RedBagRecordUI);
            Click(list, "BtnHistory");
            Assert.True(RunUntil(() => record.isOpen() && Text(record, "Send/SendTypeDiamond") == "5"));
            record.Close();
            list.Close();
            house.Close();
        }

        // Rival's red packet of 5 diamonds in 2, pressed in the world channel's list: a share of 2 to Walker, told as its
        // diamonds, and the packet's window on it with its sender's level (Rival's 50); pressed again it gives no second
        // share and shows the same one.
        [Fact]
        public void ARedPacketPickedGivesAShareOnceAndShowsItsWindow()
        {
            int id = RivalsPacket(5, 2, false);
            int diamonds = Global.Data.roleData.UserMoney;
            RedBagUILogic list = WorldList(id);
            RedBagItemUILogic packet = Rob(list, id);

            Assert.True(RunUntil(() => packet.isOpen() && Text(packet, "OpenPanel/Total/TotalLabel") == "2" && Global.Data.roleData.UserMoney == diamonds + 2));
            Assert.Equal("2/5", Text(packet, "OpenPanel/alreadyLabel"));
            Assert.Equal("STR_JI1986 50", Text(packet, "OpenPanel/OpenRoleLevel"));
            packet.Close();
            packet = Rob(list, id);
            Assert.True(RunUntil(() => packet.isOpen() && Text(packet, "OpenPanel/Total/TotalLabel") == "2"));
            Assert.Equal(diamonds + 2, m_World.Store.Read(Walker, r => r.UserMoney));
            Assert.Equal(1, m_World.Store.ChangeSocial(world => world.RedPackets.First(p => p.ID == id).Picks.Count));
            packet.Close();
            list.Close();
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
        }

        // Rival's packet of one share, picked by Rival first: Walker's pick is refused, the window shows it finished.
        [Fact]
        public void AnEmptiedRedPacketGivesNoShare()
        {
            int id = RivalsPacket(3, 1, true);
            int diamonds = Global.Data.roleData.UserMoney;
            RedBagUILogic list = WorldList(id);
            RedBagItemUILogic packet = Rob(list, id);

            Assert.True(RunUntil(() => packet.isOpen() && Shown(packet, "OpenPanel/Finish")));
            Assert.False(Shown(packet, "OpenPanel/Total"));
            Assert.Equal(diamonds, m_World.Store.Read(Walker, r => r.UserMoney));
            packet.Close();
            list.Close();
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
        }

        // A world red packet Rival sends (and picks, when asked): its id.
        private int RivalsPacket(int amount, int count, bool picked)
        {
            InGuild();
            using (Players.OtherPlayer rival = Rival())
            {
                rival.Send(TCPGameServerCmds.CMD_SPR_RED_PACKET_SEND, DataHelperEx.ObjectToBytes(new SendRedPacket { RedPacketType = 1, MoneyType = 40, TotalMoneyCount = amount, PacketCount = count, LuckyTxt = "luck" }));
                Assert.Equal("0", rival.NextText(TCPGameServerCmds.CMD_SPR_RED_PACKET_SEND));
                int id = m_World.Store.ChangeSocial(world => world.RedPackets.Last().ID);
                if (picked)
                {
                    rival.Send(TCPGameServerCmds.CMD_SPR_RED_PACKET_PICK, rival.Role.RoleID + ":" + id + ":1");
                    rival.Next(TCPGameServerCmds.CMD_SPR_RED_PACKET_PICK);
                }
                return id;
            }
        }

        // The world channel's list from the guild house's red packet icon, refreshed (opened again in one game it asks
        // its channel only then), once it shows the packet.
        private static RedBagUILogic WorldList(int id)
        {
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
            FightTeamHouseEventLogic house = Open<FightTeamHouseEventLogic>(E_UIWindows_Type.E_UIWindows_FightTeamHouse);
            RedBagUILogic list = Window<RedBagUILogic>(E_UIWindows_Type.E_UIWindows_RedBagUI);
            Assert.True(RunUntil(() => Text(house, "Center/name") == "Walkers"));
            Touch(Named(house, "RedBagIconBtn"));
            Assert.True(RunUntil(() => list.isOpen() && list.isUILoadFinish));
            Click(list, "BtnRefresh");
            Assert.True(RunUntil(() => Named(list, id.ToString()) != null));
            return list;
        }

        // The packet's rob button, pressed until the packet's window opens (the list takes one press a 0.3 seconds).
        private static RedBagItemUILogic Rob(RedBagUILogic list, int id)
        {
            RedBagItemUILogic packet = Window<RedBagItemUILogic>(E_UIWindows_Type.E_UIWindows_RedBagItemUI);
            Assert.True(RunUntil(() =>
            {
                Touch(Named(list, id.ToString()).Find("BtnRob"));
                return RunUntil(() => packet.isOpen(), 2);
            }));
            return packet;
        }

        // The demon fortress's card in the activity hub: its Enter (script 500) carries the leader to the row's
        // HuoDongMap, 140; the world map takes it back.
        [Fact]
        public void TheDemonFortressEntryCarriesTheLeaderToItsMap()
        {
            ActityBaseUILogic hub = Open<ActityBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
            MoNengYaoSaiLogic fortress = Window<MoNengYaoSaiLogic>(E_UIWindows_Type.E_UIWindows_MoNengYaoSaiLogic);
            Assert.True(RunUntil(() => Named(hub, "ActivityTab10051") != null));
            Touch(Named(hub, "ActivityTab10051").Find("ItemCollider"));
            Assert.True(RunUntil(() => fortress.isOpen() && Named(fortress, "BtnEnter") != null));

            Touch(Named(fortress, "BtnEnter"));

            Assert.True(RunUntil(() => CopiesTests.OnMap(140), 30));
            GameInstance.Game.SpriteGotToMap(1);
            Assert.True(RunUntil(() => CopiesTests.OnMap(1), 30));
        }

        // The bag's outfit tick, with the outfit worn, hides it: the stand-in keeps it hidden and the bag opened again
        // shows the tick off; pressed again it shows.
        [Fact]
        public void TheBagsOutfitTickHidesTheWornOutfitAndTheRedrawKeepsIt()
        {
            Store.Goods outfit = Walker.Goods.First(g => g.GoodsID == 20101);
            if (outfit.Using == 0)
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SURFACE_LOAD, Global.Data.RoleID + ":" + outfit.Id);
                Assert.True(RunUntil(() => Global.Data.GetSurfaceData(OutFitTypeEnum.Cloth, false) != null && Global.Data.GetSurfaceData(OutFitTypeEnum.Cloth, false).Count > 0));
            }
            NewBackpackUILogic bag = Open<NewBackpackUILogic>(E_UIWindows_Type.E_UIWindows_NewBackPack);
            UIToggle tick = Widget(bag, "Left/FashionRoot/HideToggle").GetComponent<UIToggle>();
            bool shown = tick.value;

            Touch(tick);

            Assert.True(RunUntil(() => Walker.Growb.HiddenSurfaces.Contains(outfit.Id) == shown && Global.Data.GetSurfaceData(OutFitTypeEnum.Cloth, false).All(d => (d.state > 0) != shown)));
            bag.Close();
            bag = Open<NewBackpackUILogic>(E_UIWindows_Type.E_UIWindows_NewBackPack);
            Assert.Equal(!shown, Widget(bag, "Left/FashionRoot/HideToggle").GetComponent<UIToggle>().value);
            bag.Close();
        }
    }
}
