using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Players;
using Server.Data;
using ServerStandIn;
using Xunit;
using static Game.Tests.Copies.CopiesTests;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    public partial class UnjoinedTests
    {
        // Walker puts up an ask for goods 3001 x2 from the market's my-asks tab (72) for 24 hours (the choice turns the
        // 12 hours' off: one group in the view), paying 2 x 10 and the 24 hours' fee; Seller, another role, finds it in
        // the asks (74) and sells both: the goods come to Walker's bag, Seller gets 20 less the tax, and the ask,
        // filled, is gone from Walker's asks and the chat's ask panel.
        [Fact]
        public void AnAskToBuyPutUpByOneRoleIsFilledByAnother()
        {
            int held = Held(3001);
            int money = Global.Data.roleData.UserMoney;
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_Buy, true);
            Assert.True(RunUntil(() => Shown("NormalState/E_UIWindows_Trade_MyAskToBuy") != null));
            Press("NormalState/E_UIWindows_Trade_MyAskToBuy");
            Assert.True(RunUntil(() => Shown("askMum") != null && Text("askMum") == "0/5"));
            Press("AskGoodBtn");
            Shown("SearchGoods/Input").GetComponent<UIInput>().value = "3001";
            Press("SearchGoods/ConfimSearch");
            Assert.True(RunUntil(() => Shown("resultTable/0") != null));
            Press("resultTable/0");
            Press("AskGoods/AddGoodNum");
            Press("AskGoods/time24Toggle");
            Assert.False(Shown("AskGoods/time12Toggle").GetComponent<UIToggle>().value);
            Press("AskGoods/ConfirmAsk");
            Assert.True(RunUntil(() => Text("askMum") == "1/5" && Global.Data.roleData.UserMoney == money - 22));

            using (OtherPlayer seller = new OtherPlayer(m_World.Servers, "seller", "Seller", r => Leader.AddToBag(m_World.Store, r, 3001, 2, 0)))
            {
                seller.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_GOODLIST, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_GOODLIST_C2S { strGoodTypes = "110", strGoodsIDs = string.Empty }));
                RequestBuyGood ask = seller.NextProto<CMD_SPR_REQUESTBUY_GOODLIST_S2C>(TCPGameServerCmds.CMD_SPR_REQUESTBUY_GOODLIST).goodsDataList.Single(a => a.strRoleName == "Walker");
                Assert.Equal("Walker", ask.strRoleName);
                Assert.Equal(24 * 3600, ask.nTime);
                int sellerMoney = seller.Role.UserMoney;
                seller.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_SALEGOOD_C2S { nDBID = ask.nDBID, nCount = 2 }));
                Assert.Equal("0:" + ask.nDBID, seller.NextText(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD));
                Assert.Equal(sellerMoney + 19, seller.Role.UserMoney);
            }
            Assert.True(RunUntil(() => Held(3001) == held + 2));
            Press("NormalState/E_UIWindows_Trade_Buy");
            Assert.True(RunUntil(() => Shown("NormalState/E_UIWindows_Trade_MyAskToBuy") != null));
            Press("NormalState/E_UIWindows_Trade_MyAskToBuy");
            Assert.True(RunUntil(() => Shown("askMum") != null && Text("askMum") == "0/5" && ChatManager.GetInstance().requestGoodList != null && ChatManager.GetInstance().requestGoodList.Count == 0));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_MyAskToBuy, false);
        }

        // Walker asks 3000 gold (goods 50200) from the my-asks page's gold dialog, the amount and the price 200 typed on
        // the number keyboard: the price is the whole ask's, so it costs 200 and the 12 hours' fee, and its row shows 200
        // and 0/1. Poor, 1 gold short, is refused; Rich sells all 3000 to it for 200 less the tax.
        [Fact]
        public void AGoldAskIsPricedWholeAndSoldWholeByARoleWithTheGold()
        {
            int money = Global.Data.roleData.UserMoney;
            long gold = Role.YinLiang;
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_Buy, true);
            Assert.True(RunUntil(() => Shown("NormalState/E_UIWindows_Trade_MyAskToBuy") != null));
            Press("NormalState/E_UIWindows_Trade_MyAskToBuy");
            Assert.True(RunUntil(() => Shown("askMum") != null && Text("askMum") == "0/5"));
            Press("AskGold");
            Keys("AskGoods/GoodNumSprite", "3000");
            Keys("AskGoods/AskSinglePrice", "200");
            Assert.Equal("3000", Text("GoodNumSprite/GoodNum"));
            Assert.Equal("201", Text("AskGoods/AskTotalPrice"));
            Press("AskGoods/ConfirmAsk");
            Assert.True(RunUntil(() => Text("askMum") == "1/5" && Global.Data.roleData.UserMoney == money - 201));
            Assert.Equal("200", Text("askTable/0/leftNum"));
            Assert.Equal("0/1", Text("askTable/0/askPtLabel"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_MyAskToBuy, false);

            int id = m_World.Store.ChangeSocial(w => w.Asks.Single(a => a.RoleID == Role.RoleID).ID);
            byte[] sale = DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_SALEGOOD_C2S { nDBID = id, nCount = 3000 });
            using (OtherPlayer poor = new OtherPlayer(m_World.Servers, "poor", "Poor"))
            {
                m_World.Store.Change(poor.Role, r => r.YinLiang = 2999);
                poor.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, sale);
                Assert.Equal("-2:" + id, poor.NextText(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD));
                Assert.Equal(2999, poor.Role.YinLiang);
            }
            using (OtherPlayer rich = new OtherPlayer(m_World.Servers, "rich", "Rich"))
            {
                m_World.Store.Change(rich.Role, r => r.YinLiang = 5000);
                int richMoney = rich.Role.UserMoney;
                rich.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, sale);
                Assert.Equal("0:" + id, rich.NextText(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD));
                Assert.Equal(2000, rich.Role.YinLiang);
                Assert.Equal(richMoney + 190, rich.Role.UserMoney);
            }
            Assert.Equal(gold + 3000, Role.YinLiang);
            Assert.Equal(0, m_World.Store.ChangeSocial(w => w.Asks.Count(a => a.RoleID == Role.RoleID)));
        }

        // The digits typed on the number keyboard the widget opens, then OK.
        private static void Keys(string widget, string digits)
        {
            Press(widget);
            Assert.True(RunUntil(() => Shown("Btn_OK") != null));
            foreach (char digit in digits)
            {
                Press("Num_" + digit);
            }
            Press("Btn_OK");
        }

        // An ask removed gives back what it still asks for; a sale to one's own ask, to none, or of more than asked is
        // refused and moves no goods.
        [Fact]
        public void AnAskRemovedGivesItsPriceBackAndWrongSalesAreRefused()
        {
            long money = Role.UserMoney;
            string answer = null;
            SocketConnectEventHandler take = (s, e) =>
            {
                if (e.CmdID == (int)TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD || e.CmdID == (int)TCPGameServerCmds.CMD_SPR_REQUESTBUY_REMOVE)
                {
                    answer = e.fields[0];
                }
            };
            GameInstance.Game.SocketCommand += take;
            try
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_ADDGOOD_C2S { requestBuyGood = new RequestBuyGood { nGoodID = 3001, nNumBuy = 3, nPricePerUnit = 5, nTime = 24 } }));
                Assert.True(RunUntil(() => m_World.Store.ChangeSocial(w => w.Asks.Count(a => a.RoleID == Role.RoleID)) == 1));
                Assert.Equal(money - 17, Role.UserMoney);
                int id = m_World.Store.ChangeSocial(w => w.Asks.First(a => a.RoleID == Role.RoleID).ID);
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_SALEGOOD_C2S { nDBID = id, nCount = 1 }));
                Assert.True(RunUntil(() => answer != null));
                Assert.Equal("-1", answer);
                answer = null;
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_REMOVE, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_REMOVE_C2S { nDBID = id }));
                Assert.True(RunUntil(() => answer != null));
                Assert.Equal(id.ToString(), answer);
                Assert.Equal(money - 2, Role.UserMoney);
                using (OtherPlayer other = new OtherPlayer(m_World.Servers, "other", "Other", r => Leader.AddToBag(m_World.Store, r, 3001, 1, 0)))
                {
                    other.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_ADDGOOD_C2S { requestBuyGood = new RequestBuyGood { nGoodID = 3001, nNumBuy = 1, nPricePerUnit = 5, nTime = 12 } }));
                    int otherAsk = other.NextProto<RequestBuyGood>(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD).nDBID;
                    int held = Held(3001);
                    answer = null;
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_SALEGOOD_C2S { nDBID = otherAsk, nCount = 2 }));
                    Assert.True(RunUntil(() => answer != null));
                    Assert.Equal("-2", answer);
                    Assert.Equal(held, Held(3001));
                }
            }
            finally
            {
                GameInstance.Game.SocketCommand -= take;
            }
        }
    }
}
