/*
 * Drives a full-screen window for a guided event that shows a list of tasks and a row of login-day
 * rewards, each with its award icons and a claim or go-to button. Once the layout finishes
 * loading, the window binds its widgets and asks the server for the event info. The info reply is
 * stored in the static CallBackGuideData.taskData, and RefreshUI rebuilds both lists from it.
 * Claim replies for a task or a login day re-render only the one matching row, which is found by
 * the key-based name that each row is given when the lists are built.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameFramework.Logic;
/// <summary>
/// 定制活动UI
/// </summary>
public class CallBackGuideUILogic : SelroRel {

    #region static field
    protected const string n_BtnHint = "BtnHint";
    protected const string n_ActivityTime = "ActivityTime";
    protected const string n_TaskTitle = "TaskTitle";
    protected const string n_HelpLb = "HelpLb";
    protected const string n_LblTitle = "LblTitle";
    protected const string n_CallBackGuideItem = "CallBackGuideItem";
    protected const string n_CallBackLoginItem = "CallBackLoginItem";
    protected const string n_Collider = "Collider";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_UpGrid = "UpGrid";
    protected const string n_LoginGrid = "LoginGrid";
    protected const string n_kuang = "kuang";
    protected const string n_BtnDo = "BtnDo";
    protected const string n_GuideItemBg = "GuideItemBg";
    protected const string n_GetName = "GetName";
    protected const string n_FinishLabel = "FinishLabel";
    protected const string n_BtnDoRedPoint = "BtnDoRedPoint";
    protected const string n_award = "award";
    protected const string n_BtnGet = "BtnGet";
    protected const string n_LoginItemBg = "LoginItemBg";
    protected const string n_LoginItemTop = "LoginItemTop";
    protected const string n_LoginItemIndex = "LoginItemIndex";
    protected const string n_LoginItemGeted = "LoginItemGeted";
    protected const string n_LoginItemGoodPiont = "LoginItemGoodPiont";
    protected const string n_BtnGetRedPoint = "BtnGetRedPoint";
    #endregion
    #region define component
    protected TMButton m_BtnHint;
    protected UILabel m_ActivityTime;
    protected UILabel m_TaskTitle;
    protected UILabel m_HelpLb;
    protected UILabel m_LblTitle;
    protected GameObject m_CallBackGuideItem;
    protected GameObject m_CallBackLoginItem;
    protected GameObject m_Collider;
    protected GameObject m_HelpPanel;
    protected UIGrid m_UpGrid;
    protected UIGrid m_LoginGrid;
    protected ShowNetImage m_kuang;
    protected TMButton m_BtnDo;
    protected UISprite m_GuideItemBg;
    protected UILabel m_GetName;
    protected UILabel m_FinishLabel;
    protected GameObject m_BtnDoRedPoint;
    protected UIGrid m_award;
    protected TMButton m_BtnGet;
    protected UISprite m_LoginItemBg;
    protected UISprite m_LoginItemTop;
    protected UILabel m_LoginItemIndex;
    protected UILabel m_LoginItemGeted;
    protected GameObject m_LoginItemGoodPiont;
    protected GameObject m_BtnGetRedPoint;
    #endregion

    #region define variable
    /// <summary>
    /// Per-window data holder. It is created on demand in Open and SetParam and disposed in Close.
    /// Its bgStr picks the frame image, while the task and login data live in the static
    /// CallBackGuideData.taskData shared by every method below.
    /// </summary>
    private CallBackGuideData dataView;

    #endregion

    #region define function
    /// <summary>
    /// Shows the help panel. A click on m_Collider hides it again; that handler is wired in
    /// OnUILoadFinish.
    /// </summary>
    private void OnBtnHintClick(GameObject go)
    {
        ShowHideTool.SetObjActive(m_HelpPanel, true);
    }

    private void OnCloseHintClick(GameObject go)
    {
        ShowHideTool.SetObjActive(m_HelpPanel, false);
    }
    #endregion

    #region page function
    /// <summary>
    /// The guide's info (its tasks, login days and the role's state of each), a login day's award and a task's award
    /// claimed reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The reply is stored in the static taskData before RefreshUI runs, because
        // RefreshTaskList and RefreshLoginList read that static field rather than the argument.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_RA_GET_ACTIIVITY_INFO, e =>
        {
            TaskUiInfo info = DataHelperEx.BytesToObject<TaskUiInfo>(e.bytesData, 0, e.bytesData.Length);
            CallBackGuideData.taskData = info;
            RefreshUI(info);
        });
        // Both claim replies are decoded as ResOne, and only its ID is used to pick the row to
        // update.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_RA_TAKE_LOGIN_AWARD, e => RecLoginItem(DataHelperEx.BytesToObject<ResOne>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_RA_TAKE_TASK_AWARD, e => RecTaskItem(DataHelperEx.BytesToObject<ResOne>(e.bytesData, 0, e.bytesData.Length)));
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_CALLBACKGUIDE;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Strips the tick overlay from each non-null icon in ManagerIcons by passing false to
    /// InitDuiHao. It then disposes and drops dataView, so a later Open or SetParam builds a fresh
    /// one.
    /// </summary>
    public override void Close()
    {
        if (ManagerIcons != null)
        {
            for (int i = 0; i < ManagerIcons.Count; i++)
            {
                var goodsIcon = ManagerIcons[i];
                if (goodsIcon != null)
                {
                    InitDuiHao(goodsIcon, false);
                }
            }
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
        // Reopening an open window first goes through Close, which disposes and nulls dataView.
        // The check below then creates a new one, so a bgStr set on the old instance is lost.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        if (dataView == null)
        {
            dataView = new CallBackGuideData();
        }
        
        LoadUIByPath(UIConst.UI_CALLBACKGUIDE_PATH);

        OpenForm();
    }

    /// <summary>
    /// Widget lookups must come first: InitStatic writes into m_HelpLb, m_LblTitle and m_kuang, and
    /// every refresh relies on the grids and item templates bound here.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_BtnHint = GetTMButton(n_BtnHint);
        m_ActivityTime = GetLabel(n_ActivityTime);
        m_TaskTitle = GetLabel(n_TaskTitle);
        m_HelpLb = GetLabel(n_HelpLb);
        m_LblTitle = GetLabel(n_LblTitle);
        m_CallBackGuideItem = GetGameObject(n_CallBackGuideItem);
        m_CallBackLoginItem = GetGameObject(n_CallBackLoginItem);
        m_Collider = GetGameObject(n_Collider);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_UpGrid = GetGrid(n_UpGrid);
        m_LoginGrid = GetGrid(n_LoginGrid);
        m_kuang = GetNetImage(n_kuang);
        m_BtnHint.MouseLeftButtonUp = OnBtnHintClick;
        UIEventListener.Get(m_Collider).onClick = OnCloseHintClick;
        InitStatic();

        // The info request is sent only after the widgets and templates are bound, so the reply
        // handler's RefreshUI can fill them.
        GameInstance.Game.CMD_SPR_RA_GET_ACTIIVITY_INFORequest();
    }

    /// <summary>
    /// Only an MActivityTabItem parameter has an effect. Its Background is formatted into the
    /// PATH_FULI pattern and kept in dataView.bgStr, which InitStatic shows once the layout loads.
    /// </summary>
    public override void SetParam(object param)
    {
        base.SetParam(param);
        if (dataView == null)
        {
            dataView = new CallBackGuideData();
        }
        if (param != null && param is MActivityTabItem)
        {
            var item = param as MActivityTabItem;
            if (item != null)
            {
                dataView.bgStr = string.Format(UIConst.PATH_FULI, item.Background);
            }
        }
    }
    #endregion

    #region logic

    private void InitStatic()
    {
        m_HelpLb.text = TMUITool.GetStringByLocalization("STR_CALLBACKGUIDE_HELPLB");
        m_LblTitle.text = TMUITool.GetStringByLocalization("STR_CALLBACKGUIDE_HELPTITLE");
        // With no bgStr set, m_kuang keeps whatever image the layout already had.
        if (dataView != null && !string.IsNullOrEmpty(dataView.bgStr))
        {
            m_kuang.ShowImage(dataView.bgStr);
        }
    }

    /// <summary>
    /// Builds the task rows from TaskConfig by reusing the grid's existing children in order and
    /// cloning m_CallBackGuideItem when more rows are needed. Nothing happens without data.
    /// </summary>
    private void RefreshTaskList()
    {
        var list = CallBackGuideData.taskData;
        if (list == null || list.TaskConfig == null)
        {
            return;
        }

        int childCount = m_UpGrid.transform.childCount;
        int j = 0;
        // Surplus children are hidden rather than destroyed. For example, 3 tasks in a grid with 5
        // children hides children 3 and 4 and reuses 0 to 2. With 7 tasks, all 5 are reused and 2
        // clones are added.
        if (list.TaskConfig.Count < childCount)
        {
            j = list.TaskConfig.Count;
            for (; j < childCount; j++)
            {
                Transform item = m_UpGrid.transform.GetChild(j);
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
        j = 0;

        var enumerator = list.TaskConfig.GetEnumerator();
        while (enumerator.MoveNext())
        {
            int key = enumerator.Current.Key;
            TaskItem taskItem = enumerator.Current.Value;
            GameObject gameObj = null;
            if (j < childCount)
            {
                Transform item = m_UpGrid.transform.GetChild(j);
                if (item != null)
                {
                    gameObj = item.gameObject;
                }
            }
            else
            {
                gameObj = NGUITools.AddChild(m_UpGrid.gameObject, m_CallBackGuideItem);
            }
            if (gameObj != null)
            {
                if (!gameObj.activeSelf)
                {
                    gameObj.SetActive(true);
                }

                // If TaskValue lacks the key, TryGetValue overwrites stateValue with null, and
                // RefreshTaskItem then substitutes a fresh TaskStateValue.
                var stateValue = new TaskStateValue();
                // Naming the row by its task key lets RefreshTaskTime find it later with
                // FindChild(id.ToString()).
                gameObj.name = key.ToString();
                if (list.TaskValue != null)
                {
                    list.TaskValue.TryGetValue(key, out stateValue);
                }
                RefreshTaskItem(gameObj, taskItem, stateValue, key);
                var tweenScale = gameObj.GetComponentInChildren<TweenScale>();
                if (tweenScale != null)
                {
                    // The pop-in is staggered by row position: row 0 starts after 0.3s, row 2
                    // after 0.5s.
                    tweenScale.delay = 0.3f + j * 0.1f;
                    tweenScale.PlayForward();
                }
            }
            j++;
        }
        enumerator.Dispose();
        m_UpGrid.repositionNow = true;
        // The grid's parent must carry a UIScrollView; ResetPosition scrolls the list back to its
        // start after the rows change.
        m_UpGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Re-points the shared m_BtnDo, m_FinishLabel and related fields at this row's widgets, so
    /// those fields always refer to the last row refreshed. Code elsewhere must look them up again
    /// for a given row rather than trust them.
    /// </summary>
    private void RefreshTaskItem(GameObject item, TaskItem taskItem, TaskStateValue stateValue, int key)
    {
        m_BtnDo = GetTMButton(n_BtnDo, item);
        m_GuideItemBg = GetSprite(n_GuideItemBg, item);
        m_GetName = GetLabel(n_GetName, item);
        m_FinishLabel = GetLabel(n_FinishLabel, item);
        m_BtnDoRedPoint = GetGameObject(n_BtnDoRedPoint, item);
        m_award = GetGrid(n_award, item);
        if (taskItem == null)
        {
            return;
        }

        if (stateValue == null)
        {
            stateValue = new TaskStateValue();
        }
        // Award icons get the tick overlay only for a Complete (already claimed) task.
        RefreshTaskGoods(m_award, taskItem.Goods, stateValue.state == (int)TaskState.Complete);

        // Complete means the award was claimed: the finished label replaces the button, and the
        // click handler is cleared so a hidden button cannot send another claim.
        if (stateValue.state == (int)TaskState.Complete)
        {// 已经完成
            if (!m_FinishLabel.gameObject.activeSelf)
            {
                m_FinishLabel.text = TMUITool.GetStringByLocalization("STR_TASK_DAILYTASK_ALREAD_GET");
                m_FinishLabel.gameObject.SetActive(true);
            }
            if (m_BtnDo.gameObject.activeSelf)
            {
                m_BtnDo.gameObject.SetActive(false);
            }
            ShowHideTool.SetObjEnable(m_BtnDoRedPoint, false, true);
            m_BtnDo.MouseLeftButtonUp = null;
        }
        else if (stateValue.state == (int)TaskState.Finish)
        {// 条件完成 可领取
            if (m_FinishLabel.gameObject.activeSelf)
            {
                m_FinishLabel.gameObject.SetActive(false);
            }
            if (!m_BtnDo.gameObject.activeSelf)
            {
                m_BtnDo.gameObject.SetActive(true);
            }
            // All four button states get the same sprite so hovering or pressing does not swap the
            // look. The target sprite is set directly so the change shows at once.
            m_BtnDo.normalSprite = "AnNiuTips_01";
            m_BtnDo.hoverSprite = m_BtnDo.normalSprite;
            m_BtnDo.pressedSprite = m_BtnDo.normalSprite;
            m_BtnDo.disabledSprite = m_BtnDo.normalSprite;
            m_BtnDo.target.spriteName = m_BtnDo.normalSprite;

            ShowHideTool.SetObjEnable(m_BtnDoRedPoint, true, true);
            m_BtnDo.Label.text = TMUITool.GetStringByLocalization("STR_TASK_DAILYTASK_GETAWARD");
            // Before claiming, the goods string is split on '|' and the entry count is compared
            // with LastBagCount(). For example, "a|b|c" needs a result of at least 3, or a
            // bag-full hint is shown and no request is sent.
            m_BtnDo.MouseLeftButtonUp = e =>
            {
                string[] goodTemp = taskItem.Goods.Split('|');
                if (GoodsManager.LastBagCount() < goodTemp.Length)
                {
                    Super.HintMainText(Global.GetLang(TMUITool.GetStringByLocalization("STR_ERROR_BAGFULL")),
                        0, MainHintLogic.HintIconType.Goods);
                    return;
                }
                GameInstance.Game.CMD_SPR_RA_TAKE_TASK_AWARDRequest(key);
            };


        }
        else
        {// 条件未完成
            if (m_FinishLabel.gameObject.activeSelf)
            {
                m_FinishLabel.gameObject.SetActive(false);
            }
            // A task that is not done gets a go-to button only when Link is positive. The Link
            // value is cast straight to a window type and opened on click.
            bool btnActive = taskItem.Link > 0;
            if (btnActive)
            {
                if (!m_BtnDo.gameObject.activeSelf)
                {
                    m_BtnDo.gameObject.SetActive(btnActive);
                }
                m_BtnDo.normalSprite = "AnNiuTips_02";
                m_BtnDo.hoverSprite = m_BtnDo.normalSprite;
                m_BtnDo.pressedSprite = m_BtnDo.normalSprite;
                m_BtnDo.disabledSprite = m_BtnDo.normalSprite;
                m_BtnDo.target.spriteName = m_BtnDo.normalSprite;
                ShowHideTool.SetObjEnable(m_BtnDoRedPoint, false, true);
                m_BtnDo.Label.text = TMUITool.GetStringByLocalization("STR_WeddingParty_QianWangBtnDes");
                m_BtnDo.MouseLeftButtonUp = e =>
                {
                    // Links in the 108 to 117 range also need the BangHuiSystem feature to be open
                    // and a nonzero roleData.Faction before the window opens. Otherwise the click
                    // stops, with the no-faction hint in the second case.
                    if (taskItem.Link >= 108 && taskItem.Link <= 117)
                    {
                        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BangHuiSystem, true))
                        {
                            return;
                        }
                        if (Global.Data.roleData.Faction == 0)
                        {
                            Super.HintMainText(TMUITool.GetStringByLocalization("STR_CALLBACKGUIDE_NOTEAMFIGHT"), 0, MainHintLogic.HintIconType.Goods);
                            return;
                        }
                    }
                    TMUITool.UI((E_UIWindows_Type)taskItem.Link);
                };
            }
        }

        // A negative value counts as met. For example, value 3 with ConditionValue 5 is not met
        // and shows "(3/5)". Value -1, as RecTaskItem passes, is met and shows "(5/5)".
        bool complteCondition = stateValue.value >= 0 ? stateValue.value >= taskItem.ConditionValue : true;
        var sb = StringBuilderTool.Instance;
        sb.Clear();
        // These are NGUI colour tags: the description is tinted and closed with "[-]". When the
        // condition is met, the progress part is wrapped in NewUI_Str_C and its own closing "[-]".
        sb.Append("[8DACC8]");
        sb.Append(taskItem.Description);
        sb.Append("[-]");
        if (complteCondition)
        {
            sb.Append(UIConst.NewUI_Str_C);
        }
        sb.Append("(");
        sb.Append(string.Format("{0}/{1}", stateValue.value >= 0 ? stateValue.value : taskItem.ConditionValue, taskItem.ConditionValue));
        sb.Append(")");
        if (complteCondition)
        {
            sb.Append("[-]");
        }
        // The builder is the shared StringBuilderTool.Instance, so it is cleared before and after
        // use to avoid leaking text into other callers.
        m_GetName.text = sb.ParseString();
        sb.Clear();
    }

    /// <summary>
    /// Fills a row's award grid from a goods string using the same reuse, hide and add pattern as
    /// the task list. An empty string or a missing grid leaves the grid untouched.
    /// </summary>
    private void RefreshTaskGoods(UIGrid grid, string goodStr, bool isFin)
    {
        if (grid == null || string.IsNullOrEmpty(goodStr))
        {
            return;
        }

        // Parsed goods come back keyed; icons are filled in enumeration order, one per entry.
        DictionaryView<int, GoodsData> goods = GoodsManager.ParseArray(goodStr);
        int childCount = grid.transform.childCount;
        int j = 0;
        if (goods.Count < childCount)
        {
            j = goods.Count;
            for (; j < childCount; j++)
            {
                Transform item = grid.transform.GetChild(j);
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        DictionaryView<int, GoodsData>.Enumerator enumerator = goods.GetEnumerator();
        j = 0;
        while (enumerator.MoveNext())
        {
            GoodsData goodsData = enumerator.Current.Value;
            GoodsIcon goodsIcon = null;
            if (j < childCount)
            {
                Transform item = grid.transform.GetChild(j);
                if (item != null)
                {
                    goodsIcon = item.gameObject.GetComponent<GoodsIcon>();
                }
            }
            else
            {
                // Extra icons come from GetGoodsIcon and are parented under the grid. Reused
                // children are expected to carry a GoodsIcon, and those that do not are skipped.
                goodsIcon = GetGoodsIcon();
                goodsIcon.SetPartent(grid.transform);
            }

            if (goodsIcon != null)
            {
                if (!goodsIcon.gameObject.activeSelf)
                {
                    goodsIcon.gameObject.SetActive(true);
                }
                // The UIDragScrollView added next, only if absent, lets drags that start on an
                // icon still scroll the list. A click opens the goods tip through ShowTips.
                goodsIcon.goodsData = goodsData;
                // 赋值
                NGUITools.AddMissingComponent<UIDragScrollView>(goodsIcon.gameObject);
                goodsIcon.OnMouseButtonUp = ShowTips;

                InitDuiHao(goodsIcon, isFin);
            }
            j++;
        }
    }

    /// <summary>
    /// Opens a goods tip for the clicked icon's goodsData. Objects without a GoodsIcon are ignored.
    /// </summary>
    private void ShowTips(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        var icon = obj.GetComponent<GoodsIcon>();
        if (icon != null)
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
        }
    }

    /// <summary>
    /// Builds the login-day rows from dailyItems, keyed by day number, with each value a goods
    /// string. LoginTaskState holds the claimed flags, and TaskDay is the role's current day.
    /// </summary>
    private void RefreshLoginList()
    {
        var list = CallBackGuideData.taskData;
        if (list == null || list.dailyItems == null)
        {
            return;
        }

        int state = list.LoginTaskState;
        int curDay = list.TaskDay;
        int childCount = m_LoginGrid.transform.childCount;
        int j = 0;
        if (list.dailyItems.Count < childCount)
        {
            j = list.dailyItems.Count;
            for (; j < childCount; j++)
            {
                Transform item = m_LoginGrid.transform.GetChild(j);
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        var enumerator = list.dailyItems.GetEnumerator();
        j = 0;
        while (enumerator.MoveNext())
        {
            int key = enumerator.Current.Key;
            string item = enumerator.Current.Value;
            GameObject gameObj = null;
            if (j < childCount)
            {
                Transform tran = m_LoginGrid.transform.GetChild(j);
                if (tran != null)
                {
                    gameObj = tran.gameObject;
                }
            }
            else
            {
                gameObj = NGUITools.AddChild(m_LoginGrid.gameObject, m_CallBackLoginItem);
            }
            if (gameObj != null)
            {
                if (!gameObj.activeSelf)
                {
                    gameObj.SetActive(true);
                }

                gameObj.name = key.ToString();
                GoodsData gd = GoodsManager.Parse(item);
                // A day counts as claimed when LoginTaskState shares any bit with
                // Global.GetBitValue(key) for that day.
                bool isGet = ((state & Global.GetBitValue(key)) != 0);
                RefreshLoginItem(gameObj, isGet, key, curDay, gd);
                var tweenScale = gameObj.GetComponentInChildren<TweenScale>();
                if (tweenScale != null)
                {
                    // Unlike the task list, this delay uses the day key rather than the row index,
                    // so day 1 starts after 0.4s.
                    tweenScale.delay = 0.3f + key * 0.1f;
                    tweenScale.PlayForward();
                }
            }
            j++;
        }
        enumerator.Dispose();
        m_LoginGrid.repositionNow = true;
        m_LoginGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Lays out one login-day row from three facts. canGet is true for days up to curDay, isNew
    /// marks exactly curDay, and isGet is the claimed flag. For example, with curDay 3, claimed
    /// days 1 and 2 show the claimed label, an unclaimed day 3 shows the button and red point, and
    /// day 5 shows the not-completed text.
    /// </summary>
    private void RefreshLoginItem(GameObject item, bool isGet, int id, int curDay, GoodsData gd = null)
    {
        bool canGet = id <= curDay;
        bool isNew = id == curDay;
        m_BtnGet = GetTMButton(n_BtnGet, item);
        m_LoginItemBg = GetSprite(n_LoginItemBg, item);
        m_LoginItemTop = GetSprite(n_LoginItemTop, item);
        m_LoginItemIndex = GetLabel(n_LoginItemIndex, item);
        m_LoginItemGeted = GetLabel(n_LoginItemGeted, item);
        m_LoginItemGoodPiont = GetGameObject(n_LoginItemGoodPiont, item);
        m_BtnGetRedPoint = GetGameObject(n_BtnGetRedPoint, item);

        // The claim handler is rebound on every refresh, capturing this row's day id. It needs
        // LastBagCount() of at least 1, or a bag-full hint is shown instead of a request.
        m_BtnGet.MouseLeftButtonUp = e =>
        {
            if (GoodsManager.LastBagCount() < 1)
            {
                Super.HintMainText(Global.GetLang(TMUITool.GetStringByLocalization("STR_ERROR_BAGFULL")),
                    0, MainHintLogic.HintIconType.Goods);
                return;
            }
            GameInstance.Game.CMD_SPR_RA_TAKE_LOGIN_AWARDRequest(id);
        };
        // The top sprite picks "Hong" for the current day and "Lan" for every other day.
        m_LoginItemTop.spriteName = isNew ? "Hong" : "Lan";

        // A claimed flag counts only for days up to curDay. A flagged later day falls through to
        // the not-completed branch.
        if (canGet && isGet)
        {//已领取
            if (!m_LoginItemGeted.gameObject.activeSelf)
            {
                m_LoginItemGeted.gameObject.SetActive(true);
            }
            if (m_BtnGet.gameObject.activeSelf)
            {
                m_BtnGet.gameObject.SetActive(false);
            }
            m_LoginItemGeted.text = string.Format("[7ae47a]{0}[-]", TMUITool.GetStringByLocalization("STR_TASK_DAILYTASK_ALREAD_GET"));
            ShowHideTool.SetObjEnable(m_BtnGetRedPoint, false, true);
        }
        else if (canGet)
        {//可领取
            if (m_LoginItemGeted.gameObject.activeSelf)
            {
                m_LoginItemGeted.gameObject.SetActive(false);
            }
            if (!m_BtnGet.gameObject.activeSelf)
            {
                m_BtnGet.gameObject.SetActive(true);
            }
            m_LoginItemGeted.text = string.Empty;
            ShowHideTool.SetObjEnable(m_BtnGetRedPoint, true, true);
        }
        else
        {//未完成
            if (!m_LoginItemGeted.gameObject.activeSelf)
            {
                m_LoginItemGeted.gameObject.SetActive(true);
            }
            if (m_BtnGet.gameObject.activeSelf)
            {
                m_BtnGet.gameObject.SetActive(false);
            }
            m_LoginItemGeted.text = TMUITool.GetStringByLocalization("STR_WEIWANCHENG");
            ShowHideTool.SetObjEnable(m_BtnGetRedPoint, false, true);
        }
        m_LoginItemIndex.text = id.ToString();

        // The row's icon is the first child of the goods point, created on the first refresh and
        // reused afterwards.
        GoodsIcon goodsIcon = null;
        if (m_LoginItemGoodPiont != null)
        {
            if (m_LoginItemGoodPiont.transform.childCount > 0)
            {
                var goodsItem = m_LoginItemGoodPiont.transform.GetChild(0);
                if (goodsItem != null)
                {
                    goodsIcon = goodsItem.GetComponent<GoodsIcon>();
                }
            }
            else
            {
                goodsIcon = GetGoodsIcon();
                goodsIcon.SetPartent(m_LoginItemGoodPiont.transform);
            }

            if (goodsIcon != null)
            {
                // RecLoginItem passes no goods, so a null gd leaves the icon's existing goodsData
                // in place.
                if (gd != null)
                {
                    goodsIcon.goodsData = gd;
                }
                // 赋值
                NGUITools.AddMissingComponent<UIDragScrollView>(goodsIcon.gameObject);
                goodsIcon.OnMouseButtonUp = ShowTips;

                InitDuiHao(goodsIcon, isGet);
            }
        }
    }

    /// <summary>
    /// Adds or removes a tick overlay on a goods icon. With true, it ensures a "SelectDuiHao" child
    /// carries a tick sprite, borrowing the atlas of the first UISprite under m_TaskTitle, and it
    /// returns that sprite. With false, it restores SelectSprite and destroys the child, returning
    /// null.
    /// </summary>
    private UISprite InitDuiHao(GoodsIcon goodsIcon, bool isInit)
    {
        if (goodsIcon == null)
        {
            return null;
        }
        UISprite duihao = null;
        Transform duihaoTrans = goodsIcon.transform.FindChild("SelectDuiHao");
        if (isInit)
        {
            if (null == duihaoTrans)
            {
                var item = new GameObject();
                duihaoTrans = item.transform;
                duihaoTrans.parent = goodsIcon.transform;
                duihaoTrans.localEulerAngles = Vector3.zero;
                duihaoTrans.localScale = Vector3.one;
                duihaoTrans.localPosition = Vector3.zero;
                duihaoTrans.name = "SelectDuiHao";
            }
            // Atlas, sprite and depth are set only when the UISprite is newly added, so repeated
            // calls do not raise the depths again. The icon frame is placed just above GoodsNum,
            // and the tick just above the frame.
            duihao = duihaoTrans.GetComponent<UISprite>();
            if (duihao == null)
            {
                duihao = duihaoTrans.gameObject.AddComponent<UISprite>();
                UISprite lableSprite = m_TaskTitle.GetComponentInChildren<UISprite>();
                if (lableSprite != null)
                {
                    duihao.atlas = lableSprite.atlas;
                }
                duihao.spriteName = "XuanZhongDuiGou";

                goodsIcon.SelectSprite.gameObject.SetActive(true);
                goodsIcon.SelectSprite.spriteName = "WuPinKuang_Di01";
                goodsIcon.SelectSprite.MakePixelPerfect();
                goodsIcon.SelectSprite.depth = goodsIcon.GoodsNum.depth + 1;
                duihao.depth = goodsIcon.SelectSprite.depth + 1;
                duihao.MakePixelPerfect();
            }
        }
        else
        {
            // Reverting hides SelectSprite and resets its sprite and its depth of 108, so a reused
            // icon looks unmarked.
            goodsIcon.SelectSprite.gameObject.SetActive(false);
            goodsIcon.SelectSprite.spriteName = "WuPinKuang_Xuanzhong";
            goodsIcon.SelectSprite.MakePixelPerfect();
            goodsIcon.SelectSprite.depth = 108;
            if (null != duihaoTrans)
            {
                GameObject.Destroy(duihaoTrans.gameObject);
            }
        }
        return duihao;
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    /// <param name="taskUiInfo"></param>
    public void RefreshUI(TaskUiInfo taskUiInfo)
    {
        // Start and end dates come from the static StartTime and EndTime tick counts, not from
        // taskUiInfo. Only TaskDay is read from the argument, and both list refreshes read the
        // static taskData.
        var sb = StringBuilderTool.Instance;
        sb.Clear();
        DateTime sTime = new DateTime(CallBackGuideData.StartTime);
        DateTime eTime = new DateTime(CallBackGuideData.EndTime);
        sb.AppendFormat(TMUITool.GetStringByLocalization("STR_NORMALACTIVITY_TIME"), sTime.ToString("yyyy.MM.dd"), eTime.ToString("yyyy.MM.dd"));
        m_ActivityTime.text = sb.ParseString();
        sb.Clear();
        m_TaskTitle.text = string.Format(Localization.Get("STR_DITIANHUODONGMUBIAO323"), taskUiInfo.TaskDay.ToString());
        RefreshTaskList();
        RefreshLoginList();
    }

    /// <summary>
    /// Handles a login-award reply by re-rendering only the row whose name matches the returned ID,
    /// with isGet forced to true. That row shows as claimed when ID is at most TaskDay.
    /// </summary>
    public void RecLoginItem(ResOne resOne)
    {
        var CallBackData = CallBackGuideData.taskData;
        if (dataView == null || CallBackData == null || CallBackData.dailyItems == null)
        {
            return;
        }
        int id = resOne.ID;

        int state = CallBackData.LoginTaskState;
        int tempState = 0;
        for (int i = 0; i < CallBackData.dailyItems.Count; i++)
        {
            int bitValue = (state & (Global.GetBitValue(i) >> i));
            if (id == i + 1)
            {
                bitValue = 1;
            }
            tempState += Global.SetBitValue(i, bitValue);
        }
        state = tempState;

        // Rows are found by the day-key name that RefreshLoginList assigned. If no row has that
        // name, nothing is redrawn.
        Transform item = m_LoginGrid.transform.FindChild(id.ToString());
        if (item != null)
        {
            RefreshLoginItem(item.gameObject, true, id, CallBackData.TaskDay);
        }
    }

    /// <summary>
    /// A task-award reply marks the returned task Complete and leaves the value at its default of
    /// -1, so the row shows the claimed label and full progress.
    /// </summary>
    public void RecTaskItem(ResOne resOne)
    {
        if (dataView == null)
        {
            return;
        }
        int id = resOne.ID;
        int state = (int)TaskState.Complete;
        RefreshTaskTime(id, state);
    }

    /// <summary>
    /// Writes the new state and value into the task's existing TaskStateValue, or creates one, so a
    /// later full refresh sees the change. It then redraws only the row named by id, using
    /// TaskConfig for the task definition.
    /// </summary>
    public void RefreshTaskTime(int id, int state, int value = -1)
    {
        var callBack = CallBackGuideData.taskData;
        if (dataView == null || callBack == null)
        {
            return;
        }

        Dictionary<int, TaskStateValue> taskValue = callBack.TaskValue;
        if (taskValue == null)
        {
            taskValue = new Dictionary<int, TaskStateValue>();
        }
        TaskStateValue stateValue = null;
        TaskItem taskData = null;
        if (taskValue.ContainsKey(id))
        {
            stateValue = taskValue[id];
            stateValue.state = state;
            stateValue.value = value;
        }
        else
        {
            stateValue = new TaskStateValue();
            stateValue.state = state;
            stateValue.value = value;
            taskValue.Add(id, stateValue);
        }

        if (callBack.TaskConfig != null)
        {
            callBack.TaskConfig.TryGetValue(id, out taskData);
        }
        // If the task has no row of that name, only the stored state is changed. If TaskConfig
        // lacks the id, RefreshTaskItem rebinds the row's widgets and returns without redrawing
        // it.
        Transform item = m_UpGrid.transform.FindChild(id.ToString());
        if (item != null)
        {
            RefreshTaskItem(item.gameObject, taskData, stateValue, id);
        }
    }
    #endregion
}
