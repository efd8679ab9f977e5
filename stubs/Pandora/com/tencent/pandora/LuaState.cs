// Stand-in for the Pandora SDK's Lua binding: the Lua state behind a native pointer. No Lua runs in this build.
using System;

namespace com.tencent.pandora
{
    public class LuaState
    {
        public IntPtr L;

        public static LuaState get(IntPtr l)
        {
            LuaState state = new LuaState();
            state.L = l;
            return state;
        }
    }
}
