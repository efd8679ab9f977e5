using System;
using System.Collections.Generic;

/// <summary>
/// A map row of Config/Settings.Xml.
/// </summary>
public class SettingMapVO : TableVO
{
    public string Name;
    public int Level;
    public int MinVIPLevel;
    public int MapType;
    public int UiType;
    public int GuaJiType;
    public int MoveType;
    public int MapFlags;
    public int RealiveType;
    public int ForgetCollect;
    public int TeamPickType;
    public int ShiJieChuanSong;
    public string Goods;
    public int PicCode;
    public string MusicFile;
    public float BeiShu = 1;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("Level", ref Level);
        xml.ParseInt("MinVIPLevel", ref MinVIPLevel);
        xml.ParseInt("MapType", ref MapType);
        xml.ParseInt("UiType", ref UiType);
        xml.ParseInt("GuaJiType", ref GuaJiType);
        xml.ParseInt("MoveType", ref MoveType);
        xml.ParseInt("MapFlags", ref MapFlags);
        xml.ParseInt("RealiveType", ref RealiveType);
        xml.ParseInt("ForgetCollect", ref ForgetCollect);
        xml.ParseInt("TeamPickType", ref TeamPickType);
        xml.ParseInt("ShiJieChuanSong", ref ShiJieChuanSong);
        xml.ParseStr("Goods", ref Goods);
        xml.ParseInt("PicCode", ref PicCode);
        xml.ParseStr("MusicFile", ref MusicFile);
        xml.ParseFloat("BeiShu", ref BeiShu);
    }

    /// <summary>
    /// Bit 6 of MapFlags set forbids fighting on a mount.
    /// </summary>
    public bool CanMountBattle()
    {
        return (MapFlags & 1 << 6) == 0;
    }

    /// <summary>
    /// The VIP level the map asks for, 0 for an unknown map; false for an unknown map.
    /// </summary>
    public static bool GetMapMinVIPLevel(int mapCode, out int vipLevel)
    {
        SettingMapVO vo = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
        vipLevel = vo != null ? vo.MinVIPLevel : 0;
        return vo != null;
    }
}
