/*
 * Locks the object's world rotation to its rotation at Start, reapplying it after each frame's
 * updates so that parent motion cannot turn it.
 */
using UnityEngine; 

public class FxFixedRotation : MonoBehaviour
{
	void Start ()
    {
        mTrans = transform;
        mFixedRotation = mTrans.rotation;
	}
	void LateUpdate ()
    {
        mTrans.rotation = mFixedRotation;
	}

    Transform mTrans;
    Quaternion mFixedRotation;
}
