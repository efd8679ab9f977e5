/*
 * Drives the tweens that open and close a UI object, all of them assigned in the inspector as
 * arrays, with null arrays and null entries skipped. On Start the open tweens are reset to their
 * start and played forward, except on objects whose name starts with the prefix checked there.
 * PlayCloseTween starts the close tweens, clears isOpenTween and returns the longest delay plus
 * duration among them. If the component is disabled while that flag is false, OnDisable runs the
 * onFinished lists of close tweens that are still enabled, then sets the flag back to true.
 * resetCloseTween and the context-menu methods put the tweens back into a known state without
 * touching the flag.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class AutomaticResetTweenToBeginning : MonoBehaviour
{

	/// <summary>
	/// Open-phase tweens. SetAllTweenPlayForward resets and plays these, and the reverse and reset
	/// methods work on most of the same arrays.
	/// </summary>
	public TweenAlpha[] myTweenAlpha;
	public TweenColor[] myTweenColor;
	public TweenPosition[] myTweenPosition;
	public TweenRotation[] myTweenRotation;
	public TweenTransform[] myTweenTransform;
	public TweenScale[] myTweenScale;
	public TweenPanelStretch[] myTweenPanelStretch;
	public TweenAlphaController[] myTweenAlphaController;
	/// <summary>
	/// Any further UITweener played with the open group. Only SetAllTweenPlayForward uses this
	/// array; the reverse and reset methods leave it alone.
	/// </summary>
	public UITweener[] otherTween;

	/// <summary>
	/// Close tweens in this array are played forward with their own delay and duration, and
	/// resetCloseTween returns them to the beginning.
	/// </summary>
	public UITweener[] CloseTween;
	/// <summary>
	/// Close tweens wrapped with optional delay and duration overrides. PlayCloseTween plays them
	/// in reverse.
	/// </summary>
	public CloseTweenPosition[] closeTweenPosition;
	public CloseTweenAlpha[] closeTweenAlpha;
	public CloseTweenScale[] closeTweenScale;
	/// <summary>
	/// PlayCloseTween plays these in reverse, but they are not counted in its returned time and are
	/// not handled by OnDisable or resetCloseTween.
	/// </summary>
	public TweenAlphaController[] closeTweenAlphaController;

	/// <summary>
	/// True in the open state. Only PlayCloseTween sets it to false, and OnDisable or
	/// SetAllTweenPlayForward set it back to true.
	/// </summary>
	bool isOpenTween = true;
	public bool IsOpenTween 
	{
		get
		{
			return this.isOpenTween;
		}
	}

	bool _isPlayTween = true;
	public bool IsPlayTween {
		get { return _isPlayTween; }
		set { _isPlayTween = value; }
	}
	void Start()
	{
		// Objects with this name prefix do not play their open tweens on Start. Their open tweens
		// play only when a caller invokes SetAllTweenPlayForward.
		if (this.transform.gameObject.name.StartsWith("FullScreen_PublicUI_New"))
		{
			return;
		}
		SetAllTweenPlayForward();
	}


	void OnEnable()
	{

	}

	/// <summary>
	/// Disabling halfway through closing would otherwise leave close listeners unrun. A tween still
	/// enabled is treated as unfinished, and its onFinished delegates are executed directly.
	/// </summary>
	void OnDisable()
	{
		// No close was started, so there are no pending close callbacks to fire.
		if (isOpenTween)
		{
			return;
		}
		if (CloseTween != null)
		{
			for (int i = 0; i < CloseTween.Length; i++)
			{
				if (CloseTween[i] != null && CloseTween[i].enabled)
				{
					EventDelegate.Execute(CloseTween[i].onFinished);
				}
			}
		}
		if (closeTweenAlpha != null)
		{
			for (int i = 0; i < closeTweenAlpha.Length; i++)
			{
				if (closeTweenAlpha[i] != null && closeTweenAlpha[i].tween != null && closeTweenAlpha[i].tween.enabled)
				{
					EventDelegate.Execute(closeTweenAlpha[i].tween.onFinished);
				}
			}
		}

		if (closeTweenScale != null)
		{
			for (int i = 0; i < closeTweenScale.Length; i++)
			{
				if (closeTweenScale[i] != null && closeTweenScale[i].tween != null && closeTweenScale[i].tween.enabled)
				{
					EventDelegate.Execute(closeTweenScale[i].tween.onFinished);
				}
			}
		}
		if (closeTweenPosition != null)
		{
			for (int i = 0; i < closeTweenPosition.Length; i++)
			{
				if (closeTweenPosition[i] != null && closeTweenPosition[i].tween != null && closeTweenPosition[i].tween.enabled)
				{
					EventDelegate.Execute(closeTweenPosition[i].tween.onFinished);
				}
			}
		}
		// Restores the open state, so a later disable with no close started fires nothing.
		isOpenTween = true;
	}

	/// <summary>
	/// Restarts the open animation and marks the object as open. Each tween is reset first so it
	/// replays from its start even if it already ran. TweenPanelStretch entries are only reset and
	/// not played. TweenAlphaController entries are played without a reset.
	/// </summary>
	public void SetAllTweenPlayForward()
	{
		isOpenTween = true;
		if (myTweenAlpha != null && myTweenAlpha.Length > 0)
		{
			for (int i = 0; i < myTweenAlpha.Length; i++)
			{
				if (myTweenAlpha[i] != null)
				{
					myTweenAlpha[i].ResetToBeginning();
					myTweenAlpha[i].PlayForward();
				}
			}
		}
		if (myTweenColor != null && myTweenColor.Length > 0)
		{
			for (int i = 0; i < myTweenColor.Length; i++)
			{
				if (myTweenColor[i] != null)
				{
					myTweenColor[i].ResetToBeginning();
					myTweenColor[i].PlayForward();
				}
			}
		}
		if (myTweenPosition != null && myTweenPosition.Length > 0)
		{
			for (int i = 0; i < myTweenPosition.Length; i++)
			{
				if (myTweenPosition[i] != null)
				{
					myTweenPosition[i].ResetToBeginning();
					myTweenPosition[i].PlayForward();
				}
			}
		}
		if (myTweenRotation != null && myTweenRotation.Length > 0)
		{
			for (int i = 0; i < myTweenRotation.Length; i++)
			{
				if (myTweenRotation[i] != null)
				{
					myTweenRotation[i].ResetToBeginning();
					myTweenRotation[i].PlayForward();
				}
			}
		}
		if (myTweenTransform != null && myTweenTransform.Length > 0)
		{
			for (int i = 0; i < myTweenTransform.Length; i++)
			{
				if (myTweenTransform[i] != null)
				{
					myTweenTransform[i].ResetToBeginning();
					myTweenTransform[i].PlayForward();
				}
			}
		}
		if (myTweenScale != null && myTweenScale.Length > 0)
		{
			for (int i = 0; i < myTweenScale.Length; i++)
			{
				if (myTweenScale[i] != null)
				{
					myTweenScale[i].ResetToBeginning();
					myTweenScale[i].PlayForward();
				}
			}
		}
		if (myTweenPanelStretch != null && myTweenPanelStretch.Length > 0)
		{
			for (int i = 0; i < myTweenPanelStretch.Length; i++)
			{
				if (myTweenPanelStretch[i] != null)
				{
					myTweenPanelStretch[i].ResetToBeginning();
				}
			}
		}
		if (otherTween != null && otherTween.Length > 0)
		{
			for (int i = 0; i < otherTween.Length; i++)
			{
				if (otherTween[i] != null)
				{
					otherTween[i].ResetToBeginning();
					otherTween[i].PlayForward();
				}
			}
		}
		if (myTweenAlphaController != null && myTweenAlphaController.Length > 0)
		{
			for (int i = 0; i < myTweenAlphaController.Length; i++)
			{
				if (myTweenAlphaController[i] != null)
				{
					myTweenAlphaController[i].PlayForward();
				}
			}
		}

	}

	/// <summary>
	/// Jumps each open tween to its end, then plays it back toward its start. otherTween,
	/// myTweenAlphaController and isOpenTween are not touched.
	/// </summary>
	[ContextMenu("SetAllTweenPlayReverse")]
	public void SetAllTweenPlayReverse()
	{
		if (myTweenPosition != null && myTweenPosition.Length > 0)
		{
			for (int i = 0; i < myTweenPosition.Length; i++)
			{
				if (myTweenPosition[i] != null)
				{
					myTweenPosition[i].ResetToEnd();
					myTweenPosition[i].PlayReverse();
				}
			}
		}

		if (myTweenAlpha != null && myTweenAlpha.Length > 0)
		{
			for (int i = 0; i < myTweenAlpha.Length; i++)
			{
				if (myTweenAlpha[i] != null)
				{
					myTweenAlpha[i].ResetToEnd();
					myTweenAlpha[i].PlayReverse();
				}
			}
		}

		if (myTweenColor != null && myTweenColor.Length > 0)
		{
			for (int i = 0; i < myTweenColor.Length; i++)
			{
				if (myTweenColor[i] != null)
				{
					myTweenColor[i].ResetToEnd();
					myTweenColor[i].PlayReverse();
				}
			}
		}

		if (myTweenRotation != null && myTweenRotation.Length > 0)
		{
			for (int i = 0; i < myTweenRotation.Length; i++)
			{
				if (myTweenRotation[i] != null)
				{
					myTweenRotation[i].ResetToEnd();
					myTweenRotation[i].PlayReverse();
				}
			}
		}
		if (myTweenTransform != null && myTweenTransform.Length > 0)
		{
			for (int i = 0; i < myTweenTransform.Length; i++)
			{
				if (myTweenTransform[i] != null)
				{
					myTweenTransform[i].ResetToEnd();
					myTweenTransform[i].PlayReverse();
				}
			}
		}
		if (myTweenScale != null && myTweenScale.Length > 0)
		{
			for (int i = 0; i < myTweenScale.Length; i++)
			{
				if (myTweenScale[i] != null)
				{
					myTweenScale[i].ResetToEnd();
					myTweenScale[i].PlayReverse();
				}
			}
		}
		if (myTweenPanelStretch != null && myTweenPanelStretch.Length > 0)
		{
			for (int i = 0; i < myTweenPanelStretch.Length; i++)
			{

				if (myTweenPanelStretch[i] != null)
				{
					myTweenPanelStretch[i].ResetToEnd();
					myTweenPanelStretch[i].PlayReverse();
				}
			}
		}
	}

	/// <summary>
	/// Snaps the open tweens to their end values without playing them.
	/// </summary>
	[ContextMenu("SetAllTweenResetToEnd")]
	public void SetAllTweenResetToEnd()
	{

		if (myTweenPosition != null && myTweenPosition.Length > 0)
		{
			for (int i = 0; i < myTweenPosition.Length; i++)
			{
				if (myTweenPosition[i] != null)
				{
					myTweenPosition[i].ResetToEnd();
				}
			}
		}

		if (myTweenAlpha != null && myTweenAlpha.Length > 0)
		{
			for (int i = 0; i < myTweenAlpha.Length; i++)
			{
				if (myTweenAlpha[i] != null)
				{
					myTweenAlpha[i].ResetToEnd();
				}
			}
		}

		if (myTweenColor != null && myTweenColor.Length > 0)
		{
			for (int i = 0; i < myTweenColor.Length; i++)
			{
				if (myTweenColor[i] != null)
				{
					myTweenColor[i].ResetToEnd();
				}
			}
		}

		if (myTweenRotation != null && myTweenRotation.Length > 0)
		{
			for (int i = 0; i < myTweenRotation.Length; i++)
			{
				if (myTweenRotation[i] != null)
				{
					myTweenRotation[i].ResetToEnd();
				}
			}
		}
		if (myTweenTransform != null && myTweenTransform.Length > 0)
		{
			for (int i = 0; i < myTweenTransform.Length; i++)
			{
				if (myTweenTransform[i] != null)
				{
					myTweenTransform[i].ResetToEnd();
				}
			}
		}
		if (myTweenScale != null && myTweenScale.Length > 0)
		{
			for (int i = 0; i < myTweenScale.Length; i++)
			{
				if (myTweenScale[i] != null)
				{
					myTweenScale[i].ResetToEnd();
				}
			}
		}
		if (myTweenPanelStretch != null && myTweenPanelStretch.Length > 0)
		{
			for (int i = 0; i < myTweenPanelStretch.Length; i++)
			{

				if (myTweenPanelStretch[i] != null)
				{
					myTweenPanelStretch[i].ResetToEnd();
				}
			}
		}
	}




	/// <summary>
	/// Snaps the open tweens to their start values. Only the TweenPanelStretch entries are also set
	/// playing in reverse afterwards.
	/// </summary>
	[ContextMenu("SetAllTweenRest")]
	public void SetAllTweenRest()
	{
		if (myTweenPosition != null && myTweenPosition.Length > 0)
		{
			for (int i = 0; i < myTweenPosition.Length; i++)
			{
				if (myTweenPosition[i] != null)
				{
					myTweenPosition[i].ResetToBeginning();
				}
			}
		}

		if (myTweenAlpha != null && myTweenAlpha.Length > 0)
		{
			for (int i = 0; i < myTweenAlpha.Length; i++)
			{
				if (myTweenAlpha[i] != null)
				{
					myTweenAlpha[i].ResetToBeginning();
				}
			}
		}

		if (myTweenColor != null && myTweenColor.Length > 0)
		{
			for (int i = 0; i < myTweenColor.Length; i++)
			{
				if (myTweenColor[i] != null)
				{
					myTweenColor[i].ResetToBeginning();
				}
			}
		}

		if (myTweenRotation != null && myTweenRotation.Length > 0)
		{
			for (int i = 0; i < myTweenRotation.Length; i++)
			{
				if (myTweenRotation[i] != null)
				{
					myTweenRotation[i].ResetToBeginning();
				}
			}
		}


		if (myTweenTransform != null && myTweenTransform.Length > 0)
		{
			for (int i = 0; i < myTweenTransform.Length; i++)
			{
				if (myTweenTransform[i] != null)
				{
					myTweenTransform[i].ResetToBeginning();
				}
			}
		}

		if (myTweenScale != null && myTweenScale.Length > 0)
		{
			for (int i = 0; i < myTweenScale.Length; i++)
			{
				if (myTweenScale[i] != null)
				{
					myTweenScale[i].ResetToBeginning();
				}
			}
		}


		if (myTweenPanelStretch != null && myTweenPanelStretch.Length > 0)
		{
			for (int i = 0; i < myTweenPanelStretch.Length; i++)
			{
				if (myTweenPanelStretch[i] != null)
				{
					myTweenPanelStretch[i].ResetToBeginning();
					myTweenPanelStretch[i].PlayReverse();
				}
			}
		}
	}

	/// <summary>
	/// Merges extra position tweens into myTweenPosition. The caller's list is changed in place,
	/// with its own entries first and the existing ones after. For example, list [a,b] with
	/// existing [c] gives [a,b,c]. A null list throws before anything is replaced.
	/// </summary>
	public void AddTweenPostion(List<TweenPosition> list)
	{
		if (myTweenPosition != null)
		{
			list.AddRange(myTweenPosition);
		}
		
		myTweenPosition = list.ToArray();
	}

    public void SetDisEnable()
    {
        // Disabling the component makes Unity call OnDisable, which fires pending close callbacks
        // if a close was started.
        this.enabled = false;
    }

    /// <summary>
    /// Returns the longest delay plus duration over the close tweens it handles, or 0 if none are
    /// set. For example, a CloseTween with delay 0.2 and duration 0.3 gives 0.5. A wrapped alpha
    /// tween with delay 0 and an override duration of 0.6 raises the result to 0.6.
    /// </summary>
    public float PlayCloseTween()
    {
		this.isOpenTween = false;
		float maxTime = 0;
		if (CloseTween != null)
		{
			for (int i = 0; i < CloseTween.Length; i++)
			{
				if (CloseTween[i] != null)
				{
					CloseTween[i].PlayForward();
					// Entries in CloseTween use the tween's own delay and duration, with no
					// override.
					if (CloseTween[i].delay + CloseTween[i].duration > maxTime)
					{
						maxTime = CloseTween[i].delay + CloseTween[i].duration;
					}
				}
			}
		}
		if (closeTweenAlpha != null)
		{
			for (int i = 0; i < closeTweenAlpha.Length; i++)
			{
				if (closeTweenAlpha[i] != null)
				{
					// Overrides apply only when positive, so the default of -1 keeps the tween's
					// own value. An override is written onto the tween and stays there after this
					// call.
					if (closeTweenAlpha[i].delay > 0 && closeTweenAlpha[i].tween != null)
					{
						closeTweenAlpha[i].tween.delay = closeTweenAlpha[i].delay;
					}
					if (closeTweenAlpha[i].duration > 0 && closeTweenAlpha[i].tween != null)
					{
						closeTweenAlpha[i].tween.duration = closeTweenAlpha[i].duration;
					}
					if (closeTweenAlpha[i].tween != null)
					{
						closeTweenAlpha[i].tween.PlayReverse();
						// Measured after the overrides are applied, so the time reflects the
						// values actually used.
						if (closeTweenAlpha[i].tween.delay + closeTweenAlpha[i].tween.duration > maxTime)
						{
							maxTime = closeTweenAlpha[i].tween.delay + closeTweenAlpha[i].tween.duration;
						}
					}
				}
			}
		}

		if (closeTweenScale != null)
		{
			for (int i = 0; i < closeTweenScale.Length; i++)
			{
				if (closeTweenScale[i] != null)
				{
					if (closeTweenScale[i].delay > 0 && closeTweenScale[i].tween != null)
					{
						closeTweenScale[i].tween.delay = closeTweenScale[i].delay;
					}
					if (closeTweenScale[i].duration > 0 && closeTweenScale[i].tween != null)
					{
						closeTweenScale[i].tween.duration = closeTweenScale[i].duration;
					}
					if (closeTweenScale[i].tween != null)
					{
						closeTweenScale[i].tween.PlayReverse();
						if (closeTweenScale[i].tween.delay + closeTweenScale[i].tween.duration > maxTime)
						{
							maxTime = closeTweenScale[i].tween.delay + closeTweenScale[i].tween.duration;
						}
					}
				}
			}
		}
		if (closeTweenPosition != null)
		{
			for (int i = 0; i < closeTweenPosition.Length; i++)
			{
				if (closeTweenPosition[i] != null)
				{
					if (closeTweenPosition[i].delay > 0 && closeTweenPosition[i].tween != null)
					{
						closeTweenPosition[i].tween.delay = closeTweenPosition[i].delay;
					}
					if (closeTweenPosition[i].duration > 0 && closeTweenPosition[i].tween != null)
					{
						closeTweenPosition[i].tween.duration = closeTweenPosition[i].duration;
					}
					if (closeTweenPosition[i].tween != null)
					{
						closeTweenPosition[i].tween.PlayReverse();
						if (closeTweenPosition[i].tween.delay + closeTweenPosition[i].tween.duration > maxTime)
						{
							maxTime = closeTweenPosition[i].tween.delay + closeTweenPosition[i].tween.duration;
						}
					}
				}
			}
		}
		if (closeTweenAlphaController != null)
		{
			for (int i = 0; i < closeTweenAlphaController.Length; i++)
			{
				if (closeTweenAlphaController[i] != null)
				{
					closeTweenAlphaController[i].PlayReverse();
				}
			}
		}
		return maxTime;
    }

	/// <summary>
	/// Puts the close tweens back into their opened state after a close. CloseTween entries go to
	/// their beginning. Wrapped tweens are jumped to their end and played forward, the opposite
	/// direction to PlayCloseTween. Panel stretch tweens are reset and replayed. isOpenTween is
	/// left unchanged.
	/// </summary>
	public void resetCloseTween()
	{
		if (CloseTween != null)
		{
			for (int i = 0; i < CloseTween.Length; i++)
			{
				if (CloseTween[i] != null)
				{
					CloseTween[i].ResetToBeginning();
				}
			}
		}
		if (closeTweenAlpha != null)
		{
			for (int i = 0; i < closeTweenAlpha.Length; i++)
			{
				if (closeTweenAlpha[i] != null && closeTweenAlpha[i].tween != null)
				{
					closeTweenAlpha[i].tween.ResetToEnd();
					closeTweenAlpha[i].tween.PlayForward();
				}
			}
		}

		if (closeTweenScale != null)
		{
			for (int i = 0; i < closeTweenScale.Length; i++)
			{
				if (closeTweenScale[i] != null && closeTweenScale[i].tween != null)
				{
					closeTweenScale[i].tween.ResetToEnd();
					closeTweenScale[i].tween.PlayForward();
				}
			}
		}
		if (closeTweenPosition != null)
		{
			for (int i = 0; i < closeTweenPosition.Length; i++)
			{
				if (closeTweenPosition[i] != null && closeTweenPosition[i].tween != null)
				{
					closeTweenPosition[i].tween.ResetToEnd();
					closeTweenPosition[i].tween.PlayForward();
				}
			}
		}
		if (myTweenPanelStretch != null && myTweenPanelStretch.Length > 0)
		{
			for (int i = 0; i < myTweenPanelStretch.Length; i++)
			{
				if (myTweenPanelStretch[i] != null)
				{
					myTweenPanelStretch[i].ResetToBeginning();
					myTweenPanelStretch[i].PlayForward();
				}
			}
		}
	}
}


/// <summary>
/// A value of -1 in duration or delay means no override. PlayCloseTween only copies values above
/// zero onto the tween.
/// </summary>
[Serializable]
public class CloseTweenPosition
{
	public TweenPosition tween;
	public float duration = -1f;
	public float delay = -1f;
}

[Serializable]
public class CloseTweenAlpha
{
	public TweenAlpha tween;
	public float duration = -1f;
	public float delay = -1f;
}

[Serializable]
public class CloseTweenScale
{
	public TweenScale tween;
	public float duration = -1f;
	public float delay = -1;
}
