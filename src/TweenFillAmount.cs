/*
 * Tweens a number whose fractional part becomes a sprite's fillAmount, and reports each change of
 * its whole part through oneTickHandler; OnUpdate lerps between from and to and writes through the
 * value setter.
 */
using UnityEngine;

/// <summary>
/// Tween the sprite's fill amount.
/// </summary>

[RequireComponent(typeof(UIBasicSprite))]
[AddComponentMenu("NGUI/Tween/Tween FillAmount")]
public class TweenFillAmount : UITweener
{
	[Range(0f, 10f)]
	public float from = 1f;
	[Range(0f, 10f)]
	public float to = 1f;
    public bool oneToZero = false;

	private bool mChached = false;
	private UIBasicSprite mSpr;

    private float _val;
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
            
            // Compares truncated whole parts, so going from 0.8 to 1.2 fires the handler with 1.2,
            // while going from 1.2 to 1.8 does not.
            if (Mathf.Abs((int)(value) - (int)(_val)) >= 1)
            {
                if (oneTickHandler != null)
                {
                    oneTickHandler(value);
                }
            }

            _val = value;
            tmp = _val - (int)_val;

            // Whole numbers leave no fraction to show: oneToZero empties the fill, otherwise 3
            // fills completely and 0 or below empties it. Example: 2.25 fills a quarter.
            if (Mathf.Approximately(tmp, 0f))
            {
                if (oneToZero)
                {
                    mSpr.fillAmount = 0f;
                }
                else
                {
                    mSpr.fillAmount = (_val > 0f) ? 1f : 0f;
                }
            }
            else
            {
                mSpr.fillAmount = tmp;
            }
		}
	}
	
	/// <summary>
	/// Tween the value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenFillAmount Begin (UIBasicSprite widget, float duration, float from, float to)
	{
        TweenFillAmount comp = UITweener.Begin<TweenFillAmount>(widget.gameObject, duration);
		if(null != comp)
		{
		    comp.from = from;
		    comp.to = to;

			// A zero or negative duration applies the end value at once and disables the tween.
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
