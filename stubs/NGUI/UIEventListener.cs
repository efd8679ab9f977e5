// Stands in for the UI widget library: calls the delegates set on it when a click, press, drag or hover reaches its GameObject (a message or a direct call).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public delegate void BoolDelegate(GameObject go, bool state);

    public delegate void FloatDelegate(GameObject go, float delta);

    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public object parameter;
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;
    public VoidDelegate onDragStart;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragEnd;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    private void OnPress(bool isPressed)
    {
        // This stub writes the current touch's pressed object here, and its totalDelta in OnDrag;
        // in NGUI the UICamera keeps those and UIEventListener only calls its delegates.
        UICamera.currentTouch.pressed = isPressed ? gameObject : null;
        if (onPress != null) onPress(gameObject, isPressed);
    }

    private void OnDragStart()
    {
        if (onDragStart != null) onDragStart(gameObject);
    }

    private void OnDrag(Vector2 delta)
    {
        UICamera.currentTouch.totalDelta += delta;
        if (onDrag != null) onDrag(gameObject, delta);
    }

    private void OnDragOver()
    {
        if (onDragOver != null) onDragOver(gameObject);
    }

    private void OnDragEnd()
    {
        if (onDragEnd != null) onDragEnd(gameObject);
    }
}
