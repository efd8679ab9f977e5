using UnityEngine;
using AldaRix.GameFramework.Logic;


/// <summary>
/// 自己动画的效果的信息
/// </summary>
public class AutoUIAnimInfo : MonoBehaviour {
	/// <summary>
	/// 初始的本地坐标
	/// </summary>
	Vector3 m_TransPos = Vector3.zero;

	public Vector3 CurrLocalPos
	{
		get
		{
			return m_TransPos;
		}
	}

	/// <summary>
	/// 执行移动的方向
	/// </summary>
	public TransDirect MoveDirect = TransDirect.Right;

	/// <summary>
	/// 执行动画的目标点
	/// </summary>
	public int MoveTargetPos = 380;

	/// <summary>
	/// 自动动画的曲线的信息
	/// </summary>
	[HideInInspector]
	public AnimationCurve TweenPosCurve;

	/// <summary>
	/// 是否使用位置动画
	/// </summary>
	public bool IsTweenPositon = true;

	/// <summary>
	/// 移动动画的时间
	/// </summary>
	public float TweenPosDuration = 0.3f;

	/// <summary>
	/// 自动动画时的透明度曲线
	/// </summary>
	[HideInInspector]
	public AnimationCurve TweenAlphaCurve;

	/// <summary>
	/// 是否使用透明度
	/// </summary>
	public bool IsTweenAlpha = true;

	public float TweenAlphaDuration = 0.3f;

	// Use this for initialization
	void Awake () {
		// Captures the start position in Awake, before any tween can move the object.
		m_TransPos = this.transform.localPosition;

		// Curves are copied from the shared tween config when present; otherwise they keep their
		// current values.
		if(Super.TweenConfig != null)
		{
			TweenPosition curpos = Super.TweenConfig.GetComponent<TweenPosition>();
			if(curpos != null)
			{
				TweenPosCurve = curpos.animationCurve;
			}

			TweenAlpha curalpha = Super.TweenConfig.GetComponent<TweenAlpha>();
			if(curalpha != null)
			{
				TweenAlphaCurve = curalpha.animationCurve;
			}
		}
	}
}
