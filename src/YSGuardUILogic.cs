/*
 * Drives the full-screen element guard window. Once the layout loads, it binds the named widgets,
 * fills a grid of guard slots, and shows the selected guard's icon, level and combat power in the
 * middle panel. It also lays out the attack and defence stone slots that belong to that guard.
 * Per-open state lives in a YSGuardData instance (current guard index, selected goods, number of
 * usable slots); Open creates it and Close disposes it, so methods that touch widgets or dataView
 * assume OnUILoadFinish has run on an open window. Button handlers send requests through
 * GameInstance.Game, and the static response handlers decode the server replies, check them with
 * DualErrorCodeByYSSystem, update role data and then call back into the open window instance.
 * Update counts down the cooldown for changing the main guard one whole second at a time.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// Window logic for the guard screen; the framework identifies it by the window type from
/// UIWinowsType, and static handlers find the live instance by that type.
/// </summary>
public class YSGuardUILogic : SelroRel
{
    /// <summary>
    /// Child object names looked up in the loaded layout; each m_ field below receives the widget
    /// of the matching name in OnUILoadFinish, except the property panel widgets that SetProp
    /// resolves under m_Props.
    /// </summary>
    protected const string n_AttriName = "AttriName";
    protected const string n_AttriValue = "AttriValue";
    protected const string n_PropertyAddStatic = "PropertyAddStatic";
    protected const string n_PropertyItem = "PropertyItem";
    protected const string n_closeBg = "closeBg";
    protected const string n_JiaChengGrid = "JiaChengGrid";
    protected const string n_BtnSetMain = "BtnSetMain";
    protected const string n_BtnUp = "BtnUp";
    protected const string n_BtnDown = "BtnDown";
    protected const string n_BtnWhy = "BtnWhy";
    protected const string n_BtnAllView = "BtnAllView";
    protected const string n_BtnSetMainSprite = "BtnSetMainSprite";
    protected const string n_MiddleBg = "MiddleBg";
    protected const string n_MiddleCircleDown = "MiddleCircleDown";
    protected const string n_MiddleCircleUp = "MiddleCircleUp";
    protected const string n_BtnSetMainLabel = "BtnSetMainLabel";
    protected const string n_ZhanDouLiValueLabel = "ZhanDouLiValueLabel";
    protected const string n_Title = "Title";
    protected const string n_HelpLb = "HelpLb";
    protected const string n_LblTitle = "LblTitle";
    protected const string n_LabeFire = "LabeFire";
    protected const string n_LabeWind = "LabeWind";
    protected const string n_LabeWater = "LabeWater";
    protected const string n_LabeEarth = "LabeEarth";
    protected const string n_LabeThunder = "LabeThunder";
    protected const string n_YSGuardItem = "YSGuardItem";
    protected const string n_YSStoneItem = "YSStoneItem";
    protected const string n_MiddleRightBtn = "MiddleRightBtn";
    protected const string n_MiddleLeftBtn = "MiddleLeftBtn";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_Collider = "Collider";
    protected const string n_GuardGrid = "GuardGrid";
    protected const string n_MiddleLeftBg = "MiddleLeftBg";
    protected const string n_MiddleRightBg = "MiddleRightBg";
    protected const string n_StoneAttack = "StoneAttack";
    protected const string n_StoneDefence = "StoneDefence";
    protected const string n_BtnUpRed = "BtnUpRed";
    protected const string n_Props = "Props";
    protected const string n_LeftBg = "LeftBg";
    protected const string n_RightBg = "RightBg";
    protected const string n_MiddleGuardIcon = "MiddleGuardIcon";
    protected const string n_MiddleGuardLabel = "MiddleGuardLabel";
    protected const string n_MiddleGuardQuality = "MiddleGuardQuality";

    /// <summary>
    /// These six are looked up only inside SetProp, relative to m_Props, so they stay null until
    /// the first property reply arrives.
    /// </summary>
    protected UILabel m_AttriName;
    protected UILabel m_AttriValue;
    protected UILabel m_PropertyAddStatic;
    protected GameObject m_PropertyItem;
    protected GameObject m_closeBg;
    protected UIGrid m_JiaChengGrid;

    protected TMButton m_BtnSetMain;
    protected TMButton m_BtnUp;
    protected TMButton m_BtnDown;
    protected TMButton m_BtnWhy;
    protected TMButton m_BtnAllView;
    protected UISprite m_BtnSetMainSprite;
    protected UISprite m_MiddleBg;
    protected UISprite m_MiddleCircleDown;
    protected UISprite m_MiddleCircleUp;
    protected UISprite m_MiddleGuardQuality;

    protected UILabel m_BtnSetMainLabel;
    protected UILabel m_ZhanDouLiValueLabel;
    protected UILabel m_Title;
    protected UILabel m_HelpLb;
    protected UILabel m_LblTitle;
    protected UILabel m_LabeFire;
    protected UILabel m_LabeWind;
    protected UILabel m_LabeWater;
    protected UILabel m_LabeEarth;
    protected UILabel m_LabeThunder;
    protected UILabel m_MiddleGuardLabel;

    protected GameObject m_YSGuardItem;
    protected GameObject m_YSStoneItem;
    protected GameObject m_MiddleRightBtn;
    protected GameObject m_MiddleLeftBtn;
    protected GameObject m_HelpPanel;
    protected GameObject m_Collider;
    protected GameObject m_StoneAttack;
    protected GameObject m_StoneDefence;
    protected GameObject m_Props;
    protected GameObject m_BtnUpRed;

    protected UIGrid m_GuardGrid;
    protected ShowNetImage m_MiddleLeftBg;
    protected ShowNetImage m_MiddleRightBg;
    protected ShowNetImage m_LeftBg;
    protected ShowNetImage m_RightBg;
    protected ShowNetImage m_MiddleGuardIcon;

    /// <summary>
    /// Companion box window opened alongside this one in OnUILoadFinish; Close closes it and drops
    /// the reference, and several click handlers tell it to switch tabs.
    /// </summary>
    private YSGuardBoxUILogic boxUILogic;
    /// <summary>
    /// Per-open state shared by every refresh method: CurGuardIndex, selectData, openGuard,
    /// CurStoneIndex and the box data; it is null between Close and the next Open.
    /// </summary>
    private YSGuardData dataView;
    /// <summary>
    /// Remaining cooldown in milliseconds before the main guard may be changed again; 0 means the
    /// set-main action is allowed.
    /// </summary>
    private long deltaBackTime = 0;
    /// <summary>
    /// Frame time in seconds accumulated by Update until one whole second has passed.
    /// </summary>
    private float totalTime = 0;

   /// <summary>
   /// Tries to make the selected slot the main guard: the cooldown check runs first, then the
   /// safe-region check, then a confirmation box; the request is sent only from the confirm
   /// callback.
   /// </summary>
   private void OnBtnSetMainClick(GameObject go)
    {
        // Any remaining cooldown blocks the request locally, with the same hint the server sends
        // for its SwitchCD error code.
        if (deltaBackTime > 0)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_GUARD_UPCD"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (Global.IsInSafeRegion)
        {
            // The confirm callback reads CurGuardIndex when the user confirms, so arrow or slot
            // clicks made before confirming change which slot is sent.
            TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_GUARD_CHANGEMAINCONFIRM"), (g) =>
            {
                // Close sets dataView to null, so the callback checks it again in case the window
                // closed while the box was up.
                if (dataView != null)
                {
                    GameInstance.Game.CMD_ELEMENT_GUARD_SET_MAIN(dataView.CurGuardIndex);
                }
            }, null, string.Empty, string.Empty, true, -1, null, null, true);
        }
        else
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_GUARD_NOINSAFE"), 0, MainHintLogic.HintIconType.Goods);
        }
    }

    /// <summary>
    /// Opens the level-up window with the selected goods as its payload; SelectGuard and
    /// OnUILoadFinish hide this button whenever selectData is null.
    /// </summary>
    private void OnBtnUpClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSGUADRLVUP, true, false, true, true, dataView.selectData);
    }

    /// <summary>
    /// Sends a move request for the selected guard item with the guard bag type; the panel changes
    /// only after later refresh calls such as RemoveGuard.
    /// </summary>
    private void OnBtnDownClick(GameObject go)
    {
        if (dataView == null || dataView.selectData == null)
        {
            return;
        }
        GameInstance.Game.SendMoveCangKuData(dataView.selectData.Id, 0, (int)BagTypes.Guard, 0);
    }

    /// <summary>
    /// Shows the help panel; a click on m_Collider hides it again in OnColliderClick.
    /// </summary>
    private void OnBtnWhyClick(GameObject go)
    {
        ShowHideTool.SetObjActive(m_HelpPanel, true);
    }

    /// <summary>
    /// Requests the aggregated stone bonuses; the reply arrives in
    /// CMD_ELEMENT_GUARD_GET_PORPSResponse, which passes it to SetProp.
    /// </summary>
    private void OnBtnAllViewClick(GameObject go)
    {
        GameInstance.Game.CMD_ELEMENT_GUARD_GET_PORPS();
    }

    /// <summary>
    /// Steps the selection one slot back and wraps around inside the first openGuard slots.
    /// </summary>
    private void OnMiddleLeftBtnClick(GameObject go)
    {
        int index = 0;
        if (dataView != null)
        {
            // Adding openGuard keeps the dividend non-negative before the modulo; for example
            // openGuard 3 and CurGuardIndex 0 give (0 - 1 + 3) % 3 = 2. OnUILoadFinish enables the
            // arrows only when openGuard > 1.
            index = (dataView.CurGuardIndex - 1 + dataView.openGuard) % dataView.openGuard;
            // With a single usable slot the result equals the current index, so the click does
            // nothing.
            if (index != dataView.CurGuardIndex)
            {
                SelectGuard(index);
            }
        }
    }

    /// <summary>
    /// Steps the selection one slot forward with the same wrap-around as the left arrow.
    /// </summary>
    private void OnMiddleRightBtnClick(GameObject go)
    {
        int index = 0;
        if (dataView != null)
        {
            // For example openGuard 3 and CurGuardIndex 2 give (2 + 1 + 3) % 3 = 0, which wraps
            // back to the first slot.
            index = (dataView.CurGuardIndex + 1 + dataView.openGuard) % dataView.openGuard;
            if (index != dataView.CurGuardIndex)
            {
                SelectGuard(index);
            }
        }
    }

    /// <summary>
    /// Full-screen collider behind the help text; any click on it closes the help panel.
    /// </summary>
    private void OnColliderClick(GameObject go)
    {
        ShowHideTool.SetObjActive(m_HelpPanel, false);
    }

    /// <summary>
    /// Handler bound to unlocked guard slots by RefreshGuardItem.
    /// </summary>
    private void OnClickGuardItem(GameObject go)
    {
        int index = 0;
        // RefreshGuardGrid renames each slot object to its index, so the name parses back to the
        // slot number; a name that does not parse leaves index at 0.
        int.TryParse(go.name, out index);
        // SelectGuard may still refuse the index with a level hint; the box tab is switched
        // afterwards in either case.
        SelectGuard(index);
        if (boxUILogic != null)
        {
            boxUILogic.SelectTabClick();
        }
    }

    /// <summary>
    /// Type used by GameUIFrameLogic to find this window; every static response handler below looks
    /// the instance up by this value.
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YSGUARD;
    }

    /// <summary>
    /// Declares a normal full-screen window; Open also sets m_bIsFullScreenUI to match.
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Tears down in this order: close the box window, dispose the per-open data, then base close.
    /// After this, methods that dereference dataView must not be called; the static handlers check
    /// isOpen first.
    /// </summary>
    public override void Close()
    {
        if (boxUILogic != null)
        {
            boxUILogic.Close();
            boxUILogic = null;
        }
        if (dataView != null)
        {
            dataView.Dispose();
            dataView = null;
        }
        base.Close();
    }

    /// <summary>
    /// Each call builds a fresh window: an open instance is closed first, new data is created, then
    /// the layout is loaded; widget binding happens later in OnUILoadFinish.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Reopening while open runs Close, which disposes the old data and closes the box window,
        // so nothing carries over from the previous view.
        if (isOpen())
        {
            Close();
        }
        // Close always leaves dataView null, so a new YSGuardData is created on every open.
        if (dataView == null)
        {
            dataView = new YSGuardData();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_YSGUARD_PATH);
        OpenForm();
    }

    /// <summary>
    /// Runs once the layout is loaded: attaches the box window, binds every widget and click
    /// handler, asks the server for the main-guard set time, then fills the guard grid and the
    /// middle panel for the current guard.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        MUDebug.LogError("223");
        // The box window is opened only when it isn't attached yet and there is data to give it;
        // its ysGuardBoxData comes from the new YSGuardData.
        if (boxUILogic == null && dataView != null)
        {
            GameUIFrameLogic.GetInstance().OpenUI(774, true, false, true, dataView.ysGuardBoxData);
        }
        // boxUILogic is looked up by window type whether or not the branch above ran, so it is
        // also found when the box was already open.
        boxUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARDBOX) as YSGuardBoxUILogic;
        m_BtnSetMain = GetTMButton(n_BtnSetMain);
        m_BtnUp = GetTMButton(n_BtnUp);
        m_BtnDown = GetTMButton(n_BtnDown);
        m_BtnWhy = GetTMButton(n_BtnWhy);
        m_BtnAllView = GetTMButton(n_BtnAllView);
        m_BtnSetMainSprite = GetSprite(n_BtnSetMainSprite);
        m_MiddleBg = GetSprite(n_MiddleBg);
        m_MiddleCircleDown = GetSprite(n_MiddleCircleDown);
        m_MiddleCircleUp = GetSprite(n_MiddleCircleUp);
        m_MiddleGuardQuality = GetSprite(n_MiddleGuardQuality);
        m_BtnSetMainLabel = GetLabel(n_BtnSetMainLabel);
        m_ZhanDouLiValueLabel = GetLabel(n_ZhanDouLiValueLabel);
        m_Title = GetLabel(n_Title);
        m_HelpLb = GetLabel(n_HelpLb);
        m_LblTitle = GetLabel(n_LblTitle);
        m_LabeFire = GetLabel(n_LabeFire);
        m_LabeWind = GetLabel(n_LabeWind);
        m_LabeWater = GetLabel(n_LabeWater);
        m_LabeEarth = GetLabel(n_LabeEarth);
        m_LabeThunder = GetLabel(n_LabeThunder);
        m_MiddleGuardLabel = GetLabel(n_MiddleGuardLabel);
        m_YSGuardItem = GetGameObject(n_YSGuardItem);
        m_YSStoneItem = GetGameObject(n_YSStoneItem);
        m_MiddleRightBtn = GetGameObject(n_MiddleRightBtn);
        m_MiddleLeftBtn = GetGameObject(n_MiddleLeftBtn);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_Collider = GetGameObject(n_Collider);
        m_StoneAttack = GetGameObject(n_StoneAttack);
        m_StoneDefence = GetGameObject(n_StoneDefence);
        m_BtnUpRed = GetGameObject(n_BtnUpRed);
        m_Props = GetGameObject(n_Props);
        m_GuardGrid = GetGrid(n_GuardGrid);
        m_MiddleLeftBg = GetNetImage(n_MiddleLeftBg);
        m_MiddleRightBg = GetNetImage(n_MiddleRightBg);
        m_LeftBg = GetNetImage(n_LeftBg);
        m_RightBg = GetNetImage(n_RightBg);
        m_MiddleGuardIcon = GetNetImage(n_MiddleGuardIcon);

        // Handlers are assigned with =, which replaces any earlier delegate instead of adding
        // another one when the layout loads again.
        m_BtnSetMain.MouseLeftButtonUp = OnBtnSetMainClick;
        m_BtnUp.MouseLeftButtonUp = OnBtnUpClick;
        m_BtnDown.MouseLeftButtonUp = OnBtnDownClick;
        m_BtnWhy.MouseLeftButtonUp = OnBtnWhyClick;
        m_BtnAllView.MouseLeftButtonUp = OnBtnAllViewClick;
        UIEventListener.Get(m_MiddleLeftBtn).onClick = OnMiddleLeftBtnClick;
        UIEventListener.Get(m_MiddleRightBtn).onClick = OnMiddleRightBtnClick;
        UIEventListener.Get(m_Collider).onClick = OnColliderClick;
        // The localized help text is passed through Global.GetLang before display; the tips title
        // is used as-is.
        m_HelpLb.text = Global.GetLang(TMUITool.GetStringByLocalization("STR_GUARD_HELPLB"));
        m_LblTitle.text = TMUITool.GetStringByLocalization("STR_GUARD_TIPS");
        // The reply lands in CMD_ELEMENT_GUARD_GET_MAIN_SETTIMEResponse, which calls
        // SetMainGuardTime to fill deltaBackTime and the button label.
        GameInstance.Game.CMD_ELEMENT_GUARD_GET_MAIN_SETTIME();
        m_BtnSetMain.gameObject.SetActive(false);
        if (dataView != null)
        {
            // CurGuardIndex must be set before RefreshGuardGrid, which marks the selected slot by
            // comparing against it and also recomputes openGuard for the arrow buttons.
            dataView.CurGuardIndex = GoodsManager.FindCurGuardIndex();
            RefreshGuardGrid();
            GoodsData gd = GoodsManager.GetCurGuard();
            // Prefers the guard GoodsManager reports without an index and falls back to the guard
            // at the current index.
            dataView.selectData = gd != null ? gd : GoodsManager.GetCurGuard(dataView.CurGuardIndex);
            GoodVO vo = null;
            // With no guard to show, the set-main, up and down buttons are hidden; vo stays null,
            // so the middle panel is cleared below.
            if (dataView.selectData == null)
            {
                m_BtnSetMain.gameObject.SetActive(false);
                m_BtnDown.gameObject.SetActive(false);
                m_BtnUp.gameObject.SetActive(false);
            }
            else
            {
                m_BtnDown.gameObject.SetActive(true);
                m_BtnUp.gameObject.SetActive(true);
                vo = ConfigVO<GoodVO>.Instance.GetData(dataView.selectData.GoodsID);
            }
            // The icon and quality frame are cleared first so an image from an earlier open never
            // stays on screen when vo is null.
            m_MiddleGuardIcon.ReleaseImage(false);
            ShowHideTool.SetObjEnable(m_MiddleGuardQuality.gameObject, false);
            if (vo != null)
            {
                m_Title.transform.parent.gameObject.SetActive(true);
                m_Title.text = vo.Title;

                // Here the label shows only the guard's own power; SelectGuard below calls
                // RefreshZhanLi, which replaces it with the total including stones and the combine
                // bonus.
                m_ZhanDouLiValueLabel.text = GoodsManager.GetYSGuardAndSoulStoneZhanLi(dataView.selectData).ToString();
                m_MiddleGuardIcon.ShowImage(string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", vo.IconCode.ToString()));
                Global.SetParamOb(m_MiddleGuardIcon.gameObject, dataView.selectData);
                ShowHideTool.SetObjEnable(m_MiddleGuardQuality.gameObject, true);
                m_MiddleGuardQuality.spriteName = GameStoreBaseUILogic.GetPingZhiKuangObjName(vo.GoodsQuality);
                // Passes the selected goods' own id, so RefreshGuardLevel's id check always
                // matches here.
                RefreshGuardLevel(dataView.selectData.Id, dataView.selectData.Forge_level);
            }
            else
            {
                m_Title.text = string.Empty;
            }
            // Passing the current index skips the highlight swap inside SelectGuard but still
            // rewrites the middle panel, recomputes power and draws this guard's stone grid.
            SelectGuard(dataView.CurGuardIndex, dataView.selectData);
            // The arrows are shown only when more than one slot is usable, because the wrap-around
            // arithmetic needs at least two slots to move.
            if (dataView.ysGuardBoxData != null)
            {
                ShowHideTool.SetObjEnable(m_MiddleRightBtn, dataView.openGuard > 1);
                ShowHideTool.SetObjEnable(m_MiddleLeftBtn, dataView.openGuard > 1);
            }
        }
    }

    /// <summary>
    /// Counts the main-guard cooldown down one second at a time and refreshes the button label
    /// after each step.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (deltaBackTime > 0)
        {
            // Frame times are summed until one second has passed; the excess over one second is
            // dropped when totalTime is reset.
            totalTime += deltaTime;
            if (totalTime >= 1)
            {
                // Example: 2500 ms becomes 1500 after one second and the label shows 1 second; one
                // second later it becomes 500.
                deltaBackTime -= 1000;
                totalTime = 0;
                // A remainder under one second ends the cooldown early: the 500 ms from the
                // example above becomes 0, and the label switches back to the set-main text.
                if (deltaBackTime < 1000 && deltaBackTime > 0)
                {
                    deltaBackTime = 0;
                }
                SetBtnSetMainLabel();
            }
        }
    }

    #region showUI
    /// <summary>
    /// Walks every child slot of the guard grid, shows or hides it from its GuardOpenVO config,
    /// redraws it, and counts how many slots the role can use into dataView.openGuard.
    /// </summary>
    public void RefreshGuardGrid()
    {
        if (m_GuardGrid == null)
        {
            return;
        }
        int openguard = 0;
        bool canOpen = false;
        bool isLock = false;
        // The slot count comes from the layout's children, not from config; a child with no
        // GuardOpenVO is skipped and keeps its old state and name.
        int count = m_GuardGrid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform trans = null;
            if (count > i)
            {
                trans = m_GuardGrid.transform.GetChild(i);
            }
            if (trans != null)
            {
                // GuardOpenVO is keyed by the zero-based slot index, the same key SelectGuard and
                // RefreshGuardItem use.
                GuardOpenVO vo = ConfigVO<GuardOpenVO>.Instance.GetData(i);
                if (vo == null)
                {
                    continue;
                }
                // Slots whose config has IsShow 0 are hidden and do not add to openGuard.
                if (vo.IsShow == 0)
                {
                    trans.gameObject.SetActive(false);
                }
                else
                {
                    int guardsize = 0;
                    BagGridData bgd = null;
                    if (Global.Data.roleData != null)
                    {
                        // The guard bag's m_size is the number of unlocked guard slots; it stays 0
                        // when the role has no such bag.
                        bgd = Global.Data.roleData.GetCangKuByID((int)BagTypes.Guard);
                        if (bgd != null)
                        {
                            guardsize = bgd.m_size;
                        }
                        if (vo.OpenLevel > 0)
                        {
                            // canOpen is assigned only when the slot has a positive open level.
                            canOpen = Global.Data.roleData.Level >= vo.OpenLevel;
                        }
                    }
                    // Example: with a bag size of 2, slots 0 and 1 are unlocked and slot 2 onward
                    // is locked.
                    isLock = i >= guardsize;
                    // The slot is renamed to its index so OnClickGuardItem can recover the index
                    // from the clicked object.
                    trans.name = i.ToString();
                    // dataView is dereferenced here, so this method needs an open window with
                    // data.
                    RefreshGuardItem(trans, i, vo.OpenLevel, guardsize, i == dataView.CurGuardIndex);
                    if (canOpen && !isLock)
                    {
                        openguard++;
                    }
                }
            }
        }
        // openGuard is the modulus used by the left and right arrows and decides whether they are
        // shown.
        dataView.openGuard = openguard;
    }

    /// <summary>
    /// Makes sure a stone slot holds one instance of the stone template and then fills it; the
    /// first child is reused if present, otherwise the template is cloned in.
    /// </summary>
    private void RefreshStoneItem(Transform trans, GoodsData gd, int index, int pos, bool isOpen, bool isNext)
    {
        if (trans == null)
        {
            return;
        }
        GameObject stoneItem = null;
        if (trans.childCount > 0)
        {
            Transform child = trans.GetChild(0);
            if (child != null)
            {
                stoneItem = child.gameObject;
            }
        }
        else
        {
            // NGUITools.AddChild clones m_YSStoneItem under the slot; later refreshes reuse that
            // child, so slots don't gain extra copies.
            stoneItem = NGUITools.AddChild(trans.gameObject, m_YSStoneItem);
        }
        if (stoneItem != null)
        {
            InitStoneRefresh(stoneItem, gd, index, pos, isOpen, isNext);
        }
    }

    /// <summary>
    /// Fills one stone slot. Even pos values are attack slots and odd ones defence slots, matching
    /// the column split in RefrshStoneGrid. Depending on whether the slot is the next one to unlock
    /// or already open or locked, it sets the labels, the red dot, the lock and a click handler.
    /// </summary>
    private void InitStoneRefresh(GameObject obj, GoodsData gd, int index, int pos, bool isOpen, bool isNext)
    {
        UISprite m_YSStoneBg = GetSprite("YSStoneBg", obj);
        UISprite m_YSStoneLock = GetSprite("YSStoneLock", obj);
        UISprite m_YSStoneMoney = GetSprite("YSStoneMoney", obj);
        UISprite m_YSStoneSelect = GetSprite("YSStoneSelect", obj);
        UISprite m_YSStoneRed = GetSprite("YSStoneRed", obj);
        UILabel m_YSStoneLabel = GetLabel("YSStoneLabel", obj);
        UILabel m_YSStoneMiddle = GetLabel("YSStoneMiddle", obj);
        UILabel m_YSStoneLv = GetLabel("YSStoneLv", obj);
        ShowNetImage m_YSStoneIcon = GetNetImage("YSStoneIcon", obj);

        // For an empty open slot, this says whether the bag holds a stone of the matching kind
        // that could go into it.
        bool canLevelUp = false;

        // Even positions use the attack lock and background sprites and count attack-category
        // goods in the BagTypes.Null bag; odd positions do the same for defence.
        if (pos % 2 == 0)
        {
            m_YSStoneLock.spriteName = "Suo";
            m_YSStoneBg.spriteName = "Fang";
            int stoneCount = GoodsManager.GetListNumberByCategoriy((int)BagTypes.Null, (int)GoodsCategoriy.Attack);
            canLevelUp = stoneCount > 0;
            if (m_YSStoneIcon != null)
            {
                // The icon offset differs by one unit between the two background shapes.
                m_YSStoneIcon.transform.localPosition = new Vector3(1f, 0f, 0f);
            }
        }
        else
        {
            m_YSStoneLock.spriteName = "Suo_Lan";
            m_YSStoneBg.spriteName = "Yuan";
            int stoneCount = GoodsManager.GetListNumberByCategoriy((int)BagTypes.Null, (int)GoodsCategoriy.Defend);
            canLevelUp = stoneCount > 0;
            if (m_YSStoneIcon != null)
            {
                m_YSStoneIcon.transform.localPosition = new Vector3(2f, 0f, 0f);
            }
        }
        // A reused slot may still hold the previous texture; it is released first so an empty slot
        // doesn't keep the old icon.
        if (m_YSStoneIcon != null && m_YSStoneIcon.Texture != null)
        {
            m_YSStoneIcon.ReleaseImage();
        }
        bool isRed = false;
        if (gd != null)
        {
            // Forge level 0 or below shows no level text; otherwise the STR_LEVEL format receives
            // the level.
            m_YSStoneLv.text = gd.Forge_level <= 0 ? string.Empty : string.Format(TMUITool.GetStringByLocalization("STR_LEVEL"), gd.Forge_level.ToString());
            isRed = GoodsManager.CanYSGuardAndSoulStoneLevelUp(gd);
            GoodVO gVo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (gVo != null && m_YSStoneIcon != null)
            {
                string iconName = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", gVo.IconCode.ToString());
                // Assigning URL sets the icon path for the stone; the path uses the same pattern
                // as the middle guard icon.
                m_YSStoneIcon.URL = iconName;
            }
        }
        else
        {
            m_YSStoneLv.text = string.Empty;
            // An empty slot gets a red dot only when it is open and canLevelUp found a matching
            // stone; otherwise isRed stays false.
            isRed = isOpen ? canLevelUp : isRed;
        }
        ShowHideTool.SetObjEnable(m_YSStoneRed.gameObject, isRed);
        m_YSStoneBg.MakePixelPerfect();
        ShowHideTool.SetObjEnable(m_YSStoneSelect.gameObject, false);
        ShowHideTool.SetObjEnable(m_YSStoneMoney.gameObject, false);
        m_YSStoneLabel.text = string.Empty;
        m_YSStoneMiddle.text = string.Empty;
        // The lock sprite is shown for every slot at or beyond the unlocked bag size.
        ShowHideTool.SetObjEnable(m_YSStoneLock.gameObject, !isOpen);
        // Stores the slot's goods, possibly null, on the object so ShowTips can read it back when
        // clicked.
        Global.SetParamOb(obj, gd);
        // Slot objects are reused between refreshes, so the old handler is removed before a new
        // one for the current state is bound.
        UIEventListener.Get(obj).onClick = null;
        // Unlock config for this stone position under this guard index; it can be null, and the
        // handlers below check it before use.
        SoulStoneOpenVO svo = SoulStoneOpenVO.GetDataByID(pos, index);
        // isNext marks the first locked slot when the stone bag isn't at its maximum size; only
        // that slot shows a price or required level.
        if (isNext)
        {
            if (svo != null)
            {
                // When the role is below the required level: if the level is above the configured
                // maximum player level, the middle text shows the wait message; otherwise the
                // label shows the required level wrapped in an NGUI color tag.
                if (svo.OpenLevel > Global.Data.roleData.Level)
                {
                    if (svo.OpenLevel > ConfigSystemParam.GetSystemParamIntNumByName("PlayerMaxLevel"))
                    {
                        m_YSStoneMiddle.text = TMUITool.GetStringByLocalization("STR_DIVINE_WAIT");
                        m_YSStoneLabel.text = string.Empty;
                    }
                    else
                    {
                        m_YSStoneMiddle.text = string.Empty;
                        m_YSStoneLabel.text = string.Format("[EF554E]{0}[-]", Global.SetLevel(svo.OpenLevel, true, true));
                    }
                    // Below the required level, a click only shows a hint and the selection
                    // sprite; no unlock request is sent.
                    UIEventListener.Get(obj).onClick = (e) =>
                    {
                        if (svo.OpenLevel >= ConfigSystemParam.GetSystemParamIntNumByName("PlayerMaxLevel"))
                        {
                            Super.HintMainText(TMUITool.GetStringByLocalization("STR_DIVINE_WAIT"), 0, MainHintLogic.HintIconType.Goods);
                        }
                        if (obj != null && m_YSStoneSelect != null)
                        {
                            // The selection sprite follows the config's attack or defence side.
                            if (svo != null && svo.AttackOrDefense == (int)GoodsCategoriy.Attack)
                            {
                                m_YSStoneSelect.spriteName = "YuanSu_XuanZhong2";
                            }
                            else
                            {
                                m_YSStoneSelect.spriteName = "YuanSu_XuanZhong1";
                            }
                            m_YSStoneSelect.MakePixelPerfect();
                        }
                    };
                }
                else
                {
                    // OpenExpend holds "currencyType,cost"; for example "5,300" parses to type 5
                    // and a cost of 300. The label shows the raw cost text.
                    if (!string.IsNullOrEmpty(svo.OpenExpend))
                    {
                        string[] strs = svo.OpenExpend.Split(new char[] { ',' });
                        int type = 0;
                        int diamond = 0;
                        int.TryParse(strs[0], out type);
                        int.TryParse(strs[1], out diamond);
                        m_YSStoneMoney.spriteName = UIHelper.GetCurrencyAtlasSpriteName(type);
                        ShowHideTool.SetObjEnable(m_YSStoneMoney.gameObject, true);
                        long money = Global.GetRoleOwnNumByMoneyType(type);
                        m_YSStoneMiddle.text = string.Empty;
                        m_YSStoneLabel.text = strs[1];
                        // The cost is white when the role owns at least that much of the currency,
                        // otherwise it uses the configured red color.
                        m_YSStoneLabel.color = money >= diamond ? Color.white : TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red);
                        // The label is moved aside so the currency icon shown above has room.
                        m_YSStoneLabel.transform.localPosition = new Vector3(8f, -20f, 0f);
                        // Clicking the unlock slot switches the box tab to this position and works
                        // out the stone bag for the current guard; the balance is read at click
                        // time.
                        UIEventListener.Get(obj).onClick = (e) =>
                        {
                            if (boxUILogic != null)
                            {
                                boxUILogic.SelectTabClick(pos);
                            }
                            int bagID = GoodsManager.GetGuardTypeByGoodsId(index);
                            long diamondOwn = Global.GetRoleOwnNumByMoneyType(type);
                            int goodId = UIHelper.GetGoodIDByCurrencyType((MoneyTypes)type);
                            // Currency type 40 goes through a selectable message box that is given
                            // 40 and the cost. The funds check inside its callback uses the
                            // balance read when the slot was clicked, not when the box is
                            // confirmed.
                            if (type == 40)
                            {
                                TMUITool.MessageBoxCanSelect(TMUITool.GetStringByLocalization("STR_GUARD_UNLOCKSTONE"), (g) =>
                                {
                                    if (diamondOwn < diamond)
                                    {
                                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);
                                    }
                                    else
                                    {
                                        // Asks the server to unlock one grid in this guard's stone
                                        // bag, passing the cost.
                                        GameInstance.Game.SendUnLockCangKuGrid(bagID, 1, diamond);
                                    }
                                }, null, MsgBoxUILogic.MsgBoxBtnType.IsYSGuard, 40, diamond);
                            }
                            else
                            {
                                // Other currency types skip the dialog: when funds are short, the
                                // guide window for that currency's goods opens; otherwise the
                                // unlock request goes out at once.
                                if (diamondOwn < diamond)
                                {
                                    Super.ShowGuideWindow(goodId, null, string.Empty, string.Empty);
                                }
                                else
                                {
                                    GameInstance.Game.SendUnLockCangKuGrid(bagID, 1, diamond);
                                }
                            }

                            // Every click path ends by showing the attack or defence selection
                            // sprite on this slot.
                            if (obj != null && m_YSStoneSelect != null)
                            {
                                if (svo != null && svo.AttackOrDefense == (int)GoodsCategoriy.Attack)
                                {
                                    m_YSStoneSelect.spriteName = "YuanSu_XuanZhong2";
                                }
                                else
                                {
                                    m_YSStoneSelect.spriteName = "YuanSu_XuanZhong1";
                                }
                                m_YSStoneSelect.MakePixelPerfect();
                            }
                        };
                    }
                }
            }
        }
        else
        {
            // Slots that are not next to unlock: an open slot switches the box tab and shows tips
            // if it holds a stone; a locked one shows either the wait hint or the last-lock hint.
            UIEventListener.Get(obj).onClick = (e) =>
            {
                if (isOpen)
                {
                    if (boxUILogic != null)
                    {
                        boxUILogic.SelectTabClick(pos);
                    }
                    if (gd != null)
                    {
                        ShowTips(e);
                    }
                }
                else if (svo != null)
                {
                    // An open level at or above the configured maximum player level shows the wait
                    // hint instead of the lock hint.
                    if (svo.OpenLevel >= ConfigSystemParam.GetSystemParamIntNumByName("PlayerMaxLevel"))
                    {
                        Super.HintMainText(TMUITool.GetStringByLocalization("STR_DIVINE_WAIT"), 0, MainHintLogic.HintIconType.Goods);
                    }
                    else
                    {
                        Super.HintMainText(TMUITool.GetStringByLocalization("STR_CALLBACKSHOP_LASTLOCK"), 0, MainHintLogic.HintIconType.Goods);
                    }
                }
                if (obj != null && m_YSStoneSelect != null)
                {
                    if (svo != null && svo.AttackOrDefense == (int)GoodsCategoriy.Attack)
                    {
                        m_YSStoneSelect.spriteName = "YuanSu_XuanZhong2";
                    }
                    else
                    {
                        m_YSStoneSelect.spriteName = "YuanSu_XuanZhong1";
                    }
                    m_YSStoneSelect.MakePixelPerfect();
                }
            };
        }
    }


    private void RefreshGuardEquipRedTips()
    {

    }

    private void RefreshStoneEquipRedTips()
    {

    }

    /// <summary>
    /// Static so response handlers can refresh the activity tip flag without an open window; the
    /// flag follows GoodsManager.CanYSGuardEquip.
    /// </summary>
    public static void SetEquipGuardTips()
    {
        bool tips = GoodsManager.CanYSGuardEquip();
        ActivityTipManager.SetActivityTipItemActive(ActivityTipType.YSGuardEquip, tips);
    }

    /// <summary>
    /// The equip-stone flag is evaluated for the guard index GoodsManager currently reports, not
    /// for the window's selection.
    /// </summary>
    public static void SetEquipStoneTips()
    {
        int curGuard = GoodsManager.FindCurGuardIndex();
        bool tips = GoodsManager.CanYSStoneEquip(curGuard);
        ActivityTipManager.SetActivityTipItemActive(ActivityTipType.YSStoneEquip, tips);
    }

    /// <summary>
    /// Sets the guard level-up tip when any goods in the guard bag can level up; the scan stops at
    /// the first match, and an empty or null list clears the tip.
    /// </summary>
    public static void SetGuardLevelTips()
    {
        bool tips = false;
        List<GoodsData> list = GoodsManager.GetGoodsDataListByBagID((int)BagTypes.Guard);
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                GoodsData gd = list[i];
                bool lvup = GoodsManager.CanYSGuardAndSoulStoneLevelUp(gd);
                tips |= lvup;
                if (lvup)
                {
                    break;
                }
            }
        }
        ActivityTipManager.SetActivityTipItemActive(ActivityTipType.YSGuardLevel, tips);
    }

    /// <summary>
    /// Same scan as SetGuardLevelTips, but over the stone bag whose type GetGuardTypeByGoodsId
    /// returns for the current guard index.
    /// </summary>
    public static void SetStoneLevelTips()
    {
        bool lvup = false;
        int curGuard = GoodsManager.FindCurGuardIndex();
        int btype = GoodsManager.GetGuardTypeByGoodsId(curGuard);
        List<GoodsData> list = GoodsManager.GetGoodsDataListByBagID(btype);
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                GoodsData gd = list[i];
                bool lv = GoodsManager.CanYSGuardAndSoulStoneLevelUp(gd);
                lvup |= lv;
                if (lv)
                {
                    break;
                }
            }
        }
        ActivityTipManager.SetActivityTipItemActive(ActivityTipType.YSStoneLevel, lvup);
    }

    /// <summary>
    /// Shows the goods tip for whatever GoodsData was stored on the clicked object with
    /// Global.SetParamOb; objects with no stored goods do nothing.
    /// </summary>
    private void ShowTips(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        GoodsData gd = Global.GetParamOb<GoodsData>(obj);
        if (gd != null)
        {
            TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SelfBag, gd, true, null, true, true);
        }
    }

    /// <summary>
    /// Applies a confirmed main-guard change. The grid is rebuilt so the main slot gets its
    /// background, and the current slot is reselected. A positive goods id means a guard was set,
    /// which starts the cooldown and shows the element name; zero or less is treated as an unequip.
    /// </summary>
    public void SetMainGuard(MsgSetMainGuardRsp msgSetMainGuardRsp)
    {
        m_BtnSetMain.gameObject.SetActive(false);

        // The response handler stores the new ElementGuardGoodsId before calling this method, so
        // RefreshGuardItem's comparison already sees the new main guard.
        RefreshGuardGrid();
        SelectGuard(dataView.CurGuardIndex);
        if (msgSetMainGuardRsp != null)
        {
            if (msgSetMainGuardRsp.m_goodsId > 0)
            {
                GuardConfigVO vo = GuardConfigVO.GetDataByID();
                if (vo != null)
                {
                    // SwitchCD is converted from seconds to milliseconds; for example 60 becomes
                    // 60000, and the label then counts down from 60 seconds.
                    SetMainGuardTime(vo.SwitchCD * 1000);
                }
                GuardAndSoulStoneVO gasVo = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(msgSetMainGuardRsp.m_goodsId);
                if (gasVo != null)
                {
                    // GetKeName returns an empty string for unknown element types, so the hint is
                    // still shown, just without an element name.
                    Super.HintMainText(string.Format(TMUITool.GetStringByLocalization("STR_YSGUARD_EQUIPSUCCESS"), GetKeName(gasVo.ElementType)), 0, MainHintLogic.HintIconType.Goods);
                }
            }
            else
            {
                // After an unequip, the equip tip is recomputed because an equippable guard may
                // now be available.
                SetEquipGuardTips();
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_YSGUARD_UNEQUIPSUCCESS"), 0, MainHintLogic.HintIconType.Goods);
            }
        }
    }

    /// <summary>
    /// Maps an element type to its localized display name; values outside the five cases return an
    /// empty string.
    /// </summary>
    private string GetKeName(int ElementType)
    {
        string name = string.Empty;
        switch (ElementType)
        {
            case (int)ElementPorpType.Thunder:
                name = Localization.Get("STR_LEI147");
                break;
            case (int)ElementPorpType.Fire:
                name = Localization.Get("STR_HUO6991");
                break;
            case (int)ElementPorpType.Earth:
                name = Localization.Get("STR_TU149");
                break;
            case (int)ElementPorpType.Water:
                name = Localization.Get("STR_SHUI6990");
                break;
            case (int)ElementPorpType.Wind:
                name = Localization.Get("STR_FENG148");
                break;
        }
        return name;
    }

    /// <summary>
    /// Stores the remaining cooldown in milliseconds; values under 1000, including negatives, count
    /// as no cooldown. For example 800 becomes 0, and 5000 shows 5 seconds.
    /// </summary>
    public void SetMainGuardTime(long backTime)
    {
        deltaBackTime = backTime;
        if (deltaBackTime < 1000)
        {
            deltaBackTime = 0;
        }
        SetBtnSetMainLabel();
    }

    /// <summary>
    /// The label shows the countdown while deltaBackTime is positive, otherwise the set-main text.
    /// </summary>
    public void SetBtnSetMainLabel()
    {
        if (m_BtnSetMain != null && m_BtnSetMain.Label != null)
        {
            if (deltaBackTime > 0)
            {
                // Integer division drops the partial second, so 1999 ms shows as 1 second.
                m_BtnSetMain.Label.text = UIHelper.FormatSecs(deltaBackTime / 1000, "-");
            }
            else
            {
                m_BtnSetMain.Label.text = TMUITool.GetStringByLocalization("STR_GUARD_SETMAIN");
            }
        }
    }

    /// <summary>
    /// Called with a newly placed guard: rebuilds the grid, then passes the goods straight to
    /// SelectGuard so the middle panel shows it without a lookup by index.
    /// </summary>
    public void AddGuard(GoodsData gd)
    {
        if (gd == null)
        {
            return;
        }
        // The grid is rebuilt first so slot states and openGuard reflect the new guard before the
        // selection is redrawn.
        RefreshGuardGrid();
        SelectGuard(dataView.CurGuardIndex, gd);
        RefreshZhanLi();
        if (m_BtnDown != null)
        {
            m_BtnDown.gameObject.SetActive(true);
        }
        if (m_BtnUp != null)
        {
            m_BtnUp.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the middle panel and the current slot's icon after a guard leaves, hides the action
    /// buttons, then recalculates power and tip flags. The grid is rebuilt last so slot backgrounds
    /// and red dots reflect the removal.
    /// </summary>
    public void RemoveGuard(GoodsData gd)
    {
        if (gd == null)
        {
            return;
        }
        // The icon and quality frame are cleared only when the removed goods still resolve to a
        // GoodVO.
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (vo != null)
        {
            m_MiddleGuardIcon.ReleaseImage();
            // The stored goods are reset so a click on the empty icon shows no tip.
            Global.SetParamOb<GoodsData>(m_MiddleGuardIcon.gameObject, null);
            ShowHideTool.SetObjEnable(m_MiddleGuardQuality.gameObject, false);
        }
        if (m_MiddleGuardLabel != null)
        {
            m_MiddleGuardLabel.text = string.Empty;
        }

        if (dataView != null)
        {
            dataView.selectData = null;
            // The current slot is looked up by CurGuardIndex, which has to be a valid child index
            // of the grid.
            Transform trans = m_GuardGrid.GetChild(dataView.CurGuardIndex);
            if (trans != null)
            {
                UISprite m_YSGuardIcon = GetSprite("YSGuardIcon", trans.gameObject);
                if (m_YSGuardIcon != null)
                {
                    ShowHideTool.SetObjEnable(m_YSGuardIcon.gameObject, false);
                }
            }
        }
        if (m_BtnDown != null)
        {
            m_BtnDown.gameObject.SetActive(false);
        }
        if (m_BtnUp != null)
        {
            m_BtnUp.gameObject.SetActive(false);
        }
        if (m_BtnSetMain != null)
        {
            m_BtnSetMain.gameObject.SetActive(false);
        }
        RefreshZhanLi();
        SetEquipGuardTips();
        SetGuardLevelTips();
        RefreshGuardGrid();
    }

    /// <summary>
    /// Redraws the current guard's stone grid and recalculates the total power; the goods argument
    /// does not narrow the redraw.
    /// </summary>
    public void AddStone(GoodsData gd)
    {
        RefrshStoneGrid(dataView.CurGuardIndex);
        RefreshZhanLi();
    }

    /// <summary>
    /// Same full redraw as AddStone; the id argument does not select a slot.
    /// </summary>
    public void RemoveStone(long gd)
    {
        RefrshStoneGrid(dataView.CurGuardIndex);
        RefreshZhanLi();
    }

    /// <summary>
    /// Used by the soul-stone level-up handler to redraw stones and power for the current guard.
    /// </summary>
    public void RefrshStone()
    {
        RefrshStoneGrid(dataView.CurGuardIndex);
        RefreshZhanLi();
    }

    /// <summary>
    /// Maps a stone bag type back to its guard index and redraws stones only when that guard is the
    /// one on screen; power is not recalculated here.
    /// </summary>
    public void RefreshStone(int type)
    {
        int guardtype = GoodsManager.GetGuardTypeByGoodsIndex(type);
        if (dataView.CurGuardIndex == guardtype)
        {
            RefrshStoneGrid(dataView.CurGuardIndex);
        }
    }

    /// <summary>
    /// Shows the bonus panel from a props reply: it binds the panel widgets on each call, hooks the
    /// close button, then rebuilds one row per attribute and repositions the grid.
    /// </summary>
    public void SetProp(MsgStoneGetPropRsp props)
    {
        ShowHideTool.SetObjActive(m_Props, true);

        m_AttriName = GetLabel(n_AttriName, m_Props);
        m_AttriValue = GetLabel(n_AttriValue, m_Props);
        m_PropertyAddStatic = GetLabel(n_PropertyAddStatic, m_Props);
        m_PropertyItem = GetGameObject(n_PropertyItem, m_Props);
        m_closeBg = GetGameObject(n_closeBg, m_Props);
        m_JiaChengGrid = GetGrid(n_JiaChengGrid, m_Props);
        m_PropertyAddStatic.text = TMUITool.GetStringByLocalization("STR_DIVINE_ATTRTITLE");
        UIEventListener.Get(m_closeBg).onClick = (e) =>
        {
            ShowHideTool.SetObjActive(m_Props, false);
        };

        // If the panel is not active after the call above, no rows are built.
        if (!m_Props.activeSelf)
        {
            return;
        }
        if (props == null || props.ExtProps == null)
        {
            return;
        }
        // Old rows are cleared first so a second request doesn't add to the previous list.
        m_JiaChengGrid.Clear();
        ListView<BaseAttributeData> list = GoodsManager.GetPropList(props.ExtProps);
        if (list != null)
        {
            for (int j = 0; j < list.Count; j++)
            {
                BaseAttributeData bd = list[j];
                // nextAttr is passed as the sprite name for the row's optional third child; an
                // empty value hides that child.
                SpawnPropertyItem(bd.name, bd.oldAttr, m_JiaChengGrid, bd.nextAttr);
            }
        }
        m_JiaChengGrid.Reposition();
    }

    /// <summary>
    /// Clones m_PropertyItem into the grid. The template needs at least three children: child 0 is
    /// the name label, child 1 the value label, and child 2 a sprite shown only when ysName is
    /// non-empty.
    /// </summary>
    private void SpawnPropertyItem(string name, string value, UIGrid tmp, string ysName = "")
    {
        GameObject propertyRow = NGUITools.AddChild(tmp.gameObject, m_PropertyItem);
        propertyRow.transform.GetChild(0).GetComponent<UILabel>().text = name;
        propertyRow.transform.GetChild(1).GetComponent<UILabel>().text = value;
        Transform trans = propertyRow.transform.GetChild(2);
        if (trans != null)
        {
            bool level = !string.IsNullOrEmpty(ysName);
            trans.gameObject.SetActive(level);
            if (level)
            {
                UISprite giftSprite = trans.GetComponent<UISprite>();
                if (giftSprite != null)
                {
                    giftSprite.spriteName = ysName;
                    giftSprite.MakePixelPerfect();
                }
            }
        }
        // The clone is activated explicitly, so it shows even though it was copied from the
        // template's active state.
        propertyRow.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the whole guard grid from the current bag size after a guard slot unlock.
    /// </summary>
    public void LockGuardGrid(int max)
    {
        RefreshGuardGrid();
    }

    /// <summary>
    /// Redraws the stone grid of the guard that owns the unlocked stone bag, found by mapping the
    /// bag type to a guard index.
    /// </summary>
    public void LockStoneGrid(BagGridData rsp)
    {
        int index = GoodsManager.GetGuardTypeByGoodsIndex(rsp.m_type);
        RefrshStoneGrid(index);
    }

    /// <summary>
    /// Draws one guard slot. It finds the guard whose BagIndex equals the slot index, then sets the
    /// background, element icon, red dot, selection mark and cost label. Locked slots get unlock or
    /// hint handlers; unlocked slots select the guard through OnClickGuardItem.
    /// </summary>
    private void RefreshGuardItem(Transform trans, int index, int limitLv, int guse, bool isSelect)
    {
        if (!trans.gameObject.activeSelf)
        {
            trans.gameObject.SetActive(true);
        }

        bool guardOn = false;
        bool canUse = false;
        // guse is the guard bag size, so every index from guse upward is locked.
        bool isLock = index >= guse;
        bool isRed = false;
        string iconPath = string.Empty;
        GoodsData curGd = null;
        // The number of guard-category goods in the BagTypes.Null bag decides the red dot on empty
        // unlocked slots.
        int stone = GoodsManager.GetListNumberByCategoriy((int)BagTypes.Null, (int)GoodsCategoriy.Guard);
        List<GoodsData> list = GoodsManager.GetGoodsDataListByBagID((int)BagTypes.Guard);
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                GoodsData gd = list[i];
                if (gd != null && gd.BagIndex == index)
                {
                    curGd = gd;
                    break;
                }
            }
        }
        // canUse needs a positive limitLv and a role level at least that high; with limitLv 0 it
        // stays false, so the icon is hidden and background "1" is used.
        if (Global.Data.roleData != null && limitLv > 0)
        {
            canUse = Global.Data.roleData.Level >= limitLv;
        }
        // Each slot refresh resets the level-up dot on the up button; it is shown only while
        // drawing the current slot when that slot's guard can level up, and SelectGuard sets it
        // again afterwards.
        ShowHideTool.SetObjEnable(m_BtnUpRed.gameObject, false);
        if (curGd != null)
        {
            isRed = GoodsManager.CanYSGuardAndSoulStoneLevelUp(curGd);
            if (Global.Data.roleData != null && Global.Data.roleData.ElementGuardGoodsId > 0)
            {
                // The slot counts as the main guard only when its GoodsID equals the role's
                // positive ElementGuardGoodsId.
                guardOn = curGd.GoodsID == Global.Data.roleData.ElementGuardGoodsId;
            }
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(curGd.GoodsID);
            if (vo != null)
            {
                iconPath = vo.IconCode.ToString();
            }
            if (index == dataView.CurGuardIndex)
            {
                ShowHideTool.SetObjEnable(m_BtnUpRed.gameObject, isRed);
            }
        }
        else
        {
            // An empty slot is red when it is unlocked and a guard could be placed into it.
            isRed = !isLock && stone > 0;
        }

        UISprite m_YSGuardBg = GetSprite("YSGuardBg", trans.gameObject);
        UISprite m_YSGuardSelect = GetSprite("YSGuardSelect", trans.gameObject);
        UISprite m_YSGuardIcon = GetSprite("YSGuardIcon", trans.gameObject);
        UISprite m_YSGuardRed = GetSprite("YSGuardRed", trans.gameObject);
        UILabel m_YSGuardLabel = GetLabel("YSGuardLabel", trans.gameObject);
        UILabel m_YSGuardMiddle = GetLabel("YSGuardMiddle", trans.gameObject);
        UISprite m_YSStoneMoney = GetSprite("YSStoneMoney", trans.gameObject);
        // The previous handler is removed because one of three handlers is bound below depending
        // on the lock state.
        UIEventListener.Get(trans.gameObject).onClick = null;
        ShowHideTool.SetObjEnable(m_YSGuardIcon.gameObject, canUse && curGd != null);
        ShowHideTool.SetObjEnable(m_YSGuardRed.gameObject, isRed);
        ShowHideTool.SetObjEnable(m_YSGuardSelect.gameObject, isSelect);
        m_YSGuardLabel.text = string.Empty;
        m_YSGuardMiddle.text = string.Empty;
        if (canUse && !isLock)
        {
            // Background "2" marks the main guard and "3" other usable slots; locked or
            // under-level slots get "1" in the branch below.
            m_YSGuardBg.spriteName = guardOn ? "2" : "3";
            m_YSGuardBg.MakePixelPerfect();
            if (curGd != null && !string.IsNullOrEmpty(iconPath))
            {
                GuardAndSoulStoneVO gasVo = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(curGd.GoodsID);
                if (gasVo != null)
                {
                    // The element icon comes from the guard's element type in GuardAndSoulStoneVO
                    // rather than from the goods icon code; iconPath only gates this step.
                    m_YSGuardIcon.spriteName = RoleTipVO.GetElementPropLargerIconName((ElementPorpType)gasVo.ElementType);
                }
            }
        }
        else
        {
            m_YSGuardBg.spriteName = "1";
            m_YSGuardBg.MakePixelPerfect();
            // A slot whose open level is above the configured maximum player level shows the wait
            // text instead of a requirement.
            if (limitLv > ConfigSystemParam.GetSystemParamIntNumByName("PlayerMaxLevel"))
            {
                m_YSGuardMiddle.text = TMUITool.GetStringByLocalization("STR_DIVINE_WAIT");
                m_YSGuardLabel.text = string.Empty;
            }
        }

        ShowHideTool.SetObjEnable(m_YSStoneMoney.gameObject, false);

        // Among locked slots, only the first one (index == guse) shows a price and can be bought;
        // later ones only give a level hint.
        if (isLock)
        {
            if (index == guse)
            {
                GuardOpenVO vo = ConfigVO<GuardOpenVO>.Instance.GetData(index);
                if (vo != null && !string.IsNullOrEmpty(vo.OpenExpend))
                {
                    // OpenExpend uses the same "currencyType,cost" format as the stone slots; the
                    // label shows the raw cost, white when affordable and red otherwise.
                    string[] strs = vo.OpenExpend.Split(new char[] { ',' });
                    if (strs == null)
                    {
                        return;
                    }
                    int type = 0;
                    int diamond = 0;
                    int.TryParse(strs[0], out type);
                    int.TryParse(strs[1], out diamond);
                    long money = Global.GetRoleOwnNumByMoneyType(type);
                    m_YSGuardMiddle.text = string.Empty;
                    m_YSGuardLabel.text = strs[1];
                    m_YSGuardLabel.color = money >= diamond ? Color.white : TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red);
                    ShowHideTool.SetObjEnable(m_YSStoneMoney.gameObject, true);
                    m_YSStoneMoney.spriteName = UIHelper.GetCurrencyAtlasSpriteName(type);
                }
                // The click re-reads config so the check uses current data: an empty cost does
                // nothing, a level shortfall shows a hint, and otherwise a confirm box is shown.
                UIEventListener.Get(trans.gameObject).onClick = (e) =>
                {
                    GuardOpenVO tvo = ConfigVO<GuardOpenVO>.Instance.GetData(index);
                    if (tvo != null)
                    {
                        if (string.IsNullOrEmpty(tvo.OpenExpend))
                        {
                            return;
                        }
                        if (tvo.OpenLevel > Global.Data.roleData.Level)
                        {
                            Super.HintMainText(TMUITool.GetStringByLocalization("STR_BAGERROR_LEVELNEED"), 0, MainHintLogic.HintIconType.Goods);
                            return;
                        }
                        string[] strs = tvo.OpenExpend.Split(new char[] { ',' });
                        if (strs == null)
                        {
                            return;
                        }
                        int type = 0;
                        int diamond = 0;
                        int.TryParse(strs[0], out type);
                        int.TryParse(strs[1], out diamond);
                        long money = Global.GetRoleOwnNumByMoneyType(type);
                        int goodId = UIHelper.GetGoodIDByCurrencyType((MoneyTypes)type);
                        TMUITool.MessageBoxCanSelect(TMUITool.GetStringByLocalization("STR_GUARD_UNLOCKGUARD"), (g) =>
                        {
                            // The unlock request for one more guard-bag grid is sent from the
                            // callback passed to GoodsManager.UseMoneyLimit, together with the
                            // currency type and cost.
                            GoodsManager.UseMoneyLimit(type, diamond, () =>
                            {
                                GameInstance.Game.SendUnLockCangKuGrid((int)BagTypes.Guard, 1, diamond);
                            }, null);

                        }, null, MsgBoxUILogic.MsgBoxBtnType.IsYSGuard, type, diamond);
                    }
                };
            }
            else
            {
                // Locked slots past the first only report an insufficient level; they have no
                // purchase path.
                UIEventListener.Get(trans.gameObject).onClick = (e) =>
                {
                    GuardOpenVO tvo = ConfigVO<GuardOpenVO>.Instance.GetData(index);
                    if (tvo != null)
                    {
                        if (string.IsNullOrEmpty(tvo.OpenExpend))
                        {
                            return;
                        }
                        if (tvo.OpenLevel > Global.Data.roleData.Level)
                        {
                            Super.HintMainText(TMUITool.GetStringByLocalization("STR_GUARD_LIMITLEVEL"), 0, MainHintLogic.HintIconType.Goods);
                            return;
                        }
                    }
                };
            }
        }
        else
        {
            // Unlocked slots select the guard by their renamed object name, which RefreshGuardGrid
            // set earlier.
            UIEventListener.Get(trans.gameObject).onClick = OnClickGuardItem;
        }
    }

    /// <summary>
    /// Has two paths. While the divination box window is open, it checks that the feature is
    /// allowed and opened and then opens this guard window. Otherwise it moves the given goods into
    /// the current guard's bag: guards go to the guard bag at the current guard index, and attack
    /// or defence stones go to that guard's stone bag at CurStoneIndex.
    /// </summary>
    public void SendSoulStoneXiexia(GoodsData gd)
    {
        YSDivinationBoxUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSDIVINATIONBOX) as YSDivinationBoxUILogic;
        if (logic != null && logic.isOpen())
        {
            // A forbidden soul-stone command shows the not-open hint; a feature that isn't opened
            // returns with no hint from this method.
            if (Global.IsForbidFun(CommandID.CMD_SOULSTONE, false))
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_NOOPEN"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.YSSystem, true, false))
                return;

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSGUARD, true, true, true, true, null);
        }
        else
        {
            BagGridData bagData = Global.Data.roleData.GetCangKuByID((int)BagTypes.Null);
            if (bagData != null)
            {
                // A BagTypes.Null bag with m_useCount equal to m_size counts as full, and the move
                // is refused with a bag-full hint.
                if (bagData.m_useCount == bagData.m_size)
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_WeddingParty_ErrorTip_BagNotEnough"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
            }
            GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (gvo != null)
            {
                if (gvo.Categoriy == (int)GoodsCategoriy.Guard)
                {
                    // Guard goods are sent to the guard bag at the slot currently selected in this
                    // window.
                    GameInstance.Game.SendMoveCangKuData(gd.Id, 0, (int)BagTypes.Guard, dataView.CurGuardIndex);
                }
                else if (gvo.Categoriy == (int)GoodsCategoriy.Attack || gvo.Categoriy == (int)GoodsCategoriy.Defend)
                {
                    bool atk = gvo.Categoriy == (int)GoodsCategoriy.Attack;
                    // Stones go to the bag type returned for the current guard index, at the stone
                    // position held in dataView.
                    GameInstance.Game.SendMoveCangKuData(gd.Id, 0, GoodsManager.GetGuardTypeByGoodsId(dataView.CurGuardIndex), dataView.CurStoneIndex);
                }
            }
        }
    }

    /// <summary>
    /// Makes index the current guard. A hidden slot returns silently; a slot above the role's level
    /// shows a hint and returns, with no state changed. Otherwise the highlight moves, selectData
    /// is set, the middle panel and buttons are redrawn, and power and the stone grid are refreshed
    /// for this index.
    /// </summary>
    private void SelectGuard(int index, GoodsData gd = null)
    {
        GuardOpenVO vo = ConfigVO<GuardOpenVO>.Instance.GetData(index);
        if (vo != null)
        {
            // An index with no GuardOpenVO passes these checks and is selected anyway.
            if (vo.IsShow <= 0)
            {
                return;
            }
            if (vo.OpenLevel > Global.Data.roleData.Level)
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_GUARD_LIMITLEVEL"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
        }

        if (dataView != null)
        {
            if (index != dataView.CurGuardIndex)
            {
                // A negative current index means no slot is highlighted yet, so there is nothing
                // to unmark.
                if (dataView.CurGuardIndex >= 0)
                {
                    // GetChild needs the index to be within the grid's child count.
                    Transform trans = m_GuardGrid.transform.GetChild(dataView.CurGuardIndex);
                    if (trans != null)
                    {
                        UISprite m_YSGuardSelect = GetSprite("YSGuardSelect", trans.gameObject);
                        if (m_YSGuardSelect != null)
                        {
                            ShowHideTool.SetObjEnable(m_YSGuardSelect.gameObject, false);
                        }
                    }
                }
                dataView.CurGuardIndex = index;
                Transform selectedSlot = m_GuardGrid.transform.GetChild(dataView.CurGuardIndex);
                if (selectedSlot != null)
                {
                    UISprite m_YSGuardSelect = GetSprite("YSGuardSelect", selectedSlot.gameObject);
                    if (m_YSGuardSelect != null)
                    {
                        ShowHideTool.SetObjEnable(m_YSGuardSelect.gameObject, true);
                    }
                }
            }

            // A caller may supply the goods directly; otherwise the guard at the new index is
            // looked up.
            if (gd == null)
            {
                dataView.selectData = GoodsManager.GetCurGuard(dataView.CurGuardIndex);
            }
            else
            {
                dataView.selectData = gd;
            }
            m_BtnDown.gameObject.SetActive(dataView.selectData != null);
            m_BtnUp.gameObject.SetActive(dataView.selectData != null);

            m_MiddleGuardLabel.text = string.Empty;
            // The middle icon, level and quality are cleared first so an empty slot shows nothing
            // left over from the previous guard.
            m_MiddleGuardIcon.ReleaseImage(false);
            ShowHideTool.SetObjEnable(m_MiddleGuardQuality.gameObject, false);
            if (dataView.selectData == null)
            {
                m_BtnSetMain.gameObject.SetActive(false);
                m_Title.transform.parent.gameObject.SetActive(false);
                ShowHideTool.SetObjEnable(m_BtnUpRed.gameObject, false);
            }
            else
            {
                m_Title.transform.parent.gameObject.SetActive(true);
                ShowHideTool.SetObjEnable(m_BtnUpRed.gameObject, GoodsManager.CanYSGuardAndSoulStoneLevelUp(dataView.selectData));
                GoodVO selectedGoodVO = ConfigVO<GoodVO>.Instance.GetData(dataView.selectData.GoodsID);
                if (selectedGoodVO != null)
                {
                    m_MiddleGuardIcon.ShowImage(string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", selectedGoodVO.IconCode.ToString()));
                    Global.SetParamOb(m_MiddleGuardIcon.gameObject, dataView.selectData);
                    ShowHideTool.SetObjEnable(m_MiddleGuardQuality.gameObject, true);
                    m_MiddleGuardQuality.spriteName = GameStoreBaseUILogic.GetPingZhiKuangObjName(selectedGoodVO.GoodsQuality);
                    RefreshGuardLevel(dataView.selectData.Id, dataView.selectData.Forge_level);
                    m_Title.text = selectedGoodVO.Title;
                    // A click on the middle icon shows tips for the goods stored on it just above.
                    UIEventListener.Get(m_MiddleGuardIcon.gameObject).onClick = ShowTips;
                }
                else
                {
                    m_Title.text = string.Empty;
                }
            }
            RefreshZhanLi();
            // The stone grid always follows the selected guard, so changing the selection redraws
            // it.
            RefrshStoneGrid(dataView.CurGuardIndex);
        }
    }

    /// <summary>
    /// Updates the middle level label only when id is the selected goods, so a level-up reply for
    /// another guard doesn't overwrite it; selectData must be non-null.
    /// </summary>
    public void RefreshGuardLevel(long id, int lv)
    {
        if (m_MiddleGuardLabel != null && dataView.selectData.Id == id)
        {
            // Level 0 or below shows no text, the same rule the stone slots use.
            m_MiddleGuardLabel.text = lv <= 0 ? string.Empty : string.Format(TMUITool.GetStringByLocalization("STR_LEVEL"), lv.ToString());
        }
    }

    /// <summary>
    /// Total power is the selected guard's own value plus the value of each stone of the current
    /// guard plus the combine bonus. For example 1200 + (300 + 250) + 100 shows 1850.
    /// </summary>
    public void RefreshZhanLi()
    {
        int zl = GoodsManager.GetYSGuardAndSoulStoneZhanLi(dataView.selectData);
        int stoneZl = 0;
        // The list returned here is walked without a null check, so GetCurSoulStone must return a
        // list.
        List<GoodsData> list = GoodsManager.GetCurSoulStone(dataView.CurGuardIndex);
        for (int i = 0; i < list.Count; i++)
        {
            GoodsData gd = list[i];
            if (gd != null)
            {
                stoneZl += GoodsManager.GetYSGuardAndSoulStoneZhanLi(gd);
            }
        }
        // The combine bonus uses the guard GoodsManager reports without an index, not selectData.
        int combine = YSCombineUILogic.GetCombineZhanLi(GoodsManager.GetCurGuard(), list);
        int totalZl = zl + stoneZl + combine;
        m_ZhanDouLiValueLabel.text = totalZl.ToString();
        m_ZhanDouLiValueLabel.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Draws every stone slot of the guard at index across the attack and defence columns.
    /// </summary>
    public void RefrshStoneGrid(int index)
    {
        List<GoodsData> list = GoodsManager.GetCurSoulStone(index);
        int bT = GoodsManager.GetGuardTypeByGoodsId(index);
        BagGridData bgd = Global.Data.roleData.GetCangKuByID(bT);
        // curSize is the number of unlocked stone slots; size becomes the config maximum when
        // BagSystemVO has an entry, so locked slots are drawn too.
        int curSize = bgd.m_size;
        int size = bgd.m_size;
        BagSystemVO sVo = ConfigVO<BagSystemVO>.Instance.GetData(bT);
        if (sVo != null)
        {
            size = sVo.GridMaxSize;
        }
        for (int i = 0; i < size; i++)
        {
            GameObject target = null;
            // Even positions go to the attack column and odd ones to the defence column, two
            // positions per row. With curSize 3 and size 6, positions 0–2 are open, 3 (defence,
            // row 1) is next to unlock, and 4–5 are locked.
            int columnIndex = i / 2;
            if (i % 2 == 0)
            {
                target = m_StoneAttack;
            }
            else
            {
                target = m_StoneDefence;
            }

            GoodsData gd = null;
            if (list != null)
            {
                // Each position shows the stone whose BagIndex equals it, or an empty slot when
                // none does.
                for (int j = 0; j < list.Count; j++)
                {
                    GoodsData tgd = list[j];
                    if (tgd != null && tgd.BagIndex == i)
                    {
                        gd = tgd;
                        break;
                    }
                }
            }
            if (target != null)
            {
                Transform trans = target.transform.GetChild(columnIndex);
                if (trans != null)
                {
                    // The slot is renamed to its position within the guard's stone bag.
                    trans.name = i.ToString();
                    // No slot counts as next once the bag has reached its maximum size, because
                    // then curSize equals size.
                    RefreshStoneItem(trans, gd, index, i, i < curSize, !(curSize == size) && i == curSize);
                }
            }
        }
    }
    #endregion

    #region CMD_ELEMENT_GUARD_STONE_LEVEL_UP

    /// <summary>
    /// Handles a guard level-up reply. After checking the goods data and error code, it shows a
    /// success hint, stores the new level and refreshes the level-up window. It then refreshes
    /// either the guard window or the box window, depending on the reply's bag type.
    /// </summary>
    public static void CMD_ELEMENT_GUARD_STONE_LEVEL_UPResponse(MUSocketConnectEventArgs e)//守护强化
    {
        /* 设置网络可交互 */
        Super.HideNetWaiting();

        // Decoded from the full byte payload; a reply that decodes to null is ignored after the
        // waiting indicator is hidden.
        MsgGuardStoneLevelUpRsp msgGuardStoneLevelUpRsp = DataHelperEx.BytesToObject<MsgGuardStoneLevelUpRsp>(e.bytesData, 0, e.bytesData.Length);
        if (msgGuardStoneLevelUpRsp != null)
        {
            if (msgGuardStoneLevelUpRsp.m_goodsData == null)
            {
                MUDebug.Log("Guard UpLevel GoodsData is Null");
                return;
            }
            int code = msgGuardStoneLevelUpRsp.m_errorCode;
            if (DualErrorCodeByYSSystem(code))
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_GUARD_UPSUCCESS"), 0, MainHintLogic.HintIconType.Goods);
                GoodsManager.UpdateSoulStoneLevel(msgGuardStoneLevelUpRsp.m_bagType, msgGuardStoneLevelUpRsp.m_goodsData);
                YSGuardLvUpUILogic lvUpWindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUADRLVUP) as YSGuardLvUpUILogic;
                if (lvUpWindow != null && lvUpWindow.isOpen())
                {
                    lvUpWindow.RefresData(msgGuardStoneLevelUpRsp.m_goodsData);
                }
                // A bag type other than BagTypes.Null refreshes the guard tip and grid; the middle
                // level and power update only when the goods is marked as in use.
                if (msgGuardStoneLevelUpRsp.m_bagType != (int)BagTypes.Null)
                {
                    SetGuardLevelTips();
                    YSGuardUILogic guardWindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
                    if (guardWindow != null && guardWindow.isOpen())
                    {
                        guardWindow.RefreshGuardGrid();
                        if (msgGuardStoneLevelUpRsp.m_goodsData.Using == (int)UsingTypes.Using)
                        {
                            guardWindow.RefreshGuardLevel(msgGuardStoneLevelUpRsp.m_goodsData.Id, msgGuardStoneLevelUpRsp.m_goodsData.Forge_level);
                            guardWindow.RefreshZhanLi();
                        }
                    }
                }
                else
                {
                    // Items in the BagTypes.Null bag are refreshed in the box window instead.
                    YSGuardBoxUILogic boxWindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARDBOX) as YSGuardBoxUILogic;
                    if (boxWindow != null && boxWindow.isOpen())
                    {
                        boxWindow.UpdataGoodsDataShow(msgGuardStoneLevelUpRsp.m_goodsData);
                    }
                }
            }
        }
    }
    #endregion

    #region CMD_ELEMENT_SOUL_STONE_LEVEL_UP

    /// <summary>
    /// Handles a soul-stone level-up reply with the same checks and update order as the guard
    /// level-up handler, but refreshes the stone tip and stone grid instead of the guard grid.
    /// </summary>
    public static void CMD_ELEMENT_SOUL_STONE_LEVEL_UPResponse(MUSocketConnectEventArgs e)//元素晶石强化
    {
        /* 设置网络可交互 */
        Super.HideNetWaiting();

        MsgSoulStoneLevelUpRsp msgSoulStoneLevelUpRsp = DataHelperEx.BytesToObject<MsgSoulStoneLevelUpRsp>(e.bytesData, 0, e.bytesData.Length);
        if (msgSoulStoneLevelUpRsp != null)
        {
            if (msgSoulStoneLevelUpRsp.m_goodsData == null)
            {
                MUDebug.Log("SoulStone UpLevel GoodsData is Null");
                return;
            }
            int code = msgSoulStoneLevelUpRsp.m_errorCode;
            if (DualErrorCodeByYSSystem(code))
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_GUARD_UPSUCCESS"), 0, MainHintLogic.HintIconType.Goods);
                GoodsManager.UpdateSoulStoneLevel(msgSoulStoneLevelUpRsp.m_bagType, msgSoulStoneLevelUpRsp.m_goodsData);
                YSGuardLvUpUILogic lvUpWindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUADRLVUP) as YSGuardLvUpUILogic;
                if (lvUpWindow != null && lvUpWindow.isOpen())
                {
                    lvUpWindow.RefresData(msgSoulStoneLevelUpRsp.m_goodsData);
                }
                if (msgSoulStoneLevelUpRsp.m_bagType != (int)BagTypes.Null)
                {
                    SetStoneLevelTips();
                    YSGuardUILogic guardWindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
                    if (guardWindow != null && guardWindow.isOpen())
                    {
                        // RefrshStone already recalculates power; the in-use check below calls
                        // RefreshZhanLi again for stones in use.
                        guardWindow.RefrshStone();
                        if (msgSoulStoneLevelUpRsp.m_goodsData.Using == (int)UsingTypes.Using)
                        {
                            guardWindow.RefreshZhanLi();
                        }
                    }
                }
                else
                {
                    YSGuardBoxUILogic boxWindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARDBOX) as YSGuardBoxUILogic;
                    if (boxWindow != null && boxWindow.isOpen())
                    {
                        boxWindow.UpdataGoodsDataShow(msgSoulStoneLevelUpRsp.m_goodsData);
                    }
                }
            }
        }
    }
    #endregion

    #region CMD_ELEMENT_STONE_RECYCLE

    /// <summary>
    /// Handles a stone recycle reply. On success the open recovery window is updated and the
    /// returned goods are shown as an award tip. All four guard and stone tip flags are recomputed
    /// whether or not the recovery window is open.
    /// </summary>
    public static void CMD_ELEMENT_STONE_RECYCLEResponse(MUSocketConnectEventArgs e)//晶石回收
    {
        /* 设置网络可交互 */
        Super.HideNetWaiting();

        MsgStoneRecycleRsp msgStoneRecycleRsp = DataHelperEx.BytesToObject<MsgStoneRecycleRsp>(e.bytesData, 0, e.bytesData.Length);
        if (msgStoneRecycleRsp != null)
        {
            int code = msgStoneRecycleRsp.m_errorCode;
            if (DualErrorCodeByYSSystem(code))
            {
                YSRecoveryUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSRECOVERY) as YSRecoveryUILogic;
                if (logic != null && logic.isOpen())
                {
                    logic.SuccessRespond(msgStoneRecycleRsp.m_recyleGoodsList);
                    List<GoodsNeed> list = msgStoneRecycleRsp.m_goodsList;
                    if (list != null && list.Count > 0)
                    {
                        // Each returned GoodsNeed becomes a GoodsData that carries only its ID,
                        // count and binding, which is enough for the award tip window.
                        List<GoodsNeed>.Enumerator en = list.GetEnumerator();
                        NotifyMsgWithGoodsData msg = new NotifyMsgWithGoodsData();
                        msg.goodsDataList = new List<GoodsData>();
                        while (en.MoveNext())
                        {
                            GoodsData gd = new GoodsData();
                            gd.GoodsID = en.Current.GoodsID;
                            gd.GCount = en.Current.GoodsCount;
                            gd.Binding = en.Current.Binging;
                            msg.goodsDataList.Add(gd);
                        }
                        PlayZone.GetInstance().AwardTipsDatas.Add(msg);
                        PlayZone.GetInstance().OpenAwardTipsWindow(true);
                    }
                }
                SetEquipStoneTips();
                SetStoneLevelTips();
                SetEquipGuardTips();
                SetGuardLevelTips();
            }
        }
    }
    #endregion

    #region CMD_ELEMENT_GUARD_MONEY

    /// <summary>
    /// Text-field message updating the guard currency: field 0 is the role id, field 1 the new
    /// amount, field 2 a type flag. Messages for other roles are ignored.
    /// </summary>
    public static void CMD_ELEMENT_GUARD_MONEYResponse(MUSocketConnectEventArgs e)//盘古币更新
    {
        int uid = Global.SafeConvertToInt32(e.fields[0]);
        if (uid != Global.Data.roleData.RoleID)
        {
            return;
        }
        int serverMoney = Global.SafeConvertToInt32(e.fields[1]);
        int oldValue = Global.Data.roleData.ElementGuardMoney;
        Global.Data.roleData.ElementGuardMoney = serverMoney;
        int moneyGained = serverMoney - oldValue;
        int type = Global.SafeConvertToInt32(e.fields[2]);
        // A gain hint is shown only for a positive type and an actual increase; for example going
        // from 100 to 150 shows 50. Decreases update the value silently.
        if (type > 0 && oldValue < Global.Data.roleData.ElementGuardMoney)
        {
            // The shared builder is cleared before and after use so its text doesn't leak into or
            // out of other callers.
            StringBuilderTool sb = StringBuilderTool.Instance;
            sb.Clear();
            sb.AppendFormat(TMUITool.GetStringByLocalization("STR_CURRENCY_GUARDMNEY"), moneyGained.ToString());
            Super.HintMainText(sb.ParseString(), 0, MainHintLogic.HintIconType.Goods);
            sb.Clear();
        }
        // The currency display is refreshed on every accepted message, including silent decreases.
        UIGlobal.RefreshHuoBi((int)MoneyTypes.GuardMoney);
    }
    #endregion

    #region CMD_ELEMENT_GUARD_GET_PORPS

    /// <summary>
    /// Forwards a successful props reply to SetProp when the guard window is open; otherwise the
    /// reply only hides the waiting indicator.
    /// </summary>
    public static void CMD_ELEMENT_GUARD_GET_PORPSResponse(MUSocketConnectEventArgs e)//获取宝石加成
    {
        /* 设置网络可交互 */
        Super.HideNetWaiting();

        MsgStoneGetPropRsp msgStoneGetPropRsp = DataHelperEx.BytesToObject<MsgStoneGetPropRsp>(e.bytesData, 0, e.bytesData.Length);
        if (msgStoneGetPropRsp != null)
        {
            int code = msgStoneGetPropRsp.m_errorCode;
            if (DualErrorCodeByYSSystem(code))
            {
                YSGuardUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
                if (logic != null && logic.isOpen())
                {
                    logic.SetProp(msgStoneGetPropRsp);
                }
            }
        }
    }
    #endregion

    #region CMD_ELEMENT_GUARD_SET_MAIN

    /// <summary>
    /// Applies a main-guard change for any role: updates the owner's stored guard id and, for the
    /// local role, the open window. Then it rebuilds the guard shown on that role's sprite in the
    /// scene.
    /// </summary>
    public static void CMD_ELEMENT_GUARD_SET_MAINResponse(MUSocketConnectEventArgs e)//设置主守护
    {
        /* 设置网络可交互 */
        Super.HideNetWaiting();

        MsgSetMainGuardRsp msgSetMainGuardRsp = DataHelperEx.BytesToObject<MsgSetMainGuardRsp>(e.bytesData, 0, e.bytesData.Length);
        if (msgSetMainGuardRsp != null)
        {
            int code = msgSetMainGuardRsp.m_errorCode;
            if (DualErrorCodeByYSSystem(code))
            {
                int id = msgSetMainGuardRsp.m_goodsId;
                if (msgSetMainGuardRsp.m_roleId == Global.Data.roleData.RoleID)
                {
                    // This must happen before SetMainGuard, whose grid rebuild compares against
                    // ElementGuardGoodsId.
                    Global.Data.roleData.ElementGuardGoodsId = id;
                    YSGuardUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
                    if (logic != null && logic.isOpen())
                    {
                        logic.SetMainGuard(msgSetMainGuardRsp);
                    }
                }
                else
                {
                    // For other roles the id is written into the OtherRoles entry for the reply's
                    // role id.
                    RoleData otherRole = Global.Data.OtherRoles[msgSetMainGuardRsp.m_roleId];
                    otherRole.ElementGuardGoodsId = id;
                }
                //显示守护
                RoleSpriteBase roleSprite = ObjectsManager.FindSprite(msgSetMainGuardRsp.m_roleId) as RoleSpriteBase;
                if (roleSprite != null)
                {
                    roleSprite.ElementGuard = id;
                    // Hiding and then showing makes the sprite rebuild its guard from the
                    // ElementGuard value just set.
                    roleSprite.HideGuard();
                    roleSprite.ShowGuard();
                }
            }
        }
    }
    #endregion

    #region CMD_ELEMENT_GUARD_GET_MAIN_SETTIME

    /// <summary>
    /// Delivers the time left before the main guard may be changed again; SetMainGuardTime treats
    /// it as milliseconds and drives the button countdown.
    /// </summary>
    public static void CMD_ELEMENT_GUARD_GET_MAIN_SETTIMEResponse(MUSocketConnectEventArgs e)//获取主守护时间
    {
        /* 设置网络可交互 */
        Super.HideNetWaiting();

        MsgGetMainGuardTimeRsp msgGetMainGuardTimeRsp = DataHelperEx.BytesToObject<MsgGetMainGuardTimeRsp>(e.bytesData, 0, e.bytesData.Length);
        if (msgGetMainGuardTimeRsp != null)
        {
            int code = msgGetMainGuardTimeRsp.m_errorCode;
            if (DualErrorCodeByYSSystem(code))
            {
                YSGuardUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
                if (logic != null && logic.isOpen())
                {
                    logic.SetMainGuardTime(msgGetMainGuardTimeRsp.m_lastSetTime);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 通过并处理服务器返回错误码
    /// </summary>
    public static bool DualErrorCodeByYSSystem(int code)
    {
        // Returns true only for ESRC_Success; each listed failure shows its localized hint and
        // returns false, and any other code returns false without a hint.
        bool ret = false;
        switch (code)
        {
            case (int)ElementSystemErrorCode.ESRC_Success:
                ret = true;
                break;
            case (int)ElementSystemErrorCode.ESRC_NoOpen:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_NOOPEN"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_CanNotFindConfig:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_SURFACE_NOFINDPARAM"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_XMLError:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_XMLError"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_NoNeedUPGoods:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ZHUANSHENG_NOGOODS"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_MaxLevel:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_GUARD_MAXLEVEL"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_NoMoneyEnought:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_NoDivineStones:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_NOGOOD"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_CutItemError:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_FAILURE_CUTGOOD"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_CutMoneyError:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_FAILURE_CUTGOLD"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_DBError:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_DB_Error"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_GuardItemNull:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_GUARD_BAGNULL"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_SwitchCD:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_GUARD_UPCD"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case (int)ElementSystemErrorCode.ESRC_MainGuardInSafeArea:
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_GUARD_NOINSAFE"), 0, MainHintLogic.HintIconType.Goods);
                break;
        }
        return ret;
    }

    /// <summary>
    /// Current guard index for other windows, or 0 when this window has no data.
    /// </summary>
    public int GetIndex()
    {
        if (dataView != null)
            return dataView.CurGuardIndex;
        return 0;
    }
}
