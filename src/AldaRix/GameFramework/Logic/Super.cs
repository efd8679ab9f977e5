using UnityEngine;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// The framework's shared entry points: hints, the guide and message windows, the network
    /// waiting state, the login flow and the start-up parameters. Each file of it holds the
    /// members that need the same windows or managers.
    /// </summary>
    public static partial class Super
    {
        public static FrameworkData GData = new FrameworkData();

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

        #endregion
    }
}
