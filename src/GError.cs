using System;

/// <summary>
/// Error messages of the config and map loaders: written to the error log.
/// </summary>
public static class GError
{
    public static void AddErrMsg(string msg)
    {
        MUDebug.LogError(msg);
    }

    public static void AddErrMsg(Exception ex)
    {
        MUDebug.LogException(ex);
    }
}
