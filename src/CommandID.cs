/// <summary>
/// Feature ids of Global.IsForbidFun named by the command they guard.
/// </summary>
public static class CommandID
{
    public const int CMD_SOULSTONE = 0;
}
