/*
 * Exposes the UIGrid.Sorting enum to Lua under that name, mapping its five names to the integers 0
 * through 4.
 */
using System;

using UnityEngine;
using com.tencent.pandora;

public class Lua_UIGrid_Sorting : LuaObject
{
    
    public Lua_UIGrid_Sorting()
    {
    }
    static public void reg(System.IntPtr l)
    {
        LuaObject.getEnumTable(l, "UIGrid.Sorting");
        LuaObject.addMember(l, 0, "None");
        LuaObject.addMember(l, 1, "Alphabetic");
        LuaObject.addMember(l, 2, "Horizontal");
        LuaObject.addMember(l, 3, "Vertical");
        LuaObject.addMember(l, 4, "Custom");
        // Pops one value once every member is added, as the Arrangement registration does.
        LuaDLL.pua_pop(l, 1);
    }
}
