/*
 * On each ManualUpdate, turns the object to face the main camera from UIManage or a preassigned
 * mCamTrans; with local set, it holds a fixed 180-degree yaw instead.
 */
using UnityEngine;

/// <summary>
/// Always rotate to look at the main camera.
/// </summary>

public class FxLookAtCamera : ManualUpdateBehaviour
{
    public bool local = false;
    Transform mTransform;
    public Transform mCamTrans;

    protected override void Start()
    {
        base.Start();
        mTransform = transform;
        Camera cam = null;
        // The camera is looked up only when local is off and no transform was assigned; if the
        // lookup finds nothing, mCamTrans stays null and the object keeps its rotation.
        if (!local && !mCamTrans)
        {
            cam = UIManage.GetInstance().MainCamera;
        }
        if (cam)
        {
            mCamTrans = cam.transform;
        }
    }

    public override void ManualUpdate()
    {
        if (!mTransform)
        {
            return;
        }
        if(local)
        {
            mTransform.rotation = Quaternion.Euler(0f, -180f, 0f);
        }else
        {
            if (mCamTrans)
            {
                // LookRotation uses world up, so the object also pitches toward the camera.
                mTransform.rotation = Quaternion.LookRotation(mCamTrans.position - mTransform.position);
            }
        }
    }
}
