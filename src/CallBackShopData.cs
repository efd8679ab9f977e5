/*
 * Holds the state of one shop window. It keeps a map from shop entry id to ShopItemData, a list of
 * the map's values, a reusable StringBuilder and a background image path. The static fields hold
 * the entry table and the activity start and end times, and every instance shares them. The list
 * is built once, on the first read, and it is not rebuilt when entries are added later. Dispose
 * empties and drops both collections and resets bgStr.
 */
using System.Collections.Generic;
using System.Text;
using Server;
using UnityEngine;
using Server.Data;
using System;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

public class CallBackShopData : IDisposable
{
    private DictionaryView<int, ShopItemData> allDatas = null;

    private List<ShopItemData> list = null;

    public StringBuilder stringBuilder = new StringBuilder();

    public string bgStr = string.Empty;

    public DictionaryView<int, ShopItemData> AllDatas
    {
        get
        {
            if (allDatas == null)
            {
                allDatas = new DictionaryView<int, ShopItemData>();
            }

            return allDatas;
        }
        set
        {
            allDatas = value;
        }
    }

    /// <summary>
    /// The list order follows the map's enumeration order at the moment of the first read. The UI
    /// pairs list index with grid child index, so this property should be read only after all
    /// entries have been added to AllDatas.
    /// </summary>
    public List<ShopItemData> AllDatasList
    {
        get
        {
            if (allDatas == null)
            {
                allDatas = new DictionaryView<int, ShopItemData>();
            }

            if (list == null)
            {
                list = new List<ShopItemData>();
                DictionaryView<int, ShopItemData>.Enumerator enumerator = allDatas.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    list.Add(enumerator.Current.Value);
                }
                enumerator.Dispose();
            }

            return list;
        }
    }

    public static Dictionary<int, ShopItem> colorfulShopTable;

    public static long StartTime;

    public static long EndTime;

    public void Dispose()
    {
        if (allDatas != null)
        {
            allDatas.Clear();
            allDatas = null;
        }

        if (list != null)
        {
            list.Clear();
            list = null;
        }

        bgStr = string.Empty;
    }

    public void StringClear()
    {
        if (stringBuilder != null && stringBuilder.Length > 0)
        {
            // Empties the builder in place so the same instance can be reused for the next string.
            stringBuilder.Remove(0, stringBuilder.Length);
        }
    }

    public bool IsCanUseMoney(int moneyType, long moneyNum)
    {
        // An owned amount equal to moneyNum counts as affordable; for example, owning 100 with a
        // price of 100 returns true.
        long ownValue = Global.GetRoleOwnNumByMoneyType(moneyType);
        return ownValue >= moneyNum;
    }

    /// <summary>
    /// 根据活动id拿活动表
    /// </summary>
    public static ShopItem GetShopVO(int id)
    {
        // Returns null when the table has not been set or has no entry for id.
        if (colorfulShopTable == null || !colorfulShopTable.ContainsKey(id))
        {
            return null;
        }

        return colorfulShopTable[id];
    }
}
