/*
 * Same slide as LeaderMoveUI but with no delay, and when time runs out it destroys the moved
 * object instead of restoring it.
 */
using UnityEngine;

/// <summary>
/// 仅仅用于首充的动画之外的动画
/// </summary>
public class OtherMoveUI : MonoBehaviour
{
    private GameObject MoveObj;
    private float mDistance = 0f;
    private float mTime = 0f;
    private float mSpeed = 0f;
    private Vector3 initPos = Vector3.zero;
    private Vector3 InversePos = Vector3.zero;
    bool mForward = true;
    public void Init(GameObject go, float length, float speed, float duration, bool forward)
    {
        MoveObj = go;
        mDistance = length;
        mTime = duration;
        mSpeed = speed;
        initPos = new Vector3(go.transform.position.x, go.transform.position.y, go.transform.position.z);

        if (!forward)
        {
            InversePos = new Vector3(go.transform.position.x, go.transform.position.y, go.transform.position.z);
            InversePos += go.transform.forward * length;

            MoveObj.transform.position = InversePos;
        }
        mForward = forward;
    }

    /// <summary>
    /// Because mTime is zeroed, the next Update destroys MoveObj right after this reset.
    /// </summary>
    public void Stop()
    {
        MoveObj.transform.position = initPos;
        mTime = 0f;
    }

    void Update()
    {
        // The timer counts from the first frame after Init, since there is no delay.
        mTime -= Time.deltaTime;
        if (mTime <= 0f)
        {
            Destroy(MoveObj);
            return;
        }


        if (mForward)
        {
            // Forward steps are mSpeed units per frame, clamped at mDistance from the start.
            if (Vector3.Distance(initPos, MoveObj.transform.position + this.transform.forward * mSpeed) >= mDistance)
            {
                MoveObj.transform.position = initPos + this.transform.forward * mDistance;
            }
            else
            {
                MoveObj.transform.Translate(MoveObj.transform.forward * mSpeed, Space.World);
            }

        }
        else
        {
            // Reverse steps run until the object is at least mDistance back from its shifted
            // start.
            if (Vector3.Distance(InversePos, MoveObj.transform.position) < mDistance)
            {
                MoveObj.transform.Translate(-MoveObj.transform.forward * mSpeed, Space.World);
            }
        }
    }
}
