// Stand-in for the Pandora SDK's generated Lua binding of UnityEngine.SystemInfo: no Lua state runs in this build, so it registers nothing.
public class Lua_UnityEngine_SystemInfo : com.tencent.pandora.LuaObject
{
    public static void reg(System.IntPtr l)
    {
    }
}
