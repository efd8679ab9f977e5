/*
 * Defines the numbered action states and four role states: idle, injured, jump and salute. Each
 * state drives a sprite's upper-body and lower-body animations through a shared RoleActionCtl.
 * DoAction starts a state's animations, and StateEnd returns the next state or None to stay; its
 * time checks assume it is called repeatedly. Timestamps and flags kept on the controller
 * (HitTime, switchEndTime, weaponChangeTime, isSwitch, isInjure) let the idle state layer hit and
 * weapon-switch clips over its stand pose. For JumpState, InitParam must run before DoAction and
 * StateEnd. It computes the ballistic arc that StateEnd then follows through its landing phases.
 */
using AldaRix.GameEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Teleport;
using AldaRix.UIEngine;
using RalroTia;

/// <summary>
/// The states of the action state machines, used as indexes into their state arrays: a
/// monster's hold the first 13 (up to Plant), a role's All. Walk, Injure and MoBai are the
/// role machine's names for Move, Injured and Salute.
/// </summary>
public enum ActionState
{
    /// <summary>
    /// Every state's StateEnd in this file returns None when it wants to stay in its current state.
    /// </summary>
    None = -1,
    Idle = 0,
    Move = 1,
    Walk = Move,
    Attack = 2,
    Injured = 3,
    Injure = Injured,
    Death = 4,
    Birth = 5,
    Cast = 6,
    Collect = 7,
    Salute = 8,
    MoBai = Salute,
    Jump = 9,
    ChuanGong = 10,
    ShenGeJueXing = 11,
    Plant = 12,
    /// <summary>
    /// All equals the number of real states (0 to 12), so it can size a role machine's state array.
    /// </summary>
    All = 13,
}

//闲置状态
public class IdlekState : ActionBase
{
    /// <summary>
    /// 站立动作名称
    /// </summary>
    private string[][] StandClipNames = null;
	private GSprite CurrentSprite;
    private RoleActionCtl ActionCtl;
    /// <summary>
    /// These four flags are snapshots taken in DoAction. StateEnd compares them with the sprite's
    /// live flags to notice a change of mount, flight or guard stance.
    /// </summary>
    private bool isOnHorse;
    private bool isFlying;
    private bool isGuarding;
    private bool isInjure;
    private float switchTime;
    private float HitEndTime;
    private string UpperActionName;
    private string UnderActionName;
    /// <summary>
    /// Set when a guarded Hit clip was started on the upper body, so StateEnd knows to put the
    /// stand clip back once ActionCtl.HitTime passes.
    /// </summary>
    private bool isPlayHit;


    public IdlekState(GSprite sp, RoleActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
        // The table is built per state, from this sprite's occupation, so the flight row's
        // special case for occupation 4 applies only to sprites of occupation 4.
        if (StandClipNames == null)
        {
            // Row 0 holds ground clips, row 1 flight clips ("Fly_" prefix) and row 2 riding
            // prefixes ("Ride_"). Each column is a WeaponStates value, and column 0 has no weapon
            // part, so row 0 column 0 is just "Stand".
            StandClipNames = new string[3][];

            StandClipNames[0] = new string[8];
            //初始化站立状态下8个可能的动画名称
            for (int i = 0; i < 8; i++)
            {
                StringBuilder letter = new StringBuilder();
                if (i > 0)
                {
                    letter.Append((WeaponStates)i);
                }
                letter.Append("Stand");
                StandClipNames[0][i] = letter.ToString();
            }

            StandClipNames[1] = new string[8];
            //初始化站立状态下8个可能的动画名称
            for (int i = 0; i < 8; i++)
            {
                StringBuilder letter = new StringBuilder("Fly_");
                if (i > 0)
                {
                    // For occupation 4 only, column 1 of the flight row takes the name of
                    // WeaponStates.SD instead of the name of (WeaponStates)1.
                    if (sp.Occupation == 4)   //妖姬
                    {
                        if (i == 1) //堕落
                            letter.Append(WeaponStates.SD);
                        else
                            letter.Append((WeaponStates)i);
                    }
                    else
                        letter.Append((WeaponStates)i);
                }
                
                letter.Append("Stand");
                StandClipNames[1][i] = letter.ToString();
            }

            StandClipNames[2] = new string[8];
            //初始化站立状态下8个可能的动画名称
            for (int i = 0; i < 8; i++)
            {
                StringBuilder letter = new StringBuilder("Ride_");
                if (i > 0)
                {
                    letter.Append((WeaponStates)i);
                }
                // The riding row gets no "Stand" suffix, because GetUpperName appends the mount's
                // own upper idle clip name to it.
                StandClipNames[2][i] = letter.ToString();
            }
        }
    }

    /// <summary>
    /// Picks the row by posture and the column by weapon. Riding always uses row 2. Water or flight
    /// uses row 1 only outside a safe region, otherwise row 0. The weapon column is used only while
    /// guarding; an unguarded sprite gets column 0.
    /// </summary>
    private string GetUpperName()
    {
        int stateIndex = 0;
        if (CurrentSprite.OnHorse)
        {
            stateIndex = 2;
        }
        else if (CurrentSprite.InWater || CurrentSprite.IsFlying)
        {
            if (!CurrentSprite.IsInSafeRegion)
                stateIndex = 1;
        }

        int weaponIndex = 0;
        if (CurrentSprite.IsGuarding)
            weaponIndex = (int)CurrentSprite.WeaponState;

        // stateIndex is 2 only when OnHorse is true, so this branch is taken exactly for riding.
        if (CurrentSprite.OnHorse && stateIndex == 2)
        {
            return StandClipNames[stateIndex][weaponIndex] + CurrentSprite.HorseVO.OnHorseIdleUper;
        }
        else
        {
            return StandClipNames[stateIndex][weaponIndex];
        }
    }

    /// <summary>
    /// Makes the same posture choice as GetUpperName for the lower body. A sprite in water or
    /// flying inside a safe region falls through to the ground choices below.
    /// </summary>
    private string GetUnderName()
    {
        if (CurrentSprite.OnHorse)
        {
            return CurrentSprite.HorseVO.OnHorseIdleUnder;
        }
        else if (CurrentSprite.InWater || CurrentSprite.IsFlying)
        {
            if( !CurrentSprite.IsInSafeRegion )
                return "Fly_XStand";
        }
        if (CurrentSprite.IsGuarding && !CurrentSprite.OnHorse)
        {
            // While guarding, occupation 4 gets a lower clip that depends on whether its weapon
            // state is S, and every other occupation gets one shared guard clip.
            if (CurrentSprite.Occupation == 4)
            {
                if (CurrentSprite.WeaponState == WeaponStates.S)
                    return "XSStand";
                else
                    return "XDStand";
            }
            else
                return "XZStand";
        }

        return "XStand";
    }

    /// <summary>
    /// Takes the flag snapshots and clears any pending injury, so a hit from before entering idle
    /// does not play.
    /// </summary>
    public void DoAction()
    {
        isOnHorse = CurrentSprite.OnHorse;
        isFlying = CurrentSprite.IsFlying;
        isGuarding = CurrentSprite.IsGuarding;
        ActionCtl.isInjure = false;
        // During a weapon switch the upper body keeps playing the Switch clip, so only the lower
        // body is set, with an empty upper name.
        if (ActionCtl.isSwitch == false)
        {
            // Weapons go to their guard position only when guarding outside a safe region.
            CurrentSprite.ChangeWeaponsPosition(CurrentSprite.IsGuarding && !CurrentSprite.IsInSafeRegion);
            UpperActionName = GetUpperName();
            UnderActionName = GetUnderName();
            ActionCtl.tmAnim.PlayAnimation(UpperActionName, UnderActionName);
        }
        else
        {
            UnderActionName = GetUnderName();
            ActionCtl.tmAnim.PlayAnimation(string.Empty, UnderActionName);
        }

        CurrentSprite.ChangeWingsAction(GActions.Stand);
        CurrentSprite.ChangeHorseAction(GActions.Stand);
    }

    public void ExitState()
    {
    }

    public void ReEnter()
    {
    }

    /// <summary>
    /// Always returns None, so idle never leaves itself. It keeps doing these steps in order: end a
    /// finished hit overlay, react to a new injury, start a switch when the guard stance flips,
    /// apply the delayed weapon move, end a finished switch, then refresh both clips when the
    /// posture flags change.
    /// </summary>
    public ActionState StateEnd()
    {
        if (isPlayHit && Time.time >= ActionCtl.HitTime)
        {
            UpperActionName = GetUpperName();
            ActionCtl.tmAnim.PlayAnimation(UpperActionName, string.Empty);
            isPlayHit = false;
        }
        if (ActionCtl.isInjure)
		{
			// A hit overlay plays only while guarding and not switching; otherwise the injury flag
			// is simply cleared.
			if (CurrentSprite.IsGuarding && ActionCtl.isSwitch == false)
			{
				ActionCtl.tmAnim.PlayAnimation("Hit", string.Empty);
                CurrentSprite.ChangeWeaponsPosition(true);
				AnimationClip _clip = ActionCtl.tmAnim.GetClip("Hit");
				// HitTime is extended only once the previous hit has finished, so hits landing
				// during a running Hit clip do not push its end later.
				if (null != _clip && ActionCtl.HitTime <= Time.time)
				{
					ActionCtl.HitTime = Time.time + _clip.length;
                    isPlayHit = true;
				}
				
				// Range(0, 10) on ints yields 0 to 9, so values 0 and 1 give a 20% chance of a
				// hurt shout.
				int probability = UnityEngine.Random.Range(0, 10);
				if (probability < 2)
				{
					// Range(1, 4) yields 1, 2 or 3. That digit is appended after the trailing "0"
					// of the key, so a roll of 2 makes the key end in "02". An occupation outside
					// 0 to 4 leaves the key as the bare digit.
					int shoutSuffix = UnityEngine.Random.Range(1, 4);
					string shoutSoundKey = string.Empty;
					if (CurrentSprite.Occupation == 0)
					{
						shoutSoundKey = "MISC_Player_Shout_Hurt_ZS0";
					}
					else if (CurrentSprite.Occupation == 1)
					{
						shoutSoundKey = "MISC_Player_Shout_Hurt_FS0";
					}
					else if (CurrentSprite.Occupation == 2)
					{
						shoutSoundKey = "MISC_Player_Shout_Hurt_GS0";
					}
					else if (CurrentSprite.Occupation == 3)
					{
						shoutSoundKey = "MISC_Player_Shout_Hurt_SD0";
					}
					else if (CurrentSprite.Occupation == 4)
					{
						shoutSoundKey = "MISC_Player_Shout_Hurt_MJ0";
					}
					shoutSoundKey += shoutSuffix.ToString();
					RalroTiaManager.Instance.PlaySound(shoutSoundKey, 1f, 0f, false);
				}
				ActionCtl.isInjure = false;
			}
			else
			{
				ActionCtl.isInjure = false;
			}
		}

		// The guard snapshot is refreshed later in this same call, so a stance flip starts the
		// Switch clip only once.
		if ((isGuarding != CurrentSprite.IsGuarding))
		{
			ActionCtl.tmAnim.PlayAnimation("Switch", string.Empty);
			ActionCtl.isSwitch = true;
			AnimationClip _clip = ActionCtl.tmAnim.GetClip("Switch");
			if (_clip != null)
				ActionCtl.switchEndTime = Time.time + _clip.length;
            // The weapon move is deferred 0.2 s into the switch. A weaponChangeTime of 0 means no
            // move is pending.
            ActionCtl.weaponChangeTime = Time.time + 0.2f;
		}

        if(ActionCtl.weaponChangeTime>0 && Time.time >= ActionCtl.weaponChangeTime )
        {
            ActionCtl.weaponChangeTime = 0;
            CurrentSprite.ChangeWeaponsPosition(CurrentSprite.IsGuarding && !CurrentSprite.IsInSafeRegion);
        }

		// If the Switch clip was missing, switchEndTime keeps its earlier value, so the switch
		// ends as soon as that old time has passed.
		if (ActionCtl.isSwitch && Time.time >= ActionCtl.switchEndTime)
		{
			UpperActionName = GetUpperName();
			ActionCtl.tmAnim.PlayAnimation(UpperActionName, string.Empty);
			ActionCtl.isSwitch = false;
		}
		
		if (isOnHorse != CurrentSprite.OnHorse 
            || isFlying != CurrentSprite.IsFlying 
            || isGuarding != CurrentSprite.IsGuarding)
		{
			UpperActionName = GetUpperName();
			UnderActionName = GetUnderName();
			// While a switch runs, the upper name is left empty so the Switch clip is not cut off;
			// the switch-end step restores the upper stand clip.
			ActionCtl.tmAnim.PlayAnimation(ActionCtl.isSwitch?string.Empty:UpperActionName, UnderActionName);
			isOnHorse = CurrentSprite.OnHorse;
			isFlying = CurrentSprite.IsFlying;
			isGuarding = CurrentSprite.IsGuarding;
		}
        return ActionState.None;
    }
}

//受击状态
public class InjureState : ActionBase
{
	private GSprite CurrentSprite;
    private RoleActionCtl ActionCtl;
    /// <summary>
    /// The time the current Hit clip finishes, computed in DoAction and checked in StateEnd.
    /// </summary>
    private float hitEndTime;

    public InjureState(GSprite sp, RoleActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }

    public void DoAction()
    {
        ActionCtl.tmAnim.PlayAnimation("Hit", string.Empty);
        AnimationClip hitClip = ActionCtl.tmAnim.GetClip("Hit");
        // A missing Hit clip counts as zero length, so the next StateEnd returns Idle at once.
        hitEndTime = Time.time + (hitClip != null ? hitClip.length : 0f);
        int shoutSuffix;
        shoutSuffix = UnityEngine.Random.Range(1, 4);
        string soundKey = string.Empty;
        if (CurrentSprite.Occupation == 0)
        {
            soundKey = "MISC_Player_Shout_Hurt_ZS0";
        }
        else if (CurrentSprite.Occupation == 1)
        {
            soundKey = "MISC_Player_Shout_Hurt_FS0";
        }
        else if (CurrentSprite.Occupation == 2)
        {
            soundKey = "MISC_Player_Shout_Hurt_GS0";
        }
        else if (CurrentSprite.Occupation == 3)
        {
            soundKey = "MISC_Player_Shout_Hurt_SD0";
        }
        else if (CurrentSprite.Occupation == 4)
        {
            soundKey = "MISC_Player_Shout_Hurt_MJ0";
        }
        soundKey += shoutSuffix.ToString();

        // Unlike the idle state's shout, this one always plays and goes through the sprite, not
        // the sound manager.
        CurrentSprite.PlaySpriteSound(soundKey);
    }

    public void ExitState()
    {

    }

    public void ReEnter()
    {
    }

    public ActionState StateEnd()
    {
        // The hit clip plays on the animator (a role sprite has no Animation), so its length ends it.
        if (Time.time >= hitEndTime)
        {
            return ActionState.Idle;
        }
        return ActionState.None;  
    }
}

public class JumpState : ActionBase
{
    GSprite CurrentSprite;
    private RoleActionCtl ActionCtl;
    /// <summary>
    /// Records whether the mount was unloaded for the jump, so phase 2 of StateEnd can restore it.
    /// </summary>
    private bool onHorse = false;

    //抛物线跳跃的重力加速度
    private readonly float G = 40f;
    /// <summary>
    /// 当前跳跃类型
    /// </summary>
    JumpType jumpType;

    /// <summary>
    /// 当前地图跳跃配置
    /// </summary>
    JumpSettingVO curSettingVO;

    /// <summary>
    /// 当前跳跃特效
    /// </summary>
    GDecoration curDeco;

    //跳跃前雾的开启状态
    bool isFog = false;

    #region 跳跃参数
    //起始位置
    Vector3 mStartPos;
    //目标位置
    Vector3 mTarget;
    //速度
    Vector3 mVelocity;
    //移动结束时间
    float mJumpEndTime = 0.0f;
    //开始移动时间
    float mJumpStartTime = 0.0f; 
    // 动作结束时间
    float mJumpActionEndTime = 0.0f;
    //跳跃阶段0:主体跳跃1:落地Jump2 2:落地Jump3 3:结束
    int mJumpPhase;
    #endregion

    public JumpState(GSprite sp, RoleActionCtl Ctl)
    {
        CurrentSprite = sp;
        ActionCtl = Ctl;
    }

    /// <summary>
    /// Indexed directly by Occupation, so it has entries for occupations 0 through 4.
    /// </summary>
    private static readonly string[] JumpSoundFX = 
    { 
        "MISC_Player_Transferfly_ZS",
        "MISC_Player_Transferfly_FS",
        "MISC_Player_Transferfly_GS",
        "MISC_Player_Transferfly_SD",
        "MISC_Player_Transferfly_MJ",
    };

    /// <summary>
    /// Sets up a jump from the sprite's current position to targetPos. It must run before DoAction
    /// and StateEnd, which read the arc and times stored here.
    /// </summary>
    public void InitParam(Vector3 targetPos, int configID)
    {
        curSettingVO = ConfigVO<JumpSettingVO>.Instance.GetData(configID);

        // A decoration from an earlier jump that is still attached to the sprite is destroyed
        // before a new one is made.
        if (curDeco != null && CurrentSprite.FindName(curDeco.Name) != null)
        {
            curDeco.Destroy(); //防止没销毁的情况
        }

        if (curSettingVO != null)
        {
            curDeco = Global.GetDecoration(curSettingVO.GetFx(CurrentSprite.Occupation), new AldaRix.Drawing.Point(0, 0));
        }

        CurrentSprite.Add(curDeco);

        mStartPos = CurrentSprite.The3DGameObject.transform.position;

        mTarget = targetPos;

        // Distance is measured in the horizontal XZ plane only. With no config row, jumpType keeps
        // its value from the previous jump.
        float distance = (float)Math.Sqrt((mStartPos.x - targetPos.x) * (mStartPos.x - targetPos.x) + (mStartPos.z - targetPos.z) * (mStartPos.z - targetPos.z));
        if (curSettingVO != null)
        {
            jumpType = distance > curSettingVO.Distance ? JumpType.LongDistance : JumpType.ShortDistance;
        }
        // The apex sits 10 units above the higher end. Example: start y 0 and target y 4 give apex
        // 14 and hight1 14, so speedY is sqrt(14*2*40) ≈ 33.47 and the rise takes 33.47/40 ≈ 0.837
        // s.
        float maxHight = Mathf.Max(mStartPos.y, targetPos.y) + 10.0f;
        float hight1 = maxHight - mStartPos.y;
        float speedY = (float)Math.Sqrt(hight1 * 2 * G);

        float tm1 = speedY / G;

        float hight2 = maxHight - targetPos.y;
        // The fall from the apex takes sqrt(2h/G). In the example h is 10, so tm2 is sqrt(20/40) ≈
        // 0.707 s and the whole flight tm is about 1.544 s.
        float tm2 = (float)Math.Sqrt(2 * hight2 / G);

        float tm = tm1 + tm2;

        // Horizontal speed spreads the XZ offset evenly over the flight time, so the sprite
        // reaches the target's x and z exactly as it lands.
        mVelocity = new Vector3((targetPos.x - mStartPos.x) / tm, speedY, (targetPos.z - mStartPos.z) / tm);

        AnimationClip anim1 = ActionCtl.tmAnim.GetClip("Jump1");
        if (anim1 != null)
        {
            // Flight starts halfway through Jump1, and phase 0 ends when Jump1 finishes. Without
            // the clip, these times keep the values of the previous jump.
            mJumpStartTime = Time.time + anim1.length * 0.5f;
            mJumpEndTime = mJumpStartTime + tm;
            mJumpActionEndTime = Time.time + anim1.length;
        }

        mJumpPhase = 0;

        if (jumpType == JumpType.LongDistance)
        {
            RalroTiaManager.Instance.PlaySound(JumpSoundFX[CurrentSprite.Occupation]);
        }

        // The fog setting is saved so ExitState switches it back on only if it was on before.
        isFog = RenderSettings.fog;
        RenderSettings.fog = false;
        LeaderSprite leader = CurrentSprite as LeaderSprite;

        onHorse = CurrentSprite.OnHorse;

        // The mount is unloaded for the jump; phase 2 of StateEnd reloads it if the riding data
        // still says riding.
        if (onHorse)
        {
            (CurrentSprite as LeaderSprite).UnLoadMount(false);
        }
        leader.HidePet();
        ActionCtl.tmAnim.PlayFullAnimation("Jump1");

        SelroRel.SetNewStageHide();

        TMUITool.UI(E_UIWindows_Type.E_UIWindows_UIEntrance, false, false, true);

        if (curSettingVO != null && curSettingVO.CamereAngle != 0)
        {
            AldaRix.GameFramework.Logic.Super.CgCtrl.TriggleCgEvent(curSettingVO.CamereAngle);
        }
    }

    public void DoAction()
    {
        // LeaderJumping stays true until landing or exit, both of which clear it.
        Global.Data.LeaderJumping = true;
        Transform t = CurrentSprite.The3DGameObject.transform;

        //数据化地修改参数
        JumpCameraVO m_jumpCameraVO = JumpCameraVO.GetJumpCameraByOccupation(CurrentSprite.Occupation);
        JumpingCameraAnimation cameraAnimation = Camera.main.GetComponent<JumpingCameraAnimation>();
        // The camera animation follows the sprite's transform with per-occupation step distances
        // and durations, and ExitState disables it again.
        if (cameraAnimation != null && m_jumpCameraVO != null)
        {
            cameraAnimation.m_targetTransform = t;
            cameraAnimation.m_firstStepDistance = m_jumpCameraVO.FirstStepDistance;
            cameraAnimation.m_firstStepDuration = m_jumpCameraVO.FirstStepDuration;
            cameraAnimation.m_secondStepDistance = m_jumpCameraVO.SecondStepDistance;
            cameraAnimation.m_secondStepDuration = m_jumpCameraVO.SecondStepDuration;
            cameraAnimation.m_thirdStepDistance = m_jumpCameraVO.ThirdStepDistance;
            cameraAnimation.m_thirdStepDuration = m_jumpCameraVO.ThirdStepDuration;
            cameraAnimation.m_backToNormalDuration = m_jumpCameraVO.BackNormalDuration;
            cameraAnimation.enabled = true;
        }

        //跳跃的情况不执行剧情
        StoryBoard.RemoveStoryBoard(CurrentSprite.RoleID);
    }

    /// <summary>
    /// Undoes what InitParam and DoAction changed: fog, the animator speed raised in phase 1, the
    /// jumping flag, the hidden stage and UI, the camera and the jump decoration.
    /// </summary>
    public void ExitState()
    {
        if (isFog)
        {
            RenderSettings.fog = true;
        }

        if (ActionCtl != null && ActionCtl.tmAnim != null && ActionCtl.tmAnim.anim != null)
        {
            ActionCtl.tmAnim.anim.speed = 1;
        }

        Global.Data.LeaderJumping = false;
        SelroRel.SetNewStageShow();

        TakePhotoUILogic.ForceClose();

        //处理相机的信息
        if (curSettingVO != null)
        {
            if (curSettingVO.CamereFar != 0)
            {
                AldaRix.GameFramework.Logic.Super.CgCtrl.TriggleCgEvent(curSettingVO.CamereFar);
            }
            curSettingVO = null;
        }
        if (curDeco != null)
        {
            CurrentSprite.Remove(curDeco);
            curDeco = null;
        }

        if (null != Camera.main)
        {
            var cameraAnimation = Camera.main.GetComponent<JumpingCameraAnimation>();
            // GetComponent may return null.
            if (cameraAnimation != null && cameraAnimation.enabled)
            {
                cameraAnimation.enabled = false;
            }
        }
    }

    public void ReEnter()
    {
    }

    public ActionState StateEnd()
    {
        // If the sprite or its object is gone, the scene state is restored and the state returns
        // to Idle without landing logic.
        if (CurrentSprite == null || CurrentSprite.The3DGameObject == null)
        {
            RenderSettings.fog = true;
            Global.Data.LeaderJumping = false;
            SelroRel.SetNewStageShow();

            ProcessJumpFinish();
            return ActionState.Idle;
        }
        // Position follows start + v*t - G*t²/2 on y. In the example, at t = 1.544 s, y =
        // 33.47*1.544 - 20*1.544² ≈ 4, the target height.
        if (Time.time > mJumpStartTime && Time.time <= mJumpEndTime)
        {
            //位置
            float delatTime = Time.time - mJumpStartTime;
            Vector3 Pos = mStartPos;
            Pos.x += mVelocity.x * delatTime;
            Pos.z += mVelocity.z * delatTime;
            Pos.y += (mVelocity.y * delatTime - delatTime * delatTime * G / 2);
            (CurrentSprite.The3DGameObject.transform).position = Pos;         
        }

        // After the flight the sprite is snapped to ground height at the target on every call. The
        // logical coordinate is in hundredths, so x = 12.34 becomes 1234, truncated.
        if (Time.time > mJumpEndTime)
        {
            Vector3 range = mTarget;
            Vector3 attackPos = Global.GetGroundPos(range.x, range.z, range.y);
            (CurrentSprite.The3DGameObject.transform).position = attackPos;

            CurrentSprite.Coordinate = new AldaRix.Drawing.Point(
                                            (int)(mTarget.x * 100f), (int)(mTarget.z * 100f));               
        }

        // Phase 0 waits for Jump1. Phase 1 plays Jump2 for long jumps. Phase 2 plays Jump3 and
        // then finishes; phase 3 only falls through to None.
        if (mJumpPhase == 0)
        {
            if (Time.time > mJumpActionEndTime)
            {
                if (jumpType == JumpType.LongDistance)    //长距离播放Jump2
                {
                    AnimationClip clip2 = ActionCtl.tmAnim.GetClip("Jump2");
                    AnimationClip clip3 = ActionCtl.tmAnim.GetClip("Jump3");
                    if (clip3 != null && clip2 != null)
                    {
                        // Jump2 is sped up or slowed down to fill the rest of the flight, minus
                        // half of Jump3. Example: a 1 s Jump2 with 0.5 s left plays at speed 2. If
                        // either clip is missing, phase 1 still starts, and its end time has
                        // already passed, so Jump3 follows on the next call.
                        float maxTime = mJumpEndTime - Time.time-clip3.length*0.5f;                        
                        ActionCtl.tmAnim.anim.speed = clip2.length/maxTime;
                        ActionCtl.tmAnim.PlayFullAnimation("Jump2");
                        mJumpActionEndTime = Time.time + maxTime;
                    }
                    mJumpPhase = 1;
                }
                else  //短距离直接进入Jump3
                {
                    ActionCtl.tmAnim.anim.speed = 1;
                    ActionCtl.tmAnim.PlayFullAnimation("Jump3");
                    AnimationClip landClip = ActionCtl.tmAnim.GetClip("Jump3");
                    // A short jump's landing clip runs at normal speed and does not end before the
                    // flight does.
                    mJumpActionEndTime = Mathf.Max(mJumpEndTime, Time.time + (landClip != null ? landClip.length : 0f));
                    mJumpPhase = 2;
                }
            }
        }
        else if (mJumpPhase == 1)
        {
            if (Time.time > mJumpActionEndTime)
            {
                ActionCtl.tmAnim.anim.speed = 1;
                ActionCtl.tmAnim.PlayFullAnimation("Jump3");
                // A missing Jump3 clip gives it no length.
                AnimationClip jump3Clip = ActionCtl.tmAnim.GetClip("Jump3");
                mJumpActionEndTime = Time.time + (jump3Clip != null ? jump3Clip.length : 0f);
                mJumpPhase = 2;
            }
        }
        else if (mJumpPhase == 2)
        {
            // Landing restores the mount according to the current riding data, shows the pet, and
            // resumes or cancels the automatic route.
            if (Time.time > mJumpActionEndTime)
            {
                mJumpPhase = 3;
                CurrentSprite.Coordinate = new AldaRix.Drawing.Point((int)(mTarget.x * 100f),
                                            (int)(mTarget.z * 100f));
                Global.Data.LeaderJumping = false;
                LeaderSprite leader = CurrentSprite as LeaderSprite;

                if (onHorse)
                {
                    if (Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null)
                    {
                        if (Global.Data.roleData.mountsDataV2.IsRiding)
                        {
                            leader.LoadMount();
                        }
                        else
                        {
                            leader.UnLoadMount(false);
                        }
                    }
                    onHorse = false;
                }

                leader.ShowPet();
                bool newMap = true;
                // The last waypoint of the route is checked. If it is on this map and its grid
                // cell holds a value from 10 to 99, the object "Teleport" + value is looked up. A
                // found teleport whose Type is not 1 cancels the route instead of continuing it.
                if (Global.Data.AutoRoadItemsList != null && Global.Data.AutoRoadItemsList.Count > 0)
                {
                    RoadItem path = Global.Data.AutoRoadItemsList[Global.Data.AutoRoadItemsList.Count - 1];
                    if (Global.Data.roleData != null && path.MapID == Global.Data.roleData.MapCode)
                    {
                        AldaRix.Drawing.Point p = Global.Data.GameScene.CurrentMapData.CentiMeter2Grid(path.ToPos);
                        int teleValue = Global.Data.GameScene.CurrentMapData.TerrainWithTeleports[p.X, p.Y];
                        if (teleValue >= 10 && teleValue < 100)
                        {
                            GTeleport tele = ObjectsManager.FindObject("Teleport" + teleValue) as GTeleport;
                            if (tele != null && tele.Type != 1)
                                newMap = false;
                        }
                    }
                }

                if (newMap)
                    Global.Data.GameScene.ProcessAutoFindRoad();
                else
                    Global.Data.GameScene.CancelAutoFindRoad(true);
                // Auto-fight starts only outside City scenes and outside the leader's safe region.
                if (Global.GetMapSceneUIClass() != AldaRix.GameFramework.Logic.SceneUIClasses.City && !Global.Data.GameScene.Leader.IsInSafeRegion)
                {    //执行自动打怪
                    Global.Data.GameScene.StartAutoFight();
                }
                SelroRel.SetNewStageShow();
                return ActionState.Idle;
            }
        }

        return ActionState.None;
    }

    private void ProcessJumpFinish()
    {
    }
}

public class MoBaiState : ActionBase
{
    /// <summary>
    /// The upper clip is the same whether riding or not; only the lower clip switches to the riding
    /// pose.
    /// </summary>
    private const string UpAnimName = "Hit";
    private const string UpRideAnimName = "Hit";
    private const string UnderAnimName = "XStand";
    private const string UnderRideAnimName = "Ride_X";

    private GSprite CurrentSprite;
    private RoleActionCtl ActionCtl;

    public MoBaiState(GSprite sp, RoleActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }

    public void DoAction()
    {
        string upAnimName = UpAnimName;
        string underAnimName = UnderAnimName;

        if (CurrentSprite.OnHorse)
        {
            upAnimName = UpRideAnimName;
            underAnimName = UnderRideAnimName;

        }

        ActionCtl.tmAnim.PlayAnimation(upAnimName, underAnimName);
    }

    public void ExitState()
    {
    }

    public void ReEnter()
    {
    }

    /// <summary>
    /// Always returns None, so the salute lasts until something outside this state changes it.
    /// </summary>
    public ActionState StateEnd()
    {
        return ActionState.None;
    }
}
