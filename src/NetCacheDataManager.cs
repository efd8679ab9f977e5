/*
 * Keeps a short-lived cache of server responses, keyed by command id, for a fixed set of commands
 * that each have a cache duration. REGISTER_POWER_NET_CMD must mark a command as pending before
 * ADD_CMD_DATA will store its response, and storing the response clears that mark.
 * GET_AVAILABLE_CMD_DATA returns a stored entry until it is marked dead. REMOVE_PARENT_CMD_DATA
 * drops the entries linked to an incoming command, and the per-frame Update sweeps out expired
 * entries. All state lives on one lazily created instance that persists across scenes.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using UnityEngine;

public class NetCacheDataManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the Instance getter, which also creates the host GameObject.
    /// </summary>
    private static NetCacheDataManager _instance;

    //卡协议时间缓存
    private Dictionary<int, float> DICT_NEED_CACHE_CMD_TIME;

    //某协议回来后是否需要清除其它协议数据
    //key:子cmdId。[list]:父cmdId
    private Dictionary<int, List<int>> DICT_CMD_CLEAR_CMD;
    /// <summary>
    /// Live entries, one per command id. An entry can remain here after it is marked dead until the
    /// next Update sweep or until it is replaced.
    /// </summary>
    private DictionaryView<int, NetCacheData> dictNetCacheData;

    /// <summary>
    /// Update collects expired ids here so that removal happens after enumeration finishes, and the
    /// dictionary is not changed while it is being enumerated.
    /// </summary>
    private List<int> listNeedDeleteNetCacheCmd;

    //表示该cmd已经向服务器请求--等待回包
    private List<int> listPowerNetRequestCmd;

    /// <summary>
    /// Fields are set up in Awake, not here.
    /// </summary>
    public NetCacheDataManager()
    {
    }

    public static NetCacheDataManager Instance
    {
        get
        {
            // The first access creates a GameObject and adds this component. Unity runs Awake
            // during AddComponent, so the tables exist before the instance is returned.
            if (_instance == null)
            {
                var hostObject = new GameObject("NetCacheDataManager");
                hostObject.layer = LayerMask.NameToLayer("MUUI");
                _instance = hostObject.AddComponent<NetCacheDataManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Stores a response only when three checks pass: the command has a cache duration, the
    /// response is not null, and the command is still pending. Example: if CLEAR_ALL_NET_CACHE_DATA
    /// ran after the request was registered, the pending list is empty and the late response is
    /// discarded.
    /// </summary>
    public static void ADD_CMD_DATA(int cmdId, MUSocketConnectEventArgs MUSocketConnectEventArgs)
    {
        var Instance = NetCacheDataManager.Instance;
        if (!Instance.DICT_NEED_CACHE_CMD_TIME.ContainsKey(cmdId))
        {
            return;
        }

        if (MUSocketConnectEventArgs == null)
        {
            return;
        }

        //再次判断一下是否是我们请求过的协议 如果我们已经清楚了 那么就舍弃这个协议
        if (!Instance.listPowerNetRequestCmd.Contains(cmdId))
        {
            return;
        }

        Instance.AddNetCacheDataByCmd(cmdId, MUSocketConnectEventArgs);
        // Clearing the pending mark means a second response for the same command is dropped until
        // REGISTER_POWER_NET_CMD is called again.
        Instance.UnRegisterPowerNetCmd(cmdId);
    }


    /// <summary>
    /// Returns null both for a missing entry and for one already marked dead.
    /// </summary>
    public static NetCacheData GET_AVAILABLE_CMD_DATA(int cmd)
    {
        var Instance = NetCacheDataManager.Instance;
        return Instance.GetNetCacheDataByCmd(cmd);
    }


    public static bool GET_CMD_IS_CAN_CACHE(int cmd)
    {
        var Instance = NetCacheDataManager.Instance;
        return Instance.GetCmdIsCanCache(cmd);
    }

    /// <summary>
    /// Looks up the parent commands linked to subCmd and drops their cached entries. Example:
    /// CMD_SPR_SIGN_UP, CMD_SPR_SIGN_SUPPLEMENT and CMD_SPR_SIGN_RANDOM_AWARD each drop the
    /// CMD_SPR_SIGN_INFO entry. A subCmd with no links does nothing.
    /// </summary>
    public static void REMOVE_PARENT_CMD_DATA(int subCmd)
    {
        var Instance = NetCacheDataManager.Instance;
        List<int> listParent;
        if (Instance.DICT_CMD_CLEAR_CMD.TryGetValue(subCmd, out listParent) && listParent != null)
        {
            for (var i = 0; i < listParent.Count; i++)
            {
                Instance.RemoveNetCacheDataByCmd(listParent[i]);
            }
        }
    }


    /// <summary>
    /// Marks a command as pending. The call is ignored for a command without a cache duration or
    /// one already pending.
    /// </summary>
    public static void REGISTER_POWER_NET_CMD(int cmd)
    {
        var Instance = NetCacheDataManager.Instance;
        Instance.RegisterPowerNetCmd(cmd);
    }

    public static void CLEAR_ALL_NET_CACHE_DATA()
    {
        var Instance = NetCacheDataManager.Instance;
        Instance.ClearAllNetCacheData();
    }

    public static void DebugLog(string format, params object[] args)
    {
        var bLog = false;
        if (bLog == false)
        {
            return;
        }

        Global.GameDebugError(format, args);
    }

    /// <summary>
    /// Fills the two tables the rest of the class reads, and every cached command gets 30 seconds.
    /// A sub command can be linked to several parents, and a parent to several sub commands. For
    /// example, CMD_SPR_EXECUTEIMPETRATE ends with [CMD_SPR_QUERYIMPETRATEINFO,
    /// CMD_SPR_GETJINDANGOODSLIST], and CMD_SPR_ADD_GOODS with [CMD_SPR_GET_HUNQI_DATA,
    /// CMD_SPR_GET_FASHION_SLIST].
    /// </summary>
    private void RegisterAllCmd()
    {
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_GET_HUNQI_DATA, 30.0f);
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST, 30.0f);
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_QUERYTOTALLOGININFO, 30.0f);
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_SIGN_INFO, 30.0f);
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_QUERYUPLEVELGIFTINFO, 30.0f);
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_QUERY_COMBAT_GIFT, 30.0f);
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_QUERY_GETOLDRESINFO, 30.0f);
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_SELFSALEGOODSLIST2, 30.0f);
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_GETBAITANLOG, 30.0f);
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_QUERYIMPETRATEINFO, 30.0f);
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_GETJINDANGOODSLIST, 30.0f);
        RegisterNeedCacheCmdTime(TCPGameServerCmds.CMD_SPR_SHIELD_DATA, 30.0f);

        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_GETTOTALLOGINAWARD, TCPGameServerCmds.CMD_SPR_QUERYTOTALLOGININFO);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_SIGN_UP, TCPGameServerCmds.CMD_SPR_SIGN_INFO);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_SIGN_SUPPLEMENT, TCPGameServerCmds.CMD_SPR_SIGN_INFO);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_SIGN_RANDOM_AWARD, TCPGameServerCmds.CMD_SPR_SIGN_INFO);

        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_GETEVERYDAYONLINEAWARDGIFT,
            TCPGameServerCmds.CMD_SPR_UPDATEEVERYDAYONLINEAWARDGIFTINFO);

        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_GETUPLEVELGIFTAWARD,
            TCPGameServerCmds.CMD_SPR_QUERYUPLEVELGIFTINFO);

        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_GET_COMBAT_GIFT, TCPGameServerCmds.CMD_SPR_QUERY_COMBAT_GIFT);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_GET_OLDRESOURCE, TCPGameServerCmds.CMD_SPR_QUERY_GETOLDRESINFO);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_QUITFROMBANGHUI, TCPGameServerCmds.CMD_SPR_QUERY_GETOLDRESINFO);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_SHIELD_UP, TCPGameServerCmds.CMD_SPR_SHIELD_DATA);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_HUNQI_LVL_UP, TCPGameServerCmds.CMD_SPR_GET_HUNQI_DATA);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_ADD_GOODS, TCPGameServerCmds.CMD_SPR_GET_HUNQI_DATA);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_SALEGOODS2, TCPGameServerCmds.CMD_SPR_SELFSALEGOODSLIST2);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_GETMARKETPROFITMONEY, TCPGameServerCmds.CMD_SPR_GETBAITANLOG);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_EXECUTEIMPETRATE, TCPGameServerCmds.CMD_SPR_QUERYIMPETRATEINFO);

        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_MOD_GOODS, TCPGameServerCmds.CMD_SPR_GETJINDANGOODSLIST);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_ONEKEY_MOVE_XUNBAO_TO_BAG,
            TCPGameServerCmds.CMD_SPR_GETJINDANGOODSLIST);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_EXECUTEIMPETRATE, TCPGameServerCmds.CMD_SPR_GETJINDANGOODSLIST);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_CTOS_TTOO_DIG, TCPGameServerCmds.CMD_SPR_GETJINDANGOODSLIST);


        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_QUERY_GETOLDRESINFO,
            TCPGameServerCmds.CMD_SPR_QUERY_GETOLDRESINFO);

        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_USEGOODS, TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_ADD_GOODS, TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_CHAT, TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_ROLEPARAMSCHANGE, TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_NOTIFYFORGETTITLE, TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_SETTITLESTATUS, TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST);
        RegisterCmdClearCmd(TCPGameServerCmds.CMD_SPR_NOTIFYTOCHANGETITLE, TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST);
    }

    private void Awake()
    {
        // Keeps the host object across scene loads, so the cache and pending list persist.
        DontDestroyOnLoad(this);
        dictNetCacheData = new DictionaryView<int, NetCacheData>();
        listNeedDeleteNetCacheCmd = new List<int>();
        listPowerNetRequestCmd = new List<int>();

        DICT_NEED_CACHE_CMD_TIME = new Dictionary<int, float>();
        DICT_CMD_CLEAR_CMD = new Dictionary<int, List<int>>();

        // Must run after the dictionaries above are created, because the register helpers write
        // into them.
        RegisterAllCmd();
    }

    /// <summary>
    /// The first duration registered for a command wins, and later calls for that command are
    /// ignored.
    /// </summary>
    private void RegisterNeedCacheCmdTime(TCPGameServerCmds cmds, float time)
    {
        if (DICT_NEED_CACHE_CMD_TIME.ContainsKey((int) cmds))
        {
            return;
        }

        DICT_NEED_CACHE_CMD_TIME.Add((int) cmds, time);
    }

    /// <summary>
    /// Appends parentCmd to the list for subCmd and creates the list on first use. A parent already
    /// in the list is not added twice.
    /// </summary>
    private void RegisterCmdClearCmd(TCPGameServerCmds subCmd, TCPGameServerCmds parentCmd)
    {
        List<int> listParent;
        if (DICT_CMD_CLEAR_CMD.TryGetValue((int) subCmd, out listParent))
        {
            if (listParent != null && !listParent.Contains((int) parentCmd))
            {
                listParent.Add((int) parentCmd);
            }
        }
        else
        {
            listParent = new List<int>();
            listParent.Add((int) parentCmd);
            DICT_CMD_CLEAR_CMD.Add((int) subCmd, listParent);
        }
    }

    private void RegisterPowerNetCmd(int cmd)
    {
        if (listPowerNetRequestCmd.Contains(cmd))
        {
            return;
        }

        if (!DICT_NEED_CACHE_CMD_TIME.ContainsKey(cmd))
        {
            return;
        }

        listPowerNetRequestCmd.Add(cmd);
    }

    private void UnRegisterPowerNetCmd(int cmd)
    {
        if (listPowerNetRequestCmd.Contains(cmd))
        {
            listPowerNetRequestCmd.Remove(cmd);
        }
    }

    /// <summary>
    /// IsDie is set only by the per-frame sweep, by replacement or by removal. So an entry whose
    /// end time has passed is still returned until the next Update tick marks it.
    /// </summary>
    private NetCacheData GetNetCacheDataByCmd(int cmd)
    {
        NetCacheData data;
        dictNetCacheData.TryGetValue(cmd, out data);
        if (data == null || data.IsDie)
        {
            return null;
        }

        return data;
    }

    private bool GetCmdIsCanCache(int cmd)
    {
        return DICT_NEED_CACHE_CMD_TIME.ContainsKey(cmd);
    }

    /// <summary>
    /// An existing entry for the same command is marked dead, released and removed before the new
    /// one is added, which restarts the expiry timer from now.
    /// </summary>
    private bool AddNetCacheDataByCmd(int cmdId, MUSocketConnectEventArgs MUSocketConnectEventArgs)
    {
        if (MUSocketConnectEventArgs == null)
        {
            return false;
        }


        if (!DICT_NEED_CACHE_CMD_TIME.ContainsKey(cmdId))
        {
            return false;
        }

        NetCacheData data = null;
        if (dictNetCacheData.TryGetValue(cmdId, out data))
        {
            data.IsDie = true;
            data.Destroy();
            data = null;
            dictNetCacheData.Remove(cmdId);
        }

        data = new NetCacheData(cmdId, MUSocketConnectEventArgs);
        dictNetCacheData.Add(cmdId, data);

        return true;
    }

    /// <summary>
    /// Looks the entry up through GetNetCacheDataByCmd, so an entry already marked dead is skipped
    /// here and left for the Update sweep to remove.
    /// </summary>
    private void RemoveNetCacheDataByCmd(int cmdId)
    {
        var data = GetNetCacheDataByCmd(cmdId);
        if (data == null)
        {
            return;
        }

        data.IsDie = true;
        data.Destroy();
        dictNetCacheData.Remove(cmdId);
    }

    /// <summary>
    /// Returns 0 for a command without a registered duration, because TryGetValue leaves the
    /// default value on a miss.
    /// </summary>
    public float GetCmdCacheTime(int cmd)
    {
        var time = 0f;
        DICT_NEED_CACHE_CMD_TIME.TryGetValue(cmd, out time);
        return time;
    }

    /// <summary>
    /// Releases every entry and also empties the pending list, so ADD_CMD_DATA discards responses
    /// to requests made before this call.
    /// </summary>
    public void ClearAllNetCacheData()
    {
        if (dictNetCacheData != null)
        {
            var enumerator = dictNetCacheData.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var data = enumerator.Current.Value;
                if (data != null)
                {
                    data.Destroy();
                    data = null;
                }
            }

            dictNetCacheData.Clear();
        }

        if (listNeedDeleteNetCacheCmd != null)
        {
            listNeedDeleteNetCacheCmd.Clear();
        }

        if (listPowerNetRequestCmd != null)
        {
            listPowerNetRequestCmd.Clear();
        }
    }

    /// <summary>
    /// Ticks each entry and releases any that turned dead, then removes their ids in a second pass
    /// after enumeration ends.
    /// </summary>
    private void Update()
    {
        if (dictNetCacheData != null)
        {
            var enumerator = dictNetCacheData.GetEnumerator();
            NetCacheData data;
            while (enumerator.MoveNext())
            {
                data = enumerator.Current.Value;
                if (data != null)
                {
                    data.Update();
                    if (data.IsDie)
                    {
                        data.Destroy();
                        listNeedDeleteNetCacheCmd.Add(data.CmdId);
                    }

                    data = null;
                }
            }

            if (listNeedDeleteNetCacheCmd.Count > 0)
            {
                for (var i = 0; i < listNeedDeleteNetCacheCmd.Count; i++)
                {
                    dictNetCacheData.Remove(listNeedDeleteNetCacheCmd[i]);
                }

                // The scratch list is emptied so that ids do not carry over into the next frame's
                // sweep.
                listNeedDeleteNetCacheCmd.Clear();
            }
        }
    }
}
