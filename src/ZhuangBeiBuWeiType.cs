/// <summary>
/// Equipment part positions of the role, from the weapon up to None, one past the last part.
/// </summary>
public enum ZhuangBeiBuWeiType
{
    Weapon = 0,
    None = 12,
}
