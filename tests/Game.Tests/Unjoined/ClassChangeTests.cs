using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.World;
using ServerStandIn;
using Xunit;
using static Game.Tests.Copies.CopiesTests;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    // The class change, which ends the game's session (back to the login): in a world of its own.
    public class ClassChangeTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public ClassChangeTests(InWorld world)
        {
            m_World = world;
            world.Seed = new Seed { Level = 60, UserMoney = 10, Goods = { new Seed.SeedGoods { GoodsID = 3001, GCount = 2 } } };
            world.EnterWorld();
        }

        // Occupation 1 chosen and confirmed in the class change window: the stand-in takes the stone's goods (3001 x2)
        // and changes the class; the window tells it and the game goes back to the login. A second change is refused
        // till ChangeOccupationLimitTime has passed.
        [Fact]
        public void TheClassChangeWindowChangesTheRolesClass()
        {
            Store.Role role = m_World.Store.Find(Global.Data.RoleID);
            Open<OccupationChangeUILogic>(E_UIWindows_Type.E_UIWindows_Change_Occupation);
            Press("Grid/1");
            Press("ButtonConfirm");
            Press("HelpPanel/BtnConfirm/BtnOccupactionChange");
            Assert.True(RunUntil(() => Shown("Msgbox/Context") != null && Text("Msgbox/Context") == "STR_GONGXINIZHIYEBIAN410"));
            Assert.Equal(1, role.Occupation);
            Assert.DoesNotContain(role.Goods, g => g.GoodsID == 3001);
            Assert.Equal(ServerStandIn.Fight.FirstSkills(1).First(), role.Skills.First().SkillID);
            Assert.True(role.Answers.ClassChangedAt > 0);
            Press("Msgbox/BtnOk");
            LoginLogic login = Window<LoginLogic>(E_UIWindows_Type.E_UIWindows_LoginUI);
            Assert.True(RunUntil(() => login.isOpen() && login.isUILoadFinish));
        }
    }
}
