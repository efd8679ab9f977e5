// Stand-in for the Pandora SDK's generated Lua binding of UnityEngine.UI.Graphic: no Lua state runs in this build, so it registers nothing.
public class Lua_UnityEngine_UI_Graphic : com.tencent.pandora.LuaObject
{
    public static void reg(System.IntPtr l)
    {
    }
}
