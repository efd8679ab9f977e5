/*
 * Describes one tween on a target Transform, driven by PlayAnim, which UIAnimController calls on
 * each update while the group runs. The first PlayAnim call gets or adds the tweener that matches
 * animType and copies in the values, delay, duration and style. It then hooks OnTweenFinished,
 * plays the tween forward and records the start time. Later calls fire the handleBack callbacks
 * that are due. The tween's finish sets isOver, which the controller reads to close the group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAnimData
{
    public Transform targetTrans;

    public UIAnimController.AnimType animType;

    public float delayTime;

    public float duration;

    /// <summary>
    /// Makes setup happen only on the first PlayAnim call. Nothing here resets it, so this instance
    /// cannot restart its tween.
    /// </summary>
    private bool isStart;

    /// <summary>
    /// Set by OnTweenFinished; once true, it stays true.
    /// </summary>
    public bool isOver;

    public Action onFinishBack;

    /// <summary>
    /// curStartTime is never assigned here, so it stays 0, and StopAnim unregisters time 0.
    /// </summary>
    private float curStartTime;

    private float playStartTime;

    /// <summary>
    /// Alpha reads the float pair and the other types read the Vector3 pair. The pair for the
    /// InitAnim overload not used keeps its default.
    /// </summary>
    private float fromFloat;

    private float toFloat;

    private Vector3 fromVector3;

    private Vector3 toVector3;

    /// <summary>
    /// Never assigned here, so StartTween passes the enum's default value.
    /// </summary>
    private UITweener.Style style;

    /// <summary>
    /// Keys are seconds after the recorded start. Each callback fires once and is then removed.
    /// </summary>
    public Dictionary<float, Action> handleBack = new Dictionary<float, Action>();

    /// <summary>
    /// Collects keys to drop, because removing from handleBack inside its foreach would break the
    /// enumeration.
    /// </summary>
    private List<float> removeHandle = new List<float>();

    public void InitAnim(Transform targetTrans, float delayTime, float duration, float fromFloat, float toFloat,
        UIAnimController.AnimType animType, Action onFinishBack = null, Dictionary<float, Action> hanleBack = null)
    {
        this.animType = animType;
        this.targetTrans = targetTrans;
        this.delayTime = delayTime;
        this.duration = duration;
        this.fromFloat = fromFloat;
        this.toFloat = toFloat;
        this.onFinishBack = onFinishBack;
        // The caller's dictionary is kept by reference, so fired entries are removed from it too.
        // Passing null replaces the empty default, which PlayAnim accepts.
        handleBack = hanleBack;
    }

    public void InitAnim(Transform targetTrans, float delayTime, float duration, Vector3 fromVector3, Vector3 toVector3,
        UIAnimController.AnimType animType, Action onFinishBack = null, Dictionary<float, Action> hanleBack = null)
    {
        this.animType = animType;
        this.targetTrans = targetTrans;
        this.delayTime = delayTime;
        this.duration = duration;
        this.fromVector3 = fromVector3;
        this.toVector3 = toVector3;
        this.onFinishBack = onFinishBack;
        handleBack = hanleBack;
    }

    public void PlayAnim()
    {
        // Without a target, the call returns before setup, callbacks and the isOver check.
        if (targetTrans == null)
        {
            return;
        }

        if (!isStart)
        {
            // AnimType.None has no case, so it starts no tween but is still marked started.
            switch (animType)
            {
                case UIAnimController.AnimType.Alpha:
                    {
                        TweenAlpha tween = GetOrAddTween<TweenAlpha>();
                        tween.from = fromFloat;
                        tween.to = toFloat;
                        StartTween(tween);
                    }
                    break;
                case UIAnimController.AnimType.Position:
                    {
                        TweenPosition tween = GetOrAddTween<TweenPosition>();
                        tween.from = fromVector3;
                        tween.to = toVector3;
                        StartTween(tween);
                    }
                    break;
                case UIAnimController.AnimType.Rotation:
                    {
                        TweenRotation tween = GetOrAddTween<TweenRotation>();
                        tween.from = fromVector3;
                        tween.to = toVector3;
                        StartTween(tween);
                    }
                    break;
                case UIAnimController.AnimType.Scale:
                    {
                        TweenScale tween = GetOrAddTween<TweenScale>();
                        tween.from = fromVector3;
                        tween.to = toVector3;
                        StartTween(tween);
                    }
                    break;
            }

            // The time is taken when the tween starts, so handleBack offsets include the tween's
            // delay.
            playStartTime = Time.time;
            isStart = true;
        }

        // 按时间触发回调
        if (handleBack != null && handleBack.Count > 0)
        {
            foreach (var pair in handleBack)
            {
                // A key of 1.5 fires on the first frame at least 1.5 seconds after the tween
                // started.
                if (Time.time >= pair.Key + playStartTime)
                {
                    if (pair.Value != null)
                    {
                        pair.Value();
                    }

                    if (removeHandle != null)
                    {
                        removeHandle.Add(pair.Key);
                    }
                }
            }
        }

        if (removeHandle != null && removeHandle.Count > 0)
        {
            foreach (float key in removeHandle)
            {
                if (handleBack != null && handleBack.ContainsKey(key))
                {
                    handleBack.Remove(key);
                }
            }

            removeHandle.Clear();
        }

        if (isOver || targetTrans == null)
        {
            isOver = true;
            StopAnim();
        }
    }

    public void StopAnim()
    {
        UIAnimController.Instance.UnRegisterAnim(curStartTime);
    }

    private T GetOrAddTween<T>() where T : UITweener
    {
        // An existing tweener of the same type on the target is reused instead of adding a second
        // one.
        T tween = targetTrans.GetComponent<T>();
        if (tween == null)
        {
            tween = targetTrans.gameObject.AddComponent<T>();
        }

        return tween;
    }

    private void StartTween(UITweener tween)
    {
        tween.delay = delayTime;
        tween.duration = duration;
        tween.style = style;
        EventDelegate.Add(tween.onFinished, OnTweenFinished);
        tween.PlayForward();
    }

    /// <summary>
    /// Runs onFinishBack before setting isOver, so the controller sees the finish on its next
    /// update at the earliest.
    /// </summary>
    private void OnTweenFinished()
    {
        if (onFinishBack != null)
        {
            onFinishBack();
        }

        isOver = true;
    }
}
