/*
 * Drives a full-screen window where the player picks items from a bag grid, optionally filtered by
 * quality toggles, sees the summed cost, and sends the chosen item ids through
 * GameInstance.Game.EquipTiLian. EquipRefineData in dataView holds the selection, the current tab,
 * a lock flag and the daily limit. Every click handler updates dataView first and then redraws the
 * grid, the toggles or the cost from it. Open creates dataView before loading the layout,
 * OnUILoadFinish binds widgets and calls InitStatic, and Close stops the coroutine and timer and
 * disposes the data. Sends are throttled by dataView.isLock plus a one-second timer, which UnLock
 * can end early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using UnityEngine;

public class EquipRefineUILogic : SelroRel
{
    #region UI ELEMENTS NAME
    protected const string n_DetailShowBtn = "DetailShowBtn";
    protected const string n_TiLianBtn = "TiLianBtn";
    protected const string n_ChuanDaiBtn = "ChuanDaiBtn";
    protected const string n_BeiBaoBtn = "BeiBaoBtn";
    protected const string n_DetailShow = "DetailShow";
    protected const string n_DetailFlag = "DetailFlag";
    protected const string n_Background = "Background";
    protected const string n_HongDian = "HongDian";
    protected const string n_CostType = "CostType";
    protected const string n_DiKuang = "DiKuang";
    protected const string n_bg = "bg";
    protected const string n_Bak = "Bak";
    protected const string n_Right = "Right";
    protected const string n_Left = "Left";
    protected const string n_TiLianLabel = "TiLianLabel";
    protected const string n_CostValue = "CostValue";
    protected const string n_tishi = "tishi";
    protected const string n_HelpLb = "HelpLb";
    protected const string n_LblTitle = "LblTitle";
    protected const string n_TopLabel = "TopLabel";
    protected const string n_RefineFinishLabel = "RefineFinishLabel";
    protected const string n_RightAnchor = "RightAnchor";
    protected const string n_Collider = "Collider";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_TabEffect = "TabEffect";
    protected const string n_SuccesEffect = "SuccesEffect";
    protected const string n_AddBagHongDian = "AddBagHongDian";
    protected const string n_AddMountHongDian = "AddMountHongDian";
    protected const string n_SelectSprite = "SelectSprite";
    protected const string n_SelectToggle = "SelectToggle";
    protected const string n_ItemPrefabGrid = "ItemPrefabGrid";
    protected const string n_ToggleGrid = "ToggleGrid";
    protected const string n_ping = "ping";
    protected const string n_BagItem = "BagItem";
    protected const string n_ScrollView = "ScrollView";

    protected TMButton m_DetailShowBtn;
    protected TMButton m_TiLianBtn;
    protected TMButton m_ChuanDaiBtn;
    protected TMButton m_BeiBaoBtn;
    protected UISprite m_DetailShow;
    protected UISprite m_DetailFlag;
    protected UISprite m_Background;
    protected UISprite m_CostType;
    protected UISprite m_DiKuang;
    protected UISprite m_bg;
    protected UISprite m_Bak;
    protected UISprite m_Right;
    protected UISprite m_Left;
    protected UILabel m_TiLianLabel;
    protected UILabel m_CostValue;
    protected UILabel m_tishi;
    protected UILabel m_HelpLb;
    protected UILabel m_LblTitle;
    protected UILabel m_TopLabel;
    protected UILabel m_RefineFinishLabel;
    protected GameObject m_RightAnchor;
    protected GameObject m_Collider;
    protected GameObject m_HelpPanel;
    protected GameObject m_TabEffect;
    protected GameObject m_SuccesEffect;
    protected GameObject m_AddBagHongDian;
    protected GameObject m_AddMountHongDian;
    protected GameObject m_HongDian;
    protected GameObject m_SelectSprite;
    protected GameObject m_SelectToggle;
    protected GameObject m_ping;
    protected GameObject m_BagItem;
    protected UIGrid m_ItemPrefabGrid;
    protected UIGrid m_ToggleGrid;
    protected UIScrollView m_ScrollView;
    #endregion

    /// <summary>
    /// Created in Open before the layout loads and disposed in Close, so a reopened window always
    /// starts with fresh selection data.
    /// </summary>
    private EquipRefineData dataView;
    private StringBuilderTool sbr;
    /// <summary>
    /// The running ShowBagGridItem coroutine, kept so that a new refresh or Close can stop it.
    /// </summary>
    private IEnumerator curItr;
    /// <summary>
    /// One-second timer that clears dataView.isLock after a send; it is null when no send is
    /// pending.
    /// </summary>
    private DispatcherTimer dispatcherTimer;

    #region CONTROLLER_FUNC

    private void OnDetailShowBtnClick(GameObject go)
    {
        ShowHideTool.SetObjActive(m_HelpPanel,true);
    }

    /// <summary>
    /// Up to two confirmations run in a chain: first when the selection includes gems with a cost
    /// above zero, then when dataView.IsNeedTiShi asks for one. Each "yes" callback moves on to the
    /// next step, and the last step is SendTiLian.
    /// </summary>
    private void OnTiLianBtnClick(GameObject go)
    {
        if (dataView != null) {
            int gemCost;
            if (dataView.GetSelectGem(out gemCost) && gemCost > 0) {
                TMUITool.MessageBox (TMUITool.GetStringByLocalization ("STR_EQUIPTIPS_BAOSHI"), 
                    (yesbut)=>{
                    SendTiShi();}, null, string.Empty, string.Empty, true, -1, null, null, true);
            } else {
                SendTiShi();
            }
        }
    }
    private void SendTiShi()
    {
        if (dataView.IsNeedTiShi())
        {
            TMUITool.MessageBox (TMUITool.GetStringByLocalization ("STR_EQUIPTIPS_TISHI"), 
                (yesbut)=>{
                    SendTiLian();}, null, string.Empty, string.Empty, true, -1, null, null, true);
        }
        else
        {
            SendTiLian();
        }
    }
    /// <summary>
    /// While isLock is set, any further press only shows the busy hint, so taps within one second
    /// of a send are refused.
    /// </summary>
    private void SendTiLian()
    {
        if (dataView !=null && !dataView.isLock)
        {
            if (Global.Data != null && Global.Data.roleData != null && dataView != null)
            {

                // The lock is set before the request goes out. The timer releases it after one
                // second even if UnLock is never called.
                dataView.isLock = true;
                dispatcherTimer = UIHelper.DelayInvoke(1f, DelayInvokeTime);
                GameInstance.Game.EquipTiLian(Global.Data.roleData.RoleID, dataView.TabType, dataView.GetDBIDBySelectView());
            }
        }
        else
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_WORKBUSY"), 0, MainHintLogic.HintIconType.Goods);
        }
	}

    /// <summary>
    /// Timer callback. It clears the lock and drops the timer reference so that UnLock and Close
    /// have nothing left to stop.
    /// </summary>
    private void DelayInvokeTime(System.Object sender, System.EventArgs e)
    {
        if (dataView != null)
        {
            dataView.isLock = false;
        }
        dispatcherTimer = null;
    }

    /// <summary>
    /// Changing tabs drops the whole selection and unchecks every quality toggle before switching
    /// to tab 1. The tab keys 1 and 2 match the entries in m_TabDic.
    /// </summary>
    private void OnChuanDaiBtnClick(GameObject go)
    {
        if (dataView != null) {
            dataView.ClearSelect();
        }
        ToggleClear ();
        SelectTabBtn(1);
		RefreshBagGrid();
        RefreshCostNumber();
    }
    
    private void OnBeiBaoBtnClick(GameObject go)
    {
        if (dataView != null) {
            dataView.ClearSelect();
        }
        ToggleClear ();
        SelectTabBtn(2);
        RefreshBagGrid();
        RefreshCostNumber();
    }
    /// <summary>
    /// 按照资质筛选
    /// </summary>
    private void ToggleClear() {// 全部设成false;
        // This only hides each toggle's check sprite. The selection in dataView is cleared by the
        // callers before they call this.
        if (m_ToggleGrid != null) {
            int childCount = m_ToggleGrid.transform.childCount;
            for (int i = 0; i < childCount; i++) {
                Transform child = m_ToggleGrid.transform.GetChild (i);
                if (child != null) {
                    UISprite m_SelectToggleSprite = GetSprite ("SelectToggleSprite", child.gameObject);
                    if (m_SelectToggleSprite != null) {
                        ShowHideTool.SetObjEnable (m_SelectToggleSprite.gameObject, false, true);
                    }
                }
            }
        }
    }
	
	private void OnBtnHintClose(GameObject go)
	{
		ShowHideTool.SetObjActive(m_HelpPanel,false);
		
	}


	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_EQUIPREFINE;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

    /// <summary>
    /// Order matters: the coroutine and timer are stopped before dataView is disposed, so neither
    /// touches disposed data. m_TabDic is nulled so OnUILoadFinish builds it again on the next
    /// open.
    /// </summary>
    public override void Close()
	{
        if (curItr != null) {
            MainGame._current.StopCoroutine(curItr);
        }
        if (dispatcherTimer != null) {
            dispatcherTimer.Stop();
            dispatcherTimer = null;
        }
        if (curItr != null) {
            MainGame._current.StopCoroutine (curItr);
            curItr = null;
        }
        if (dataView != null) {
            dataView.Dispose ();
            dataView = null;
        }
        sbr = null;
        m_TabDic = null;

        base.Close();
	}

	public override void Open()
	{
        m_bIsFullScreenUI = true;
	    if (isOpen()) {
            Close ();
        }
        base.Open();

        // dataView must exist before LoadUIByPath, because OnUILoadFinish and InitStatic read it
        // as soon as loading completes.
        if (dataView == null) {
            dataView = new EquipRefineData();
        }
        LoadUIByPath(UIConst.UI_EQUIPREFINE_PATH);
        
        OpenForm();
	}
		
	/// <summary>
	/// Binds every widget, then sets sbr and m_TabDic, which InitStatic and the refresh methods
	/// use, before calling InitStatic.
	/// </summary>
	protected override void OnUILoadFinish(bool bSuccess)
	{
        m_DetailShowBtn = GetTMButton(n_DetailShowBtn);
        m_TiLianBtn = GetTMButton(n_TiLianBtn);
        m_ChuanDaiBtn = GetTMButton(n_ChuanDaiBtn);
        m_BeiBaoBtn = GetTMButton(n_BeiBaoBtn);
        m_DetailShow = GetSprite(n_DetailShow);
        m_DetailFlag = GetSprite(n_DetailFlag);
        m_Background = GetSprite(n_Background);
        m_CostType = GetSprite(n_CostType);
        m_DiKuang = GetSprite(n_DiKuang);
        m_bg = GetSprite(n_bg);
        m_Bak = GetSprite(n_Bak);
        m_Right = GetSprite(n_Right);
        m_Left = GetSprite(n_Left);
        m_TiLianLabel = GetLabel(n_TiLianLabel);
        m_CostValue = GetLabel(n_CostValue);
        m_tishi = GetLabel(n_tishi);
        m_HelpLb = GetLabel(n_HelpLb);
        m_LblTitle = GetLabel(n_LblTitle);
        m_TopLabel = GetLabel(n_TopLabel);
        m_RefineFinishLabel = GetLabel(n_RefineFinishLabel);
        m_RightAnchor = GetGameObject(n_RightAnchor);
        m_Collider = GetGameObject(n_Collider);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_TabEffect = GetGameObject(n_TabEffect);
        m_HongDian = GetGameObject(n_HongDian);
        m_AddBagHongDian = GetGameObject(n_AddBagHongDian);
        m_AddMountHongDian = GetGameObject(n_AddMountHongDian);
        m_SuccesEffect = GetGameObject(n_SuccesEffect);
        m_SelectSprite = GetGameObject(n_SelectSprite);
        m_SelectToggle = GetGameObject(n_SelectToggle);
        m_ping = GetGameObject(n_ping);
        m_BagItem = GetGameObject(n_BagItem);
        m_ItemPrefabGrid = GetGrid(n_ItemPrefabGrid);
        m_ToggleGrid = GetGrid(n_ToggleGrid);
        m_ScrollView = GetUIScrollView(n_ScrollView);
        m_DetailShowBtn.MouseLeftButtonUp = OnDetailShowBtnClick;
		m_TiLianBtn.MouseLeftButtonUp = OnTiLianBtnClick;
		m_ChuanDaiBtn.MouseLeftButtonUp = OnChuanDaiBtnClick;
		m_BeiBaoBtn.MouseLeftButtonUp = OnBeiBaoBtnClick;
		UIEventListener.Get(m_Collider.gameObject).onClick = OnBtnHintClose;
        if (sbr == null) {
            sbr = StringBuilderTool.Instance;
        }
        if (m_TabDic == null) {
            m_TabDic = new DictionaryView<int, TMButton> ();
            m_TabDic.Add (1, m_ChuanDaiBtn);
            m_TabDic.Add (2, m_BeiBaoBtn);
        }
		InitStatic();
	}

	/// <summary>
	/// Fills the fixed texts and then builds the first view in order: the daily limit bar, tab 1,
	/// the bag grid and the quality toggles. Tab 1 is forced through isInit even when
	/// dataView.IsCanSelect rejects it.
	/// </summary>
	private void InitStatic()
    {
        m_ChuanDaiBtn.Label.text = TMUITool.GetStringByLocalization("STR_EQUIPREFINEN_ROLETAB");
        m_BeiBaoBtn.Label.text = TMUITool.GetStringByLocalization("STR_EQUIPREFINEN_MOUNTTAB");
        m_tishi.text = TMUITool.GetStringByLocalization("STR_EQUIPREFINEN_TISHI");
        // The localized help text holds literal backslash-n pairs, which are turned into real line
        // breaks here.
        m_HelpLb.text = TMUITool.GetStringByLocalization("STR_EQUIPREFINEN_HELP").Replace("\\n", "\n");
        m_CostValue.text = "0";
        m_CostType.spriteName = UIHelper.GetCurrencyAtlasSpriteName(136); //炼气精华图标
        RefreshEveryDayLimit();
        SelectTabBtn(1, true);
        RefreshBagGrid();
        RefreshToogleGrid();
    }
    /// <summary>
    /// Reuses the existing toggle children by index and creates new ones from m_SelectToggle only
    /// when there are more qualities than children. Each shown toggle gets a coloured quality label
    /// and a click handler that adds or removes that quality in dataView.
    /// </summary>
    public void RefreshToogleGrid() 
    {
        if (dataView != null) {
            List<int> selectQual = dataView.selectQuality;
            if (selectQual == null) {
                return;
            }
            int childCount = m_ToggleGrid.transform.childCount;
            // Surplus toggles are hidden. With 6 children and 4 qualities, children 4 and 5 are
            // deactivated.
            if (childCount > selectQual.Count)
            {
                for (int i = selectQual.Count; i < childCount; i++) {
                    Transform child = m_ToggleGrid.transform.GetChild (i);
                    if (child != null) {
                        ShowHideTool.SetObjActive (child.gameObject, false);
                    }
                }
            }
            for (int j = 0; j < selectQual.Count; j++)
            {
                // Qualities of zero or below are skipped, and the child at that index is left as
                // it is.
                if (selectQual.Count > j && selectQual [j] <= 0) {
                    continue;
                }
                GameObject go = null;
                if (j < childCount) {
                    Transform child = m_ToggleGrid.transform.GetChild (j);
                    if (child == null) {
                        continue;
                    }
                    go = child.gameObject;
                } else {
                    go = NGUITools.AddChild (m_ToggleGrid.gameObject, m_SelectToggle);
                }
                if (go != null) {
                    // Declared inside the loop, so each click handler keeps its own quality value.
                    int qual = selectQual [j];
                    ShowHideTool.SetObjActive (go, true);
                    UISprite m_SelectToggleBack = GetSprite ("SelectToggleBack", go);
                    UISprite m_SelectToggleSprite = GetSprite ("SelectToggleSprite", go);
                    UILabel m_SelectToggleLabel = GetLabel ("SelectToggleLabel", go);
                    ShowHideTool.SetObjEnable (m_SelectToggleSprite.gameObject, false, true);
                    this.sbr.Clear ();
                    this.sbr.Append ("[");
                    this.sbr.Append (GoodsManager.GetGoodsQualityColor (qual));
                    this.sbr.Append ("]");
                    this.sbr.Append (GoodsManager.GetEnchanceText ((GoodsQuality)qual));
                    this.sbr.Append ("[-]");
                    if (m_SelectToggleLabel != null) {
                        m_SelectToggleLabel.text = this.sbr.ParseString ();
                    }
                    this.sbr.Clear ();
                    UIEventListener.Get (go).onClick = delegate(GameObject e) {
                        // The check sprite's current visibility is the toggle state, so a hidden
                        // sprite means this click selects.
                        bool isSelect = !m_SelectToggleSprite.isActiveAndEnabled;
                        int curDNum = qual;
                        if (dataView != null) {
                            // Once the daily total has reached maxPower, clicks can still deselect
                            // a quality but can no longer select one.
                            bool isPassLimit =EquipRefineData.powerDaily >= dataView.maxPower;
                            if (isPassLimit) {
                                if (isSelect) {
                                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPREFINEN_OVERPASS"), 0, MainHintLogic.HintIconType.Goods);
                                    return;
                                }
                            }
                            dataView.SelectQuality (curDNum, isSelect);
                            RefreshBagGrid ();
                            RefreshCostNumber ();
                            ShowHideTool.SetObjEnable (m_SelectToggleSprite.gameObject, isSelect, true);

                        }
                    };
                }
            }
            // The rows share a fixed height of 310 through integer division, so 4 qualities give
            // 77 each. An empty list gives 0 and avoids dividing by zero.
            m_ToggleGrid.cellHeight = selectQual.Count <= 0 ? 0 : 310 / selectQual.Count;
            m_ToggleGrid.repositionNow = true;
        }
    }
    /// <summary>
    /// Stopping the previous coroutine first means only one fill of the grid runs at a time; two
    /// running fills would overwrite the same slots.
    /// </summary>
    public void RefreshBagGrid()
    {
        if (curItr != null) {
            MainGame._current.StopCoroutine(curItr);
        }
        curItr = ShowBagGridItem();
        MainGame._current.StartCoroutine(curItr);
    }
    /// <summary>
    /// Passes the fill fraction to the "_Height" shader property. It uses the draw call's replaced
    /// material when one exists, otherwise the renderer's shared material. The first child of
    /// m_ping is shown only when the fraction is above zero.
    /// </summary>
    public void RefreshRateTx(float rate)
    {
        if (m_ping != null)
        {
            var go = m_ping.GetComponent<TMUIRendererWidget>();
            
            if (go != null)
            {
                if (go.drawcall == null)
                {
                    go.GetComponent<Renderer>().sharedMaterial.SetFloat("_Height", rate);
                }
                else
                    go.drawcall.replacedMaterial.SetFloat("_Height", rate);
            }
            Transform m_HighLight = m_ping.transform.GetChild(0);
            if (m_HighLight != null)
                m_HighLight.gameObject.SetActive(rate > 0);
        }
    }

    //刷新消耗
    private void RefreshCostNumber()
    {
        // The (int) cast drops any fractional part of the summed cost.
        m_CostValue.text = ((int)dataView.GetEquipPower()).ToString();
    }
    //刷新每日上限
    public void RefreshEveryDayLimit()
    {
        // sbr is cleared before and after use, so text left in it from earlier use does not end up
        // in the label.
        sbr.Clear();
        if (dataView != null)
        {
            // For example, 2500 out of 5000 gives 0.5. At 1 or more the cap is reached, so the
            // refine button, cost icon and top label are hidden and the finish text is shown
            // instead.
            float newRate = (float)EquipRefineData.powerDaily * 1.0f / dataView.maxPower;
            RefreshRateTx(newRate);
            if (newRate >= 1f) {
                ShowHideTool.SetObjEnable (m_RefineFinishLabel.gameObject, true, true);
                ShowHideTool.SetObjEnable (m_TopLabel.gameObject, false, true);
                ShowHideTool.SetObjEnable (m_CostType.gameObject, false, true);
                ShowHideTool.SetObjEnable (m_TiLianBtn.gameObject, false, true);
                m_RefineFinishLabel.text = TMUITool.GetStringByLocalization ("STR_EQUIPREFINEN_DAILYMAX");
            } else {
                ShowHideTool.SetObjEnable (m_RefineFinishLabel.gameObject, false, true);
                ShowHideTool.SetObjEnable (m_TopLabel.gameObject, true, true);
                ShowHideTool.SetObjEnable (m_CostType.gameObject, true, true);
                ShowHideTool.SetObjEnable (m_TiLianBtn.gameObject, true, true);
                sbr.AppendFormat (TMUITool.GetStringByLocalization ("STR_EQUIPREFINEN_DAILYLIMIT"), EquipRefineData.powerDaily.ToString (), dataView.maxPower.ToString ());
                m_TopLabel.text = sbr.ParseString ();
            }
        }
        else
        {
            // Without dataView, the limit text is formatted with the fixed numbers 0 and 5000 and
            // the bar is emptied.
            m_TopLabel.text = string.Format(TMUITool.GetStringByLocalization("STR_EQUIPREFINEN_DAILYLIMIT"), 0, 5000);
            RefreshRateTx(0f);
        }

        sbr.Clear();
    }

    /// <summary>
    /// 后方调用刷新
    /// </summary>
    /// <param name="list"></param>
    public void RefreshAfterRefine(List<long> list)
    {
        // The items in list are removed from the selection, and the cost and grid are redrawn from
        // what remains.
        if (dataView != null)
        {// 进行UI操作 ：去除所选，刷新成本，与背包列表
            dataView.RemoveSelect(list);
            RefreshCostNumber();
            RefreshBagGrid();
            //  添加成功特效
            ShowHideTool.SetObjActive(m_SuccesEffect,true);
            // Turning the effect off and on again re-enables its components, so it plays again
            // even when it was already active.
            this.m_SuccesEffect.SetActive(false);
            this.m_SuccesEffect.SetActive(true);
        }
    }

    /// <summary>
    /// Ends the busy state at once and cancels the pending one-second timer, so a new send is
    /// allowed immediately.
    /// </summary>
    public void UnLock() {
        if (dispatcherTimer != null) {
            dispatcherTimer.Stop ();
            dispatcherTimer = null;
        }
        if (dataView != null) {
            dataView.isLock = false;
        }
    }

    /// <summary>
    /// Fills the grid slot by slot from dataView.GetBagData(), giving goods to the first slots in
    /// dictionary order and leaving the rest empty. Children beyond the last slot are left as they
    /// are.
    /// </summary>
    private IEnumerator ShowBagGridItem() {
        // Null bag data counts as empty, so every slot is drawn empty.
        Dictionary<long,GoodsData> gdList = dataView.GetBagData();
        if (gdList == null) {
            gdList = new Dictionary<long, GoodsData> ();
        }
        int count = 124;//系统提供多一个空位
        int childCount = m_ItemPrefabGrid.transform.childCount;
        // At least 124 slots are always drawn: 10 goods give 114 empty slots, and 130 goods give
        // 130 slots.
        int maxCount = gdList.Count <= count ? count : gdList.Count;
        Dictionary<long,GoodsData>.Enumerator gEnumerator = gdList.GetEnumerator ();
        for(int i=0;i<maxCount;i++){
            GoodsData _goodsData = null;
            if (i < gdList.Count) {
                gEnumerator.MoveNext ();
                _goodsData = gEnumerator.Current.Value;
            }
            GameObject item = null;
            if (i < childCount) {
                Transform transformChild = m_ItemPrefabGrid.transform.GetChild(i);
                if (transformChild == null) {
                    continue;
                }
                item = transformChild.gameObject;
            } else {
                item = NGUITools.AddChild (m_ItemPrefabGrid.gameObject, m_BagItem);
            }

            if (item != null) {
                InitBagItem (item, _goodsData);
                // Items are laid out by hand, EQUIP_EVERYLINE per row. For i = 6 that is column 2,
                // row 1, which is x = 2 × cellWidth and y = -cellHeight.
                item.transform.localPosition = new Vector3 (m_ItemPrefabGrid.cellWidth * (i % EQUIP_EVERYLINE), -m_ItemPrefabGrid.cellHeight * (i / EQUIP_EVERYLINE), 0);
            }
            // Yields at i = 1, 11, 21 and so on, so the first frame fills two slots and each later
            // frame fills ten.
            if (i % 10 == 1) {
                yield return null;
            }
        }
        // Repositioning and resetting the scroll view happen only after every slot is filled.
        if (m_ScrollView != null) 
        {
            m_ItemPrefabGrid.repositionNow = true;
            m_ScrollView.ResetPosition (); 
        }
    }
    private int EQUIP_EVERYLINE = 4;
    /// <summary>
    /// Reuses the icon under GoodsIconPoint. It is released when the slot becomes empty, and a new
    /// one is fetched and parented when a filled slot has none. The background sprite shows only on
    /// empty slots, and the check mark DuiGou follows dataView.IsSelect.
    /// </summary>
    public void InitBagItem(GameObject obj,GoodsData gd) {
        UISprite m_Background = GetSprite (n_Background, obj);
        UISprite m_DuiGou = GetSprite ("DuiGou", obj);
        GameObject m_GoodsIcon = GetGameObject ("GoodsIconPoint", obj);
        GoodsIcon gi = null;
        if (m_GoodsIcon.transform.childCount > 0) {
            Transform child = m_GoodsIcon.transform.transform.GetChild(0);
            if (child != null) {
                gi = child.GetComponent<GoodsIcon> ();
            }
            if (gd == null) {
                ReleaseGoodIcons (gi);
            }
        } else if(gd != null){
            gi = GetGoodsIcon();
            gi.SetPartent(m_GoodsIcon.transform);
        }
        if (gd != null && gi != null) {
            ShowHideTool.SetObjEnable (m_Background.gameObject, false, true);
            // Assigned only when the icon had no goods or goods with another Id, so an unchanged
            // slot keeps its current data object.
            if (gi.goodsData == null || (gi.goodsData != null && gi.goodsData.Id != gd.Id)) {
                gi.goodsData = gd;
            }
            NGUITools.AddMissingComponent<UIDragScrollView>(gi.gameObject);
            // Stops a long press from also running the click handler, so a long press only shows
            // the tip.
            gi.LongPressDefaultIsRunClickAction = false;
            gi.OnLongPress = ShowTips;
            // Set again on every refresh, so the handler always refers to the goods in this slot
            // now. When dataView.IsPassLimit reports the limit is reached, a click can remove an
            // item but not add one. The check mark and cost are updated after the selection
            // changes.
            gi.OnMouseButtonUp = delegate(GameObject e) {
                if (dataView != null){
                    if(gd != null) {
                        bool isSelect = dataView.IsSelect(gd.Id);
                        bool isPassLimit = dataView.IsPassLimit();
                        if (isPassLimit && !isSelect) 
                        {
                            Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPREFINEN_OVERPASS"), 0, MainHintLogic.HintIconType.Goods);
                            return;
                        }  
                        dataView.ChangeSelectGoodData(gd, !isSelect);
                        ShowHideTool.SetObjEnable(m_DuiGou.gameObject, !isSelect, true);
                    }
                    RefreshCostNumber();
                }
            };

            if (dataView != null) {
                bool isSelect = dataView.IsSelect (gd.Id);
                ShowHideTool.SetObjEnable (m_DuiGou.gameObject, isSelect, true);
            }
        } else {
            ShowHideTool.SetObjEnable(m_DuiGou.gameObject, false, true);
            ShowHideTool.SetObjEnable(m_Background.gameObject,true,true);
        }
    }
    private void ShowTips(GameObject obj) {
      GoodsIcon gi = obj.GetComponent<GoodsIcon>();
        if (gi != null) {
            TMTools.ShowTip (gi, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gi.goodsData, true, null, true, true);
        }
    }
    private DictionaryView<int, TMButton> m_TabDic;
    /// <summary>
    /// Does nothing without dataView. isInit skips the IsCanSelect check. A type that is not in
    /// m_TabDic still changes dataView.TabType but updates no button.
    /// </summary>
    public void SelectTabBtn(int type,bool isInit = false){

        TMButton oldSelectState = null;
        if (dataView != null) {
            if (m_TabDic != null && m_TabDic.ContainsKey (dataView.TabType)) {
                oldSelectState = m_TabDic [dataView.TabType];
            }
            bool isCan = dataView.IsCanSelect (type);
            if (isCan || isInit) {
                if (oldSelectState != null) {
                    // The old button is restyled before the new one, because SetTabBtnChange moves
                    // m_SelectSprite each time; the last call must be the selected tab so the
                    // sprite ends there.
                    SetTabBtnChange (oldSelectState, false);
                }
                dataView.SelectTabBtn (type);
                if (m_TabDic != null && m_TabDic.ContainsKey (dataView.TabType)) {
                    SetTabBtnChange (m_TabDic [dataView.TabType], true);
                }
            }
        }
    }
    public void SetTabBtnChange(TMButton btn,bool isSelect)
    { 
        UILabel m_Text = btn.Label;
        m_Text.gradientTop = Color.white;
        // Selected tabs get an all-white gradient, and unselected ones get a fixed hex colour at
        // the bottom.
        m_Text.gradientBottom = isSelect == false ? TMUITool.HexToColorEx(0xa8b5c5) : Color.white;
        if (m_SelectSprite != null) {
            m_SelectSprite.transform.localPosition = btn.transform.localPosition;
        }
    }
		#endregion
	}
