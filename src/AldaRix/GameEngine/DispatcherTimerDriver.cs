/*
 * Registry and per-frame pump for DispatcherTimer. Add registers a timer and makes the host on the
 * first call, Remove unregisters it, and Update feeds each registered timer the frame's unscaled
 * time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// Keeps the live DispatcherTimers and ticks them each frame from a hidden object it makes on
    /// first use.
    /// </summary>
    public class DispatcherTimerDriver : MonoBehaviour
    {
        private static readonly List<DispatcherTimer> s_Timers = new List<DispatcherTimer>();
        private static DispatcherTimerDriver s_Instance;

        public static DispatcherTimer GetTimer(string name)
        {
            for (int i = 0; i < s_Timers.Count; i++)
            {
                // Names are not checked for uniqueness; the first timer in the list with the name
                // wins, and null means none.
                if (s_Timers[i].Name == name)
                {
                    return s_Timers[i];
                }
            }
            return null;
        }

        internal static void Add(DispatcherTimer timer)
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("DispatcherTimerDriver");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<DispatcherTimerDriver>();
            }
            s_Timers.Add(timer);
        }

        internal static void Remove(DispatcherTimer timer)
        {
            s_Timers.Remove(timer);
        }

        private void Update()
        {
            // Unscaled time keeps timers running while Time.timeScale is changed or zero.
            double delta = Time.unscaledDeltaTime;
            // Ticks a copy so timers may add or remove timers during Update; Contains skips one
            // removed earlier in the same frame.
            DispatcherTimer[] timers = s_Timers.ToArray();
            for (int i = 0; i < timers.Length; i++)
            {
                if (s_Timers.Contains(timers[i]))
                {
                    timers[i].Update(delta);
                }
            }
        }
    }
}
