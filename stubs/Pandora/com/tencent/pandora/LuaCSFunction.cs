// Stand-in for the Pandora SDK's Lua binding: a C# function that Lua calls with its state, returning how many values it pushed.
namespace com.tencent.pandora
{
    public delegate int LuaCSFunction(System.IntPtr l);
}
