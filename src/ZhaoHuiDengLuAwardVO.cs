/*
 * Reads one reward row from XML, exposes its reward string parsed into goods data, and lists all
 * loaded rows in enumeration order.
 */
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.Common;
using Server.Data;

/// <summary>
/// 登录召回日活动表
/// </summary>
public partial class ZhaoHuiDengLuAwardVO : TableVO
{
    public int Num;

    public int Time;

    /// <summary>
    /// 奖励
    /// </summary>
    public string GoodsId;

    /// <summary>
    /// 构建
    /// </summary>
    public ZhaoHuiDengLuAwardVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("Id", ref this.ID);
        // The value under the "Time" attribute is stored in the Num field.
        xml.ParseInt("Time", ref this.Num);
        xml.ParseStr("GoodsId", ref this.GoodsId);
    }

    /// <summary>
    /// Parses GoodsId again on every read through GoodsManager.Parse with false as the second
    /// argument, so a caller that reads it several times pays for each parse.
    /// </summary>
    public GoodsData currentGiftGoodData
    {
        get { return GoodsManager.Parse(GoodsId, false); }
    }

    public static ListView<ZhaoHuiDengLuAwardVO> GetAllAwardData()
    {
        ListView<ZhaoHuiDengLuAwardVO> ret = new ListView<ZhaoHuiDengLuAwardVO>();
        DictionaryView<int, ZhaoHuiDengLuAwardVO> datas = ConfigVO<ZhaoHuiDengLuAwardVO>.Instance.GetData();
        DictionaryView<int, ZhaoHuiDengLuAwardVO>.Enumerator it = datas.GetEnumerator();
        while (it.MoveNext())
        {
            ret.Add(it.Current.Value);
        }
        return ret;
    }

}
