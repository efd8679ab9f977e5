using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.World;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Sessions
{
    // Switching the account from the world (a class of its own: the world is left for another account's role list).
    public class AccountSwitchTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public AccountSwitchTests(InWorld world)
        {
            m_World = world;
        }

        [Fact]
        public void TheSettingsAccountButtonGoesBackToTheLoginWhereAnotherAccountSignsInToItsOwnRoleList()
        {
            m_World.EnterWorld();
            Click(SessionTests.OpenSettings(), "PnlGame/Profile/BtnLieBiao");
            // The login window looked up again at each touch: the return can make it anew some frames later.
            Func<LoginLogic> login = () => SessionTests.Opened<LoginLogic>(E_UIWindows_Type.E_UIWindows_LoginUI);

            Click(login(), "LoginUI/ChangeID_Button");
            Msdk.WGPlatformUnity.openId = "rover";
            if (!Widget(login(), "LoginUI/FuWuTiaoKuanRuKou/TongYi").GetComponent<UIToggle>().value)
            {
                Click(login(), "LoginUI/FuWuTiaoKuanRuKou/TongYi");
            }
            Click(login(), "LoginUI/PlatformUserLogin/Login_Button");

            // The platform's sign-in is asked again, and the login server gets the other account.
            Assert.True(RunUntil(() => m_World.Store.UidOfKnown("rover") != null && Global.RootParams["uid"] == m_World.Store.UidOfKnown("rover") && Window<LoginLogic>(E_UIWindows_Type.E_UIWindows_LoginUI)?.CurServerInfo != null));
            Click(login(), "LoginUI/PlatformUserLogin/Login_Button");
            // Its own role list holds none: the role creation opens.
            SessionTests.Opened<CreateRoleUILogic>(E_UIWindows_Type.E_UIWindows_CreateRoleUI);
            Assert.Equal(m_World.Store.UidOfKnown("rover"), GameInstance.Game.CurrentSession.UserID);
        }
    }
}
