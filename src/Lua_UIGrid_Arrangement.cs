/*
 * Registers the UIGrid.Arrangement enum with Lua, so scripts can use its three names as the
 * integers 0, 1 and 2.
 */
using System;

using UnityEngine;
using com.tencent.pandora;

public class Lua_UIGrid_Arrangement : LuaObject
{
    
    public Lua_UIGrid_Arrangement()
    {
    }
    
    static public void reg(System.IntPtr l)
    {
        LuaObject.getEnumTable(l, "UIGrid.Arrangement");
        LuaObject.addMember(l, 0, "Horizontal");
        LuaObject.addMember(l, 1, "Vertical");
        LuaObject.addMember(l, 2, "CellSnap");
        // Pops one value after the members are added, the table getEnumTable worked on.
        LuaDLL.pua_pop(l, 1);
    }
}
