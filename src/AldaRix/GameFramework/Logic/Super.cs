using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// The framework's shared entry points: hints, the guide and message windows, the network
    /// waiting state, the login flow and the start-up parameters.
    /// </summary>
    public static partial class Super
    {
        public static FrameworkData GData = new FrameworkData();

        public static SpriteSL MainWindowRoot;

        public static GameObject TweenConfig;

        public static string[] AutoSystemChatItemsArray = new string[0];

        public static bool ConnectToGameServerFailed = false;

        public static bool isJingJiChangLoginTip = false;

        public static bool isKuaFuJingJiChangLoginTip = false;

        public static object platformLogin;

        /// <summary>
        /// Indexed by MessBoxIsHintTypes: 0 asks again, anything else means the player turned the
        /// prompt off.
        /// </summary>
        public static int[] MessageBoxIsHint = new int[11];

        private static CGCtrlManager m_CgCtrl;

        public static CGCtrlManager CgCtrl
        {
            get
            {
                if (m_CgCtrl == null && MainGame._current != null)
                {
                    m_CgCtrl = MainGame._current.gameObject.AddComponent<CGCtrlManager>();
                }
                return m_CgCtrl;
            }
        }

        #region 提示

        public static void HintMainText(string text, int goodsId = 0, MainHintLogic.HintIconType iconType = MainHintLogic.HintIconType.Goods, int buffLevel = -1, int limitCount = -1)
        {
            MainHintLogic hint = GameUIFrameLogic.GetInstance().m_MainHintLogic;
            if (hint == null || string.IsNullOrEmpty(text))
            {
                return;
            }
            hint.AddTextToHint(text, goodsId, iconType, buffLevel, limitCount);
        }

        public static void ClearHintDatas()
        {
            MainHintLogic hint = GameUIFrameLogic.GetInstance().m_MainHintLogic;
            if (hint != null)
            {
                hint.ClearHintData();
            }
        }

        public static void ShowGuideWindow(BaodianUILogic.GuideType type, DPSelectedItemEventHandler callback = null, string customLinkIDs = "", string customTitle = "")
        {
            ShowGuideWindow((int)type, callback, customLinkIDs, customTitle);
        }

        /// <summary>
        /// A type that names no currency is taken as a goods ID, as BaodianUILogic.SetWindowType does.
        /// </summary>
        public static void ShowGuideWindow(int type, DPSelectedItemEventHandler callback = null, string customLinkIDs = "", string customTitle = "")
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaodianGuide, true, false);
            BaodianUILogic guide = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaodianGuide) as BaodianUILogic;
            if (guide != null && guide.isOpen())
            {
                guide.SetWindowType(type, customLinkIDs, customTitle, callback);
            }
        }

        public static void ShowMessageBox(SpriteSL root, int type, string title, string text)
        {
            ShowMessageBoxEx(root, type, title, text);
        }

        /// <summary>
        /// A notice with an OK button; the four numbers are the box's position and size, -1 for the
        /// window's own.
        /// </summary>
        public static MsgBoxUILogic ShowMessageBoxEx(SpriteSL root, int type, string title, string text, int left = -1, int top = -1, int width = -1, int height = -1, bool isModal = true)
        {
            return TMUITool.MessageBoxStyle1(text, null);
        }

        #endregion

        /// <summary>
        /// Fills GData.MainQuickKeyItems from RoleData.MainQuickBarKeys: slots separated by '|',
        /// each "itemType,id", an empty slot left null.
        /// </summary>
        public static void ParseMainQuickKeys(string keys, bool refresh = true)
        {
            string[] slots = string.IsNullOrEmpty(keys) ? new string[0] : keys.Split('|');
            QuickKeyItem[] items = new QuickKeyItem[slots.Length];
            for (int i = 0; i < slots.Length; i++)
            {
                string[] fields = slots[i].Split(',');
                if (fields.Length < 2)
                {
                    continue;
                }
                items[i] = new QuickKeyItem() { ItemType = Global.SafeConvertToInt32(fields[0]), ID = Global.SafeConvertToInt32(fields[1]) };
            }
            GData.MainQuickKeyItems = items;
        }

        #region 网络等待

        private static bool m_NetWaiting = false;
        private static bool m_NetWaitingTimeLimit = true;
        private static float m_NetWaitingTime = 0f;
        private static string m_NetWaitingText = string.Empty;
        private static int m_NetWaitingDepth = 5000;

        /// <summary>
        /// A waiting state that limits its time hides itself after NetWaitingMaxSeconds.
        /// </summary>
        public const float NetWaitingMaxSeconds = 10f;

        public static bool IsNetWaiting
        {
            get { return m_NetWaiting; }
        }

        public static string NetWaitingText
        {
            get { return m_NetWaitingText; }
        }

        public static int NetWaitingDepth
        {
            get { return m_NetWaitingDepth; }
        }

        public static void ShowNetWaiting(string text = null, bool timeLimit = true)
        {
            m_NetWaiting = true;
            m_NetWaitingTimeLimit = timeLimit;
            m_NetWaitingTime = 0f;
            m_NetWaitingText = text ?? string.Empty;
        }

        public static void ShowReconnectNetWaiting()
        {
            ShowNetWaiting(Localization.Get("STR_Login_Connecting"), false);
        }

        public static void HideNetWaiting()
        {
            m_NetWaiting = false;
            m_NetWaitingTime = 0f;
            m_NetWaitingText = string.Empty;
        }

        public static void SetNetWaitingDepth(int depth)
        {
            m_NetWaitingDepth = depth;
        }

        public static void UpdateNetWaiting(float deltaTime)
        {
            if (!m_NetWaiting || !m_NetWaitingTimeLimit)
            {
                return;
            }
            m_NetWaitingTime += deltaTime;
            if (m_NetWaitingTime >= NetWaitingMaxSeconds)
            {
                HideNetWaiting();
            }
        }

        #endregion

        #region 启动和登录

        /// <summary>
        /// The start-up parameters that UpdateUILogic.InitRootParams put in Global.RootParams.
        /// </summary>
        public static string GetXapParamByName(string name, string defaultValue)
        {
            string value;
            if (Global.RootParams != null && Global.RootParams.TryGetValue(name, out value) && value != null)
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Loads the language table and the configuration tables from the bundles already registered;
        /// reload first marks the cached tables dirty.
        /// </summary>
        public static IEnumerator LoadGameConfigs(bool reload, NextStepEventHandler nextStep)
        {
            if (reload)
            {
                XmlDataManager.SetDataDirty();
            }
            UIManage.LoadLocalizationCSV();
            ConfigThearchyParam.PreLoad();
            yield return XmlDataManager.PreLoadXmlData();
            yield return MonsterVOLogic.InitLowMapRes();
            if (nextStep != null)
            {
                nextStep(null, new NextStepEventArgs() { StepType = 0 });
            }
        }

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
                MainWindowRoot = root;
            }
            HideNetWaiting();
            LoginLogic login = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
            if (login == null)
            {
                return;
            }
            login.m_GameLoginType = loginType;
            login.IsReLoad = isReLoad;
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_LoginUI, true, true);
        }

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

        public static void OnGameServerLoginSuccess()
        {
            ConnectToGameServerFailed = false;
            HideNetWaiting();
            ShowRoleManager(MainWindowRoot);
        }

        /// <summary>
        /// The first map is loaded: the login windows give way to the play zone.
        /// </summary>
        public static void ShowGameManager(SpriteSL root)
        {
            if (root != null)
            {
                MainWindowRoot = root;
            }
            HideNetWaiting();
        }

        #endregion
    }
}
