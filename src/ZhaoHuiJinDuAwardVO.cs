/*
 * Maps one progress-reward row from XML, holding a claim count, a goods ID string, a goods amount
 * and an icon name, onto the fields below. Both lookups read the table that ConfigVO keeps:
 * GetAllAwardData copies every row into a list, and GetAwardData finds a single row by its ID.
 */
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.Common;
using Server.Data;

/// <summary>
/// 召回进度表
/// </summary>
public partial class ZhaoHuiJinDuAwardVO : TableVO
{
    /// <summary>
    /// 打开领奖界面&可以领奖的次数
    /// </summary>
    public int Num;

    public string GoodsID;

    public int Goods;

    /// <summary>
    /// 领取按钮的图标
    /// </summary>
    public string KaiXiangIcon;

    /// <summary>
    /// 构建
    /// </summary>
    public ZhaoHuiJinDuAwardVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("Id", ref this.ID);//所属奖励ID
        xml.ParseInt("Num", ref this.Num);//奖励领取条件
        xml.ParseStr("GoodsId", ref this.GoodsID);//奖励道具ID
        xml.ParseInt("Goods", ref this.Goods);//道具数量
        xml.ParseStr("KaiXiangIcon", ref this.KaiXiangIcon);//领取图标
    }

    public static ListView<ZhaoHuiJinDuAwardVO> GetAllAwardData()
    {
        ListView<ZhaoHuiJinDuAwardVO> ret = new ListView<ZhaoHuiJinDuAwardVO>();
        DictionaryView<int, ZhaoHuiJinDuAwardVO> datas = ConfigVO<ZhaoHuiJinDuAwardVO>.Instance.GetData();
        DictionaryView<int, ZhaoHuiJinDuAwardVO>.Enumerator it = datas.GetEnumerator();
        while (it.MoveNext())
        {
            ret.Add(it.Current.Value);
        }
        return ret;
    }

    public static ZhaoHuiJinDuAwardVO GetAwardData(int Id)
    {
        // Scans the rows one by one and compares each row's own ID field instead of using a keyed
        // lookup. It returns the first match, or null when none matches, so its cost grows with
        // the size of the table.
        DictionaryView<int, ZhaoHuiJinDuAwardVO>.Enumerator data = ConfigVO<ZhaoHuiJinDuAwardVO>.Instance.GetData().GetEnumerator();

        while (data.MoveNext())
        {
            ZhaoHuiJinDuAwardVO ZhaoHuiJinDuAwardVO = data.Current.Value;
            if (ZhaoHuiJinDuAwardVO.ID == Id)
            {
                return ZhaoHuiJinDuAwardVO;
            }

        }
        return null;
    }
}
