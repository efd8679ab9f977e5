/// <summary>
/// QingXing is 0, so it is the default.
/// </summary>
public enum MountsType
{
    /// <summary>
    /// 清星
    /// </summary>
    QingXing = 0,//清星
    /// <summary>
    /// 中星
    /// </summary>
    ZhongXing,//中星
    /// <summary>
    /// 飞星
    /// </summary>
    FeiXing,//飞星
    DiMian = QingXing,
}
