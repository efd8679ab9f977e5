// Stand-in for the Pandora SDK's Lua binding: the base of the generated bindings, with the helpers that read and
// push Lua stack values and register members. No Lua runs in this build: reads give default values, pushes and
// registrations go nowhere.
using System;

namespace com.tencent.pandora
{
    public class LuaObject
    {
        public static void pushValue(IntPtr l, object o)
        {
        }

        public static void pushEnum(IntPtr l, int e)
        {
        }

        public static int pushTry(IntPtr l)
        {
            return LuaDLL.pua_gettop(l) + 1;
        }

        public static int error(IntPtr l, Exception e)
        {
            return error(l, e.Message);
        }

        public static int error(IntPtr l, string message)
        {
            LuaDLL.pua_pushstring(l, message);
            return 1;
        }

        public static object checkSelf(IntPtr l)
        {
            return null;
        }

        public static T checkSelf<T>(IntPtr l)
        {
            return default(T);
        }

        /// <summary>
        /// Every check in this stub reports failure and gives a default value without reading the
        /// Lua stack, unlike a real binding, which reads and converts the argument.
        /// </summary>
        public static bool checkType<T>(IntPtr l, int p, out T v)
        {
            v = default(T);
            return false;
        }

        public static bool checkType(IntPtr l, int p, ref UnityEngine.Vector2 v)
        {
            return false;
        }

        public static bool checkType(IntPtr l, int p, ref UnityEngine.Vector4 v)
        {
            return false;
        }

        public static bool checkValueType<T>(IntPtr l, int p, ref T v) where T : struct
        {
            return false;
        }

        public static bool checkEnum<T>(IntPtr l, int p, ref T v) where T : struct
        {
            return false;
        }

        public static bool checkArray<T>(IntPtr l, int p, out T[] v)
        {
            v = null;
            return false;
        }

        public static bool matchType(IntPtr l, int total, int from, Type t)
        {
            return false;
        }

        public static void getTypeTable(IntPtr l, string name)
        {
        }

        public static void getEnumTable(IntPtr l, string name)
        {
        }

        public static void createTypeMetatable(IntPtr l, LuaCSFunction con, Type self, Type parent = null)
        {
        }

        public static void addMember(IntPtr l, LuaCSFunction func)
        {
        }

        public static void addMember(IntPtr l, int value, string name)
        {
        }

        public static void addMember(IntPtr l, string name, LuaCSFunction get, LuaCSFunction set, bool instance)
        {
        }
    }
}
