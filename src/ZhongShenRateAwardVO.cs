/*
 * Holds one weight row, a Rate and a linked reward ID, read from XML after TableVO's base parsing,
 * and reports the largest key in the loaded table.
 */
using System;
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;

/// <summary>
/// 中身活动的概率表
/// </summary>
public partial class ZhongShenRateAwardVO : TableVO
{
    /// <summary>
    /// 对应奖励的权重
    /// </summary>
    public int Rate;

    /// <summary>
    /// 对应的奖励表ID
    /// </summary>
    public int Award;


    /// <summary>
    /// 构建
    /// </summary>
    public ZhongShenRateAwardVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Rate", ref this.Rate);
        xml.ParseInt("Award", ref this.Award);
    }

    /// <summary>
    /// 获取中身奖励列表最大的 Index
    /// </summary>
    public static int GetMaxIndex()
    {
        // Starts at 0 and keeps the largest key seen, so an empty or missing table gives 0 and
        // keys 3, 9 and 5 give 9. Keys below 1 never raise the result.
        int idx = 0;
        DictionaryView<int, ZhongShenRateAwardVO> dic = ConfigVO<ZhongShenRateAwardVO>.Instance.GetData();
        if (dic != null)
        {
            using (var data = dic.GetEnumerator())
            {
                while (data.MoveNext())
                {
                    int key = data.Current.Key;
                    if (key > idx)
                        idx = key;
                }
            }
        }
        return idx;
    }
};
