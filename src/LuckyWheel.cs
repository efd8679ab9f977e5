/*
 * Animates a highlight that runs around a ring of reward items, where each item covers 10 units of
 * distance. Draw plans three phases (constant acceleration, constant top speed, then linear
 * slowing to zero) and sets their end times. Update adds speed times frame time to the distance
 * and maps the distance to an item, which it highlights. After the slowing phase it pins the
 * highlight to endIdx for the display time and then calls OnFinished. The calls go in the order
 * InitData, Draw, Start, then Update each frame.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using Server.Data;
using UnityEngine;

public class LuckyWheel : IDrawReward
{
    private readonly int ITEM_WEIGHT = 10;

    public Action<IDrawRewardItem> OnFinished;

    private ListView<IDrawRewardItem> m_awardItems;

    private float mInitSpeed;
    private float mAccTime;
    private float mDec;
    private float mAcc;

    private int mEndIdx;

    private float mTime;
    private float mSpeed;
    private bool mStart;
    private int totalWeight;
    private float maxSpeed;
    private int maxDistance;
    private float distance;
    private float uniformTime;
    private float mDecTime;
    private bool _displayTime;
    private float mdisplayTime = 0.5f;

    private int _curSelectIdx = -1;
    /// <summary>
    /// The setter calls SelectThis only when the index changes, so items are not re-flagged on
    /// every frame.
    /// </summary>
    private int CurSelectIdx
    {
        get { return _curSelectIdx; }
        set
        {
            if (_curSelectIdx == value) return;

            _curSelectIdx = value;
            SelectThis(value);
        }
    }

    public void InitData(ListView<IDrawRewardItem> awardItems)
    {
        m_awardItems = awardItems;

        // For example, 8 items give a total of 80. The list must not be empty, because
        // GetIdxByWeight takes the distance modulo this total.
        totalWeight = m_awardItems.Count*ITEM_WEIGHT;
    }

    public void Draw(float initSpeed, float acc, float accTime, float decTime, int startIdx, int endIdx, float displayTime = 0.5f)
    {
        mInitSpeed = initSpeed; 
        mAcc = acc;
        mAccTime = accTime;
        int resultStartWeight = startIdx*ITEM_WEIGHT;

        maxSpeed = initSpeed + acc*accTime;
        // The distance starts at the start item's offset, so the first highlight is startIdx.
        distance = resultStartWeight;

        // The deceleration is chosen so speed falls from top speed to zero over exactly decTime.
        // For example, initSpeed 10, acc 10 and accTime 3 give a top speed of 40, and decTime 3
        // gives a deceleration of about 13.33.
        mDec = (initSpeed + mAcc*accTime)/decTime;

        //计算加速滚轮距离
        int accDistance = Mathf.FloorToInt(initSpeed*accTime + acc*accTime*accTime/2f);
        // This equals top speed times decTime over 2; with the numbers above it is 40*3/2 = 60,
        // and the acceleration distance is 10*3 + 10*9/2 = 75.
        int decDistance = Mathf.FloorToInt(mDec*decTime*decTime/2f);
        // Pads travel to at least one full lap plus the remainder to a lap boundary, then adds
        // the slots from startIdx to endIdx; e.g. 8 items (80), acc 75, dec 60, startIdx 0, endIdx 5: 80+80-60+50 = 150.
        int uniformDistance = totalWeight + totalWeight - ((accDistance + decDistance)%totalWeight) + (endIdx - startIdx)*ITEM_WEIGHT;

        //滚轮匀速运动时间
        uniformTime = (uniformDistance)/maxSpeed + accTime;
        // These are elapsed-time marks, not durations. With the numbers above and a uniform
        // distance of 150, uniform speed ends at 150/40 + 3 = 6.75, slowing ends at 9.75, and
        // display ends at 10.25 with the default 0.5.
        mDecTime = uniformTime + decTime;
        mdisplayTime = mDecTime + displayTime;
        mEndIdx = endIdx;
        // Reset clears the run state and all highlights, so the wheel stays still until Start is
        // called.
        Reset();
    }

    public void Start()
    {
        mStart = true;
    }

    public void Reset()
    {
        mSpeed = mInitSpeed;
        mTime = 0;
        mStart = false;
        _displayTime = false;

        for (int i = 0; i < m_awardItems.Count; i++)
        {
            m_awardItems[i].SetSelectState(false, true);
        }
    }

    private void SelectThis(int idx)
    {
        for (int i = 0; i < m_awardItems.Count; i++)
        {
            m_awardItems[i].SetSelectState(i == idx, false);
        }
    }

    public void Update(float deltaTime)
    {
        if (!mStart)
        {
            return;
        }

        mTime += deltaTime;
        // Each phase is chosen by total elapsed time; for example, a frame at 7.0 s with the
        // numbers above falls in the slowing phase.
        if (mTime < mAccTime)
        {
            mSpeed += mAcc*deltaTime;
            distance += mSpeed*deltaTime;
        }
        else if (mTime < uniformTime)
        {
            distance += maxSpeed*deltaTime;
        }
        else if (mTime < mDecTime)
        {
            mSpeed -= mDec*deltaTime;
            distance += mSpeed*deltaTime;
        }
        else if (mTime < mdisplayTime)
        {
            _displayTime = true;
        }
        else
        {
            // Clearing mStart makes later Update calls return at once, so OnFinished fires a
            // single time per run.
            mStart = false;
            if (OnFinished != null) OnFinished(m_awardItems[mEndIdx]);
        }

        if (mStart && !_displayTime)
        {
            // For example, a distance of 163.4 rounds to 163, which is 3 modulo 80, and 3 divided
            // by 10 gives item 0.
            int idx = GetIdxByWeight(Mathf.RoundToInt(distance));
            CurSelectIdx = idx;
        }
        else
        {
            CurSelectIdx = mEndIdx;
        }
    }

    /// <summary>
    /// 根据总权重返回当前所在位置的物品
    /// </summary>
    private int GetIdxByWeight(int weight)
    {
        int offset = weight%totalWeight;
        return offset/ITEM_WEIGHT;
    }

    public void Destroy()
    {
        m_awardItems.Clear();
        m_awardItems = null;
    }
}


public class LuckyWheelItem : IDrawRewardItem
{
    private Transform mTrans;
    private UISprite selectSprite;
    private GoodsIcon mGoodsIcon;
    private List<GoodsData> mRewardList;

    public LuckyWheelItem(GoodsIcon gi)
    {
        mTrans = gi.transform;
        selectSprite = gi.SelectSprite;
        mGoodsIcon = gi;
        Reset();
    }

    public void SetActive(bool active)
    {
        mTrans.gameObject.SetActive(active);
    }

    public void SetAward(List<GoodsData> awardList)
    {
        mRewardList = awardList;
        // awardList must have at least one entry; only its first goods is shown on the icon.
        mGoodsIcon.goodsData = awardList[0];
    }

    public void Reset()
    {
        mGoodsIcon.SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.Kuang);
        SetSelectState(false, true);
    }

    /// <summary>
    /// The instance flag is not used; only the select sprite's visibility changes.
    /// </summary>
    public void SetSelectState(bool state, bool instance)
    {
        selectSprite.gameObject.SetActive(state);
    }

    public void Destroy()
    {
        GameObject.Destroy(selectSprite.GetComponent<UITweener>());
    }

    public void SetRewardDone()
    {
        // Switches the icon to its check-mark select style and keeps the selection shown.
        GoodsIcon icon = mTrans.GetComponent<GoodsIcon>();
        icon.SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.DuiGou);
        SetSelectState(true, true);
    }

    public GoodsIcon GetGoodsIcon()
    {
        return mGoodsIcon;
    }

    public List<GoodsData> GetRewardList()
    {
        return mRewardList;
    }
}
