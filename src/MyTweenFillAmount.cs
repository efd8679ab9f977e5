/*
 * Animates a UISprite's fillAmount from 0 to 1 with Play or from 1 to 0 with PlayReverse over a
 * given number of seconds. Update adds or subtracts frame delta divided by the duration, then
 * stops and invokes OnStopCallBack once the end is reached.
 */
using UnityEngine;
using System;
/// <summary>
/// 控制圆形进度条
/// </summary>
public class MyTweenFillAmount : MonoBehaviour
{
    /// <summary>
    /// 要设置的UiSprite
    /// </summary>
    public UISprite MSprite;
    /// <summary>
    /// 播放后的回调函数
    /// </summary>
    public Action OnStopCallBack;
    /// <summary>
    /// 播放时间
    /// </summary>
    private float _durationTime;
    /// <summary>
    /// Gates Update. Stop clears it and leaves fillAmount where it is.
    /// </summary>
    private bool _mBIsRuning;
    private bool _bIsReverse;
	/// <summary>
	/// 是否忽略全局变量TimeScale
	/// </summary>
	public bool ignoreTimeScale = true;
    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="time"> count down time</param>
    public void Play(float time)
    {
        if (null == MSprite)
        {
            return;
        }
        MSprite.fillAmount = 0f;
        // For example, a time of 2 at 60 fps changes the fill by about 0.0083 per frame, so about
        // 120 frames pass.
        _durationTime = time;
        _mBIsRuning = true;
        _bIsReverse = false;
    }
    /// <summary>
    /// 反播放 播放一次 
    /// </summary>
    /// <param name="time"></param>
    public void PlayReverse(float time)
    {
        if (null == MSprite)
        {
            return;
        }
        MSprite.fillAmount = 1f;
        _durationTime = time;
        _mBIsRuning = true;
        _bIsReverse = true;
    }
    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        _mBIsRuning = false;
    }
    private void Update()
    {
        if (null == MSprite || !_mBIsRuning)
        {
            return;
        }
		// RealTime.deltaTime keeps the fill moving even when Time.timeScale is 0.
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        if (!_bIsReverse)
        {
            // The frame that pushes the fill past 1 only adds to it. The stop and the callback
            // come on the following frame.
            if (MSprite.fillAmount < 1f)
            {
				MSprite.fillAmount += delta / _durationTime;
            }
            else
            {
                Stop();
                if (null != OnStopCallBack)
                {
                    OnStopCallBack();
                }
            }
        }
        else
        {
            if (MSprite.fillAmount > 0f)
            {
				MSprite.fillAmount -= delta / _durationTime;
            }
            else
            {
                Stop();
                if (null != OnStopCallBack)
                {
                    OnStopCallBack();
                }
            }
        }
    }
}
