namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Role occupations by number: warrior 0, mage 1, archer 2.
    /// </summary>
    public enum Occupations
    {
        Warrior = 0,
        Magic = 1,
        Archer = 2,
    }
}
