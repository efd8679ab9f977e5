/*
 * Moves the object from where it stands on enable toward a target over a set duration, following
 * the target if it moves and optionally lifting it along a parabolic arc, then disables itself.
 */
using UnityEngine;

public class FxMoveTowardsTarget : MonoBehaviour
{
    public Transform target;
    public float duration;
    public float maxHeight;

    private Transform mTransform;

    private Vector3 mStartPos;
    private Vector3 mEndPos;
    private float mStartTime;
    private float mInvDuration;

    private void Awake()
    {
        mTransform = transform;
    }

    private void OnEnable()
    {
        // Without a target the component turns itself off and no motion starts.
        if (!target)
        {
            this.enabled = false;
            return;
        }

        mInvDuration = 1 / duration;
        mStartPos = mTransform.position;
        mEndPos = target.position;
        mStartTime = Time.time;
    }

    private void Update()
    {
        if (target)
        {
            mEndPos = target.position;
        }
        float time = (Time.time - mStartTime) * mInvDuration;
        // Vector3.Lerp clamps its factor to 0..1, so the object comes to rest at the target's
        // current position.
        Vector3 newPos = Vector3.Lerp(mStartPos, mEndPos, time);

        // add height
        if (maxHeight > 0)
        {
            if (time > 1)
            {
                time = 1;
            }
            // 4·t·(1−t) is 0 at both ends and 1 at t = 0.5, so the arc peaks at maxHeight halfway
            // through.
            newPos.y += maxHeight * time * (1 - time) * 4;
        }

        mTransform.position = newPos;

        if (Time.time - mStartTime > duration)
        {
            this.enabled = false;
        }
    }
}
