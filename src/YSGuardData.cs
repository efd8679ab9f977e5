/*
 * Tracks the element guard panel's state and computes a combined forge level. The box data object
 * is created in the constructor and is the main store for the current guard and stone indices. The
 * private fields hold the last value set, which the index properties return once Dispose has
 * released and nulled the box data. GetYSGuardLevel is static and reads only goods lists from bags
 * 1008 and 1009 and the role data, not instance state.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Server.Data;

using AldaRix.GameEngine.Logic;

public class YSGuardData : IDisposable
{
    public YSGuardBoxData ysGuardBoxData;

    public int RECOVERY_GRID_EVERYLINE = 5;
    public int openGuard = 5;

    public GoodsData selectData;

    private int curGuardIndex;
    private int curStoneIndex;

    public YSGuardData()
    {
        if (null == ysGuardBoxData)
        {
            ysGuardBoxData = new YSGuardBoxData();
        }
    }

    /// <summary>
    /// The getter prefers the box data value. The setter writes both the local field and the box
    /// data, so the local copy keeps the last value set.
    /// </summary>
    public int CurGuardIndex
    {
        get
        {
            if (null != ysGuardBoxData)
                return ysGuardBoxData.curGuardIndex;

            return curGuardIndex;
        }
        set
        {
            curGuardIndex = value;
            if (null != ysGuardBoxData)
                ysGuardBoxData.curGuardIndex = curGuardIndex;
        }
    }

    public int CurStoneIndex
    {
        get
        {
            if (null != ysGuardBoxData)
                return ysGuardBoxData.curStoneIndex;
            return curStoneIndex;
        }
        set
        {
            curStoneIndex = value;
            if (null != ysGuardBoxData)
                ysGuardBoxData.curStoneIndex = curStoneIndex;
        }
    }

    /// <summary>
    /// After this, both index properties fall back to the private fields.
    /// </summary>
    public void Dispose()
    {
        if (null != ysGuardBoxData)
        {
            ysGuardBoxData.Dispose();
            ysGuardBoxData = null;
        }

        selectData = null;
    }

    /// <summary>
    /// Adds the forge level of the equipped guard in bag 1008 to every item's forge level in bag
    /// 1009. For example, a guard at 3 plus items at 2 and 4 gives 9. A missing guard or a null
    /// list adds 0.
    /// </summary>
    public static int GetYSGuardLevel()
    {
        int forgeLevel = 0;
        int guardIndex = -1;
        {
            List<GoodsData> goodsDataList = GoodsManager.GetGoodsDataListByBagID(1008);
            if (null != goodsDataList)
            {
                for (int i = 0; i < goodsDataList.Count; i++)
                {
                    GoodsData good = goodsDataList[i];
                    if (null == good)
                    {
                        continue;
                    }
                    // Breaks on the first match, so a duplicate of the same goods ID is not
                    // counted.
                    if (good.GoodsID == Global.Data.roleData.ElementGuardGoodsId)
                    {
                        forgeLevel = good.Forge_level;
                        guardIndex = good.BagIndex;
                        break;
                    }
                }
            }
        }

        {
            List<GoodsData> goodsDataList = GoodsManager.GetGoodsDataListByBagID(1009);
            if (null != goodsDataList)
            {
                for (int i = 0; i < goodsDataList.Count; i++)
                {
                    GoodsData good = goodsDataList[i];
                    if (null == good)
                    {
                        continue;
                    }
                    forgeLevel += good.Forge_level;
                }
            }
        }

        return forgeLevel;
    }
}
