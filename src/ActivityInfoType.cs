/// <summary>
/// Four activity info kinds, numbered 0 to 3 in declaration order.
/// </summary>
public enum ActivityInfoType
{
    minLevel = 0,
    huodongtime = 1,
    huodongnum = 2,
    entertime = 3,
}
