/// <summary>
/// States of the lost city activity, as LostCityGameState.ActivityCurState carries them; the ones
/// up to InReady come before the fight.
/// </summary>
public static class LostCityActivityState
{
    public const int InReady = 1;
    public const int Finished = 3;
}
