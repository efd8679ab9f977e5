/*
 * Exposes UIIconTemplatePartner to Lua scripts. Each static callback gets its receiver with
 * checkSelf, converts the remaining Lua stack arguments with checkType, then calls or assigns the
 * matching member. On success it pushes true as a flag ahead of any result. Methods and setters
 * return a count of 1 (the flag only), and getters return 2 (the flag, then the value). Any
 * exception is turned into a Lua error through error, and its return value becomes the count. reg
 * must run against the Lua state before scripts use the type: it fills the named type table and
 * builds its metatable with MonoBehaviour as the parent type.
 */
using System;
using com.tencent.pandora;

public class Lua_com_tencent_pandora_UIIconTemplatePartner : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GenerateIconTemplate(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTemplatePartner self = (UIIconTemplatePartner)checkSelf(l);

            System.String a1;
            // Explicit arguments are read from stack index 2 upward, so a call such as
            // obj:GenerateIconTemplate(s, n) maps s to index 2 and n to index 3.
            checkType(l, 2, out a1);

            System.Int32 a2;
            checkType(l, 3, out a2);

            self.GenerateIconTemplate(a1, a2);

            // GenerateIconTemplate returns nothing, so the pushed flag is the only value Lua
            // receives, which is why the count is 1.
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            // The count returned on failure is whatever error reports, so the catch path and the
            // success path both end the call here.
            result = error(l, e);
        }

        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ClearIconTemplate(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTemplatePartner self = (UIIconTemplatePartner)checkSelf(l);

            self.ClearIconTemplate();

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
    public static int get_goodStr(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTemplatePartner self = (UIIconTemplatePartner)checkSelf(l);

            // The flag is pushed before the field, so a Lua caller receives true first and the
            // value of goodStr second, matching the count of 2.
            pushValue(l, true);
            pushValue(l, self.goodStr);

            return 2;
        }
        catch (Exception e)
        {
            result = error(l, e);
        }

        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_goodStr(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTemplatePartner self = (UIIconTemplatePartner)checkSelf(l);

            System.String arg0;
            checkType(l, 2, out arg0);

            // The setter assigns directly and returns only the flag, so Lua gets no echo of the
            // new value.
            self.goodStr = arg0;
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
    public static int get_isNeed(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTemplatePartner self = (UIIconTemplatePartner)checkSelf(l);

            pushValue(l, true);
            pushValue(l, self.isNeed);

            return 2;
        }
        catch (Exception e)
        {
            result = error(l, e);
        }

        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_isNeed(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTemplatePartner self = (UIIconTemplatePartner)checkSelf(l);

            System.Int32 arg0;
            // isNeed crosses the boundary as an Int32 in both directions, not as a Lua boolean.
            checkType(l, 2, out arg0);

            self.isNeed = arg0;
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
    public static int get_templateGameObject(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTemplatePartner self = (UIIconTemplatePartner)checkSelf(l);

            pushValue(l, true);
            pushValue(l, self.templateGameObject);

            return 2;
        }
        catch (Exception e)
        {
            result = error(l, e);
        }

        return result;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_templateGameObject(System.IntPtr l)
    {
        int result;

        try
        {
            UIIconTemplatePartner self = (UIIconTemplatePartner)checkSelf(l);

            UnityEngine.GameObject g;
            // The generic overload is used here because the argument at index 2 must be a
            // GameObject reference rather than a primitive.
            checkType<UnityEngine.GameObject>(l, 2, out g);

            self.templateGameObject = g;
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
        getTypeTable(l, "com.tencent.pandora.UIIconTemplatePartner");
        addMember(l, GenerateIconTemplate);
        addMember(l, ClearIconTemplate);
        addMember(l, "goodStr", get_goodStr, set_goodStr, true);
        addMember(l, "isNeed", get_isNeed, set_isNeed, true);
        addMember(l, "templateGameObject", get_templateGameObject, set_templateGameObject, true);
        // Passing MonoBehaviour as the parent type places this binding under the MonoBehaviour
        // one, which is also registered in BindUnity's list.
        createTypeMetatable(l, null, typeof(UIIconTemplatePartner), typeof(UnityEngine.MonoBehaviour));
    }
}
