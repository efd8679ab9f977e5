/// <summary>
/// Mount table types (MountType) that are skins.
/// </summary>
public enum MountAddGoodsType
{
    SkinType1 = 1,
    SkinType2 = 2,
    SkinType3 = 3,
    SkinType4 = 4,
    SkinType5 = 5,
}
