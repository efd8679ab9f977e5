namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The eight facings of a sprite, clockwise from up in 45-degree steps.
    /// </summary>
    public enum Dircetions
    {
        DR_UP = 0,
        DR_UPRIGHT = 1,
        DR_RIGHT = 2,
        DR_DOWNRIGHT = 3,
        DR_DOWN = 4,
        DR_DOWNLEFT = 5,
        DR_LEFT = 6,
        DR_UPLEFT = 7,
    }
}
