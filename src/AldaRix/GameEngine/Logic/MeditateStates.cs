/*
 * Meditation states; HS_MEDITATE_OFF, value 0, is the only one.
 */
namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// GData.MeditateState.
    /// </summary>
    public enum MeditateStates
    {
        HS_MEDITATE_OFF,
    }
}
