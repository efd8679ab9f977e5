/// <summary>
/// Numbered kinds from one to nine: one MeiRi entry and eight NewZone entries.
/// </summary>
public enum ChongZhiDaLiMeiRi
{
    Meiri_ShouCong = 1,
    NewZoneLevel = 2,
    NewZoneBoss = 3,
    NewZoneFanli = 4,
    NewZoneZhanLi = 5,
    NewZoneChongZhi = 6,
    NewZoneXiaoFei = 7,
    NewZoneShaChang = 8,
    NewZoneBossOpen = 9,
}
