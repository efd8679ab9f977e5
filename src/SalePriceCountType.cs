/// <summary>
/// Currency of a listing price in the market price list.
/// </summary>
public enum SalePriceCountType
{
    TYPE_MONEY = 1,
    TYPE_YB = 2,
}
