using UnityEngine;

/// <summary>
/// Fits the UI camera to the UI design size: on a screen narrower than the design, the view widens
/// so the whole design width stays visible.
/// </summary>
public class MyAnchorCamera : MonoBehaviour
{
    public float suitableUI_width = 960f;
    public float suitableUI_height = 540f;

    void Start()
    {
        ForceUpdateCameraMatrix();
    }

    public void ForceUpdateCameraMatrix()
    {
        Camera cam = GetComponent<Camera>();
        if (cam == null || Screen.height <= 0 || suitableUI_height <= 0f)
        {
            return;
        }
        float designAspect = suitableUI_width / suitableUI_height;
        float screenAspect = Screen.width / (float)Screen.height;
        cam.orthographicSize = screenAspect < designAspect ? designAspect / screenAspect : 1f;
    }
}
