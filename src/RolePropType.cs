/// <summary>
/// The level argument of Global.GetCurrentRoleProp: 2 the extra properties (ExtProp).
/// </summary>
public enum RolePropType
{
    Prop = 2,
}
