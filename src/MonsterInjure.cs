/*
 * Injured state: force-plays Hit and returns Idle 0.1 s before the clip ends. Without a Hit clip,
 * liftTime keeps its last value, so the state usually ends on the next Update.
 */
using AnimationOrTween;
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;


public class MonsterInjure : ActionBase
{
    GSprite CurrentSprite;
    MonsterActionCtl ActionCtl;
    string actionName;
    float liftTime;

    public MonsterInjure(GSprite sp, MonsterActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }

    public void DoAction()
    {
        actionName = "Hit";
        AnimationClip clip = ActionCtl.tmAnimator.GetClip(actionName);
        if (null != clip)
        {
            ActionCtl.tmAnimator.ForcePlayClip(actionName);
            liftTime = clip.length + Time.time - 0.1f;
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
}
