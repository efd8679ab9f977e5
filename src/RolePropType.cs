/// <summary>
/// The level argument of Global.GetCurrentRoleProp: 0 the points (index 1 those left to add),
/// 2 the extra properties (ExtProp).
/// </summary>
public enum RolePropType
{
    Bonus_Remain_Point = 0,
    Prop = 2,
}
