/*
 * Holds shop item data keyed by int, with a cached list view of the same items, a shared
 * StringBuilder, and static lookups for the ColorfulShopTable and for whether the role holds
 * enough of a currency. Dispose empties and drops both collections.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AldaRix.Common;
using Server.Data;
using Server.Tools;
using AldaRix.GameEngine.Logic;

public class BinFenActiveShopData : IDisposable
{
	 public StringBuilder stringBuilder = new StringBuilder();
	 
	private DictionaryView<int, ShopItemData> allDatas;
	private List<ShopItemData> list;
	public static Dictionary<int, ColorfulShopTable> colorfulShopTable;
	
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
			this.allDatas = value;
		}
	}
	
	/// <summary>
	/// The list is built once from allDatas and then cached; entries added to AllDatas later, or a
	/// dictionary assigned through the setter, do not appear in it until Dispose clears it.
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
	
    public void Dispose()
    {
        if (this.allDatas != null)
        {
            this.allDatas.Clear();
            this.allDatas = null;
        }

        if (null != this.list)
        {
            this.list.Clear();
            this.list = null;
        }
    }
	
	
    public void StringClear()
    {
        if (this.stringBuilder != null && this.stringBuilder.Length > 0)
        {
            // Empties the builder in place, so the same instance is reused rather than replaced.
            stringBuilder.Remove(0, this.stringBuilder.Length);
        }

    }

    /// <summary>
    /// Returns true when the role's amount of that currency is at least moneyNum; for example 100
    /// held against 100 needed is true.
    /// </summary>
    public bool IsCanUseMoney(int moneyType, long moneyNum)
    {
        long num = Global.GetRoleOwnNumByMoneyType(moneyType);
        if (num >= moneyNum)
        {
			return true;
        }
		return false;
    }

	/// <summary>
	/// Returns null both when the table is not loaded and when the id is absent.
	/// </summary>
	public static ColorfulShopTable GetShopVO(int id)
    {
        if(colorfulShopTable == null || !colorfulShopTable.ContainsKey(id))
        {
            return null;
        }

        return colorfulShopTable[id];
    }
	
}
