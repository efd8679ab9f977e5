/// <summary>
/// Red point ids of the role window's tabs, numbered apart from the other tip ids.
/// </summary>
public static class ActivityTabItemID
{
    public const int Role = 200101;
    public const int GuoShi = 200102;
    public const int YSGuoshi = 200103;
}
