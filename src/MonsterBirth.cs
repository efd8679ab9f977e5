/*
 * Birth state: plays the monster's born clip and optional born effect, and ends to Idle once the
 * clip stops playing. When the config has a RefreshAnimation, StateEnd also holds the state until
 * the clip's length has passed in real time. ExitState resets both timers, so a later entry
 * without that config relies only on IsPlaying.
 */
using AnimationOrTween;

using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;


public class MonsterBirth : ActionBase
{
    GSprite CurrentSprite;
    MonsterActionCtl ActionCtl;
    string actionName;
    float bornTime;
    float lastTime = -1f;

    public MonsterBirth(GSprite sp, MonsterActionCtl Ctl)
    {
        ActionCtl = Ctl;
        CurrentSprite = sp;
        bornTime = 0f;
    }

    public void DoAction()
    {
        actionName = null;

        // Sprites that are not monsters leave actionName null, so StateEnd returns Idle at once.
        MonsterSprite ms = CurrentSprite as MonsterSprite;
        if (null == ms)
        {
            return;
        }

        actionName = ms.GetMonsterBornName();

        MonsterVO vo = ConfigVO<MonsterVO>.Instance.GetData(ms.ExtensionID);
        if (null != vo)
        {
            if (!string.IsNullOrEmpty(vo.RefreshAnimation))
            {
                // Only the sign of bornTime is read. Any positive RefreshAnimationTime turns on
                // the real-time hold.
                bornTime = vo.RefreshAnimationTime * 0.001f;

                AnimationClip clip = ActionCtl.tmAnimator.GetClip(actionName);
                if (null != clip)
                {
                    float ss = clip.length;
                    // For example, a 2 s clip entered at realtimeSinceStartup 50 holds the state
                    // until 52.
                    lastTime = Time.realtimeSinceStartup + ss;
                }
            }
        }


        if (!string.IsNullOrEmpty(actionName))
        {
            ActionCtl.tmAnimator.PlayClip(actionName);

            if (ms.monsterVo.BornFx > 0)
            {
                ActionCtl.effCtl.StartEffect(actionName, ms.monsterVo.BornFx.ToString());
            }
        }
    }

    public void ExitState()
    {
        bornTime = -1f;
        lastTime = -1f;
    }

    public void ReEnter()
    {

    }

    public ActionState StateEnd()
    {
        if (bornTime > 0 && lastTime > 0 && (Time.realtimeSinceStartup < lastTime))
        {
            return ActionState.None;
        }

        if (string.IsNullOrEmpty(actionName) || !ActionCtl.tmAnimator.IsPlaying(actionName))
        {
            return ActionState.Idle;
        }
        return ActionState.None;
    }
}
