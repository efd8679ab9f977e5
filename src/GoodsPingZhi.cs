/// <summary>
/// Goods quality as the stores carry it: white 0 up to orange 4.
/// </summary>
public enum GoodsPingZhi
{
    White = 0,
    Green = 1,
    Blue = 2,
    Purple = 3,
    Orange = 4,
}
