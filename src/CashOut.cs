/*
 * Runs a lottery-wheel highlight. A marker, BGITEM, steps across the child transforms of this
 * object until it stops on a target slot. Run starts a spin, and Update calls Runing each frame,
 * which takes one step whenever the current interval has passed. The spin speeds up, holds a
 * steady pace for a counted number of steps, waits until the marker is nStopDelay slots past the
 * target, then slows down until it reaches the target. At the end RunCallBack gets the target's
 * position, and the barrier is hidden two seconds later.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CashOut : MonoBehaviour
{
    //在外部调用可获取目标坐标
    [HideInInspector]
    public Action<Vector3> RunCallBack = null;

    public GameObject BarrierLayer;

    public Transform BGITEM;

    /// <summary>
    /// The number of slots, taken from the children present at Start.
    /// </summary>
    private int Count = 0;

    private float fIndexTime = 0;
    private int nIndex = 0;

    private List<Transform> m_lTranList = null;

    //速度
    public float MaxSpeed = 0.1f;   //最大速度
    /// <summary>
    /// These speeds are seconds between steps, so MaxSpeed, the fastest, is the smaller number.
    /// </summary>
    public float MinSpeed = 1.0f;   //最小速度
    public float ChengeSpeed = 0.1f;    //每圈速度增幅

    //恒速
    public float ConstantTime = 2.0f;   //恒速时间
    /// <summary>
    /// Increased by ChengeSpeed once per step, not by real time. With the defaults, 2.0 / 0.1 gives
    /// about 20 steady steps.
    /// </summary>
    private float CurConstantTime = 1.0f;   //当前恒速执行了多久

    /// <summary>
    /// The steady phase ends only when the marker is this many slots past the target.
    /// </summary>
    public int nStopDelay = 2;//停止延迟

    private float fCurSpeed = 1.0f; //当前速度

    public enum RNU_STATE
    {
        STOP = 0,
        UP,         //加速中
        CONSTANT,   //恒速
        FIND,       //减速-寻找
    }

    private RNU_STATE m_curState = CashOut.RNU_STATE.STOP;
    int nTragetIndex = 7;   //目标索引

    /// <summary>
    /// Counts the steps since the current phase began and feeds the interpolation in SetSpeed.
    /// </summary>
    int nSpeedIndex = 0;

    void Start()
    {
        Count = this.transform.childCount;
        m_lTranList = new List<Transform>(Count);

        for (int i = 0; i < Count; i++)
        {
            m_lTranList.Add(this.transform.GetChild(i));
        }

        BGITEM.gameObject.SetActive(false);
        SetBarrier(false);
    }

    private void SetBarrier(bool isShow)
    {
        if (null != BarrierLayer)
        {
            BarrierLayer.SetActive(isShow);
        }
    }

    private void WhyICant()
    {
        BarrierLayer.SetActive(false); 
    }

    void Update()
    {
        Runing();
    }

    /// <summary>
    /// The barrier is shown before the checks, and the call returns early if there are no slots or
    /// a spin is already running. The marker starts at whatever slot nIndex points to.
    /// </summary>
    public void Run(int target)
    {
        SetBarrier(true);

        if (m_lTranList.Count <= 0)
            return;

        if (m_curState != CashOut.RNU_STATE.STOP)
            return;

        nTragetIndex = target;

        BGITEM.gameObject.SetActive(true);

        if (null != BGITEM.gameObject.GetComponent<TweenAlpha>())
        {
            BGITEM.gameObject.GetComponent<TweenAlpha>().PlayForward();
        }
        BGITEM.localPosition = m_lTranList[nIndex].localPosition;

        m_curState = CashOut.RNU_STATE.UP;
        CurConstantTime = 0;
        nSpeedIndex = 0;
    }

    public void Runing()
    {
        if (m_curState == CashOut.RNU_STATE.STOP)
            return;

        //加速中
        if (m_curState == CashOut.RNU_STATE.UP)
        {
            // A step happens only when fCurSpeed seconds have passed since the previous step.
            if (Time.time - fIndexTime > fCurSpeed)
            {
                SetPos();

                SetSpeed(true);
                // Once the interval reaches MaxSpeed, it is clamped and the steady phase begins.
                if (fCurSpeed <= this.MaxSpeed)
                {
                    fCurSpeed = this.MaxSpeed;
                    m_curState = RNU_STATE.CONSTANT;
                    CurConstantTime = 0;
                }
            }
        }

        //恒速
        if (m_curState == CashOut.RNU_STATE.CONSTANT)
        {
            if (Time.time - fIndexTime > fCurSpeed)
            {
                SetPos();

                CurConstantTime += ChengeSpeed;

                if (CurConstantTime >= ConstantTime)
                {
                    // SetPos has already moved nIndex one past the shown slot. The second test
                    // covers the wrap: with Count 12, target 11 and delay 2, the first test needs
                    // 13, which never occurs, so the second test matches when nIndex is 1.
                    if ((nIndex == this.nTragetIndex + nStopDelay) 
                        || (this.nTragetIndex - nIndex == Count - nStopDelay))
                    {
                        m_curState = RNU_STATE.FIND;

                        nSpeedIndex = 0;
                    }
                }
            }
        }

        //减速-寻找
        if (m_curState == CashOut.RNU_STATE.FIND)
        {
            if (Time.time - fIndexTime > fCurSpeed)
            {
                SetSpeed(false);

                // Clamps the interval so it never grows beyond MinSpeed.
                if (fCurSpeed > this.MinSpeed)
                {
                    fCurSpeed = this.MinSpeed;
                }

                // The test runs before SetPos, so nIndex is the slot about to be shown. The
                // callback gets that slot's position, and SetPos then still moves the marker onto
                // it.
                if (nIndex == nTragetIndex)
                {
                    m_curState = RNU_STATE.STOP;

                    if (null != this.RunCallBack)
                    {
                        RunCallBack(m_lTranList[nIndex].localPosition);
                    }
                    Invoke("WhyICant", 2f);
                }

                SetPos();
            }
        }
    }

    private void SetPos()
    {
        BGITEM.localPosition = m_lTranList[nIndex].localPosition;
        fIndexTime = Time.time;
        nIndex++;
        if (nIndex >= Count)
        {
            nIndex = 0;
        }

        nSpeedIndex++;
    }

    /// <summary>
    /// The interval comes from the step count divided by Count - 1. Mathf.Lerp clamps this fraction
    /// to between 0 and 1. With the defaults and 12 slots, one step gives Lerp(1.0, 0.1, 0.09) / 2,
    /// about 0.46 seconds. Ten steps bring it to MaxSpeed.
    /// </summary>
    private void SetSpeed(bool isUp)
    {
        float fDelta = (float)nSpeedIndex / (float)(Count - 1);
        if (isUp)
        {
            fCurSpeed = Mathf.Lerp(MinSpeed, MaxSpeed, fDelta);
            fCurSpeed /= 2;
        }
        else
        {
            fCurSpeed = Mathf.Lerp(MaxSpeed, MinSpeed, fDelta);
            fCurSpeed /= 1.5f;
        }
    }
}
