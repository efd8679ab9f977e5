/// <summary>
/// Role sex as role data carries it.
/// </summary>
public enum RoleSexTypes
{
    Male = 0,
    Female = 1,
}
