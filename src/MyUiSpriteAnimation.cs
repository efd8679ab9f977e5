/*
 * NGUI sprite animation that holds the last frame for roughly StayTime seconds, then either wraps
 * to the first frame or, when not looping, deactivates the GameObject. ManualUpdate advances
 * frames by real time at mFPS, and m_fLastIndex adds up the time spent holding.
 */
using UnityEngine;

/// <summary>
/// UiSpriteAnimation +延时停留
/// </summary>
[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode][AddComponentMenu("NGUI/UI/MyUiSpriteAnimation")]
public class MyUiSpriteAnimation : UISpriteAnimation
{
    /// <summary>
    /// 停留时间
    /// </summary>
    [HideInInspector]
    [SerializeField]
    protected float mLastDelta = 1.2f;
    /// <summary>
    /// Hold time built up on the last frame. It is reset to 0 when the hold ends.
    /// </summary>
    private float m_fLastIndex;

    public float StayTime {
        get {
            return mLastDelta;
        }
        set {
            mLastDelta = value;
        }
    }

    public int GetFPS {
        get {
            return this.mFPS;
        }
        set {
            this.mFPS = value;
        }
    }

    /// <summary>
    /// Turns playback on again, so a non-looping animation that deactivated itself plays again when
    /// re-enabled.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();
        mActive = true;
    }
    protected override void Start()
    {
        base.Start();
        if (!mActive) { mSprite.spriteName = this.mSpriteNames[this.mSpriteNames.Count - 1]; }
    }
    public override void ManualUpdate()
    {
        if ((this.mActive && (this.mSpriteNames.Count > 1)) && Application.isPlaying && (this.mFPS > 0))
        {
            this.mDelta += RealTime.deltaTime;
            float frameInterval = 1f / ((float) this.mFPS);
            if (frameInterval < this.mDelta)
            {
                // Subtracting one interval keeps the leftover time, so frame timing does not
                // drift.
                this.mDelta = (frameInterval <= 0f) ? 0f : (this.mDelta - frameInterval);
                if ((this.mIndex += 1) >= this.mSpriteNames.Count)
                {
                    // Example: 10 fps at 60 fps gives interval 0.1. Each due step adds about 0.117
                    // and puts the index back on the last frame, so with 1.2 the hold lasts 11
                    // steps, about 1.3 s.
                    if (this.m_fLastIndex < this.mLastDelta)
                    {
                        this.m_fLastIndex += RealTime.deltaTime + frameInterval;
                        this.mIndex = this.mSpriteNames.Count - 1;
                        return;
                        
                    }
                    this.m_fLastIndex = 0f;
                    this.mIndex = 0;
                    // A non-looping animation ends here with mActive false, so the object is
                    // deactivated instead of showing frame 0.
                    this.mActive = this.mLoop;
                }
                if (this.mActive)
                {
                    this.mSprite.spriteName = this.mSpriteNames[this.mIndex];
                    if (this.mSnap)
                    {
                        this.mSprite.MakePixelPerfect();
                    }
                }
                else
                {
                    base.gameObject.SetActive(false);
                }
            }
        }
    }
}
