/*
 * Checks that the auto-fight settings in Global.Data.AutoFightData come back from a save and a
 * load keyed by the session's role, and that a role with nothing saved does not get another role's
 * values. The test swaps the shared session role and settings, saves, blanks, loads and compares,
 * then puts both shared values back.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using Xunit;

namespace Game.Tests.Game
{
    // The auto-fight settings the setting windows save per role and the role manager loads on entering the game.
    public class AutoFightSettingsTests
    {
        [Fact]
        public void LoadGivesBackWhatSaveStoredForThatRole()
        {
            RoleData old = GameInstance.Game.CurrentSession.roleData;
            LocalAutoFightData oldSettings = Global.Data.AutoFightData;
            // RoleID 7001 decides under which role the save and the first load work; 7002 below
            // must not see its values.
            GameInstance.Game.CurrentSession.roleData = new RoleData { RoleID = 7001 };
            Global.Data.AutoFightData = new LocalAutoFightData
            {
                FightRadius = 9, MaxFightSecs = 3600, AutoGetEquips = true, AutoGetMoney = 123456789012, LifeLessThanX = 35,
                Multi = 2, AutoPickThingFlags = "1023", SkillID = 10105, TuJianSuiPian = true, Color_Lan = true, Color_Hong = true,
            };
            Global.SaveAutoFightSettings();

            // Blanked before the load, so each value asserted can only come from what the save
            // stored.
            Global.Data.AutoFightData = new LocalAutoFightData();
            Global.LoadAutoFightSettings();
            LocalAutoFightData loaded = Global.Data.AutoFightData;
            Assert.Equal(9, loaded.FightRadius);
            Assert.Equal(3600, loaded.MaxFightSecs);
            Assert.True(loaded.AutoGetEquips);
            // 123456789012 is past the int range, so this checks that the long comes back whole.
            Assert.Equal(123456789012, loaded.AutoGetMoney);
            Assert.Equal(35, loaded.LifeLessThanX);
            Assert.Equal(2, loaded.Multi);
            Assert.Equal("1023", loaded.AutoPickThingFlags);
            Assert.Equal(10105, loaded.SkillID);
            Assert.True(loaded.TuJianSuiPian);
            Assert.True(loaded.Color_Lan);
            Assert.False(loaded.Color_Zi);
            Assert.True(loaded.Color_Hong);

            // Another role that never saved starts from the hang-up window's first settings: its widest fight radius,
            // every kind of goods picked up.
            GameInstance.Game.CurrentSession.roleData = new RoleData { RoleID = 7002 };
            // FightRadius 4 is not the default, so the check below passes only if the load
            // replaces it.
            Global.Data.AutoFightData = new LocalAutoFightData { FightRadius = 4 };
            Global.LoadAutoFightSettings();
            Assert.Equal(SystemGuaJiUILogic.FightRadiu2, Global.Data.AutoFightData.FightRadius);
            Assert.True(Global.Data.AutoFightData.AutoPickUp);
            Assert.True(Global.Data.AutoFightData.Color_Hong);

            // Put back so that later tests see the session role and settings they had.
            GameInstance.Game.CurrentSession.roleData = old;
            Global.Data.AutoFightData = oldSettings;
        }
    }
}
