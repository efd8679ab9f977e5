/*
 * Drives a monster's action states through one ActionBase handler per state, sharing an
 * EffectControl and an animator wrapper with those handlers. Update enters Idle when no state is
 * set, then ticks effects. It switches to Idle whenever the current handler's StateEnd returns
 * anything but None. Each change calls ExitState on the old handler before DoAction on the new
 * one. SetSpriteState refuses to leave Death or Birth and refuses Injured during Attack, while
 * ForceSetSpriteState skips those filters.
 */
using AnimationOrTween;
using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using RalroTia;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameFramework.Logic;

public class MonsterActionCtl
{
    private GSprite CurrentSprite;
    private ActionState CurrentState = ActionState.None;
    private ActionState PreviousState = ActionState.None;
    private ActionBase[] actionArr;
    public TMAnimatorCtrl tmAnimator;
    public EffectControl effCtl;
    private int[] PriorityArr;
    /// <summary>
    /// MonsterMove reads this flag; when it is false, Move ends and the controller returns to Idle.
    /// </summary>
    public bool IsMoving = false;

    public MonsterActionCtl(GSprite sp)
    {
        CurrentSprite = sp;
        effCtl = new EffectControl(sp);
        tmAnimator = new TMAnimatorCtrl( sp.animator );
        // Only these six states have handlers; a change to Cast or any other unset slot is
        // ignored.
        actionArr = new ActionBase[13];
        actionArr[(int)ActionState.Idle] = new MonsterIdle(sp, this);
        actionArr[(int)ActionState.Move] = new MonsterMove(sp, this);
        actionArr[(int)ActionState.Attack] = new MonsterAttack(sp, this);
        actionArr[(int)ActionState.Injured] = new MonsterInjure(sp, this);
        actionArr[(int)ActionState.Death] = new MonsterDie(sp, this);
        actionArr[(int)ActionState.Birth] = new MonsterBirth(sp, this);

        // A higher value wins in CheckState. States left unset have 0, the same as Birth.
        PriorityArr = new int[13];
        PriorityArr[(int)ActionState.Idle] = 1;
        PriorityArr[(int)ActionState.Move] = 3;
        PriorityArr[(int)ActionState.Attack] = 6;
        PriorityArr[(int)ActionState.Injured] = 4;
        PriorityArr[(int)ActionState.Death] = 9;
        PriorityArr[(int)ActionState.Cast] = 5;
        PriorityArr[(int)ActionState.Birth] = 0;
    }

    public void Update()
    {
        if (CurrentState == ActionState.None)
        {
            ChangeCurrentState(ActionState.Idle);
        }

        effCtl.Update();
        // Any non-None result leads to Idle, whatever state StateEnd names.
        if (actionArr[(int)CurrentState].StateEnd() != ActionState.None)
        {
            ChangeCurrentState(ActionState.Idle);
        }
    }

    public ActionState GetCurrentState()
    {
        return CurrentState;
    }

    private void ChangeCurrentState(ActionState state)
    {
        // After leaving Death, PreviousState is Death and every later change is ignored. The first
        // change out of Death itself still goes through.
        if (PreviousState == ActionState.Death)
        {
            return;
        }

        // States without a handler, such as Cast, cannot be entered.
        if (state != ActionState.None && actionArr[(int)state] == null)
        {
            return;
        }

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

    public bool CheckState(ActionState state)
    {
        if (CurrentState == ActionState.None)
        {
            return true;
        }

        // For example, from Move (3) an Attack (6) request passes, but Idle (1) does not. Equal
        // priorities fail.
        if ( PriorityArr[(int)CurrentState] < PriorityArr[(int)state])
        {
            return true;
        }

        return false;
    }

    public bool SetSpriteState(ActionState state)
    {
        if (CurrentState == ActionState.None)
        {
            ChangeCurrentState(state);
            return true;
        }

        if (CurrentState == ActionState.Death || CurrentState == ActionState.Birth)
        {
            return false;
        }

        if (CurrentState == ActionState.Attack && state == ActionState.Injured)
        {
            return false;
        }

        ChangeCurrentState(state);
        return true;
    }

    public void ForceSetSpriteState(ActionState state)
    {
        ChangeCurrentState(state);
    }

	 
}
