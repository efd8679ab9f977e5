/*
 * Moves a sprite's 3D object in a straight line to a target over a fixed time with constant
 * acceleration, then snaps its logical coordinate to the target. Init starts the motion, Update
 * advances it after an optional delay, and StopMoveSkill ends it early. While a role sprite moves,
 * Global.Data.LeaderSkillMoving is true.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.GameCore;
using AldaRix.Drawing;


public class LeaderMove : MonoBehaviour
{
    private GSprite mLeader;
    private Vector3 mTargetWorldPos = Vector3.zero;
    private Vector3 mMoveDirection;
    private int mTargetX = 0;
    private int mTargetY = 0;
    private float mCurrentSpeed = 0f;
    private float mAcceleration = 0f;
    private float mTime = 0f;
    private float mStartTime = 0;

    public void Init(GSprite leader, int targetX, int targetY, float duration, float delay = 0f)
    {
        mStartTime = Time.time + delay;
        mTargetX = targetX;
        mTargetY = targetY;

        mLeader = leader;

        // Target coordinates are scaled by 0.01 into world x and z, and the current height is
        // kept.
        mTargetWorldPos = new Vector3(targetX * 0.01f, mLeader.The3DGameObject.transform.localPosition.y, targetY * 0.01f);

        if (mLeader.SpriteType == ENUMSPRITETYPE.ST_ROLE)
        {
            Global.Data.LeaderSkillMoving = true;
        }
        
        mMoveDirection = mTargetWorldPos - mLeader.The3DGameObject.transform.localPosition;
        float distance = mMoveDirection.magnitude;

        // A zero distance leaves the direction as a zero vector instead of dividing by zero.
        if (!Mathf.Approximately(distance, 0f) && distance != 0f)
        {
            mMoveDirection /= distance;
        }

        mTime = duration;
        float avgSpeed = distance / mTime;

        // Speed starts at half the average and ends at 1.5 times it, so the mean covers the
        // distance exactly. For example, distance 4 over 2 s gives average 2, start speed 1,
        // acceleration 1 and end speed 3, and (1 + 3) / 2 * 2 = 4.
        mCurrentSpeed = avgSpeed * 0.5f;

        mAcceleration = avgSpeed / mTime;

        enabled = true;
    }

    /// <summary>
    /// Returns whether a move was running, and an unfinished move jumps to the target coordinate.
    /// </summary>
    public bool StopMoveSkill()
    {
        if (enabled)
        {
            enabled = false;
            if (mTime > 0)
            {
                mTime = 0;
                mLeader.Coordinate = new AldaRix.Drawing.Point(mTargetX, mTargetY);
                if (mLeader.SpriteType == ENUMSPRITETYPE.ST_ROLE)
                {
                    Global.Data.LeaderSkillMoving = false;
                }
            }
            return true;
        }
        return false;
    }
	
	void Update()
    {
        if (Time.time < mStartTime)
        {
            return;
        }

        mTime -= Time.deltaTime;
        if (mTime <= 0f)
        {
            enabled = false;
            if (mLeader != null)
            {
                mLeader.Coordinate = new AldaRix.Drawing.Point(mTargetX, mTargetY);
                if (mLeader.SpriteType == ENUMSPRITETYPE.ST_ROLE)
                {
                    Global.Data.LeaderSkillMoving = false;
                }
            }
            return;
        }

        float newSpeed = mCurrentSpeed + mAcceleration * Time.deltaTime;
        if (mLeader != null && mLeader.The3DGameObject)
        {
            // Averaging the old and new speed makes each step exact for constant acceleration.
            mLeader.The3DGameObject.transform.localPosition += mMoveDirection * (newSpeed + mCurrentSpeed) * 0.5f * Time.deltaTime;
        }

        mCurrentSpeed = newSpeed;
    }
}
