/*
 * Holds one row of the soul-stone set table: the member id string, property text, set name and
 * power, plus two structures derived from the member string at load time. CopyFrom reads the ID
 * through the base class and then splits SoulStoneGroup on commas into NeedSoulStonList and
 * NeedSoulStonDic. Static helpers read rows from ConfigVO<SoulStoneGroupPropertyVO> by ID, as a
 * full copy, as a count, or filtered to the sets that list a given id.
 */
using ProtoBuf;
using System.Collections.Generic;
using System;
using AldaRix.Common;

/// <summary>
/// 魂石套装表格
/// </summary>
public class SoulStoneGroupPropertyVO : TableVO
{
    /// <summary>
    /// 套装成员（英灵ID）
    /// </summary>
    public string SoulStoneGroup;

    /// <summary>
    /// 属性
    /// </summary>
    public string Property;

    /// <summary>
    /// 套装名称
    /// </summary>
    public string GroupName;

    /// <summary>
    /// 战力
    /// </summary>
    public int Power;

    /// <summary>
    /// 需要stone列表
    /// </summary>
    public List<int> NeedSoulStonList = new List<int>();

    /// <summary>
    /// 需要stone字典
    /// </summary>
    public Dictionary<int, int> NeedSoulStonDic = new Dictionary<int, int>();

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Reads ID through the base class before the set columns.
        base.CopyFrom(xml);

        xml.ParseStr("SoulStoneGroup", ref SoulStoneGroup);
        xml.ParseStr("Property", ref Property);
        xml.ParseStr("GroupName", ref GroupName);
        xml.ParseInt("Power", ref Power);

        // Example: "101,101,205" gives the list [101, 101, 205] in order and the dictionary {101:
        // 2, 205: 1}, counting occurrences of each id. Both collections are created with the
        // object, so they start empty for each new row.
        if (!string.IsNullOrEmpty(SoulStoneGroup))
        {
            string[] soulStones = SoulStoneGroup.Split(',');
            if (null != soulStones && soulStones.Length > 0)
            {
                for (int i = 0; i < soulStones.Length; i++)
                {
                    // int.Parse throws on any piece that is not an integer, including the empty
                    // piece left by a doubled or trailing comma, and the exception leaves
                    // CopyFrom.
                    int goodsId = int.Parse(soulStones[i]);
                    NeedSoulStonList.Add(goodsId);
                    if (!NeedSoulStonDic.ContainsKey(goodsId))
                    {
                        NeedSoulStonDic.Add(goodsId, 1);
                    }
                    else
                    {
                        NeedSoulStonDic[goodsId] = NeedSoulStonDic[goodsId] + 1;
                    }

                }
            }
        }

    }
    /// <summary>
    /// 根据ID获取表数据
    /// </summary>
    /// <param name="id">ID</param>
    /// <returns></returns>
    public static SoulStoneGroupPropertyVO GetDataByID(int id)
    {
        return ConfigVO<SoulStoneGroupPropertyVO>.Instance.GetData(id);
    }

    /// <summary>
    ///获取所有表数据的枚举类
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, SoulStoneGroupPropertyVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<SoulStoneGroupPropertyVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// Counts all loaded rows each time it is read.
    /// </summary>
    public static int TotalCount
    {
        get
        {
            return ConfigVO<SoulStoneGroupPropertyVO>.Instance.GetData().Count;
        }
    }

    public static ListView<SoulStoneGroupPropertyVO> GetActivate(int goodsId)
    {
        ListView<SoulStoneGroupPropertyVO> soulStoneGroupPropertyVOList = new ListView<SoulStoneGroupPropertyVO>();
        var en = ConfigVO<SoulStoneGroupPropertyVO>.Instance.GetData().GetEnumerator();
        while (en.MoveNext())
        {
            // Rows with a null or empty member string are skipped before parsing.
            if (string.IsNullOrEmpty(en.Current.Value.SoulStoneGroup))
            {
                continue;
            }
            // The string is split and parsed again here instead of reading NeedSoulStonList, so
            // the same int.Parse rule applies; a set listing goodsId twice is added to the result
            // twice.
            var allIdStr = en.Current.Value.SoulStoneGroup.Split(',');
            foreach (var idStr in allIdStr)
            {
                if (int.Parse(idStr) == goodsId)
                {
                    soulStoneGroupPropertyVOList.Add(en.Current.Value);
                }
            }
        }
        return soulStoneGroupPropertyVOList;
    }

    /// <summary>
    /// Returns a newly built list holding every loaded row.
    /// </summary>
    public static ListView<SoulStoneGroupPropertyVO> GetDataList()
    {
        ListView<SoulStoneGroupPropertyVO> propVOList = new ListView<SoulStoneGroupPropertyVO>();
        var enumrator = ConfigVO<SoulStoneGroupPropertyVO>.Instance.GetData().GetEnumerator();
        while (enumrator.MoveNext())
        {
            propVOList.Add(enumrator.Current.Value);
        }
        enumrator.Dispose();
        return propVOList;
    }
    
}
