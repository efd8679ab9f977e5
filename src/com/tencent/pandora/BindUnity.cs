/*
 * Supplies the registration callbacks for the UnityEngine core types that Lua scripts can reach.
 * Each entry is a reg method that takes the Lua state pointer. In the list, base types come before
 * the types derived from them, for example Object before Component, Behaviour before
 * MonoBehaviour, and UnityEventBase before UnityEvent.
 */
using System;

namespace com.tencent.pandora
{
    /// <summary>
    /// The attribute value 0 distinguishes this list from BindUnityUI, which carries 1.
    /// </summary>
    [LuaBinder(0)]
    public class BindUnity
    {
        public static Action<IntPtr>[] GetBindList()
        {
            // A new array is built on every call, so callers may keep or change the returned list
            // without affecting later calls.
            Action<IntPtr>[] list =
            {
                global::Lua_UnityEngine_Object.reg,
                global::Lua_UnityEngine_AssetBundle.reg,
                global::Lua_UnityEngine_SystemInfo.reg,
                global::Lua_UnityEngine_Vector2.reg,
                global::Lua_UnityEngine_Vector3.reg,
                global::Lua_UnityEngine_Vector4.reg,
                global::Lua_UnityEngine_Component.reg,
                global::Lua_UnityEngine_Transform.reg,
                global::Lua_UnityEngine_RectTransform.reg,
                global::Lua_UnityEngine_RectTransform_Axis.reg,
                global::Lua_UnityEngine_RectTransform_Edge.reg,
                global::Lua_UnityEngine_Resources.reg,
                global::Lua_UnityEngine_Sprite.reg,
                global::Lua_UnityEngine_Application.reg,
                global::Lua_UnityEngine_Behaviour.reg,
                global::Lua_UnityEngine_MonoBehaviour.reg,
                global::Lua_UnityEngine_GameObject.reg,
                global::Lua_UnityEngine_Canvas.reg,
                global::Lua_UnityEngine_CanvasGroup.reg,
                global::Lua_UnityEngine_Event.reg,
                global::Lua_UnityEngine_Color.reg,
                global::Lua_UnityEngine_Events_UnityEventBase.reg,
                global::Lua_UnityEngine_Events_UnityEvent.reg,
            };

            return list;
        }
    }
}
