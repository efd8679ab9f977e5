using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The ranks of the arena as the seed gives them: the rivals 1-7 in order (Gale 7), the role 8; no reports.
        private void ResetArena()
        {
            string[] rivals = { "Aris", "Brann", "Cora", "Doran", "Elin", "Fenn", "Gale" };
            m_World.Store.Change(Role, r =>
            {
                for (int i = 0; i < rivals.Length; i++)
                {
                    ServerStandIn.Store.Role rival = m_World.Store.FindByName(r.ZoneID, rivals[i]);
                    rival.Copies.ArenaRank = i + 1;
                    rival.Copies.ArenaReports.Clear();
                }
                r.Copies.ArenaRank = 8;
                r.Copies.ArenaReports.Clear();
                r.Copies.ArenaChallenges = 0;
            });
        }

        // Frames at the game's own rate while the servers' fight runs its seconds in real time: frames run as fast as
        // they go would pass the ping's time of the game first and drop the connection.
        private static bool RunRealTime(System.Func<bool> condition, int seconds)
        {
            return RunUntil(() =>
            {
                System.Threading.Thread.Sleep(33);
                return condition();
            }, seconds);
        }

        // The arena lists the store's roles about the role's rank: rank 8, Gale at 7 beside it. Challenging Gale
        // (level 8, under the role's 10) carries the role to the arena's map, where Gale stands, and opens the fight's
        // window with both; the fight's end swaps the ranks and keeps the report, which the report window lists, and
        // the fight window's leave takes the role back.
        [Fact]
        public void AChallengeIsFoughtOnTheArenaMapAndItsEndSwapsTheRanksAndKeepsTheReport()
        {
            ResetArena();
            JingJiChangLogic arena = Open<JingJiChangLogic>(E_UIWindows_Type.E_UIWindow_JingJiChang);
            Assert.True(RunUntil(() => Shown("Item_1_Name") != null && Text("Item_1_Name") == "Gale"));
            Assert.Equal("8", Text("MyRankLabel"));

            Press("Item_1_Btn");

            JingJiChangInfoLogic fight = Window<JingJiChangInfoLogic>(E_UIWindows_Type.E_UIWindows_JingJiChangInfo);
            Assert.True(RunUntil(() => OnMap(45500) && fight.isOpen() && Shown("nameLb2") != null));
            Assert.Equal("Gale", Text("nameLb2"));
            Assert.Equal(1, Role.Copies.ArenaChallenges);
            Assert.True(RunRealTime(() => Role.Copies.ArenaRank == 7, 30));
            Assert.Equal(8, m_World.Store.FindByName(Role.ZoneID, "Gale").Copies.ArenaRank);
            Press("Btn_Leave");
            Assert.True(RunUntil(() => Shown("Msgbox/BtnOk") != null));
            Press("Msgbox/BtnOk");
            Assert.True(RunUntil(() => OnMap(1), 30));

            Open<JingJiChangLogic>(E_UIWindows_Type.E_UIWindow_JingJiChang);
            Assert.True(RunUntil(() => Shown("MyRankLabel") != null && Text("MyRankLabel") == "7"));
            Press("ZhanBao");
            Assert.True(RunUntil(() => Shown("GridList") != null && Shown("GridList").GetComponentsInChildren<UILabel>().Any(l => l.text.Contains("Gale"))));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingJiChangReport, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingJiChang, false);
        }

        // A rival of a higher level than the challenger wins: the ranks stay, the challenger keeps a lost challenge
        // and the rival a defence won.
        [Fact]
        public void AChallengeOfAHigherLevelRivalIsLostAndTheRanksStay()
        {
            ResetArena();
            ServerStandIn.Store.Role fenn = m_World.Store.FindByName(Role.ZoneID, "Fenn");
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE, string.Join(":", Global.Data.RoleID, fenn.RoleID, 6, 0));
            Assert.True(RunUntil(() => OnMap(45500)));
            Assert.True(RunRealTime(() => Role.Copies.ArenaReports.Count == 1, 30));

            Assert.Equal(8, Role.Copies.ArenaRank);
            Assert.Equal(6, fenn.Copies.ArenaRank);
            Assert.Equal((int)JingJiChallengeInfoData.Type.Fail, Role.Copies.ArenaReports[0].Type);
            Assert.Equal((int)JingJiChallengeInfoData.Type.BeChallenge, fenn.Copies.ArenaReports[0].Type);
            Assert.Equal(Role.Name, fenn.Copies.ArenaReports[0].Name);
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            Assert.True(RunUntil(() => OnMap(1), 30));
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
