/*
 * Puts up an ask for goods 2001 by sending the add command straight through the UI frame, then
 * waits for the chat manager's ask list to hold it. It then opens the chat window's other panel
 * and ask tab and checks that the first row shows those goods. The finally block takes down every
 * ask the store holds for the role, counting remove replies on the socket until one has come for
 * each ask.
 */
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using Xunit;
using static Game.Tests.Copies.CopiesTests;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    public partial class UnjoinedTests
    {
        // An ask put up shows in the chat's ask panel, the my-asks tab not opened again: the role's asks come with the
        // answer. The ask is taken down after.
        [Fact]
        public void AnAskPutUpShowsInTheChatsAskPanel()
        {
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_ADDGOOD, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_ADDGOOD_C2S { requestBuyGood = new RequestBuyGood { nGoodID = 2001, nNumBuy = 1, nPricePerUnit = 5, nTime = 12 } }));
            try
            {
                // The list stays null until the first answer comes, hence the null check before
                // Any.
                Assert.True(RunUntil(() => ChatManager.GetInstance().requestGoodList != null && ChatManager.GetInstance().requestGoodList.Any(a => a.nGoodID == 2001)));
                ChatUILogic chat = Open<ChatUILogic>(E_UIWindows_Type.E_UIWindows_ChatUI);
                Press("BottonUI/Other_Button");
                Press("OtherPanel/Tabs/QiuGou_Button");

                Assert.Contains(Shown("OtherPanel/ContentScrollView/ContentGrid/0/Table").GetComponentsInChildren<GoodsIcon>(), i => i.goodsData != null && i.goodsData.GoodsID == 2001);
                chat.Close();
            }
            finally
            {
                int removed = 0;
                // Hooked before any remove is sent, so no reply can be missed; each remove command
                // seen adds one to the count.
                SocketConnectEventHandler take = (s, e) => removed += e.CmdID == (int)TCPGameServerCmds.CMD_SPR_REQUESTBUY_REMOVE ? 1 : 0;
                GameInstance.Game.SocketCommand += take;
                List<int> ids = m_World.Store.ChangeSocial(w => w.Asks.Where(a => a.RoleID == Role.RoleID).Select(a => a.ID).ToList());
                foreach (int id in ids)
                {
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REQUESTBUY_REMOVE, DataHelperEx.ObjectToBytes(new CMD_SPR_REQUESTBUY_REMOVE_C2S { nDBID = id }));
                }
                // With no asks found the count is already zero, and the wait passes at once.
                Assert.True(RunUntil(() => removed == ids.Count));
                GameInstance.Game.SocketCommand -= take;
            }
        }
    }
}
