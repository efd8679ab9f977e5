/// <summary>
/// Key strings for goods update fields. Each value must match the field name exactly as it is sent.
/// </summary>
public static class GoodsUpdateItem
{
    /// <summary>
    /// 是否装备中
    /// </summary>
    public const string IsUsing = "is_using";
}
