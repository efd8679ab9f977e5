/*
 * Integer result codes whose values follow alphabetical name order, which makes the success code,
 * ErrorCode_OK, equal to 6 rather than 0.
 */
namespace Server.Data
{
    public enum DaTiErrorCodes
    {
        ErrorCode_CurDayHasActive = 0,
        ErrorCode_HaveBeganDaTi = 1,
        ErrorCode_NoBangHuiAbility = 2,
        ErrorCode_NoInBang = 3,
        ErrorCode_NoRightAnswer = 4,
        ErrorCode_NotInDaTiTime = 5,
        /// <summary>
        /// Callers have to compare against this member, because a zero or default value means
        /// ErrorCode_CurDayHasActive, not success.
        /// </summary>
        ErrorCode_OK = 6,
        ErrorCode_OtherOnlineBeginDaTi = 7,
        ErrorCode_RightTimesNotEnough = 8,
        ErrorCode_SystemErr = 9,
    }
}
