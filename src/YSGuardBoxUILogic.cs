/*
 * Drives a full-screen window that shows guard items and soul stones in a scrolling bag grid, with
 * tab buttons (ids 1, 2, 4, 7), element toggles and an optional recovery mode. Open loads the UI,
 * and OnUILoadFinish calls InitRight, which binds widgets and handlers and builds m_TabDic. All
 * refresh work reads dataView, which SetParam supplies and Close disposes; without it the refresh
 * methods do nothing. RefreshBagGrid rebuilds the grid in a coroutine held in curItr. AddGood,
 * RemoveGood and UpdataGoodsDataShow change single cells, which they find by name: the goods Id,
 * or "-1" for an empty cell. Recovery filter toggles are stored per role in PlayerPrefs as bit
 * flags.
 */
using System.Collections.Generic;
using Server.Data;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using AldaRix.GameFramework.Logic;
using System;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 元神 镶嵌界面/仓库界面
/// </summary>
public class YSGuardBoxUILogic : SelroRel
{
    #region private

    #region UI变量
    /// <summary>
    /// Widget references start empty and are assigned in InitRight by looking up the child names
    /// held in the n_ constants below.
    /// </summary>
    protected TMButton m_StoneDefenceBtn;
    protected TMButton m_StoneAttackBtn;
    protected TMButton m_GuardBtn;
    protected TMButton m_AllBtn;
    protected TMButton m_BtnGet;
    protected UISprite m_rightbottomBack;
    protected UISprite m_hualeft;
    protected UISprite m_huaright;
    protected UISprite m_fenge;
    protected UISprite m_SelectSprite;
    protected UISprite m_AddDefenceHongDian;
    protected UISprite m_BtnGetSprite;
    protected UISprite m_AddAttackHongDian;
    protected UISprite m_TopBackRight;
    protected UISprite m_AddGuardHongDian;
    protected UISprite m_BlankBG;
    protected UISprite m_diKuang;
    protected UISprite m_AddAllHongDian;
    protected UITexture m_TopBack;
    protected UIGrid m_ToggleGrid;
    protected UIGrid m_ItemPrefabGrid;
    protected UIScrollView m_ScrollView;
    protected UnityEngine.GameObject m_SelectToggle;
    protected UnityEngine.GameObject m_BagItem;

    protected TMButton m_BtnRecovery;
    protected UIToggle m_toggleBlue;
    protected UIToggle m_toggleZi;
    protected UIToggle m_toggleCheng;
    protected TMButton m_ConfirmBtnSet;
    protected TMButton m_CloseBtn;
    protected UnityEngine.GameObject m_SettingPanel;
    protected TMButton m_SettingBtn;

    protected UnityEngine.GameObject m_Recovery;

    #endregion

    /// <summary>
    /// Child object names looked up in the loaded UI; renaming a prefab child requires the matching
    /// constant to change.
    /// </summary>
    protected const string n_StoneDefenceBtn = "StoneDefenceBtn";
    protected const string n_StoneAttackBtn = "StoneAttackBtn";
    protected const string n_GuardBtn = "GuardBtn";
    protected const string n_AllBtn = "AllBtn";
    protected const string n_BtnGet = "BtnGet";
    protected const string n_rightbottomBack = "rightbottomBack";
    protected const string n_hualeft = "hualeft";
    protected const string n_huaright = "huaright";
    protected const string n_fenge = "fenge";
    protected const string n_SelectSprite = "SelectSprite";
    protected const string n_AddDefenceHongDian = "AddDefenceHongDian";
    protected const string n_BtnGetSprite = "BtnGetSprite";
    protected const string n_AddAttackHongDian = "AddAttackHongDian";
    protected const string n_TopBackRight = "TopBackRight";
    protected const string n_AddGuardHongDian = "AddGuardHongDian";
    protected const string n_BlankBG = "BlankBG";
    protected const string n_diKuang = "diKuang";
    protected const string n_AddAllHongDian = "AddAllHongDian";
    protected const string n_TopBack = "TopBack";
    protected const string n_ToggleGrid = "ToggleGrid";
    protected const string n_ItemPrefabGrid = "ItemPrefabGrid";
    protected const string n_ScrollView = "ScrollView";
    protected const string n_SelectToggle = "SelectToggle";
    protected const string n_BagItem = "BagItem";

    protected const string n_BtnRecovery = "BtnRecovery";
    protected const string n_ConfirmBtnSet = "ConfirmBtnSet";
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_toggleBlue = "toggleBlue";
    protected const string n_toggleZi = "toggleZi";
    protected const string n_toggleCheng = "toggleCheng";
    protected const string n_SettingPanel = "SettingPanel";
    protected const string n_SettingBtn = "SettingBtn";

    protected const string n_Recovery = "Recovery";

    /// <summary>
    /// Last list read from dataView.GetBagData, kept so ShowTips can drop an item from it in
    /// recovery mode.
    /// </summary>
    private List<GoodsData> currentGdList = null;
    /// <summary>
    /// Shared view state for tabs, qualities and bag contents; replaced or created by SetParam, and
    /// disposed and cleared by Close.
    /// </summary>
    public YSGuardBoxData dataView = null;
    /// <summary>
    /// Maps tab id to its button (7 All, 1 Guard, 2 Attack stone, 4 Defence stone) so SelectTabBtn
    /// can find the old and new buttons from dataView.TabType.
    /// </summary>
    private DictionaryView<int, TMButton> m_TabDic = null;
    
    /// <summary>
    /// The running grid-building coroutine, stopped before a new one starts and on Close so two
    /// builds never write to the same cells.
    /// </summary>
    private IEnumerator curItr;

    private DispatcherTimer dispatcherTimer;

	#region event

    private void OnStoneDefenceBtnClick(UnityEngine.GameObject go)
    {
        // With no dataView the handler still runs the refresh calls, which then return early or do
        // nothing.
        if (dataView != null)
        {
            // Clicking the tab that is already active does nothing, so the current selection and
            // scroll position stay as they are.
            if (dataView.TabType == 4)
            {
                return;
            }
            // Switching tabs clears the selection and then calls SellectAll before the toggle grid
            // is redrawn, so the new tab starts from the state those two calls leave.
            dataView.ClearSelect();
            dataView.SellectAll();
        }
        // Toggles are redrawn before SelectTabBtn and the bag rebuild, so the bag coroutine reads
        // the selection that has just been reset.
        RefreshToggleGrid();
        SelectTabBtn(4);
        RefreshBagGrid();
        ResetScrollView();
    }

    private void OnStoneAttackBtnClick(UnityEngine.GameObject go)
    {
        if (dataView != null)
        {
            if (dataView.TabType == 2)
            {
                return;
            }
            dataView.ClearSelect();
            dataView.SellectAll();
        }

        RefreshToggleGrid();

        SelectTabBtn(2);

        RefreshBagGrid();
        ResetScrollView();
    }

    private void OnGuardBtnClick(UnityEngine.GameObject go)
    {
        if (dataView != null)
        {
            if (dataView.TabType == 1)
            {
                return;
            }
            dataView.ClearSelect();
            dataView.SellectAll();
        }

        RefreshToggleGrid();
        SelectTabBtn(1);
        RefreshBagGrid();
        ResetScrollView();
    }

    private void OnAllBtnClick(UnityEngine.GameObject go)
    {
        if (dataView != null)
        {
            if (dataView.TabType == 7)
            {
                return;
            }
            dataView.ClearSelect();
            dataView.SellectAll();
        }
        RefreshToggleGrid();
        SelectTabBtn(7);
        RefreshBagGrid();
        ResetScrollView();
    }

    private void OnBtnGetClick(UnityEngine.GameObject go)
    {
        // The checks run in order: a forbidden feature shows a hint, a feature not yet opened
        // returns silently, and a cross-server map shows a hint; only after all three does the
        // divination window open.
        if (Global.IsForbidFun((int) GongNengIDs.YSDivination))
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_NOOPEN"));
            return;
        }

        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.YSDivination))
        {
            return;
        }

        if (Global.isKuaFuMap())
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_ISKUAFU"));
            return;
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSDIVINATION, true, true, true, true);
    }

    //打开回收界面
    private void OnBtnRecovery(UnityEngine.GameObject go)
    {
        // Only acts while the recovery window exists and is open; otherwise the click is ignored.
        var recoveryUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSRECOVERY) as YSRecoveryUILogic;
        if (recoveryUILogic != null && recoveryUILogic.isOpen())
        {
            GoodsData gData = null;
            bool boolIsFind = false;
            // Re-reads the bag list, then queues every item whose configured quality matches a
            // checked filter. Blue covers quality 2 and below, Zi covers 3 and Cheng covers 4, so
            // quality 3 with only Blue checked is skipped.
            currentGdList = dataView.GetBagData();
            for (int i = 0; i < currentGdList.Count; i++)
            {
                gData = currentGdList[i];
                GoodVO gd = ConfigVO<GoodVO>.Instance.GetData(gData.GoodsID);
                if (gd != null)
                {
                    if ((m_toggleBlue.value == true && gd.GoodsQuality <= 2) ||
                       (m_toggleZi.value == true && gd.GoodsQuality == 3) ||
                       (m_toggleCheng.value == true && gd.GoodsQuality == 4))
                    {
                        boolIsFind = true;
                        recoveryUILogic.AddGoodsData(gData);
                        // Each match goes both to the recovery window and to
                        // dataView.recoveryList; the grid rebuild below then redraws from
                        // dataView.
                        dataView.recoveryList.Add(gData.Id);
                    }
                }
            }

            // A hint is shown when no item passed the filters, including when the bag is empty.
            if (boolIsFind == false)
            {
                Super.HintMainText(Localization.Get("STR_GUARD_RECOVER_FILTER_NOT"));
            }
            RefreshBagGrid();
        }
    }
    #endregion
    #endregion

    #region public
    public override E_UIWindows_Type UIWinowsType()
	{
        return E_UIWindows_Type.E_UIWindows_YSGUARDBOX;
	}

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Close()
    {
        if (curItr != null)
        {
            MainGame._current.StopCoroutine(curItr);
        }
        if (dataView != null)
        {
            dataView.Dispose();
            dataView = null;
        }
        base.Close();
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;

        // Reopening an open window runs Close first, which stops the coroutine and disposes
        // dataView before the UI loads again.
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();
        
        LoadUIByPath(UIConst.UI_YSGUARDBOX_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The load result is not checked, so InitRight runs even when bSuccess is false.
        InitRight();
    }

    public void SelectTabClick()
    {
        OnGuardBtnClick(null);
    }

    /// <summary>
    /// Even numbers open the attack-stone tab (2) and odd numbers the defence-stone tab (4); for
    /// example 3 selects tab 4 and 0 selects tab 2.
    /// </summary>
    public void SelectTabClick(int number)
    {
        if (number % 2 == 0)
        {
            OnStoneAttackBtnClick(null);
        }
        else
        {
            OnStoneDefenceBtnClick(null);
        }
    }
    #endregion

    #region private
    private void InitRight()
    {
        m_StoneDefenceBtn = GetTMButton(n_StoneDefenceBtn);
        m_StoneAttackBtn = GetTMButton(n_StoneAttackBtn);
        m_GuardBtn = GetTMButton(n_GuardBtn);
        m_AllBtn = GetTMButton(n_AllBtn);
        m_BtnGet = GetTMButton(n_BtnGet);
        m_rightbottomBack = GetSprite(n_rightbottomBack);
        m_hualeft = GetSprite(n_hualeft);
        m_huaright = GetSprite(n_huaright);
        m_fenge = GetSprite(n_fenge);
        m_SelectSprite = GetSprite(n_SelectSprite);
        m_AddDefenceHongDian = GetSprite(n_AddDefenceHongDian);
        m_BtnGetSprite = GetSprite(n_BtnGetSprite);
        m_AddAttackHongDian = GetSprite(n_AddAttackHongDian);
        m_TopBackRight = GetSprite(n_TopBackRight);
        m_AddGuardHongDian = GetSprite(n_AddGuardHongDian);
        m_BlankBG = GetSprite(n_BlankBG);
        m_diKuang = GetSprite(n_diKuang);
        m_AddAllHongDian = GetSprite(n_AddAllHongDian);

        m_TopBack = GetUITexture(n_TopBack);
        m_ToggleGrid = GetGrid(n_ToggleGrid);
        m_ItemPrefabGrid = GetGrid(n_ItemPrefabGrid);
        m_ScrollView = GetUIScrollView(n_ScrollView);
        m_SelectToggle = GetGameObject(n_SelectToggle);
        m_BagItem = GetGameObject(n_BagItem);
        
        m_BtnRecovery = GetTMButton(n_BtnRecovery);
        m_toggleBlue = GetToggle(n_toggleBlue);
        m_toggleZi = GetToggle(n_toggleZi);
        m_toggleCheng = GetToggle(n_toggleCheng);
        m_ConfirmBtnSet = GetTMButton(n_ConfirmBtnSet);
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_SettingPanel = GetGameObject(n_SettingPanel);
        m_SettingBtn = GetTMButton(n_SettingBtn);
        m_Recovery = GetGameObject(n_Recovery);

        // Tab and Get buttons are bound here; the recovery buttons are bound only later, by
        // ShowBtnRecovery.
        m_StoneDefenceBtn.MouseLeftButtonUp = OnStoneDefenceBtnClick;
        m_StoneAttackBtn.MouseLeftButtonUp = OnStoneAttackBtnClick;
        m_GuardBtn.MouseLeftButtonUp = OnGuardBtnClick;
        m_AllBtn.MouseLeftButtonUp = OnAllBtnClick;
        m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;
        // The tab map is built once, on the first load, and keeps the buttons it was given then.
        if (m_TabDic == null)
        {
            m_TabDic = new DictionaryView<int, TMButton>();
            m_TabDic.Add(7, m_AllBtn);
            m_TabDic.Add(1, m_GuardBtn);
            m_TabDic.Add(2, m_StoneAttackBtn);
            m_TabDic.Add(4, m_StoneDefenceBtn);
        } 
        // Draws the toggles and bag straight after binding, using whatever dataView SetParam has
        // already set.
        RefreshToggleGrid();
        RefreshBagGrid();
    }

    public void ShowHideBtnGet(bool isShow)
    {
        // When hidden, the Get button keeps working but only shows a hint; passing true restores
        // the normal handler.
        if (isShow == false)
        {
            m_BtnGet.MouseLeftButtonUp = (e) =>
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_DIVINE_ISHERE"));
                };
        }
        else
        {
            m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;
        }
    }

    public void RefreshToggleGrid()
    {
        if (dataView == null)
        {
            return;
        }
        StringBuilderTool tool = StringBuilderTool.Instance;

        // Existing toggle children are reused. Any beyond dataView.maxToggle are hidden and
        // missing ones are cloned from m_SelectToggle, so with 6 children and maxToggle 4,
        // children 4 and 5 are hidden.
        int childCount = m_ToggleGrid.transform.childCount;
        if (childCount > dataView.maxToggle)
        {
            for (int i = dataView.maxToggle; i < childCount; i++)
            {
                var transformChild = m_ToggleGrid.transform.GetChild(i);
                if (transformChild != null)
                {
                    ShowHideTool.SetObjActive(transformChild.gameObject, false);
                }
            }
        }

        for (int i = 0; i < dataView.maxToggle; i++)
        {
            GameObject item = null;
            if (i < childCount)
            {
                var transformChild = m_ToggleGrid.transform.GetChild(i);
                if (transformChild == null)
                {
                    continue;
                }
                item = transformChild.gameObject;
            }
            else
            {
                item = NGUITools.AddChild(m_ToggleGrid.gameObject, m_SelectToggle);
            }

            if (item != null)
            {
                // Each toggle is named i+1, so toggles hold the values 1..maxToggle; OnClickToggle
                // parses this name back as the quality, and the same value is used as the element
                // type for the label.
                item.name = (i + 1).ToString();
                string name = RoleTipVO.GetElementPropNameColor((ElementPorpType)(i+1), true);
                ShowHideTool.SetObjActive(item, true);

                var backSprite = GetSprite("SelectToggleBack", item);
                var curSprite = GetSprite("SelectToggleSprite", item);
                var label = GetLabel("SelectToggleLabel", item);
                // The check mark is shown when dataView.selectQuality already holds this toggle's
                // value, so redrawing keeps earlier choices.
                bool isSelect = dataView.selectQuality.Contains(i + 1);

                ShowHideTool.SetObjActive(curSprite.gameObject, isSelect);

                if (label != null)
                {
                    label.text = name;
                }
                // onClick is assigned rather than added, so redrawing does not stack handlers.
                UIEventListener.Get(item).onClick = OnClickToggle;
            }
        }
        m_ToggleGrid.repositionNow = true;
    }

    private void OnClickToggle(GameObject e)
    {
        if (e == null)
        {
            return;
        }
        UISprite curSprite = GetSprite("SelectToggleSprite", e);
        int iQuality = 0;
        // A name that does not parse leaves iQuality at 0, which is then toggled like any other
        // value.
        int.TryParse(e.name, out iQuality);
        bool isSelect = false;
        if (dataView != null)
        {
            isSelect = dataView.selectQuality.Contains(iQuality);
            // Flips the toggle's membership in the selection, rebuilds the bag with the new
            // filter, then sets the check mark to the new state.
            dataView.SelectQuality(iQuality, (!isSelect));

            RefreshBagGrid();

            if (curSprite.gameObject != null)
            {
                ShowHideTool.SetObjActive(curSprite.gameObject, (!isSelect));
            }
            
        }
    }

    public void RefreshBagGrid()
    {
        // Stops a build still in progress so the new one starts from a clean grid.
        if (curItr != null)
        {
            MainGame._current.StopCoroutine(curItr);
        }
        curItr = ShowBagGridItem();
        MainGame._current.StartCoroutine(curItr);
    }

    IEnumerator ShowBagGridItem()
    {
        if (dataView == null)
        {
            yield break;
        }
        // maxCount is the larger of the bag size and dataView.GetBagGridMax, so the grid shows at
        // least the minimum number of cells, and more when there are more items. With 5 items, a
        // minimum of 20 and 25 existing children, cells 20..24 are emptied and hidden, cells 0..19
        // are shown and cells 0..4 are filled.
        currentGdList = dataView.GetBagData();
        int count = dataView.GetBagGridMax();
        int childCount = m_ItemPrefabGrid.transform.childCount;

        int maxCount = (currentGdList.Count <= count ? count : currentGdList.Count);

        for (int i = maxCount; i < childCount; i++)
        {
            var extraChild = m_ItemPrefabGrid.transform.GetChild(i);
            if (extraChild != null)
            {
                InitBagItem(extraChild.gameObject, null);
                ShowHideTool.SetObjActive(extraChild.gameObject, false);
            }
        }

        // The enumerator moves forward only while i is below the item count, so cell i gets item i
        // and the cells after that get null and show as empty.
        var gEnumerator = currentGdList.GetEnumerator();
        for (int i = 0; i < maxCount; i++)
        {
            GoodsData _goodsData = null;
            if (i < currentGdList.Count)
            {
                gEnumerator.MoveNext();
                _goodsData = gEnumerator.Current;
            }

            GameObject item = null;
            // Existing child cells are reused by index and new ones are cloned from m_BagItem only
            // when the grid has fewer children than needed; extra old children are emptied and
            // hidden above.
            if (i < childCount)
            {
                var transformChild = m_ItemPrefabGrid.transform.GetChild(i);
                if (transformChild == null)
                {
                    // A null child skips the cell, and it also skips the yield check for that
                    // index.
                    continue;
                }
                item = transformChild.gameObject;
            }
            else
            {
                item = NGUITools.AddChild(m_ItemPrefabGrid.gameObject, m_BagItem);
            }

			if (item != null)
            {
                ShowHideTool.SetObjActive(item, true);
                InitBagItem(item, _goodsData);
                // Cells are placed by hand in row-major order. With GRID_EVERYLINE 5, index 7 goes
                // to column 2, row 1, at x = 2*cellWidth and y = -cellHeight.
                item.transform.localPosition = new Vector3(m_ItemPrefabGrid.cellWidth * (i % dataView.GRID_EVERYLINE),
                    -m_ItemPrefabGrid.cellHeight * (i / dataView.GRID_EVERYLINE), 0);
            }

            // Waits one frame at indexes 1, 11, 21 and so on, spreading a large grid over several
            // frames.
            if (i % 10 == 1)
            {
                yield return null;
            }
        }
        m_ItemPrefabGrid.repositionNow = true;

        // The scroll view is reset only after every cell is built, so it measures the full
        // content.
        if (m_ScrollView != null)
        {
            m_ScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Has an empty body, so the tab handlers' calls to it change nothing.
    /// </summary>
    public void ResetScrollView()
    {
    }

    public void InitBagItem(GameObject obj, GoodsData gd, bool force = false)
    {
        if (obj == null)
        {
            return;
        }
        // The cell name is the lookup key: the goods Id when filled and "-1" when empty. AddGood
        // fills the first "-1" cell, and RemoveGood and UpdataGoodsDataShow find a cell by its Id.
        obj.name = (gd != null ? gd.Id.ToString() : "-1");
        UISprite background = GetSprite("Background", obj);
        var goodsIconPoint = GetGameObject("GoodsIconPoint", obj);

        GoodsIcon gIcon = null;
        // An existing icon under GoodsIconPoint is reused; an empty cell releases it, and a filled
        // cell with no icon gets a new one from GetGoodsIcon.
        if (goodsIconPoint.transform.childCount > 0)
        {
            var transformChild = goodsIconPoint.transform.transform.GetChild(0);
            if (transformChild != null)
            {
                gIcon = transformChild.GetComponent<GoodsIcon>();
            }
            if (gd == null)
            {
                ReleaseGoodIcons(gIcon);
            }
        }
        else if (gd != null)
        {
            gIcon = GetGoodsIcon(null);
            gIcon.SetPartent(goodsIconPoint.transform);
        }

		if (gd != null && gIcon != null)
		{
            // The background is shown only for empty cells; a filled cell hides it.
            ShowHideTool.SetObjEnable(background.gameObject, false, true);
            // goodsData is set only when the icon has none, holds a different Id, or force is
            // true, so UpdataGoodsDataShow can push changed data for the same Id.
            if (gIcon.goodsData == null || (gIcon.goodsData != null && gIcon.goodsData.Id != gd.Id || force))
			{
				gIcon.goodsData = gd;
			}

            // Adds UIDragScrollView so a drag that starts on an icon still scrolls the grid.
            NGUITools.AddMissingComponent<UIDragScrollView>(gIcon.gameObject);

            // Long press opens the tip, and a plain release goes to ShowTips. These handlers are
            // assigned, not added, so reusing a cell replaces them.
            gIcon.LongPressDefaultIsRunClickAction = false;
            gIcon.OnMouseButtonUp =  ShowTips;
			UIEventListener.Get(gIcon.gameObject).onPress = (gobj, state) =>
			{
				gIcon.isPress = state;
			};
			gIcon.OnLongPress = (g) =>
			{
				GoodsIcon icon = g.GetComponent<GoodsIcon>();
				if (icon != null)
				{
					TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfBag, icon.goodsData, true);
				}
			};

            gIcon.DPSelectedItem = (s, ev) =>
            {
                // Only goods-type sources are handled; other source types do nothing.
                if (ev.IDType == (int)EnumSourceInType.SourceInType_Goods)
                {
                    var YSDivBoxUILogic = //点击图标安装背包内守护物品/ 从仓库移到背包 
                        GameUIFrameLogic.GetInstance()
                            .GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSDIVINATIONBOX) 
                            as YSDivinationBoxUILogic;

                    // While the divination box window is open, the click opens the guard window
                    // after feature checks instead of moving the item.
                    if (YSDivBoxUILogic!= null && YSDivBoxUILogic.isOpen())
                    {
                        if (Global.IsForbidFun(CommandID.CMD_SOULSTONE))
                        {
                            Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_NOOPEN"));
                            return;
                        }

                        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.YSSystem))
                        {
                            return;
                        }
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSGUARD, true, true, true, true);
                    }
                    else
                    {
                        // The move depends on the configured category: 1002 goes to the store at
                        // slot curGuardIndex, while 1000 and 1001 go into an empty stone slot of
                        // the current guard.
                        int goodID = gIcon.goodsData.GoodsID;
                        var goodVO = ConfigVO<GoodVO>.Instance.GetData(goodID);
                        if (goodVO != null)
                        {
                            if (goodVO.Categoriy == 1002)//要放到守护仓库
                            {
                                // A category 1002 item is not moved while a guard is already set
                                // at curGuardIndex; a hint is shown instead.
                                var curGuardGoodData = GoodsManager.GetCurGuard(dataView.curGuardIndex); 
                                if (curGuardGoodData!=null)
                                {
                                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_DIVINE_SOULSTONEUSING"));
                                    return;
                                }

                                GameInstance.Game.SendMoveCangKuData(gIcon.goodsData.Id, 1008, 0, dataView.curGuardIndex);

                            }
                            else if (goodVO.Categoriy == 1000 || goodVO.Categoriy == 1001)//攻击魂石 防守魂石
                            {
                                // A stone move is refused when store 0 has no free space, checked
                                // as m_useCount equal to m_size.
                                var bagGrid = Global.Data.roleData.GetCangKuByID(0);
                                if (bagGrid!=null && bagGrid.m_useCount == bagGrid.m_size)
                                {
                                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_WeddingParty_ErrorTip_BagNotEnough"));
                                    return;
                                }

                                // isAttackStone is true only for category 1000, so category 1001
                                // looks for a free defence slot. A negative index means no free
                                // slot.
                                int typeItem = GoodsManager.GetGuardTypeByGoodsId(dataView.curGuardIndex);
                                var isAttackStone = goodVO.Categoriy == 1000;
                                int emptyindex = GoodsManager.GetIndexByADStone(typeItem, isAttackStone);

                                if (emptyindex < 0)//无位置了
                                {
                                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_GUARD_NOPOSTITION"));
                                    return;
                                }

                                // The slot index is compared with the store size before the move
                                // request is sent.
                                if (bagGrid != null && emptyindex > bagGrid.m_size)
                                {
                                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_DIVINE_SOULSTONEHAS"));
                                    return;
                                }
                                GameInstance.Game.SendMoveCangKuData(gIcon.goodsData.Id, typeItem, 0, emptyindex);
                            }
                        }
                    }
                    
                }
            };
		}
		else
		{
            ShowHideTool.SetObjEnable(background.gameObject, true, true);
		}
    }

    private void SelectTabBtn(int type, bool isInit = false)
    {
        TMButton oldBtn = null;

        if (dataView != null)
        {
           
            // The old button is taken from the current TabType before it changes, so its highlight
            // can be removed.
            if (m_TabDic != null && m_TabDic.ContainsKey(dataView.TabType))
            {
                oldBtn = m_TabDic[dataView.TabType];
            }
            // The switch happens only when dataView.IsCanSelect allows it, or when isInit is true;
            // otherwise the tab and highlight stay as they are.
            bool isCanSelect = dataView.IsCanSelect(type);
            
            if (isCanSelect || isInit)
            {
                if (oldBtn != null)
                {
                    SetTabBtnChange(oldBtn, false);
                }

                dataView.SelectTabBtn(type);

                // Highlights the button for the TabType dataView holds after SelectTabBtn, rather
                // than the requested type directly.
                if (m_TabDic != null && m_TabDic.ContainsKey(dataView.TabType))
                {
                    SetTabBtnChange(m_TabDic[dataView.TabType], true);
                }
            }
        }
    }

    private void ShowTips(GameObject obj)
    {
        var _YSRecoveryUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSRECOVERY) as YSRecoveryUILogic;
        // In recovery mode, a click moves the item out of the bag: it is dropped from the cached
        // list and dataView, queued in recovery, and its cell is emptied. The icon's grandparent
        // is treated as the cell.
        if (_YSRecoveryUILogic != null && _YSRecoveryUILogic.isOpen())
        {
            GoodsData gData = obj.GetComponent<GoodsIcon>().goodsData;
            if (currentGdList != null)
            {
                currentGdList.Remove(gData);
            }
            _YSRecoveryUILogic.AddGoodsData(gData);
            InitBagItem(obj.transform.parent.parent.gameObject, null);
            dataView.RemoveGood(gData);
            dataView.recoveryList.Add(gData.Id);
        }
        else
        {
            // Outside recovery mode, a click only shows the item tip.
            GoodsIcon gi = obj.GetComponent<GoodsIcon>();
            if (gi != null)
            {
                TMTools.ShowTip(gi, TipTypes.GoodsText, GoodsOwnerTypes.SelfBag, gi.goodsData, true);
            }
        }
    }

    private void SetTabBtnChange(TMButton btn, bool isSelect)
    {
        UILabel l = btn.Label;
        l.gradientTop = Color.white;
        // Unselected tabs get a grey lower gradient and the selected tab gets all white.
        l.gradientBottom = (!isSelect ? TMUITool.HexToColorEx(0xa8b5c5u) : Color.white);
        if (m_SelectSprite != null)
        {
            // Moves the shared selection sprite to the button. Because SelectTabBtn calls this for
            // the old button first and the new one second, the sprite ends on the new tab.
            m_SelectSprite.transform.localPosition = btn.transform.localPosition;
        }
    }

    public void RemoveGood(GoodsData gd)
    {
        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        // Returns when the item has no config or there is no dataView; otherwise dataView is
        // updated before any filter check, so the data stays correct even when no cell changes.
        if (good == null || dataView==null)
        {
            return;
        }

        if (dataView != null)
        {
            dataView.RemoveGood(gd);
        }

        // Tabs 1, 2 and 4 show only categories 1002, 1000 and 1001; an item outside the active tab
        // has no cell to empty. Tab 7 passes every category.
        if (dataView.TabType == 1 && good.Categoriy != 1002)
        {
            return;
        }
        if (dataView.TabType == 2 && good.Categoriy != 1000)
        {
            return;
        }
        if (dataView.TabType == 4 && good.Categoriy != 1001)
        {
            return;
        }

        Transform t = GetGoodsIconPos(gd.Id.ToString());
        if (t != null)
        {
            InitBagItem(t.gameObject, null);
        }
    }

    public Transform GetGoodsIconPos(string name)
    {
        // Searches only direct children of the grid by name.
        return m_ItemPrefabGrid.transform.FindChild(name);
    }

    public void AddGood(GoodsData gd)
    {
        if (gd == null)
        {
            return;
        }
        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (good == null || dataView == null)
        {
            return;
        }
        if (dataView != null)
        {
            dataView.AddGood(gd);
        }

        // On every tab except All, the item must also have a GuardAndSoulStoneVO whose element
        // type is among the selected qualities to appear.
        if(dataView.TabType != 7)
        {
            GuardAndSoulStoneVO guardAndSoulStoneVO = GuardAndSoulStoneVO.GetDataByID(gd.GoodsID);
            if(guardAndSoulStoneVO == null || !dataView.selectQuality.Contains(guardAndSoulStoneVO.ElementType))
            {
                return;
            }
        }


        if (dataView.TabType == 1 && good.Categoriy != 1002)
        {
            return;
        }
        if (dataView.TabType == 2 && good.Categoriy != 1000)
        {
            return;
        }
        if (dataView.TabType == 4 && good.Categoriy != 1001)
        {
            return;
        }
        // Fills the first empty cell named "-1"; when there is none the item is kept only in
        // dataView until the next full rebuild.
        Transform t = GetGoodsIconPos("-1");
        if (t != null)
        {
            InitBagItem(t.gameObject, gd);
        }
    }

    public void UpdataGoodsDataShow(GoodsData gd)
    {
        // Only a cell already showing this Id is redrawn, with force so the icon takes the new
        // data.
        Transform _ghostTransform = m_ItemPrefabGrid.gameObject.transform.Find(gd.Id.ToString());
        GameObject _ghost = (_ghostTransform != null ? _ghostTransform.gameObject : null);
        if(_ghost!=null)
        {
            InitBagItem(_ghost, gd, true) ;
        }
    }

    public void UpdateGood(GoodsData gd)
    {
        // Unlike AddGood and RemoveGood, an update rebuilds the whole grid.
        dataView.UpdateGood(gd);
        RefreshBagGrid();
    }

    //(打开回收界面）
    public void ShowBtnRecovery()
    {
        // Switches the bottom area from the Get button to the recovery controls, binds their
        // handlers and loads the saved filters into the toggles.
        m_BtnGet.gameObject.SetActive(false);
        m_Recovery.gameObject.SetActive(true);
        m_BtnRecovery.MouseLeftButtonUp = OnBtnRecovery;
        m_ConfirmBtnSet.MouseLeftButtonUp = OnConfirmBtnSetClick;
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_SettingBtn.MouseLeftButtonUp = OnSettingBtnClick;
        LoadSetting();
    }

    private void OnConfirmBtnSetClick(GameObject go)
    {
        m_SettingPanel.SetActive(false);
        SaveSetting();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        m_SettingPanel.SetActive(false);
        // Reloading the stored value puts the toggles back to the last saved state, which discards
        // unsaved changes.
        LoadSetting();//回滚
    }

    private void OnSettingBtnClick(GameObject go)
    {
        m_SettingPanel.SetActive(true);
    }

    private void SaveSetting()
    {
        // Each checked toggle sets its own bit (1, 2, 3 for Blue, Zi, Cheng) in one int stored
        // under a key that includes the role id, so each role keeps its own filters.
        int tempValue = 0;
        if(m_toggleBlue.value == true)
        {
            tempValue = Global.SetBitValue(1, tempValue);
        }

        if (m_toggleZi.value == true)
        {
            tempValue = Global.SetBitValue(2, tempValue);
        }

        if (m_toggleCheng.value == true)
        {
            tempValue = Global.SetBitValue(3, tempValue);
        }

        PlayerPrefs.SetInt("YSGuardRecoverSetting_" + Global.Data.RoleID, tempValue);
    }

    private void LoadSetting()
    {
        int tempValue = PlayerPrefs.GetInt("YSGuardRecoverSetting_" + Global.Data.RoleID, -1);
        // With no saved value the default is -1, which turns on only Blue; a saved value of 0
        // turns off all three toggles.
        if(tempValue == -1)
        {
            m_toggleBlue.value = true;
            m_toggleZi.value = false;
            m_toggleCheng.value = false;
        }
        else
        {
            m_toggleBlue.value = ((tempValue & Global.GetBitValue(1)) > 0);
            m_toggleZi.value = ((tempValue & Global.GetBitValue(2)) > 0);
            m_toggleCheng.value = ((tempValue & Global.GetBitValue(3)) > 0);
        }
    }

    public override void SetParam(object param)
    {
        base.SetParam(param);
        // A YSGuardBoxData replaces dataView. A bool sets isRecovery, on the current dataView or
        // on a new one created when none exists. Other values only ensure a dataView exists.
        if(param is YSGuardBoxData)
        {
            dataView = param as YSGuardBoxData;
        }
        else
        {
            if (dataView == null)
            {
                dataView = new YSGuardBoxData();
            }
            if (param is bool)
            {
                dataView.isRecovery = (bool)param;
            }
        }
    }

    #endregion
}
