namespace Server.Data
{
    public enum KingOfBattleGameStates
    {
        None = 0,
        FightOverTime = 1,
        FightingTime = 2,
        Finished = 3,
        FinishedSignPre = 4,
        MatchTime = 5,
        NotFinishedSignPre = 6,
        NotStart = 7,
        SignTime = 8,
        Started = 9,
    }
}
