/*
 * Plays child effects one after another each time the object is enabled. Awake wraps each direct
 * child with the active Animators, MonoBehaviours and Renderers in its subtree, and disables them.
 * OnEnable disables everything again and starts a coroutine. The coroutine waits delayTime, then,
 * for each child in order, waits time[i], gives it a random yaw and enables its components. time
 * needs at least one entry per child.
 */
using System.Collections;
using System;
using UnityEngine;

public class WCJManager : MonoBehaviour
{
    public float delayTime = 0;
    public float[] time;
    public float AngleRange;

    [Serializable]
    class ChildEffect
    {
        public Transform cachedTransform;
        public Animator[] animators;
        public MonoBehaviour[] behaviours;
        public Renderer[] renderers;

        public void Enable()
        {
            for (int i = 0; i < animators.Length; ++i)
            {
                animators[i].enabled = true;
                // Restarts the animator's current state on layer 0 from normalized time 0.
                animators[i].Play(animators[i].GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 0.0f);
            }
            for (int i = 0; i < behaviours.Length; ++i)
            {
                behaviours[i].enabled = true;
            }

            for (int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].enabled = true;
            }
        }

        public void Disable()
        {
            for (int i = 0; i < animators.Length; ++i)
            {
                animators[i].Stop();
                animators[i].enabled = false;
            }
            for (int i = 0; i < behaviours.Length; ++i)
            {
                behaviours[i].enabled = false;
            }

            for (int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].enabled = false;
            }
        }
    }

    private ChildEffect[] mChildEffects;

    void Awake()
    {
        var t = transform;

        // One entry per direct child; deeper objects are covered through each child's
        // GetComponentsInChildren.
        mChildEffects = new ChildEffect[transform.childCount];

        for (int i = 0; i < transform.childCount; ++i)
        {
            var u = new ChildEffect();
            u.cachedTransform = transform.GetChild(i);
            u.animators = u.cachedTransform.GetComponentsInChildren<Animator>();
            u.behaviours = u.cachedTransform.GetComponentsInChildren<MonoBehaviour>();
            u.renderers = u.cachedTransform.GetComponentsInChildren<Renderer>();

            mChildEffects[i] = u;

            // Starts each child hidden and idle until the coroutine reaches it.
            u.Disable();
        }
    }

    IEnumerator EnableGameObject()
    {
        yield return new WaitForSeconds(delayTime);

        for (int i = 0; i < mChildEffects.Length; ++i)
        {
            // The waits add up. With delayTime 1 and time {0, 0.5, 0.5}, the children appear at 1,
            // 1.5 and 2 seconds.
            yield return new WaitForSeconds(time[i]);
            mChildEffects[i].cachedTransform.localRotation = Quaternion.Euler(Vector3.zero);
            // Random.Range on floats picks from [-AngleRange/2, AngleRange/2], so an AngleRange of
            // 90 gives -45 to 45 degrees.
            float angle = UnityEngine.Random.Range(-AngleRange / 2f, AngleRange / 2f);
            mChildEffects[i].cachedTransform.localEulerAngles = new Vector3(0f, angle, 0f);
            mChildEffects[i].Enable();
        }
    }

    public void OnEnable()
    {
        for (int i = 0; i < mChildEffects.Length; ++i)
        {
            // Disables every child first, so each enable restarts the sequence from a hidden
            // state.
            mChildEffects[i].Disable();
        }

        StartCoroutine(EnableGameObject());
    }
}
