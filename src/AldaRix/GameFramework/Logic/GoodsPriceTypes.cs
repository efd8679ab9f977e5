/*
 * Price modes: Normal is 0 and HalfPrice is implicitly 1.
 */
namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 物品价格类型
    /// </summary>
    public enum GoodsPriceTypes
    {
        Normal = 0,
        HalfPrice,
    }
}
