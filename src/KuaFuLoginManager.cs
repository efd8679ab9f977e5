/// <summary>
/// The cross-server login: while a cross server is set, the game connects to its address instead of
/// the chosen server's, verifies the account with the platform data kept for it, and appends the
/// cross-server part to the login line. Going back to the original server or to the login screen
/// drops it.
/// </summary>
public static class KuaFuLoginManager
{
    private static string m_ServerIP = string.Empty;
    private static int m_ServerPort = 0;
    private static bool m_ChangingServer = false;

    private static string m_OpenID = string.Empty;
    private static string m_OpenKey = string.Empty;
    private static string m_Pf = string.Empty;
    private static string m_PfKey = string.Empty;
    private static string m_ZoneID = string.Empty;
    private static string m_LoginString = string.Empty;

    public static bool IsKuaFuServer()
    {
        return !string.IsNullOrEmpty(m_ServerIP) && m_ServerPort > 0;
    }

    /// <summary>
    /// The address of the cross server to log into; false when none is set.
    /// </summary>
    public static bool LoginKuaFuServer(out string ip, out int port)
    {
        ip = m_ServerIP;
        port = m_ServerPort;
        return IsKuaFuServer();
    }

    /// <summary>
    /// The platform data to verify the account on the cross server with; false when no cross
    /// server is set or none was kept.
    /// </summary>
    public static bool IsKuaFuLoginMode1(ref string openid, ref string openkey, ref string pf, ref string pfkey, ref string zoneid)
    {
        if (!IsKuaFuServer() || string.IsNullOrEmpty(m_OpenID))
        {
            return false;
        }
        openid = m_OpenID;
        openkey = m_OpenKey;
        pf = m_Pf;
        pfkey = m_PfKey;
        zoneid = m_ZoneID;
        return true;
    }

    /// <summary>
    /// Whether the game is switching servers and logs straight into the game.
    /// </summary>
    public static bool DirectLogin()
    {
        return m_ChangingServer;
    }

    public static void OnChangeServerComplete()
    {
        m_ChangingServer = false;
    }

    public static void ChangeToOriginalServer()
    {
        m_ServerIP = string.Empty;
        m_ServerPort = 0;
        m_LoginString = string.Empty;
        m_ChangingServer = true;
    }

    public static void ClearKuaFuData()
    {
        m_ServerIP = string.Empty;
        m_ServerPort = 0;
        m_ChangingServer = false;
        m_OpenID = string.Empty;
        m_OpenKey = string.Empty;
        m_Pf = string.Empty;
        m_PfKey = string.Empty;
        m_ZoneID = string.Empty;
        m_LoginString = string.Empty;
    }

    public static string GetKuaFuLoginString(string strcmd)
    {
        if (!IsKuaFuServer() || string.IsNullOrEmpty(m_LoginString))
        {
            return strcmd;
        }
        return strcmd + ":" + m_LoginString;
    }
}
