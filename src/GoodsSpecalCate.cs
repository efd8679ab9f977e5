/// <summary>
/// Goods ids of the fruits that raise a role's attributes: the four base ones (strength 6401,
/// dexterity 6402, intelligence 6403, constitution 6404) and the element ones.
/// </summary>
public enum GoodsSpecalCate
{
    JingLiGuoShi = 6401,
    ToughnessGuoShi = 6402,
    DexterityGuoShi = 6403,
    StrengthGuoShi = 6404,
    Fire = 6408,
    Water = 6409,
    Thunder = 6410,
    Wind = 6411,
    Soil = 6412,
    FireDEF = 6414,
    WaterDEF = 6415,
    WindDEF = 6416,
    SoilDEF = 6417,
    ThunderDEF = 6418,
}
