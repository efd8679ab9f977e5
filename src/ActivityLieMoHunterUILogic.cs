/*
 * Shows a window listing the bosses configured for ActivityTeamType.LieMoXingDong, one cloned row
 * per entry, and lets the player pick one and travel to its map. Open sends a
 * CMD_HUNTER_RARITY_INFO request. RefreshInfo takes a reply, stores the boss list in bossDatas,
 * and lights the tip marker of each unlocked row whose map has an entry with a negative
 * nTimeSpaceToResurgence. Selecting a row goes through OnBossItemClick and SetCurShow, which set
 * m_CurItemUI and m_CurVO; the info panel, the label in UpdateOneSec and the enter button all read
 * that selection. The enter button checks the map and the level, then GotoMap resolves the boss's
 * map and point and either teleports or path-finds there before closing the windows.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.Common;
using System.Linq;
using System;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Tools;
using System.Text;
using AldaRix.GameEngine.Network;
using AldaRix.Drawing;

public class ActivityLieMoHunterUILogic : ActivityShowUIBaseLogic
{
    protected const string n_TopSp = "TopSp";
    protected const string n_DownSp = "DownSp";
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
    protected const string n_BossItem = "BossItem";
    protected const string n_ModelObj = "ModelObj";
    protected const string n_ScrollView = "ScrollView";
    protected const string n_ProgressBar = "ProgressBar";
    protected const string n_Grid = "Grid";
    protected UISprite m_TopSp;
    protected UISprite m_DownSp;
    protected UILabel m_ActivityLeftTimeLb;
    protected GameObject m_BossItem;
    protected GameObject m_ModelObj;
    protected UIScrollView m_ScrollView;
    protected UIProgressBar m_ProgressBar;
    protected UIGrid m_Grid;
    /// <summary>
    /// SetCurShow clears and reloads the boss model under m_ModelObj only while this is true.
    /// </summary>
    private bool EnableModal = false;

    /// <summary>
    /// Seconds gathered since the last UpdateOneSec tick; Update adds frame time to it only while
    /// m_CountTime is set.
    /// </summary>
    private float m_TimeDelta = 0f;
    private bool m_CountTime = false;

    /// <summary>
    /// Entries returned by GetVoData for this activity; InitData builds one row per non-null entry.
    /// </summary>
    protected ListView<ActivityAllVO> m_VODatas;
    /// <summary>
    /// Row components in creation order. Null entries are skipped, so an index here need not match
    /// the same index in m_VODatas.
    /// </summary>
    protected ListView<ActivityLieMoHunterItemUI> m_ItemUIs = new ListView<ActivityLieMoHunterItemUI>();
    protected ActivityLieMoHunterItemUI m_CurItemUI;
    protected ActivityAllVO m_CurVO;
    //开启时间取自  RarityMonsterInfo
    //boss复活时间 取自RarityMonsterInfoList  nTimeSpaceToResurgence

    protected StringBuilder m_StringBuilder = new StringBuilder();

    private DictionaryView<int, BossData> bossInfoDict = null;
    /// <summary>
    /// Last reply stored by RefreshInfo. While it is null, HasBossAlive returns false and
    /// UpdateOneSec blanks the label.
    /// </summary>
    private HuntingRarityMonsterActivityInfoRet bossDatas = null;
    private string KillUserName = Localization.Get("STR_Common_None");

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ActivityLieMoHunter;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// 主窗口打开界面的代码在这里
    /// </summary>
    public override void Open()
    {
        // Sends the boss info request before the base class opens the window.
        SpriteHunterRarityInfo();
        base.Open();
    }

    /// <summary>
    /// Static, so it needs no window instance. It does nothing unless Global.Data.PlayGame is set,
    /// and it sends the role ID, passed through TMTools.GetStringWithSplitStr with ":" as
    /// separator.
    /// </summary>
    public static void SpriteHunterRarityInfo()
    {
        if (!Global.Data.PlayGame) return;
        string msg = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_HUNTER_RARITY_INFO, msg);
    }

    /// <summary>
    /// Inits the control event.
    /// </summary>
    /// <param name="bSuccess">If set to <c>true</c> b success.</param>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_TopSp = GetSprite(n_TopSp, this.m_ActivityPanel);
        m_DownSp = GetSprite(n_DownSp, this.m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, this.m_ActivityPanel);
        m_BossItem = GetGameObject(n_BossItem, this.m_ActivityPanel);
        m_ModelObj = GetGameObject(n_ModelObj, this.m_ActivityPanel);
        m_ScrollView = GetUIScrollView(n_ScrollView, this.m_ActivityPanel);
        m_ProgressBar = GetUIProgressBar(n_ProgressBar, this.m_ActivityPanel);
        m_Grid = GetGrid(n_Grid, this.m_ActivityPanel);

        var pos = m_ModelObj.transform.localPosition;
        m_ModelObj.transform.localPosition = new Vector3(pos.x, pos.y, -800);

        if (this.m_ProgressBar != null)
        {
            EventDelegate.Add(this.m_ProgressBar.onChange, () =>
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

    /// <summary>
    /// UI加载完成回调
    /// </summary>
    /// <param name="bSuccess">If set to <c>true</c> b success.</param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);

        // Builds the boss rows and selects the first one.
        InitData();

        try
        {
            // Hides the parent of the countdown label; the empty catch keeps a missing label or
            // parent from stopping the rest of this method.
            m_ActivityLeftTimeLb.transform.parent.gameObject.SetActive(false);
        }
        catch (Exception)
        {
        }
        this.SetDescWidth(600);
        this.m_BtnEnter.Label.text = Localization.Get("STR_QIANWANG78");
    }

    /// <summary>
    /// 开始倒修
    /// </summary>
    /// <param name="updateImmediately"></param>
    void StartCount(bool updateImmediately = true)
    {
        // Arms the per-second tick in Update and zeroes the accumulator, so the next tick is a
        // full second away; with updateImmediately the label is also refreshed at once.
        m_CountTime = true;
        this.m_TimeDelta = 0.0f;
        if (updateImmediately)
        {
            UpdateOneSec();
        }
    }

    /// <summary>
    /// 外部接口
    /// </summary>
    /// <param name="deltaTime"></param>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // At most one tick fires per frame. After a 2.5 s frame, m_TimeDelta goes from 2.5 to 1.5
        // and the next frame ticks again, so a long frame is made up one second per frame.
        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            // Subtracting instead of zeroing keeps the remainder; for example, 1.02 leaves 0.02
            // for the next second.
            if (m_TimeDelta > 1.0)
            {
                UpdateOneSec();
                m_TimeDelta -= 1.0f;
            }
        }
    }


    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void Close()
    {
        // Stops the ticker so Update no longer writes to the label once the window is closed.
        m_CountTime = false;
        m_TimeDelta = 0f;
        base.Close();
    }


    /// <summary>
    /// 是否有boss存活
    /// </summary>
    /// <param name="mapCode"></param>
    /// <returns></returns>
    private bool HasBossAlive(int mapCode)
    {
        // Scans every entry for the map; one entry with a negative nTimeSpaceToResurgence is
        // enough to return true. A null reply or list gives false.
        if (bossDatas != null && bossDatas.rarityMonsterInfoList != null)
        {
            for (int i = 0; i < bossDatas.rarityMonsterInfoList.Count; i++)
            {
                if (bossDatas.rarityMonsterInfoList[i].nMapID != mapCode) continue;

                if (bossDatas.rarityMonsterInfoList[i].nTimeSpaceToResurgence < 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void UpdateOneSec()
    {
        // Nothing is written until a row has been selected.
        if (m_CurItemUI != null)
        {
            if (bossDatas != null && bossDatas.rarityMonsterInfoList != null)
            {
                // Uses only the first entry whose nMapID matches the selected row's HuoDongMap;
                // with no match, the label keeps its previous text.
                var info = bossDatas.rarityMonsterInfoList.Find(info1 => info1.nMapID == m_CurItemUI.data.HuoDongMap);
                if (info != null)
                {
                    if (info.nTimeSpaceToResurgence < 0)
                    {
                        m_ActivityLeftTimeLb.text = Localization.Get("STR_YISHUAXIN3581");
                    }
                    else
                    {
                        // Divides the field by 10000, subtracts the corrected local time and
                        // divides the difference by 1000. For example, field/10000 = 1,000,065,000
                        // with local time 1,000,000,000 gives 65 for FormatSecs; a negative result
                        // shows the same text as a negative field.
                        var leftTime = (info.nTimeSpaceToResurgence / 10000 - Global.GetCorrectLocalTime())/ 1000;
                        m_ActivityLeftTimeLb.text = leftTime >= 0 ? UIHelper.FormatSecs(leftTime) : Localization.Get("STR_YISHUAXIN3581");
                    }
                }
            }
            else
            {
                // Without a server reply, the label is blanked.
                m_ActivityLeftTimeLb.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Checks run in order: cross-server map, the selected entry's MinLevel, then the bag-full
    /// setting. The first failing check shows a hint and stops.
    /// </summary>
    protected override void OnBtnEnterClick(GameObject go)
    {
        //跨服禁止进活动
        if (Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }
        // The level check is skipped when nothing is selected; GotoMap then returns without
        // acting.
        if (m_CurVO != null && Global.Data.roleData.Level < m_CurVO.MinLevel)
        {
            Super.HintMainText(Localization.Get("STR_XUYAODADAOJINRU5233"));
            return;
        }

        // With the bag-full alert on, GotoMap is handed to TMUITool.CheckBagFullCanEnterActivity
        // as a callback instead of being called directly.
        if (Global.Data.AutoAlertBackpackIsFull)
        {
            TMUITool.CheckBagFullCanEnterActivity(() =>
            {
                this.GotoMap();
            });
        }
        else
        {
            this.GotoMap();
        }
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        Close();
    }

    //资源地址
    public override string GetPrefabPath()
    {
        return UIConst.UI_HUNTERRARITY_PATH;
    }

    private void InitData()
    {
        m_VODatas = GetVoData(ActivityTeamType.LieMoXingDong);

        if (m_VODatas == null || m_VODatas.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < m_VODatas.Count; i++)
        {
            var vo = m_VODatas[i];
            if(vo == null) continue;
            // Each row is a clone of m_BossItem under the grid, activated and named after its
            // index in m_VODatas; clicks go to OnBossItemClick, which reads the row's
            // ActivityLieMoHunterItemUI.
            var bossRow = NGUITools.AddChild(m_Grid.gameObject, m_BossItem);
            bossRow.SetActive(true);
            bossRow.name = i.ToString();
            UIEventListener.Get(bossRow).onClick = OnBossItemClick;
            var activityItem = bossRow.GetComponent<ActivityLieMoHunterItemUI>();

            m_ItemUIs.Add(activityItem);
            // The row title is the SettingMapVO name for the entry's HuoDongMap.
            var data = ConfigVO<SettingMapVO>.Instance.GetData(vo.HuoDongMap);
            activityItem.bossName.text = data.Name;
            activityItem.data = vo;

            // Rows below MinLevel become Locked, which later blocks selection and hides the tip
            // marker.
            if (Global.Data.roleData.Level < vo.MinLevel)
            {
                //对应的boss地图等着开启
                activityItem.SetState(ActivityLieMoHunterItemUI.HunterItemState.Locked);
            }
            else
            {
                activityItem.SetState(ActivityLieMoHunterItemUI.HunterItemState.Normal);
            }
        }
        // Selects the first row before the tip refresh. If that row is Locked, OnBossItemClick
        // shows the unlock hint and leaves nothing selected.
        OnBossItemClick(m_ItemUIs[0].gameObject);
        RefreshRedPoint();
        // Reposition lays out the new children, then ResetPosition returns the scroll view to its
        // start.
        m_Grid.Reposition();
        m_ScrollView.ResetPosition();

    }

    private void OnBossItemClick(GameObject go)
    {
        var info = go.GetComponent<ActivityLieMoHunterItemUI>();
        // Clicking the entry that is already selected (same ID) does nothing.
        if (m_CurVO != null && info.data.ID == m_CurVO.ID) return;
        // A Locked row shows a hint with its MinLevel formatted by Global.SetLevel and is not
        // selected.
        if (info.State == ActivityLieMoHunterItemUI.HunterItemState.Locked)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_XUYAOKAIQI287"), Global.SetLevel(info.data.MinLevel, true)));
            return;
        }

        // Clears every row's highlight, then marks the clicked row.
        for (int i = 0; i < m_ItemUIs.Count; i++)
        {
            if (m_ItemUIs[i] == null) continue;
            m_ItemUIs[i].selectObj.SetActive(false);
        }

        info.selectObj.SetActive(true);

        SetCurShow(info);

    }

    /// <summary>
    /// Serves two callers. A server reply (isFromNet true, non-null) replaces bossDatas and
    /// recomputes the tip markers; SetCurShow passes null and false only to rebuild the text. The
    /// four info lines always come from m_CurVO, so nothing more happens before a row is selected.
    /// </summary>
    public void RefreshInfo(HuntingRarityMonsterActivityInfoRet infoRet, bool isFromNet = true)
    {
        if (isFromNet && infoRet != null)
        {
            this.bossDatas = infoRet;
            RefreshRedPoint();
        }
        if (m_CurVO == null) return;
        Dictionary<int, string> dict = new Dictionary<int, string>();


        // Key 0 picks one of two localized formats depending on whether the player is below
        // MinLevel; both receive the formatted MinLevel and MaxLevel.
        dict.Add(0, string.Format(Global.Data.roleData.Level < m_CurVO.MinLevel ? Localization.Get("STR_TUIJIANDENGJI5265") : Localization.Get("STR_TUIJIANDENGJI5264"), Global.SetLevel(m_CurVO.MinLevel, true), Global.SetLevel(m_CurVO.MaxLevel, true)));
        dict.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));
        dict.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), m_CurVO.HuoDongNum));
        dict.Add(3, string.Format(Localization.Get("STR_SHUAXINGESHU5266"), m_CurVO.HuoDongLevel));

        SetInfoData(dict);

    }

    /// <summary>
    /// 刷新红点提示
    /// </summary>
    private void RefreshRedPoint()
    {
        // A row's tip shows only when HasBossAlive is true for its map and the row is not Locked.
        if(m_ItemUIs == null) return;
        for (int i = 0; i < m_ItemUIs.Count; i++)
        {
            var isBossAlive = HasBossAlive(m_ItemUIs[i].data.HuoDongMap);
            var tmp = m_ItemUIs[i].State == ActivityLieMoHunterItemUI.HunterItemState.Locked;
            m_ItemUIs[i].tip.SetActive(isBossAlive && !tmp);
        }
    }

    private void SetCurShow(ActivityLieMoHunterItemUI itemUI)
    {
        // Stores the selection first, because RefreshInfo, SetBaseInfo and UpdateOneSec all read
        // m_CurVO or m_CurItemUI.
        m_CurItemUI = itemUI;
        m_CurVO = itemUI.data;

        RefreshInfo(null,false);

        SetBaseInfo(m_CurVO);

        if (EnableModal == true)
        {
            NGUITools.DestroyGameObjectChild(m_ModelObj);

            int size = 0;
            try
            {
                // The size is the third comma-separated field of ModelId; for example, "a,b,3"
                // gives 3. A missing or non-numeric field is logged and size stays 0.
                size = Convert.ToInt32(m_CurVO.ModelId.Split(',')[2]);
            }
            catch (Exception e)
            {
                MUDebug.LogError(e.ToString());
            }
            UIHelper.LoadMonsterRes(m_ModelObj.GetComponent<Modal3DShow>(),
                                    m_CurVO.BossId,
                                    size,
                                    OnMonsterLoadCompleted);
        }

        // Refreshes the countdown at once for the new selection.
        UpdateOneSec();
    }

    private void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
    {
        // Names the loaded model after its typeID and parents it under m_ModelObj, which
        // InitializeComponent moved to z = -800. An Animator, if present, gets its Stand bool set.
        go.name = data.typeID.ToString();
        go.transform.parent = m_ModelObj.transform;

        UnityEngine.Animator animator = go.GetComponent<UnityEngine.Animator>();
        if (null != animator)
        {
            animator.SetBool("Stand", true);
        }
    }

    /// <summary>
    /// Does nothing without a selection. Otherwise it resolves the map from the boss's
    /// MonsterVO.MapCode through Global.GetNPCOrMonsterMapCodeByID.
    /// </summary>
    private void GotoMap()
    {
        if (m_CurVO == null)
        {
            return;
        }
        int monsterID = m_CurVO.BossId;
        MonsterVO vo = ConfigVO<MonsterVO>.Instance.GetData(monsterID);
        int mapCode = Global.GetNPCOrMonsterMapCodeByID(vo.MapCode);

        // The boss ID goes into TansportPoint's npcID slot, while its taskID slot receives -1.
        int type = (int)GSpriteTypes.Monster;
        int taskID = monsterID;

        SettingMapVO map = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
        if (map == null) return;
        // Stops with a hint when the map's Level is above the player's.
        if (map.Level > Global.Data.roleData.Level)
        {
            Super.HintMainText(Localization.Get("STR_MAP_CANNOT_TRANSPORT"));
            return;
        }

        // Teleport is forced only when the player's VIP level reaches
        // VipManager.GetBossChuanSongVIPLv(); otherwise TansportPoint path-finds.
        bool vipTansportRight = false;
        int vipTansportLevel = VipManager.GetBossChuanSongVIPLv();
        vipTansportRight = VipManager.GetVIPLeve() >= vipTansportLevel;

        TansportPoint(type, -1, taskID, mapCode, -1, -1, vipTansportRight);
        // After the move is issued, the activity windows are closed by event and by TMUITool.UI,
        // then this window closes.
        Global.GlobalEventDispatcher.dispatchEvent(new PlayGameContolEvent(PlayGameControlEvents.EventWindowOperation, WindowOperationTypes.CloseActivityWindow));
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, false, false, true, true);
        Close();
    }

    /// <summary>
    /// Looks up a monster or NPC point in mapCode by ID; any other type returns the given defaults,
    /// (-1, -1) unless passed.
    /// </summary>
    public static Point GetPoint(GSpriteTypes type, int spriteID, int mapCode, int defaultPosX = -1, int defaultPosY = -1)
    {
        Point point;
        if (type == GSpriteTypes.Monster)
        {
            point = ConfigMap.GetMonsterPointByID(mapCode, spriteID);
        }
        else if (type == GSpriteTypes.NPC)
        {
            point = ConfigMap.GetNPCPointByID(mapCode, spriteID);
        }
        else
        {
            point = new Point(defaultPosX, defaultPosY);
        }
        return point;
    }

    /// <summary>
    /// Finds the point as GetPoint does. If either coordinate is -1, it posts an error message box
    /// and stops.
    /// </summary>
    bool TansportPoint(int type, int taskID, int npcID, int mapCode, int toPosX, int toPosY, bool forceTansport = false)
    {
        Point point;
        if (type == (int)GSpriteTypes.Monster)
        {
            point = ConfigMap.GetMonsterPointByID(mapCode, npcID);
        }
        else if (type == (int)GSpriteTypes.NPC)
        {
            point = ConfigMap.GetNPCPointByID(mapCode, npcID);
        }
        else
        {
            point = new Point(toPosX, toPosY);
        }

        if ((point.X == -1) || (point.Y == -1))
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")), 0, -1, -1, 0, 10000);
            return true;
        }
        // A forced move teleports only if Super.CanTransport allows the map. Otherwise monsters
        // path-find to the map alone, NPCs to the point with argument 2 and the NPC dialog action,
        // and other types to the point.
        if (forceTansport)
        {
            if (Super.CanTransport(mapCode))
            {
                GameInstance.Game.SpriteTaskTransport(mapCode, point.X, point.Y, 0);
            }
        }
        else
        {
            bool bAutoMoveSuccess = false;
            if (type == (int)GSpriteTypes.Monster)
            {
                bAutoMoveSuccess = Global.Data.GameScene.AutoFindRoadToMap(mapCode, 0, ExtActionTypes.EXTACTION_NONE);
            }
            else
            {
                if (type == (int)GSpriteTypes.NPC)
                {
                    bAutoMoveSuccess = Global.Data.GameScene.AutoFindRoad(mapCode, point, 2, ExtActionTypes.EXTACTION_NPCDLG);
                }
                else
                {
                    bAutoMoveSuccess = Global.Data.GameScene.AutoFindRoad(mapCode, point, 0, ExtActionTypes.EXTACTION_NONE);
                }
            }
        }
        // Returns true on every path.
        return true;
    }
}
