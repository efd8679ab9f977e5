// Stand-in for the Pandora SDK's Lua binding: marks a method that native Lua calls back into.
using System;

namespace com.tencent.pandora
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
