using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Players;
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
            world.Seed = new Seed { Level = 60, UserMoney = 10, Goods = { new Seed.SeedGoods { GoodsID = 6613, GCount = 1 } } };
            world.EnterWorld();
        }

        // Occupation 4 chosen with its right side (FaMoRight, which turns the left off: one group in the view) and
        // confirmed in the class change window: the stand-in takes the stone (goods 6613), changes the class and keeps
        // side 2 as its magic way (MjsOccupat 1); the window tells it and the game goes back to the login. Another role
        // is refused its own class, a change within ChangeOccupationLimitTime of its last, and one it cannot pay for
        // (no stone, and none of its 20 diamonds).
        [Fact]
        public void TheClassChangeWindowChangesTheRolesClass()
        {
            using (OtherPlayer other = new OtherPlayer(m_World.Servers, "changer", "Changer", r => r.Seeded = true))
            {
                other.Send(TCPGameServerCmds.CMD_SPR_CHANGE_OCC, "0:1");
                Assert.Equal("-1:0", other.NextText(TCPGameServerCmds.CMD_SPR_CHANGE_OCC));
                other.Send(TCPGameServerCmds.CMD_SPR_CHANGE_OCC, "2:1");
                Assert.Equal("-3:2", other.NextText(TCPGameServerCmds.CMD_SPR_CHANGE_OCC));
                m_World.Store.Change(other.Role, r => r.Answers.ClassChangedAt = System.DateTime.Now.Ticks);
                other.Send(TCPGameServerCmds.CMD_SPR_CHANGE_OCC, "2:1");
                Assert.Equal("-2:2", other.NextText(TCPGameServerCmds.CMD_SPR_CHANGE_OCC));
                Assert.Equal(0, other.Role.Occupation);
            }
            Store.Role role = m_World.Store.Find(Global.Data.RoleID);
            Open<OccupationChangeUILogic>(E_UIWindows_Type.E_UIWindows_Change_Occupation);
            // The window's store, empty for this role, has come (the list a role before left is not this one's).
            Assert.True(RunUntil(() => Global.Data.occupationChangeBag != null && Global.Data.occupationChangeBag.Count == 0));
            Press("Grid/4");
            Press("Grid/4/MoJianOptions/FaMoRight");
            Assert.False(Shown("Grid/4/MoJianOptions/LiMoLeft").GetComponent<UIToggle>().value);
            Press("ButtonConfirm");
            Press("HelpPanel/BtnConfirm/BtnOccupactionChange");
            Assert.True(RunUntil(() => Shown("Msgbox/Context") != null && Text("Msgbox/Context") == "STR_GONGXINIZHIYEBIAN410"));
            Assert.Equal(4, role.Occupation);
            Assert.Equal(1, role.Answers.MjsOccupat);
            Assert.DoesNotContain(role.Goods, g => g.GoodsID == 6613);
            Assert.Equal(ServerStandIn.Fight.FirstSkills(4).First(), role.Skills.First().SkillID);
            Assert.True(role.Answers.ClassChangedAt > 0);
            Press("Msgbox/BtnOk");
            // Looked up at each frame: the return to the login can make the window anew.
            Assert.True(RunUntil(() => Window<LoginLogic>(E_UIWindows_Type.E_UIWindows_LoginUI) is LoginLogic login && login.isOpen() && login.isUILoadFinish));
        }
    }
}
