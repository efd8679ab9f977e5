/*
 * Holds one row read from XML with TiGan, Type, XuanXiang and DaAn after the base fields, fetched
 * by ID through the ConfigVO cache.
 */
using System;

using Mellalia.Xml;


using UnityEngine;
/// <summary>
/// 驻魔题库VO
/// </summary>
public class ZMQuestionVO : TableVO
{
    public string TiGan;
    public int Type;
    public string XuanXiang;
    public string DaAn;
    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("TiGan", ref TiGan);
        xml.ParseInt("Type", ref Type);
        xml.ParseStr("XuanXiang", ref XuanXiang);
        xml.ParseStr("DaAn", ref DaAn);

    }

    public static ZMQuestionVO GetDataByID(int id)
    {
        return ConfigVO<ZMQuestionVO>.Instance.GetData(id);
    }

}
