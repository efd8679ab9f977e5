using AldaRix.GameEngine.Logic;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Sessions
{
    public partial class SessionTests
    {
        // The function grid's red points after a switch of role: the grid, closed as the world is left, clears its
        // handlers (a null handler), so a red point told then (the mount's, 20014) reaches no closed grid.
        [Fact]
        public void TheGridClosedBySwitchingTheRoleTakesNoRedPoint()
        {
            m_World.EnterWorld();
            Click(OpenSettings(), "PnlGame/Profile/BtnJueSe");

            bool active = ActivityTipManager.IsActive(20014);
            ActivityTipManager.SetActivityTipItemActive(20014, !active);
            ActivityTipManager.SetActivityTipItemActive(20014, active);
            EnterAgainFromTheRoleSelection();
        }
    }
}
