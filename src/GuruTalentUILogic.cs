/*
 * Runs a full-screen talent-tree window. On open it takes the role's cached talent data, builds
 * one column per TianFuGroupPropertyVO row with skill nodes placed on a three-wide slot grid, and
 * greys each node by whether its requirements are met. Five lazily created sub-panels hang under
 * m_DuiHuanPanel and share one blur texture: feeding experience toward the next point, the
 * aggregate bonus list, resetting points, tree details and node details. Server replies replace or
 * patch getInfoData and then call RefreshInfo. RefreshInfo recomputes per-tree point sums, the
 * tree still being filled (curTreeType) and combat force, then redraws whichever sub-panels are
 * active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;
using GameEngine = AldaRix.GameEngine;

/// <summary>
///  UI-天赋管理面板
/// </summary>
public class GuruTalentUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the talent info and the answers to clearing, feeding experience and adding
    /// points reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // Runs the base registration before adding this window's four observers.
        base.RegisterSocketEvent();
        // Each observer deserializes the whole bytesData buffer from offset 0 into the matching
        // reply type and passes it to a handler.
        RegisterObserver((int)TCPGameServerCmds.CMD_CTOS_GURUTALENT_GETINFO, e => HandleGURUTALENT_GETINFO(DataHelperEx.BytesToObject<SSTOC_GuruTalent_GetInfoRet>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_CTOS_GURUTALENT_CLEARALLTALENTPOINTS, e => HandleCLEARALLTALENTPOINTSRET(DataHelperEx.BytesToObject<SSTOC_GuruTalent_ClearAllTalentPointsRet>(e.bytesData, 0, e.bytesData.Length)));
        // The experience reply goes to HandleGURUTALENT_TALENTSKILLADDPOINTRET with isPlayEffect
        // true, so the progress-bar effect replays. The add-point reply on the next line goes to
        // HandleTALENTSKILLADDPOINTRET; the two handler names differ by one word.
        RegisterObserver((int)TCPGameServerCmds.CMD_CTOS_GURUTALENT_INPUTEXP, e => HandleGURUTALENT_TALENTSKILLADDPOINTRET(DataHelperEx.BytesToObject<SSTOC_GuruTalent_InputExpRet>(e.bytesData, 0, e.bytesData.Length), true));
        RegisterObserver((int)TCPGameServerCmds.CMD_CTOS_GURUTALENT_TALENTSKILLADDPOINT, e => HandleTALENTSKILLADDPOINTRET(DataHelperEx.BytesToObject<SSTOC_GuruTalent_TalentSkillAddPointRet>(e.bytesData, 0, e.bytesData.Length)));
    }

    #region UI面板管理

    /// <summary>
    /// These constants are names of child objects in the loaded prefab, looked up by GetGameObject,
    /// GetLabel and the other getters. Renaming a node in the prefab means changing the matching
    /// constant here.
    /// </summary>
    private const string TalentItem = "TalentItem";
    private const string AddPointEffect = "AddPointEffect";
    private const string TitleImg = "TitleImg";
    private const string ItemTitle = "ItemTitle";
    private const string ItemContent = "ItemContent";
    private const string ItemGrid = "ItemGrid";
    private const string ItemBg = "ItemBg";
    private const string ChildTalentItem = "ChildTalentItem";
    private const string TalentSkillImgFg = "TalentSkillImgFg";
    private const string TalentSkillImgBg = "TalentSkillImgBg";
    private const string TalentChildTitle = "TalentChildTitle";
    private const string ItemConnectLine = "ItemConnectLine";
    private const string WenHaoBtn = "WenHaoBtn";
    private const string LeftPointLab = "LeftPointLab";
    private const string AddPointBtn = "AddPointBtn";
    private const string CombatforceLab = "CombatforceLab";
    private const string ExtenJiaChengBtn = "ExtenJiaChengBtn";
    private const string ClearPointBtn = "ClearPointBtn";
    private const string TalentItemGrid = "TalentItemGrid";
    private const string DuiHuanPanel = "DuiHuanPanel";
    private const string HelpPanel = "HelpPanel";
    private const string Collider = "Collider";
    private const string RedEffect = "RedEffect";
    private const string BlueEffect = "BlueEffect";
    private const string GreenEffect = "GreenEffect";
    private const string CloseBtn = "CloseBtn";
    private const string DuiHuanBtn = "DuiHuanBtn";
    private const string LeftPoint = "LeftPoint";
    private const string RightPoint = "RightPoint";
    private const string ExpBar = "ExpBar";
    private const string ExpBar1 = "ExpBar1";
    private const string XiaoHaoNum = "XiaoHaoNum";
    /// <summary>
    /// Prefix for node icons. RefreshStaticUI and RefreshGuruDetalUI build icon URLs as
    /// "{prefix}/{Icon}.png".
    /// </summary>
    private const string NetImagePre = @"NetImages/GameRes/MU2ImagesNew/GuruTalent";
    /// <summary>
    /// Number of empty slot parents each tree column receives. A node's slot is pos[0] + (pos[1] -
    /// 1) * 3, so the layout is three columns by five rows; pos (2,3) gives slot 8, stored at array
    /// index 7.
    /// </summary>
    private const int ITEMCOUNT = 15;
    private GameObject m_TalentItem = null;
    private TMButton m_WenHaoBtn = null;
    private UILabel m_LeftPointLab = null;
    private TMButton m_AddPointBtn = null;
    private UILabel m_CombatforceLab = null;
    private TMButton m_ExtenJiaChengBtn = null;
    private TMButton m_ClearPointBtn = null;
    private UIGrid m_TalentItemGrid = null;
    private GameObject m_ChildTalentItem = null;
    private GameObject m_DuiHuanPanel = null;
    private GameObject m_HelpPanel = null;
    private TMButton m_Collider = null;
    private GameObject m_AddPointEffect = null;

    private GameObject m_RedEffect = null;
    private GameObject m_BlueEffect = null;
    private GameObject m_GreenEffect = null;
    /// <summary>
    /// Indexed by TianFuType - 1, so type 1 uses the red effect, 2 the blue one and 3 the green
    /// one. GetComponent fills the entries and SetEffect reads them.
    /// </summary>
    private GameObject[] effectArray = new GameObject[] { null, null, null };
    /// <summary>
    /// Local positions for the three effects, in the same order as effectArray. LoadStaticInfo
    /// fills them, and SetEffect applies them only when called with setPos true.
    /// </summary>
    private Vector3[] effectPos = new Vector3[3];

    /// <summary>
    /// Indexed by the position of a group row in the config list inside RefreshStaticUI, not by
    /// TianFuType. There must be at least as many paths as group rows.
    /// </summary>
    private string[] BgPath = new string[]
    {
        @"NetImages/GameRes/MU2ImagesNew/GuruTalent/DaShiTianFu_GaoLiang1.png",
        @"NetImages/GameRes/MU2ImagesNew/GuruTalent/DaShiTianFu_GaoLiang2.png",
        @"NetImages/GameRes/MU2ImagesNew/GuruTalent/DaShiTianFu_GaoLiang3.png"
    };

    /// <summary>
    /// Reset to zero in RefreshBasicInfo, then built up per node by LoadTalentPoint and per tree by
    /// ZhanLi times the tree's points.
    /// </summary>
    private int combatForce = 0;

    //屏幕模糊
    protected UITexture m_BlurTex;

    //玩家天赋数据
    private SSTOC_GuruTalent_GetInfoRet getInfoData = null;

    //玩家天赋树分布数据
    private DictionaryView<int, GameObject> TalentTreeDir = new DictionaryView<int, GameObject>();

    //天赋技能节点控件
    private DictionaryView<int, GameObject> TalentPropertyItemDir = new DictionaryView<int, GameObject>();

    //玩家天赋树加点数据
    private Dictionary<int, int> TalentPointDir = new Dictionary<int, int>();

    //当前未点满的天赋树,否则为-1
    private int curTreeType = -1;

    //天赋树的物品父控件
    private Dictionary<int, GameObject[]> childItemParentDir = new Dictionary<int, GameObject[]>();

    //玩家天赋树加成属性
    private Dictionary<int, Dictionary<int, float>> propertyDir = new Dictionary<int, Dictionary<int, float>>();
    /// <summary>
    /// Per tree type, maps a skill id to the extra levels that nodes with EffectType 3 grant.
    /// LoadExtenProperty fills it.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> skillAddDir = new Dictionary<int, Dictionary<int, int>>();
    /// <summary>
    /// Per tree type, maps a basic stat name to the truncated integer sum that nodes with
    /// EffectType 1 grant.
    /// </summary>
    private DictionaryView<int, Dictionary<string, int>> basicPropertyDir = new DictionaryView<int, Dictionary<string, int>>();

    /// <summary>
    /// These three totals mirror propertyDir, skillAddDir and basicPropertyDir summed across all
    /// trees. LoadExtenProperty clears and refills them.
    /// </summary>
    private Dictionary<int, float> totalDir = new Dictionary<int, float>();
    private Dictionary<int, int> totalSkillDir = new Dictionary<int, int>();
    private Dictionary<string, int> totalBasicDir = new Dictionary<string, int>();

    //重置天赋道具
    private int clearPointGoodId = -1;
    /// <summary>
    /// Stays -1 until read as the first number of the "TianFuClear" system parameter (format
    /// "cost,itemId"). The clear button compares it with the role's UserMoney.
    /// </summary>
    private int needZuanShi = -1;

    //当前加载的天赋树ID
    private int curTreeId = -1;

    //当前选中的技能
    private int curSkillId = -1;

    //天赋树兑换界面
    private TMUIModulePanel m_GuruDuiHuan = null;

    //天赋树加成界面
    private TMUIModulePanel m_GuruExtenJiaCheng = null;

    //天赋树重置界面
    private TMUIModulePanel m_GuruClearPoint = null;
    /// <summary>
    /// Static, so the ZuanShi toggle keeps its value across instances of this window.
    /// OpenGuruClearPoint seeds the toggle from it, and the toggle writes it back.
    /// </summary>
    public static bool IsZuanShiClear = false;

    //天赋树详情界面
    private TMUIModulePanel m_GuruDetalUI = null;

    //天赋树关于界面
    private TMUIModulePanel m_GuruAboutUI = null;

    //天赋树网络消息返回错误码
    public enum ErrCode_GuruTalent
    {
        /// <summary>
        /// ErrCode_Sus is 0 implicitly. Each later group restarts at an explicit base (101, 201,
        /// 301), and unlisted members count up by one; for example
        /// ErrCode_InputExp_PlayerLevelLimit is 102 and ErrCode_Clear_NoCoupon is 302.
        /// </summary>
        ErrCode_Sus,
        ErrCode_FunctionSwitchLimit = 50, // 功能开关功能
        ErrCode_InputExp_NotEnoughExp = 101, // 无足够经验
        ErrCode_InputExp_PlayerLevelLimit, // 自身等级不足
        ErrCode_InputExp_MaxGuruTalentPointLimit, // 天赋点达上限
        ErrCode_InputExp_MsgParamErr, // 消息参数错误
        ErrCode_InputExp_ServerConfigErr, // 脚本配置表错误

        ErrCode_AddPoint_NotEnoughPoint = 201, // 无足够天赋点
        ErrCode_AddPoint_MaxLevelLimit, // 已达天赋技能最大等级
        ErrCode_AddPoint_PreTalentSkillLimit, // 前置天赋技能等级不足
        ErrCode_AddPoint_TreePointLimit, // 天赋系满足条件的不一致
        ErrCode_AddPoint_LocalTreePointLimit, // 天赋系总点数限制
        ErrCode_AddPoint_MsgParamErr, // 消息参数错误
        ErrCode_AddPoint_ServerDealErr, // 后台数据更新错误

        ErrCode_Clear_NoPoint = 301, // 无可洗点数
        ErrCode_Clear_NoCoupon, // 无重置券
        ErrCode_Clear_NotEnoughDiamond, // 钻石不足
        ErrCode_Clear_ServerDataErr, // 后台数据更新错误
        ErrCode_Clear_TokenInvalid, // 令牌失效
    }

    #endregion

    #region 接口

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_GuruTalent;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        // Reports a normal full-screen level, consistent with m_bIsFullScreenUI set in Open.
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // Marks the window as full screen before base.Open runs.
        m_bIsFullScreenUI = true;
        // If the window is already open, it is closed first, so Close releases the blur texture
        // before the window reloads.
        if (isOpen())
        {
            Close();
        }

        base.Open();
        // Loads the prefab, then takes getInfoData from roleData.guruTalentData and fixes the
        // effect positions, then shows the form. Building the tree is left to OnUILoadFinish.
        LoadUIByPath(UIConst.UI_GuruTalentUI_PATH);
        LoadStaticInfo();
        OpenForm();
    }

    /// <summary>
    /// After the base setup, GetComponent caches every control this class uses and wires the main
    /// buttons. Handlers such as HandleGURUTALENT_TALENTSKILLADDPOINTRET write to m_LeftPointLab,
    /// so this binding must already have happened.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        GetComponent();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The tree is built in a coroutine because RefreshStaticUI yields a frame whenever (tree
        // index + 1) * (node index + 1) is a multiple of 10. For example, it yields at the tenth
        // node of the first tree and at the fifth node of the second.
        StartCoroutine(RefreshStaticUI(), "GuruTalentUILogic.RefreshStaticUI", false);
    }

    public override void Close()
    {
        // Releases the blur render texture before the base close.
        CloseBlur();
        base.Close();
    }

    #endregion

    #region 设置控件

    /// <summary>
    /// 设置控件
    /// </summary>
    private void GetComponent()
    {
        // The three effect objects are stored in red, blue, green order. This matches
        // effectArray[TianFuType - 1] in RefreshStaticUI and SetEffect.
        m_RedEffect = GetGameObject(RedEffect);
        m_BlueEffect = GetGameObject(BlueEffect);
        m_GreenEffect = GetGameObject(GreenEffect);
        effectArray[0] = m_RedEffect;
        effectArray[1] = m_BlueEffect;
        effectArray[2] = m_GreenEffect;

        m_AddPointEffect = GetGameObject(AddPointEffect);
        m_Collider = GetTMButton(Collider);
        m_HelpPanel = GetGameObject(HelpPanel);
        m_TalentItem = GetGameObject(TalentItem);
        m_WenHaoBtn = GetTMButton(WenHaoBtn);
        m_LeftPointLab = GetLabel(LeftPointLab);
        m_AddPointBtn = GetTMButton(AddPointBtn);
        m_CombatforceLab = GetLabel(CombatforceLab);
        m_ExtenJiaChengBtn = GetTMButton(ExtenJiaChengBtn);
        m_ClearPointBtn = GetTMButton(ClearPointBtn);
        m_TalentItemGrid = GetGrid(TalentItemGrid);
        m_ChildTalentItem = GetGameObject(ChildTalentItem);
        m_DuiHuanPanel = GetGameObject(DuiHuanPanel);
        // Only when Context.IsHaiwai is set: finds the child "bg" of the DuiHuan panel's parent
        // and adds a ShowNetImage that loads a background image. A new component is added each
        // time GetComponent runs.
        if (GameEngine.Logic.Context.IsHaiwai)
        {
            var bgTran = m_DuiHuanPanel.transform.parent.FindChild("bg");
            if (bgTran != null)
            {
                ShowNetImage netImage = bgTran.gameObject.AddComponent<ShowNetImage>();
                if (netImage != null)
                {
                    netImage.URL = "NetImages/GameRes/ResourcesImages/DaShiTianFu_Bg.png";
                    netImage.MakePixelPerfect = true;
                }
            }
        }

        // Clicking the collider only hides the help panel. The blur that WenHaoBtn moved under it
        // stays until the next ShowBlur or Close.
        m_Collider.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (m_HelpPanel)
            {
                m_HelpPanel.SetActive(false);
            }
        };

        // Shows the help panel and moves the shared blur texture under it.
        m_WenHaoBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (m_HelpPanel)
            {
                m_HelpPanel.SetActive(true);
                ShowBlur(m_HelpPanel.gameObject);
            }
        };

        // The three main buttons each open one lazily built sub-panel. See OpenGuruDuiHuan,
        // OpenGuruExtenJiaCheng and OpenGuruClearPoint.
        m_AddPointBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            OpenGuruDuiHuan();
        };

        m_ExtenJiaChengBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            OpenGuruExtenJiaCheng();
        };

        m_ClearPointBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            OpenGuruClearPoint();
        };
    }

    #endregion

    #region 页面跳转处理

    /// <summary>
    /// Public entry point that opens the reset panel by invoking the clear button's click delegate
    /// after 0.3 seconds. It therefore takes the same path as a real click through
    /// OpenGuruClearPoint.
    /// </summary>
    public void OpenGuruClearPointUI()
    {
        UIHelper.DelayInvoke(0.3f, delegate(object sender, EventArgs e)
        {
            // The null check covers the delay firing before GetComponent has bound the button.
            if (m_ClearPointBtn != null)
            {
                m_ClearPointBtn.MouseLeftButtonUp(m_ClearPointBtn.gameObject);
            }
        });
    }

    #endregion

    #region 天赋树兑换界面
    private void OpenGuruDuiHuan()
    {
        // Built only once. Later calls skip creation and only reactivate and refresh the existing
        // instance.
        if (m_GuruDuiHuan == null)
        {
            TMUIModulePanel ui = U3DUtils.NEW<TMUIModulePanel>("GuruTalentUI/GuruDuiHuan", true);
            if (ui != null)
            {
                m_GuruDuiHuan = ui;
                // Parented under m_DuiHuanPanel like every sub-panel, so the panel depths set
                // elsewhere relative to that panel apply.
                m_GuruDuiHuan.transform.SetParent(m_DuiHuanPanel.transform);
                m_GuruDuiHuan.transform.localPosition = new Vector3(-329, 211, 0);
                m_GuruDuiHuan.transform.localScale = Vector3.one;
                GameObject closeBtn = GetGameObject(CloseBtn, m_GuruDuiHuan.gameObject);
                if (closeBtn != null)
                {
                    // The close handler hides the panel and also switches off JinDuTiaoeffect.
                    // This way the effect starts from an off state when
                    // HandleGURUTALENT_TALENTSKILLADDPOINTRET toggles it on again.
                    UIEventListener.Get(closeBtn).onClick = delegate(GameObject s)
                    {
                        if (m_GuruDuiHuan)
                        {
                            m_GuruDuiHuan.gameObject.SetActive(false);
                        }

                        GameObject jinduTiaoEffect = GetGameObject("JinDuTiaoeffect", m_GuruDuiHuan.gameObject);
                        if (jinduTiaoEffect)
                        {
                            jinduTiaoEffect.SetActive(false);
                        }
                    };
                }
            }
        }

        // Every open reactivates the panel, moves the blur under it and redraws it from the
        // current getInfoData.
        if (m_GuruDuiHuan != null)
        {
            m_GuruDuiHuan.gameObject.SetActive(true);
            ShowBlur(m_GuruDuiHuan.gameObject);
            RefreshGuruDuiHuan();
        }
    }

    private void RefreshGuruDuiHuan()
    {
        // Does nothing unless the panel exists, is active and data has arrived. That is why
        // HandleGURUTALENT_TALENTSKILLADDPOINTRET can call it unconditionally.
        if (m_GuruDuiHuan != null && m_GuruDuiHuan.gameObject.activeSelf && getInfoData != null)
        {
            // These locals shadow the field m_LeftPointLab. Only the panel's own "LeftPoint" label
            // changes here, not the main window's remaining-points label.
            UILabel m_LeftPointLab = GetLabel(LeftPoint, m_GuruDuiHuan.gameObject);
            UILabel m_RightPointLab = GetLabel(RightPoint, m_GuruDuiHuan.gameObject);
            UILabel m_XiaoHaoNumLab = GetLabel(XiaoHaoNum, m_GuruDuiHuan.gameObject);
            TMButton m_DuiHuanBtn = GetTMButton(DuiHuanBtn, m_GuruDuiHuan.gameObject);
            UISlider m_ExpBar = GetSlider(ExpBar, m_GuruDuiHuan.gameObject);
            UISlider m_ExpBar1 = GetSlider(ExpBar1, m_GuruDuiHuan.gameObject);
            GameObject m_jianTou = GetGameObject("jiantou", m_GuruDuiHuan.gameObject);

            m_LeftPointLab.text = getInfoData.nTotalPoint.ToString();
            // Shows the current total point count on the left and the next count on the right,
            // e.g. 7 and 8.
            m_RightPointLab.text = (getInfoData.nTotalPoint + 1).ToString();
            m_LeftPointLab.color = Color.white;

            // Reads the config row for the next point, nTotalPoint + 1. A missing row is treated
            // as the maximum: bars are zeroed, the right label and arrow are hidden, and the
            // button only shows a hint.
            TianFuDianVO tianFuVo = ConfigVO<TianFuDianVO>.Instance.GetData(getInfoData.nTotalPoint + 1);
            if (tianFuVo == null) //满级
            {
                m_ExpBar.value = 0;
                m_ExpBar1.value = 0;
                m_XiaoHaoNumLab.text = string.Empty;
                m_RightPointLab.text = string.Empty;
                m_LeftPointLab.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.ItemColorGreen);
                m_LeftPointLab.text = Localization.Get("STR_YIDASHANGXIAN6319");
                m_jianTou.SetActive(false);
                // The handler is reassigned rather than added to, so each refresh replaces the
                // previous click behaviour.
                m_DuiHuanBtn.MouseLeftButtonUp = delegate(GameObject s)
                {
                    Super.HintMainText(Localization.Get("STR_TIANFUDIANYIDADAO179"), 0,
                        MainHintLogic.HintIconType.Goods, -1);
                };
                return;
            }

            m_jianTou.SetActive(true);
            // The orange bar is experience already invested divided by NeedExp. The second bar
            // adds the role's current experience on top. For NeedExp 1000, invested 300 and role
            // experience 500, the bars read 0.3 and 0.8.
            m_ExpBar.value = getInfoData.nExpInGuruTalentSys * 1.0f / tianFuVo.NeedExp; //橙色进度条,GuruTalentSys里已经投入的量
            m_ExpBar1.value = (GameEngine.Logic.Global.Data.roleData.Experience * 1.0f / tianFuVo.NeedExp) +
                              m_ExpBar.value;

            // When the role is below the row's NeedLevel, both bars are shown empty whatever has
            // been invested.
            if (GameEngine.Logic.Global.Data.roleData.Level < tianFuVo.NeedLevel)
            {
                m_ExpBar.value = 0;
                m_ExpBar1.value = 0;
            }

            // Remaining experience for the next point. In the labels, amounts above 10000 are
            // shown as integer division by 10000 plus a localized suffix: 25000 shows as "2" plus
            // the suffix, while exactly 10000 prints in full.
            long needExp = tianFuVo.NeedExp - getInfoData.nExpInGuruTalentSys;
            if (GameEngine.Logic.Global.Data.roleData.Level >= tianFuVo.NeedLevel)
            {
                // With no experience to spend, format 400 is used instead of 401. Both take the
                // role's experience and the remaining need.
                if (GameEngine.Logic.Global.Data.roleData.Experience <= 0)
                {
                    m_XiaoHaoNumLab.text = string.Format(Localization.Get("STR_XIAOHAOJINGYAN400"),
                        GameEngine.Logic.Global.Data.roleData.Experience <= 10000
                            ? GameEngine.Logic.Global.Data.roleData.Experience.ToString()
                            : (GameEngine.Logic.Global.Data.roleData.Experience/10000 + Localization.Get("STR_WAN2313"))
                        , needExp <= 10000 ? needExp.ToString() : (needExp/10000 + Localization.Get("STR_WAN2313")));
                }
                else
                {
                    m_XiaoHaoNumLab.text = string.Format(Localization.Get("STR_XIAOHAOJINGYAN401"),
                        GameEngine.Logic.Global.Data.roleData.Experience <= 10000
                            ? GameEngine.Logic.Global.Data.roleData.Experience.ToString()
                            : (GameEngine.Logic.Global.Data.roleData.Experience/10000 + Localization.Get("STR_WAN2313"))
                        , needExp <= 10000 ? needExp.ToString() : (needExp/10000 + Localization.Get("STR_WAN2313")));
                }
            }
            else
            {
                // Below the level requirement, the label shows only the required level, formatted
                // by Global.SetLevel.
                m_XiaoHaoNumLab.text =
                    string.Format(Localization.Get("STR_DUIHUANTIAOJIANXUYAO402"),
                        GameEngine.Logic.Global.SetLevel(tianFuVo.NeedLevel, false, true));
            }

            // The button is only greyed, not disabled. The click handler repeats the level and
            // experience checks and shows a hint instead of sending.
            if (GameEngine.Logic.Global.Data.roleData.Level < tianFuVo.NeedLevel ||
                GameEngine.Logic.Global.Data.roleData.Experience <= 0)
            {
                m_DuiHuanBtn.target.GrayScale = true;
            }
            else
            {
                m_DuiHuanBtn.target.GrayScale = false;
            }

            // The closure captures this refresh's tianFuVo. Because every refresh reassigns the
            // handler, a click always uses the row for the current total.
            m_DuiHuanBtn.MouseLeftButtonUp = delegate(GameObject s)
            {
                if (GameEngine.Logic.Global.Data.roleData.Level < tianFuVo.NeedLevel)
                {
                    Super.HintMainText(Localization.Get("STR_NINDANGQIANDENGJIBU178"), 0,
                        MainHintLogic.HintIconType.Goods, -1);
                    return;
                }

                if (GameEngine.Logic.Global.Data.roleData.Experience <= 0)
                {
                    Super.HintMainText(Localization.Get("STR_WUKEZHURUJINGYAN176"), 0,
                        MainHintLogic.HintIconType.Goods, -1);
                    return;
                }

                // Sends the smaller of the remaining need and the role's experience. With need 700
                // and experience 500, delta is 200 and 500 is sent; with experience 900, delta is
                // -200 and 700 is sent.
                long needExp1 = tianFuVo.NeedExp - getInfoData.nExpInGuruTalentSys;
                long delta = needExp1 - GameEngine.Logic.Global.Data.roleData.Experience;
                GameInstance.Game.RequestGURUTALENT_INPUTEXP(delta <= 0 ? needExp1 : GameEngine.Logic.Global.Data.roleData.Experience);
                // Shows the network wait indicator. The reply arrives through the INPUTEXP
                // observer registered in RegisterSocketEvent.
                Super.ShowNetWaiting(null, false);
            };
        }
    }

    #endregion

    #region 天赋树加成

    private void OpenGuruExtenJiaCheng()
    {
        // Same create-once pattern as the DuiHuan panel, but placed at the parent's origin.
        if (m_GuruExtenJiaCheng == null)
        {
            TMUIModulePanel ui = U3DUtils.NEW<TMUIModulePanel>("GuruTalentUI/GuruExtenJiaCheng", true);
            if (ui != null)
            {
                m_GuruExtenJiaCheng = ui;
                m_GuruExtenJiaCheng.transform.SetParent(m_DuiHuanPanel.transform);
                m_GuruExtenJiaCheng.transform.localPosition = Vector3.zero;
                m_GuruExtenJiaCheng.transform.localScale = Vector3.one;
                GameObject closeBtn = GetGameObject(CloseBtn, m_GuruExtenJiaCheng.gameObject);
                if (closeBtn != null)
                {
                    UIEventListener.Get(closeBtn).onClick = delegate(GameObject s)
                    {
                        if (m_GuruExtenJiaCheng)
                        {
                            m_GuruExtenJiaCheng.gameObject.SetActive(false);
                        }
                    };
                }
            }
        }

        // Each open recomputes the bonus dictionaries and rebuilds the list from scratch.
        if (m_GuruExtenJiaCheng != null)
        {
            m_GuruExtenJiaCheng.gameObject.SetActive(true);
            ShowBlur(m_GuruExtenJiaCheng.gameObject);
            RefreshGuruExtenJiaCheng();
        }
    }

    /// <summary>
    /// Adds one name/value row under parent from prefab. The labels are filled only when the clone
    /// carries a TMUIModulePanel. A colon is appended to the left text, and showBg turns the row's
    /// stripe background on or off.
    /// </summary>
    private void SpawnPropertyItem(string left, string right, bool showBg = false, GameObject parent = null, GameObject prefab = null)
    {
        if (parent != null && prefab != null)
        {
            GameObject go = NGUITools.AddChild(parent, prefab);
            TMUIModulePanel panel = go.GetComponent<TMUIModulePanel>();
            if (panel)
            {
                var m_LeftLab = GetLabel("Left", go);
                var m_RightLab = GetLabel("Right", go);
                var m_ItemBg = GetGameObject(ItemBg, go);

                m_LeftLab.text = left + ":";
                m_RightLab.text = right;
                m_ItemBg.SetActive(showBg);
            }
        }
    }

    private void RefreshTotalJiaCheng()
    {
    }


    /// <summary>
    /// Adds one row per basic stat. The name comes from GetPropName, so keys other than the four
    /// stats it knows get an empty label.
    /// </summary>
    private void SpawnBasicPropertyItems(Dictionary<string, int> totalDir, GameObject m_PropertyTotalGrid, GameObject m_PropertyItem, ref int tagIndex)
    {
        if (totalDir != null && totalDir.Count > 0)
        {
            Dictionary<string, int>.Enumerator e = totalDir.GetEnumerator();
            while (e.MoveNext())
            {
                string key = GetPropName(e.Current.Key);
                string value = e.Current.Value.ToString();
                // tagIndex is passed by ref and post-incremented, so rows 0, 2, 4… get a
                // background. The stripe pattern continues across successive Spawn* calls on the
                // same grid.
                SpawnPropertyItem(key, value, tagIndex++ % 2 == 0, m_PropertyTotalGrid, m_PropertyItem);
            }
        }
    }

    /// <summary>
    /// Adds one row per skill bonus, labelled with the skill's name and the level count in the
    /// localized format.
    /// </summary>
    private void SpawnSkillPropertyItems(Dictionary<int, int> totalDir, GameObject m_PropertyTotalGrid, GameObject m_PropertyItem, ref int tagIndex)
    {
        if (totalDir != null && totalDir.Count > 0)
        {
            Dictionary<int, int>.Enumerator e = totalDir.GetEnumerator();
            while (e.MoveNext())
            {
                MagicInfoVO skillVo = ConfigVO<MagicInfoVO>.Instance.GetData(e.Current.Key);
                // Skills without a MagicInfoVO row are skipped before tagIndex is incremented, so
                // the stripes stay alternating.
                if (skillVo == null)
                {
                    continue;
                }

                string key = skillVo.Name;
                string value = string.Format(Localization.Get("STR_JI403"), e.Current.Value);
                SpawnPropertyItem(key, value, tagIndex++ % 2 == 0, m_PropertyTotalGrid, m_PropertyItem);
            }
        }
    }

    private void SpawnPropertyItems(Dictionary<int, float> totalDir, GameObject m_PropertyTotalGrid, GameObject m_PropertyItem, ref int tagIndex)
    {
        if (totalDir != null && totalDir.Count > 0)
        {
            Dictionary<int, float>.Enumerator e = totalDir.GetEnumerator();
            while (e.MoveNext())
            {
                // These eight RoleTipID keys are filtered out of this list and never become rows.
                if (e.Current.Key == (int) TMProperty.RoleTipID.Strength ||
                    e.Current.Key == (int) TMProperty.RoleTipID.Intelligence ||
                    e.Current.Key == (int) TMProperty.RoleTipID.Dexterity ||
                    e.Current.Key == (int) TMProperty.RoleTipID.Constitution ||
                    e.Current.Key == (int) TMProperty.RoleTipID.VskillParam ||
                    e.Current.Key == (int) TMProperty.RoleTipID.Qianshu ||
                    e.Current.Key == (int) TMProperty.RoleTipID.ASOSAttackDamage ||
                    e.Current.Key == (int) TMProperty.RoleTipID.ANYSATTACKAdded)
                {
                    continue;
                }

                RoleTipVO roleTipVo = ConfigVO<RoleTipVO>.Instance.GetData(e.Current.Key);
                if (roleTipVo == null)
                {
                    continue;
                }

                string key = roleTipVo.Name;
                string value = string.Empty;
                // RoleTipVO type 1 values are shown as a truncated integer, e.g. "+12". Other
                // types are multiplied by 100 and passed to Global.CalcuateFloat with 2, so a
                // stored 0.05 is shown as a percentage of 5.
                if (roleTipVo.Type == 1)
                {
                    value = string.Format("+{0}", (int) e.Current.Value);
                }
                else
                {
                    value = string.Format("+{0}%",
                        Global.CalcuateFloat(e.Current.Value*100, 2));
                }

                SpawnPropertyItem(key, value, tagIndex++ % 2 == 0, m_PropertyTotalGrid, m_PropertyItem);
            }
        }
    }

    /// <summary>
    /// Rebuilds the right-hand list with one GuruTreeItem per group row. Each item gets a left grid
    /// for the tree's own bonus and a right grid for bonuses from invested nodes.
    /// </summary>
    private void RefreshTreeJiaCheng()
    {
        var m_RightGuruTreeGrid = GetGrid("RightGuruTreeGrid", m_GuruExtenJiaCheng.gameObject);
        if (m_RightGuruTreeGrid)
        {
            m_RightGuruTreeGrid.Clear();
        }
        else
        {
            // Without the grid there is nothing to rebuild, so the method logs and stops.
            MUDebug.Log("m_RightGuruTreeGrid is null");
            return;
        }

        GameObject m_ProtyItem = GetGameObject("PropertyItem", m_GuruExtenJiaCheng.gameObject);
        GameObject m_GuruItem = GetGameObject("GuruTreeItem", m_GuruExtenJiaCheng.gameObject);

        // Depth layering: the right tree panel sits 10 above m_DuiHuanPanel, and each item's inner
        // panels sit at that depth plus WindowDepth. For a DuiHuan depth of 20 and WindowDepth
        // 100, that gives 30 and 130. If the right panel is missing, the inner panels just use
        // WindowDepth.
        int depth = WindowDepth;
        GameObject rightTreePanel = GetGameObject("RightGuruTreePanel", m_GuruExtenJiaCheng.gameObject);
        if (rightTreePanel)
        {
            UIPanel tmpPanel = rightTreePanel.GetComponent<UIPanel>();
            if (tmpPanel)
            {
                tmpPanel.depth = m_DuiHuanPanel.GetComponent<UIPanel>().depth + 10;
                depth = tmpPanel.depth + WindowDepth;
            }
        }

        int tagIndex = 0;
        ListView<TianFuGroupPropertyVO> groupList = ConfigVO<TianFuGroupPropertyVO>.Instance.GetDataList();
        for (int index = 0; index < groupList.Count; index++)
        {
            TianFuGroupPropertyVO vo = groupList[index];
            if (vo == null)
            {
                continue;
            }

            GameObject goods = NGUITools.AddChild(m_RightGuruTreeGrid.gameObject, m_GuruItem);
            if (goods)
            {
                var m_Icon = GetSprite("Icon", goods);
                var m_Title = GetLabel("Title", goods);
                var m_PointLab = GetLabel("PointLab", goods);
                var m_JiFangGrid = GetGrid("shu_PropertyGrid", goods);
                var m_jieNengGrid = GetGrid("jineng_PropertyGrid", goods);
                var m_bgSp = GetSprite("bgSp", goods);
                var m_shuPanel = GetGameObject("shu_PropertyPanel", goods);
                var m_jienengPanel = GetGameObject("jineng_PropertyPanel", goods);
                var m_fen = GetGameObject("fen", goods);
                var m_shuNull = GetGameObject("shu_null", goods);
                var m_jienengNull = GetGameObject("jineng_null", goods);
                if (m_fen != null)
                {
                    // The separator is hidden only on the last row.
                    m_fen.SetActive(index != groupList.Count - 1);
                }

                if (m_shuPanel)
                {
                    UIPanel tmpPanel = m_shuPanel.GetComponent<UIPanel>();
                    if (tmpPanel)
                    {
                        tmpPanel.depth = depth;
                    }
                }

                if (m_jienengPanel)
                {
                    UIPanel tmpPanel = m_jienengPanel.GetComponent<UIPanel>();
                    if (tmpPanel)
                    {
                        tmpPanel.depth = depth;
                    }
                }

                m_bgSp.spriteName = GetBgSpNameByType(vo.TianFuType);
                m_Icon.spriteName = string.Format("DaShiTianFu_Btn{0}", vo.TianFuType);
                m_Title.text = vo.TreeName;

                int point = 0;
                bool hasPoint = false;
                // TalentPointDir has an entry for a tree only once some node in it had a positive
                // point count, so a found entry means the tree has been invested in.
                if (TalentPointDir.TryGetValue(vo.TianFuType, out point))
                {
                    hasPoint = true;
                }
                else
                {
                    hasPoint = false;
                }

                m_PointLab.text = string.Format("{0}", point);
                // The two placeholders are shown for trees with no points.
                if (m_shuNull != null)
                {
                    m_shuNull.SetActive(!hasPoint);
                    m_jienengNull.SetActive(!hasPoint);
                }

                // The left grid lists the row's property values from GetPropertyDirINT_FLOAT, and
                // only for trees with points. Stripe numbering starts fresh for each grid.
                tagIndex = 0;
                if (hasPoint)
                {
                    Dictionary<int, float> addDir = vo.GetPropertyDirINT_FLOAT();
                    if (addDir != null && addDir.Count > 0)
                    {
                        SpawnPropertyItems(addDir, m_JiFangGrid.gameObject, m_ProtyItem, ref tagIndex);
                    }
                }

                // The right grid gets attribute, then skill, then basic rows from the dictionaries
                // LoadExtenProperty just filled, all sharing one tagIndex for the stripes.
                tagIndex = 0;
                if (propertyDir != null && propertyDir.Count > 0 && propertyDir.ContainsKey(vo.TianFuType))
                {
                    SpawnPropertyItems(propertyDir[vo.TianFuType], m_jieNengGrid.gameObject, m_ProtyItem, ref tagIndex);
                }

                if (skillAddDir != null && skillAddDir.Count > 0 && skillAddDir.ContainsKey(vo.TianFuType))
                {
                    SpawnSkillPropertyItems(skillAddDir[vo.TianFuType], m_jieNengGrid.gameObject, m_ProtyItem,
                        ref tagIndex);
                }

                if (basicPropertyDir != null && basicPropertyDir.Count > 0 &&
                    basicPropertyDir.ContainsKey(vo.TianFuType))
                {
                    SpawnBasicPropertyItems(basicPropertyDir[vo.TianFuType], m_jieNengGrid.gameObject, m_ProtyItem,
                        ref tagIndex);
                }
            }
        }

        // Repositions once after all items are added.
        m_RightGuruTreeGrid.Reposition();
    }

    /// <summary>
    /// Maps tree types 1, 2 and 3 to their highlight sprites. Any other type gets an empty sprite
    /// name.
    /// </summary>
    private string GetBgSpNameByType(int type)
    {
        string spriteName = string.Empty;
        switch (type)
        {
            case 1:
                spriteName = @"TianFuLight-Red";
                break;
            case 2:
                spriteName = @"TianFuLight-Blue";
                break;
            case 3:
                spriteName = @"TianFuLight-Green";
                break;
        }

        return spriteName;
    }

    private void RefreshGuruExtenJiaCheng()
    {
        // Must run before RefreshTreeJiaCheng, which only reads the dictionaries this fills.
        LoadExtenProperty();
        RefreshTreeJiaCheng();
    }


    #region 加载天赋树加成

    /// <summary>
    /// Recomputes every bonus dictionary from getInfoData and config. Without data it returns early
    /// and leaves the previous contents in place.
    /// </summary>
    private void LoadExtenProperty()
    {
        if (getInfoData == null)
        {
            return;
        }

        // All six dictionaries are cleared so repeated opens do not add to old sums.
        propertyDir.Clear();
        skillAddDir.Clear();
        basicPropertyDir.Clear();
        totalDir.Clear();
        totalSkillDir.Clear();
        totalBasicDir.Clear();

        ListView<TianFuGroupPropertyVO> groupVoList = ConfigVO<TianFuGroupPropertyVO>.Instance.GetDataList();
        if (groupVoList != null && groupVoList.Count > 0)
        {
            // Seeds an empty dictionary for every tree type in config, so later lookups by tree
            // type find an entry even for trees without points.
            for (int index = 0; index < groupVoList.Count; index++)
            {
                if (!propertyDir.ContainsKey(groupVoList[index].TianFuType))
                {
                    propertyDir.Add(groupVoList[index].TianFuType, new Dictionary<int, float>());
                }

                if (!skillAddDir.ContainsKey(groupVoList[index].TianFuType))
                {
                    skillAddDir.Add(groupVoList[index].TianFuType, new Dictionary<int, int>());
                }

                if (!basicPropertyDir.ContainsKey(groupVoList[index].TianFuType))
                {
                    basicPropertyDir.Add(groupVoList[index].TianFuType, new Dictionary<string, int>());
                }
            }
        }

        // Tree-level bonuses: each tree's Property string has the form "field,value|field,value",
        // and each value is multiplied by the points in that tree. With "A,0.5|B,2" and 4 points,
        // field A's RoleTip id gets 2 and B's gets 8, in both the tree's dictionary and totalDir.
        if (TalentPointDir != null && TalentPointDir.Count > 0)
        {
            Dictionary<int, int>.Enumerator e = TalentPointDir.GetEnumerator();
            while (e.MoveNext())
            {
                Dictionary<int, float> tmpDir = null;
                // Only trees seeded from config are handled here; point sums for a tree type
                // missing from the config list are ignored.
                if (propertyDir.TryGetValue(e.Current.Key, out tmpDir))
                {
                    if (tmpDir == null)
                    {
                        tmpDir = new Dictionary<int, float>();
                    }

                    TianFuGroupPropertyVO vo = TianFuGroupPropertyVO.GetGroupPropertyByType(e.Current.Key);
                    if (vo == null)
                    {
                        continue;
                    }

                    string property = vo.Property;
                    if (!string.IsNullOrEmpty(property))
                    {
                        string[] info = property.Split('|');
                        if (info != null && info.Length > 0)
                        {
                            for (int index = 0; index < info.Length; index++)
                            {
                                string[] tmp = info[index].Split(',');
                                // Pieces without exactly one comma, or whose field name has no
                                // RoleTipVO, are skipped.
                                if (tmp != null && tmp.Length == 2)
                                {
                                    RoleTipVO tipVo = RoleTipVO.GetVoByZiDuan(tmp[0]);
                                    if (tipVo == null)
                                    {
                                        continue;
                                    }

                                    if (!tmpDir.ContainsKey(tipVo.ID))
                                    {
                                        tmpDir.Add(tipVo.ID, (float.Parse(tmp[1])*e.Current.Value));
                                    }
                                    else
                                    {
                                        tmpDir[tipVo.ID] = tmpDir[tipVo.ID] + float.Parse(tmp[1])*e.Current.Value;
                                    }

                                    if (!totalDir.ContainsKey(tipVo.ID))
                                    {
                                        totalDir.Add(tipVo.ID,
                                            (float.Parse(tmp[1])*e.Current.Value));
                                    }
                                    else
                                    {
                                        totalDir[tipVo.ID] = totalDir[tipVo.ID] +
                                                             (float.Parse(tmp[1])*e.Current.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Node-level bonuses: for each node with a positive point count, the node's properties at
        // that level are routed by EffectType. Type 1 goes to basicDir by stat name, type 2 to
        // tmpDir by RoleTip id, and type 3 to tmpskillDir by skill id parsed from the key.
        if (getInfoData != null && getInfoData.DetailInfo != null && getInfoData.DetailInfo.Count > 0)
        {
            for (int index = 0; index < getInfoData.DetailInfo.Count; index++)
            {
                GuruTalent_TalentSkillInfo skillInfo = getInfoData.DetailInfo[index];
                if (skillInfo == null)
                {
                    continue;
                }

                if (skillInfo.nPoint <= 0)
                {
                    continue;
                }

                TianFuPropertyVO vo = TianFuPropertyVO.GetTianFuProper(skillInfo.nTalentSkillID);

                Dictionary<int, float> tmpDir = null;
                Dictionary<int, int> tmpskillDir = null;
                Dictionary<string, int> basicDir = null;
                // Each of the three blocks makes sure the tree's dictionary exists, adding one
                // when the node's tree type was not seeded from config.
                if (propertyDir.TryGetValue(vo.TianFuType, out tmpDir))
                {
                    if (tmpDir == null)
                    {
                        tmpDir = new Dictionary<int, float>();
                    }
                }
                else
                {
                    if (tmpDir == null)
                    {
                        tmpDir = new Dictionary<int, float>();
                    }

                    propertyDir.Add(vo.TianFuType, tmpDir);
                }

                if (skillAddDir.TryGetValue(vo.TianFuType, out tmpskillDir))
                {
                    if (tmpskillDir == null)
                    {
                        tmpskillDir = new Dictionary<int, int>();
                    }
                }
                else
                {
                    if (tmpskillDir == null)
                    {
                        tmpskillDir = new Dictionary<int, int>();
                    }

                    skillAddDir.Add(vo.TianFuType, tmpskillDir);
                }

                if (basicPropertyDir.TryGetValue(vo.TianFuType, out basicDir))
                {
                    if (basicDir == null)
                    {
                        basicDir = new Dictionary<string, int>();
                    }
                }
                else
                {
                    if (basicDir == null)
                    {
                        basicDir = new Dictionary<string, int>();
                    }

                    basicPropertyDir.Add(vo.TianFuType, basicDir);
                }

                // GetPropertyDirByLevel returns the property values for the node at its current
                // point count.
                Dictionary<string, float> tmpPropertyDir = vo.GetPropertyDirByLevel(skillInfo.nPoint);

                if (tmpPropertyDir != null && tmpPropertyDir.Count > 0)
                {
                    Dictionary<string, float>.Enumerator it = tmpPropertyDir.GetEnumerator();
                    while (it.MoveNext())
                    {
                        if (vo.EffectType == 1) //基础
                        {
                            if (basicDir.ContainsKey(it.Current.Key))
                            {
                                // The running sum is truncated to int after each addition: 3 + 2.7
                                // is stored as 5.
                                basicDir[it.Current.Key] = (int) (basicDir[it.Current.Key] + it.Current.Value);
                            }
                            else
                            {
                                basicDir.Add(it.Current.Key, (int) it.Current.Value);
                            }

                            if (!totalBasicDir.ContainsKey(it.Current.Key))
                            {
                                totalBasicDir.Add(it.Current.Key, (int) it.Current.Value);
                            }
                            else
                            {
                                totalBasicDir[it.Current.Key] = (int) (totalBasicDir[it.Current.Key] + it.Current.Value);
                            }
                        }
                        else if (vo.EffectType == 2) //属性
                        {
                            KeyValuePair<string, float> pair = it.Current;
                            // Attribute bonuses need a RoleTipVO for the field name; unknown names
                            // are skipped.
                            RoleTipVO tipVo = RoleTipVO.GetVoByZiDuan(pair.Key);
                            if (tipVo == null)
                            {
                                continue;
                            }

                            if (tmpDir.ContainsKey(tipVo.ID))
                            {
                                tmpDir[tipVo.ID] = tmpDir[tipVo.ID] + it.Current.Value;
                            }
                            else
                            {
                                tmpDir.Add(tipVo.ID, it.Current.Value);
                            }

                            if (!totalDir.ContainsKey(tipVo.ID))
                            {
                                totalDir.Add(tipVo.ID, it.Current.Value);
                            }
                            else
                            {
                                totalDir[tipVo.ID] = totalDir[tipVo.ID] + it.Current.Value;
                            }
                        }
                        else if (vo.EffectType == 3) //技能增加
                        {
                            // For EffectType 3 the property key must be a numeric skill id,
                            // because it is parsed with int.Parse.
                            if (tmpskillDir.ContainsKey(int.Parse(it.Current.Key)))
                            {
                                tmpskillDir[int.Parse(it.Current.Key)] = tmpskillDir[int.Parse(it.Current.Key)] +
                                                                         (int) it.Current.Value;
                            }
                            else
                            {
                                tmpskillDir.Add(int.Parse(it.Current.Key), (int) it.Current.Value);
                            }

                            if (!totalSkillDir.ContainsKey(int.Parse(it.Current.Key)))
                            {
                                totalSkillDir.Add(int.Parse(it.Current.Key), (int) it.Current.Value);
                            }
                            else
                            {
                                totalSkillDir[int.Parse(it.Current.Key)] =
                                    (int) (totalSkillDir[int.Parse(it.Current.Key)] + it.Current.Value);
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region 天赋树重置界面

    private void OpenGuruClearPoint()
    {
        // Built once. The setup below also binds the ZuanShi toggle and the clear button, and
        // creates the reset item's icon.
        if (m_GuruClearPoint == null)
        {
            TMUIModulePanel ui = U3DUtils.NEW<TMUIModulePanel>("GuruTalentUI/GuruClearPoint", true);
            if (ui != null)
            {
                m_GuruClearPoint = ui;
                m_GuruClearPoint.transform.SetParent(m_DuiHuanPanel.transform);
                m_GuruClearPoint.transform.localPosition = new Vector3(-335, 220, 0);
                m_GuruClearPoint.transform.localScale = Vector3.one;
                GameObject closeBtn = GetGameObject(CloseBtn, m_GuruClearPoint.gameObject);
                UIToggle m_IsUseZuanShi = GetToggle("IsUseZuanShi", m_GuruClearPoint.gameObject);
                // The toggle starts from the static IsZuanShiClear and writes every change back to
                // it.
                m_IsUseZuanShi.value = IsZuanShiClear;
                EventDelegate.Add(m_IsUseZuanShi.onChange, new EventDelegate.Callback(() =>
                {
                    IsZuanShiClear = m_IsUseZuanShi.value;
                }));
                if (closeBtn != null)
                {
                    UIEventListener.Get(closeBtn).onClick = delegate(GameObject s)
                    {
                        if (m_GuruClearPoint)
                        {
                            m_GuruClearPoint.gameObject.SetActive(false);
                        }
                    };
                }

                TMButton m_ClearBtn = GetTMButton("ClearBtn", m_GuruClearPoint.gameObject);
                // Clear button rules: no data means nothing happens; no used points shows a hint.
                // Owning at least one reset item sends the request with argument 0. Otherwise,
                // ZuanShi mode must be on and UserMoney must cover needZuanShi, and the request
                // with argument 1 is sent only after the confirm box.
                m_ClearBtn.MouseLeftButtonUp = delegate(GameObject s)
                {
                    if (getInfoData == null)
                    {
                        return;
                    }

                    if (getInfoData.nUsedPoint <= 0)
                    {
                        Super.HintMainText(Localization.Get("STR_MEIYOUKEXIDIANSHU404"), 0,
                            MainHintLogic.HintIconType.Goods, -1);
                        return;
                    }
                    // clearPointGoodId is the second number of the "TianFuClear" parameter. It
                    // stays -1 if the parameter was missing or malformed.
                    int goodCount = GoodsManager.GetTotalGoodsCountByID(clearPointGoodId);
                    if (goodCount >= 1)
                    {
                        GameInstance.Game.RequestCMD_CTOS_GURUTALENT_CLEARALLTALENTPOINTS(0);
                    }
                    else
                    {
                        if (!IsZuanShiClear)
                        {
                            Super.HintMainText(Localization.Get("STR_XIDIANQUANBUZUWU405"), 0,
                                MainHintLogic.HintIconType.Goods, -1);
                            // The item id is cast straight to a GuideType value to open the guide
                            // for obtaining that item.
                            Super.ShowGuideWindow((BaodianUILogic.GuideType) clearPointGoodId, null, string.Empty,
                                string.Empty);
                            return;
                        }

                        // Re-reads the cost from the system parameter if it has not been loaded
                        // yet.
                        if (needZuanShi <= 0)
                        {
                            string pramStr = ConfigSystemParam.GetSystemParamByName("TianFuClear");
                            if (!string.IsNullOrEmpty(pramStr))
                            {
                                string[] numAndItemId = pramStr.Split(',');
                                if (numAndItemId != null && numAndItemId.Length == 2)
                                {
                                    needZuanShi = int.Parse(numAndItemId[0]);
                                }
                            }
                        }

                        // Checks the role's UserMoney against needZuanShi before confirming.
                        if (GameEngine.Logic.Global.Data.roleData.UserMoney < needZuanShi)
                        {
                            Super.HintMainText(Localization.Get("STR_ZUANSHIBUZUWUFA406"), 0,
                                MainHintLogic.HintIconType.Goods, -1);
                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                            return;
                        }

                        // The request is sent only from the confirm callback; cancelling the
                        // message box sends nothing.
                        TMUITool.MessageBox(string.Format(Localization.Get("STR_EWAIXIAOHAOZUANSHI407"),
                            needZuanShi), delegate (GameObject s1)
                            {
                                GameInstance.Game.RequestCMD_CTOS_GURUTALENT_CLEARALLTALENTPOINTS(1);
                            });
                    }
                };

                UILabel m_ZuanShiLab = GetLabel("ZuanShiLab", m_GuruClearPoint.gameObject);
                GameObject m_ItemParent = GetGameObject("IconParent", m_GuruClearPoint.gameObject);
                UILabel m_ClearPointLab = GetLabel("ClearPointLab", m_GuruClearPoint.gameObject);
                // Parses "cost,itemId". For "50,123", the cost label shows 50, needZuanShi becomes
                // 50 and clearPointGoodId becomes 123. With any other shape, the labels, icon and
                // item id are left unset.
                string pramStr1 = ConfigSystemParam.GetSystemParamByName("TianFuClear");
                if (!string.IsNullOrEmpty(pramStr1))
                {
                    string[] numAndItemId = pramStr1.Split(',');
                    if (numAndItemId != null && numAndItemId.Length == 2)
                    {
                        m_ZuanShiLab.text = numAndItemId[0];
                        needZuanShi = int.Parse(numAndItemId[0]);
                        // The icon is created once, under IconParent, and RefreshGuruClearPoint
                        // later finds it there again. Clicking it opens the item tip.
                        GoodsIcon icon = GetGoodsIcon(null);
                        clearPointGoodId = int.Parse(numAndItemId[1]);
                        icon.GoodsId = clearPointGoodId;
                        icon.SetPartent(m_ItemParent.transform);
                        icon.transform.localPosition = Vector3.zero;
                        icon.transform.localScale = Vector3.one;
                        icon.OnMouseButtonUp = delegate(GameObject s)
                        {
                            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true);
                        };
                        icon.NeedGoodsCount = 1;
                        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(clearPointGoodId);
                        if (vo != null)
                        {
                            m_ClearPointLab.text = string.Format(Localization.Get("STR_MEIYOUZIDONGXIAOHAO408"),
                                GoodsManager.GetGoodsQualityColor(vo.GoodsQuality), vo.Title);
                        }
                    }
                }
            }
        }

        if (m_GuruClearPoint != null)
        {
            m_GuruClearPoint.gameObject.SetActive(true);
            ShowBlur(m_GuruClearPoint.gameObject);
            RefreshGuruClearPoint();
        }
    }

    private void RefreshGuruClearPoint()
    {
        // Skipped entirely while no reset item id has been parsed.
        if (clearPointGoodId > 0)
        {
            UILabel m_GoodNumLab = GetLabel("GoodNum", m_GuruClearPoint.gameObject);
            int haveGood = GoodsManager.GetTotalGoodsCountByID(clearPointGoodId);
            // The owned-count label turns red with fewer than one item and white otherwise.
            if (haveGood < 1)
            {
                m_GoodNumLab.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.BadColor);
            }
            else
            {
                m_GoodNumLab.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.ItemColorWhite);
            }

            UILabel m_FenPeiNumLab = GetLabel("FenPeiNum", m_GuruClearPoint.gameObject);
            GameObject m_ItemParent = GetGameObject("IconParent", m_GuruClearPoint.gameObject);
            GoodsIcon icon = m_ItemParent.GetComponentInChildren<GoodsIcon>();
            if (icon)
            {
                icon.NeedGoodsCount = 1;
            }

            if (getInfoData != null)
            {
                // FenPeiNum shows the used point count, coloured red when it is zero or less.
                if (getInfoData.nUsedPoint <= 0)
                {
                    m_FenPeiNumLab.text = string.Format("[f94f4f]{0}[-]", getInfoData.nUsedPoint);
                }
                else
                {
                    m_FenPeiNumLab.text = getInfoData.nUsedPoint.ToString();
                }
            }
        }
    }

    #endregion

    #region 天赋树关于界面

    /// <summary>
    /// Takes a group row ID, which RefreshStaticUI stores as the name of each tree's title image
    /// and parses back on click.
    /// </summary>
    private void OpenGuruAboutUI(int tianfuTreeId)
    {
        if (m_GuruAboutUI == null)
        {
            TMUIModulePanel ui = U3DUtils.NEW<TMUIModulePanel>("GuruTalentUI/GuruAboutUI", true);
            if (ui != null)
            {
                m_GuruAboutUI = ui;
                m_GuruAboutUI.transform.SetParent(m_DuiHuanPanel.transform);
                m_GuruAboutUI.transform.localPosition = new Vector3(172, -35, 0);
                m_GuruAboutUI.transform.localScale = Vector3.one;

                // The property and description panels are drawn 10 depth units above
                // m_DuiHuanPanel so they sit over the tree.
                GameObject m_Proptyp = GetGameObject("ProptyPanel", m_GuruAboutUI.gameObject);
                if (m_Proptyp)
                {
                    UIPanel tmpPanel = m_Proptyp.GetComponent<UIPanel>();
                    if (tmpPanel)
                    {
                        UIPanel proPanel = m_DuiHuanPanel.GetComponent<UIPanel>();
                        if (proPanel)
                        {
                            tmpPanel.depth = proPanel.depth + 10;
                        }
                    }
                }

                GameObject m_SkillDesPanel = GetGameObject("SkillDesPanel", m_GuruAboutUI.gameObject);
                if (m_SkillDesPanel)
                {
                    UIPanel tmpPanel = m_SkillDesPanel.GetComponent<UIPanel>();
                    if (tmpPanel)
                    {
                        UIPanel proPanel = m_DuiHuanPanel.GetComponent<UIPanel>();
                        if (proPanel)
                        {
                            tmpPanel.depth = proPanel.depth + 10;
                        }
                    }
                }

                GameObject closeBtn = GetGameObject(CloseBtn, m_GuruAboutUI.gameObject);
                if (closeBtn != null)
                {
                    UIEventListener.Get(closeBtn).onClick = delegate(GameObject s)
                    {
                        if (m_GuruAboutUI)
                        {
                            m_GuruAboutUI.gameObject.SetActive(false);
                        }

                        // Closing also resets curTreeId to -1.
                        curTreeId = -1;
                    };
                }
            }
        }

        if (m_GuruAboutUI != null)
        {
            m_GuruAboutUI.gameObject.SetActive(true);
            ShowBlur(m_GuruAboutUI.gameObject);
            // Every open redraws the panel for the requested tree.
            RefreshGuruAboutUI(tianfuTreeId);
        }
    }

    private void RefreshGuruAboutUI(int tianfuTreeId)
    {
        UISprite m_ItemIcon = GetSprite("Icon", m_GuruAboutUI.gameObject);
        UILabel m_SkillNameLab = GetLabel("SkillName", m_GuruAboutUI.gameObject);
        UIGrid m_ProptyGrid = GetGrid("ProptyGrid", m_GuruAboutUI.gameObject);
        UIGrid m_SkillDescGrid = GetGrid("SkillDesGrid", m_GuruAboutUI.gameObject);
        GameObject m_ProptryItem = GetGameObject("ProptryItem", m_GuruAboutUI.gameObject);
        GameObject m_DesItem = GetGameObject("DesItem", m_GuruAboutUI.gameObject);

        GameObject m_ActiveState = GetGameObject("ActiveState", m_GuruAboutUI.gameObject);
        UILabel m_Active = GetLabel("ActiveText", m_GuruAboutUI.gameObject);
        UILabel m_PointNumLab = GetLabel("point", m_GuruAboutUI.gameObject);

        // The grids are cleared before the config lookup, so an unknown id leaves the panel empty
        // rather than showing the previous tree.
        m_ProptyGrid.Clear();
        m_SkillDescGrid.Clear();

        TianFuGroupPropertyVO vo = ConfigVO<TianFuGroupPropertyVO>.Instance.GetData(tianfuTreeId);
        if (vo == null)
        {
            return;
        }

        m_ItemIcon.spriteName = string.Format("DaShiTianFu_Btn{0}", vo.TianFuType);
        m_ItemIcon.MakePixelPerfect();
        m_SkillNameLab.text = string.Format("{0}", vo.TreeName);
        // Shows the tree's invested points, or 0 when the tree has no entry.
        m_PointNumLab.text = string.Format("{0}",
            (!TalentPointDir.ContainsKey(vo.TianFuType) ? 0 : TalentPointDir[vo.TianFuType]));

        int point = 0;
        // The ActiveState marker is shown unless the tree has more than zero points.
        if (TalentPointDir.TryGetValue(vo.TianFuType, out point))
        {
            if (point > 0)
            {
                m_ActiveState.SetActive(false);
            }
            else
            {
                m_ActiveState.SetActive(true);
            }
        }
        else
        {
            m_ActiveState.SetActive(true);
        }

        Dictionary<string, float> property = vo.PropertyDir;
        if (property != null && property.Count > 0)
        {
            string[] key = new string[property.Count];
            // First pass over the keys adds one description line per known attribute field; fields
            // without a RoleTipVO get no line.
            property.Keys.CopyTo(key, 0);
            if (key != null && key.Length > 0)
            {
                for (int index = 0; index < key.Length; index++)
                {
                    RoleTipVO roleVo = RoleTipVO.GetVoByZiDuan(key[index]);
                    if (roleVo == null)
                    {
                        continue;
                    }

                    GameObject go = NGUITools.AddChild(m_SkillDescGrid.gameObject, m_DesItem);
                    if (go != null)
                    {
                        UILabel des = go.GetComponent<UILabel>();
                        if (des)
                        {
                            des.text = string.Format("[8dacc8]{0}:[-]{1}", roleVo.Name, roleVo.NameDdes);
                        }
                    }
                }
            }

            // Second pass adds name/value rows. Type 1 values are truncated integers. Others are
            // passed to CalcuateFloat with 2 and suffixed with "%" without the ×100 that
            // SpawnPropertyItems applies.
            Dictionary<string, float>.Enumerator it = property.GetEnumerator();
            while (it.MoveNext())
            {
                var current = it.Current;
                RoleTipVO tipVo = RoleTipVO.GetVoByZiDuan(current.Key);
                if (tipVo == null)
                {
                    continue;
                }

                GameObject go = NGUITools.AddChild(m_ProptyGrid.gameObject, m_ProptryItem);
                if (go)
                {
                    TMUIModulePanel panel = go.GetComponent<TMUIModulePanel>();
                    if (panel)
                    {
                        UILabel propertyNameLab = GetLabel("LeftName", go);
                        UILabel propertryNumLab = GetLabel("RightValue", go);
                        propertyNameLab.text = tipVo.Name;
                        string propertyValue = string.Empty;
                        if (tipVo.Type == 1)
                        {
                            propertyValue = string.Empty + (int) it.Current.Value;
                        }
                        else
                        {
                            propertyValue = string.Format("{0}%",
                                Global.CalcuateFloat(it.Current.Value, 2));
                        }

                        propertryNumLab.text = propertyValue;
                    }
                }
            }

            // Both grids are repositioned only when the tree has properties.
            m_ProptyGrid.Reposition();
            m_SkillDescGrid.Reposition();
        }
    }


    #endregion

    #region 天赋树详情界面

    private void OpenGuruDetalUI(int skillId)
    {
        // Recorded before anything else so RefreshInfo can redraw the same node after a server
        // reply. The close handler resets it to -1.
        curSkillId = skillId;
        if (m_GuruDetalUI == null)
        {
            TMUIModulePanel ui = U3DUtils.NEW<TMUIModulePanel>("GuruTalentUI/GuruDetalUI", true);
            if (ui != null)
            {
                m_GuruDetalUI = ui;
                m_GuruDetalUI.transform.SetParent(m_DuiHuanPanel.transform);
                m_GuruDetalUI.transform.localPosition = new Vector3(172, 30, 0);
                m_GuruDetalUI.transform.localScale = Vector3.one;

                int depth = WindowDepth;
                GameObject m_Proptyp = GetGameObject("ProptyPanel", m_GuruDetalUI.gameObject);
                if (m_Proptyp)
                {
                    UIPanel tmpPanel = m_Proptyp.GetComponent<UIPanel>();
                    if (tmpPanel)
                    {
                        UIPanel proPanel = m_DuiHuanPanel.GetComponent<UIPanel>();
                        if (proPanel)
                        {
                            // The property panel sits 10 above m_DuiHuanPanel, like the other
                            // sub-panels' inner panels.
                            tmpPanel.depth = proPanel.depth + 10;
                        }
                    }
                }

                GameObject closeBtn = GetGameObject(CloseBtn, m_GuruDetalUI.gameObject);
                if (closeBtn != null)
                {
                    UIEventListener.Get(closeBtn).onClick = delegate(GameObject s)
                    {
                        if (m_GuruDetalUI)
                        {
                            m_GuruDetalUI.gameObject.SetActive(false);
                        }

                        curSkillId = -1;
                    };
                }
            }
        }

        if (m_GuruDetalUI != null)
        {
            m_GuruDetalUI.gameObject.SetActive(true);
            ShowBlur(m_GuruDetalUI.gameObject);
            // Each open redraws the panel for the given node.
            RefreshGuruDetalUI(skillId);
        }
    }

    /// <summary>
    /// Compares a node's next-level property values with its current ones and adds one row per
    /// property to the detail grid, with the arrow shown when the difference is nonzero. needClear
    /// false lets rows be appended to an existing list.
    /// </summary>
    private void RefreshGuruActiveInfo(TianFuPropertyVO propertyVo, Dictionary<string, float> curPropertyDir, Dictionary<string, float> nextPropertyDir,bool needClear =true)
    {
        if (m_GuruDetalUI == null)
        {
            return;
        }

        UIGrid m_ProptyGrid = GetGrid("ProptyGrid", m_GuruDetalUI.gameObject);
        GameObject m_ProptryItem = GetGameObject("ProptryItem", m_GuruDetalUI.gameObject);
        if (needClear)
        {
            m_ProptyGrid.Clear();
        }

        if (nextPropertyDir != null && nextPropertyDir.Count > 0)
        {
            int tmpPropertyNum = 0;
            string tmpSkillNum = string.Empty;
            int jiantouNum = 0;
            Dictionary<string, float>.Enumerator it = nextPropertyDir.GetEnumerator();
            while (it.MoveNext())
            {
                tmpPropertyNum = 0;
                tmpSkillNum = string.Empty;
                jiantouNum = 0;
                // Basic stats: the difference is truncated to int. Current 10 and next 15 give "5"
                // with the arrow; a key missing from the current values counts the whole next
                // value.
                if (propertyVo.EffectType == 1)
                {
                    if (curPropertyDir != null)
                    {
                        if (curPropertyDir.ContainsKey(it.Current.Key))
                        {
                            var current = it.Current;
                            tmpPropertyNum = (int) (current.Value - curPropertyDir[it.Current.Key]);
                        }
                        else
                        {
                            var current = it.Current;
                            tmpPropertyNum = (int) current.Value;
                        }
                    }
                    else
                    {
                        var current = it.Current;
                        tmpPropertyNum = (int) current.Value;
                    }

                    if (tmpPropertyNum > 0)
                    {
                        tmpSkillNum = string.Format("{0}", tmpPropertyNum);
                    }
                    else
                    {
                        tmpSkillNum = string.Empty + tmpPropertyNum;
                    }

                    if (tmpPropertyNum > 0)
                    {
                        jiantouNum = 1;
                    }
                    else if (tmpPropertyNum < 0)
                    {
                        jiantouNum = -1;
                    }

                    SpawnSkillPropertyItem(GetPropName(it.Current.Key),
                        curPropertyDir != null && curPropertyDir.ContainsKey(it.Current.Key)
                            ? curPropertyDir[it.Current.Key].ToString()
                            : "0", tmpSkillNum, jiantouNum, m_ProptyGrid.gameObject, m_ProptryItem);
                }
                else if (propertyVo.EffectType == 2)
                {
                    var current = it.Current;
                    RoleTipVO vo = RoleTipVO.GetVoByZiDuan(current.Key);
                    if (vo == null)
                    {
                        continue;
                    }

                    float nextValue = 0;
                    float curValue = 0;
                    if (curPropertyDir != null)
                    {
                        if (curPropertyDir.ContainsKey(it.Current.Key))
                        {
                            var nextProperty = it.Current;
                            nextValue = nextProperty.Value - curPropertyDir[it.Current.Key];
                            curValue = curPropertyDir[it.Current.Key];
                        }
                        else
                        {
                            var nextProperty = it.Current;
                            nextValue = nextProperty.Value;
                        }
                    }
                    else
                    {
                        var nextProperty = it.Current;
                        nextValue = nextProperty.Value;
                    }

                    if (nextValue > 0)
                    {
                        jiantouNum = 1;
                    }
                    else if (nextValue < 0)
                    {
                        jiantouNum = -1;
                    }

                    // For type 1 the difference is printed as is. For other types the current
                    // value goes through CalcuateFloat unscaled, while the difference is
                    // multiplied by 100 first.
                    string curValueStr = string.Empty;
                    if (vo.Type == 1)
                    {
                        curValueStr = ((int) curValue).ToString();
                        tmpSkillNum = string.Format("{0}", nextValue);
                    }
                    else
                    {
                        curValueStr = string.Format("{0}%", Global.CalcuateFloat(curValue, 2));
                        tmpSkillNum = string.Format("{0}%", Global.CalcuateFloat(nextValue*100, 2));
                    }

                    SpawnSkillPropertyItem(vo.Name, curValueStr, tmpSkillNum, jiantouNum, m_ProptyGrid.gameObject,
                        m_ProptryItem);
                }
                else if (propertyVo.EffectType == 3)
                {
                    // Skill properties: the key must parse as an int skill id with a MagicInfoVO
                    // row. The current value is shown with the localized level suffix.
                    MagicInfoVO skillVo = ConfigVO<MagicInfoVO>.Instance.GetData(int.Parse(it.Current.Key));
                    if (skillVo == null)
                    {
                        continue;
                    }

                    float curValue = 0;
                    if (curPropertyDir != null)
                    {
                        if (curPropertyDir.ContainsKey(it.Current.Key))
                        {
                            var current = it.Current;
                            tmpPropertyNum = (int) (current.Value - curPropertyDir[it.Current.Key]);
                            curValue = curPropertyDir[it.Current.Key];
                        }
                        else
                        {
                            tmpPropertyNum = (int) it.Current.Value;
                        }
                    }
                    else
                    {
                        tmpPropertyNum = (int) it.Current.Value;
                    }

                    if (tmpPropertyNum > 0)
                    {
                        tmpSkillNum = string.Format("{0}", tmpPropertyNum);
                    }
                    else
                    {
                        tmpSkillNum = string.Empty + tmpPropertyNum;
                    }

                    if (tmpPropertyNum > 0)
                    {
                        jiantouNum = 1;
                    }
                    else if (tmpPropertyNum < 0)
                    {
                        jiantouNum = -1;
                    }

                    SpawnSkillPropertyItem(string.Format("{0}", skillVo.Name),
                        string.Empty + (int) curValue + Localization.Get("STR_JI477"),
                        tmpSkillNum, jiantouNum, m_ProptyGrid.gameObject, m_ProptryItem);
                }
            }
        }
    }

    /// <summary>
    /// Builds the format arguments for a node description in the dictionary's enumeration order, so
    /// {0}, {1}… in the description text follow that order. Type 1 and unknown fields become
    /// truncated ints; others become value × 100. For instance, 12.7 and a percent field 0.05 give
    /// 12 and 5.
    /// </summary>
    private string GetDesByDir(Dictionary<string, float> propertyDir, string description)
    {
        string result = string.Empty;
        if (propertyDir != null && propertyDir.Count > 0)
        {
            object[] numArray = new object[propertyDir.Count];

            Dictionary<string, float>.Enumerator it = propertyDir.GetEnumerator();
            int index = 0;
            while (it.MoveNext())
            {
                var current = it.Current;
                RoleTipVO vo = RoleTipVO.GetVoByZiDuan(current.Key);
                if (vo == null)
                {
                    numArray[index] = (int) it.Current.Value;
                }
                else if (vo.Type == 1)
                {
                    numArray[index] = (int) it.Current.Value;
                }
                else
                {
                    numArray[index] = (it.Current.Value*100);
                }

                index++;
            }

            // string.Format throws a FormatException if the description references more
            // placeholders than the dictionary has entries. An empty or null dictionary returns an
            // empty string.
            result = string.Format(description, numArray);
        }

        return result;
    }

    /// <summary>
    /// Redraws the node detail panel in one of three layouts: level maxed, requirements not met, or
    /// open for adding points. Each layout sets its own background height and label positions.
    /// </summary>
    private void RefreshGuruDetalUI(int skillId)
    {
        ShowNetImage m_ItemIcon = GetNetImage("Icon", m_GuruDetalUI.gameObject);
        UILabel m_SkillNameLab = GetLabel("SkillName", m_GuruDetalUI.gameObject);
        GameObject m_notMaxLevel = GetGameObject("NotMaxLevel", m_GuruDetalUI.gameObject);
        GameObject m_notActive = GetGameObject("NotActive", m_GuruDetalUI.gameObject);
        UIGrid m_ProptyGrid = GetGrid("ProptyGrid", m_GuruDetalUI.gameObject);
        GameObject m_ProptryItem = GetGameObject("ProptryItem", m_GuruDetalUI.gameObject);
        GameObject m_Up = GetGameObject("up", m_GuruDetalUI.gameObject);
        GameObject m_Down = GetGameObject("down", m_GuruDetalUI.gameObject);
        UILabel m_currentNum = GetLabel("currentNum", m_GuruDetalUI.gameObject);
        UILabel m_nextNum = GetLabel("nextNum", m_GuruDetalUI.gameObject);
        UISprite m_detalBg = GetSprite("bg", m_GuruDetalUI.gameObject);
        UILabel m_LblCurrentContent = GetLabel("LblCurrentContent", m_GuruDetalUI.gameObject);
        UILabel m_LblNextContent = GetLabel("LblNextContent", m_GuruDetalUI.gameObject);

        // The property grid is cleared first and stays empty in every layout below.
        m_ProptyGrid.Clear();

        TianFuPropertyVO propertyVo = TianFuPropertyVO.GetTianFuProper(skillId);
        if (propertyVo == null)
        {
            return;
        }

        // Default height; each branch below resizes it (488 maxed, 614 locked, 647 at zero points,
        // 679 with points).
        m_detalBg.SetDimensions(400, 647);
        // The node's current level is its point count from getInfoData.DetailInfo, or 0 when
        // absent.
        int point = GetHasUsedPointById(skillId);
        m_ItemIcon.URL = string.Format("{0}/{1}.png", NetImagePre, propertyVo.Icon);
        m_SkillNameLab.text = string.Format("{0}", propertyVo.Name);
        Dictionary<string, float> tmpPropertyDir = propertyVo.GetPropertyDirByLevel(point);

        string desc = GetDesByDir(tmpPropertyDir, propertyVo.Description);

        // Maxed layout: only the current description is shown, with the level count in green, e.g.
        // (5/5).
        if (point >= propertyVo.LevelMax)
        {
            m_detalBg.SetDimensions(400, 488);
            m_notMaxLevel.SetActive(false);
            m_notActive.SetActive(false);
            m_Down.SetActive(false);
            m_currentNum.text = string.Format("[7ae47a]({0}/{1})[-]", point, propertyVo.LevelMax);
            m_LblCurrentContent.text = desc;
        }
        else
        {
            // Locked layout: level 0 in red and a preview of level 1. A numbered list of unmet or
            // met requirements is built in the shared StringBuilderTool, which is cleared before
            // use and again after reading.
            if (!GuruPointActive(propertyVo.ID))
            {
                m_detalBg.SetDimensions(400, 614);
                m_notMaxLevel.transform.localPosition = new Vector3(-156, -149, 0);
                m_Down.transform.localPosition = new Vector3(5, -93, 0);
                m_Down.SetActive(true);
                m_LblCurrentContent.text = Localization.Get("STR_WEIJIHUO409");
                m_currentNum.text = string.Format("[f94f4f]({0}/{1})[-]", 0, propertyVo.LevelMax);
                m_nextNum.text = string.Format("({0}/{1})", 1, propertyVo.LevelMax);
                Dictionary<string, float> nextPropertyDir = propertyVo.GetPropertyDirByLevel(0 + 1);
                m_LblNextContent.text = GetDesByDir(nextPropertyDir, propertyVo.Description);

                m_notMaxLevel.SetActive(false);
                m_notActive.SetActive(true);
                UILabel m_NeedActiveLab = GetLabel("NeedActiveLab", m_GuruDetalUI.gameObject);
                StringBuilderTool strPattern = StringBuilderTool.Instance;
                strPattern.Clear();
                // The prerequisite-node line uses format 410 when DetailInfo shows the
                // prerequisite at or above NeedTianFuLevel, and format 411 otherwise or without
                // data.
                if (propertyVo.NeedTianFuLevel > 0)
                {
                    TianFuPropertyVO tianFuVo = TianFuPropertyVO.GetTianFuProper(propertyVo.NeedTianFu);
                    string skillName = string.Empty;
                    if (tianFuVo != null)
                    {
                        skillName = tianFuVo.Name;
                    }

                    if (getInfoData != null && getInfoData.DetailInfo != null)
                    {
                        GuruTalent_TalentSkillInfo info =
                            getInfoData.DetailInfo.Find(
                                (GuruTalent_TalentSkillInfo x) => { return x.nTalentSkillID == propertyVo.NeedTianFu; });
                        if (info != null && info.nPoint >= propertyVo.NeedTianFuLevel)
                        {
                            strPattern.AppendFormat(Localization.Get("STR_DADAO410"), skillName,
                                propertyVo.NeedTianFuLevel.ToString());
                        }
                        else
                        {
                            strPattern.AppendFormat(Localization.Get("STR_DADAO411"), skillName,
                                propertyVo.NeedTianFuLevel.ToString());
                        }
                    }
                    else
                    {
                        strPattern.AppendFormat(Localization.Get("STR_DADAO411"), skillName,
                            propertyVo.NeedTianFuLevel.ToString());
                    }
                }

                // The prerequisite line carries no number, so the counter starts at 1 only if it
                // exists. Later lines pre-increment: with a prerequisite, the point line is
                // numbered 2; without one, it is numbered 1.
                int activeDescTagCount = 0;
                if (!string.IsNullOrEmpty(strPattern.ParseString()))
                {
                    activeDescTagCount = 1;
                }

                // The tree-points line uses format 412 when the tree's sum reaches NeedInputPoint
                // and 413 otherwise.
                if (propertyVo.NeedInputPoint > 0)
                {
                    int usedPoint = 0;
                    if (TalentPointDir.TryGetValue(propertyVo.TianFuType, out usedPoint))
                    {
                        if (usedPoint >= propertyVo.NeedInputPoint)
                        {
                            strPattern.AppendFormat(Localization.Get("STR_SUOSHUTIANFUSHUFEN412"),
                                (++activeDescTagCount).ToString(), propertyVo.NeedInputPoint.ToString());
                        }
                        else
                        {
                            strPattern.AppendFormat(Localization.Get("STR_SUOSHUTIANFUSHUFEN413"),
                                (++activeDescTagCount).ToString(), propertyVo.NeedInputPoint.ToString());
                        }
                    }
                    else
                    {
                        strPattern.AppendFormat(Localization.Get("STR_SUOSHUTIANFUSHUFEN413"),
                            (++activeDescTagCount).ToString(), propertyVo.NeedInputPoint.ToString());
                    }
                }

                // When another tree is still being filled, this adds a line naming that tree and
                // its total required points. The indexer is safe because SetCurTree only picks
                // tree types present in TalentPointDir.
                if (curTreeType >= 0 && curTreeType != propertyVo.TianFuType)
                {
                    TianFuGroupPropertyVO groupVo = TianFuGroupPropertyVO.GetGroupPropertyByType(curTreeType);
                    int totalPoint = TianFuPropertyVO.GetTotalPoint(curTreeType);
                    int leftPoint = totalPoint - TalentPointDir[curTreeType];
                    if (groupVo != null)
                    {
                        if (leftPoint > 0)
                        {
                            strPattern.AppendFormat(Localization.Get("STR_XUYAOFENPEIDIANDA415"),
                                (++activeDescTagCount).ToString(), groupVo.TreeName, totalPoint.ToString());
                        }
                    }
                }

                string remainActiveDesc = strPattern.ParseString();
                strPattern.Clear();
                // Drops one trailing newline so the label ends on its last requirement.
                if (remainActiveDesc.LastIndexOf('\n') == remainActiveDesc.Length - 1)
                {
                    remainActiveDesc = remainActiveDesc.Remove(remainActiveDesc.Length - 1);
                }

                m_NeedActiveLab.text = remainActiveDesc;
            }
            else
            {
                // Open layout. At zero points the current level is red and the current description
                // is replaced by the not-activated text; with points, the description at the
                // current level is shown.
                if (point <= 0)
                {
                    m_currentNum.text = string.Format("[f94f4f]({0}/{1})[-]", point, propertyVo.LevelMax);
                    m_detalBg.SetDimensions(400, 647);
                    m_Down.transform.localPosition = new Vector3(5, -91, 0);
                    m_notMaxLevel.transform.localPosition = new Vector3(-156, -147, 0);
                    m_LblCurrentContent.text = Localization.Get("STR_WEIJIHUO409");
                }
                else
                {
                    m_currentNum.text = string.Format("({0}/{1})", point, propertyVo.LevelMax);
                    m_detalBg.SetDimensions(400, 679);
                    m_Down.transform.localPosition = new Vector3(5, -145, 0);
                    m_notMaxLevel.transform.localPosition = new Vector3(-156, -185, 0);
                    m_LblCurrentContent.text = desc;
                }

                m_Down.SetActive(true);
                int nextPoint = point + 1;

                // The next-level count turns green once it reaches LevelMax.
                if (nextPoint >= propertyVo.LevelMax)
                {
                    m_nextNum.text = string.Format("[7ae47a]({0}/{1})[-]", (point + 1), propertyVo.LevelMax);
                }
                else
                {
                    m_nextNum.text = string.Format("({0}/{1})", (point + 1), propertyVo.LevelMax);
                }

                Dictionary<string, float> nextPropertyDir = propertyVo.GetPropertyDirByLevel(point + 1);
                m_LblNextContent.text = GetDesByDir(nextPropertyDir, propertyVo.Description);

                m_notMaxLevel.SetActive(true);
                m_notActive.SetActive(false);


                UILabel m_labelBuyNum = GetLabel("labelBuyNum", m_GuruDetalUI.gameObject);
                // The add count restarts at 1 on every redraw.
                m_labelBuyNum.text = "1";

                // m_AddBtn is bound to the control named "SubNumBtn" and decrements the count;
                // m_SubBtn is bound to "AddNumBtn" and increments it.
                TMButton m_AddBtn = GetTMButton("SubNumBtn", m_GuruDetalUI.gameObject);
                TMButton m_SubBtn = GetTMButton("AddNumBtn", m_GuruDetalUI.gameObject);
                UILabel m_pointNumLab = GetLabel("PointNum", m_GuruDetalUI.gameObject);
                TMButton m_ConfirmBtn = GetTMButton("ConfirmBtn", m_GuruDetalUI.gameObject);

                if (getInfoData != null)
                {
                    int leftPoint = getInfoData.nTotalPoint - getInfoData.nUsedPoint;
                    // Free points are nTotalPoint minus nUsedPoint, shown white when positive and
                    // red otherwise.
                    m_pointNumLab.text = string.Format("{0}{1}[-]", leftPoint > 0 ? "[ffffff]" : "[f94f4f]", leftPoint);
                }

                m_ConfirmBtn.MouseLeftButtonUp = delegate(GameObject s)
                {
                    // The count is read back from the label text, which only these handlers write.
                    int addCount = int.Parse(m_labelBuyNum.text);
                    if (addCount < 1)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANKEFENPEITIAN173"), 0,
                            MainHintLogic.HintIconType.Goods, -1);
                        return;
                    }

                    // Sends the node id and count, then hides the panel at once.
                    // HandleTALENTSKILLADDPOINTRET also hides it if it is still active.
                    GameInstance.Game.RequestCMD_CTOS_GURUTALENT_TALENTSKILLADDPOINT(skillId, addCount);
                    if (m_GuruDetalUI != null && m_GuruDetalUI.gameObject.activeSelf)
                    {
                        m_GuruDetalUI.gameObject.SetActive(false);
                    }
                };

                m_AddBtn.MouseLeftButtonUp = delegate(GameObject s)
                {
                    int addCount = int.Parse(m_labelBuyNum.text);
                    // The count never goes below 1. From a label of 3 with the node at level 2,
                    // the label becomes 2 and the preview shows level 4.
                    if (addCount <= 1)
                    {
                        m_labelBuyNum.text = "1";
                        Super.HintMainText(Localization.Get("STR_FENPEIDETIANFUDIAN416"), 0,
                            MainHintLogic.HintIconType.Goods, -1);
                        return;
                    }

                    m_labelBuyNum.text = (addCount - 1).ToString();

                    if (point + addCount - 1 >= propertyVo.LevelMax)
                    {
                        m_nextNum.text = string.Format("[7ae47a]({0}/{1})[-]", (point + addCount - 1), propertyVo.LevelMax);
                    }
                    else
                    {
                        m_nextNum.text = string.Format("({0}/{1})", (point + addCount - 1), propertyVo.LevelMax);
                    }

                    // The preview description is recomputed for the new target level.
                    Dictionary<string, float> tmpPropertyDir1 = propertyVo.GetPropertyDirByLevel(point + addCount - 1);
                    m_LblNextContent.text = GetDesByDir(tmpPropertyDir1, propertyVo.Description);
                };

                m_SubBtn.MouseLeftButtonUp = delegate(GameObject s)
                {
                    int addCount = int.Parse(m_labelBuyNum.text);
                    if (getInfoData != null)
                    {
                        // Stops at the number of free points: with 3 free points, a count of 3
                        // cannot be raised.
                        if (addCount >= (getInfoData.nTotalPoint - getInfoData.nUsedPoint))
                        {
                            Super.HintMainText(Localization.Get("STR_WUGENGDUOKEFENPEI417"), 0,
                                MainHintLogic.HintIconType.Goods, -1);
                            return;
                        }

                        if (TalentPointDir != null && TalentPointDir.ContainsKey(skillId))
                        {
                            if (addCount >= propertyVo.LevelMax - TalentPointDir[skillId])
                            {
                                Super.HintMainText(Localization.Get("STR_DANGQIANFENPEIDADAO418"), 0,
                                    MainHintLogic.HintIconType.Goods, -1);
                                return;
                            }
                        }
                        else
                        {
                            // Also stops when the count would pass LevelMax. At level 2 of 5, the
                            // count can rise to 3, which previews level 5.
                            if (addCount >= propertyVo.LevelMax - GetHasUsedPointById(skillId))
                            {
                                Super.HintMainText(Localization.Get("STR_DANGQIANFENPEIDADAO418"), 0,
                                    MainHintLogic.HintIconType.Goods, -1);
                                return;
                            }
                        }

                        // Raises the count by one and updates the target-level label and preview
                        // the same way as the decrement handler.
                        m_labelBuyNum.text = (addCount + 1).ToString();
                        if (point + addCount + 1 >= propertyVo.LevelMax)
                        {
                            m_nextNum.text = string.Format("[7ae47a]({0}/{1})[-]", (point + addCount + 1), propertyVo.LevelMax);
                        }
                        else
                        {
                            m_nextNum.text = string.Format("({0}/{1})", (point + addCount + 1), propertyVo.LevelMax);
                        }

                        Dictionary<string, float> tmpPropertyDir1 = propertyVo.GetPropertyDirByLevel(point + addCount + 1);
                        m_LblNextContent.text = GetDesByDir(tmpPropertyDir1, propertyVo.Description);
                    }
                };
            }
        }

        return;
    }

    #region 职业-带加点天赋树加点

    /// <summary>
    /// A node counts as active when three rules pass. Its tree has at least NeedInputPoint points;
    /// its prerequisite node has at least NeedTianFuLevel points; and if a different tree is still
    /// unfinished, this node's tree already has points. Unknown node ids are inactive.
    /// </summary>
    private bool GuruPointActive(int skillId)
    {
        TianFuPropertyVO propertyVo = TianFuPropertyVO.GetTianFuProper(skillId);
        if (propertyVo == null)
        {
            return false;
        }

        if (propertyVo.NeedInputPoint > 0)
        {
            if (TalentPointDir == null || TalentPointDir.Count <= 0)
            {
                return false;
            }

            if (!TalentPointDir.ContainsKey(propertyVo.TianFuType))
            {
                return false;
            }

            // With NeedInputPoint 5 and 4 points in the tree, the node stays locked.
            if (propertyVo.NeedInputPoint > TalentPointDir[propertyVo.TianFuType])
            {
                return false;
            }
        }

        if (propertyVo.NeedTianFuLevel > 0)
        {
            if (getInfoData == null || getInfoData.DetailInfo == null || getInfoData.DetailInfo.Count <= 0)
            {
                return false;
            }

            // The prerequisite's level is looked up by id in DetailInfo. Having no entry counts as
            // not met.
            GuruTalent_TalentSkillInfo tianFuInfo =
                getInfoData.DetailInfo.Find(
                    (GuruTalent_TalentSkillInfo x) => { return x.nTalentSkillID == propertyVo.NeedTianFu; });
            if (tianFuInfo == null)
            {
                return false;
            }

            if (tianFuInfo.nPoint < propertyVo.NeedTianFuLevel)
            {
                return false;
            }
        }

        // Example: tree 1 holds 10 of its 30 points, so curTreeType is 1. A node in tree 2, which
        // has no points, stays locked until tree 1 is full.
        if (curTreeType >= 0 && curTreeType != propertyVo.TianFuType)
        {
            TianFuGroupPropertyVO groupVo = TianFuGroupPropertyVO.GetGroupPropertyByType(curTreeType);
            int totalPoint = TianFuPropertyVO.GetTotalPoint(curTreeType);
            int leftPoint = totalPoint - TalentPointDir[curTreeType];
            if (groupVo != null)
            {
                if (leftPoint > 0)
                {
                    if (!TalentPointDir.ContainsKey(propertyVo.TianFuType) ||
                        TalentPointDir[propertyVo.TianFuType] <= 0)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    #endregion

    /// <summary>
    /// Only the four basic stat names have localized labels; anything else maps to an empty string.
    /// </summary>
    private string GetPropName(string str)
    {
        switch (str)
        {
            case "Strength":
                return Localization.Get("STR_JIADIAN_LILIANG");
            case "Intelligence":
                return Localization.Get("STR_JIADIAN_ZHILI");
            case "Dexterity":
                return Localization.Get("STR_JIADIAN_MINJIE");
            case "Constitution":
                return Localization.Get("STR_JIADIAN_TILI");
        }

        return string.Empty;
    }

    /// <summary>
    /// Fills one detail row with a name (colon appended), the current value and the change. The
    /// arrow object is shown for any nonzero showJianTou, so increases and decreases look the same.
    /// </summary>
    private void SpawnSkillPropertyItem(string left, string value, string right, int showJianTou = 0,GameObject parent = null, GameObject prefab = null)
    {
        if (parent != null && prefab != null)
        {
            GameObject go = NGUITools.AddChild(parent, prefab);
            TMUIModulePanel panel = go.GetComponent<TMUIModulePanel>();
            if (panel)
            {
                UILabel leftName = GetLabel("LeftName", go);
                UILabel leftValue = GetLabel("LeftValue", go);
                UILabel rightValue = GetLabel("RightValue", go);
                GameObject jianTou = GetGameObject("ChangeSP", go);
                leftName.text = string.Format("{0}:", left);
                leftValue.text = value;
                rightValue.text = right;
                jianTou.SetActive(showJianTou != 0);
            }
        }
    }

    #endregion

    #endregion

    #region 云服务器数据返回处理

    /// <summary>
    /// 获取某项技能已经加了的点数
    /// </summary>
    /// <param name="skillId">技能ID</param>
    /// <returns></returns>
    private int GetHasUsedPointById(int skillId)
    {
        // Linear scan of DetailInfo returning the first entry with a matching id. With no data or
        // no entry, the result is 0.
        if (getInfoData == null || getInfoData.DetailInfo == null || getInfoData.DetailInfo.Count <= 0)
        {
            return 0;
        }

        for (int index = 0; index < getInfoData.DetailInfo.Count; index++)
        {
            if (getInfoData.DetailInfo[index].nTalentSkillID == skillId)
            {
                return getInfoData.DetailInfo[index].nPoint;
            }
        }

        return 0;
    }

    private IEnumerator DelayRefresh()
    {
        yield return new WaitForSeconds(2.2f);
        RefreshInfo();
    }

    public void HandleCLEARALLTALENTPOINTSRET(SSTOC_GuruTalent_ClearAllTalentPointsRet data)
    {
        // A reset reply carries the full talent info, so it replaces getInfoData, redraws
        // everything and hides the reset panel.
        getInfoData = data.GuruTalentInfo;
        RefreshInfo();
        if (m_GuruClearPoint != null && m_GuruClearPoint.gameObject.activeSelf)
        {
            m_GuruClearPoint.gameObject.SetActive(false);
        }
    }

    public void HandleGURUTALENT_TALENTSKILLADDPOINTRET(SSTOC_GuruTalent_InputExpRet data, bool isPlayEffect)
    {
        // The experience reply updates only nTotalPoint and nExpInGuruTalentSys. DetailInfo and
        // nUsedPoint keep their old values, and the reply is ignored before any data has arrived.
        if (getInfoData != null && data != null)
        {
            getInfoData.nTotalPoint = data.nTotalPoint;
            getInfoData.nExpInGuruTalentSys = data.nExpInGuruTalentSys;
            // Free points are shown clamped at 0, green when some remain and red otherwise;
            // RefreshBasicInfo applies the same rule.
            m_LeftPointLab.text = string.Concat(Mathf.Max(0, getInfoData.nTotalPoint - getInfoData.nUsedPoint), string.Empty);
            if (getInfoData.nTotalPoint > getInfoData.nUsedPoint)
            {
                m_LeftPointLab.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.ItemColorGreen);
            }
            else
            {
                m_LeftPointLab.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.BadColor);
            }

            RefreshGuruDuiHuan();
            if (isPlayEffect && m_GuruDuiHuan != null)
            {
                GameObject fx = GetGameObject("JinDuTiaoeffect", m_GuruDuiHuan.gameObject);
                if (fx)
                {
                    // Switching the effect off and on again restarts it even when it was already
                    // active.
                    fx.SetActive(false);
                    fx.SetActive(true);
                }
            }
        }
    }

    public void HandleGURUTALENT_GETINFO(SSTOC_GuruTalent_GetInfoRet data)
    {
        // Full info reply: replaces the data and redraws the window and every active sub-panel.
        getInfoData = data;
        RefreshInfo();
    }

    public void HandleTALENTSKILLADDPOINTRET(SSTOC_GuruTalent_TalentSkillAddPointRet data)
    {
        // The add-point reply carries the full info. After the redraw, the add-point effect moves
        // onto the node that received points.
        getInfoData = data.GuruTalentInfo;
        RefreshInfo();
        GameObject propertyItem = null;
        if (TalentPropertyItemDir.TryGetValue(data.nSkillID, out propertyItem) && propertyItem != null)
        {
            ShowNetImage m_Icon = GetNetImage(TalentSkillImgFg, propertyItem);
            // The effect is switched off, reparented onto the node's icon and reset to the origin,
            // then switched on so it plays again. If the icon is missing, it keeps its previous
            // parent but still resets its position.
            m_AddPointEffect.SetActive(false);
            if (m_Icon != null)
            {
                m_AddPointEffect.transform.SetParent(m_Icon.transform);
            }
            m_AddPointEffect.transform.localPosition = Vector3.zero;
            m_AddPointEffect.transform.localScale = Vector3.one;
            m_AddPointEffect.SetActive(true);
        }

        if (m_GuruDetalUI != null && m_GuruDetalUI.gameObject.activeSelf)
        {
            m_GuruDetalUI.gameObject.SetActive(false);
        }
    }

    #endregion

    #region 数据处理

    /// <summary>
    /// 初始化天赋树
    /// </summary>
    /// <returns></returns>
    private IEnumerator RefreshStaticUI()
    {
        // RefreshBasicInfo runs first because the loop below reads TalentPointDir and curTreeType,
        // which it computes.
        RefreshBasicInfo();
        // The tree grid and both lookup dictionaries are cleared so the rebuild starts empty.
        m_TalentItemGrid.Clear();
        TalentPropertyItemDir.Clear();
        TalentTreeDir.Clear();
        ListView<TianFuGroupPropertyVO> groupList = ConfigVO<TianFuGroupPropertyVO>.Instance.GetDataList();
        if (groupList != null && groupList.Count > 0)
        {
            for (int index = 0; index < groupList.Count; index++)
            {
                TianFuGroupPropertyVO vo = groupList[index];
                if (vo == null)
                {
                    continue;
                }

                GameObject item = NGUITools.AddChild(m_TalentItemGrid.gameObject, m_TalentItem);

                if (item == null)
                {
                    continue;
                }

                item.SetActive(true);
                // Repositioned after each added tree, so columns are laid out while the coroutine
                // is still yielding.
                m_TalentItemGrid.Reposition();
                UISprite m_image = GetSprite(TitleImg, item);
                UILabel m_titleLab = GetLabel(ItemTitle, item);
                UIGrid m_ItemGrid = GetGrid(ItemGrid, item);
                ShowNetImage m_itembg = GetNetImage(ItemBg, item);
                UILabel m_ItemContent = GetLabel(ItemContent, item);
                // The title image is renamed to the group row ID. Its click handler parses the
                // name back, and RefreshTreeHasPoint finds the sprite by this name.
                m_image.name = vo.ID.ToString();
                m_image.spriteName = string.Format("DaShiTianFu_Btn{0}", vo.TianFuType);
                m_titleLab.text = vo.TreeName;
                m_titleLab.applyGradient = true;
                // For tree types from the Red value up to the array length, the tree's effect is
                // moved under its background image and hidden until SetEffect decides its state.
                if (effectArray.Length >= vo.TianFuType && vo.TianFuType >= (int) TMProperty.GuruTalentType.Red)
                {
                    GameObject effectTmp = effectArray[vo.TianFuType - 1];
                    if (effectTmp != null)
                    {
                        effectTmp.transform.SetParent(m_itembg.transform);
                        effectTmp.SetActive(false);
                    }
                }

                // While some tree is being filled, trees without points are greyed with their
                // background hidden. When no tree is in progress, all trees look normal.
                if (curTreeType >= 0)
                {
                    int point = 0;
                    if (TalentPointDir.TryGetValue(vo.TianFuType, out point))
                    {
                        if (point > 0)
                        {
                            m_image.GrayScale = false;
                            m_itembg.gameObject.SetActive(true);
                        }
                        else
                        {
                            m_image.GrayScale = true;
                            m_itembg.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        m_image.GrayScale = true;
                        m_itembg.gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_image.GrayScale = false;
                    m_itembg.gameObject.SetActive(true);
                }

                // Sets the title gradient per tree colour; the content text is white in all three
                // cases.
                switch (vo.TianFuType)
                {
                    case (int) TMProperty.GuruTalentType.Red:
                        m_titleLab.gradientBottom = TMUITool.HexToColorEx((uint) TMUITool.MainColor.Red1);
                        m_titleLab.gradientTop = TMUITool.HexToColorEx((uint) TMUITool.MainColor.Red);
                        if (m_ItemContent)
                        {
                            m_ItemContent.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.ItemColorWhite);
                        }

                        break;
                    case (int) TMProperty.GuruTalentType.Blue:
                        m_titleLab.gradientBottom = TMUITool.HexToColorEx((uint) TMUITool.MainColor.Blue1);
                        m_titleLab.gradientTop = TMUITool.HexToColorEx((uint) TMUITool.MainColor.Blue);
                        if (m_ItemContent)
                        {
                            m_ItemContent.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.ItemColorWhite);
                        }

                        break;
                    case (int) TMProperty.GuruTalentType.Green:
                        m_titleLab.gradientBottom = TMUITool.HexToColorEx((uint) TMUITool.MainColor.Green1);
                        m_titleLab.gradientTop = TMUITool.HexToColorEx((uint) TMUITool.MainColor.Blue);
                        if (m_ItemContent)
                        {
                            m_ItemContent.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.ItemColorWhite);
                        }

                        break;
                }

                // Three cases for the content text and effect: the tree has points; another tree
                // is in progress; or no tree has points yet, which shows a prompt text.
                int tianValue = 0;
                if (TalentPointDir.TryGetValue((int) vo.TianFuType, out tianValue))
                {
                    if (tianValue > 0 && m_ItemContent)
                    {
                        m_ItemContent.text = string.Format(Localization.Get("STR_TOURUTIANFUDIAN419"),
                            (TalentPointDir[(int) vo.TianFuType]));
                    }

                    // The effect is fully shown for a tree without points, and shows only its
                    // highlight while the tree is partly filled (above 0 and below GetMaxPoint).
                    SetEffect((int) vo.TianFuType, tianValue <= 0, true, tianValue > 0 && tianValue < TianFuPropertyVO.GetMaxPoint((int)vo.TianFuType));
                }
                else if (curTreeType >= 0)
                {
                    TianFuGroupPropertyVO groupVo = TianFuGroupPropertyVO.GetGroupPropertyByType(curTreeType);
                    // Points still missing in the tree being filled. For a total of 30 with 12
                    // invested, 18 appears in the text and this tree's effect is hidden.
                    int leftPoint = TianFuPropertyVO.GetTotalPoint(curTreeType) - TalentPointDir[curTreeType];
                    if (groupVo != null)
                    {
                        if (leftPoint > 0)
                        {
                            if (m_ItemContent)
                            {
                                m_ItemContent.text = string.Format(Localization.Get("STR_TOURUDIANHOUKEXUAN420"),
                                    groupVo.TreeName, leftPoint);
                            }

                            SetEffect(vo.TianFuType, false, true);
                        }
                        else
                        {
                            SetEffect(vo.TianFuType, true,true);
                        }
                    }
                }
                else
                {
                    if (m_ItemContent)
                    {
                        m_ItemContent.text = Localization.Get("STR_QINGXUANYILEITIANFU421");
                    }

                    SetEffect(vo.TianFuType, true, true);
                }

                // The background image is chosen by the row's position in the config list.
                m_itembg.URL = BgPath[index];

                UIEventListener.Get(m_image.gameObject).onClick = delegate(GameObject s)
                {
                    if (s == null)
                    {
                        return;
                    }

                    OpenGuruAboutUI(int.Parse(s.name));
                };

                // Fifteen empty slot parents are created only when this tree type has no slot
                // array yet; nodes are then added as children of the slots.
                if (!childItemParentDir.ContainsKey(vo.TianFuType))
                {
                    GameObject[] itemParent = new GameObject[ITEMCOUNT];
                    for (int itemIndex = 0; itemIndex < ITEMCOUNT; itemIndex++)
                    {
                        GameObject obj = new GameObject();
                        m_ItemGrid.AddChild(obj.transform);
                        itemParent[itemIndex] = obj;
                    }

                    childItemParentDir.Add(vo.TianFuType, itemParent);
                }

                // Lists the config nodes for this tree type.
                ListView<TianFuPropertyVO> propList = TianFuPropertyVO.GetTianFuProperListByType(vo.TianFuType,
                    string.Empty);
                if (propList != null && propList.Count > 0)
                {
                    GameObject[] itemParent = null;
                    childItemParentDir.TryGetValue(vo.TianFuType, out itemParent);
                    for (int index1 = 0; index1 < propList.Count; index1++)
                    {
                        TianFuPropertyVO proVo = propList[index1];
                        if (proVo == null)
                        {
                            continue;
                        }

                        if ((index + 1) * (index1 + 1) % 10 == 0)
                        {
                            yield return null;
                        }

                        int[] pos = proVo.pos;
                        // Slot number from the node position: (3,2) gives 3 + 3 = 6, i.e. array
                        // index 5. Numbers outside 1…15, or an empty slot, skip the node.
                        int tag = pos[0] + (pos[1] - 1)*3;
                        if (itemParent == null || itemParent.Length < tag || tag < 1 || itemParent[tag - 1] == null)
                        {
                            continue;
                        }

                        GameObject childTmp = NGUITools.AddChild(itemParent[tag - 1], m_ChildTalentItem);
                        int usePoint = GetHasUsedPointById(proVo.ID);
                        if (childTmp != null)
                        {
                            childTmp.name = proVo.ID.ToString();
                            // Nodes whose TianFuType is -1 are created but hidden.
                            childTmp.SetActive(proVo.TianFuType != -1);
                            // Registered by node id so RefreshGuruSkillPoints can recolour it and
                            // HandleTALENTSKILLADDPOINTRET can find its icon.
                            TalentPropertyItemDir.Add(proVo.ID, childTmp);
                            UILabel m_TalentChildTitle = GetLabel(TalentChildTitle, childTmp);
                            GameObject m_ItemConnectLine = GetGameObject(ItemConnectLine, childTmp);
                            ShowNetImage m_TalentSkillImgFg = GetNetImage(TalentSkillImgFg, childTmp);
                            UISprite m_TalentSkillImgBg = GetSprite(TalentSkillImgBg, childTmp);
                            // Active nodes are shown in colour with a white count; inactive ones
                            // are grey.
                            bool isActive = GuruPointActive(proVo.ID);
                            m_TalentSkillImgBg.GrayScale = !isActive;
                            if (m_TalentChildTitle != null)
                            {
                                m_TalentChildTitle.text = string.Format("{0}/{1}", usePoint, proVo.LevelMax);
                                m_TalentChildTitle.color = !isActive ? Color.gray : Color.white;
                            }

                            if (m_TalentSkillImgFg != null)
                            {
                                if (m_TalentSkillImgFg.Texture)
                                {
                                    m_TalentSkillImgFg.Texture.GrayScale = !isActive;
                                }

                                m_TalentSkillImgFg.URL = string.Format("{0}/{1}.png", NetImagePre, proVo.Icon);
                            }

                            int prePoint = proVo.NeedTianFu;
                            // The connector points from this node toward its prerequisite. It is
                            // hidden when there is no prerequisite (-1) or when GetDirBy2Point
                            // finds no direction.
                            int angle = GetDirBy2Point(proVo.ID, prePoint);
                            m_ItemConnectLine.SetActive(prePoint != -1 && angle >= 0);
                            m_ItemConnectLine.transform.localEulerAngles = new Vector3(0, 0, angle);
                            UISprite m_ItemConnectLineSp = m_ItemConnectLine.GetComponent<UISprite>();
                            if (m_ItemConnectLineSp != null)
                            {
                                if (isActive)
                                {
                                    m_ItemConnectLineSp.spriteName = string.Format("DaShiTianFu_LianJie{0}",
                                        proVo.TianFuType);
                                    // Active nodes at or above LevelMax get a green count.
                                    bool isMax = usePoint >= proVo.LevelMax;
                                    if (isMax && m_TalentChildTitle != null)
                                    {
                                        m_TalentChildTitle.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.Green);
                                    }
                                }
                                else
                                {
                                    m_ItemConnectLineSp.spriteName = "DaShiTianFu_LianJie";
                                }
                            }

                            // The node's name is its id, so the click handler parses it to open
                            // the detail panel.
                            UIEventListener.Get(childTmp).onClick = delegate(GameObject s)
                            {
                                if (s == null)
                                {
                                    return;
                                }

                                int id = int.Parse(s.name);
                                OpenGuruDetalUI(id);
                            };
                        }
                    }
                }

                // Keyed by tree type, and the latest item replaces an existing one, so
                // RefreshTreeHasPoint always reaches the columns just built.
                if (!TalentTreeDir.ContainsKey((int) vo.TianFuType))
                {
                    TalentTreeDir.Add((int) vo.TianFuType, item);
                }
                else
                {
                    TalentTreeDir[(int) vo.TianFuType] = item;
                }
            }
        }
    }

    /// <summary>
    /// 刷新天赋树节点颜色
    /// </summary>
    private void RefreshGuruSkillPoints()
    {
        // Recolours the existing node widgets from the current data without rebuilding the tree,
        // using the same rules as the build step in RefreshStaticUI.
        if (TalentPropertyItemDir != null && TalentPropertyItemDir.Count > 0)
        {
            DictionaryView<int, GameObject>.Enumerator e = TalentPropertyItemDir.GetEnumerator();
            while (e.MoveNext())
            {
                var current = e.Current;
                TianFuPropertyVO proVo = TianFuPropertyVO.GetTianFuProper(current.Key);
                if (proVo == null)
                {
                    continue;
                }

                UILabel m_TalentChildTitle = GetLabel(TalentChildTitle, e.Current.Value);
                ShowNetImage m_TalentSkillImgFg = GetNetImage(TalentSkillImgFg, e.Current.Value);
                UISprite m_TalentSkillImgBg = GetSprite(TalentSkillImgBg, e.Current.Value);
                GameObject m_ItemConnectLine = GetGameObject(ItemConnectLine, e.Current.Value);
                int usePoint = GetHasUsedPointById(proVo.ID);

                bool isActive = GuruPointActive(proVo.ID);
                if (m_TalentSkillImgFg != null)
                {
                    if (m_TalentSkillImgFg.Texture)
                    {
                        m_TalentSkillImgFg.Texture.GrayScale = !isActive;
                    }
                }

                // Unlike the build step, this path does not null-check the label, sprite or
                // connector, so every registered node must have them.
                m_TalentSkillImgBg.GrayScale = !isActive;
                m_TalentChildTitle.color = !isActive ? Color.gray : Color.white;

                UISprite m_ItemConnectLineSp = m_ItemConnectLine.GetComponent<UISprite>();
                if (isActive)
                {
                    m_ItemConnectLineSp.spriteName = string.Format("DaShiTianFu_LianJie{0}", proVo.TianFuType);
                    bool isMax = usePoint >= proVo.LevelMax;
                    if (isMax)
                    {
                        m_TalentChildTitle.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.Green);
                    }
                }
                else
                {
                    m_ItemConnectLineSp.spriteName = "DaShiTianFu_LianJie";
                }

                m_TalentChildTitle.text = string.Format("{0}/{1}", usePoint, proVo.LevelMax);
            }
        }
    }

    /// <summary>
    /// 根据2个技能ID获取这2个技能连接线的角度
    /// </summary>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <returns></returns>
    private int GetDirBy2Point(int point1, int point2)
    {
        // Returns the connector angle from a node toward its prerequisite, or -1 when either node
        // is unknown or the two are not horizontal or vertical neighbours.
        TianFuPropertyVO pro1Vo = TianFuPropertyVO.GetTianFuProper(point1);
        TianFuPropertyVO pro2Vo = TianFuPropertyVO.GetTianFuProper(point2);

        if (pro1Vo == null || pro2Vo == null)
        {
            return -1;
        }

        int dir = -1;
        // Slot numbers use the same pos[0] + (pos[1] - 1) * 3 mapping as the tree layout.
        int skillPos1 = pro1Vo.pos[0] + (pro1Vo.pos[1] - 1)*3;
        int skillPos2 = pro2Vo.pos[0] + (pro2Vo.pos[1] - 1)*3;

        int tmp = skillPos1 - skillPos2;
        // A difference of 1 means the prerequisite is one slot to the left (180); 3 means one row
        // earlier (90); -1 one slot to the right (0); -3 one row later (-90). For a node at (2,2)
        // = 5 with its prerequisite at (2,1) = 2, the angle is 90.
        switch (tmp)
        {
            case 1:
                dir = 180;
                break;
            case 3:
                dir = 90;
                break;
            case -1:
                dir = 0;
                break;
            case -3:
                dir = -90;
                break;
        }

        return dir;
    }

    private void LoadStaticInfo()
    {
        // Starts from the role's cached talent data; server replies replace it later.
        getInfoData = GameEngine.Logic.Global.Data.roleData.guruTalentData;
        // Local positions of the red, blue and green effects, indexed like effectArray.
        effectPos[0] = new Vector3(313, -2, 0);
        effectPos[1] = new Vector3(-64, -2, 0);
        effectPos[2] = new Vector3(-443, -2, 0);
    }

    /// <summary>
    /// 加载玩家加点信息
    /// </summary>
    private void LoadTalentPoint()
    {
        // Rebuilds the per-tree point sums from DetailInfo.
        TalentPointDir.Clear();
        if (getInfoData.DetailInfo != null && getInfoData.DetailInfo.Count > 0)
        {
            for (int i = 0; i < getInfoData.DetailInfo.Count; ++i)
            {
                GuruTalent_TalentSkillInfo proInfo = getInfoData.DetailInfo[i];
                if (proInfo == null)
                {
                    continue;
                }

                // Node config comes from a table named after the role's original occupation, so
                // node ids are looked up per occupation.
                TianFuPropertyVO proVo =
                    ConfigVO<TianFuPropertyVO>.GetInstance(string.Format("TianFuProperty_{0}",
                            (int) GameEngine.Logic.Global.CalcOriginalOccupationID(
                                GameEngine.Logic.Global.Data.roleData.Occupation))).GetData(proInfo.nTalentSkillID);
                if (proVo == null)
                {
                    continue;
                }

                // Adds each node's combat force at its point count; RefreshBasicInfo resets
                // combatForce before calling this.
                combatForce += proVo.GetCombatForce(proInfo.nPoint);
                int tmp = 0;
                // A tree entry is created only for a positive count; later nodes of the same tree
                // are added whatever their count.
                if (TalentPointDir.TryGetValue(proVo.TianFuType, out tmp))
                {
                    TalentPointDir[proVo.TianFuType] = tmp + proInfo.nPoint;
                }
                else
                {
                    if (proInfo.nPoint > 0)
                    {
                        TalentPointDir.Add(proVo.TianFuType, proInfo.nPoint);
                    }
                }
            }
        }
    }



    /// <summary>
    /// 刷新天赋树基础信息
    /// </summary>
    private void RefreshBasicInfo()
    {
        // Order matters: point sums first, then SetCurTree (which needs them), then node
        // recolouring (GuruPointActive needs curTreeType), then tree combat force. Without data
        // nothing changes.
        if (getInfoData == null)
        {
            return;
        }

        // Free points are shown clamped at 0, green when some remain and red otherwise.
        m_LeftPointLab.text = string.Concat(Mathf.Max(0, getInfoData.nTotalPoint - getInfoData.nUsedPoint), string.Empty);
        if (getInfoData.nTotalPoint > getInfoData.nUsedPoint)
        {
            m_LeftPointLab.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.ItemColorGreen);
        }
        else
        {
            m_LeftPointLab.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.BadColor);
        }
        combatForce = 0;
        LoadTalentPoint();
        SetCurTree();
        RefreshGuruSkillPoints();
        ListView<TianFuGroupPropertyVO> groupList = ConfigVO<TianFuGroupPropertyVO>.Instance.GetDataList();
        if (groupList != null && groupList.Count > 0)
        {
            for (int index = 0; index < groupList.Count; index++)
            {
                int typePoints = 0;
                if (TalentPointDir.TryGetValue(groupList[index].TianFuType, out typePoints))
                {
                    // Adds ZhanLi per invested point for each tree: 12 points with a ZhanLi of 50
                    // adds 600.
                    combatForce += typePoints*groupList[index].ZhanLi;
                }
            }
        }

        m_CombatforceLab.text = combatForce.ToString();
    }

    /// <summary>
    /// 刷新信息
    /// </summary>
    private void RefreshInfo()
    {
        // Nothing is redrawn until data exists.
        if (getInfoData == null)
        {
            return;
        }

        // Basic info must run first, since RefreshTreeHasPoint and the sub-panels read
        // TalentPointDir and curTreeType.
        RefreshBasicInfo();
        RefreshTreeHasPoint();

        // Each sub-panel is redrawn only while it is active; hidden ones are redrawn when next
        // opened.
        if (m_GuruDuiHuan != null && m_GuruDuiHuan.gameObject.activeSelf)
        {
            RefreshGuruDuiHuan();
        }

        if (m_GuruExtenJiaCheng != null && m_GuruExtenJiaCheng.gameObject.activeSelf)
        {
            RefreshGuruExtenJiaCheng();
        }

        if (m_GuruClearPoint != null && m_GuruClearPoint.gameObject.activeSelf)
        {
            RefreshGuruClearPoint();
        }

        if (m_GuruDetalUI != null && m_GuruDetalUI.gameObject.activeSelf)
        {
            RefreshGuruDetalUI(curSkillId);
        }
    }

    /// <summary>
    /// Updates the columns built by RefreshStaticUI after a data change, with the same three cases
    /// but without moving the effects. When no tree has points, every column is reset to the prompt
    /// text with its effect fully shown.
    /// </summary>
    private void RefreshTreeHasPoint()
    {
        if (TalentPointDir != null && TalentPointDir.Count > 0)
        {
            if (TalentTreeDir != null && TalentTreeDir.Count > 0)
            {
                DictionaryView<int, GameObject>.Enumerator it = TalentTreeDir.GetEnumerator();
                while (it.MoveNext())
                {
                    var current = it.Current;
                    GameObject curGameObject = current.Value;
                    if (curGameObject == null)
                    {
                        continue;
                    }

                    UILabel m_ItemContent = GetLabel(ItemContent, curGameObject);
                    GameObject m_ItemBg = GetGameObject(ItemBg, curGameObject);

                    KeyValuePair<int, GameObject> keyValue = it.Current;
                    TianFuGroupPropertyVO vo = TianFuGroupPropertyVO.GetGroupPropertyByType(keyValue.Key);
                    string key = string.Empty;
                    if (vo != null)
                    {
                        key = vo.ID.ToString();
                    }

                    // The title image is found by the group row ID it was renamed to in
                    // RefreshStaticUI.
                    UISprite m_image = GetSprite(key, curGameObject);
                    if (m_ItemContent)
                    {
                        KeyValuePair<int, GameObject> keyValue1 = it.Current;
                        switch (keyValue1.Key)
                        {
                            case (int) TMProperty.GuruTalentType.Red:
                                m_ItemContent.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.ItemColorWhite);
                                break;
                            case (int) TMProperty.GuruTalentType.Blue:
                                m_ItemContent.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.ItemColorWhite);
                                break;
                            case (int) TMProperty.GuruTalentType.Green:
                                m_ItemContent.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.ItemColorWhite);
                                break;
                        }
                    }

                    // Each column starts visible and in colour; the in-progress case below greys
                    // it again.
                    m_ItemBg.SetActive(true);
                    if (m_image)
                    {
                        m_image.GrayScale = false;
                    }

                    int value = 0;
                    if (TalentPointDir.TryGetValue(it.Current.Key, out value))
                    {
                        if (value > 0 && m_ItemContent)
                        {
                            m_ItemContent.text = string.Format(Localization.Get("STR_TOURUTIANFUDIAN419"),
                                (TalentPointDir[it.Current.Key]));
                        }

                        // The effect is fully shown without points, and shows only its highlight
                        // while the tree is partly filled.
                        SetEffect(it.Current.Key, value <= 0, false,
                            value > 0 &&
                            value < TianFuPropertyVO.GetMaxPoint(it.Current.Key));
                    }
                    else if (curTreeType >= 0)
                    {
                        TianFuGroupPropertyVO groupVo = TianFuGroupPropertyVO.GetGroupPropertyByType(curTreeType);
                        // The indexer is safe because SetCurTree only picks tree types present in
                        // TalentPointDir.
                        int leftPoint = TianFuPropertyVO.GetTotalPoint(curTreeType) - TalentPointDir[curTreeType];
                        if (groupVo != null)
                        {
                            if (leftPoint > 0)
                            {
                                if (m_ItemContent)
                                {
                                    m_ItemContent.text = string.Format(Localization.Get("STR_TOURUDIANHOUKEXUAN420"),
                                        groupVo.TreeName, leftPoint);
                                }

                                SetEffect(it.Current.Key, false, false);
                                m_ItemBg.SetActive(false);
                                if (m_image)
                                {
                                    m_image.GrayScale = true;
                                }
                            }
                            else
                            {
                                SetEffect(it.Current.Key, true, false);
                            }
                        }
                    }
                    else
                    {
                        if (m_ItemContent)
                        {
                            m_ItemContent.text = Localization.Get("STR_QINGXUANYILEITIANFU421");
                        }

                        SetEffect(it.Current.Key, true, false);
                    }
                }
            }
        }
        else
        {
            // TalentPointDir is empty here, so no tree has points yet.
            DictionaryView<int, GameObject>.Enumerator it = TalentTreeDir.GetEnumerator();
            while (it.MoveNext())
            {
                UILabel m_ItemContent = GetLabel(ItemContent, it.Current.Value);
                GameObject m_ItemBg = GetGameObject(ItemBg, it.Current.Value);
                if (m_ItemContent)
                {
                    m_ItemContent.color = TMUITool.HexToColorEx((uint) TMUITool.MainColor.ItemColorWhite);
                    m_ItemContent.text = Localization.Get("STR_QINGXUANYILEITIANFU421");
                }

                SetEffect(it.Current.Key, true,false);
                m_ItemBg.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 设置特效
    /// </summary>
    /// <param name="effectId">特效ID</param>
    /// <param name="show">特效是否显示</param>
    /// <param name="setPos">是否设置位置</param>
    /// <param name="isActive">是否高亮</param>
    /// <param name="alphaTmp">高亮图片对应的动画</param>
    private void SetEffect(int effectId, bool show, bool setPos = false, bool isActive = false,TweenAlpha alphaTmp = null)
    {
        // effectId is a tree type from 1 up to the array length; only the upper bound is checked
        // before indexing effectId - 1.
        if (effectArray.Length >= effectId)
        {
            GameObject effectTmp = effectArray[effectId - 1];
            if (effectTmp != null)
            {
                // Resulting states: show turns on the root and both children. isActive alone turns
                // on the root and child 1 only. With neither, the root is off.
                effectTmp.SetActive(show ? true : isActive);
                if (setPos)
                {
                    effectTmp.transform.localPosition = effectPos[effectId - 1];
                }

                // Child 1 is the highlight and child 0 the other part, so every effect prefab
                // needs at least two children in that order.
                Transform lightTrans = effectTmp.transform.GetChild(1);
                Transform otherTrans = effectTmp.transform.GetChild(0);
                if (lightTrans)
                {
                    lightTrans.gameObject.SetActive(isActive ? true : show);
                }

                if (otherTrans)
                {
                    otherTrans.gameObject.SetActive(show);
                }
            }
        }
    }

    /// <summary>
    /// Picks the first tree in config order whose points are above 0 and below GetTotalPoint. If
    /// none matches, curTreeType stays -1 and no tree locks the others.
    /// </summary>
    private void SetCurTree()
    {
        //设置当前可加点的天赋树        
        curTreeType = -1;
        ListView<TianFuGroupPropertyVO> groupList = ConfigVO<TianFuGroupPropertyVO>.Instance.GetDataList();
        if (groupList != null && groupList.Count > 0)
        {
            for (int index = 0; index < groupList.Count; index++)
            {
                TianFuGroupPropertyVO groupVo = groupList[index];
                if (groupVo == null)
                {
                    continue;
                }

                // Trees without an entry or with zero points are skipped; a full tree is passed
                // over as well.
                int totalTianPoint = TianFuPropertyVO.GetTotalPoint(groupVo.TianFuType);

                if (TalentPointDir.ContainsKey(groupVo.TianFuType))
                {
                    if (TalentPointDir[groupVo.TianFuType] <= 0)
                    {
                        continue;
                    }

                    if (TalentPointDir[groupVo.TianFuType] < totalTianPoint)
                    {
                        curTreeType = groupVo.TianFuType;
                        return;
                    }
                }
            }
        }
    }

    #endregion

    #region 屏幕模糊

    private void CloseBlur()
    {
        // Returns the render texture to UIManage and clears it; the blur object itself is kept for
        // reuse.
        if (m_BlurTex)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_BlurTex.mainTexture as RenderTexture, true);
            m_BlurTex.mainTexture = null;
        }
    }

    /// <summary>
    /// Moves the single blur texture under the given panel with a new blurred background. Any
    /// previous one is released first, so only the latest sub-panel has a blur.
    /// </summary>
    private void ShowBlur(GameObject parentObj)
    {
        CloseBlur();
        if (!m_BlurTex)
        {
            // Created on first use with depth -2 and a TMUIAdaption component.
            GameObject blurObj = new GameObject("blur");
            m_BlurTex = blurObj.AddComponent<UITexture>();
            m_BlurTex.depth = -2;
            NGUITools.AddMissingComponent<TMUIAdaption>(blurObj);
        }

        Transform blurTrans = m_BlurTex.transform;
        blurTrans.SetParent(parentObj.transform);
        // The offset cancels the panel's own local position, so the blur sits at the origin of the
        // panel's parent rather than at the panel's centre.
        blurTrans.localPosition = new Vector3(-parentObj.transform.localPosition.x, -parentObj.transform.localPosition.y, 0);
        blurTrans.localScale = Vector3.one;
        if (m_BlurTex != null)
        {
            // Sized to the first UIRoot's manual width and height so it covers the whole screen.
            m_BlurTex.mainTexture = (Texture) UIManage.GetInstance().GetBlurUIBackground();
            m_BlurTex.height = UIRoot.list[0].manualHeight;
            m_BlurTex.width = UIRoot.list[0].manualWidth;
        }
    }

    #endregion
}
