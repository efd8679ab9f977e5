/// <summary>
/// Forge levels whose values equal their level numbers, 11 to 13.
/// </summary>
public enum ForgeLevelType
{
    ForgeLevel11 = 11,
    ForgeLevel12 = 12,
    ForgeLevel13 = 13,
}
