/*
 * Sign-up and match result codes. 0 to 2 name a successful sign-up, cancel and match, 3 to 13 name
 * reasons a sign-up is refused, and 14 and 15 name a failed command send and being in the battle
 * scene.
 */
namespace Share.Protocol
{
    public enum BingHuo_Error
    {
        Error_SingUp_Succeed = 0,
        Error_SingUp_UnSingUpSucceed = 1,
        Error_SingUp_MatchSucceed = 2,
        Error_SingUp_Condition = 3,
        Error_SingUp_AlreadySingUp = 4,
        Error_SingUp_MustBeTeamLeader = 5,
        Error_SingUp_UnSingUp_TeamLeader = 6,
        Error_SingUp_NoTimes = 7,
        Error_SingUp_OtherPlayer_NoTimes = 8,
        Error_SingUp_TeamMemberLevelLimite = 9,
        Error_SingUp_NoReachTime = 10,
        Error_SingUp_MatchNotSucceed = 11,
        Error_SingUp_ActiveOver = 12,
        Error_SingUp_OtherActivity = 13,
        Error_HYSY_SendCmdToKuaFuGateFailed = 14,
        InHYSYBattleScene = 15,
    }
}
