using AldaRix.GameEngine;
using AldaRix.UIEngine;

namespace AldaRix.GameFramework.Logic
{
    public static partial class Super
    {
        public static void ShowRoleManager(SpriteSL root)
        {
            if (root != null)
            {
                MainWindowRoot = root;
            }
            RoleManagerUILogic roleManager = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RoleManagerUI) as RoleManagerUILogic;
            if (roleManager != null)
            {
                roleManager.root = MainWindowRoot;
            }
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_RoleManagerUI, true, true);
        }

        /// <summary>
        /// No window type exists for verifying the second password, so the role selection can
        /// only log that it is missing.
        /// </summary>
        public static void ShowVerifySecondPasswordWindow(int roleID)
        {
            MUDebug.LogError("[Super]+[ShowVerifySecondPasswordWindow] no second password verify window, roleID = " + roleID);
        }

        public static void CloseVerifySecondPasswordWindow()
        {
        }

        public static void OnGameServerLoginSuccess()
        {
            ConnectToGameServerFailed = false;
            HideNetWaiting();
            ShowRoleManager(MainWindowRoot);
        }
    }
}
