using System;
using UnityEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Times an effect: once its duration (seconds, set by SetDuration; none means it runs until
/// removed) has passed it calls onEnd with its object and, with autoDestory, releases it.
/// </summary>
public class FxPlayController : MonoBehaviour
{
    public Action<object, GameObject> onEnd;
    public bool autoDestory;
    private float mEndTime = -1f;

    public void SetDuration(float seconds)
    {
        mEndTime = seconds > 0f ? Time.time + seconds : -1f;
    }

    private void Update()
    {
        if (mEndTime < 0f || Time.time < mEndTime)
        {
            return;
        }
        mEndTime = -1f;
        if (onEnd != null)
        {
            onEnd(this, gameObject);
        }
        if (autoDestory)
        {
            ManagedObject.RemoveObject(gameObject);
        }
    }
}
