/*
 * Defines one quality upgrade group for a set category. CopyFrom reads each child Item element
 * into a QualityUpVOItem, which holds the cost and success rate for one suit and target quality.
 * GetItem searches those items by suit ID and quality.
 */
using System.Collections.Generic;
using AldaRix.Common;
using Mellalia.Contract;
using ProtoBuf;

/// <summary>
/// 品质提升表VO
/// </summary>
public class QualityUpVO : TableVO
{
    /// <summary>
    /// 对应套装名称
    /// </summary>
    public string Title;

    /// <summary>
    /// Filled only by CopyFrom, which appends, so the items keep their XML order.
    /// </summary>
    public List<QualityUpVOItem> list = new List<QualityUpVOItem>();

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The group key comes from the Categoriy attribute.
        xml.ParseInt("Categoriy", ref ID);
        xml.ParseStr("Title", ref Title);
        List<Mellalia.Xml.XElement> elist = xml.ElementsList("Item");
        for (int i = 0; i < elist.Count; i++)
        {
            var xtmp = elist[i];
            QualityUpVOItem vo = new QualityUpVOItem();
            vo.CopyFrom(xtmp);
            this.list.Add(vo);
        }
    }

    /// <summary>
    /// Linear search through this group's items. The item ID holds the ShouShiSuitID attribute, so
    /// both that and QualityID must match. It returns null when no item matches.
    /// </summary>
    public QualityUpVOItem GetItem(int ShouShiSuitID, int QualityID)
    {
        for (int i = 0; i < list.Count; i++)
        {
            var tmp = list[i];
            if (tmp.ID == ShouShiSuitID && tmp.QualityID == QualityID)
            {
                return tmp;
            }
        }
        return null;
    }
}

/// <summary>
/// One upgrade step inside a QualityUpVO group. Its ID holds the suit ID from ShouShiSuitID rather
/// than a row key of its own.
/// </summary>
public class QualityUpVOItem : TableVO
{
    /// <summary>
    /// 提升的品质
    /// </summary>
    public int QualityID;
    /// <summary>
    /// 需要得物品ID
    /// </summary>
    public int NeedGoodsID;
    /// <summary>
    /// 物品数量
    /// </summary>
    public int GoodsNum;
    /// <summary>
    /// 铜钱
    /// </summary>
    public int Money;
    /// <summary>
    /// 精元数量
    /// </summary>
    public int JingYuan;
    /// <summary>
    /// 成功率(100%)
    /// </summary>
    public int Succeed;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ShouShiSuitID", ref ID);
        xml.ParseInt("QualityID", ref QualityID);
        xml.ParseInt("NeedGoodsID", ref NeedGoodsID);
        xml.ParseInt("GoodsNum", ref GoodsNum);
        xml.ParseInt("Money", ref Money);
        xml.ParseInt("JingYuan", ref JingYuan);
        xml.ParseInt("Succeed", ref Succeed);
    }
}
