/// <summary>
/// Battle states as the server sends them: the fight-team battle counts None, SignTime, MatchTime,
/// FightingTime, FightOverTime; the guild battle page counts the sign-up and start states over the
/// same numbers.
/// </summary>
public enum KingOfBattleGameStates
{
    None = 0,
    SignTime = 1,
    MatchTime = 2,
    FightingTime = 3,
    FightOverTime = 4,
    NotFinishedSignPre = 0,
    FinishedSignPre = 1,
    NotStart = 2,
    Started = 3,
    Finished = 4,
}
