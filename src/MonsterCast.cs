/*
 * Cast handler whose entry does nothing. StateEnd returns Idle once the sprite's Animation stops
 * playing actionName. MonsterActionCtl registers no handler for Cast.
 */
using AnimationOrTween;
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;


public class MonsterCast : ActionBase
{
    GSprite CurrentSprite;
    MonsterActionCtl ActionCtl;
    string actionName;

    public MonsterCast(GSprite sp, MonsterActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }

    public void DoAction()
    {
    }

    public void ExitState()
    {

    }

    public ActionState StateEnd()
    {
        if (!CurrentSprite.Animation.IsPlaying(actionName))
        {
            return ActionState.Idle;
        }
        return ActionState.None;
    }

    public void ReEnter()
    {

    }
}
