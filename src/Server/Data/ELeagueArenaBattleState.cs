/*
 * Battle states numbered in alphabetical order, so FIGHTING rather than INIT is the zero default.
 */
namespace Server.Data
{
    public enum ELeagueArenaBattleState
    {
        FIGHTING = 0,
        INIT = 1,
        READY = 2,
        VERIFY = 3,
    }
}
