using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.Start;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Login
{
    // Role creation refuses an empty name with the game's hint, before anything goes to the server.
    public class CreateRoleNameTests
    {
        [Fact]
        public void AnEmptyNameIsRefusedWithTheHintAndNotSent()
        {
            GameStart.Start();
            Super.HideNetWaiting();
            // As the role manager opens it for a first role.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_CreateRoleUI, true, false, true, true);
            CreateRoleUILogic create = Window<CreateRoleUILogic>(E_UIWindows_Type.E_UIWindows_CreateRoleUI);
            Assert.True(RunUntil(() => create.isOpen() && create.isUILoadFinish));
            try
            {
                Type(create, "NameInput", string.Empty);
                Click(create, "BtnCreate");
                Assert.True(RunUntil(() => MsgBoxUILogic.CurrentInstance != null));
                Assert.Equal(Localization.Get("STR_RoleManager_RoleNameError3"), MsgBoxUILogic.CurrentInstance.Message);
                // A creation sent waits on the net; none was.
                Assert.False(Super.IsNetWaiting);
            }
            finally
            {
                if (MsgBoxUILogic.CurrentInstance != null)
                {
                    MsgBoxUILogic.CurrentInstance.Close();
                }
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_CreateRoleUI, false, false, true, true);
            }
        }
    }
}
