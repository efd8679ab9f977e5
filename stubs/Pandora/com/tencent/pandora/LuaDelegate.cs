// Stand-in for the Pandora SDK's Lua binding: a Lua function held for C#, with the C# delegate made for it. No Lua
// runs in this build, so calling it does nothing.
using System;

namespace com.tencent.pandora
{
    public class LuaDelegate
    {
        public Delegate d;

        public void pcall(int nArgs, int errorFunc)
        {
        }
    }
}
