/*
 * Plays an NGUI sprite frame animation in a loop that lingers on its last frame for about StayTime
 * before wrapping back to the first frame.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/UI/Expression Player")]
[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class ExpressionPlayer : UISpriteAnimation
{
	private float m_fLastIndex = 0f;

	[SerializeField][HideInInspector]
	protected float mLastDelta = 1.2f;

	public float StayTime { get { return mLastDelta; } set { mLastDelta = value; } }

	protected override void Start()
	{
		base.Start();
		if (!mActive)
		{
			// An inactive player shows its last frame.
			mSprite.spriteName = mSpriteNames[mSpriteNames.Count - 1];
		}
		// Pixel-perfect resizing is turned off, so frame changes keep the sprite's current size.
		mSnap = false;
	}

	public override void ManualUpdate()
	{
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0)
		{
			mDelta += RealTime.deltaTime;
			float fFPS = 1f / mFPS;
			if (fFPS < mDelta)
			{
				mDelta = (fFPS > 0f) ? mDelta - fFPS : 0f;
				if (++mIndex >= mSpriteNames.Count)
				{
					// 到达最后一帧
					if (m_fLastIndex < mLastDelta)
					{
						// The hold counter grows only on ticks where a frame step is due, by the
						// tick time plus one frame period: at 10 fps with 0.016 s ticks it adds
						// about 0.116 per step, so the default 1.2 is passed after 11 steps,
						// roughly 1.1 s.
						m_fLastIndex += RealTime.deltaTime + fFPS;
						mIndex = mSpriteNames.Count - 1;
						return;
					}
					else
					{
						m_fLastIndex = 0f;
						mIndex = 0;
					}
				}
				
				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					if (mSnap) mSprite.MakePixelPerfect();
				}
			}
		}
	}

	public void OnChangeReset()
	{
		// Restarts playback from frame 0 and shows that frame immediately.
		mActive = true;
		mIndex = 0;
		if (mSprite != null && mSpriteNames.Count > 0)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
		}
	}

}
