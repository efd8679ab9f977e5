// Stands in for the UI widget library: keeps a UI object over a target in the game world, seen through the game camera and placed through the UI camera.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    public Camera uiCamera;

    protected virtual void Update()
    {
        ManualUpdate();
    }

    public void ManualUpdate()
    {
        if (target == null) return;
        if (gameCamera == null) gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        if (gameCamera == null || uiCamera == null) return;
        Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
        transform.position = uiCamera.ViewportToWorldPoint(pos);
        Vector3 local = transform.localPosition;
        local.z = 0f;
        transform.localPosition = local;
    }

    public void ReflushRender(int frame)
    {
        ManualUpdate();
    }
}
