/// <summary>
/// Where a goods item lies (GoodsData.Site): -1 nowhere, 0 the bag.
/// </summary>
public enum tg_equip_site
{
    esite_null = -1,
    esite_package = 0,
}
