/// <summary>
/// Equipped weapon slots as GoodsData.BagIndex: 0 the right hand, 1 the left hand and two-handed.
/// </summary>
public enum StoreType
{
    STORE_UNLOADED = 0,
    STORE_CLOTHES = 1,
}
