/*
 * Shows a boss-altar activity window for the config row whose ID is CurrentID, counting down to
 * the next boss time point and showing the boss count on the activity map. OnUILoadFinish copies
 * CurrentID from the VIP activity window if that window is open. Then InitData builds the sorted
 * list of spawn seconds and the info rows, RequesServerInfo asks for the boss count, and
 * StartCount begins the per-second countdown. The count comes back through the CMD_SPR_CHECKBOSS
 * observer into SetBossNum, and OnEnterBtnClick uses it to choose which confirm handler the
 * message box calls.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Mellalia.Xml;
using UnityEngine;
using AldaRix.GameEngine.Common;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.Drawing;
using System;
using System.Collections.Generic;
using Server.Tools;
using GameEngine = AldaRix.GameEngine;
using AldaRix.GameEngine;

public class ActivityBossAltarUILogic : ActivityShowUIBaseLogic
{
    /// <summary>
    /// 注册网络通信处理函数: the altar's boss count (count:mapCode) reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // SetBossNum drops any reply whose map code differs from the current activity map.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_CHECKBOSS, e => SetBossNum(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
    }

    #region 分支
    protected TMButton m_EnterBtn;

    protected TMButton m_EnterBtn1;

    protected TMButton m_QuitBtn1;

    protected TMButton m_EnterBtn2;

    protected TMButton m_QuitBtn2;


    protected UISprite m_ActivityLeftTimeSp;
    protected UILabel m_ActivityLeftTimeLb;
    protected UILabel m_ResourceCountLb;
    protected UILabel m_ZuanShiCountLb1;
    protected UILabel m_ZuanShiCountLb2;
    protected GameObject m_Tips2;
    protected GameObject m_Tips1;
    #endregion

    #region 分支

    /// <summary>
    /// 进入按钮
    /// </summary>
    protected const string n_EnterBtn = "EnterBtn";

    /// <summary>
    /// 进入按钮1
    /// </summary>
    protected const string n_EnterBtn1 = "EnterBtn1";

    /// <summary>
    /// 退出按钮1
    /// </summary>
    protected const string n_QuitBtn1 = "QuitBtn1";

    /// <summary>
    /// 进入按钮2
    /// </summary>
    protected const string n_EnterBtn2 = "EnterBtn2";

    /// <summary>
    /// 退出按钮2
    /// </summary>
    protected const string n_QuitBtn2 = "QuitBtn2";

   
    protected const string n_ActivityLeftTimeSp = "ActivityLeftTimeSp";
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
    protected const string n_ResourceCountLb = "ResourceCountLb";
    protected const string n_ZuanShiCountLb1 = "ZuanShiCountLb1";
    protected const string n_ZuanShiCountLb2 = "ZuanShiCountLb2";
    protected const string n_Tips2 = "Tips2";
    protected const string n_Tips1 = "Tips1";
    #endregion

    #region 计时相关
    /// <summary>
    /// Seconds built up since the last tick; Update subtracts one per tick and keeps the remainder.
    /// </summary>
    private float m_TimeDelta = 0;
    private bool m_CountTime = false;
    /// <summary>
    /// Starts the timer from zero and, by default, fills the countdown label at once.
    /// </summary>
    private void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0;
        if (updateImmediately)
            UpdateOneSec();
    }
    #endregion

    #region 操作相关
    protected ActivityAllVO m_CurVO = null;
    protected ListView<ActivityAllVO> m_VODatas = null;
    /// <summary>
    /// Seconds since midnight of each boss time point, sorted ascending by InitData. Midnight is
    /// stored as 86400, so it counts as later than any time today.
    /// </summary>
    private List<int> mOpenTimePointSec = new List<int>();//点击进入时的时间点
    /// <summary>
    /// Copied from NeedVip in InitData. Until then it is -1, so the VIP check passes for any level
    /// of 0 or more.
    /// </summary>
    private int mVipLimit = -1;//进入的vip等级限制
    /// <summary>
    /// Set by SetBossNum from the server reply. It is 0 until that reply arrives, which sends the
    /// enter button to the second branch.
    /// </summary>
    private int mHasBossNum = 0;//地图中的BOSS数量
    private int currentID = 0;
    /// <summary>
    /// Chooses the config row that InitData loads; OnUILoadFinish copies it from the VIP activity
    /// window when that window is open.
    /// </summary>
    public int CurrentID { get { return currentID; } set { currentID = value; } }
    #endregion

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BossJiTan;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Finds the controls under m_ActivityPanel and wires the enter and quit buttons; data is
    /// loaded later, in OnUILoadFinish.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_EnterBtn = GetTMButton(n_EnterBtn, m_ActivityPanel);
        m_EnterBtn1 = GetTMButton(n_EnterBtn1, m_ActivityPanel);
        m_QuitBtn1 = GetTMButton(n_QuitBtn1, m_ActivityPanel);
        m_EnterBtn2 = GetTMButton(n_EnterBtn2, m_ActivityPanel);
        m_QuitBtn2 = GetTMButton(n_QuitBtn2, m_ActivityPanel);
        
        m_ActivityLeftTimeSp = GetSprite(n_ActivityLeftTimeSp, m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);
        m_ResourceCountLb = GetLabel(n_ResourceCountLb, m_ActivityPanel);
        m_ZuanShiCountLb1 = GetLabel(n_ZuanShiCountLb1, m_ActivityPanel);
        m_ZuanShiCountLb2 = GetLabel(n_ZuanShiCountLb2, m_ActivityPanel);
        m_Tips2 = GetGameObject(n_Tips2, m_ActivityPanel);
        m_Tips1 = GetGameObject(n_Tips1, m_ActivityPanel);
        m_EnterBtn.MouseLeftButtonUp = OnEnterBtnClick;
        m_EnterBtn1.MouseLeftButtonUp = OnEnterBtn1Click;
        m_QuitBtn1.MouseLeftButtonUp = OnQuitBtn1Click;
        m_EnterBtn2.MouseLeftButtonUp = OnEnterBtn2Click;
        m_QuitBtn2.MouseLeftButtonUp = OnQuitBtn2Click;
    }

    /// <summary>
    /// Blocks entry on a Global.isKuaFuMap(-1) map or below the VIP limit, then asks for
    /// confirmation. With bosses present, confirming calls OnEnterBtn1Click; otherwise it calls
    /// OnEnterBtn2Click. Both dialogs show the cost read from m_ResourceCountLb, which InitData
    /// filled from NeedGoods.
    /// </summary>
    private void OnEnterBtnClick(GameObject go)
    {
        if (GameEngine.Logic.Global.isKuaFuMap(-1))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        if (GameEngine.Logic.Global.Data.roleData.VIPLevel < mVipLimit)
        {
            Super.HintMainText(Localization.Get("STR_GUIZUDENGJIBUGOU5008"));
            return;
        }

        if (mHasBossNum > 0)
        {
            TMUITool.MessageBoxCanSelect(Localization.Get("STR_NINQUEDINGYAOJINRU2379"), (go1)=> OnEnterBtn1Click(go1), null, MsgBoxUILogic.MsgBoxBtnType.All, 40, int.Parse(m_ResourceCountLb.text));
        }
        else
        {
            TMUITool.MessageBoxCanSelect(Localization.Get("STR_MUQIANSHULIANGWEISHI5214"), (go1) => OnEnterBtn2Click(go1), null, MsgBoxUILogic.MsgBoxBtnType.All, 40, int.Parse(m_ResourceCountLb.text));
        }
    }

    //BossJiTan.xml 第一个分支确认按钮点击响应
    private void OnEnterBtn1Click(GameObject go)
    {
        // The cost is read back from the label text, so the label must hold an integer. With too
        // little money, the guide window opens and nothing else happens.
        if (GameEngine.Logic.Global.Data.roleData.UserMoney < Convert.ToInt32(m_ResourceCountLb.text))
        {
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            return;
        }
        // Clears any pending move target before entering.
        GameEngine.Logic.Global.destination = new Point(-1, -1);
        GameEngine.Logic.Global.destinationMapCode = -1;
        // When LeaveTeamEnter returns true, running the NPC script for HuoDongMap is left to the
        // callback; when it returns false, the script runs directly below.
        bool ret = GameEngine.Logic.Global.LeaveTeamEnter(-1, () =>
        {
            GameInstance.Game.SpriteRunNPCScript(m_CurVO.HuoDongMap, 600);
        }, true);
        if (!ret)
        {
            GameInstance.Game.SpriteRunNPCScript(m_CurVO.HuoDongMap, 600);
        }
        m_Tips1.SetActive(false);
    }


    //BossJiTan.xml 第一个分支退出按钮点击响应
    private void OnQuitBtn1Click(GameObject go)
    {
        m_Tips1.gameObject.SetActive(false);
    }


    //BossJiTan.xml 第二个分支确认按钮点击响应
    private void OnEnterBtn2Click(GameObject go)
    {
        // Same money check and entry path as OnEnterBtn1Click; only the tip that gets hidden
        // differs.
        if (GameEngine.Logic.Global.Data.roleData.UserMoney < Convert.ToInt32(m_ResourceCountLb.text))
        {
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            return;
        }
        GameEngine.Logic.Global.destination = new Point(-1, -1);
        GameEngine.Logic.Global.destinationMapCode = -1;
        bool ret = GameEngine.Logic.Global.LeaveTeamEnter(-1, () =>
        {
            GameInstance.Game.SpriteRunNPCScript(m_CurVO.HuoDongMap, 600);
        }, true);
        if (!ret)
        {
            GameInstance.Game.SpriteRunNPCScript(m_CurVO.HuoDongMap, 600);
        }
        m_Tips2.SetActive(false);
    }

    //BossJiTan.xml 第二个分支退出按钮点击响应
    private void OnQuitBtn2Click(GameObject go)
    {
        m_Tips2.gameObject.SetActive(false);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Order matters here. CurrentID must be copied before InitData reads it, and InitData must
        // set m_CurVO before RequesServerInfo and StartCount use it.
        base.OnUILoadFinish(bSuccess);
        //非VIP界面虚弱不可进入 // 进入按钮由VIP界面提供入口跳转
        m_BtnEnter.gameObject.SetActive(false);

        // Without an open VIP activity window, CurrentID keeps its current value.
        if (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_VipActivityUIlogic) is ActivityVipUILogic logic && logic.isOpen())
        {
            CurrentID = logic.CurrentID;
        }

        //vipui_v2.xml根据点击进入的ID带入数据
        InitData();
        RequesServerInfo();
        StartCount();
    }

    /// <summary>
    /// Calls UpdateOneSec at most once per frame after more than a second builds up, keeping the
    /// remainder.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            if (m_TimeDelta > 1)
            {
                UpdateOneSec();
                m_TimeDelta -= 1;
            }
        }
    }

    /// <summary>
    /// Stops the timer before the base close, so Update stops ticking.
    /// </summary>
    public override void Close()
    {
        m_CountTime = false;
        m_TimeDelta = 0;
        base.Close();
    }

    /// <summary>
    /// Takes the first time point later than now from the sorted list and shows the seconds left.
    /// Example: points 36000 and 72000 at 50000 s past midnight give 22000; at 23:00 (82800), a
    /// midnight point stored as 86400 gives 3600. With no later point, openTime stays 0 and the
    /// value passed to UIHelper.FormatSecs2 is zero or negative.
    /// </summary>
    private void UpdateOneSec()
    {
        int openTime = 0;
        DateTime dt = Global.GetCorrectDateTime();
        int todaySecs = (int)dt.TimeOfDay.TotalSeconds;
        for (int i = 0; i < mOpenTimePointSec.Count; i++)
        {
            if (mOpenTimePointSec[i] > todaySecs)
            {
                openTime = mOpenTimePointSec[i];
                break;
            }
        }
        m_ActivityLeftTimeLb.text = string.Format(Localization.Get("STR_JUXIAGESHUAXIN286"), UIHelper.FormatSecs2(openTime - todaySecs, "00:00:00"));
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        // Closes after the base handling, which stops the timer.
        Close();
    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_BOSSJITANUI_PATH;
    }

    private void InitData()
    {
        // CurrentID must name an existing row, because m_CurVO is used below without a null check.
        m_CurVO = ConfigVO<ActivityAllVO>.Instance.GetData(CurrentID);
        ActivityTeamType type = (ActivityTeamType)m_CurVO.ActivityTeam;
        // For BossJiTan2, reads TimePoints from every Monster element in the activity map's
        // Monsters.Xml. For other types, reads, for each BossInfoVO, the TimePoints of the monster
        // with the same ID from its own map's file.
        if (type == ActivityTeamType.BossJiTan2)
        {
            XElement element = ConfigMap.GetGameMapSettingsXml(m_CurVO.HuoDongMap, Server.Tools.StringUtil.substitute("Monsters.Xml"));
            List<XElement> monsterList = XmlManager.GetXElementList(element, "Monster");
            if (monsterList != null && monsterList.Count > 0)
            {
                for (int j = 0; j < monsterList.Count; j++)//只需要计算配置有时间拾取的BOSS要出现的点
                {
                    if (monsterList[j] == null)
                    {
                        continue;
                    }

                    // TimePoints is split on '|'. A part that DateTime.TryParse rejects is
                    // skipped, and only the time of day of each parsed part is kept.
                    string[] timeStr = XmlManager.GetXElementAttributeStr(monsterList[j], "TimePoints").Split('|');
                    for (int i = 0; i < timeStr.Length; i++)
                    {
                        System.DateTime dateTime = System.DateTime.MinValue;
                        if (System.DateTime.TryParse(timeStr[i], out dateTime))
                        {
                            // Midnight becomes 86400 instead of 0, so it sorts last and counts as
                            // later than any moment today.
                            if (dateTime.TimeOfDay.TotalSeconds == 0)
                            {
                                mOpenTimePointSec.Add((int)TimeSpan.FromDays(1).TotalSeconds);
                            }
                            else
                            {
                                mOpenTimePointSec.Add((int)dateTime.TimeOfDay.TotalSeconds);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            var iter = ConfigVO<BossInfoVO>.Instance.GetData().GetEnumerator();
            while (iter.MoveNext())
            {
                var billBoard = iter.Current.Value;
                if (billBoard == null)
                    continue;

                var vo = ConfigVO<MonsterVO>.Instance.GetData(billBoard.ID);
                // The map comes from the monster config's MapCode passed through
                // GetNPCOrMonsterMapCodeByID, not from the activity map.
                int mapCode = GameEngine.Logic.Global.GetNPCOrMonsterMapCodeByID(vo.MapCode); //获取NPC的地图Code。

                XElement element = ConfigMap.GetGameMapSettingsXml(mapCode, Server.Tools.StringUtil.substitute("Monsters.Xml"));
                XElement ee = XmlManager.GetXElement(element, "Monster", "Code", billBoard.ID.ToString());
                string[] timeStr = XmlManager.GetXElementAttributeStr(ee, "TimePoints").Split('|');
                for (int i = 0; i < timeStr.Length; i++)
                {
                    System.DateTime dateTime = System.DateTime.MinValue;
                    if (System.DateTime.TryParse(timeStr[i], out dateTime))
                    {
                        if (dateTime.TimeOfDay.TotalSeconds == 0)
                        {
                            mOpenTimePointSec.Add((int)TimeSpan.FromDays(1).TotalSeconds);
                        }
                        else
                        {
                            mOpenTimePointSec.Add((int)dateTime.TimeOfDay.TotalSeconds);
                        }
                    }
                }
            }
        }
        // Sorting is needed because UpdateOneSec takes the first point later than now.
        mOpenTimePointSec.Sort((a, b) => a - b);

        // The cost label feeds both diamond labels and the money checks in the enter handlers.
        m_ResourceCountLb.text = m_CurVO.NeedGoods;
        m_ZuanShiCountLb1.text = m_ResourceCountLb.text;
        m_ZuanShiCountLb2.text = m_ResourceCountLb.text;
        SetBaseInfo(m_CurVO, true);
        SetDescWidth(600);

        mVipLimit = m_CurVO.NeedVip;
        m_EnterBtn.Label.text = string.Format(Localization.Get("STR_KEJINRU5216"), mVipLimit);

        // Rows 0 to 2 are set here; if formatting the level range throws, row 0 is skipped and an
        // error is logged. Row 3, the boss count, is written by RefreshHasBoss and shows 0 until
        // the server answers.
        Dictionary<int, string> list = new Dictionary<int, string>();
        try
        {
            if (m_CurVO.MaxLevel == -1)
                list.Add(0, string.Format(Localization.Get("STR_JINRUDENGJIYISHANG287"), GameEngine.Logic.Global.SetLevel(m_CurVO.MinLevel, true, true)));
            else
                list.Add(0, string.Format(Localization.Get("STR_JINRUDENGJI288"), GameEngine.Logic.Global.SetLevel(m_CurVO.MinLevel, true, true), GameEngine.Logic.Global.SetLevel(m_CurVO.MaxLevel, true, true)));
        }
        catch
        {
            MUDebug.LogError("BingHuo.xml战力区间配置错了");
        }

        list.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));
        list.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), m_CurVO.HuoDongNum));
        SetInfoData(list);

        RefreshHasBoss();
    }
    /// <summary>
    /// Rewrites info row 3 with mHasBossNum; it is called from InitData and from every SetBossNum
    /// call whose map matches.
    /// </summary>
    private void RefreshHasBoss()
    {
        ModifyInfoData(3, string.Format(Localization.Get("STR_SHOULINGSHULIANG5217"), mHasBossNum));
    }

    private void RequesServerInfo()
    {
        // Asks for the boss count on HuoDongMap; the reply reaches SetBossNum through the
        // CMD_SPR_CHECKBOSS observer.
        GameInstance.Game.SpriteCheckBoss(m_CurVO.HuoDongMap);
    }

    /// <summary>
    /// Replies for other maps are ignored, so only the current activity map's count is shown. The
    /// new count also decides which branch OnEnterBtnClick takes.
    /// </summary>
    public void SetBossNum(int bossNum, int mapCode)
    {
        if (m_CurVO.HuoDongMap != mapCode)
            return;
        mHasBossNum = bossNum;
        RefreshHasBoss();
    }
}
