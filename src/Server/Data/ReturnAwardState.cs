/*
 * States with explicit numbers 0 to 7; stored or sent values are these numbers, so renumbering
 * changes what existing data means.
 */
namespace Server.Data
{
    public enum ReturnAwardState
    {
        ReturnAwardState_None = 0,
        AWARD_STATE_CANGET = 1,
        AWARD_STATE_GOT = 2,
        No = 3,
        ReturnAwardState_Pass = 4,
        ReturnAwardState_Received = 5,
        Reward = 6,
        Rewarded = 7,
    }
}
