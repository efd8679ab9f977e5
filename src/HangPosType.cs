/// <summary>
/// Where a role effect hangs: on the model root, on the model itself, or on a named child.
/// </summary>
public enum HangPosType
{
    Root = 0,
    Self = 1,
}
