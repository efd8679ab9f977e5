/// <summary>
/// Equip use state: NotUse is 0, which is also the default, and ShangZhen is 1.
/// </summary>
public enum Equip_Used
{
    NotUse = 0,
    ShangZhen = 1,
}
