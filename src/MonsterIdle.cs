/*
 * Idle state: plays Stand on entry and never ends itself, so Idle lasts until another state is
 * requested.
 */
using AnimationOrTween;
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;




public class MonsterIdle : ActionBase
{
    private GSprite CurrentSprite;
    private MonsterActionCtl ActionCtl;

    private string actionName;

    public MonsterIdle(GSprite sp, MonsterActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
    }

    public void DoAction()
    {
        // When the animator reports exactly one clip, it is stopped before Stand is played.
        if (ActionCtl.tmAnimator.GetClipCount() == 1)
        {
            ActionCtl.tmAnimator.Stop();
        }
        ActionCtl.tmAnimator.PlayClip("Stand");
    }

    public void ExitState()
    {

    }

    public void ReEnter()
    {

    }

    public ActionState StateEnd()
    {
        return ActionState.None;
    }
}
