/*
 * Holds divination state: static tables, config and the player's detail data shared by all code,
 * plus per-instance fields for quality filters, awards and counters. The free-use checks compare
 * used counts in the detail data against limits in the config. Quality selection starts with
 * qualities 0 to 5 selected and changes one value at a time. Dispose clears the award list and the
 * selection.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class YSDivinationData : IDisposable
{
    public static Dictionary<int, DivineRewardWarehouseItem> divineRewardWarehouseItemTable;
    public static Dictionary<int, JackpotItem> jackpotItemTable;
    public static DivineDataCfg divineDataCfg;
    public static MyDivineDetailData myDivineDetailData;

    public int moveIndex;
    public int finIndex;
    public bool isLock;
    public List<GoodsData> awardList;
    public List<int> selectQuality;
    public bool isMustOrange;
    public int selectNum;//每次选择计数

    public static bool isUIInit=false;

    /// <summary>
    /// SellectAll adds without checking for duplicates, so it depends on the list being empty at
    /// this point.
    /// </summary>
    public YSDivinationData()
    {
        selectQuality = new List<int>();
        SellectAll();
    }
    
    /// <summary>
    /// 当天是否免费占卜
    /// </summary>
    /// <returns></returns>
    public bool IsFreeOnce()
    {
        // A missing config leaves the result false even when nothing has been used; missing detail
        // data counts as zero used. With FreeDivineOneNum 1, OneDivineNum 0 gives true and 1 gives
        // false.
        bool isFree = false;
        var alreadyCount = 0;//已经占卜的次数
        var freeCount = 0;//免费的次数
        if (myDivineDetailData != null && myDivineDetailData.myDivineData != null)
        {
            alreadyCount = myDivineDetailData.myDivineData.OneDivineNum;
        }
        if (divineDataCfg != null)
        {
            freeCount = divineDataCfg.FreeDivineOneNum;
            isFree = alreadyCount < freeCount;
        }

        return isFree;
    }

    /// <summary>
    /// 当天是否免费刷新
    /// </summary>
    /// <returns></returns>
    public bool IsFreeRefresh()
    {
        // Same rule as IsFreeOnce using the refresh counters; for example, FreeRefreshJackpotNum 2
        // with RefreshJackpotNum 2 gives false.
        bool isFree = false;
        var alreadyCount = 0;//已经刷新的次数
        var freeCount = 0;//免费的次数
        if (myDivineDetailData != null && myDivineDetailData.myDivineData != null)
        {
            alreadyCount = myDivineDetailData.myDivineData.RefreshJackpotNum;
        }
        if (divineDataCfg != null)
        {
            freeCount = divineDataCfg.FreeRefreshJackpotNum;
            isFree = alreadyCount < freeCount;
        }
        return isFree;
    }
    /// <summary>
    /// 首先清空
    /// </summary>
    public void ClearSelect()
    {
        if (selectQuality != null)
        {
            selectQuality.Clear();
        }
    }
    /// <summary>
    /// 默认全选
    /// </summary>
    public void SellectAll()
    {
        for (int i = 0; i < 6; i++)
        {
            selectQuality.Add(i);
        }
    }
    /// <summary>
    /// 选择品质
    /// </summary>
    public void SelectQuality(int quality, bool select)
    {
        // Creates the list again if Dispose has set it to null.
        if (selectQuality == null)
        {
            selectQuality = new List<int>();
        }
        // Keeps each quality at most once; selecting a value already present or deselecting an
        // absent one does nothing.
        if (selectQuality.Contains(quality))
        {
            if (!select)
                selectQuality.Remove(quality);
        }
        else
        {
            if (select)
                selectQuality.Add(quality);
        }
    }
    public void Dispose()
    {
        if (awardList != null)
        {
            awardList.Clear();
            awardList = null;
        }
        ClearSelect();
        // After this, SelectQuality creates a new list the next time it is called.
        selectQuality = null;
    }
}
