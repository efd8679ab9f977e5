/*
 * Heads-up window for a team boss copy. It loads its prefab, binds child widgets by name and
 * counts down against server-supplied start and end ticks. InitPartData marks the scene as in-copy
 * and requests the begin info. The observer feeds that reply to RefreshFuBenMapBeginInfo, which
 * sets the end, and Update calls TickProc to refresh the time label and progress bar until time
 * runs out and the window closes. SceneState drives the state label and whether leaving needs
 * confirmation. SetBossData keeps a growing pool of boss rows whose clicks path the player to that
 * monster.
 */
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.GameEngine.Logic;
using Server.Tools;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;

using UnityEngine;
using AldaRix;
using AldaRix.UIEngine;
/// <summary>
/// 组队Boss信息UI
/// </summary>
public class ZuDuiBossInfoUILogic : SelroRel
{

    #region 界面UI的名称
    /// <summary>
    /// Child object names looked up in the loaded prefab by InitializeComponent. Each must match a
    /// name in the prefab for its lookup to find the widget.
    /// </summary>
    private const string n_Btn_Leave = "Btn_Leave";
    private const string n_CloseButton = "CloseButton";
    /// <summary>
    /// 战力评分
    /// </summary>
    private const string n_Sprite1 = "Sprite1";

    private const string n_Star1 = "Star1";
    private const string n_Star2 = "Star2";
    private const string n_Star3 = "Star3";
    /// <summary>
    /// 获得经验值
    /// </summary>
    private const string n_Lbl_Info1 = "Lbl_Info1";
    /// <summary>
    /// 获得金币
    /// </summary>
    private const string n_Lbl_Info2 = "Lbl_Info2";
    /// <summary>
    /// 获得绑定元宝
    /// </summary>
    private const string n_Lbl_Info3 = "Lbl_Info3";
    /// <summary>
    /// 杀怪数量
    /// </summary>
    private const string n_Lbl_Info4 = "Lbl_Info4";
    /// <summary>
    /// 计时
    /// </summary>
    private const string n_LblTimeTic = "LblTimeTic";
    /// <summary>
    /// 倒计时剩余
    /// </summary>
    private const string n_LblState = "LblState";
    private const string n_Lbl_ThirdInfo1 = "Lbl_ThirdInfo1";
    private const string n_Lbl_ThirdInfo2 = "Lbl_ThirdInfo2";
    private const string n_Lbl_ThirdInfo3 = "Lbl_ThirdInfo3";
    private const string n_Label = "Label";
    private const string n_Label1 = "Label1";
    private const string n_Label2 = "Label2";
    /// <summary>
    /// 标题
    /// </summary>
    private const string n_TittleLabel = "TittleLabel";
    /// <summary>
    /// 拾取信息
    /// </summary>
    private const string n_PickupLabel = "PickupLabel";
    private const string n_TimePanel = "TimePanel";
    private const string n_InfoPanel = "InfoPanel";
    /// <summary>
    /// 战力评分-红小六角星形
    /// </summary>
    private const string n_PingFen1 = "PingFen1";
    /// <summary>
    /// 战力评分-黄小六角星形
    /// </summary>
    private const string n_PingFen2 = "PingFen2";
    /// <summary>
    /// 战力评分-蓝小六角星形
    /// </summary>
    private const string n_PingFen3 = "PingFen3";
    private const string n_NormalCopy = "NormalCopy";
    private const string n_TargetLabel = "TargetLabel";
    private const string n_Bak = "Bak";
    private const string n_PickupPanel = "PickupPanel";
    /// <summary>
    /// Boss的头像
    /// </summary>
    private const string n_MonsterInfoItem = "MonsterInfoItem";
    private const string n_PingFenBar = "PingFenBar";
    private const string n_Grid = "Grid";
    #endregion
    #region 界面UI类型定义
    private TMButton m_Btn_Leave;
    private TMButton m_CloseButton;
    /// <summary>
    /// 战力评分
    /// </summary>
    private UISprite m_Sprite1;
    private UISprite m_Star1;
    private UISprite m_Star2;
    private UISprite m_Star3;
    /// <summary>
    /// 获得经验值
    /// </summary>
    private UILabel m_Lbl_Info1;
    /// <summary>
    /// 获得金币
    /// </summary>
    private UILabel m_Lbl_Info2;
    /// <summary>
    /// 获得绑定元宝
    /// </summary>
    private UILabel m_Lbl_Info3;
    /// <summary>
    /// 杀怪数量
    /// </summary>
    private UILabel m_Lbl_Info4;
    /// <summary>
    /// 计时
    /// </summary>
    private UILabel m_LblTimeTic;
    /// <summary>
    /// 倒计时剩余
    /// </summary>
    private UILabel m_LblState;
    private UILabel m_Lbl_ThirdInfo1;
    private UILabel m_Lbl_ThirdInfo2;
    private UILabel m_Lbl_ThirdInfo3;
    private UILabel m_Label;
    private UILabel m_Label1;
    private UILabel m_Label2;
    /// <summary>
    /// 标题
    /// </summary>
    private UILabel m_TittleLabel;
    /// <summary>
    /// 拾取信息
    /// </summary>
    private UILabel m_PickupLabel;
    private GameObject m_TimePanel;
    private GameObject m_InfoPanel;
    /// <summary>
    /// 战力评分-红小六角星形
    /// </summary>
    private GameObject m_PingFen1;
    /// <summary>
    /// 战力评分-黄小六角星形
    /// </summary>
    private GameObject m_PingFen2;
    /// <summary>
    /// 战力评分-蓝小六角星形
    /// </summary>
    private GameObject m_PingFen3;
    private GameObject m_NormalCopy;
    private GameObject m_TargetLabel;
    private GameObject m_Bak;
    private GameObject m_PickupPanel;
    /// <summary>
    /// Boss的头像
    /// </summary>
    private GameObject m_MonsterInfoItem;
    private UISlider m_PingFenBar;
    private UIGrid m_Grid;

    /// <summary>
    /// Pool of boss rows built by SetBossData. It only grows; rows beyond the current boss count
    /// are hidden rather than destroyed.
    /// </summary>
    private List<BossJiTanInfoMonsterItem> mItemUIs = new List<BossJiTanInfoMonsterItem>();
    /// <summary>
    /// True while the panel is expanded; OnCloseButtonClick flips it on each click.
    /// </summary>
    private bool IsShowInfo = true;
    #endregion
    #region 副本数据 Local Variable
    /// <summary>
    /// Millisecond ticks compared with Global.GetCorrectLocalTime. Both stay 0 until the begin-info
    /// reply arrives, which keeps TickProc from timing out early.
    /// </summary>
    public long StartTicks;
    public long EndTicks;
    private int CurrentTimes;
    SceneStates _SceneState = SceneStates.None;
    SceneUIClasses _SceneUIClass;
    #endregion


    float num = 0;
    bool isShowPickPanel = false;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ZuDuiBossInfo;
    }

    /// <summary>
    /// 注册网络通信处理函数: the copy's begin info reaches RefreshFuBenMapBeginInfo.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Fields 0 to 7 map in order to the role ID, copy ID, start and end ticks, and the killed
        // and total normal and boss counts. Fields 2 and 3 are read as 64-bit and widened to
        // double by the parameter types, and nStroyCopyMapInfo keeps its default.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_FUBENBEGININFO, e => RefreshFuBenMapBeginInfo(AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[0]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[1]),
            AldaRix.GameEngine.Logic.Global.SafeConvertToInt64(e.fields[2]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt64(e.fields[3]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[4]),
            AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[5]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[6]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[7])));
    }

    public override E_UIWindow_Level UIWindowLevel() { return E_UIWindow_Level.E_UIWindow_Level_MainUIClose; }

    public override void Open()
    {
        // Closing first lets a second Open reload the prefab. That Close also drops the onNewSatge
        // subscription, so the one re-added after loading is not doubled.
        if (isOpen())
            Close();
        base.Open();
        LoadUIByPath(UIConst.ZUDUIBOSS_INFO_PATH);
        OpenForm();
    }

    public override void Close()
    {
        // Coroutines started on the panel are stopped before the base class closes it.
        if (aTmUIPanel != null)
        {
            this.aTmUIPanel.StopAllCoroutines();
        }

        base.Close();
        // Balances the subscription made in OnUILoadFinish.
        SelroRel.onNewSatge -= this.Handler_NewStage;

    }
    /// <summary>
    /// On a failed load the window closes at once. Otherwise every widget field is bound from the
    /// name constants, and code that touches the widgets, such as the SceneState setter, depends on
    /// this having run.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_Btn_Leave = this.GetTMButton(n_Btn_Leave);
        m_CloseButton = this.GetTMButton(n_CloseButton);
        m_Sprite1 = this.GetSprite(n_Sprite1);
        m_Star1 = this.GetSprite(n_Star1);
        m_Star2 = this.GetSprite(n_Star2);
        m_Star3 = this.GetSprite(n_Star3);
        m_Lbl_Info1 = this.GetLabel(n_Lbl_Info1);
        m_Lbl_Info2 = this.GetLabel(n_Lbl_Info2);
        m_Lbl_Info3 = this.GetLabel(n_Lbl_Info3);
        m_Lbl_Info4 = this.GetLabel(n_Lbl_Info4);
        m_LblTimeTic = this.GetLabel(n_LblTimeTic);
        m_LblState = this.GetLabel(n_LblState);
        m_Lbl_ThirdInfo1 = this.GetLabel(n_Lbl_ThirdInfo1);
        m_Lbl_ThirdInfo2 = this.GetLabel(n_Lbl_ThirdInfo2);
        m_Lbl_ThirdInfo3 = this.GetLabel(n_Lbl_ThirdInfo3);
        this.m_Label = this.GetLabel(n_Label);
        this.m_Label1 = this.GetLabel(n_Label1);
        this.m_Label2 = this.GetLabel(n_Label2);
        m_TittleLabel = this.GetLabel(n_TittleLabel);
        m_PickupLabel = this.GetLabel(n_PickupLabel);
        m_TimePanel = this.GetGameObject(n_TimePanel);
        m_InfoPanel = this.GetGameObject(n_InfoPanel);
        m_PingFen1 = this.GetGameObject(n_PingFen1);
        m_PingFen2 = this.GetGameObject(n_PingFen2);
        m_PingFen3 = this.GetGameObject(n_PingFen3);
        m_NormalCopy = this.GetGameObject(n_NormalCopy);
        m_TargetLabel = this.GetGameObject(n_TargetLabel);
        m_Bak = this.GetGameObject(n_Bak);
        m_PickupPanel = this.GetGameObject(n_PickupPanel);
        m_MonsterInfoItem = this.GetGameObject(n_MonsterInfoItem);
        m_PingFenBar = this.GetSlider(n_PingFenBar);
        m_Grid = this.GetGrid(n_Grid);
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {

        // Button handlers and the stage subscription are attached only after loading finishes,
        // when the widgets exist.
        m_Btn_Leave.MouseLeftButtonUp = OnBtn_LeaveClick;
        m_CloseButton.MouseLeftButtonUp = OnCloseButtonClick;
        SelroRel.onNewSatge += this.Handler_NewStage;

    }

    /// <summary>
    /// TickProc recomputes the remaining time from the corrected clock each time it runs, so the
    /// label and bar follow real time rather than a running count.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (num >= 1.0f)
        {
            num = 0;
            if (CurrentTimes > 0)
            {
                CurrentTimes--;
                m_LblTimeTic.text = UIHelper.FormatSecs1(CurrentTimes, ":");
            }
            TickProc();
        }
        else
            num++;

    }

    void OnBtn_LeaveClick(GameObject go)
    {
        // Relies on the in-progress states having lower enum values than Clear. Before settlement
        // the player must confirm leaving; after it, leaving happens at once.
        if (SceneState < SceneStates.Clear)
        {
            TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), (sv) =>
            {
                // Same script call as the timeout and settlement-close paths, followed by closing
                // this window.
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                this.Close();
            }, null);
        }
        else
        {
            //联网发消息
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            this.Close();
        }
    }
    void OnCloseButtonClick(GameObject go)
    {
        // Collapsing hides the target label and shifts the background 170 left. The button moves
        // from -300 to -470, the same 170, and is rotated. The other branch restores the default
        // positions and rotation.
        if (IsShowInfo)
        {
            m_TargetLabel.SetActive(false);
            m_Bak.transform.localPosition = new Vector3(-170, 0, 0);
            ((MonoBehaviour)m_CloseButton).transform.localPosition = new Vector3(-470, 170, 0);
            ((MonoBehaviour)m_CloseButton).transform.localRotation = new Quaternion(0, 180, 0, 0);
            IsShowInfo = !IsShowInfo;
        }
        else
        {
            m_TargetLabel.SetActive(true);
            m_Bak.transform.localPosition = new Vector3(0, 0, 0);
            ((MonoBehaviour)m_CloseButton).transform.localPosition = new Vector3(-300, 170, 0);
            ((MonoBehaviour)m_CloseButton).transform.localRotation = new Quaternion(0, 0, 0, 0);
            IsShowInfo = !IsShowInfo;
        }
    }
    private void Handler_NewStage(Boolean isShow)
    {
        this.isShowPickPanel = isShow;
    }
    /// <summary>
    /// 显示拾取面板
    /// </summary>
    /// <param name="fuBenTongGuanData"></param>
    public void ShowPickUpPanel(Server.Data.ActivityJieSuanData fuBenTongGuanData)
    {
        // Hints are cleared before the null check, so they disappear even when no settlement data
        // is given.
        SystemHelpPart.GGetInstance().ShowHintNoTarget(false);
        if (fuBenTongGuanData != null)
        {
            SystemHelpPart.ShowHintTextNoTarget(false, string.Empty, -1);
            // Clear changes the state label, freezes the progress bar in TimerProcForScene and
            // lets the leave button skip its confirmation.
            SceneState = SceneStates.Clear;
            ShowCopyJieSuan(fuBenTongGuanData);
        }
    }

    /// <summary>
    /// 显示结算信息面板
    /// </summary>
    /// <param name="result"></param>
    private void ShowCopyJieSuan(ActivityJieSuanData result)
    {
        //结算信息显示
        if (result != null)
        {
            var instance = GameUIFrameLogic.GetInstance();
            var uiInstance = instance.GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
            // The settlement window is opened only if it is registered and closed. The check below
            // needs it to be open already, otherwise no data is shown.
            if (uiInstance != null && !uiInstance.isOpen())//组队boss的结算
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, true, true, true, true, null);

            if (uiInstance != null && uiInstance.isOpen())
            {
                JieSuanData Data = new JieSuanData();
                Data.CenterBtnName = Localization.Get("STR_Close");
                // Its single button runs the same script as the leave button, but does not close
                // this window itself.
                Data.OneBtnCallBack = (s) =>
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                };
                Data.ActivityData = result;
                uiInstance.ShowJieSuanPanelType3(Data);
            }
        }
    }

    /// <summary>
    /// 初始化关卡数据
    /// </summary>
    public void InitPartData()
    {
        // The state is set before the request, so the label shows the in-copy text while the reply
        // is pending.
        EnterMapScene();
        GameInstance.Game.SpriteGetFuBenBeginInfo();
    }
    void EnterMapScene()
    {
        var mapUIClass = Global.GetMapSceneUIClass(-1);

        _SceneUIClass = mapUIClass;

        SceneState = SceneStates.FuBen;
    }
    /// <summary>
    /// Setting the state also rewrites m_LblState, so the widgets must be bound first. None leaves
    /// the text unchanged, and unlisted values clear it.
    /// </summary>
    public SceneStates SceneState
    {
        set
        {
            this._SceneState = value;
            switch (this._SceneState)
            {
                case SceneStates.None:
                    break;
                case SceneStates.Enter:
                    {
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_RUCHANG_COUTDOWN");
                    }
                    break;
                case SceneStates.FuBen:
                    {
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_FUBEN_COUTDOWN");
                    }
                    break;
                case SceneStates.Task:
                    {
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_ZHANDOU_COUTDOWN");
                    }
                    break;
                case SceneStates.Clear:
                    {
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_QINGCHANG_COUTDOWN");
                    }
                    break;
                case SceneStates.Next:
                    {
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_XIACENG_COUTDOWN");
                    }
                    break;
                case SceneStates.Remain:
                    {
                        this.m_LblState.text = TMUITool.GetStringByLocalization("STR_COPY_SHENGYUSHIJIAN_COUTDOWN");
                    }
                    break;
                default:
                    this.m_LblState.text = string.Empty;
                    break;
            }
        }
        get
        {
            return this._SceneState;
        }
    }

    /// <summary>
    /// 设置Boss数据
    /// </summary>
    public void SetBossData(List<BossData> bossData)
    {
        // A null or empty list hides every pooled row.
        if (bossData != null && bossData.Count > 0 && mItemUIs != null)
        {
            // Rows are added only for the shortfall. Three bosses with one pooled row add two. Two
            // bosses with three rows add none, and the extra row stays hidden.
            int addCount = bossData.Count - mItemUIs.Count;
            for (int i = 0; i < addCount; i++)
            {
                GameObject gameObj = NGUITools.AddChild(this.m_Grid.gameObject, m_MonsterInfoItem);
                BossJiTanInfoMonsterItem itemView = gameObj.GetComponent<BossJiTanInfoMonsterItem>();
                mItemUIs.Add(itemView);
            }

            this.m_Grid.Reposition();

            this.mItemUIs.ForEach((ui) =>
            {
                ui.gameObject.SetActive(false);
            });

            // Row i always shows boss i, so a boss with no MonsterVO config leaves its own row
            // hidden instead of shifting later bosses up.
            for (int i = 0; i < bossData.Count; i++)
            {
                MonsterVO monsterInfo = ConfigVO<MonsterVO>.Instance.GetData(bossData[i].ExtensionID);
                if (monsterInfo != null)
                {
                    BossJiTanInfoMonsterItem ui = mItemUIs[i];
                    ui.gameObject.SetActive(true);
                    ui.nameLb.text = monsterInfo.SName;//名称

                    ui.icon.ShowImage(PathUtils.GetBossIconString(monsterInfo.PicCode));

                    ui.levelLb.text = "Lv" + bossData[i].Level;//等级
                    // Assigning onClick replaces any earlier handler, so repeated refreshes do not
                    // stack clicks.
                    UIEventListener.Get(ui.gameObject).onClick = OnMonsterItemClick;
                    ui.monsterVo = monsterInfo;

                    // Blood is current over maximum life computed in double; 2500 of 10000 gives
                    // 0.25.
                    ui.bloodProgress.value = (float)((double)bossData[i].NewBlood / (double)monsterInfo.MaxLife);
                }
            }
        }
        else if (this.mItemUIs != null)
        {
            this.mItemUIs.ForEach((ui) =>
            {
                ui.gameObject.SetActive(false);
            });
        }

    }
    /// <summary>
    /// 切换选择的Item
    /// </summary>
    private void OnMonsterItemClick(GameObject go)
    {
        // All highlights are cleared first, so only the clicked row stays marked.
        if (this.mItemUIs != null)
        {
            this.mItemUIs.ForEach((ui) =>
            {
                ui.selectedGo.SetActive(false);
            });
        }

        BossJiTanInfoMonsterItem item = go.GetComponent<BossJiTanInfoMonsterItem>();
        if (item != null)
        {
            item.selectedGo.SetActive(true);
        }
        // If the clicked object has no row component, TargetNpcID keeps its previous value and the
        // path below still heads for that target.
        if (item != null && item.monsterVo != null && Global.Data != null)
        {
            Global.Data.TargetNpcID = item.monsterVo.ID;
        }

        int mapCode = 0;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            mapCode = Global.Data.roleData.MapCode;
        }

        if (Global.Data != null)
        {
            var p = ConfigMap.GetMonsterPointByID(mapCode, Global.Data.TargetNpcID);//获取怪物位置
            // A coordinate of -1 is treated as no usable point. An error box is shown and no path
            // is started.
            if (p.X == -1 || p.Y == -1)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884"), new object[] { }),
                0, -1, -1, 0, 10000);
                return;
            }

            Global.Data.GameScene.AutoFindRoad(mapCode, p, 0, ExtActionTypes.EXTACTION_KILLMONSTER, -1);
        }
    }

    /// <summary>
    /// Ticks are milliseconds. If the reply's end is not before its start, the state becomes Clear
    /// and a 60000 ms window is counted from the old end instead of the time limit.
    /// </summary>
    public void RefreshFuBenMapBeginInfo(int roleID, int fuBenID, double startTicks, double endTicks, int killedNormalNum, int totalNormalNum, int killedBossNum,
            int totalBossNum, int nStroyCopyMapInfo = 0)
    {
        this.StartTicks = (long)startTicks;
        this.EndTicks = (long)endTicks;


        long totalSecs = Global.GetCurrentFuBenMapLimitTimeMinutes() * 60;

        if (EndTicks >= StartTicks) // 副本战斗结束后，EndTicks等于上次战斗的StartTicks，先显示结算信息，结算信息显示完毕后再正式开始倒数计时
        {
            this.SceneState = SceneStates.Clear;
            StartTicks = EndTicks;
            EndTicks = StartTicks + 60000;
            return;
        }
        // With a 15-minute limit, totalSecs is 900 and the copy ends 900000 ms after StartTicks.
        EndTicks = StartTicks + totalSecs * 1000;
    }

    public string FubenEndTime
    {
        get
        {
            return m_LblTimeTic.text;
        }
        set
        {
            m_LblTimeTic.text = value;
        }
    }

    void TickProc()
    {
        long curTicks = Global.GetCorrectLocalTime();
        if (curTicks < EndTicks)
        {
            // Seconds truncate: 125500 ms left gives 125 s, under 3600, so the minutes-seconds
            // format is used. From 3600 up, the hour format applies.
            long leftSecs = (EndTicks - curTicks) / 1000;
            string timeString;
            if (leftSecs < 3600)//一小时以下
            {
                timeString = UIHelper.FormatSecsMS(leftSecs, "00:00");
            }
            else
            {
                timeString = UIHelper.FormatSecs2(leftSecs, "01:00:00");
            }
            FubenEndTime = timeString;

            TimerProcForScene(leftSecs);
        }
        else
        {
            // Before any begin info both ticks are 0, so this guard keeps an empty window from
            // triggering the timeout. The same path also ends the 60 s window set for the Clear
            // state.
            if (EndTicks > StartTicks)
            {
                TimerProcForScene(0);
                FubenEndTime = "00:00";
                OnTimeOut();
            }
        }
    }

    /// <summary>
    /// Runs the same script as the leave button and closes this window.
    /// </summary>
    public void OnTimeOut(int i = 0)
    {
        GameInstance.Game.SpriteRunNPCScript(1000000, 10);
        this.Close();
    }

    /// <summary>
    /// 处理场景相关逻辑
    /// </summary>
    private void TimerProcForScene(long ticks)
    {
        // In the Clear state the bar keeps its last value.
        if (SceneState == SceneStates.Clear)
        {
            return;
        }

        long totalSecs = Global.GetCurrentFuBenMapLimitTimeMinutes() * 60;

        // The bar shows the fraction of the time limit still left, clamped to 0..1; 450 s of a 900
        // s limit gives 0.5.
        float vValue = ticks * 1f / totalSecs;
        if (vValue <= 0)
        {
            vValue = 0;
        }
        if (vValue >= 1)
        {
            vValue = 1;
        }
        this.m_PingFenBar.value = vValue;


    }
}
