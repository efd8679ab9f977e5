/// <summary>
/// GoodsData.Using: 1 when the item is worn.
/// </summary>
public enum UsingTypes
{
    Using = 1,
}
