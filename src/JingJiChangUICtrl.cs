/*
 * Turns horizontal drags on the arena view into 217-degree yaw tweens of the arena scene
 * controller's transform, reporting start and end through the callbacks given to InitTweenState.
 * IsTweening and the _CanTween flags gate new drags. OnTweenFinished, reached by name from the
 * TweenRotation, clears the busy flag and passes the direction (1 for left, 0 for right) to the
 * end callback. ShowWinEffect runs a separate tween to 360 degrees while Update keeps calling
 * SetRoleRotation until OnWinTweenFinished.
 */
using UnityEngine;
using System.Collections;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

public class JingJiChangUICtrl : MonoBehaviour {
	
	public Transform _transfrom;
	public bool IsTweening = false;
	private TweenRotationBeginCallBack _beginCallBack;
	private TweenRotationEndCallBack _endCallBack;
	private TweenRotationBeginCallBack _beginOnWinCallBack = null;
	private bool _canUpDate = false;
	public bool _CanTweenLeft = true;
	public bool _CanTweenRight = true;
	public bool _CanTween = true;
	public bool _CanTweenOnLoadFinish=true;
	private int _fangxiang = -1;
	private JingJiChangLogic jingjichang;
	
	void Start()
	{
		_transfrom = UISceneManager.Instance._jingJiChangCtrl.transform;
	}
	
	void Update()
	{
		if(_canUpDate && jingjichang!=null && jingjichang.isOpen())
		{
			jingjichang.SetRoleRotation();
		}
	}
	
	public void InitTweenState(TweenRotationBeginCallBack beginCallBack,TweenRotationEndCallBack endCallBack)
	{
		_beginCallBack = beginCallBack;
		_endCallBack = endCallBack;
		_transfrom = UISceneManager.Instance._jingJiChangCtrl.transform;
	}
	
	void OnDrag(Vector2 delta)
	{
		// Drags within 10 units are ignored, and no tween starts while another runs. A leftward
		// drag calls TweenRightFun and a rightward one calls TweenLeftFun.
		if(!_CanTween || !_CanTweenOnLoadFinish) return;
		//拖动时旋转
		if(delta.x < -10 && !IsTweening && _CanTweenLeft)
		{
			TweenRightFun();
		}
		else if(delta.x > 10 && !IsTweening && _CanTweenRight)
		{
			TweenLeftFun();
		}
	}
	
    public void TweenLeftFun()
	{
        float end = 0;
		_fangxiang = 1;
		IsTweening = true;
		if(_beginCallBack!=null)
		{
			_beginCallBack();
		}
			
		if(_transfrom.rotation.eulerAngles.y >= 0)
		{
            // The target is 217 degrees below the current yaw, so 288 gives 71. Pitch stays pinned
            // at -90.
            end = _transfrom.rotation.eulerAngles.y - 217f;
		}
		else
		{
            end = _transfrom.rotation.eulerAngles.y + 217f;
		}

		TweenRotation tr = _transfrom.GetComponent<TweenRotation>();
		if(tr!= null)
		{
			tr.from = new Vector3(-90f,_transfrom.rotation.eulerAngles.y,0);
            tr.to = new Vector3(-90f, end > 180f ? -end : end, 0);
			tr.eventReceiver = this.gameObject;
			// The tween calls back by method name, so renaming OnTweenFinished breaks the finish
			// path.
			tr.callWhenFinished = "OnTweenFinished";
			tr.enabled = true;
		}
	}
	
    public void TweenRightFun()
	{
		float end = 0;
		if(_beginCallBack!=null)
		{
			_beginCallBack();
		}
		_fangxiang = 0;
		IsTweening = true;	
			
		if(_transfrom.rotation.eulerAngles.z >= 0)
		{
            // Adds 217 degrees, so 71 returns to 288, the yaw that ShowWinEffect snaps to.
            end = _transfrom.rotation.eulerAngles.y + 217f;
		}
		else
		{
            end = _transfrom.rotation.eulerAngles.y - 217f;
		}

		TweenRotation tr = _transfrom.GetComponent<TweenRotation>();
		if(tr!= null)
		{
			tr.from = new Vector3(-90f,_transfrom.rotation.eulerAngles.y,0);
            tr.to = new Vector3(-90f, end, 0);
			tr.eventReceiver = this.gameObject;
			tr.callWhenFinished = "OnTweenFinished";
			tr.enabled = true;
		}
	}
	
	public void OnTweenFinished()
	{
		IsTweening = false;
		if(_endCallBack!=null)
			_endCallBack((int)_fangxiang);

		UserHelpManager.Instance.OnDragGuideEnd();
	}
	
	public void ShowWinEffect(TweenRotationBeginCallBack beginCallBack)
	{
		_beginOnWinCallBack = beginCallBack;
        // Snaps yaw to 288; the coroutine then tweens it to 360 over 0.5 seconds.
        _transfrom.rotation = Quaternion.Euler(new Vector3(_transfrom.rotation.eulerAngles.x, 288f, 0));
        StartCoroutine(ShowWinState());
	}

    IEnumerator ShowWinState()
    {
        yield return new WaitForSeconds(0f);

        TweenRotation tr = _transfrom.GetComponent<TweenRotation>();
        tr.from = new Vector3(_transfrom.rotation.eulerAngles.x, _transfrom.rotation.eulerAngles.y, 0);
        tr.to = new Vector3(_transfrom.rotation.eulerAngles.x, 360, 0);
        tr.eventReceiver = this.gameObject;
        tr.callWhenFinished = "OnWinTweenFinished";
        tr.duration = 0.5f;
        tr.enabled = true;
        jingjichang = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_JingJiChang) as JingJiChangLogic;
        // Turns on the per-frame SetRoleRotation calls in Update while the win tween runs.
        _canUpDate = true;
    }
	
	public void OnWinTweenFinished()
	{
		// Stops those calls before the stored win callback runs.
		_canUpDate = false;
        StopCoroutine(ShowWinState());
        if (_beginOnWinCallBack != null)
        {
            _beginOnWinCallBack();
        }
    }
}
