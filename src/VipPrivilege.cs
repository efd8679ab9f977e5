/// <summary>
/// The VIP daily privileges whose award SpriteFetchVipDailyAward fetches.
/// </summary>
public enum VipPrivilege
{
    AutoBack,
}
