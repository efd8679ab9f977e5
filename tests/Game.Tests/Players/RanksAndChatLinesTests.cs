/*
 * Gives a second connection, Sela, the role values the tests need, then checks the results as the
 * client under test sees them and as Sela sees them. Every test gets Sela through Sela(), which
 * enters the world before connecting, and wraps it in using so the connection ends with the test.
 * The rank test edits Sela's stored values and clears the client's cached fetch time so the list
 * is fetched again. It then checks the client's own rank window and a rank list that Sela requests
 * itself. The chat tests have Sela post world lines and then poll the main screen's chat line or
 * an open tab's rows until they match.
 */
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Copies;
using Game.Tests.World;
using Server.Data;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Players
{
    // The ranks whose values the store keeps, and the chat's lines on the main screen and in an open tab, beside Sela.
    public class RanksAndChatLinesTests(InWorld world) : IClassFixture<InWorld>
    {
        /// <summary>
        /// EnterWorld runs before the connection is made, so the client under test is in the world
        /// whichever test runs first; holds, when given, edits Sela's stored role.
        /// </summary>
        private OtherPlayer Sela(System.Action<ServerStandIn.Store.Role> holds = null)
        {
            world.EnterWorld();
            return new OtherPlayer(world.Servers, "sela", "Sela", holds);
        }

        private static void SayOnTheWorld(OtherPlayer speaker, string text)
        {
            // Private lines set ToRoleName, but world lines need only the channel index (cast to
            // int) and the content, serialised into the chat command's body.
            speaker.Send(TCPGameServerCmds.CMD_SPR_SENDCHAT, DataHelperEx.ObjectToBytes(new ChatMsgData { ChatIndex = (int)ENUM_ChatChannel.World, Content = text }));
        }

        [Fact]
        public void ThePrestigeRanksListTheRolesByTheirMedalAndTheTowerRanksThoseWithAFloorPassed()
        {
            using (OtherPlayer sela = Sela(r => { r.Growb.ShieldStar = 2; r.Copies.WanMoFloor = 3; }))
            {
                // Zeroing the last fetch time for the ShengWang list makes the window opened next
                // request the list again rather than reuse one held from an earlier test.
                ITopListUI._lastRankDataTime[(int)ITopListUI.RankType.ShengWang] = 0;
                RankShengWangUILogic ranks = CopiesTests.Open<RankShengWangUILogic>(E_UIWindows_Type.E_UIWindows_RankShengWang);

                // Polls until the client places itself second in the list and a row label carries
                // the key with 1 and 2; both come only from the fetched list.
                Assert.True(RunUntil(() => ITopListUI.instance.GetSelfRankNum(ITopListUI.RankType.ShengWang) == 2));
                Assert.True(RunUntil(() => ranks.aTmUIPanel.GetComponentsInChildren<UILabel>().Any(l => l.text == "STR_JIEXING5634 1 2")));
                ranks.Close();
                // The request text is Sela's role ID and the rank type's number joined by a colon,
                // the same form the other rank requests use.
                sela.Send(TCPGameServerCmds.CMD_SPR_GETPAIHANG, sela.Role.RoleID + ":" + (int)ITopListUI.RankType.ZhanShenTa);
                // Only Sela, whose WanMoFloor was set to 3, may appear; the client's own role must
                // be absent from this list.
                Assert.Equal(new[] { "Sela:3" }, sela.NextProto<PaiHangData>(TCPGameServerCmds.CMD_SPR_GETPAIHANG).PaiHangList.Select(i => i.RoleName + ":" + i.Val1).ToArray());
            }
        }

        [Fact]
        public void TheMainScreensChatLineDrawsAnotherRolesLineAsAChatBoxDoesItsEmoticonAnImage()
        {
            using (OtherPlayer sela = Sela())
            {
                SayOnTheWorld(sela, "#01hello");

                NGUIHTML line = Widget(GameUIFrameLogic.GetInstance().m_MainUILogic, "BottomAnchor/Chat/BtnChat/ChatContent").GetComponent<NGUIHTML>();
                // The line must carry the speaker's name and "#01" turned into its img tag bq01,
                // with the text after it kept.
                Assert.True(RunUntil(() => line.html.Contains("Sela") && line.html.Contains("<img src='bq01'>hello")));
            }
        }

        [Fact]
        public void AnOpenChatTabDropsItsOldestRowPastWhatTheChannelKeeps()
        {
            using (OtherPlayer sela = Sela())
            {
                ChatUILogic chat = CopiesTests.Open<ChatUILogic>(E_UIWindows_Type.E_UIWindows_ChatUI);
                // Picks the world tab, so the rows counted below are the world channel's.
                Click(chat, "ButtonOBJ/ShiJie_Button");
                for (int i = 0; i <= ChatManager.MSGLIST_LENGTH; i++)
                {
                    SayOnTheWorld(sela, "line " + i);
                }

                // Waiting for the last line sent to be the newest means all lines have arrived
                // before the rows are counted.
                Assert.True(RunUntil(() => ChatManager.GetInstance().GetNewMsg(ENUM_ChatChannel.World).Content == "line " + ChatManager.MSGLIST_LENGTH));
                // The rows stay at the channel's limit after one line too many, so the oldest row
                // was dropped rather than one added.
                Assert.Equal(ChatManager.MSGLIST_LENGTH, Widget(chat, "Panel/TextList").transform.childCount);
                chat.Close();
            }
        }
    }
}
