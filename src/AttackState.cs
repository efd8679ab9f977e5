/*
 * Plays a sprite's attacks. Each requested skill becomes a queue of AttackData entries, and
 * DoAttack plays the head entry: it dismounts if needed, starts effects and animation, records
 * when the clip ends and, unless the sprite is an OtherRoleSprite, sends the skill and applies
 * damage. StateEnd must be called repeatedly; once Time.time reaches mClipEndTime it drops the
 * head and starts the next entry, or returns Move or Idle when the queue is empty. ReEnter handles
 * a new request during a running attack by trimming the queue or ignoring the request.
 * mNextAttackNum is shared by queueing and playback and cycles the normal-attack combo step
 * through 1, 2, 3.
 */
using System;
using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Tools;
using AldaRix.GameEngine.Utilities;
using UnityEngine;

public class AttackState : ActionBase
{
    private RoleSpriteBase mSprite;
    private RoleActionCtl mActionCtl;

    /// <summary>
    /// Index 0 is the entry currently playing; later entries wait until StateEnd sees the clip end.
    /// </summary>
    private List<AttackData> mAttackQueue;
    /// <summary>
    /// Time.time at which the head entry's clip finishes, set by DoAttack from the clip length;
    /// StateEnd, ReEnter and the move timing read it.
    /// </summary>
    private float mClipEndTime;

    /// <summary>
    /// Combo step for the next normal attack: copied into AttackData.combCount, used to pick the
    /// skill, then advanced 1→2→3→1 by GetAttackSkillID.
    /// </summary>
    private int mNextAttackNum = 1;
    private int mLastComboFrame = -1;

    public AttackState(GSprite sp, RoleActionCtl Ctl)
    {
        mSprite = sp as RoleSpriteBase;
        mActionCtl = Ctl;
        mAttackQueue = new List<AttackData>();
    }

    public bool CanDoAttack
    {
        // True while the combo counter is at most 3, or once more than 0.3 seconds have passed
        // since the current clip's end time.
        get { return mNextAttackNum <= 3 || Time.time > mClipEndTime + 0.3f; }
    }

    /// <summary>
    /// 进入状态
    /// </summary>
    public void DoAction()
    {
        StoryBoard.RemoveStoryBoard(mSprite.RoleID);
        mSprite.ChangeWeaponsPosition(true);
        mSprite.ChangeHorseAction(GActions.Stand);
        // Clearing the queue and resetting the combo step means each entry into the state starts a
        // fresh combo at step 1.
        mAttackQueue.Clear();
        mNextAttackNum = 1;
        AddWaitSkill(mSprite.MagicID);

        // AddWaitSkill may queue nothing, and then no attack starts and the next StateEnd returns
        // Move or Idle.
        if (mAttackQueue.Count > 0) { DoAttack(mAttackQueue[0]); }
    }

    /// <summary>
    /// 检查是否可以退出该状态
    /// </summary>
    public ActionState StateEnd()
    {
        // An empty queue means nothing was queued or started, so the state leaves at once and
        // clears the skill move type.
        if (mAttackQueue.Count == 0)
        {
            mSprite.SkillMoveType = GSkillMoveType.None;
            if (mActionCtl.ContinueMove) { return ActionState.Move; }
            return ActionState.Idle;
        }

        if (Time.time >= mClipEndTime)
        {
            // Drops the finished head entry, so the next entry, if any, becomes index 0.
            mAttackQueue.Remove(mAttackQueue[0]);
            if (mAttackQueue.Count > 0)
            {
                // An entry of skillType 6 comes from a non-normal skill; reaching one restarts the
                // normal-attack combo at step 1.
                if (mAttackQueue[0].skillType == 6) { mNextAttackNum = 1; }
                DoAttack(mAttackQueue[0]);
            }
            else
            {
                //如果寻路标记还在，继续寻路
                if (Global.Data.AutoRoadItemsList != null) { Global.Data.GameScene.ProcessAutoFindRoad(); }
                mSprite.SkillMoveType = GSkillMoveType.None;
                if (mActionCtl.ContinueMove) { return ActionState.Move; }
                return ActionState.Idle;
            }
        }

        // The clip is still running, so the state stays.
        return ActionState.None;
    }

    /// <summary>
    /// 退出状态
    /// </summary>
    public void ExitState()
    {
        mSprite.ChangeHorseAction(GActions.Stand);
        mSprite.LastAttackTicks = TimeManager.GetCorrectLocalTime();
        mSprite.SkillMoveType = GSkillMoveType.None;
    }

    /// <summary>
    /// 单前攻击动画未完又出现新的攻击时
    /// </summary>
    public void ReEnter()
    {
        // Finds the first entry marked isSkillEnd, which closes the skill at the front of the
        // queue; with no marker, skillEnd is Count and the trimming loop below removes nothing.
        int skillEnd = mAttackQueue.Count;
        for (int i = 0; i < mAttackQueue.Count; i++)
        {
            if (mAttackQueue[i].isSkillEnd)
            {
                skillEnd = i;
                break;
            }
        }

        MagicInfoVO magicVO = ConfigVO<MagicInfoVO>.Instance.GetData(mSprite.MagicID);
        if (magicVO != null && magicVO.SkillType == 1)
        {
            // For a normal attack only one extra attack is buffered. Example: queue [A(end),
            // B(end)], both skillType 3: Count-1 = 1 > skillEnd 0, so a further press is ignored.
            if (mAttackQueue.Count > 0 && mAttackQueue.Count - 1 > skillEnd && mAttackQueue[mAttackQueue.Count - 1].skillType == 3)
            {
                return;
            }
            else if (mAttackQueue.Count > 0 && mAttackQueue[0].skillType == 3 && Time.time < mClipEndTime - 0.2f)
            {
                return;
            }
        }

        // 删除该技能后的所有技能动作
        for (int i = mAttackQueue.Count - 1; i > skillEnd; i--)
        {
            mAttackQueue.RemoveAt(i);
        }

        AddWaitSkill(mSprite.MagicID);
    }

    /// <summary>
    /// 增加要攻击的技能
    /// </summary>
    private void AddWaitSkill(int skillID)
    {
        // A skill with no config entry is treated as a normal attack, and magicVO stays null.
        int skillType = 1;
        MagicInfoVO magicVO = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
        if (magicVO != null) { skillType = magicVO.SkillType; }

        if (skillType == 1)
        {
            AddAttackQueue(skillID, magicVO);
        }
        else
        {
            int curSkillID = skillID;
            // Queues the skill and then follows NextMagicID, but only for role sprites; other
            // sprites queue just the first skill. The walk stops when NextMagicID is -1 or 0, or
            // its config is missing.
            while (curSkillID > 0 && magicVO != null)
            {
                AddAttackQueue(curSkillID, magicVO);
                curSkillID = -1;

                if ((SpriteType)mSprite.SpriteType == SpriteType.SPRITETYPE_ROLE)
                {
                    curSkillID = magicVO.NextMagicID;
                    if (curSkillID != -1) { magicVO = ConfigVO<MagicInfoVO>.Instance.GetData(magicVO.NextMagicID); }
                }
            }
        }

        if (mAttackQueue.Count > 0)
        {
            // Marks the last queued entry as the end of this skill; ReEnter and DoAttack read
            // isSkillEnd to find where a skill's chain ends.
            AttackData lastData = mAttackQueue[mAttackQueue.Count - 1];
            lastData.isSkillEnd = true;
        }
    }

    private void AddAttackQueue(int skillID, MagicInfoVO xmlItem)
    {
        AttackData attackData = new AttackData();
        int skillType = 1;
        if (xmlItem != null) { skillType = xmlItem.SkillType; }
        attackData.isSkillEnd = false;

        // 普通攻击
        if (skillType == 1)
        {
            // For a role sprite the configured ID is replaced by the combo skill; combCount is
            // read before GetAttackSkillID advances the step.
            if ((SpriteType)mSprite.SpriteType == SpriteType.SPRITETYPE_ROLE)
            {
                attackData.combCount = mNextAttackNum;
                attackData.skillID = GetAttackSkillID();
            }
            else
            {
                attackData.skillID = skillID;
            }

            // Queued normal attacks get skillType 3 and other skills 6; ReEnter and StateEnd test
            // these values.
            attackData.skillType = 3;
        }
        else // 特殊技能
        {
            attackData.skillID = skillID;
            attackData.skillType = 6;
        }

        // The animation name is chosen from the weapon state at queue time, not at play time.
        attackData.upperAnimName = GetAttackAnim(attackData.skillID, mSprite.WeaponState);
        mAttackQueue.Add(attackData);
    }

    /// <summary>
    /// 得到普通攻击的技能
    /// </summary>
    /// <returns></returns>
    private int GetAttackSkillID()
    {
        // The occupation comes from the global role data, not from mSprite.
        Occupation occId = Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation);
        int nextSkillId = SkillManager.GetAttackSkillID(occId, mNextAttackNum);
        mNextAttackNum++;
        // Wraps the step: after step 3 is fetched the counter reaches 4 and is reset to 1.
        if (mNextAttackNum > 3) { mNextAttackNum = 1; }

        return nextSkillId;
    }

    /// <summary>
    /// 得到技能的攻击动画
    /// </summary>
    /// <returns></returns>
    public static string GetAttackAnim(int magicID, WeaponStates WeaponState)
    {
        MagicInfoVO magicVO = ConfigVO<MagicInfoVO>.Instance.GetData(magicID);
        // A missing config gives an empty name, and DoAttack then plays no animation for the
        // entry.
        if (magicVO == null) { return string.Empty; }

        if (WeaponState == WeaponStates.D) { return magicVO.DAction; }
        if (WeaponState == WeaponStates.S) { return magicVO.SAction; }
        if (WeaponState == WeaponStates.SD) { return magicVO.SDAction; }
        if (WeaponState == WeaponStates.G) { return magicVO.GAction; }
        if (WeaponState == WeaponStates.N) { return magicVO.NAction; }
        // Weapon states other than the five listed also give an empty name.
        return string.Empty;
    }

    /// <summary>
    /// 得到技能需要显示的插槽Id
    /// </summary>
    public static int GetDecorationCode(int magicID, WeaponStates WeaponState)
    {
        var magicVO = ConfigVO<MagicInfoVO>.Instance.GetData(magicID);
        // -1 is returned for a missing config or an unlisted weapon state and is passed to
        // StartEffect as the decoration code.
        if (magicVO == null) { return -1; }

        if (WeaponState == WeaponStates.D) { return magicVO.DDecEffect; }
        if (WeaponState == WeaponStates.S) { return magicVO.SDecEffect; }
        if (WeaponState == WeaponStates.SD) { return magicVO.SDDecEffect; }
        if (WeaponState == WeaponStates.G) { return magicVO.GDecEffect; }
        if (WeaponState == WeaponStates.N) { return magicVO.NDecEffect; }
        return -1;
    }

    private void DoAttack(AttackData data)
    {
        var magicVO = ConfigVO<MagicInfoVO>.Instance.GetData(data.skillID);
        // With no config the entry plays nothing and mClipEndTime keeps its old value, so StateEnd
        // moves on at the previous end time.
        if (magicVO == null) { return; }

        // 当前地图不允许骑乘战斗时，攻击前卸下坐骑
        if (mSprite.OnHorse && mSprite.RoleID == Global.Data.RoleID)
        {
            SettingMapVO settingVO = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
            if (settingVO != null && !settingVO.CanMountBattle())
            {
                RoleSpriteBase roleSprite = mSprite;
                if (roleSprite != null)
                {
                    roleSprite.UnLoadMount(false);
                }
            }
        }

        mSprite.SkillMoveType = (GSkillMoveType)magicVO.MoveType;

        int decCode = GetDecorationCode(data.skillID, mSprite.WeaponState);
        // The last entry of a chained sub-skill makes the role sprite lock its target through
        // LeaderLockTarget.
        if (data.isSkillEnd && magicVO.ParentMagicID > 0 && (SpriteType)mSprite.SpriteType == SpriteType.SPRITETYPE_ROLE)
        {
            Global.Data.GameScene.LeaderLockTarget(data.skillID);
        }

        // Skill type 19 starts no effect; otherwise sprites other than the role only show it near
        // the leader.
        if (magicVO.SkillType != 19)
        {
            if ((SpriteType)mSprite.SpriteType != SpriteType.SPRITETYPE_ROLE)
            {
                //多人战斗情况，小于2000的距离，可显示攻击特效
                int twoPointsDistance = (int)MovingUtils.GetTwoPointDistance(mSprite.Coordinate, Global.Data.GameScene.Leader.Coordinate);
                if (twoPointsDistance < 2000)
                {
                    mActionCtl.effCtl.StartEffect(data.upperAnimName, decCode, data.skillID, false, null);
                }
            }
            else
            {
                mActionCtl.effCtl.StartEffect(data.upperAnimName, decCode, data.skillID, false, null);
            }
        }

        // Pet skills are handed to the pet, which attacks with this sprite's locked target; the
        // sprite plays no clip, so mClipEndTime keeps its old value.
        if (PetStarVO.IsPetSkill(data.skillID))
        {
            PetSprite pet = mSprite.Pet;
            if (pet != null)
            {
                pet.CurrentMagicID = data.skillID;
                pet.TargetRoleID = mSprite.LockedSpriteID;
                pet.isPlayMasterEffect = true;
                pet.attackName = data.upperAnimName;
                pet.SetState(NvShenState.Attack);
            }
        }
        else
        {
            // A skill with MoveType 0 removes any StoryBoard registered for this role before
            // playing.
            if (magicVO.MoveType == 0 && StoryBoard.ContainStoryBoard(mSprite.RoleID))
            {
                StoryBoard.RemoveStoryBoard(mSprite.RoleID);
            }

            AnimationClip clip = mActionCtl.tmAnim.GetClip(data.upperAnimName);
            // A clip that is not found leaves mClipEndTime unchanged.
            if (null != clip) { mClipEndTime = Time.time + clip.length; }

            if (!string.IsNullOrEmpty(data.upperAnimName))
            {
                // Names containing "XuanJue" play as a full animation; all others go through
                // PlayAnimation with a second name, "Ride_X" on a horse or "X" plus the clip name.
                if (data.upperAnimName.Contains("XuanJue"))
                {
                    mActionCtl.tmAnim.PlayFullAnimation(data.upperAnimName);
                }
                else if (mSprite.OnHorse)
                {
                    mActionCtl.tmAnim.PlayAnimation(data.upperAnimName, "Ride_X");
                }
                else
                {
                    mActionCtl.tmAnim.PlayAnimation(data.upperAnimName, "X" + data.upperAnimName);
                }
            }
        }

        OtherRoleSprite otherSprite = mSprite as OtherRoleSprite;
        if (otherSprite != null)
        {
            // For types 17 and 18, an OtherRoleSprite only moves toward its EnemyTarget here, and
            // the return below skips skill sends and damage.
            if (magicVO.SkillType == 17 || magicVO.SkillType == 18)
            {
                if (otherSprite.Coordinate.X != otherSprite.EnemyTarget.X ||
                    otherSprite.Coordinate.Y != otherSprite.EnemyTarget.Y)
                {
                    LeaderMove scriptLeaderMove = otherSprite.MoveScript;
                    float delay = magicVO.SkillType != 18 ? magicVO.MoveDelay : 0.2333f;
                    // Movement must finish just before the clip ends. Example: MoveTime 0.5 with
                    // the clip ending 0.4 s from now gives min(0.5, 0.39) = 0.39.
                    float moveTime = Mathf.Min(magicVO.MoveTime, mClipEndTime - Time.time - 0.01f);
                    scriptLeaderMove.Init(otherSprite, otherSprite.EnemyTarget.X, otherSprite.EnemyTarget.Y, moveTime, delay);
                }
            }
            return;
        }

        // The mount is set to stand unless the skill moves and rotates the sprite.
        if (mSprite.SkillMoveType != GSkillMoveType.MoveAndRotate)
        {
            mSprite.ChangeHorseAction(GActions.Stand);
        }

        // Stays (0, 0) unless the skill type is 17 or 18, the only branch that reads it.
        Point skillPos = default(Point);

        if (magicVO.SkillType == 17)
        {
            // Type 17 lands AttackDistance ahead along the facing; type 18 uses the opposite
            // direction.
            skillPos = GetPositionByLen(mSprite, Convert.ToInt32(magicVO.AttackDistance), false);
        }
        else if (magicVO.SkillType == 18)
        {
            skillPos = GetPositionByLen(mSprite, Convert.ToInt32(magicVO.AttackDistance), true);
        }

        // 父技能为跳跃技能时，按朝向重新计算攻击目标点
        if (data.isSkillEnd && magicVO.ParentMagicID > 0)
        {
            MagicInfoVO parentVO = ConfigVO<MagicInfoVO>.Instance.GetData(magicVO.ParentMagicID);
            if (parentVO != null && parentVO.SkillType == 17)
            {
                // Sets a new EnemyTarget from the current coordinate and facing, replacing the
                // chosen target.
                mSprite.EnemyTarget = PlayZone.GetInstance().scene.GetAttackPointByDir(mSprite.Coordinate, 2, mSprite.Direction);
            }
        }

        // 跳跳不需要选敌
        if (magicVO.SkillType == 17 || magicVO.SkillType == 18)
        {
            // Types 17 and 18 send the landing point and apply damage around it without a target
            // sprite, then move the sprite there over the same capped time as above.
            GameInstance.Game.SpriteMagicCode(data.skillID, skillPos);
            SpriteBodyManager.DoInjure(mSprite, null, skillPos, data.skillID, magicVO.SkillType == 18);

            Point curCoordinate = mSprite.Coordinate;
            if (curCoordinate.X != skillPos.X || mSprite.Coordinate.Y != skillPos.Y)
            {
                LeaderMove scriptLeaderMove = mSprite.MoveScript;
                float delay = magicVO.SkillType != 18 ? magicVO.MoveDelay : 0.2333f;
                float moveTime = Mathf.Min(magicVO.MoveTime, mClipEndTime - Time.time - 0.01f);
                scriptLeaderMove.Init(mSprite, skillPos.X, skillPos.Y, moveTime, delay);
            }
        }
        else
        {
            // Other skills send the magic code and an action toward EnemyTarget; damage is applied
            // here only when HrutTypr is 1.
            GameInstance.Game.SpriteMagicCode(data.skillID, mSprite.EnemyTarget);
            GameInstance.Game.SpriteAction(mSprite.Direction, data.skillType, mSprite.Coordinate, mSprite.EnemyTarget, mSprite.YAngle, new Point(0, 0));

            // 定敌技能造成伤害
            if (magicVO.HrutTypr == 1)
            {
                DoHit(magicVO);
            }
        }
    }

    private void DoHit(MagicInfoVO magicVO)
    {
        // With no locked sprite, damage lands at EnemyTarget; a role sprite whose skill has Uifx 1
        // passes itself as the sprite argument, otherwise null is passed.
        if (mSprite.LockedSpriteID == 0)
        {
            SpriteBodyManager.DoInjure(mSprite, (SpriteType)mSprite.SpriteType == SpriteType.SPRITETYPE_ROLE && magicVO.Uifx == 1 ? mSprite : null, mSprite.EnemyTarget, magicVO.ID, false);
        }
        else
        {
            GSprite lockedSprite = ObjectsManager.FindSprite(mSprite.LockedSpriteID);
            Point targetPoint = mSprite.EnemyTarget;
            // If the locked sprite is not found, damage goes to EnemyTarget with a null sprite.
            if (lockedSprite != null) { targetPoint = lockedSprite.Coordinate; }
            SpriteBodyManager.DoInjure(mSprite, lockedSprite, targetPoint, magicVO.ID, false);
        }
    }

    /// <summary> 得到玩家走动后的脚下 </summary>
    /// <param name="Leader"></param>
    /// <param name="Len"></param>
    /// <param name="inverse"></param>
    /// <returns></returns>
    public static Point GetPositionByLen(GSprite Leader, int Len, bool inverse)
    {
        Point oStartPoint, oCurPoint, oNext;
        int xLen, nDir = 0;
        Point startPoint = Leader.Coordinate;
        oStartPoint = new Point(startPoint.X, Leader.Coordinate.Y);
        oCurPoint = new Point();
        oNext = new Point();

        int nCurrX, nCurrY;
        if (inverse)
        {
            nDir = OppositeDirection(GetDirectionByRotation(Leader.YAngle));
        }
        else
        {
            nDir = GetDirectionByRotation(Leader.YAngle);
        }
        // Directions 1, 3, 5 and 7 use a step length of 141 and all others 100, so the step count
        // is Len / xLen. Example: Len 500 gives 5 steps at 100 or 3 steps at 141.
        switch (nDir)
        {
            case 1:
            case 3:
            case 5:
            case 7:
                xLen = 141; break;
            default:
                xLen = 100; break;
        }
        // Len below xLen gives zero steps and returns the start point.
        for (int i = 0; i < (Len / xLen); i++)
        {
            oNext.X = oStartPoint.X;
            oNext.Y = oStartPoint.Y;
            WalkNextPosReal(oNext.X, oNext.Y, nDir, out nCurrX, out nCurrY);
            // Each step moves 100 coordinate units per axis, and coordinate / 100 gives the grid
            // cell tested for obstruction.
            oCurPoint.X = nCurrX / 100;
            oCurPoint.Y = (int)(nCurrY / 100);
            if (Global.Data.GameScene.CurrentMapData.OnObstructionByGrid(oCurPoint) == true)
            {
                // Stops at the last free point before the first obstructed cell, so the result
                // never lies in an obstructed cell on the path.
                return oStartPoint;
            }
            oStartPoint.X = nCurrX;
            oStartPoint.Y = nCurrY;
        }
        return oStartPoint;

    }

    /// <summary>
    /// 根据方向得到相反的方向
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    private static int OppositeDirection(int direction)
    {
        // Adds four modulo eight, for example 3 → 7 and 6 → 2; a value outside 0 to 7 gives 0.
        int nDire = 0;
        switch (direction)
        {
            case 0:
                nDire = 4;
                break;
            case 1:
                nDire = 5;
                break;
            case 2:
                nDire = 6;
                break;
            case 3:
                nDire = 7;
                break;
            case 4:
                nDire = 0;
                break;
            case 5:
                nDire = 1;
                break;
            case 6:
                nDire = 2;
                break;
            case 7:
                nDire = 3;
                break;
        }
        return nDire;
    }

    /// <summary>
    /// 根据角度判方向
    /// </summary>
    /// <param name="angleY"></param>
    /// <returns></returns>
    private static int GetDirectionByRotation(float angleY)
    {
        // Splits the angle into eight 45-degree sectors centred on multiples of 45. Example: 100
        // gives DR_RIGHT and 350 gives DR_UP; the exact boundaries 22.5, 67.5, 157.5 and so on
        // belong to the straight directions.
        if (angleY <= 22.5 || angleY >= 337.5)
        {
            return (int)Dircetions.DR_UP;
        }
        else if (angleY < 67.5 && angleY > 22.5)
        {
            return (int)Dircetions.DR_UPRIGHT;
        }
        else if (angleY <= 112.5 && angleY >= 67.5)
        {
            return (int)Dircetions.DR_RIGHT;
        }
        else if (angleY < 157.5 && angleY > 112.5)
        {
            return (int)Dircetions.DR_DOWNRIGHT;
        }
        else if (angleY >= 157.5 && angleY <= 202.5)
        {
            return (int)Dircetions.DR_DOWN;
        }
        else if (angleY < 247.5 && angleY > 202.5)
        {
            return (int)Dircetions.DR_DOWNLEFT;
        }
        else if (angleY <= 292.5 && angleY >= 247.5)
        {
            return (int)Dircetions.DR_LEFT;
        }
        // Angles between 292.5 and 337.5 fall through to here.
        return (int)Dircetions.DR_UPLEFT;
    }

    private static void WalkNextPosReal(int nCurrX, int nCurrY, int nDir, out int nX, out int nY)
    {
        nX = 0;
        nY = 0;
        nX = nCurrX;
        nY = nCurrY;
        // Moves 100 along each axis the direction needs, with Y growing upward; an unknown
        // direction returns the input point unchanged.
        switch ((Dircetions)nDir)
        {
            case Dircetions.DR_UP:
                {
                    nX = nCurrX;
                    nY = nCurrY + 100;
                    break;
                }
            case Dircetions.DR_UPRIGHT:
                {
                    nX = nCurrX + 100;
                    nY = nCurrY + 100;
                    break;
                }
            case Dircetions.DR_RIGHT:
                {
                    nX = nCurrX + 100;
                    nY = nCurrY;
                    break;
                }
            case Dircetions.DR_DOWNRIGHT:
                {
                    nX = nCurrX + 100;
                    nY = nCurrY - 100;
                    break;
                }
            case Dircetions.DR_DOWN:
                {
                    nX = nCurrX;
                    nY = nCurrY - 100;
                    break;
                }
            case Dircetions.DR_DOWNLEFT:
                {
                    nX = nCurrX - 100;
                    nY = nCurrY - 100;
                    break;
                }
            case Dircetions.DR_LEFT:
                {
                    nX = nCurrX - 100;
                    nY = nCurrY;
                    break;
                }
            case Dircetions.DR_UPLEFT:
                {
                    nX = nCurrX - 100;
                    nY = nCurrY + 100;
                    break;
                }
        }
    }
}
