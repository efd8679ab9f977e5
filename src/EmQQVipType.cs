/// <summary>
/// QQ VIP kinds: emQQVipType_VIP is 1 and emQQVipType_SVIP is 2.
/// </summary>
public enum EmQQVipType
{
    emQQVipType_VIP = 1,
    emQQVipType_SVIP = 2,
}
