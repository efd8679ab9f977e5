using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Start;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // The main screen as the world opens it: its function-grid button opens the grid over it, the grid's close
    // gives it back, and its bag button opens the bag.
    public class MainScreenButtonsTests
    {
        // The shipped tables as the start loads them (under the editor's game id), reloaded as a reload of the
        // configs does: a test that took a connection of its own while the start ran leaves them unloaded.
        private static void LoadShippedTables()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "src", "GameRes")))
            {
                dir = dir.Parent;
            }
            Context.XapAbsoluteWebPath = new Uri(Path.Combine(dir.FullName, "src", "GameRes") + "/").AbsoluteUri;
            foreach (string bundle in new[] { "GameRes_VO", "GameRes" })
            {
                WWW www = new WWW(PathUtils.WebPath("GameSite/local/" + bundle + ".unity3d"));
                Assert.True(GameStart.RunUntil(() => www.isDone));
                AssetBundleManager.AddAssetBundle(bundle, www.assetBundle);
            }
            bool loaded = false;
            MainGame._current.StartCoroutine(Then(AldaRix.GameFramework.Logic.Super.LoadGameConfigs(true, null), () => loaded = true));
            Assert.True(GameStart.RunUntil(() => loaded));
        }

        private static IEnumerator Then(IEnumerator routine, Action next)
        {
            yield return routine;
            next();
        }

        private static MainUILogic OpenMainScreen()
        {
            // The start is over once the login window is up (or the world already holds the main screen).
            Assert.True(GameStart.RunUntil(() =>
            {
                SelroRel login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI);
                return login != null && login.isUILoadFinish || GameUIFrameLogic.GetInstance().m_MainUILogic.isUILoadFinish;
            }));
            LoadShippedTables();
            if (Global.Data.roleData == null)
            {
                GameInstance.Game.CurrentSession.roleData = new Server.Data.RoleData
                {
                    RoleID = 1, RoleName = "1", Level = 1, Occupation = 0, MapCode = 1,
                    GoodsDataList = new List<Server.Data.GoodsData>(),
                    SkillDataList = new List<Server.Data.SkillData>(),
                };
            }
            if (Global.Data.roleData.RoleCommonUseIntPamams == null)
            {
                // As the server's role data carries them (all 0 for a new role).
                Global.Data.roleData.RoleCommonUseIntPamams = new Dictionary<int, int>();
            }
            MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
            main.Open();
            Assert.True(GameStart.RunUntil(() => main.isUILoadFinish));
            return main;
        }

        [Fact]
        public void TheFunctionButtonOpensTheGridOverTheMainScreenAndTheBagButtonTheBag()
        {
            MainUILogic main = OpenMainScreen();
            SelroRel taskBox = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox);
            Assert.True(taskBox.isOpen() && taskBox.isUILoadFinish);

            main.aTmUIPanel.transform.Find("RightBottomAnchor/BtnGongNeng").gameObject.SendMessage("OnClick");
            FrameLoop.RunFrame();
            UIEntranceLogic grid = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_UIEntrance) as UIEntranceLogic;
            Assert.True(grid.isOpen() && grid.isUILoadFinish);
            Assert.False(main.bSetVisible);
            Assert.NotNull(grid.aTmUIPanel.transform.Find("Left/leftGrid/CenterBtn_JueSe").GetComponent<TMButton>().MouseLeftButtonUp);

            grid.aTmUIPanel.transform.Find("CenterBtnClose").gameObject.SendMessage("OnClick");
            FrameLoop.RunFrame();
            Assert.False(grid.isOpen());
            Assert.True(main.bSetVisible);

            // The bag button opens the bag.
            main.aTmUIPanel.transform.Find("RightBottomAnchor/BtnBeiBao").gameObject.SendMessage("OnClick");
            FrameLoop.RunFrame();
            SelroRel bag = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_NewBackPack);
            Assert.True(bag.isOpen() && bag.isUILoadFinish);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewBackPack, false);
            FrameLoop.RunFrame();
        }
    }
}
