/*
 * Runs the alliance battlefield activity window. Open requests page info from
 * FightTeamFightManager. The public SetData takes the resulting KingOfBattlePageInfo, stores it in
 * m_Info, chooses a display state, toggles the info, time and hint objects and the enter button,
 * fills the description rows, and restarts the one-second countdown. UpdateOneSec and
 * OnBtnEnterClick switch on the raw m_Info.states rather than on the state SetData adjusts, and
 * both do nothing while m_Info is null. SetData reads m_CurVO, which InitData sets during
 * OnUILoadFinish. A second, independent cooldown timer driven from Update serves the QQ group push
 * button, and RefreshQQPushInfo feeds it.
 */
using AldaRix.Common;
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using Server.Data;
using AldaRix.UIEngine;
using System.Security;

/// <summary>
/// 战盟战场主界面
/// </summary>
public class ActivityFightTeamFightUILogic : ActivityShowUIBaseLogic, ShareManager.IQQGroupPushable
{
	#region content refs
	/// <summary>
	/// These names identify child controls in the loaded prefab. Most are looked up under
	/// m_ActivityPanel.
	/// </summary>
	protected const string n_BtnCloseHelp = "BtnCloseHelp";
	protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
	protected const string n_InfoLb1 = "InfoLb1";
	protected const string n_InfoLb2 = "InfoLb2";
	protected const string n_InfoLb3 = "InfoLb3";
	protected const string n_InfoLb4 = "InfoLb4";
	protected const string n_FightInfoObj = "FightInfoObj";
	protected const string n_TimeObj = "TimeObj";
	protected const string n_HintObj = "HintObj";
	protected const string n_BtnQQPush = "BtnQQPush";
	protected const string n_CoolDownLb = "CoolDownLb";
	protected const string n_RemindTimesLb = "RemindTimesLb";
	protected const string n_CoolDownObj = "CoolDownObj";

	protected TMButton m_BtnCloseHelp;
	// 活动目标倒计时
	protected UILabel m_ActivityLeftTimeLb;
	protected UILabel m_InfoLb1;
	protected UILabel m_InfoLb2;
	protected UILabel m_InfoLb3;
	protected UILabel m_InfoLb4;

	protected GameObject m_FightInfoObj;
	protected GameObject m_TimeObj;
	protected GameObject m_HintObj;

	#endregion

	#region text tips
	protected StringBuilder m_StringBuilder = new StringBuilder();
	#endregion

	#region timely update
	/// <summary>
	/// 倒计时
	/// </summary>
	private float m_TimeDelta = 0;
	/// <summary>
	/// StartCount sets this and Close clears it. Update ticks the countdown only while it is true.
	/// </summary>
	private bool m_CountTime = false;
	#endregion

	protected ListView<ActivityAllVO> m_VODatas;
	/// <summary>
	/// Holds the first config entry, and stays null if no entry exists. OnBtnEnterClick skips its
	/// level check while this is null.
	/// </summary>
	protected ActivityAllVO m_CurVO;

	/// <summary>
	/// Holds the last value passed to SetData. It is null until then, and null again if SetData
	/// receives null.
	/// </summary>
	private KingOfBattlePageInfo m_Info;

	#region Overrides

	public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
	{
		return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ActivityFightTeamFightUI;
	}
	public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
	{
		return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}

    public override void Open()
    {
        base.Open();
        // Only the request is sent here. The page is built when SetData receives the info.
        FightTeamFightManager.RequestKingOfBattlePageInfo();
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
		AldaRix.GameEngine.Logic.ActivityTipManager.SetActivityTipItemActive(AldaRix.GameFramework.Logic.ActivityTipTypes.KingOfBattleCombat, false);

		m_BtnCloseHelp = GetTMButton(n_BtnCloseHelp);
		m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);
		m_InfoLb1 = GetLabel(n_InfoLb1, m_ActivityPanel);
		m_InfoLb2 = GetLabel(n_InfoLb2, m_ActivityPanel);
		m_InfoLb3 = GetLabel(n_InfoLb3, m_ActivityPanel);
		m_InfoLb4 = GetLabel(n_InfoLb4, m_ActivityPanel);

		m_FightInfoObj = GetGameObject(n_FightInfoObj, m_ActivityPanel);
		m_TimeObj = GetGameObject(n_TimeObj, m_ActivityPanel);
		m_HintObj = GetGameObject(n_HintObj, m_ActivityPanel);

		m_BtnCloseHelp.MouseLeftButtonUp = delegate(GameObject e)
		{
			m_HelpPanel.gameObject.SetActive(false);
		};

		InitQQPushComponent();
    }
    /// <summary>
    /// XML组件加载完之后回调，只执行一次？因为event已经add了，所以yes。
    /// </summary>
	protected override void OnUILoadFinish(bool bSuccess)
	{
		base.OnUILoadFinish(bSuccess);

		// Loads the config entry and shows the hint button. It returns early, leaving m_CurVO
		// null, when no entry exists.
		InitData();
	}

    private void StartCount(bool updateImmediately = true)
    {
        this.m_CountTime = true;
        this.m_TimeDelta = 0.0f;
        if (updateImmediately)
        {
            this.UpdateOneSec();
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
			// This uses the same carry-over scheme as the quiz window: for example, 1.3 s fires
			// and leaves 0.3 s.
			if (this.m_TimeDelta > 1.0f)
			{
				this.UpdateOneSec();
				this.m_TimeDelta -= 1.0f;
			}
		}

		// The QQ push cooldown ticks on every frame, whether or not the main countdown is running.
		UpdateQQPush(deltaTime);
	}

    public override void Close()
    {
        // Stopping the countdown here means Update makes no further label refreshes after the
        // window closes.
        m_CountTime = false;
        m_TimeDelta = 0f;
        base.Close(); // 基类关闭前记得先将自身数据释放，基类的关闭只是关闭了相关面板。
    }

    private void UpdateOneSec()
    {
        if (m_Info == null)
            return;

        // Works from the raw server state. None leaves the label unchanged. SignTime always shows
        // the sign-up countdown, while the later states update the label only when the team is
        // signed up.
        KingOfBattleGameStates states = (KingOfBattleGameStates)m_Info.states;
        switch (states)
        {
            case KingOfBattleGameStates.None:
                break;
            case KingOfBattleGameStates.SignTime:
                {
                    // overTime is formatted by UIHelper.FormatSecs.
                    m_ActivityLeftTimeLb.text = string.Format(Localization.Get("STR_BAOMINGSHENGYU5229"), UIHelper.FormatSecs(m_Info.overTime));
                }
                break;
            case KingOfBattleGameStates.MatchTime:
                {
                    if (m_Info.FightTeamIsSignUp)
                        m_ActivityLeftTimeLb.text = string.Format(Localization.Get("STR_PIPEISHENGYU5230"), UIHelper.FormatSecs(m_Info.overTime));
                }
                break;
            case KingOfBattleGameStates.FightingTime:
                {
                    if (m_Info.FightTeamIsSignUp)
                        m_ActivityLeftTimeLb.text = string.Format(Localization.Get("STR_KAIQISHENGYU5231"), UIHelper.FormatSecs(m_Info.overTime));
                }
                break;
            case KingOfBattleGameStates.FightOverTime:
                {
                    if (m_Info.FightTeamIsSignUp)
                        m_ActivityLeftTimeLb.text = string.Format(Localization.Get("STR_JIESHUSHENGYU5232"), UIHelper.FormatSecs(m_Info.overTime));
                }
                break;
        }
    }

    /// <summary>
    /// 活动界面按钮点击
    /// </summary>
    /// <param name="go"></param>
    protected override void OnBtnEnterClick(GameObject go)
    {
		if (AldaRix.GameEngine.Logic.Global.isKuaFuMap())
		{
			AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
			return;
		}

		// The level gate applies only when a config entry was loaded.
		if (m_CurVO != null && AldaRix.GameEngine.Logic.Global.Data.roleData.Level < m_CurVO.MinLevel)
		{
			AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_XUYAODADAOJINRU5233"));
			return;
		}

		if (m_Info == null)
			return;

		// Checks run in this order: map, level, page info present, then the state-specific rules
		// below.
		KingOfBattleGameStates states = (KingOfBattleGameStates)m_Info.states;
		switch (states)
		{
			case KingOfBattleGameStates.None:
				break;
			case KingOfBattleGameStates.SignTime:
				{
					// Sign-up is only attempted when the team has not already signed up. Otherwise
					// the player gets a hint.
					if (!m_Info.FightTeamIsSignUp)
					{
						// A role whose Faction is 0 or below gets a hint and no dialog.
						if (AldaRix.GameEngine.Logic.Global.Data.roleData.Faction <= 0)
						{
							AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_QINGXIANJIARUZHANMENG5234"));
							return;
						}

						// Only a role whose BHZhiWu equals 1 may continue to the sign-up dialog.
						if (AldaRix.GameEngine.Logic.Global.Data.roleData.BHZhiWu != 1)
						{
							AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHIYOUMENGZHUCAIKE5235"));
							return;
						}
						// The cost is looked up from the role's ZhanMengLevel.
						int cost = FightTeamFightManager.GetSignUpCostJiJin(AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanMengLevel);
							
							ISymbolParamParser parser = null;
							string costJinBiTip = string.Empty;
							// If no Currency parser is registered, costJinBiTip stays empty and
							// the message is formatted without the symbol.
							if(SymbolPaserManager.Inst.TryGetSymbolParser(SymbolFlag.Currency,out parser))
							{
								costJinBiTip = parser.Encode(125, 1);
							}
						// The join request is sent only from the dialog's confirm callback.
						TMUITool.MessageBox(string.Format(Localization.Get("STR_SHIFOUHUAFEIBAOMING5236"), costJinBiTip, cost), delegate(GameObject e)
						{
							FightTeamFightManager.RequestJoinKingOfBattle();
						});
					}
					else
					{
						AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YIBAOMINGQINGNAIXIN5237"));
					}
				}
				break;
			case KingOfBattleGameStates.MatchTime:
				{
					if (m_Info.FightTeamIsSignUp)
						AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_PIPEIZHONGQINGNAIXIN5238"));
				}
				break;
			case KingOfBattleGameStates.FightingTime:
				{
					// FightingTime and FightOverTime both send the enter request, but only for a
					// signed-up team.
					if (m_Info.FightTeamIsSignUp)
						FightTeamFightManager.RequestEnterKingOfBattle();
				}
				break;
			case KingOfBattleGameStates.FightOverTime:
				{
					if (m_Info.FightTeamIsSignUp)
						FightTeamFightManager.RequestEnterKingOfBattle();
				}
				break;
		}

    }

    /// <summary>
    /// 活动界面关闭按钮点击
    /// </summary>
    /// <param name="go"></param>
    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);

        Close();
    }

    /// <summary>
    /// 需要读表一次过加载并初始化的东西，写这里。
    /// </summary>
    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_FIGHTTEAMFIGHT_PATH;
    }

    private void InitData()
    {
        m_VODatas = GetVoData(AldaRix.GameEngine.Logic.ActivityTeamType.ZhanMengZhanChang);
        if (m_VODatas == null || m_VODatas.Count <= 0)
            return;
   
        m_CurVO = m_VODatas[0];
        SetBaseInfo(m_CurVO, true);
		m_BtnHint.gameObject.SetActive(true);
    }

    public void SetData(KingOfBattlePageInfo info)
    {
		// m_Info is assigned before the null check, so passing null also clears the stored info
		// and silences UpdateOneSec and OnBtnEnterClick.
		m_Info = info;
		if (info == null)
			return;

		// The hint starts hidden on every call. Only the no-opponent branches of FightingTime and
		// FightOverTime turn it back on.
		m_HintObj.SetActive(false);

		KingOfBattleGameStates states = (KingOfBattleGameStates)info.states;
		// An unsigned team in None is shown as MatchTime. It then takes the unsigned MatchTime
		// branch, which hides the timer and the enter button.
		if (states == KingOfBattleGameStates.None && info.FightTeamIsSignUp == false)
		{
			states = KingOfBattleGameStates.MatchTime;
		}
		// A signed-up team in FightOverTime whose match is finished is shown the None results page
		// instead.
		if(states == KingOfBattleGameStates.FightOverTime && info.FightTeamIsSignUp && info.isFinish)
		{
			states = KingOfBattleGameStates.None;
		}

		// Rows are keyed 0 to 4 and passed to SetInfoData after the switch. Branches that add only
		// keys 0 and 1 show just those rows.
		Dictionary<int, string> descDict = new Dictionary<int, string>();

		switch (states)
		{
			// The results page hides the timer and the enter button and shows the four result
			// labels.
			case KingOfBattleGameStates.None:
				{
					m_FightInfoObj.SetActive(true);
					m_TimeObj.SetActive(false);
					m_BtnEnter.gameObject.SetActive(false);

					descDict.Add(0, string.Format(Localization.Get("STR_BAOMINGSHIJIAN5239"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241")));
					descDict.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));
					string result = string.Empty;

					// An empty or null opponent name selects placeholder texts for rows 2 to 4 and
					// a separate set of result texts.
					if(string.IsNullOrEmpty(info.OtherTeamName))
					{
						descDict.Add(2, string.Format(Localization.Get("STR_DIFANGZHANMENG5242"), Localization.Get("STR_LUNKONG5243")));
						descDict.Add(3, string.Format(Localization.Get("STR_DIFANGZHANMENGDENGJI5244"), Localization.Get("STR_Common_None")));
						descDict.Add(4, string.Format(Localization.Get("STR_DIFANGZHANMENGLIANSHENG5245"), Localization.Get("STR_Common_None")));

						// Result values 1, 0 and 2 each pick a text. Any other value leaves result
						// empty, so the label shows its format with a blank slot.
						if (info.Result == 1)
						{
							result = Localization.Get("STR_SHENGLILUNKONG5246");
						}
						else if (info.Result == 0)
						{
							result = Localization.Get("STR_SHIBAILUNKONG5247");
						}
						else if (info.Result == 2)
						{
							result = Localization.Get("STR_PINGJULUNKONG5248");
						}
					}
					else
					{
						descDict.Add(2, string.Format(Localization.Get("STR_DIFANGZHANMENG5242"), info.OtherTeamName));
						descDict.Add(3, string.Format(Localization.Get("STR_DIFANGZHANMENGDENGJI5244"), info.OtherTeamLevel));
						descDict.Add(4, string.Format(Localization.Get("STR_DIFANGZHANMENGLIANSHENG5245"), info.OtherTeamContinuWinSize));

						if (info.Result == 1)
						{
							result = Localization.Get("STR_SHENGLI5249");
						}
						else if (info.Result == 0)
						{
							result = Localization.Get("STR_SHIBAI659");
						}
						else if (info.Result == 2)
						{
							result = Localization.Get("STR_PINGJU5250");
						}
					}

					m_InfoLb1.text = string.Format(Localization.Get("STR_WOFANGZHANDOUJIEGUO5251"), result);
					m_InfoLb2.text = string.Format(Localization.Get("STR_WOFANGLIANSHENGCHANGCI5252"), info.TeamContinuWinSize);
					m_InfoLb3.text = string.Format(Localization.Get("STR_GERENZHANCHANGJIFEN5253"), info.ThisPlayerJiFen);
					m_InfoLb4.text = string.Format(Localization.Get("STR_GERENZHANCHANGPAIMING5254"), info.ThisPlayerRand);

				}
				break;
			case KingOfBattleGameStates.SignTime:
				{
					m_FightInfoObj.SetActive(false);
					m_TimeObj.SetActive(true);
					m_BtnEnter.gameObject.SetActive(true);

					// A team that has already signed up sees a disabled button. Otherwise the
					// button is enabled for sign-up.
					if(info.FightTeamIsSignUp)
					{
						m_BtnEnter.Text = Localization.Get("STR_YIBAOMING5255");
						m_BtnEnter.isEnabled = false;
					}
					else
					{
						m_BtnEnter.Text = Localization.Get("STR_LIJIBAOMING5256");
						m_BtnEnter.isEnabled = true;
					}

                    descDict.Add(0, string.Format(Localization.Get("STR_BAOMINGSHIJIAN5239"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241")));
                    descDict.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));
				}
				break;
			case KingOfBattleGameStates.MatchTime:
				{
					m_FightInfoObj.SetActive(false);

					// Only a signed-up team sees the timer, the enter button and the placeholder
					// opponent rows.
					if (info.FightTeamIsSignUp)
					{
						m_TimeObj.SetActive(true);
						m_BtnEnter.gameObject.SetActive(true);
						m_BtnEnter.Text = Localization.Get("STR_ACTIVITY_ENTER");

                        descDict.Add(0, string.Format(Localization.Get("STR_BAOMINGSHIJIAN5239"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241")));
                        descDict.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));
                        descDict.Add(2, string.Format(Localization.Get("STR_DIFANGZHANMENG5242"), Localization.Get("STR_PIPEIZHONG5257")));
                        descDict.Add(3, string.Format(Localization.Get("STR_DIFANGZHANMENGDENGJI5244"), Localization.Get("STR_PIPEIZHONG5257")));
                        descDict.Add(4, string.Format(Localization.Get("STR_DIFANGZHANMENGLIANSHENG5245"), Localization.Get("STR_PIPEIZHONG5257")));
					}
					else
					{
						descDict.Add(0, string.Format(Localization.Get("STR_BAOMINGSHIJIAN5239"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241")));
						descDict.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));

						m_TimeObj.SetActive(false);
						m_BtnEnter.gameObject.SetActive(false);
					}
				}
				break;
			case KingOfBattleGameStates.FightingTime:
				{
					m_FightInfoObj.SetActive(false);
					if (info.FightTeamIsSignUp)
					{
						m_TimeObj.SetActive(true);
						m_BtnEnter.gameObject.SetActive(true);

						m_BtnEnter.Text = Localization.Get("STR_ACTIVITY_ENTER");

                        descDict.Add(0, string.Format(Localization.Get("STR_BAOMINGSHIJIAN5239"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241")));
                        descDict.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));

                        // With no opponent name, the enter button is hidden and the hint object is
                        // shown instead.
                        if (string.IsNullOrEmpty(info.OtherTeamName))
                        {
                            descDict.Add(2, string.Format(Localization.Get("STR_DIFANGZHANMENG5242"), Localization.Get("STR_LUNKONG5243")));
                            descDict.Add(3, string.Format(Localization.Get("STR_DIFANGZHANMENGDENGJI5244"), Localization.Get("STR_Common_None")));
                            descDict.Add(4, string.Format(Localization.Get("STR_DIFANGZHANMENGLIANSHENG5245"), Localization.Get("STR_Common_None")));
							m_BtnEnter.gameObject.SetActive(false);
							m_HintObj.SetActive(true);
                        }
                        else
                        {
                            descDict.Add(2, string.Format(Localization.Get("STR_DIFANGZHANMENG5242"), info.OtherTeamName));
                            descDict.Add(3, string.Format(Localization.Get("STR_DIFANGZHANMENGDENGJI5244"), info.OtherTeamLevel));
                            descDict.Add(4, string.Format(Localization.Get("STR_DIFANGZHANMENGLIANSHENG5245"), info.OtherTeamContinuWinSize));
                        }
					}
					else
					{
						descDict.Add(0, string.Format(Localization.Get("STR_BAOMINGSHIJIAN5239"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241")));
						descDict.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));
						m_TimeObj.SetActive(false);
						m_BtnEnter.gameObject.SetActive(false);
					}
				}
				break;
			case KingOfBattleGameStates.FightOverTime:
				{
					m_FightInfoObj.SetActive(false);
					if (info.FightTeamIsSignUp)
					{
						if(info.isFinish)
						{
						}
						else
						{
							m_TimeObj.SetActive(true);
							m_BtnEnter.gameObject.SetActive(true);
							m_BtnEnter.Text = Localization.Get("STR_ACTIVITY_ENTER");

                            descDict.Add(0, string.Format(Localization.Get("STR_BAOMINGSHIJIAN5239"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241")));
                            descDict.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));

                            // This mirrors the FightingTime no-opponent handling: placeholder
                            // rows, a hidden button and the hint shown.
                            if (string.IsNullOrEmpty(info.OtherTeamName))
                            {
                                descDict.Add(2, string.Format(Localization.Get("STR_DIFANGZHANMENG5242"), Localization.Get("STR_LUNKONG5243")));
                                descDict.Add(3, string.Format(Localization.Get("STR_DIFANGZHANMENGDENGJI5244"), Localization.Get("STR_Common_None")));
                                descDict.Add(4, string.Format(Localization.Get("STR_DIFANGZHANMENGLIANSHENG5245"), Localization.Get("STR_Common_None")));

								m_BtnEnter.gameObject.SetActive(false);
								m_HintObj.SetActive(true);
                            }
                            else
                            {
                                descDict.Add(2, string.Format(Localization.Get("STR_DIFANGZHANMENG5242"), info.OtherTeamName));
                                descDict.Add(3, string.Format(Localization.Get("STR_DIFANGZHANMENGDENGJI5244"), info.OtherTeamLevel));
                                descDict.Add(4, string.Format(Localization.Get("STR_DIFANGZHANMENGLIANSHENG5245"), info.OtherTeamContinuWinSize));
                            }
						}
					}
					else
					{
						descDict.Add(0, string.Format(Localization.Get("STR_BAOMINGSHIJIAN5239"), Localization.Get("STR_MEIZHOUYIDIAN5240"), Localization.Get("STR_ZHOUWUDIAN5241")));
						descDict.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));

						m_TimeObj.SetActive(false);
						m_BtnEnter.gameObject.SetActive(false);
					}
				}
				break;
		}
        SetInfoData(descDict);
        // Restarts the countdown with an immediate refresh, so the label matches the new info at
        // once.
        StartCount();
    }

	#endregion
	#region ShareManager.IQQGroupPushable

	protected TMButton m_BtnQQPush;
	protected UILabel m_CoolDownLb;
	protected UILabel m_RemindTimesLb;
	protected GameObject m_CoolDownObj;

	/// <summary>
	/// Gathers frame time for the cooldown label. Unlike the main countdown, it resets to zero on
	/// each tick.
	/// </summary>
	float m_QQPushTimeDelta = 0f;
	bool m_QQPushCountting;
	/// <summary>
	/// The time of the last send, set only by RefreshQQPushInfo. The cooldown is measured from it.
	/// </summary>
	DateTime m_LastSendTime;

	private void InitQQPushComponent()
	{
		m_BtnQQPush = GetTMButton(n_BtnQQPush, m_ActivityPanel);
		m_CoolDownLb = GetLabel(n_CoolDownLb, m_ActivityPanel);
		m_RemindTimesLb = GetLabel(n_RemindTimesLb, m_ActivityPanel);
		m_CoolDownObj = GetGameObject(n_CoolDownObj, m_ActivityPanel);

		m_BtnQQPush.MouseLeftButtonUp = delegate(GameObject e)
		{
			ShareManager.RequestSendQQPush(ShareManager.QQPushFunction.KingOfBattle);
		};

		// The button's parent is toggled, so the whole push group hides when the feature is off.
		// Push info is requested only when the feature is on.
		GameObject root = m_BtnQQPush.transform.parent.gameObject;
		if (ShareManager.IsQQGroupPushOpen)
		{
			ShareManager.RequestQQPushInfo(ShareManager.QQPushFunction.KingOfBattle);
			root.SetActive(true);
		}
		else
		{
			root.SetActive(false);
		}
	}

	private void UpdateQQPush(float deltaTime)
	{
		if (m_QQPushCountting)
		{
			m_QQPushTimeDelta += deltaTime;
			// Uses >= and resets to zero, so any remainder past one second is dropped.
			if (m_QQPushTimeDelta >= 1.0f)
			{
				m_QQPushTimeDelta = 0;
				UpdateQQPushCoolDown();
			}
		}
	}

	private void UpdateQQPushCoolDown()
	{
		TimeSpan ts;
		if (CheckQQPushCountDown(out ts))
		{
			// Shows the seconds remaining as the interval minus the elapsed time, truncated to
			// long. For example, an interval of 300 with 120.5 elapsed gives 179.
			m_CoolDownLb.text = UIHelper.FormatSecs((long)(ShareManager.SEND_QQGROUPMSG_INTERVAL - ts.TotalSeconds));
		}
		else
		{
			HideQQPushCount();
		}
	}

	private bool CheckQQPushCountDown(out TimeSpan ts)
	{
		ts = AldaRix.GameEngine.Logic.Global.GetCorrectDateTime() - m_LastSendTime;
		// An elapsed time exactly equal to the interval still counts as cooling down. Only a
		// strictly greater value ends the countdown.
		if (ts.TotalSeconds > ShareManager.SEND_QQGROUPMSG_INTERVAL)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	private void ShowQQPushCount(bool updateImmediately = true)
	{
		m_QQPushCountting = true;
		m_CoolDownObj.SetActive(true);
		if (updateImmediately)
		{
			// The immediate update can call HideQQPushCount straight away when the cooldown has
			// already passed.
			UpdateQQPushCoolDown();
		}
	}

	private void HideQQPushCount()
	{
		m_QQPushCountting = false;
		m_CoolDownObj.SetActive(false);
	}

	public void RefreshQQPushInfo(int remindTimes, DateTime lastSendTime)
	{
		m_LastSendTime = lastSendTime;
		// The last send time is stored first, so the immediate cooldown check measures from the
		// new value.
		ShowQQPushCount();

		int totalTimes = ShareManager.GetQQGRoupPushMaxTimes(ShareManager.QQPushFunction.KingOfBattle);
		// The first argument is totalTimes minus remindTimes; for example, a maximum of 3 with
		// remindTimes 1 gives 2 and 3.
		m_RemindTimesLb.text = string.Format(Localization.Get("STR_SHIYONG242"), totalTimes - remindTimes, totalTimes);
	}


	#endregion
}
