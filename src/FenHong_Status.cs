/// <summary>
/// FenHong status: Normal is 0, which is also the default, and Disable is 1.
/// </summary>
public enum FenHong_Status
{
    Normal = 0,
    Disable = 1,
}
