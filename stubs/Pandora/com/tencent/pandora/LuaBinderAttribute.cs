// Stand-in for the Pandora SDK's Lua binding: marks a class that lists binding registrations, in the given order.
using System;

namespace com.tencent.pandora
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class LuaBinderAttribute : Attribute
    {
        public int order;

        public LuaBinderAttribute(int order)
        {
            this.order = order;
        }
    }
}
