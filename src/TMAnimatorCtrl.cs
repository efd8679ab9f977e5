/*
 * Wraps an Animator so clips are selected by name through bool parameters. Playing a clip clears
 * every cached parameter and then sets the one named after the clip. The constructor and
 * ResetAnimator cache the controller's parameters and clips, and the play and lookup methods read
 * only those caches. CurrentClip records the last requested name, and IsPlaying compares against
 * it.
 */
using UnityEngine;

public class TMAnimatorCtrl
{
    public string CurrentClip;
    public Animator animator;
    private AnimationClip[] clips;
    private AnimatorControllerParameter[] parameters;
    public TMAnimatorCtrl(Animator anim)
    {
        animator = anim;
        if ( anim && null != anim.runtimeAnimatorController)
        {
            parameters = anim.parameters;

            if(anim.runtimeAnimatorController != null)
            {
                clips = anim.runtimeAnimatorController.animationClips;
            }
        }
    }

    /// <summary>
    /// If the new animator is null or has no controller, the previously cached parameters and clips
    /// are kept.
    /// </summary>
    public void ResetAnimator(Animator anim)
    {
        animator = anim;
        if (anim && null != anim.runtimeAnimatorController)
        {
            parameters = anim.parameters;

            if (anim.runtimeAnimatorController != null)
            {
                clips = anim.runtimeAnimatorController.animationClips;
            }
        }
    }
    public void PlayClip(string clipName)
    {
        // An empty parameter list returns here, so nothing plays on a controller without
        // parameters.
        if (parameters == null || parameters.Length == 0 || !animator) return;
        for (int i = 0; i < parameters.Length; ++i)
        {
            animator.SetBool(parameters[i].name, false);
        }
        animator.SetBool(clipName, true);
        // Speed goes back to 1 because Stop pauses by setting it to 0.
        animator.speed = 1f;
        CurrentClip = clipName;
    }

    public void ForcePlayClip(string clipName)
    {
        if (parameters == null || !animator) return;
        for (int i = 0; i < parameters.Length; ++i)
        {
            animator.SetBool(parameters[i].name, false);
        }
        // Unlike PlayClip, speed is not restored here, so a clip forced after Stop stays paused.
        animator.SetBool(clipName, true);
        // Play jumps straight to the state and SetTime rewinds it, instead of waiting for a
        // transition driven by the bool.
        animator.Play(clipName);
        animator.SetTime(0d);
        CurrentClip = clipName;
    }

    public AnimationClip GetClip(string clipName)
    {
        if (null == clips) return null;
        for (int i = 0; i < clips.Length; ++i)
        {
            if (clips[i] && clips[i].name == clipName)
            {
                return clips[i];
            }
        }
        return null;
    }

    public int GetClipCount()
    {
        return null != clips ? clips.Length : 0;
    }

    public void Stop()
    {
        if (animator)
            animator.speed = 0;
    }

    public AnimatorStateInfo GetCurrentClip()
    {
        if (!animator) return new AnimatorStateInfo();
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        return info;
    }

    public bool IsPlaying(string clipName)
    {
        if (null == animator) return false;

        if (clipName == CurrentClip)
        {
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            // Counts as playing until 90% of the state has elapsed, so normalizedTime 0.95 returns
            // false; a looping state passes 1 after one cycle and also returns false.
            return info.normalizedTime < 0.9f;
        }
        else
            return false;
    }
}
