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
        /// The box shown while the second password waits to be verified.
        /// </summary>
        private static MsgBoxUILogic m_VerifySecondPasswordBox;

        /// <summary>
        /// No window type takes the second password, so the role selection shows the second-password
        /// message it shows when the server asks for the password (SelectRoleUILogic.RemoveRole);
        /// a verified password closes it.
        /// </summary>
        public static void ShowVerifySecondPasswordWindow(int roleID)
        {
            CloseVerifySecondPasswordWindow();
            m_VerifySecondPasswordBox = TMUITool.MessageBoxStyle1(Localization.Get("STR_RoleManager_ErJiMiMa"), null, false);
        }

        public static void CloseVerifySecondPasswordWindow()
        {
            if (m_VerifySecondPasswordBox != null)
            {
                m_VerifySecondPasswordBox.Close();
                m_VerifySecondPasswordBox = null;
            }
        }

        public static void OnGameServerLoginSuccess()
        {
            ConnectToGameServerFailed = false;
            HideNetWaiting();
            ShowRoleManager(MainWindowRoot);
        }
    }
}
