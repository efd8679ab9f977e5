// Stands in for the UI widget library: a life bar widget; keeps how full it is and the sprite its filled part shows.
using UnityEngine;

public class UILifeBar : UIWidget
{
    private float mFillAmount = 1f;
    public string foregroundSpriteName;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
