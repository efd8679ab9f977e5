/*
 * Runs a per-sprite animation state machine. RoleActionCtl keeps one ActionBase object for each
 * ActionState, indexed by the enum value, along with a priority table. Its Update polls the
 * current state's StateEnd every frame; when that returns anything other than None, the old state
 * gets ExitState and the new one gets DoAction. MoveState builds separate upper-body and
 * lower-body animation names from the sprite's horse, flying/water, guarding and safe-region
 * flags, and rebuilds them whenever those flags change. PlantState and ShenGeJueXingActionState
 * play one full-body animation until their end test passes. TMAnimation drives the Animator by
 * toggling bool parameters named after clips and by setting layer 1's weight; the states share
 * timers and flags stored on RoleActionCtl.
 */
using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

/// <summary>
/// Movement state. DoAction snapshots the sprite's flags, and StateEnd compares that snapshot with
/// the live flags each frame to decide when to re-pick animations, move weapons or switch
/// footsteps.
/// </summary>
public class MoveState : ActionBase
{
    private GSprite CurrentSprite;
    private RoleActionCtl ActionCtl;
    private string UpperActionName;
    private string UnderActionName;

    /// <summary>
    /// The snapshot is written in DoAction and refreshed in StateEnd after any difference is
    /// handled; a mismatch with the sprite's live value is what triggers a replay.
    /// </summary>
    private bool isInSafeRegion;
    private bool isOnHorse;
    private bool isFlying;
    private bool isGuarding;
    private bool isPlayHit;
    private float switchTime;

    public MoveState(GSprite sp, RoleActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }

    /// <summary>
    /// Builds the upper-body name as an optional prefix, then the weapon state (only while
    /// guarding), then a walk/run segment. Example: a sprite on foot that is flying outside the
    /// safe region and guarding gets "Fly_" + weapon state + "Run". A sprite on a horse in the safe
    /// region that is not guarding gets "Ride_" + HorseVO.OnHorseWalkUper.
    /// </summary>
    private string GetUpperName()
    {
        bool bAddFly = false;
        System.Text.StringBuilder tmpSB = new System.Text.StringBuilder();
        if (CurrentSprite.OnHorse)
        {
            tmpSB.Append("Ride_");
        }
        else if (CurrentSprite.InWater || CurrentSprite.IsFlying)
        {
            // Water and flying share the "Fly_" prefix, which is added only outside the safe
            // region; inside it these sprites use the plain walk names.
            if (!CurrentSprite.IsInSafeRegion)
            {
                tmpSB.Append("Fly_");
                bAddFly = true;
            }
        }

        if (CurrentSprite.IsGuarding)
        {
            // Only when "Fly_" was added and Occupation is 4 is WeaponStates.D written as
            // WeaponStates.SD; every other combination appends the current weapon state as is,
            // through the enum's name.
            if (bAddFly && CurrentSprite.Occupation == 4)
            {
                if (CurrentSprite.WeaponState == WeaponStates.D)
                {
                    tmpSB.Append(WeaponStates.SD);
                }
                else
                {
                    tmpSB.Append(CurrentSprite.WeaponState);
                }
            }
            else
            {
                tmpSB.Append(CurrentSprite.WeaponState);
            }

          
        }

        // The safe region selects walk variants and anywhere else selects run variants; on a horse
        // both come from the horse's config object instead of fixed strings.
        if (CurrentSprite.IsInSafeRegion)
        {
            if (CurrentSprite.OnHorse)
            {
                tmpSB.Append(CurrentSprite.HorseVO.OnHorseWalkUper);
            }
            else
            {
                tmpSB.Append("Walk");
            }
        }
        else
        {
            if (CurrentSprite.OnHorse)
            {
                tmpSB.Append(CurrentSprite.HorseVO.OnHorseRunUper);
            }
            else
            {
                tmpSB.Append("Run");
            }
        }
        return tmpSB.ToString();
    }

    /// <summary>
    /// Lower-body names use the "X" prefix and never include the weapon state. Example: on foot, in
    /// water, outside the safe region gives "Fly_XRun"; the same sprite inside the safe region
    /// gives "XWalk". On a horse the name comes from HorseVO with no "Fly_".
    /// </summary>
    private string GetUnderName()
    {
        string underName;
        if (CurrentSprite.OnHorse)
        {
            if (CurrentSprite.IsInSafeRegion)
            {
                underName = CurrentSprite.HorseVO.OnHorseWalkUnder;
            }
            else
            {
                underName = CurrentSprite.HorseVO.OnHorseRunUnder;
            }
        }
        else
        {

            if (CurrentSprite.IsInSafeRegion)
            {
                underName = "XWalk";
            }
            else
            {
                underName = "XRun";
            }
          
            if (CurrentSprite.InWater || CurrentSprite.IsFlying)
            {
                if (!CurrentSprite.IsInSafeRegion)
                {
                    underName = "Fly_" + underName;
                }
            }
        }

        return underName;
    }

    /// <summary>
    /// Entering movement clears isInjure, so a hit flagged before entry is never replayed by
    /// StateEnd.
    /// </summary>
    public void DoAction()
    {
        isInSafeRegion = CurrentSprite.IsInSafeRegion;
        isOnHorse = CurrentSprite.OnHorse;
        isFlying = CurrentSprite.IsFlying;
        isGuarding = CurrentSprite.IsGuarding;

        ActionCtl.isInjure = false;

        // While a guard switch animation is running (isSwitch), the upper layer is left alone by
        // passing an empty upper name, and only the lower layer changes. Otherwise weapons take
        // the guarding position only when guarding outside the safe region.
        if (!ActionCtl.isSwitch)
        {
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

        CurrentSprite.ChangeWingsAction(GActions.Run);
        if (CurrentSprite.OnHorse)
        {
            if (CurrentSprite.IsInSafeRegion)
            {
                CurrentSprite.ChangeHorseAction(GActions.Walk);
            }
            else
            {
                CurrentSprite.ChangeHorseAction(GActions.Run);
            }
        }
        else if (CurrentSprite.SpriteType == GSpriteTypes.Leader)
        {
            // Footsteps apply to the Leader on foot: they are on only when not flying (or in the
            // safe region) and not in water. stepTime is half the lower clip's length; for
            // example, a 1.2 s "XRun" clip passes 0.6.
            if (!CurrentSprite.IsFlying || CurrentSprite.IsInSafeRegion)
            {
                if (!CurrentSprite.InWater)
                {
                    float stepTime = 0.5f * ActionCtl.tmAnim.GetClip(UnderActionName).length;
                    RalroTia.FootType ft = (CurrentSprite.IsInSafeRegion) ? RalroTia.FootType.Run : RalroTia.FootType.Walk;
                    RalroTia.RalroTiaManager.Instance.SetFootStepActive(true, ft, stepTime, -1);

                }
                else
                {
                    RalroTia.RalroTiaManager.Instance.SetFootStepActive(false, RalroTia.FootType.Walk, 0f, -1);
                }
            }
            else
            {
                RalroTia.RalroTiaManager.Instance.SetFootStepActive(false, RalroTia.FootType.Walk, 0f, -1);
            }

            //是否播放重新蓄力效果
            Super.SetIsPlayMJSEffect((RoleSpriteBase)CurrentSprite, true);
        }
    }

    /// <summary>
    /// Looks up mount config under the key horseID * 100 + 1 (horse 7 → 701) and maps its Species
    /// to a fixed ID. It returns 28 when the sprite is not riding, the config is missing, or the
    /// species is none of the three listed.
    /// </summary>
    int GetAudioID()
    {
        if (CurrentSprite.OnHorse)
        {
            int horseID = CurrentSprite.HorseID;
            DuiHuanMountsVO mounts = ConfigVO<DuiHuanMountsVO>.Instance.GetData(horseID * 100 + 1);
            if (mounts != null)
            {
                if (mounts.Species == MountsType.DiMian)
                {
                    return 32;
                }
                else if (mounts.Species == MountsType.ZhongXing)
                {
                    return 33;
                }
                else if (mounts.Species == MountsType.FeiXing)
                {
                    return 31;
                }
            }
        }
        return 28;
    }

    //退出表现
    public void ExitState()
    {
        // Exit does nothing once the sprite or its 3D object is gone.
        if (CurrentSprite == null || CurrentSprite.The3DGameObject == null)
        {
            return;
        }

        // For the Leader only, leaving movement turns footsteps off and clears the Super effect
        // flag that DoAction set.
        if (CurrentSprite.SpriteType == GSpriteTypes.Leader)
        {
            RalroTia.RalroTiaManager.Instance.SetFootStepActive(false, RalroTia.FootType.Walk, 0f, -1);

            //是否播放重新蓄力效果
            Super.SetIsPlayMJSEffect((RoleSpriteBase)CurrentSprite, false);
        }
    }

    /// <summary>
    /// Polled every frame while moving. The order matters: finish a hit, handle a new injury, start
    /// a guard switch, apply the delayed weapon move, finish the switch, react to flag changes,
    /// then decide whether to leave for Idle.
    /// </summary>
    public ActionState StateEnd()
    {
        // When the hit's end time passes, the upper movement animation is restored; the lower name
        // is reused unchanged because the hit never touched the lower layer.
        if (isPlayHit)
        {
            if (Time.time >= ActionCtl.HitTime)
            {
                UpperActionName = GetUpperName();
                ActionCtl.tmAnim.PlayAnimation(UpperActionName, UnderActionName);
                isPlayHit = false;
            }
        }

        // isInjure is consumed once per frame and cleared on both branches. The "Hit" animation
        // plays only when guarding and not mid-switch.
        if (ActionCtl.isInjure)
        {
            if (CurrentSprite.IsGuarding && !ActionCtl.isSwitch)
            {
                ActionCtl.tmAnim.PlayAnimation("Hit", string.Empty);
                CurrentSprite.ChangeWeaponsPosition(true);
                AnimationClip t = ActionCtl.tmAnim.GetClip("Hit");
                // HitTime is pushed forward only after the previous hit has ended. Example: a hit
                // at 10.0 with a 0.8 s clip sets 10.8; a hit at 10.5 replays "Hit" but keeps 10.8.
                if (null != t && ActionCtl.HitTime <= Time.time)
                {
                    ActionCtl.HitTime = Time.time + t.length;
                    isPlayHit = true;
                }
                // Random.Range with ints excludes the maximum, so random is 0..9 and the shout
                // fires on 2 of 10 values; ran is 1..3. Example: occupation 1 with ran 2 plays
                // "MISC_Player_Shout_Hurt_FS02". An occupation outside 0–4 leaves the prefix
                // empty, so only the digit is passed.
                int random = Random.Range(0, 10);
                if (random < 2)
                {
                    int ran = Random.Range(1, 4);
                    string shoutSound = string.Empty;
                    if (CurrentSprite.Occupation == 0)
                    {
                        shoutSound = "MISC_Player_Shout_Hurt_ZS0";
                    }
                    else if (CurrentSprite.Occupation == 1)
                    {
                        shoutSound = "MISC_Player_Shout_Hurt_FS0";
                    }
                    else if (CurrentSprite.Occupation == 2)
                    {
                        shoutSound = "MISC_Player_Shout_Hurt_GS0";
                    }
                    else if (CurrentSprite.Occupation == 3)
                    {
                        shoutSound = "MISC_Player_Shout_Hurt_SD0";
                    }
                    else if (CurrentSprite.Occupation == 4)
                    {
                        shoutSound = "MISC_Player_Shout_Hurt_MJ0";
                    }

                    shoutSound += ran.ToString();
                    RalroTia.RalroTiaManager.Instance.PlaySound(shoutSound, 1f, 0f, false);
                }
                ActionCtl.isInjure = false;
            }
            else
            {
                ActionCtl.isInjure = false;
            }
        }

        // The snapshot still holds the old guarding value here. Example: at Time 5.0 with a 0.6 s
        // "Switch" clip, switchEndTime becomes 5.6 and the weapon move waits until 5.2. If no clip
        // exists, switchEndTime keeps its old value.
        if (isGuarding != CurrentSprite.IsGuarding)
        {
            ActionCtl.tmAnim.PlayAnimation("Switch", string.Empty);
            ActionCtl.isSwitch = true;
            AnimationClip t = ActionCtl.tmAnim.GetClip("Switch");
            if (t != null)
            {
                ActionCtl.switchEndTime = Time.time + t.length;
            }
            ActionCtl.weaponChangeTime = Time.time + 0.2f;
        }
        // A weaponChangeTime of 0 means no weapon move is pending; it is reset after one use.
        if (ActionCtl.weaponChangeTime > 0 && Time.time >= ActionCtl.weaponChangeTime)
        {
            ActionCtl.weaponChangeTime = 0;
            CurrentSprite.ChangeWeaponsPosition(CurrentSprite.IsGuarding && !CurrentSprite.IsInSafeRegion);
        }
        // Ends the switch by restoring the upper movement animation once the clip time has
        // elapsed.
        if (ActionCtl.isSwitch && Time.time >= ActionCtl.switchEndTime)
        {
            UpperActionName = GetUpperName();
            ActionCtl.tmAnim.PlayAnimation(UpperActionName, UnderActionName);
            ActionCtl.isSwitch = false;
        }

        // This block also runs in the frame a switch starts, because guarding still differs from
        // the snapshot; since isSwitch is already true, only the lower layer is replayed there.
        if (isOnHorse != CurrentSprite.OnHorse || isFlying != CurrentSprite.IsFlying || isGuarding != CurrentSprite.IsGuarding ||
            isInSafeRegion != CurrentSprite.IsInSafeRegion)
        {
            UpperActionName = GetUpperName();
            UnderActionName = GetUnderName();
            if (ActionCtl.isSwitch)
            {
                ActionCtl.tmAnim.PlayAnimation(string.Empty, UnderActionName);
            }
            else
            {
                ActionCtl.tmAnim.PlayAnimation(UpperActionName, UnderActionName);
            }

            // Move speed changes only when the safe-region boundary is crossed: WalkSpeed inside,
            // RunSpeed outside, both read from the occupation config.
            if (isInSafeRegion != CurrentSprite.IsInSafeRegion)
            {
                OccupationVO data = ConfigVO<OccupationVO>.Instance.GetData(CurrentSprite.Occupation);
                CurrentSprite.MoveSpeed = CurrentSprite.IsInSafeRegion ? data.WalkSpeed.Value : data.RunSpeed.Value;
            }
            isOnHorse = CurrentSprite.OnHorse;
            isFlying = CurrentSprite.IsFlying;
            isGuarding = CurrentSprite.IsGuarding;
            isInSafeRegion = CurrentSprite.IsInSafeRegion;

            // The Super effect flag is set only when on foot, not flying, guarding and outside the
            // safe region.
            if (isOnHorse || isFlying || !isGuarding || isInSafeRegion)
            {
                //是否播放重新蓄力效果
                Super.SetIsPlayMJSEffect((RoleSpriteBase)CurrentSprite, false);
            }
            else
            {
                Super.SetIsPlayMJSEffect((RoleSpriteBase)CurrentSprite, true);
            }

            if (CurrentSprite.OnHorse)
            {
                if (CurrentSprite.IsInSafeRegion)
                {
                    CurrentSprite.ChangeHorseAction(GActions.Walk);
                }
                else
                {
                    CurrentSprite.ChangeHorseAction(GActions.Run);
                }
            }
            else if (CurrentSprite.SpriteType == GSpriteTypes.Leader)
            {
                if (!CurrentSprite.IsFlying || CurrentSprite.IsInSafeRegion)
                {
                    if (!CurrentSprite.InWater)
                    {
                        float stepTime = 0.5f * ActionCtl.tmAnim.GetClip(UnderActionName).length;
                        RalroTia.FootType ft = (CurrentSprite.IsInSafeRegion) ? RalroTia.FootType.Run : RalroTia.FootType.Walk;
                        RalroTia.RalroTiaManager.Instance.SetFootStepActive(true, ft, stepTime, -1);

                    }
                    else
                    {
                        RalroTia.RalroTiaManager.Instance.SetFootStepActive(false, RalroTia.FootType.Walk, 0f, -1);
                    }
                }
                else
                {
                    RalroTia.RalroTiaManager.Instance.SetFootStepActive(false, RalroTia.FootType.Walk, 0f, -1);
                }
            }
        }

        // Movement lasts while the controller's IsMoving is true; clearing it sends the sprite to
        // Idle on the next poll.
        if (!ActionCtl.IsMoving)
        {
            return ActionState.Idle;
        }

        return ActionState.None;
    }

    /// <summary>
    /// Requesting Walk while already walking reaches this empty method, so the running animation is
    /// not restarted.
    /// </summary>
    public void ReEnter()
    {

    }
}


/// <summary>
/// Gathering state that shows a decoration on the sprite and a full-body animation until the
/// sprite's Action value returns to 0.
/// </summary>
public class PlantState : ActionBase
{
    private GSprite CurrentSprite;
    private RoleActionCtl ActionCtl;
    private string PlantAction;
    private GDecoration PlantDecoration;
    private bool isOnHorse;

    public PlantState(GSprite sp, RoleActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }

    /// <summary>
    /// Plays the start sound, attaches the decoration from Global.GetDecoration(11, origin), then
    /// switches the animator to full-body mode with "PYHH".
    /// </summary>
    public void DoAction()
    {
        RalroTia.RalroTiaManager.Instance.PlaySound("MISC_Player_AcquisitionStart", 1f, 0f, false);
        PlantAction = "PYHH";
        PlantDecoration = Global.GetDecoration(11, new Point(0, 0));
        CurrentSprite.Add(PlantDecoration);
        ActionCtl.tmAnim.PlayFullAnimation(PlantAction);
    }

    //退出表现
    public void ExitState()
    {
        // Removing and nulling the decoration lets a repeated exit skip the removal.
        if (PlantDecoration != null)
        {
            CurrentSprite.Remove(PlantDecoration);
            PlantDecoration = null;
        }

        // Only the local player's role, matched by RoleID against Global.Data.roleData, closes the
        // m_CaiJiLogic panel and plays the end sound.
        if (Global.Data != null && Global.Data.roleData != null && CurrentSprite.RoleID == Global.Data.roleData.RoleID)
        {
            bool needPlaySound = true;
            if (GameUIFrameLogic.GetInstance().m_CaiJiLogic != null)
            {
                GameUIFrameLogic.GetInstance().m_CaiJiLogic.Close();
            }

            if (needPlaySound)
            {
                RalroTia.RalroTiaManager.Instance.PlaySound("MISC_Player_AcquisitioEnd", 1f, 0f, false);
            }
        }
    }

    public ActionState StateEnd()
    {
        if (CurrentSprite.Action == 0)
        {
            return ActionState.Idle;
        }

        return ActionState.None;
    }

    public void ReEnter()
    {

    }
}

/// <summary>
/// Owns the sprite's state objects, the priority rules that decide which requests may interrupt the
/// current state, and the shared fields the states use to coordinate timing.
/// </summary>
public class RoleActionCtl
{


    #region 变量
    private GSprite CurrentSprite;
    private Animation anim;
    public TMAnimation tmAnim;
    public EffectControl effCtl;
    public string CurrentClipName;

    private ActionState CurrentState = ActionState.None;
    private ActionState PreviousState = ActionState.None;

    /// <summary>
    /// Indexed by (int)ActionState with length ActionState.All; only states given an object in the
    /// constructor can be entered or polled.
    /// </summary>
    private ActionBase[] actionArr;
    /// <summary>
    /// A request wins only if its priority is strictly higher than the current state's; unset
    /// entries stay 0.
    /// </summary>
    private int[] PriorityArr;

    public bool KeepRun = false;
    public bool isSwitch = false;
    public bool isInjure = false;
    public bool IsMoving = false;
    public bool ContinueMove = false;
    public float HitTime = 0;
    public float switchEndTime = 0;
    public float weaponChangeTime = 0;
    #endregion

    #region 表现统一控制
    /// <summary>
    /// Builds the effect controller and the animator wrapper, then hooks the animation-end callback
    /// to remove effects.
    /// </summary>
    public RoleActionCtl(GSprite sp)
    {
        CurrentSprite = sp;
        anim = CurrentSprite.Animation;
        effCtl = new EffectControl(sp);
        tmAnim = new TMAnimation(sp);
        tmAnim.onAnimationEnd = new AnimationEnd(effCtl.RemoveEffect);
        //初始化动作类
        actionArr = new ActionBase[(int)ActionState.All];
        actionArr[(int)ActionState.Idle] = new IdlekState(sp, this);
        actionArr[(int)ActionState.Walk] = new MoveState(sp, this);
        actionArr[(int)ActionState.Attack] = new AttackState(sp, this);
        actionArr[(int)ActionState.Injure] = new InjureState(sp, this);
        actionArr[(int)ActionState.Death] = new DeathState(sp, this);
        actionArr[(int)ActionState.Collect] = new CollectState(sp, this);
        actionArr[(int)ActionState.Salute] = new MoBaiState(sp, this);
        actionArr[(int)ActionState.Jump] = new JumpState(sp, this);
        actionArr[(int)ActionState.ChuanGong] = new ChuanGongState(sp, this);
        actionArr[(int)ActionState.ShenGeJueXing] = new ShenGeJueXingActionState(sp, this);
        actionArr[(int)ActionState.Plant] = new PlantState(sp, this);

        // Example: Walk (3) is interrupted by Attack (5) or Jump (8) but not by Collect (2). Plant
        // (12) outranks every other entry.
        PriorityArr = new int[(int)ActionState.All];
        PriorityArr[(int)ActionState.Idle] = 0;
        PriorityArr[(int)ActionState.Salute] = 1;
        PriorityArr[(int)ActionState.Walk] = 3;
        PriorityArr[(int)ActionState.Attack] = 5;
        PriorityArr[(int)ActionState.Injure] = 4;
        PriorityArr[(int)ActionState.Death] = 9;
        PriorityArr[(int)ActionState.Collect] = 2;
        PriorityArr[(int)ActionState.Jump] = 8;
        PriorityArr[(int)ActionState.ChuanGong] = 10;
        PriorityArr[(int)ActionState.ShenGeJueXing] = 11;
        PriorityArr[(int)ActionState.Plant] = 12;
    
    }

    /// <summary>
    /// Static cache shared by all controllers; the code here only reads it.
    /// </summary>
    public static Dictionary<string, AnimationClip> CacheAnimClip = new Dictionary<string, AnimationClip>();
    /// <summary>
    /// Rebinds the controller to a new sprite model by rebuilding the effect controller and the
    /// animator wrapper. It then re-enters the current state: ExitState followed by DoAction on the
    /// same object replays its animation on the new animator. Collect, Plant and None restart at
    /// Idle instead.
    /// </summary>
    public void SetRoleAnimation(GSprite sp)
    {
        CurrentSprite = sp;
        anim = CurrentSprite.Animation;
        effCtl = new EffectControl(sp);
        tmAnim = new TMAnimation(sp);
        tmAnim.onAnimationEnd = new AnimationEnd(effCtl.RemoveEffect);
        if (CurrentState != ActionState.None && CurrentState != ActionState.Collect && CurrentState != ActionState.Plant)
        {
            //采集玩法中，怪物被杀死动画未结束，动画管理器将资源释放
            ChangeCurrentState(CurrentState);
        }
        else
        {
            ChangeCurrentState(ActionState.Idle);
        }
    }

    /// <summary>
    /// Tries the cache first, then Resources.Load under "Prefabs/Skeleton/Anim/". A loaded clip is
    /// returned without being stored in the cache, and null comes back when neither source has it.
    /// </summary>
    public static AnimationClip GetAnimationClip(string path)
    {
        AnimationClip t = null;
        if (CacheAnimClip.TryGetValue(path, out t))
        {
        }

        if (null == t)
        {
            string fullPath = TMTools.GetString("Prefabs/Skeleton/Anim/", path);
            t = (AnimationClip)Resources.Load(fullPath);
        }
        return t;
    }

    /// <summary>
    /// Called once per frame. A state of None is turned into Idle before polling, so actionArr is
    /// never indexed with None.
    /// </summary>
    public void Update()
    {
        if( CurrentState == ActionState.None)
            ChangeCurrentState(ActionState.Idle);
        // During an attack with a move-and-rotate skill that has a storyboard for this role, the
        // horse is set to Run on every frame.
        if (CurrentState == ActionState.Attack && CurrentSprite != null && CurrentSprite.SkillMoveType == GSkillMoveType.MoveAndRotate && StoryBoard.ContainStoryBoard(CurrentSprite.RoleID))
        {
            CurrentSprite.ChangeHorseAction(GActions.Run);
        }
        effCtl.Update();
        ActionState newState = actionArr[(int)CurrentState].StateEnd();
        if (newState != ActionState.None)
        {
            ChangeCurrentState(newState);
        }
    }

    public ActionState GetCurrentState()
    {
        return CurrentState;
    }

    public ActionBase GetAction(ActionState state)
    {
        return actionArr[(int)state];
    }

    /// <summary>
    /// The previous state exits before the new one enters. Passing the current state restarts it,
    /// because the same object gets ExitState and then DoAction.
    /// </summary>
    private void ChangeCurrentState(ActionState state)
    {
        PreviousState = CurrentState;
        CurrentState = state;
        if (PreviousState != ActionState.None)
        {
            actionArr[(int)PreviousState].ExitState();
        }
        if (CurrentState != ActionState.None)
        {
            actionArr[(int)CurrentState].DoAction();
        }
    }
    #endregion

    private void ReEnterState(ActionState state)
    {
        actionArr[(int)state].ReEnter();
    }

    /// <summary>
    /// Uses the same test as SetSpriteState without changing anything; unlike SetSpriteState,
    /// requesting the current state returns false here.
    /// </summary>
    public bool CheckState(ActionState state)
    {
        if (CurrentState == ActionState.None)
        {
            return true;
        }
        else
        {
            if (PriorityArr[(int)CurrentState] < PriorityArr[(int)state])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Example: while walking (3), requesting Attack (5) switches and returns true; requesting Walk
    /// calls ReEnter and returns true; requesting Collect (2) returns false and nothing changes.
    /// </summary>
    public bool SetSpriteState(ActionState state)
    {
        if (CurrentState == ActionState.None)
        {
            ChangeCurrentState(state);
            return true;
        }
        else
        {
            if (PriorityArr[(int)CurrentState] < PriorityArr[(int)state])
            {
                ChangeCurrentState(state);
                return true;
            }
            else if (CurrentState == state)
            {
                ReEnterState(state);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Skips both the priority check and ReEnter, so even the current state is exited and entered
    /// again.
    /// </summary>
    public void ForceSetSpriteState(ActionState state)
    {
        ChangeCurrentState(state);
    }

    /// <summary>
    /// Jump parameters are set before the request. If Jump does not outrank the current state (for
    /// example ChuanGong at 10), the parameters are stored but the state is not entered.
    /// </summary>
    public void SetJumpState(Vector3 target, int configID)
    {
        if (actionArr[(int)ActionState.Jump] != null)
        {
            (actionArr[(int)ActionState.Jump] as JumpState).InitParam(target, configID);
            SetSpriteState(ActionState.Jump);
        }
    }
}

/// <summary>
/// Plays the occupation's full-body animation. animationTimeLength holds an absolute end time
/// (Time.time + clip length), not a duration.
/// </summary>
public class ShenGeJueXingActionState : ActionBase
{
    private GSprite CurrentSprite;
    private RoleActionCtl ActionCtl;
    float animationTimeLength;
    public static float ShenGeJueXingActionStateEffectTimeLength = 1.5f;
    public ShenGeJueXingActionState(GSprite sp, RoleActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }
    public void DoAction()
    {
        // When the sprite is not a RoleSpriteBase, there is no wrapper, or the clip is missing,
        // the end time stays at 0 or its last value, so the next StateEnd poll returns Idle.
        RoleSpriteBase role = CurrentSprite as RoleSpriteBase;
        if(role != null && ActionCtl.tmAnim != null)
        {
            string actionName = ShenGeJueXingManager.GetJueXingActionName(role.CurRoleData.Occupation);
            AnimationClip ani = ActionCtl.tmAnim.GetClip(actionName);
            if (ani != null)
            {
                animationTimeLength = Time.time + ani.length;
                ActionCtl.tmAnim.PlayFullAnimation(actionName);
            }
        }
    }
    public void ExitState()
    {
    }

    /// <summary>
    /// On finishing: the end time is reset, animator speed is restored to 1, the leader-jumping
    /// flag is cleared, SelroRel.SetNewStageShow runs, the photo UI is closed, and an enabled
    /// JumpingCameraAnimation on the main camera is disabled.
    /// </summary>
    public ActionState StateEnd()
    {
        if(Time.time>=animationTimeLength)
        {
            
            animationTimeLength = 0;
            if(ActionCtl != null && ActionCtl.tmAnim != null && ActionCtl.tmAnim.anim!=null)
            {
                ActionCtl.tmAnim.anim.speed = 1;
            }
            Global.Data.LeaderJumping = false;
            SelroRel.SetNewStageShow();
            TakePhotoUILogic.ForceClose();
            if (null != Camera.main)
            {
                JumpingCameraAnimation jumpComp = Camera.main.GetComponent<JumpingCameraAnimation>();
                if (jumpComp != null && jumpComp.enabled)
                {
                    jumpComp.enabled = false;
                }
            }
            return ActionState.Idle;
        }
        return ActionState.None;
    }

    public void ReEnter()
    {

    }
}

/// <summary>
/// Wraps the sprite's Animator. Each clip name doubles as a bool parameter; layer 0 carries
/// upper-body or full-body states and layer 1 carries the lower body.
/// </summary>
public class TMAnimation
{
    public Animator anim;
    public AnimationEnd onAnimationEnd;
    private GSprite mSprite;

    /// <summary>
    /// A clip is an upper param if its name hashes to a state on layer 0; every other clip is a
    /// lower param. mClips maps each name to its clip for length lookups.
    /// </summary>
    private List<string> mUpperParams;
    private List<string> mLowerParams;
    private Dictionary<string, AnimationClip> mClips;

    public TMAnimation(GSprite sprite)
    {
        this.mSprite = sprite;
        this.anim = mSprite.animator;
        mUpperParams = new List<string>();
        mLowerParams = new List<string>();
        mClips = new Dictionary<string, AnimationClip>();

        InitAnimator();
    }
    /// <summary>
    /// Rebuilds only while any list is empty, so a controller without lower-layer clips is
    /// rescanned on every call. Dictionary.Add throws if two clips share a name.
    /// </summary>
    private void InitAnimator()
    {
        if (null != anim)
        {
            if (mUpperParams.Count == 0 || mClips.Count == 0 || mLowerParams.Count == 0)
            {
                mUpperParams.Clear();
                mLowerParams.Clear();
                mClips.Clear();

                AnimationClip[] clips = anim.runtimeAnimatorController.animationClips;
                for (int i = 0; i < clips.Length; i++)
                {
                    int hash = Animator.StringToHash(clips[i].name);
                    if (anim.HasState(0, hash))
                    {
                        mUpperParams.Add(clips[i].name);
                    }
                    else
                    {
                        mLowerParams.Add(clips[i].name);
                    }
                    mClips.Add(clips[i].name, clips[i]);
                }
            }
        }
    }
    /// <summary>
    /// Clears every bool, raises the one requested, and sets layer 1's weight to 0 so only the base
    /// layer shows.
    /// </summary>
    public void PlayFullAnimation(string FullAnim)
    {
        if (anim==null)
        {
            return;
        }
        for (int i = 0; i < mUpperParams.Count; i++)
        {
            anim.SetBool(mUpperParams[i], false);
        }

        for (int i = 0; i < mLowerParams.Count; i++)
        {
            anim.SetBool(mLowerParams[i], false);
        }

        anim.SetBool(FullAnim, true);
        anim.SetLayerWeight(1, 0);
    }
    /// <summary>
    /// Fetches the animator lazily if it was missing, and sets layer 1's weight back to 1. An empty
    /// name leaves that layer's bools unchanged.
    /// </summary>
    public void PlayAnimation(string upperName, string lowerName)
    {
        if (null == anim)
        {
            anim = mSprite.animator;
            if (null == anim)
            {
                return;
            }
        }
        InitAnimator();

        anim.SetLayerWeight(1, 1);
        float timeForUnder = 0f;
        if (!string.IsNullOrEmpty(upperName))
        {
            for (int i = 0; i < mUpperParams.Count; i++)
            {
                anim.SetBool(mUpperParams[i], false);
            }
            anim.SetBool(upperName, true);

            if (!string.IsNullOrEmpty(lowerName))
            {
                // For walk/run upper names, if layer 1 is already in the requested lower state,
                // the upper restarts at the same normalized time. Example: lower at 0.4 means both
                // layers play from 0.4.
                if (upperName.EndsWith("Walk") || upperName.EndsWith("Run"))
                {
                    AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(1);
                    if (!string.IsNullOrEmpty(lowerName) && stateInfo.IsName(lowerName))
                    {
                        timeForUnder = stateInfo.normalizedTime;
                        anim.Play(upperName, 0, timeForUnder);
                    }
                }
            }
        }

        if (!string.IsNullOrEmpty(lowerName))
        {
            for (int i = 0; i < mLowerParams.Count; i++)
            {
                anim.SetBool(mLowerParams[i], false);
            }
            anim.SetBool(lowerName, true);

            // Only times strictly between 0 and 1 restart the lower layer; 0 means no match was
            // found, and values of 1 or more come after a loop.
            if (timeForUnder > 0 && timeForUnder < 1)
            {
                anim.Play(lowerName, 1, timeForUnder);
            }
        }
    }

    /// <summary>
    /// Picks the last upper parameter whose bool is true and raises "X" + that name on the lower
    /// layer (for example "Run" → "XRun"). It starts at the base layer's normalized time if the
    /// base layer is in that state, otherwise at 0.
    /// </summary>
    public void SyncLowerAnim()
    {
        string upperName = null;
        int index;
        for (index = 0; index < mUpperParams.Count; index++)        
        {
            if (anim.GetBool(mUpperParams[index]))
            {
                upperName = mUpperParams[index];
            }
        }

        if (string.IsNullOrEmpty(upperName))
        {
            return;
        }

        string lowerName = "X" + upperName;

        anim.SetLayerWeight(1, 1);
        for (index = 0; index < mLowerParams.Count; index++)        
        {
            anim.SetBool(mLowerParams[index], false);
        }
        anim.SetBool(lowerName, true);

        AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
        float normalizedTime = stateInfo.IsName(upperName) ? stateInfo.normalizedTime : 0f;
        anim.Play(lowerName, 1, normalizedTime);
    }

    /// <summary>
    /// Initialises the clip table if needed and returns null for unknown names; callers such as
    /// MoveState read .length on the result.
    /// </summary>
    public AnimationClip GetClip(string name)
    {
        InitAnimator();

        AnimationClip result;
        if (mClips.TryGetValue(name, out result))
        {
            return result;
        }

        return null;
    }


}
