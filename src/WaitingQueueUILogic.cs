/*
 * Keeps a per-user cache of zone and role records that can be saved to, and loaded from, a binary
 * file in the app's persistent data folder. It also drives a message-box level waiting-queue
 * window that shows the queue position and a countdown, refreshed once a second by a coroutine.
 * When the countdown ends and the game connection is down, the window acts as if OK were pressed.
 * When the RecommondServerOpen parameter is 1, a second coroutine posts a request for a
 * recommended server list, fills a pooled grid of server items and repeats the request every
 * RankRefreshTime seconds when that is positive. Button handlers fire one-shot callbacks and then
 * close the window, and Close stops the refresh coroutine and drops the item pool.
 */
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using Server;
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Server.Data;
using Server.Tools;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Network.Tools;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// One role entry; roleName starts as an empty string rather than null.
/// </summary>
[Serializable]
public class PlayerUserData
{
    public int roleId;

    public string roleName = string.Empty;
}

[Serializable]
public class PlayerZoneData
{
    public int serverId;

    /// <summary>
    /// Reachable only through the untyped enumerator below, so readers cast Current back to
    /// PlayerUserData, as WriteCache does; after a load it may hold null entries.
    /// </summary>
    private List<PlayerUserData> roleDatas = new List<PlayerUserData>();

    /// <summary>
    /// Each get returns a fresh enumerator over the live list, so adding roles while one is in use
    /// makes its next MoveNext throw InvalidOperationException.
    /// </summary>
    public IEnumerator ienumerator
    {
        get
        {
            return roleDatas.GetEnumerator();
        }
    }

    public void AddRoleData(PlayerUserData userData)
    {
        roleDatas.Add(userData);
    }

    public void AddRoleData(List<PlayerUserData> userDatas)
    {
        roleDatas.AddRange(userDatas);
    }

    public void ClearRoleDatas()
    {
        roleDatas.Clear();
    }
}

[Serializable]
public class UserDataCacheManager
{
    /// <summary>
    /// Created lazily on the first read of Instance; there is no locking around the null check.
    /// </summary>
    private static UserDataCacheManager mInst;

    /// <summary>
    /// Keyed by user id; each list holds that user's zones in insertion order and may contain null
    /// entries after LoadData.
    /// </summary>
    private Dictionary<string, List<PlayerZoneData>> userCache = new Dictionary<string, List<PlayerZoneData>>();

    public static UserDataCacheManager Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new UserDataCacheManager();
            }
            return mInst;
        }
    }

    /// <summary>
    /// Linear scan that returns the first zone with a matching serverId; it returns null when the
    /// uid is unknown, its list is null, or no zone matches.
    /// </summary>
    public PlayerZoneData GetZoneData(string uid, int serverId)
    {
        if (userCache.ContainsKey(uid) && userCache[uid] != null)
        {
            List<PlayerZoneData>.Enumerator enumerator = userCache[uid].GetEnumerator();
            while (enumerator.MoveNext())
            {
                PlayerZoneData current = enumerator.Current;
                if (current.serverId == serverId)
                {
                    return current;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// No duplicate check: adding two zones with the same serverId keeps both, and GetZoneData will
    /// return the earlier one.
    /// </summary>
    public void AddZoneData(string uid, PlayerZoneData zoneData)
    {
        if (!userCache.ContainsKey(uid))
        {
            userCache.Add(uid, new List<PlayerZoneData>());
        }
        userCache[uid].Add(zoneData);
    }

    /// <summary>
    /// The whole cache is serialized into memory first, and only then are the bytes written to
    /// playerinfo.bin, so the file layout is exactly what WriteCache produced and what ReadCache
    /// must parse.
    /// </summary>
    public void SaveData()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            WriteCache(binaryWriter);
            binaryWriter.Flush();
            FileStream fileStream = new FileStream(UnityEngine.Application.persistentDataPath + "/playerinfo.bin", FileMode.OpenOrCreate);
            fileStream.Write(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            fileStream.Flush();
            fileStream.Dispose();
        }
    }

    /// <summary>
    /// ReadCache's result replaces the cache only after it parses fully. Any exception, such as
    /// EndOfStreamException on a freshly created empty file, clears the previous cache, so a failed
    /// load leaves an empty cache rather than stale data.
    /// </summary>
    public void LoadData()
    {
        try
        {
            using (FileStream fileStream = new FileStream(UnityEngine.Application.persistentDataPath + "/playerinfo.bin", FileMode.OpenOrCreate))
            {
                byte[] fileBytes = new byte[fileStream.Length];
                fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                fileStream.Flush();
                fileStream.Dispose();
                MemoryStream memoryStream = new MemoryStream(fileBytes);
                userCache = ReadCache(new BinaryReader(memoryStream));
            }
        }
        catch
        {
            if (userCache != null)
            {
                userCache.Clear();
            }
        }
        // Guards against a null cache so later GetZoneData and AddZoneData calls always have a
        // dictionary.
        if (userCache == null)
        {
            userCache = new Dictionary<string, List<PlayerZoneData>>();
        }
    }

    /// <summary>
    /// Layout: Int32 user count; per user a length-prefixed string key and Int32 zone count; per
    /// zone a bool present flag, then Int32 serverId, Int32 role count; per role a bool flag, Int32
    /// roleId and string name. Example: user "a" with zone 5 holding role (7,"x") writes
    /// 1,"a",1,true,5,1,true,7,"x".
    /// </summary>
    private void WriteCache(BinaryWriter writer)
    {
        writer.Write(userCache.Count);
        foreach (KeyValuePair<string, List<PlayerZoneData>> pair in userCache)
        {
            writer.Write(pair.Key);
            // A null zone list is written as zero zones, so after a reload that user has an empty
            // list instead of null.
            List<PlayerZoneData> zones = pair.Value ?? new List<PlayerZoneData>();
            writer.Write(zones.Count);
            foreach (PlayerZoneData zone in zones)
            {
                // The flag precedes every entry so ReadCache can restore null zones at the same
                // positions and keep counts aligned.
                writer.Write(zone != null);
                if (zone == null)
                {
                    continue;
                }
                writer.Write(zone.serverId);
                // Roles are copied into a list first because the count has to be written before
                // the entries and the enumerator gives no count.
                List<PlayerUserData> roles = new List<PlayerUserData>();
                IEnumerator roleEnumerator = zone.ienumerator;
                while (roleEnumerator.MoveNext())
                {
                    // The `as` cast turns anything that is not a PlayerUserData into null, which
                    // is then written as an absent entry.
                    roles.Add(roleEnumerator.Current as PlayerUserData);
                }
                writer.Write(roles.Count);
                foreach (PlayerUserData role in roles)
                {
                    writer.Write(role != null);
                    if (role == null)
                    {
                        continue;
                    }
                    writer.Write(role.roleId);
                    // A null name is stored as empty, so a reloaded role never has a null
                    // roleName.
                    writer.Write(role.roleName ?? string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors WriteCache field for field; reading past the end throws, which LoadData catches.
    /// Assignment through the indexer means a repeated uid keeps only its last list.
    /// </summary>
    private static Dictionary<string, List<PlayerZoneData>> ReadCache(BinaryReader reader)
    {
        Dictionary<string, List<PlayerZoneData>> cache = new Dictionary<string, List<PlayerZoneData>>();
        int userCount = reader.ReadInt32();
        for (int i = 0; i < userCount; i++)
        {
            string uid = reader.ReadString();
            int zoneCount = reader.ReadInt32();
            List<PlayerZoneData> zones = new List<PlayerZoneData>();
            for (int j = 0; j < zoneCount; j++)
            {
                if (!reader.ReadBoolean())
                {
                    zones.Add(null);
                    continue;
                }
                PlayerZoneData zone = new PlayerZoneData();
                zone.serverId = reader.ReadInt32();
                int roleCount = reader.ReadInt32();
                for (int k = 0; k < roleCount; k++)
                {
                    if (!reader.ReadBoolean())
                    {
                        // The cast selects the single-role overload; a bare null would be
                        // ambiguous between the two AddRoleData overloads.
                        zone.AddRoleData((PlayerUserData)null);
                        continue;
                    }
                    PlayerUserData role = new PlayerUserData();
                    role.roleId = reader.ReadInt32();
                    role.roleName = reader.ReadString();
                    zone.AddRoleData(role);
                }
                zones.Add(zone);
            }
            cache[uid] = zones;
        }
        return cache;
    }
}

public class WaitingQueueUILogic : SelroRel
{
    /// <summary>
    /// Names of child objects resolved in InitializeComponent; TurnBtn is also used to find the
    /// button inside each server list item.
    /// </summary>
    private const string OK = "OK";

    private const string TextField_1 = "TextField_1";

    private const string TextField_2 = "TextField_2";

    private const string TextField_3 = "TextField_3";

    private const string TitleName = "Title";

    private const string CancelBtn = "CancelBtn";

    private const string TurnBtn = "TurnBtn";

    private const string n_XuanFuServerItem = "XuanFuServerItem";

    private const string n_ServerListGrid = "ServerListGrid";

    private const string n_Cancel = "Cancel";

    private TMButton m_OK;

    private UILabel m_TextField_1;

    private UILabel m_TextField_2;

    private UILabel m_TextField_3;

    private UILabel m_Title;

    private TMButton m_CancelBtn;

    private TMButton m_TurnBtn;

    private GameObject m_XuanFuServerItem;

    private GameObject m_ServerListGrid;

    private TMButton m_Cancel;

    /// <summary>
    /// Absolute local time in milliseconds at which the countdown ends, compared with
    /// Global.GetCorrectLocalTime in TickProc.
    /// </summary>
    private long longTicks;

    /// <summary>
    /// Fired by OK, by Cancel, and by Close when Escape or Home went down that frame; it is cleared
    /// after each firing, so one assignment fires at most once.
    /// </summary>
    public EventHandler buttonClick;

    /// <summary>
    /// Invoked with the chosen BuffServerInfo, possibly null, as sender when a server item's button
    /// is clicked; unlike the other callbacks it is never cleared.
    /// </summary>
    public EventHandler quickEnterCallBack;

    public EventHandler turnClick;

    private BuffServerInfo CurServerInfoVO;

    /// <summary>
    /// The running countdown coroutine, kept so it can be stopped before a new one starts and can
    /// stop itself at the deadline.
    /// </summary>
    private IEnumerator IenumTickProc;

    /// <summary>
    /// Last queue position from RefreshWaitingQueue; WaitingSeconds uses it when no positive
    /// seconds value is given.
    /// </summary>
    private int toWaitFor;

    private WaitForSeconds mWaitForSeconds;

    /// <summary>
    /// Loop condition of GetDataTimer; false when RankRefreshTime is not positive, which leaves
    /// only the initial fetch.
    /// </summary>
    private bool getDataTimerIsStart;

    /// <summary>
    /// Seconds counted since the last fetch; reset to 0 after each refetch and on Close.
    /// </summary>
    private int useTime;

    /// <summary>
    /// Refresh interval in seconds from RankRefreshTime, changed to 30 by the disconnect message
    /// box.
    /// </summary>
    private int totalTime;

    private IEnumerator getDataTimerIenumeratoator;

    /// <summary>
    /// Pool of instantiated server items reused by GetObj; created in OnUILoadFinish and set to
    /// null in Close, which GetData checks before filling it.
    /// </summary>
    private List<GameObject> ListObj;

    private string fontColor_normal = "8B3F31";

    private string fontColor_highlight = "D8BE96";

    public string Title
    {
        set
        {
            if (null != m_Title)
            {
                m_Title.text = value;
            }
        }
    }

    /// <summary>
    /// These setters silently skip when the label is not bound yet, and they turn null or empty
    /// input into a blank label.
    /// </summary>
    public string TextFiled_1
    {
        set
        {
            if (null != m_TextField_1)
            {
                if (string.IsNullOrEmpty(value))
                {
                    m_TextField_1.text = string.Empty;
                }
                else
                {
                    m_TextField_1.text = value;
                }
            }
        }
    }

    public string TextFiled_2
    {
        set
        {
            if (null != m_TextField_2)
            {
                if (string.IsNullOrEmpty(value))
                {
                    m_TextField_2.text = string.Empty;
                }
                else
                {
                    // Only this field is wrapped in the highlight color through
                    // Global.GetColorStringForNGUIText.
                    m_TextField_2.text = Global.GetColorStringForNGUIText(fontColor_highlight, value);
                }
            }
        }
    }

    public string TextFiled_3
    {
        set 
        {
            if (null != m_TextField_3)
            {
                if (string.IsNullOrEmpty(value))
                {
                    m_TextField_3.text = string.Empty;
                }
                else
                {
                    m_TextField_3.text = value;
                }
            }
        }
    }

    /// <summary>
    /// A positive value sets the deadline to now plus value*1000 ms (90 gives now+90000). Otherwise
    /// it allows 180000 ms per player in toWaitFor (4 gives now+720000). Either way the countdown
    /// coroutine on aTmUIPanel is restarted; without a panel only the deadline changes.
    /// </summary>
    public int WaitingSeconds
    {
        set
        {
            if (value > 0)
            {
                longTicks = 1000 * value + Global.GetCorrectLocalTime();
                if (aTmUIPanel != null)
                {
                    if (IenumTickProc != null)
                    {
                        aTmUIPanel.StopCoroutine(IenumTickProc);
                    }
                    IenumTickProc = TickProc();
                    aTmUIPanel.StartCoroutine(IenumTickProc);
                }
            }
            else
            {
                longTicks = 180000 * toWaitFor + Global.GetCorrectLocalTime();
                if (aTmUIPanel != null)
                {
                    if (IenumTickProc != null)
                    {
                        aTmUIPanel.StopCoroutine(IenumTickProc);
                    }
                    IenumTickProc = TickProc();
                    aTmUIPanel.StartCoroutine(IenumTickProc);
                }
            }
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_WaitingQueue;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    public override void Open()
    {
        base.Open();
        LoadUIByPath(UIConst.UI_WAITINGQUEUE_PATH);
        OpenForm();
    }

    /// <summary>
    /// Binds child widgets by name; the property setters check these fields for null, so values set
    /// before binding are dropped.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_OK = GetTMButton(OK);
        m_TextField_1 = GetLabel(TextField_1);
        m_TextField_2 = GetLabel(TextField_2);
        m_TextField_3 = GetLabel(TextField_3);
        m_Title = GetLabel(TitleName);
        m_CancelBtn = GetTMButton(CancelBtn);
        m_TurnBtn = GetTMButton(TurnBtn);
        m_ServerListGrid = GetGameObject(n_ServerListGrid);
        m_XuanFuServerItem = GetGameObject(n_XuanFuServerItem);
        m_Cancel = GetTMButton(n_Cancel);
    }

    /// <summary>
    /// OK and Cancel share the handler that fires buttonClick, while CancelBtn only hides the
    /// window through TMUITool without firing any callback. The recommended-server refresh starts
    /// only when RecommondServerOpen converts to exactly 1.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitTextInPrefabs();
        ListObj = new List<GameObject>();
        m_OK.MouseLeftButtonUp = OKBtn_MouseLeftButtonUp;
        m_Cancel.MouseLeftButtonUp = OKBtn_MouseLeftButtonUp;
        m_TurnBtn.MouseLeftButtonUp = TurnBtn_MouseLeftButtonUp;
        m_CancelBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_WaitingQueue, false, false, true, true, null);
        };
        Title = Localization.Get("STR_NOTICE");
        int recommendServerOpen = Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("RecommondServerOpen", true));
        if (recommendServerOpen == 1)
        {
            StartDataTimer();
        }
    }

    public override void Close()
    {
        // Makes repeated Close calls no-ops, so callbacks and coroutine stops run once per open.
        if (!m_bIsOpen)
        {
            return;
        }
        base.Close();
        if (getDataTimerIenumeratoator != null)
        {
            // Stopped on MainGame._current because StartDataTimer started it there.
            MainGame._current.StopCoroutine(getDataTimerIenumeratoator);
            getDataTimerIenumeratoator = null;
        }
        getDataTimerIsStart = false;
        useTime = 0;
        if (ListObj != null)
        {
            ListObj.Clear();
            ListObj = null;
        }
        // Closing in a frame where Escape or Home went down counts as confirming, so buttonClick
        // fires. When Close comes from OKBtn_MouseLeftButtonUp, buttonClick is already null and
        // nothing fires twice.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            if (buttonClick != null)
            {
                buttonClick(this, EventArgs.Empty);
            }
            buttonClick = null;
        }
    }

    private void InitTextInPrefabs()
    {
        m_OK.Text = Localization.Get("STR_Common_Sure");
    }

    /// <summary>
    /// toWaitFor must be stored before WaitingSeconds is set, since its non-positive branch reads
    /// it. The shown count is capped at 1000 (2500 shows 1000), but the fallback countdown uses the
    /// uncapped value.
    /// </summary>
    public void RefreshWaitingQueue(int toWaitFor, int leftSeconds)
    {
        this.toWaitFor = toWaitFor;
        TextFiled_2 = Localization.Get("STR_SHENGYURENSHU6649") + "[7ae47a]" + ((toWaitFor > 1000) ? 1000 : toWaitFor) + "[-]";
        WaitingSeconds = leftSeconds;
    }

    /// <summary>
    /// Once a second it recomputes whole seconds left. For example, 125400 ms left gives 125, shown
    /// as 02 minutes 05 seconds. Under one second left, second is 0 and the label keeps its
    /// previous text until the deadline passes.
    /// </summary>
    protected IEnumerator TickProc()
    {
        while (true)
        {
            long ticks = Global.GetCorrectLocalTime();
            long nextTicks = longTicks;
            if (nextTicks > ticks)
            {
                int second = (int)((nextTicks - ticks) / 1000);
                if (second > 0)
                {
                    TextFiled_3 = "[8dacc8]" + Localization.Get("STR_YUJIDENGDAISHIJIAN6650") + GetTimeStrBySecEx(second) + "[-]";
                }
            }
            else
            {
                // At the deadline, a missing connection or a closed socket triggers the OK path,
                // which fires buttonClick and closes the window; with no game instance, only the
                // label is cleared.
                var tcpGame = GameInstance.Game;
                if (tcpGame != null)
                {
                    if (!tcpGame.ConnectedState || !tcpGame.GameClient.CurrentSocket.Connected)
                    {
                        OKBtn_MouseLeftButtonUp(null);
                    }
                }
                TextFiled_3 = string.Empty;
                if (aTmUIPanel != null)
                    if (IenumTickProc != null)
                    {
                        // The coroutine stops itself through the stored reference, so the
                        // following yield never resumes.
                        aTmUIPanel.StopCoroutine(IenumTickProc);
                    }
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Splits seconds into days, hours, minutes and seconds, drops leading zero units, and
    /// zero-pads each remaining part to two digits in white markup followed by its unit. 3725 gives
    /// 01h 02min 05s; 3605 keeps the inner zero as 01h 00min 05s; 0 gives an empty string.
    /// </summary>
    public static string GetTimeStrBySecEx(double sec)
    {
        int iDay = 86400;
        int iHour = 3600;
        int iMinu = 60;
        int[] retArray = new int[4]
        {
            (int)sec / iDay,
            (int)(sec % iDay) / iHour,
            (int)sec % iDay % iHour / iMinu,
            (int)sec % iDay % iHour % iMinu
        };
        string[] strTimeArray = new string[4]
        {
            Localization.Get("STR_TIAN506"),
            Localization.Get("STR_XIAOSHI1935"),
            Localization.Get("STR_FEN1936"),
            Localization.Get("STR_MIAO1937")
        };
        List<int> timeParts = new List<int>();
        timeParts.AddRange(retArray);
        List<string> unitNames = new List<string>();
        unitNames.AddRange(strTimeArray);
        while (timeParts.Count > 0 && timeParts[0] == 0)
        {
            timeParts.RemoveAt(0);
            unitNames.RemoveAt(0);
        }
        string lastTime = string.Empty;
        for (int i = 0; i < timeParts.Count; i++)
        {
            lastTime += (timeParts[i] >= 10) ? ("[ffffff]" + timeParts[i] + "[-]") : ("[ffffff]0" + timeParts[i] + "[-]");
            lastTime += unitNames[i];
        }
        return lastTime;
    }

    /// <summary>
    /// The callback is cleared before Close so Close's Escape/Home branch cannot fire it again.
    /// </summary>
    private void OKBtn_MouseLeftButtonUp(GameObject sender)
    {
        if (buttonClick != null)
        {
            buttonClick(this, EventArgs.Empty);
        }
        buttonClick = null;
        Close();
    }

    /// <summary>
    /// Only turnClick is consumed here; buttonClick stays assigned.
    /// </summary>
    private void TurnBtn_MouseLeftButtonUp(GameObject sender)
    {
        if (turnClick != null)
        {
            turnClick(this, EventArgs.Empty);
        }
        turnClick = null;
        Close();
    }

    /// <summary>
    /// Fetches once immediately, then counts one tick per second and refetches when useTime reaches
    /// totalTime; with 60 the next fetch follows 60 ticks. Each fetch is awaited, so counting
    /// pauses while a request is in flight.
    /// </summary>
    private IEnumerator GetDataTimer()
    {
        int showTime = totalTime;
        updateDataTime(null, showTime);
        yield return MainGame._current.StartCoroutine(GetData());
        while (getDataTimerIsStart)
        {
            yield return mWaitForSeconds;
            useTime++;
            showTime = totalTime - useTime;
            updateDataTime(null, showTime);
            if (useTime >= totalTime)
            {
                yield return MainGame._current.StartCoroutine(GetData());
                useTime = 0;
            }
        }
    }

    private void updateDataTime(UILabel labelTime, int time)
    {
        if (labelTime == null)
        {
            return;
        }
        labelTime.text = time.ToString();
    }

    /// <summary>
    /// A null parameter converts to 0, so the loop flag is false and only the initial fetch runs;
    /// nothing starts when MainGame._current is null.
    /// </summary>
    private void StartDataTimer()
    {
        totalTime = Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("RankRefreshTime", true));
        MUDebug.Log("totalTime:" + totalTime);
        getDataTimerIsStart = ((totalTime <= 0) ? false : true);
        useTime = 0;
        mWaitForSeconds = new WaitForSeconds(1);
        getDataTimerIenumeratoator = GetDataTimer();
        if (MainGame._current != null)
        {
            MainGame._current.StartCoroutine(getDataTimerIenumeratoator);
        }
    }

    /// <summary>
    /// The URL comes from the server-list state: the default state uses the recommended list URL,
    /// ConnectWithIP uses the fallback IP, and any other state leaves it empty. The requested
    /// server id comes from PlayerPrefs under the uid parameter with colons removed, or under
    /// LastServerInfoID when the uid is missing or -1, and falls back to the LastServerInfoID
    /// integer when it is positive.
    /// </summary>
    public IEnumerator GetData(bool isRefreshUI = true)
    {
        Super.ShowNetWaiting(null, false);
        string ServerListURL = string.Empty;
        if (LoginLogic.mGetServerListState == default(LoginLogic.GetServerListState))
        {
            ServerListURL = Global.RecommondServerListURL;
        }
        else if (LoginLogic.mGetServerListState == LoginLogic.GetServerListState.ConnectWithIP)
        {
            ServerListURL = "http://" + LoginLogic.mGetServerListIP;
        }
        MUDebug.Log(string.Format("ServerListURL RecommondServerListURL：{0}", ServerListURL));
        string str_url_parameter_uid = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);
        if (string.IsNullOrEmpty(str_url_parameter_uid) || str_url_parameter_uid == "-1")
        {
            str_url_parameter_uid = "LastServerInfoID";
        }
        string serverConfigID = PlayerPrefs.GetString(str_url_parameter_uid);
        if (string.IsNullOrEmpty(serverConfigID))
        {
            int lastServerInfoID = PlayerPrefs.GetInt("LastServerInfoID");
            if (lastServerInfoID > 0)
            {
                serverConfigID = lastServerInfoID.ToString();
            }
        }
        byte[] postData = null;
        if (LoginLogic.IsChangeJson)
        {
            if (LoginLogic.mGetServerListState == default(LoginLogic.GetServerListState))
            {
                ServerListURL = Global.RecommondServerListURL;
            }
            else if (LoginLogic.mGetServerListState == LoginLogic.GetServerListState.ConnectWithIP)
            {
                ServerListURL = "http://" + LoginLogic.mGetServerListIP;
            }
            MUDebug.Log("ischangeJson=true url=" + ServerListURL);
            string time = TimeManager.GetCorrectLocalTime().ToString();
            // The hash is MD5 over fixed text plus the same time string sent in lTime, pairing the
            // signature with its input.
            string md5 = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + time);
            string openId = Msdk.WGPlatformUnity.openId;
            string platId = PlatSDKMgr.MSDKPlatId();
            string areaId = PlatSDKMgr.MSDKAreaId();
            Hashtable jsonTable = new Hashtable();
            jsonTable["lTime"] = time;
            jsonTable["strMD5"] = md5;
            jsonTable["strUID"] = openId;
            jsonTable["AreaId"] = areaId;
            jsonTable["AppLevelUpVerCode"] = Global.AppLevelUpVerCode;
            jsonTable["PtId"] = platId;
            jsonTable["ServerIds"] = serverConfigID;
            jsonTable["isqueue"] = "1";
            postData = Encoding.UTF8.GetBytes(MUJson.jsonEncode(jsonTable));
        }
        else
        {
            ClientServerListData requestData = new ClientServerListData();
            requestData.lTime = TimeManager.GetCorrectLocalTime();
            requestData.strMD5 = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + requestData.lTime.ToString());
            requestData.ServerIds = serverConfigID;
            requestData.PtId = PlatSDKMgr.MSDKPlatId();
            requestData.AreaId = PlatSDKMgr.MSDKAreaId();
            postData = DataHelperEx.ObjectToBytes<ClientServerListData>(requestData);
        }
        Dictionary<string, string> headDic = new Dictionary<string, string>();
        headDic.Add("Content-Type", "application/x-www-form-urlencoded");
        headDic.Add("Content-Length", postData.Length + string.Empty);
        // Passing post data makes WWW send a POST with these headers.
        WWW www = new WWW(ServerListURL, postData, headDic);
        yield return www;
        MUDebug.Log("1RecommondServerListURL url=" + ServerListURL);
        if (!string.IsNullOrEmpty(www.error))
        {
            MUDebug.Log("RecommondServerListURL wwwerror=" + www.error);
            Super.HideNetWaiting();
            // On error, if an IP fallback exists and is not in use yet, the state switches to
            // ConnectWithIP and the request is retried once against that address. Otherwise a
            // disconnect message is shown.
            if (!string.IsNullOrEmpty(LoginLogic.mGetServerListIP) && LoginLogic.mGetServerListState != LoginLogic.GetServerListState.ConnectWithIP)
            {
                LoginLogic.mGetServerListState = LoginLogic.GetServerListState.ConnectWithIP;
                if (MainGame._current != null)
                {
                    StartCoroutine(GetData(true), "WaitingQueueUILogic.GetData", true);
                }
            }
            else
            {
                MsgBoxUILogic.MsgBoxStyle msgBoxStyle = new MsgBoxUILogic.MsgBoxStyle();
                msgBoxStyle.ContentTxtAlign = NGUIText.Alignment.Center;
                msgBoxStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
                TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_Common_NotConnected"), OnMsgBoxDisConnectYesClick, null, msgBoxStyle, string.Empty, string.Empty, true, -1, null, null, true);
            }
        }
        else
        {
            // The response is decoded with DataHelperEx whichever request format was sent.
            BuffServerListDataEx listDataEx = DataHelperEx.BytesToObject<BuffServerListDataEx>(www.bytes, 0, www.bytes.Length);
            if (listDataEx == null)
            {
                Super.HideNetWaiting();
                MUDebug.LogError(ServerListURL + ":没有找到远程的ServerList.xml:listDataEx == null" + (listDataEx == null));
            }
            else
            {
                List<BuffServerInfo> currentServerInfos = listDataEx.RecommendListServerData;
                Super.HideNetWaiting();
                www.Dispose();
                www = null;
                Dictionary<string, string> status = new Dictionary<string, string>();
                status.Add("serverid", Global.Data.GameServerID + string.Empty);
                status.Add("openid", Msdk.WGPlatformUnity.openId);
                Msdk.WGPlatform.Instance.WGReportEvent("selectserver", status, true);
                // ListObj is null once Close has run, so results that arrive after the window
                // closes are dropped.
                if (currentServerInfos != null && ListObj != null)
                {
                    // All pooled items are hidden first; GetObj then reactivates them in order, so
                    // items beyond the new count stay hidden.
                    for (int i = 0; i < ListObj.Count; i++)
                    {
                        ListObj[i].SetActive(false);
                    }
                    MUDebug.LogError("RecommendServerInfos.Count:" + currentServerInfos.Count);
                    for (int i = 0; i < currentServerInfos.Count; i++)
                    {
                        GameObject go = GetObj();
                        TMButton btn_clickTurn = go.transform.FindChild(TurnBtn).GetComponent<TMButton>();
                        BuffServerInfo currentInfo = currentServerInfos[i];
                        if (currentInfo != null)
                        {
                            MUDebug.LogError("RecommondServerListURL--->currentInfo strServerName:" + currentInfo.strServerName + " nServerID:" + currentInfo.nServerID + " IP:" + currentInfo.strURL + " nServerPort:" + currentInfo.nServerPort);
                        }
                        // The handler reads the info from the SelectServerItem on the button's
                        // parent instead of capturing currentInfo, so a reused pooled item reports
                        // whatever its latest RefreshUI set.
                        btn_clickTurn.MouseLeftButtonUp = delegate(GameObject s)
                        {
                            BuffServerInfo tmpCurrentInfo = null;
                            if (s != null && s.transform.parent != null)
                            {
                                SelectServerItem tmpCtrlScript = s.transform.parent.GetComponent<SelectServerItem>();
                                if (tmpCtrlScript != null)
                                {
                                    tmpCurrentInfo = tmpCtrlScript.mServerInfo;
                                }
                            }
                            if (tmpCurrentInfo == null)
                            {
                                MUDebug.LogError("Select Server Error");
                            }
                            if (tmpCurrentInfo != null)
                            {
                                MUDebug.LogWarning("WaitingQueueUILogic currentInfo:" + tmpCurrentInfo.strServerName + ",serverip:" + tmpCurrentInfo.strURL + ",port:" + tmpCurrentInfo.nServerPort);
                            }
                            if (quickEnterCallBack != null)
                            {
                                // Handlers receive the server info as sender and must cast it and
                                // allow for null.
                                quickEnterCallBack(tmpCurrentInfo, new EventArgs());
                            }
                        };
                        SelectServerItem ctrlScript = go.GetComponent<SelectServerItem>();
                        ctrlScript.RefreshUI(currentServerInfos[i]);
                        ctrlScript.Init();
                    }
                    // Re-laying out the grid after activation changes places only the visible
                    // items.
                    m_ServerListGrid.GetComponent<UIGrid>().Reposition();
                }
            }
        }
    }

    /// <summary>
    /// Reuses the first inactive pooled item, otherwise instantiates the template under the grid
    /// and adds it to the pool; this relies on GetData's hiding pass to free items.
    /// </summary>
    private GameObject GetObj()
    {
        int i;
        for (i = 0; i < ListObj.Count; i++)
        {
            if (!ListObj[i].activeSelf)
            {
                ListObj[i].SetActive(true);
                return ListObj[i];
            }
        }
        GameObject go = NGUITools.AddChild(m_ServerListGrid, m_XuanFuServerItem);
        go.SetActive(true);
        ListObj.Add(go);
        return go;
    }

    /// <summary>
    /// After the disconnect message, the refresh interval becomes 30 seconds, so if the refresh
    /// loop is running, the next attempt comes 30 ticks after the failed one.
    /// </summary>
    private void OnMsgBoxDisConnectYesClick(GameObject go)
    {
        totalTime = 30;
    }
}
