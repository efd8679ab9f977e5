/*
 * Holds one first-recharge welfare entry's values (ID, cost, state, index, cumulative amount) and
 * resolves its config record. GetStaticVO reads only the record stored under key 0 of the
 * FuLiLeiJiChongZhiVO config and looks the item up by ID inside its AllItemVO map. It returns null
 * when that record, its map or the ID is absent.
 */
using UnityEngine;
using System;
using AldaRix.UIEngine;

/// <summary>
/// 福利-首冲
/// </summary>
public class FuLiGiftShouChongItemData
{
    public int ID;
    private int mCost;
    private int FirstRechare;
    private int mIndex;
    private int mStateNum;
    private int leijiJingLing;

    /// <summary>
    /// 达成状态
    /// </summary>
    public int StateNum
    {
        get
        {
            return mStateNum;
        }
        set
        {
            mStateNum = value;
        }
    }

    /// <summary>
    /// 位置索引
    /// </summary>
    public int Index
    {
        get
        {
            return mIndex;
        }

        private set
        {
            mIndex = value;
        }
    }

    #region GetMethod

    /// <summary>
    /// 消耗元宝数，小于0表示没有消耗元宝数的要求
    /// </summary>
    public int CostMoney
    {
        get
        {
            return mCost;
        }

        set
        {
            mCost = value;
        }
    }

    /// <summary>
    /// 累计精灵数（充值）
    /// </summary>
    public int LeijiJingLing
    {
        get
        {
            return leijiJingLing;
        }

        set
        {
            leijiJingLing = value;
        }
    }
    #endregion

    #region VO方法

    #region 获取各类型静态数据VO

    /// <summary>
    /// Passing 0 keeps the current ID. Any other id overwrites ID before the lookup, so the call
    /// also changes this object's state.
    /// </summary>
    public FuLiLeiJiChongZhiChildVO GetStaticVO(int id = 0)
    {
        if (id != 0)
        {
            ID = id;
        }
        FuLiLeiJiChongZhiVO LeiJiVo = ConfigVO<FuLiLeiJiChongZhiVO>.Instance.GetData(0);//配置文件下第一个元素为福利
        if (LeiJiVo != null && LeiJiVo.AllItemVO != null)
        {
            if (LeiJiVo.AllItemVO.ContainsKey(ID))
            {
                return LeiJiVo.AllItemVO[ID];
            }
        }
        return null;
    }
    #endregion

    #endregion
}
