/*
 * Each manual update turns this object to face the main camera cached in Awake; if there was no
 * main camera then, it never rotates.
 */
using UnityEngine;

public class LookAtCamera : ManualUpdateBehaviour
{
    private Transform mTransform;

    private Transform mCamTrans;

    private void Awake()
    {
        if ((bool)Camera.main)
        {
            mCamTrans = Camera.main.transform;
        }

        mTransform = transform;
    }

    public override void ManualUpdate()
    {
        if (mCamTrans != null)
        {
            mTransform.rotation = Quaternion.LookRotation(mCamTrans.position - mTransform.position);
        }
    }
}
