/*
 * Holds one XML-loaded row pairing a Rank with a GoodsID string. It offers a lookup by ID and a
 * full list, both built by walking the shared ConfigVO<KingOfChongZhiVO> table.
 */
using UnityEngine;
using Server;
using System.Collections.Generic;


public class KingOfChongZhiVO : TableVO
{
	public int Rank;
	
	public string GoodsID;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		// ID is read here directly, since base.CopyFrom is not called.
		xml.ParseInt("ID", ref this.ID);
		xml.ParseInt("Rank", ref this.Rank);
		xml.ParseStr("GoodsID", ref this.GoodsID);
	}
	
	/// <summary>
	/// Compares each row's ID field rather than the dictionary key, and returns the first match or
	/// null after a full scan.
	/// </summary>
	public static KingOfChongZhiVO GetKingOfChongZhiVO(int id)
    {
        KingOfChongZhiVO vo = null;
        AldaRix.Common.DictionaryView<int, KingOfChongZhiVO>.Enumerator enumrator = ConfigVO<KingOfChongZhiVO>.Instance.GetData().GetEnumerator();
        while (enumrator.MoveNext())
        {
            KeyValuePair<int, KingOfChongZhiVO> item = enumrator.Current;
            if (item.Value.ID == id)
            {
                vo = enumrator.Current.Value;
                break;
            }
        }
        return vo;
    }
	
	/// <summary>
	/// Returns a new list on each call, in the dictionary's enumeration order, so callers may
	/// change it freely.
	/// </summary>
	public static AldaRix.Common.ListView<KingOfChongZhiVO> GetAllData()
    {
        AldaRix.Common.ListView<KingOfChongZhiVO> list = new AldaRix.Common.ListView<KingOfChongZhiVO>();
        AldaRix.Common.DictionaryView<int, KingOfChongZhiVO> view = ConfigVO<KingOfChongZhiVO>.Instance.GetData();
        AldaRix.Common.DictionaryView<int, KingOfChongZhiVO>.Enumerator enumrator = view.GetEnumerator();
        while (enumrator.MoveNext())
        {
            KeyValuePair<int, KingOfChongZhiVO> item = enumrator.Current;
            list.Add(item.Value);
        }
        return list;
    }
}
