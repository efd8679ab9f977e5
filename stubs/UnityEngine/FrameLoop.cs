// Stand-in for the game engine's player loop: a host calls RunFrame once a frame; Application.Quit sets QuitRequested.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class FrameLoop
    {
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();

        private static bool s_QuitSent;

        public static bool QuitRequested { get; set; }

        internal static void Register(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static bool Live(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy;
        }

        public static void RunFrame()
        {
            Time.Advance();
            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (!mb.m_Started && Live(mb) && mb.enabled)
                {
                    mb.m_Started = true;
                    Messages.Call(mb, "Start", null, false);
                }
            }
            while (Time.AdvanceFixed())
            {
                Call(all, "FixedUpdate");
            }
            Call(all, "Update");
            Animation.SendEvents();
            foreach (MonoBehaviour mb in all)
            {
                if (Live(mb))
                {
                    mb.RunInvokes();
                    mb.StepCoroutines(false);
                }
            }
            Call(all, "LateUpdate");
            foreach (MonoBehaviour mb in all)
            {
                if (Live(mb))
                {
                    mb.StepCoroutines(true);
                }
            }
            foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    // By reference: an object destroyed before its turn equals nothing, not even itself, so Remove
                    // kept its entry, sought again through the whole list each frame after.
                    s_Destroys.RemoveAll(e => ReferenceEquals(e.Key, d.Key) && e.Value == d.Value);
                    Object.DestroyImmediate(d.Key);
                }
            }
            SceneManager.FinishPendingLoads();
            if (QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                // Quit only raises a flag here: OnApplicationQuit goes out once, at the end of
                // that frame, and frames keep running while the host calls RunFrame, unlike a
                // built Unity player, which shuts down.
                SendToAll("OnApplicationQuit", null);
            }
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        // An engine message to every live script, as the engine sends OnLevelWasLoaded and OnApplicationQuit.
        internal static void SendToAll(string method, object value)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (Live(mb))
                {
                    Messages.Call(mb, method, value, value != null);
                }
            }
        }

        private static void Call(MonoBehaviour[] all, string method)
        {
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_Started && Live(mb) && mb.enabled)
                {
                    Messages.Call(mb, method, null, false);
                }
            }
        }
    }
}
