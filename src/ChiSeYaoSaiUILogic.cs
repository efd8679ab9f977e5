/*
 * Shows an activity window: entry level band, schedule, countdown, rewards, remaining places and
 * score records. Open loads the layout, and InitializeComponent binds widgets and handlers, then
 * calls InitData. InitData sends a server request, picks a config row for the player's level,
 * fills the static labels and starts the TimerOut coroutine. TimerOut reads beginTimeList and
 * PrepareTime every half second to refresh the countdown. NotifyHuoDongData fills the records and
 * place counts and uses PlayerMaxNum, which InitData must have set first. Close resets this shared
 * state and stops the coroutine.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using System.Collections;
using UnityEngine;

/// <summary>
/// 赤蛇妖骚 界面
/// </summary>
public class ChiSeYaoSaiUILogic : SelroRel
{    
    private const string Btn_Help = "Btn_Help";    
    private const string Btn_Submit = "Btn_Submit";   
    private const string Btn_CloseHelp = "Btn_CloseHelp";           
    private const string Spr_HelpBak = "Spr_HelpBak";
    private const string Lbl_ActivityName = "Lbl_ActivityName";
    private const string Lbl_ActivityLeftTime = "Lbl_ActivityLeftTime";
    private const string Lbl_ActivitInfoTitle = "Lbl_ActivitInfoTitle";
    private const string Lbl_ActivitRecordTitle = "Lbl_ActivitRecordTitle";
    private const string Lbl_ActivitAwardTitle = "Lbl_ActivitAwardTitle";
    private const string Lbl_NeedLevel = "Lbl_NeedLevel";
    private const string Lbl_NeedTime_LeftCount = "Lbl_NeedTime_LeftCount";
    private const string Lbl_NeedZhanDouLi = "Lbl_NeedZhanDouLi";
    private const string Lbl_TopRecord = "Lbl_TopRecord";
    private const string Lbl_MyRecord = "Lbl_MyRecord";
    private const string Lbl_ActivityHelp = "Lbl_ActivityHelp";
    private const string Lbl_SecCenterLabel = "Lbl_SecCenterLabel";
    private const string HelpPart = "HelpPart";
    private const string ActivityInfoGrid = "ActivityInfoGrid";
    private const string ActivityRecordGrid = "ActivityRecordGrid";
    private const string ActivityAwardGrid = "ActivityAwardGrid";
    private const string NetImg_AcitvityIcon = "NetImg_AcitvityIcon";
    private const string CloseBtn = "Close_Button";

    /// <summary>
    /// Set only after a successful layout load and cleared in Close, so callers can test it for
    /// null to know whether the window is live.
    /// </summary>
    public static ChiSeYaoSaiUILogic Instance = null;

    private TMButton m_Btn_Help;    
    private TMButton m_Btn_Submit;   
    private TMButton m_Btn_CloseHelp;    
    private UISprite m_Spr_HelpBak;    
    private UILabel m_Lbl_ActivityName;
    private UILabel m_Lbl_ActivityLeftTime;
    private UILabel m_Lbl_ActivitInfoTitle;
    private UILabel m_Lbl_ActivitRecordTitle;
    private UILabel m_Lbl_ActivitAwardTitle;
    private UILabel m_Lbl_NeedLevel;
    private UILabel m_Lbl_NeedTime_LeftCount;
    private UILabel m_Lbl_NeedZhanDouLi;
    private UILabel m_Lbl_TopRecord;
    private UILabel m_Lbl_MyRecord;
    private UILabel m_Lbl_ActivityHelp;
    private UILabel m_Lbl_SecCenterLabel;
    private GameObject m_HelpPart;
    private UIGrid m_ActivityInfoGrid;
    private UIGrid m_ActivityRecordGrid;
    private UIGrid m_ActivityAwardGrid;
    private ShowNetImage m_NetImg_AcitvityIcon;
    private TMButton m_CloseBtn;

    /// <summary>
    /// Start times in seconds since midnight; TimerOut assumes they are in ascending order.
    /// </summary>
    private System.Collections.Generic.List<int> beginTimeList = null;
    /// <summary>
    /// Length in seconds of the entry window after a start time; zero or less leaves the countdown
    /// label untouched.
    /// </summary>
    private int PrepareTime = 0;
    private int _mapCode = 0;
    /// <summary>
    /// Capacity used to turn the server's taken-places count into free places; it stays 0 until
    /// InitData finds a config row.
    /// </summary>
    private int PlayerMaxNum = 0;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.NONE;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Reopening an open window closes it first, so lists, timers and Instance are reset before
        // the layout loads again.
        if (this.isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_ACTIVITY_CHISEYAOSAI_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (bSuccess)
        {
            Instance = this;
        }
    }

    public override void Close()
    {
        base.Close();
        // Stops TimerOut so it cannot keep writing to labels of a closed window.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        if (beginTimeList != null)
            beginTimeList.Clear();
        PrepareTime = 0;
        _mapCode = 0;

        Instance = null;
    }

    /// <summary>
    /// On load failure the window closes at once. Otherwise every widget is looked up by its name
    /// constant before the handlers are attached, and InitData runs last because it writes to those
    /// widgets.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_Btn_Help = GetTMButton(Btn_Help);
        m_Btn_Submit = GetTMButton(Btn_Submit);
        m_Btn_CloseHelp = GetTMButton(Btn_CloseHelp);
        m_Spr_HelpBak = GetSprite(Spr_HelpBak);
        m_Lbl_ActivityName = GetLabel(Lbl_ActivityName);
        m_Lbl_ActivityLeftTime = GetLabel(Lbl_ActivityLeftTime);
        m_Lbl_ActivitInfoTitle = GetLabel(Lbl_ActivitInfoTitle);
        m_Lbl_ActivitRecordTitle = GetLabel(Lbl_ActivitRecordTitle);
        m_Lbl_ActivitAwardTitle = GetLabel(Lbl_ActivitAwardTitle);
        m_Lbl_NeedLevel = GetLabel(Lbl_NeedLevel);
        m_Lbl_NeedTime_LeftCount = GetLabel(Lbl_NeedTime_LeftCount);
        m_Lbl_NeedZhanDouLi = GetLabel(Lbl_NeedZhanDouLi);
        m_Lbl_TopRecord = GetLabel(Lbl_TopRecord);
        m_Lbl_MyRecord = GetLabel(Lbl_MyRecord);
        m_Lbl_SecCenterLabel = GetLabel(Lbl_SecCenterLabel);
        m_Lbl_ActivityHelp = GetLabel(Lbl_ActivityHelp);
        m_HelpPart = GetGameObject(HelpPart);
        m_ActivityInfoGrid = GetGrid(ActivityInfoGrid);
        m_ActivityRecordGrid = GetGrid(ActivityRecordGrid);
        m_ActivityAwardGrid = GetGrid(ActivityAwardGrid);
        m_NetImg_AcitvityIcon = GetNetImage(NetImg_AcitvityIcon);
        m_CloseBtn = GetTMButton(CloseBtn);

        m_Btn_Help.MouseLeftButtonUp = delegate(GameObject s)
        {
            m_HelpPart.SetActive(true);
        };
        m_Btn_CloseHelp.MouseLeftButtonUp = delegate(GameObject s)
        {
            m_HelpPart.SetActive(false);
        };
        m_Btn_Submit.MouseLeftButtonUp = delegate(GameObject s)
        {
            int npcid = -1;
            bool bTopIsTeamMember = Global.LeaveTeamEnter(npcid, delegate
            {
                GameInstance.Game.SpriteRunNPCScript(-1, 400);
                return;
            }, true);
            //如果自身没有队伍或者是队长，直接发请求就好了
            if (!bTopIsTeamMember )
            {
                GameInstance.Game.SpriteRunNPCScript(-1, 400);
            }
        };
        this.m_CloseBtn.MouseLeftButtonUp = delegate(GameObject go)
        {
            this.Close();
        };

        beginTimeList = new System.Collections.Generic.List<int>();
        PrepareTime = 0;
        _mapCode = 0;
        this.m_Lbl_ActivityName.text = TMUITool.GetStringByLocalization("STR_CHISEYAOSAI");
        this.m_Lbl_ActivitInfoTitle.text = TMUITool.GetStringByLocalization("STR_HUODONGXINXI");
        this.m_Lbl_ActivitRecordTitle.text = TMUITool.GetStringByLocalization("STR_HUODONGTONGJI");
        this.m_Lbl_ActivitAwardTitle.text = TMUITool.GetStringByLocalization("STR_HUODONGJIANGLI");
        this.m_Lbl_SecCenterLabel.text = string.Empty;
        this.m_NetImg_AcitvityIcon.URL = "NetImages/GameRes/MU2Images/Activity/ChiSeYaoSaiPeiTu.png";
        InitData();
    }

    public void InitData()
    {
        GameInstance.Game.SpriteGetTheKingOfPKActivityInfoCmd();

        PrepareTime = 0;
        // Config rows are scanned in order. The first row whose MinLevel..MaxLevel range holds the
        // role level wins; if none matches, the first row is used. For example, with rows 1-50 and
        // 51-100, a level-60 role gets the second row, and a level-120 role gets the first.
        AldaRix.Common.ListView<ArenaBattleVO> list = ArenaBattleVO.GetAllData();
        if (list == null)
            return;
        ArenaBattleVO tmp = list.Count > 0 ? list[0] : null;
        if (list != null && list.Count > 0)
        {
            foreach (ArenaBattleVO data in list)
            {
                int minLevel = data.MinLevel;
                int maxLevel = data.MaxLevel;
                if (Global.Data.roleData.Level >= minLevel && Global.Data.roleData.Level <= maxLevel)
                {
                    tmp = data;
                    break;
                }
            }
        }

        // Only reachable with an empty list; the window then keeps its default labels and no timer
        // starts.
        if (tmp == null)
            return;
        this.m_Lbl_ActivityHelp.text = TMUITool.GetStringByLocalization("STR_CHISEYAOSAI_MIAOSHU");
        this.m_Spr_HelpBak.height = 342;
        int minLevel1 = tmp.MinLevel;
        string hour = tmp.TimePoints;
        // The raw TimePoints text is shown unchanged in the time label, while the parsed list
        // drives the countdown.
        this.beginTimeList = UIHelper.ParserTimeArrayString2(hour);
        PrepareTime = tmp.WaitingEnterSecs;
        string rewards = tmp.Award;
        PlayerMaxNum = tmp.MaxEnterNum;

        string strLevel = string.Empty;
        // The band is coloured one way when the role level lies inside it and red-brown when it
        // does not; the fallback row can fall in the second case.
        if (Global.Data.roleData.Level >= minLevel1 && Global.Data.roleData.Level <= tmp.MaxLevel)
            strLevel = "[D8BE96FF]" + Global.SetLevel(minLevel1, true, true) + "-" + Global.SetLevel(tmp.MaxLevel, true, true) + "[-]";
        else 
            strLevel = "[9e2d1e]" + Global.SetLevel(minLevel1, true, true) + "-" + Global.SetLevel(tmp.MaxLevel, true, true) + "[-]";
        
        this.m_Lbl_NeedLevel.text = Global.GetLang(string.Format(TMUITool.GetStringByLocalization("STR_JINRUDENGJI"), strLevel));
        this.m_Lbl_NeedTime_LeftCount.text = Global.GetLang(string.Format(TMUITool.GetStringByLocalization("STR_HUODONG_TIME"), hour));

        //显示活动奖励
        System.Collections.Generic.List<GoodsData> vecAward = UIHelper.ParseRewardGoodsList(rewards, 0, int.MaxValue);
        AddAwardGoods(vecAward);
        // Started last, after beginTimeList and PrepareTime are filled; the loop ends by itself if
        // the list is empty.
        StartCoroutine(TimerOut(), "ChiSeYaoSaiUILogic.TimerOut", false);
    }

    private IEnumerator TimerOut()
    {
        // Both start at 0, so the first pass always computes the current slot, because nextTime <=
        // currentTime.
        int beginTime = 0;
        int nextTime = 0;

        while (true)
        {
            if (m_Lbl_ActivityLeftTime == null || beginTimeList == null || beginTimeList.Count == 0)
                break;

            System.DateTime now = Global.GetCorrectDateTime();
            // Seconds since midnight on the corrected clock. For example, 14:20:05 gives 51605.
            int currentTime = now.Hour * 3600 + now.Minute * 60 + now.Second;
            bool noCanfig = false;
            // The slot is recomputed only when the clock leaves [beginTime, nextTime), not on
            // every tick.
            if (currentTime < beginTime || nextTime <= currentTime)
            {
                noCanfig = false;
                if (beginTimeList == null)
                {

                    noCanfig = true;
                }
                else if (beginTimeList.Count == 1)
                {
                    // With one start time the slot begins there. nextTime is today's start, or
                    // tomorrow's (+86400) once it has passed. With [72000] at 50000, both are
                    // 72000 and the open countdown shows 22000.
                    beginTime = beginTimeList[0];
                    if (currentTime <= beginTimeList[0])
                    {
                        nextTime = beginTimeList[0];
                    }
                    else
                    {
                        nextTime = beginTimeList[0] + 24 * 3600;
                    }
                }
                else if (beginTimeList.Count >= 2)
                {
                    // With two or more times, the slot between the neighbours that hold the
                    // current time is found. For example, with [36000, 72000] at 50000 the slot is
                    // 36000..72000.
                    beginTime = beginTimeList[0];
                    nextTime = beginTimeList[beginTimeList.Count - 1];
                    if (currentTime >= beginTime && currentTime < nextTime)
                    {
                        for (int i = 0; i < beginTimeList.Count - 1; i++)
                        {
                            if (currentTime >= beginTimeList[i] && currentTime < beginTimeList[i + 1])
                            {
                                beginTime = beginTimeList[i];
                                nextTime = beginTimeList[i + 1];
                                break;
                            }
                        }
                    }
                    else if (currentTime < beginTime)
                    {
                        // Before the first start, the previous slot is taken as yesterday's last
                        // start. For [36000, 72000] at 30000, beginTime is -14400 and nextTime is
                        // 36000.
                        beginTime = nextTime - 24 * 3600;
                        nextTime = beginTimeList[0];
                    }
                    else
                    {
                        // After the last start, the slot runs to tomorrow's first start. At 80000,
                        // beginTime is 72000 and nextTime is 122400.
                        beginTime = nextTime;
                        nextTime = beginTimeList[0] + 24 * 3600;
                    }

                }
            }

            // With no entry window configured, the label keeps its previous text.
            if (noCanfig || PrepareTime <= 0)
            {
            }
            else if (currentTime >= beginTime && beginTimeList.Count == 2 && beginTimeList[1] >= currentTime && currentTime >= beginTimeList[0])
            {
                // Only a two-entry schedule inside its two times takes this branch, which counts
                // down to the second time.
                m_Lbl_ActivityLeftTime.text = "[677880]" + TMUITool.GetStringByLocalization("STR_ENTER_COPY_COUNT_SAODANG") +
                                          "[-]" + UIHelper.FormatSecs((nextTime - currentTime), "-");
            }
            else if (currentTime >= beginTime && (PrepareTime + beginTime) >= currentTime)
            {
                // Within PrepareTime seconds after a start, this shows the remaining entry time.
                // For example, with beginTime 36000, PrepareTime 300 and current 36100, it shows
                // 200.
                m_Lbl_ActivityLeftTime.text = "[677880]" + TMUITool.GetStringByLocalization("STR_RUCHANG_TIME") + 
                    "[-] [3eb431]" + UIHelper.FormatSecs(((beginTime + PrepareTime) - currentTime), "-") + "[-]";
            }
            else if (nextTime >= currentTime)
            {
                // Otherwise it counts down to the next start. For example, at 80000 with nextTime
                // 122400, it shows 42400.
                m_Lbl_ActivityLeftTime.text = "[677880]" + TMUITool.GetStringByLocalization("STR_OPEN_TIME") + "[-][9e2d1e]" +
                          UIHelper.FormatSecs((nextTime - currentTime), string.Empty) + "[-]";
            }

            // A half-second tick keeps the seconds display from lagging by a full second.
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Clears the grid, then adds one icon per reward in list order.
    /// </summary>
    private void AddAwardGoods(System.Collections.Generic.List<GoodsData> list)
    {
        m_ActivityAwardGrid.ClearListBox();
        for (int i = 0; i < list.Count; ++i)
        {
            GoodsIcon icon = GoodIconManager.GetGoodsIcon();
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(list[i].GoodsID);
            // Only rewards found in the goods config get the data that shows a tip on tap; unknown
            // IDs show an icon that is not tappable.
            if (vo != null)
            {
                icon.goodsData = list[i];
                icon.OnMouseButtonUp = (GameObject s) =>
                {
                    TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, icon.goodsData);
                };
            }
            else
            {
                icon.GoodsId = list[i].GoodsID;
            }
            //将物品添加到  拥有的物品列表中
            m_ActivityAwardGrid.AddChildToListBox(icon);
        }
    }

    /// <summary>
    /// Every argument arrives as text. "-1" or empty means no data, so the top name falls back to a
    /// localized placeholder and "-1" scores show as "0".
    /// </summary>
    public void NotifyHuoDongData(string nSelfScore,int nEnterNum,string strName,string LastPlayerNum)
    {
        if ("-1" == strName || string.IsNullOrEmpty(strName) || strName.Equals(string.Empty))
        {
            strName = TMUITool.GetStringByLocalization("STR_Common_None");
        }
        if ("0" == nSelfScore || "-1" == nSelfScore)
        {
            nSelfScore = "0";
        }

        string LeftCount = string.Empty;
        int leftNum = PlayerMaxNum;
        // Empty, "-1" or "0" for places taken shows every place as free.
        if (string.IsNullOrEmpty(LastPlayerNum) || LastPlayerNum == "-1" || LastPlayerNum == "0")
        {
            LeftCount = PlayerMaxNum.ToString() + "/" + PlayerMaxNum.ToString();
        }
        else
        {
            // int.Parse throws on non-numeric text. For example, with PlayerMaxNum 20, "5" gives
            // 15/20 and an enabled button, while "20" gives 0/20.
            leftNum = this.PlayerMaxNum - int.Parse(LastPlayerNum);
            LeftCount = leftNum.ToString() + "/" + PlayerMaxNum.ToString();
        }
        // Zero or fewer free places disables the submit button
        // and draws the count in red.
        if (leftNum <= 0)
        {
            this.m_Btn_Submit.isEnabled = false;
            LeftCount = "[9e2d1e]" + LeftCount + "[-]";
        }
        else
        {
            this.m_Btn_Submit.isEnabled = true;
            LeftCount = "[D8BE96FF]" + LeftCount + "[-]";
        }

        this.m_Lbl_NeedZhanDouLi.text = "[677880]" + TMUITool.GetStringByLocalization("STR_LAST_NUM") + "[-]" + LeftCount;

        this.m_Lbl_TopRecord.text = Global.GetLang(string.Format(TMUITool.GetStringByLocalization("STR_ZUIGAODEFEN"), strName));
        this.m_Lbl_MyRecord.text = "[677880]" + TMUITool.GetStringByLocalization("STR_WODEJIFEN") + "[-][fff1d4]" + nSelfScore + "[-]";
    }    


}
