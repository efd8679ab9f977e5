/// <summary>
/// The level argument of Global.GetCurrentRoleProp and GetOtherRoleProp: 1 the base attributes.
/// </summary>
public enum tagRolePropEnum
{
    ROLE_PROP_RP_BASE_ENUM = 1,
}
