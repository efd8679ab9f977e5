/*
 * Holds one configuration row loaded from XML attributes in CopyFrom. ChengHao and Name are run
 * through Localization, and the position is kept as raw text that VecLocation parses on every
 * read. A static MaxID records the highest ID loaded so far across all rows.
 */
using System;
using Mellalia.Xml;

using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Common;

public class YuanSuZhiLingWeiZhiVO : TableVO
{
    /// <summary>
    /// 种类
    /// </summary>
    public int Type;

    /// <summary>
    /// 原素ID
    /// </summary>
    public int YuanSu;

    /// <summary>
    /// 称号
    /// </summary>
    public string ChengHao;

    /// <summary>
    /// 名字
    /// </summary>
    public string Name;

    /// <summary>
    /// 大小
    /// </summary>
    public float  Scale;

    /// <summary>
    /// 位置
    /// </summary>
    public Vector3 VecLocation
    {
        get
        {
            try
            {
                // Location is expected as "x,y,z", so "1.5,0,-2" gives (1.5, 0, -2). A null
                // Location, fewer than three parts or a bad number is logged and yields
                // Vector3.zero.
                string[] strs = Location.Split(',');
                return new Vector3(float.Parse(strs[0]), float.Parse(strs[1]), float.Parse(strs[2]));
            }
            catch (Exception e)
            {
                MUDebug.LogError("VecScale Parse Error: " + e.StackTrace);
                return Vector3.zero;
            }
        }
    }

    /// <summary>
    /// 位置
    /// </summary>
    public string Location;


    /// <summary>
    /// 最大的ID是多少
    /// </summary>
    public static int MaxID = 0;

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Type", ref Type);
        xml.ParseInt("YuanSu", ref YuanSu);
        xml.ParseStr("ChengHao", ref ChengHao);
		// Stores the text returned by Localization in place of the value read from XML; Name is
		// handled the same way below.
		ChengHao = Localization.Get(ChengHao);

        xml.ParseStr("Name", ref Name);
		Name = Localization.Get(Name);

        xml.ParseFloat("Scale", ref Scale);
        xml.ParseStr("Location", ref Location);
        
        // MaxID only grows, keeping the largest ID seen by any row's CopyFrom; nothing in this
        // class resets it.
        MaxID = Math.Max(MaxID, ID);
    }

    public static YuanSuZhiLingWeiZhiVO GetDataByID(int id)
    {
        return ConfigVO<YuanSuZhiLingWeiZhiVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, YuanSuZhiLingWeiZhiVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<YuanSuZhiLingWeiZhiVO>.Instance.GetData().GetEnumerator();
    }
}
