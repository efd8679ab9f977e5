/// <summary>
/// Indexes into another role's common int params for its divine weapon.
/// </summary>
public enum RolePandInt
{
    Roledata_Shenqi_Level = 109,
    Roledata_Shenqi_Up_Num = 110,
    Roledata_Shenqi_Use = 111,
}
