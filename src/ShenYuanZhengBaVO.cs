using System;
using System.Collections.Generic;
using AldaRix.Common;

/// <summary>
/// A territory (LingDi) of the abyss contest, by ID: its map, level and pictures.
/// </summary>
public class ShenYuanZhengBaVO : TableVO
{
    public int MapCode;
    public int MapLevel;
    public string NameTextShow;
    public string BgTextureName;
    public string NameBgTextureName;
    public string NameTextureName;
    /// <summary>
    /// Where the territory sits on the contest map.
    /// </summary>
    public int UiX;
    public int UiY;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("MapCode", ref MapCode);
        xml.ParseInt("MapLevel", ref MapLevel);
        xml.ParseStr("NameTextShow", ref NameTextShow);
        xml.ParseStr("BgTextureName", ref BgTextureName);
        xml.ParseStr("NameBgTextureName", ref NameBgTextureName);
        xml.ParseStr("NameTextureName", ref NameTextureName);
        xml.ParseInt("UiX", ref UiX);
        xml.ParseInt("UiY", ref UiY);
    }

    public static ShenYuanZhengBaVO GetDataByID(int id)
    {
        return ConfigVO<ShenYuanZhengBaVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, ShenYuanZhengBaVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<ShenYuanZhengBaVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// The contest settings of the territory's map, null for an unknown territory.
    /// </summary>
    public static ZhengBaInfoVO GetZhengBaInfoVOByID(int id)
    {
        ShenYuanZhengBaVO vo = GetDataByID(id);
        return vo != null ? ConfigVO<ZhengBaInfoVO>.Instance.GetData(vo.MapCode) : null;
    }
}
