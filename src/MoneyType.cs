/// <summary>
/// 货币类型
/// </summary>
public enum MoneyType
{
    BangJin = 1,
    JinBi = 128,
    BangYuanBao = 1792,
    YuanBao = 4096,
    Error = 4097,
    /// <summary>
    /// Alias of BangJin, so both names share the value 1.
    /// </summary>
    BandJinBi = BangJin,
}
