/*
 * Drives the full-screen window for up to six LingYu entries: it lists them, shows the selected
 * entry's level, gold cost, materials and attribute values, and sends single or repeated upgrade
 * requests. Open creates a LingYuManager, requests the list from the server and loads the layout;
 * OnUILoadFinish binds the widgets, and the server reply enters through InitData, which fills the
 * manager and builds the tiles. Upgrades leave through LingyuUpgrade and return through
 * UpgradeResultDownMsg, which redraws the selected entry, its tile and the red points.
 * Auto-upgrade is a timer in Update gated by bLockUpgradeBtn, a flag that stays set while a
 * request is outstanding.
 */
using System.Collections.Generic;
using AldaRix.UIEngine;
using UnityEngine;
using System;
using AldaRix.Common;
using LitJson;
using AldaRix;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using Server;
using AldaRix.GameFramework.Logic;

/// <summary>
/// Window logic for the LingYu panel; all data comes from LyManager, and the widget fields are only
/// valid after InitUIStaticComponents has run.
/// </summary>
public class LingYuUILogic: SelroRel {
    #region TMUI组件名定义
	protected const string n_GongMing_Btn = "GongMing_Btn";
    protected const string n_AutomaticUpgrade_Btn = "AutomaticUpgrade_Btn";
    protected const string n_ManuallyUpgrade_Btn = "ManuallyUpgrade_Btn";
    protected const string n_UpgradeTarget_Lbl = "UpgradeTarget_Lbl";
    protected const string n_Name_lbl = "Name_lbl";
    protected const string n_FightingValue_Lbl = "FightingValue_Lbl";
    protected const string n_CurrentLevel_Lbl = "CurrentLevel_Lbl";
    protected const string n_NextLevel_Lbl = "NextLevel_Lbl";
    protected const string n_FullLevel_Lbl = "FullLevel_Lbl";
    protected const string n_CostGoldKey_lbl = "CostGoldKey_lbl";
    protected const string n_CostGoldValue_Lbl = "CostGoldValue_Lbl";
    protected const string n_DiamondInsteadDescription_lbl = "DiamondInsteadDescription_lbl";
    protected const string n_AutomaticUpgrade_Lbl = "AutomaticUpgrade_Lbl";
    protected const string n_ManuallyUpgrade_Lbl = "ManuallyUpgrade_Lbl";
    protected const string n_IsAutoDiamondInsteadToggle = "IsAutoDiamondInsteadToggle";
    protected const string n_Lingyu1 = "Lingyu1";
    protected const string n_Lingyu2 = "Lingyu2";
    protected const string n_Lingyu3 = "Lingyu3";
    protected const string n_Lingyu4 = "Lingyu4";
    protected const string n_Lingyu5 = "Lingyu5";
    protected const string n_Lingyu6 = "Lingyu6";
    protected const string n_AttributeItem = "AttributeItem";
    protected const string n_LingYuItem = "LingYuItem";
    protected const string n_Upgrade_Spr = "Upgrade_Spr";
    protected const string n_AttributeGrid = "AttributeGrid";
    protected const string n_UpgradeMaterial = "UpgradeMaterial";
    protected const string n_RedPoint = "RedPoint";
    protected const string n_GongmingUI = "GongmingUI";
    protected const string n_FullLevelObj = "FullLevelObj";
    protected const string n_UnFullLevelObj = "UnFullLevelObj";
    protected const string n_UpgradeEfect = "UpgradeEfect";
    protected const string n_UIObj = "UIObj";
    protected const string n_AutoZhuLingLight = "AutoZhuLingLight";
    protected const string n_Bg_Spr = "Bg_Spr";
    protected const string n_DetailObj = "DetailObj";
    protected const string n_TitleName_Lbl = "TitleName_Lbl";
    protected const string n_Current_Lbl = "Current_Lbl";
    protected const string n_CurCondition_Lbl = "CurCondition_Lbl";
    protected const string n_Next_Lbl = "Next_Lbl";
    protected const string n_NextCondition_Lbl = "NextCondition_Lbl";
    protected const string n_GongmingProperty_Lbl = "GongmingProperty_Lbl";
    protected const string n_BgEventObj = "BgEventObj_Spr";
    protected const string n_CurPropertiesGrid = "CurPropertiesGrid";
    protected const string n_NextPropertiesGrid = "NextPropertiesGrid";

	#endregion

    #region UI模版相关
	//是否是FullScreen窗口（全屏窗口显示时会关闭下层窗口）
	public override E_UIWindow_Level UIWindowLevel ()
	{
		// Full-screen level, so lower windows are closed while this one is shown.
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}
	
	public override E_UIWindows_Type UIWinowsType ()
	{
		return E_UIWindows_Type.E_UIWindow_LingYu;
	}
	
	/// <summary>
	/// Starts the window: creates the manager, sends the list request, then loads the layout; the
	/// widgets are bound later in OnUILoadFinish, and the tiles are built when the list reply
	/// reaches InitData.
	/// </summary>
	public override void Open ()
	{
		//设置为全屏Ui，打开后上层的窗口将会隐藏
        m_bIsFullScreenUI = true;
        LyManager = new LingYuManager();
        // When the window is already open it is closed first, so base.Open runs on a closed
        // window.
        if (isOpen()) {
            Close();
        }
		base.Open();
		// The list request goes out here; its reply is delivered to InitData.
		LyManager.CMD_SPR_GET_WINGLINGYU_LIST_UPMSG();
        LoadUIByPath(UIConst.UI_LINGYUUI_PATH);
        OpenForm();
        // The main content and the upgrade effect stay hidden until data arrives; RefreshUI turns
        // m_UIObj back on.
        UtilityFunctions.SetObjActiveState(m_UIObj, false);
        UtilityFunctions.SetObjActiveState(m_UpgradeEfect, false);
		
        // Shows the network-wait indicator; Close hides it again.
        Super.ShowNetWaiting(null, false);
	}
	
	/// <summary>
	/// Stops auto-upgrade, clears the lock and drops every collection and the manager, so no tile,
	/// highlight or red point reference survives past the close.
	/// </summary>
	public override void Close ()
	{
        UtilityFunctions.SetObjActiveState(m_GongmingUI, false);
        SetAutoUpgradeTxtOfBtn(false);
		Super.HideNetWaiting();
        bLockUpgradeBtn = false;
        LingYuHangingPointList.Clear();
        LingYuHangingPointList = null;
        SelectedSpriteDic.Clear();
        SelectedSpriteDic = null;
        LingYuItemList.Clear();
        LingYuItemList = null;
        LingyuRedPointDic.Clear();
        LingyuRedPointDic = null;
        // The manager is disposed last, after the UI stopped referencing it.
        if (LyManager != null) {
            LyManager.Dispose();
        }
        base.Close();
	}
	
	/// <summary>
	/// Drives auto-upgrade; nothing accumulates while a request is outstanding, because the lock
	/// check wraps the whole timer.
	/// </summary>
	public override void Update (float deltaTime)
	{
        base.Update(deltaTime);
		//这里需要每帧做的事情可以通过重载这个函数来实现
        if (!bLockUpgradeBtn)
        {
            if (BAutomaticUpgrade)
            {
                // Worked case: at 0.016 s per frame the timer reaches 0.304 on the 19th frame,
                // which passes the 0.3 s interval.
                fIntervalTimer += deltaTime;
                if (fIntervalTimer >= fAutomaticIntervalTime)
                {
                    // Subtracting instead of zeroing carries the overshoot, so 0.304 leaves 0.004
                    // toward the next interval.
                    fIntervalTimer -= fAutomaticIntervalTime;
                    if (bLockUpgradeBtn)
                    {
                        bLockUpgradeBtn = false;
                    }
                    if (BAutomaticUpgrade)
                    {
                        // The lock is set before the request so Update sends no further request
                        // until UpgradeResult or SetAutoUpgradeTxtOfBtn(false) clears it.
                        bLockUpgradeBtn = true;
                        LingyuUpgrade(m_IsAutoDiamondInsteadToggle.value);
                    }
                }
            }
        }
	}
	
	#endregion

	#region UI组件初始化
	/// <summary>
	/// Called once the layout from Open has loaded; binds every widget before any data is shown.
	/// </summary>
	protected override void OnUILoadFinish(bool bSuccess)
	{
        InitUIStaticComponents();
	}
	#endregion

    #region 网络服务器消息回调
    /// <summary>
    /// Server reply to the list request: loads the entries into the manager, then builds the view,
    /// telling RefreshUI whether at least one entry is activated.
    /// </summary>
    public void InitData(SCWingLingYuItemList vLingyuItemList)
    {
        LyManager.InitManager(vLingyuItemList.lingyus);
        // Keeps the entries whose WhetherActived is true; only the count is used.
        var vLingyuLocalData = LyManager.LingYuDataList.FindAll(P => {
            bool bW = true;
            return P.WhetherActived == bW;
        });
        RefreshUI(vLingyuLocalData.Count > 0);
    }

    /// <summary>
    /// Server reply to an upgrade request; any code other than Success stops auto mode, which also
    /// clears the request lock.
    /// </summary>
    public void UpgradeResultDownMsg(SCWingLingYuLevel vLingyuItemList) {
        if (vLingyuItemList.ErrorCode != (int)WingLingYuErrorCode.Success) {
            SetAutoUpgradeTxtOfBtn(false);
        }
        switch ((WingLingYuErrorCode) vLingyuItemList.ErrorCode) {
            case WingLingYuErrorCode.Failed:
                break;
            // The manager's selected data is refreshed first, so the redraw below reads the new
            // level.
            case WingLingYuErrorCode.Success:
                LyManager.RefreshSelectedLingyuData();
                // The UI is redrawn only when the reply is for the entry currently selected.
                if (vLingyuItemList.LingYuID == LyManager.SelectedLingYuLocalData.LingyuLocalData.ID) {
                    UpgradeResult(WingLingYuErrorCode.Success);
                    RefreshRedPoint();
                    Dictionary<int, bool> dict = null;
                    // Recomputes the activity tab tips with arguments 5 and true and pushes the
                    // result to the tabs.
                    ActivityTabData.GetListTips(ref dict, 5, true);
                    ActivityTabData.RefreshTips(dict);
                    dict = null;
                }
                break;
            // This code shows a localized main hint; the two not-enough-currency codes below open
            // guide windows, and the other codes do nothing more than stop auto mode.
            case WingLingYuErrorCode.GongNengNotOpen:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_NOGOODENOUGH"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case WingLingYuErrorCode.NotActivate:
                break;
            case WingLingYuErrorCode.LevelFull:
                break;
            case WingLingYuErrorCode.NeedLevelUp:
                break;
            case WingLingYuErrorCode.LevelUpMaterialNotEnough:
                break;
            case WingLingYuErrorCode.LevelUpJinBiNotEnough:
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi,null, string.Empty, string.Empty);
                break;
            case WingLingYuErrorCode.ErrorConfig:
                break;
            case WingLingYuErrorCode.RequestParamErr:
                break;
            case WingLingYuErrorCode.ZuanShiNotEnough:
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);
                break;
            case WingLingYuErrorCode.CostJinBiFailed:
                break;
            case WingLingYuErrorCode.CostZuanShiFailed:
                break;
            case WingLingYuErrorCode.CostGoodsFailed:
                break;
            case WingLingYuErrorCode.WingDataError:
                break;
            case WingLingYuErrorCode.WingLevelNotOpen:
                break;
        }
    }
    #endregion

    #region 事件处理
    /// <summary>
    /// Shows a localized hint in the main hint area.
    /// </summary>
    public void ShowGongMingLabelTip()
    {
        Super.HintMainText(Localization.Get("STR_NINJIHUOXINDELING445"), 0, MainHintLogic.HintIconType.Goods);
    }
	
	/// <summary>
	/// Opens the resonance panel, filling a current and a next section from
	/// LyManager.LingyuGongMingLocalData; each section shows a none text when its data is null.
	/// </summary>
	private void OnGongMing_BtnClick (GameObject go)
	{
        SetAutoUpgradeTxtOfBtn(false);
        UtilityFunctions.SetObjActiveState(m_GongmingUI, true);
        m_TitleName_Lbl.text = TMUITool.GetStringByLocalization("STR_LingYu_UpgradeGongming");
        m_Current_Lbl.text = TMUITool.GetStringByLocalization("STR_LianLu_CurrentResult");
        m_Next_Lbl.text = TMUITool.GetStringByLocalization("STR_LianLu_NextResult");

        var vGongmingLocalData = LyManager.LingyuGongMingLocalData;
        // With no current tier the attribute grid is hidden and the condition reads the localized
        // none text.
        if (vGongmingLocalData.CurrentGongmingLocalData == null)
        {
            UtilityFunctions.SetObjActiveState(m_CurPropertiesGrid.gameObject, false);
            m_CurCondition_Lbl.text = TMUITool.GetStringByLocalization("STR_Common_None");
        }
        else {
            UtilityFunctions.SetObjActiveState(m_CurPropertiesGrid.gameObject, true);
            // The template is filled with Number, Level, the active count and Number again, in
            // that order.
            m_CurCondition_Lbl.text = UtilityFunctions.StringJoin(
                TMUITool.GetStringByLocalization("STR_LingYu_GongmingTargetYes"),
                new string[]{ vGongmingLocalData.CurrentGongmingLocalData.Number.ToString(),
                    vGongmingLocalData.CurrentGongmingLocalData.Level.ToString(),
                    vGongmingLocalData.CurrentActiveCount.ToString(),
                    vGongmingLocalData.CurrentGongmingLocalData.Number.ToString()
                });
            // Attr1 holds "|"-separated "id,value" pairs; the grid is filled only when at least
            // two pairs are present.
            string[] strProperties = vGongmingLocalData.CurrentGongmingLocalData.Attr1.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (strProperties.Length > 1)
                SetGongmingPropertyValue(false, m_CurPropertiesGrid, strProperties);
        }
        if (vGongmingLocalData.NextGongmingLocalData == null)
        {
            UtilityFunctions.SetObjActiveState(m_NextPropertiesGrid.gameObject, false);
            m_NextCondition_Lbl.text = TMUITool.GetStringByLocalization("STR_Common_None");
        }
        else {
            UtilityFunctions.SetObjActiveState(m_NextPropertiesGrid.gameObject, true);
            m_NextCondition_Lbl.text = UtilityFunctions.StringJoin(
                TMUITool.GetStringByLocalization("STR_LingYu_GongmingTargetNo"),
                new string[]{ vGongmingLocalData.NextGongmingLocalData.Number.ToString(),
                    vGongmingLocalData.NextGongmingLocalData.Level.ToString(),
                    vGongmingLocalData.NextActiveCount.ToString(),
                    vGongmingLocalData.NextGongmingLocalData.Number.ToString()
                });
            string[] strProperties = vGongmingLocalData.NextGongmingLocalData.Attr1.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (strProperties.Length > 1)
                SetGongmingPropertyValue(true, m_NextPropertiesGrid, strProperties);
        }

        // Clicking the panel's background closes it; assigning onClick replaces any earlier
        // handler, so reopening the panel does not stack handlers.
        UIEventListener mUIEvtLis = m_BgEventObj.GetComponent<UIEventListener>();
        if (mUIEvtLis != null) {
            mUIEvtLis.onClick = delegate(GameObject F) {
                UtilityFunctions.SetObjActiveState(m_GongmingUI, false);
            };
        }
	}

    /// <summary>
    /// Writes one label per "id,value" pair into the grid under vGongmingHangPoint, reusing
    /// existing children by index and cloning m_GongmingProperty_Lbl for extra pairs, then re-lays
    /// out the grid.
    /// </summary>
    private void SetGongmingPropertyValue(bool bNextPro, GameObject vGongmingHangPoint, string[] strProperties) {
        // NGUI colour tags: next-tier lines are grey throughout, current-tier lines colour only
        // the name.
        string strPropertyFormat = bNextPro ? "[8E8E8FFF]{0}+{1}[-]" : "[8DACC8FF]{0}[-]+{1}";
        string strPropertyFormatPercent = bNextPro ? "[8E8E8FFF]{0}+{1}%[-]" : "[8DACC8FF]{0}[-]+{1}%";
        int nChildrenCount = vGongmingHangPoint.transform.childCount;
        for (int i = 0; i < strProperties.Length; i++) {
            GameObject gongmingObj = null;
            // Children beyond the number of pairs are left as they are.
            if (i < nChildrenCount)
            {
                gongmingObj = vGongmingHangPoint.transform.GetChild(i).gameObject;
            }
            else {
                gongmingObj = NGUITools.AddChild(vGongmingHangPoint, m_GongmingProperty_Lbl.gameObject);
            }
            if (gongmingObj != null) {
                int nProID = 0;
                // A pair whose id has no RoleTipVO entry leaves its label unchanged.
                string[] strPros = strProperties[i].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                int.TryParse(strPros[0], out nProID);
                RoleTipVO vRoleTip = ConfigVO<RoleTipVO>.Instance.GetData(nProID);
                if (vRoleTip != null) {
                    UILabel gpLabel = gongmingObj.GetComponent<UILabel>();
                    if (gpLabel) {
                        // Integer attributes print the raw value; others treat it as a fraction,
                        // so "0.05" prints as 5%.
                        if (RoleTipVO.IsInt(vRoleTip))
                        {
                            int nNum = 0;
                            int.TryParse(strPros[1], out nNum);
                            gpLabel.text = string.Format(strPropertyFormat, vRoleTip.Name, nNum);
                        }
                        else {
                            float fNum = 0;
                            float.TryParse(strPros[1], out fNum);
                            // Worked case: fNum 0.125 formats as name+12.5%.
                            gpLabel.text = string.Format(strPropertyFormatPercent, vRoleTip.Name, fNum * 100);
                        }
                    }
                }
            }
        }
        // Reposition is needed because labels may have been added this call.
        UIGrid mGridLayout = vGongmingHangPoint.GetComponent<UIGrid>();
        if (mGridLayout) {
            mGridLayout.Reposition();
        }
    }

	/// <summary>
	/// Toggles auto-upgrade; the timer in Update does the actual sending.
	/// </summary>
	private void OnAutomaticUpgrade_BtnClick (GameObject go)
	{
        SetAutoUpgradeTxtOfBtn(!BAutomaticUpgrade);
	}

    /// <summary>
    /// Central switch for auto mode: updates the button caption and indicator light, and turning
    /// auto off also clears the request lock, so a manual upgrade is possible again.
    /// </summary>
    private void SetAutoUpgradeTxtOfBtn(bool bAutomatic) {
        BAutomaticUpgrade = bAutomatic;
        if (m_AutomaticUpgrade_Lbl != null)
        {
            m_AutomaticUpgrade_Lbl.text = !BAutomaticUpgrade ? TMUITool.GetStringByLocalization("STR_LingYu_AUTOMATICUPGRADE") : TMUITool.GetStringByLocalization("STR_LingYu_StopUpgrade");
        }
        // The lock is cleared only when stopping; starting leaves it as is.
        if (!BAutomaticUpgrade)
        {
            bLockUpgradeBtn = false;
            UtilityFunctions.SetObjActiveState(m_AutoZhuLingLight, false);
        }
        else {
            UtilityFunctions.SetObjActiveState(m_AutoZhuLingLight, true);
        }
    }
	
	/// <summary>
	/// A manual upgrade always ends auto mode first, then sends one request.
	/// </summary>
	private void OnManuallyUpgrade_BtnClick (GameObject go)
	{
        SetAutoUpgradeTxtOfBtn(false);
        ManuallyUpgrade();
	}

    /// <summary>
    /// Tile click handler; the tile's name is its entry ID, set in RefreshUI.
    /// </summary>
    private void OnSelectedLingYuItem(GameObject go)
    {
        // The detail panel is redrawn only when the selection actually changed.
        if (SelectedLingYuItem(go.name))
        {
            RefreshSelectedPropertiesValue();
        }
    }
    #endregion

    #region 刷新UI
    /// <summary>
    /// Builds or reuses one tile per manager entry at the hanging point with the same index, so the
    /// manager must hold at most six entries, matching the list filled in InitUIStaticComponents.
    /// </summary>
    private void RefreshUI(bool bWhetherHasActived) {
        UtilityFunctions.SetObjActiveState(m_UIObj, true);
        UtilityFunctions.SetObjActiveState(m_GongmingUI, false);
        m_IsAutoDiamondInsteadToggle.startsActive = false;
        for (int i = 0; i < LyManager.LingYuDataList.Count; i++)
        {
            GameObject vLingyuItemObj = null;
            // The first child of an anchor is reused as its tile; otherwise a copy of m_LingYuItem
            // is created there.
            if (LingYuHangingPointList[i].transform.childCount > 0){
                vLingyuItemObj = LingYuHangingPointList[i].transform.GetChild(0).gameObject;
            }else {
                vLingyuItemObj = NGUITools.AddChild(LingYuHangingPointList[i], m_LingYuItem);
            }
            if (vLingyuItemObj)
            {
                // Naming the tile with the entry ID lets OnSelectedLingYuItem, RefreshRedPoint and
                // UpgradeResult map a tile back to its data.
                vLingyuItemObj.name = LyManager.LingYuDataList[i].LingyuLocalData.ID.ToString();
                vLingyuItemObj.transform.localPosition = Vector3.zero;
            }
            RefreshLingYuItemUI(vLingyuItemObj, LyManager.LingYuDataList[i]);
            // Each call appends, so LingYuItemList grows with every RefreshUI.
            LingYuItemList.Add(vLingyuItemObj);
        }
        // The upgrade-target text is set whether or not any entry is active.
        RefreshGongmingTarget();
		// With no activated entry the detail area stays hidden and neither the selected properties
		// nor the red points are drawn.
		if (bWhetherHasActived)
		{
            UtilityFunctions.SetObjActiveState(m_DetailObj, true);
            var nCount = LyManager.LingYuDataList.FindAll(P => { bool bW = true; return P.WhetherActived == bW; }).Count;
            if (nCount > 0)
            {
                RefreshSelectedPropertiesValue();
            }
            RefreshRedPoint();   
		}
		else 
		{
            UtilityFunctions.SetObjActiveState(m_DetailObj, false);
		}	
    }

    /// <summary>
    /// Shows progress toward the next resonance tier, or the current tier when there is no next
    /// one; in that case CurrentGongmingLocalData must be non-null.
    /// </summary>
    private void RefreshGongmingTarget() {
        if (LyManager.LingyuGongMingLocalData.NextGongmingLocalData != null)
        {
            m_UpgradeTarget_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_LingYu_UpgradeTarget"),
                                                     LyManager.LingyuGongMingLocalData.NextActiveCount,
                                                     LyManager.LingyuGongMingLocalData.NextGongmingLocalData.Number,
                                                     LyManager.LingyuGongMingLocalData.NextGongmingLocalData.Number,
                                                     LyManager.LingyuGongMingLocalData.NextGongmingLocalData.Level);
        }
        else
        {
            m_UpgradeTarget_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_LingYu_UpgradeTarget"),
                                                     LyManager.LingyuGongMingLocalData.CurrentActiveCount,
                                                     LyManager.LingyuGongMingLocalData.CurrentGongmingLocalData.Number,
                                                     LyManager.LingyuGongMingLocalData.CurrentGongmingLocalData.Number,
                                                     LyManager.LingyuGongMingLocalData.CurrentGongmingLocalData.Level);
        }
    }
	
	/// <summary>
	/// Fills one tile: level or unlock text, icon, selection highlight and red point, and registers
	/// its highlight and red point objects under the entry ID.
	/// </summary>
	private void RefreshLingYuItemUI (GameObject vLingyuItemObj, LingYuLocalData vLocalData)
	{
        GameObject selectedObj = GetGameObject("Selected_Spr", vLingyuItemObj);
        // The clickable child is found by the entry ID as its name.
        GameObject activedObj = GetGameObject(vLocalData.LingyuLocalData.ID.ToString(), vLingyuItemObj);
        GameObject redPointObj = GetGameObject(n_RedPoint, vLingyuItemObj);
        UILabel mLockLabel = GetLabel("WingLevel_Lbl", vLingyuItemObj);
        UILabel mLevelLabel = GetLabel("Level_Lbl", vLingyuItemObj);
        UISprite mIconSpr = GetSprite("Icon_Tex", vLingyuItemObj);
        UtilityFunctions.SetObjActiveState(selectedObj, false);
        int nLingyuitemObjId = 0;
        int.TryParse(vLingyuItemObj.name, out nLingyuitemObjId);
        // The red point key comes from the tile name, which RefreshUI set to the same ID; the
        // first registration for an ID is kept.
        if (!LingyuRedPointDic.ContainsKey(nLingyuitemObjId)) {
            LingyuRedPointDic.Add(nLingyuitemObjId, redPointObj);
        }
        if (!SelectedSpriteDic.ContainsKey(vLocalData.LingyuLocalData.ID))
        {
            SelectedSpriteDic.Add(vLocalData.LingyuLocalData.ID, selectedObj);
        }
        // Subscribes with +=, so each call on the same tile adds another subscription to
        // OnSelectedLingYuItem.
        UIEventListener mUIEvtLis = activedObj.GetComponent<UIEventListener>();
        if (mUIEvtLis != null)
        {
            mUIEvtLis.onClick += OnSelectedLingYuItem;
        }     
		// Inactive tiles show the unlock level text instead of the current level.
		if (vLocalData.WhetherActived)
		{
            UtilityFunctions.SetObjActiveState(mLockLabel.gameObject, false);
            UtilityFunctions.SetObjActiveState(mLevelLabel.gameObject, true);
			mLevelLabel.text = string.Format(TMUITool.GetStringByLocalization("STR_LEVEL"),vLocalData.LingyuLevelLocalData.Level);
            mIconSpr.spriteName = vLocalData.LingyuLocalData.Icon;
            if (vLocalData.LingyuLocalData.ID == LyManager.SelectedLingYuLocalData.LingyuLocalData.ID)
            {
                UtilityFunctions.SetObjActiveState(selectedObj, true);
            }
            // Here the red point is decided from the manager's selected entry: hidden at max
            // level, otherwise shown only when the material check passes and its gold cost does
            // not exceed Money1.
            if (LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData == null)
            {
                UtilityFunctions.SetObjActiveState(redPointObj, false);
            }
            else {
                // Worked case: a next-level Gold of 5000 with Money1 at 4000 hides the red point
                // even though the materials suffice.
                if (LyManager.CheckWhetherHasEnoughMat(false, false, 0)) {
                    if (LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData.Gold > Global.Data.roleData.Money1) {
                        UtilityFunctions.SetObjActiveState(redPointObj, false);
                    }
                    else {
                        UtilityFunctions.SetObjActiveState(redPointObj, true);
                    }
                }
                else {
                    UtilityFunctions.SetObjActiveState(redPointObj, false);
                }
            }
		}
		else 
		{
            UtilityFunctions.SetObjActiveState(mLockLabel.gameObject, true);
            UtilityFunctions.SetObjActiveState(mLevelLabel.gameObject, false);
            mLockLabel.text = string.Format(TMUITool.GetStringByLocalization("STR_LingYu_WingLevel") , vLocalData.LingyuLocalData.Level);
		}
	}

    /// <summary>
    /// Recomputes every registered red point from the entry with that ID: shown only when the
    /// material check for that ID passes, a next level exists and its Gold is at most Money1.
    /// </summary>
    private void RefreshRedPoint() {
        var vPairItem = LingyuRedPointDic.GetEnumerator();
        while (vPairItem.MoveNext())
        {
            KeyValuePair<int, GameObject> vRedPointItem = vPairItem.Current;
            // CheckWhetherHasEnoughMat receives the entry ID as its third argument, with both
            // flags false.
            if (LyManager.CheckWhetherHasEnoughMat(false, false, vRedPointItem.Key))
            {
                var vLocalData = LyManager.LingYuDataList.Find(P => P.LingyuLocalData.ID == vRedPointItem.Key);
                if (vLocalData.LingyuNextLevelLocalData != null)
                {
                    // Equal gold and cost counts as affordable, so the red point shows.
                    if (vLocalData.LingyuNextLevelLocalData.Gold > Global.Data.roleData.Money1)
                    {
                        UtilityFunctions.SetObjActiveState(vRedPointItem.Value, false);
                    }
                    else {
                        UtilityFunctions.SetObjActiveState(vRedPointItem.Value, true);
                    }
                }
                else {
                    UtilityFunctions.SetObjActiveState(vRedPointItem.Value, false);
                }
            }
            else {
                UtilityFunctions.SetObjActiveState(vRedPointItem.Value, false);
            }
        }
        // The dictionary enumerator is disposed explicitly since it is driven by hand rather than
        // by foreach.
        vPairItem.Dispose();
    }

    /// <summary>
    /// Sets the lock before sending, the same way Update does for auto mode.
    /// </summary>
    private void ManuallyUpgrade() {
        bLockUpgradeBtn = true;
        LingyuUpgrade(m_IsAutoDiamondInsteadToggle.value);
    }

    /// <summary>
    /// Redraws the detail area for the selected entry: name, power, level labels, gold cost,
    /// materials and one row per attribute.
    /// </summary>
    private void RefreshSelectedPropertiesValue() {
        // GetLevelProperties is called before CurrentLevelPropertyDic and NextLevelPropertyDic are
        // read below.
        LyManager.GetLevelProperties();
        m_Name_lbl.text = LyManager.SelectedLingYuLocalData.LingyuLocalData.Name;
        m_FightingValue_Lbl.text = LyManager.SelectedLingYuLocalData.LingyuLevelLocalData.Attr1PowerNum.ToString();
        int nLineNum = 0;
        // Full level means the selected entry has no next-level data; then neither cost nor
        // materials are drawn.
        bool bFullLevel = LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData == null;
        if (bFullLevel)
        {
            UtilityFunctions.SetObjActiveState(m_FullLevelObj, true);
            UtilityFunctions.SetObjActiveState(m_UnFullLevelObj, false);
            UtilityFunctions.SetObjActiveState(m_FullLevel_Lbl.gameObject, true);
            UtilityFunctions.SetObjActiveState(m_Upgrade_Spr, false);
            m_FullLevel_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_LEVEL"),
                LyManager.SelectedLingYuLocalData.LingyuLevelLocalData.Level);
        }
        else
        {
            UtilityFunctions.SetObjActiveState(m_FullLevelObj, false);
            UtilityFunctions.SetObjActiveState(m_UnFullLevelObj, true);
            UtilityFunctions.SetObjActiveState(m_FullLevel_Lbl.gameObject, false);
            UtilityFunctions.SetObjActiveState(m_Upgrade_Spr, true);
            m_CurrentLevel_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_LEVEL"),
                LyManager.SelectedLingYuLocalData.LingyuLevelLocalData.Level);
            m_NextLevel_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_LEVEL"),
                LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData.Level);
            // The cost turns red through an NGUI colour tag when Money1 is below the gold needed.
            if (Global.Data.roleData.Money1 >= LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData.Gold)
            {
                m_CostGoldValue_Lbl.text = LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData.Gold.ToString();
            }
            else
            {
                m_CostGoldValue_Lbl.text = string.Format("[F94F4FFF]{0}[-]", LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData.Gold);
            }
            RefreshUpgradeMaterial();
        }
        // Rows are reused by index from the attribute grid and created from m_AttributeItem when
        // missing; rows past the dictionary size are left as they are.
        var vPairItem = LyManager.CurrentLevelPropertyDic.GetEnumerator();
        while (vPairItem.MoveNext())
        {
            KeyValuePair<int, int> vCurPro = vPairItem.Current;
            GameObject mPropertyObj = null;
            if (m_AttributeGrid.transform.childCount > nLineNum)
            {
                mPropertyObj = m_AttributeGrid.transform.GetChild(nLineNum).gameObject;
            }else
            {
                mPropertyObj = NGUITools.AddChild(m_AttributeGrid, m_AttributeItem);
            }
            if (mPropertyObj) {
                mPropertyObj.name = vCurPro.Key.ToString();
            }
            // Below full level every current attribute key must also be in NextLevelPropertyDic; a
            // missing key throws KeyNotFoundException.
            int nNextProvalue = bFullLevel ? 0 : LyManager.NextLevelPropertyDic[vCurPro.Key];
            RefreshCurLevelPropertieItemUI(mPropertyObj, bFullLevel,
                                           vCurPro.Key, vCurPro.Value,
                                           nNextProvalue, nLineNum);
            nLineNum++;
        }
        vPairItem.Dispose();
        UIGrid mAttributeGridLayout = m_AttributeGrid.GetComponent<UIGrid>();
        if (mAttributeGridLayout)
        {
            mAttributeGridLayout.Reposition();
        }
    }
	
	/// <summary>
	/// Fills one attribute row; at full level only the current value is shown in the add label,
	/// otherwise current and next values with the arrow.
	/// </summary>
	private void RefreshCurLevelPropertieItemUI (GameObject vPropertyItemObj, bool bFullLevel, 
                                                       int nCurProId, int nCurProValue, 
                                                       int nNextProValue, int nLineNum)
	{
        UISprite mUpDownSpr = GetSprite("jiantou", vPropertyItemObj);
        UISprite mBgSpr = GetSprite("txtbak", vPropertyItemObj);
        UILabel mAttributeName = GetLabel("AttributeName", vPropertyItemObj);
        UILabel mAttributeValue = GetLabel("AttributeLabel", vPropertyItemObj);
        UILabel mAttributeAddValue = GetLabel("AttributeAddLabel", vPropertyItemObj);
        // Rows 1, 3, 5 and so on show the background stripe, giving alternating bands.
        if (nLineNum % 2 > 0)
        {
            UtilityFunctions.SetObjActiveState(mBgSpr.gameObject, true);
        }
        else {
            UtilityFunctions.SetObjActiveState(mBgSpr.gameObject, false);
        }
        RoleTipVO vRoleTip = ConfigVO<RoleTipVO>.Instance.GetData(nCurProId);
        if (vRoleTip != null) {
            mAttributeName.text = vRoleTip.Name;
            // Rows whose attribute id has no RoleTipVO entry are left unchanged.
            if (bFullLevel) 
            {
                UtilityFunctions.SetObjActiveState(mUpDownSpr.gameObject, false);
                UtilityFunctions.SetObjActiveState(mAttributeValue.gameObject, false);
                mAttributeAddValue.text = nCurProValue.ToString();
            } else 
            {
                UtilityFunctions.SetObjActiveState(mUpDownSpr.gameObject, true);
                UtilityFunctions.SetObjActiveState(mAttributeValue.gameObject, true);
                mAttributeValue.text = nCurProValue.ToString();
                mAttributeAddValue.text = string.Format("[7AE47AFF]{0}[-]", nNextProValue);
            }
        }
	}

    /// <summary>
    /// Fills the material slots from the next level's "|"-separated Item string and updates the
    /// upgrade button's red point.
    /// </summary>
    private void RefreshUpgradeMaterial() {
        int nMatChildCount = m_UpgradeMaterial.transform.childCount;
        string[] strMatList = LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData.Item.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        // The loop runs over the slot children, so Item must have at least as many entries as
        // there are slots or strMatList[i] throws.
        for (int i = 0; i < nMatChildCount; i++) {
            GoodsIcon goodIcon = null;
            Transform vMatTrans = m_UpgradeMaterial.transform.GetChild(i);
            // A slot's existing GoodsIcon is reused; a new one is created and parented to the slot
            // otherwise.
            if (vMatTrans.childCount > 0)
            {
                goodIcon = vMatTrans.GetChild(0).GetComponent<GoodsIcon>();
            }
            if (goodIcon == null)
            {
                goodIcon = GetGoodsIcon(null);
                goodIcon.SetPartent(vMatTrans);
            }
            GoodsData vGoodData = GoodsManager.Parse(strMatList[i], true);
            goodIcon.goodsData = vGoodData;
            goodIcon.NeedGoodsCount = vGoodData.NeedCount;
            // vGoodData is declared inside the loop, so each slot's click opens the guide for its
            // own item.
            goodIcon.OnMouseButtonUp = (GameObject p) => {
                Super.ShowGuideWindow(vGoodData.GoodsID, null, string.Empty, string.Empty);
            };
        }
        // Unlike the tile red points, this check passes the diamond-instead toggle.
        if (LyManager.CheckWhetherHasEnoughMat(m_IsAutoDiamondInsteadToggle.value, false, 0))
        {
            if (LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData.Gold > Global.Data.roleData.Money1)
            {
                UtilityFunctions.SetObjActiveState(m_RedPoint, false);
            }
            else {
                UtilityFunctions.SetObjActiveState(m_RedPoint, true);
            }
        }
        else {
            UtilityFunctions.SetObjActiveState(m_RedPoint, false);
        }
    }
    #endregion

    #region 辅助工具
    /// <summary>
    /// Handles a successful upgrade: clears the lock, stops auto mode once max level is reached,
    /// redraws the details, plays the effect and refreshes the tile and resonance target.
    /// </summary>
    private void UpgradeResult(WingLingYuErrorCode nResultCode) {
        bLockUpgradeBtn = false;
        if (nResultCode != WingLingYuErrorCode.Success) {
            SetAutoUpgradeTxtOfBtn(false);
            return;
        }
        // At max level there is nothing further to upgrade, so auto mode ends here.
        if (LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData == null)
        {
            SetAutoUpgradeTxtOfBtn(false);
        }
        RefreshSelectedPropertiesValue();
        // Turning the effect off then on restarts it when two upgrades arrive close together.
        UtilityFunctions.SetObjActiveState(m_UpgradeEfect, false);
        // Entry ID minus one selects the hanging point, so IDs 1 to 6 map to m_Lingyu1 to
        // m_Lingyu6.
        m_UpgradeEfect.transform.parent = LingYuHangingPointList[LyManager.SelectedLingYuLocalData.LingyuLocalData.ID - 1].transform.parent;
        m_UpgradeEfect.transform.position = LingYuHangingPointList[LyManager.SelectedLingYuLocalData.LingyuLocalData.ID - 1].transform.position;
        UtilityFunctions.SetObjActiveState(m_UpgradeEfect, true);
        // The effect is hidden again after 1.5 seconds.
        UIHelper.DelayInvoke(1.5f, delegate(object e, EventArgs f) {
            UtilityFunctions.SetObjActiveState(m_UpgradeEfect, false);
        });

        // The tile is found by its name, which RefreshUI set to the entry ID.
        var vSelectedLingyuItem = LingYuItemList.Find(P => { return P.name == LyManager.SelectedLingYuLocalData.LingyuLocalData.ID.ToString(); });
        if (vSelectedLingyuItem)
        {
            RefreshLingYuItemUI(vSelectedLingyuItem, LyManager.SelectedLingYuLocalData);
        }
        RefreshGongmingTarget();  
    }

    /// <summary>
    /// Changes the selection to the entry whose ID is the tile name; returns false without changes
    /// for the current entry or an inactive one.
    /// </summary>
    private bool SelectedLingYuItem(string strId) {
        int nSelectedId = 0;
        // A name that does not parse leaves the ID at 0.
        int.TryParse(strId, out nSelectedId);
        var vSelectedItem = LyManager.LingYuDataList.Find(P => P.LingyuLocalData.ID == nSelectedId);
        var vCurID = LyManager.SelectedLingYuLocalData.LingyuLocalData.ID;
        // An ID not found in the list is not rejected here, so the switch proceeds.
        if (nSelectedId == vCurID || (vSelectedItem != null && (!vSelectedItem.WhetherActived)))
        {
            return false;
        }
        SetAutoUpgradeTxtOfBtn(false);
        // Both IDs must be keys of SelectedSpriteDic, filled in RefreshLingYuItemUI, or the
        // indexer throws.
        UtilityFunctions.SetObjActiveState(SelectedSpriteDic[vCurID], false);
        // The new highlight is turned on only when the manager accepts the selection, but true is
        // returned either way.
        if (LyManager.SelectedLingYuItem(nSelectedId)) {
            UtilityFunctions.SetObjActiveState(SelectedSpriteDic[nSelectedId], false);
            UtilityFunctions.SetObjActiveState(SelectedSpriteDic[nSelectedId], true);
        }
        return true;
    }

    /// <summary>
    /// Sends one upgrade request for the selected entry, either with materials or with diamonds
    /// covering missing materials, after checking gold and diamonds locally; paths that send
    /// nothing end auto mode.
    /// </summary>
    private void LingyuUpgrade(bool bInstead) {
        EUpgradeType eUpgradeType = EUpgradeType.EMaterial;
        string[] strArrMaterial = LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData.Item.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        // Item needs at least two "|"-separated entries; with fewer, no request is sent.
        if (strArrMaterial.Length < 2)
        {
            return;
        }
        // The second argument true is passed only here; the display checks pass false.
        if (!LyManager.CheckWhetherHasEnoughMat(bInstead, true, 0)) {
            if (bInstead)
            {
                // Only the first two materials are priced in diamonds.
                int nDiamond = 0;
                GoodsData vGoodInfo = GoodsManager.Parse(strArrMaterial[0], true);
                // Worked case: NeedCount 10, GCount 4 and ZuanShiPrice 20 add 6 × 20 = 120
                // diamonds.
                if (vGoodInfo.GCount <= vGoodInfo.NeedCount)
                {
                    GoodVO vGoodConfig = ConfigVO<GoodVO>.Instance.GetData(vGoodInfo.GoodsID);
                    nDiamond += (vGoodInfo.NeedCount-vGoodInfo.GCount) * vGoodConfig.ZuanShiPrice;
                }
                vGoodInfo = GoodsManager.Parse(strArrMaterial[1], true);
                if (vGoodInfo.GCount <= vGoodInfo.NeedCount)
                {
                    GoodVO vGoodConfig = ConfigVO<GoodVO>.Instance.GetData(vGoodInfo.GoodsID);
                    nDiamond += (vGoodInfo.NeedCount-vGoodInfo.GCount) * vGoodConfig.ZuanShiPrice;
                }

                // With AutoLingYu set, a confirmation box is shown first; confirming sends the
                // diamond request if UserMoney covers nDiamond, and cancelling ends auto mode.
                if (Global.Data.AutoLingYu)
                {
                    TMUITool.MessageBoxCanSelect(TMUITool.GetStringByLocalization("STR_LingYu_DiamondInsteadMat"), delegate(GameObject e) {
                        if (Global.Data.roleData.UserMoney < nDiamond)
                        {
                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao,null, string.Empty, string.Empty);
                            SetAutoUpgradeTxtOfBtn(false);
                        }
                        else {
                            eUpgradeType = EUpgradeType.EDiamond;
                            LyManager.CMD_SPR_WINGLINGYU_UPLEVEL_UPMSG(LyManager.SelectedLingYuLocalData.LingyuLocalData.ID, eUpgradeType);
                        }
                    }, delegate(GameObject e) {
                        SetAutoUpgradeTxtOfBtn(false);
                    }, MsgBoxUILogic.MsgBoxBtnType.IsLingYu, 40, nDiamond);
                }
                else {
                    // Without the box, both diamonds and gold are checked before the request is
                    // sent.
                    if (Global.Data.roleData.UserMoney >= nDiamond)
                    {
                        eUpgradeType = EUpgradeType.EDiamond;
                        if (LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData.Gold > Global.Data.roleData.Money1)
                        {
                            SetAutoUpgradeTxtOfBtn(false);
                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi,null, string.Empty, string.Empty);
                            return;
                        }
                        LyManager.CMD_SPR_WINGLINGYU_UPLEVEL_UPMSG(LyManager.SelectedLingYuLocalData.LingyuLocalData.ID, eUpgradeType);
                    }
                    else {
                        SetAutoUpgradeTxtOfBtn(false);
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao,null, string.Empty, string.Empty);
                        return;
                    }
                }
            }
            else
            {
                // Materials are short and diamonds may not replace them, so nothing is sent and
                // auto mode ends, which clears the lock.
                SetAutoUpgradeTxtOfBtn(false);
                return;
            }
        } else {
            // Materials suffice, so only gold is checked.
            eUpgradeType = EUpgradeType.EMaterial;
            int nNeedGold = LyManager.SelectedLingYuLocalData.LingyuNextLevelLocalData.Gold;
            if (nNeedGold > Global.Data.roleData.Money1)
            {
                SetAutoUpgradeTxtOfBtn(false);
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi,null,string.Empty,string.Empty);
                return;
            }
            LyManager.CMD_SPR_WINGLINGYU_UPLEVEL_UPMSG(LyManager.SelectedLingYuLocalData.LingyuLocalData.ID, eUpgradeType);
        }
    }

    /// <summary>
    /// Binds every named widget, wires the three buttons, sets fixed captions and fills the
    /// hanging-point list; RefreshUI indexes this list, so it must be filled before InitData runs.
    /// </summary>
    private void InitUIStaticComponents()
    {
        m_GongMing_Btn = GetTMButton(n_GongMing_Btn);
        m_AutomaticUpgrade_Btn = GetTMButton(n_AutomaticUpgrade_Btn);
        m_ManuallyUpgrade_Btn = GetTMButton(n_ManuallyUpgrade_Btn);
        m_UpgradeTarget_Lbl = GetLabel(n_UpgradeTarget_Lbl);
        m_Name_lbl = GetLabel(n_Name_lbl);
        m_FightingValue_Lbl = GetLabel(n_FightingValue_Lbl);
        m_CurrentLevel_Lbl = GetLabel(n_CurrentLevel_Lbl);
        m_NextLevel_Lbl = GetLabel(n_NextLevel_Lbl);
        m_FullLevel_Lbl = GetLabel(n_FullLevel_Lbl);
        m_CostGoldKey_lbl = GetLabel(n_CostGoldKey_lbl);
        m_CostGoldValue_Lbl = GetLabel(n_CostGoldValue_Lbl);
        m_DiamondInsteadDescription_lbl = GetLabel(n_DiamondInsteadDescription_lbl);
        m_AutomaticUpgrade_Lbl = GetLabel(n_AutomaticUpgrade_Lbl);
        m_ManuallyUpgrade_Lbl = GetLabel(n_ManuallyUpgrade_Lbl);
        m_IsAutoDiamondInsteadToggle = GetToggle(n_IsAutoDiamondInsteadToggle);
        m_Lingyu1 = GetGameObject(n_Lingyu1);
        m_Lingyu2 = GetGameObject(n_Lingyu2);
        m_Lingyu3 = GetGameObject(n_Lingyu3);
        m_Lingyu4 = GetGameObject(n_Lingyu4);
        m_Lingyu5 = GetGameObject(n_Lingyu5);
        m_Lingyu6 = GetGameObject(n_Lingyu6);
        m_AttributeItem = GetGameObject(n_AttributeItem);
        m_LingYuItem = GetGameObject(n_LingYuItem);
        m_Upgrade_Spr = GetGameObject(n_Upgrade_Spr);
        m_AttributeGrid = GetGameObject(n_AttributeGrid);
        m_UpgradeMaterial = GetGameObject(n_UpgradeMaterial);
        m_RedPoint = GetGameObject(n_RedPoint);
        m_GongmingUI = GetGameObject(n_GongmingUI);
        m_FullLevelObj = GetGameObject(n_FullLevelObj);
        m_UnFullLevelObj = GetGameObject(n_UnFullLevelObj);
        m_UpgradeEfect = GetGameObject(n_UpgradeEfect);
        m_UIObj = GetGameObject(n_UIObj);
        m_AutoZhuLingLight = GetGameObject(n_AutoZhuLingLight);
        m_Bg_Spr = GetGameObject(n_Bg_Spr);
        m_DetailObj = GetGameObject(n_DetailObj);
        // The resonance panel's widgets are looked up under m_GongmingUI.
        m_TitleName_Lbl = GetLabel(n_TitleName_Lbl,m_GongmingUI);
        m_Current_Lbl = GetLabel(n_Current_Lbl,m_GongmingUI);
        m_CurCondition_Lbl = GetLabel(n_CurCondition_Lbl,m_GongmingUI);
        m_Next_Lbl = GetLabel(n_Next_Lbl,m_GongmingUI);
        m_NextCondition_Lbl = GetLabel(n_NextCondition_Lbl,m_GongmingUI);
        m_GongmingProperty_Lbl = GetLabel(n_GongmingProperty_Lbl, m_GongmingUI);
        m_BgEventObj = GetGameObject(n_BgEventObj, m_GongmingUI);
        m_CurPropertiesGrid = GetGameObject(n_CurPropertiesGrid, m_GongmingUI);
        m_NextPropertiesGrid = GetGameObject(n_NextPropertiesGrid, m_GongmingUI);

        // Assignment replaces any earlier handler on each button.
        m_GongMing_Btn.MouseLeftButtonUp = OnGongMing_BtnClick;
        m_AutomaticUpgrade_Btn.MouseLeftButtonUp = OnAutomaticUpgrade_BtnClick;
        m_ManuallyUpgrade_Btn.MouseLeftButtonUp = OnManuallyUpgrade_BtnClick;
        m_CostGoldKey_lbl.text = TMUITool.GetStringByLocalization("STR_ZHULING_COST");
        m_DiamondInsteadDescription_lbl.text = TMUITool.GetStringByLocalization("STR_ZHULING_CHANGE");
        m_AutomaticUpgrade_Lbl.text = TMUITool.GetStringByLocalization("STR_LingYu_AUTOMATICUPGRADE");
        m_ManuallyUpgrade_Lbl.text = TMUITool.GetStringByLocalization("STR_LingYu_UPGRADE");

        // Order matters: index i here hosts manager entry i, and UpgradeResult uses ID minus one
        // on the same list.
        LingYuHangingPointList.Add(m_Lingyu1);
        LingYuHangingPointList.Add(m_Lingyu2);
        LingYuHangingPointList.Add(m_Lingyu3);
        LingYuHangingPointList.Add(m_Lingyu4);
        LingYuHangingPointList.Add(m_Lingyu5);
        LingYuHangingPointList.Add(m_Lingyu6);
    }

	#endregion

    #region UI数据成员定义

    /// <summary>
    /// Holds the entry data and the selection, and sends the requests; created in Open and disposed
    /// in Close.
    /// </summary>
    private LingYuManager LyManager;

    /// <summary>
    /// The six anchors for the tiles, in order, filled by InitUIStaticComponents.
    /// </summary>
    private List<GameObject> LingYuHangingPointList = new List<GameObject>();

    /// <summary>
    /// Selection highlight object per entry ID, filled by RefreshLingYuItemUI.
    /// </summary>
    private DictionaryView<int,GameObject> SelectedSpriteDic = new DictionaryView<int,GameObject>();

    /// <summary>
    /// Tile objects, named by entry ID, searched by name in UpgradeResult.
    /// </summary>
    private List<GameObject> LingYuItemList = new List<GameObject>();

    /// <summary>
    /// Red point object per entry ID, recomputed by RefreshRedPoint.
    /// </summary>
    private DictionaryView<int, GameObject> LingyuRedPointDic = new DictionaryView<int, GameObject>();

    /// <summary>
    /// True while auto-upgrade is on; change it only through SetAutoUpgradeTxtOfBtn so the caption,
    /// light and lock stay in step.
    /// </summary>
    private bool BAutomaticUpgrade;

    /// <summary>
    /// Seconds between automatic requests.
    /// </summary>
    private float fAutomaticIntervalTime = 0.3f;

    /// <summary>
    /// Time accumulated toward the next automatic request; the overshoot is kept between requests.
    /// </summary>
    private float fIntervalTimer;

    /// <summary>
    /// Set while an upgrade request is outstanding; blocks Update from sending, and is cleared by
    /// UpgradeResult or by turning auto mode off.
    /// </summary>
    private bool bLockUpgradeBtn;
	
	protected TMButton m_GongMing_Btn;
	
	protected TMButton m_AutomaticUpgrade_Btn;
	
	protected TMButton m_ManuallyUpgrade_Btn;
	
	protected UILabel m_UpgradeTarget_Lbl;
	
	protected UILabel m_Name_lbl;
	
	protected UILabel m_FightingValue_Lbl;
	
	protected UILabel m_CurrentLevel_Lbl;
	
	protected UILabel m_NextLevel_Lbl;
	
	protected UILabel m_FullLevel_Lbl;
	
	protected UILabel m_CostGoldKey_lbl;
	
	protected UILabel m_CostGoldValue_Lbl;
	
	protected UILabel m_DiamondInsteadDescription_lbl;
	
	protected UILabel m_AutomaticUpgrade_Lbl;
	
	protected UILabel m_ManuallyUpgrade_Lbl;
	
	protected UIToggle m_IsAutoDiamondInsteadToggle;
	
	protected GameObject m_Lingyu1;
	
	protected GameObject m_Lingyu2;
	
	protected GameObject m_Lingyu3;
	
	protected GameObject m_Lingyu4;
	
	protected GameObject m_Lingyu5;
	
	protected GameObject m_Lingyu6;
	
	protected GameObject m_AttributeItem;
	
	protected GameObject m_LingYuItem;
	
	protected GameObject m_Upgrade_Spr;
	
	protected GameObject m_AttributeGrid;
	
	protected GameObject m_UpgradeMaterial;
	
	protected GameObject m_RedPoint;
	
	protected GameObject m_GongmingUI;
	
	protected GameObject m_FullLevelObj;
	
	protected GameObject m_UnFullLevelObj;
	
	protected GameObject m_UpgradeEfect;
	
    protected GameObject m_UIObj;
	
	protected GameObject m_AutoZhuLingLight;
    
    protected GameObject m_Bg_Spr;
	
	protected GameObject m_DetailObj;
	
	protected UILabel m_TitleName_Lbl;
	
	protected UILabel m_Current_Lbl;
	
	protected UILabel m_CurCondition_Lbl;
	
	protected UILabel m_Next_Lbl;
	
	protected UILabel m_NextCondition_Lbl;
	
	protected UILabel m_GongmingProperty_Lbl;
    
    protected GameObject m_BgEventObj;

    protected GameObject m_CurPropertiesGrid;

    protected GameObject m_NextPropertiesGrid;
	#endregion
}
