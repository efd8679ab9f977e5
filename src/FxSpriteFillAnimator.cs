/*
 * Copies the public fill value onto the UISprite on the same object whenever it changes, so
 * animating that field drives the sprite's fill.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FxSpriteFillAnimator:MonoBehaviour{

    public float mFillAmount;
    UISprite mSprite;
    float mLastFillAmount;

    void Awake()
    {
        // The component starts disabled, so Update runs only after something enables it again.
        enabled = false;
        mSprite = GetComponent< UISprite >( );
        if( !mSprite )
            return;
        mFillAmount = mSprite.fillAmount;
        mLastFillAmount = mSprite.fillAmount;
    }
    void Update()
    {
        if( !mSprite )
        {
            enabled = false;
            return;
        }
        if( mFillAmount != mLastFillAmount )
        {
            mLastFillAmount = mFillAmount;
            mSprite.fillAmount = mFillAmount;
        }
    }

}
