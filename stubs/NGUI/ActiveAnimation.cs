// Stands in for the UI widget library: plays an animator state forward or back and runs onFinished when it reaches its end.
using System.Collections.Generic;
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
    public static ActiveAnimation current;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private Animator mAnimator;
    private AnimationOrTween.Direction mLastDirection;
    private AnimationOrTween.DisableCondition mDisableDirection;
    private bool mPlaying;

    protected virtual void Update()
    {
        if (!mPlaying || mAnimator == null) return;
        float time = mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        if (mLastDirection == AnimationOrTween.Direction.Forward ? time < 1f : time > 0f) return;
        mPlaying = false;
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
        if (mDisableDirection != AnimationOrTween.DisableCondition.DoNotDisable && (int)mDisableDirection == (int)mLastDirection)
        {
            gameObject.SetActive(false);
        }
    }

    public static ActiveAnimation Play(Animator anim, string clipName, AnimationOrTween.Direction playDirection, AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition)
    {
        if (anim == null) return null;
        GameObject go = anim.gameObject;
        if (!go.activeInHierarchy)
        {
            if (enableBeforePlay != AnimationOrTween.EnableCondition.EnableThenPlay) return null;
            go.SetActive(true);
        }
        ActiveAnimation aa = go.GetComponent<ActiveAnimation>();
        if (aa == null) aa = go.AddComponent<ActiveAnimation>();
        aa.mAnimator = anim;
        aa.mLastDirection = playDirection == AnimationOrTween.Direction.Reverse ? playDirection : AnimationOrTween.Direction.Forward;
        aa.mDisableDirection = disableCondition;
        aa.onFinished.Clear();
        bool forward = aa.mLastDirection == AnimationOrTween.Direction.Forward;
        anim.speed = forward ? 1f : -1f;
        if (!string.IsNullOrEmpty(clipName)) anim.Play(clipName, 0, forward ? 0f : 1f);
        aa.mPlaying = true;
        aa.enabled = true;
        return aa;
    }
}
