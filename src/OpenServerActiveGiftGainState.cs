/// <summary>
/// Gift claim states: CanGain 0, Gained 1, CanNotGain 2, by declaration order.
/// </summary>
public enum OpenServerActiveGiftGainState
{
    CanGain,
    Gained,
    CanNotGain
}
