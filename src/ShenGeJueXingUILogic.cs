/*
 * Drives the awakening window, which has three tabs for activation and attributes, level-up, and
 * tier-up, plus a 3D role preview that can be stepped through the tiers and a toggle for spending
 * LingLi. Open loads the prefab. InitializeComponent binds the top widgets. OnUILoadFinish wires
 * the buttons, builds the preview and opens the first tab. TabChange creates each part controller
 * the first time its tab is opened and fills its grids from the static state in
 * ShenGeJueXingManager. ReturnServerInfo rebuilds the affected tab after a server reply. Close
 * stops loaders, destroys effects and resets the manager's tab and auto level-up flags. The
 * manager's CurTab and the static effect dictionary are shared state, so their reset in Close
 * matters for the next open.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using System.Text;
using System.Collections.Generic;
using Server.Data;
using System;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;

/// <summary>
/// 神格觉醒UI界面
/// </summary>
public class ShenGeJueXingUILogic : SelroRel
{
    //------------------上导航界面--------------------
    protected const string n_helpBtn = "helpBtn";
    /// <summary>
    /// Each n_ constant is the name of a child object looked up in InitializeComponent, and the m_
    /// field next to it holds what that lookup found. The fields stay null until
    /// InitializeComponent has run with a successful load.
    /// </summary>
    protected TMButton m_helpBtn;

    protected const string n_leftBtn = "leftBtn";
    protected TMButton m_leftBtn;

    protected const string n_rightBtn = "rightBtn";
    protected TMButton m_rightBtn;

    protected const string n_jueXingLevelLabel = "jueXingLevelLabel";
    protected UILabel m_jueXingLevelLabel;

    protected const string n_jueXingWaiXianLabel = "jueXingWaiXianLabel";
    protected UILabel m_jueXingWaiXianLabel;

    protected const string n_jueXingJieShuLabel = "jueXingJieShuLabel";
    protected UILabel m_jueXingJieShuLabel;

    protected const string n_tabToggle1 = "tabToggle1";
    /// <summary>
    /// The tab toggles are held as plain GameObjects. Their clicks are routed through
    /// UIEventListener in OnUILoadFinish rather than through any UIToggle state.
    /// </summary>
    protected GameObject m_tabToggle1;

    protected const string n_tabToggle2 = "tabToggle2";
    protected GameObject m_tabToggle2;

    protected const string n_tabToggle3 = "tabToggle3";
    protected GameObject m_tabToggle3;

    protected const string n_isUseLingLiToggle = "isUseLingLiToggle";
    /// <summary>
    /// Its value mirrors ShenGeJueXingManager.IsUseLingLiJueXingStatus on init. User clicks go
    /// through OnUseLingLiToggleClick, which may ask for confirmation before the change is sent.
    /// </summary>
    protected UIToggle m_isUseLingLiToggle;

    protected const string n_tab1_RedPoint = "tab1_RedPoint";
    /// <summary>
    /// The three tab red points are switched by RefreshRedPoint from the manager's IsCanJiHuo,
    /// IsCanLevelUp and IsCanTuPo checks.
    /// </summary>
    protected GameObject m_tab1_RedPoint;

    protected const string n_tab2_RedPoint = "tab2_RedPoint";
    protected GameObject m_tab2_RedPoint;

    protected const string n_tab3_RedPoint = "tab3_RedPoint";
    protected GameObject m_tab3_RedPoint;

    protected const string n_attributePartParent = "attributePartParent";
    /// <summary>
    /// The three part parents are containers whose children are bound by name in the
    /// Initialize*Part methods. TabChange keeps only one of them active at a time.
    /// </summary>
    protected GameObject m_attributePartParent;

    protected const string n_levelUpPartParent = "levelUpPartParent";
    protected GameObject m_levelUpPartParent;

    protected const string n_tuPoPartParent = "tuPoPartParent";
    protected GameObject m_tuPoPartParent;

    protected const string n_role3DModel = "role3DModel";
    /// <summary>
    /// This object must carry a Modal3DShow component, because InitializeComponent reads it
    /// directly and RefreshRoleModel uses it without a null check.
    /// </summary>
    protected GameObject m_role3DModel;

    protected const string n_zhanLiValue = "zhanLiValue";
    protected UILabel m_zhanLiValue;

    protected const string n_TabBg1 = "TabBg1";
    /// <summary>
    /// These background objects highlight the selected tab. The field names use "tabToggleBg" while
    /// the object names are "TabBg1" to "TabBg3".
    /// </summary>
    protected GameObject m_tabToggleBg1;


    protected const string n_TabBg2 = "TabBg2";
    protected GameObject m_tabToggleBg2;


    protected const string n_TabBg3 = "TabBg3";
    protected GameObject m_tabToggleBg3;

    //属性界面的控制器
    private ShenGeJueXingAttributePart m_attributePartLogic;
    //升级界面的控制器
    private ShenGeJueXingLevelUpPart m_levelUpPartLogic;
    //突破界面的控制器
    private ShenGeJueXingTuPoPart m_tuPoPartLogic;
    //角色模型展示组件
    private Modal3DShow m_roleModal;

    //当前激活界面的索引
    private int m_modelIndex;

    //角色模型加载器
    private RoleResLoader m_roleResLoader;

    //觉醒绑定特效
    private static DictionaryView<int, ShenGeJueXingEffect> mShenGeJueXingEffectDic = new DictionaryView<int, ShenGeJueXingEffect>();

    //当前技能项集合
    private ListView<ShenGeJueXingFightAttributeItem> m_curSkillItemList = new ListView<ShenGeJueXingFightAttributeItem>();

    /// <summary>
    /// Identifies this window to the UI framework, for example when other windows are opened
    /// through TMUITool.UI with a window type.
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShenGeJueXing;
    }

    /// <summary>
    /// Registers the window at the normal full-screen level; Open also sets m_bIsFullScreenUI to
    /// match.
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Loads the window prefab by path and opens the form. The component binding and the first-tab
    /// setup happen in the InitializeComponent and OnUILoadFinish overrides, which take the load
    /// result.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // When the window is already open, it is closed first. This resets CurTab, the part
        // controllers, the model loader and the effects, so the reload starts from a clean state
        // instead of reusing stale controllers.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_ShenGeJueXing_PATH);
        OpenForm();
    }

    /// <summary>
    /// Tears the window down and leaves the manager flags in their idle state, so the next Open
    /// rebuilds everything.
    /// </summary>
    public override void Close()
    {
        // Resetting CurTab to None is required. TabChange returns at once when asked for the tab
        // that is already current, so a stale AttributePart value would leave the first tab
        // unbuilt on the next open.
        ShenGeJueXingManager.CurTab = ShenGeJueXingTab.None;
        if (aTmUIPanel != null)
        {
            // Stops any coroutines running on the panel before the part controllers they might
            // touch are cleared below.
            aTmUIPanel.StopAllCoroutines();
        }
        if (m_attributePartLogic != null)
        {
            // Each part controller is cleared and nulled, so TabChange will build a fresh one the
            // next time its tab is selected.
            m_attributePartLogic.Clear();
            m_attributePartLogic = null;
        }
        if (m_levelUpPartLogic != null)
        {
            m_levelUpPartLogic.Clear();
            m_levelUpPartLogic = null;
        }
        // Stops any pending model load and destroys the attached effects. The effect dictionary is
        // static, so it has to be emptied here or its entries would remain after the window is
        // gone.
        ClearRoleResLoader();
        ClearShenGeJueXingEffect();
        // Drops the references to skill items from the last built grid, so a later RefreshRedPoint
        // does not touch their objects.
        m_curSkillItemList.Clear();
        // Turns off the manager's auto level-up flag, so the next time the window opens it starts
        // with auto level-up off.
        ShenGeJueXingManager.IsAutoLevelUp = false;
        base.Close();
    }

    /// <summary>
    /// 界面组件初始化
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_helpBtn = GetTMButton(n_helpBtn);
        m_leftBtn = GetTMButton(n_leftBtn);
        m_rightBtn = GetTMButton(n_rightBtn);
        m_jueXingLevelLabel = GetLabel(n_jueXingLevelLabel);
        m_jueXingWaiXianLabel = GetLabel(n_jueXingWaiXianLabel);
        m_jueXingJieShuLabel = GetLabel(n_jueXingJieShuLabel);
        m_zhanLiValue = GetLabel(n_zhanLiValue);

        m_tabToggle1 = GetGameObject(n_tabToggle1);
        m_tabToggle2 = GetGameObject(n_tabToggle2);
        m_tabToggle3 = GetGameObject(n_tabToggle3);

        m_isUseLingLiToggle = GetToggle(n_isUseLingLiToggle);

        m_tab1_RedPoint = GetGameObject(n_tab1_RedPoint);
        m_tab2_RedPoint = GetGameObject(n_tab2_RedPoint);
        m_tab3_RedPoint = GetGameObject(n_tab3_RedPoint);

        m_attributePartParent = GetGameObject(n_attributePartParent);
        m_levelUpPartParent = GetGameObject(n_levelUpPartParent);
        m_tuPoPartParent = GetGameObject(n_tuPoPartParent);
        m_role3DModel = GetGameObject(n_role3DModel);

        m_tabToggleBg1 = GetGameObject(n_TabBg1);
        m_tabToggleBg2 = GetGameObject(n_TabBg2);
        m_tabToggleBg3 = GetGameObject(n_TabBg3);

        m_roleModal = m_role3DModel.GetComponent<Modal3DShow>();

        //监听 是否使用灵力的Toggle按钮
        UIEventListener.Get(m_isUseLingLiToggle.gameObject).onClick = OnUseLingLiToggleClick;
        RefreshUseLingLiJueXingStatus(true);

        RefreshLevelAndJieShuDisplay();
    }

    /// <summary>
    /// 是否使用灵力的Toggle按钮点击事件
    /// </summary>
    /// <param name="go"></param>
    private void OnUseLingLiToggleClick(GameObject go)
    {
        // Builds a key for each role from the role id and a fixed suffix. For example, role 1001
        // gives the key "1001_UseLingLiCheckBox".
        StringBuilder chaceBuffer = new StringBuilder();
        chaceBuffer.Append(Global.Data.roleData.RoleID);
        chaceBuffer.Append("_UseLingLiCheckBox");
        // PlayerPrefs.GetString returns an empty string for a missing key. So while no value is
        // stored for this role, the change needs confirmation in a dialog.
        string target = PlayerPrefs.GetString(chaceBuffer.ToString());
        chaceBuffer.Remove(0, chaceBuffer.Length);
        if (string.IsNullOrEmpty(target))
        {
            // The confirm callback reads the toggle's value when it runs, after the click has
            // changed it, and passes that value on to be stored locally and sent to the server.
            TMUITool.MessageBoxCanSelect(Localization.Get("STR_ShenGeJueXing_JueXingGouXuanTiShi"), (g) =>
            {
                RefreshUseLingLiJueXingStatus(false, m_isUseLingLiToggle.value);
            }, (g) =>
            {
                // On cancel, the toggle is forced back to false locally. Nothing is written to the
                // role data and no message is sent.
                m_isUseLingLiToggle.value = false;
            });
        }
        else
        {
            // When a value is already stored for this role, the new toggle state is applied and
            // sent without asking.
            RefreshUseLingLiJueXingStatus(false, m_isUseLingLiToggle.value);
        }
    }

    /// <summary>
    /// 刷新使用灵力觉醒的状态
    /// </summary>
    /// <param name="isInit"></param>
    private void RefreshUseLingLiJueXingStatus(bool isInit, bool value = false)
    {
        // The init path only reads the saved setting from CheckIsUseLingLi, shows it on the toggle
        // and records it in the manager. It sends nothing to the server.
        if (isInit)
        {
            m_isUseLingLiToggle.value = ShenGeJueXingManager.CheckIsUseLingLi();
            //记录客户端灵力勾选状态
            ShenGeJueXingManager.IsUseLingLiJueXingStatus = m_isUseLingLiToggle.value;
        }
        else
        {
            // The non-init path writes value into the toggle, mirrors it as 1 or 0 in the role's
            // common integer parameters, and sends the same number to the server. For example,
            // value true stores 1 and sends 1.
            m_isUseLingLiToggle.value = value;
            // Each step of the chain is checked for null, and the entry is only overwritten when
            // the key already exists. A missing entry is never added here.
            if (Global.Data != null && Global.Data.roleData != null
                && Global.Data.roleData.RoleCommonUseIntPamams != null
                && Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)RoleCommonUseIntParamType.ShenGeJueXing))
            {
                Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamType.ShenGeJueXing] = !m_isUseLingLiToggle.value ? 0 : 1;
            }
            // The message is sent even when the local parameter entry was missing, so the server
            // still receives the new setting.
            ShenGeJueXingManager.CMD_SPR_KEEPCOSTLLSETTING_SendMsg(!m_isUseLingLiToggle.value ? 0 : 1);
        }
    }

    /// <summary>
    /// 初始化神格觉醒属性界面
    /// </summary>
    private void InitializeAttributePart()
    {
        // Builds the controller for the activation/attribute tab and binds its widgets by name
        // under the attribute parent. The name strings must match the prefab's child names
        // exactly.
        m_attributePartLogic = new ShenGeJueXingAttributePart();

        m_attributePartLogic.m_jueXingBtn = GetTMButton("jueXingBtn", m_attributePartParent);
        m_attributePartLogic.m_JueXingXiaoHaoGlodNum = GetLabel("JueXingXiaoHaoGlodNum", m_attributePartParent);
        m_attributePartLogic.m_lingLiValue = GetLabel("lingLiValue", m_attributePartParent);
        m_attributePartLogic.m_jiChuAttributeItem = GetGameObject("jiChuAttributeItem", m_attributePartParent);
        m_attributePartLogic.m_skillItemParent = GetGameObject("skillItemParent", m_attributePartParent);
        m_attributePartLogic.m_jueXingXiaoHaoObj = GetGameObject("jueXingXiaoHaoObj", m_attributePartParent);
        m_attributePartLogic.m_jueXingEffectParent = GetGameObject("jueXingEffectParent", m_attributePartParent);

        m_attributePartLogic.m_jiChuShuXingGrid = GetGrid("jiChuShuXingGrid", m_attributePartParent);
        // The fight attribute grid is looked up under the prefixed name
        // "jichu_zhanDouAttributeItemGrid", not "zhanDouAttributeItemGrid" as on the tier-up
        // parent.
        m_attributePartLogic.m_zhanDouAttributeItemGrid = GetGrid("jichu_zhanDouAttributeItemGrid", m_attributePartParent);
        m_attributePartLogic.m_jueXingXiaoHaoItemGrid = GetGrid("jueXingXiaoHaoItemGrid", m_attributePartParent);

        // Init runs only after every widget field has been assigned, so the controller can use
        // them during its own setup.
        m_attributePartLogic.Init(m_attributePartParent);
    }

    /// <summary>
    /// 初始化升级界面
    /// </summary>
    private void InitializeLevelUpPart()
    {
        // Builds the controller for the level-up tab. It is bound the same way as the attribute
        // part, under the level-up parent.
        m_levelUpPartLogic = new ShenGeJueXingLevelUpPart();

        m_levelUpPartLogic.m_LevelUpBtn = GetTMButton("LevelUpBtn", m_levelUpPartParent);
        m_levelUpPartLogic.m_AutoLevelUpBtn = GetTMButton("AutoLevelUpBtn", m_levelUpPartParent);
        m_levelUpPartLogic.m_CurLevelLabel = GetLabel("CurLevelLabel", m_levelUpPartParent);
        m_levelUpPartLogic.m_NextLevelLabel = GetLabel("NextLevelLabel", m_levelUpPartParent);
        m_levelUpPartLogic.m_goldValue = GetLabel("goldValue", m_levelUpPartParent);
        m_levelUpPartLogic.m_zuanShiValue = GetLabel("zuanShiValue", m_levelUpPartParent);
        m_levelUpPartLogic.m_AutoLevelUpBtnLabel = GetLabel("AutoLevelUpBtnLabel", m_levelUpPartParent);
        m_levelUpPartLogic.m_maxLevelValue = GetLabel("maxLevelValue", m_levelUpPartParent);
        m_levelUpPartLogic.m_levelAll = GetGameObject("levelAll", m_levelUpPartParent);
        m_levelUpPartLogic.m_levelEffect = GetGameObject("levelEffect", m_levelUpPartParent);
        m_levelUpPartLogic.m_levelUpXiaoHaoObj = GetGameObject("levelUpXiaoHaoObj", m_levelUpPartParent);
        m_levelUpPartLogic.m_ShengJiPropertyItem = GetGameObject("ShengJiPropertyItem", m_levelUpPartParent);
        m_levelUpPartLogic.m_LevelUpBtnRedPoint = GetGameObject("LevelUpBtnRedPoint", m_levelUpPartParent);
        m_levelUpPartLogic.m_AutoLevelUpBtnRedPoint = GetGameObject("AutoLevelUpBtnRedPoint", m_levelUpPartParent);
        m_levelUpPartLogic.m_AutoLevelUpKuang = GetGameObject("AutoLevelUpKuang", m_levelUpPartParent);

        m_levelUpPartLogic.m_ShengJiPropertyGrid = GetGrid("ShengJiPropertyGrid", m_levelUpPartParent);
        m_levelUpPartLogic.m_levelUpXiaoHaoArena = GetGameObject("levelUpXiaoHaoArena", m_levelUpPartParent);

        // The child object name here is lowercase "maxlevelDes", while the field name is
        // m_maxLevelDes; the lookup uses the object name.
        m_levelUpPartLogic.m_maxLevelDes = GetLabel("maxlevelDes", m_levelUpPartParent);

        // Init comes last, after all bindings are in place.
        m_levelUpPartLogic.Init(m_levelUpPartParent);
    }

    /// <summary>
    /// 设置等级升级属性条目子项
    /// </summary>
    private void SetLevelUpPartShuXingItem()
    {
        // Rebuilds the level-up rows, each showing an attribute's current value next to its value
        // one level ahead. The grid is cleared first so repeated calls do not stack rows.
        m_levelUpPartLogic.m_ShengJiPropertyGrid.Clear();
        int curLevel = ShenGeJueXingManager.CurLevel;
        int curJieShu = ShenGeJueXingManager.CurJieShu;
        // The first flag tells whether the current tier has reached its own level cap. The second
        // tells whether the absolute cap has been reached, which rules out any next level.
        bool isCurJieShuMaxLevel = ShenGeJueXingManager.IsCurJieShuMaxLevel(curJieShu, curLevel);
        bool isMaxJieShuMaxLevel = ShenGeJueXingManager.IsMaxJieShuMaxLevel(curLevel);

        List<ShenGeJueXingShuXing> curNextJieShuShuXingList = null;
        List<ShenGeJueXingShuXing> curJieShuShuXingList = ShenGeJueXingManager.GetJiChuAllShuXing(curJieShu, curLevel, ShenGeJueXingTab.LevelUpPart);
        // The next step is one level up, and also one tier up when the current tier is at its cap.
        // For example, tier 2 at its cap level 20 is compared against tier 3 at level 21.
        if (!isMaxJieShuMaxLevel)
        {
            curLevel += 1;
            if (isCurJieShuMaxLevel)
            {
                curJieShu += 1;
            }
            curNextJieShuShuXingList = ShenGeJueXingManager.GetJiChuAllShuXing(curJieShu, curLevel, ShenGeJueXingTab.LevelUpPart);
        }

        bool isBg = false;
        GameObject item = null;
        ShenGeJueXingShuXing tempShuXing = null;
        ShenGeJueXingShuXing tempNextShuXing = null;
        ShenGeJueXingLevelUpPartItem levelUpItem = null;
        // Rows are paired with the next-level list by position, so both lists must name the same
        // attributes in the same order. A next entry missing at that index comes through as null.
        for (int i = 0; i < curJieShuShuXingList.Count; i++)
        {
            tempShuXing = curJieShuShuXingList[i];
            tempNextShuXing = curNextJieShuShuXingList != null && i < curNextJieShuShuXingList.Count ? curNextJieShuShuXingList[i] : null;
            // Each row is cloned from the template under the grid first, and the labels are then
            // bound on the clone, so the template itself is left unchanged.
            item = NGUITools.AddChild(m_levelUpPartLogic.m_ShengJiPropertyGrid.gameObject, m_levelUpPartLogic.m_ShengJiPropertyItem);
            levelUpItem = new ShenGeJueXingLevelUpPartItem();
            levelUpItem.m_CurShuXingName = GetLabel("CurShuXingName", item);
            levelUpItem.m_CurShuXingValue = GetLabel("CurShuXingValue", item);
            levelUpItem.m_NextShuXingValue = GetLabel("NextShuXingValue", item);
            levelUpItem.m_jianTouSprite = GetGameObject("jianTouSprite", item);
            levelUpItem.m_bg = GetGameObject("bg", item);
            // The row backgrounds alternate, starting with none: row 0 has none, row 1 has one,
            // row 2 has none, and so on.
            NGUITools.SetActive(levelUpItem.m_bg, isBg);
            isBg = !isBg;
            RoleTipVO roleTipVo = ConfigVO<RoleTipVO>.Instance.GetData(tempShuXing.shuxing_Id);
            levelUpItem.m_CurShuXingName.text = roleTipVo.Name;
            // At the absolute cap, the current column is blank and the final value is shown in the
            // next column in white, without the arrow. Otherwise the next value is shown in green
            // with the arrow.
            levelUpItem.m_CurShuXingValue.text = !isMaxJieShuMaxLevel ? UIHelper.GetAttributeValueString(tempShuXing.shuxing_Id, tempShuXing.shuxing_Value) : string.Empty;
            levelUpItem.m_NextShuXingValue.text = !isMaxJieShuMaxLevel ? UIHelper.GetAttributeValueString(tempNextShuXing.shuxing_Id, tempNextShuXing.shuxing_Value) : UIHelper.GetAttributeValueString(tempShuXing.shuxing_Id, tempShuXing.shuxing_Value);
            levelUpItem.m_NextShuXingValue.color = !isMaxJieShuMaxLevel ? new Color(122 / 255f, 228 / 255f, 122 / 255f, 1) : Color.white;
            NGUITools.SetActive(levelUpItem.m_jianTouSprite, !isMaxJieShuMaxLevel);
            NGUITools.SetActive(item, true);
        }
        // Asks the grid to lay out the new rows on its next update instead of right away.
        m_levelUpPartLogic.m_ShengJiPropertyGrid.repositionNow = true;
    }


    /// <summary>
    /// 初始化突破界面
    /// </summary>
    private void InitializeTuPoPart()
    {
        // Builds the tier-up controller. Its m_skillItemObj is bound to the "skillItemParent"
        // child, which InitSkillItem later clones as the template for skill items.
        m_tuPoPartLogic = new ShenGeJueXingTuPoPart();
        m_tuPoPartLogic.m_tuPoBtn = GetTMButton("tuPoBtn", m_tuPoPartParent);
        m_tuPoPartLogic.m_CurLevelLabel = GetLabel("CurLevelLabel", m_tuPoPartParent);
        m_tuPoPartLogic.m_NextLevelLabel = GetLabel("NextLevelLabel", m_tuPoPartParent);
        m_tuPoPartLogic.m_goldValue = GetLabel("goldValue", m_tuPoPartParent);
        m_tuPoPartLogic.m_lingLiValue = GetLabel("lingLiValue", m_tuPoPartParent);
        m_tuPoPartLogic.m_maxTuPoValue = GetLabel("maxTuPoValue", m_tuPoPartParent);
        m_tuPoPartLogic.m_maxTuPoDes = GetLabel("maxTuPoDes", m_tuPoPartParent);
        m_tuPoPartLogic.m_tuPoAll = GetGameObject("tuPoAll", m_tuPoPartParent);
        m_tuPoPartLogic.m_tuPoEffect = GetGameObject("tuPoEffect", m_tuPoPartParent);
        m_tuPoPartLogic.m_tuPoXiaoHaoObj = GetGameObject("tuPoXiaoHaoObj", m_tuPoPartParent);
        m_tuPoPartLogic.m_tuPoPropertyItem = GetGameObject("tuPoPropertyItem", m_tuPoPartParent);
        m_tuPoPartLogic.m_tuPoBtnRedPoint = GetGameObject("tuPoBtnRedPoint", m_tuPoPartParent);
        // This object serves as the clone template for the tier-up skill items, even though its
        // child name says parent.
        m_tuPoPartLogic.m_skillItemObj = GetGameObject("skillItemParent", m_tuPoPartParent);
        m_tuPoPartLogic.m_tuPoXiaoHaoBottomObj = GetGameObject("tuPoXiaoHaoBottomObj", m_tuPoPartParent);

        m_tuPoPartLogic.m_tuPoPropertyGrid = GetGrid("tuPoPropertyGrid", m_tuPoPartParent);
        m_tuPoPartLogic.m_tuPoZhanDouGrid = GetGrid("zhanDouAttributeItemGrid", m_tuPoPartParent);
        m_tuPoPartLogic.m_tuPoXiaoHaoItemGrid = GetGrid("tuPoXiaoHaoItemGrid", m_tuPoPartParent);

        m_tuPoPartLogic.Init(m_tuPoPartParent);
    }

    /// <summary>
    /// 设置突破界面基础属性数据
    /// </summary>
    private void SetTuPoPart_JiChuAttributeData()
    {
        // Rebuilds the tier-up rows, comparing the current tier with the next tier at the same
        // level.
        m_tuPoPartLogic.m_tuPoPropertyGrid.Clear();
        int curJieShu = ShenGeJueXingManager.CurJieShu;
        int curLevel = ShenGeJueXingManager.CurLevel;
        int nextJieShu = curJieShu + 1;
        // The flag is true only when no higher tier exists. For example, with a max of 5 and a
        // current tier of 5, the next tier 6 is greater than 5, so no next list is fetched.
        bool isCurJieShuMaxLevel = nextJieShu > ShenGeJueXingManager.GetMaxJieShu();
        List<ShenGeJueXingShuXing> curNextJieShuShuXingList = null;
        List<ShenGeJueXingShuXing> curJieShuShuXingList = ShenGeJueXingManager.GetJiChuAllShuXing(curJieShu, curLevel, ShenGeJueXingTab.TuPoPart);
        if (!isCurJieShuMaxLevel)
        {
            curNextJieShuShuXingList = ShenGeJueXingManager.GetJiChuAllShuXing(nextJieShu, curLevel, ShenGeJueXingTab.TuPoPart);
        }
        bool isBg = false;
        GameObject item = null;
        ShenGeJueXingTuPoPartItem tuPoPartItem = null;
        ShenGeJueXingShuXing tempShuXing = null;
        ShenGeJueXingShuXing tempNextShuXing = null;
        for (int i = 0; i < curJieShuShuXingList.Count; i++)
        {
            tempShuXing = curJieShuShuXingList[i];
            tempNextShuXing = curNextJieShuShuXingList != null && i < curNextJieShuShuXingList.Count ? curNextJieShuShuXingList[i] : null;
            tuPoPartItem = new ShenGeJueXingTuPoPartItem();
            // Unlike the level-up rows, these labels are bound on the template itself. They are
            // filled by RefreshTuPoPartItem and then the template is cloned, so each clone copies
            // the values set just before AddChild. Filling must therefore happen before the clone.
            tuPoPartItem.m_CurShuXingName = GetLabel("CurShuXingName", m_tuPoPartLogic.m_tuPoPropertyItem);
            tuPoPartItem.m_CurShuXingValue = GetLabel("CurShuXingValue", m_tuPoPartLogic.m_tuPoPropertyItem);
            tuPoPartItem.m_NextShuXingValue = GetLabel("NextShuXingValue", m_tuPoPartLogic.m_tuPoPropertyItem);
            tuPoPartItem.m_jianTouSprite = GetGameObject("jianTouSprite", m_tuPoPartLogic.m_tuPoPropertyItem);
            tuPoPartItem.m_bg = GetGameObject("bg", m_tuPoPartLogic.m_tuPoPropertyItem);
            // Background alternation is set on the template before cloning, so each clone keeps
            // the bg state it had at that moment.
            NGUITools.SetActive(tuPoPartItem.m_bg, isBg);
            isBg = !isBg;

            tuPoPartItem.RefreshTuPoPartItem(isCurJieShuMaxLevel, tempShuXing, tempNextShuXing);

            // The clone is made after the template has been filled, and it is activated explicitly
            // because the template's own active state is not relied on.
            item = NGUITools.AddChild(m_tuPoPartLogic.m_tuPoPropertyGrid.gameObject, m_tuPoPartLogic.m_tuPoPropertyItem);
            NGUITools.SetActive(item, true);
        }
        m_tuPoPartLogic.m_tuPoPropertyGrid.repositionNow = true;
    }

    /// <summary>
    /// 设置突破界面战斗属性数据
    /// </summary>
    private void SetTuPoPart_FightAttributeData()
    {
        // Fills the tier-up fight attribute grid from the current tier's fight attribute strings,
        // using the tier-up skill template.
        m_tuPoPartLogic.m_tuPoZhanDouGrid.Clear();
        string[] totalStrs = ShenGeJueXingManager.GetFightShuXingStrs(ShenGeJueXingManager.CurJieShu);
        InitSkillItem(totalStrs, m_tuPoPartLogic.m_skillItemObj, m_tuPoPartLogic.m_tuPoZhanDouGrid.gameObject, m_tuPoPartLogic.m_tuPoZhanDouGrid, ShenGeJueXingTab.TuPoPart);
    }

    /// <summary>
    /// 初始化战斗技能项
    /// </summary>
    /// <param name="fightShuXingStrs"></param>
    private void InitSkillItem(string[] fightShuXingStrs, GameObject skillItemObj, GameObject skillItemParentObj, UIGrid grid, ShenGeJueXingTab tab)
    {
        // Only the items from the most recent call are tracked. RefreshRedPoint updates the up
        // arrows of whichever grid was built last.
        m_curSkillItemList.Clear();
        string[] arr = null;
        ShenGeJueXingFightAttributeItem fightAttributeItem = null;
        for (int i = 0; i < fightShuXingStrs.Length; i++)
        {
            // Each entry is a comma-separated string in which field 0 is a RoleTipVO id and field
            // 2 is the level text. Empty entries, and entries with fewer than three fields, are
            // skipped.
            if (string.IsNullOrEmpty(fightShuXingStrs[i]))
            {
                continue;
            }
            arr = fightShuXingStrs[i].Split(',');
            if (arr == null || arr.Length < 3)
            {
                continue;
            }
            // Field 0 is parsed with int.Parse, so it must be numeric. Ids that have no RoleTipVO
            // are skipped and produce no item.
            RoleTipVO roleTipVo = ConfigVO<RoleTipVO>.Instance.GetData(int.Parse(arr[0]));
            if (roleTipVo != null)
            {
                fightAttributeItem = new ShenGeJueXingFightAttributeItem();
                GameObject item = NGUITools.AddChild(skillItemParentObj, skillItemObj);
                NGUITools.SetActive(item, true);
                // Each clone is named after the config row's ZiDuan, so OnClickSkillItem can look
                // the row up again from the clicked object's name.
                item.name = roleTipVo.ZiDuan;
                UIEventListener.Get(item).onClick = OnClickSkillItem;
                m_curSkillItemList.Add(fightAttributeItem);
                fightAttributeItem.roleTipVo = roleTipVo;
                fightAttributeItem.m_skillName = GetLabel("skillName", item);
                fightAttributeItem.m_skillLevel = GetLabel("skillLevel", item);
                fightAttributeItem.m_skillIcon = GetGameObject("skillIcon", item);
                fightAttributeItem.m_upTip = GetGameObject("upTip", item);
                fightAttributeItem.m_skillBg = GetSprite("skillBg", item);
                // The icon URL is the manager's base URL followed by the attribute id and ".png",
                // for example base + "1201.png".
                StringBuilder urlBuffer = new StringBuilder();
                urlBuffer.Append(ShenGeJueXingManager.FightAttribute_IconUrl);
                urlBuffer.Append(roleTipVo.ID);
                urlBuffer.Append(".png");
                fightAttributeItem.m_skillName.text = roleTipVo.Name;
                fightAttributeItem.m_skillLevel.text = string.Format(Localization.Get("STR_ShenGeJueXing_JueXingLevel"), arr[2]);
                UITexture iconTexture = fightAttributeItem.m_skillIcon.GetComponent<UITexture>();
                // The icon and its background are greyed out until the role has been awakened.
                iconTexture.GrayScale = !ShenGeJueXingManager.IsJueXing;
                fightAttributeItem.m_skillBg.GrayScale = !ShenGeJueXingManager.IsJueXing;

                ShowNetImage showNetImage = fightAttributeItem.m_skillIcon.GetComponent<ShowNetImage>();
                showNetImage.URL = urlBuffer.ToString();
                // A failed download falls back to the image component's own error display.
                showNetImage.ImageDownloadedErr = showNetImage.ShowDownloadedErrImage;

                // The up arrow can show only on the tier-up tab, and there only when the manager
                // says the skill would improve. On the attribute tab it is always hidden here.
                bool isDisplay = tab == ShenGeJueXingTab.TuPoPart;
                if (isDisplay)
                {
                    isDisplay = ShenGeJueXingManager.IsDisplaySkillUpSprite(roleTipVo.ID);
                }
                NGUITools.SetActive(fightAttributeItem.m_upTip, isDisplay);
                urlBuffer.Remove(0, urlBuffer.Length);
            }
        }
        // repositionNow schedules a layout, and Reposition lays the items out at once, so
        // positions are correct within this same frame.
        grid.repositionNow = true;
        grid.Reposition();
    }

    /// <summary>
    /// 点击单个技能项
    /// </summary>
    /// <param name="go"></param>
    private void OnClickSkillItem(GameObject go)
    {
        // The object name holds the ZiDuan value set in InitSkillItem. That value is used to find
        // the config row, which is passed to the skill tip window.
        string objName = go.name;
        RoleTipVO vo = RoleTipVO.GetVoByZiDuan(objName);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenGeJueXingSkillTipUI, true, false, true, true, vo);
    }

    /// <summary>
    /// 设置突破界面突破消耗
    /// </summary>
    private void SetTuPoPart_TuPoXiaoHao()
    {
        // Rebuilds the item cost icons for the next tier and the gold and LingLi labels that go
        // with them.
        m_tuPoPartLogic.m_tuPoXiaoHaoItemGrid.Clear();
        StringBuilder chaceSB = new StringBuilder();
        string[] tempGoodInfo = null;
        int maxJieShu = ShenGeJueXingManager.GetMaxJieShu();
        int nextJieShu = ShenGeJueXingManager.CurJieShu + 1;
        // The next tier is clamped to the max, so at the top tier the costs shown are those of the
        // max tier itself. For example, with a max of 5 and a current tier of 5, 6 becomes 5.
        nextJieShu = nextJieShu <= maxJieShu ? nextJieShu : maxJieShu;
        JueXingTuPoVO jueXingTuPoVO = ShenGeJueXingManager.GetCurJueXingTuPoVO(nextJieShu);
        for (int i = 0; i < jueXingTuPoVO.GoodIdStrs.Length; i++)
        {
            // Each cost entry is "goodsId,count". Both fields are parsed with int.Parse, so they
            // must be numeric.
            tempGoodInfo = jueXingTuPoVO.GoodIdStrs[i].Split(',');
            int goodsId = int.Parse(tempGoodInfo[0]);
            GoodsData goodData = GoodsManager.Parse(tempGoodInfo[0]);
            int haveGoodsCount = GoodsManager.GetTotalGoodsCountByID(goodsId);
            int needGoodsCount = int.Parse(tempGoodInfo[1]);
            // An icon is only created when the goods id parses into goods data. Otherwise the
            // entry is silently left out.
            if (goodData != null)
            {
                GoodsIcon icon = GetGoodsIcon(goodData);
                icon.SetIconParent(m_tuPoPartLogic.m_tuPoXiaoHaoItemGrid.transform);
                icon.name = goodsId.ToString();
                // The count text is wrapped in a color prefix and the end code. For example,
                // owning 3 of a needed 5 gives "3/5" in the red prefix, while 5/5 uses white.
                chaceSB.Append(haveGoodsCount >= needGoodsCount ? ShenGeJueXingManager.WhiteColorString : ShenGeJueXingManager.RedColorString);
                chaceSB.Append(string.Format("{0}/{1}", haveGoodsCount, needGoodsCount));
                chaceSB.Append(ShenGeJueXingManager.BBCode_EndString);
                icon.GoodsNum.text = chaceSB.ToString();
                NGUITools.SetActive(icon.GoodsNum.gameObject, true);
                chaceSB.Remove(0, chaceSB.Length);
                // The click handler captures the counts as they were when the icon was built.
                // While short of the item it opens the guide window for that goods; otherwise it
                // shows the goods tip. The counts only change when this method runs again.
                icon.OnMouseButtonUp = (s) =>
                {
                    if (haveGoodsCount < needGoodsCount)
                    {
                        AldaRix.GameFramework.Logic.Super.ShowGuideWindow(goodsId, null);
                    }
                    else
                    {
                        TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true);
                    }
                };
            }
        }
        NGUITools.SetActive(m_tuPoPartLogic.m_tuPoXiaoHaoObj, true);
        m_tuPoPartLogic.m_tuPoXiaoHaoItemGrid.repositionNow = true;
        // The gold and LingLi costs come from the same tier's VO, so the item and currency costs
        // always refer to the same tier.
        SetTuPoHuoBiXiaoHao(jueXingTuPoVO);
    }

    /// <summary>
    /// 设置突破界面金币和灵力消耗;
    /// </summary>
    /// <param name="jueXingTuPoVO"></param>
    private void SetTuPoHuoBiXiaoHao(JueXingTuPoVO jueXingTuPoVO)
    {
        // Each label shows the required amount, colored white when the role has enough and red
        // when it does not. For example, a cost of 500 with 300 gold owned is shown as red 500.
        StringBuilder chaceSB = new StringBuilder();
        //设置消耗货币
        long totalGold = Global.Data.roleData.Money1;
        chaceSB.Append(totalGold >= jueXingTuPoVO.JinBi ? ShenGeJueXingManager.WhiteColorString : ShenGeJueXingManager.RedColorString);
        chaceSB.Append(jueXingTuPoVO.JinBi);
        chaceSB.Append(ShenGeJueXingManager.BBCode_EndString);
        m_tuPoPartLogic.m_goldValue.text = chaceSB.ToString();
        chaceSB.Remove(0, chaceSB.Length);

        // Despite its name, needLingLi holds the role's current LingLi, which is compared against
        // the VO's required LingLi.
        long needLingLi = Global.Data.roleData.LingLi;
        chaceSB.Append(needLingLi >= jueXingTuPoVO.LingLi ? ShenGeJueXingManager.WhiteColorString : ShenGeJueXingManager.RedColorString);
        chaceSB.Append(jueXingTuPoVO.LingLi);
        chaceSB.Append(ShenGeJueXingManager.BBCode_EndString);
        m_tuPoPartLogic.m_lingLiValue.text = chaceSB.ToString();
        chaceSB.Remove(0, chaceSB.Length);

    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The buttons are wired first, then the model and red points are set up.
        m_helpBtn.MouseLeftButtonUp = OnHelpBtnClick;
        m_leftBtn.MouseLeftButtonUp = OnleftBtnClick;
        m_rightBtn.MouseLeftButtonUp = OnrightBtnClick;
        InitRoleModel();
        RefreshRedPoint();
        // Opens the attribute tab before the toggle listeners are attached. The handler ignores
        // its argument, so null is enough.
        OnTabToggle1Click(null);
        UIEventListener.Get(m_tabToggle1.gameObject).onClick = OnTabToggle1Click;
        UIEventListener.Get(m_tabToggle2.gameObject).onClick = OnTabToggle2Click;
        UIEventListener.Get(m_tabToggle3.gameObject).onClick = OnTabToggle3Click;

    }

    /// <summary>
    /// 初始化角色模型
    /// </summary>
    private void InitRoleModel()
    {
        // The preview starts at tier 1 before awakening, and at the current tier once awakened.
        m_modelIndex = 1;
        if (ShenGeJueXingManager.IsJueXing)
        {
            m_modelIndex = ShenGeJueXingManager.CurJieShu;
        }
        RefreshRoleModel();
    }

    /// <summary>
    /// 设置属性界面激活消耗数据
    /// </summary>
    private void SetAttributePart_JiHuoXiaoHao()
    {
        // Shows the activation costs. Once the role is awakened, the cost panel is hidden and the
        // method returns without building icons or currency labels.
        m_attributePartLogic.m_jueXingXiaoHaoItemGrid.Clear();
        if (ShenGeJueXingManager.IsJueXing)
        {
            NGUITools.SetActive(m_attributePartLogic.m_jueXingXiaoHaoObj, false);
            return;
        }
        StringBuilder chaceSB = new StringBuilder();
        // The activation costs come from a single VO and use the same "goodsId,count" entries and
        // colored "have/need" text as the tier-up costs.
        ShenGeJueXingVO shenGeJueXingVO = ShenGeJueXingManager.GetShenGeJueXingVO();

        string[] tempGoodInfo = null;
        for (int i = 0; i < shenGeJueXingVO.GoodIdStrs.Length; i++)
        {
            tempGoodInfo = shenGeJueXingVO.GoodIdStrs[i].Split(',');
            int goodsId = int.Parse(tempGoodInfo[0]);
            GoodsData goodData = GoodsManager.Parse(tempGoodInfo[0]);
            int haveGoodsCount = GoodsManager.GetTotalGoodsCountByID(goodsId);
            int needGoodsCount = int.Parse(tempGoodInfo[1]);
            if (goodData != null)
            {
                GoodsIcon icon = GetGoodsIcon(goodData);
                icon.SetIconParent(m_attributePartLogic.m_jueXingXiaoHaoItemGrid.transform);
                icon.name = goodsId.ToString();
                chaceSB.Append(haveGoodsCount >= needGoodsCount ? ShenGeJueXingManager.WhiteColorString : ShenGeJueXingManager.RedColorString);
                chaceSB.Append(string.Format("{0}/{1}", haveGoodsCount, needGoodsCount));
                chaceSB.Append(ShenGeJueXingManager.BBCode_EndString);
                icon.GoodsNum.text = chaceSB.ToString();
                NGUITools.SetActive(icon.GoodsNum.gameObject, true);
                chaceSB.Remove(0, chaceSB.Length);
                // As on the tier-up tab, the counts are fixed when the icon is built. A shortfall
                // opens the guide window and enough shows the goods tip.
                icon.OnMouseButtonUp = (s) => 
                    {
                        if (haveGoodsCount < needGoodsCount)
                        {
                            AldaRix.GameFramework.Logic.Super.ShowGuideWindow(goodsId, null);
                        }
                        else
                        {
                            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true);
                        }
                    };
            }
        }
        NGUITools.SetActive(m_attributePartLogic.m_jueXingXiaoHaoObj, true);
        m_attributePartLogic.m_jueXingXiaoHaoItemGrid.repositionNow = true;
        // The currency labels are filled from the same VO used for the item costs.
        SetAttributeHuoBiXiaoHaoPart(shenGeJueXingVO);
    }

    /// <summary>
    /// 设置属性界面金币和灵力消耗;
    /// </summary>
    /// <param name="shenGeJueXingVO"></param>
    private void SetAttributeHuoBiXiaoHaoPart(ShenGeJueXingVO shenGeJueXingVO)
    {
        //设置消耗货币
        long totalGold = Global.Data.roleData.Money1;
        // The same white/red prefix pattern as the tier-up currencies. Here the owned LingLi is
        // read as an int and compared with the VO's LingLi.
        StringBuilder chaceSB = new StringBuilder();
        chaceSB.Append(totalGold >= shenGeJueXingVO.JinBi ? ShenGeJueXingManager.WhiteColorString : ShenGeJueXingManager.RedColorString);
        chaceSB.Append(shenGeJueXingVO.JinBi);
        chaceSB.Append(ShenGeJueXingManager.BBCode_EndString);
        m_attributePartLogic.m_JueXingXiaoHaoGlodNum.text = chaceSB.ToString();
        chaceSB.Remove(0, chaceSB.Length);

        int needLingLi = Global.Data.roleData.LingLi;
        chaceSB.Append(needLingLi >= shenGeJueXingVO.LingLi ? ShenGeJueXingManager.WhiteColorString : ShenGeJueXingManager.RedColorString);
        chaceSB.Append(shenGeJueXingVO.LingLi);
        chaceSB.Append(ShenGeJueXingManager.BBCode_EndString);
        m_attributePartLogic.m_lingLiValue.text = chaceSB.ToString();
        chaceSB.Remove(0, chaceSB.Length);
    }

    private void OnClickGoodsIcon(GameObject go)
    {
    }

    /// <summary>
    /// Opens the help window with no payload.
    /// </summary>
    private void OnHelpBtnClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenGeJueXingHelpUI, true, false, true, true, null);
    }


    /// <summary>
    /// Steps the preview one tier down. No bound check is made here; RefreshRoleModel hides the
    /// left arrow at tier 1, so it cannot be pressed again.
    /// </summary>
    private void OnleftBtnClick(GameObject go)
    {
        m_modelIndex -= 1;
        RefreshRoleModel();
    }

    /// <summary>
    /// Steps the preview one tier up. RefreshRoleModel hides the right arrow at the max tier.
    /// </summary>
    private void OnrightBtnClick(GameObject go)
    {
        m_modelIndex += 1;
        RefreshRoleModel();
    }

    /// <summary>
    /// Toggle 3 opens the tier-up tab, toggle 2 opens level-up and toggle 1 opens the attribute
    /// tab.
    /// </summary>
    private void OnTabToggle3Click(GameObject go)
    {
        TabChange(ShenGeJueXingTab.TuPoPart);
    }

    private void OnTabToggle2Click(GameObject go)
    {
        TabChange(ShenGeJueXingTab.LevelUpPart);
    }

    private void OnTabToggle1Click(GameObject go)
    {
        TabChange(ShenGeJueXingTab.AttributePart);
    }

    /// <summary>
    /// Switches the visible part, creates its controller on first use, rebuilds its content from
    /// the manager and then refreshes the red points.
    /// </summary>
    private void TabChange(ShenGeJueXingTab tab)
    {
        // Selecting the tab that is already current does nothing, so repeated clicks do not
        // rebuild the grids.
        if (tab == ShenGeJueXingManager.CurTab)
        {
            return;
        }
        // CurTab is set before the awakening check. If a locked tab is clicked, CurTab holds that
        // tab while the previous panel stays visible, and a second click on it returns above
        // without the hint.
        ShenGeJueXingManager.CurTab = tab;
        switch (tab)
        {
            case ShenGeJueXingTab.AttributePart:
                NGUITools.SetActive(m_tabToggleBg1, true);
                NGUITools.SetActive(m_tabToggleBg2, false);
                NGUITools.SetActive(m_tabToggleBg3, false);
                NGUITools.SetActive(m_attributePartParent, true);
                NGUITools.SetActive(m_levelUpPartParent, false);
                NGUITools.SetActive(m_tuPoPartParent, false);
                // The controller is created the first time the tab is shown. Close nulls it, so it
                // is created again after a reopen.
                if (m_attributePartLogic == null)
                {
                    InitializeAttributePart();
                }
                // The awakening effect container is hidden every time the tab is entered.
                NGUITools.SetActive(m_attributePartLogic.m_jueXingEffectParent, false);
                SetAttributePart_JiHuoXiaoHao();
                SetAttributePart_JiChuAttributeData();
                SetAttributePart_FightAttributeData();
                break;
            case ShenGeJueXingTab.LevelUpPart:
                // Level-up and tier-up are only available after awakening. Otherwise a hint is
                // shown using the tab title, and the panels are left as they were.
                if (ShenGeJueXingManager.IsJueXing)
                {
                    NGUITools.SetActive(m_tabToggleBg1, false);
                    NGUITools.SetActive(m_tabToggleBg2, true);
                    NGUITools.SetActive(m_tabToggleBg3, false);
                    NGUITools.SetActive(m_attributePartParent, false);
                    NGUITools.SetActive(m_levelUpPartParent, true);
                    NGUITools.SetActive(m_tuPoPartParent, false);
                    if (m_levelUpPartLogic == null)
                    {
                        InitializeLevelUpPart();
                    }
                    // The rows are rebuilt before the part's own TabChange runs, so the part works
                    // against current rows.
                    SetLevelUpPartShuXingItem();
                    m_levelUpPartLogic.TabChange();
                }
                else
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_ShenGeJueXing_NoOpenClickShengJiOrTuPo"), Localization.Get("STR_ShenGeJueXing_Title_Shengji")));
                }
                break;
            case ShenGeJueXingTab.TuPoPart:
                if (ShenGeJueXingManager.IsJueXing)
                {
                    NGUITools.SetActive(m_tabToggleBg1, false);
                    NGUITools.SetActive(m_tabToggleBg2, false);
                    NGUITools.SetActive(m_tabToggleBg3, true);
                    NGUITools.SetActive(m_attributePartParent, false);
                    NGUITools.SetActive(m_levelUpPartParent, false);
                    NGUITools.SetActive(m_tuPoPartParent, true);
                    if (m_tuPoPartLogic == null)
                    {
                        InitializeTuPoPart();
                    }
                    // Rows, fight attributes and costs are rebuilt in that order before the part's
                    // own TabChange runs.
                    SetTuPoPart_JiChuAttributeData();
                    SetTuPoPart_FightAttributeData();
                    SetTuPoPart_TuPoXiaoHao();
                    m_tuPoPartLogic.TabChange();
                }
                else
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_ShenGeJueXing_NoOpenClickShengJiOrTuPo"), Localization.Get("STR_ShenGeJueXing_Title_Tupo")));
                }
                break;
        }
        // Runs after every switch, so the up arrows on the skill items just built and the button
        // red points match the manager's state.
        RefreshRedPoint();
    }

    /// <summary>
    /// 设置属性界面基础属性数据
    /// </summary>
    private void SetAttributePart_JiChuAttributeData()
    {
        // Fills the attribute rows with the same fill-the-template-then-clone approach as the
        // tier-up rows. Attributes without a config row are skipped and do not flip the background
        // alternation.
        m_attributePartLogic.m_jiChuShuXingGrid.Clear();
        int curLevel = ShenGeJueXingManager.CurLevel;
        int curJieShu = ShenGeJueXingManager.CurJieShu;
        bool isBg = false;
        ShenGeJueXingShuXing tempShuXing = null;
        List<ShenGeJueXingShuXing> curJieShuShuXingList = ShenGeJueXingManager.GetJiChuAllShuXing(curJieShu, curLevel, ShenGeJueXingTab.AttributePart);
        for (int i = 0; i < curJieShuShuXingList.Count; i++)
        {
            tempShuXing = curJieShuShuXingList[i];
            RoleTipVO roleTipVo = ConfigVO<RoleTipVO>.Instance.GetData(tempShuXing.shuxing_Id);
            if (roleTipVo != null)
            {
                ShenGeJueXingAttributePartItem attributePartItem = new ShenGeJueXingAttributePartItem();
                attributePartItem.m_Attribute_Name = GetLabel("Attribute_Name", m_attributePartLogic.m_jiChuAttributeItem);
                attributePartItem.m_Attribute_Value = GetLabel("Attribute_Value", m_attributePartLogic.m_jiChuAttributeItem);
                attributePartItem.m_bg = GetGameObject("bg", m_attributePartLogic.m_jiChuAttributeItem);
                attributePartItem.m_Attribute_Name.text = roleTipVo.Name;
                // This overload takes the config row itself rather than an id.
                attributePartItem.m_Attribute_Value.text = UIHelper.GetAttributeValueString(roleTipVo, tempShuXing.shuxing_Value);
                GameObject item = NGUITools.AddChild(m_attributePartLogic.m_jiChuShuXingGrid.gameObject, m_attributePartLogic.m_jiChuAttributeItem);
                NGUITools.SetActive(attributePartItem.m_bg, isBg);
                NGUITools.SetActive(item, true);
                isBg = !isBg;
            }
        }
        m_attributePartLogic.m_jiChuShuXingGrid.repositionNow = true;
    }

    /// <summary>
    /// 设置属性界面战斗属性数据
    /// </summary>
    private void SetAttributePart_FightAttributeData()
    {
        // Fills the attribute tab's fight attributes using its "skillItemParent" object as the
        // clone template.
        m_attributePartLogic.m_zhanDouAttributeItemGrid.Clear();
        string[] totalStrs = ShenGeJueXingManager.GetFightShuXingStrs(ShenGeJueXingManager.CurJieShu);
        InitSkillItem(totalStrs, m_attributePartLogic.m_skillItemParent, m_attributePartLogic.m_zhanDouAttributeItemGrid.gameObject, m_attributePartLogic.m_zhanDouAttributeItemGrid, ShenGeJueXingTab.AttributePart);
    }

    /// <summary>
    /// 刷新角色模型
    /// </summary>
    private void RefreshRoleModel()
    {
        // The old loader, the effects and the model children are all removed before the new load
        // starts, so a slow earlier load cannot attach a previous tier's model or effects.
        ClearRoleResLoader();
        ClearShenGeJueXingEffect();
        m_roleModal.ClearAllChildren();

        // The model for the previewed tier m_modelIndex is loaded into the show component, and
        // OnRoleLoadCompleted adds that tier's effects once it arrives.
        m_roleResLoader = UIHelper.ProcessLoadUIRoleModel(m_roleModal, Vector3.zero, Vector3.zero, OnRoleLoadCompleted, GHAStageType.Active, m_modelIndex);
        m_jueXingWaiXianLabel.text = string.Format(Localization.Get("STR_ShenGeJueXing_WaiXianYuLan"), m_modelIndex);
        // Arrow visibility keeps the index in range: at 1 or below only the right arrow shows, at
        // the max only the left, and in between both. With a max of 5, index 5 shows only the left
        // arrow; if the max is 1, the first branch applies.
        if (m_modelIndex <= 1)
        {
            NGUITools.SetActive(m_leftBtn.gameObject, false);
            NGUITools.SetActive(m_rightBtn.gameObject, true);
        }
        else if (m_modelIndex >= ShenGeJueXingManager.GetMaxJieShu())
        {
            NGUITools.SetActive(m_leftBtn.gameObject, true);
            NGUITools.SetActive(m_rightBtn.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(m_leftBtn.gameObject, true);
            NGUITools.SetActive(m_rightBtn.gameObject, true);
        }
    }

    /// <summary>
    /// 模型加载完成
    /// </summary>
    /// <param name="data"></param>
    /// <param name="go"></param>
    private void OnRoleLoadCompleted(RoleLoaderData data, GameObject go)
    {
        // The effects can only be attached once the model object exists, so they are loaded from
        // this callback.
        LoadShenGeJueXingEffect(go);
    }

    /// <summary>
    /// 清除角色模型加载器
    /// </summary>
    private void ClearRoleResLoader()
    {
        // Stops a load still in flight and drops the reference, so a repeat call does nothing.
        if (m_roleResLoader != null)
        {
            m_roleResLoader.Stop();
            m_roleResLoader = null;
        }
    }

    /// <summary>
    /// 播放觉醒动作
    /// </summary>
    public void PlayJueXingAction(bool isShow = true)
    {
        // Works on the first child of the show component. Nothing happens when there is no child,
        // no PlayRoleActions component, or isShow is false.
        if (m_roleModal != null && m_roleModal.ChildGameObjectList != null && m_roleModal.ChildGameObjectList.Count > 0)
        {
            GameObject go = m_roleModal.ChildGameObjectList[0];
            if (go != null)
            {
                PlayRoleActions playRoleActions = go.GetComponent<PlayRoleActions>();
                if (playRoleActions != null)
                {
                    if (isShow)
                    {
                        // The awakening animation is chosen by the role's occupation and replayed
                        // through the attack slot.
                        string tempAnimationName = ShenGeJueXingManager.GetJueXingActionName(Global.Data.roleData.Occupation);
                        playRoleActions.AttackName = tempAnimationName;
                        playRoleActions.PlayAnimationAgain();
                        FxResLoaderData resLoaderData = new FxResLoaderData();
                        resLoaderData.assetName = "JXBS_effect";
                        resLoaderData.parent = go.transform;
                        resLoaderData.localPosition = Vector3.zero;
                        // The burst effect is parented to the model and given the model's layer,
                        // and its local transform is reset to sit at the model's origin. Its
                        // loader is not stored in the effect dictionary.
                        new FxResLoader(resLoaderData, (data, g) =>
                        {
                            if (null == g) return;
                            U3DUtils.ReplaceLayerInChildren(g, go.layer);
                            g.transform.parent = go.transform;
                            g.transform.localScale = Vector3.one;
                            g.transform.localEulerAngles = Vector3.zero;
                            g.transform.localPosition = Vector3.zero;
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// 刷新神格觉醒等级和突破阶数的显示
    /// </summary>
    private void RefreshLevelAndJieShuDisplay()
    {
        // Combat power is taken from the manager for the current level and tier, and both are
        // written into the localized labels.
        int level = ShenGeJueXingManager.CurLevel;
        int js = ShenGeJueXingManager.CurJieShu;
        int attackValue = ShenGeJueXingManager.GetZhanLi(level, js);
        m_zhanLiValue.text = attackValue.ToString();
        m_jueXingJieShuLabel.text = string.Format(Localization.Get("STR_ShenGeJueXing_JueXingJieShu"), js);
        m_jueXingLevelLabel.text = string.Format(Localization.Get("STR_ShenGeJueXing_JueXingLevel"), level);
    }

    /// <summary>
    /// 刷新神格觉醒界面的红点
    /// </summary>
    public void RefreshRedPoint()
    {
        // The skill up arrows are refreshed first, then the tab points from the manager checks.
        RefreshSkillItemUpSprite();
        NGUITools.SetActive(m_tab1_RedPoint, ShenGeJueXingManager.IsCanJiHuo());
        NGUITools.SetActive(m_tab2_RedPoint, ShenGeJueXingManager.IsCanLevelUp());
        NGUITools.SetActive(m_tab3_RedPoint, ShenGeJueXingManager.IsCanTuPo());

        if (m_levelUpPartLogic != null)
        {
            // The buttons' red points copy the tab points through activeSelf, so they must be set
            // after the tab points above. Parts not yet created are skipped.
            NGUITools.SetActive(m_levelUpPartLogic.m_AutoLevelUpBtnRedPoint, m_tab2_RedPoint.activeSelf);
            NGUITools.SetActive(m_levelUpPartLogic.m_LevelUpBtnRedPoint, m_tab2_RedPoint.activeSelf);
        }
        if (m_tuPoPartLogic != null)
        {
            NGUITools.SetActive(m_tuPoPartLogic.m_tuPoBtnRedPoint, m_tab3_RedPoint.activeSelf);
        }
    }

    /// <summary>
    /// 接受服务器返回消息，并刷新界面
    /// </summary>
    /// <param name="type"></param>
    public void ReturnServerInfo(ShenGeClientToServerType type)
    {
        // The top labels and the manager's red point state are refreshed before the work for each
        // reply type.
        RefreshLevelAndJieShuDisplay();
        ShenGeJueXingManager.RefreshShenGeJueXingRedPoint();
        switch (type)
        {
            // An activation reply needs m_attributePartLogic to exist. It is created when the
            // attribute tab opens on load, and then the effect plays and the three attribute
            // sections are rebuilt.
            case ShenGeClientToServerType.JueXing:
            //属性界面
                m_attributePartLogic.PlayJueXingEffect();
                SetAttributePart_JiHuoXiaoHao();
                SetAttributePart_JiChuAttributeData();
                SetAttributePart_FightAttributeData();
                //刷新主界面神格觉醒按钮状态
                {
                    // The main UI's awakening button is refreshed only when that window exists and
                    // is open.
                    MainUILogic mainUILogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
                    if (mainUILogic != null && mainUILogic.isOpen())
                    {
                        mainUILogic.RefreshShenGeJueXingBtnState();
                    }
                }
                
                break;
            //升级界面
            case ShenGeClientToServerType.LevelUp:
                // A level-up reply shows the success hint, rebuilds the rows and lets the level-up
                // part update itself. It needs m_levelUpPartLogic to exist.
                Super.HintMainText(Localization.Get("STR_SHENGJICHENGGONG381"));
                SetLevelUpPartShuXingItem();
                m_levelUpPartLogic.ReturnLevelUp();
                break;
            //突破界面
            case ShenGeClientToServerType.ShengJie:
                // A successful tier-up advances the preview by one tier, the same as pressing the
                // right arrow, unless the top tier is already being previewed.
                if (m_modelIndex < ShenGeJueXingManager.GetMaxJieShu())
                {
                    OnrightBtnClick(null);
                }
                // After the preview step, the tier-up rows, fight attributes and costs are rebuilt
                // for the new current tier. Then the awakening action plays and the success window
                // opens.
                SetTuPoPart_JiChuAttributeData();
                SetTuPoPart_FightAttributeData();
                SetTuPoPart_TuPoXiaoHao();
                PlayJueXingAction(true);
                m_tuPoPartLogic.RefreshTuPoUI();
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenGeJueXingTuPoSuccess, true, false, true, true, null);
                break;
        }
    }

    /// <summary>
    /// 刷新技能项上显示的向上的图片
    /// </summary>
    private void RefreshSkillItemUpSprite()
    {
        // Touches only the items from the grid InitSkillItem built last, setting each one's arrow
        // from the manager check for its id.
        for (int i = 0; i < m_curSkillItemList.Count; i++)
        {
            NGUITools.SetActive(m_curSkillItemList[i].m_upTip, ShenGeJueXingManager.IsDisplaySkillUpSprite(m_curSkillItemList[i].roleTipVo.ID));
        }
    }

    /// <summary>
    /// 加载神格觉醒特效
    /// </summary>
    /// <param name="go"></param>
    private void LoadShenGeJueXingEffect(GameObject go)
    {
        // Reads the comma-separated decoration id list for the previewed tier. Empty entries and
        // ids without a DecorationVO are skipped, and int.Parse requires each entry to be numeric.
        JueXingTuPoVO jueXingTuPoVO = ShenGeJueXingManager.GetCurJueXingTuPoVO(m_modelIndex);
        string[] arr = jueXingTuPoVO.ChangGuiTeXiao.Split(',');
        for (int i = 0; i < arr.Length; ++i)
        {
            if (string.IsNullOrEmpty(arr[i]))
            {
                continue;
            }
            int _id = int.Parse(arr[i]);
            DecorationVO vo = ConfigVO<DecorationVO>.Instance.GetData(_id);
            if (vo == null)
            {
                continue;
            }
            string _resname = vo.ResName;
            if (!string.IsNullOrEmpty(_resname))
            {
                GameObject parentObj = null;
                // Root and Self hang positions attach to the model root. Any other position is
                // resolved to a named child, and the effect is skipped when that child is not
                // found.
                if (vo.HangPos == (int)HangPosType.Root || vo.HangPos == (int)HangPosType.Self)
                {
                    parentObj = go;
                }
                else
                {
                    string hangPosObjName = EffectControl.GetHangPosObjNameByID(vo.HangPos);
                    parentObj = U3DUtils.FindGameObjectByName(go, hangPosObjName);
                }
                if (parentObj == null)
                {
                    continue;
                }

                // The dictionary is keyed by hang position, so if two decorations share a
                // position, only the later one's entry is kept.
                ShenGeJueXingEffect effect = new ShenGeJueXingEffect();
                effect.resName = _resname;
                if (!mShenGeJueXingEffectDic.ContainsKey(vo.HangPos))
                {
                    mShenGeJueXingEffectDic.Add(vo.HangPos, effect);
                }
                else
                {
                    mShenGeJueXingEffectDic[vo.HangPos] = effect;
                }

                FxResLoaderData fxResLoaderData = new FxResLoaderData();
                fxResLoaderData.assetName = _resname;
                fxResLoaderData.HangPos = vo.HangPos;
                fxResLoaderData.parent = parentObj.transform;
                // Passes the "UIRole" layer with the load data, and the callback applies it to the
                // loaded effect.
                fxResLoaderData.layer = LayerMask.NameToLayer("UIRole");
                // The loader is kept on the entry so ClearShenGeJueXingEffect can stop it if it is
                // still loading.
                effect.fxResLoader = new FxResLoader(fxResLoaderData, LoadShenGeJueXingEffectCallBack);
            }
        }
    }

    /// <summary>
    /// Records a finished effect on its dictionary entry. Null results are ignored.
    /// </summary>
    private void LoadShenGeJueXingEffectCallBack(FxResLoaderData data, GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        using (var enumerator = mShenGeJueXingEffectDic.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Key == data.HangPos)
                {
                    // Matching both the hang position and the asset name means a late result for
                    // an entry that has since been replaced is not recorded.
                    if (enumerator.Current.Value.resName == data.assetName)
                    {
                        enumerator.Current.Value.fxResLoader = null;
                        enumerator.Current.Value.effectObj = obj;
                        // Once loaded, the entry drops its loader reference and keeps the object,
                        // so clearing will destroy the object instead of stopping the loader.
                        U3DUtils.ReplaceLayerInChildren(obj, data.layer);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops each pending loader and destroys each loaded effect, then empties the static
    /// dictionary so the next model starts with no entries.
    /// </summary>
    private void ClearShenGeJueXingEffect()
    {
        GameObject effectObject = null;
        FxResLoader fxResLoaderTemp = null;
        using (var enumerator = mShenGeJueXingEffectDic.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                effectObject = enumerator.Current.Value.effectObj;
                fxResLoaderTemp = enumerator.Current.Value.fxResLoader;
                if (fxResLoaderTemp != null)
                {
                    fxResLoaderTemp.Stop();
                    fxResLoaderTemp = null;
                }
                if (effectObject != null)
                {
                    NGUITools.DestroyImmediate(effectObject);
                    effectObject = null;
                }
            }
        }
        mShenGeJueXingEffectDic.Clear();
    }
}
