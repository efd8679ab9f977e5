/// <summary>
/// Bag constants the recovery window compares goods with: categories and qualities by number.
/// </summary>
public static class PackConstant
{
    public enum Categories
    {
        Armor = 1,
        Ornaments = 5,
    }

    public enum GoodsQuality
    {
        Orange = 4,
    }
}
