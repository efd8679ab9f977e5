/// <summary>
/// Merged-server activity types as the server's merge messages carry them (81 login gift, 82 total
/// login, 83 total charge, 84 total cost, 88 ranking contest).
/// </summary>
public enum HeFuHuoDongType
{
    HFHDT_DayRecharge = 80,
    HFHDT_DengLuLiBao = 81,
    EMergeLoginActProp = 82,
    EMergeTotalRechargeProp = 83,
    EMergeTotalConsumeProp = 84,
    HeFuHoushengunBoss = 85,
    FuBusinessStore = 86,
    WINTER_HOLIDAY_GIFT = 87,
    HFHDT_LuoLanZhengBa = 88,
}
