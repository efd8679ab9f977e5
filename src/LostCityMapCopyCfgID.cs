/// <summary>
/// Floors of the lost city copy, as LostCityGameState.MapCopyFloorNum counts them.
/// </summary>
public static class LostCityMapCopyCfgID
{
    public const int First = 1;
    public const int Second = 2;
    public const int Fifth = 5;
}
