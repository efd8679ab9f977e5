/*
 * Move state: plays Walk on entry and returns Idle on the first Update where IsMoving is false, so
 * IsMoving must already be true then.
 */
using AnimationOrTween;
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;


public class MonsterMove : ActionBase
{
    GSprite CurrentSprite;
    MonsterActionCtl ActionCtl;
    string actionName;

    public MonsterMove(GSprite sp, MonsterActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }

    public void DoAction()
    {
        ActionCtl.tmAnimator.PlayClip("Walk");
    }

    public void ExitState()
    {

    }

    public ActionState StateEnd()
    {
        if(!ActionCtl.IsMoving)
        {
            return ActionState.Idle;
        }
        
        return ActionState.None;
    }

    public void ReEnter()
    {

    }
}
