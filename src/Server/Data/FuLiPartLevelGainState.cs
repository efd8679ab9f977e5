/*
 * Enum with three states: gainable, not gainable, and already gained.
 */
namespace Server.Data
{
    public enum FuLiPartLevelGainState
    {
        CanGain = 0,
        CanNotGain = 1,
        Gained = 2,
    }
}
