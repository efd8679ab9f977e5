/*
 * Turns the object about its Y axis only, toward the target, which is the main camera unless local
 * is set; with local set, it holds the identity rotation.
 */
using UnityEngine;

/// <summary>
/// Always rotate to look at the main camera,only rotate y axis.
/// </summary>

public class FxLookAtCameraYRotateOnly : ManualUpdateBehaviour
{
    public bool local;
    public Transform target;

    Transform mTransform;

    protected override void Start()
    {
        base.Start();
        mTransform = transform;
        Camera cam = null;
        if (!local)
        {
            cam = UIManage.GetInstance().MainCamera;
        }
        if (cam)
        {
            target = cam.transform;
        }
    }

    public override void ManualUpdate()
    {
        if (local)
        {
            mTransform.rotation = Quaternion.identity;
        }
        else if (target)
        {
            Vector3 toCam = target.position - mTransform.position;
            // Zeroing the height difference keeps the object upright whatever the camera's
            // elevation.
            toCam.y = 0;
            mTransform.rotation = Quaternion.LookRotation(toCam);
        }
        else if (UIManage.GetInstance().MainCamera != null)
        {
            // With no target at Start, later updates keep retrying the main camera; turning begins
            // the update after one is found.
            target = UIManage.GetInstance().MainCamera.transform;
        }
    }
}
