/*
 * Exposes UIIconTexturePartner to Lua using the same calling pattern as the other partner
 * bindings. The receiver comes from checkSelf and the arguments come from stack index 2 onward. A
 * true flag is pushed before any value, and exceptions are routed through error. The type has one
 * method, ApplyTexture, and two string properties, texturePath and defaultTexturePath. Each
 * property has a getter that returns 2 values and a setter that returns 1. reg registers these
 * members and links the type to the MonoBehaviour binding.
 */
using System;
using com.tencent.pandora;

public class Lua_com_tencent_pandora_UIIconTexturePartner : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ApplyTexture(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTexturePartner self = (UIIconTexturePartner)checkSelf(l);

            System.String a1;
            checkType(l, 2, out a1);

            System.String a2;
            // Both arguments are strings read from indices 2 and 3, so the Lua call order must
            // match ApplyTexture's parameter order exactly.
            checkType(l, 3, out a2);

            self.ApplyTexture(a1, a2);

            // ApplyTexture's result, if any, is not forwarded to Lua; only the success flag is
            // returned.
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            result = error(l, e);
        }

        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_texturePath(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTexturePartner self = (UIIconTexturePartner)checkSelf(l);

            pushValue(l, true);
            // The flag precedes the path, so Lua reads the two returns as (true, texturePath).
            pushValue(l, self.texturePath);

            return 2;
        }
        catch (Exception e)
        {
            result = error(l, e);
        }

        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_texturePath(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTexturePartner self = (UIIconTexturePartner)checkSelf(l);

            System.String arg0;
            checkType(l, 2, out arg0);

            self.texturePath = arg0;
            pushValue(l, true);

            return 1;
        }
        catch (Exception e)
        {
            result = error(l, e);
        }

        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_defaultTexturePath(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTexturePartner self = (UIIconTexturePartner)checkSelf(l);

            pushValue(l, true);
            pushValue(l, self.defaultTexturePath);

            return 2;
        }
        catch (Exception e)
        {
            result = error(l, e);
        }

        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_defaultTexturePath(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTexturePartner self = (UIIconTexturePartner)checkSelf(l);

            System.String arg0;
            checkType(l, 2, out arg0);

            // The new path is stored only on the field; the binding itself starts no texture load.
            self.defaultTexturePath = arg0;
            pushValue(l, true);

            return 1;
        }
        catch (Exception e)
        {
            result = error(l, e);
        }

        return result;
    }

    public static void reg(System.IntPtr l)
    {
        getTypeTable(l, "com.tencent.pandora.UIIconTexturePartner");
        addMember(l, ApplyTexture);
        addMember(l, "texturePath", get_texturePath, set_texturePath, true);
        addMember(l, "defaultTexturePath", get_defaultTexturePath, set_defaultTexturePath, true);
        // The parent type given here is MonoBehaviour, so this table is linked to the
        // MonoBehaviour binding.
        createTypeMetatable(l, null, typeof(UIIconTexturePartner), typeof(UnityEngine.MonoBehaviour));
    }
}
