/// <summary>
/// 坐骑系统扩展属性
/// </summary>
public enum MountsExtraType
{
    /// <summary>
    /// 品阶
    /// </summary>
    Quality = 1,//品阶 

    /// <summary>
    /// 级数
    /// </summary>
    ClassLv = 2,//级数

}
