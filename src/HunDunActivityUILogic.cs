/*
 * Shows the cross-server boss activity window: it picks the activity entry that matches the
 * player's level, fills the info lines, loads the boss model, ticks a countdown label and sends
 * the player to the activity map. Open asks for the cross-server conditions when the player is not
 * on a cross-server map, and stays in a waiting state until the matching reply arrives. After the
 * UI loads, it asks for the live monster list; that reply, from the observer registered in
 * RegisterSocketEvent, stores the list and redraws the info lines with an alive count. Update
 * drives the once-a-second countdown refresh.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using Server;
using AldaRix.GameFramework.Logic;
using RalroTia;
using UnityEngine;
using Server.Tools;
using AldaRix.GameFramework;
using AldaRix.UIEngine;

public class HunDunActivityUILogic : ActivityShowUIBaseLogic
{
    /// <summary>
    /// 注册网络通信处理函数: the cross-server world's conditions and the bosses alive reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The conditions reply is only used as a signal to end the waiting state; its payload is
        // ignored.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_KUAFU_CONDITION, e => HandleMsg());
        // The whole payload is deserialized into the monster state list, which HandleInfo stores
        // before it redraws the info lines.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERY_KFSMONSTER_ITEM, e => HandleInfo(DataHelperEx.BytesToObject<KuaFuMonsterStateList>(e.bytesData, 0, e.bytesData.Length)));
    }

    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";

    private const string ModelObj = "ModelObj";

    protected UILabel m_ActivityLeftTimeLb;

    private GameObject m_ModelObj;

    private ActivityAllVO curActivityVo;

    private float m_TimeDelta;

    private bool m_CountTime;

    protected StringBuilder m_StringBuilder = new StringBuilder();

    /// <summary>
    /// Start times parsed from the chosen entry's OpenTime string; the countdown label is computed
    /// from this list.
    /// </summary>
    public List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();

    private List<DateTime> OpenTime = new List<DateTime>();

    //当前存活怪物数量
    private KuaFuMonsterStateList mosnStateList;

    /// <summary>
    /// Filled through the out parameter on every countdown refresh.
    /// </summary>
    protected int timeToOpen;

    /// <summary>
    /// True from the moment Open sends a conditions request until HandleMsg sees the reply; GotoMap
    /// does nothing while it is set.
    /// </summary>
    private bool isSend = false;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_KunDunNinXi;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // The conditions request is only needed off cross-server maps, so isSend stays false there
        // and entering works at once.
        if (!Global.isKuaFuMap())
        {
            isSend = true;
            //不在跨服地图时，给服务器发送请求
            GameInstance.Game.SendRequestKuaFuCondition();
        }
        // Runs before base.Open so curActivityVo and beginTimeList are in place before the load
        // callbacks that read them.
        LoadStaticInfo();
        base.Open();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComonenet();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        // The alive count line is missing until this request's reply reaches HandleInfo, which
        // then rebuilds the info lines.
        RequestAliveMonsterList();
        RefreshStaticInfo();
    }

    /// <summary>
    /// 加载静态数据
    /// </summary>
    private void LoadStaticInfo()
    {

        // The loop has no break, so when several entries cover the player's level the last one
        // wins. Example: with ranges 1-100 and 101-200 and level 150, the second entry is chosen.
        // If none match, the first entry is used.
        ListView<ActivityAllVO> vos = GetVoData(ActivityTeamType.HunDunMoWang);
        if (vos != null && vos.Count > 0)
        {
            foreach (var item in vos)
            {
                var min = item.MinLevel;
                var max = item.MaxLevel;
                var level = Global.Data.roleData.Level;
                if (level >= min && level <= max)
                {
                    curActivityVo = item;
                }
            }
            if (curActivityVo == null)
            {
                curActivityVo = vos[0];
            }
            if (curActivityVo != null)
            {
                beginTimeList = UIHelper.ParserTimeListString(curActivityVo.OpenTime);
            }
        }
    }

    /// <summary>
    /// 刷新静态界面
    /// </summary>
    private void RefreshStaticInfo()
    {
        // Nothing is drawn if LoadStaticInfo found no entries.
        if (curActivityVo == null)
        {
            return;
        }
        // 设置基本信息
        SetBaseInfo(curActivityVo);
        // 设置地图等基本信息
        RefreshMapInfo();
        int dir = 0;
        try
        {
            // The third comma-separated field of ModelId is the model direction; if it is missing
            // or not a number, the error is logged and the direction stays 0.
            dir = Convert.ToInt32(curActivityVo.ModelId.Split(',')[2]);
        }
        catch (Exception ex)
        {
            MUDebug.LogError(ex.ToString());
        }
        // m_ModelObj is looked up in GetComonenet during InitializeComponent, which must have run
        // before this point.
        UIHelper.LoadMonsterRes(m_ModelObj.GetComponent<Modal3DShow>(), curActivityVo.BossId, dir, OnMonsterLoadCompleted);
        //解析界面定时结算时间
        if (curActivityVo != null)
        {
            string str = curActivityVo.OpenTime; 
            if (!string.IsNullOrEmpty(str))
            {
                // Each comma-separated part is a range split on '-', and only its start time is
                // parsed. Parts that are empty, or whose start is empty, are skipped.
                string[] data = str.Split(',');
                if (data != null && data.Length > 0)
                {
                    string value = null;
                    for (int i = 0; i < data.Length; i++)
                    {
                        value = data[i];
                        if (!string.IsNullOrEmpty(value))
                        {
                            var time = value.Split('-');
                            if (time != null && time.Length > 0 && !string.IsNullOrEmpty(time[0]))
                            {
                                OpenTime.Add(DateTime.Parse(time[0]));
                            }
                        }
                    }
                }
            }
        }
        // 启动倒数
        StartCount();
    }

    /// <summary>
    /// Rebuilds the whole info list on each call, so HandleInfo can call it again to add the alive
    /// count without doubling the other lines.
    /// </summary>
    private void RefreshMapInfo()
    {
        List<string> infoes = new List<string>();
        // 推荐等级
        infoes.Add(string.Format(Localization.Get("STR_TUIJIANDENGJI389"), Global.SetLevel(curActivityVo.MinLevel), Global.SetLevel(curActivityVo.MaxLevel)));
        // 活动时间
        infoes.Add(string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), curActivityVo.HuoDongTime));
        // 活动地图
        var mapConfigData = ConfigVO<SettingMapVO>.Instance.GetData(curActivityVo.HuoDongMap);
        if (mapConfigData != null)
        {
            infoes.Add(string.Format(Localization.Get("STR_SHUAXINDIDIAN5300"), mapConfigData.Name));
        }

        //存活数量
        if (mosnStateList != null && mosnStateList.data != null)
        {
            // Shows alive versus total. Example: entries with states 1, 0, 1 give 2 of 3.
            infoes.Add(string.Format(Localization.Get("STR_SHENGYUSHULIANG6271"), GetAliveCount(), mosnStateList.data.Count));
        }

        SetInfoData(infoes);
    }

    private void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
    {
        go.name = data.typeID.ToString();
        go.transform.parent = m_ModelObj.transform;
        Animator animator = go.GetComponent<Animator>();
        if (null != animator)
            animator.SetBool("Stand", true);
    }
    /// <summary>
    /// Only a MonsterState of exactly 1 counts as alive. A null or empty list gives 0.
    /// </summary>
    private int GetAliveCount()
    {
        int count = 0;
        if (null == mosnStateList || mosnStateList.data == null || mosnStateList.data.Count < 1)
            return count;
        for (int i = 0; i < mosnStateList.data.Count; i++)
        {
            if (mosnStateList.data[i].MonsterState == 1)
            {
                count++;
            }
        }
        return count;
    }
    private void GetComonenet()
    {
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);

        m_ModelObj = GetGameObject(ModelObj);
    }

    protected override void OnBtnEnterClick(GameObject go)
    {
        base.OnBtnEnterClick(go);
        // The player's level is checked against the chosen entry's MinLevel before any travel is
        // tried; a player who is too low gets a hint instead.
        if (curActivityVo != null && Global.Data.roleData.Level < curActivityVo.MinLevel)
        {
            Super.HintMainText( Localization.Get("STR_XUYAODADAOJINRU5233"));
            return;
        }
        //前往地图
        GotoMap();
    }

    private void GotoMap()
    {
        // Entering is ignored while the conditions reply is still pending.
        if (isSend)
            return;
        // 怪物ID
        int bossID = curActivityVo.BossId;
        // 地图ID
        int mapCode = curActivityVo.HuoDongMap;
        // Players already on the activity map get a hint instead of a teleport.
        if (Global.Data.roleData.MapCode == mapCode)
        {
            Super.HintMainText( Localization.Get("STR_YIJINGDAODADANGQIAN2253"));
            return;
        }

        if (PlayZone.GetInstance().scene.Leader.Action == GActions.ChuanGong)
        {
            Super.HintMainText( Localization.Get("STR_ZHENGZAILINGHUNCHUANDAO2251"));
            return;
        }

        SettingMapVO mapVO = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
        // Costs 2000 if the map has no config entry, and otherwise the map's own fee.
        int gold = 2000;
        if( mapVO != null )
        {
            gold = mapVO.ShiJieChuanSong;
        }
        bool IsChuanSong = false;
        string VIPLevel = ConfigSystemParam.GetSystemParamByName("VIPChuanSong");
        // Players whose VIP level is at or above the VIPChuanSong system parameter skip the gold
        // check. Otherwise the fee must not be more than Money1. Example: a fee of 2000 with 1500
        // gold shows the not-enough-gold hint.
        IsChuanSong = VipManager.GetVIPLeve() >= Convert.ToInt32(VIPLevel);
        if (!IsChuanSong)
        {
            if (gold > Global.Data.roleData.Money1)
            {
                Super.HintMainText( Localization.Get("STR_JINBIBUZUWUFA2249"));
                return;
            }    
        }
        // Auto-fighting is stopped before the map change is requested.
        Global.Data.GameScene.StopAutoFollowFight();
        GameInstance.Game.SpriteGotToMap(mapCode);
        // The parent cross-server activity list is closed along with this window.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuActivity,false, false);
        Close();
    }

    private bool TansportPoint(int type, int taskID, int npcID, int mapCode, int toPosX, int toPosY, bool forceTansport = false)
    {
        AldaRix.Drawing.Point point = new AldaRix.Drawing.Point(toPosX, toPosY);
        if (point.X == -1 || point.Y == -1)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")), 0, -1, -1, 0, 10000);
            return true;
        }

        if (forceTansport)
        {
            if (Super.CanTransport(mapCode))
            {
                GameInstance.Game.SpriteTaskTransport(mapCode, point.X, point.Y, 0);
            }
        }
        else
        {
            Global.Data.GameScene.AutoFindRoad(mapCode, point, 0, ExtActionTypes.EXTACTION_NONE);
        }

        return true;
    }
    private void TransToMap(int mapCode)
    {
        if (PlayZone.GetInstance().scene.Leader.Action == GActions.ChuanGong)
        {
            Super.HintMainText( Localization.Get("STR_ZHENGZAILINGHUNCHUANDAO2251"));
            return;
        }
        SettingMapVO mapVO = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
        int gold = 2000;
        if (mapVO != null)
        {
            gold = mapVO.ShiJieChuanSong;
        }
        bool IsChuanSong = false;
        string VIPLevel = ConfigSystemParam.GetSystemParamByName("VIPChuanSong");
        IsChuanSong = VipManager.GetVIPLeve() >= Convert.ToInt32(VIPLevel);
        if (!IsChuanSong)
        {
            if (gold > Global.Data.roleData.Money1)
            {
                Super.HintMainText( Localization.Get("STR_JINBIBUZUWUFA2249"));
                return;
            }
        }
        if (PlayZone.OnPreChangeMap(mapCode, 0))
            return;

        if (Global.Data.roleData.MapCode == mapCode)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_MA_SAME_MAP"));
            return;
        }

        Global.Data.GameScene.StopAutoFollowFight();
        SystemHelpMgr.OnAction(UIObjIDs.WorldMapTrans, HelpStateEvents.Clicked, mapCode);
        GameInstance.Game.SpriteGotToMap(mapCode);
        Close();
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        // Closes by window type through TMUITool rather than by calling Close directly.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_KunDunNinXi, false, false);
    }

    #region 时间
    /// <summary>
    /// Resets the accumulator and, by default, fills the label at once so it is not blank for the
    /// first second.
    /// </summary>
    private void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0;
        if (updateImmediately)
            UpdateOneSec();
    }

    private void UpdateOneSec()
    {
        m_ActivityLeftTimeLb.text = ActivityTipManager.GetActivityTimeStrNext(beginTimeList, out timeToOpen);
    }

    /// <summary>
    /// Deltas are added up, and one second is taken off per refresh, so any leftover time carries
    /// over. Example: frames of 0.6 and 0.6 give 1.2, one refresh, and 0.2 left. Only one refresh
    /// runs per frame.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (m_CountTime)
        {
            m_TimeDelta = m_TimeDelta + deltaTime;
            if (m_TimeDelta > 1)
            {
                UpdateOneSec();
                m_TimeDelta--;
            }
        }
    }
    #endregion

    #region 服务器返回
    /// <summary>
    /// Replaces the previous list outright and redraws only the info lines, not the model or the
    /// countdown.
    /// </summary>
    public void HandleInfo(KuaFuMonsterStateList result)
    {
        mosnStateList = result;
        //刷新界面
        RefreshMapInfo();
    }
    #endregion

    #region 发送请求

    public void HandleMsg()
    {
        isSend = false;
    }
   

    #endregion

    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_KUNDUNNINXI_PATH;
    }


    /// <summary>
    /// Static so it can be called from elsewhere; the reply is only handled while an instance has
    /// the observer registered.
    /// </summary>
    public static void RequestAliveMonsterList()
    {
        string msg = TMTools.GetStringWithSplitStr(":", 1);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_KFSMONSTER_ITEM,msg);
    }
}
