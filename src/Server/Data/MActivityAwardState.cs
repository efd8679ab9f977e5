namespace Server.Data
{
    public enum MActivityAwardState
    {
        CanGain = 0,
        EnumState_CanGetAward = 1,
        EnumState_CantGetAward = 2,
        EnumState_Received = 3,
        Gained = 4,
        MAAS_AVALIABLE = 5,
        MAAS_RECEIVED = 6,
        NotGain = 7,
    }
}
