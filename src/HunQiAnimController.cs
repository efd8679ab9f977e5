/*
 * Plays a single looping clip named "anim" on a supplied GameObject and tracks which of three
 * actions (Stand, Idle, Walk) it is in. InitController must run first: it finds the Animation
 * component, records the clip length and switches to Stand. The Action setter cross-fades the clip
 * on each real change and always restarts the shared RemainTime timer. ManualUpdate, called
 * externally, adds frame time to that timer, and after five clip lengths in Stand it switches back
 * to Idle.
 */
using System;
using UnityEngine;
using AldaRix.GameEngine.Logic;


/// <summary>
/// 魂器动画控制
/// </summary>
public class HunQiAnimController : ManualUpdateBehaviour
{
    //魂器动画
    private Animation AnimationInstance;

    /// <summary>
    /// Length in seconds of the "anim" clip, set in InitController; it stays 0 when there is no
    /// Animation component, and ManualUpdate then never ends Stand by itself.
    /// </summary>
    private float StandLength = 0;
    private float IdleLength = 0;
    private float RunLength = 0;

    /// <summary>
    /// Seconds spent in the current action; every Action assignment resets it, even one that leaves
    /// the action unchanged.
    /// </summary>
    private float RemainTime;

    public GameObject GameObjectInstance;

    private Transform _Target;

    private GHunQiActions _Action = GHunQiActions.Idle;

    private GHunQiActions _LastAction = GHunQiActions.Idle;

    public String LoaderURL = String.Empty;

    /// <summary>
    /// A value of 1 stops the Target setter from copying the target's rotation onto the model.
    /// </summary>
    public int UseType;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Resumes the clip after re-enabling; AnimationInstance is null until InitController has
        // found the component.
        if (AnimationInstance != null)
        {
            AnimationInstance.Play();
        }
    }           

    public Transform Target
    {
        set
        {
            // Only a different transform triggers the rotation copy, so reassigning the same
            // target does not re-sync a rotation that has drifted.
            if (value != _Target)
            {
                _Target = value;

                if (GameObjectInstance != null && UseType != 1)
                {
                    GameObjectInstance.transform.localRotation = _Target.localRotation;
                }
            }
        }
        get { return _Target; }
    }

    public void InitController(GameObject go,Transform target)
    {
        GameObjectInstance = go;
        if (GameObjectInstance != null)
        {
            AnimationInstance = GameObjectInstance.GetComponent<Animation>();
            if (null != AnimationInstance)
            {
                AnimationInstance.wrapMode = WrapMode.Loop;
                StandLength = AnimationInstance["anim"].length;
                // _Action already starts as Idle, so this only resets the timer; the Stand
                // assignment below is the real change that starts the cross-fade and leaves
                // _LastAction as Idle.
                Action = GHunQiActions.Idle;
            }

            Target = target;
            Action = GHunQiActions.Stand;
        }
    }

    public GHunQiActions Action
    {
        get { return _Action; }
        set
        {
            // Reset before the equality check, so setting the current action again restarts its
            // timing.
            RemainTime = 0;
            if (_Action != value)
            {
                GHunQiActions lastaction = _Action;
                _LastAction = lastaction;
                _Action = value;

                if (AnimationInstance != null)
                {
                    // Every branch fades to the same "anim" clip with Loop and a 0.5 s fade, so
                    // the actions differ only in how ManualUpdate times them.
                    if (_Action == GHunQiActions.Stand)
                    {
                        AnimationInstance.wrapMode = WrapMode.Loop;
                        AnimationInstance.CrossFade("anim", 0.5f);
                    }
                    else if (_Action == GHunQiActions.Idle)
                    {
                        AnimationInstance.wrapMode = WrapMode.Loop;
                        AnimationInstance.CrossFade("anim", 0.5f);
                    }
                    else if (_Action == GHunQiActions.Walk)
                    {
                        AnimationInstance.wrapMode = WrapMode.Loop;
                        AnimationInstance.CrossFade("anim", 0.5f);
                    }
                }
            }
            
        }
    }

    public override void ManualUpdate()
    {
        if (GameObjectInstance == null)
        {
            return;
        }

        if (_Action == GHunQiActions.Stand)
        {   
            RemainTime += Time.deltaTime;
            // For example, with StandLength 2 s, RemainTime reaches 10 s after five loops, 10 / 2
            // = 5, and the action falls back to Idle.
            if (StandLength != 0 && RemainTime / StandLength >= 5)// 5次循环
            {
                Action = GHunQiActions.Idle;
                RemainTime = 0;
            }            
        } else if (_Action == GHunQiActions.Idle)
        {
            RemainTime += Time.deltaTime;
            // Idle never changes action; it only restarts the timer after each full clip length.
            if (IdleLength != 0 && RemainTime / IdleLength >= 1)
            {
                RemainTime = 0;
            }                            
        }
        else if (_Action == GHunQiActions.Walk)
        {
            RemainTime += Time.deltaTime;
            if (RunLength != 0 && RemainTime / RunLength >= 5)// 5次循环
            {
                Action = GHunQiActions.Idle;
                RemainTime = 0;
            }
        }
    }
}
