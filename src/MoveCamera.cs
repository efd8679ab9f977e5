/*
 * Animates three camera-offset values on a CameraController from one vector to another over
 * duration seconds, shaped by animationCurve, while a TweenRotation plays alongside. Play finds
 * the controller on the object named Leader if none is set, records its current values as from,
 * and starts the tween. Update then steps the interpolation each frame, and a level load snaps
 * rotation and offsets back to their start.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour {
	private float m_duration;
	[HideInInspector]
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0,1), new Keyframe(1, 1, 1,0));
	public float duration = 1.0f;
	
	public Vector3 from;
	public Vector3 to;
	
	public CameraController cc;
	public TweenRotation tr;
	private bool isReverse = false;
	public bool NormalState = true;
	
	// Use this for initialization
	void Start () {
		isReverse = false;
		if(null != cc)
		{
			from = new Vector3(cc.CamHeight, cc.CamHeightPushback, cc.CamHeightPushleft);
		}
		else
		{
			from =new Vector3(0f, 0f, 0f);
		}
			
		if(null == tr)
		{
			tr = GetComponent<TweenRotation>();
		}
		
		m_duration = duration;
	}
	
	public void Play(bool isReverse = false)
	{
		if(null == cc)
		{
			GameObject leaderGo = GameObject.Find("Leader");
			if(null != leaderGo)
			{
				cc = leaderGo.GetComponent<CameraController>();
			}
			if(null != cc)
			{
				from = new Vector3(cc.CamHeight, cc.CamHeightPushback, cc.CamHeightPushleft);
			}
		}
		if(null == cc)
			return;
		
		this.isReverse = isReverse;
		enabled = true;
		m_duration = duration;
		if(isReverse)
		{
			tr.ResetToEnd();
			tr.PlayReverse();
		}
		else 
		{
			tr.ResetToBeginning();
			tr.ResetMFactor();
			tr.PlayForward();
			
			// NormalState goes false on a forward run and turns true again only in Update, after a
			// reverse run has finished.
			NormalState=false;
		}
		
		
		// Calling Update at once applies the first step in this frame instead of waiting for the
		// next.
		Update();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_duration <= 0 || cc == null)
		{
			if(isReverse)
			{
				NormalState=true;
			}
			return;
		}
		
		m_duration -= Time.deltaTime;
		m_duration = m_duration < 0 ? 0 : m_duration;
		// Progress runs from 0 to 1: with duration 1 and 0.25 s left, the curve is evaluated at
		// 0.75.
		float r = animationCurve.Evaluate((duration - m_duration) / duration);
		r = Mathf.Clamp01(r);
		Vector3 startPos = from;
		Vector3 endPos = to;
		if(isReverse)
		{
			startPos = to;
			endPos = from;
		}
		cc.CamHeight  = Mathf.Lerp(startPos.x, endPos.x, r);
		cc.CamHeightPushback = Mathf.Lerp(startPos.y, endPos.y, r);
		cc.CamHeightPushleft = Mathf.Lerp(startPos.z, endPos.z, r);
	}
	
	void OnLevelWasLoaded(int level)  
	{
		if(null != tr)
		{
			tr.transform.localRotation = Quaternion.Euler(tr.from);
		}
		
		GameObject leaderGo = GameObject.Find("Leader");
		if(null != leaderGo)
		{
			cc = leaderGo.GetComponent<CameraController>();
			cc.CamHeight = from.x;
			cc.CamHeightPushback = from.y;
			cc.CamHeightPushleft = from.z;
		}
	}
}
