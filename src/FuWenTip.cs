/*
 * Shows one rune tooltip, filling its three labels and placing it near the last touch. The static
 * SetData and Hide calls reach whichever instance last ran Awake, and do nothing once that
 * instance has been destroyed.
 */
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

/// <summary>
/// 符文提示
/// </summary>
public class FuWenTip : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so calls made before Awake or after destruction are
	/// silently dropped.
	/// </summary>
	private static FuWenTip mInst;
	private Transform mTrans;
	private Camera uiCamera;
	public UILabel nameLb;
	public UILabel zhiyeLb;
	public UILabel contentLb;

	void Awake ()
	{
		mInst = this;
		mTrans = transform;
		uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	void OnDestroy ()
	{
		mInst = null;
	}

	public static void SetData( string name , string zhiye , string content )
	{
		if( mInst!=null )
		{
			mInst.Show( name , zhiye , content );
		}
	}

	protected Vector3 mPos;

	void Show(string name , string zhiye , string content )
	{
		nameLb.text = name;
		zhiyeLb.text = zhiye;
		contentLb.text = content;
		mPos = UICamera.lastTouchPosition;
		mPos.x = Mathf.Clamp01(mPos.x / Screen.width);
		mPos.y = Mathf.Clamp01(mPos.y / Screen.height);
		// Converts the tip's 340x190 local box into screen fractions. With orthographic size 1 and
		// parent scale 1/450 on a 1600x900 screen, pixelsPerUnit is 1 and the box is 0.2125 by
		// about 0.211. A touch at x 0.9 is pulled back to 0.7875.
		float scaledOrthoSize = (mTrans.parent.lossyScale.y > 0f ? uiCamera.orthographicSize / mTrans.parent.lossyScale.y : uiCamera.orthographicSize);
		float pixelsPerUnit = (scaledOrthoSize > 0f ? Screen.height * 0.5f / scaledOrthoSize : Screen.height * 0.5f);
		Vector2 lMaxSize = new Vector2(pixelsPerUnit * 340f / Screen.width, pixelsPerUnit * 190f / Screen.height);
		mPos.x = Mathf.Min(mPos.x , 1f - lMaxSize.x);
		mPos.y = Mathf.Max(mPos.y , lMaxSize.y);
		mTrans.position = uiCamera.ViewportToWorldPoint(mPos);
		mPos = mTrans.localPosition;
		// Shifts by half the box, to the right and down, to match the clamping above, then rounds
		// to whole local units.
		mPos.x = Mathf.Round(mPos.x + 170);
		mPos.y = Mathf.Round(mPos.y - 95);
		mTrans.localPosition = mPos;

		gameObject.SetActive( true );
	}

	public static void Hide()
	{
		if( mInst!=null )
		{
			mInst.gameObject.SetActive(false);
		}
	}

}
