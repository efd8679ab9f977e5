/*
 * Runs a one-shot countdown that calls a stored callback once the time left drops below zero.
 * StartDelayFunction arms it, Tick must be fed each frame's delta, ResetDelay rearms it with the
 * same length, and StopDelay disarms it and drops the callback.
 */
using UnityEngine;

namespace AldaRix.UIEngine
{
	public class DelayTime
	{
        //设置初化时间。
		private float fDelayTime = 0;
        //计算时间。
		private float _fDelayTime = 0;
        //判断条件。
        private bool m_bStart = false;
		
		public bool bStart
		{
			get {return m_bStart;}
            set { m_bStart = value; }
			
		}

        public delegate void OnDelayTimeOver();
		private OnDelayTimeOver OnDelayTimeOverEvent;

        public void StartDelayFunction(float fTime, OnDelayTimeOver _OnDelayTimeOver)
		{
			fDelayTime = fTime;
			_fDelayTime = fDelayTime;
			OnDelayTimeOverEvent = _OnDelayTimeOver;
			bStart = true;
		}

		public void ResetDelay()
		{
			_fDelayTime = fDelayTime;
			bStart = true;
		}
		
		public void StopDelay()
		{
			bStart = false;
			OnDelayTimeOverEvent = null;
		}

		public  void Tick(float deltaTime)
		{
			if (bStart)
			{
				_fDelayTime -= deltaTime;
				// The check is strictly below zero, so a 1.0 delay ticked by 0.5 fires on the
				// third tick, not the second.
				if( _fDelayTime < 0)
				{
					if (null != OnDelayTimeOverEvent)
					{
						// The flag is cleared before the callback runs, so the callback can rearm
						// the timer without being switched off afterwards.
						bStart = false;
						OnDelayTimeOverEvent();
					}
					
				}
			}
		}
		
	}
	
}
