// Stand-in for the Pandora in-game events SDK: takes the game's settings, user and commands and shows nothing, so it
// never raises a game event. Icon requests from its own widgets go to the game's loaders it was given.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.tencent.pandora
{
    public class Pandora
    {
        private static Pandora m_instance;

        private Action<string, Action<Texture2D>> m_getIcon;

        private Func<GameObject, string, int, GameObject> m_getIconTemplate;

        public bool IsDebug;

        public int NGUIVersion;

        public static Pandora Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new Pandora();
                }
                return m_instance;
            }
        }

        public void Init(Vector2 designSize, bool isProductEnvironment, string rootName)
        {
            PandoraSettings.IsProductEnvironment = isProductEnvironment;
        }

        public void SetGameCallback(Action<Dictionary<string, string>> callback)
        {
        }

        public void SetFont(Font font)
        {
        }

        public void SetGetAccountTokenDelegate(Func<Dictionary<string, string>> getter)
        {
        }

        public void SetGetPlayerLevelDelegate(Func<int> getter)
        {
        }

        public void SetGetPlayerVipLevelDelegate(Func<int> getter)
        {
        }

        public void SetGetPlayerNameDelegate(Func<string> getter)
        {
        }

        public void SetGetPlayerSexTypeDelegate(Func<int> getter)
        {
        }

        public void SetGetPlayerDiamondDelegate(Func<int> getter)
        {
        }

        public void SetGetPlayerBindingDiamondDelegate(Func<int> getter)
        {
        }

        public void SetGetPlayerGoldDelegate(Func<long> getter)
        {
        }

        public void SetGetPlayerProfessionDelegate(Func<int> getter)
        {
        }

        public void SetGetItemConfigDelegate(Func<int, Dictionary<string, string>> getter)
        {
        }

        public void SetGetIconDelegate(Action<string, Action<Texture2D>> getter)
        {
            m_getIcon = getter;
        }

        public void SetGetIconTemplateDelegate(Func<GameObject, string, int, GameObject> getter)
        {
            m_getIconTemplate = getter;
        }

        public void GetIcon(string iconCode, Action<Texture2D> loadIconCallback)
        {
            if (m_getIcon != null)
            {
                m_getIcon(iconCode, loadIconCallback);
            }
        }

        public GameObject GetIconTemplate(GameObject parent, string goodStr, int isNeed)
        {
            return m_getIconTemplate != null ? m_getIconTemplate(parent, goodStr, isNeed) : null;
        }

        public void SetUserData(Dictionary<string, string> userData)
        {
        }

        public void Do(Dictionary<string, string> command)
        {
        }

        public void Logout()
        {
        }
    }
}
