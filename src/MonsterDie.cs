/*
 * Death state. The constructor picks one name at random from DieActions, falling back to Die.
 * DoAction plays that clip with a random death sound and hides lock-target decoration 31. StateEnd
 * never ends the state, so the controller stays in Death until a forced change. On the first call
 * after 0.05 s it starts DieFx once, tracked by deathEff.
 */
using System;

using AnimationOrTween;
using RalroTia;
using UnityEngine;
using AldaRix.GameEngine.GameCore;


public class MonsterDie : ActionBase
{
    MonsterSprite CurrentSprite;
    MonsterActionCtl ActionCtl;

    string actionName = "Die";
    float delayTime;
    bool deathEff;

    public MonsterDie(GSprite sp, MonsterActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp as MonsterSprite;
        if(CurrentSprite == null)
            return;

        MonsterVO vo = CurrentSprite.monsterVo;
        if(vo == null){
            return;
        }

        if (vo.DieActions != null)
        {
            // The name is chosen once per instance, so every death played by this handler uses the
            // same animation.
            actionName = vo.DieActions[UnityEngine.Random.Range(0, vo.DieActions.Length)];
        }
    }

    public void DoAction()
    {
        delayTime = 0.05f;
        deathEff = false;

        if (ActionCtl != null && ActionCtl.tmAnimator != null)
        {
            ActionCtl.tmAnimator.PlayClip(actionName);
        }

        if (CurrentSprite != null && CurrentSprite.monsterVo != null && CurrentSprite.monsterVo.DieSounds != null)
        {
            string audioStr = CurrentSprite.monsterVo.DieSounds[UnityEngine.Random.Range(0, CurrentSprite.monsterVo.DieSounds.Length)];
            RalroTiaManager.Instance.PlaySound(audioStr, 1f, 0, false);
        }

        if(CurrentSprite != null)
           CurrentSprite.SetLockTargetDecoVisible(31, false);

    }

    public void ExitState()
    {

    }

    public ActionState StateEnd()
    {
        delayTime -= Time.deltaTime;
        // deathEff keeps the effect from restarting on later frames while delayTime stays
        // negative.
        if (delayTime < 0 && !deathEff)
        {
            deathEff = true;
            if (!string.IsNullOrEmpty(CurrentSprite.monsterVo.DieFx))
            {
                ActionCtl.effCtl.StartEffect(actionName, CurrentSprite.monsterVo.DieFx, -1, true);
            }

        }
        return ActionState.None;
    }

    public void ReEnter()
    {

    }
}
