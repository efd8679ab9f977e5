// Stand-in for the Pandora SDK's generated Lua binding of UnityEngine.Vector3: no Lua state runs in this build, so it registers nothing.
public class Lua_UnityEngine_Vector3 : com.tencent.pandora.LuaObject
{
    public static void reg(System.IntPtr l)
    {
    }
}
