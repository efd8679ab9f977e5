/*
 * Builds the full-screen list of cross-server activities, with one row for each activity team
 * whose tab value is 3 and whose feature is not forbidden. Each row is a subclass of
 * ActivityItemBase, chosen by team in CreateItem, and kept in m_baseItems. Update asks every row
 * to redraw its time text about every half second. The red dot for one team is fed by an
 * ActivityTipManager callback; rows for that team register it and Close unregisters it. A
 * gathering count is asked of the server when it is not yet known, and is pushed into the
 * crystal-team row once the UI has loaded.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using System;
using System.Collections.Generic;
using RalroTia;
using UnityEngine;

public class KuaFuActivityUILogic : SelroRel
{
	protected const string n_RightGrid = "RightGrid";
	private const string ActivityItem = "ActivityItem";
	protected UIGrid m_RightGrid;
    private GameObject m_ActivityItem;
    /// <summary>
    /// Declared but not filled in this class; ShowData builds its own local dictionary.
    /// </summary>
    private Dictionary<int, ActivityAllVO> allDatas;
    private float m_TimeDelta;
    private bool m_CountTime;
    /// <summary>
    /// The rows currently shown. Timers, red-dot lookups and UpdateTheItem all search this list.
    /// </summary>
    private List<ActivityItemBase> m_baseItems = new List<ActivityItemBase>();

    public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_KuaFuActivity;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override void Open()
	{
		// Reopening while already open first runs Close, so rows and the red-dot callback are
		// released before the window is built again.
		if (this.isOpen())
		{
			this.Close();
		}
        m_bIsFullScreenUI = true;
		base.Open();
        // The prefab is loaded by path here; InitializeComponent and OnUILoadFinish then build the
        // rows once it is ready.
        base.LoadUIByPath(UIConst.UI_KUAFUACTIVITY_PATH);
        this.LoadStaticInfo();
		this.OpenForm();
        //播放界面弹出音效
        RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenTreasure", 1f, 0f, false);
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        this.GetComponent();
    }

    /// <summary>
    /// base.OnUILoadFinish is not called here.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
    }

    public override void Close()
    {
        if (m_baseItems != null)
        {
            for (int i = 0; i < m_baseItems.Count; i++)
            {
                m_baseItems[i].Close();
            }
        }
        UnLoadHongDian();
        this.Reset();
        base.Close();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (m_CountTime)
        {
            m_TimeDelta = m_TimeDelta + deltaTime;
            // Same carry-over accumulator as a once-a-second timer, with a 0.5 step. Example: 0.3
            // plus 0.3 gives 0.6, one refresh, and 0.1 left.
            if (m_TimeDelta > 0.5f)
            {
                UpdateHalfSec();
                m_TimeDelta -= 0.5f;
            }
        }
    }

    private void UpdateHalfSec()
    {
        m_baseItems.ForEach(item =>
        {
            item.UpdateTime();
        });
    }

    private void LoadStaticInfo()
    {
        // A negative curCaiJiNum means the count is unknown, so it is requested from the server. A
        // null Global.Data also triggers the request.
        if (Global.Data == null || Global.Data.curCaiJiNum < 0)
        {
            GameInstance.Game.SpriteQueryCaijiLastNum(0);
        }
    }

    private void GetComponent()
    {
        m_RightGrid = this.GetGrid(n_RightGrid);
        m_ActivityItem = GetGameObject(ActivityItem);
    }

    private void Reset()
    {
    }

    private void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0;
        if (updateImmediately)
            UpdateHalfSec();
    }

    private void RefreshStaticUI()
    {
        ShowData();

        // The crystal-team row only gets its count when a non-negative value is already known at
        // load time.
        if (Global.Data != null && Global.Data.curCaiJiNum >=0 )
        {
            UpdateTheItem(ActivityTeamType.ShuiJingHuanJing,Global.Data.curCaiJiNum.ToString());
        }
    }

    private void ShowData()
    {
        DictionaryView<int, ActivityAllVO> results = new DictionaryView<int, ActivityAllVO>();
        var enumrator = ActivityAllVO.GetEnumrator();
        while (enumrator.MoveNext())
        {
            if (enumrator.Current.Value == null)
            {
                continue;
            }
            // Only entries on tab 3 are listed, and only the first entry met for each ActivityTeam
            // is kept.
            if (enumrator.Current.Value.ActivityTab != 3)
            {
                continue;
            }
            if (results.ContainsKey(enumrator.Current.Value.ActivityTeam))
            {
                continue;
            }
            var vo = enumrator.Current.Value;

            // Each of these checks drops a team whose matching feature key is forbidden on this
            // server.
            if (vo.ActivityTeam == (int)ActivityTeamType.HunDunMoWang && Global.IsForbidFun((int)ForbiddenFuncKey.KUNDUN))
            {
                continue;
            }
            if (vo.ActivityTeam == (int)ActivityTeamType.HuangJinBuDui && Global.IsForbidFun((int)ForbiddenFuncKey.HuangJinBuDui))
            {
                continue;
            }
            if (vo.ActivityTeam == (int)ActivityTeamType.SoulHunting && Global.IsForbidFun((int)ForbiddenFuncKey.SOULHUNTING))
            {
                continue;
            }
            if (vo.ActivityTeam == (int)ActivityTeamType.ShenYuanZhengBa && Global.IsForbidFun((int)ForbiddenFuncKey.ShenYuanZhengBa))
            {
                continue;
            }
            if (vo.ActivityTeam == (int)ActivityTeamType.ShenYuanShangJin && Global.IsForbidFun((int)ForbiddenFuncKey.ShenYuanShangJin))
            {
                continue;
            }
            if (vo.ActivityTeam == (int)ActivityTeamType.HuanYingSiYuan && Global.IsForbidFun((int)ForbiddenFuncKey.HuanYingSiYuan))
            {
                continue;
            }
            
            if (vo.ActivityTeam == (int)ActivityTeamType.BaBieTa && Global.IsForbidFun((int)ForbiddenFuncKey.ZuoMaPaoTa))
            {
                continue;
            }
            if (vo.ActivityTeam == (int)ActivityTeamType.KuaFuLuoLanChengZhan && Global.IsForbidFun((int)ForbiddenFuncKey.KuaFuLuoLanChengZhan))
            {
                continue;
            }
            if ((ActivityTeamType)vo.ActivityTeam == ActivityTeamType.ElementPractice && Global.IsForbidFun((int)ForbiddenFuncKey.ElementPractice))
                continue;              
            results.Add(vo.ActivityTeam, vo);
        }
        m_RightGrid.Clear();
        DictionaryView<int, ActivityAllVO>.Enumerator vos = results.GetEnumerator();
        while (vos.MoveNext())
        {
            var vo = vos.Current.Value;
            E_UIWindows_Type winType = (E_UIWindows_Type)vo.MeiJu;
            // Teams with no case in CreateItem return null and get no row. The child GameObject
            // added for them is destroyed in CreateItem.
            ActivityItemBase item = CreateItem(m_RightGrid, vo);
            // The row and button are renamed with the entry ID so each has its own name.
            if (item != null)
            {
                item.itemGo.name = "ActivityTab" + vo.ID;
                item.itemGo.JoinBtn.name = "ActivityTabBtn" + vo.ID;
                m_baseItems.Add(item);
                ProcessActivtyHongDian(item, winType);
            }
        }
        // The grid is laid out once after all rows are added. Then the half-second timer starts
        // and fills the time texts at once.
        m_RightGrid.Reposition();

        StartCount();
    }

    /// <summary>
    /// 处理弹出托的红点
    /// </summary>
    private void ProcessActivtyHongDian(ActivityItemBase item, E_UIWindows_Type winType)
    {   
        // Only rows whose MeiJu maps to the ShenYuanZhengBa main window register the red-dot
        // callback. UnLoadHongDian removes the same handler once on Close.
        if (winType == E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_MainUI)
        {
            ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ShenYuanZhengBa, HongDianHandler);
        }
    }

    /// <summary>
    /// Shows or hides the matching row's red dot to follow the tip's active state. Nothing happens
    /// if there is no such row or the row has no dot object.
    /// </summary>
    private void HongDianHandler(int type, ActivityTipItem e)
    {
        ActivityItemBase item = FindActivityItemByActivityTipTypes((ActivityTipTypes)type);
        if(item!=null && item.HongDian)
        {
            item.HongDian.SetActive(e.IsActive);
        }
    }

    private ActivityItemBase FindActivityItemByActivityTipTypes(ActivityTipTypes tipType)
    {
        if (m_baseItems == null || m_baseItems.Count <= 0)
        {
            return null;
        }
        // Only the ShenYuanZhengBa tip type maps to a team. Any other type searches for a row
        // whose team is None.
        ActivityTeamType teamType = ActivityTeamType.None;
        if (tipType == ActivityTipTypes.ShenYuanZhengBa)
        {
            teamType = ActivityTeamType.ShenYuanZhengBa;
        }
        return m_baseItems.Find(item =>
        {
            return item.TeamType == teamType;
        });
    }

    private void UnLoadHongDian()
    {
        ActivityTipManager.UnRegActivityTipItem(ActivityTipTypes.ShenYuanZhengBa, HongDianHandler);
    }

    private ActivityItemBase CreateItem(UIGrid parent, ActivityAllVO vo)
    {
        // The child object is made before the team is known, so teams with no case destroy it
        // below.
        GameObject go = NGUITools.AddChild(parent.gameObject, m_ActivityItem);
        go.SetActive(true);
        ActivityTeamType groupType = (ActivityTeamType)vo.ActivityTeam;
        if (groupType == ActivityTeamType.TianTiSai)
        {
            ActivityItemTT item = new ActivityItemTT(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.HunDunMoWang)
        {
            ActivityItemHDMW item = new ActivityItemHDMW(go);
            item.SetData(vo);
            return item;
        }
        else if(groupType == ActivityTeamType.HuangJinBuDui)
        {
            ActivityItemHJBD item = new ActivityItemHJBD(go);
            item.SetData(vo);
            return item;
        }
        else if(groupType == ActivityTeamType.ShuiJingHuanJing)
        {
            ActivityItemSJHJ item = new ActivityItemSJHJ(go);
            item.SetData(vo);
            return item;
        }
        else if(groupType == ActivityTeamType.ShenYuanShangJinTask)
        {
            ActivityItemSYSJ item = new ActivityItemSYSJ(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.HuanYingSiYuan)
        {
            ActivityItemHYSY item = new ActivityItemHYSY(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.ShenYuanZhengBa)
        {
            ActivityItemSYZHB item = new ActivityItemSYZHB(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.BaBieTa)
        {
            ActivityItemZMPT item = new ActivityItemZMPT(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.KuaFuLuoLanChengZhan)
        {
            ActivityItemKuaFuLLCZ item = new ActivityItemKuaFuLLCZ(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.KuaFuLuoLanShengYan)
        {
            ActivityItemKuaFuLLSY item = new ActivityItemKuaFuLLSY(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.KuaFuJingJiChang)
        {
            ActivityItemKuaFuJJC item = new ActivityItemKuaFuJJC(go);
            item.SetData(vo);
            return item;
        }
        else if (groupType == ActivityTeamType.ElementPractice)
        {
            ActivityItemElementPractice item = new ActivityItemElementPractice(go);
            item.SetData(vo);
            return item;
        }
        NGUITools.Destroy(go);
        return null;
    }

    /// <summary>
    /// Passes a text parameter to the first row of the given team and asks the grid to re-lay
    /// itself out on its next update, since the row's size may change.
    /// </summary>
    public void UpdateTheItem(ActivityTeamType groupType, string param)
    {
        if (m_baseItems != null && m_baseItems.Count > 0)
        {
            ActivityItemBase result = m_baseItems.Find(e =>
            {
                return e.TeamType == groupType;
            });
            if (result != null)
            {
                result.RefreshUI(param);
                m_RightGrid.repositionNow = true;

            }
        }
    }
}

public class ActivityItemHDMW : ActivityItemBase
{
    public ActivityItemHDMW(GameObject go) : base(go)
    {
        // Links the shared row object back to this item.
        itemGo.itemBase = this;
    }

    /// <summary>
    /// While the activity is open, the button shows the localized view text, the content label is
    /// hidden, and reminTime is set to 1. timeOpen is always false and isToday is always true for
    /// this row.
    /// </summary>
    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
            ContentLb.gameObject.SetActive(false);
            this.reminTime = 1;
        }
        this.timeOpen = false;
        this.isToday = true;
    }

    /// <summary>
    /// Only time-limited rows show a next-refresh time, computed from beginTimeList with a prefix
    /// label. timeToOpen is updated through the out parameter.
    /// </summary>
    public override void UpdateTime()
    {
        if (this.CurActivityType != ActityBaseUILogic.UIActivityType.TimeLimit)
        {
            return;
        }
        if (TimeLb)
        {
            this.TimeLb.text = ActivityTipManager.GetActivityTimeStrNext(this.beginTimeList, out this.timeToOpen, "刷新:");
        }
    }

    public override void RegHongDian()
    {
    }
    public override void UnRegHongDian()
    {
    }
    /// <summary>
    /// Runs the base join handling first, then the same action as clicking the row.
    /// </summary>
    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }
}
public class ActivityItemHJBD : ActivityItemBase
{
    /// <summary>
    /// Links the shared row object back to this item.
    /// </summary>
    public ActivityItemHJBD(GameObject go) : base(go)
    {
        itemGo.itemBase = this;
    }

    /// <summary>
    /// Same state rules as the HunDunMoWang row: an open activity gets the view text and hidden
    /// content, and timeOpen is always false with isToday always true.
    /// </summary>
    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
            ContentLb.gameObject.SetActive(false);
            this.reminTime = 1;
        }
        this.timeOpen = false;
        this.isToday = true;
    }

    /// <summary>
    /// Only time-limited rows show a next-refresh time, and only when a time label exists.
    /// </summary>
    public override void UpdateTime()
    {
        if (this.CurActivityType != ActityBaseUILogic.UIActivityType.TimeLimit)
        {
            return;
        }
        if (TimeLb)
        {
            this.TimeLb.text = ActivityTipManager.GetActivityTimeStrNext(this.beginTimeList, out this.timeToOpen, "刷新:");
        }
    }

    public override void RegHongDian()
    {
    }
    public override void UnRegHongDian()
    {
    }
    /// <summary>
    /// Runs the base join handling first, then the same action as clicking the row.
    /// </summary>
    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }
}
