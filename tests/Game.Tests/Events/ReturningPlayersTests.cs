using System.Linq;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using Server.Data;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Events
{
    public partial class EventsTests
    {
        // The returning players' login awards, opened with their activity tab of the server's list as the returning
        // players' container passes it: the activity's awards show with the role's state, and the award its login
        // days reach is claimed into the bag and ticked.
        [Fact]
        public void AReturningPlayersLoginAwardReachedIsClaimedIntoTheBag()
        {
            MActivityTabItem tab = null;
            Assert.True(RunUntil(() => (tab = ActivityTabData.GetDataByID(1)) != null));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HuiGuiZhuanShuActivityLogin, true, false, true, true, tab);
            HuiGuiZhuanShuActivityLoginUILogic login = Window<HuiGuiZhuanShuActivityLoginUILogic>(E_UIWindows_Type.E_UIWindows_HuiGuiZhuanShuActivityLogin);
            TMButton claim = null;
            Assert.True(RunUntil(() => (claim = login.aTmUIPanel.GetComponentsInChildren<TMButton>().FirstOrDefault(b => b.name == "BtnGet" && b.isEnabled)) != null));
            Assert.Equal(3, login.aTmUIPanel.GetComponentsInChildren<TMButton>().Count(b => b.name == "BtnGet"));
            int held = Held(2001);

            Touch(claim);

            Assert.True(RunUntil(() => Held(2001) == held + 4 && Named(login, "Gou") != null));
            Assert.Contains("1:1", Role.Events.ActivityClaims);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HuiGuiZhuanShuActivityLogin, false);
        }
    }
}
