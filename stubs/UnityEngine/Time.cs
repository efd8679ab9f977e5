// Stand-in for the game engine's Time: game time advances by one frame's delta each FrameLoop.RunFrame.
using System.Diagnostics;

namespace UnityEngine
{
    public class Time
    {
        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float realtimeSinceStartup
        {
            get { return (float)s_Clock.Elapsed.TotalSeconds; }
        }

        internal static void Advance()
        {
            // Each frame here lasts exactly 1/targetFrameRate seconds (1/30 when unset), where
            // Unity measures the real time since the last frame.
            unscaledDeltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            frameCount++;
        }

        internal static bool AdvanceFixed()
        {
            if (fixedDeltaTime <= 0f || fixedTime + fixedDeltaTime > time)
            {
                return false;
            }
            fixedTime += fixedDeltaTime;
            return true;
        }
    }
}
