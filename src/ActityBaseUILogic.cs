/*
 * Runs a full-screen activity list window: Open loads a UI layout, and once loading finishes the
 * named widgets are bound and three grids are filled with one entry per activity team. Three
 * lantern buttons switch the view. The first shows open activities, the second shows activities
 * not yet open, and the third hides both lists. While the list shows all or open activities, the
 * per-frame Update runs a half-second tick that refreshes each entry's time and a five-second tick
 * that re-lays the right grid. Red-dot handlers are registered with ActivityTipManager as entries
 * are built. Close unregisters them before it closes and clears the entries.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RalroTia;
using UnityEngine;

public class ActityBaseUILogic : SelroRel
{
    /// <summary>
    /// Filter used by SetShowType. All keeps every team, Daily keeps teams that
    /// ActivityModuleManager.IsActivityOpen reports as open, and Soon keeps teams it reports as not
    /// open.
    /// </summary>
    public enum UIActivityShowType
    {
        All,
        Daily,
        Soon
    }

    /// <summary>
    /// Cast from the ActivityType column, starting at 1, so Single is 1, PK is 2 and TimeLimit is
    /// 3. The value picks which grid an entry goes into. Any other value builds no entry, though
    /// the team still passes the filter.
    /// </summary>
    public enum UIActivityType
    {
        Single = 1,
        PK,
        TimeLimit
    }

    /// <summary>
    /// Child names looked up in OnUILoadFinish. Each must match an object name in the layout loaded
    /// from UI_ACTIVITYBASEUI_PATH.
    /// </summary>
    protected const string n_delong1 = "delong1";

    protected const string n_delong2 = "delong2";

    protected const string n_delong3 = "delong3";

    protected const string n_HongDian1 = "HongDian1";

    protected const string n_HongDian2 = "HongDian2";

    protected const string n_HongDian3 = "HongDian3";

    protected const string n_LeftObj = "LeftObj";

    protected const string n_RightObj = "RightObj";

    protected const string n_TitleSprite = "TitleSprite";

    protected const string n_ActivityItem = "ActivityItem";

    protected const string n_LeftBar = "LeftBar";

    protected const string n_huodong_deng1 = "huodong_deng1";

    protected const string n_huodong_deng2 = "huodong_deng2";

    protected const string n_huodong_deng3 = "huodong_deng3";

    protected const string n_TopScrollView = "TopScrollView";

    protected const string n_BottomScrollView = "BottomScrollView";

    protected const string n_RightScrollView = "RightScrollView";

    protected const string n_LeftTopGrid = "LeftTopGrid";

    protected const string n_LeftBottomGrid = "LeftBottomGrid";

    protected const string n_RightGrid = "RightGrid";

    protected const string n_AllOpenMsgLeft = "AllOpenMsgLeft";

    protected const string n_AllOpenMsgRight = "AllOpenMsgRight";

    /// <summary>
    /// The three lantern tab buttons. The clicked one gets LIGHT_SPR_NAME and the other two get
    /// DARK_SPR_NAME.
    /// </summary>
    protected TMButton m_delong1;

    protected TMButton m_delong2;

    protected TMButton m_delong3;

    protected UISprite m_TitleSprite;

    protected GameObject m_ActivityItem;

    protected GameObject m_huodong_deng1;

    protected GameObject m_huodong_deng2;

    protected GameObject m_huodong_deng3;

    protected GameObject m_LeftObj;

    protected GameObject m_RightObj;

    protected GameObject m_LeftBar;

    protected GameObject m_AllOpenMsgLeft;

    protected GameObject m_AllOpenMsgRight;

    protected GameObject m_HongDian1;

    protected GameObject m_HongDian2;

    protected GameObject m_HongDian3;

    protected UIScrollView m_TopScrollView;

    protected UIScrollView m_BottomScrollView;

    protected UIScrollView m_RightScrollView;

    protected UIGrid m_LeftTopGrid;

    protected UIGrid m_LeftBottomGrid;

    protected UIGrid m_RightGrid;

    /// <summary>
    /// Entries built by the latest SetShowType call. The half-second tick, GetItem, UpdateTheItem
    /// and the red-dot lookup all read this list, and Close closes and clears it.
    /// </summary>
    private List<ActivityItemBase> m_baseItems = new List<ActivityItemBase>();

    /// <summary>
    /// Accumulates frame time toward the half-second tick. Only the interval is subtracted, so
    /// leftover time carries into the next interval.
    /// </summary>
    private float m_TimeDelta;

    /// <summary>
    /// Accumulates frame time toward the five-second tick, in the same way as m_TimeDelta.
    /// </summary>
    private float m_TimeDelta1;

    /// <summary>
    /// Gates both ticks in Update. StartCount sets it and StopCount clears it.
    /// </summary>
    private bool m_CountTime;

    /// <summary>
    /// Read by Update5Sec to decide whether the right grid is re-laid.
    /// </summary>
    private UIActivityShowType m_CurShowType;

    /// <summary>
    /// Animation on the left bar. It plays the intro clip and then, through DelayAnim, the loop
    /// clip.
    /// </summary>
    protected Animation m_LeftBarAnim;

    public static readonly string LIGHT_SPR_NAME = "loght2";

    public static readonly string DARK_SPR_NAME = "light1";

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// If the window is already open, it closes first so the full Close clean-up runs before
    /// reopening. Widgets are not usable until OnUILoadFinish binds them after the layout load.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
            Close();
        base.Open();
        LoadUIByPath(UIConst.UI_ACTIVITYBASEUI_PATH);
        OpenForm();
        RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenEvent");
    }

    /// <summary>
    /// Red-dot handlers are removed first, since HongDianHandler reads m_baseItems, which is
    /// emptied below. Stopping coroutines cancels a pending DelayAnim.
    /// </summary>
    public override void Close()
    {
        UnLoadHongDian();

        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }

        if (m_baseItems != null)
        {
            m_baseItems.ForEach(item =>
            {
                item.Close();
            });
            m_baseItems.Clear();
        }


        if (FightTeamArenaUILogic.Instance != null && FightTeamArenaUILogic.Instance.isOpen())
        {
            FightTeamArenaUILogic.Instance.Close();
        }
        base.Close();
    }

    /// <summary>
    /// On a failed load the window closes. A successful load does nothing here, because binding
    /// happens in OnUILoadFinish.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
    }

    /// <summary>
    /// Binds every widget, hooks the lantern buttons, and starts the lantern animation. It then
    /// registers the daily red dot, installs sort comparers and builds the All view through
    /// InitData. Everything after the lookups relies on the named objects existing in the layout.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_delong1 = GetTMButton(n_delong1);
        m_delong2 = GetTMButton(n_delong2);
        m_delong3 = GetTMButton(n_delong3);
        m_TitleSprite = GetSprite(n_TitleSprite);
        m_ActivityItem = GetGameObject(n_ActivityItem);
        m_huodong_deng1 = GetGameObject(n_huodong_deng1);
        m_huodong_deng2 = GetGameObject(n_huodong_deng2);
        m_huodong_deng3 = GetGameObject(n_huodong_deng3);
        m_LeftObj = GetGameObject(n_LeftObj);
        m_RightObj = GetGameObject(n_RightObj);
        m_LeftBar = GetGameObject(n_LeftBar);

        m_TopScrollView = GetUIScrollView(n_TopScrollView);
        m_BottomScrollView = GetUIScrollView(n_BottomScrollView);
        m_RightScrollView = GetUIScrollView(n_RightScrollView);

        m_LeftTopGrid = GetGrid(n_LeftTopGrid);
        m_LeftBottomGrid = GetGrid(n_LeftBottomGrid);
        m_RightGrid = GetGrid(n_RightGrid);
        m_AllOpenMsgLeft = GetGameObject(n_AllOpenMsgLeft);
        m_AllOpenMsgRight = GetGameObject(n_AllOpenMsgRight);

        m_HongDian1 = GetGameObject(n_HongDian1);
        m_HongDian2 = GetGameObject(n_HongDian2);
        m_HongDian3 = GetGameObject(n_HongDian3);

        m_delong1.MouseLeftButtonUp = Ondelong1Click;
        m_delong2.MouseLeftButtonUp = Ondelong2Click;
        m_delong3.MouseLeftButtonUp = Ondelong3Click;
        // The intro clip plays, then DelayAnim switches to the loop clip one second after the clip
        // ends. A 2-second clip, for example, starts the loop at 3 seconds.
        m_LeftBarAnim = m_LeftBar.GetComponent<Animation>();
        if (m_LeftBarAnim)
        {
            m_LeftBarAnim.Play("HuoDong_DengLong");
            AnimationClip ac = m_LeftBarAnim.GetClip("HuoDong_DengLong");
            if (ac)
            {
                aTmUIPanel.StartCoroutine(DelayAnim(ac.length + 1));
            }
        }

        // Drives m_HongDian1 from the daily tip state. UnLoadHongDian removes the handler on
        // Close.
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.RiChangHuoDong, RiChangHuoDongHongDianHandler);

        // Sorts in ascending SortVal order. The subtraction is negative when t1 should come first:
        // SortVal 3 against 7 gives -4, so t1 is placed first. Every child of the grid must carry
        // an ActivityItem component. The bottom-left grid has no custom sort.
        m_LeftTopGrid.onCustomSort = (Transform t1, Transform t2) =>
        {
            var sitem1 = t1.GetComponent<ActivityItem>();
            var sitem2 = t2.GetComponent<ActivityItem>();
            return sitem1.SortVal - sitem2.SortVal;
        };
        m_RightGrid.onCustomSort = (Transform t1, Transform t2) =>
        {
            var sitem1 = t1.GetComponent<ActivityItem>();
            var sitem2 = t2.GetComponent<ActivityItem>();
            return sitem1.SortVal - sitem2.SortVal;
        };
        InitData();
    }

    /// <summary>
    /// Runs at most one tick of each kind per frame, even after a long frame. The checks are
    /// strict, so a total of exactly 0.5 waits one more frame. For example, 0.3 plus 0.25 gives
    /// 0.55, which ticks and carries 0.05.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            if (m_TimeDelta > 0.5f)
            {
                UpdateHalfSec();
                m_TimeDelta -= 0.5f;
            }
            m_TimeDelta1 += deltaTime;
            if (m_TimeDelta1 > 5)
            {
                Update5Sec();
                m_TimeDelta1 -= 5;
            }
        }
    }

    /// <summary>
    /// Resets only the half-second accumulator, so the five-second accumulator keeps its progress.
    /// With updateImmediately set, both ticks run at once so freshly built entries show their times
    /// without waiting.
    /// </summary>
    private void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0;
        if (updateImmediately)
        {
            UpdateHalfSec();
            Update5Sec();
        }
    }

    /// <summary>
    /// Stops both ticks. The five-second accumulator is not reset, so it resumes from its old value
    /// on the next StartCount.
    /// </summary>
    private void StopCount()
    {
        m_CountTime = false;
        m_TimeDelta = 0;
    }

    /// <summary>
    /// Asks every current entry to refresh its time display.
    /// </summary>
    private void UpdateHalfSec()
    {
        m_baseItems.ForEach(item =>
        {
            item.UpdateTime();
        });
    }

    /// <summary>
    /// Flags the right grid so its SortVal comparer re-orders the entries on the grid's next
    /// update.
    /// </summary>
    private void Update5Sec()
    {

        if (m_CurShowType == UIActivityShowType.Daily || m_CurShowType == UIActivityShowType.All)
        {
            m_RightGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// Waits the given seconds, then switches the left bar to its looping clip.
    /// </summary>
    private IEnumerator DelayAnim(float delay)
    {
        yield return new WaitForSeconds(delay);

        m_LeftBarAnim.Play("HuoDong_DengLong_XunHuan");
    }

    /// <summary>
    /// First lantern: lights itself, shows its lantern effect and both lists, and rebuilds the
    /// entries with the Daily filter.
    /// </summary>
    private void Ondelong1Click(GameObject go)
    {
        SetBtnSpriteName(m_delong1, LIGHT_SPR_NAME);
        SetBtnSpriteName(m_delong2, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong3, DARK_SPR_NAME);
        m_huodong_deng1.SetActive(true);
        m_huodong_deng2.SetActive(false);
        m_huodong_deng3.SetActive(false);
        m_LeftObj.SetActive(true);
        m_RightObj.SetActive(true);
        SetShowType(UIActivityShowType.Daily);
    }

    /// <summary>
    /// Second lantern: the same steps as the first, but rebuilds the entries with the Soon filter.
    /// </summary>
    private void Ondelong2Click(GameObject go)
    {
        SetBtnSpriteName(m_delong1, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong2, LIGHT_SPR_NAME);
        SetBtnSpriteName(m_delong3, DARK_SPR_NAME);
        m_huodong_deng1.SetActive(false);
        m_huodong_deng2.SetActive(true);
        m_huodong_deng3.SetActive(false);
        m_LeftObj.SetActive(true);
        m_RightObj.SetActive(true);
        SetShowType(UIActivityShowType.Soon);
    }

    /// <summary>
    /// Third lantern: hides both lists without rebuilding entries, so the counting state left by
    /// the last SetShowType stays as it was. The sprites and the other two lantern effects update
    /// before the early return. A repeat click therefore leaves the lists as they are.
    /// </summary>
    public void Ondelong3Click(GameObject go)
    {
        SetBtnSpriteName(m_delong1, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong2, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong3, LIGHT_SPR_NAME);
        m_huodong_deng1.SetActive(false);
        m_huodong_deng2.SetActive(false);
        if (m_huodong_deng3.activeSelf) return;
        m_huodong_deng3.SetActive(true);
        m_LeftObj.SetActive(false);
        m_RightObj.SetActive(false);
    }

    /// <summary>
    /// Sets all four state sprites and the current target sprite, so the button shows the same
    /// image in every state and changes at once.
    /// </summary>
    void SetBtnSpriteName(TMButton btn, string name)
    {
        btn.normalSprite = name;
        btn.pressedSprite = name;
        btn.hoverSprite = name;
        btn.disabledSprite = name;
        btn.target.spriteName = name;
    }

    /// <summary>
    /// The first build after load uses the All filter, which also starts the ticks.
    /// </summary>
    private void InitData()
    {
        SetShowType(UIActivityShowType.All);
    }

    /// <summary>
    /// Flags all three grids to re-lay on their next update.
    /// </summary>
    public void Reposition()
    {
        m_LeftTopGrid.repositionNow = true;
        m_LeftBottomGrid.repositionNow = true;
        m_RightGrid.repositionNow = true;
    }

    /// <summary>
    /// Works in two passes. The first pass walks every ActivityAllVO, skips nulls and any record
    /// whose ActivityTab is not 1, and keeps only the first record seen for each ActivityTeam.
    /// allActivity marks a team as seen before the filter runs, so a later record of the same team
    /// is never checked. Example: team 5 has closed record A, then open record B, in enumeration
    /// order. Under Daily, A is seen first and is filtered out, so team 5 shows nothing. The second
    /// pass builds entries from dicVO.
    /// </summary>
    public void SetShowType(UIActivityShowType showType)
    {
        DictionaryView<int, ActivityAllVO>.Enumerator iter = ActivityAllVO.GetEnumrator();
        DictionaryView<int, ActivityAllVO> allActivity = new DictionaryView<int, ActivityAllVO>();
        DictionaryView<int, ActivityAllVO> dicVO = new DictionaryView<int, ActivityAllVO>();

        while (iter.MoveNext())
        {
            if (iter.Current.Value == null)
                continue;
            if (iter.Current.Value.ActivityTab != 1) continue;

            if (!allActivity.ContainsKey(iter.Current.Value.ActivityTeam))
            {
                ActivityAllVO vo = iter.Current.Value;
                allActivity.Add(vo.ActivityTeam, vo);
                bool isOpen = ActivityModuleManager.IsActivityOpen(vo);
                if (showType == UIActivityShowType.All)
                {
                    dicVO.Add(vo.ActivityTeam, vo);
                }
                else if (showType == UIActivityShowType.Daily)
                {
                    if (isOpen)
                    {
                        dicVO.Add(vo.ActivityTeam, vo);
                    }
                }
                else if (showType == UIActivityShowType.Soon)
                {
                    if (isOpen == false)
                    {
                        dicVO.Add(vo.ActivityTeam, vo);
                    }
                }
            }
        }

        // Empties the grids and the entry list before the new entries are built.
        m_LeftTopGrid.Clear();
        m_LeftBottomGrid.Clear();
        m_RightGrid.Clear();
        m_baseItems.Clear();
        DictionaryView<int, ActivityAllVO>.Enumerator dicIt = dicVO.GetEnumerator();
        // The "all open" messages start visible. Each is hidden once a Single entry (left) or a
        // TimeLimit entry (right) is built.
        m_AllOpenMsgLeft.SetActive(true);
        m_AllOpenMsgRight.SetActive(true);
        int groupCnt = 0;
        while (dicIt.MoveNext())
        {
            ActivityAllVO vo = dicIt.Current.Value;
            var type = (UIActivityType)vo.ActivityType;
            var winType = (E_UIWindows_Type)vo.MeiJu;
            var groupType = (ActivityTeamType)vo.ActivityTeam;

            // These teams are dropped when their function is forbidden or, for the couple tower,
            // not yet opened.
            if (groupType == ActivityTeamType.LangHunYaoSai && Global.IsForbidFun(3130))
            {
                continue;
            }

            if (groupType == ActivityTeamType.ZhuShenShengLian && Global.IsForbidFun(371))
            {
                continue;
            }

            if (groupType == ActivityTeamType.ActivityGroupCoupleTower && !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MarriageTower, false, false))
            {
                continue;
            }

            groupCnt++;
            ActivityItemBase baseItem = null;
            // Single goes to the top-left grid, PK to the bottom-left grid and TimeLimit to the
            // right grid.
            switch (type)
            {
                case UIActivityType.Single:
                    baseItem = CreateItem(m_LeftTopGrid, vo);
                    m_AllOpenMsgLeft.SetActive(false);
                    break;
                case UIActivityType.PK:
                    baseItem = CreateItem(m_LeftBottomGrid, vo);
                    break;
                case UIActivityType.TimeLimit:
                    baseItem = CreateItem(m_RightGrid, vo);
                    m_AllOpenMsgRight.SetActive(false);
                    break;
                default:
                    break;
            }

            if (baseItem != null)
            {
                // Gives each entry and its join button a name that includes the record ID, for
                // example "ActivityTab12" and "ActivityTabBtn12" for ID 12.
                baseItem.itemGo.gameObject.name = "ActivityTab" + vo.ID;
                baseItem.itemGo.JoinBtn.name = "ActivityTabBtn" + vo.ID;
                m_baseItems.Add(baseItem);
                // Registers the red dot that matches this entry's window type, if it has one.
                ProcessActivtyHongDian(baseItem, winType);
            }
        }
        // Re-lays all grids and scrolls each view back to its start so the new contents show from
        // the top.
        m_LeftTopGrid.repositionNow = true;
        m_LeftBottomGrid.repositionNow = true;
        m_RightGrid.repositionNow = true;
        m_TopScrollView.ResetPosition();
        m_BottomScrollView.ResetPosition();
        m_RightScrollView.ResetPosition();

        // Only views that can hold open activities keep the time ticks running. Soon stops them.
        if (showType == UIActivityShowType.Daily || showType == UIActivityShowType.All)
        {
            StartCount();
        }
        else
        {
            StopCount();
        }
    }

    /// <summary>
    /// Returns the first current entry for the team, or null when the team is not in the current
    /// view.
    /// </summary>
    public ActivityItemBase GetItem(ActivityTeamType groupType)
    {
        if (m_baseItems != null && m_baseItems.Count > 0)
        {
            ActivityItemBase item = m_baseItems.Find(e => e.TeamType == groupType);

            return item;
        }
        return null;
    }

    /// <summary>
    /// Re-lays the grids only when the team has an entry in the current view.
    /// </summary>
    public void UpdateTheItem(ActivityTeamType groupType, int useTimes, int totalTime, string headStr)
    {
        if (m_baseItems != null && m_baseItems.Count > 0)
        {
            var item = m_baseItems.Find(e => e.TeamType == groupType);
            if (item != null)
            {
                Reposition();
            }
        }
    }

    /// <summary>
    /// Passes param to the team's entry so it can refresh, then re-lays the grids. Nothing happens
    /// when the team is not shown.
    /// </summary>
    public void UpdateTheItem(ActivityTeamType groupType, string param = "")
    {
        if (m_baseItems != null && m_baseItems.Count > 0)
        {
            var item = m_baseItems.Find(e => e.TeamType == groupType);
            if (item != null)
            {
                item.RefreshUI(param);
                Reposition();
            }
        }
    }

    /// <summary>
    /// Clones the ActivityItem template under the chosen grid and activates the clone. It then
    /// wraps the clone in the class that matches the team and fills it with SetData. The first
    /// matching branch returns.
    /// </summary>
    ActivityItemBase CreateItem(UIGrid parent, ActivityAllVO vo)
    {
        GameObject go = NGUITools.AddChild(parent.gameObject, m_ActivityItem);
        go.SetActive(true);
        var groupType = (ActivityTeamType)vo.ActivityTeam;

        if (groupType == ActivityTeamType.ShiLianZhiDi)
        {
            ActivityItemSLZD item = new ActivityItemSLZD(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.YongZheShiLian)
        {
            ActivityItemYZSL item = new ActivityItemYZSL(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.TanLanDongKu)
        {
            ActivityItemJBFB item = new ActivityItemJBFB(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.JingYanFuBen)
        {
            ActivityItemJYFB item = new ActivityItemJYFB(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.WuZiCaiJi)
        {
            ActivityItemWZCJ item = new ActivityItemWZCJ(go);
            item.SetData(vo);
            return item;
        }

        if (groupType == ActivityTeamType.CouoleCultivateFlower)
        {
            CultivateFlowerItem item = new CultivateFlowerItem(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.ShiJieBoss)
        {
            ActivityItemSJBoss item = new ActivityItemSJBoss(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.WanMoTa)
        {
            ActivityItemWMT item = new ActivityItemWMT(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.ZhanMengKaoHuo || groupType == ActivityTeamType.ZhanMengDaTi)
        {
            ActivityItemZMKH item = new ActivityItemZMKH(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.WangZheXiaGu)
        {
            ActivityItemBHZG item = new ActivityItemBHZG(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.TieXueLuJing)
        {
            ActivityItemTXLJ item = new ActivityItemTXLJ(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.DragonBattle)
        {
            ActivityItemDragon item = new ActivityItemDragon(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.ChiSeYaoSai)
        {
            ActivityItemCSYS item = new ActivityItemCSYS(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.LangHunYaoSai || groupType == ActivityTeamType.KaLiMa || groupType == ActivityTeamType.LostTower || groupType == ActivityTeamType.LostCity || groupType == ActivityTeamType.TeamAltar)
        {
            ActivityItemLHYS item = new ActivityItemLHYS(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.ZhanMengRiChang)
        {
            ActivityItemZMRC item = new ActivityItemZMRC(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.LingHunChuanDao)
        {
            ActivityItemLHCD item = new ActivityItemLHCD(go);
            item.SetData(vo);
            return item;
        }



        else if (groupType == ActivityTeamType.RiChangRenWu)
        {
            ActivityItemRCRW item = new ActivityItemRCRW(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.JingJiChang)
        {
            ActivityItemJJC item = new ActivityItemJJC(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.CangBaoTu)
        {
            ActivityItemCBT item = new ActivityItemCBT(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.XueSeChengBao)
        {
            ActivityItemXSCB item = new ActivityItemXSCB(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.EMoGuangChang)
        {
            ActivityItemEMGC item = new ActivityItemEMGC(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.LieMoXingDong)
        {
            ActivityItemLMXD item = new ActivityItemLMXD(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.LuoLanChengZhan)
        {
            ActivityItemLLCZ item = new ActivityItemLLCZ(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.LuoLanShengYan)
        {
            ActivityItemLLSY item = new ActivityItemLLSY(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.ZhanMengZhanChang)
        {
            ActivityItemZMZC item = new ActivityItemZMZC(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.AngelPalace)
        {
            ActivityItemTSSD item = new ActivityItemTSSD(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.ShengTianTa)
        {
            ActivityItemSTT item = new ActivityItemSTT(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.ZhuShenShengLian)
        {
            ActivityItemZSSL item = new ActivityItemZSSL(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.WeddingPartyHaoHua || groupType == ActivityTeamType.WeddingPartyNormal)
        {
            ActivityItemWeddingParty item = new ActivityItemWeddingParty(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.ActivityGroupCoupleTower)
        {
            ActivityItemXYT item = new ActivityItemXYT(go);
            item.SetData(vo);
            return item;
        }

        // Teams with no dedicated wrapper fall back to the base entry class.
        ActivityItemBase main = new ActivityItemBase(go);
        main.SetData(vo);
        return main;
    }

    /// <summary>
    /// Maps the entry's window type to a tip type and registers HongDianHandler for it. It runs
    /// once for each entry built, so each SetShowType call registers again.
    /// </summary>
    void ProcessActivtyHongDian(ActivityItemBase item, E_UIWindows_Type winType)
    {
        if (winType == E_UIWindows_Type.E_UIWindows_YongZheZhiLu)
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.XueSeChengBao, HongDianHandler);
        else if (winType == E_UIWindows_Type.E_UIWindows_EMoGuangChang)
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.DaimonSquare, HongDianHandler);

        if (winType == E_UIWindows_Type.E_UIWindow_LostCity)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.LostCity, HongDianHandler);
        }
        else if (winType == E_UIWindows_Type.E_UIWindows_DragonBattle)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.DragonBattle, HongDianHandler);
        }
        else if (winType == E_UIWindows_Type.E_UIWindows_TieXueLuJing)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.IronBlood, HongDianHandler);
        }
    }

    /// <summary>
    /// The daily red dot on the left bar simply follows the tip's active state.
    /// </summary>
    private void RiChangHuoDongHongDianHandler(int type, ActivityTipItem e)
    {
        m_HongDian1.SetActive(e.IsActive);
    }

    /// <summary>
    /// Maps the tip type back to an entry and toggles that entry's red dot. It does nothing when
    /// the entry is not in the current view or has no red-dot object.
    /// </summary>
    private void HongDianHandler(int type, ActivityTipItem e)
    {
        var item = FindActivityItemByActivityTipTypes((ActivityTipTypes)type);
        if (item != null && item.HongDian)
        {
            item.HongDian.SetActive(e.IsActive);
        }
    }

    /// <summary>
    /// Converts a tip type into a team type and returns the first entry of that team. A tip type
    /// not listed here leaves the team as None.
    /// </summary>
    private ActivityItemBase FindActivityItemByActivityTipTypes(ActivityTipTypes tipType)
    {
        if (m_baseItems == null || m_baseItems.Count <= 0)
        {
            return null;
        }

        ActivityTeamType teamType = ActivityTeamType.None;

        if (tipType == ActivityTipTypes.ShiJieBoss)
        {
            teamType = ActivityTeamType.ShiJieBoss;
        }
        else if (tipType == ActivityTipTypes.DaimonSquare)
        {
            teamType = ActivityTeamType.EMoGuangChang;
        }
        else if (tipType == ActivityTipTypes.XueSeChengBao)
        {
            teamType = ActivityTeamType.XueSeChengBao;
        }
        else if (tipType == ActivityTipTypes.LostCity)
        {
            teamType = ActivityTeamType.LostCity;
        }
        else if (tipType == ActivityTipTypes.DragonBattle)
        {
            teamType = ActivityTeamType.DragonBattle;
        }
        else if (tipType == ActivityTipTypes.IronBlood)
        {
            teamType = ActivityTeamType.TieXueLuJing;
        }

        return m_baseItems.Find(item => item.TeamType == teamType);
    }

    /// <summary>
    /// Removes the handlers for every tip type registered in OnUILoadFinish and
    /// ProcessActivtyHongDian, and for ShiJieBoss as well.
    /// </summary>
    void UnLoadHongDian()
    {
        ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.DaimonSquare, HongDianHandler);
        ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.XueSeChengBao, HongDianHandler);
        ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.ShiJieBoss, HongDianHandler, true);
        ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.RiChangHuoDong, RiChangHuoDongHongDianHandler, true);
        ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.LostCity, HongDianHandler);
        ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.DragonBattle, HongDianHandler, true);
        ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.IronBlood, HongDianHandler);
    }
}
