/// <summary>
/// Forbidden-operation keys with the explicit values 3020, 3021 and 50301.
/// </summary>
public enum ENUM_FORBIDOPE
{
    EFH_EXP = 3020,
    EFH_Endless = 3021,
    EFH_New_VipPage = 50301,
}
