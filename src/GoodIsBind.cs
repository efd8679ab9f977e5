/// <summary>
/// GoodsData.Binding: 1 bound.
/// </summary>
public enum GoodIsBind
{
    NotBind = 0,
    IsBind = 1,
}
