/*
 * Opens the login window in one of two modes through OpenLogin. OpenLogin records the root, hides
 * the network-waiting indicator, and sets the login type and reload flag on the login logic.
 */
using AldaRix.GameEngine;
using AldaRix.UIEngine;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        public static void ShowUserLogin(SpriteSL root)
        {
            OpenLogin(root, LoginLogic.LoginType.TM_Login, false);
        }

        public static void ShowPlatformUserLogin(SpriteSL root, bool isReLoad)
        {
            OpenLogin(root, LoginLogic.LoginType.PlatformUser_Login, isReLoad);
        }

        private static void OpenLogin(SpriteSL root, LoginLogic.LoginType loginType, bool isReLoad)
        {
            if (root != null)
            {
                // A null root keeps the current MainWindowRoot.
                MainWindowRoot = root;
            }
            HideNetWaiting();
            LoginLogic login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
            if (login == null)
            {
                return;
            }
            // These are set before the window is opened, so the mode is already in place when it
            // shows.
            login.m_GameLoginType = loginType;
            login.IsReLoad = isReLoad;
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_LoginUI, true, true);
        }
    }
}
