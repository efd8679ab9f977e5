/// <summary>
/// Two camps numbered 1 and 2, so a zero value names neither.
/// </summary>
public enum BattleCamp
{
    Water = 1,
    Fire = 2,
}
