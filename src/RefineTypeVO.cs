/*
 * Defines a refine-type configuration row that is read from XML attributes, and adds static
 * helpers that read the shared ConfigVO<RefineTypeVO> cache. One helper copies every row into a
 * list. The other scans the rows for a matching ID.
 */
using Mellalia.Contract;
using AldaRix.Common;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using System.Collections.Generic;

public class RefineTypeVO : TableVO
{
    public string Name;
    public int CostJinBi;
    public int RefineCost;
    public float SuccessRate;
    public int RefineLevel;
    public string DropID;
    public int ZuanShiCost;

    /// <summary>
    /// Reads ID and every refine column straight from attributes of the same names. Nothing else
    /// fills these fields.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("CostJinBi", ref CostJinBi);
        xml.ParseInt("RefineCost", ref RefineCost);
        xml.ParseInt("RefineLevel", ref RefineLevel);
        xml.ParseFloat("SuccessRate", ref SuccessRate);
        xml.ParseStr("DropID", ref DropID);
        xml.ParseInt("ZuanShiCost", ref ZuanShiCost);
    }

    /// <summary>
    /// Builds a new list in the dictionary's enumeration order, so callers can add to it or remove
    /// from it without changing the cached table. The row objects in it are still the cached
    /// instances.
    /// </summary>
    public static ListView<RefineTypeVO> GetAllData()
    {
        ListView<RefineTypeVO> refineTypeList = new ListView<RefineTypeVO>();
        DictionaryView<int, RefineTypeVO> dict = ConfigVO<RefineTypeVO>.Instance.GetData();
        var enumerator0 = dict.GetEnumerator();
        while (enumerator0.MoveNext())
        {
            KeyValuePair<int, RefineTypeVO> item = enumerator0.Current;
            refineTypeList.Add(item.Value);
        }

        return refineTypeList;
    }

    /// <summary>
    /// Walks every row and compares its ID field rather than the dictionary key. A lookup therefore
    /// costs a linear scan, and it returns null when no row has that ID.
    /// </summary>
    public static RefineTypeVO GetDataVoById(int id)
    {
        RefineTypeVO ret = null;
        DictionaryView<int, RefineTypeVO> dict = ConfigVO<RefineTypeVO>.Instance.GetData();
        var enumerator0 = dict.GetEnumerator();
        while (enumerator0.MoveNext())
        {
            KeyValuePair<int, RefineTypeVO> item = enumerator0.Current;

            if (item.Value.ID == id)
            {
                // This is the same object as item.Value. The loop stops at the first match, so a
                // duplicated ID yields whichever row comes first in enumeration order.
                ret = enumerator0.Current.Value;

                break;
            }
        }
        return ret;
    }
}
