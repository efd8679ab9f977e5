/// <summary>
/// Currency of a listing price in the market price list.
/// </summary>
public enum SaleMoneyFillType
{
    GameCurrency_BindMoney = 1,
    YuanBao = 2,
}
