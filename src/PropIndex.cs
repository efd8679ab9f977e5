/// <summary>
/// The index argument of Global.GetCurrentRoleProp for RolePropType.Prop.
/// </summary>
public enum PropIndex
{
    COUNTRY,
}
