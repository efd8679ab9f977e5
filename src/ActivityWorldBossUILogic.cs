/*
 * Drives the world boss activity window. Open asks the server for boss kill values and the boss
 * info dictionary; after the UI loads, InitData builds one list item per world boss activity row
 * and selects the first. Selecting a row through SetCurShow sets m_CurVO, fills the info rows,
 * reloads the 3D model and the open-time list, which Update redraws as a countdown about once a
 * second. Server replies feed RefreshText, which caches kill counts, and NotifyResult, which sets
 * each item's tip and state. The enter button either transports the player or starts pathfinding
 * to the boss map, then closes the activity windows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Server.Data;
using Server.Tools;
using Mellalia.Xml;

using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;

using UnityEngine;
using static AldaRix.GameEngine.Network.GameInstance;


public class ActivityWorldBossUILogic : ActivityShowUIBaseLogic
{
    /// <summary>
    /// Names of child objects looked up under m_ActivityPanel in InitializeComponent.
    /// </summary>
    protected const string n_TopSp = "TopSp";
    protected const string n_DownSp = "DownSp";
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
    protected const string n_KillNumLb = "KillNumLb";
    protected const string n_BossItem = "BossItem";
    protected const string n_ModelObj = "ModelObj";
    protected const string n_ScrollView = "ScrollView";
    protected const string n_ProgressBar = "ProgressBar";
    protected const string n_Grid = "Grid";

    protected UISprite m_TopSp;
    protected UISprite m_DownSp;
    protected UILabel m_ActivityLeftTimeLb;
    protected UILabel m_KillNumLb;
    protected GameObject m_BossItem;
    protected GameObject m_ModelObj;
    protected UIScrollView m_ScrollView;
    protected UIProgressBar m_ProgressBar;
    protected UIGrid m_Grid;

    /// <summary>
    /// Kept index-aligned with m_VODatas: NotifyResult reads m_ItemUIs[index] for m_VODatas[index],
    /// so null rows get null placeholders.
    /// </summary>
    protected ListView<ActivityBossItemUI> m_ItemUIs = new ListView<ActivityBossItemUI>();
    /// <summary>
    /// Refilled in SetCurShow from the boss's TimePoints in the map monster XML, one parsed time
    /// per '|' segment.
    /// </summary>
    private List<DateTime> OpenTime = new List<DateTime>();
    protected StringBuilder m_StringBuilder = new StringBuilder();

    /// <summary>
    /// Seconds gathered since the last countdown refresh; Update subtracts 1 each time it passes 1.
    /// </summary>
    private float m_TimeDelta = 0;
    private bool m_CountTime = false;

    protected ListView<ActivityAllVO> m_VODatas;
    protected ActivityAllVO m_CurVO;

    /// <summary>
    /// bossID,data
    /// </summary>
    private Dictionary<int, BossData> bossInfoDict = null;

    /// <summary>
    /// Kill data keyed by boss ID, replaced as a whole by each kill query reply and read by
    /// RefreshKillNum.
    /// </summary>
    private Dictionary<int, WorldBossData> bossDatas = new Dictionary<int, WorldBossData>();

    /// <summary>
    /// 开始时间（服务器端）
    /// </summary>
    protected int timeToOpen;

    /// <summary>
    /// 开始时间字符串（服务器端）
    /// </summary>
    protected List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();

    //Model3D
    private Modal3DShow modal3DShow;

    /// <summary>
    /// Loader of the model being shown; stopped before a new model loads and on Close so a late
    /// load does not attach to a cleared view.
    /// </summary>
    private MonsterNPCResLoader mLoader;


    public ActivityWorldBossUILogic()
    {
    }

    /// <summary>
    /// 注册网络通信处理函数: the bosses' kills (by the boss) and their list (by the activity row: each boss's map
    /// and state) reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The kill reply passes the default isFromNet true, so a non-null dictionary replaces
        // bossDatas before the text is rebuilt.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYWORLDBOSSINFO, e => RefreshText(DataHelperEx.BytesToObject<Dictionary<int, WorldBossData>>(e.bytesData, 0, e.bytesData.Length)));
        // Passing true makes NotifyResult load the boss achievement set on the first reply if it
        // is still null.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETBOSSINFODICT, e => NotifyResult(DataHelperEx.BytesToObject<Dictionary<int, BossData>>(e.bytesData, 0, e.bytesData.Length), true));
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_WorldBoss;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // Both queries go out on every open, before the base open; their replies come back through
        // the observers registered in RegisterSocketEvent.
        Game.SpriteGetBossKillValue();
        Game.SpriteGetBossInfoDictData();

        base.Open();
    }

    #region Initialization

    /// <summary>
    /// Finds the child widgets, caches the Modal3DShow on the model object and sets that object's
    /// local z to -800 while keeping x and y. The progress bar handler shows both edge sprites,
    /// then hides the top one at 0.1 or below and the bottom one at 0.9 or above: at 0.05 only the
    /// bottom shows, at 0.5 both show.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        // find components
        m_TopSp = GetSprite(n_TopSp, m_ActivityPanel);
        m_DownSp = GetSprite(n_DownSp, m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);
        m_BossItem = GetGameObject(n_BossItem, m_ActivityPanel);
        m_ModelObj = GetGameObject(n_ModelObj, m_ActivityPanel);
        m_ScrollView = GetUIScrollView(n_ScrollView, m_ActivityPanel);
        m_ProgressBar = GetUIProgressBar(n_ProgressBar, m_ActivityPanel);
        m_Grid = GetGrid(n_Grid, m_ActivityPanel);

        this.m_KillNumLb = GetLabel(n_KillNumLb, m_ActivityPanel);

        modal3DShow = m_ModelObj.GetComponent<Modal3DShow>();

        var posVec3 = m_ModelObj.transform.localPosition;
        m_ModelObj.transform.localPosition = new Vector3(posVec3.x, posVec3.y, -800f);

        if (m_ProgressBar != null)
        {
            EventDelegate.Add(m_ProgressBar.onChange, () =>
            {
                m_TopSp.gameObject.SetActive(true);
                m_DownSp.gameObject.SetActive(true);
                if (m_ProgressBar.value <= 0.1f)
                {
                    m_TopSp.gameObject.SetActive(false);
                }
                if (m_ProgressBar.value >= 0.9f)
                {
                    m_DownSp.gameObject.SetActive(false);
                }
            });
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        // InitData must come first: selecting the first item fills beginTimeList, which
        // StartCount's immediate refresh reads.
        InitData();
        StartCount();
        base.SetDescWidth(600);
        // Sets the enter button's label after the base load has finished.
        m_BtnEnter.Label.text = Localization.Get("STR_QIANWANG78");
    }

    #endregion

    #region Refreshing

    /// <summary>
    /// Resets the accumulator so the next tick comes a full second after this call; with
    /// updateImmediately the label is redrawn at once.
    /// </summary>
    private void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0;
        if (updateImmediately)
        {
            UpdateOneSec();
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            // Subtracting 1 rather than zeroing keeps the remainder: frames of 0.6 and 0.6 give
            // 1.2, one refresh, and 0.2 carried over. At most one refresh runs per frame, however
            // large deltaTime is.
            if (m_TimeDelta > 1)
            {
                UpdateOneSec();
                m_TimeDelta -= 1;
            }
        }
    }

    /// <summary>
    /// Before closing, marks the red dot of every configured boss as seen, hides activity tip 1004,
    /// stops the countdown and stops any model still loading.
    /// </summary>
    public override void Close()
    {
        DictionaryView<int, BossInfoVO> datas = ConfigVO<BossInfoVO>.Instance.GetData();
        if (datas != null)
        {
            var im = datas.GetEnumerator();
            while (im.MoveNext())
            {
                BossInfoVO val = im.Current.Value;
                if (val != null)
                {
                    ConfigSomething.AddBossSelected(val.HongDian);
                }
            }
            im.Dispose();
        }

        ActivityTipManager.SetActivityTipItemActive(1004, false);
        m_CountTime = false;
        m_TimeDelta = 0;
        if (this.mLoader != null)
        {
            this.mLoader.Stop();
        }
        base.Close();
    }

    #endregion

    #region Intreactions

    /// <summary>
    /// 刷新当前活动时间
    /// </summary>
    private void UpdateOneSec()
    {
        // Redraws the label from the next time in beginTimeList; the out value also refreshes
        // timeToOpen.
        m_ActivityLeftTimeLb.text = ActivityTipManager.GetActivityTimeStrNext(beginTimeList, out timeToOpen);
    }

    protected override void OnBtnEnterClick(GameObject go)
    {
        // Entry is refused on a cross-server map, and also when a row is selected whose MinLevel
        // is above the player's level.
        if (Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }
        if (m_CurVO != null && Global.Data.roleData.Level < m_CurVO.MinLevel)
        {
            Super.HintMainText(Localization.Get("STR_XUYAODADAOJINRU5233"));
            return;
        }
        GotoMap();
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        this.Close();
    }

    #endregion

    #region UIFilling

    public override string GetPrefabPath()
    {
        return UIConst.UI_WORLDBOSS_PATH;
    }

    /// <summary>
    /// Does nothing when there are no world boss rows. Each non-null row gets a grid child named by
    /// its index, with an icon, the monster's name and Locked or Normal state from the level check;
    /// NotifyResult may later set it to Die.
    /// </summary>
    private void InitData()
    {
        this.m_VODatas = ActivityShowUIBaseLogic.GetVoData(ActivityTeamType.ShiJieBoss);
        if (m_VODatas == null || m_VODatas.Count <= 0)
        {
            return;
        }

        // Only the list is cleared here; grid children are not destroyed.
        m_ItemUIs.Clear();
        for (int i = 0; i < m_VODatas.Count; i++)
        {
            var vo = m_VODatas[i];
            if (vo == null)
            {
                m_ItemUIs.Add(null);
                continue;
            }

            MonsterVO monsterVo = MonsterVO.GetMonsterVOById(vo.BossId);
            int mapCode = Global.GetNPCOrMonsterMapCodeByID((int)monsterVo.MapCode);

            GameObject go = NGUITools.AddChild(m_Grid.gameObject, m_BossItem);
            go.SetActive(true);
            go.name = i.ToString();
            // add listener
            UIEventListener.Get(go).onClick = OnBossItemClick;

            var itemUi = go.GetComponent<ActivityBossItemUI>();
            m_ItemUIs.Add(itemUi);

            // The icon uses the first comma field of ModelId, and SetCurShow reads the third as
            // the model's x offset: "a,b,30" gives icon "a" and offset 30.
            itemUi.icon.ShowImage("NetImages/GameRes/MU2ImagesNew/activity/" + vo.ModelId.Split(',')[0]);


            itemUi.bossName.text = monsterVo.SName;
            itemUi.data = vo;

            // set state
            if (Global.Data.roleData.Level < vo.MinLevel)
            {
                itemUi.SetState(ActivityBossItemUI.BossState.Locked);
            }
            else
            {
                itemUi.SetState(ActivityBossItemUI.BossState.Normal);

            }

            // The first item is preselected with isInit true, so its red dot and tip are left as
            // they are.
            if (i == 0)
            {
                go.GetComponent<UIToggle>().startsActive = true;
                OnBossClick(go, true);
            }
        }
        // Repositioning after every child is added lays out the grid once, then the scroll view
        // goes back to its start.
        m_Grid.Reposition();
        m_ScrollView.ResetPosition();
    }


    private void OnBossItemClick(GameObject go)
    {
        OnBossClick(go);
    }

    /// <summary>
    /// Ignores items without data and clicks on the row already shown (same ID), which also
    /// prevents a reload of the same model. Otherwise it moves the selection marker to this item; a
    /// user click, but not the initial selection, also records the boss red dot as seen and hides
    /// the item's tip before SetCurShow loads the row.
    /// </summary>
    private void OnBossClick(GameObject go, bool isInit = false)
    {
        ActivityBossItemUI btn = go.GetComponent<ActivityBossItemUI>();
        if (btn == null || btn.data == null)
        {
            return;
        }
        if (m_CurVO != null && btn.data.ID == m_CurVO.ID)
        {
            return;
        }

        for (int i = 0; i < m_ItemUIs.Count; i++)
        {
            if (m_ItemUIs[i] == null)
            {
                continue;
            }
            m_ItemUIs[i].selectObj.SetActive(false);
        }
        btn.selectObj.SetActive(true);

        if (!isInit)
        {
            if (btn.data.BossId > 0)
            {
                BossInfoVO vo = ConfigVO<BossInfoVO>.Instance.GetData(btn.data.BossId);
                if (vo != null)
                {
                    ConfigSomething.AddBossSelected(vo.HongDian);
                }
            }

            if (btn.tip != null)
            {
                btn.tip.SetActive(false);
            }
        }
        SetCurShow(btn.data);
    }

    /// <summary>
    /// Uses 0 kills when bossDatas has no entry for the boss. The result goes into the sixth child
    /// (index 5) of the info grid, so the grid needs more than five children.
    /// </summary>
    private void RefreshKillNum()
    {
        if (m_CurVO == null)
        {
            return;
        }
        int killCount = 0;
        if (this.bossDatas.ContainsKey(this.m_CurVO.BossId))
        {
            killCount = this.bossDatas[this.m_CurVO.BossId].KillNum;
        }


        if (this.m_InfoGridTrans == null || this.m_InfoGridTrans.childCount <= 5)
        {
            return;
        }
        Transform cha;
        cha = this.m_InfoGridTrans.GetChild(5);
        if (cha == null)
        {
            return;
        }
        UILabel com = cha.GetComponent<UILabel>();
        if (com == null)
        {
            return;
        }
        // The third argument adds the full text only when the kills equal the maximum: 3 of 3
        // shows it, 2 of 3 shows nothing extra.
        com.text = string.Format(Localization.Get("STR_GUISHUCISHU243"), killCount, this.MaxKillCount, (killCount != this.MaxKillCount) ? string.Empty : Localization.Get("STR_GUISHUYIMANWUSHANG244"));
        com.gameObject.SetActive(true);
    }

    private int maxKillCount = 0;
    /// <summary>
    /// Lazily reads the first value of the MonsterFallTimes parameter; while that value is 0 or
    /// less it is read again on every access.
    /// </summary>
    private int MaxKillCount
    {
        get
        {
            if (this.maxKillCount <= 0)
            {
                int[] systemParamIntArrayByName = ConfigSystemParam.GetSystemParamIntArrayByName("MonsterFallTimes", ',');
                this.maxKillCount = systemParamIntArrayByName[0];
            }
            return this.maxKillCount;
        }
    }

    /// <summary>
    /// A network reply with data replaces the cached kill dictionary, while local calls pass null
    /// and false to keep it. Builds rows 0 to 5 for the selected row, leaving out row 3 when its
    /// map has no SettingMap entry, then lets RefreshKillNum rewrite the label at grid index 5.
    /// </summary>
    public void RefreshText(Dictionary<int, WorldBossData> boss, bool isFromNet = true)
    {
        if (isFromNet && boss != null)
        {
            this.bossDatas = boss;
        }
        if (m_CurVO == null)
        {
            return;
        }
        Dictionary<int, string> dictionary = new Dictionary<int, string>();
        // The level row uses one of two texts depending on whether the player's level has reached
        // MinLevel.
        dictionary.Add(0, string.Format((Global.Data.roleData.Level >= this.m_CurVO.MinLevel) ? Localization.Get("STR_TUIJIANDENGJI5264") : Localization.Get("STR_TUIJIANDENGJI5265"), Global.SetLevel(this.m_CurVO.MinLevel), Global.SetLevel(this.m_CurVO.MaxLevel)));
        dictionary.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), this.m_CurVO.HuoDongTime));
        dictionary.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), this.m_CurVO.HuoDongNum));
        SettingMapVO data = ConfigVO<SettingMapVO>.Instance.GetData(this.m_CurVO.HuoDongMap);
        if (data != null)
        {
            dictionary.Add(3, string.Format(Localization.Get("STR_SHUAXINDIDIANQUYU245"), data.Name));
        }
        else
        {
            MUDebug.LogError(new string[]
			{
				"SettingMap表缺少配置ID=" + this.m_CurVO.HuoDongMap
			});
        }
        dictionary.Add(4, string.Format(Localization.Get("STR_GUAIWUSHUAXINGE246"), this.m_CurVO.HuoDongLevel));
        dictionary.Add(5, string.Format(Localization.Get("STR_GUISHUCISHU247"), this.m_CurVO.ActivityType));
        base.SetInfoData(dictionary);
        this.RefreshKillNum();
    }

    private void SetCurShow(ActivityAllVO vo)
    {
        // m_CurVO is set first because RefreshText and RefreshKillNum read it.
        m_CurVO = vo;
        this.RefreshText(null, false);

        base.SetBaseInfo(vo, true);

        int xOffset = 0;
        try
        {
            // A ModelId with fewer than three fields, such as "a,b", throws here; the error is
            // logged and the offset stays 0.
            xOffset = Convert.ToInt32(vo.ModelId.Split(',')[2]);
        }
        catch (Exception ex)
        {
            MUDebug.LogError(ex.ToString());
        }

        // Stops the previous load and clears the old model before the new load starts, so only one
        // boss model stays under m_ModelObj.
        if (this.mLoader != null)
        {
            this.mLoader.Stop();
        }
        NGUITools.DestroyGameObjectChild(m_ModelObj);
        modal3DShow.ClearAllChildren();
        mLoader = UIHelper.LoadMonsterRes(modal3DShow, 
            vo.BossId, xOffset, OnMonsterLoadCompleted);

        MonsterVO monsterVo = ConfigVO<MonsterVO>.Instance.GetData(vo.BossId);
        int mapCode = Global.GetNPCOrMonsterMapCodeByID((int)monsterVo.MapCode);
        XElement xmlGameMap = ConfigMap.GetGameMapSettingsXml(mapCode, StringUtil.substitute("Monsters.Xml"));
        XElement xml = AldaRix.GameEngine.Logic.XmlManager.GetXElement(xmlGameMap, "Monster", "Code", vo.BossId.ToString());
        // TimePoints is split into '|' segments; the first comma field of each is parsed into
        // OpenTime, and a segment that fails to parse is logged and skipped.
        string[] beginTimePoints = AldaRix.GameEngine.Logic.XmlManager.GetXElementAttributeStr(xml, "TimePoints").Split('|');
        string val = string.Empty;
        OpenTime.Clear();
        for (int i = 0; i < beginTimePoints.Length; i++)
        {
            string[] tmpTimePoint = beginTimePoints[i].Split(',');
            if (i > 0) val += "|";
            try
            {
                OpenTime.Add(DateTime.Parse(tmpTimePoint[0]));
            }
            catch (Exception e)
            {
                MUDebug.LogError(e.Message);
                MUDebug.LogError("!!!!!!策划配置错误.........................");
            }
            if (tmpTimePoint.Length > 1)
            {
                val += (ConvertWeek(tmpTimePoint[0]));
                for (int j = 1; j < tmpTimePoint.Length; j++)
                {
                    if (j > 1) val += "|";
                    val += tmpTimePoint[1];
                }
            }
            else
            {
                val += (tmpTimePoint[0]);
            }
        }

        // The countdown uses the activity row's OpenTime, not the XML time points; UpdateOneSec
        // redraws it at once for the new row.
        this.beginTimeList = UIHelper.ParserTimeListString(m_CurVO.OpenTime);
        UpdateOneSec();
    }

    /// <summary>
    /// Maps the digit strings "0" to "6" to their localized labels; any other string yields an
    /// empty string.
    /// </summary>
    private string ConvertWeek(string str)
    {
        switch (str)
        {
            case "0":
                return Localization.Get("STR_ZHOURI2315");
            case "1":
                return Localization.Get("STR_ZHOUYI2316");
            case "2":
                return Localization.Get("STR_ZHOUER2317");
            case "3":
                return Localization.Get("STR_ZHOUSAN2318");
            case "4":
                return Localization.Get("STR_ZHOUSI2319");
            case "5":
                return Localization.Get("STR_ZHOUWU2320");
            case "6":
                return Localization.Get("STR_ZHOULIU2321");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Attaches the loaded model under m_ModelObj, named by its type ID, and turns off every
    /// animator flag but Stand so it stays idle.
    /// </summary>
    private void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
    {
        go.name = data.typeID.ToString();
        go.transform.parent = m_ModelObj.transform;
        var animator = go.GetComponent<Animator>();
        if (null != animator)
        {
            animator.SetBool("Relax", false);
            animator.SetBool("Run", false);
            animator.SetBool("Walk", false);
            animator.SetBool("Stand", true);
        }
    }

    /// <summary>
    /// Needs a selected row and a SettingMap entry for the boss's map; a map level above the
    /// player's level only shows a hint.
    /// </summary>
    private void GotoMap()
    {
        if (m_CurVO == null)
        {
            return;
        }
        int bossId = m_CurVO.BossId;
        MonsterVO monsterVo = ConfigVO<MonsterVO>.Instance.GetData(bossId);
        int mapCode = Global.GetNPCOrMonsterMapCodeByID((int)monsterVo.MapCode);

        int type = 2;
        int npcId = bossId;

        SettingMapVO mapVo = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
        if (mapVo == null)
        {
            return;
        }
        // 等级限制
        if (mapVo.Level > Global.Data.roleData.Level)
        {
            Super.HintMainText( Localization.Get("STR_MAP_CANNOT_TRANSPORT") );
            return;
        }

        bool forceTransport = false;
        int needVip = VipManager.GetBossChuanSongVIPLv();
        // Direct transport is used when the VIP level reaches the level needed for boss transport:
        // needing 3 with VIP 3 transports, VIP 2 starts pathfinding instead.
        forceTransport = !(VipManager.GetVIPLeve() < needVip);

        TansportPoint(type, -1, npcId, mapCode, -1, -1, forceTransport);
        // After the move starts, the activity window event goes out and the base activity UI and
        // this window close.
        Global.GlobalEventDispatcher.dispatchEvent(new PlayGameContolEvent(PlayGameControlEvents.EventWindowOperation, WindowOperationTypes.CloseActivityWindow));
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, false, false, true, true);
        this.Close();
    }

    /// <summary>
    /// Type 2 takes the monster's spawn point, type 3 the NPC's point, and any other type the given
    /// coordinates. A -1 coordinate shows a path error. Forced moves transport only if the map
    /// allows it, and otherwise pathfinding starts: type 2 paths to the map only, not to the point.
    /// Every path returns true.
    /// </summary>
    private bool TansportPoint(int type, int taskID, int npcID, int mapCode, int toPosX, int toPosY, bool forceTansport = false)
    {
        Point point;
        if (type == 2)
        {
            point = ConfigMap.GetMonsterPointByID(mapCode, npcID);
        }
        else if (type == 3)
        {
            point = ConfigMap.GetNPCPointByID(mapCode, npcID);
        }
        else
        {
            point = new Point(toPosX, toPosY);
        }

        if (point.X == -1 || point.Y == -1)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")), 0, -1, -1, 0, 10000);
            return true;
        }
        if (forceTansport)
        {
            if (Super.CanTransport(mapCode))
            {
                Game.SpriteTaskTransport(mapCode, point.X, point.Y, 0);
            }
        }
        else
        {
            if (type == 2)
            {
                bool pathStarted = Global.Data.GameScene.AutoFindRoadToMap(mapCode, 0, ExtActionTypes.EXTACTION_NONE, -1);
            }
            else if (type == 3)
            {
                bool pathStarted;
                pathStarted = Global.Data.GameScene.AutoFindRoad(mapCode, point, 2, ExtActionTypes.EXTACTION_NPCDLG, -1);
            }
            else
            {
                bool pathStarted;
                pathStarted = Global.Data.GameScene.AutoFindRoad(mapCode, point, 0, ExtActionTypes.EXTACTION_NONE, -1);
            }
        }
        return true;
    }

    /// <summary>
    /// Loads the boss achievement set on the first world boss reply, then updates each item whose
    /// activity row ID has an entry in the reply and whose item is not null.
    /// </summary>
    public void NotifyResult(Dictionary<int, BossData> bossInfoDict, bool isWorldBoss = false)
    {
        if (isWorldBoss && Global.Data.ShiJieBossSet == null)
        {
            Global.Data.ShiJieBossSet = ConfigSystemParam.GetSystemParamIntSetByName("BossStaticDataIDForChengJiu", ',');
        }
        if (bossInfoDict != null)
        {
            this.bossInfoDict = bossInfoDict;

            for (int index = 0; this.m_VODatas != null && index < this.m_VODatas.Count; index++)
            {
                var vo = m_VODatas[index];
                int key = vo.ID;
                int minLevel = vo.MinLevel;

                BossData val = null;
                bossInfoDict.TryGetValue(key, out val);

                if (val == null)
                {
                    continue;
                }

                ActivityBossItemUI uiView = this.m_ItemUIs[index];
                if (null == uiView)
                {
                    continue;
                }

                // The tip shows when NextTime is empty, the combined level reaches MinLevel and
                // the row ID is in the achievement set: one life change at level 50 counts as 150,
                // enough for MinLevel 120.
                if (val.NextTime == string.Empty
                    && Global.Data.roleData.ChangeLifeCount * 100 + Global.Data.roleData.Level >= minLevel
                    && Global.Data.ShiJieBossSet.Contains(key))
                {
                    uiView.tip.SetActive(true);
                }
                else
                {
                    uiView.tip.SetActive(false);
                }

                // set state
                if (Global.Data.roleData.Level < vo.MinLevel)
                {
                    uiView.SetState(ActivityBossItemUI.BossState.Locked);
                }
                else if (val != null && val.KillMonsterName.Trim().Length > 0)
                {
                    uiView.SetState(ActivityBossItemUI.BossState.Die);
                }
                else
                {
                    uiView.SetState(ActivityBossItemUI.BossState.Normal);
                }
            }
        }
    }

    #endregion
}
