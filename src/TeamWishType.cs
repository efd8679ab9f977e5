/// <summary>
/// Team wish kinds; MapName, numbered 1, is the only one.
/// </summary>
public enum TeamWishType
{
    MapName = 1,
}
