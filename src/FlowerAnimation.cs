/*
 * Holds one gift display's settings, parsed from comma-separated strings. It runs three parts
 * together: a prepared effect object, the shared BarrageSystem waves and an optional banner
 * object. PlayAnimation switches on all three and schedules one delayed callback at the longest of
 * their durations. That callback stops everything, marks the item finished and calls the end
 * callback. The owner must keep calling Update in the meantime, or the barrage waves never
 * advance. The banner also has its own hide timer matching its own duration.
 */
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using UnityEngine;

/// <summary>
///鲜花消息
/// </summary>
public class FlowerAnimation
{
    /** 赠送的鲜花Id */
    private int _xianHuaGiftId;
    
    /** 特效名字 */
    private String _effectResName;
    
    /** 特效显示时间 */
    private float _effectShowTime;
    
    /** 弹幕资源名字 */
    private String _barrageResName;
    
    /** 弹幕每帧显示个数 */
    private int _barrageSize;
    
    /** 弹幕列数 */
    private int _barrageLieSize;
    
    /** 弹幕显示时间 */
    private float _barrageShowTime;
    
    /** 总显示时间 */
    private float _totalShowTime;
    
    /** 是否播部完毕 */
    private bool _isPlayEnd;
    
    /** 动画播放完毕回调 */
    private Action<FlowerAnimation> _actPlayEnd;
    
    /// <summary>
    /// 特效Go
    /// </summary>
    private GameObject _goEffect;


    /// <summary>
    /// 请求数据
    /// </summary>
    private FlowerSendNoticeInfo _rsp;
    
    /// <summary>
    /// 喇叭Go
    /// </summary>
    private GameObject _goLaba;
    
    /** 喇叭显示时间 */
    private float _laBaShowTime;

    public FlowerAnimation(int xianHuaGiftId, string magicsStr, string barrageStr, float laBaShowTime, FlowerSendNoticeInfo rsp)
    {
        this._xianHuaGiftId = xianHuaGiftId;
        _rsp = rsp;
        _laBaShowTime = laBaShowTime;
        
        // magicsStr is read as "name,seconds". With fewer than two fields, the name stays null and
        // the time stays 0, so no effect object is loaded and the effect adds nothing to the total
        // time.
        if (!string.IsNullOrEmpty(magicsStr))
        {
            string[] words = magicsStr.Split(',');
            if (words != null && words.Length >= 2)
            {
                this._effectResName = words[0];
                this._effectShowTime = Global.SafeConvertToFloat(words[1]);
            }
        }
        
        // barrageStr is read as "sprite,total,perWave,seconds". For example, "s,10,3,8" means 10
        // sprites in waves of 3 over 8 seconds. With fewer than four fields the counts stay 0, and
        // BarrageSystem.Start rejects them.
        if (!string.IsNullOrEmpty(barrageStr))
        {
            string[] words = barrageStr.Split(',');
            if (words != null && words.Length >= 4)
            {
                this._barrageResName = words[0];
                this._barrageSize = Global.SafeConvertToInt32(words[1]);
                this._barrageLieSize = Global.SafeConvertToInt32(words[2]);
                this._barrageShowTime = Global.SafeConvertToFloat(words[3]);
            }
        }

        // The total time is the longest of the three durations. For example, effect 3, barrage 8
        // and banner 5 give 8.
        this._totalShowTime = Mathf.Max(this._effectShowTime, this._barrageShowTime);
        this._totalShowTime = Mathf.Max(this._totalShowTime, _laBaShowTime);
        this._isPlayEnd = false;
    }

    public String EffectResName
    {
        get
        {
            return this._effectResName;
        }
    }
    
    public int BarrageSize
    {
        get
        {
            return this._barrageSize;
        }
    }

    public FlowerSendNoticeInfo Rsp
    {
        get { return _rsp; }
    }

    /// <summary>
    /// Only a positive banner time turns the banner on. A zero or negative time means no banner.
    /// </summary>
    public bool IsNeedShowLaBa
    {
        get { return _laBaShowTime > 0; }
    }
    public Action<FlowerAnimation> ActPlayEnd
    {
        set
        {
            this._actPlayEnd = value;
        }
    }

    /// <summary>
    /// 动画显示时间
    /// </summary>
    public float ShowTime
    {
        get
        {
            return this._totalShowTime;
        }
    }
    
    /// <summary>
    /// 是否播放完毕
    /// </summary>
    public bool IsPlayFinish
    {
        get
        {
            return this._isPlayEnd;
        }
    }

    /// <summary>
    /// 逻辑Update
    /// </summary>
    public void Update(float deltaTime)
    {
        // Forwards to the shared BarrageSystem. Only the animation that started the current run
        // should drive it, because every instance reaches the same singleton.
        BarrageSystem.Instanace.Update(deltaTime);
    }
    
    /// <summary>
    /// 播放鲜花动画
    /// </summary>
    /// <param name="goEffect"></param>
    /// <param name="goLaBa"></param>
    /// <param name="actPlayEnd"></param>
    public void PlayAnimation(GameObject goEffect, GameObject goLaBa, Action<FlowerAnimation> actPlayEnd)
    {
        this._goEffect = goEffect;
        this._goLaba = goLaBa;
        this._actPlayEnd = actPlayEnd;

        // The parts start in this order, in the same frame. The barrage's first wave appears on
        // the next Update, because BarrageSystem starts with a full interval already elapsed.
        this._playEffect();
        this._playBarrage();
        this._playLaBa();
        
        // The callback fires after the longest duration even if the parts finished earlier.
        // _isPlayEnd becomes true only here.
        UIHelper.DelayInvoke(this._totalShowTime, delegate(object sender, EventArgs e)
        {
            StopAnimation();

            this._isPlayEnd = true;
            if (this._actPlayEnd != null)
            {
                this._actPlayEnd(this);
            }
        });
    }

    public void StopAnimation()
    {
        // Stopping the barrage only halts further waves. Sprites already moving finish their
        // tweens and return themselves to the pool.
        this._stopEffect();
        this._stopBarrage();
        _stopLaBa();
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    private void _playEffect()
    {
        if (this._goEffect == null)
        {
            return;
        }

        this._goEffect.SetActive(true);
    }
    
    /// <summary>
    /// 停止特效，显示隐藏
    /// </summary>
    private void _stopEffect()
    {
        if (this._goEffect == null)
        {
            return;
        }

        this._goEffect.SetActive(false);
    }
    
    /// <summary>
    /// 播放弹幕
    /// </summary>
    private void _playBarrage()
    {
        // Argument order matters: _barrageSize is the total count and _barrageLieSize is the
        // number of sprites per wave.
        BarrageSystem.Instanace.Start( _barrageResName, _barrageSize,  _barrageLieSize, _barrageShowTime);
    }
    
    /// <summary>
    /// 停止弹幕
    /// </summary>
    private void _stopBarrage()
    {
        BarrageSystem.Instanace.Stop();
    }
    
    /// <summary>
    /// 播放喇叭
    /// </summary>
    private void _playLaBa()
    {
        if (_rsp == null || _goLaba == null || !IsNeedShowLaBa)
        {
            return;
        }
        
        _goLaba.SetActive(true);
        // A separate timer hides the banner after its own time, which can be shorter than the
        // total display time.
        UIHelper.DelayInvoke(_laBaShowTime, delegate(object sender, EventArgs e)
        {
            _stopLaBa();
        });
    }
    
    /// <summary>
    /// 停止喇叭播放
    /// </summary>
    private void _stopLaBa()
    {
        // Uses the same checks as _playLaBa, so only a banner this animation could have shown gets
        // hidden. The activeSelf test skips hiding a banner that is already hidden.
        if (_rsp == null || _goLaba == null || !IsNeedShowLaBa)
        {
            return;
        }
        
        if (!_goLaba.activeSelf)
        {
            return;
        }

        _goLaba.SetActive(false);
    }
}
