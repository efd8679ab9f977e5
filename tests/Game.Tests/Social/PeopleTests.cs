/*
 * Runs in the same test class as the marriage and market tests, sharing their world, the seeded
 * role and helpers such as Rival, Open, Icon and InGuild. Each test acts through the client's
 * windows and requests or through Rival's own connection. It then polls with RunUntil until
 * Global.Data or a window shows the server's answer, and reads the store where the server's side
 * must be proved. Tests remove what they add (friends, block entries, open windows) because every
 * test runs against the same role and world.
 */
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.Players;
using Server.Data;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Social
{
    // Leaving a team, friends and enemies deleted, blocking, the guild's posts and shop, the ranks, emoticons and goods
    // links, and the friends menu, used as a player uses them beside Rival.
    public partial class SocialTests
    {
        /// <summary>
        /// Runs a fixed number of frames with no condition, for checks that something does not
        /// happen within that time.
        /// </summary>
        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                FrameLoop.RunFrame();
            }
        }

        [Fact]
        public void TheTeamLeftWithItsWindowOpenClosesTheWindowAndTheTrackerShowsNoTeam()
        {
            // A team is created only when the role has none; when an earlier test left one, it is
            // reused.
            if (Global.Data.CurrentCopyTeamData == null)
            {
                TeamUIManager.RequestCreateTeam(0, 0, 0);
            }
            // The team window is fetched rather than opened: the test expects the team to open it,
            // and waits for that.
            TeamShowUILogic show = Window<TeamShowUILogic>(E_UIWindows_Type.E_UIWindows_TeamNewShow);
            Assert.True(RunUntil(() => TeamUIManager.HasTeam && show.isOpen() && show.isUILoadFinish));

            TeamUIManager.RequestLeaveTeam();

            // Leaving must do three things: clear the team data, close the window and zero the
            // role's TeamID.
            Assert.True(RunUntil(() => Global.Data.CurrentCopyTeamData == null && !show.isOpen() && Global.Data.roleData.TeamID == 0));
            Frames(10);
        }

        [Fact]
        public void AFriendAndAnEnemyDeletedLeaveTheListsAndNoOtherListTakesThem()
        {
            using (OtherPlayer rival = Rival())
            {
                Store store = m_World.Store;
                // The store is edited directly. Earlier Mira and Rival entries are removed first,
                // so a run after another adds no second copies.
                store.Change(store.Find(Global.Data.RoleID), r =>
                {
                    r.Friends.RemoveAll(f => f.RoleID == rival.Role.RoleID || f.Name == "Mira");
                    // Mira's role ID 990001 belongs to no connected player, so the list holds one
                    // entry of an absent role and one of a connected one.
                    r.Friends.Add(new Store.Friend { DbID = store.NewFriendDbID(), RoleID = 990001, Name = "Mira", Level = 8 });
                    r.Friends.Add(new Store.Friend { DbID = store.NewFriendDbID(), RoleID = rival.Role.RoleID, Name = "Rival", FriendType = 2 });
                });
                // Asks the server for the list again, so the store's edit reaches
                // Global.Data.FriendDataList.
                GameInstance.Game.SpriteGetFriends();
                // A count of exactly 2 means each name was listed once.
                Assert.True(RunUntil(() => Global.Data.FriendDataList != null && Global.Data.FriendDataList.Count(f => f.OtherRoleName == "Mira" || f.OtherRoleName == "Rival") == 2));

                // ToList takes the two entries first, so the loop does not walk FriendDataList
                // while the replies to the removals change it.
                foreach (FriendData gone in Global.Data.FriendDataList.Where(f => f.OtherRoleName == "Mira" || f.OtherRoleName == "Rival").ToList())
                {
                    GameInstance.Game.SpriteRemoveFriend(gone.DbID);
                }

                Assert.True(RunUntil(() => !Global.Data.FriendDataList.Any(f => f.OtherRoleName == "Mira" || f.OtherRoleName == "Rival")));
                // Reads the store too, so the removal is proved on the server and not only in the
                // client's list.
                Assert.DoesNotContain(store.Read(store.Find(Global.Data.RoleID), r => r.Friends.ToList()), f => f.RoleID == rival.Role.RoleID);
            }
        }

        [Fact]
        public void ARoleBlockedSendsPrivateLinesThatNoLongerArrive()
        {
            using (OtherPlayer rival = Rival())
            {
                // Sends a private line from Rival to the client's role by name, Walker.
                System.Action<string> say = text => rival.Send(TCPGameServerCmds.CMD_SPR_SENDCHAT, DataHelperEx.ObjectToBytes(new ChatMsgData { ChatIndex = (int)ENUM_ChatChannel.Private, ToRoleName = "Walker", Content = text }));
                // The private channel may already hold lines from earlier tests, so counts are
                // compared against this starting value.
                int before = ChatManager.GetInstance().GetMsgCount(ENUM_ChatChannel.Private);
                say("one");
                Assert.True(RunUntil(() => ChatManager.GetInstance().GetMsgCount(ENUM_ChatChannel.Private) == before + 1));
                // Takes the chat message Rival receives for "one", so the later read gets the
                // message for "two".
                rival.NextText(TCPGameServerCmds.CMD_SPR_CHAT);

                // Adds Rival by role ID with FriendType 1, the type this test treats as a block,
                // and waits for that entry to be listed.
                GameInstance.Game.SpriteAddFriendByID(0, rival.Role.RoleID, 1);
                Assert.True(RunUntil(() => Global.Data.FriendDataList.Any(f => f.OtherRoleID == rival.Role.RoleID && f.FriendType == 1)));
                say("two");

                // The content is the sixth field, so it is the last one kept when the text is
                // split at colons and the first six fields are joined back. Rival's own copy must
                // still end with ":two".
                Assert.EndsWith(":two", string.Join(":", rival.NextText(TCPGameServerCmds.CMD_SPR_CHAT).Split(':').Take(6)));
                Frames(20);
                // After twenty frames the count still holds only "one", so the client never took
                // "two".
                Assert.Equal(before + 1, ChatManager.GetInstance().GetMsgCount(ENUM_ChatChannel.Private));
                // Removes the block entry, so private lines from Rival arrive again in later
                // tests.
                GameInstance.Game.SpriteRemoveFriend(Global.Data.FriendDataList.First(f => f.OtherRoleID == rival.Role.RoleID).DbID);
                Assert.True(RunUntil(() => !Global.Data.FriendDataList.Any(f => f.OtherRoleID == rival.Role.RoleID)));
            }
        }

        [Fact]
        public void APrivateLineSentShowsAtOnceInTheTalkWithItsRole()
        {
            using (OtherPlayer rival = Rival())
            {
                // Opens a private talk with Rival through the play zone, with the client's own
                // zone, and not through the chat window's tabs.
                PlayZone.GetInstance().ShowPrivateChat(rival.Role.RoleID, "Rival", Global.Data.roleData.ZoneID);
                ChatUILogic chat = Window<ChatUILogic>(E_UIWindows_Type.E_UIWindows_ChatUI);
                Assert.True(RunUntil(() => chat.isOpen() && chat.isUILoadFinish));
                Type(chat, "BottonUI/TextContainer/Input", "to Rival");
                Click(chat, "BottonUI/TextContainer/Send_Button");

                // The sent line must be kept in the private list under Rival's role ID and drawn
                // as an html row in the open window.
                Assert.True(RunUntil(() => ChatManager.GetInstance().GetPrivateList(rival.Role.RoleID).Any(m => m.Content == "to Rival")));
                Assert.True(RunUntil(() => Widget(chat, "Panel/TextList").GetComponentsInChildren<NGUIHTML>().Any(h => h.html.Contains("to Rival"))));
                chat.Close();
            }
        }

        [Fact]
        public void TheGuildsLeaderGivesAPostPutsAMemberOutAndLeavingLastEndsTheGuild()
        {
            InGuild();
            using (OtherPlayer rival = Rival())
            {
                int bhid = Global.Data.roleData.Faction;
                // The apply text is the applicant's role ID, the guild ID and the guild's name,
                // colon-joined; the reply is read only to wait for it.
                rival.Send(TCPGameServerCmds.CMD_SPR_APPLYTOBHMEMBER, string.Join(":", rival.Role.RoleID, bhid, "Walkers"));
                rival.NextText(TCPGameServerCmds.CMD_SPR_APPLYTOBHMEMBER);
                FightTeamManagerLogic members = Open<FightTeamManagerLogic>(E_UIWindows_Type.E_UIWindows_FightTeamManager);
                // Counts only rows active in the hierarchy, so rows that exist but are hidden do
                // not count; two rows are the leader and Rival.
                System.Func<int> rows = () => members.aTmUIPanel.GetComponentsInChildren<FightTeamManagerItem>().Count(i => i.gameObject.activeInHierarchy);
                Assert.True(RunUntil(() => rows() == 2));

                GameInstance.Game.SpriteUpdateBHMemberZhiWu(bhid, rival.Role.RoleID, 2);
                // Rival is told the change as role ID, guild ID and the new post, 2.
                Assert.Equal(string.Join(":", rival.Role.RoleID, bhid, 2), rival.NextText(TCPGameServerCmds.CMD_SPR_CHGBHZHIWU));
                GameInstance.Game.SpriteRemoveBHMember(bhid, rival.Role.RoleID, "Rival");

                Assert.True(RunUntil(() => rows() == 1));
                // After being put out, Rival is told its guild is cleared: its role ID followed by
                // zeros and an empty name.
                Assert.Equal(rival.Role.RoleID + ":0::0", rival.NextText(TCPGameServerCmds.CMD_SPR_CHGBANGHUIINFO));
                members.Close();
                // Walker is then the only member, so leaving ends the guild: Faction becomes 0 and
                // the store's guild list drops its ID.
                GameInstance.Game.SpriteQuitFromBangHui(bhid);
                Assert.True(RunUntil(() => Global.Data.roleData.Faction == 0));
                Assert.DoesNotContain(m_World.Store.ChangeSocial(world => world.Guilds.ToList()), g => g.ID == bhid);
            }
        }

        [Fact]
        public void TheGuildShopListsItsOffersAndSellsToAMember()
        {
            InGuild();
            // The client takes its guild's level (RoleData.ZhanMengLevel) as the game begins: the role begins again.
            Click(global::Game.Tests.Sessions.SessionTests.OpenSettings(), "PnlGame/Profile/BtnJueSe");
            Click(global::Game.Tests.Sessions.SessionTests.Opened<SelectRoleUILogic>(E_UIWindows_Type.E_UIWindows_SelectRoleUI), "RightObj/EnterGame_Button");
            Assert.True(RunUntil(() => Global.Data.PlayGame && Global.Data.GameScene.Leader != null && Global.Data.roleData.ZhanMengLevel == 1));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, true);
            GameStoreBaseUILogic shop = Window<GameStoreBaseUILogic>(E_UIWindows_Type.E_UIWindow_BaseStore);
            Assert.True(RunUntil(() => shop.isOpen() && shop.isUILoadFinish));
            // Picks shop type 600; the wait needs both the store data of that type and an icon for
            // goods 3001 to be shown.
            shop.SetStore(600);
            Assert.True(RunUntil(() => GameStore.instance.storeData != null && GameStore.instance.storeData.nShopType == 600 && Icon(shop, 3001) != null));
            int held = Held(3001);
            long money = Global.Data.roleData.Money1;

            TipButton(Icon(shop, 3001), "Goumai");

            // The purchase must add one 3001 and take 100 Money1, no more and no less.
            Assert.True(RunUntil(() => Held(3001) == held + 1 && Global.Data.roleData.Money1 == money - 100));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, false);
        }

        [Fact]
        public void TheCombatPowerRankListsTheRolesAndTheWingRankOnlyThoseWithAWing()
        {
            using (OtherPlayer rival = Rival())
            {
                // Rival's stored WingID is set to 2, so the wing list has a value to show for it.
                m_World.Store.Change(rival.Role, r => r.Growth.WingID = 2);
                // Clears the cached fetch time, so the next request for the combat power list goes
                // to the server.
                ITopListUI._lastRankDataTime[(int)ITopListUI.RankType.ZhanLi] = 0;
                ITopListUI.instance.GetRankListByType(ITopListUI.RankType.ZhanLi);
                // Any place above zero shows the client found its own role in the list.
                Assert.True(RunUntil(() => ITopListUI.instance.GetSelfRankNum(ITopListUI.RankType.ZhanLi) > 0));

                rival.Send(TCPGameServerCmds.CMD_SPR_GETPAIHANG, rival.Role.RoleID + ":" + (int)ITopListUI.RankType.ChiBang);
                PaiHangData wings = rival.NextProto<PaiHangData>(TCPGameServerCmds.CMD_SPR_GETPAIHANG);
                // Only Rival has a wing, so it is the sole entry, with its WingID 2 as the value.
                Assert.Equal(new[] { "Rival:2" }, wings.PaiHangList.Select(i => i.RoleName + ":" + i.Val1).ToArray());
                rival.Send(TCPGameServerCmds.CMD_SPR_GETPAIHANG, rival.Role.RoleID + ":" + (int)ITopListUI.RankType.Kill);
                // A list with no entries comes back with PaiHangList null rather than empty.
                Assert.Null(rival.NextProto<PaiHangData>(TCPGameServerCmds.CMD_SPR_GETPAIHANG).PaiHangList);
            }
        }

        [Fact]
        public void AnEmoticonAndAGoodsLinkGoOutInALineAndTheEmoticonShowsAsItsImage()
        {
            using (OtherPlayer rival = Rival())
            {
                ChatUILogic chat = Open<ChatUILogic>(E_UIWindows_Type.E_UIWindows_ChatUI);
                // Exactly three emoticon entries are expected to be loaded from config.
                Assert.Equal(3, ConfigVO<ChatBiaoQingVO>.Instance.GetData().Count);
                // Picking goods from the bag puts the link "[3001]" into the input, which the next
                // line checks.
                chat.ProcessClickGoods(Global.Data.roleData.GoodsDataList.First(g => g.GoodsID == 3001));
                UIInput input = Widget(chat, "BottonUI/TextContainer/Input").GetComponent<UIInput>();
                Assert.Equal("[3001]", input.value);
                input.value += "#01";
                // The world tab is chosen before sending, so the line goes out on a channel Rival
                // receives.
                Click(chat, "ButtonOBJ/ShiJie_Button");
                Click(chat, "BottonUI/TextContainer/Send_Button");

                // The sixth colon-separated field of Rival's message is the line's content.
                string content = rival.NextText(TCPGameServerCmds.CMD_SPR_CHAT).Split(':')[5];
                Assert.EndsWith("#01", content);
                // The link goes out holding the full-width brace rather than as typed, while "#01"
                // stays as text; only the client turns it into an image, which is checked
                // directly.
                Assert.Contains("｛", content);
                Assert.Equal("<img src='bq01'>", ChatSymbolConfig.Singleton.FormatToHtml("#01"));
                chat.Close();
            }
        }

        [Fact]
        public void TheFriendsMenuOpensAgainWithItsOwnItems()
        {
            using (OtherPlayer rival = Rival())
            {
                // Adds Rival by name as type 0, the type the menu test expects.
                GameInstance.Game.SpriteAddFriend(0, "Rival", 0);
                Assert.True(RunUntil(() => Global.Data.FriendDataList != null && Global.Data.FriendDataList.Any(f => f.OtherRoleName == "Rival" && f.FriendType == 0)));
                FriendsUI_FriendsLogic friends = Open<FriendsUI_FriendsLogic>(E_UIWindows_Type.E_UIWindows_FriendUIFriends);
                // Opens the menu three times; it must hold four items each time, so reopening adds
                // no items to those already there.
                for (int i = 0; i < 3; i++)
                {
                    Transform row = Widget(friends, "FriendsPartPage/ScrollView/ItemGrid").transform.Cast<Transform>().First(t => t.gameObject.activeSelf);
                    Touch(row);
                    // Single fails if no menu or more than one menu is active.
                    GTxtFrindMenuPart menu = friends.aTmUIPanel.GetComponentsInChildren<GTxtFrindMenuPart>().Single(m => m.gameObject.activeInHierarchy);
                    Assert.Equal(4, menu.ItemCount);
                }
                friends.Close();
            }
        }
    }
}
