// Stand-in for the Pandora SDK's generated Lua binding of UnityEngine.UI.InputField.InputType: no Lua state runs in this build, so it registers nothing.
public class Lua_UnityEngine_UI_InputField_InputType : com.tencent.pandora.LuaObject
{
    public static void reg(System.IntPtr l)
    {
    }
}
