/// <summary>
/// Forbidden function keys, one for each of nine features, numbered 50101 to 50109.
/// </summary>
public enum ForbiddenFuncKey
{
    KUNDUN = 50101,
    HuangJinBuDui = 50102,
    SOULHUNTING = 50103,
    ShenYuanZhengBa = 50104,
    ShenYuanShangJin = 50105,
    HuanYingSiYuan = 50106,
    ZuoMaPaoTa = 50107,
    KuaFuLuoLanChengZhan = 50108,
    ElementPractice = 50109,
}
