/// <summary>
/// GoodsData.Using values; 1 marks goods that are worn.
/// </summary>
public enum IndexVal
{
    Used = 1,
}
