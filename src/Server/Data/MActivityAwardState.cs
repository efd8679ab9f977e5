namespace Server.Data
{
    /// <summary>
    /// An activity award's state, as MActivityRoleAchievement.m_awardState carries it: 0 not reached, 1 to claim, 2
    /// claimed (the windows name these three by three sets of names).
    /// </summary>
    public enum MActivityAwardState
    {
        NotGain = 0,
        CanGain = 1,
        Gained = 2,
        EnumState_CantGetAward = 0,
        EnumState_CanGetAward = 1,
        EnumState_Received = 2,
        MAAS_AVALIABLE = 1,
        MAAS_RECEIVED = 2,
    }
}
