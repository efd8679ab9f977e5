/*
 * A table row filled from an XML element. The base class reads its own fields first, then each
 * named attribute goes into the field of the same name. The two bind counts are parsed as ints,
 * and everything else is kept as text.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A recharge item of a platform's recharge list, keyed by ID (its amount).
/// </summary>
public class MUChongZhiItemVO : TableVO
{
    public string RMB;
    public string ZuanShi;
    public int FirstBindZuanShi;
    public int NormalBindZuanShiFanLi;
    public string Icon;
    public string show;
    public string jiage;
    public string productId;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("RMB", ref RMB);
        xml.ParseStr("ZuanShi", ref ZuanShi);
        xml.ParseInt("FirstBindZuanShi", ref FirstBindZuanShi);
        xml.ParseInt("NormalBindZuanShiFanLi", ref NormalBindZuanShiFanLi);
        xml.ParseStr("Icon", ref Icon);
        xml.ParseStr("show", ref show);
        xml.ParseStr("jiage", ref jiage);
        xml.ParseStr("productId", ref productId);
    }
}
