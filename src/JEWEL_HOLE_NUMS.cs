/// <summary>
/// Holds a single bound for jewel holes, valued 6.
/// </summary>
public enum JEWEL_HOLE_NUMS
{
    JEWEL_HOLE_MAX_NUM = 6,
}
