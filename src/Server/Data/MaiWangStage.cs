/*
 * Two stages with explicit values; the default value 0 is RankingStage.
 */
namespace Server.Data
{
    public enum MaiWangStage
    {
        RankingStage = 0,
        ResultStage = 1,
    }
}
