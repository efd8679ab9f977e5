/// <summary>
/// Goods quality running from EGQ_NONE at 0 up to EGQ_RED at 5.
/// </summary>
public enum ENUM_GoodsQuality
{
    EGQ_NONE = 0,
    EGQ_GREEN = 1,
    EGQ_BLUE = 2,
    EGQ_PURPLE = 3,
    EGQ_ORANGE = 4,
    EGQ_RED = 5,
}
