// Stand-in for the Pandora SDK's Lua binding: turns the Lua function at a stack slot into a C# delegate. No Lua runs
// in this build, so there is none.
using System;

namespace com.tencent.pandora
{
    public class LuaDelegation
    {
        public static bool checkDelegate<T>(IntPtr l, int p, out T ua) where T : class
        {
            ua = null;
            return false;
        }
    }
}
