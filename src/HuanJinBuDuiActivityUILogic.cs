/*
 * Shows a cross-server boss activity window. It reads the activity records for one activity type,
 * builds one selectable entry per record, and shows the selected record's level range, time, map,
 * remaining bosses and a countdown to its next opening. Two server replies feed the window: the
 * cross-server condition reply clears the isSend flag, and the boss-state list updates the red
 * dots and the alive count. Entering sends the player to the selected record's map after level,
 * location, action and gold checks. A per-frame Update refreshes the countdown label once per
 * second while counting is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;

public class HuanJinBuDuiActivityUILogic : ActivityShowUIBaseLogic
{
    /// <summary>
    /// 注册网络通信处理函数: the cross-server world's conditions and the bosses alive reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The condition reply only clears isSend, which lifts the block that GotoMap keeps while
        // the request sent in Open is outstanding.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_KUAFU_CONDITION, e => HandleMsg());
        // Each boss-state reply is deserialized and passed in as a network result, so it replaces
        // bossDatas and redraws the red dots.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERY_KFSMONSTER_ITEM, e => RefreshInfo(DataHelperEx.BytesToObject<KuaFuMonsterStateList>(e.bytesData, 0, e.bytesData.Length)));
    }

    #region 组件
    protected const string n_TopSp = "TopSp";
    protected UISprite m_TopSp = null;
    protected const string n_DownSp = "DownSp";
    protected UISprite m_DownSp = null;
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
    protected UILabel m_ActivityLeftTimeLb = null;

    protected const string n_BossItem = "BossItem";
    protected GameObject m_BossItem = null;
    protected const string n_ModelObj = "ModelObj";
    protected GameObject m_ModelObj = null;

    protected const string n_ScrollView = "ScrollView";
    protected UIScrollView m_ScrollView = null;
    protected const string n_ProgressBar = "ProgressBar";
    protected UIProgressBar m_ProgressBar = null;
    protected const string n_Grid = "Grid";
    protected UIGrid m_Grid = null;

    #endregion

    /// <summary>
    /// Entries are kept in creation order; RefreshStaticInfo auto-selects index 0.
    /// </summary>
    protected ListView<ActivityHuanJinItem> m_ItemUIs = new ListView<ActivityHuanJinItem>();

    /// <summary>
    /// The boss model preview in SetCurShow runs only when this is true.
    /// </summary>
    private bool EnableModal = false;

    /// <summary>
    /// Seconds accumulated since the last countdown redraw; Update consumes it one second at a
    /// time.
    /// </summary>
    private float m_TimeDelta = 0f;
    private bool m_CountTime = false;

    protected ActivityHuanJinItem m_CurItemUI = null;

    private ActivityAllVO curActivityVo;
    private ListView<ActivityAllVO> curActivityVoList;

    /// <summary>
    /// The latest boss-state list from the server, replaced whole on each reply and read by
    /// GetAliveCount, GetTotalCount and HasBossAlive.
    /// </summary>
    private KuaFuMonsterStateList bossDatas;
    /// <summary>
    /// Opening times parsed from the selected record's OpenTime, used by UpdateOneSec to build the
    /// countdown text.
    /// </summary>
    List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();
    private int timeToOpen;

    private bool isSend;//是否已经请求

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HuanJinBuDui;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// The records are loaded before base.Open so they are ready when the layout finishes loading.
    /// Outside a cross-server map the condition request is sent and isSend is set, which blocks
    /// travel until HandleMsg runs.
    /// </summary>
    public override void Open()
    {
        LoadStaticInfo();
        if (!Global.isKuaFuMap())
        {
            isSend = true;
            GameInstance.Game.SendRequestKuaFuCondition();
        }
        base.Open();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComonenet();
    }

    /// <summary>
    /// The boss-state request goes out before the entries are built. A fast reply would still
    /// update bossDatas, but its red dots would only cover entries that already exist.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        //请求活动boss列表
        RequestAliveMonsterList();

        RefreshStaticInfo();
    }

    #region 活动信息
    private void LoadStaticInfo()
    {
       curActivityVoList = GetVoData(ActivityTeamType.HuangJinBuDui);
    }

    /// <summary>
    /// Builds the entries only when records exist; with a null or empty list the window keeps an
    /// empty grid and the default enter label.
    /// </summary>
    private void RefreshStaticInfo()
    {
        if (curActivityVoList != null && curActivityVoList.Count > 0)
        {
            foreach (var item in curActivityVoList)
            {
                if (item == null) continue;
                // Each entry is a clone of the template object under the grid, named by the record
                // ID.
                GameObject itemObj = NGUITools.AddChild(m_Grid.gameObject, m_BossItem);
                itemObj.SetActive(true);
                itemObj.name = item.ID.ToString();
                UIEventListener.Get(itemObj).onClick = OnBossItemClick;

                ActivityHuanJinItem activityHuanJinItem = itemObj.GetComponent<ActivityHuanJinItem>();

                m_ItemUIs.Add(activityHuanJinItem);

                SettingMapVO mapConfig = ConfigVO<SettingMapVO>.Instance.GetData(item.HuoDongMap);
                if (mapConfig != null)
                {
                    activityHuanJinItem.bossName.text = mapConfig.Name;
                }
                
                activityHuanJinItem.data = item;
                // An entry is Locked only while the role's level is below the record's MinLevel; a
                // level equal to MinLevel unlocks it.
                if (Global.Data.roleData.Level < item.MinLevel)
                {
                    activityHuanJinItem.SetState(ActivityHuanJinItem.HuanJinItemState.Locked);
                }
                else
                {
                    activityHuanJinItem.SetState(ActivityHuanJinItem.HuanJinItemState.Normal);
                }

            }

            // The first entry is selected automatically. If it is Locked, the click only shows the
            // level hint and no record becomes current.
            if (m_ItemUIs.Count > 0)
            {
                OnBossItemClick(m_ItemUIs[0].gameObject);
            }
            //定位
            m_Grid.Reposition();
            m_ScrollView.ResetPosition();

            SetDescWidth(600);
            m_BtnEnter.Label.text = Localization.Get("STR_QIANWANG78");
        }
    }


    /// <summary>
    /// Network calls store the list and redraw the red dots. Local calls pass null and false and
    /// redraw only the info lines for the current record, keeping the stored list.
    /// </summary>
    public void RefreshInfo(KuaFuMonsterStateList infoRet,bool isFromNet=true)
    {      
        //刷新红点
        if (isFromNet && infoRet != null)
        {
            bossDatas = infoRet;
            RefreshRedPoint();
        }

        // With no selected record there is nothing to describe, so no info lines are set and the
        // countdown is not started.
        if (curActivityVo == null)
        {
            return;
        }

        List<string> strList = new List<string>();
        //开启等级
        strList.Add(string.Format(Localization.Get("STR_TUIJIANDENGJI389"), Global.SetLevel(curActivityVo.MinLevel, true, true), Global.SetLevel(curActivityVo.MaxLevel, true, true)));
        //活动时间
        strList.Add(string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), curActivityVo.HuoDongTime));

        SettingMapVO mapConfig = ConfigVO<SettingMapVO>.Instance.GetData(curActivityVo.HuoDongMap);
        if (mapConfig != null)
        {
            strList.Add(string.Format(Localization.Get("STR_SHUAXINDIDIAN5300"), mapConfig.Name));

        }
        //活动boss，还剩xx只
        if (bossDatas != null && bossDatas.data != null)
        {
            strList.Add(string.Format(Localization.Get("STR_SHENGYUSHULIANG6270"), GetAliveCount()));
        }

        SetInfoData(strList);

        // Restarting the count resets the accumulated time and redraws the countdown at once.
        StartCount();
    }

    /// <summary>
    /// Counts entries on the current record's map whose MonsterState is exactly 1. For example,
    /// entries (state 1, map 5), (state 0, map 5) and (state 1, map 7) with current map 5 give 1.
    /// </summary>
    private int GetAliveCount()
    {
        int reallAlive = 0;
        if (bossDatas == null || bossDatas.data == null || bossDatas.data.Count <= 0 || curActivityVo == null)
        {
            return reallAlive;
        }

        for (int i = 0; i < bossDatas.data.Count; i++)
        {
            if (bossDatas.data[i].MonsterState == 1 && curActivityVo.HuoDongMap == bossDatas.data[i].MapCode)
            {
                reallAlive++;
            }
        }
        return reallAlive;
    }
    //没用到
    private int GetTotalCount()
    {
        int total = 0;
        if (bossDatas == null || bossDatas.data == null || bossDatas.data.Count <= 0 || curActivityVo == null)
        {
            return total;
        }

        for (int i = 0; i < bossDatas.data.Count; i++)
        {
            if (curActivityVo.HuoDongMap== bossDatas.data[i].MapCode)
            {
                total++;
            }
        }
        return total;
    }

    /// <summary>
    /// A click on the already-current entry does nothing. A click on a Locked entry only shows the
    /// MinLevel hint. Any other click moves the highlight to the clicked entry and makes it
    /// current.
    /// </summary>
    private void OnBossItemClick(GameObject go)
    {
        ActivityHuanJinItem item = go.GetComponent<ActivityHuanJinItem>();
        if (curActivityVo != null && item.data.ID == curActivityVo.ID)
        {
            return;
        }

        if (item.State == ActivityHuanJinItem.HuanJinItemState.Locked)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_XUYAOJIKAIQI5263"),item.data.MinLevel));
            return;
        }

        for (int i = 0; i < m_ItemUIs.Count; i++)
        {
            if (m_ItemUIs[i] == null)
                continue;
            m_ItemUIs[i].selectObj.SetActive(false);
        }
        item.selectObj.SetActive(true);
        SetCurShow(item);
    }

    /// <summary>
    /// The current record is set before RefreshInfo and SetBaseInfo run, because both read
    /// curActivityVo.
    /// </summary>
    private void SetCurShow(ActivityHuanJinItem itemUI)
    {
        m_CurItemUI = itemUI;
        curActivityVo = itemUI.data;
        RefreshInfo(null,false);

        SetBaseInfo(curActivityVo);
        if (EnableModal)
        {
            NGUITools.DestroyGameObjectChild(m_ModelObj);
            int zoom = 0;
            try
            {
                // Zoom is the third comma-separated field of ModelId; for example "a,b,3" gives 3.
                // A missing or non-numeric field is logged and zoom stays 0.
                zoom = Convert.ToInt32(curActivityVo.ModelId.Split(',')[2]);
            }
            catch (Exception e)
            {
                MUDebug.LogError(e.ToString());
            }
            //活动boss特写
            UIHelper.LoadMonsterRes(m_ModelObj.GetComponent<Modal3DShow>(), curActivityVo.BossId, zoom, OnMonsterLoadCompleted);
        }

        //记录倒计时
        beginTimeList = UIHelper.ParserTimeListString(curActivityVo.OpenTime);
        UpdateOneSec();       
    }

    /// <summary>
    /// The loaded boss model is named by its type ID, parented under the preview object, and set to
    /// its standing animation.
    /// </summary>
    private void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
    {
        go.name = data.typeID.ToString();
        go.transform.parent = m_ModelObj.transform;
        Animator anim = go.GetComponent<Animator>();
        if (null != anim)
        {
            anim.SetBool("Stand", true);
        }
    }
    #endregion

    #region 组件相关
    private void GetComonenet()
    {      
        m_TopSp = GetSprite(n_TopSp, m_ActivityPanel);
        m_DownSp = GetSprite(n_DownSp, m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);
        m_BossItem = GetGameObject(n_BossItem, m_ActivityPanel);
        m_ModelObj = GetGameObject(n_ModelObj, m_ActivityPanel);
        m_ScrollView = GetUIScrollView(n_ScrollView, m_ActivityPanel);
        m_ProgressBar = GetUIProgressBar(n_ProgressBar, m_ActivityPanel);
        m_Grid = GetGrid(n_Grid, m_ActivityPanel);

        Vector3 pos = m_ModelObj.transform.localPosition;
        // Keeps the preview's x and y but moves it to z -800.
        m_ModelObj.transform.localPosition = new Vector3(pos.x, pos.y, -800f);
    }

    protected override void OnBtnEnterClick(GameObject go)
    {
        base.OnBtnEnterClick(go);
        // With no current record the level check is skipped, and GotoMap then returns without
        // doing anything.
        if (curActivityVo != null && Global.Data.roleData.Level < curActivityVo.MinLevel)
        {
            Super.HintMainText(Localization.Get("STR_XUYAODADAOJINRU5233"));//等级不足，无法进入
            return;
        }
        GotoMap();
    }

    //活动传送
    private void GotoMap()
    {
        // Travel is refused while the condition request is outstanding or when no record is
        // selected.
        if (isSend || curActivityVo == null) return;
        int monsterTypeID = curActivityVo.BossId;
        int mapID = curActivityVo.HuoDongMap;
        if(Global.Data.roleData.MapCode == mapID)
        {
           Super.HintMainText(Localization.Get("STR_YIJINGDAODADANGQIAN2253"));
            return;
        }
        if (PlayZone.GetInstance().scene.Leader.Action == GActions.ChuanGong)
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAILINGHUNCHUANDAO2251"));//正在灵魂穿刀，无法传送
            return;
        }
        SettingMapVO mapV = ConfigVO<SettingMapVO>.Instance.GetData(mapID);
        // Falls back to 2000 when the map has no configuration entry; otherwise the map's own cost
        // is used.
        int mapTransCost = 2000;//默认传送花费
        if (mapV != null)
        {
            mapTransCost = mapV.ShiJieChuanSong;
        }
        string VIPTransCost = ConfigSystemParam.GetSystemParamByName("VIPChuanSong");
        // A VIP level at or above the system parameter skips the gold check. The parameter string
        // is converted with Convert.ToInt32, which throws if it is not numeric.
        bool canThoughVIP = (VipManager.GetVIPLeve() < Convert.ToInt32(VIPTransCost)) ? false : true;
        // Without the VIP allowance, travel needs Money1 of at least the cost; for example, a cost
        // of 2000 with 1999 gold is refused.
        if (!canThoughVIP && mapTransCost > Global.Data.roleData.Money1)
        {
            Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA2249"));
            return;
        }
        //停止自动战斗
        Global.Data.GameScene.StopAutoFollowFight();
        GameInstance.Game.SpriteGotToMap(mapID);
        //关闭当前界面，返回活动事物表面
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuActivity, false, false, true, true);
        Close();
    }
    #endregion


    protected override void OnBtnCloseClick(GameObject go)
    {

        base.OnBtnCloseClick(go);
        //关闭当前界面，返回活动事物表面
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_HuanJinBuDui, false, false, true, true);
    }
    #region 时间更新
    /// <summary>
    /// The label is rebuilt from beginTimeList, and timeToOpen receives the out value from the same
    /// call.
    /// </summary>
    private void UpdateOneSec()
    {
        //更新倒计时   
        m_ActivityLeftTimeLb.text = ActivityTipManager.GetActivityTimeStrNext(beginTimeList,out timeToOpen,string.Empty);
    }

    void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0f;
        if (updateImmediately)
            UpdateOneSec();
    }
    #endregion

    /// <summary>
    /// 刷新红点
    /// </summary>
    private void RefreshRedPoint()
    {
        if (m_ItemUIs == null)
            return;
        for (int i = 0; i < m_ItemUIs.Count; ++i)
        {
            //活动图个死亡判断
            bool isDie = HasBossAlive(m_ItemUIs[i].data.HuoDongMap);
            bool isLock = (m_ItemUIs[i].State == ActivityHuanJinItem.HuanJinItemState.Locked);
            m_ItemUIs[i].tip.SetActive(isDie && !isLock);
        }
    }

    /// <summary>
    /// Returns true when any entry on the given map has MonsterState above 0. Locked entries still
    /// get no red dot.
    /// </summary>
    private bool HasBossAlive(int mapCode)
    {
        if (bossDatas != null && bossDatas.data != null)
        {
            for (int j = 0; j < bossDatas.data.Count; ++j)
            {

                if (bossDatas.data[j].MapCode != mapCode)
                {
                    continue;
                }
                if (bossDatas.data[j].MonsterState > 0)
                {
                    return true;
                }
               
            }
        }
        return false;
    }

    public void HandleMsg()
    {
        isSend = false;
    }
    /// <summary>
    /// Fires once the accumulated time passes one second and keeps the remainder. For example,
    /// frames of 0.6 and 0.6 seconds give 1.2, which triggers one redraw and leaves 0.2.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            if (m_TimeDelta > 1f)
            {
                UpdateOneSec();
                m_TimeDelta -= 1;
            }
        }
    }

    /// <summary>
    /// Static, so it can be called without a window instance; the reply is handled by the observer
    /// registered in RegisterSocketEvent.
    /// </summary>
    public static void RequestAliveMonsterList()
    {
        //当前地图的怪物列表信息
        string cmd = TMTools.GetStringWithSplitStr(":", 2);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERY_KFSMONSTER_ITEM, cmd);
    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_HUANGJINBUDUI_PATH;
    }
}
