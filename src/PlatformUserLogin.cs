using Server.Data;
using UnityEngine;

/// <summary>
/// What the platform user login remembers on this device.
/// </summary>
public static class PlatformUserLogin
{
    /// <summary>
    /// Keeps the server entered as the last one, read back as the ServerIds of the next server
    /// list request when no list is cached for the user.
    /// </summary>
    public static void RecordLoginServerIDs(BuffServerInfo server)
    {
        PlayerPrefs.SetInt("LastServerInfoID", server.nServerID);
    }
}
