// Stand-in for the Pandora SDK's generated Lua binding of UnityEngine.EventSystems.UIBehaviour: no Lua state runs in this build, so it registers nothing.
public class Lua_UnityEngine_EventSystems_UIBehaviour : com.tencent.pandora.LuaObject
{
    public static void reg(System.IntPtr l)
    {
    }
}
