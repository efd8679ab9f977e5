/// <summary>
/// The eight facing directions, clockwise from Up, as Dircetions numbers them.
/// </summary>
public enum Direction8
{
    Up = 0,
    UpLeft = 7,
}
