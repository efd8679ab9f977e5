/*
 * Error and status codes with explicit values 0 to 15, so the numbers stay fixed if members are
 * reordered or new ones are inserted.
 */
namespace Server.Data
{
    public enum MCallBackErrorCode
    {
        MCallBackErrorCode_ActivityInvlid = 0,
        MCallBackErrorCode_ActivityNotStart = 1,
        MCallBackErrorCode_ActivityOver = 2,
        MCallBackErrorCode_AwardInvitedOver = 3,
        MCallBackErrorCode_BagFull = 4,
        MCallBackErrorCode_InvitedAcquired = 5,
        MCallBackErrorCode_InvitedEnough = 6,
        MCallBackErrorCode_InvitedFriendInvalid = 7,
        MCallBackErrorCode_InvitedFriendNotInvite = 8,
        MCallBackErrorCode_InvitedInvalidTarget = 9,
        MCallBackErrorCode_NewAwardShareOver = 10,
        /// <summary>
        /// Normal is 11, not 0, so default(MCallBackErrorCode) and any field left uninitialized
        /// read as MCallBackErrorCode_ActivityInvlid.
        /// </summary>
        MCallBackErrorCode_Normal = 11,
        MCallBackErrorCode_OldAwardShareOver = 12,
        MCallBackErrorCode_OldCanNotInvite = 13,
        MCallBackErrorCode_TargetRelated = 14,
        MCallBackErrorCode_TargetWrong = 15,
    }
}
