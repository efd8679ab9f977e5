/*
 * Error codes 0 to 9 in name order; AlreadyJoined is 0, which an int left at its default also
 * reads as.
 */
namespace Server.Data
{
    public enum KaoHuoErrorCodes
    {
        AlreadyJoined = 0,
        DiamondNotEnough = 1,
        HasNoFaction = 2,
        LevelNotEnough = 3,
        Login = 4,
        NotInBangHui = 5,
        NotKaoHuoTime = 6,
        NotOnKaoHuoMap = 7,
        RingNotEnough = 8,
        WineNotEnough = 9,
    }
}
