// Stands in for the UI widget library: plays a clip of an animator forward or back through ActiveAnimation.
using UnityEngine;

public class UIPlayAnimation : MonoBehaviour
{
    public Animator animator;
    public string clipName;

    public void Play(bool forward, bool onlyIfDifferent = false)
    {
        Animator target = animator != null ? animator : GetComponentInChildren<Animator>();
        if (target == null) return;
        AnimationOrTween.Direction dir = forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
        ActiveAnimation.Play(target, clipName, dir, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
    }
}
