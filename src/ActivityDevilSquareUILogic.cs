/*
 * Runs an activity window for a dungeon the player can enter alone, with a team or through
 * auto-matching. On build it wires the team and match buttons and queries the server for scores
 * and the entry count. It then picks the config row matching the role level to fill the info rows,
 * the required item icon and the start schedule, and starts a one-second ticker. Each tick
 * refreshes the countdown and isTimeToBegin. That flag, together with curEnterNum from the server
 * reply and MaxEnterNum from config plus a VIP bonus, gates the solo and team enter buttons.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.Common;
using UnityEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
public class ActivityDevilSquareUILogic : ActivityShowUIBaseLogic
{
    protected const string n_ActivityLeftTimeSp = "ActivityLeftTimeSp";
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";

    private const string TeamEnter = "TeamEnter";

    private const string PipeiEnter = "PipeiEnter";
    protected UISprite m_ActivityLeftTimeSp;  //活动剩余时间
    protected UILabel m_ActivityLeftTimeLb;

    private TMButton m_TeamEnter;
    private TMButton m_PipeiEnter;

    /// <summary>
    /// Config row chosen by InitData for the role's level; solo entry passes it to
    /// EnterFubenHandler.
    /// </summary>
    protected ActivityAllVO m_CurVO;

    protected ListView<ActivityAllVO> m_VODatas;

    private float m_TimeDelta = 0;
    private bool m_CountTime = false;
    protected List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();//开启时间列表
    private int PrepareTime = 0;
    /// <summary>
    /// Daily entry cap: the row's ActivityTime plus the VIP bonus.
    /// </summary>
    private int MaxEnterNum = 0;
    /// <summary>
    /// Stays -1 until the server reply arrives. The entry-count checks skip while it is negative,
    /// so entry is not refused before the count is known.
    /// </summary>
    private int curEnterNum = -1;
    private int _mapCode;
    /// <summary>
    /// Written by UpdateOneSec through GetActivityTimeStr. It stays false until the first tick, and
    /// no tick runs if no config row matches the role level.
    /// </summary>
    private bool isTimeToBegin;
    private DemonVO curDemon;
    private bool crossDay = false;
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_EMoGuangChang;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Team enter path: after feature and map checks, a player already in a team must be inside the
    /// start time with entries left. The leader then sees the item cost dialog, where results 1 and
    /// 3 enter as a team and close the window while 2 and 4 do nothing; a member enters directly.
    /// Without a team, a confirm box leads to the same leader or member step, without the time and
    /// count checks. After wiring, the server query, InitData and the match label refresh run in
    /// that order.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.DaimonSquare, false);
        base.InitializeComponent(bSuccess);
        m_ActivityLeftTimeSp = GetSprite(n_ActivityLeftTimeSp, m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);

        m_TeamEnter = GetTMButton(TeamEnter);
        m_PipeiEnter = GetTMButton(PipeiEnter);

        m_TeamEnter.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.IsForbidFun(2901, true))
            {
                return;
            }

            if (Global.isKuaFuMap())
            {
                Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
                return;
            }

            if (TeamUIManager.HasTeam)
            {
                // 此处为增加时间判定
                if (!isTimeToBegin)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANBUSHIHUODONG5077"));
                    return;
                }

                // 此处为增加今日人数判定
                if (MaxEnterNum >= 0 && curEnterNum >= 0 && MaxEnterNum - curEnterNum <= 0)
                {
                    Super.HintMainText(Localization.Get("STR_BENRICISHUYIYONG5221"));
                    return;
                }

                if (TeamUIManager.IsMeLeader)
                {
                    TeamUIManager.ShowConsumeGoodDialog(ActivityTeamType.EMoGuangChang, (activityAllVo, actionEvent) =>
                    {
                        switch (actionEvent)
                        {
                            case 1:
                                TeamUIManager.TeamEnterHandler(5);
                                Close();
                                break;
                            case 2:
                                break;
                            case 3:
                                TeamUIManager.TeamEnterHandler(5);
                                Close();
                                break;
                            case 4:
                                break;
                        }
                    });
                }
                else
                {
                    TeamUIManager.TeamEnterHandler(5);
                    Close();
                }
            }
            else
            {
                TMUITool.MessageBox(Localization.Get("STR_SHIFOUKAIQIZUDUI5222"),
                    (g) =>
                    {
                        if (TeamUIManager.IsMeLeader)
                        {
                            TeamUIManager.ShowConsumeGoodDialog(ActivityTeamType.EMoGuangChang, (activityAllVo, actionEvent) =>
                            {
                                switch (actionEvent)
                                {
                                    case 1:
                                        TeamUIManager.TeamEnterHandler(5);
                                        Close();
                                        break;
                                    case 2:
                                        break;
                                    case 3:
                                        TeamUIManager.TeamEnterHandler(5);
                                        Close();
                                        break;
                                    case 4:
                                        break;
                                }
                            });
                        }
                        else
                        {
                            TeamUIManager.TeamEnterHandler(5);
                            Close();
                        }
                    }, 
                    null, string.Empty, string.Empty, true, -1);
            }
        };

        m_PipeiEnter.MouseLeftButtonUp = (GameObject s) =>
        {
            TeamUIManager.AutoMatchHandler(5);
        };

        SpriteQureyDaimonSquareInfo();

        InitData();

        RefreshMatchState();
    }

    /// <summary>
    /// Drops the chosen row, schedule, entry cap and map code before the base close.
    /// </summary>
    public override void Close()
    {
        m_CurVO = null;
        m_VODatas = null;
        beginTimeList.Clear();
        PrepareTime = 0;
        MaxEnterNum = 0;
        _mapCode = 0;
        base.Close();
    }

    /// <summary>
    /// 注册网络通信处理函数: the devil square's info (selfScore:entered:topName:topScore).
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Handles the reply to the query sent by SpriteQureyDaimonSquareInfo; the second field is
        // converted to int for the entry count.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYDAIMONSQUAREINFO, e => NotifyHuoDongData(e.fields[0], Global.SafeConvertToInt32(e.fields[1]), e.fields[2], e.fields[3]));
    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_EMOGUANGCHANG_PATH;
    }

    static ButtonUpEventHandler dyt = null;
    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_EMoGuangChang,false,false,true,true);
    }

    protected override void OnBtnEnterClick(GameObject go)
    {
        if (Global.IsForbidFun(2901, true))
        {
            return;
        }

        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        if (!isTimeToBegin)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANBUSHIHUODONG5077"));
            return;
        }

        // Blocks entry once entries are used up: MaxEnterNum 3 and curEnterNum 3 give 0 and
        // refuse. A negative value on either side skips this check.
        if (MaxEnterNum >= 0 && curEnterNum >= 0 && MaxEnterNum - curEnterNum <= 0)
        {
            Super.HintMainText(Localization.Get("STR_BENRICISHUYIYONG5221"));
            return;
        }

        ActivityItemEMGC.EnterFubenHandler(m_CurVO);
    }

    private void OnClickTeamEnter()
    {
        if (Global.IsForbidFun(2901, true))
        {
            return;
        }

        TeamUIManager.TeamEnterHandler(5);
        Close();
    }

    private void OnClickAutoSuit()
    {
        TeamUIManager.AutoMatchHandler(5);
    }


    private void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0f;
        if (updateImmediately)
        {
            UpdateOneSec();
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            // Same one-tick-per-frame timing: the leftover above 1 s is kept, so a long frame
            // triggers another tick on the next frame.
            if (m_TimeDelta > 1.0f)
            {
                UpdateOneSec();
                m_TimeDelta -= 1;
            }
        }
    }

    private void UpdateOneSec()
    {
        // Guards ticks that arrive before the label has been looked up.
        if (m_ActivityLeftTimeLb == null)
        {
            return;
        }

        // Also updates isTimeToBegin and crossDay through the out parameters; the enter buttons
        // read isTimeToBegin.
        m_ActivityLeftTimeLb.text = ActivityTipManager.GetActivityTimeStr(beginTimeList, PrepareTime, out isTimeToBegin, out crossDay);
    }

    private void InitData()
    {
        // First picks the first DemonVO row whose level range holds the role level, then does the
        // same over the activity rows. A null table at either step ends setup early and leaves no
        // countdown.
        ListView<DemonVO> data = DemonVO.GetAllData();
        if (data == null)
        {
            return;
        }

        for (int i = 0; i < data.Count; i++)
        {
            var vo = data[i];
            int minLevel = vo.MinLevel;
            int maxLevel = vo.MaxLevel;
            int myLv = Global.Data.roleData.Level;

            if (myLv <= maxLevel && myLv >= minLevel)
            {
                curDemon = vo;
                break;
            }
        }

        m_VODatas = GetVoData(ActivityTeamType.EMoGuangChang);
        if (m_VODatas == null)
        {
            return;
        }

        PrepareTime = 0;

        for (int i = 0; i < m_VODatas.Count; i++)
        {
            ActivityAllVO vo = m_VODatas[i];

            int minLevel = vo.MinLevel;
            int maxLevel = vo.MaxLevel;
            int myLv = Global.Data.roleData.Level;

            if (myLv <= maxLevel && myLv >= minLevel)
            {
                m_CurVO = vo;

                // Example: ActivityTime 2 and a VIP bonus of 1 give a cap of 3.
                MaxEnterNum = vo.ActivityTime + VipManager.GetVIPEMoGuangChang();
                _mapCode = vo.HuoDongMap;
                Global.GameDebugError(Localization.Get("STR_EMOGUANGCHANGLUOJI5223"), _mapCode,
                    vo.ID, m_VODatas.Count);

                string[] vipEnterMax = ConfigSystemParam.GetSystemParamByName("VIPEnterDaimonSquareCountAddValue").Split(',');

                PrepareTime = vo.ReadyTime;
                beginTimeList = UIHelper.ParserTimeListString(vo.OpenTime);
                Dictionary<int, string> configData = new Dictionary<int, string>();
                // Info rows are keyed 0 to 4. Row 3 starts at 0 entries and is rewritten by
                // NotifyHuoDongData once the real count arrives.
                configData.Add(0, string.Format(Localization.Get("STR_JINRUDENGJI288"), Global.SetLevel(minLevel, true), Global.SetLevel(maxLevel, true)));
                configData.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), vo.HuoDongTime));
                configData.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), vo.HuoDongNum));
                configData.Add(3, string.Format(Localization.Get("STR_JINRUCISHU5213"), 0, vo.ActivityTime + VipManager.GetVIPEMoGuangChang()));

                if (m_CurVO != null)
                {
                    string NeedGoods = m_CurVO.NeedGoods;
                    // NeedGoods holds 'goodsId,count'; any other number of parts adds no cost row
                    // or icon. The cost text turns red when the bag holds fewer than count.
                    if (!string.IsNullOrEmpty(NeedGoods))
                    {
                        string[] kk = NeedGoods.Split(',');
                        if (kk.Length == 2)
                        {
                            GoodsData goodData = new GoodsData();
                            goodData.GoodsID = int.Parse(kk[0]);
                            goodData.GCount = int.Parse(kk[1]);
                            int totalCount = GoodsManager.GetTotalGoodsCountByID(goodData.GoodsID);
                            configData.Add(4, Localization.Get("STR_JINRUXIAOHAO289") + (totalCount < goodData.GCount ? "[FF0000]" : GetColorFromQuality(goodData.Quality)) + GetGoodsName(goodData.GoodsID) + "x" + goodData.GCount);
                            GoodsIcon goodsIcon = GoodIconManager.GetGoodsIcon();
                            goodsIcon.goodsData = goodData;
                            // The icon hangs under the third child of the info grid, scaled down
                            // to 0.3 with its count label hidden. Tapping it shows the item tip.
                            goodsIcon.SetIconParent(m_InfoGridTrans.GetChild(2));
                            goodsIcon.NeedGoodsCount = goodData.GCount;
                            goodsIcon.transform.localPosition = new Vector3(97, -48);
                            goodsIcon.transform.localScale = new Vector3(0.3f, 0.3f);
                            goodsIcon.BackgroundSprite.gameObject.SetActive(true);
                            goodsIcon.GoodsNum.gameObject.SetActive(false);
                            goodsIcon.OnMouseButtonUp = (GameObject s) =>
                            {
                                TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsIcon.goodsData);
                            };
                        }
                    }
                    
                }
 
                SetInfoData(configData);

                SetBaseInfo(vo);

                // The ticker starts only here, after beginTimeList and PrepareTime are set.
                StartCount();

                break;
            }
        }
    }

    private string GetGoodsName(int id)
    {
        // Returns the item title from the goods config table.
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(id);
        return goodVO.Title;
    }

    /// <summary>
    /// Maps quality 0 to 5 to NGUI color tags for label text; any other value falls back to white.
    /// </summary>
    public string GetColorFromQuality(int i)
    {
        switch (i)
        {
            case 0:
                return "[d2daf1]";
            case 1:
                return "[88f2a6]";
            case 2:
                return "[89c1f5]";
            case 3:
                return "[c982f8]";
            case 4:
                return "[ffc259]";
            case 5:
                return "[ff77ac]";
            default:
                return "[ffffff]";
        }
    }

    /// <summary>
    /// Static, so it can run without an open window. It does nothing when the game is not in play
    /// or no connection exists; otherwise it sends the role id as the query payload.
    /// </summary>
    public static void SpriteQureyDaimonSquareInfo()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }

        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        string strcomdLocal = TMTools.GetStringWithSplitStr(":",
            GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString());
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QUERYDAIMONSQUAREINFO, strcomdLocal);
    }

    /// <summary>
    /// 通知相关活动数据
    /// </summary>
    /// <param name="nSelfScore">自己的积分</param>
    /// <param name="nEnterNum">进入次数</param>
    /// <param name="strName">最高积分玩家名字</param>
    /// <param name="nTopScore">最高积分</param>
    public void NotifyHuoDongData(string nSelfScore, int nEnterNum, string strName, string nTopScore)
    {
        // -1 表示该活动 数据没有 页面上设置 null 显示
        if ("-1" == nTopScore
            || "0" == nTopScore
            || "-1" == strName)
        {
            // Missing top data (a '-1' or '0' score, or a '-1' name) is shown as none with an
            // empty score.
            nTopScore = string.Empty;
            strName = Localization.Get("STR_Common_None");
        }

        string playerName = Global.Data.roleData.RoleName;
        if ("0" == nSelfScore || "-1" == nSelfScore)
        {
            playerName = Localization.Get("STR_Common_None");
            nSelfScore = "0";
        }

        // Stored for the entry checks in the button handlers.
        curEnterNum = nEnterNum;

        // Replaces info row 3 with entered/max. The color switches only when exactly no entries
        // remain, for example 3 of 3.
        ModifyInfoData(3, string.Format(Localization.Get("STR_JINRUCISHU5225"), nEnterNum, MaxEnterNum, MaxEnterNum - nEnterNum == 0 ? "f94f4f" : "ffffff"));
    }

    /// <summary>
    /// Sets the match button label for the given state; any other state leaves it unchanged.
    /// </summary>
    public void SetMatchState(TeamUIManager.NewTeamAutoMatchState state)
    {
        switch (state)
        {
            case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                {
                    m_PipeiEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
                }
                break;
            case TeamUIManager.NewTeamAutoMatchState.Matching:
                {
                    m_PipeiEnter.Text = Localization.Get("STR_QUXIAOPIPEI1006");
                }
                break;
        }
    }

    public void RefreshMatchState()
    {
        // The stored match state applies only when the team target is 5, the same target the enter
        // and match handlers here use. Otherwise the label offers matching.
        if (TeamUIManager.CurTeamTarget == 5)
        {
            switch (TeamUIManager.MatchState)
            {
                case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                    {
                        m_PipeiEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
                    }
                    break;
                case TeamUIManager.NewTeamAutoMatchState.Matching:
                    {
                        m_PipeiEnter.Text = Localization.Get("STR_QUXIAOPIPEI1006");
                    }
                    break;
            }
        }
        else
        {
            m_PipeiEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
        }
    }
}
