/*
 * Drives the crystal activity window. On open it may ask the server for cross-server entry
 * conditions and for the remaining gather count, picks the activity entry for the role's level,
 * and parses its open times. After the prefab loads, it fills the base info, starts a
 * once-per-second countdown driven by Update, and builds the info lines once a gather count is
 * known. Entering is blocked while the cross-server request is pending, until HandleMsg clears
 * isSend. HandleXingChenInfo refreshes the info whenever a new count is passed in.
 */
#pragma warning disable 0414, 0067
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;


using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

/// <summary>
///@description     星辰幻境界面
/// </summary>
public class ShuiJingHuanJingLogic : ActivityShowUIBaseLogic {
    #region 组件定义
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
    private const string RefreshTimeLb = "RefreshTimeLb";
    private const string InfoTitleLbInfo1 = "InfoTitleLbInfo1";
    private const string InfoTitleLbInfo2 = "InfoTitleLbInfo2";
    private UILabel m_RefreshTimeLb;
    protected UILabel m_ActivityLeftTimeLb;
    private UILabel m_InfoTitleLbInfo1;
    private UILabel m_InfoTitleLbInfo2;
    #endregion

    #region 变量定义
    /// <summary>
    /// Raised when the cross-server condition request goes out in Open and cleared only by
    /// HandleMsg; GotoMap returns at once while it is true.
    /// </summary>
    private bool isSend;
    private ActivityAllVO curActivityVo;
    protected int timeToOpen;
    private float m_TimeDelta = 0f;
    private bool m_CountTime = false;
    public List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();
    /// <summary>
    /// Map code passed to Global.KuaFuEnter; stays -1 when no activity entry was chosen.
    /// </summary>
    private int enterMapCode = -1;
    /// <summary>
    /// Emptied and reused by GetActivityTimeStr on each refresh.
    /// </summary>
    private StringBuilder m_StringBuilder = new StringBuilder();

    private int totalCaiJiNum;
    private int curCaiJiNum;
    private AldaRix.Drawing.Point enterPoint;
    private bool isTimeToBegin;
    private bool crossDay;
    #endregion

    #region 基础
    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_ShuiJingHuanJing;
    }
    public override E_UIWindow_Level UIWindowLevel() {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    public override void Open() {
        // isSend is only raised on this path, so on a cross-server map entering is never held back
        // by it.
        if (!Global.isKuaFuMap(-1, true))      //不是跨服地图时才请求
        {
            isSend = true;
            GameInstance.Game.SendRequestKuaFuCondition();
        }
        // 如果不存在剩余采集次数，则发送协议查询
        if (Global.Data == null || Global.Data.curCaiJiNum < 0) {
            GameInstance.Game.SpriteQueryCaijiLastNum(0);
        }

        // LoadStaticInfo leaves curActivityVo unset if no activity entry is configured.
        LoadStaticInfo();
        base.Open();
    }
    protected override void InitializeComponent(bool bSuccess) {
        base.InitializeComponent(bSuccess);
        GetComonenet();
    }
    protected override void OnUILoadFinish(bool bSuccess) {
        base.OnUILoadFinish(bSuccess);

        // RefreshStaticInfo works from the curActivityVo chosen in Open and does nothing when none
        // was found.
        RefreshStaticInfo();
    }
    #endregion

    #region 点击事件
    protected override void OnBtnCloseClick(GameObject go) {
        base.OnBtnCloseClick(go);
        // After the base close handling, the window is also hidden through TMUITool by its type.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShuiJingHuanJing, false);
    }
    #endregion

    #region 计时处理
    /// <summary>
    /// Restarts the tick counter from zero and, by default, refreshes the labels at once so they
    /// show a value before the first full second passes.
    /// </summary>
    private void StartCount(bool updateImmediately = true) {
        m_CountTime = true;
        m_TimeDelta = 0;
        if (updateImmediately) {
            UpdateOneSec();
        }
    }

    private void UpdateOneSec() {
        string tip = string.Empty;
        // curActivityVo is non-null here, because counting only starts in RefreshStaticInfo after
        // its null check. The out values are written into the isTimeToBegin, timeToOpen and
        // crossDay fields.
        string lastString = GetActivityTimeStr(beginTimeList, curActivityVo.ReadyTime, out isTimeToBegin, out timeToOpen, out crossDay, out tip);
        m_RefreshTimeLb.text = tip;
        m_ActivityLeftTimeLb.text = lastString;
    }
    #endregion

    #region 计算活动开始时间
    ///  val 取值可能为 （活动报名时间、活动开启时间、活动关闭时间） 
    private string GetActivityTimeStr(List<KeyValuePair<int, int>> beginTimeList, int PrepareTime, out bool isTimeToBegin, out int val, out bool crossDay, out string tip) {
        isTimeToBegin = false;
        Enum_Activity_Stage type = Enum_Activity_Stage.None;
        crossDay = ActivityTipManager.GetActivityStage(beginTimeList, PrepareTime, out type, out val, out isTimeToBegin);
        // Only the Remind and Ready2Open stages yield text. Each wraps the seconds formatted by
        // UIHelper.FormatSecs in its own colour tag closed by [-] and sets its own localized tip.
        // Every other stage blanks both labels.
        m_StringBuilder.Remove(0, m_StringBuilder.Length);
        switch(type) {
            case Enum_Activity_Stage.Remind: {
                    tip = Localization.Get("STR_JULISHUANGBEIHUODONG285");
                    return m_StringBuilder.Append("[7ae47a]").Append(UIHelper.FormatSecs(val, "-")).Append("[-]").ToString();
                }
            case Enum_Activity_Stage.Ready2Open: {
                    tip = Localization.Get("STR_JULISHUANGBEIHUODONG286");
                    return m_StringBuilder.Append("[f94f4f]").Append(UIHelper.FormatSecs(val, "-")).Append("[-]").ToString();
                }
            default: {
                    tip = string.Empty;
                    return string.Empty;
                }

        }
    }
    #endregion

    #region 界面元素处理
    private void GetComonenet() {
        m_InfoTitleLbInfo1 = GetLabel(InfoTitleLbInfo1);
        m_RefreshTimeLb = GetLabel(RefreshTimeLb);
        // The countdown label is searched under m_ActivityPanel; the others are searched from the
        // window root.
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);
        m_InfoTitleLbInfo2 = GetLabel(InfoTitleLbInfo2);
    }

    #region 静态信息处理
    private void LoadStaticInfo() {
        totalCaiJiNum = ConfigSystemParam.GetSystemParamIntNumByName("CrystalNum");
        // The last entry whose MinLevel..MaxLevel range holds the role level wins, since the loop
        // does not stop on a match. If none matches, the first entry is used. Example: with ranges
        // 1-50 and 40-100, level 45 picks the second entry and level 120 picks the first.
        ListView<ActivityAllVO> tempVo = GetVoData(ActivityTeamType.ShuiJingHuanJing);
        if(tempVo != null && tempVo.Count > 0) {
            ListView<ActivityAllVO>.Enumerator e = tempVo.GetEnumerator();
            while(e.MoveNext()) {
                int minLevel = e.Current.MinLevel;
                int maxLevel = e.Current.MaxLevel;
                int curRoleLevel = Global.Data.roleData.Level;
                if(curRoleLevel >= minLevel && curRoleLevel <= maxLevel) {
                    curActivityVo = e.Current;
                }
            }
            if(curActivityVo == null) {
                curActivityVo = tempVo[0];
            }
        }
        // The entry map and the parsed open-time ranges are set only from a chosen entry;
        // otherwise enterMapCode and beginTimeList keep their earlier values.
        if (curActivityVo != null) {
            enterMapCode = curActivityVo.HuoDongMap;
            beginTimeList = UIHelper.ParserTimeListString(curActivityVo.OpenTime);
        }
    }

    protected override void ShowBlur() {
        base.ShowBlur();
        // Adds a TMUIAdaption component to the blur texture when it has none.
        if (m_BlurTex) {
            TMUIAdaption adaption = m_BlurTex.GetComponent<TMUIAdaption>();
            if (adaption == null) {
                m_BlurTex.gameObject.AddComponent<TMUIAdaption>();
            }
        }
    }
    private void RefreshStaticInfo() {
        if (curActivityVo == null) {
            return;
        }
        SetBaseInfo(curActivityVo);
        StartCount();
        if (Global.Data != null && Global.Data.curCaiJiNum >= 0)// 已有剩余采集次数时直接刷新，避免协议回来之前界面显示异常。
        {
            HandleXingChenInfo(Global.Data.curCaiJiNum);
        }
    }
    
    private void RefreshMapInfo() {
        List<string> infoList = new List<string>();
        string openTimeStr = string.Empty;
        // Expects curActivityVo to be set. OpenTime is split on ',' into ranges and each range on
        // '-'; only ranges with exactly two parts are shown, joined by '|'. A range whose end
        // time, read with DateTime.Parse (a time-only string gets today's date), is earlier than
        // the corrected current time is wrapped in the [8e8e8f] tag, with its separator inside the
        // tag. Example: "10:00-11:00,20:00-21:00" at 15:00 gives
        // "[8e8e8f]10:00-11:00[-]|20:00-21:00".
        if (!string.IsNullOrEmpty(curActivityVo.OpenTime)) {
            string[] tempTimeArr = curActivityVo.OpenTime.Split(',');
            if (tempTimeArr != null && tempTimeArr.Length > 0) {
                for (int i = 0; i < tempTimeArr.Length; i++) {
                    string[] timeArr = tempTimeArr[i].Split('-');
                    if (timeArr != null && timeArr.Length == 2) {
                        bool isOver = false;
                        if (!string.IsNullOrEmpty(timeArr[1])) {
                            DateTime curTime = DateTime.Parse(timeArr[1]);
                            if (Global.GetCorrectDateTime() > curTime) {
                                isOver = true;
                            }
                        }
                        if (!string.IsNullOrEmpty(openTimeStr)) {
                            if (isOver) {
                                openTimeStr += "[8e8e8f]" + "|" + tempTimeArr[i] + "[-]";
                            } else {
                                openTimeStr += "|" + tempTimeArr[i];
                            }
                        } else {
                            if (isOver) {
                                openTimeStr += "[8e8e8f]" + tempTimeArr[i] + "[-]";
                            } else {
                                openTimeStr += tempTimeArr[i];
                            }
                        }
                    }
                }
            }
        }
        // Three lines are built: the open times, the gather count as current over the total from
        // the CrystalNum parameter, and a fixed text.
        infoList.Add(string.Format(Localization.Get("STR_SHUANGBEISHIJIAN287"), openTimeStr));
        infoList.Add(string.Format(Localization.Get("STR_CAIJICISHU288"), curCaiJiNum, totalCaiJiNum));
        infoList.Add(Localization.Get("STR_SHUIJINGCHANCHU289"));
        SetInfoData(infoList);
        m_InfoTitleLbInfo2.text = Localization.Get("STR_LVSEFUSHILANSE290");
    }

    protected override void OnBtnEnterClick(GameObject go) {
        // Base handling runs first. The level check applies only when an entry exists; otherwise
        // GotoMap is tried directly.
        base.OnBtnEnterClick(go);
        if (curActivityVo != null) {      // 等级不满足直接提示
            if (Global.Data.roleData.Level < curActivityVo.MinLevel) {
                Super.HintMainText(Localization.Get("STR_XUYAODADAOJINRU5233"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
        }
        GotoMap();
    }

    private void GotoMap() {
        // Checks run in order: the pending condition request, the leader's ChuanGong action (with
        // a hint), then Global.KuaFuEnter. Only after all of them pass does auto-pathing start
        // toward the configured crystal map point with an NPC dialog action. The target NPC is
        // then set, the cross-server activity window hidden, and this window closed.
        if (isSend) { return; }
        int tagetMapCode = enterMapCode;
        if (PlayZone.GetInstance().scene.Leader.Action == GActions.ChuanGong) {
            Super.HintMainText(Localization.Get("STR_ZHENGZAILINGHUNCHUANDAO2251"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if (!Global.KuaFuEnter(tagetMapCode)) {
            return;
        }
        Global.Data.GameScene.AutoFindRoad(ConfigSystemParam.GetShuiJingMapCode(), ConfigSystemParam.GetShuiJingMapPoint(), 0, ExtActionTypes.EXTACTION_NPCDLG, -1, true);
        Global.Data.TargetNpcID = ConfigSystemParam.GetShuiJingNPCID();
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuActivity, false);
        Close();
    }

    private void GoToXinChengNPC() {
        if (!Global.Data.PlayGame) {
            return;
        }
        // Only while in game; sends the role ID as a string with the go-to command.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GOTO_XINGCHEN_NPC, Global.Data.RoleID.ToString());
    }

    /// <summary>
    /// Turns entries like "20:30,21:00" into pairs of seconds since midnight: (20*3600+30*60,
    /// 21*3600) = (73800, 75600). Entries that are empty, lack ':' or start with it, or have fewer
    /// than two comma parts are skipped. Parts past the second are ignored, and a non-numeric hour
    /// or minute makes Convert.ToInt32 throw.
    /// </summary>
    private List<KeyValuePair<int, int>> ParserTimeListStringFormat(string[] strTime) {
        List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
        if (strTime == null) {
            return list;
        }
        string[] timeList = strTime;
        if (timeList != null && timeList.Length > 0) {
            for (int i = 0; i < timeList.Length; i++) {
                string tStr = timeList[i];
                if (string.IsNullOrEmpty(tStr)) continue;
                if (tStr.IndexOf(':') > 0) {
                    string[] times = tStr.Split(',');
                    if (times.Length >= 2) {
                        string[] startT = times[0].Split(':');
                        int begH = Convert.ToInt32(startT[0]);
                        int begM = Convert.ToInt32(startT[1]);

                        string[] endT = times[1].Split(':');
                        int endH = Convert.ToInt32(endT[0]);
                        int endM = Convert.ToInt32(endT[1]);
                        list.Add(new KeyValuePair<int, int>(begH * 3600 + begM * 60, endH * 3600 + endM * 60));
                    }
                }
            }
        }
        return list;
    }

    public void HandleXingChenInfo(int num) {
        // Stores the count shown by RefreshMapInfo and rebuilds the info lines at once.
        curCaiJiNum = num;
        RefreshMapInfo();
    }

    #endregion
    #endregion

    #region 引擎接口回调方法

    public override string GetPrefabPath() {
        return UIConst.UI_ACTIVITY_SHUIJINGHUANJING_PATH;
    }
    #endregion

    #region Update
    public override void Update(float deltaTime) {
        base.Update(deltaTime);
        if (m_CountTime) {
            m_TimeDelta += deltaTime;
            // A refresh happens only once the total is strictly above one second. Subtracting 1
            // carries the remainder to the next tick; for example, frames of 0.6 and 0.6 reach
            // 1.2, trigger a refresh, and leave 0.2.
            if (m_TimeDelta > 1) {
                UpdateOneSec();
                m_TimeDelta -= 1;
            }
        }
    }
    #endregion

    public void HandleMsg() {
        // Clears the pending flag set in Open so GotoMap can proceed.
        isSend = false;
    }
}
