/*
 * Switches the model's Animation component to a named clip, either at once or by cross-fade. For a
 * clip set to play once, a coroutine waits the clip's length and then hands control back. Each
 * call cancels any earlier pending follow-up, so only the latest play-once request completes.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a named clip on the model's Animation; a clip played once is followed by the model's
/// default clip, and by onFinished when one is given.
/// </summary>
public class AnimationManager : MonoBehaviour
{
    private Animation m_Animation;

    public void ChangeAnimation(string animName, WrapMode wrapMode, bool crossFade, System.Action onFinished = null, float fadeLength = 0f)
    {
        // The component is looked up on first use and cached. If it is absent, or the clip is
        // unknown, the call does nothing.
        if (m_Animation == null)
        {
            m_Animation = GetComponent<Animation>();
        }
        if (m_Animation == null || m_Animation.GetClip(animName) == null)
        {
            return;
        }
        AnimationState state = m_Animation[animName];
        if (state != null)
        {
            state.wrapMode = wrapMode;
        }
        if (crossFade)
        {
            // A fadeLength of zero or less falls back to a 0.3-second cross-fade.
            m_Animation.CrossFade(animName, fadeLength > 0f ? fadeLength : 0.3f);
        }
        else
        {
            m_Animation.Play(animName);
        }
        // Stops a follow-up left by an earlier call so it cannot fade back over this animation. It
        // also stops any other coroutine on this component.
        StopAllCoroutines();
        if (wrapMode == WrapMode.Once && state != null)
        {
            // onFinished is only run for WrapMode.Once; with any other wrap mode it is dropped.
            StartCoroutine(AfterOnce(animName, state.length, onFinished));
        }
    }

    private IEnumerator AfterOnce(string animName, float length, System.Action onFinished)
    {
        yield return new WaitForSeconds(length);
        // When the default clip is the one just played, nothing is cross-faded.
        if (m_Animation != null && m_Animation.clip != null && m_Animation.clip.name != animName)
        {
            m_Animation.CrossFade(m_Animation.clip.name);
        }
        if (onFinished != null)
        {
            onFinished();
        }
    }
}
