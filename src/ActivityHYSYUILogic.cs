/*
 * Drives the window for the HuanYingSiYuan activity, reusing the ActivityBingHuoUILogic base and
 * overriding its setup, data and button handlers. InitData picks the config row for the role's
 * level from HuanYingSiYuanManager, builds the open-day and info texts, pushes join counts through
 * SetUIDataInfo and starts the base countdown. The single-join and team-match buttons run guard
 * checks before asking HuanYingSiYuanManager or TeamUIManager to act, and the team button's text
 * doubles as the signed-up flag those guards read. The store button instead opens an embedded rank
 * panel, which SetRankInfo fills from HYSYRankData only while that panel is shown.
 */
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Common;
using UnityEngine;

public class ActivityHYSYUILogic : ActivityBingHuoUILogic
{
    #region 变量

    protected const string n_BtnCloseHelp = "BtnCloseHelp";

    protected const string n_SignUpLabel = "SignUpLabel"; //活动状态1

    /// <summary>
    /// Looked up in InitializeComponent: the close-help button by name alone, the label under
    /// m_ActivityPanel.
    /// </summary>
    protected TMButton m_BtnCloseHelp;
    protected UILabel m_SignUpLabel;

    #endregion

    #region 继承方法

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_ActivityHYSY;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_HUANYINGSIYUAN_PATH;
    }

    /// <summary>
    /// Runs the base setup first, since the base widgets shown or relabelled here must already
    /// exist. The rank panel root must be found here because SetRankUIVisible and SetRankInfo use
    /// it without a null check. The close-help button only hides m_HelpPanel, while the hint button
    /// opens the separate help window.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_ZuDuiEnter.gameObject.SetActive(true);
        m_BtnEnter.Text = Localization.Get("STR_DANRENPIPEI366");
        m_BtnStore.gameObject.SetActive(true);

        m_BtnCloseHelp = GetTMButton(n_BtnCloseHelp);
        m_SignUpLabel = GetLabel(n_SignUpLabel, m_ActivityPanel);
        m_HuanYingSiYuanRankUI = GetGameObject(n_HuanYingSiYuanRankUI, m_ActivityPanel);

        m_BtnCloseHelp.MouseLeftButtonUp = (go) =>
        {
            m_HelpPanel.gameObject.SetActive(false);
        };

        m_BtnHint.gameObject.SetActive(true);
    }
    protected override void OnBtnHintClick(GameObject go)
    {
        // Opens HuanYingSiYuanHelpUI as its own window instead of toggling the embedded
        // m_HelpPanel.
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_ActivityHYSYHelpUI, true, false, true, true, null);
    }

    /// <summary>
    /// Stops with an error log if no config row matches the role level, so every later step,
    /// SetUIDataInfo included, can rely on m_CurVO being set.
    /// </summary>
    protected override void InitData()
    {
        this.m_CurVO = HuanYingSiYuanManager.GetXmlDataByLv(Global.Data.roleData.Level);
        if (this.m_CurVO == null)
        {
            MUDebug.LogError("幻影寺院等级区间配置错了");
            return;
        }

        string str = m_CurVO.ActivityDate;
        if (string.IsNullOrEmpty(str))
        {
            openDate = new int[] { };
        }
        else
        {
            // For ActivityDate "1,3,5" the text becomes the weekly prefix, then the day-1 text,
            // "、", the day-3 text, "、", the day-5 text and the STR_KAIQI7 suffix.
            openDate = str.String2IntArray(',');
            openDateStr = Localization.Get("STR_MEIZHOU5056");
            if (openDate != null)
            {
                for (int i = 0; i < openDate.Length; i++)
                {
                    if (openDate[i] == 1)
                    {
                        openDateStr += Localization.Get("STR_YI1988");
                    }
                    else if (openDate[i] == 2)
                    {
                        openDateStr += Localization.Get("STR_ER1989");
                    }
                    else if (openDate[i] == 3)
                    {
                        openDateStr += Localization.Get("STR_SAN1990");
                    }
                    else if (openDate[i] == 4)
                    {
                        openDateStr += Localization.Get("STR_SI1991");
                    }
                    else if (openDate[i] == 5)
                    {
                        openDateStr += Localization.Get("STR_WU1992");
                    }
                    else if (openDate[i] == 6)
                    {
                        openDateStr += Localization.Get("STR_LIU1993");
                    }
                    else if (openDate[i] == 7)
                    {
                        openDateStr += Localization.Get("STR_QI2665");
                    }
                    // The last entry gets the suffix and every other entry a separator, so a
                    // number outside 1 to 7 adds no day text but still adds its separator.
                    if (i == openDate.Length - 1)
                    {
                        openDateStr += Localization.Get("STR_KAIQI7");
                    }
                    else
                    {
                        openDateStr += "、";
                    }
                }
            }
        }

        Dictionary<int, string> infoDic = new Dictionary<int, string>();
        try
        {
            // A MaxLevel of -1 selects the format that shows only the minimum level; any other
            // value formats both bounds.
            if (m_CurVO.MaxLevel == -1)
            {
                infoDic.Add(0, string.Format(Localization.Get("STR_PIPEIDENGJIYISHANG293"),
               Global.SetLevel(m_CurVO.MinLevel)));
            }
            else
            {
                infoDic.Add(0, string.Format(Localization.Get("STR_PIPEIDENGJI294"), Global.SetLevel(m_CurVO.MinLevel),
               Global.SetLevel(m_CurVO.MaxLevel)));
            }
        }
        catch
        {
            MUDebug.LogError("幻影寺院等级区间配置错了");
        }
        // Keys 0 to 2 are filled here; key 3, the entry count, is set through ModifyInfoData in
        // SetUIDataInfo.
        infoDic.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));
        infoDic.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), m_CurVO.HuoDongNum));

        // The signed-up-player counts are passed as 0 because SetUIDataInfo does not read them.
        SetUIDataInfo(HuanYingSiYuanManager.JoinTime, HuanYingSiYuanManager.WinTimes, HuanYingSiYuanManager.IsSignUp, 0, 0);

        SetInfoData(infoDic);
        this.PrepareTime = this.m_CurVO.ReadyTime;
        this.maxEnterTime = this.m_CurVO.ActivityTime;
        ConfigSomething.LoadActivityTipCfg();
        // The open times, ready time and entry limit must be set before RefreshMatchState,
        // SetBaseInfo and StartCount run.
        this.beginTimeList = UIHelper.ParserTimeListString(this.m_CurVO.OpenTime);
        this.RefreshMatchState();
        this.SetBaseInfo(this.m_CurVO, false);
        this.StartCount(true);
    }

    public override void RequestData()
    {
        HuanYingSiYuanManager.RequestServerInfo();
    }

    protected override void OnBtnCloseClick(UnityEngine.GameObject go)
    {
        // Sets IsOnClose before the window is toggled off through TMUITool.
        this.IsOnClose = true;
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_ActivityHYSY, false, false, true, true, null);
    }

    protected override void OnBtnEnterClick(GameObject go)
    {
        // Joining is refused unless Global.isKuaFuMap reports the player on the required map.
        if (!Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_QINGQIANWANGSHENYUANSHI295"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        // Close runs even when JoinHandle stops on one of its guards without sending a request.
        JoinHandle(true);
        Close();
    }

    /// <summary>
    /// Guards run in this order: map, function ban, an active single match (cancel button visible),
    /// an existing team sign-up, then team leadership.
    /// </summary>
    protected override void OnBtnZuDuiClick(GameObject obj)
    {
        if (!Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_QINGQIANWANGSHENYUANSHI295"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if (Global.IsForbidFun(FunForbidType.E_FUNFORBID_HYSY))
        {
            return;
        }
        if (m_BtnCancel != null && m_BtnCancel.gameObject.activeInHierarchy)
        {
            Super.HintMainText(Localization.Get("STR_ZHENGCHUYUDANRENPI5058"), 0, MainHintLogic.HintIconType.Goods, -1, -1);	//您正处于单人匹配状态
            return;
        }
        // This text is set by RefreshMatchState only while the team target is TempleMirage and the
        // manager reports a sign-up, so a click here cancels team auto-matching and sends a leave
        // request with the team checks skipped.
        if (m_ZuDuiEnter != null && m_ZuDuiEnter.Text == Localization.Get("STR_QUXIAOPIPEI1006"))
        {
            TeamUIManager.RequestAutoMatchRole(TeamUIManager.CurTeamTarget, TeamUIManager.NewTeamAutoMatchState.NotMatch);
            JoinHandle(false, false);
            return;
        }
        // Only the leader may start team matching when a team target is set; a CurTeamTarget of -1
        // skips this check.
        if (TeamUIManager.CurTeamTarget != -1 && !TeamUIManager.IsMeLeader)
        {
            Super.HintMainText(Localization.Get("STR_NIDANGQIANBUSHIDUI5127"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        TeamUIManager.TeamEnterHandler((int)TeamUIManager.SingleRoomNeedRight.TempleMirage);
    }

    /// <summary>
    /// The store button is repurposed to open the rank panel.
    /// </summary>
    public override void OnBtnStoreClick(GameObject obj)
    {
        SetRankUIVisible(true);
    }
    #endregion

    #region 数据变量

    /// <summary>
    /// Set from the server value in SetUIDataInfo.
    /// </summary>
    protected int todayWinTimes = 0;

    #endregion

    #region 
    /// <summary>
    /// Keeps the team-match button text in step with the sign-up state, which JoinHandle and
    /// OnBtnZuDuiClick later test by comparing that text.
    /// </summary>
    public override void RefreshMatchState()
    {
        if (TeamUIManager.CurTeamTarget == (int)TeamUIManager.SingleRoomNeedRight.TempleMirage)
        {
            if (HuanYingSiYuanManager.IsSignUp)
            {
                m_ZuDuiEnter.Text = Localization.Get("STR_QUXIAOPIPEI1006");
            }
            else
            {
                m_ZuDuiEnter.Text = Localization.Get("STR_ZUDUIPIPEI29");
            }
        }
        else
        {
            m_ZuDuiEnter.Text = Localization.Get("STR_ZUDUIPIPEI29");
        }
    }
    /// <summary>
    /// With checkInTeam false, as on the cancel path in OnBtnZuDuiClick, both team-state guards are
    /// skipped so a leave request can go out while in a team.
    /// </summary>
    protected override void JoinHandle(bool isJoin, bool checkInTeam=true)
    {
        if(!Global.Data.PlayGame)
        {
            return;
        }
        if(Global.IsForbidFun(FunForbidType.E_FUNFORBID_HYSY))
        {
            return;
        }
        
         if(!Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_QINGQIANWANGSHENYUANSHI295"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if(checkInTeam && m_ZuDuiEnter!=null &&  m_ZuDuiEnter.Text == Localization.Get("STR_QUXIAOPIPEI1006"))
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAIZUDUIPIPEI5059"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if (checkInTeam && TeamManager.IsInTeam(Global.Data.roleData.RoleID))
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAIZUDUIZHONGWU5060"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        // A maxEnterTime of 0 or less disables this limit. For example, with a limit of 3 and
        // curEnterTime 3 the hint is shown and no request is sent.
        if(maxEnterTime > 0 && curEnterTime >= maxEnterTime)
        {
            Super.HintMainText(Localization.Get("STR_HUODONGCISHUDADAO5057"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        // The same call both joins and leaves, depending on isJoin.
        HuanYingSiYuanManager.RequestJoin(isJoin);
    }
    /// <summary>
    /// Stores the join and win counts that JoinHandle and the reward display read, then refreshes
    /// the entry-count line and the join button state.
    /// </summary>
    public void SetUIDataInfo(int joinTimes, int winTimesToday, bool isSignUp, int curSignUpNum, int maxSignUpNum)
    {
        curEnterTime = joinTimes;
        todayWinTimes = winTimesToday;
        if (m_CurVO.ActivityTime > 0)
        {
            // A positive ActivityTime shows "used/limit", for example 2 and 5; otherwise a single
            // text without counts is shown.
            ModifyInfoData(3, string.Format(Localization.Get("STR_JINRUCISHU5213"), curEnterTime, m_CurVO.ActivityTime));
        }
        else
        {
            ModifyInfoData(3, string.Format(Localization.Get("STR_JINRUCISHU5212"), Localization.Get("STR_BUXIAN2286")));
        }

        SetUIJoinType(isSignUp);

        //奖励确定
        bool showLogo = winTimesToday <= 0;
        SetRewardGoods(m_CurVO.AwardGoods, showLogo);
    }

    #endregion

    #region 幻影寺院排行榜

    protected const string n_HuanYingSiYuanRankUI = "HuanYingSiYuanRankUI";
    protected const string n_btnClose = "btnClose";
    protected const string n_QJBG = "QJBG";
    protected const string n_MiaoShu = "MiaoShu";
    protected const string n_MyRankLb = "MyRankLb";
    protected const string n_MyMultiKillLb = "MyMultiKillLb";
    protected const string n_RewardLb = "RewardLb";
    protected const string n_Mask = "Mask";
    protected const string n_NoRank = "NoRank";
    protected const string n_NotInRank = "NotInRank";
    protected const string n_HaveRank = "HaveRank";
    protected const string n_RankItem = "RankItem";
    protected const string n_listBox = "listBox";
    protected const string n_RewardNetImg = "RewardNetImg";
    private const int REWARD_TITLE_ID = 2004003;
    protected UnityEngine.GameObject m_HuanYingSiYuanRankUI;
    protected TMButton m_btnClose;
    protected UISprite m_QJBG;
    protected UILabel m_MiaoShu;
    protected UILabel m_MyRankLb;
    protected UILabel m_MyMultiKillLb;
    protected UILabel m_RewardLb;
    protected UITexture m_Mask;
    protected GameObject m_NotInRank;
    protected GameObject m_NoRank;
    protected GameObject m_HaveRank;
    protected GameObject m_RankItem;
    protected UIGrid m_listBox;
    protected ShowNetImage m_RewardNetImg;
    private bool initDone = false;

    private void OnbtnCloseClick(GameObject go)
    {
        SetRankUIVisible(false);
    }
    /// <summary>
    /// Looks up every widget under the rank panel root, hooks its close button and fills the static
    /// texts.
    /// </summary>
    private void InitRankUI()
    {
        m_btnClose = GetTMButton(n_btnClose, m_HuanYingSiYuanRankUI);
        m_QJBG = GetSprite(n_QJBG, m_HuanYingSiYuanRankUI);
        m_MiaoShu = GetLabel(n_MiaoShu, m_HuanYingSiYuanRankUI);
        m_MyRankLb = GetLabel(n_MyRankLb, m_HuanYingSiYuanRankUI);
        m_MyMultiKillLb = GetLabel(n_MyMultiKillLb, m_HuanYingSiYuanRankUI);
        m_RewardLb = GetLabel(n_RewardLb, m_HuanYingSiYuanRankUI);
        m_Mask = GetUITexture(n_Mask, m_HuanYingSiYuanRankUI);
        m_NotInRank = GetGameObject(n_NotInRank, m_HuanYingSiYuanRankUI);
        m_NoRank = GetGameObject(n_NoRank, m_HuanYingSiYuanRankUI);
        m_HaveRank = GetGameObject(n_HaveRank, m_HuanYingSiYuanRankUI);
        m_RankItem = GetGameObject(n_RankItem, m_HuanYingSiYuanRankUI);
        m_listBox = GetGrid(n_listBox, m_HuanYingSiYuanRankUI);
        m_RewardNetImg = GetNetImage(n_RewardNetImg, m_HuanYingSiYuanRankUI);


        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;

        // The description ends with the minimum kill count read from the TempleMirageLeastKillNum
        // system parameter.
        m_MiaoShu.text = Localization.Get("STR_SHANGBANGZUIDILIANSHA296") + ConfigSystemParam.GetSystemParamIntNumByName("TempleMirageLeastKillNum");

        m_RewardNetImg.ReleaseImage(false);
        // The earlier image is released before the title image for the HYSYChengHao parameter is
        // loaded.
        m_RewardNetImg.ShowImage(ChengHaoVO.GetChengHaoImgURL(ConfigSystemParam.GetSystemParamIntNumByName("HYSYChengHao")));
    }
    /// <summary>
    /// Showing the panel requests fresh rank data and, while initDone is false, runs InitRankUI;
    /// hiding it only deactivates the root.
    /// </summary>
    public void SetRankUIVisible(bool visible)
    {
        if (visible)
        {
            HuanYingSiYuanManager.RequestRankInfo();
            if (!initDone)
            {
                InitRankUI();
            }
        }
        m_HuanYingSiYuanRankUI.SetActive(visible);
    }
    /// <summary>
    /// Data that arrives while the panel is hidden is dropped, so the panel shows the result of the
    /// request made when it was opened.
    /// </summary>
    public void SetRankInfo(HYSYRankData rankData)
    {
        // 没有打开界面就不刷新了
        if (!m_HuanYingSiYuanRankUI.activeSelf)
        {
            return;
        }

        // myRank stays 0 when rankData is null, and any rank of 0 or less shows the NotInRank
        // marker with an empty rank text.
        string myRankStr = string.Empty;
        int myRank = 0;
        if (rankData != null)
        {
            myRank = rankData.GetRank(Global.Data.RoleID);
        }

        if (myRank > 0)
        {
            myRankStr = myRank.ToString();
            m_NotInRank.SetActive(false);
        }
        else
        {
            myRankStr = string.Empty;
            m_NotInRank.SetActive(true);
        }

        // 排名
        m_MyRankLb.text =string.Format(Localization.Get("STR_WODEPAIMING297"), myRankStr);

        // 本周最高连杀
        m_MyMultiKillLb.text = string.Format("{0}", rankData == null ? 0 : rankData.MyMaxMultiKill);
        // Treats null data, a null list and an empty list alike, showing the NoRank view.
        bool haveData = rankData != null && rankData.RankItems != null && rankData.RankItems.Count > 0;
        if (haveData)
        {
            m_NoRank.SetActive(false);
            m_HaveRank.SetActive(true);
            int curShowCount = rankData.RankItems.Count;
            int itemCount = m_listBox.GetChildList().Count;
            // Reuses existing rows. With 10 rows and 6 entries, addCount is -4 and rows 6 to 9 are
            // hidden; with 12 entries, two copies of m_RankItem are added.
            int addCount = curShowCount - itemCount;
            if (addCount > 0)
            {
                for (int i = 0; i < addCount; i++)
                {
                    GameObject item = NGUITools.AddChild(m_listBox.gameObject, m_RankItem);
                }
            }
            else
            {
                for (int i = curShowCount; i < itemCount; i++)
                {
                    Transform item = m_listBox.GetChild(i);
                    if (item)
                    {
                        item.gameObject.SetActive(false);
                    }
                }
            }
            // Rows hidden by an earlier, shorter list are switched on again before Reposition, so
            // the grid lays out exactly curShowCount rows.
            for (int i = 0; i < curShowCount; i++)
            {
                Transform shown = m_listBox.GetChild(i);
                if (shown)
                {
                    shown.gameObject.SetActive(true);
                }
            }
            m_listBox.Reposition();

            // Rows reused from an earlier, shorter list are set active again above before the
            // grid is laid out.
            for (int i = 0; i < rankData.RankItems.Count; i++)
            {
                HuanYingSiYuanRankItem item = m_listBox.GetChild(i).GetComponent<HuanYingSiYuanRankItem>();
                HYSYRankItemData itemData = rankData.RankItems[i];
                int rank = rankData.GetRank(itemData.RoleID);
                // Ranks 1 to 3 use a sprite named by appending the rank, such as "PaiMing_02";
                // other ranks show the number in a label.
                if (rank < 4)
                {
                    item.RankNumLb.gameObject.SetActive(false);
                    item.RankSp.gameObject.SetActive(true);
                    item.RankSp.spriteName = "PaiMing_0" + rank;
                    item.RankSp.MakePixelPerfect();
                }
                else
                {
                    item.RankSp.gameObject.SetActive(false);
                    item.RankNumLb.gameObject.SetActive(true);
                    item.RankNumLb.text = rank + string.Empty;
                }

                // The background strip appears on even ranks only, giving alternating rows.
                item.Bg.SetActive(rank % 2 == 0);
                item.RoleNameLb.text = itemData.RoleName;

                // Assigning rather than adding the handler replaces the one set on an earlier
                // refresh of a reused row; when the image arrives, the enclosing UITable is laid
                // out again.
                item.ZhuanZhiNetImg.ImageDownloaded = (aaa) =>
                {
                    UITable table = NGUITools.FindInParents<UITable>(item.ZhuanZhiNetImg.gameObject);
                    if (table)
                    {
                        table.Reposition();
                    }


                };
                item.ZhuanZhiNetImg.ReleaseImage(false);
                item.ZhuanZhiNetImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(itemData.Occupation, itemData.ZhuanZhiLevel));
                item.MultiKillLb.text = itemData.MaxMultiKill + string.Empty;

                // When no server info is found, the server name label is left as it was.
                if (Global.Data.ServerData != null)
                {
                    BuffServerInfo serverInfo = Global.Data.ServerData.GetServerInfo(itemData.ServerID);
                    if (serverInfo != null)
                    {
                        item.ServerNameLb.text = serverInfo.strServerName;
                    }
                }

            }
        }
        else
        {
            m_NoRank.SetActive(true);
            m_HaveRank.SetActive(false);
        }
    }
    #endregion
}
