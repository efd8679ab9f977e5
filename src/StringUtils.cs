/// <summary>
/// Separators of the goods strings: fields of one goods by ',', goods by '|'.
/// </summary>
public static class StringUtils
{
    public const char numberSplitFlag = ',';
    public const char strSplitFlag = '|';
}
