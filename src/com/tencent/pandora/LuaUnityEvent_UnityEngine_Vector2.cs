/*
 * Binds UnityEvent<Vector2> for Lua, exposing AddListener, RemoveListener and Invoke. A private
 * checkType turns a Lua function argument into a UnityAction<Vector2>. The first time a given
 * LuaDelegate is converted, the new wrapper is stored in its d field. Later conversions return
 * that stored delegate instead of building another one. This matters for RemoveListener, because
 * it can only remove a delegate equal to the one that AddListener stored.
 */
using System;

namespace com.tencent.pandora
{
    public class LuaUnityEvent_UnityEngine_Vector2 : LuaObject
    {
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddListener(System.IntPtr l)
        {
            int result;

            try
            {
                UnityEngine.Events.UnityEvent<UnityEngine.Vector2> self = checkSelf<UnityEngine.Events.UnityEvent<UnityEngine.Vector2>>(l);
                UnityEngine.Events.UnityAction<UnityEngine.Vector2> a1;
                // Because a1 is declared as UnityAction<Vector2>, this call resolves to the
                // private checkType overload below, not to the inherited general one.
                checkType(l, 2, out a1);

                self.AddListener(a1);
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
        public static int RemoveListener(System.IntPtr l)
        {
            int result;

            try
            {
                UnityEngine.Events.UnityEvent<UnityEngine.Vector2> self = checkSelf<UnityEngine.Events.UnityEvent<UnityEngine.Vector2>>(l);
                UnityEngine.Events.UnityAction<UnityEngine.Vector2> a1;
                checkType(l, 2, out a1);

                self.RemoveListener(a1);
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
        public static int Invoke(System.IntPtr l)
        {
            int result;

            try
            {
                UnityEngine.Events.UnityEvent<UnityEngine.Vector2> self = checkSelf<UnityEngine.Events.UnityEvent<UnityEngine.Vector2>>(l);
                UnityEngine.Vector2 a1;
                // Invoke reads a Vector2 value from index 2 and fires the event synchronously with
                // it.
                checkType(l, 2, out a1);

                self.Invoke(a1);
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
            // The type table is named from this class's FullName, not from a string literal as in
            // the partner bindings.
            getTypeTable(l, typeof(LuaUnityEvent_UnityEngine_Vector2).FullName);
            addMember(l, AddListener);
            addMember(l, RemoveListener);
            addMember(l, Invoke);
            // UnityEventBase is the parent type here, so this table is linked to the
            // UnityEventBase binding from BindUnity.
            createTypeMetatable(l, null, typeof(LuaUnityEvent_UnityEngine_Vector2), typeof(UnityEngine.Events.UnityEventBase));
        }

        static bool checkType(IntPtr l, int p, out UnityEngine.Events.UnityAction<UnityEngine.Vector2> ua)
        {
            // A non-function argument fails here before any LuaDelegate lookup takes place.
            LuaDLL.puaL_checktype(l, p, LuaTypes.LUA_TFUNCTION);
            LuaDelegate ld;
            checkType(l, p, out ld);
            // When the LuaDelegate already carries a delegate, that same instance is returned, so
            // a second conversion of the same function matches the listener that was added
            // earlier.
            if (ld.d != null)
            {
                ua = (UnityEngine.Events.UnityAction<UnityEngine.Vector2>)ld.d;
                return true;
            }

            // The closure captures the pointer stored on the LuaState found for l, not the pointer
            // this call received.
            l = LuaState.get(l).L;
            ua = (v0) =>
            {
                // error is the stack index that pushTry returns. After the call, setting the top
                // to error - 1 removes that slot and everything above it. For example, with error
                // = 5 the stack ends at 4, as it was before the call.
                int error = pushTry(l);
                pushValue(l, v0);
                ld.pcall(1, error);
                LuaDLL.pua_settop(l, error - 1);
            };

            // The wrapper is cached only after it has been built, so the first conversion of each
            // function creates exactly one delegate.
            ld.d = ua;
            return true;
        }
    }
}
