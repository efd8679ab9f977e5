// Stands in for the UI widget library: the UI camera and the last touch its events came from (no input is read), and
// its notification of a widget (the message a touch sends it), which a host's stand-in for touch calls.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 totalDelta;
        public GameObject pressed;
    }

    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static Vector2 lastTouchPosition;
    public static Vector3 lastWorldPosition;
    private static UICamera mMain;
    private Camera mCamera;

    private Camera cachedCamera
    {
        get
        {
            if (mCamera == null) mCamera = GetComponent<Camera>();
            return mCamera;
        }
    }

    public static UICamera mainCamera
    {
        get
        {
            if (mMain == null) mMain = Object.FindObjectOfType<UICamera>();
            return mMain;
        }
    }

    public static Camera currentCamera { get { return mainCamera != null ? mainCamera.cachedCamera : null; } }

    /// <summary>
    /// Sends the widget the message of a touch (OnPress, OnClick, OnSelect, ...), as the camera does on input.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static bool IsPressed(GameObject go)
    {
        return go != null && currentTouch.pressed == go;
    }

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        return cachedCamera.WorldToScreenPoint(position);
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        return cachedCamera.ScreenToWorldPoint(position);
    }

    protected virtual void Awake()
    {
        if (mMain == null) mMain = this;
    }

    protected virtual void OnDestroy()
    {
        if (mMain == this) mMain = null;
    }
}
