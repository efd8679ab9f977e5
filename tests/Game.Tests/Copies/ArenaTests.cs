using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The arena lists the store's roles about the role's rank: it takes part at rank 8, after the seed's seven
        // rivals, and sees Gale at rank 7 beside it; challenging Gale is taken (the fight's window opens) and counted.
        [Fact]
        public void TheArenaListsTheStoresRolesAndAChallengeIsTakenAndCounted()
        {
            m_World.Store.Change(Role, r => r.Copies.ArenaChallenges = 0);
            JingJiChangLogic arena = Open<JingJiChangLogic>(E_UIWindows_Type.E_UIWindow_JingJiChang);
            Assert.True(RunUntil(() => Shown("Item_1_Name") != null && Text("Item_1_Name") == "Gale"));
            Assert.Equal("8", Text("MyRankLabel"));

            Press("Item_1_Btn");

            JingJiChangInfoLogic fight = Window<JingJiChangInfoLogic>(E_UIWindows_Type.E_UIWindows_JingJiChangInfo);
            Assert.True(RunUntil(() => fight.isOpen()));
            Assert.Equal(1, Role.Copies.ArenaChallenges);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingJiChang, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingJiChangInfo, false);
        }

        // A challenge past the day's free ones, a paid one (none to buy) or of a role not at the rank asked is refused
        // and counts nothing.
        [Fact]
        public void AChallengePastTheFreeOnesPaidOrOfAMovedRankIsRefused()
        {
            int answer = 0;
            SocketConnectEventHandler take = (s, e) =>
            {
                if (e.CmdID == (int)TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE)
                {
                    answer = DataHelperEx.BytesToObject<int>(e.bytesData, 0, e.bytesData.Length);
                }
            };
            ServerStandIn.Store.Role gale = m_World.Store.FindByName(Role.ZoneID, "Gale");
            m_World.Store.Change(Role, r =>
            {
                r.Copies.ArenaDay = ServerStandIn.Copies.Today();
                r.Copies.ArenaChallenges = 5;
            });
            GameInstance.Game.SocketCommand += take;
            try
            {
                foreach (var asked in new[] { new { Rank = gale.Copies.ArenaRank, Type = 0, Answer = -3 }, new { Rank = gale.Copies.ArenaRank, Type = 1, Answer = -4 }, new { Rank = gale.Copies.ArenaRank + 1, Type = 0, Answer = -1 } })
                {
                    answer = 0;
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE, string.Join(":", Global.Data.RoleID, gale.RoleID, asked.Rank, asked.Type));
                    Assert.True(RunUntil(() => answer != 0));
                    Assert.Equal(asked.Answer, answer);
                }
            }
            finally
            {
                GameInstance.Game.SocketCommand -= take;
            }
            Assert.Equal(5, Role.Copies.ArenaChallenges);
        }
    }
}
