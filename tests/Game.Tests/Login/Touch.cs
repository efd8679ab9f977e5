using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests.Login
{
    // Touches on a window's widgets, sent as the UI camera sends them, and frames run in real time while the
    // servers answer on their own threads.
    public static class Touch
    {
        public static T Window<T>(E_UIWindows_Type type) where T : SelroRel
        {
            return GameUIFrameLogic.GetInstance().GetUIInstanceByType(type) as T;
        }

        public static bool RunUntil(Func<bool> condition, int seconds = 20)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                {
                    return false;
                }
                FrameLoop.RunFrame();
                Thread.Sleep(1);
            }
            return true;
        }

        public static GameObject Widget(SelroRel window, string path)
        {
            Transform t = window.aTmUIPanel.transform.Find(path);
            Assert.True(t != null && t.gameObject.activeInHierarchy, path + " shown");
            return t.gameObject;
        }

        public static void Click(SelroRel window, string path)
        {
            GameObject go = Widget(window, path);
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnPress", false);
            UICamera.Notify(go, "OnClick", null);
            FrameLoop.RunFrame();
        }

        // Whether a hint of that text plays on the main hint panel: it plays each in the first of its three slots
        // (Item_1..3) free once the others have risen, so one given while an earlier one still rises shows in another.
        public static bool Hinted(string text)
        {
            return GameUIFrameLogic.GetInstance().m_MainHintLogic.aTmUIPanel.GetComponentsInChildren<TweenPosition>(true).Any(t => t.enabled && t.GetComponentInChildren<UILabel>(true).text == text);
        }

        public static void Type(SelroRel window, string path, string text)
        {
            GameObject go = Widget(window, path);
            UICamera.Notify(go, "OnSelect", true);
            go.GetComponent<UIInput>().value = text;
            UICamera.Notify(go, "OnSelect", false);
        }
    }
}
