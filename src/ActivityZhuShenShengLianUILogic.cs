/*
 * Runs the window for a tower-climbing activity, shown as a vertical carousel of 3D boss models.
 * On load it reads the player's tower progress (layers passed, sweeps used) and the tower config
 * (dungeon ID range, sweep count and cost). It then builds the carousel entries from the activity
 * configs and hands them to a WrapComponent, whose callbacks drive the rest of the window. While
 * the carousel moves, the boss panels and buttons are hidden; when it settles, OnNotifyUpdate
 * fills three boss panels and the info area for the layer at the current step. The challenge
 * button always enters the next unpassed layer, while the sweep button checks the remaining sweeps
 * and the cost item, may ask the player to pay, and then sends a sweep command. InitAllData runs
 * before the carousel is initialised, so the layer and sweep fields are already set when any
 * carousel callback reads them.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;
using Server.Data;
using System;
using UnityEngine.Events;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
/// <summary>
/// Panel lookups and helpers such as m_ActivityPanel, SetBaseInfo, SetInfoData and m_InfoStrDic
/// come from the ActivityShowUIBaseLogic chain, not from this class.
/// </summary>
public class ActivityZhuShenShengLianUILogic : ActivityShowUIBaseLogic
{
    /*********************************************************NAME CONSTS*********************************************************/
    protected const string n_UIShowModalInUISceneCtrl = "UIShowModalInUISceneCtrl";
    /// <summary>
    /// Child object names that InitializeComponent looks up under m_ActivityPanel.
    /// </summary>
    protected const string n_DragController = "DragController";
    protected const string n_BtnTiaoZhan = "BtnTiaoZhan";
    protected const string n_BtnSaoDang = "BtnSaoDang";
    protected const string n_BtnGoBackToCurrent = "BtnGoBackToCurrent";
    protected const string n_BtnNext = "BtnNext";
    protected const string n_BtnPrev = "BtnPrev";
    protected const string n_CostGoods = "CostGoods";

    /// <summary>
    /// The three boss panels that RefreshBossUIItem fills from three consecutive carousel entries.
    /// </summary>
    protected const string n_BossUIItem1 = "BossUIItem1";
    protected const string n_BossUIItem2 = "BossUIItem2";
    protected const string n_BossUIItem3 = "BossUIItem3";

    protected const string n_HandleGroup = "HandleGroup";
    protected const string n_BossUIGroup = "BossUIGroup";
    /// <summary>
    /// These names are looked up inside each boss panel object by UpdateBossUIItem, not under the
    /// activity panel.
    /// </summary>
    protected const string n_LevelNumberLb = "LevelNumberLb";
    protected const string n_ShenGeLevelLb = "ShenGeLevelLb";
    protected const string n_BossNameLb = "BossNameLb";
    protected const string n_FightNumberLb = "FightNumberLb";
    protected const string n_GoodsGrid = "GoodsGrid";
    protected const string n_CommingSoonObj = "CommingSoonObj";
    protected const string n_DeadObj = "DeadObj";
    /*********************************************************NAME CONSTS*********************************************************/

    protected GameObject m_UIShowModalInUISceneCtrl;
    protected GameObject m_DragController;
    protected GameObject m_CostGoods;
    protected TMButton m_BtnTiaoZhan;
    protected TMButton m_BtnSaoDang;
    protected TMButton m_BtnGoBackToCurrent;
    protected TMButton m_BtnNext;
    protected TMButton m_BtnPrev;

    protected GameObject m_BossUIItem1;
    protected GameObject m_BossUIItem2;
    protected GameObject m_BossUIItem3;

    protected GameObject m_HandleGroup;
    protected GameObject m_BossUIGroup;

    #region  自身挑战相关
    /// <summary>
    /// Full config list for this activity team type; GetLayerNum treats index i as layer i + 1, so
    /// list position defines the layer number.
    /// </summary>
    protected ListView<ActivityAllVO> m_ActivityAllVo;
    /// <summary>
    /// Set in InitAllData to m_ActivityAllVo[_myCurrentLayer], which by the index rule is layer
    /// _myCurrentLayer + 1, the next one to fight.
    /// </summary>
    protected ActivityAllVO _curFightActivityAllVO;
    /// <summary>
    /// Count of layers passed, clamped by InitAllData to the range 0..MaxLayer; it drives stage
    /// states, button visibility and the sweep check.
    /// </summary>
    protected int _myCurrentLayer;
    protected int _currentFightLayer;      //自身挑战中，该显示哪一个BOSS信息

    /// <summary>
    /// Derived as totalSweepNum minus the sweeps already used, both in InitAllData and in
    /// OnSaoDangOver.
    /// </summary>
    private int _reminSweepNum;   //剩余扫荡次数

    /// <summary>
    /// True once the passed count reaches MaxLayer; it shifts the carousel's home offset back by
    /// one.
    /// </summary>
    protected bool _isPassed;   //是否已全部通关
    #endregion

    // 挑战数据
    protected ClimbingTowerVO currentClimbingTowerVO;
    protected ClimbingTowerData currentClimbingTowerData;
    /*-----------------------------------------------------------------------------------------------*/
    private GameObject _ShowModalCtrl;
    private Camera _ModalCamera;
    private Transform _ModalParent;
    /*-----------------------------------------------------------------------------------------------*/
    private ListView<Modal3DShow> _ModalGroup = new ListView<Modal3DShow>();
    protected int _max = 5;

    /// <summary>
    /// Only the vertical difference between drag start and drag end is used, to choose the step
    /// direction in OnDrag.
    /// </summary>
    private Vector2 startPos = Vector2.zero;
    private Vector2 endPos = Vector2.zero;

    /// <summary>
    /// Carousel component taken from the instantiated model controller; its StepOffset is the index
    /// of the entry the UI treats as current.
    /// </summary>
    private WrapComponent _wrapComponent;

    /// <summary>
    /// 当前塔类型
    /// </summary>
    public TowerTypes CurrentTowerType
    {
        get { return TowerTypes.ZhuShenShengLian; }
    }
    public ActivityTeamType CurrentActivityTeamType
    {
        get { return ActivityTeamType.ZhuShenShengLian; }
    }
    public GongNengIDs CurrentGongNengIDs
    {
        get { return GongNengIDs.ZhuShenShengLian; }
    }

    /// <summary>
    /// 表示诸神圣殿一共多少层
    /// </summary>
    public int MaxLayer
    {
        // Inclusive count of dungeon IDs; for example FuBenIDMin 7001 and FuBenIDMax 7030 give 30
        // layers. With no VO both IDs are 0, so this yields 1.
        get { return MaxLevelFuBenID - MinLevelFuBenID + 1; }
    }

    /// <summary>
    /// 副本的最小ID与最大ID，一定是不在其他副本中间的
    /// </summary>
    public virtual int MinLevelFuBenID
    {
        // Returns 0 until currentClimbingTowerVO is loaded in OnUILoadFinish.
        get
        {
            if (currentClimbingTowerVO == null)
            {
                return 0;
            }
            return currentClimbingTowerVO.FuBenIDMin;
        }
    }
    public virtual int MaxLevelFuBenID
    {
        get
        {
            if (currentClimbingTowerVO == null)
            {
                return 0;
            }
            return currentClimbingTowerVO.FuBenIDMax;
        }
    }

    /// <summary>
    /// Sweeps allowed by the tower config; 0 when no config is loaded, which leaves the sweep
    /// button disabled.
    /// </summary>
    private int totalSweepNum
    {
        get
        {
            if (currentClimbingTowerVO == null)
            {
                return 0;
            }
            return currentClimbingTowerVO.SweepTimes;
        }
    }

    /*******************************Logic需要重写的方法*******************************/
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ZhuShenShengLianUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // The full-screen flag is set before base.Open runs, so the base opening sees it.
        m_bIsFullScreenUI = true;
        base.Open();
    }

    public override void Close()
    {
        // The model controller was parented under UISceneManager rather than this panel, so it has
        // to be destroyed explicitly here or it would outlive the window.
        UnityEngine.Object.Destroy(_ShowModalCtrl);
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }

        base.Close();
    }

    /// <summary>
    /// Resolves every named child under m_ActivityPanel and attaches the button and drag handlers;
    /// the base call comes first so m_ActivityPanel is available.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_BtnTiaoZhan = GetTMButton(n_BtnTiaoZhan, m_ActivityPanel);
        m_BtnSaoDang = GetTMButton(n_BtnSaoDang, m_ActivityPanel);
        m_BtnGoBackToCurrent = GetTMButton(n_BtnGoBackToCurrent, m_ActivityPanel);
        m_BtnNext = GetTMButton(n_BtnNext, m_ActivityPanel);
        m_BtnPrev = GetTMButton(n_BtnPrev, m_ActivityPanel);

        m_UIShowModalInUISceneCtrl = GetGameObject(n_UIShowModalInUISceneCtrl, m_ActivityPanel);
        m_DragController = GetGameObject(n_DragController, m_ActivityPanel);
        m_CostGoods = GetGameObject(n_CostGoods, m_ActivityPanel);

        m_BossUIItem1 = GetGameObject(n_BossUIItem1, m_ActivityPanel);
        m_BossUIItem2 = GetGameObject(n_BossUIItem2, m_ActivityPanel);
        m_BossUIItem3 = GetGameObject(n_BossUIItem3, m_ActivityPanel);
        m_HandleGroup = GetGameObject(n_HandleGroup, m_ActivityPanel);
        m_BossUIGroup = GetGameObject(n_BossUIGroup, m_ActivityPanel);

        /*btn event*/
        m_BtnTiaoZhan.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnTiaoZhanClick);
        m_BtnSaoDang.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnSaoDangClick);
        m_BtnGoBackToCurrent.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnGoBackToCurrentClick);
        m_BtnNext.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnNextClick);
        m_BtnPrev.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnPrevClick);

        UIEventListener.Get(m_DragController).onDragStart = OnDragStart;
        UIEventListener.Get(m_DragController).onDragEnd = OnDragEnd;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Loads progress data, the activity configs and the tower config; the MinLevelFuBenID and
        // MaxLevelFuBenID used by the loop below depend on currentClimbingTowerVO.
        currentClimbingTowerData = ClimbingTowerDataManager.GetClimbingTowerDataByType((int)CurrentTowerType);

        m_ActivityAllVo = ActivityShowUIBaseLogic.GetVoData(CurrentActivityTeamType);

        currentClimbingTowerVO = ClimbingTowerDataManager.GetClimbingTowerVOByType((int)CurrentTowerType);

        List<System.Object> list = new List<System.Object>();
        // 向上取两个补充位置
        int fuulCount = 2;
        // Keeps configs whose HuoDongMap falls inside the tower's ID range, plus the first two
        // above it. For example, with maps 100 to 104 and a range of 101 to 102, the kept entries
        // are 101, 102, 103 and 104. LayerCount is taken from the full-list index.
        for (int i = 0; i < m_ActivityAllVo.Count; i++)
        {
            if (m_ActivityAllVo[i].HuoDongMap < MinLevelFuBenID)
            {
                continue;
            }
            if (m_ActivityAllVo[i].HuoDongMap > MaxLevelFuBenID)
            {
                if (fuulCount <= 0)
                {
                    continue;
                }
                else
                {
                    fuulCount--;
                }
            }
            list.Add(new ShengLianItemData()
            {
                configVO = m_ActivityAllVo[i],
                LayerCount = i + 1,
            });
        }

        // Appends two entries with a null configVO, so RefreshBossUIItem can read StepOffset + 1
        // and + 2 even at the last real entry. Those panels are then hidden.
        for (int i = 0; i < 2; i++)
        {
            list.Add(new ShengLianItemData()
            {
                configVO = null,
                LayerCount = list.Count + 1
            });
        }

        // Clones the model controller prefab under the UI scene root and hooks its WrapComponent
        // callbacks to this window.
        _ShowModalCtrl = UnityEngine.Object.Instantiate(m_UIShowModalInUISceneCtrl);
        _ShowModalCtrl.transform.SetParent(UISceneManager.Instance.transform);
        _ModalParent = _ShowModalCtrl.transform.FindChild("PointGroup");

        _wrapComponent = _ShowModalCtrl.GetComponent<WrapComponent>();
        _wrapComponent.updateItemDelegate = OnRefreshItem;
        _wrapComponent.MovingStateChange = MoveStateChanged;
        _wrapComponent.NotifyUpdateAction = OnNotifyUpdate;

        // Uses the first camera tagged MainUICamera; if none is found, the carousel gets a null
        // camera.
        Camera workCamera = null;
        for (int i = 0; i < Camera.allCameras.Length; i++)
        {
            if (Camera.allCameras[i].gameObject.tag == "MainUICamera")
            {
                workCamera = Camera.allCameras[i];
                break;
            }
        }
        _wrapComponent.UICamera = workCamera;

        // Without tower data, zero layers passed and zero sweeps used are assumed.
        int curLayer = 0;
        int saodangNum = 0;
        if (currentClimbingTowerData != null)
        {
            curLayer = currentClimbingTowerData.passLayerCount;
            saodangNum = currentClimbingTowerData.sweepTimes;
        }

        SetDescWidth(420);

        InitAllData(curLayer, saodangNum);

        // The start offset is the carousel index to centre. With 12 layers passed it is 12, the
        // thirteenth entry and the next to fight. When all layers are passed, for example 30 of
        // 30, it is 29, so the last real layer is shown. UpdateBtnVisible uses the same rule.
        if (_isPassed)
        {
            _wrapComponent.Init(WrapComponent.Arrow.Y, list, 50, 0.6f, curLayer - 1);
        }
        else
        {
            _wrapComponent.Init(WrapComponent.Arrow.Y, list, 50, 0.6f, curLayer);
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }

    protected override void ShowBlur()
    {
        // 重载基类的该方法，不做操作
    }

    /// <summary>
    /// Fills the lower info area and reward list for the given config, then refreshes button
    /// visibility. If the cost item is missing from the goods config, the method returns before
    /// SetInfoData and UpdateBtnVisible run, so both keep their previous state.
    /// </summary>
    private void SetCurShow(ActivityAllVO vo)
    {
        SetBaseInfo(vo, false);

        int layer = GetLayerNum(vo);
        // True for layers above the passed count; it is forwarded to SetRewardGoods.
        bool isNeedShenGe = _myCurrentLayer < layer;
        SetRewardGoods(vo.AwardGoods, isNeedShenGe);

        m_NameSubLb.text = string.Format(Localization.Get("STR_DICENG5456"), layer);

        // 设置 Info数据
        Dictionary<int, string> infoDic = new Dictionary<int, string>();
        infoDic.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), vo.HuoDongTime));        //活动时间
        infoDic.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), vo.HuoDongNum));         //人数上限
        infoDic.Add(3, string.Format(Localization.Get("STR_WODEJILUDICENG309"), _myCurrentLayer));   //我的记录
        infoDic.Add(4, string.Format(Localization.Get("STR_WODESHENGESHENGE310"), Global.Data.roleData.GodHeadLevel));     //我的神格等级
        //扫荡次数
        int usedSweepNum = totalSweepNum - _reminSweepNum;
        infoDic.Add(5, string.Format(Localization.Get("STR_SAODANGCISHU311"), (_reminSweepNum > 0 ? "[FFFFFF]" : "[F94F4F]"), usedSweepNum, totalSweepNum));
        //扫荡消耗
        List<GoodsData> costGoodsList = GetSweepCostGoods();
        // Only the first parsed cost entry is shown and checked.
        if (costGoodsList != null && costGoodsList.Count > 0)
        {
            GoodVO goodsInfo = ConfigVO<GoodVO>.Instance.GetData(costGoodsList[0].GoodsID);
            if (goodsInfo == null)
            {
                MUDebug.LogError("goods.xml中不存在的物品ID=" + costGoodsList[0].GoodsID);
                return;
            }
            int hasNum = GoodsManager.GetTotalGoodsCountByID(costGoodsList[0].GoodsID);
            // White when the player owns at least the required count, red when they own fewer.
            string ok = "[FFFFFF]";
            if (hasNum < costGoodsList[0].GCount)
            {
                ok = "[F94F4F]";
            }
            infoDic.Add(6, string.Format(Localization.Get("STR_SAODANGXIAOHAO312"), ok, goodsInfo.Title, costGoodsList[0].GCount));
            var gd = new GoodsData();
            gd.GoodsID = costGoodsList[0].GoodsID;
            gd.NeedCount = costGoodsList[0].GCount;
            // The last refresh's cost icon is removed before the new one is parented under m_CostGoods.
            for (int c = m_CostGoods.transform.childCount - 1; c >= 0; c--)
            {
                UnityEngine.Object.Destroy(m_CostGoods.transform.GetChild(c).gameObject);
            }
            var gi = GetGoodsIcon(gd);
            // Clicking the cost icon opens a goods tooltip for its data.
            gi.OnMouseButtonUp = delegate (GameObject e) { TMTools.ShowTip(gi, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gi.goodsData, true, null, true); };
            gi.SetPartent(m_CostGoods.transform);
        }

        SetInfoData(infoDic);
        UpdateBtnVisible();
    }

    /// <summary>
    /// 获取扫荡消耗
    /// </summary>
    /// <returns></returns>
    private List<GoodsData> GetSweepCostGoods()
    {
        // Returns null when no tower config is loaded or its sweep cost string is empty, which
        // callers treat as a free sweep.
        if (currentClimbingTowerVO != null && !string.IsNullOrEmpty(currentClimbingTowerVO.SweepCostGoods))
        {
            return UIHelper.ParseRewardGoodsList(currentClimbingTowerVO.SweepCostGoods);
        }
        return null;
    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_ZhuShenShengLian_Path;
    }

    /// <summary>
    /// 刷新Wrap中Item, data类型为ShengLianItemData
    /// </summary>
    /// <param name="item"></param>
    /// <param name="data"></param>
    private void OnRefreshItem(GameObject item, System.Object data)
    {
        // Loads the model for one carousel slot. For a padding entry, configVO is null, so
        // GetLayerNum returns 0. GetStageState then yields Passed, because _myCurrentLayer is
        // never below 0.
        ShengLianItemData center = data as ShengLianItemData;
        ActivityZhuShenShengLianModalItem modalItem = item.GetComponent<ActivityZhuShenShengLianModalItem>();
        int layerNum = GetLayerNum(center.configVO);
        StageState state = GetStageState(layerNum);
        modalItem.LoadModal(center.configVO, state);
    }    

	private void MoveStateChanged(bool moving)
    {
        // While the carousel moves, the boss panels and button group are hidden, so they never
        // show data for a step that is out of date.
        if (moving)
        {
            m_BossUIGroup.SetActive(false);
            SetHandable(false);
        }
        else
        {
            m_BossUIGroup.SetActive(true);
            SetHandable(true);
        }
    }

    /// <summary>
    /// Carousel callback: refreshes the three boss panels, then the info area, for the entry at
    /// StepOffset.
    /// </summary>
    private void OnNotifyUpdate()
    {
        RefreshBossUIItem();

        ShengLianItemData center = _wrapComponent.GetDataByIdx(_wrapComponent.StepOffset) as ShengLianItemData;
        SetCurShow(center.configVO);
    }

    private void OnDragStart(GameObject obj)
    {
        startPos = Input.mousePosition;
    }

    private void OnDragEnd(GameObject obj)
    {
        endPos = Input.mousePosition;

        OnDrag(obj, endPos - startPos);
    }

    /// <summary>
    /// Ignored while the carousel is moving. Mouse Y grows upward in Unity, so a drag from y 200 to
    /// y 350 gives a delta of +150 and steps by -1; a downward drag steps by +1.
    /// </summary>
    private void OnDrag(GameObject go, Vector2 delta)
    {
        if (_wrapComponent && !_wrapComponent.MovingState)
        {
            _wrapComponent.OffsetStep(delta.y > 0 ? -1 : 1, true);
        }
    }

    private void SetHandable(bool handable)
    {
        m_HandleGroup.SetActive(handable);
    }

    /// <summary>
    /// Only the first panel is built without rewards; the next two show their layer's rewards.
    /// </summary>
    private void RefreshBossUIItem()
    {
        // The three boss panels show the items at StepOffset, StepOffset+1 and StepOffset+2.
        // UpdateBossUIItem hides the panel when a padding entry has a null configVO.
        ShengLianItemData data1 = _wrapComponent.GetDataByIdx(_wrapComponent.StepOffset) as ShengLianItemData;
        UpdateBossUIItem(m_BossUIItem1, data1.configVO, false);
        ShengLianItemData data2   = _wrapComponent.GetDataByIdx(_wrapComponent.StepOffset + 1) as ShengLianItemData;
        UpdateBossUIItem(m_BossUIItem2, data2.configVO, true);
        ShengLianItemData data3 = _wrapComponent.GetDataByIdx(_wrapComponent.StepOffset + 2) as ShengLianItemData;
        UpdateBossUIItem(m_BossUIItem3, data3.configVO, true);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitAllData(int currentLayer, int saodangNum)
    {
        // Clamps out-of-range progress. With MaxLayer 30 and 35 reported, the passed count becomes
        // 30, the fight layer 31 is capped to 30, and _isPassed is true.
        if (currentLayer < 0)
        {
            currentLayer = 0;
        }
        else if (currentLayer > MaxLayer)
        {
            currentLayer = MaxLayer;
        }

        //设置自身挑战数据
        _currentFightLayer = currentLayer + 1;
        if (_currentFightLayer > MaxLayer)
        {
            _currentFightLayer = MaxLayer;
        }
        _isPassed = (currentLayer >= MaxLayer);
        _myCurrentLayer = currentLayer;
        _reminSweepNum = (totalSweepNum - saodangNum);
        _curFightActivityAllVO = m_ActivityAllVo[_myCurrentLayer];
        // Once every layer is passed, the challenge button shows the cleared text and is disabled.
        if (_isPassed == true)
        {
            m_BtnTiaoZhan.Label.text = Localization.Get("STR_YITONGGUAN5182");
            m_BtnTiaoZhan.isEnabled = false;
        }
        else
        {
            m_BtnTiaoZhan.Label.text = Localization.Get("STR_TIAOZHAN74");
            m_BtnTiaoZhan.isEnabled = true;
        }

        UpdateSaoDangBtnState();
    }

    protected void UpdateSaoDangBtnState()
    {
        // Sweeping needs at least one passed layer and at least one sweep remaining.
        if (_myCurrentLayer > 0 && _reminSweepNum > 0)
        {
            m_BtnSaoDang.isEnabled = true;
        }
        else
        {
            m_BtnSaoDang.isEnabled = false;
        }
    }

    /// <summary>
    /// 条用前必须先更新当前的数据
    /// </summary>
    private void UpdateBtnVisible()
    {
        bool isShowCurBtnGroup = false;   //是否显示当前层的按钮
        if (_isPassed)
        {
            isShowCurBtnGroup = (_wrapComponent.StepOffset == (_myCurrentLayer - 1));
        }
        else
        {
            isShowCurBtnGroup = (_wrapComponent.StepOffset == _myCurrentLayer);
        }
        m_BtnSaoDang.gameObject.SetActive(isShowCurBtnGroup);
        m_BtnTiaoZhan.gameObject.SetActive(isShowCurBtnGroup);
        m_BtnGoBackToCurrent.gameObject.SetActive(!isShowCurBtnGroup);

        m_BtnNext.gameObject.SetActive(!_wrapComponent.IsMax);
        m_BtnPrev.gameObject.SetActive(!_wrapComponent.IsMin);
    }

    /// <summary>
    /// Linear search by ID over the full config list, returning the 1-based position; returns 0 for
    /// null or for an ID that is not present.
    /// </summary>
    private int GetLayerNum(ActivityAllVO vo)
    {
        if (vo == null)
            return 0;

        for (int i = 0; i < m_ActivityAllVo.Count; i++)
        {
            if (vo.ID == m_ActivityAllVo[i].ID)
            {
                return i + 1;
            }
        }      
        return 0;
    }

    /// <summary>
    /// 进入当前层副本
    /// </summary>
    private void EnterFuBen()
    {
        // Always enters the next unpassed layer, whichever layer the carousel is showing.
        EnterZhuShenShengLian(_curFightActivityAllVO);
    }

    /// <summary>
    /// Static so other code can start this dungeon. A null config does nothing, and a role level
    /// below MinLevel shows a hint. If the god-head level is 0 or lower, or below NeedShenGeLevel
    /// (for example 3 against 5), a message box warns the player, and confirming still enters.
    /// cancelHandler runs on cancel.
    /// </summary>
    public static void EnterZhuShenShengLian(ActivityAllVO vo, UIEventListener.VoidDelegate cancelHandler = null)
    {
        if (vo == null)
        {
            return;
        }

        if (vo.MinLevel <= Global.Data.roleData.Level)
        {
            Action enter = () =>
            {
                GameInstance.Game.SpriteEnterFuBen(vo.HuoDongMap, false);
            };
            int shenGeLevel = Global.Data.roleData.GodHeadLevel;            
            string hindStr = string.Empty;
            if (shenGeLevel <= 0)
            {
                hindStr = Localization.Get("EnterZSSL_ShenGeNotOpen");
            }
            else if (shenGeLevel < vo.NeedShenGeLevel)
            {
                hindStr = Localization.Get("EnterZSSL_ShenGeLowLevel");
            }
            if (string.IsNullOrEmpty(hindStr))
            {
                enter();
            }
            else
            {
                TMUITool.MessageBox(hindStr,
                                   delegate (GameObject e) { enter(); },
                                   cancelHandler,
                                   string.Empty);
            }
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_DENGJIBUZU5278"));
        }
    }

    public void OnSaoDangOver(int saodangNum)
    {
        _reminSweepNum = totalSweepNum - saodangNum;
        UpdateSaoDangBtnState();

        m_InfoStrDic[5] = string.Format(Localization.Get("STR_SAODANGCISHU311"), (_reminSweepNum > 0 ? "[FFFFFF]" : "[F94F4F]"), saodangNum, totalSweepNum);
        SetInfoData(m_InfoStrDic);
    }

    /*********************************************************EVENT HANDLER*********************************************************/
    public void OnBtnTiaoZhanClick(GameObject go)
    {
        // Checks run in order: a forbidden function returns silently, a cross-server map shows a
        // hint, and any special scene UI shows a hint; only then is the dungeon entered.
        if (Global.IsForbidFun((int)CurrentGongNengIDs))
        {
            return;
        }
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }
        if (Global.GetMapSceneUIClass() != 0)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUNENG5276"));
            return;
        }

        EnterFuBen();
    }
    /// <summary>
    /// Unlike the challenge button, this path does not check the scene UI class, but it does check
    /// for remaining sweeps first.
    /// </summary>
    public void OnBtnSaoDangClick(GameObject go)
    {
        if (Global.IsForbidFun((int)CurrentGongNengIDs))
        {
            return;
        }
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }
        if (_reminSweepNum <= 0)
        {
            Super.HintMainText(Localization.Get("STR_SAODANGCISHUBUZU5279"));
            return;
        }

        //判断是否有扫荡物品
        List<GoodsData> costGoodsList = GetSweepCostGoods();
        if (costGoodsList != null && costGoodsList.Count > 0)
        {
            GoodVO goodsInfo = ConfigVO<GoodVO>.Instance.GetData(costGoodsList[0].GoodsID);
            if (goodsInfo == null)
            {
                MUDebug.LogError("goods.xml中不存在的物品ID=" + costGoodsList[0].GoodsID);
                return;
            }
            int hasNum = GoodsManager.GetTotalGoodsCountByID(costGoodsList[0].GoodsID);
            if (hasNum < costGoodsList[0].GCount)
            {      
                // The shortfall is priced per item. Needing 3 and owning 1 at 20 each gives a cost
                // of 40. With 25 gold, needMoney is 15, so a second prompt appears. If UserMoney
                // is below 15, a guide window opens, and its handler closes this window; otherwise
                // the sweep is sent.
                int cost = (costGoodsList[0].GCount - hasNum) * currentClimbingTowerVO.SweepCostFenZuan;
                var shortGoodsPrompt = Global.GetLang(string.Format(Localization.Get("STR_NINDANGQIANBUZUSHI5445"), goodsInfo.Title, UIHelper.getBindYuanBaoName()));
                TMUITool.MessageBoxCanSelect(shortGoodsPrompt,
                                    delegate(GameObject btn)
                                    {
                                        int needMoney = cost - Global.Data.roleData.Gold;
                                        if (needMoney > 0)
                                        {
                                            var shortGoldPrompt = Global.GetLang(string.Format(Localization.Get("STR_NINDANGQIANBUZUSHI5446"), UIHelper.getBindYuanBaoName()));
                                            TMUITool.MessageBoxCanSelect(shortGoldPrompt,
                                                delegate(GameObject sk)
                                                {
                                                    if (Global.Data.roleData.UserMoney < needMoney)
                                                    {
                                                        Super.ShowGuideWindow(
                                                            BaodianUILogic.GuideType.NeedYuanBao, new DPSelectedItemEventHandler((o, eventArgs) =>
                                                            {
                                                                Close();
                                                                CloseByPublicUI();
                                                            }), string.Empty, string.Empty);
                                                    }
                                                    else
                                                    {
                                                        GameInstance.Game.Send_CMD_SPR_TOWER_SWEEP((int)CurrentTowerType);
                                                    }
                                                },
                                                null, MsgBoxUILogic.MsgBoxBtnType.IsSweep, 40, needMoney);
                                        }
                                        else
                                        {
                                            // Gold already covers the shortfall, so confirming the
                                            // first prompt sends the sweep directly.
                                            GameInstance.Game.Send_CMD_SPR_TOWER_SWEEP((int)CurrentTowerType);
                                        }
                                    },
                                    null,
                                    MsgBoxUILogic.MsgBoxBtnType.IsSweep,50,cost);
            }
            else
            {
                // The player has enough items, so they only confirm the consumption before the
                // sweep is sent.
                TMUITool.MessageBox(string.Format(Localization.Get("STR_SHIFOUXIAOHAO5444"), goodsInfo.Title, costGoodsList[0].GCount),
                                   delegate(GameObject e) { GameInstance.Game.Send_CMD_SPR_TOWER_SWEEP((int)CurrentTowerType); },
                                   null,
                                   string.Empty,string.Empty, true, -1, null, null, true);
            }
        }
        else
        {
            // With no configured cost, the sweep is sent with no prompt.
            GameInstance.Game.Send_CMD_SPR_TOWER_SWEEP((int)CurrentTowerType);
        }
    }

    private void OnBtnGoBackToCurrentClick(GameObject go)
    {
        // Jumps to offset _myCurrentLayer, the entry after the last passed layer.
        _wrapComponent.SetOffsetStep(_myCurrentLayer);
    }

    private void OnBtnNextClick(GameObject go)
    {
        // Next and previous move the carousel one step, the same as a drag.
        _wrapComponent.OffsetStep(1, true);
    }

    private void OnBtnPrevClick(GameObject go)
    {
        _wrapComponent.OffsetStep(-1, true);
    }

    #region 层数状态模式-BOSS三种状态:通过，开启，关闭

    /// <summary>
    /// 获取Wrap中的状态
    /// </summary>
    /// <param name="layerNum">层数</param>
    /// <returns></returns>
    private StageState GetStageState(int layerNum)
    {
        // Example with 12 layers passed and MaxLayer 30: layer 12 is Passed, 13 is Fight, and 31
        // is CommingSoon. The passed check comes first, so layer 0 counts as Passed.
        if (_myCurrentLayer >= layerNum)
        {
            return StageState.Passed;
        }

        if (layerNum > MaxLayer)
        {
            return StageState.CommingSoon;
        }

        return StageState.Fight;
    }
    #endregion

    #region 状态切换 - 状态模式

    /// <summary>
    /// A null config hides the panel. Otherwise the panel shows the layer number, the god-head
    /// requirement and the combat power requirement, each marked red when the player falls short,
    /// plus the boss name when the monster config exists.
    /// </summary>
    private void UpdateBossUIItem(GameObject go, ActivityAllVO vo, bool showAward)
    {
        go.SetActive(vo != null);
        if (vo == null)
        {
            return;
        }
        UILabel layerNumber = GetLabel(n_LevelNumberLb, go);
        UILabel shengeNumber = GetLabel(n_ShenGeLevelLb, go);
        UILabel bossName = GetLabel(n_BossNameLb, go);
        UILabel fightNumber = GetLabel(n_FightNumberLb, go);

        UIGrid prewardgGrid = GetGrid(n_GoodsGrid, go);
        GameObject comingsoonObj = GetGameObject(n_CommingSoonObj, go);
        GameObject deadObj = GetGameObject(n_DeadObj, go);

        int layerNum = GetLayerNum(vo);
        StageState state = GetStageState(layerNum);

        comingsoonObj.SetActive(state == StageState.CommingSoon);
        deadObj.SetActive(state == StageState.Passed);

        layerNumber.text = layerNum.ToString();
        string shengeColor = (Global.Data.roleData.GodHeadLevel < vo.NeedShenGeLevel ? UIConst.Color_Str_Red : string.Empty);
        shengeNumber.text = string.Format(Localization.Get("STR_SHENGEJIE313"), shengeColor, vo.NeedShenGeLevel);


        MonsterVO monster = ConfigVO<MonsterVO>.Instance.GetData(vo.BossId);
        if (monster != null)
        {
            bossName.text = monster.SName;
        }

        string maxZhanliColor = (Global.Data.roleData.CombatForce < vo.ComZhanLi ? UIConst.Color_Str_Red : string.Empty);
        fightNumber.text = string.Format(Localization.Get("STR_ZHANLI314"), maxZhanliColor, vo.ComZhanLi);

        //填物品
        prewardgGrid.Clear();

        if (showAward)
        {
            // Layers not yet passed show only flagged reward segments, and passed layers show only
            // unflagged ones. Segments are separated by '|', and a flagged segment must split into
            // exactly two parts, or it adds no icons.
            bool isSpecial = !(state == StageState.Passed);
            string[] allGoodsStr = vo.AwardGoods.Split('|');
            for (int i = 0; i < allGoodsStr.Length; i++)
            {
                GoodsIcon.GoodsFlagType rewardFlag = GoodsIcon.GoodsFlagType.None;
                string itemStr = string.Empty;
                if (allGoodsStr[i].Contains(SYMBLE_FLAG.ToString()))
                {
                    string[] goodsStr = allGoodsStr[i].Split(SYMBLE_FLAG);
                    if (goodsStr.Length == 2)
                    {
                        RewardGoodsFlagDic.TryGetValue(goodsStr[0], out rewardFlag);
                        itemStr = goodsStr[1];
                    }
                }
                else
                {
                    rewardFlag = GoodsIcon.GoodsFlagType.None;
                    itemStr = allGoodsStr[i];
                }
                if (isSpecial && rewardFlag == GoodsIcon.GoodsFlagType.None || !isSpecial && rewardFlag != GoodsIcon.GoodsFlagType.None)
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(itemStr))
                {
                    List<GoodsData> tempDatas = UIHelper.ParseRewardGoodsList(itemStr);
                    for (int j = 0; j < tempDatas.Count; j++)
                    {
                        GoodsIcon icon = GetGoodsIcon(tempDatas[j]);
                        icon.SetPartent(prewardgGrid.transform);
                        icon.flagType = rewardFlag;
                        // Reward icons are drawn at 70 percent scale, each with a goods tooltip on
                        // click.
                        icon.transform.localScale = Vector3.one * 0.7f;
                        icon.OnMouseButtonUp = delegate (GameObject e) { TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true); };
                    }
                }
            }
            prewardgGrid.Reposition();
        }
    }

    #endregion

    /// <summary>
    /// One carousel entry; a null configVO marks one of the two padding entries appended after the
    /// real layers.
    /// </summary>
    public class ShengLianItemData
    {
        public ActivityAllVO configVO;
        public int LayerCount;
    }

    /// <summary>
    /// GetStageState returns only Passed, Fight or CommingSoon; None is never produced by the code
    /// shown.
    /// </summary>
    public enum StageState
    {
        None = 0,
        Passed = 1,
        Fight = 2,
        CommingSoon = 3,
    }
}
