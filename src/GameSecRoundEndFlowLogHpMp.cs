/// <summary>
/// The security flow log of HP, MP and damage changes during a fight round; it logs only while
/// started.
/// </summary>
public static class GameSecRoundEndFlowLogHpMp
{
    private static bool m_Logging;

    public static void StartLog(bool start)
    {
        m_Logging = start;
    }

    public static void SafeLogRoleHP(long before, long after)
    {
        if (m_Logging)
        {
            MUDebug.Log("SecFlow HP " + before + " -> " + after);
        }
    }

    public static void SafeLogRoleMP(long before, long after)
    {
        if (m_Logging)
        {
            MUDebug.Log("SecFlow MP " + before + " -> " + after);
        }
    }

    public static void SafeLogEnemyDamage(double before, double after, object target)
    {
        if (m_Logging)
        {
            MUDebug.Log("SecFlow damage " + before + " -> " + after + " " + target);
        }
    }
}
