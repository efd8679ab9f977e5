/// <summary>
/// Running totals of the client-minus-server tick gap over the heartbeats, for the speed-up check.
/// </summary>
public static class CheatMgr
{
    public static double LastClientServerSubTicks = 0;
    public static long LastClientServerSubNum = 0;
}
