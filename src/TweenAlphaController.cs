/*
 * Tweens FxUIAlphaController.alpha between From and To in LateUpdate, also in edit mode. The shape
 * comes from AnimationCurve, whose output is added to or subtracted from the start alpha. A pass
 * ends when Duration elapses or alpha passes its target, and then alpha snaps to that target.
 * Changing playStyle restarts the tween. Because lastPlayStyle starts as Default, any other style
 * begins playing on the first frame. PlayReverse runs To back to From through a separate block.
 */
using UnityEngine;

/// <summary>
/// 透明度控制器
/// 
/// </summary>
[ExecuteInEditMode]
public class TweenAlphaController : MonoBehaviour
{
    /// <summary> 播放方式 </summary>
    public enum PlayStyle
    {
        /// <summary>
        /// Plays From to To a single time, then stops.
        /// </summary>
        Once,

        /// <summary>
        /// Repeats From to To, waiting StartDelay again before every pass.
        /// </summary>
        Loop,

        /// <summary>
        /// Plays From to To and then back to From, each half taking Duration/2, then stops.
        /// </summary>
        PingPang,

        /// <summary>
        /// No branch handles this style, so choosing it leaves alpha untouched.
        /// </summary>
        Default,

    } //播放方式

    /// <summary>
    /// Set when a Once pass ends; it keeps the Once branch idle until a Play method or a style
    /// change clears it.
    /// </summary>
    private bool isOnceComplete = false;

    /// <summary>
    /// True while PingPang is in its second, returning half.
    /// </summary>
    private bool isFirstComplete = false;

    /// <summary>
    /// Keeps a finished PingPang from replaying until the style is changed away and back.
    /// </summary>
    private bool isPingPangComplete = false;

    [Range(0, 1)]
    public float To = 1;

    [Range(0, 1)]
    public float From = 0;

    /// <summary>
    /// Seconds to wait before a pass starts; delayTimer is zeroed at each pass end, so the wait
    /// repeats.
    /// </summary>
    public float StartDelay = 0;

    public float Duration = 1;

    private float delayTimer = 0;

    private float durationTimer = 0;

    private bool isStart = false;

    private bool isReverse = false;

    public PlayStyle playStyle;


    /// <summary>
    /// Compared with playStyle every frame to detect a style change and restart from scratch.
    /// </summary>
    private PlayStyle lastPlayStyle = PlayStyle.Default;

    private float lastAlpha = 1;

    /// <summary>
    /// Seconds of play per unit of curve input, recomputed each frame from Duration and the alpha
    /// span.
    /// </summary>
    private float time = 0;

    /// <summary>
    /// Reversed endpoints used only by the reverse block.
    /// </summary>
    private float rFrom = 0;
    private float rTo = 0;


    private FxUIAlphaController uiController;

    /// <summary>
    /// Its input runs from 0 to |From - To| over one pass. An identity curve therefore yields a
    /// linear fade.
    /// </summary>
    public AnimationCurve AnimationCurve;

    void Start()
    {
        uiController = this.GetComponent<FxUIAlphaController>();
    }

    /// <summary>
    /// Unlike PlayForward, this does not zero the timers; they are already zero after a finished
    /// pass.
    /// </summary>
    public void Play()
    {
        isStart = true;
        playStyle = PlayStyle.Once;
        isReverse = false;
        isOnceComplete = false;
    }

    /// <summary>
    /// Also zeros both timers, so an interrupted pass starts over from From.
    /// </summary>
    public void PlayForward()
    {
        isStart = true;
        playStyle = PlayStyle.Once;
        isOnceComplete = false;
        isReverse = false;
        isStart = true;
        delayTimer = 0;
        durationTimer = 0;
    }

    /// <summary>
    /// Sets Once so that the Once and Loop branches stay idle while isReverse drives the block at
    /// the end of LateUpdate.
    /// </summary>
    public void PlayReverse()
    {
        isStart = true;
        playStyle = PlayStyle.Once;
        isReverse = true;
        isOnceComplete = false;
        delayTimer = 0;
        durationTimer = 0;
    }

    void LateUpdate()
    {
        // Fetched again on any frame where it is still missing.
        if (uiController == null) uiController = this.GetComponent<FxUIAlphaController>();

        // A style change, whether from the inspector or a Play method, clears the completion flags
        // and timers and starts playing.
        if (playStyle != lastPlayStyle)
        {
            if (playStyle == PlayStyle.Once) isOnceComplete = false;
            if (playStyle == PlayStyle.PingPang) isPingPangComplete = false;
            isStart = true;
            lastPlayStyle = playStyle;
            isFirstComplete = false;

            delayTimer = 0;
            durationTimer = 0;
        }

        if (isStart)
        {
            // Forward Once pass; it is skipped while a reverse pass is running.
            if (playStyle == PlayStyle.Once && !isOnceComplete && !isReverse)
            {
                delayTimer += UnityEngine.Time.deltaTime;
                if (delayTimer >= StartDelay)
                {
                    // Dividing by the span makes the curve input end at the span. With From 0.2,
                    // To 0.6 and Duration 1, time is 2.5, and at 1 s the input is 1/2.5 = 0.4.
                    // When From equals To and Duration is positive, time is infinite and the curve
                    // is sampled at 0 throughout.
                    time = Duration / Mathf.Abs(From - To);
                    if (From <= To)
                    {
                        // Alpha is set before the timer advances, so the first frame samples the
                        // curve at 0.
                        uiController.alpha = From + AnimationCurve.Evaluate(durationTimer / time);
                        durationTimer += Time.deltaTime;
                    
                        // Ends on elapsed time or on overshooting To, and snaps to To in both
                        // cases.
                        if (durationTimer >= Duration || uiController.alpha > To)
                        {
                            uiController.alpha = To;
                            isOnceComplete = true;
                            lastPlayStyle = PlayStyle.Once;
                            isStart = false;

                            delayTimer = 0;
                            durationTimer = 0;
                        }
                    }
                    else
                    {
                        // Falling fade: the curve output is subtracted from From.
                        uiController.alpha = From - AnimationCurve.Evaluate(durationTimer / time);
                        durationTimer += Time.deltaTime;

                        if (durationTimer >= Duration || uiController.alpha < To)
                        {
                            uiController.alpha = To;
                            isOnceComplete = true;
                            lastPlayStyle = PlayStyle.Once;
                            isStart = false;

                            delayTimer = 0;
                            durationTimer = 0;
                        }
                    }
                }

            }

            // Same math as Once, but completion only zeros the timers. The next frame waits
            // StartDelay again and restarts from From.
            if (playStyle == PlayStyle.Loop)
            {
                delayTimer += UnityEngine.Time.deltaTime;
                if (delayTimer >= StartDelay)
                {
                    time = Duration / Mathf.Abs(From - To);
                    if (From <= To)
                    {
                        uiController.alpha = From + AnimationCurve.Evaluate(durationTimer / time);
                        durationTimer += Time.deltaTime;
                        // No isStart change here, so the loop runs until the style changes.
                        if (durationTimer >= Duration || uiController.alpha > To)
                        {
                            uiController.alpha = To;
                            lastPlayStyle = PlayStyle.Loop;

                            delayTimer = 0;
                            durationTimer = 0;
                        }
                    }
                    else
                    {
                        uiController.alpha = From - AnimationCurve.Evaluate(durationTimer / time);
                        durationTimer += Time.deltaTime;
                        if (durationTimer >= Duration || uiController.alpha < To)
                        {
                            uiController.alpha = To;
                            lastPlayStyle = PlayStyle.Loop;

                            delayTimer = 0;
                            durationTimer = 0;
                        }
                    }
                }
            }

            if (playStyle == PlayStyle.PingPang && !isPingPangComplete)
            {
                delayTimer += UnityEngine.Time.deltaTime;
                if (delayTimer >= StartDelay)
                {
                    // Halving time makes each half reach the full span in Duration/2.
                    time = Duration / Mathf.Abs(From - To) / 2.0f;

                    if (From <= To)
                    {
                        // First half goes from From up to To; reaching To flips isFirstComplete
                        // and zeros the timers for the return.
                        if (!isFirstComplete)
                        {
                            uiController.alpha = From + AnimationCurve.Evaluate(durationTimer / time);
                            durationTimer += Time.deltaTime;
                            if (durationTimer >= Duration / 2.0f || uiController.alpha > To)
                            {
                                uiController.alpha = To;
                                delayTimer = 0;
                                durationTimer = 0;

                                isFirstComplete = true;
                            }
                        }
                        else
                        {
                            // Second half goes from To back down, then snaps to From and stops.
                            uiController.alpha = To - AnimationCurve.Evaluate(durationTimer / time);
                            durationTimer += Time.deltaTime;
                            if (durationTimer >= Duration / 2.0f || uiController.alpha < From)
                            {
                                uiController.alpha = From;
                                isPingPangComplete = true;
                                lastPlayStyle = PlayStyle.PingPang;
                                isStart = false;

                                delayTimer = 0;
                                durationTimer = 0;
                            }
                        }
                    }
                    else
                    {
                        // Same two halves when From is above To, with the signs swapped.
                        if (!isFirstComplete)
                        {
                            uiController.alpha = From - AnimationCurve.Evaluate(durationTimer / time);
                            durationTimer += Time.deltaTime;
                            if (durationTimer >= Duration / 2.0f || uiController.alpha < To)
                            {
                                uiController.alpha = To;
                                delayTimer = 0;
                                durationTimer = 0;

                                isFirstComplete = true;
                            }
                        }
                        else
                        {
                            uiController.alpha = To + AnimationCurve.Evaluate(durationTimer / time);
                            durationTimer += Time.deltaTime;
                            if (durationTimer >= Duration / 2.0f || uiController.alpha > From)
                            {
                                uiController.alpha = From;
                                isPingPangComplete = true;
                                lastPlayStyle = PlayStyle.PingPang;
                                isStart = false;

                                delayTimer = 0;
                                durationTimer = 0;
                            }
                        }
                    }
                }
            }

            // Runs a single pass from To to From using the Once math. The endpoints are swapped
            // each frame, so editing From or To mid-pass takes effect at once. The end clears
            // isReverse and isStart but does not set isOnceComplete.
            if (isReverse)
            {
                rFrom = To;
                rTo = From;

                delayTimer += UnityEngine.Time.deltaTime;
                if (delayTimer >= StartDelay)
                {
                    time = Duration / Mathf.Abs(rFrom - rTo);
                    if (rFrom <= rTo)
                    {
                        uiController.alpha = rFrom + AnimationCurve.Evaluate(durationTimer / time);
                        durationTimer += Time.deltaTime;
                        if (durationTimer >= Duration || uiController.alpha > rTo)
                        {
                            uiController.alpha = rTo;

                            isStart = false;
                            isReverse = false;

                            delayTimer = 0;
                            durationTimer = 0;
                        }
                    }
                    else
                    {
                        uiController.alpha = rFrom - AnimationCurve.Evaluate(durationTimer / time);
                        durationTimer += Time.deltaTime;
                        if (durationTimer >= Duration || uiController.alpha < rTo)
                        {
                            uiController.alpha = rTo;

                            isStart = false;
                            isReverse = false;

                            delayTimer = 0;
                            durationTimer = 0;
                        }
                    }
                }
            }
        }
    }
}
