/*
 * Runs a full-screen equipment JingLian panel: a right-hand list of pieces filtered by the worn or
 * bag tab and by player or mount mode, and a left side that shows the selected piece's
 * Refining_Props with pending deltas, costs and material. A tab click builds SortObj rows, sorts
 * them into the grid and may pick the first row through ItemPrefabClick, which sets the static
 * nowJingLianGoods and calls SetLeftData to redraw the left side. Server replies registered in
 * RegisterSocketEvent update that piece and raise isJingLianMsgBack. Update then redraws and,
 * while auto mode is on, sends one TenDiamond request per redraw after a 0.4 s wait. The static
 * fields nowJingLianGoods, nowCostType and ServerData are shared with the static helpers
 * IsAllPropMax, SinglePropIsMax, InCondition and CanJingLian, so their results depend on the
 * panel's current piece and cost type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Server.Data;
using System;
using System.Collections.Generic;
using AldaRix.Common;
using Server.Tools;
using AldaRix.GameEngine.Logic;

public class JingLianLogic : AldaRix.UIEngine.SelroRel
{
    /// <summary>
    /// Child object names that InitializeComponent passes to GetToggle, GetTMButton, GetGrid,
    /// GetLabel and GetGameObject; a constant must match its object's name in the loaded layout for
    /// the lookup to find it. n_BianKuang is also used with FindChild on each list row.
    /// </summary>
    protected const string n_toggle = "toggle";
    protected const string n_ChuanDaiBtn = "ChuanDaiBtn";
    protected const string n_BeiBaoBtn = "BeiBaoBtn";
    protected const string n_ItemPrefab = "ItemPrefab";
    protected const string n_ItemPrefabGrid = "ItemPrefabGrid";
    protected const string n_MainGoodsGrid = "MainGoodsGrid";
    protected const string n_CaiLiaoGrid = "CaiLiaoGrid";
    protected const string n_JingLianBtn = "JingLianBtn";
    protected const string n_KeDuLine = "KeDuLine";
    protected const string n_BianKuang = "BianKuang";
    protected const string n_ZhuiJia_effect = "ZhuiJia_effect";
    protected const string n_FullLvSprite = "FullLvSprite";
    protected const string n_AttributePanel = "AttributePanel";
    protected const string n_DetailShowBtn = "DetailShowBtn";
    protected const string n_QieHuan = "QieHuan";
    protected const string n_ConsumeGold = "ConsumeGold";
    protected const string n_ConsumeDiamond = "ConsumeDiamond";
    protected const string n_AutoJingLianBtn = "AutoJingLianBtn";
    protected const string n_ZhanDouLiValue = "ZhanDouLiValue";
    protected const string n_PropItem = "PropItem";
    protected const string n_PropGrid = "PropGrid";
    protected const string n_SaveBtn = "SaveBtn";
    protected const string n_ZhanDouLi = "ZhanDouLi";
    protected const string n_CloseRemovePK_Button = "CloseRemovePK_Button";
    protected const string n_DaoJuBuZuPanel_Button = "DaoJuBuZuPanel_Button";
    protected const string n_isDontShowToggle = "isDontShowToggle";
    protected const string n_DaoJuBuZuPanel = "DaoJuBuZuPanel";
    protected const string n_NoJingLianGoods = "NoJingLianGoods";
    protected const string n_LevelEffect = "LevelEffect";
    protected const string n_MsgBoxCost_Label = "MsgBoxCost_Label"; 

    #region UIMembers
    /// <summary>
    /// Filled in InitializeComponent once the layout has loaded; before that, or after a failed
    /// load, these references are unset and every handler below would fail on them.
    /// </summary>
    protected UIToggle m_toggle;
    protected UIToggle m_ChuanDaiBtn;
    protected UIToggle m_BeiBaoBtn;
    public TMButton m_QieHuan;
    protected GameObject m_ItemPrefab;
    public UIGrid m_ItemPrefabGrid;
    protected UIGrid m_MainGoodsGrid;
    protected UIGrid m_CaiLiaoGrid;
    protected TMButton m_JingLianBtn;
    protected GameObject m_KeDuLine;
    public GameObject m_ZhuiJia_effect;
    public GameObject m_FullLvSprite;
    public GameObject m_AttributePanel;
    public TMButton m_DetailShowBtn;
    protected GameObject m_ConsumeGold;
    protected GameObject m_ConsumeDiamond;
    protected TMButton m_AutoJingLianBtn;
    protected UILabel m_ZhanDouLiValue;
    protected GameObject m_PropItem;
    protected UIGrid m_PropGrid;
    protected TMButton m_SaveBtn;
    protected GameObject m_ZhanDouLi;
    protected TMButton m_CloseRemovePK_Button;
    protected TMButton m_DaoJuBuZuPanel_Button;
    protected UIToggle m_isDontShowToggle;
    protected GameObject m_DaoJuBuZuPanel;
    protected GameObject m_NoJingLianGoods;
    public GameObject m_LevelEffect;
    protected UILabel m_MsgBoxCost_Label;

    #endregion


    /// <summary>
    /// Id of the piece shown on the left, or -1 while none is selected; the JingLian and auto
    /// button handlers check for -1 before doing anything. ItemPrefabClick parses it from the row,
    /// and SetLeftData then resets it to nowJingLianGoods.Id.
    /// </summary>
    private long nowID = -1;
    /// <summary>
    /// Name of the clicked row's first child, which SortFunction renames to the piece's Id;
    /// isNowGoodsMaxProp parses it with long.Parse, so it must hold a number before that method
    /// runs.
    /// </summary>
    public string nowName = string.Empty;
    /// <summary>
    /// When false, the next PlayAnimation call skips the entry tween and sets this back to true, so
    /// clearing it suppresses exactly one animation.
    /// </summary>
    public bool g_PlayAnim = true;

    /// <summary>
    /// Id of the row whose BianKuang frame is currently shown; ItemPrefabClick hides that row's
    /// frame before framing the new one, and 0 means no frame has been shown yet.
    /// </summary>
    private long LastItemID = 0;
    /// <summary>
    /// Last tab object handled; each tab handler returns early when its own tab is clicked again,
    /// unless isReFresh is set or this is null, as m_QieHuan_Click makes it.
    /// </summary>
    public GameObject NowList;
    public bool isReFresh;
    /// <summary>
    /// Mode flag that m_QieHuan_Click flips between 0 and 1; SelectEquip and SetQieHuanHongDian
    /// compare it with Mount_UseType.MainPlayer and Mount_UseType.Mount, and m_ChuanDaiBtn_Click
    /// compares it with 0 and 1 directly.
    /// </summary>
    int nowZhuiJiaType = 0;
    /// <summary>
    /// True while auto mode runs; Update only sends requests while this is set, and most clicks and
    /// selections clear it.
    /// </summary>
    bool isAutoState = false;
    /// <summary>
    /// Raised by both reply observers and consumed by Update, which performs the delayed left-side
    /// redraw and clears it.
    /// </summary>
    public bool isJingLianMsgBack;
    /// <summary>
    /// Gate for the next auto request: AutoJingLianAction and each Update redraw set it, and Update
    /// clears it after sending or prompting, so auto mode sends one request per reply.
    /// </summary>
    bool isDown = false;
    /// <summary>
    /// Which action the confirm panel's button runs: 0 runs JingLianAction for a single request, 1
    /// runs SetAutoJingLianAction to toggle auto mode.
    /// </summary>
    int JingLianTipsType = 0;
    /// <summary>
    /// Row last passed to ItemPrefabClick; RefreshSelectItemState updates the JingLianTag on this
    /// row after a reply.
    /// </summary>
    GameObject LastClickRightItem;
    /// <summary>
    /// Seconds counted by Update toward the 0.6 s redraw delay; reset only when a redraw happens.
    /// </summary>
    private float msgBackTime;
    /// <summary>
    /// Seconds counted by Update toward the 0.4 s spacing between auto requests.
    /// </summary>
    private float autoSendTime;
    /// <summary>
    /// Every row built for the current list, kept so ItemPrefabClick can find the previously framed
    /// row by its GoodsData Id.
    /// </summary>
    private AldaRix.Common.ListView<SortObj> SortObjList = new ListView<SortObj>();
    /// <summary>
    /// Rows in display order; RightDataItems holds the matching GoodsData at the same index, and
    /// RefreshSelectItemState walks them together only when both counts are equal.
    /// </summary>
    List<GameObject> RightPrefabItems = new List<GameObject>();
    List<GoodsData> RightDataItems = new List<GoodsData>();
    /// <summary>
    /// Piece drawn on the left. It starts as an empty GoodsData, and ItemPrefabClick replaces it
    /// with the entry from roleData.GoodsDataList itself, so writes to its Refining_NoSave_Props
    /// change that list entry.
    /// </summary>
    static GoodsData nowJingLianGoods = new GoodsData();
    /// <summary>
    /// Static cost type read by SinglePropIsMax, InCondition and SetJingLianBtnState; set by the
    /// gold and diamond buttons and reset to Gold whenever the UI is initialized.
    /// </summary>
    static int nowCostType = (int)JingLianCostType.Gold;
    /// <summary>
    /// Last refining result. It is null after initialization, replaced by a new RefiningResult on
    /// every row click and by each refining reply; its refiningType decides which delta source
    /// SetLeftData draws.
    /// </summary>
    public static Server.Data.RefiningResult ServerData = null;
    public static float allValue = 0f;

    /// <summary>
    /// One list row before sorting: the instantiated row object, its GoodsData, and a sort key of
    /// the form "zhanli|SuitID|QualityID|Id" that SortOrder compares and SortFunction matches by
    /// its fourth field.
    /// </summary>
    class SortObj
    {
        public GameObject ItemObj;
        public GoodsData ItemGoodsData;
        public string name;

        public SortObj(GameObject obj, GoodsData goodsData, string objName)
        {
            ItemObj = obj;
            ItemGoodsData = goodsData;
            name = objName;
        }
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_JingLian;
    }

    /// <summary>
    /// 注册网络通信处理函数: a refining (15125: RefiningResult, the attributes rolled) gives the chosen piece the rolled
    /// attributes to save, or for the ten-diamond refining adds them at once; its save (15126: the piece as it stands)
    /// gives the piece its attributes; either way the panel is drawn again once the reply is in.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // The base registration runs first and the two observers below are added on top of it.
        base.RegisterSocketEvent();
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_EQUIPREFINING, e =>
        {
            // The decoded reply replaces the shared static ServerData, which SetLeftData and
            // SetJingLianBtnState read afterwards to choose what to draw.
            ServerData = DataHelperEx.BytesToObject<RefiningResult>(e.bytesData, 0, e.bytesData.Length);
            if (ServerData.refiningType == (int)JingLianCostType.TenDiamond)
            {
                // For a TenDiamond reply, the deltas are merged straight into the piece's saved
                // Refining_Props, so the player has nothing to save.
                SetAutoJingLianProp(nowJingLianGoods);
            }
            else
            {
                // A null props value is stored as an empty dictionary, because SaveBtn_Click and
                // SetLeftData read Count and ContainsKey on Refining_NoSave_Props without checking
                // for null.
                nowJingLianGoods.Refining_NoSave_Props = ServerData.props ?? new Dictionary<long, double>();
            }
            isJingLianMsgBack = true;
            // Only the row tag and red dots are refreshed here; the full left-side redraw waits
            // for Update to see isJingLianMsgBack.
            RefreshSelectItemState(nowJingLianGoods);
        });
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_EQUIPREFINING_SAVE, e =>
        {
            // The live entry is looked up by Id so the piece held in the role's goods list is
            // updated in place; a null payload or an Id with no match returns without redrawing.
            GoodsData piece = DataHelperEx.BytesToObject<GoodsData>(e.bytesData, 0, e.bytesData.Length);
            GoodsData goodsData = null != piece ? GoodsManager.GetGoodsDataByDbID(piece.Id) : null;
            if (null == goodsData)
            {
                return;
            }
            // Both dictionaries are taken from the reply, replacing the references the live entry
            // held before.
            goodsData.Refining_Props = piece.Refining_Props;
            goodsData.Refining_NoSave_Props = piece.Refining_NoSave_Props;
            isJingLianMsgBack = true;
            RefreshSelectItemState(goodsData);
        });
    }
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// 对话框展示
    /// </summary>
    public override void Open()
    {
        // Marks the window full-screen before base.Open; an instance that is already open is
        // closed first so the layout is loaded fresh.
        this.m_bIsFullScreenUI = true;

        if (isOpen())
        {
            Close();
        }
        base.Open();
        this.LoadUIByPath(UIConst.UI_JingLian_Path);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 初始化UI
    /// <param value="bSuccess">加载UI资源成功还是失败</param>
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }

        m_toggle = GetToggle(n_toggle);
        UIEventListener.Get(m_toggle.gameObject).onClick = Toggle_Click;
        m_ChuanDaiBtn = GetToggle(n_ChuanDaiBtn);
        m_BeiBaoBtn = GetToggle(n_BeiBaoBtn);
        m_QieHuan = GetTMButton(n_QieHuan);
        m_ConsumeGold = GetGameObject(n_ConsumeGold);
        UIEventListener.Get(m_ConsumeGold).onClick = ConsumeGold_Click;
        m_ConsumeDiamond = GetGameObject(n_ConsumeDiamond);
        UIEventListener.Get(m_ConsumeDiamond).onClick = ConsumeDiamond_Click;
        m_AutoJingLianBtn = GetTMButton(n_AutoJingLianBtn);
        m_AutoJingLianBtn.MouseLeftButtonUp = AutoJingLianBtn_Click;
        m_ZhanDouLiValue = GetLabel(n_ZhanDouLiValue);
        m_PropItem = GetGameObject(n_PropItem);
        m_PropGrid = GetGrid(n_PropGrid);
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountEquip, false))
        {
            m_QieHuan.gameObject.SetActive(false);
        }
        
        m_ItemPrefab = GetGameObject(n_ItemPrefab);
        m_JingLianBtn = GetTMButton(n_JingLianBtn);
        m_JingLianBtn.AudioName = UIAudioName.SpecailAudio;
        m_JingLianBtn.MouseLeftButtonUp = m_JingLianBtn_Click;
        m_ItemPrefabGrid = GetGrid(n_ItemPrefabGrid);
        m_MainGoodsGrid = GetGrid(n_MainGoodsGrid);
        m_CaiLiaoGrid = GetGrid(n_CaiLiaoGrid);
        m_KeDuLine = GetGameObject(n_KeDuLine);
        m_ZhuiJia_effect = GetGameObject(n_ZhuiJia_effect);
        m_FullLvSprite = GetGameObject(n_FullLvSprite);
        m_AttributePanel = GetGameObject(n_AttributePanel);
        m_DetailShowBtn = GetTMButton(n_DetailShowBtn);
        m_DetailShowBtn.MouseLeftButtonUp = (GameObject s) =>
        {
            this.ShowAttributePanel();
        };

        m_SaveBtn = GetTMButton(n_SaveBtn);
        m_SaveBtn.MouseLeftButtonUp = SaveBtn_Click;
        m_ZhanDouLi = GetGameObject(n_ZhanDouLi);

        m_CloseRemovePK_Button = GetTMButton(n_CloseRemovePK_Button);
        m_CloseRemovePK_Button.MouseLeftButtonUp = CloseRemovePK_Button_Click;

        m_DaoJuBuZuPanel_Button = GetTMButton(n_DaoJuBuZuPanel_Button);
        m_DaoJuBuZuPanel_Button.MouseLeftButtonUp = m_DaoJuBuZuPanel_Button_Click;
        m_isDontShowToggle = GetToggle(n_isDontShowToggle);
        m_isDontShowToggle.value = Global.Data.JingLianTips;
        UIEventListener.Get(m_isDontShowToggle.gameObject).onClick = isDontShowToggle_Click;
        m_DaoJuBuZuPanel = GetGameObject(n_DaoJuBuZuPanel);
        m_NoJingLianGoods = GetGameObject(n_NoJingLianGoods);
        m_LevelEffect = GetGameObject(n_LevelEffect);
        m_MsgBoxCost_Label = GetLabel(n_MsgBoxCost_Label);
        if (m_DaoJuBuZuPanel)
        {
            GameObject bg = m_DaoJuBuZuPanel.transform.FindChild("bg (1)").gameObject;
            UIEventListener.Get(bg).onClick = (GameObject e) =>
            {
                this.m_DaoJuBuZuPanel.SetActive(false);
            };
        }

        isAutoState = false;
        nowCostType = (int)JingLianCostType.Gold;
        ServerData = null;
        nowZhuiJiaType = 0;

        UIEventListener.Get(m_ChuanDaiBtn.gameObject).onClick = m_ChuanDaiBtn_Click;
        UIEventListener.Get(m_BeiBaoBtn.gameObject).onClick = m_BeiBaoBtn_Click;
        UIEventListener.Get(m_QieHuan.gameObject).onClick = m_QieHuan_Click;
        SetQieHuanHongDian();

        m_ChuanDaiBtn_Click(m_ChuanDaiBtn.gameObject);
    }

    /// <summary>
    /// Stores the toggle in Global.Data.JingLianTips; while it is true, diamond JingLian and auto
    /// mode skip the DaoJuBuZuPanel confirmation.
    /// </summary>
    private void isDontShowToggle_Click(GameObject go)
    {
        Global.Data.JingLianTips = m_isDontShowToggle.value;
    }

    /// <summary>
    /// Confirm button of the DaoJuBuZuPanel: it hides the panel and then runs the action recorded
    /// in JingLianTipsType by whichever handler opened it.
    /// </summary>
    void m_DaoJuBuZuPanel_Button_Click(GameObject sender)
    {
        if (JingLianTipsType == 0)
        {
            m_DaoJuBuZuPanel.SetActive(false);
            JingLianAction();
        }
        else
        {
            m_DaoJuBuZuPanel.SetActive(false);
            SetAutoJingLianAction();
        }
    }


    void CloseRemovePK_Button_Click(GameObject sender)
    {
        m_DaoJuBuZuPanel.SetActive(false);
    }

    /// <summary>
    /// Save is sent only while the piece has unsaved deltas; the answer arrives on the
    /// CMD_SPR_EQUIPREFINING_SAVE observer, which updates the piece and triggers a redraw.
    /// </summary>
    void SaveBtn_Click(GameObject sender)
    {
        if (nowJingLianGoods.Refining_NoSave_Props.Count > 0)
        {
            AldaRix.GameEngine.Network.GameInstance.Game.JingLianSendSendMsg(nowID);
        }
    }

    /// <summary>
    /// Starts or stops auto mode after the same checks as the single button: a diamond shortfall in
    /// any mode other than Gold opens the NeedYuanBao guide, and a material shortfall opens the
    /// guide for the material id.
    /// </summary>
    void AutoJingLianBtn_Click(GameObject  sender)
    {
        if (nowID != -1)
        {
            GoodVO Good = ConfigVO<GoodVO>.Instance.GetData(nowJingLianGoods.GoodsID);
            JingLianShuXingVO JingLianShuXing = JingLianShuXingVO.GetJingLianShuXingVO(Good.JingLianID);
            // NeedGoods is read as "materialId,count": field 0 is the material's goods id and
            // field 1 the count required per request.
            int CaiLiaoID = Convert.ToInt32(JingLianShuXing.NeedGoods.Split(',')[0]);

            // In Gold mode the diamond check is skipped, so auto mode can start with material
            // alone, although Update sends TenDiamond requests once it runs.
            if (nowCostType != (int)JingLianCostType.Gold && JingLianShuXing.NeedZuanShi > AldaRix.GameEngine.Logic.Global.Data.roleData.UserMoney)
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            }
            else if (GoodsManager.GetTotalGoodsCountByID(CaiLiaoID) < Convert.ToInt32(JingLianShuXing.NeedGoods.Split(',')[1]))
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(CaiLiaoID);
            }
            else
            {
                SetAutoJingLianState();
            }
        }
        else
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_QINGXIANFANGRUZHUANGBEI4675"), 0, MainHintLogic.HintIconType.Goods);
        }
    }


    /// <summary>
    /// Decides whether toggling auto needs confirmation: with tips suppressed it toggles at once;
    /// otherwise a running auto stops at once, while starting one first shows the panel with the
    /// diamond cost and records type 1 for the confirm button.
    /// </summary>
    void SetAutoJingLianState()
    {
        if (Global.Data.JingLianTips)
        {
            SetAutoJingLianAction();
        }
        else
        {
            if (isAutoState == true)
            {
                SetAutoJingLianAction();
            }
            else
            {
                m_DaoJuBuZuPanel.SetActive(true);
                // The panel shows the text already on the diamond cost label, which SetLeftData
                // filled from NeedZuanShi.
                m_MsgBoxCost_Label.text = m_ConsumeDiamond.transform.Find("CostNum").GetComponent<UILabel>().text;
                JingLianTipsType = 1;
            }
        }
    }

    void SetAutoJingLianAction()
    {
        AutoJingLianAction();
    }

    /// <summary>
    /// Flips auto mode; isDown mirrors it, so starting lets Update send the first request after 0.4
    /// s without waiting for a reply, and stopping blocks further sends.
    /// </summary>
    void AutoJingLianAction()
    {
        isAutoState = !isAutoState;
        isDown = isAutoState;
        // The SelectCangku child marks the auto button as running.
        m_AutoJingLianBtn.transform.Find("SelectCangku").gameObject.SetActive(isAutoState);

        RefreshAutoBtnState(isAutoState);
    }

    /// <summary>
    /// The parameter shadows the field. Turning auto off discards the piece's pending deltas and
    /// ServerData.props and redraws the left side, which reads ServerData without a null check, so
    /// it relies on ServerData having been set, as ItemPrefabClick does.
    /// </summary>
    void RefreshAutoBtnState(bool isAutoState)
    {
        if (isAutoState == false)
        {
            nowJingLianGoods.Refining_NoSave_Props = new Dictionary<long, double>();
            m_AutoJingLianBtn.transform.FindChild("QiangHuaLabel").GetComponent<UILabel>().text = Localization.Get("STR_ZIDONGJINGLIAN94");
            ServerData.props = new Dictionary<long, double>();
            SetLeftData();
        }
        else
        {
            m_AutoJingLianBtn.transform.FindChild("QiangHuaLabel").GetComponent<UILabel>().text = Localization.Get("STR_TINGZHIJINGLIAN443");
        }
    }
    /// <summary>
    /// m_toggle chooses whether bound material may be used; its value is sent as 1 or 0 with each
    /// request. Changing it stops auto mode and drops the last reply's deltas before the redraw.
    /// </summary>
    private void Toggle_Click(GameObject go)
    {
        isAutoState = false;
        if (ServerData != null)
        {
            if (ServerData.props != null)
            {
                ServerData.props = new Dictionary<long, double>();
            }
        }
        SetLeftData();
    }

    /// <summary>
    /// Switches to gold cost and reports the choice to the server with JingLianBindSendMsg; auto
    /// mode stops and the last deltas are dropped so the redraw shows only saved values.
    /// </summary>
    private void ConsumeGold_Click(GameObject go)
    {
        nowCostType = (int)JingLianCostType.Gold;
        AldaRix.GameEngine.Network.GameInstance.Game.JingLianBindSendMsg(nowCostType);
        isAutoState = false;
        if (ServerData != null)
        {
            if (ServerData.props != null)
            {
                ServerData.props = new Dictionary<long, double>();
            }
        }
        SetLeftData();
        // A second button pass recomputes the max state from the list entry named by nowName,
        // using the new cost type that SinglePropIsMax now reads.
        SetJingLianBtnState(isNowGoodsMaxProp());
    }

    /// <summary>
    /// Same as the gold handler but for diamond cost, without the extra button pass.
    /// </summary>
    private void ConsumeDiamond_Click(GameObject go)
    {
        nowCostType = (int)JingLianCostType.Diamond;
        AldaRix.GameEngine.Network.GameInstance.Game.JingLianBindSendMsg(nowCostType);
        isAutoState = false;
        if (ServerData != null)
        {
            if (ServerData.props != null)
            {
                ServerData.props = new Dictionary<long, double>();
            }
        }
        SetLeftData();
    }


    /// <summary>
    /// Finds the entry in the role's goods list whose Id equals nowName (the last match wins) and
    /// runs IsAllPropMax on it; returns false when any link of the Global.Data chain is null or no
    /// entry matches.
    /// </summary>
    bool isNowGoodsMaxProp()
    {
        bool isMaxProp = false;
        if (Global.Data != null)
        {
            if (Global.Data.roleData != null)
            {
                if (Global.Data.roleData.GoodsDataList != null)
                {
                    // The local nowID shadows the field and is used only for this search.
                    long nowID = long.Parse(nowName);
                    List<GoodsData> goodsDataList = AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList;
                    GoodsData nowGoodsData = null;
                    for (int i = 0; i < goodsDataList.Count; i++)
                    {
                        if (nowID == goodsDataList[i].Id)
                        {
                            nowGoodsData = goodsDataList[i];
                        }
                    }

                    if (nowGoodsData != null)
                    {
                        int zhanli = -1;
                        isMaxProp = IsAllPropMax(nowGoodsData, out zhanli);
                    }
                }
            }
        }

        return isMaxProp;
    }

    /// <summary>
    /// 穿戴
    /// </summary>
    public void m_ChuanDaiBtn_Click(GameObject obj)
    {
        //这里判断左侧标签重复点击
        if (NowList != null)
        {
            // A second click on the worn tab does nothing unless isReFresh is set; the flag is
            // public, and it is cleared at the end of this method so only one forced rebuild
            // happens.
            if (NowList.name == n_ChuanDaiBtn && !isReFresh)
            {
                return;
            }
        }
       
        SetTabActive(obj);
        NowList = obj;
        // The scroll view is reset before the old rows are cleared so the rebuilt list starts at
        // the top.
        this.m_ItemPrefabGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition(); ;

        ClearItemPrefabGrid();

        // With no goods list the left side is switched to its empty state and no rows are built.
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList == null)
        {
            SeverBackData();
            return; 
        }
        SortObjList.Clear();
        // Equip_Used.ShangZhen selects the worn pieces; SelectEquip creates their rows in
        // SortObjList, and SortFunction orders them and parents them into the grid.
        SelectEquip((int)Equip_Used.ShangZhen);
        SortFunction(SortObjList);

        // The first row is auto-selected only when the left side is empty, or when the piece shown
        // belongs to the other mode. Example: nowZhuiJiaType 1 with a piece for which IsMountEquip
        // is false selects row 0; a piece that matches the mode stays selected.
        if (m_ItemPrefabGrid.transform.childCount > 0)
        {
            if (m_MainGoodsGrid.transform.childCount <= 0)
            {
                ItemPrefabClick(m_ItemPrefabGrid.transform.GetChild(0).gameObject);
            }
            else
            {
                if (nowZhuiJiaType == 1 && ((bool)EquipManager.IsMountEquip(nowJingLianGoods) == false))
                {
                    ItemPrefabClick(m_ItemPrefabGrid.transform.GetChild(0).gameObject);
                }
                else if (nowZhuiJiaType == 0 && ((bool)EquipManager.IsMountEquip(nowJingLianGoods) == true))
                {
                    ItemPrefabClick(m_ItemPrefabGrid.transform.GetChild(0).gameObject);
                }
                
            }
        }
        else
        {
            if (m_MainGoodsGrid.transform.childCount <= 0)
            {
                SeverBackData();
            }
            else
            {

                if (nowZhuiJiaType == 1 && ((bool)EquipManager.IsMountEquip(nowJingLianGoods) == false))
                {
                    SeverBackData();
                }
                else if (nowZhuiJiaType == 0 && ((bool)EquipManager.IsMountEquip(nowJingLianGoods) == true))
                {
                    SeverBackData();
                }
            }
        }

        // With fewer than 6 rows, every row's UIDragScrollView is destroyed so dragging the short
        // list no longer moves the scroll view.
        if (m_ItemPrefabGrid.transform.childCount < 6)
        {
            for (int i = 0; i < m_ItemPrefabGrid.transform.childCount; i++)
            {
                UnityEngine.Object.Destroy(m_ItemPrefabGrid.transform.GetChild(i).gameObject.GetComponent<UIDragScrollView>());
            }
        }
        // Reposition lays the rows out first so ResetPosition works with the new bounds.
        m_ItemPrefabGrid.Reposition();
        this.m_ItemPrefabGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        // PlayAnimation starts the row tweens; isReFresh is cleared afterwards so later clicks on
        // this tab return early again.
        PlayAnimation();
        isReFresh = false;
    }



    /// <summary>
    /// 背包
    /// </summary>
    public void m_BeiBaoBtn_Click(GameObject obj)
    {
        //这里判断重复点击
        if (NowList != null)
        {
            // Same re-click guard as the worn tab, for the bag tab.
            if (NowList.name == n_BeiBaoBtn && !isReFresh)
            {
                return;
            }
        }
        
        SetTabActive(obj);
        NowList = obj;
        this.m_ItemPrefabGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        ClearItemPrefabGrid();

        // Unlike the worn tab, a null goods list leaves the left side as it is.
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList == null)
        {
            return; 
        }
        SortObjList.Clear();
        // Equip_Used.NotUse selects pieces that are not worn.
        SelectEquip((int)Equip_Used.NotUse);
        SortFunction(SortObjList);
        
        // Here the first row is selected only when the left side is empty; a piece already shown
        // stays even if it belongs to the other mode.
        if (m_ItemPrefabGrid.transform.childCount > 0)
        {
            if (m_MainGoodsGrid.transform.childCount <= 0)
            {
                ItemPrefabClick(m_ItemPrefabGrid.transform.GetChild(0).gameObject);
            }
        }
        else
        {
            if (m_MainGoodsGrid.transform.childCount <= 0)
            {
                SeverBackData();
            }
        }

        // Same short-list rule as the worn tab: fewer than 6 rows lose their drag components.
        if (m_ItemPrefabGrid.transform.childCount < 6)
        {
            for (int i = 0; i < m_ItemPrefabGrid.transform.childCount; i++)
            {
                UnityEngine.Object.Destroy(m_ItemPrefabGrid.transform.GetChild(i).gameObject.GetComponent<UIDragScrollView>());
            }
        }
        m_ItemPrefabGrid.Reposition();
        
        this.m_ItemPrefabGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        PlayAnimation();
        isReFresh = false;
    }


    /// <summary>
    /// Switches between player and mount mode, refreshes the switch red dot for the new mode,
    /// relabels the button and tabs, stops auto mode, and rebuilds the worn tab.
    /// </summary>
    public void m_QieHuan_Click(GameObject obj)
    {
        // 1 - x turns 0 into 1 and 1 into 0.
        nowZhuiJiaType = 1 - nowZhuiJiaType;
        SetQieHuanHongDian();

        m_PropGrid.Clear();
        // Clearing NowList lets the m_ChuanDaiBtn_Click call at the end pass its re-click guard.
        NowList = null;
        ShowNetImage showNetImg = m_QieHuan.transform.FindChild("Background").GetComponent<ShowNetImage>();
        UILabel QieHuanLabel = m_QieHuan.transform.FindChild("QiangHuaLabel").GetComponent<UILabel>();
        
        // Each mode sets the switch button's image URL, the switch label and both tab labels to
        // its own localized strings.
        if (nowZhuiJiaType == (int)Mount_UseType.MainPlayer)
        {
            showNetImg.URL = "NetImages/GameRes/MU2ImagesNew/NewMount/ZuoQiBeiBao.png";
            QieHuanLabel.text = Localization.Get("STR_RENWUZHUANGBEI166");
            m_ChuanDaiBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("STR_RENWUCHUANDAI283");
            m_BeiBaoBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("STR_RENWUBEIBAO284");           
        }
        else
        {
            showNetImg.URL = "NetImages/GameRes/MU2ImagesNew/NewMount/RenWuZhuangBei.png";
            QieHuanLabel.text = Localization.Get("STR_ZUOQIZHUANGBEI5430");
            m_ChuanDaiBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("STR_ZUOQICHUANDAI6347");
            m_BeiBaoBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("STR_ZUOQIBEIBAO6295");
        }

        //切换坐骑与人物
        isAutoState = false;
        if (ServerData != null)
        {
            if (ServerData.props != null)
            {
                ServerData.props = new Dictionary<long, double>();
            }
        }
        // The rebuild reselects the first row when the shown piece does not fit the new mode.
        m_ChuanDaiBtn_Click(this.m_ChuanDaiBtn.gameObject);
    }

    /// <summary>
    /// 选择装备
    /// <param name="isUse | Equip_Used">true 装备已穿戴 | false 装备未穿戴</param>
    /// </summary>
    private void SelectEquip(int isUse)
    {
        // Builds a row for each goods entry whose Using equals isUse and whose category fits the
        // mode, and adds it to SortObjList. The sort key starts with the zhanli sum from
        // IsAllPropMax, which depends on nowCostType, so the order can change with the cost type.
        int category = -1;
        for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList.Count; i++)
        {
            // The GoodVO is fetched for every entry, including those the Using check filters out.
            GoodVO Good = ConfigVO<GoodVO>.Instance.GetData(AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].GoodsID);
            if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].Using == isUse)
            {
                category = Good.Categoriy;
                if (nowZhuiJiaType == (int)Mount_UseType.MainPlayer)
                {
                    // Player mode keeps categories below Head, plus those from Jade up to but not
                    // including YuShi except Fashion; the next check also drops ShenBing, Shield,
                    // BodyEquip1 and BodyEquip2.
                    if (category < (int)GoodsCategory.Head || (category >= (int)GoodsCategory.Jade && category < (int)GoodsCategory.YuShi && category != (int)GoodsCategory.Fashion))
                    {
                        if (category != (int)GoodsCategory.ShenBing && category != (int)GoodsCategory.Shield && category != (int)GoodsCategory.BodyEquip1 && category != (int)GoodsCategory.BodyEquip2)
                        {
                            int allZhanLi = 0;
                            // Only the out zhanli is used here, as the first field of the sort
                            // key; the returned max flag is ignored.
                            IsAllPropMax(AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i], out allZhanLi);
                            GameObject thisItemPrefab = UnityEngine.Object.Instantiate(m_ItemPrefab.gameObject) as GameObject;
                            // Row name is "AppendPropLev_category", for example "5_3" for level 5
                            // in category 3; clicks do not read it, because the Id comes from the
                            // row's first child.
                            thisItemPrefab.name = AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].AppendPropLev.ToString() + "_" + category;
                            string strSortName = string.Format("{0}|{1}|{2}|{3}", allZhanLi, Good.SuitID, Good.QualityID, AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].Id);
                            SortObjList.Add(new SortObj(thisItemPrefab, AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i], strSortName));
                        }
                    }
                }
                else if (nowZhuiJiaType == (int)Mount_UseType.Mount)
                {
                    // Mount mode keeps every piece that EquipManager.IsMountEquip accepts;
                    // category still holds the piece's own Categoriy for the row name.
                    if ((bool)EquipManager.IsMountEquip(AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i]))
                    {
                        int allZhanLi = 0;
                        IsAllPropMax(AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i], out allZhanLi);
                        GameObject thisItemPrefab = UnityEngine.Object.Instantiate(m_ItemPrefab.gameObject) as GameObject;
                        thisItemPrefab.name = AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].AppendPropLev.ToString() + "_" + category;
                        string strSortName = string.Format("{0}|{1}|{2}|{3}", allZhanLi, Good.SuitID, Good.QualityID, AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].Id);
                        SortObjList.Add(new SortObj(thisItemPrefab, AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i], strSortName));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 排序函数
    /// </summary>
    /// <param name="sortList"></param>
    private void SortFunction(ListView<SortObj> sortList)
    {
        // Sorts the keys with SortOrder, then walks them in order and, for each, scans all rows
        // for the one whose GoodsData Id equals the key's fourth field; the matching row is
        // parented, filled and registered in both parallel lists. The nested scan costs rows ×
        // rows comparisons.
        List<string> sortObjList = new List<string>();
        for (int i = 0; i < sortList.Count; i++)
        {
            sortObjList.Add(sortList[i].name);
        }

        sortObjList.Sort(SortOrder);
        RightPrefabItems.Clear();
        RightDataItems.Clear();
        for (int i = 0; i < sortObjList.Count; i++)
        {
            for (int j = 0; j < sortList.Count; j++)
            {
                if (sortList[j].ItemGoodsData.Id.ToString() == sortObjList[i].Split('|')[3])
                {
                    Vector3 prefabScale = m_ItemPrefab.transform.localScale;
                    GameObject thisItem = sortList[j].ItemObj;
                    thisItem.transform.parent = m_ItemPrefabGrid.transform;
                    thisItem.transform.localScale = prefabScale;
                    thisItem.SetActive(true);
                    // The scale ends at (1,1,1); PlayAnimation later squashes y to 0 and tweens it
                    // back.
                    thisItem.transform.localScale = new Vector3(1, 1, 1);
                    SetItemPrefab(thisItem, sortList[j].ItemGoodsData);
                    // A child already named by the Id is reused; otherwise the BG child is renamed
                    // to the Id. ItemPrefabClick and SetLeftData read the row's first child name
                    // as that Id.
                    GameObject thisItemBG = GetGameObject(sortList[j].ItemGoodsData.Id.ToString(), thisItem);
                    if (null == thisItemBG)
                    {
                        thisItemBG = GetGameObject("BG", thisItem);
                        thisItemBG.name = sortList[j].ItemGoodsData.Id.ToString();
                    }
                    // A rebuild keeps the frame on the piece that is still selected.
                    if (nowID == sortList[j].ItemGoodsData.Id)
                    {
                        thisItem.transform.FindChild(n_BianKuang).gameObject.SetActive(true);
                    }

                    UIEventListener.Get(thisItem).onClick = ItemPrefabClick;
                    RightPrefabItems.Add(thisItem);
                    RightDataItems.Add(sortList[j].ItemGoodsData);

                    //添加炼红点
                    int zhanli = 0;
                    // Red dot rule, shared with CanJingLian: hidden when every prop is at max;
                    // shown when gold and material are enough, or diamonds and material are
                    // enough. Example: NeedJinBi 1000 against Money1 800 fails, NeedZuanShi 20
                    // against UserMoney 50 with material 3 of 3 passes, so the dot shows.
                    if (IsAllPropMax(sortList[j].ItemGoodsData, out zhanli))
                    {
                        sortList[j].ItemObj.transform.FindChild("HongDian").gameObject.SetActive(false);
                    }
                    else if (GetJingLianCost(sortList[j].ItemGoodsData, (int)JingLianInfoType.JinBi) <= AldaRix.GameEngine.Logic.Global.Data.roleData.Money1 && GetJingLianCost(sortList[j].ItemGoodsData, (int)JingLianInfoType.CaiLiaoAccount) <= GoodsManager.GetTotalGoodsCountByID(GetJingLianCost(sortList[j].ItemGoodsData, (int)JingLianInfoType.CaiLiaoNumber)))
                    {
                        sortList[j].ItemObj.transform.FindChild("HongDian").gameObject.SetActive(true);
                    }
                    else if (GetJingLianCost(sortList[j].ItemGoodsData, (int)JingLianInfoType.ZuanShi) <= AldaRix.GameEngine.Logic.Global.Data.roleData.UserMoney && GetJingLianCost(sortList[j].ItemGoodsData, (int)JingLianInfoType.CaiLiaoAccount) <= GoodsManager.GetTotalGoodsCountByID(GetJingLianCost(sortList[j].ItemGoodsData, (int)JingLianInfoType.CaiLiaoNumber)))
                    {
                        sortList[j].ItemObj.transform.FindChild("HongDian").gameObject.SetActive(true);
                    }
                    else
                    {
                        sortList[j].ItemObj.transform.FindChild("HongDian").gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 排序规则：先右战力，再左规则
    /// </summary>
    /// <param name="first">first字符串</param>
    /// <param name="second">second字符串</param>
    /// <returns>排序规则</returns>
    private int SortOrder(string first, string second)
    {
        // Orders keys descending by zhanli, then by SuitID, then by QualityID; empty or short keys
        // compare as equal. Example: "120|0|3|..." against "90|5|4|..." returns 90.CompareTo(120)
        // = -1, so the 120 key sorts first.
        if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
        {
            return 0;
        }

        string[] strA = first.Split('|');
        string[] strB = second.Split('|');
        // Only the first three fields are compared; the Id field just identifies the row, and
        // List.Sort does not keep the order of equal keys.
        if (strA != null && strA.Length >= 3 && strB != null && strB.Length >= 3)
        {
            int A_ZhanLi = Global.SafeConvertToInt32(strA[0]);
            int A_Suit = Global.SafeConvertToInt32(strA[1]);
            int A_Quality = Global.SafeConvertToInt32(strA[2]);
            int B_ZhanLi = Global.SafeConvertToInt32(strB[0]);
            int B_Suit = Global.SafeConvertToInt32(strB[1]);
            int B_Quality = Global.SafeConvertToInt32(strB[2]);
           
            if (A_ZhanLi != B_ZhanLi)
            {
                return B_ZhanLi.CompareTo(A_ZhanLi);
            }
            if (A_Suit != B_Suit)
            {
                return B_Suit.CompareTo(A_Suit);
            }
            if (A_Quality != B_Quality)
            {
                return B_Quality.CompareTo(A_Quality);
            }
            return 0;
        }

        return 0;
    }

    /// <summary>
    /// 装备进入动画
    /// </summary>
    private void PlayAnimation()
    {
        // Each row starts squashed to zero height and its TweenScale plays forward after 0.1 s per
        // index, so the fourth row (index 3) waits 0.3 s; every row is expected to carry a
        // TweenScale.
        if (g_PlayAnim)
        {
           
            for (int i = 0; i < m_ItemPrefabGrid.transform.childCount; i++)
            {
                m_ItemPrefabGrid.transform.GetChild(i).localScale = new Vector3(1, 0, 1);
                TweenScale TW = m_ItemPrefabGrid.transform.GetChild(i).GetComponent<TweenScale>();
                TW.delay = i * 0.1f;
                TW.PlayForward();
            }
        }
        else
        {
            g_PlayAnim = true;
        }
    }

    /// <summary>
    /// 设置鍛造的装备
    /// 
    /// </summary>
    private void SetItemPrefab(GameObject obj, GoodsData goodsData)
    {
        // Fills one list row: a goods icon with its jianDing marker hidden and a tip on click, the
        // formatted name, and the JingLianTag shown when Refining_Props has entries and
        // ChuanChenLogic.isNotAllZero is true.
        GoodsIcon CaiLiaoGoodsIcon = GetGoodsIcon(goodsData);
        CaiLiaoGoodsIcon.jianDing.gameObject.SetActive(false);
        CaiLiaoGoodsIcon.OnMouseButtonUp = delegate(GameObject s)
        {
            TMTools.ShowTip(CaiLiaoGoodsIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, CaiLiaoGoodsIcon.goodsData, true, null, false, true);
        };
        //设置名字
        GetLabel("GoodsName", obj).text = UIHelper.FormatGoodsName(goodsData);
        //设置图片
        CaiLiaoGoodsIcon.SetIconParent(GetGameObject("GoodsContainer", obj).transform);
        //炼过
        GetGameObject("JingLianTag", obj).SetActive(goodsData.Refining_Props != null && goodsData.Refining_Props.Count > 0 && ChuanChenLogic.isNotAllZero(goodsData));
    }

    /// <summary>
    /// 清空右侧背包列表
    /// </summary>
    private void ClearItemPrefabGrid()
    {
        //把格子中的清空
        m_ItemPrefabGrid.Clear();
        //防止格子中的数据出现遗漏的清理工作
        for (int i = 0; i < m_ItemPrefabGrid.transform.childCount; i++)
        {
            // Children still under the grid after Clear are destroyed; Unity defers Object.Destroy
            // to the end of the frame, so the child indices stay valid during the loop.
            Transform child = m_ItemPrefabGrid.transform.GetChild(i);
            if (child != null)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Selects a row: it stops auto mode, replaces ServerData with a new RefiningResult so
    /// SetLeftData takes its ServerData branches, moves the frame, reads the Id from the row's
    /// first child name, finds the matching goods entry and redraws the left side.
    /// </summary>
    public void ItemPrefabClick(GameObject obj)
    {
        isAutoState = false;
        isDown = false;
        ServerData = new RefiningResult();
        LastClickRightItem = obj;
        if (LastItemID != 0)
        {
            for (int i = 0; i < SortObjList.Count; i++)
            {
                if (SortObjList[i].ItemGoodsData.Id == LastItemID)
                {
                    SortObjList[i].ItemObj.transform.FindChild(n_BianKuang).gameObject.SetActive(false);
                }
            }
        }
        obj.transform.FindChild(n_BianKuang).gameObject.SetActive(true);
        nowName = obj.transform.GetChild(0).name;
        // long.Parse throws when the first child's name is not a number, which is why SortFunction
        // renames that child to the Id.
        nowID = long.Parse(nowName);
        LastItemID = nowID;
        //获取点击装备的详细数据
        if (AldaRix.GameEngine.Logic.Global.Data != null)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.roleData != null)
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList != null)
                {
                    for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList.Count; i++)
                    {
                        GoodsData goodsData = AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i];
                        if (goodsData.Id.ToString() == nowName)
                        {
                            // The list entry itself becomes nowJingLianGoods. When no entry
                            // matches, the previous piece stays selected, and SetLeftData then
                            // resets nowID to that piece's Id.
                            nowJingLianGoods = goodsData;
                            break;
                        }
                    }
                }
            }
        }

        SetLeftData();
    }


    /// <summary>
    /// Runs on each reply: it updates the JingLianTag of the last clicked row, recomputes every
    /// row's red dot with CanJingLian, and refreshes the switch red dot.
    /// </summary>
    public void RefreshSelectItemState(GoodsData newData)
    {
        //鍛造过的装备增加标记
        if (newData != null && LastClickRightItem != null)
        {
            // The tag follows the reply's saved props, while isNotAllZero is evaluated on
            // nowJingLianGoods.
            GetGameObject("JingLianTag", LastClickRightItem).SetActive(newData.Refining_Props != null && newData.Refining_Props.Count > 0 && ChuanChenLogic.isNotAllZero(nowJingLianGoods));
        }
        if (RightPrefabItems != null && RightDataItems != null && RightPrefabItems.Count == RightDataItems.Count)
        {
            for (int i = 0; i < RightPrefabItems.Count; i++)
            {
                if (RightPrefabItems[i] != null)
                {
                    Transform t = RightPrefabItems[i].transform.FindChild("HongDian");
                    if (t != null)
                    {
                        t.gameObject.SetActive(CanJingLian(RightDataItems[i]));
                    }
                }
            }
        }
        SetQieHuanHongDian();
    }

    /// <summary>
    ///  炼的属性
    /// </summary>
    public void SetLeftData()
    { 
        //清空属性格子
        m_PropGrid.Clear();
        //清空红点
        m_JingLianBtn.transform.FindChild("HongDian").gameObject.SetActive(false);
        // If a row's first child carries nowName, LastItemID is set to nowID so the next click can
        // find and unframe that row.
        for (int i = 0; i < m_ItemPrefabGrid.transform.childCount; i++)
        {
            if (m_ItemPrefabGrid.transform.GetChild(i).GetChild(0).name == nowName)
            {
                LastItemID = nowID;
            }
        }

        // The material and main grids are emptied before they are filled again below.
        m_CaiLiaoGrid.Clear();
        m_MainGoodsGrid.Clear();

        GoodVO nowGood = null;//装备数据
        RoleTipVO roleTipVO;//属性类型

        int zhanli = 0;//战力
        bool isMaxProp = false;

        // jianshao colours falling deltas and short material counts; zengjia colours rising or
        // zero deltas.
        Color jianshao = TMUITool.HexToColorEx(0xF94F4F);
        Color zengjia = TMUITool.HexToColorEx(0x7AE47A);

        // The max flag hides or shows every action control through SetMaxPropState; the zhanli sum
        // becomes the ZhanDouLiValue text at the end.
        isMaxProp = IsAllPropMax(nowJingLianGoods, out zhanli);
        SetMaxPropState(isMaxProp);
        // nowID follows the piece actually drawn, even when the clicked Id found no goods entry.
        nowID = nowJingLianGoods.Id;
        
        nowGood = ConfigVO<GoodVO>.Instance.GetData(nowJingLianGoods.GoodsID);
        //主装备
        GoodsIcon item = GetGoodsIcon(nowJingLianGoods);
        item.ZhanLiSprite.gameObject.SetActive(false);
        item.jianDing.gameObject.SetActive(false);
        item.EnhanceLevel.gameObject.SetActive(false);
        item.G_ZhuJiaTxt.gameObject.SetActive(false);
        item.SetIconParent(this.m_MainGoodsGrid.transform);       
        item.OnMouseButtonUp = delegate(GameObject s)
        {
            TMTools.ShowTip(item, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, item.goodsData, true, null, false, true);
        };

        // Three cases follow: the piece has saved props; it has none and ServerData is set; or
        // ServerData is null, which holds only between initialization and the first row click or
        // reply.
        if (nowJingLianGoods.Refining_Props.Count > 0)
        {
            Dictionary<long, double>.Enumerator refinedPropsEnumerator = nowJingLianGoods.Refining_Props.GetEnumerator();
            Dictionary<long, double> PropTypeList = new Dictionary<long, double>();
            GameObject AttributeItem = null;
            GoodVO thisGood = ConfigVO<GoodVO>.Instance.GetData(nowJingLianGoods.GoodsID);
            JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(thisGood.JingLianID);
            // JinBiShuXing lists entries separated by ';', each with fields separated by ','.
            // Field 0 is the prop type, field 3 the base of the upper limit and field 4 the zhanli
            // factor; for example "t,a,b,50,2" gives type t, limit 50 × xiShu and zhanli 2 per
            // point.
            string[] strJinBiShuXing = jingLianShuXingVO.JinBiShuXing.Split(';');
            for (int i = 0; i < strJinBiShuXing.Length; i++)
            {
                if (nowJingLianGoods.Refining_Props.ContainsKey(long.Parse(strJinBiShuXing[i].Split(',')[0])))
                {
                    // One row per configured type, holding the saved value or 0; each type may
                    // appear only once in JinBiShuXing, because Dictionary.Add throws on a
                    // duplicate key.
                    PropTypeList.Add(long.Parse(strJinBiShuXing[i].Split(',')[0]), nowJingLianGoods.Refining_Props[long.Parse(strJinBiShuXing[i].Split(',')[0])]);
                }
                else
                {
                    PropTypeList.Add(long.Parse(strJinBiShuXing[i].Split(',')[0]), 0);
                }
            }
            
            //右侧详细
            Dictionary<long, double>.Enumerator propTypeEnumerator = PropTypeList.GetEnumerator();
            while (propTypeEnumerator.MoveNext())
            {
                AttributeItem = NGUITools.AddChild(this.m_PropGrid.gameObject, m_PropItem);
                AttributeItem.SetActive(true);
                AttributeItem.name = propTypeEnumerator.Current.Key.ToString();
                roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(Convert.ToInt32(propTypeEnumerator.Current.Key));
                AttributeItem.transform.Find("PropName").GetComponent<UILabel>().text = roleTipVO.Name + ":";
                {
                    var current = propTypeEnumerator.Current;
                    // Convert.ToInt32 rounds the double half to even before display and the limit
                    // check, so 12.5 shows 12 and 13.5 shows 14.
                    float propVlue = Convert.ToInt32(current.Value);
                    float propUpperLimit = GetPropUpperLimit(nowJingLianGoods, propTypeEnumerator.Current.Key);
                    AttributeItem.transform.Find("PropValue").GetComponent<UILabel>().text = propVlue.ToString();
                    UILabel propCutLabel = AttributeItem.transform.Find("PropUpperLimit").GetComponent<UILabel>();
                    // At or above the limit, the label shows the localized reached text in its own
                    // colour; otherwise it shows the limit through the STR_SHANGXIAN149 format.
                    if (propVlue >= propUpperLimit)
                    {
                        propCutLabel.text = Localization.Get("STR_YIDASHANGXIAN6319");
                        propCutLabel.color = TMUITool.HexToColorEx(0xFFAA30);
                    }
                    else
                    {
                        propCutLabel.text = string.Format(Localization.Get("STR_SHANGXIAN149"), propUpperLimit);
                    }

                    AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(false);
                    string jiajian_str = string.Empty;
                    Color jiajian_color = new Color();
                    // Delta source: after a TenDiamond reply, the last batch in ServerData.props;
                    // otherwise the piece's unsaved props. Positive gets "+" and the up arrow,
                    // negative gets the down arrow and no "+", zero gets neither; a type without a
                    // delta keeps the layout's PropAddValue text.
                    if (ServerData != null)
                    {
                        if (ServerData.refiningType != (int)JingLianCostType.TenDiamond)
                        {
                            if (nowJingLianGoods.Refining_NoSave_Props.ContainsKey(propTypeEnumerator.Current.Key))
                            {
                                if (nowJingLianGoods.Refining_NoSave_Props[propTypeEnumerator.Current.Key] > 0)//增加
                                {
                                    jiajian_color = zengjia;
                                    jiajian_str = "+";
                                    AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "up";
                                    AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                                }
                                else if (nowJingLianGoods.Refining_NoSave_Props[propTypeEnumerator.Current.Key] < 0)//减少
                                {
                                    jiajian_color = jianshao;
                                    jiajian_str = string.Empty;
                                    AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "down";
                                    AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                                }
                                else
                                {
                                    jiajian_color = zengjia;
                                    jiajian_str = string.Empty;
                                }
                                // The delta passes through Global.CalcuateDouble with 0 and true,
                                // then through SafeConvertToInt32, so the text has no fraction in
                                // this branch.
                                AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().text = jiajian_str + Global.SafeConvertToInt32(Global.CalcuateDouble(nowJingLianGoods.Refining_NoSave_Props[propTypeEnumerator.Current.Key], 0, true).ToString());
                                AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().color = jiajian_color;
                            }
                        }
                        else
                        {
                            // Update empties ServerData.props before its redraw, so after an auto
                            // reply these rows show the merged totals without arrows.
                            if (ServerData.props.ContainsKey(propTypeEnumerator.Current.Key))
                            {
                                if (ServerData.props[propTypeEnumerator.Current.Key] > 0)//增加
                                {
                                    jiajian_color = zengjia;
                                    jiajian_str = "+";
                                    AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "up";
                                    AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                                }
                                else if (ServerData.props[propTypeEnumerator.Current.Key] < 0)//减少
                                {
                                    jiajian_color = jianshao;
                                    jiajian_str = string.Empty;
                                    AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "down";
                                    AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                                }
                                else
                                {
                                    jiajian_color = zengjia;
                                    jiajian_str = string.Empty;
                                }
                                AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().text = jiajian_str + Global.SafeConvertToInt32(Global.CalcuateDouble(ServerData.props[propTypeEnumerator.Current.Key], 0, true).ToString());
                                AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().color = jiajian_color;
                            }
                        }
                    }
                    else
                    {
                        // With ServerData null, deltas come from the unsaved props as in the
                        // non-TenDiamond case.
                        if (nowJingLianGoods.Refining_NoSave_Props.ContainsKey(propTypeEnumerator.Current.Key))
                        {
                            if (nowJingLianGoods.Refining_NoSave_Props[propTypeEnumerator.Current.Key] > 0)//增加
                            {
                                jiajian_color = zengjia;
                                jiajian_str = "+";
                                AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "up";
                                AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                            }
                            else if (nowJingLianGoods.Refining_NoSave_Props[propTypeEnumerator.Current.Key] < 0)//减少
                            {
                                jiajian_color = jianshao;
                                jiajian_str = string.Empty;
                                AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "down";
                                AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                            }
                            else
                            {
                                jiajian_color = zengjia;
                                jiajian_str = string.Empty;
                            }
                            AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().text = jiajian_str + Global.SafeConvertToInt32(Global.CalcuateDouble(nowJingLianGoods.Refining_NoSave_Props[propTypeEnumerator.Current.Key], 0, true).ToString());
                            AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().color = jiajian_color;
                        }
                    }                     
                }
            }
        }
        else if (ServerData != null)
        {
            if (ServerData.refiningType != (int)JingLianCostType.TenDiamond)
            {
                // Without saved props, the unsaved deltas are listed with a current value of 0;
                // when there are none, a row for each JinBiShuXing type is drawn with 0 and its
                // limit.
                if (nowJingLianGoods.Refining_NoSave_Props.Count > 0)
                {
                    Dictionary<long, double>.Enumerator noSavePropsEnumerator = nowJingLianGoods.Refining_NoSave_Props.GetEnumerator();
                    GameObject AttributeItem = null;
                    while (noSavePropsEnumerator.MoveNext())
                    {
                        AttributeItem = NGUITools.AddChild(this.m_PropGrid.gameObject, m_PropItem);
                        AttributeItem.SetActive(true);
                        roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(Convert.ToInt32(noSavePropsEnumerator.Current.Key));
                        AttributeItem.transform.Find("PropName").GetComponent<UILabel>().text = roleTipVO.Name + ":";
                        AttributeItem.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
                        AttributeItem.transform.Find("PropUpperLimit").GetComponent<UILabel>().text = string.Format(Localization.Get("STR_SHANGXIAN149"), GetPropUpperLimit(nowJingLianGoods, noSavePropsEnumerator.Current.Key));
                      
                        string jiajian_str = string.Empty;
                        Color jiajian_color = new Color();

                        if (nowJingLianGoods.Refining_NoSave_Props[noSavePropsEnumerator.Current.Key] > 0)//增加
                        {
                            jiajian_color = zengjia;
                            jiajian_str = "+";
                            AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "up";
                            AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                        }
                        else if (nowJingLianGoods.Refining_NoSave_Props[noSavePropsEnumerator.Current.Key] < 0)//减少
                        {
                            jiajian_color = jianshao;
                            jiajian_str = string.Empty;
                            AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "down";
                            AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                        }
                        else
                        {
                            jiajian_color = zengjia;
                            jiajian_str = string.Empty;
                        }
                        // In this branch the CalcuateDouble result is printed as it is, without
                        // the integer conversion used for saved props.
                        AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().text = jiajian_str + Global.CalcuateDouble(noSavePropsEnumerator.Current.Value, 0, true).ToString();
                        AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().color = jiajian_color;
                    }
                }
                else
                {

                    GameObject AttributeItem = null;
                    GoodVO thisGood = ConfigVO<GoodVO>.Instance.GetData(nowJingLianGoods.GoodsID);
                    JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(thisGood.JingLianID);
                    string[] strJinBiShuXing = jingLianShuXingVO.JinBiShuXing.Split(';');
                    for (int i = 0; i < strJinBiShuXing.Length; i++)
                    {
                        AttributeItem = NGUITools.AddChild(this.m_PropGrid.gameObject, m_PropItem);
                        AttributeItem.SetActive(true);
                        int typeID = Convert.ToInt32(strJinBiShuXing[i].Split(',')[0]);
                        AttributeItem.name = typeID.ToString();
                        roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(Convert.ToInt32(typeID));
                        AttributeItem.transform.Find("PropName").GetComponent<UILabel>().text = roleTipVO.Name + ":";
                        AttributeItem.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
                        AttributeItem.transform.Find("PropUpperLimit").GetComponent<UILabel>().text = string.Format(Localization.Get("STR_SHANGXIAN149"), GetPropUpperLimit(nowJingLianGoods, typeID));
                      
                    }
                }
            }
            else
            {
                //10连
                if (ServerData.props.Count > 0)
                {
                    Dictionary<long, double>.Enumerator serverPropsEnumerator = ServerData.props.GetEnumerator();
                    GameObject AttributeItem = null;
                    string jiajian_str = string.Empty;
                    Color jiajian_color = new Color();
                    while (serverPropsEnumerator.MoveNext())
                    {
                        AttributeItem = NGUITools.AddChild(this.m_PropGrid.gameObject, m_PropItem);
                        AttributeItem.SetActive(true);
                        roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(Convert.ToInt32(serverPropsEnumerator.Current.Key));
                        AttributeItem.transform.Find("PropName").GetComponent<UILabel>().text = roleTipVO.Name + ":";
                        AttributeItem.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
                        AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().text = Global.CalcuateDouble(serverPropsEnumerator.Current.Value, 0, true).ToString();
                        AttributeItem.transform.Find("PropUpperLimit").GetComponent<UILabel>().text = string.Format(Localization.Get("STR_SHANGXIAN149"), GetPropUpperLimit(nowJingLianGoods, serverPropsEnumerator.Current.Key));

                        if (ServerData.props[serverPropsEnumerator.Current.Key] > 0)//增加
                        {
                            jiajian_color = zengjia;
                            jiajian_str = "+";
                            AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "up";
                            AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                        }
                        else if (ServerData.props[serverPropsEnumerator.Current.Key] < 0)//减少
                        {
                            jiajian_color = jianshao;
                            jiajian_str = string.Empty;
                            AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "down";
                            AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                        }
                        else
                        {
                            jiajian_color = zengjia;
                            jiajian_str = string.Empty;
                        }
                        AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().text = jiajian_str + Global.CalcuateDouble(ServerData.props[serverPropsEnumerator.Current.Key], 0, true).ToString();
                        AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().color = jiajian_color;
                    }
                }
                else
                {
                    GameObject AttributeItem = null;
                    GoodVO thisGood = ConfigVO<GoodVO>.Instance.GetData(nowJingLianGoods.GoodsID);
                    JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(thisGood.JingLianID);
                    string[] strJinBiShuXing = jingLianShuXingVO.JinBiShuXing.Split(';');
                    for (int i = 0; i < strJinBiShuXing.Length; i++)
                    {
                        AttributeItem = NGUITools.AddChild(this.m_PropGrid.gameObject, m_PropItem);
                        AttributeItem.SetActive(true);
                        int typeID = Convert.ToInt32(strJinBiShuXing[i].Split(',')[0]);
                        AttributeItem.name = typeID.ToString();
                        roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(Convert.ToInt32(typeID));
                        AttributeItem.transform.Find("PropName").GetComponent<UILabel>().text = roleTipVO.Name + ":";
                        AttributeItem.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
                        AttributeItem.transform.Find("PropUpperLimit").GetComponent<UILabel>().text = string.Format(Localization.Get("STR_SHANGXIAN149"), GetPropUpperLimit(nowJingLianGoods, typeID));
                    }
                }
            }
        }
        else if (ServerData == null)
        {
            // Before any selection, the config template is drawn when there are no unsaved deltas;
            // otherwise those deltas are listed.
            if (nowJingLianGoods.Refining_NoSave_Props.Count == 0)
            {
                GameObject AttributeItem = null;
                GoodVO thisGood = ConfigVO<GoodVO>.Instance.GetData(nowJingLianGoods.GoodsID);
                JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(thisGood.JingLianID);
                string[] strJinBiShuXing = jingLianShuXingVO.JinBiShuXing.Split(';');
                for (int i = 0; i < strJinBiShuXing.Length; i++)
                {
                    AttributeItem = NGUITools.AddChild(this.m_PropGrid.gameObject, m_PropItem);
                    AttributeItem.SetActive(true);
                    int typeID = Convert.ToInt32(strJinBiShuXing[i].Split(',')[0]);
                    AttributeItem.name = typeID.ToString();
                    roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(Convert.ToInt32(typeID));
                    AttributeItem.transform.Find("PropName").GetComponent<UILabel>().text = roleTipVO.Name + ":";
                    AttributeItem.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
                    AttributeItem.transform.Find("PropUpperLimit").GetComponent<UILabel>().text = string.Format(Localization.Get("STR_SHANGXIAN149"), GetPropUpperLimit(nowJingLianGoods, typeID));
                }
            }
            else
            {
                Dictionary<long, double>.Enumerator noSavePropsEnumerator = nowJingLianGoods.Refining_NoSave_Props.GetEnumerator();
                GameObject AttributeItem = null;               
                while (noSavePropsEnumerator.MoveNext())
                {
                    AttributeItem = NGUITools.AddChild(this.m_PropGrid.gameObject, m_PropItem);
                    AttributeItem.SetActive(true);
                    roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(Convert.ToInt32(noSavePropsEnumerator.Current.Key));
                    AttributeItem.transform.Find("PropName").GetComponent<UILabel>().text = roleTipVO.Name + ":";
                    AttributeItem.transform.Find("PropValue").GetComponent<UILabel>().text = "0";
                    AttributeItem.transform.Find("PropUpperLimit").GetComponent<UILabel>().text = string.Format(Localization.Get("STR_SHANGXIAN149"), GetPropUpperLimit(nowJingLianGoods, noSavePropsEnumerator.Current.Key));
                    string jiajian_str = string.Empty;
                    Color jiajian_color = new Color();

                    if (nowJingLianGoods.Refining_NoSave_Props[noSavePropsEnumerator.Current.Key] > 0)//增加
                    {
                        jiajian_color = zengjia;
                        jiajian_str = "+";
                        AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "up";
                        AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                    }
                    else if (nowJingLianGoods.Refining_NoSave_Props[noSavePropsEnumerator.Current.Key] < 0)//减少
                    {
                        jiajian_color = jianshao;
                        jiajian_str = string.Empty;
                        AttributeItem.transform.Find("SpriteJianTou").GetComponent<UISprite>().spriteName = "down";
                        AttributeItem.transform.Find("SpriteJianTou").gameObject.SetActive(true);
                    }
                    else
                    {
                        jiajian_color = zengjia;
                        jiajian_str = string.Empty;
                    }
                    AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().text = jiajian_str + Global.CalcuateDouble(noSavePropsEnumerator.Current.Value, 0, true).ToString();
                    AttributeItem.transform.Find("PropAddValue").GetComponent<UILabel>().color = jiajian_color;
                }
            }
        }
        // Rows were added with NGUITools.AddChild, so the grid is laid out once after all of them
        // exist.
        this.m_PropGrid.Reposition();

        //材料
        if (!isMaxProp)
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(nowJingLianGoods.GoodsID);
            JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(goodVO.JingLianID);
            if (jingLianShuXingVO != null)
            {
                string[] liaoID_liaoNUM = jingLianShuXingVO.NeedGoods.Split(',');
                if (liaoID_liaoNUM != null && liaoID_liaoNUM.Length > 1)
                {
                    // The material is turned into a GoodsData through a reward string made of the
                    // material id, the count and five zero fields.
                    List<GoodsData> gdInfo = UIHelper.ParseRewardGoodsList(string.Format("{0},{1},{2},{3},{4},{5},{6}", liaoID_liaoNUM[0], liaoID_liaoNUM[1], "0", "0", "0", "0", "0"), 0, 2147483647);
                    if (gdInfo != null && gdInfo.Count > 0)
                    {
                        GoodsIcon CaiLiaoGoodsIcon = GetGoodsIcon(gdInfo[0]);
                        if (CaiLiaoGoodsIcon != null)
                        {
                            CaiLiaoGoodsIcon.OnMouseButtonUp = delegate(GameObject s)
                            {
                                TMTools.ShowTip(CaiLiaoGoodsIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, CaiLiaoGoodsIcon.goodsData, true, null, false, true);
                            };
                            CaiLiaoGoodsIcon.SetIconParent(this.m_CaiLiaoGrid.transform);
                            // Count label reads "have/need"; for example 2 held against 5 needed
                            // gives "2/5" in the jianshao colour with the ZheZhao overlay shown.
                            CaiLiaoGoodsIcon.GoodsNum.text = GoodsManager.GetTotalGoodsCountByID((int)Global.SafeConvertToInt32(liaoID_liaoNUM[0])) + "/" + liaoID_liaoNUM[1];
                            CaiLiaoGoodsIcon.GoodsNum.gameObject.SetActive(true);
                            if (GoodsManager.GetTotalGoodsCountByID((int)Global.SafeConvertToInt32(liaoID_liaoNUM[0])) < Global.SafeConvertToInt32(liaoID_liaoNUM[1]))
                            {
                                CaiLiaoGoodsIcon.GoodsNum.color = jianshao;
                                CaiLiaoGoodsIcon.ZheZhao.gameObject.SetActive(true);
                            }
                            else
                            {
                                CaiLiaoGoodsIcon.GoodsNum.color = new Color(1, 1, 1);
                                CaiLiaoGoodsIcon.ZheZhao.gameObject.SetActive(false);
                            }

                            //添加炼红点
                            if (nowJingLianGoods.Using == 1)
                            {
                                int oldLv = nowJingLianGoods.AppendPropLev + 1;
                                if (GetJingLianCost(nowJingLianGoods, (int)JingLianInfoType.JinBi) <= AldaRix.GameEngine.Logic.Global.Data.roleData.Money1 && GetJingLianCost(nowJingLianGoods, (int)JingLianInfoType.CaiLiaoAccount) <= GoodsManager.GetTotalGoodsCountByID(GetJingLianCost(nowJingLianGoods, (int)JingLianInfoType.CaiLiaoNumber)))
                                {
                                    this.m_JingLianBtn.transform.FindChild("HongDian").gameObject.SetActive(true);
                                }
                                else if (GetJingLianCost(nowJingLianGoods, (int)JingLianInfoType.ZuanShi) <= AldaRix.GameEngine.Logic.Global.Data.roleData.UserMoney && GetJingLianCost(nowJingLianGoods, (int)JingLianInfoType.CaiLiaoAccount) <= GoodsManager.GetTotalGoodsCountByID(GetJingLianCost(nowJingLianGoods, (int)JingLianInfoType.CaiLiaoNumber)))
                                {
                                    this.m_JingLianBtn.transform.FindChild("HongDian").gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                }

                // Both cost labels always show their configured amount; the colour changes when
                // the role's Money1 or UserMoney falls short.
                this.m_ConsumeGold.transform.Find("CostNum").GetComponent<UILabel>().text = jingLianShuXingVO.NeedJinBi.ToString();
                if (jingLianShuXingVO.NeedJinBi > AldaRix.GameEngine.Logic.Global.Data.roleData.Money1)
                {
                    this.m_ConsumeGold.transform.Find("CostNum").GetComponent<UILabel>().color = new Color(250f, 0, 0);
                }
                else
                {
                    this.m_ConsumeGold.transform.Find("CostNum").GetComponent<UILabel>().color = new Color(173f / 255, 186f / 255, 200f / 255);
                }


                this.m_ConsumeDiamond.transform.Find("CostNum").GetComponent<UILabel>().text = jingLianShuXingVO.NeedZuanShi.ToString();
                if (jingLianShuXingVO.NeedZuanShi > AldaRix.GameEngine.Logic.Global.Data.roleData.UserMoney)
                {
                    this.m_ConsumeDiamond.transform.Find("CostNum").GetComponent<UILabel>().color = new Color(250f, 0, 0);
                }
                else
                {
                    this.m_ConsumeDiamond.transform.Find("CostNum").GetComponent<UILabel>().color = new Color(173f / 255, 186f / 255, 200f / 255);
                }
            }
        }

        this.m_ZhanDouLi.SetActive(true);
        this.m_ZhanDouLiValue.text = zhanli.ToString();
        // SetJingLianBtnState runs last because it overrides the save and auto visibility that
        // SetMaxPropState set earlier.
        SetJingLianBtnState(isMaxProp);
    }

    /// <summary>
    /// Single JingLian: a diamond shortfall outside Gold mode opens the NeedYuanBao guide, and a
    /// material shortfall opens the material guide. Otherwise, with the diamond toggle on and tips
    /// not suppressed, it opens the confirm panel as type 0; in every other case it sends at once.
    /// </summary>
    void  m_JingLianBtn_Click(GameObject obj)
    {
        if (nowID != -1)
        {
            GoodVO Good = ConfigVO<GoodVO>.Instance.GetData(nowJingLianGoods.GoodsID);
            JingLianShuXingVO JingLianShuXing = JingLianShuXingVO.GetJingLianShuXingVO(Good.JingLianID);
            int CaiLiaoID = Convert.ToInt32(JingLianShuXing.NeedGoods.Split(',')[0]);

            //主装备存在，判断是否开启快捷购买
            if (nowCostType != (int)JingLianCostType.Gold && JingLianShuXing.NeedZuanShi > AldaRix.GameEngine.Logic.Global.Data.roleData.UserMoney)
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            }
            //道具存在，判断是否开启快捷购买
            else if (GoodsManager.GetTotalGoodsCountByID(CaiLiaoID) < Global.SafeConvertToInt32(JingLianShuXing.NeedGoods.Split(',')[1]))
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(CaiLiaoID);
            }
            else
            {
                // This reads the diamond object's UIToggle state, not nowCostType, to decide
                // whether confirmation is needed.
                if (m_ConsumeDiamond.GetComponent<UIToggle>().value)
                {
                    if (Global.Data.JingLianTips)
                    {
                        JingLianAction();
                    }
                    else
                    {
                        m_DaoJuBuZuPanel.SetActive(true);
                        m_MsgBoxCost_Label.text = m_ConsumeDiamond.transform.Find("CostNum").GetComponent<UILabel>().text;
                        JingLianTipsType = 0;
                    }
                }
                else
                {
                    JingLianAction();
                }
                
            }
        }
        else
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_QINGXIANFANGRUZHUANGBEI4675"), 0, MainHintLogic.HintIconType.Goods);
        }
    }

    /// <summary>
    /// Sends one request with nowCostType, nowID and 1 or 0 from m_toggle, first asking for
    /// confirmation when the material could make an unbound piece bound.
    /// </summary>
    void JingLianAction()
    {
        if (m_toggle.value)
        {
            //当使用绑定的时候的各种情况 先判断道具 钻石 绑定道具
            if (HasBangDingCaiLiao() && IsZhuangBeiBangDing(nowID) == false)
            {
                TMUITool.MessageBox(Localization.Get("STR_JINGLIANHOUZHUANGBEIJIANG444"),
                    delegate(GameObject s)
                    {
                        AldaRix.GameEngine.Network.GameInstance.Game.DoJingLianSendMsg(nowCostType, nowID, !m_toggle.value ? 0 : 1);
                    }
                    , null);
            }
            else
            {
                AldaRix.GameEngine.Network.GameInstance.Game.DoJingLianSendMsg(nowCostType, nowID, !m_toggle.value ? 0 : 1);
            }
        }
        else
        {
            // With bound material not allowed, the prompt appears only when unbound material falls
            // short, bound stacks exist and the piece is unbound, the same test checkHintBind
            // makes.
            if (!IsEnoughFeiBangding() && HasBangDingCaiLiao() && IsZhuangBeiBangDing(nowID) == false)
            {
                TMUITool.MessageBox(Localization.Get("STR_JINGLIANHOUZHUANGBEIJIANG444"),
                    delegate(GameObject s)
                    {
                        AldaRix.GameEngine.Network.GameInstance.Game.DoJingLianSendMsg(nowCostType, nowID, !m_toggle.value ? 0 : 1);
                    }
                    , null);
            }
            else
            {
                AldaRix.GameEngine.Network.GameInstance.Game.DoJingLianSendMsg(nowCostType, nowID, !m_toggle.value ? 0 : 1);
            }
        }
    }

    /// <summary>
    ///  当没有东西的时候显示（请将一件装备放入炼化阁）
    /// </summary>
    public void SeverBackData()
    {
        // Empty state: all three grids are cleared, every action control is hidden and
        // NoJingLianGoods is shown.
        m_MainGoodsGrid.Clear();
        m_CaiLiaoGrid.Clear();
        m_PropGrid.Clear();
        m_toggle.gameObject.SetActive(false);
        m_JingLianBtn.gameObject.SetActive(false);
        m_FullLvSprite.SetActive(false);
        m_SaveBtn.gameObject.SetActive(false);
        m_AutoJingLianBtn.gameObject.SetActive(false);
        m_ZhanDouLi.SetActive(false);
        m_ConsumeGold.SetActive(false);
        m_ConsumeDiamond.SetActive(false);
        m_NoJingLianGoods.SetActive(true);
    }


    /// <summary>
    /// 显示属性提示框
    /// </summary>
    void ShowAttributePanel()
    {
        // Rebuilds the info panel on each open: old labels are destroyed, four localized lines are
        // stacked downward, and the close handler is assigned again.
        if (m_AttributePanel == null)
            return;
        m_AttributePanel.SetActive(true);
        UILabel AttributeLabel = GetLabel("AttributeLabel", m_AttributePanel);
        UILabel AttributeTop = GetLabel("AttributeTop", m_AttributePanel);
        GameObject AttributeBg = GetGameObject("AttributeBg", m_AttributePanel);
        GameObject AttributeGrid = GetGameObject("AttributeGrid", m_AttributePanel);
        for (int i = 0; i < AttributeGrid.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(AttributeGrid.transform.GetChild(i).gameObject);
        }
        int labelHigth = 0;
        string[] buffStr = { Localization.Get("STR_MEIJIANZHUANGBEIHUIYOU445"),Localization.Get("STR_CHENGGONGPEIYANGHOUPEI446"),
                              Localization.Get("STR_XUANZEBAOCUNKEJIANG447"),Localization.Get("STR_ZUANSHIPEIYANGKEBAO448")};
        for (int i = 0; i < buffStr.Length; i++)
        {
            GameObject GiftTagLabel = NGUITools.AddChild(AttributeGrid, AttributeLabel.gameObject);
            GiftTagLabel.SetActive(true);
            UILabel label = GiftTagLabel.GetComponent<UILabel>();
            StringBuilder strbuiler = new StringBuilder();
            strbuiler.Append(buffStr[i]);
            label.text = strbuiler.ToString();
            GiftTagLabel.transform.localPosition = new Vector3(0, labelHigth, 0);
            // Each line sits 2 units below the previous one; with 30-unit labels the y positions
            // are 0, -32, -64 and -96.
            labelHigth = labelHigth - label.height - 2;

        }
        AttributeBg.transform.FindChild("CloseBtn").gameObject.GetComponent<TMButton>().MouseLeftButtonUp = (GameObject e) =>
        {
            this.HideAttributePanel();
        };

    }

    /// <summary>
    /// 隐藏属性提示框
    /// </summary>
    void HideAttributePanel()
    {
        if (m_AttributePanel == null)
            return;
        m_AttributePanel.SetActive(false);
    }
    /// <summary>
    /// 0 金币 1 钻石 2 材料数量 3 材料id
    /// </summary>
    /// <param name="goodsData"></param>
    /// <param name="costType"></param>
    /// <returns></returns>
    private static int GetJingLianCost(GoodsData goodsData, int costType)
    {
        // Returns the configured amount selected by costType. With no GoodVO or a negative
        // JingLianID it returns int.MaxValue, so every "cost ≤ held" test fails; an unknown
        // costType or a missing JingLianShuXingVO logs an error and returns 0, which passes those
        // tests.
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodVO == null || goodVO.JingLianID < 0)
        {
            return int.MaxValue;
        }
        JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(goodVO.JingLianID);
        if (jingLianShuXingVO != null)
        {
            //0 金币 1 钻石 2 材料数量 3 材料id
            if (costType == (int)JingLianInfoType.JinBi)
            {
                return Convert.ToInt32(jingLianShuXingVO.NeedJinBi);
            }

            else if (costType == (int)JingLianInfoType.ZuanShi)
            {
                return Convert.ToInt32(jingLianShuXingVO.NeedZuanShi);
            }

            else if (costType == (int)JingLianInfoType.CaiLiaoAccount)
            {
                // NeedGoods "id,count": the count is field 1 and the material id is field 0.
                return Convert.ToInt32(jingLianShuXingVO.NeedGoods.Split(',')[1]);
            }

            else if (costType == (int)JingLianInfoType.CaiLiaoNumber)
            {
                return Convert.ToInt32(jingLianShuXingVO.NeedGoods.Split(',')[0]);
            }

            else
            {
                MUDebug.LogError("jingLianShuXing.xml  配表可能有问题");
                return 0;
            }
        }
        else
        {
            MUDebug.LogError("jingLianShuXing.xml  配表可能有问题");
            return 0;
        }

    }

    /// <summary>
    /// 该物品是否可以炼红点
    /// </summary>
    public static bool CanJingLian(GoodsData data)
    {
        // Used for the row red dots after a reply; the rule matches SortFunction's: false at max,
        // otherwise true when either gold or diamonds suffice along with the material.
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
        int zhanli = 0;
        if (IsAllPropMax(data, out zhanli))
        {
            return false;
        }
        if (GetJingLianCost(data, (int)JingLianInfoType.JinBi) <= AldaRix.GameEngine.Logic.Global.Data.roleData.Money1 && GetJingLianCost(data, (int)JingLianInfoType.CaiLiaoAccount) <= GoodsManager.GetTotalGoodsCountByID(GetJingLianCost(data, (int)JingLianInfoType.CaiLiaoNumber)))
        {
            return true;
        }
        else if (GetJingLianCost(data, (int)JingLianInfoType.ZuanShi) <= AldaRix.GameEngine.Logic.Global.Data.roleData.UserMoney && GetJingLianCost(data, (int)JingLianInfoType.CaiLiaoAccount) <= GoodsManager.GetTotalGoodsCountByID(GetJingLianCost(data, (int)JingLianInfoType.CaiLiaoNumber)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否存在绑定材料
    /// </summary>
    /// <returns></returns>
    private bool HasBangDingCaiLiao()
    {
        // True when any stack in the role's goods list has the material's GoodsID and Binding
        // equal to IsBind. The id is compared as text, so the config field must match the number's
        // text exactly.
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(nowJingLianGoods.GoodsID);
        JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(goodVO.JingLianID);
        if (jingLianShuXingVO != null)
        {
            string[] liaoID_liaoNUM = jingLianShuXingVO.NeedGoods.Split(',');
            if (AldaRix.GameEngine.Logic.Global.Data == null)
            {
                return false;
            }
            if (AldaRix.GameEngine.Logic.Global.Data.roleData == null)
            {
                return false;
            }
            if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList == null)
            {
                return false;
            }
            for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList.Count; i++)
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].GoodsID.ToString() == liaoID_liaoNUM[0])
                {
                    if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].Binding == (int)GoodIsBind.IsBind)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 材料 够不够
    /// 是否有足够的非绑定炼化材料需求 
    ///该材料是否绑定 
    ///该材料有绑定 
    ///弹出“炼化后装备将变为绑定装备，确认？”
    /// </summary>
    /// <returns></returns>
    private bool IsEnoughFeiBangding()
    {
        // Sums GCount over the unbound stacks of the material and compares it with the required
        // count; for example stacks of 2 and 3 against a need of 4 give 5 ≥ 4, so the result is
        // true.
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(nowJingLianGoods.GoodsID);
        JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(goodVO.JingLianID);
        string[] liaoID_liaoNUM = jingLianShuXingVO.NeedGoods.Split(',');
        if (AldaRix.GameEngine.Logic.Global.Data == null)
        {
            return false;
        }
        if (AldaRix.GameEngine.Logic.Global.Data.roleData == null)
        {
            return false;
        }
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList == null)
        {
            return false;
        }
        int caiLiaoNum = 0;
        for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList.Count; i++)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].GoodsID.ToString() == liaoID_liaoNUM[0])
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].Binding == (int)GoodIsBind.NotBind)
                {
                    caiLiaoNum = caiLiaoNum + AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].GCount;
                }
            }
        }
        if (caiLiaoNum >= Convert.ToInt32(liaoID_liaoNUM[1]))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 物品是否绑定
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool IsZhuangBeiBangDing(long id)
    {
        // True only when the entry with this Id is bound; an Id with no entry counts as unbound.
        for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList.Count; i++)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].Id == id)
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList[i].Binding == (int)GoodIsBind.IsBind)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// 设置切换红点
    /// </summary>
    public void SetQieHuanHongDian()
    {
        // Lights the switch button when some worn piece of the opposite mode can be refined: in
        // Mount mode it tests the player categories, in MainPlayer mode it tests IsMountEquip. The
        // dot is cleared first and never cleared again inside the loop.
        m_QieHuan.transform.FindChild("HongDian").gameObject.SetActive(false);
        List<Server.Data.GoodsData> goodsDataList = null;
        if (AldaRix.GameEngine.Logic.Global.Data != null)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.roleData != null)
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList != null)
                {
                    goodsDataList = AldaRix.GameEngine.Logic.Global.Data.roleData.GoodsDataList;
                }
            }
        }
        if (goodsDataList != null)
        {
            for (int i = 0; i < goodsDataList.Count; i++)
            {
                // Pieces not worn are skipped, as are pieces whose AppendPropLev has reached the
                // limit for their quality.
                if (goodsDataList[i].Using == (int)Equip_Used.NotUse)
                {
                    continue;
                }
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsDataList[i].GoodsID);
                // ZhuiJiaQuality_LevelMax is a comma list indexed by GoodsQuality; for example,
                // quality 2 reads the third value.
                string[] maxLevel = ConfigSystemParam.GetSystemParamByName("ZhuiJiaQuality_LevelMax", true).Split(',');
                if (goodsDataList[i].AppendPropLev >= Global.SafeConvertToInt32(maxLevel[goodVO.GoodsQuality]))//大于QualityType对应的追加上限
                {
                    continue;
                }
                if (nowZhuiJiaType == (int)Mount_UseType.Mount)
                {
                    // This category filter differs from SelectEquip's: BodyEquip1 and BodyEquip2
                    // are not excluded here.
                    if (goodVO.Categoriy < (int)GoodsCategory.Head || (goodVO.Categoriy >= (int)GoodsCategory.Jade && goodVO.Categoriy < (int)GoodsCategory.YuShi && goodVO.Categoriy != (int)GoodsCategory.Fashion))
                    {
                        if (goodVO.Categoriy != (int)GoodsCategory.ShenBing && goodVO.Categoriy != (int)GoodsCategory.Shield)
                        {
                            // Affordability is checked before the max test, and a piece at max
                            // moves on to the next one.
                            if (GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.JinBi) <= AldaRix.GameEngine.Logic.Global.Data.roleData.Money1 && GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.CaiLiaoAccount) <= GoodsManager.GetTotalGoodsCountByID(GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.CaiLiaoNumber)))
                            {
                                int zhanli = 0;
                                if (IsAllPropMax(goodsDataList[i], out zhanli))
                                {
                                    continue;
                                }
                                else
                                {
                                    m_QieHuan.transform.FindChild("HongDian").gameObject.SetActive(true);
                                }
                            }
                            else if (GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.ZuanShi) <= AldaRix.GameEngine.Logic.Global.Data.roleData.UserMoney && GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.CaiLiaoAccount) <= GoodsManager.GetTotalGoodsCountByID(GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.CaiLiaoNumber)))
                            {
                                int zhanli = 0;

                                if (IsAllPropMax(goodsDataList[i], out zhanli))
                                {
                                    continue;
                                }
                                else
                                {
                                    m_QieHuan.transform.FindChild("HongDian").gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                }
                else if (nowZhuiJiaType == (int)Mount_UseType.MainPlayer)
                {
                    if ((bool)EquipManager.IsMountEquip(goodsDataList[i]) == true)
                    {
                        if (GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.JinBi) <= AldaRix.GameEngine.Logic.Global.Data.roleData.Money1 && GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.CaiLiaoAccount) <= GoodsManager.GetTotalGoodsCountByID(GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.CaiLiaoNumber)))
                        {
                            int zhanli = 0;
                            if (IsAllPropMax(goodsDataList[i], out zhanli))
                            {
                                continue;
                            }
                            else
                            {
                                m_QieHuan.transform.FindChild("HongDian").gameObject.SetActive(true);
                            }
                        }
                        else if (GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.ZuanShi) <= AldaRix.GameEngine.Logic.Global.Data.roleData.UserMoney && GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.CaiLiaoAccount) <= GoodsManager.GetTotalGoodsCountByID(GetJingLianCost(goodsDataList[i], (int)JingLianInfoType.CaiLiaoNumber)))
                        {
                            int zhanli = 0;
                            if (IsAllPropMax(goodsDataList[i], out zhanli))
                            {
                                continue;
                            }
                            else
                            {
                                m_QieHuan.transform.FindChild("HongDian").gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }     
        }
    }

    public void SetTabActive(GameObject obj)
    {
        // Only the tab passed in gets its UIToggle set on; the other tab is turned off.
        List<GameObject> TabList = new List<GameObject>();
        TabList.Add(m_ChuanDaiBtn.gameObject);
        TabList.Add(m_BeiBaoBtn.gameObject);
        for (int i = 0; i < TabList.Count; i++)
        {
            if (TabList[i] == obj)
            {
                TabList[i].GetComponent<UIToggle>().value = true;
            }
            else
            {
                TabList[i].GetComponent<UIToggle>().value = false;
            }
        }
    }
  
    /// <summary>
    /// 是否最大强化值
    /// </summary>
    /// <param name="isMaxProp"></param>
    public void SetMaxPropState(bool isMaxProp)
    {
        // At max, the cost, toggle, JingLian, auto, material and save controls hide and the
        // full-level sprite shows; otherwise the reverse.
        if (isMaxProp)
        {
            this.m_AutoJingLianBtn.gameObject.SetActive(false);
            this.m_ConsumeGold.SetActive(false);
            this.m_ConsumeDiamond.SetActive(false);
            this.m_toggle.gameObject.SetActive(false);
            this.m_JingLianBtn.gameObject.SetActive(false);
            this.m_CaiLiaoGrid.gameObject.SetActive(false);
            this.m_FullLvSprite.SetActive(true);
            this.m_SaveBtn.gameObject.SetActive(false);
        }
        else
        {
            this.m_AutoJingLianBtn.gameObject.SetActive(true);
            this.m_ConsumeGold.SetActive(true);
            this.m_ConsumeDiamond.SetActive(true);
            this.m_toggle.gameObject.SetActive(true);
            this.m_JingLianBtn.gameObject.SetActive(true);
            this.m_CaiLiaoGrid.gameObject.SetActive(true);
            this.m_FullLvSprite.SetActive(false);
            this.m_SaveBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 单条属性是否最大值
    /// </summary>
    private static bool SinglePropIsMax(GoodsData goodsData, long propType, double propValue, out int zhanLi)
    {
        // Checks one prop against its limit and reports its zhanli. The table follows nowCostType:
        // JinBiShuXing for Gold and ZuanShiShuXing for Diamond.
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(goodVO.JingLianID);

        string[] strJinBiShuXing = null;
        if (nowCostType == (int)JingLianCostType.Gold)
        {
            strJinBiShuXing = jingLianShuXingVO.JinBiShuXing.Split(';');
        }
        else if (nowCostType == (int)JingLianCostType.Diamond)
        {
            strJinBiShuXing = jingLianShuXingVO.ZuanShiShuXing.Split(';');
        }

        RoleTipVO roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData((int)propType);
        // JingLianXiShu is a comma list of factors indexed by GoodsQuality.
        string[] JingLianXiShu = ConfigSystemParam.GetSystemParamByName("JingLianXiShu", true).Split(',');
        float xiShu = Global.SafeConvertToFloat(JingLianXiShu[goodVO.GoodsQuality]);

        zhanLi = 0;
        for (int i = 0; i < strJinBiShuXing.Length; i++)
        {
            if (Global.SafeConvertToInt32(strJinBiShuXing[i].Split(',')[0]) == propType)
            {
                // zhanLi is field 4 times the value, rounded by Convert.ToInt32; for example 2.5 ×
                // 40 gives 100.
                zhanLi = Convert.ToInt32(Global.SafeConvertToFloat(strJinBiShuXing[i].Split(',')[4]) * propValue);
                float propUpperLimit = 0f;

                // For ZHENGSHU types the limit is truncated to an integer: field 3 of 50 with
                // xiShu 1.2 gives 60, so a value of 60 counts as max. This limit is not multiplied
                // by 100, unlike GetPropUpperLimit's limit for other types.
                if (roleTipVO.Type == (int)JingLianTipType.ZHENGSHU)
                {
                    propUpperLimit = (int)(Global.SafeConvertToFloat(strJinBiShuXing[i].Split(',')[3]) * xiShu);
                }
                else
                {
                    propUpperLimit = (float)(Global.SafeConvertToFloat(strJinBiShuXing[i].Split(',')[3]) * xiShu);
                }
                if (propValue >= propUpperLimit)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        // A prop type missing from the table counts as max, with zhanLi 0.
        return true;
    }

    /// <summary>
    /// 鉴定属性是否达到最大
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static bool IsAllPropMax(GoodsData goodsData, out int allZhanLi)
    {
        // An empty Refining_Props counts as not max with zhanli 0. Otherwise every prop must be at
        // its limit, and the loop never stops early so the zhanli sum covers all props; for
        // example, props worth 100 and 40 with one below its limit give false and 140.
        allZhanLi = 0;
        bool isMaxProp = true;
        Dictionary<long, double>.Enumerator enumerator = goodsData.Refining_Props.GetEnumerator();

        if (goodsData.Refining_Props.Count == 0)
        {
            isMaxProp = false;  
        }
        else
        {
            while (enumerator.MoveNext())
            {
                int zhanli = 0;
                if (SinglePropIsMax(goodsData, enumerator.Current.Key, enumerator.Current.Value, out zhanli) == false)
                {
                    isMaxProp = false;
                }
                allZhanLi = allZhanLi + zhanli;
            }
        }
        return isMaxProp;
    }

    public override void Update(float deltaTime)
    {
        // Time.deltaTime is used rather than the parameter. The counter grows even with no reply
        // pending, so a reply after an idle spell redraws on the next frame; one arriving 0.2 s
        // after a redraw waits about 0.4 s more.
        msgBackTime += Time.deltaTime;
        if (msgBackTime > 0.6f && isJingLianMsgBack == true)
        {
            msgBackTime = 0;
            // ServerData.props gets a new dictionary instead of being cleared, so a Refining_Props
            // that SetAutoJingLianProp set to the old dictionary keeps its values.
            ServerData.props = new Dictionary<long, double>(); 
            SetLeftData();
            isJingLianMsgBack = false;
            // Each redraw opens the gate for the next auto request; the gate is read only while
            // isAutoState is set.
            isDown = true;
        }

        if (isAutoState)
        {
            // With flipTxt true, a failed check also shows the shortfall hint; auto mode stops and
            // the buttons return to idle.
            if (JingLianLogic.InCondition(true) == false)
            {
                isAutoState = false;
                m_AutoJingLianBtn.transform.Find("SelectCangku").gameObject.SetActive(isAutoState);
                m_AutoJingLianBtn.transform.FindChild("QiangHuaLabel").GetComponent<UILabel>().text = Localization.Get("STR_ZIDONGJINGLIAN94");
                m_JingLianBtn.isEnabled = true;
                return;
            }
            if (isDown)
            {
                autoSendTime += Time.deltaTime;
                if (autoSendTime > 0.4f)
                {
                    autoSendTime = 0;
                    // A bind prompt pauses auto mode: confirming resumes it and sends, while
                    // cancelling clears the pending deltas and redraws through
                    // RefreshAutoBtnState.
                    if (checkHintBind() == true)
                    {
                        isAutoState = false;
                        TMUITool.MessageBox(Localization.Get("STR_JINGLIANHOUZHUANGBEIJIANG444"), //炼化后装备将变为绑定装备，确认？
                            delegate(GameObject s)
                            {
                                isAutoState = true;
                                AldaRix.GameEngine.Network.GameInstance.Game.DoJingLianSendMsg((int)JingLianCostType.TenDiamond, nowID, !m_toggle.value ? 0 : 1);
                            }
                            , 
                            delegate(GameObject n)
                            {
                                RefreshAutoBtnState(false); 
                            }
                            );
                    }
                    else
                    {
                        // Auto requests always use TenDiamond, whatever nowCostType holds.
                        AldaRix.GameEngine.Network.GameInstance.Game.DoJingLianSendMsg((int)JingLianCostType.TenDiamond, nowID, !m_toggle.value ? 0 : 1);
                    }
                    // Cleared after a send or prompt, so the next request waits for the redraw
                    // that follows a reply.
                    isDown = false;
                }
            }
        }              
    }

    bool checkHintBind()
    {

        // Same test as the unbound branch of JingLianAction, applied whatever m_toggle holds.
        if (!IsEnoughFeiBangding() && HasBangDingCaiLiao() && IsZhuangBeiBangDing(nowID) == false)
        {
            return true;
        }
        return false;
    }


    //更新自动炼化的属性值
    public static void SetAutoJingLianProp(GoodsData goodsData)
    {
        // With saved props, each delta is added only to keys already present and new keys are
        // dropped; for example {t:10} plus {t:3, u:5} becomes {t:13}.
        if (goodsData.Refining_Props.Count > 0)
        {
            if (ServerData != null)
            {
                if (ServerData.props != null)
                {
                    Dictionary<long, double>.Enumerator serverPropsEnumerator = ServerData.props.GetEnumerator();
                    while (serverPropsEnumerator.MoveNext())
                    {
                        if (goodsData.Refining_Props.ContainsKey(serverPropsEnumerator.Current.Key))
                        {
                            goodsData.Refining_Props[serverPropsEnumerator.Current.Key] = goodsData.Refining_Props[serverPropsEnumerator.Current.Key] + serverPropsEnumerator.Current.Value;
                        }
                    }
                }
            }
        }
        else
        {
            if (ServerData != null)
            {
                if (ServerData.props != null)
                {
                    // With no saved props, the piece takes ServerData.props itself, so both refer
                    // to one dictionary until Update replaces ServerData.props.
                    goodsData.Refining_Props = ServerData.props;
                }
            }
        }
    }

    /// <summary>
    /// 获取属性上限
    /// </summary>
    /// <returns></returns>
    public static float GetPropUpperLimit(GoodsData nowGoodsData, long propType)
    {
        // Looks up the prop type in JinBiShuXing whatever the cost type and scales field 3 by the
        // quality's JingLianXiShu factor; it returns 0 when the config or the type is missing.
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(nowGoodsData.GoodsID);
        JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(goodVO.JingLianID);
        string[] JingLianXiShu = ConfigSystemParam.GetSystemParamByName("JingLianXiShu", true).Split(',');
        float value = 0f;
        if (jingLianShuXingVO != null)
        {
            string[] strJinBiShuXing = jingLianShuXingVO.JinBiShuXing.Split(';');
            for (int i = 0; i < strJinBiShuXing.Length; i++)
            {
                string thisPriType = strJinBiShuXing[i].Split(',')[0];
                RoleTipVO roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(Convert.ToInt32(propType));
                float xiShu = Global.SafeConvertToFloat(JingLianXiShu[goodVO.GoodsQuality]);
                // Field 3 is parsed with Convert.ToInt32 for every entry scanned, so each entry's
                // field 3 must be integer text even when its type does not match.
                int min = Convert.ToInt32(strJinBiShuXing[i].Split(',')[3]);
                if (thisPriType == propType.ToString())
                {
                    if (roleTipVO.Type == (int)JingLianTipType.ZHENGSHU)
                    {
                        // ZHENGSHU types truncate the product: 50 × 1.2 gives 60.
                        value = (int)((min) * xiShu);
                        return value; 
                    }
                    else
                    {
                        // Other types are multiplied by 100 and round-tripped through the ".##"
                        // format; for example 2 × 1.5 × 100 gives 300.
                        float taiSu = ((min) * xiShu) * 100f;
                        value = Global.SafeConvertToFloat(taiSu.ToString(".##"));
                        return value; 
                    }
                }
            }
        }
        return 0f;
    }

    /// <summary>
    /// 设置按钮状态
    /// </summary>
    /// <param name="isMax">是否最大值</param>
    private void SetJingLianBtnState(bool isMax)
    {
        // An empty main grid means no piece is shown: the placeholder appears and the save, auto
        // and JingLian buttons hide.
        if (m_MainGoodsGrid.transform.childCount <= 0)
        {
            m_NoJingLianGoods.SetActive(true);
            m_SaveBtn.gameObject.SetActive(false);
            m_AutoJingLianBtn.gameObject.SetActive(false);
            m_JingLianBtn.gameObject.SetActive(false);
        }
        else
        {
            m_NoJingLianGoods.SetActive(false);
            // In Gold mode, save shows and auto hides, and save is enabled only while unsaved
            // deltas exist.
            if (nowCostType == (int)JingLianCostType.Gold)
            {
                //单抽
                m_SaveBtn.gameObject.SetActive(true);
                m_AutoJingLianBtn.gameObject.SetActive(false);
                if (nowJingLianGoods.Refining_NoSave_Props.Count > 0)
                {
                    m_SaveBtn.isEnabled = true;
                }
                else
                {
                    m_SaveBtn.isEnabled = false;
                }
            }
            else if (nowCostType == (int)JingLianCostType.Diamond)
            {
                // In Diamond mode with pending deltas, save shows unless the last reply was
                // TenDiamond; with none pending, auto shows and save hides.
                if (nowJingLianGoods.Refining_NoSave_Props.Count > 0)
                {
                    if (ServerData != null)
                    {
                        if (ServerData.refiningType == (int)JingLianCostType.TenDiamond)
                        {
                            m_AutoJingLianBtn.gameObject.SetActive(true);
                            m_SaveBtn.gameObject.SetActive(false);
                        }
                        else
                        {
                            m_AutoJingLianBtn.gameObject.SetActive(false);
                            m_SaveBtn.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        m_AutoJingLianBtn.gameObject.SetActive(false);
                        m_SaveBtn.gameObject.SetActive(true);
                    }
                    m_SaveBtn.isEnabled = true;
                }
                else
                {
                    m_AutoJingLianBtn.gameObject.SetActive(true);
                    m_SaveBtn.gameObject.SetActive(false);
                    m_SaveBtn.isEnabled = false;
                }
            }

            // At max both save and auto hide; otherwise a visible auto button always hides save.
            if (isMax)
            {
                this.m_SaveBtn.gameObject.SetActive(false);
                this.m_AutoJingLianBtn.gameObject.SetActive(false);
            }
            else
            {
                if (m_AutoJingLianBtn.gameObject.activeSelf)
                {
                    this.m_SaveBtn.gameObject.SetActive(false);
                }
            }

            //前置条件检查
            if (InCondition(false) && isAutoState)
            {
                m_AutoJingLianBtn.transform.FindChild("QiangHuaLabel").GetComponent<UILabel>().text = Localization.Get("STR_TINGZHIJINGLIAN443");
                m_AutoJingLianBtn.transform.FindChild("SelectCangku").gameObject.SetActive(true);
            }
            else
            {
                m_AutoJingLianBtn.transform.FindChild("QiangHuaLabel").GetComponent<UILabel>().text = Localization.Get("STR_ZIDONGJINGLIAN94");
                m_AutoJingLianBtn.transform.FindChild("SelectCangku").gameObject.SetActive(false);
            }
            if (isAutoState)
            {
                this.m_JingLianBtn.isEnabled = false;
            }
            else
            {
                this.m_JingLianBtn.isEnabled = true;
            }
        }
    }

    /// <summary>
    /// 检查所选鉴定的装备是否符合条件
    /// </summary>
    /// <returns></returns>
    public static bool InCondition(bool flipTxt = true)
    {
        // Checks the material first, then the money for the cost type; every type other than Gold
        // is checked against UserMoney and NeedZuanShi. flipTxt shows the matching hint, and a
        // gold shortfall also opens the NeedJinbi guide.
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(nowJingLianGoods.GoodsID);
        JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(goodVO.JingLianID);
        if (GoodsManager.GetTotalGoodsCountByID(Convert.ToInt32(jingLianShuXingVO.NeedGoods.Split(',')[0])) < Convert.ToInt32(jingLianShuXingVO.NeedGoods.Split(',')[1]))
        {
            if (flipTxt)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_JINGLIANSUOXUCAILIAO449"), 0, MainHintLogic.HintIconType.Goods);
            }
            return false;
        }
        else
        {
            if (nowCostType == (int)JingLianCostType.Gold)
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.Money1 < jingLianShuXingVO.NeedJinBi)
                {
                    if (flipTxt)
                    {
                        AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_JINGLIANSUOXUJINBI450"), 0, MainHintLogic.HintIconType.Goods);
                        AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if (AldaRix.GameEngine.Logic.Global.Data.roleData.UserMoney < jingLianShuXingVO.NeedZuanShi)
                {
                    if (flipTxt)
                    {
                        AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_JINGLIANSUOXUZUANSHI451"), 0, MainHintLogic.HintIconType.Goods);
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }

}
