/// <summary>
/// Activity type ids, numbered in sequence upward from ActivityType_JQFB.
/// </summary>
public enum ActivityType
{
    ActivityType_JQFB = 200001,
    ActivityType_DailyFB = 200002,
    ActivityType_Map_XLSL_Related = 200003,
    ActivityType_FuBenVIP = 200004,
    XiaoHuaZhangMeng = 200005,
    XiaoHuaSiLiao = 200006,
    XiaoHuaWorld = 200007,
}
