/*
 * Drives the in-dungeon task panel. Open creates the timing data, and InitializeComponent binds
 * the labels and buttons and requests the gather count. OnUILoadFinish sets up the countdown and
 * starts the once-a-second TickProc coroutine. Replies to CMD_SPR_QUERYCAIJILASTNUM arrive in
 * HandleSceneInfo, which writes the count into row 0 and an hour-based double-reward hint into row
 * 3. The arrow button collapses or expands the body, and leaving closes the window and dispatches
 * a dungeon event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
/// <summary>
/// 描述：副本弹窗逻辑
/// </summary>
public class XingChenHuanJingTaskLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the gatherings left reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The first reply field is converted with SafeConvertToInt32 and passed to HandleSceneInfo
        // as the count.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYCAIJILASTNUM, e => HandleSceneInfo(Global.SafeConvertToInt32(e.fields[0])));
    }


    #region 常量定义

    /// <summary>
    /// 按钮退出副本Name
    /// </summary>
    const string Btn_Leave = "Btn_Leave";

    const string Lbl_Info1 = "Lbl_Info1";
    const string Lbl_Info2 = "Lbl_Info2";
    const string Lbl_Info3 = "Lbl_Info3";
    const string Lbl_Info4 = "Lbl_Info4";

    const string LblTimeTic = "LblTimeTic";

    /// <summary>
    /// 收缩按钮
    /// </summary>
    const string jiantou = "jiantou";


    /// <summary>
    /// 收缩控件，收缩时隐藏该gameobject
    /// </summary>
    const string body = "body";

    #endregion


    #region 组件变量

    TMButton m_Btn_Leave;

    UILabel m_LblTimeTic;

    /// <summary>
    /// Rows 0-3 are filled by GetComponent. HandleSceneInfo writes the count into row 0 and the
    /// double-reward hint into row 3.
    /// </summary>
    public UILabel[] SceneInfos = new UILabel[4];

    public GameObject Anim;

    /// <summary>
    /// 副本任务收集水晶的数量
    /// </summary>
    public static int ShuiJingHuanJingNum = 0;

    public TMButton m_jiantou;

    GameObject m_body;

    #endregion

    #region 逻辑变量
    /// <summary>
    /// Created by LoadStaticInfo and kept across Close. TickProc, RefreshStaticUI, ChangeTimeString
    /// and OnLeaveFuBenIconClick all dereference it.
    /// </summary>
    private XingChenTaskData data;
    public string FubenEndTime
    {
        get { return m_LblTimeTic.text; }
        set { m_LblTimeTic.text = value; }
    }

    /// <summary>
    /// Starts true to match the expanded layout; OnShowOrHide flips it on each click.
    /// </summary>
    bool bodyVisible = true;
    #endregion

    #region 副本数据结构
    /// <summary>
    /// 副本数据
    /// </summary>
    public class XingChenTaskData
    {

        /// <summary>
        /// 开始时间
        /// </summary>
        public long StartTicks;

        /// <summary>
        /// 结束时间
        /// </summary>
        public long EndTicks;

        /// <summary>
        /// 时间状态
        /// </summary>
        public SceneStates SceneState = SceneStates.None;

        /// <summary>
        /// 时间字符串
        /// </summary>
        public string TimeString;

        /// <summary>
        /// 定时器使能标识
        /// </summary>
        public bool TimerEnabled;
    }
    #endregion
    #region 构造函数
    /// <summary>
    /// 反射要求必要的构造函数
    /// </summary>
    public XingChenHuanJingTaskLogic()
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
        return E_UIWindow_Level.E_UIWindow_Level_MainUI;
    }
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
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();

        RequesXingChenTaskInfo();

    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
        // Started after RefreshStaticUI, so TimerEnabled and the end time are already set. If the
        // timer is disabled, the coroutine exits on its first pass.
        StartCoroutine(TickProc(), "XingChenHuanJingTaskLogic.TickProc",false);
    }
    public override void Close()
    {
        Reset();
        base.Close();
    }
    #endregion
    #region UI
    private void GetComponent()
    {
        m_Btn_Leave = GetTMButton(Btn_Leave);
        SceneInfos[0] = GetLabel(Lbl_Info1);
        SceneInfos[1] = GetLabel(Lbl_Info2);
        SceneInfos[2] = GetLabel(Lbl_Info3);
        SceneInfos[3] = GetLabel(Lbl_Info4);
        m_LblTimeTic = GetLabel(LblTimeTic);
        m_Btn_Leave.MouseLeftButtonUp = OnLeaveFuBenIconClick;
        m_jiantou = GetTMButton(jiantou);
        m_jiantou.AudioName = UIAudioName.SpecailAudio;
        m_jiantou.MouseLeftButtonUp = OnShowOrHide;

        m_body = GetGameObject(body);
    }

    private void RequesXingChenTaskInfo()
    {
        GameInstance.Game.SpriteQueryCaijiLastNum(0);
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    private void RefreshStaticUI()
    {
        // Forcing Remain makes ChangeTimeString choose the remaining-time text and enable the
        // timer.
        data.SceneState = SceneStates.Remain;
        ChangeTimeString();
        m_Btn_Leave.isEnabled = true;

        int code = Global.Data.roleData.MapCode;
        long limit = Global.GetMapLimitTime(code);
        // Returns early only when the map code is -1 and the limit is 0. The ticks then keep
        // earlier values, and with zero ticks TickProc neither counts down nor times out.
        if (code == -1 && limit == 0)
        {
            return;
        }

        // The limit is in seconds and ticks in milliseconds, so a 600 s limit puts EndTicks
        // 600,000 ms after the start.
        data.StartTicks = Global.GetCorrectLocalTime();
        data.EndTicks = data.StartTicks + limit * 1000;
        long ticks = Global.GetCorrectLocalTime();
        // If the fresh time is already past the end and more than a second past the start, both
        // ticks drop to zero. Neither TickProc branch then runs, so no countdown or timeout is
        // shown.
        if (ticks > data.EndTicks && ticks > data.StartTicks + 1000)
        {
            data.StartTicks = 0;
            data.EndTicks = 0;
        }
    }
    /// <summary>
    /// 时间定时
    /// </summary>
    private IEnumerator TickProc()
    {
        while (true)
        {
            // Checked every second, so clearing TimerEnabled, as OnTimeOut does, ends the loop on
            // its next pass.
            if (!data.TimerEnabled)
            {
                yield break;
            }
            long ticks = Global.GetCorrectLocalTime();
            if (ticks < data.EndTicks)
            {
                long second = (data.EndTicks - ticks) / 1000;
                string timeStr;
                if (second < 3600)
                {
                    timeStr = UIHelper.FormatSecsMS(second, "00:00");
                }
                else
                {
                    timeStr = UIHelper.FormatSecs2(second, "01:00:00");
                }
                // The countdown text passes TimeString through Global.GetLang before formatting,
                // while the expired branch formats TimeString directly.
                FubenEndTime = string.Format(Global.GetLang(data.TimeString), timeStr);
            }
            else if (data.EndTicks > data.StartTicks)
            {
                FubenEndTime = string.Format(data.TimeString, "00:00");
                // OnTimeOut acts only in the Clear state. In any other state the loop keeps
                // writing 00:00 each second.
                OnTimeOut();
            }
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// 修改UI时间字符串
    /// </summary>
    private void ChangeTimeString()
    {
        // Each state picks a localized prefix plus a {0} slot that TickProc fills with the time.
        // None keeps the previous string.
        switch (data.SceneState)
        {
            case SceneStates.Clear:
            	data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_QINGCHANG_COUTDOWN") + " {0}";
                    if (m_Btn_Leave.isEnabled)
                    {
                        ShowAnim(true);
                    }
            	break;
            case SceneStates.Enter:
            	data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_RUCHANG_COUTDOWN") + " {0}";
            	break;
            case SceneStates.FuBen:
            	data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_FUBEN_COUTDOWN") + " {0}";
            	break;
            case SceneStates.Next:
            	data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_XIACENG_COUTDOWN") + " {0}";
            	break;
            case SceneStates.Remain:
            	data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_SHENGYUSHIJIAN_COUTDOWN") + " {0}";
            	break;
            case SceneStates.Task:
            	data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_ZHANDOU_COUTDOWN") + " {0}";
            	break;
            case SceneStates.None:
            	break;
            default:
            	data.TimeString = string.Empty;
            	break;
        }
        // Every state except None enables the timer, including unlisted states whose string has
        // been emptied.
        data.TimerEnabled = data.SceneState != SceneStates.None;
    }
    /// <summary>
    /// 时间完毕
    /// </summary>
    private void OnTimeOut()
    {
        if (data.SceneState == SceneStates.Clear)
        {
            OnLeaveFuBenIconClick(null);
            // Disables the timer after leaving so the loop ends at its next check.
            data.TimerEnabled = false;
        }
    }
    /// <summary>
    /// 展开缩小副本信息
    /// </summary>
    /// <param name="obj"></param>
    private void OnShowOrHide(GameObject obj)
    {
        // The sound depends on the state before the flip: collapsing plays the back sound and
        // expanding plays the spread sound.
        if (bodyVisible)
        {
            RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Back", 1, 0, false);
        }
        else
        {
            RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Spread", 1, 0, false);
        }
        bodyVisible = !bodyVisible;
        // Collapsed moves the body to x -200 and the arrow to (-469, 170). Expanded returns the
        // body to the origin and the arrow to (-294, 170). Both tweens take 0.15 s.
        if (!bodyVisible)
        {
            TweenPosition.Begin(m_body, 0.15f, new Vector3(-200, 0, 0));
            TweenPosition.Begin(m_jiantou.gameObject, 0.15f, new Vector3(-469, 170, 0));
        }
        else
        {
            TweenPosition.Begin(m_body, 0.15f, new Vector3(0, 0, 0));
            TweenPosition.Begin(m_jiantou.gameObject, 0.15f, new Vector3(-294, 170, 0));
        }
        // The arrow is rotated only after the 0.15 s tween, by the coroutine below.
        StartCoroutine(DelayHandle(),"XingChenHuanJingTaskLogic.DelayHandle",false);
    }

    private IEnumerator DelayHandle()
    {
        yield return new WaitForSeconds(0.15f);
        // Reads bodyVisible when it fires, so after quick repeated clicks the final rotation
        // matches the latest state.
        m_jiantou.transform.rotation = Quaternion.Euler(!bodyVisible ? new Vector3(0, 0, 180) : new Vector3(0, 0, 0));
    }

    /// <summary>
    /// 离开副本
    /// </summary>
    /// <param name="obj"></param>
    private void OnLeaveFuBenIconClick(GameObject obj)
    {
        // Close runs first and stops the panel coroutines. The event still goes out because data
        // is not cleared by Close.
        this.Close();
        ShowAnim(false);
        // States whose numeric value is below 200 send Hint 1 and all others send Hint 0.
        // Otherwise the payloads are identical.
        if ((int)data.SceneState < 200)
        {
            string eventName = PlayGameControlEvents.EventFuBen;
            ScriptEventArgs e = new ScriptEventArgs { NpcID = 1000000, ScriptID = 10, Hint = 1 };
            Global.GlobalEventDispatcher.dispatchEvent(new PlayGameContolEvent(eventName, e));
        }
        else
        {
            string eventName = PlayGameControlEvents.EventFuBen;
            ScriptEventArgs e = new ScriptEventArgs { NpcID = 1000000, ScriptID = 10, Hint = 0 };
            Global.GlobalEventDispatcher.dispatchEvent(new PlayGameContolEvent(eventName, e));
        }
    }

    #endregion
    #region pulbic API

    /// <summary>
    /// 刷新场景信息
    /// </summary>
    /// <param name="index">索引</param>
    /// <param name="info">信息</param>
    /// <param name="datas">数据</param>
    public void RefreshDynamicUI(int index, string info, params object[] datas)
    {
        // Indexes outside 0-3 are ignored. The count of extra values picks the layout: none writes
        // info as is, one appends value/MuKuangNum in color markup, two appends value/second
        // value, and more writes info as is.
        if (index >= 0 && index < SceneInfos.Length)
            if (datas.Length == 0)
            {
                SceneInfos[index].text = info;
            }
            else if (datas.Length == 1)
            {
                // The setting is parsed on each call. For example, info "X", value 5 and a setting
                // of 20 give X5/20 inside the color tags.
                int number = int.Parse(ConfigSystemParam.GetSystemParamByName("MuKuangNum", true));
                SceneInfos[index].text = string.Format("[677880]{0}{1}/{2}[-]", info, datas[0], number);
            }
            else if (datas.Length == 2)
            {
                int code = Global.Data.roleData.MapCode;
                SettingMapVO vo = ConfigVO<SettingMapVO>.Instance.GetData()[code];
                int type = vo.MapType;
                //表示道具限时进入的场景，不显示具体时间
                if ((int)datas[0] == -1 && type == 18)
                {
                    // This case writes the end text into the next row instead of this one, and
                    // only when a next row exists.
                    if (SceneInfos.Length > (index + 1))
                    {
                        SceneInfos[index + 1].text = TMUITool.GetStringByLocalization("STR_REFRESHEND");
                    }
                }
                else
                {
                    SceneInfos[index].text = string.Format("{0}{1}/{2}", info, datas[0], datas[1]);
                }

            }
            else
            {
                SceneInfos[index].text = info;
            }
    }

    private void Reset()
    {
        // Stops every coroutine on the panel, including TickProc and DelayHandle.
        aTmUIPanel.StopAllCoroutines();
    }

    private void ShowAnim(bool show)
    {
    }
    /// <summary>
    /// 处理信息
    /// </summary>
    /// <param name="num">数量</param>
    public void HandleSceneInfo(int num)
    {
        // A negative count skips the count row and the static field, but the double-reward hint
        // below is still written.
        if (num >= 0)
        {
            ShuiJingHuanJingNum = num;
            RefreshDynamicUI(0, Localization.Get("STR_XINGCHEN_CAIJINUM"), num);
        }

        DateTime curTime = Global.GetCorrectDateTime();
        // Reads the same setting as the activity window: two comma pairs joined by '|', or a
        // single comma pair.
        string doubleTime = ConfigSystemParam.GetSystemParamByName("MuKuangDoubleAward", true);
        if (string.IsNullOrEmpty(doubleTime))
        {
            return;
        }

        string[] infoStr = doubleTime.Split('|');
        if (infoStr.Length > 1)
        {
            string[] firstPeriod = infoStr[0].ToString().Split(',');
            string[] secondPeriod = infoStr[1].ToString().Split(',');
            // Only the hour of each time is compared, and the end hour is exclusive. With
            // 20:00,22:00 the hint applies from 20:00 to 21:59. The second period is tested first.
            if (curTime.Hour >= int.Parse(secondPeriod[0].Split(':')[0]) && curTime.Hour < int.Parse(secondPeriod[1].Split(':')[0]))
            {
                RefreshDynamicUI(3, string.Format(TMUITool.GetStringByLocalization("STR_XINGCHEN_CAIJITIP1"), secondPeriod[0], secondPeriod[1]));
            }
            else if (curTime.Hour >= int.Parse(firstPeriod[0].Split(':')[0]) && curTime.Hour < int.Parse(firstPeriod[1].Split(':')[0]))
            {
                RefreshDynamicUI(3, string.Format(TMUITool.GetStringByLocalization("STR_XINGCHEN_CAIJITIP1"), firstPeriod[0], firstPeriod[1]));
            }
            else
            {
                // Outside both periods the tip lists all four times.
                RefreshDynamicUI(3, string.Format(TMUITool.GetStringByLocalization("STR_XINGCHEN_CAIJITIP2"), firstPeriod[0], firstPeriod[1], secondPeriod[0], secondPeriod[1]));
            }
        }
        else
        {
            // With no '|', the whole value is one start,end pair.
            infoStr = doubleTime.Split(',');
            if (curTime.Hour >= int.Parse(infoStr[0].Split(':')[0]) && curTime.Hour < int.Parse(infoStr[1].Split(':')[0]))
            {
                RefreshDynamicUI(3, string.Format(TMUITool.GetStringByLocalization("STR_XINGCHEN_CAIJITIP3"), infoStr[0], infoStr[1]));
            }
            else
            {
                RefreshDynamicUI(3, string.Format(TMUITool.GetStringByLocalization("STR_XINGCHEN_CAIJITIP4"), infoStr[0], infoStr[1]));
            }
        }

    }
    /// <summary>
    /// 加载静态数据
    /// </summary>
    private void LoadStaticInfo()
    {
        // Created once and reused across reopenings. Values from an earlier showing remain until
        // RefreshStaticUI overwrites the state and ticks.
        if (data == null)
        {
            data = new XingChenTaskData();
        }
    }
    #endregion
}
