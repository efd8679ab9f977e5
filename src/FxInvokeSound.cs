/*
 * On wake, adds a PlaySound animation event at 1.6667 seconds to each clip named "Stand" in the
 * Animator's controller that lacks one, so the blacksmith sound plays when that animation reaches
 * that point.
 */
using RalroTia;
using UnityEngine;

public class FxInvokeSound : MonoBehaviour {

    void Awake()
    {
        Animator anim = GetComponent<Animator>();
        if (!anim) return;
        AnimationClip[] c = anim.runtimeAnimatorController.animationClips;
        for (int i = 0; i < c.Length; i++)
        {
            if (c[i].name == "Stand")
            {
                AnimationClip clip = c[i];
                bool exists = false;
                // The check stops a later Awake, on this or another object using the same clip,
                // from adding a second event.
                foreach (AnimationEvent e in clip.events)
                    if (e.functionName == "PlaySound") exists = true;
                if (exists) continue;
                AnimationEvent _event = new AnimationEvent();
                _event.functionName = "PlaySound";
                _event.time = 1.6667f;
                clip.AddEvent(_event);
            }
        }
    }

    /// <summary>
    /// Reached by name through the animation event added in Awake.
    /// </summary>
    void PlaySound()
    {
        RalroTiaManager.Instance.PlaySound("MISC_Yongzhedalu_Blacksmith");
    }
}
