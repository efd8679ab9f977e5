// Stands in for the UI widget library: moves its target by an offset while pressed.
using UnityEngine;

public class UIButtonOffset : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 pressed = new Vector3(2f, -2f);
    public float duration = 0.2f;
    private Vector3 mPos;
    private bool mStarted;

    private void OnPress(bool isPressed)
    {
        if (!enabled) return;
        Transform target = tweenTarget != null ? tweenTarget : transform;
        if (!mStarted)
        {
            mStarted = true;
            mPos = target.localPosition;
        }
        TweenPosition.Begin(target.gameObject, duration, isPressed ? mPos + pressed : mPos);
    }
}
