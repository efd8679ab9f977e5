// Stand-in for the Pandora SDK's Lua binding: the kinds of Lua value.
namespace com.tencent.pandora
{
    public enum LuaTypes
    {
        LUA_TFUNCTION = 6,
    }
}
