// Stand-in for the Pandora SDK's Lua binding: its native Lua entry points. No Lua library is loaded in this build:
// every stack is empty and pushes go nowhere.
using System;

namespace com.tencent.pandora
{
    public class LuaDLL
    {
        public static int pua_gettop(IntPtr l)
        {
            return 0;
        }

        public static void pua_settop(IntPtr l, int top)
        {
        }

        public static void pua_pop(IntPtr l, int n)
        {
        }

        public static void pua_pushstring(IntPtr l, string s)
        {
        }

        public static void puaL_checktype(IntPtr l, int p, LuaTypes type)
        {
        }
    }
}
