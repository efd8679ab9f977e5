/// <summary>
/// Red bag kinds: the row of the red bag table and what the red bag window is opened for.
/// </summary>
public enum RedBagFuncType
{
    ZhanMengReward = 1,
}
