/// <summary>
/// Two BangHui post values: BHZW_BANGZHU is 1 and BHZW_FUBANGZHU is 2.
/// </summary>
public enum E_BangHuiZhiWu
{
    BHZW_BANGZHU = 1,
    BHZW_FUBANGZHU = 2,
}
