/// <summary>
/// Sort modes with explicit values: None 0, XingHenBag 1, XingHenUpLevel 2.
/// </summary>
public enum XingHenSortMode
{
    None = 0,
    XingHenBag = 1,
    XingHenUpLevel = 2,
}
