/// <summary>
/// Goods quality (GoodVO.GoodsQuality): white, green, blue, then purple, orange and red as Blue2 to Blue4.
/// </summary>
public enum Qualitys
{
    Qua_White = 0,
    Qua_Green = 1,
    Qua_Blue = 2,
    Qua_Blue2 = 3,
    Qua_Blue3 = 4,
    Qua_Blue4 = 5,
}
