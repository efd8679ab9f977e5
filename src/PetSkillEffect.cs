/*
 * Moves a skill effect object toward a target sprite over a fixed time window, then removes it.
 * Init records the target position and the end time. The end time is the gap between the skill
 * action's start time and its fly decoration's start time, converted from milliseconds to seconds.
 * ManualUpdate runs once per frame. It follows the target's 3D object, lerps toward it and faces
 * it until the end time, then snaps onto the target, removes the object and disables itself.
 * OnDisable clears the init flag, so a re-enabled effect stays still until Init is called again.
 */
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;

public class PetSkillEffect : ManualUpdateBehaviour
{

    public GSprite target;

    float mEndTime;
    float mLastTime;
    public Vector3 targetPos = Vector3.zero;
    bool mIsInit = false;

    public void Init(int magicCode)
    {

        mIsInit = true;
        this.enabled = true;
        mLastTime = Time.time;
        if (target != null && target.HitPoint)
        {
            targetPos = target.HitPoint.position;
        }

		// If the magic code is negative or any lookup below fails, mEndTime keeps its old value (0
		// on a fresh instance), so the next update finishes the flight at once.
		if (magicCode < 0)
		{
            return;
		}
		AldaRix.Common.ListView<SkillActionsVO> lv = SkillActionsVO.GetSkillAction(magicCode);
		if(lv == null) 
            return;

        var skActVo = lv[0];
		MagicInfoVO magicInfo = null;
		if(!ConfigVO<MagicInfoVO>.Instance.GetData().TryGetValue(magicCode, out magicInfo))
			return;
        int code = Global.GetMagicCode(magicInfo.FlyDecoration);
        DecorationVO vo = null;
		if(!ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(code, out vo))
			return ;
        // Example: an action StartTime of 800 and a decoration StartTime of 300 give a flight of
        // (800 - 300) * 0.001 = 0.5 seconds.
        mEndTime = Time.time + (skActVo.StartTime - vo.StartTime) * 0.001f;
    }

	protected override void OnDisable ()
	{
		base.OnDisable ();
        mIsInit = false;
	}

	public override void ManualUpdate()
    {

        // mLastTime is set before the init check, so below it equals the current time and mEndTime
        // - mLastTime is the flight time still remaining.
        mLastTime = Time.time;
        if (!mIsInit)
        {
            return;
        }
        if (target != null &&
            null != target.The3DGameObject)
        {
            targetPos = target.The3DGameObject.transform.position;
        }

        if (Time.time >= mEndTime)
        {

            transform.position = this.targetPos;
            ManagedObject.RemoveObject(gameObject);
            this.enabled = false;
        }
        else
        {
            // Each frame covers deltaTime out of the remaining time. With 0.2 s left and a 0.05 s
            // frame, the effect moves 0.25 of the way; a late frame is capped at 1 so it never
            // overshoots.
            float interpolationDeg = Time.deltaTime / (mEndTime - mLastTime);
            if (interpolationDeg > 1)
            {
                interpolationDeg = 1;
            }
            transform.position = Vector3.Lerp(transform.position, targetPos, interpolationDeg);
            // LookRotation needs a non-zero direction, so the rotation is only updated while the
            // effect has not yet reached the target.
            if (targetPos != transform.position)
            {
                transform.rotation = Quaternion.LookRotation(targetPos - transform.position);
            }
        }

    }
}
