/// <summary>
/// New-year activity types the new-year requests carry.
/// </summary>
public enum NY_ActivityType
{
    NYAType_TotalChargeNY = 1,
    NYAType_ChargeKingNY = 2,
}
