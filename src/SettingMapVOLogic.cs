/// <summary>
/// Reads a map's settings (SettingMapVO) by map code. With logMissing an unknown map is logged.
/// </summary>
public class SettingMapVOLogic
{
    private static SettingMapVO GetMap(int mapCode, bool logMissing)
    {
        SettingMapVO vo = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
        if (vo == null && logMissing)
        {
            MUDebug.LogError("SettingMapVO missing map " + mapCode);
        }
        return vo;
    }

    public static string GetMapNameByCode(int mapCode, bool logMissing = true)
    {
        SettingMapVO vo = GetMap(mapCode, logMissing);
        return vo != null && vo.Name != null ? vo.Name : string.Empty;
    }

    /// <summary>
    /// The picture (mini map and map bundle) of the map: its PicCode, else the map code itself.
    /// </summary>
    public static int GetMapPicCodeByCode(int mapCode)
    {
        SettingMapVO vo = GetMap(mapCode, true);
        return vo != null && vo.PicCode > 0 ? vo.PicCode : mapCode;
    }

    public static string GetMapMusicFileByCode(int mapCode, bool logMissing = true)
    {
        SettingMapVO vo = GetMap(mapCode, logMissing);
        return vo != null && vo.MusicFile != null ? vo.MusicFile : string.Empty;
    }

    /// <summary>
    /// The scale of the mini map, 1 for an unknown map.
    /// </summary>
    public static float GetMapBeiShuByCode(int mapCode)
    {
        SettingMapVO vo = GetMap(mapCode, true);
        return vo != null ? vo.BeiShu : 1;
    }
}
