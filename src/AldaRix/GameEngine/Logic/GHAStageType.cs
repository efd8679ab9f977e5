/*
 * Three stage states, None, Active and KeepActive, numbered 0 to 2.
 */
namespace AldaRix.GameEngine.Logic
{
    public enum GHAStageType
    {
        None = 0,
        Active = 1,
        KeepActive = 2,
    }
}
