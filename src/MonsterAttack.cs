/*
 * Attack state for a monster. On entry it clears the monster's StoryBoard, picks an animation name
 * from the current magic's config, starts that magic's effects and sound, and force-plays the
 * clip. StateEnd returns Idle once Time.time reaches liftTime, which is 0.1 s before the clip
 * ends.
 */
using System;

using AnimationOrTween;
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameFramework.Logic;
using RalroTia;

public class MonsterAttack : ActionBase
{
    GSprite CurrentSprite;
    MonsterActionCtl ActionCtl;
    string actionName;
    /// <summary>
    /// If no clip is found, liftTime keeps its earlier value. On a first attack that value is 0, so
    /// the state ends on the next Update.
    /// </summary>
    float liftTime;
  
    public MonsterAttack(GSprite sp, MonsterActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }
    /// <summary>
    /// monster  magic attack
    /// </summary>
    public void DoAction()
    {

        //移除怪物主角的飘字
        StoryBoard.RemoveStoryBoard(CurrentSprite.RoleID);
        actionName = GetMonsterActionName(CurrentSprite.CurrentMagic);
        // Effects are keyed by the animation name, so a later attack using the same name replaces
        // the earlier attack's effect group.
        DoMagicDecoration(actionName);
        AnimationClip clip = ActionCtl.tmAnimator.GetClip(actionName);
        if (null != clip)
        {
            ActionCtl.tmAnimator.ForcePlayClip(actionName);
            // For example, a 1.2 s clip started at Time.time 10 gives a liftTime of 11.1.
            liftTime = Time.time + clip.length -0.1f;
        }
    }
  

    public void ExitState()
    {

    }

    public void ReEnter()
    {

    }

    public ActionState StateEnd()
    {
        if (Time.time >= liftTime)
        {
            return ActionState.Idle;
        }
        return ActionState.None;
    }

    /// <summary>
    /// With isFix false, Range(0, 10) takes int arguments and returns 0 to 9. Values 6 to 9 pick
    /// Attack01 (40%) and 0 to 5 pick Attack02 (60%). A non-empty SkillAction in the magic's config
    /// overrides either choice.
    /// </summary>
    public static string GetMonsterActionName(int currentMagic,bool isFix = true)
    {
        string actionName;
        if (isFix)
        {
            actionName = "Attack01";
        }
        else
        {
            float rand = UnityEngine.Random.Range(0, 10);
            if (rand > 5)
            {
                actionName = "Attack01";
            }
            else
            {
                actionName = "Attack02";
            }
        }

        MagicInfoVO mgvo = ConfigVO<MagicInfoVO>.Instance.GetData(currentMagic);
        if (null != mgvo)
        {
            string skillAct = mgvo.SkillAction;
            if (!string.IsNullOrEmpty(skillAct))
            {
                actionName = skillAct;
            }
        }

        return actionName;
    }

    /// <summary>
    /// 怪物攻击表现
    /// </summary>
    /// <param name="action"></param>
    void DoMagicDecoration(string action)
    {
        if(CurrentSprite.CurrentMagic < 0)
            return;

        if (null == CurrentSprite.The3DGameObject)
        {
            return;
        }
        MagicInfoVO mgvo = ConfigVO<MagicInfoVO>.Instance.GetData(CurrentSprite.CurrentMagic);
        if (null == mgvo)
        {
            return;
        }

        if (!string.IsNullOrEmpty(mgvo.MagicCode))
        {
            ActionCtl.effCtl.StartEffect(action, mgvo.MagicCode);
        }

        if (!string.IsNullOrEmpty(mgvo.FlyDecoration))
        {
            // Both calls use the same action name. When both fields are set, this call removes the
            // group built from MagicCode and replaces it.
            ActionCtl.effCtl.StartEffect(action, mgvo.FlyDecoration);
        }

        string audioStr = null;
        audioStr = mgvo.SkillAudio;

        if (!string.IsNullOrEmpty(audioStr))
        {
            // The sound plays only while rr stays 0. Noraml monsters roll Range(0, 3), which gives
            // a one-in-three chance; other types always pass. In ZhanMengZhanChang, the sound is
            // also skipped at a distance of 1700 or more from the leader.
            int rr = 0;
            if (CurrentSprite.MonsterType == MonsterTypes.Noraml)
            {
                rr = (int)UnityEngine.Random.Range(0, 3);
            }

            if (rr == 0)
            {
                if (Global.GetMapSceneUIClass() == SceneUIClasses.ZhanMengZhanChang)
                {
                    int dis = (int)MovingUtils.GetTwoPointDistance(PlayZone.GetInstance().scene.Leader.Coordinate, CurrentSprite.Coordinate);
                    if (dis >= 1700)
                    {
                        rr = 1;
                    }
                }
            }
            if (rr == 0)
            {
                RalroTiaManager.Instance.PlaySound(audioStr, 1f, 0, false);
            }
        }
    }
}
