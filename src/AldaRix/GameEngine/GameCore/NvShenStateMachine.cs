/*
 * Runs a small state machine for the pet that follows a player: a base class with enter, update
 * and exit hooks, and three states for standing, walking and attacking. PetSprite owns one
 * instance of each state, calls Update on the current one every frame, and a state switches by
 * calling back into PetSprite.SetState. Stand idles, sometimes plays a relax clip, turns toward
 * the master, and hands over to Walk when the master gets too far. Walk keeps the pet near the
 * master and on the ground, and returns to Stand once it is close to a stopped master. Attack
 * plays a skill animation, fires its decorations on schedule and returns to Stand when it ends.
 */
using AldaRix.Drawing;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using System;
using UnityEngine;
using Bepop = AldaRix.GameEngine.Logic.GActions;

namespace AldaRix.GameEngine.GameCore
{
    //狩魂宠状态类
    public class NvShenBaseState
    {
        /// <summary>
        /// The pet that the state drives; states read its transform, animator and master, and
        /// switch states through its SetState.
        /// </summary>
        protected PetSprite mSprite;
        public NvShenBaseState(PetSprite sprite)
        {
            mSprite = sprite;
        }
        /// <summary>
        /// The base returns None; each subclass returns its own member so PetSprite can tell which
        /// state is running, for example to skip the pull-back check while State is Attack.
        /// </summary>
        public virtual NvShenState State
        {
            get
            {
                return NvShenState.None;
            }
        }
        /// <summary>
        /// Empty hooks: PetSprite.ChangeState calls OnExit on the old state and then OnEnter on the
        /// new one, and OnFrameRender calls Update once per frame on the current state.
        /// </summary>
        public virtual void OnEnter()
        {
        }
        public virtual void Update()
        {
        }
        public virtual void OnExit()
        {
        }
        public virtual string GetAnimationName()
        {
            return string.Empty;
        }
    }
    //站立
    public class NvShenStandState : NvShenBaseState
    {
        /// <summary>
        /// Time.time deadlines: when to next roll for the idle clip, when the running idle clip
        /// ends, and when to next re-aim at the master.
        /// </summary>
        private float mNextRelaxTime;
        private float mRelaxEndTime;
        private float mNextLookAtTime;
        /// <summary>
        /// Set while the pet is still turning toward targetRotation, and cleared once the turn
        /// counts as done.
        /// </summary>
        private bool bNeedTurnTO = false;
        private Quaternion targetRotation;
        public NvShenStandState(PetSprite sprite)
            : base(sprite)
        {
        }
        public override NvShenState State
        {
            get
            {
                return NvShenState.Stand;
            }
        }
        private void PlayStand()
        {
            if (mSprite.animatorCtl == null)
                return;

            mSprite.animatorCtl.PlayClip(AnimationName.Anim_Stand);
        }
        public override string GetAnimationName()
        {
            return AnimationName.Anim_Stand;
        }
        /// <summary>
        /// Runs on every entry, including re-entry into Stand, so the 5 s and 3 s timers restart
        /// and any pending turn is dropped.
        /// </summary>
        public override void OnEnter()
        {
            PlayStand();

            mNextRelaxTime = Time.time + 5.0f;
            mNextLookAtTime = Time.time + 3f;
            bNeedTurnTO = false;
        }
        public override void Update()
        {
            // This is the squared ground-plane distance to the master; above 4.0, which is 2
            // units, the pet starts following.
            float sqrDis = mSprite.ToMasterSqrDist();
            if (sqrDis > PetSprite.FollowMaxSqrDist)
            {
                mSprite.SetState(NvShenState.Walk);
                return;
            }

            // Without an Animator from the loaded body nothing below runs, so the pet neither
            // idles nor turns.
            if (!mSprite.AnimatorComponent)
                return;

            float now = Time.time;
            // Every 5 s there is a 50% roll, since Range(0, 2) with ints gives 0 or 1, to play the
            // relax clip. Its end is set 0.2 s before the clip runs out, so standing resumes
            // slightly early. If the clip is missing, mRelaxEndTime keeps its older value.
            if (now > mNextRelaxTime)
            {
                mNextRelaxTime = Time.time + 5.0f;
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    AnimationClip clip = mSprite.animatorCtl.GetClip(AnimationName.Anim_Relax);
                    if (null != clip)
                    {
                        mRelaxEndTime = Time.time + clip.length - 0.2f;
                    }
                    mSprite.animatorCtl.PlayClip(AnimationName.Anim_Relax);
                }
            }
            // Every 3 s the pet re-aims at the master. Only yaw changes because y is flattened,
            // and a zero direction keeps the current rotation because LookRotation needs a
            // non-zero vector.
            if(now>mNextLookAtTime)
            {
                mNextLookAtTime = now + 3f;
                bNeedTurnTO = true;
                Vector3 masterPos = mSprite.MasterSprite.The3DGameObject.transform.position;
                Vector3 dir = masterPos - mSprite.RootTrans.position;
                dir.y = 0;
                if(dir == Vector3.zero)
                {
                    targetRotation = mSprite.RootTrans.rotation;
                }
                else
                    targetRotation = Quaternion.LookRotation(dir);
            }
            if(bNeedTurnTO)
            {
                Quaternion curRotation = mSprite.RootTrans.rotation;
                // The turn counts as done when the absolute y parts of both quaternions, times 100
                // and truncated, are equal. Example: 0.384 and -0.389 both give 38, so turning
                // stops. Until then each frame eases toward the target by deltaTime*2.
                int y1 = (int)((curRotation.y>0?curRotation.y:-curRotation.y)*100);
                int y2 = (int)((targetRotation.y > 0 ? targetRotation.y : -targetRotation.y) * 100);
                if (y1 != y2)
                {
                    Quaternion newRotation = Quaternion.Lerp(mSprite.RootTrans.rotation, targetRotation, Time.deltaTime * 2);
                    mSprite.RootTrans.rotation = newRotation;
                }
                else
                {
                    bNeedTurnTO = false;
                }
            }
            // When the relax clip is playing on layer 0 and its end time has passed, the stand
            // clip is played again.
            if (mSprite.AnimatorComponent.GetCurrentAnimatorStateInfo(0).IsName(AnimationName.Anim_Relax))
            {
                if (Time.time > mRelaxEndTime)
                {
                    PlayStand();
                }
            }
        }
        public override void OnExit()
        {

        }
    }
    //行走
    public class NvShenWalkState : NvShenBaseState
    {
        private float mTargetHeight = 0;
        private const float mMaxSpeed = 3f;

        public NvShenWalkState(PetSprite sprite)
            : base(sprite)
        {
            
        }

        public override NvShenState State
        {
            get
            {
                return NvShenState.Walk;
            }
        }
        private float GetMaxSpeed
        {
            get
            {
                float speed = 0f;
                if (mSprite != null && mSprite.MasterSprite != null)
                {
                    speed = mMaxSpeed + (float)mSprite.MasterSprite.MoveSpeed;
                }
                else
                {
                    speed = mMaxSpeed + 2f;
                }
                return speed;
            }
        }
        public override void OnEnter()
        {
            mTargetHeight = mSprite.RootTrans.position.y;
            if (mSprite.animatorCtl == null)
                return;

            mSprite.animatorCtl.PlayClip(AnimationName.Anim_Walk);
        }
        public override void OnExit()
        {

        }
        public override string GetAnimationName()
        {
            return AnimationName.Anim_Walk;
        }
        public override void Update()
        {
            // Each frame the pet faces the master on the ground plane, picks a new XZ position,
            // and then snaps its height to the ground. Here sqrDis holds the plain XZ distance,
            // and it is compared directly against the FollowMin and FollowMax constants.
            Vector3 masterPos = mSprite.MasterSprite.The3DGameObject.transform.position;
            float sqrDis = Vector2.Distance(new Vector2(masterPos.x, masterPos.z),
                new Vector2(mSprite.RootTrans.position.x, mSprite.RootTrans.position.z));
            Vector3 dir = masterPos - mSprite.RootTrans.position;
            dir.y = 0;
            mSprite.RootTrans.rotation = Quaternion.LookRotation(dir);
            Vector3 normalized = dir.normalized;

            Vector3 newPos = mSprite.RootTrans.position;
            // When the master has stopped, the pet closes in; while the master moves, the pet only
            // catches up once it falls 4 units behind.
            if (mSprite.MasterSprite.Action == Bepop.Stop)
            {
                if (sqrDis <= PetSprite.FollowMinSqrDist)
                {
                    // Switching to Stand runs NvShenStandState.OnEnter right away, yet this Update
                    // still finishes and writes the position below.
                    mSprite.SetState(NvShenState.Stand);
                    if(Global.Data != null && Global.Data.GameScene != null && Global.Data.GameScene.CurrentMapData != null)
                    {
                        //不在当前地图上则恢复位置
                        bool isInCurMap = Global.CurrentMapData.OnObstructionByGrid(new Point((int)mSprite.RootTrans.position.x, (int)mSprite.RootTrans.position.z));
                        // When the grid check at the pet's truncated position returns true,
                        // ResetPosition moves the pet next to the master. newPos takes that result
                        // so the height snap below keeps it.
                        if (isInCurMap)
                        {
                            mSprite.ResetPosition();
                            newPos = mSprite.RootTrans.position;
                        }
                    }
                    
                }
                else
                {
                    // Each frame the pet moves 3% of the way toward a point 1.3 units (1.5 - 0.2)
                    // short of the master, so the gap shrinks smoothly until it reaches 1.5 and
                    // the pet stands.
                    newPos = Vector3.Lerp(mSprite.RootTrans.position, masterPos - normalized * (PetSprite.FollowMinSqrDist - 0.2f), 0.03f);
                }
            }
            else if (sqrDis >= PetSprite.FollowMaxSqrDist)
            {
                // This is a hard snap to exactly 4 units from the master along the line to it, so
                // a moving master never drags the pet further away.
                newPos = masterPos - normalized * PetSprite.FollowMaxSqrDist;
            }
            // Root height is the ground height plus the model's height offset from PetVO. The
            // shadow child is placed at -height+0.05, which sets it back on the ground.
            float scale = PetVO.GetHeightByID(mSprite.ModelID);
            mSprite.RootTrans.position = new Vector3(newPos.x, Global.GetGroundPos(newPos.x, newPos.z, 0f).y + scale, newPos.z);
        }
    }

    //战斗
    public class NvShenAttackState : NvShenBaseState
    {
        /// <summary>
        /// mAttackEndTime ends the state, and the two start times and their flags fire the cast and
        /// flying decorations once each; all of these are Time.time values.
        /// </summary>
        private float mAttackEndTime;
        private float magicStartTime = 0;
        private float flyMagicStartTime = 0;
        private bool magicPlayed;
        private bool flyMagicPlayed;
        public NvShenAttackState(PetSprite sprite)
            : base(sprite)
        {

        }

        public override NvShenState State
        {
            get
            {
                return NvShenState.Attack;
            }
        }
        public override void OnEnter()
        {
            // These are reset first because the same instance serves every attack, and
            // SetState(Attack) while already attacking re-enters here.
            magicStartTime = 0;
            flyMagicStartTime = 0;
            magicPlayed = false;
            flyMagicPlayed = false;
            if (mSprite.animatorCtl == null)
            {
                // An end time of 0 makes the next Update switch straight back to Stand.
                mAttackEndTime = 0;
                return;
            }

            string animName = string.Empty;

            // When isPlayMasterEffect is set, the animation comes from attackName, falling back to
            // Attack01, and no decorations are scheduled, so both start times stay 0.
            if (mSprite.isPlayMasterEffect)
            {
                animName = mSprite.attackName;
                if (string.IsNullOrEmpty(animName))
                {
                    animName = AnimationName.Anim_Attack01;
                }
            }
            else
            {
                MagicInfoVO magicData;
                // An unknown magic id returns before any clip is played, leaving mAttackEndTime as
                // it was.
                if (!ConfigVO<MagicInfoVO>.Instance.GetData().TryGetValue(mSprite.CurrentMagicID, out magicData))
                    return;

                if (null != magicData)
                {
                    animName = magicData.SkillAction;
                    // The configured SkillAction is used only if the animator has a clip of that
                    // name; otherwise Attack01 is played.
                    AnimationClip clip = mSprite.animatorCtl.GetClip(animName);
                    if (null == clip)
                    {
                        animName = AnimationName.Anim_Attack01;
                    }

                    int castMagicCode = Global.GetMagicCode(magicData.MagicCode);
                    if (castMagicCode >= 0)
                    {
                        DecorationVO decorationVO;
                        if (ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(castMagicCode, out decorationVO))
                        {
                            // StartTime is in milliseconds, so a value of 400 gives a start 0.4 s
                            // after entry.
                            magicStartTime = Time.time + decorationVO.StartTime * 0.001f;
                        }
                    }

                    int flyMagicCode = Global.GetMagicCode(magicData.FlyDecoration);
                    if (flyMagicCode >= 0)
                    {
                        DecorationVO decorationVO;
                        if (ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(flyMagicCode, out decorationVO))
                        {
                            flyMagicStartTime = Time.time + decorationVO.StartTime * 0.001f;
                        }
                    }
                }
                if (magicData != null)
                {
                    // This overwrites the cast start set above with the earlier of the fly and
                    // cast start times.
                    magicStartTime = GetStartAttackTime(magicData);
                }
            }

            AnimationClip pAniClip = mSprite.animatorCtl.GetClip(animName);
            if (null != pAniClip)
            {
                // The attack ends 0.1 s before the clip does; if no clip is found, the end time
                // stays from before.
                mAttackEndTime = Time.time + pAniClip.length - 0.1f;
                mSprite.animatorCtl.ForcePlayClip(animName);
            }

            if (mSprite.CurrentMagicID <= 0)
                return;

            ListView<SkillActionsVO> skillActionData = SkillActionsVO.GetSkillAction(mSprite.CurrentMagicID);
            if (skillActionData == null)
                return;

            // Latest skill action start, in milliseconds; 0 if the list is empty or every action
            // starts at 0, which leaves the clip's end alone.
            int maxTime = 0;
            for (int i = 0; i < skillActionData.Count; i++)
            {
                SkillActionsVO vo = skillActionData[i];
                if (vo != null && vo.StartTime > maxTime)
                    maxTime = vo.StartTime;
            }
            // The end is capped by the latest skill action start. Example: a 2.0 s clip gives
            // now+1.9, a largest StartTime of 1200 gives now+1.2, and the smaller now+1.2 wins.
            float timeEndAttack = maxTime > 0 ? maxTime * 0.001f + Time.time : mAttackEndTime;
            mAttackEndTime = mAttackEndTime < timeEndAttack ? mAttackEndTime : timeEndAttack;
        }
        /// <summary>
        /// Returns the earliest decoration start as a Time.time value. The fly decoration's
        /// StartTime seeds it, and the cast one replaces it only if smaller. With no fly decoration
        /// the seed is 0 and stays 0 for any non-negative cast time, so the result is now. Example:
        /// fly 600 and cast 400 give now+0.4.
        /// </summary>
        private float GetStartAttackTime(MagicInfoVO magicData)
        {
            float earlyTime = 0;
            int flyMagicCode = Global.GetMagicCode(magicData.FlyDecoration);
            DecorationVO decorationVO;
            if (flyMagicCode >= 0)
            {
                if (ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(flyMagicCode, out decorationVO))
                {
                    earlyTime = decorationVO.StartTime;
                }
            }
            int castMagicCode = Global.GetMagicCode(magicData.MagicCode);
            if (castMagicCode >= 0)
            {
                if (ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(castMagicCode, out decorationVO))
                {
                    if (earlyTime > decorationVO.StartTime)
                        earlyTime = decorationVO.StartTime;
                }
            }
            return Time.time + earlyTime * 0.001f;
        }
        public override void Update()
        {
            // This is checked first, so an expired attack returns to Stand before firing anything.
            if (Time.time > mAttackEndTime)
            {
                mSprite.SetState(NvShenState.Stand);
                return;
            }
            // Each decoration loads at most once per entry. A start time of 0 fires on the first
            // Update, and the PetSprite loaders return early when there is no matching decoration.
            if (!magicPlayed && Time.time >= magicStartTime)
            {
                mSprite.LoadMagicDecoration();
                magicPlayed = true;
            }

            if (!flyMagicPlayed && Time.time >= flyMagicStartTime)
            {
                mSprite.LoadMagicFlyingDecoration();
                flyMagicPlayed = true;
            }
        }
        /// <summary>
        /// Only the cast flag and its time are cleared here; OnEnter resets the rest on the next
        /// attack.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            magicStartTime = 0;
            magicPlayed = false;
        }
    }
}
