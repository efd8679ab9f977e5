/*
 * Supplies the registration callbacks for UnityEngine.UI and EventSystems types. These include the
 * nested event and enum types of the controls, such as Button_ButtonClickedEvent, Image_FillMethod
 * and Slider_Direction. Within the list, base classes precede their subclasses: UIBehaviour comes
 * first, Selectable precedes Button, Slider and Toggle, and Graphic precedes MaskableGraphic,
 * which precedes Image, RawImage and Text. Likewise LayoutGroup precedes its grid and horizontal
 * or vertical forms, and Shadow precedes Outline.
 */
using System;

namespace com.tencent.pandora
{
    /// <summary>
    /// The attribute value 1 sets this list apart from BindUnity, which carries 0.
    /// </summary>
    [LuaBinder(1)]
    public class BindUnityUI
    {
        public static Action<IntPtr>[] GetBindList()
        {
            // Several of these types derive from core types in BindUnity's list. UIBehaviour
            // derives from MonoBehaviour, and the nested event classes derive from UnityEvent
            // types, so both lists are needed for the full inheritance chains.
            Action<IntPtr>[] list =
            {
                global::Lua_UnityEngine_EventSystems_UIBehaviour.reg,
                global::Lua_UnityEngine_UI_Selectable.reg,
                global::Lua_UnityEngine_UI_Button.reg,
                global::Lua_UnityEngine_UI_Button_ButtonClickedEvent.reg,
                global::Lua_UnityEngine_UI_Graphic.reg,
                global::Lua_UnityEngine_UI_MaskableGraphic.reg,
                global::Lua_UnityEngine_UI_Image.reg,
                global::Lua_UnityEngine_UI_Image_FillMethod.reg,
                global::Lua_UnityEngine_UI_Image_Type.reg,
                global::Lua_UnityEngine_UI_InputField.reg,
                global::Lua_UnityEngine_UI_InputField_OnChangeEvent.reg,
                global::Lua_UnityEngine_UI_InputField_SubmitEvent.reg,
                global::Lua_UnityEngine_UI_InputField_LineType.reg,
                global::Lua_UnityEngine_UI_InputField_CharacterValidation.reg,
                global::Lua_UnityEngine_UI_InputField_InputType.reg,
                global::Lua_UnityEngine_UI_InputField_ContentType.reg,
                global::Lua_UnityEngine_UI_Mask.reg,
                global::Lua_UnityEngine_UI_MaskableGraphic_CullStateChangedEvent.reg,
                global::Lua_UnityEngine_UI_RawImage.reg,
                global::Lua_UnityEngine_UI_Scrollbar.reg,
                global::Lua_UnityEngine_UI_Scrollbar_ScrollEvent.reg,
                global::Lua_UnityEngine_UI_Scrollbar_Direction.reg,
                global::Lua_UnityEngine_UI_ScrollRect.reg,
                global::Lua_UnityEngine_UI_ScrollRect_ScrollRectEvent.reg,
                global::Lua_UnityEngine_UI_ScrollRect_ScrollbarVisibility.reg,
                global::Lua_UnityEngine_UI_ScrollRect_MovementType.reg,
                global::Lua_UnityEngine_UI_Selectable_Transition.reg,
                global::Lua_UnityEngine_UI_Slider.reg,
                global::Lua_UnityEngine_UI_Slider_SliderEvent.reg,
                global::Lua_UnityEngine_UI_Slider_Direction.reg,
                global::Lua_UnityEngine_UI_Text.reg,
                global::Lua_UnityEngine_UI_Toggle.reg,
                global::Lua_UnityEngine_UI_Toggle_ToggleEvent.reg,
                global::Lua_UnityEngine_UI_Toggle_ToggleTransition.reg,
                global::Lua_UnityEngine_UI_ToggleGroup.reg,
                global::Lua_UnityEngine_UI_LayoutGroup.reg,
                global::Lua_UnityEngine_UI_GridLayoutGroup.reg,
                global::Lua_UnityEngine_UI_GridLayoutGroup_Constraint.reg,
                global::Lua_UnityEngine_UI_GridLayoutGroup_Axis.reg,
                global::Lua_UnityEngine_UI_GridLayoutGroup_Corner.reg,
                global::Lua_UnityEngine_UI_HorizontalOrVerticalLayoutGroup.reg,
                global::Lua_UnityEngine_UI_HorizontalLayoutGroup.reg,
                global::Lua_UnityEngine_UI_LayoutRebuilder.reg,
                global::Lua_UnityEngine_UI_LayoutUtility.reg,
                global::Lua_UnityEngine_UI_VerticalLayoutGroup.reg,
                global::Lua_UnityEngine_UI_BaseMeshEffect.reg,
                global::Lua_UnityEngine_UI_Shadow.reg,
                global::Lua_UnityEngine_UI_Outline.reg,
            };

            // Like BindUnity, this list is a new array on each call and holds only method
            // references; no registration runs until a caller invokes each entry with a Lua state.
            return list;
        }
    }
}
