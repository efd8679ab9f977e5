/*
 * Seeds the store with a rival role and two guilds signed up for the current battle week, the role
 * leading one of them. It then opens the guild battle info window and touches its background to
 * reach the live ranks window. It checks that each side's first rank row shows the expected role
 * name, then closes both windows and takes the guilds and the role's guild ID back out of the
 * store.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using ServerStandIn;
using Xunit;
using static Game.Tests.Copies.CopiesTests;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    public partial class UnjoinedTests
    {
        // The guild battle's info touched: the live ranks window (1141) opens with the sides the stand-in tells, the
        // role's guild (signed up for this week's battle) blue, the other guild signed up red.
        [Fact]
        public void TheGuildBattlesLiveInfoOpensTheLiveRanks()
        {
            Store.Role rival = m_World.Store.Add(new Store.Role { Name = "Redcap", ZoneID = Role.ZoneID, Level = 60 });
            int seconds;
            // Both guilds carry this same week key, so both count as signed up for the battle
            // being shown.
            string week = GuildArea.BattleWeek(out seconds);
            m_World.Store.ChangeSocial(world =>
            {
                world.Guilds.Add(new Guild { ID = 901, Name = "Blues", LeaderID = Role.RoleID, Members = { Role.RoleID }, BattleWeek = week });
                world.Guilds.Add(new Guild { ID = 902, Name = "Reds", LeaderID = rival.RoleID, Members = { rival.RoleID }, BattleWeek = week });
                Role.Social.GuildID = 901;
                // ChangeSocial needs a result; the value is not used.
                return 0;
            });
            Open<FightTeamPKInfoLogic>(E_UIWindows_Type.E_UIWindows_FightTeamPKInfoUI);
            Press("InfoPanel/bgInfor");
            FightTeamRealPKInfoLogic ranks = Window<FightTeamRealPKInfoLogic>(E_UIWindows_Type.E_UIWindows_FightTeamRealPkInfoUI);
            Assert.True(RunUntil(() => ranks.isOpen() && Shown("MyRankGrid/RankItem/NameLabel") != null && Shown("EnemyRankGrid/RankItem/NameLabel") != null));
            Assert.Equal("Walker", Text("MyRankGrid/RankItem/NameLabel"));
            Assert.Equal("Redcap", Text("EnemyRankGrid/RankItem/NameLabel"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamRealPkInfoUI, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamPKInfoUI, false);
            m_World.Store.ChangeSocial(world => world.Guilds.RemoveAll(g => g.ID == 901 || g.ID == 902));
            m_World.Store.Change(Role, r => r.Social.GuildID = 0);
        }
    }
}
