/*
 * Defines one quality tier's attribute and smelting coefficients and whether it can be decomposed.
 * The static helpers look rows up by quality ID and list all loaded rows.
 */
using AldaRix.Common;
using UnityEngine;
using Mellalia.Contract;
using ProtoBuf;

/// <summary>
/// 品质提铸数据表VO
/// </summary>
public class QualityEffectVO : TableVO
{
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 分解
    /// </summary>
    public int Analyse;
    /// <summary>
    /// 属性提升系数
    /// </summary>
    public float ShuXingXiShu;
    /// <summary>
    ///  融炼提升系数
    /// </summary>
    public float RongLianXiShu;

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("Analyse", ref Analyse);
        xml.ParseFloat("ShuXingXiShu", ref ShuXingXiShu);
        xml.ParseFloat("RongLianXiShu", ref RongLianXiShu);
    }

    /// <summary>
    /// Negative IDs return false before any lookup. Otherwise the row is fetched through the
    /// dictionary indexer, and the result is true only when its Analyse field equals 1.
    /// </summary>
    public static bool CanAnaylyse(int qualityId)
    {
        if (qualityId < 0)
            return false;

        QualityEffectVO visitor = ConfigVO<QualityEffectVO>.Instance.GetData()[qualityId];

        if (visitor != null)
        {
            return visitor.Analyse == 1;
        }

        return false;
    }

    /// <summary>
    /// Copies every loaded row into a new list in enumeration order.
    /// </summary>
    public static ListView<QualityEffectVO> GetAllData()
    {
        ListView<QualityEffectVO> list = new ListView<QualityEffectVO>();
        DictionaryView<int, QualityEffectVO> configData = ConfigVO<QualityEffectVO>.Instance.GetData();
        var it = configData.GetEnumerator();
        while (it.MoveNext())
        {
            var kv = it.Current;
            list.Add(kv.Value);
        }
        return list;
    }

    /// <summary>
    /// Scans for the row with the given ID. When none matches, it returns a new QualityEffectVO
    /// with default field values rather than null, so callers always get an object.
    /// </summary>
    public static QualityEffectVO GetData(int Id)
    {
        QualityEffectVO value = new QualityEffectVO();

        DictionaryView<int, QualityEffectVO> configData = ConfigVO<QualityEffectVO>.Instance.GetData();
        var it = configData.GetEnumerator();
        while (it.MoveNext())
        {
            var kv = it.Current;
            if (Id == kv.Value.ID)
            {
                value = kv.Value;
                break;
            }
        }
        return value;
    }
}
