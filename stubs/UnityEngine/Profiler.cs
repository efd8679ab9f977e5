// Stand-in for the game engine's Profiler memory figures, taken from the .NET runtime.
using System;

namespace UnityEngine
{
    public class Profiler
    {
        public static long GetMonoUsedSize() => GC.GetTotalMemory(false);
        public static long GetMonoHeapSize() => GC.GetGCMemoryInfo().HeapSizeBytes;

        public static int GetRuntimeMemorySize(Object o)
        {
            Texture t = o as Texture;
            return t == null ? 0 : t.width * t.height * 4;
        }
    }
}
