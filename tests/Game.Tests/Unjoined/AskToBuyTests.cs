/*
 * Tests of the market's asks to buy. The client's windows are driven by pressing widgets by path
 * and reading their labels. Second roles made with OtherPlayer speak the protocol directly and
 * play the other side of each trade. Each test checks money and goods both on the client's role
 * and in the server's store. It then closes the window it opened, so the next test starts with the
 * market closed.
 */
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
            // Starting goods and money are kept so the changes can be checked as differences.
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
            // One press raises the count to the 2 asked for.
            Press("AskGoods/AddGoodNum");
            Press("AskGoods/time24Toggle");
            Assert.False(Shown("AskGoods/time12Toggle").GetComponent<UIToggle>().value);
            Press("AskGoods/ConfirmAsk");
            // 22 = 2 units at 10 each, plus a fee of 2 for 24 hours. The same fee shows in the
            // last test: 3 x 5 + 2 = 17.
            Assert.True(RunUntil(() => Text("askMum") == "1/5" && Global.Data.roleData.UserMoney == money - 22));

            // Seller's role is given 2 of goods 3001 when made, the amount it sells below.
            using (OtherPlayer seller = new OtherPlayer(m_World.Servers, "seller", "Seller", r => Leader.AddToBag(m_World.Store, r, 3001, 2, 0)))
            {
                // Lists the asks of category 110, where goods 3001 falls, and picks Walker's by
                // role name.
                seller.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_GOODLIST, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_GOODLIST_C2S { strGoodTypes = "110", strGoodsIDs = string.Empty }));
                RequestBuyGood ask = seller.NextProto<CMD_SPR_REQUESTBUY_GOODLIST_S2C>(TCPGameServerCmds.CMD_SPR_REQUESTBUY_GOODLIST).goodsDataList.Single(a => a.strRoleName == "Walker");
                Assert.Equal("Walker", ask.strRoleName);
                // The 24-hour choice comes back in seconds: 24 * 3600 = 86400.
                Assert.Equal(24 * 3600, ask.nTime);
                int sellerMoney = seller.Role.UserMoney;
                seller.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_SALEGOOD_C2S { nDBID = ask.nDBID, nCount = 2 }));
                // A sale that goes through answers 0, a colon, then the ask's ID. The refused
                // sales in the last test answer -1 and -2.
                Assert.Equal("0:" + ask.nDBID, seller.NextText(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD));
                // 19 = 2 at 10, less a tax of 1.
                Assert.Equal(sellerMoney + 19, seller.Role.UserMoney);
            }
            // Walker's bag is checked on the client, waiting for 2 more of goods 3001.
            Assert.True(RunUntil(() => Held(3001) == held + 2));
            // Going to the buy tab and back reloads my asks. The filled ask is gone from both the
            // count and the chat's ask list.
            Press("NormalState/E_UIWindows_Trade_Buy");
            Assert.True(RunUntil(() => Shown("NormalState/E_UIWindows_Trade_MyAskToBuy") != null));
            Press("NormalState/E_UIWindows_Trade_MyAskToBuy");
            Assert.True(RunUntil(() => Shown("askMum") != null && Text("askMum") == "0/5" && ChatManager.GetInstance().requestGoodList != null && ChatManager.GetInstance().requestGoodList.Count == 0));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_MyAskToBuy, false);
        }

        // Asks for gold (goods 50200) are priced and sold whole: Asker asks for more gold than Walker holds and for 4000 at
        // 200; on the asks page (74) the first is refused (the hint), the second's sell dialog totals 200 less the tax,
        // and its sale moves 4000 YinLiang from Walker to Asker and pays Walker 190 diamonds.
        [Fact]
        public void AnAskForGoldIsSoldWholeForItsPriceAndRefusedOnThePageWhenShort()
        {
            long gold = Role.YinLiang;
            int money = Role.UserMoney;
            using (OtherPlayer asker = new OtherPlayer(m_World.Servers, "asker", "Asker"))
            {
                // This ask wants one more gold than Walker holds, so selling to it must fail on
                // the page.
                asker.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_ADDGOOD_C2S { requestBuyGood = new RequestBuyGood { nGoodID = 50200, nNumBuy = (int)gold + 1, nPricePerUnit = 100, nTime = 12 } }));
                // Each ask's ID comes back in the server's answer and is used to find its row.
                int tooMuch = asker.NextProto<RequestBuyGood>(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD).nDBID;
                asker.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_ADDGOOD_C2S { requestBuyGood = new RequestBuyGood { nGoodID = 50200, nNumBuy = 4000, nPricePerUnit = 200, nTime = 12 } }));
                int ask = asker.NextProto<RequestBuyGood>(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD).nDBID;
                long askerGold = asker.Role.YinLiang;
                AskToBuyUILogic page = Open<AskToBuyUILogic>(E_UIWindows_Type.E_UIWindows_Trade_AskToBuy);
                // Waits until the page's data holds the second ask, by which point both asks are
                // listed.
                Assert.True(RunUntil(() => page.curAskGoodData != null && page.curAskGoodData.goodsDataList.Any(a => a.nDBID == ask)));
                int row = page.curAskGoodData.goodsDataList.FindIndex(a => a.nDBID == tooMuch);
                // The path names the row's list index at two levels.
                Press("BuyListTable/" + row + "/" + row);
                Press("SellGood/GOSell");
                // The refusal shows as the hint with this key.
                Assert.True(RunUntil(() => Hinted("STR_JINBIBUZUWUFA6114")));
                row = page.curAskGoodData.goodsDataList.FindIndex(a => a.nDBID == ask);
                Press("BuyListTable/" + row + "/" + row);
                // 200 less a tax of 10 gives 190.
                Assert.Equal("190", Text("SellGood/totalPrice"));
                Press("SellGood/GOSell");
                Assert.True(RunUntil(() => Global.Data.roleData.YinLiang == gold - 4000 && Global.Data.roleData.UserMoney == money + 190));
                Assert.Equal(askerGold + 4000, asker.Role.YinLiang);
                // Asker still has one ask in the store: the short one, which was refused.
                Assert.Equal(1, m_World.Store.ChangeSocial(w => w.Asks.Count(a => a.RoleID == asker.Role.RoleID)));
                Press("NormalState/E_UIWindows_Trade_MyAskToBuy");
                Assert.True(RunUntil(() => Shown("askMum") != null));
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_MyAskToBuy, false);
            }
        }

        // Walker asks 3000 gold (goods 50200) from the my-asks page's gold dialog, the amount and the price 200 typed on
        // the number keyboard: the price is the whole ask's, so it costs 200 and the 12 hours' fee, and its row shows 200
        // and 0/1; removed, it gives back its whole price.
        [Fact]
        public void AGoldAskIsPricedWholeAndRemovedForItsPrice()
        {
            int money = Role.UserMoney;
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_Buy, true);
            Assert.True(RunUntil(() => Shown("NormalState/E_UIWindows_Trade_MyAskToBuy") != null));
            Press("NormalState/E_UIWindows_Trade_MyAskToBuy");
            Assert.True(RunUntil(() => Shown("askMum") != null && Text("askMum") == "0/5"));
            Press("AskGold");
            // Keys types 3000 as the amount and 200 as the price.
            Keys("AskGoods/GoodNumSprite", "3000");
            Keys("AskGoods/AskSinglePrice", "200");
            Assert.Equal("3000", Text("GoodNumSprite/GoodNum"));
            // 201 = the whole-ask price of 200 plus 1 for 12 hours.
            Assert.Equal("201", Text("AskGoods/AskTotalPrice"));
            Press("AskGoods/ConfirmAsk");
            Assert.True(RunUntil(() => Text("askMum") == "1/5" && Global.Data.roleData.UserMoney == money - 201));
            Assert.Equal("200", Text("askTable/0/leftNum"));
            Assert.Equal("0/1", Text("askTable/0/askPtLabel"));
            // Stopping asks for confirmation in a message box first.
            Press("askTable/0/StopAsk");
            Press("Msgbox/BtnOk");
            // Removing gives back 200 and keeps the fee, so money ends 1 below the start.
            Assert.True(RunUntil(() => Text("askMum") == "0/5" && Global.Data.roleData.UserMoney == money - 1));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_MyAskToBuy, false);
        }

        // An ask stopped while the asks list comes again (the rows built anew under the confirm box) is still removed.
        [Fact]
        public void AnAskStoppedWhileItsListComesAgainIsRemoved()
        {
            // The ask is made by sending the command straight through the UI frame, not through
            // the page.
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_ADDGOOD_C2S { requestBuyGood = new RequestBuyGood { nGoodID = 3001, nNumBuy = 1, nPricePerUnit = 5, nTime = 24 } }));
            Assert.True(RunUntil(() => m_World.Store.ChangeSocial(w => w.Asks.Count(a => a.RoleID == Role.RoleID)) == 1));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_Buy, true);
            Assert.True(RunUntil(() => Shown("NormalState/E_UIWindows_Trade_MyAskToBuy") != null));
            Press("NormalState/E_UIWindows_Trade_MyAskToBuy");
            Assert.True(RunUntil(() => Shown("askTable/0/StopAsk") != null && Text("askMum") == "1/5"));
            // The stop button is kept before pressing so its removal can be seen.
            UnityEngine.GameObject stop = Shown("askTable/0/StopAsk");
            Press("askTable/0/StopAsk");
            // Asking for the list again rebuilds the rows while the confirm box stays open. The
            // wait until the kept button loses its parent shows the rows were replaced before OK
            // is pressed.
            MyAskToBuyUILogic.GetMyAskToBuyData();
            Assert.True(RunUntil(() => stop.transform.parent == null));
            Press("Msgbox/BtnOk");
            Assert.True(RunUntil(() => Text("askMum") == "0/5" && m_World.Store.ChangeSocial(w => w.Asks.Count(a => a.RoleID == Role.RoleID)) == 0));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_MyAskToBuy, false);
        }

        // The asks page opens on its first kind (JiaoYiType 1, the materials: category 110), showing Kinds's ask for 3001
        // and not the one for 2001 (category 112); a sale's answer (here a sale of more than asked, refused) reloads the
        // page at its first page with that kind still chosen.
        [Fact]
        public void ASalesAnswerReloadsTheAsksOfTheKindChosen()
        {
            using (OtherPlayer kinds = new OtherPlayer(m_World.Servers, "kinds", "Kinds"))
            {
                // Kinds asks for 3001 and for 2001, which fall in categories 110 and 112.
                kinds.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_ADDGOOD_C2S { requestBuyGood = new RequestBuyGood { nGoodID = 3001, nNumBuy = 1, nPricePerUnit = 5, nTime = 12 } }));
                int stone = kinds.NextProto<RequestBuyGood>(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD).nDBID;
                kinds.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_ADDGOOD_C2S { requestBuyGood = new RequestBuyGood { nGoodID = 2001, nNumBuy = 1, nPricePerUnit = 5, nTime = 12 } }));
                int drug = kinds.NextProto<RequestBuyGood>(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD).nDBID;
                AskToBuyUILogic page = Open<AskToBuyUILogic>(E_UIWindows_Type.E_UIWindows_Trade_AskToBuy);
                Assert.True(RunUntil(() => page.curAskGoodData != null && page.curAskGoodData.goodsDataList.Any(a => a.nDBID == stone)));
                Assert.DoesNotContain(page.curAskGoodData.goodsDataList, a => a.nDBID == drug);
                // A condition that never holds lets frames run for the whole limit, so a late list
                // answer lands before the shown data is kept.
                RunUntil(() => false, 1);
                CMD_SPR_REQUESTBUY_GOODLIST_S2C shown = page.curAskGoodData;

                bool answered = false;
                int lists = 0;
                // List answers are counted only after the sale's answer has come. A count above 0
                // therefore shows a reload that followed the sale.
                SocketConnectEventHandler count = (o, e) =>
                {
                    if (e.CmdID == (int)TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD)
                    {
                        answered = true;
                    }
                    else if (answered && e.CmdID == (int)TCPGameServerCmds.CMD_SPR_REQUESTBUY_GOODLIST)
                    {
                        lists++;
                    }
                };
                GameInstance.Game.SocketCommand += count;
                try
                {
                    // Selling 2 to an ask for 1 is refused, yet the answer still reloads the list.
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_SALEGOOD_C2S { nDBID = stone, nCount = 2 }));
                    // The page's data must be a new object, not the one kept before the sale.
                    Assert.True(RunUntil(() => lists > 0 && page.curAskGoodData != shown));
                    Assert.Contains(page.curAskGoodData.goodsDataList, a => a.nDBID == stone);
                }
                finally
                {
                    GameInstance.Game.SocketCommand -= count;
                }
                Assert.DoesNotContain(page.curAskGoodData.goodsDataList, a => a.nDBID == drug);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_Trade_AskToBuy, false);
                // Removes both asks from the store so later tests do not see them.
                m_World.Store.ChangeSocial(w => w.Asks.RemoveAll(a => a.ID == stone || a.ID == drug));
            }
        }

        // The digits typed on the number keyboard the widget opens, then OK.
        private static void Keys(string widget, string digits)
        {
            Press(widget);
            Assert.True(RunUntil(() => Shown("Btn_OK") != null));
            // One Num_ press per character. For example, "200" presses Num_2, Num_0, Num_0.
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
            // Keeps the first field of either answer. It is reset to null before each request so
            // that each wait sees a fresh answer.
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
                // 17 = 3 at 5, plus 2 for 24 hours.
                Assert.Equal(money - 17, Role.UserMoney);
                int id = m_World.Store.ChangeSocial(w => w.Asks.First(a => a.RoleID == Role.RoleID).ID);
                // Selling to one's own ask answers -1.
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_SALEGOOD_C2S { nDBID = id, nCount = 1 }));
                Assert.True(RunUntil(() => answer != null));
                Assert.Equal("-1", answer);
                answer = null;
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_REMOVE, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_REMOVE_C2S { nDBID = id }));
                Assert.True(RunUntil(() => answer != null));
                Assert.Equal(id.ToString(), answer);
                // The remove answers the ask's ID and gives back 15 but keeps the fee, leaving
                // money 2 below the start.
                Assert.Equal(money - 2, Role.UserMoney);
                // Other's role holds 1 of goods 3001 and asks for 1.
                using (OtherPlayer other = new OtherPlayer(m_World.Servers, "other", "Other", r => Leader.AddToBag(m_World.Store, r, 3001, 1, 0)))
                {
                    other.Send(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_ADDGOOD_C2S { requestBuyGood = new RequestBuyGood { nGoodID = 3001, nNumBuy = 1, nPricePerUnit = 5, nTime = 12 } }));
                    int otherAsk = other.NextProto<RequestBuyGood>(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD).nDBID;
                    int held = Held(3001);
                    answer = null;
                    // Selling 2 to an ask for 1 answers -2, and Walker's count of 3001 stays the
                    // same.
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_SALEGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_SALEGOOD_C2S { nDBID = otherAsk, nCount = 2 }));
                    Assert.True(RunUntil(() => answer != null));
                    Assert.Equal("-2", answer);
                    Assert.Equal(held, Held(3001));
                }
            }
            finally
            {
                // SocketCommand belongs to the shared game, so the handler is removed even when an
                // assertion fails.
                GameInstance.Game.SocketCommand -= take;
            }
        }
    }
}
