/// <summary>
/// Three states numbered 0 to 2; the default value is CanNotGain.
/// </summary>
public enum FuLiPartZhanLiGainState
{
    CanNotGain = 0,
    CanGain = 1,
    Gained = 2,
}
