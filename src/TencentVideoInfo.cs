using System.Collections;

/// <summary>
/// The player's video VIP state from the platform's answer ({"ret":0,...,"status":n}); status
/// above 0 is a VIP. It is sent on to the server with the privilege data.
/// </summary>
public class TencentVideoInfo
{
    private static TencentVideoInfo _instance;
    public static TencentVideoInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TencentVideoInfo();
            }
            return _instance;
        }
    }

    public int status;

    public bool IsVIP
    {
        get { return status > 0; }
    }

    public void ParseJsonStr(string jsonStr)
    {
        Hashtable jsobj = MUJson.jsonDecode(jsonStr) as Hashtable;
        if (jsobj == null)
        {
            MUDebug.LogError("TencentVideoInfo json is null");
            return;
        }
        int ret = -1;
        if (jsobj["ret"] != null)
        {
            int.TryParse(jsobj["ret"].ToString(), out ret);
        }
        if (ret != 0)
        {
            return;
        }
        if (jsobj["status"] != null)
        {
            int.TryParse(jsobj["status"].ToString(), out status);
        }
    }
}
