/*
 * States numbered 0 to 6; both naming styles coexist, and each name has its own separate value.
 */
namespace Server.Data
{
    public enum ReturnInviteState
    {
        ReInviteState_None = 0,
        INVITE_STATE_FINISH = 1,
        INVITE_STATE_INVITING = 2,
        INVITE_STATE_NOT_INVITED = 3,
        Invited = 4,
        Inviting = 5,
        No = 6,
    }
}
