/*
 * Holds one donation row read from XML, with ID read directly in CopyFrom instead of through
 * base.CopyFrom, and exposes all loaded rows as a list.
 */
using System;

using Mellalia.Xml;
using AldaRix.Common;
using AldaRix.GameEngine.Common;

using UnityEngine;
public class ZhanMengJuanXianVO : TableVO
{
    /// <summary>
    /// 捐献类型
    /// </summary>
    public string Type;
    /// <summary>
    /// 总次数
    /// </summary>
    public int Times;
    /// <summary>
    /// 图片
    /// </summary>
    public int Picture;
    /// <summary>
    /// 增加资金
    /// </summary>
    public int ZhanMengZiJin;
    /// <summary>
    /// 增加帮贡
    /// </summary>
    public int ZhanGong;
    /// <summary>
    /// 需要的绑金
    /// </summary>
    public int NeedBangJin;
    /// <summary>
    /// 需要的绑钻
    /// </summary>
    public int NeedBangZuan;
  
    public override void CopyFrom(XElement xml)
    {
        // ID is parsed here because this override does not call base.CopyFrom.
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Type", ref Type);
        xml.ParseInt("Times", ref Times);
        xml.ParseInt("Picture", ref Picture);
        xml.ParseInt("ZhanMengZiJin", ref ZhanMengZiJin);
        xml.ParseInt("ZhanGong", ref ZhanGong);
        xml.ParseInt("NeedBangJin", ref NeedBangJin);
        xml.ParseInt("NeedBangZuan", ref NeedBangZuan);
        
    }

    public static ListView<ZhanMengJuanXianVO> GetAllData()
    {
        // Builds a new list on each call, holding every cached row in the order the dictionary
        // enumerator yields them; an empty table gives an empty list.
        ListView<ZhanMengJuanXianVO> list = new ListView<ZhanMengJuanXianVO>();
        DictionaryView<int, ZhanMengJuanXianVO> dic = ConfigVO<ZhanMengJuanXianVO>.Instance.GetData();
        var iter = dic.GetEnumerator();
        while (iter.MoveNext())
        {
            var pair = iter.Current;
            list.Add(pair.Value);
        }
        return list;
    }
}
