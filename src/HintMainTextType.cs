/// <summary>
/// The goods argument of Super.HintMainText: All (0) names no goods.
/// </summary>
public static class HintMainTextType
{
    public const int All = 0;
}
