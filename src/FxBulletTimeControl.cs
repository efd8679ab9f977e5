/*
 * Brings every Animator, FxRotation and FxDelayActiveObj under this object to a stop after it is
 * enabled. After a delay, their shared time scale falls along a quadratic curve from 1 to 0 over
 * bulletTimeLength unscaled seconds. The scale then holds at 0 until the object is disabled, which
 * restores it to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class FxBulletTimeControl : MonoBehaviour
{
    public float stopTime;

    public float bulletTimeLength = 2f;

    public List<Animator> animators = new List<Animator>();

    public List<FxRotation> rotations = new List<FxRotation>();

    public List<FxDelayActiveObj> delayActives = new List<FxDelayActiveObj>();

    void Awake()
    {
        // The reciprocal turns elapsed time into a fraction of the ramp, so bulletTimeLength must
        // be nonzero.
        mInvertBulletTime = 1f / bulletTimeLength;
        // Includes inactive children and appends to any lists assigned in the inspector.
        animators.AddRange(GetComponentsInChildren<Animator>(true));
        rotations.AddRange(GetComponentsInChildren<FxRotation>(true));
        delayActives.AddRange(GetComponentsInChildren<FxDelayActiveObj>(true));
    }

    void OnEnable()
    {
        SetTimeScale(1f);
        // With stopTime 1 and length 2, the ramp starts 1 - 2/3 = 0.33 unscaled seconds after
        // enabling.
        mUnscaledStartTime = Time.unscaledTime + stopTime - bulletTimeLength / 3f;
        mScaledEndTime = Time.time + stopTime + bulletTimeLength;
    }

    void OnDisable()
    {
        SetTimeScale(1f);
    }

    void Update()
    {
        if (Time.unscaledTime < mUnscaledStartTime)
        {
            return;
        }
        float passTime = Time.unscaledTime - mUnscaledStartTime;
        // The ramp also ends when scaled game time passes stopTime plus length.
        if (Time.time >= mScaledEndTime || passTime >= bulletTimeLength)
        {
            SetTimeScale(0f);
            // Zeroing the end time keeps the check true on every later frame, so the scale stays
            // at 0.
            mScaledEndTime = 0f;
            return;
        }
        // Halfway through a 2 s ramp, inLerp is 0.5 and the scale is 0.25.
        float inLerp = 1f - passTime * mInvertBulletTime;
        SetTimeScale(inLerp * inLerp);
    }

    void SetTimeScale(float timeScale)
    {
        for (int i = 0; i < animators.Count; ++i)
        {
            animators[i].speed = timeScale;
        }
        for (int i = 0; i < rotations.Count; ++i)
        {
            rotations[i].timeScale = timeScale;
        }
        for (int i = 0; i < delayActives.Count; ++i)
        {
            delayActives[i].timeScale = timeScale;
        }
    }

    float mBulletTimeCounter;

    float mInvertBulletTime;

    float mUnscaledStartTime;
    float mScaledEndTime;
}
