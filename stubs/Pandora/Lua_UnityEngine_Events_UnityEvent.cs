// Stand-in for the Pandora SDK's generated Lua binding of UnityEngine.Events.UnityEvent: no Lua state runs in this build, so it registers nothing.
public class Lua_UnityEngine_Events_UnityEvent : com.tencent.pandora.LuaObject
{
    public static void reg(System.IntPtr l)
    {
    }
}
