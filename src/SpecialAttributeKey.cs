/// <summary>
/// Keys of the compare result of GoodsManager.GetCompareAttributeInfo beside the attribute ids.
/// </summary>
public enum SpecialAttributeKey
{
    AllKey,
}
