/*
 * Data types for the investment welfare page. FuLiGiftTouZiItemData holds an item ID and award
 * state, resolves its config record by ID, orders by ID and offers a bit-extraction helper.
 * FuLiGiftTouZiData groups a type, buy state, reward value, item list, price, tip and claim flag,
 * with -1 marking an unset price or claim. FuLiTouZiType names the type values 0 to 2.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;

///<summary>
///福利——投资ITEM
///</summary>
public class FuLiGiftTouZiItemData : IComparable<FuLiGiftTouZiItemData>
{

    public int ID;

    public int awardState = 2;

    #region VO数据
    /// <summary>
    /// Only a positive id replaces ID. Zero or a negative value keeps the stored one and looks it
    /// up instead.
    /// </summary>
    public FuLiTouZiChildVO GetStaticData(int id = 0)
    {
        if (id > 0)
        {
            this.ID = id;
        }
        DictionaryView<int, FuLiTouZiChildVO> data = ConfigVO<FuLiTouZiChildVO>.Instance.GetData();
        if (data.ContainsKey(this.ID))
        {
            return data[this.ID];
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Returns bit number mask of resource as 0 or 1. For example, resource 6 (binary 110) with
    /// mask 1 gives (6 &gt;&gt; 1) &amp; 1 = 3 &amp; 1 = 1.
    /// </summary>
    public static int GetIntSomeBit(int resource, int mask)
    {
        return (resource >> mask) & 0x01;
    }

    #region IComparable 接口实现
    /// <summary>
    /// Returns 0 for the same instance; otherwise orders items by ID, with null sorting first.
    /// </summary>
    public int CompareTo(FuLiGiftTouZiItemData other)
    {
        if (this == other)
        {
            return 0;
        }
        if (other == null)
        {
            return 1;
        }
        return this.ID.CompareTo(other.ID);
    }
    #endregion

}

///<summary>
///福利——投资数据
///</summary>
public class FuLiGiftTouZiData
{
    public int touType;

    public int buyState;

    public int rewardValue;

    public List<KeyValuePair<int, FuLiGiftTouZiItemData>> childList;

    public int price = -1;

    public string tip = string.Empty;

    public int hasGet = -1;
}

///<summary>
///福利——投资类型
///</summary>
public class FuLiTouZiType
{

    public const int None = 0;

    public const int Level = 1;

    public const int OpenServer = 2;
}
