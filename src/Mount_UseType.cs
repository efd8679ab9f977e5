/// <summary>
/// Whose equipment the add-on window works on: the role's (0) or the mount's (1).
/// </summary>
public enum Mount_UseType
{
    MainPlayer = 0,
    Mount = 1,
}
