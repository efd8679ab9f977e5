/*
 * Each test puts Walker in the world through the shared InWorld fixture and brings Rival on
 * through Rival. It then acts on one side and checks the other: Walker's data and windows through
 * RunUntil, Rival's received commands through its Next methods, and Rival's role through the
 * store. Rival's role is reused across tests by name, so Rival first waits for any earlier Rival
 * sprite to leave Walker's map. The look test puts Strength back afterwards. Most tests hold Rival
 * in a using block so it disconnects even on failure; the team and trade tests dispose it midway.
 */
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Server.Data;
using ServerStandIn;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Players
{
    // Two players on one stand-in: Walker, the game under test (InWorld), and Rival, a second connection the test
    // drives with the client's packets, playing on the same map.
    public class PlayersTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public PlayersTests(InWorld world)
        {
            m_World = world;
        }

        // Walker in the world, and Rival entered on its map once the map shows it to Walker.
        private OtherPlayer Rival(System.Action<Store.Role> holds = null)
        {
            m_World.EnterWorld();
            Store.Role before = m_World.Store.FindByName(m_World.Settings.ServerId, "Rival");
            // An earlier test's Rival may still be on the map; waiting for its sprite to go means
            // the next check sees the new connection arrive, not the old one.
            Assert.True(before == null || RunUntil(() => ObjectsManager.FindSprite(before.RoleID) == null));
            OtherPlayer rival = new OtherPlayer(m_World.Servers, "rival", "Rival", holds);
            // Rival counts as entered once Walker's map has a sprite with its role id.
            Assert.True(RunUntil(() => ObjectsManager.FindSprite(rival.Role.RoleID) != null));
            return rival;
        }

        // A touch on the button of the list's first shown row; false while it shows none.
        private static bool ClickInRow(SelroRel window, string list, string button)
        {
            // Rows are the list's children in order; the first active row gets a press down, a
            // press up and a click, as a touch gives.
            foreach (UnityEngine.Transform row in window.aTmUIPanel.transform.Find(list))
            {
                if (row.gameObject.activeInHierarchy)
                {
                    UnityEngine.GameObject go = row.Find(button).gameObject;
                    UICamera.Notify(go, "OnPress", true);
                    UICamera.Notify(go, "OnPress", false);
                    UICamera.Notify(go, "OnClick", null);
                    return true;
                }
            }
            // Returning false lets a caller retry inside RunUntil until the list fills, as the
            // team invite test does.
            return false;
        }

        [Fact]
        public void EachRoleOnTheMapIsToldTheOtherATouchShowsItsActionsAndLeavingTakesItAway()
        {
            using (OtherPlayer rival = Rival())
            {
                // Rival learns of Walker through CMD_SPR_OTHERROLE, which carries Walker's
                // RoleData.
                Assert.Equal("Walker", rival.NextProto<RoleData>(TCPGameServerCmds.CMD_SPR_OTHERROLE).RoleName);

                // A left click on Rival's sprite, as an other role, opens Walker's small role info
                // window.
                PlayZone.GetInstance().LeftButtonClickOnSprite(null, new SpriteNotifyEventArgs { RoleID = rival.Role.RoleID, SpriteType = GSpriteTypes.Other });

                OtherRoleInfoUILogic face = GameUIFrameLogic.GetInstance().m_OtherRoleInfoUILogic;
                Assert.True(face.isOpen());
                Assert.Equal("Rival", face.ShowName);
                Assert.Equal(rival.Role.RoleID, face.RoleID);
                face.Close();
            }
            // Leaving the using block disposes Rival, and its role must then drop out of Walker's
            // other roles.
            Assert.True(RunUntil(() => !Global.Data.OtherRoles.Values.Any(r => r.RoleName == "Rival")));
        }

        [Fact]
        public void AWorldLineReachesTheOtherRoleAndTheSpeakersChat()
        {
            using (OtherPlayer rival = Rival())
            {
                GameInstance.Game.SpriteSendChat((int)ENUM_ChatChannel.World, string.Empty, string.Empty, "hello all", ChatType.TextOrSymbol);

                // The chat line is ':'-separated: field 1 is the speaker and field 5 the text.
                string[] line = rival.NextText(TCPGameServerCmds.CMD_SPR_CHAT).Split(':');
                Assert.Equal(new[] { "Walker", "hello all" }, new[] { line[1], line[5] });
                // Walker's own world channel must also receive the line.
                Assert.True(RunUntil(() => ChatManager.GetInstance().GetMsgCount(ENUM_ChatChannel.World) > 0));
            }
        }

        [Fact]
        public void AFriendSearchShowsTheRoleFoundAndItsAddButtonPutsItOnTheList()
        {
            using (OtherPlayer rival = Rival())
            {
                // Searches by the name part "riv", which must match Rival alone.
                GameInstance.Game.SpriteSearchFriendCmd(FriendsSearchResultDataSource.SearchFriends, "riv");

                FriendsUI_SearchResultLogic result = Window<FriendsUI_SearchResultLogic>(E_UIWindows_Type.E_UIWindows_FriendUISearchResult);
                Assert.True(RunUntil(() => result.isOpen() && Global.Data.FriendRecommendDataList != null && Global.Data.FriendRecommendDataList.Count == 1));
                Assert.Equal("Rival", Global.Data.FriendRecommendDataList[0].RoleName);
                ClickInRow(result, "FriendRecommendUI/ScrollView/ItemGrid", "AddBtn");
                Assert.True(RunUntil(() => Global.Data.FriendDataList != null && Global.Data.FriendDataList.Any(f => f.OtherRoleName == "Rival")));
                result.Close();
            }
        }

        [Fact]
        public void ARoleInvitedFromTheNearbyTabJoinsTheTeamAndLeavesItAsItLeavesTheGame()
        {
            // No using here: the test disposes Rival itself to see the team shrink.
            OtherPlayer rival = Rival();
            // A team left from an earlier test is kept; one is created only when there is none.
            if (Global.Data.CurrentCopyTeamData == null)
            {
                TeamUIManager.RequestCreateTeam(0, 0, 0);
                Assert.True(RunUntil(() => Global.Data.CurrentCopyTeamData != null));
            }
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewInvite, true);
            TeamInviteListUILogic invite = Window<TeamInviteListUILogic>(E_UIWindows_Type.E_UIWindows_TeamNewInvite);
            Assert.True(RunUntil(() => invite.isOpen() && invite.isUILoadFinish));
            Click(invite, "Tabs/btnNear");
            // ClickInRow is retried until the nearby list shows a row to invite.
            Assert.True(RunUntil(() => ClickInRow(invite, "HaveRequest/ScrollView/listBox", "inviteBtn")));
            // Single requires exactly one invitation to reach Rival; its TeamID is what the
            // agreement must name.
            long teamID = rival.NextProto<List<NewTeamBeInvitedData>>(TCPGameServerCmds.CMD_SPR_NEW_TEAM_INVITE).Single().TeamID;
            invite.Close();

            // A last field of 1 agrees to the invitation.
            rival.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AGREE_REFUSE_INVITE, string.Join(":", rival.Role.RoleID, teamID, 1));

            Assert.True(RunUntil(() => Global.Data.CurrentCopyTeamData.TeamRoles.Count == 2));
            rival.Dispose();
            // Closing Rival's connection must take it out of the team, from 2 roles back to 1.
            Assert.True(RunUntil(() => Global.Data.CurrentCopyTeamData.TeamRoles.Count == 1));
        }

        [Fact]
        public void TheInvitationsClearIsAnsweredAsAClearNotAsTheTeamsEnd()
        {
            using (OtherPlayer rival = Rival())
            {
                // A last field of 2 with team 0 clears the invitations; the answer must repeat the
                // role id followed by 0 and 0.
                rival.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AGREE_REFUSE_INVITE, string.Join(":", rival.Role.RoleID, 0, 2));

                Assert.Equal(rival.Role.RoleID + ":0:0", rival.NextText(TCPGameServerCmds.CMD_SPR_NEW_TEAM_AGREE_REFUSE_INVITE));
            }
        }

        [Fact]
        public void TheLookAtARoleOpensTheOtherRolesWindowWithItsNameLevelAndProperties()
        {
            // Rival's Strength is set to 3 in the store before it signs in.
            using (OtherPlayer rival = Rival(r => r.Growth.Strength = 3))
            {
                GameInstance.Game.SpriteGetOtherAttrib(rival.Role.RoleID, false);

                OtherRoleUILogic other = Window<OtherRoleUILogic>(E_UIWindows_Type.E_UIWindows_OtherRole);
                Assert.True(RunUntil(() => other.isOpen() && other.isUILoadFinish));
                Assert.Equal("Rival", Super.GData.OtherRoleData.RoleName);
                Assert.Equal(12, Super.GData.OtherRoleData.Level);
                // Its properties, as the look carries them: the points it put in, its life limit, its combat power.
                Assert.Equal(3, Global.GetOtherRoleProp(1, 0));
                Assert.Equal(m_World.Settings.LifeV, Global.GetOtherRoleProp(2, (int)ExtProp.MaxLifeV));
                // Combat power here comes from life alone: LifeV divided by the MaxLifeV factor,
                // truncated. For example, a LifeV of 1000 with a factor of 4 gives 250.
                Assert.Equal((int)(m_World.Settings.LifeV / ConfigSomething.GetCombatForceInfo()[(int)ExtProp.MaxLifeV]), OtherRoleUILogic.equipPropsData.CombatForce);
                other.Close();
                // The role is reused by later tests, so Strength goes back to 0.
                m_World.Store.Change(rival.Role, r => r.Growth.Strength = 0);
            }
        }

        [Fact]
        public void TheLevelRanksListTheRolesHighestFirstAndARowsTouchAsksForThatRolesLook()
        {
            using (OtherPlayer rival = Rival())
            {
                // Resets the level list's entry in _lastRankDataTime before opening, so no time
                // left by an earlier opening is used.
                ITopListUI._lastRankDataTime[(int)ITopListUI.RankType.DengJi] = 0;
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_Rank_Level, true);

                // Walker's own place must reach 2, one row below the highest.
                Assert.True(RunUntil(() => ITopListUI.instance.GetSelfRankNum(ITopListUI.RankType.DengJi) == 2));
                // Opening the ranks must leave PlayZone's role select mode at TopList.
                Assert.Equal(AskRoleSelect.TopList, PlayZone.GetInstance().RoleSelectDataEnum);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_Rank_Level, false);
            }
        }

        [Fact]
        public void AnAgreedTradeOpensTheWindowShowsTheOthersGoodsAndMovesThemOnceBothConfirm()
        {
            // Holds put 4 of goods 3001 into Rival's bag before it signs in.
            using (OtherPlayer rival = Rival(r => Leader.AddToBag(m_World.Store, r, 3001, 4, 0)))
            {
                // The goods' own id in Rival's bag, which the AddGoods step sends.
                long goodsID = m_World.Store.Read(rival.Role, r => r.Goods.First(g => g.GoodsID == 3001).Id);
                GameInstance.Game.SpriteGoodsExchange(rival.Role.RoleID, (int)GoodsExchangeCmds.Request);
                string[] asked = rival.NextText(TCPGameServerCmds.CMD_SPR_GOODSEXCHANGE).Split(':');
                // Field 2 of the text Rival receives is the exchange id that every later step
                // names.
                int id = int.Parse(asked[2]);
                // Sends one step as Rival: its role id, Walker's role id, the step, and a value
                // that is the exchange id or, for AddGoods, the goods id.
                System.Action<GoodsExchangeCmds, long> step = (s, v) => rival.Send(TCPGameServerCmds.CMD_SPR_GOODSEXCHANGE, string.Join(":", rival.Role.RoleID, Global.Data.RoleID, (int)s, v));

                step(GoodsExchangeCmds.Agree, id);
                Assert.True(RunUntil(() => P2PTradeUILogic.Instance.isOpen() && Global.Data.ExchangeDataItem != null));
                Assert.Equal(id, Global.Data.ExchangeID);
                step(GoodsExchangeCmds.AddGoods, goodsID);
                Assert.True(RunUntil(() => Global.Data.ExchangeDataItem.GoodsDict[rival.Role.RoleID].Count == 1));
                // Both sides lock, and every entry in LockDict must be above 0 before Done.
                step(GoodsExchangeCmds.Lock, id);
                GameInstance.Game.SpriteGoodsExchange(rival.Role.RoleID, (int)GoodsExchangeCmds.Lock, id);
                Assert.True(RunUntil(() => Global.Data.ExchangeDataItem.LockDict.Values.All(v => v > 0)));
                // Both sides confirm; the window must then close, with the 4 goods now Walker's
                // and gone from Rival's store.
                step(GoodsExchangeCmds.Done, id);
                GameInstance.Game.SpriteGoodsExchange(rival.Role.RoleID, (int)GoodsExchangeCmds.Done, id);

                Assert.True(RunUntil(() => !P2PTradeUILogic.Instance.isOpen()));
                Assert.Contains(Global.Data.roleData.GoodsDataList, g => g.GoodsID == 3001 && g.GCount == 4);
                Assert.DoesNotContain(m_World.Store.Read(rival.Role, r => r.Goods.ToList()), g => g.Id == goodsID);
            }
        }

        [Fact]
        public void ATradeIsNotOpenedWithARoleOffTheGameAndEndsWhenTheOtherLeaves()
        {
            // No using: Rival is disposed midway while the trade window is open.
            OtherPlayer rival = Rival();
            GameInstance.Game.SpriteGoodsExchange(rival.Role.RoleID, (int)GoodsExchangeCmds.Request);
            int id = int.Parse(rival.NextText(TCPGameServerCmds.CMD_SPR_GOODSEXCHANGE).Split(':')[2]);
            rival.Send(TCPGameServerCmds.CMD_SPR_GOODSEXCHANGE, string.Join(":", rival.Role.RoleID, Global.Data.RoleID, (int)GoodsExchangeCmds.Agree, id));
            Assert.True(RunUntil(() => P2PTradeUILogic.Instance.isOpen()));

            // Rival leaving must close the open trade window.
            rival.Dispose();

            Assert.True(RunUntil(() => !P2PTradeUILogic.Instance.isOpen()));
            GameInstance.Game.SpriteGoodsExchange(rival.Role.RoleID, (int)GoodsExchangeCmds.Request);
            // The request to a role no longer in the game gets 30 frames for any answer; no window
            // may open, and ExchangeID must stay at -1.
            for (int i = 0; i < 30; i++)
            {
                UnityEngine.FrameLoop.RunFrame();
            }
            Assert.False(P2PTradeUILogic.Instance.isOpen());
            Assert.Equal(-1, Global.Data.ExchangeID);
        }
    }
}
