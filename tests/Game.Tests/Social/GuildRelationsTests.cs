using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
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
    // The guild house's guild list, a war declared and an alliance asked and dissolved from it.
    public partial class SocialTests
    {
        // Walker leads its guild and Rival leads Rivals, no relation between them; the house's enemy button opens the
        // guild list, which shows Rivals (the list's answer joined), and Rivals' row is picked for the test. Rivals
        // ends after it, as the other tests know Rival in no guild.
        private void WithRivalsPicked(System.Action<OtherPlayer, FightTeamListUILogic> test)
        {
            using (OtherPlayer rival = Rival())
            {
                FightTeamListUILogic list = RivalsPicked(rival);
                try
                {
                    test(rival, list);
                }
                finally
                {
                    list.Close();
                    m_World.Store.ChangeSocial(world =>
                    {
                        world.Relations.Clear();
                        world.Guilds.RemoveAll(g => g.ID == rival.Role.Social.GuildID);
                        rival.Role.Social.GuildID = 0;
                        rival.Role.Social.ZhiWu = 0;
                        return world;
                    });
                    Global.Data.ClearBangHuiRelationData();
                }
            }
        }

        private FightTeamListUILogic RivalsPicked(OtherPlayer rival)
        {
            InGuild();
            m_World.Store.ChangeSocial(world =>
            {
                ServerStandIn.Guild made = new ServerStandIn.Guild { ID = world.NextGuildID++, Name = "Rivals", LeaderID = rival.Role.RoleID };
                made.Members.Add(rival.Role.RoleID);
                world.Guilds.Add(made);
                rival.Role.Social.GuildID = made.ID;
                rival.Role.Social.ZhiWu = 1;
                return made;
            });
            Global.Data.OtherRoles[rival.Role.RoleID].Faction = rival.Role.Social.GuildID;
            FightTeamHouseEventLogic house = Open<FightTeamHouseEventLogic>(E_UIWindows_Type.E_UIWindows_FightTeamHouse);
            Assert.True(RunUntil(() => Named(house, "EnemyDetailBtn") != null));
            Touch(Named(house, "EnemyDetailBtn"));
            FightTeamListUILogic list = Window<FightTeamListUILogic>(E_UIWindows_Type.E_UIWindow_FightTeamListUI);
            Assert.True(RunUntil(() => list.isOpen() && list.aTmUIPanel.GetComponentsInChildren<UILabel>().Any(l => l.text == "Rivals" && l.gameObject.activeInHierarchy)));
            Touch(list.aTmUIPanel.GetComponentsInChildren<UILabel>().First(l => l.text == "Rivals").GetComponentInParent<FightTeamCreateItem>().transform);
            return list;
        }

        private static void Press(SelroRel window, string name, string asked)
        {
            Assert.True(RunUntil(() => Named(window, name) != null));
            Touch(Named(window, name));
            Assert.True(RunUntil(() => MsgBoxUILogic.CurrentInstance != null && MsgBoxUILogic.CurrentInstance.isUILoadFinish && MsgBoxUILogic.CurrentInstance.Message.Contains(asked)));
            Click(MsgBoxUILogic.CurrentInstance, "BtnOk");
        }

        // A war declared on Rivals is told back: the relation kept, the house's feed row and Rival's mark.
        [Fact]
        public void TheGuildListShowsTheOtherGuildAndAWarDeclaredOnIt()
        {
            WithRivalsPicked((rival, list) =>
            {
                Press(list, "StartWarBtn", "STR_SHIFOUDUIKAIQIXUAN278");

                Assert.True(RunUntil(() => Global.Data.GetBangHuiRelationShip(rival.Role.Social.GuildID, rival.Role.ZoneID) == BangHuiRelationShip.Declare));
                Assert.Equal(BloodColorStyle.Enemy, ObjectsManager.FindSprite(rival.Role.RoleID).BloodColor);
                FightTeamHouseEventLogic house = Window<FightTeamHouseEventLogic>(E_UIWindows_Type.E_UIWindows_FightTeamHouse);
                Assert.Contains(house.aTmUIPanel.GetComponentsInChildren<UILabel>(true), l => l.text.Contains("STR_WOFANGZHANMENGYIXIANG262"));
            });
        }

        // An alliance asked with Rivals is made, the list's row offers its dissolving, which ends it (the feed's row).
        [Fact]
        public void AnAllianceAskedFromTheGuildListIsMadeAndDissolved()
        {
            WithRivalsPicked((rival, list) =>
            {
                Press(list, "BeLeague", "STR_SHIFOUDUIFAQIJIE272");
                Assert.True(RunUntil(() => Global.Data.GetBangHuiRelationShip(rival.Role.Social.GuildID, rival.Role.ZoneID) == BangHuiRelationShip.BHGX_JIEMENG));
                Press(list, "CancelLeague", "STR_QUEDINGYAOYUJIECHU268");

                Assert.True(RunUntil(() => Global.Data.GetBangHuiRelationShip(rival.Role.Social.GuildID, rival.Role.ZoneID) == BangHuiRelationShip.BHGX_NONE));
                Assert.Empty(m_World.Store.ChangeSocial(world => world.Relations.ToList()));
                FightTeamHouseEventLogic house = Window<FightTeamHouseEventLogic>(E_UIWindows_Type.E_UIWindows_FightTeamHouse);
                Assert.Contains(house.aTmUIPanel.GetComponentsInChildren<UILabel>(true), l => l.text.Contains("STR_WOFANGZHANMENGYIYU265"));
            });
        }
    }
}
