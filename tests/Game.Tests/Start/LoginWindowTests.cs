/*
 * Runs the game's start until the login window has loaded, then checks the view bound to it and
 * the terms dialog reached from it. Both tests begin with StartToLogin and then read children of
 * the panel it returns. They therefore rely on GameStart.RunUntil pumping frames until the window
 * both exists and has finished loading.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests.Start
{
    // The start opens the login window (the update window's InitGame, then the platform login) and binds its view.
    public class LoginWindowTests
    {
        /// <summary>
        /// Polls for the login window through GameStart.RunUntil. isUILoadFinish is required as
        /// well as a non-null instance because the tests read the panel's children at once. If the
        /// condition never holds, the assertion fails the test.
        /// </summary>
        private static LoginLogic StartToLogin()
        {
            LoginLogic login = null;
            Assert.True(GameStart.RunUntil(() =>
            {
                login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
                return login != null && login.isUILoadFinish;
            }));
            return login;
        }

        [Fact]
        public void TheStartOpensTheLoginWindowWithItsWidgetsBound()
        {
            LoginLogic login = StartToLogin();
            Assert.True(login.isOpen());
            Transform panel = login.aTmUIPanel.transform;
            // The panel must hang under the main game's stage, and MainLoginUI must be this
            // panel's own LoginUI child, so the view was bound to the copy that was loaded.
            Assert.Same(GameAppRoot.m_MainGame.NewStage.transform, panel.parent);
            Assert.Same(panel.Find("LoginUI").gameObject, login.MainLoginUI);

            // InitializeComponent wired the buttons; OnUILoadFinish wrote the labels and showed the platform sign-in.
            Assert.NotNull(panel.Find("LoginUI/PlatformUserLogin/Login_Button").GetComponent<TMButton>().MouseLeftButtonUp);
            Assert.NotNull(panel.Find("LoginUI/TecentLogin/TecentLoginBtns/iosParent/QQBtn").GetComponent<TMButton>().MouseLeftButtonUp);
            Assert.Equal(Localization.Get("STR_Common_StartGame"), panel.Find("LoginUI/PlatformUserLogin/Login_Button/Login_Lable").GetComponent<UILabel>().text);
            // The version label is only checked for non-empty text, so any version string passes.
            Assert.NotEmpty(panel.Find("TextVersion").GetComponent<UILabel>().text);
            // Which sign-in group must be active depends on Context.IsHaiwai; the other group is
            // not checked.
            Assert.True(panel.Find(Context.IsHaiwai ? "LoginUI/PlatformUserLogin" : "LoginUI/TecentLogin").gameObject.activeSelf);
        }
    

        [Fact]
        public void AcceptingTheTermsOnTheLoginWindowRecordsItAndTakesTheDialogAway()
        {
            LoginLogic login = StartToLogin();
            // The consent flag is kept per open ID under this key. Its old value is saved so it
            // can be put back at the end.
            string agreement = string.Format("{0}_GameLoginAgreement2", Msdk.WGPlatformUnity.openId);
            int agreed = PlayerPrefs.GetInt(agreement);
            // Cleared to 0 so that only accepting can make it 1.
            PlayerPrefs.SetInt(agreement, 0);
            GameObject entry = login.aTmUIPanel.transform.Find("LoginUI/FuWuTiaoKuanRuKou").gameObject;
            FuWuTiaoKuanQuestLogic.OpenFuWuTiaoKuanQuestDialog(entry);
            // One frame lets the dialog opened under the entry build before its QuestDialogRoot is
            // looked up.
            FrameLoop.RunFrame();
            Transform root = entry.transform.Find("QuestDialogRoot");
            FuWuTiaoKuanQuestLogic dialog = root.GetComponentInChildren<FuWuTiaoKuanQuestLogic>();

            // SendMessage calls OnClick on the yes button, as a click would.
            dialog.G_BtnYes.SendMessage("OnClick");
            FrameLoop.RunFrame();
            Assert.Equal(1, PlayerPrefs.GetInt(agreement));
            Assert.Equal(0, root.childCount);
            Assert.Null(root.GetComponentInChildren<FuWuTiaoKuanQuestLogic>(true));
            // Removing the root and restoring the saved flag keep later tests from seeing this
            // test's dialog or consent.
            Object.Destroy(root.gameObject);
            PlayerPrefs.SetInt(agreement, agreed);
        }
    }
}
