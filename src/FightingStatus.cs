/// <summary>
/// The fighting state of a lost tower floor (LostTowerFightingData.FightStatus), in order.
/// </summary>
public static class FightingStatus
{
    public const int OPENING = 1;
    public const int FIGHTING = 2;
}
