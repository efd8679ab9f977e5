/// <summary>
/// Map codes of the cross-server navigation map, named after their numbers.
/// </summary>
public static class MapConst
{
    public const int MapCode_140 = 140;
    public const int MapCode_150 = 150;
    public const int MapCode_170 = 170;
    public const int MapCode_180 = 180;
    public const int MapCode_190 = 190;
    public const int MapCode_210 = 210;
    public const int MapCode_230 = 230;
    public const int MapCode_250 = 250;
    public const int MapCode_270 = 270;
    public const int MapCode_15000 = 15000;
}
