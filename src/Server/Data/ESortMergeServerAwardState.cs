/*
 * Award states in which Before is zero and is therefore the default value.
 */
namespace Server.Data
{
    public enum ESortMergeServerAwardState
    {
        Before = 0,
        EGetAward = 1,
        EHasGetAward = 2,
        ENotMeetAward = 3,
    }
}
