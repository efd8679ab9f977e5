// Stand-in for the Pandora SDK's generated Lua binding of UnityEngine.AssetBundle: no Lua state runs in this build, so it registers nothing.
public class Lua_UnityEngine_AssetBundle : com.tencent.pandora.LuaObject
{
    public static void reg(System.IntPtr l)
    {
    }
}
