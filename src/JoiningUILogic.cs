/*
 * Runs the full-screen joining window: it loads its UI, binds the close button and three tab
 * toggles, and on Refresh rebuilds one JoinItem row per entry in JoiningDataManager.JoinData,
 * hiding rows that don't match the selected tab. Update turns frame time into one-second ticks
 * that drive each row's timer. Every REFRESH_INTERVAL ticks it requests the reward task panel data
 * again, but only when reward entries exist. JoiningDataManager calls Refresh whenever its data
 * changes while this window is open.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using System.Collections.Generic;
using AldaRix.Common;
using Server.Data;
using Server;

public class JoiningUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the bounty tasks' panel data reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmd.CMD_XUANSHANG_INFO_REQUEST, e => SetRewardTaskMainData(DataHelperEx.BytesToObject<RewardTaskMainData>(e.bytesData, 0, e.bytesData.Length)));
    }


    public enum JoinTabType
    {        
        All = 0,
        Task = 1,
        HuoDong = 2
    }

    private const string n_CloseBtn = "CloseBtn";
    private const string n_AllBtn = "AllBtn";
    private const string n_TaskBtn = "TaskBtn";
    private const string n_HuoDongBtn = "HuoDongBtn";
    private const string n_JoinItem = "JoinItem";
    private const string n_HaoYouListPanel = "HaoYouListPanel";
    private const string n_HaoYouGrid = "HaoYouGrid";

    private TMButton m_CloseBtn;
    private UIToggle m_AllBtn;
    private UIToggle m_TaskBtn;
    private UIToggle m_HuoDongBtn;
    private GameObject m_JoinItem;
    private UIScrollView m_HaoYouListPanel;
    private UIGrid m_HaoYouGrid;

    /// <summary>
    /// Counted in one-second ticks, so 10 means a request about every 10 seconds.
    /// </summary>
    public const int REFRESH_INTERVAL = 10;

    /// <summary>
    /// Starts at All, the enum's zero value, until a toggle sets it.
    /// </summary>
    private JoinTabType mTabType;
    private RewardTaskMainData mRewardTaskData;

    private float mTimeDelta = 0;
    private int mRefreshTime = 0;

    private List<JoinItem> mJoinItems = new List<JoinItem>();
    private ListView<JoinItemData> mJoinItemDatas = new ListView<JoinItemData>();


    /// <summary>
    /// Write-only; each set rebuilds the list at once, even if the tab did not change.
    /// </summary>
    private JoinTabType TabType
    {
        set
        {
            mTabType = value;
            Refresh();
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Joining;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// 打开界面逻辑
    /// </summary>
    public override void Open()
    {
        // A second Open closes the window first and then loads it again.
        if (this.isOpen())
            this.Close();

        base.Open();

        this.LoadUIByPath(UIConst.UI_JOINING_PATH);
        this.OpenForm();
    }

    /// <summary>
    /// 关闭界面逻辑
    /// </summary>
    public override void Close()
    {
        if (aTmUIPanel != null)
            aTmUIPanel.StopAllCoroutines();

        base.Close();
    }

    /// <summary>
    /// On load failure the window closes; on success the controls are looked up by name and the
    /// reward task panel info is requested from the server.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_CloseBtn = this.GetTMButton(n_CloseBtn);
        m_AllBtn = this.GetToggle(n_AllBtn);
        m_TaskBtn = this.GetToggle(n_TaskBtn);
        m_HuoDongBtn = this.GetToggle(n_HuoDongBtn);
        m_JoinItem = this.GetGameObject(n_JoinItem);
        m_HaoYouListPanel = this.GetUIScrollView(n_HaoYouListPanel);
        m_HaoYouGrid = GetGrid(n_HaoYouGrid);

        AldaRix.GameEngine.Network.GameInstance.Game.XuanShangTaskPanelInfo();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_CloseBtn.MouseLeftButtonUp = new ButtonUpEventHandler(OnCloseBtnClick);
        m_AllBtn.onChange.Add(new EventDelegate(OnToggleChange1));
        m_TaskBtn.onChange.Add(new EventDelegate(OnToggleChange2));
        m_HuoDongBtn.onChange.Add(new EventDelegate(OnToggleChange3));
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        mTimeDelta += deltaTime;
        // Subtracting 1 instead of zeroing keeps the leftover: 0.7 then 0.5 seconds sum to 1.2,
        // fire one tick and carry 0.2; a long frame still gives at most one tick per Update.
        if (mTimeDelta > 1f)
        {
            mTimeDelta -= 1f;
            OneSecHandler();
        }
    }

    private void OneSecHandler()
    {
        mRefreshTime++;
        // Example: ticks 1 to 9 only update the rows; tick 10 resets the counter and may send the
        // request.
        if (mRefreshTime >= REFRESH_INTERVAL)
        {
            mRefreshTime = 0;
            //悬赏任务每隔REFRESH_INTERVAL秒刷新一次
            if (JoiningDataManager.JoinData.ContainsKey((int)JoinItemType.RewardTask))
            {
                if (JoiningDataManager.JoinData[(int)JoinItemType.RewardTask].Count > 0)
                {
                    AldaRix.GameEngine.Network.GameInstance.Game.XuanShangTaskPanelInfo();
                }                
            }
        }

        for (int i = 0; i < mJoinItems.Count; ++i)
        {
            mJoinItems[i].UpdateOneSec();
        }
    }

    public void Refresh()
    {
        // The rows are fully rebuilt: old grid children are destroyed and one row is created from
        // the JoinItem template for every entry.
        mJoinItems.Clear();
        mJoinItemDatas.Clear();

        NGUITools.DestroyGridChild(m_HaoYouGrid);
        DictionaryView<int, ListView<JoinItemData>>.Enumerator enumerator = JoiningDataManager.JoinData.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, ListView<JoinItemData>> item = enumerator.Current;
            if (item.Value != null)
            {
                for (int i = 0; i < item.Value.Count; ++i)
                {
                    mJoinItemDatas.Add(item.Value[i]);
                }
            }
        }

        for (int i = 0; i < mJoinItemDatas.Count; ++i)
        {
            // Rows are created for every entry, hidden or not, so mJoinItems[i] always matches
            // mJoinItemDatas[i].
            GameObject child = NGUITools.AddChild(m_HaoYouGrid.gameObject, m_JoinItem);
            mJoinItems.Add(child.GetComponent<JoinItem>());
            // All shows every row; HuoDong shows BingHuo, DuoRenFuBen, TieXueLuJing and
            // DragonBattle; Task shows only RewardTask, so FightTeamArena and HuanYingSiYuan rows
            // appear only under All.
            bool show = (mTabType == JoinTabType.All) ||
                (mTabType == JoinTabType.HuoDong && (
                mJoinItemDatas[i].type == JoinItemType.BingHuo
                || mJoinItemDatas[i].type == JoinItemType.DuoRenFuBen
                || mJoinItemDatas[i].type == JoinItemType.TieXueLuJing
                || mJoinItemDatas[i].type == JoinItemType.DragonBattle)) ||
                (mTabType == JoinTabType.Task && (mJoinItemDatas[i].type == JoinItemType.RewardTask));
            child.gameObject.SetActive(show);
            // SetData runs even for hidden rows, so they are filled and still get UpdateOneSec
            // ticks.
            mJoinItems[i].SetData(mJoinItemDatas[i]);
        }

        // Lays out the grid again and moves the scroll view back to its start after the rebuild.
        m_HaoYouGrid.Reposition();
        m_HaoYouListPanel.ResetPosition();
    }

    public void CheckIsShowJoinBtn()
    {

    }
    
    public void SetRewardTaskMainData(RewardTaskMainData data)
    {
    }

    private void OnCloseBtnClick(GameObject go)
    {
        this.Close();
    }

    /// <summary>
    /// The active sprite follows the toggle both on and off; turning a toggle off leaves TabType
    /// unchanged.
    /// </summary>
    private void OnToggleChange1()
    {
        if (m_AllBtn.value)
        {
            TabType = JoinTabType.All;
        }
        m_AllBtn.activeSprite.gameObject.SetActive(m_AllBtn.value);
    }

    private void OnToggleChange2()
    {
        if (m_TaskBtn.value)
        {
            TabType = JoinTabType.Task;
        }
        m_TaskBtn.activeSprite.gameObject.SetActive(m_TaskBtn.value);
    }

    private void OnToggleChange3()
    {
        if (m_HuoDongBtn.value)
        {
            TabType = JoinTabType.HuoDong;
        }
        m_HuoDongBtn.activeSprite.gameObject.SetActive(m_HuoDongBtn.value);
    }
}
