/// <summary>
/// What the play zone keeps across scenes for the connection checks: unanswered ping ticks, the
/// speed check armed by each logon, and the notice request sent once.
/// </summary>
public class BasePlayZone
{
    /// <summary>
    /// Milliseconds without a ping reply (a command of the server) before the connection counts as
    /// lost: longer than the minute between the client's heartbeats, which the server answers.
    /// </summary>
    public const int PING_TIMEOUT = 90000;

    public static int InWaitPingCount = 0;
    public static bool IsSpeedCheck = false;
    public static bool alreadyRequestedNotice = false;
}
