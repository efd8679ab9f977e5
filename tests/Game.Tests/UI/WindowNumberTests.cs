using AldaRix.UIEngine;
using Game.Tests.Start;
using Xunit;

namespace Game.Tests.UI
{
    // TMUITool's title and tab tables key windows by number: 12 is the role system's attributes tab
    // under the role title, 218 its bag tab; the login window is in neither table.
    public class WindowNumberTests
    {
        [Fact]
        public void TitleAndTabTablesNameTheWindowsTheirTextsMean()
        {
            // The tables are built at TMUITool's first use, reading the tab titles from the player's assets.
            GameStart.Start();
            Assert.Equal("biaotizi_juese", TMUITool.GetBtnIconName(E_UIWindows_Type.E_UIWindows_RoleUI));
            Assert.Equal("beibao", TMUITool.GetBtnIconName(E_UIWindows_Type.E_UIWindows_BeiBao));
            Assert.Equal(TMUITool.E_System_Type.E_Role_System, TMUITool.GetSystemByWindowType(E_UIWindows_Type.E_UIWindows_RoleUI));
            Assert.Equal(TMUITool.E_System_Type.E_Role_System, TMUITool.GetSystemByWindowType(E_UIWindows_Type.E_UIWindows_BeiBao));

            Assert.False(TMUITool.GetWindowTypeIsNeedPublicUI(E_UIWindows_Type.E_UIWindows_LoginUI));
            Assert.Equal(TMUITool.E_System_Type.NONE, TMUITool.GetSystemByWindowType(E_UIWindows_Type.E_UIWindows_LoginUI));
        }
    }
}
