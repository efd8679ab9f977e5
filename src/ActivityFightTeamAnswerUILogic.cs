/*
 * Runs the alliance quiz activity window. When the layout finishes loading, it takes the first
 * ActivityAllVO for the ZhanMengDaTi team type, shows that entry's base info and description rows,
 * and starts a label that refreshes about once per second. RefreshUI parses the entry's OpenTime
 * into beginTimeList, and UpdateOneSec hands that list to ActivityTipManager.GetActivityTimeStr on
 * each tick. RefreshUI must therefore run before StartCount, or the first tick formats the empty
 * initial list. The enter button is refused on cross-server maps and otherwise calls
 * FightTeamFireAndAnswer.RequestToKaoHuo.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using System.Security;
using UnityEngine;

/// <summary>
/// 战盟答题界面逻辑。
/// </summary>
public class ActivityFightTeamAnswerUILogic : ActivityShowUIBaseLogic
{
    #region content refs
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";

    // 活动目标倒计时
    protected UILabel m_ActivityLeftTimeLb;
    #endregion

    /// <summary>
    /// Only index 0 is ever read. Close sets this to null, and OnUILoadFinish fetches it again.
    /// </summary>
    private ListView<ActivityAllVO> m_VoDatas;

	#region text tips
	#endregion

	#region timely update
    /// <summary>
    /// Holds the frame time gathered since the last label refresh. StartCount resets it to zero.
    /// </summary>
    protected float m_TimeDelta = 0;
    protected bool m_CountTime = false;
    /// <summary>
    /// Filled with the out values of GetActivityTimeStr on each tick.
    /// </summary>
    protected bool isTimeToBegin;
    private bool crossDay;
    /// <summary>
    /// Starts empty and is replaced wholesale by RefreshUI.
    /// </summary>
    private List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();
	#endregion

    #region Overrides

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ActivityAnswer;
    }
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        base.Open();
    }

    public override void Close()
    {
        m_VoDatas = null;
        base.Close(); // 基类关闭前记得先将自身数据释放，基类的关闭只是关闭了相关面板。
    }

    /// <summary>
    /// 需要读表一次过加载并初始化的东西，写这里。
    /// </summary>
    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_FIGHTTEAMANSWER_PATH;
    }
    /// <summary>
    /// 界面优化方法，实现在这里定义如何从GameObject中找到每个控件。
    /// 界面打开之前，提示过来的东西可以在这写，不过记得要用get过来，此时还无法访问prefab。
    /// 顺序：
    /// 先UI窗口打开，执行OnInitWindowHandler()进行初步数据初始化。
    /// 再进行资源异步加载，然后OnUpdate()，OnUpdate()完毕后再这里实现UI内容拆分。
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

		AldaRix.GameEngine.Logic.ActivityTipManager.SetActivityTipItemActive(AldaRix.GameFramework.Logic.ActivityTipTypes.BangHuiDaTi, false);

		m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);
    }
    /// <summary>
    /// XML组件加载完之后回调，只执行一次？因为event已经add了，所以yes。
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);

		m_VoDatas = GetVoData(AldaRix.GameEngine.Logic.ActivityTeamType.ZhanMengDaTi);
        // Width 600 is passed to the base class before the base info and rows are set.
        SetDescWidth(600);
		ActivityAllVO vo = null;
		// If the list is missing or empty, vo stays null and SetBaseInfo is skipped. RefreshUI
		// then logs an error and returns.
		if (m_VoDatas != null && m_VoDatas.Count > 0)
		{
			vo = m_VoDatas[0];
		}
		if (vo != null)
		{
			SetBaseInfo(vo, true);
		}

		// This order matters: RefreshUI fills beginTimeList before StartCount's immediate
		// UpdateOneSec reads it.
		RefreshUI();
		StartCount();
    }

    /// <summary>
    /// 活动界面按钮点击
    /// </summary>
    /// <param name="go"></param>
    protected override void OnBtnEnterClick(GameObject go)
    {
		// On a cross-server map the player only gets a hint, and no request is sent.
		if (AldaRix.GameEngine.Logic.Global.isKuaFuMap())
		{
			AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
			return;
		}
        FightTeamFireAndAnswer.RequestToKaoHuo();
    }

    /// <summary>
    /// 活动界面关闭按钮点击
    /// </summary>
    /// <param name="go"></param>
    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);

        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ActivityAnswer, false);
    }
	#endregion

#region Private Methods

	/// <summary>
	/// 开始计时
	/// </summary>
	/// <param name="updateImmediately"></param>
	protected void StartCount(bool updateImmediately = true)
	{
		this.m_CountTime = true;
		this.m_TimeDelta = 0.0f;
		if (updateImmediately)
		{
			this.UpdateOneSec();
		}
	}
	/// <summary>
	/// 更新跌价时间1
	/// </summary>
	private void UpdateOneSec()
	{
		// Unity's bool conversion is false for a null or destroyed label, so a tick with no label
		// does nothing.
		if (m_ActivityLeftTimeLb)
		{
			m_ActivityLeftTimeLb.text = AldaRix.GameEngine.Logic.ActivityTipManager.GetActivityTimeStr(this.beginTimeList, 0, out this.isTimeToBegin, out this.crossDay);
		}
	}

	/// <summary>
	/// 显示定时setup，每帧执行
	/// </summary>
	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		if (this.m_CountTime)
		{
			this.m_TimeDelta += deltaTime;
			// The check is strictly greater than one second, and one second is subtracted so the
			// remainder carries over. For example, 1.02 s fires and leaves 0.02 s. A 2.5 s frame
			// fires once, leaves 1.5 s, and fires again on the next frame.
			if (this.m_TimeDelta > 1.0f)
			{
				this.UpdateOneSec();
				this.m_TimeDelta -= 1.0f;
			}
		}
	}

	public void RefreshUI()
	{
        if (m_VoDatas == null || m_VoDatas.Count <= 0)
        {
            // With no config entry, the rows, beginTimeList and the button are all left untouched.
            UnityEngine.Debug.LogError("ActivityAllVO中不存在战盟答题活动的配置");
            return;
        }

        ActivityAllVO vo = m_VoDatas[0];
        Dictionary<int, string> descDict = new Dictionary<int, string>();
        // Rows are keyed 1 to 3 and handed to SetInfoData together.
        descDict.Add(1, string.Format(Localization.Get("STR_CANYUDENGJI5226"), Localization.Get("STR_BUXIAN2286")));

        beginTimeList = UIHelper.ParserTimeListString(vo.OpenTime);
        descDict.Add(2, string.Format(Localization.Get("STR_KAIQISHIJIAN5227"), vo.HuoDongTime));
        // BattleTime is divided by 60 before formatting; for example, 1800 shows as 30.
        descDict.Add(3, string.Format(Localization.Get("STR_HUODONGSHICHANGFENZHONG5228"), vo.BattleTime / 60));
        SetInfoData(descDict);
        m_BtnEnter.Text = Localization.Get("STR_CANJIAHUODONG70");
        m_BtnEnter.isEnabled = true;
	}

#endregion
}
