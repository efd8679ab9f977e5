using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Copies.CopiesTests;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    public partial class UnjoinedTests
    {
        // The holy tower's floor 1 entered from its window: its info window counts down the copy's ten minutes from
        // the copy's begin info; asked again once the floor's monster is killed, the floor is done and the window
        // counts down to the next floor.
        [Fact]
        public void ATowerFloorsInfoWindowShowsTheCopysBeginInfo()
        {
            Open<ShengTianTaUILogic>(E_UIWindows_Type.E_UIWindows_ShengTianTa);
            Assert.True(RunUntil(() => Shown("ActivityPanel/Grid/1|82001") != null));
            Press("ActivityPanel/BtnTeamList");
            Assert.True(RunUntil(() => OnMap(46001)));

            Open<ShengTianTaInfoUILogic>(E_UIWindows_Type.E_UIWindows_ShengTianTaInfo);
            Assert.True(RunUntil(() => Text("LblTimeTic").Contains("[7ae47a]09:5")));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShengTianTaInfo, false);
            KillTheCopysMonster();
            Open<ShengTianTaInfoUILogic>(E_UIWindows_Type.E_UIWindows_ShengTianTaInfo);
            Assert.True(RunUntil(() => Text("LblTimeTic").Contains("[7ae47a]00:0")));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShengTianTaInfo, false);
            Assert.True(RunUntil(() => OnMap(1), 30));
        }
    }
}
