/*
 * A scene component for trying the wheel from the inspector. At Start it wraps each child's
 * GoodsIcon as a LuckyWheelItem. Ticking start builds an item list without the indices in
 * ExceptList, then draws and starts one spin, and Update advances the wheel every frame.
 */
using System.Collections.Generic;
using AldaRix.Common;
using UnityEngine;

public class TestLuckyWheel : MonoBehaviour
{
    public bool start;
    public int startIdx;

    private LuckyWheel mLuckyWheel;
    private ListView<LuckyWheelItem> mItems = new ListView<LuckyWheelItem>();
    
    public List<int> ExceptList = new List<int>();

    public float speed = 10;
    public float acc = 10;
    public float accTime = 3;
    public float decTime = 3;
    public int endIdx = 5;

    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            LuckyWheelItem item = new LuckyWheelItem(transform.GetChild(i).GetComponent<GoodsIcon>());
            mItems.Add(item);
        }
    }

    void Update()
    {
        if (mLuckyWheel != null)mLuckyWheel.Update(Time.deltaTime);
        if (start)
        {
            start = false;
            Draw();
        }
    }

    private void Draw()
    {
        ListView<IDrawRewardItem> itemList = new ListView<IDrawRewardItem>();
        for (int i = 0; i < mItems.Count; i++)
        {
            // Skipped children are left out of the list, so startIdx and endIdx refer to positions
            // in the filtered list, not to child indices.
            if (ExceptList.Contains(i)) continue;

            itemList.Add(mItems[i]);
        }

        if (mLuckyWheel == null)
        {
            mLuckyWheel = new LuckyWheel();
        }
        // The same wheel is reused across spins and given the current filtered list each time.
        mLuckyWheel.InitData(itemList);
        mLuckyWheel.Draw(speed, acc, accTime, decTime, startIdx, endIdx);
        mLuckyWheel.Start();
    }
}
