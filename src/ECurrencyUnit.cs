/// <summary>
/// Currency unit codes with the values 40, 50 and 51, which are not contiguous.
/// </summary>
public enum ECurrencyUnit
{
    ECU_Yuanbao = 40,
    ECU_BindGift = 50,
    ECU_Gift = 51,
}
