/*
 * Slides an object along its forward axis for a set time after an optional delay, then returns it
 * to its start and disables itself.
 */
using UnityEngine;

/// <summary>
/// 仅仅用于首充的动画
/// </summary>
public class LeaderMoveUI : MonoBehaviour
{
    private GameObject MoveObj;
    private float mDistance = 0f;
    private float mTime = 0f;
    private float mSpeed = 0f;
    private float mdelay = 0f;
    private Vector3 initPos = Vector3.zero;
    private Vector3 InversePos = Vector3.zero;
    bool mForward = true;
    public void Init(GameObject go, float length, float speed, float duration, bool forward, float delay = 0f)
    {
        MoveObj = go;
        mDistance = length;
        mTime = duration;
        mSpeed = speed;
        mdelay = delay;
        initPos = new Vector3(go.transform.position.x, go.transform.position.y, go.transform.position.z);

        // In reverse mode the object starts length units ahead and slides back toward its start.
        if (!forward)
        {
            InversePos = new Vector3(go.transform.position.x, go.transform.position.y, go.transform.position.z);
            InversePos += go.transform.forward * length;

            MoveObj.transform.position = InversePos;
        }
        mForward = forward;
    }

    /// <summary>
    /// Resets the position at once and zeroes the timer, so the next Update after any remaining
    /// delay disables the component.
    /// </summary>
    public void Stop()
    {
        MoveObj.transform.position = initPos;
        mTime = 0f;
    }

    void Update()
    {
        mdelay -= Time.deltaTime;
        if (mdelay > 0)
            return;

        mTime -= Time.deltaTime;
        if (mTime <= 0f)
        {
            enabled = false;
            MoveObj.transform.position = initPos;
            return;
        }


        if (mForward)
        {
            // Steps are mSpeed units per frame, not per second, and are clamped at mDistance from
            // the start.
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
            // Reverse steps continue until the object is at least mDistance back from InversePos.
            if (Vector3.Distance(InversePos, MoveObj.transform.position) < mDistance)
            {
                MoveObj.transform.Translate(-MoveObj.transform.forward * mSpeed, Space.World);
            }
        }
    }
}
