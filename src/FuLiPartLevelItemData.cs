/*
 * Holds one entry of the level-reward list: its config id, the claim state, and the condition type
 * and value. The entry's config row comes from ConfigVO<FuLiLevelVO> by id. IsSatisfyCondition
 * checks the current role's level data against the condition. CompareTo orders entries for
 * display, putting gained rewards last and ordering the rest by state and then by configured
 * level.
 */
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FuLiPartLevelItemData : IComparable
{
    /// <summary>
    /// -1 means no id yet; GetStaticData treats -1 as "use the stored id".
    /// </summary>
    public int ID = -1;

    public int m_nEventID;

    private int TiaoJianValueInstance;

    private int mConditionValue;

    private int mConditionType;

    public string TiaoJian;

    private List<GoodsData> m_LstGoodsData = new List<GoodsData>();

    private FuLiPartLevelGainState m_GiftGainState = FuLiPartLevelGainState.CanNotGain;

    private string _GoodsList = string.Empty;

    /// <summary>
    /// With the default argument it reads the row for the stored ID. Any other argument overwrites
    /// ID first, so a later no-argument call returns that same row.
    /// </summary>
    public FuLiLevelVO GetStaticData(int id = -1)
    {
        if (id == -1)
        {
            id = ID;
        }
        else
        {
            ID = id;
        }
        return ConfigVO<FuLiLevelVO>.Instance.GetData(id);
    }

    public FuLiPartLevelGainState GiftGainState
    {
        get
        {
            return m_GiftGainState;
        }
        set
        {
            m_GiftGainState = value;
        }
    }

    public int TiaoJianValue
    {
        get
        {
            return mConditionValue;
        }
        set
        {
            mConditionValue = value;
        }
    }

    public int TiaoJianType
    {
        get
        {
            return mConditionType;
        }
        set
        {
            mConditionType = value;
        }
    }

    public string GoodsList
    {
        get
        {
            return _GoodsList;
        }
        set
        {
            _GoodsList = value;
        }
    }

    public void LoadGoodsList(string goodsList, int moJing, int bindMoney)
    {
    }

    private void LoadOtherJiangLiGoodsList(int moJing, int bindMoney)
    {
    }

    /// <summary>
    /// Returns the first goods entry whose GoodsID matches, and null for ids of zero or below or
    /// when nothing matches.
    /// </summary>
    public GoodsData GetGoodsDataByID(int nID)
    {
        if (0 < nID && m_LstGoodsData != null)
        {
            for (int i = 0; i < m_LstGoodsData.Count; i++)
            {
                if (nID == m_LstGoodsData[i].GoodsID)
                {
                    return m_LstGoodsData[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Type 0 compares the role level with TiaoJianValue. Type 1 uses ChangeLifeCount * 180 +
    /// Level, so 2 and 50 give 410, which satisfies a value of 400. Any other type is never
    /// satisfied.
    /// </summary>
    public bool IsSatisfyCondition()
    {
        if (TiaoJianType == 0)
        {
            return AldaRix.GameEngine.Logic.Global.Data.roleData.Level >= TiaoJianValue;
        }
        if (TiaoJianType == 1)
        {
            int unionLevel = AldaRix.GameEngine.Logic.Global.Data.roleData.ChangeLifeCount * 180 + AldaRix.GameEngine.Logic.Global.Data.roleData.Level;
            if (unionLevel >= TiaoJianValue)
            {
                return true;
            }
        }
        return false;
    }

    public void LoadGoodsList()
    {
    }

    /// <summary>
    /// For differing states, whichever entry is Gained sorts after the other, and other state pairs
    /// sort by ascending enum value. For equal states, entries sort by ascending configured level,
    /// and equal levels count as equal. The argument must be a FuLiPartLevelItemData.
    /// </summary>
    public int CompareTo(object obj)
    {
        FuLiPartLevelItemData fuLiPartLevelItemData = obj as FuLiPartLevelItemData;
        if (m_GiftGainState > fuLiPartLevelItemData.m_GiftGainState)
        {
            if (fuLiPartLevelItemData.m_GiftGainState == FuLiPartLevelGainState.Gained)
            {
                return -1;
            }
            return 1;
        }
        if (m_GiftGainState < fuLiPartLevelItemData.m_GiftGainState)
        {
            if (fuLiPartLevelItemData.m_GiftGainState == FuLiPartLevelGainState.Gained)
            {
                return -1;
            }
            if (m_GiftGainState == FuLiPartLevelGainState.Gained)
            {
                return 1;
            }
            return -1;
        }
        FuLiLevelVO thisLevelVO = GetStaticData();
        FuLiLevelVO otherLevelVO = fuLiPartLevelItemData.GetStaticData();
        if (thisLevelVO.level > otherLevelVO.level)
        {
            return 1;
        }
        if (thisLevelVO.level == otherLevelVO.level)
        {
            return 0;
        }
        return -1;
    }
}
