public enum FuLiPartZhanLiGainState
{
    CanGain = 0,
    CanNotGain = 1,
    Gained = 2,
}
