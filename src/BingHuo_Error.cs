public enum BingHuo_Error
{
    Error_HYSY_SendCmdToKuaFuGateFailed = 0,
    Error_SingUp_ActiveOver = 1,
    Error_SingUp_AlreadySingUp = 2,
    Error_SingUp_Condition = 3,
    Error_SingUp_MatchNotSucceed = 4,
    Error_SingUp_MatchSucceed = 5,
    Error_SingUp_MustBeTeamLeader = 6,
    Error_SingUp_NoReachTime = 7,
    Error_SingUp_NoTimes = 8,
    Error_SingUp_OtherActivity = 9,
    Error_SingUp_OtherPlayer_NoTimes = 10,
    Error_SingUp_Succeed = 11,
    Error_SingUp_TeamMemberLevelLimite = 12,
    Error_SingUp_UnSingUpSucceed = 13,
    Error_SingUp_UnSingUp_TeamLeader = 14,
    InHYSYBattleScene = 15,
}
