/*
 * Drives a team activity window. When the UI finishes loading, it picks the config row that fits
 * the player's level, starts a per-second countdown that also decides whether entry is open, asks
 * the server for the player's activity info and fills the static panel. The server reply arrives
 * through the observer registered in RegisterSocketEvent, is stored in the shared YongZheData and
 * then rebuilds the info list. The enter button and the team button check the same gates before
 * handing off: forbidden function, cross-server map, CanEnter from the countdown and remaining
 * entries. LoadStaticInfo must run before StartCount, because the countdown reads the begin times
 * it fills in.
 */
using System;
using AldaRix.GameEngine;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using System.Collections.Generic;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;

public class BloodCastleActivityUILogic : ActivityShowUIBaseLogic
{
    /// <summary>
    /// 注册网络通信处理函数: the activity's info (selfScore:enterNum:topName:topScore) reach the window while
    /// it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The four reply fields are passed in order, and only the second is converted here; the
        // two scores are parsed with int.Parse inside HandleYongZheInfo, which throws if either is
        // not an integer.
        RegisterObserver((int)TCPGameServerCmds.CMD_BLOODCASTLE_INFO, e => HandleYongZheInfo(e.fields[0], Global.SafeConvertToInt32(e.fields[1]), e.fields[2], e.fields[3]));
    }

    /// <summary>
    /// Holds the config-derived values set by LoadStaticInfo and the server-derived counts set by
    /// HandleYongZheInfo. A -1 in an integer field means it has not been filled yet, and the entry
    /// checks skip the remaining-count test while MaxEnterNum or enterCount is still -1.
    /// </summary>
    public class YongZheData
    {
        public ListView<ActivityAllVO> staticDataList = null;
        public ActivityAllVO CurVOData = null;
        public string AwardGoodsList = null;
        public string topRoleName = null;
        /// <summary>
        /// Starts as an empty list rather than null, so the countdown has a non-null list even when
        /// no config row matched the player's level.
        /// </summary>
        public List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();
        public int prepareTime = -1;
        public int minLevel = -1;
        public int maxLevel = -1;
        public int minZhuanSheng = -1;
        public int maxZhuanSheng = -1;
        public int zhanLi = -1;
        /// <summary>
        /// Config ActivityTime plus the VIP bonus; e.g. 2 + 1 gives 3, and with enterCount 3 the
        /// remaining 3 - 3 = 0 blocks entry.
        /// </summary>
        public int MaxEnterNum = -1;
        public int mapCode = -1;
        public int enterCount = -1;
        public int selfPoint = -1;
        public int topScore = -1;
    }

    protected const string n_ActivityLeftTimeSp = "ActivityLeftTimeSp";
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";

    protected UISprite m_ActivityLeftTimeSp;

    protected UILabel m_ActivityLeftTimeLb;

    private const string TeamEnter = "TeamEnter";
    private const string PipeiEnter = "PipeiEnter";
    TMButton m_TeamEnter;
    TMButton m_PipeiEnter;



    /// <summary>
    /// Seconds gathered since the last countdown tick; Update subtracts one per tick, so a leftover
    /// fraction carries into the next second.
    /// </summary>
    float m_TimeDelta = 0f;
    bool m_CountTime = false;
    YongZheData yongZheData;
    /// <summary>
    /// CanEnter and crossDay are written as out parameters by each countdown tick; CanEnter stays
    /// false until the first tick, so any click before it is refused.
    /// </summary>
    bool CanEnter = false;
    bool crossDay = false;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_YongZheZhiLu;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }


    public override void Open()
    {
        base.Open();
    }



    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.XueSeChengBao, false);
        m_ActivityLeftTimeSp = GetSprite(n_ActivityLeftTimeSp, m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);

        m_TeamEnter = GetTMButton(TeamEnter);
        m_PipeiEnter = GetTMButton(PipeiEnter);
        m_TeamEnter.MouseLeftButtonUp = (GameObject s) =>
        {
            if (Global.IsForbidFun(2900))
                return;

            if (Global.isKuaFuMap())
            {
                Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (TeamUIManager.HasTeam)
            {
                if (!CanEnter)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANSHIJIANDUANXUE5190"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }

                if (yongZheData.MaxEnterNum >= 0 && yongZheData.enterCount >= 0 && yongZheData.MaxEnterNum - yongZheData.enterCount <= 0)
                {
                    Super.HintMainText(Localization.Get("STR_BENRICISHUYIYONG5221"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }

                if (TeamUIManager.IsMeLeader)
                {
                    TeamUIManager.ShowConsumeGoodDialog(ActivityTeamType.XueSeChengBao, delegate(ActivityAllVO activityAllVo, byte actionEvent)
                    {
                        switch (actionEvent)
                        {
                            case 1:
                                TeamUIManager.TeamEnterHandler(4);
                                this.Close();
                                break;
                            case 2:
                                break;
                            case 3:
                                TeamUIManager.TeamEnterHandler(4);
                                this.Close();
                                break;
                            case 4:
                                break;
                        }
                    });
                }
                else
                {
                    TeamUIManager.TeamEnterHandler(4);
                    this.Close();
                }
            }
            else
            {
                TMUITool.MessageBox(Localization.Get("STR_SHIFOUKAIQIZUDUI5222"), delegate(GameObject g)
                {
                    if (TeamUIManager.IsMeLeader)
                    {
                        TeamUIManager.ShowConsumeGoodDialog(AldaRix.GameEngine.Logic.ActivityTeamType.XueSeChengBao, delegate(ActivityAllVO activityAllVo, byte actionEvent)
                        {
                            switch (actionEvent)
                            {
                                case 1:
                                    TeamUIManager.TeamEnterHandler(4);
                                    this.Close();
                                    break;
                                case 2:
                                    break;
                                case 3:
                                    TeamUIManager.TeamEnterHandler(4);
                                    this.Close();
                                    break;
                                case 4:
                                    break;
                            }
                        });
                    }
                    else
                    {
                        TeamUIManager.TeamEnterHandler(4);
                        this.Close();
                    }
                });
            }
        };
        m_PipeiEnter.MouseLeftButtonUp = (GameObject s) =>
        {
            TeamUIManager.AutoMatchHandler(4);
        };
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // RefreshStaticUI here sees only config values unless a reply has already arrived; the
        // dynamic list is built later, when HandleYongZheInfo receives the asynchronous reply.
        base.OnUILoadFinish(bSuccess);
        LoadStaticInfo();//先
        StartCount(true);//后 

        RequesYongZheInfo();

        RefreshStaticUI();
        SetDescWidth(600);
        RefreshMatchState();
    }

    void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0;

        if (updateImmediately)
            UpdateOneSec();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;

            // At most one tick per frame. With 0.4 s frames the delta goes 0.4, 0.8, 1.2, ticks,
            // and keeps 0.2.
            if (m_TimeDelta > 1.0f)
            {
                UpdateOneSec();
                m_TimeDelta--;
            }
        }
    }



    public override void Close()
    {
        // Stops the countdown so a closed window does no more per-second work, and resets the
        // delta so a reopen starts from zero.
        m_CountTime = false;
        m_TimeDelta = 0;
        base.Close();
    }

    /// <summary>
    /// Each tick also recomputes CanEnter and crossDay from the begin times and preparation time;
    /// if the label is missing, neither is updated and CanEnter keeps its last value.
    /// </summary>
    void UpdateOneSec()
    {
        if (m_ActivityLeftTimeLb)
            m_ActivityLeftTimeLb.text = ActivityTipManager.GetActivityTimeStr(yongZheData.beginTimeList, yongZheData.prepareTime, out CanEnter, out crossDay);
    }

    /// <summary>
    /// Same gates, in the same order, as the team button's path when the player is already in a
    /// team; the remaining-count test is skipped while either count is negative, e.g. before the
    /// server reply arrives.
    /// </summary>
    protected override void OnBtnEnterClick(GameObject go)
    {
        if (Global.IsForbidFun(2900))
            return;

        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (!CanEnter)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANSHIJIANDUANXUE5190"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (yongZheData.MaxEnterNum >= 0 && yongZheData.enterCount >= 0 && yongZheData.MaxEnterNum - yongZheData.enterCount <= 0)
        {
            Super.HintMainText(Localization.Get("STR_BENRICISHUYIYONG5221"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        // Hands over the config row picked by LoadStaticInfo, which is null when no row matched.
        ActivityItemXSCB.EnterFubenHandler(yongZheData.CurVOData);
    }

    void OnBagNotEnoughCancelHandle()
    {
        if (Global.GetMapSceneUIClass() == SceneUIClasses.PaTa)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, false, false, true, true);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTaInfo, false, false, true, true);

            Global.GlobalEventDispatcher.dispatchEvent(new PlayGameContolEvent(PlayGameControlEvents.EventFuBen,
                new ScriptEventArgs()
                {
                    NpcID = 1000000,
                    ScriptID = 10,
                    Hint = 0
                }));
        }
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        // After the base handling, also closes the window registered under this logic's own window
        // type.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_YongZheZhiLu, false, false, true, true);
    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_BLOODCASTLEUI_PATH;
    }

    private void RequesYongZheInfo()
    {
        GameInstance.Game.SpriteBloodCastleInfo();
    }

    private void RefreshStaticUI()
    {
        // Base info is skipped when no config row matched. The enter button is then enabled unless
        // the remaining entries are exactly zero; e.g. MaxEnterNum 3 and enterCount 3 disables it.
        if (yongZheData.CurVOData != null)
            SetBaseInfo(yongZheData.CurVOData);

        ((Behaviour)m_BtnEnter).enabled = (yongZheData.beginTimeList != null) && (yongZheData.MaxEnterNum - yongZheData.enterCount) != 0;
    }

    /// <summary>
    /// Runs on each server reply and rebuilds the whole info list from the selected config row, the
    /// entry counts and the required goods.
    /// </summary>
    private void RefreshDynamicUI()
    {
        List<String> listInfo = new List<String>();
        if (yongZheData != null && yongZheData.CurVOData != null)
        {
            listInfo.Add(String.Format(Localization.Get("STR_JINRUDENGJI288"), Global.SetLevel(yongZheData.CurVOData.MinLevel,true), Global.SetLevel(yongZheData.CurVOData.MaxLevel,true)));
            listInfo.Add(String.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), yongZheData.CurVOData.HuoDongTime));
            listInfo.Add(String.Format(Localization.Get("STR_HUODONGRENSHU5211"), yongZheData.CurVOData.HuoDongNum));
        }

        // Both stay 0 without a config row, so the entry line then reads 0 of 0.
        int restTimes = 0;
        int maxTimes = 0;
        if (yongZheData != null && yongZheData.CurVOData != null)
            AldaRix.GameEngine.Logic.ActivityTipManager.GetActivityTimesInfo(yongZheData.CurVOData, out restTimes, out maxTimes);
        // Shows used entries as max minus rest; e.g. rest 1 of max 3 shows 2 of 3.
        listInfo.Add(String.Format(Localization.Get("STR_JINRUCISHU5213"), (maxTimes - restTimes), maxTimes));

        if (yongZheData != null && yongZheData.CurVOData != null)
        {
            string needGoodStr = yongZheData.CurVOData.NeedGoods;
            if (!string.IsNullOrEmpty(needGoodStr))
            {
                string[] splits = needGoodStr.Split(new char[] { ',' });
                // NeedGoods must have the form id,count; any other shape adds no cost line. A part
                // that is not an integer makes int.Parse throw.
                if (splits.Length == 2)//goodsId,goodsCount
                {
                    GoodsData needgoodsData = new GoodsData();
                    needgoodsData.GoodsID = int.Parse(splits[0]);
                    needgoodsData.GCount = int.Parse(splits[1]);

                    int totalGoodsCount = GoodsManager.GetTotalGoodsCountByID(needgoodsData.GoodsID);

                    // The name gets a red color tag when the bag total is below the required
                    // count; otherwise the tag comes from GetColorFromQuality.
                    listInfo.Add(Localization.Get("STR_JINRUXIAOHAO289") + (totalGoodsCount < needgoodsData.GCount ? "[f94f4f]" : GetColorFromQuality(needgoodsData.Quality)) + GetGoodsName(needgoodsData.GoodsID) + "x" + needgoodsData.GCount);
                    // A new icon is fetched on every reply and parented to the info grid's third
                    // child.
                    GoodsIcon icon = GoodIconManager.GetGoodsIcon();
                    icon.goodsData = needgoodsData;
                    icon.SetIconParent(m_InfoGridTrans.GetChild(2));
                    icon.NeedGoodsCount = needgoodsData.GCount;

                    icon.transform.localPosition = new Vector3(97, -48, 0);
                    icon.transform.localScale = new Vector3(0.3f, 0.3f, 0);
                    icon.BackgroundSprite.gameObject.SetActive(true);
                    ((Component)icon.GoodsNum).gameObject.SetActive(false);

                    // The tooltip shows the goods data captured on this icon.
                    icon.OnMouseButtonUp = delegate (GameObject s)
                    {
                        TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
                    };

                }
            }
        }

        SetInfoData(listInfo);
    }

    private string GetGoodsName(int id)
    {
        // Reads the title from the GoodVO config table by goods id.
        GoodVO gv = ConfigVO<GoodVO>.Instance.GetData(id);
        return gv.Title;
    }

    public string GetColorFromQuality(int i)
    {
        // Maps quality 0 to 5 to fixed color tags; any other value gives white.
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

    private bool IsOverZhanLi()
    {
        int nowZhanLi = AldaRix.GameEngine.Logic.Global.Data.roleData.CombatForce;
        return nowZhanLi >= yongZheData.zhanLi;
    }

    public void HandleYongZheInfo(string nSelfScore, int nEnterNum, string strName, string nTopScore)
    {
        // Creates the holder if the reply comes before LoadStaticInfo.
        if (yongZheData == null)
            yongZheData = new YongZheData();

        int score = int.Parse(nTopScore);
        yongZheData.enterCount = nEnterNum;
        yongZheData.selfPoint = int.Parse(nSelfScore);
        yongZheData.topRoleName = strName;
        // A negative top score is clamped to 0, e.g. -1 becomes 0; the player's own score is
        // stored as parsed.
        yongZheData.topScore = score >= 0 ? score : 0;

        RefreshDynamicUI();
    }

    /// <summary>
    /// Picks the first config row whose level range holds the player's level. The row's open times,
    /// ready time, level range, entry limit, combat-power threshold, awards and map are copied into
    /// yongZheData.
    /// </summary>
    private void LoadStaticInfo()
    {
        if (yongZheData == null)
            yongZheData = new YongZheData();

        yongZheData.staticDataList = GetVoData(AldaRix.GameEngine.Logic.ActivityTeamType.XueSeChengBao);
        int minLevel = yongZheData.staticDataList[0].MinLevel;

        for (int i = 0; i < yongZheData.staticDataList.Count; ++i)
        {
            ActivityAllVO item = yongZheData.staticDataList[i];
            int min = item.MinLevel;
            int max = item.MaxLevel;
            int nowLevle = AldaRix.GameEngine.Logic.Global.Data.roleData.Level;

            // A player below row 0's MinLevel matches on the first pass, so takes row 0. E.g. with
            // rows 100-199 and 200-299, level 250 gets the second row and level 50 the first.
            if ((nowLevle >= min && nowLevle <= max) || nowLevle < minLevel)
            {
                string openTime = item.OpenTime;
                string[] vipAddEnterCountValues = ConfigSystemParam.GetSystemParamByName("VIPEnterDaimonSquareCountAddValue", true).Split(new char[] { ',' });

                yongZheData.CurVOData = item;
                yongZheData.beginTimeList = UIHelper.ParserTimeListString(openTime);
                yongZheData.prepareTime = item.ReadyTime;
                yongZheData.minLevel = min;
                yongZheData.maxLevel = max;
                yongZheData.MaxEnterNum = item.ActivityTime + AldaRix.GameEngine.Logic.VipManager.GetVIPBloodCast();
                yongZheData.zhanLi = item.ComZhanLi;
                yongZheData.AwardGoodsList = item.AwardGoods;
                yongZheData.mapCode = item.HuoDongMap;
                break;
            }
        }
    }

    /// <summary>
    /// The button text follows the match state only while the current team target is 4, the value
    /// both buttons pass to TeamUIManager. Any other target shows the default text, and other match
    /// states leave the text unchanged.
    /// </summary>
    public void RefreshMatchState()
    {
        if (TeamUIManager.CurTeamTarget == 4)
        {
            switch (TeamUIManager.MatchState)
            {
                case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                    m_PipeiEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
                    break;
                case TeamUIManager.NewTeamAutoMatchState.Matching:
                    m_PipeiEnter.Text = Localization.Get("STR_QUXIAOPIPEI1006");
                    break;
            }
        }
        else
        {
            m_PipeiEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
        }

    }
}
