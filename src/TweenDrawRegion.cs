/*
 * Tweens a number whose fractional part sets how much of a sprite's draw region is shown, and
 * reports each change of its whole part through oneTickHandler. OnUpdate lerps between from and to
 * and writes through the value setter, which does all the work.
 */
using UnityEngine;

/// <summary>
/// Tween the sprite's draw region.
/// </summary>

[RequireComponent(typeof(UIBasicSprite))]
[AddComponentMenu("NGUI/Tween/Tween DrawRegion")]
public class TweenDrawRegion : UITweener
{
	[Range(0f, 10f)]
	public float from = 1f;
	[Range(0f, 10f)]
	public float to = 1f;
    public bool oneToZero = false;

	private bool mChached = false;
	private UIBasicSprite mSpr;

    private float _val;
    /// <summary>
    /// Called with the new value whenever the whole part, truncated toward zero, changes; e.g.
    /// going from 1.9 to 2.1 fires it with 2.1.
    /// </summary>
    public TMSlider.OneTickHandler oneTickHandler = null;
    private float tmp = 0f;
    
    private void Chache()
	{
		mSpr = GetComponent<UIBasicSprite>();
	}
	
	public float value
	{
		get
		{
			if(!mChached) Chache();
			return _val;
		}
		set
		{
			if(!mChached) Chache();
            
            if (Mathf.Abs((int)(value) - (int)(_val)) >= 1)
            {
                if (oneTickHandler != null)
                {
                    oneTickHandler(value);
                }
            }

            // Only z, the region's right edge, changes: 2.35 shows 0.35 of the width. A whole
            // number such as 3 shows the full sprite unless oneToZero is set, and a whole number
            // of 0 or below hides it.
            _val = value;
            tmp = _val - (int)_val;
            Vector4 v = new Vector4(0f, 0f, 1f, 1f);
            if (Mathf.Approximately(tmp, 0f))
            {
                if (oneToZero)
                {
                    v.z = 0f;
                }
                else
                {
                    v.z = (_val > 0f) ? 1f : 0f;
                }
            }
            else
            {
                v.z = tmp;
            }

            mSpr.drawRegion = v;
            // The sprite is disabled whenever the visible width is zero.
            mSpr.enabled = !Mathf.Approximately(v.z,0f);
		}
	}
	
	/// <summary>
	/// Tween the value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenDrawRegion Begin (UIBasicSprite widget, float duration, float from, float to)
	{
        TweenDrawRegion comp = UITweener.Begin<TweenDrawRegion>(widget.gameObject, duration);
		if(null != comp)
		{
		    comp.from = from;
		    comp.to = to;

			// A zero or negative duration jumps straight to the end value and stops the tween.
			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
		}
		return comp;
	}

	[ContextMenu("Set 'From' to current value")]
    public override void SetStartToCurrentValue () { from = value; }

	[ContextMenu("Set 'To' to current value")]
    public override void SetEndToCurrentValue () { to = value; }

	[ContextMenu("Assume value of 'From'")]
	void SetCurrentValueToStart () { value = from; }

	[ContextMenu("Assume value of 'To'")]
	void SetCurrentValueToEnd () { value = to; }
}
