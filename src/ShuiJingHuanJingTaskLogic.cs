/*
 * Drives an in-dungeon crystal gathering panel. Open picks the activity row for the player's
 * level. InitializeComponent binds the labels and asks the server for the gather count when
 * Global.Data has no usable value. OnUILoadFinish paints the double-gather marker and the count.
 * Update re-checks the activity stage once a second and toggles the marker on the panel and on
 * every ThirdGrid row. HandleXingChenInfo receives count updates, and the leave button runs an NPC
 * script and closes the window.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Data;
using AldaRix.UIEngine;

/// <summary>
/// Class ShuiJingHuanJingTaskLogic.
/// </summary>
public class ShuiJingHuanJingTaskLogic : SelroRel
{

    #region 常量定义

    const string caijiNum = "caijiNum";

    const string Btn_Leave = "Btn_Leave";

    const string levelTime = "levelTime";

    const string DoubleSprite = "DoubleSprite";

    const string ThirdGrid = "ThirdGrid";

    const string InfoPanel = "InfoPanel";
    #endregion
    #region 组件变量
    UILabel m_caijiNum;

    TMButton m_Btn_Leave;

    /// <summary>
    /// 闯关地图倒计时
    /// </summary>
    UILabel m_levelTime;

    GameObject m_DoubleSprite;

    UIGrid m_ThirdGrid;

    public GameObject m_InfoPanel;
    #endregion

    #region 逻辑变量
    /// <summary>
    /// Reads and writes the countdown label directly, so it works only after GetComponent has bound
    /// m_levelTime.
    /// </summary>
    public string FubenEndTime
    {
        get { return m_levelTime.text; }
        set { m_levelTime.text = value; }
    }
    /// <summary>
    /// 副本总水晶数量
    /// </summary>
    private int totalCaiJiNum;
    /// <summary>
    /// 玩家当前采集到的水晶数量
    /// </summary>
    private int curCaiJiNum;
    /// <summary>
    /// 开始时间
    /// </summary>
    public long StartTicks;
    /// <summary>
    /// 结束时间
    /// </summary>
    public long EndTicks;
    /// <summary>
    /// bool值标记是否翻倍采集
    /// </summary>
    private bool isDoubleCaiJi;
    /// <summary>
    /// 时间埋点
    /// </summary>
    private float m_TimeDelta = 0;
    /// <summary>
    /// 是否正处于翻倍采集时间段
    /// </summary>
    private bool isInDoubleAward = false;
    /// <summary>
    /// Chosen by LoadStaticInfo; its open-time list and ready time feed the once-a-second stage
    /// check in Update.
    /// </summary>
    private ActivityAllVO curActivityVo;
    List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();

    private int PrepareTime;
    #endregion

    #region 构造函数
    /// <summary>
    /// 反射要求必要的构造函数
    /// </summary>
    public ShuiJingHuanJingTaskLogic()
    { }
    #endregion

    #region 外部接口
    /// <summary>
    /// 返回窗口类型
    /// </summary>
    /// <returns>窗口类型</returns>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_XinChenTask;
    }

    /// <summary>
    /// 返回窗口层次。
    /// </summary>
    /// <returns>窗口层次</returns>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }
    /// <summary>
    /// 打开窗口
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_ACTIVITY_XINGCHENTASK_PATH);
        LoadStaticInfo();
        OpenForm();
    }
    /// <summary>
    /// 初始化组件
    /// </summary>
    /// <param name="bSuccess">是否成功</param>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();

        RequesXingChenTaskInfo();

    }
    /// <summary>
    /// 窗口UI加载完成后处理。
    /// </summary>
    /// <param name="bSuccess">加载成功</param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
    }
    /// <summary>
    /// 关闭窗口
    /// </summary>
    public override void Close()
    {
        Reset();
        base.Close();
    }
    #endregion

    #region 窗口逻辑

    private void RequesXingChenTaskInfo()
    {
        // A negative cached count means nothing has been received yet, so the query is sent only
        // then. A count of zero or more is shown at once by RefreshStaticUI.
        if ((Global.Data == null || Global.Data.curCaiJiNum < 0))
        {
            GameInstance.Game.SpriteQueryCaijiLastNum(0);
        }

    }
    /// <summary>
    /// 获取组件
    /// </summary>
    private void GetComponent()
    {
        m_InfoPanel = GetGameObject(InfoPanel);
        m_caijiNum = GetLabel(caijiNum);
        m_Btn_Leave = GetTMButton(Btn_Leave);
        m_levelTime = GetLabel(levelTime);
        m_DoubleSprite = GetGameObject(DoubleSprite);
        m_ThirdGrid = GetGrid(ThirdGrid);
        // Leaving runs the same NPC script call as OnLevalFubenClick before closing.
        m_Btn_Leave.MouseLeftButtonUp = (GameObject s) => {
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            Close();
        };
    }
    private void LoadStaticInfo()
    {
        totalCaiJiNum = ConfigSystemParam.GetSystemParamIntNumByName("CrystalNum");
        ListView<ActivityAllVO> infolist = ActivityShowUIBaseLogic.GetVoData(ActivityTeamType.ShuiJingHuanJing);
        if (infolist != null && infolist.Count > 0)
        {
            // The last row whose MinLevel..MaxLevel range contains the role level wins. For
            // example, rows 1-50 and 40-100 with level 45 both match, and the second is kept. With
            // no match the first row is used.
            var enumer = infolist.GetEnumerator();
            while (enumer.MoveNext())
            {
                int limite = enumer.Current.MinLevel;
                int maxLevel = enumer.Current.MaxLevel;
                int level = Global.Data.roleData.Level;
                if (level >= limite && level <= maxLevel)
                {
                    curActivityVo = enumer.Current;
                }
            }
            if (curActivityVo == null)
                curActivityVo = infolist[0];
        }
        // With no activity rows, PrepareTime stays 0 and beginTimeList stays empty.
        if (curActivityVo == null)
            return;
        PrepareTime = curActivityVo.ReadyTime;
        beginTimeList = UIHelper.ParserTimeListString(curActivityVo.OpenTime);
    }
    /// <summary>
    /// 时间处理
    /// </summary>
    private void TickProc()
    {
        // Ticks are milliseconds, and the gap divided by 1000 gives whole seconds. For example,
        // 4,000,000 ms left is 4000 s, which is at least 3600, so the format with hours is used.
        long ticks = Global.GetCorrectLocalTime();

        if (ticks < EndTicks)
        {
            long second = (EndTicks - ticks) / 1000;
            string timeStr;
            if (second < 3600)
            {
                timeStr = UIHelper.FormatSecsMS(second, "00:00");
            }
            else
            {
                timeStr = UIHelper.FormatSecs2(second, "01:00:00");
            }
            FubenEndTime = timeStr;
        }
        else if (EndTicks > StartTicks)
        {
            // Reached only after the end time has passed and a real window was set with EndTicks
            // above StartTicks. Two zero ticks never trigger leaving.
            FubenEndTime = "00:00";
            OnLevalFubenClick(null);
        }
    }

    private void OnLevalFubenClick(GameObject obj)
    {
        GameInstance.Game.SpriteRunNPCScript(1000000, 10);
        Close();
    }
    private void Reset()
    {

    }
    #endregion
    #region 更新UI


    /// <summary>
    /// 刷新数据
    /// </summary>
    private void RefreshStaticUI()
    {
        RefreshDouble();
        if (Global.Data != null && Global.Data.curCaiJiNum >= 0)
        {
            HandleXingChenInfo(Global.Data.curCaiJiNum);
        }
    }
    private void RefreshDouble()
    {
        // The panel marker and child index 1 of each grid row follow the same flag, so every row
        // needs a second child.
        m_DoubleSprite.SetActive(isDoubleCaiJi);
        List<Transform> childs = m_ThirdGrid.GetChildList();
        if (childs != null && childs.Count > 0)
        {
            for (int i = 0; i < childs.Count; i++)
            {
                childs[i].GetChild(1).gameObject.SetActive(isDoubleCaiJi);
            }
        }

    }
    /// <summary>
    /// 根据当前读表获取是否处于翻倍时间段
    /// </summary>
    /// <returns></returns>
    private bool IsDoubleOpen(List<KeyValuePair<int, int>> beginTimeList, int PrepareTime, out bool isTimeToBegin, out int val, out bool crossDay)
    {
        // The returned value stays false. Callers use the out value isTimeToBegin filled by
        // GetActivityStage, which Update stores as isDoubleCaiJi.
        bool result = false;
        Enum_Activity_Stage stage = Enum_Activity_Stage.None;
        crossDay = ActivityTipManager.GetActivityStage(beginTimeList, PrepareTime, out stage, out val, out isTimeToBegin);
        return result;
    }
    #endregion

    #region pulbic API
    /// <summary>
    /// 刷新
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        m_TimeDelta += deltaTime;
        // Subtracting 1 instead of zeroing carries the leftover over. For example, 0.6 + 0.6 = 1.2
        // runs the check and leaves 0.2.
        if (m_TimeDelta > 1f)
        {
            int stageVal = 0;
            bool crossDay = false;
            IsDoubleOpen(beginTimeList, PrepareTime, out isDoubleCaiJi, out stageVal, out crossDay);
            m_TimeDelta -= 1f;
            RefreshDouble();
        }
    }
    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="num">数量</param>
    public void HandleXingChenInfo(int num)
    {
        curCaiJiNum = num;
        // The label shows the total minus the number passed in, clamped at zero. With a total of
        // 30, num 12 reads 18/30 and num 40 reads 0/30.
        int currentCaiJiNum = totalCaiJiNum - curCaiJiNum;
        m_caijiNum.text = string.Format("{0}/{1}", currentCaiJiNum >= 0 ? currentCaiJiNum : 0, totalCaiJiNum);
    }
    #endregion
}
