/// <summary>
/// States of a lost city floor, as LostCityGameState.MapCopyCurState carries them.
/// </summary>
public static class LostCityMapCopyState
{
    public const int WattingOpen = 0;
    public const int Fighting = 1;
    public const int WattingBossRebirth = 2;
    public const int BossArrived = 3;
    public const int EntryOpend = 4;
    public const int FightOverOpen = 5;
}
