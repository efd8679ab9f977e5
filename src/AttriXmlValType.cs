/// <summary>
/// Three value kinds, with Error at -1 and NormalVal as the zero default.
/// </summary>
public enum AttriXmlValType
{
    Error = -1,
    NormalVal = 0,
    BetweenVal = 1,
}
