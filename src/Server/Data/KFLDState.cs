/*
 * Enum whose single value, KFLDStateFight, is 0, so an int left at its default equals it.
 */
namespace Server.Data
{
    public enum KFLDState
    {
        KFLDStateFight = 0,
    }
}
