/*
 * TimerCounter is a countdown driven by frames: while started, it adds up delta time and, once the
 * interval is reached, calls its ticker with the stored data, then either restarts or stops.
 * AccSliderBar adds plus and minus buttons to a UISlider, and the slider's fraction always equals
 * curVal / total. A click steps the value by adder. Holding a button starts the repeating timer,
 * and its ticks step the value while shrinking the interval, so a held press speeds up. LateUpdate
 * drives the timer, and releasing the button restores the starting interval.
 */
using UnityEngine;
using System;

public class TimerCounter
{
    public delegate void CallBack(object data);
    float m_time;
    bool m_isStart;
    float m_interval;
    public bool IsRealTime { get; set; }
    public bool IsCycle { get; set; }
    public float Interval
    {
        get
        {
            return this.m_interval;
        }
        set
        {
            this.m_interval = value;
        }
    }
    public bool IsCounting
    {
        get
        {
            return m_isStart;
        }
    }
    public object data;
    public CallBack ticker;

    public TimerCounter()
    {

    }
    public TimerCounter(float interval)
    {
        m_interval = interval;
    }

    /// <summary>
    /// 请在Update里面调用
    /// </summary>
    public void Update()
    {
        if (m_isStart)
        {
            // Unscaled time keeps the timer running while Time.timeScale is zero.
            m_time += IsRealTime ? Time.unscaledDeltaTime : Time.deltaTime;

            if (m_time >= m_interval)
            {
                if (ticker != null)
                    ticker(data);

                // Reset sets the elapsed time to zero instead of subtracting the interval, so any
                // time past the interval is lost. An Interval changed inside the ticker applies
                // from the next cycle.
                if (IsCycle)
                    Reset();
                else
                    Stop();
            }
        }
    }
    public void Start()
    {
        m_isStart = true;
    }
    public void Stop()
    {
        m_isStart = false;
    }
    public void Reset()
    {
        m_time = 0;
    }

    public void Destroy()
    {
        data = null;
        ticker = null;
        Stop();
        Reset();
    }
}

public class AccSliderBar : UISlider
{
    [SerializeField]
    UIButton reduceBtn;
    [SerializeField]
    UIButton addBtn;

    [SerializeField]
    TimerCounter timer;

    public int startVal;
    public int endVal;

    int curVal;
    int total;

    public float initInterval = 1.0f;
    public float intervalAdder = 0.1f;
    public float minInterval = 0.1f;

    public int adder = 1;

    bool m_IsPress = false;

    public int CurrentVal
    {
        get
        {
            return curVal;
        }
        private set
        {
            // The valid range is 0 to total, where total is endVal minus startVal.
            curVal = Mathf.Clamp(value, 0, total);
            SetVal(curVal);
        }
    }

    protected override void OnStart()
    {
        base.OnStart();

        value = 0;
        timer = new TimerCounter(initInterval);
        timer.ticker = TimerTick;
        timer.Interval = initInterval;
        timer.IsCycle = true;

        // This writes the field directly, so neither the clamp nor SetVal runs, and the slider
        // keeps the value 0 set above.
        curVal = startVal;

        total = endVal - startVal;

        UIEventListener.Get(addBtn.gameObject).onPress = this.OnPressAddBtn;
        UIEventListener.Get(reduceBtn.gameObject).onPress = this.OnPressReduceBtn;

        UIEventListener.Get(addBtn.gameObject).onClick = this.OnClickAddBtn;
        UIEventListener.Get(reduceBtn.gameObject).onClick = this.OnClickReduceBtn;

        onChange.Add(new EventDelegate(OnValueChange));

    }

    void LateUpdate()
    {
        if (timer != null)
        {
            timer.Update();
        }
    }
    void OnPressAddBtn(GameObject go, bool state)
    {
        // The sign of data tells TimerTick which way to step.
        timer.data = 1;
        if (state)
        {
            if (!timer.IsCounting)
            {
                timer.Start();
            }
        }
        else
        {
            // Release stops the timer and restores initInterval, so the next hold starts slowly
            // again.
            ResetTimer();
        }
    }

    void OnPressReduceBtn(GameObject go, bool state)
    {
        timer.data = -1;
        if (state)
        {
            if (!timer.IsCounting)
            {
                timer.Start();
            }
        }
        else
        {
            ResetTimer();
        }
    }

    void OnClickAddBtn(GameObject go)
    {
        CurrentVal += adder;
    }

    void OnClickReduceBtn(GameObject go)
    {
        CurrentVal -= adder;
    }

    void OnValueChange()
    {
        // This turns the slider fraction back into a whole number. For example, with total 10 and
        // value 0.34, RoundToInt(3.4) gives 3. The setter then writes 0.3 back, which snaps the
        // slider to that step.
        CurrentVal = Mathf.RoundToInt(value * total);
    }

    void SetVal(int val)
    {
        val = Mathf.Clamp(val, 0, total);
        value = (float)val / (float)total;
    }

    void ResetTimer()
    {
        if (timer != null)
        {
            timer.Stop();
            timer.Interval = initInterval;
            timer.Reset();
        }
    }

    void TimerTick(object data)
    {
        int dataI = System.Convert.ToInt32(data);

        if (dataI > 0)
        {
            // Each tick shortens the interval by intervalAdder, down to minInterval. With the
            // defaults, the waits run 1.0, 0.9, 0.8 and so on, down to 0.1 seconds.
            float curInterval = Mathf.Max(minInterval, timer.Interval - intervalAdder);
            timer.Interval = curInterval;

            CurrentVal += adder;
            if (curVal >= total)
            {
                // Stopping inside the ticker holds: Update then calls Reset, which clears only the
                // elapsed time and leaves m_isStart false.
                timer.Stop();
            }
        }
        else
        {
            float curInterval = Mathf.Max(minInterval, timer.Interval - intervalAdder);
            timer.Interval = curInterval;

            CurrentVal -= adder;
            if (curVal <= 0)
            {
                timer.Stop();
            }
        }
    }

    void OnDestroy()
    {
        if (timer != null)
        {
            // This clears the ticker delegate and data, so the timer no longer holds a reference
            // to this component.
            timer.Destroy();
        }
        timer = null;
    }

}
