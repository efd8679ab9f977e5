/// <summary>
/// Map directions as MovingUtils.GetDirectionByAspect numbers them: up 0, right 2, down 4, left 6.
/// </summary>
public enum MapDirections
{
    Up = 0,
    Right = 2,
    Down = 4,
    Left = 6,
}
