/*
 * Maps one XML row to an ID, a goods ID string and a required amount, and lists every loaded row.
 * CopyFrom fills the fields, and GetAllData reads the rows back from the dictionary that the
 * ConfigVO singleton keeps.
 */
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.Common;

/// <summary>
/// 战盟资金表
/// </summary>
public partial class ZhanMengZiJinVO : TableVO
{
    public string GoodsID;

    public int NeedZiJin;


    /// <summary>
    /// 构建
    /// </summary>
    public ZhanMengZiJinVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseStr("GoodsID", ref this.GoodsID);
        xml.ParseInt("NeedZiJin", ref this.NeedZiJin);
    }

    /// <summary>
    /// Copies each stored row into a new list in enumeration order, so an empty table gives an
    /// empty list rather than null.
    /// </summary>
    public static ListView<ZhanMengZiJinVO> GetAllData()
    {
        ListView<ZhanMengZiJinVO> ret = new ListView<ZhanMengZiJinVO>();
        DictionaryView<int, ZhanMengZiJinVO>.Enumerator it = ConfigVO<ZhanMengZiJinVO>.Instance.GetData().GetEnumerator();
        while (it.MoveNext())
        {
            ret.Add(it.Current.Value);
        }
        return ret;

    }

};
