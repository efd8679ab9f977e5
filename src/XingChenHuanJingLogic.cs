/*
 * Runs a full-screen activity introduction window. Open creates the data holder and splits the
 * double-reward time setting. InitializeComponent binds the controls and requests the remaining
 * gather count, and OnUILoadFinish fills the localized texts and the double-reward line.
 * HandleXingChenInfo stores the server's count and refreshes the remaining-count label. Close
 * clears the data holder, so it is rebuilt on the next Open.
 */
using System;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Data;
using AldaRix.UIEngine;

/// <summary>
/// Class XingChenHuanjingLogic.星辰幻境主逻辑类
/// </summary>
public class XingChenHuanJingLogic : SelroRel
{
    /// <summary>
    /// 数据对象
    /// </summary>
    public class XingChenData
    {
        /// <summary>
        /// 翻倍奖励时间
        /// </summary>
        public string[] doubleAward;
        /// <summary>
        /// 当前精力剩余数量
        /// </summary>
        public int num = 0;
    }

    #region 常量定义
    const string Btn_Help = "Btn_Help";

    const string Btn_Submit = "Btn_Submit";

    const string Btn_CloseHelp = "Btn_CloseHelp";

    const string Spr_HelpBak = "Spr_HelpBak";

    const string Lbl_ActivityName = "Lbl_ActivityName";

    const string Lbl_lvse = "Lbl_lvse";

    const string Lbl_jinse = "Lbl_jinse";

    const string Lbl_lanse = "Lbl_lanse";

    const string Lbl_shenyu = "Lbl_shenyu";

    const string Lbl_cuican = "Lbl_cuican";

    const string Lbl_ActivityHelp = "Lbl_ActivityHelp";

    const string Lbl_AwardLabel = "Lbl_AwardLabel";

    const string HelpPart = "HelpPart";

    const string NetImg_AcitvityIcon = "NetImg_AcitvityIcon";

    const string CloseStr = "Close";
    #endregion
    #region 组件变量
    TMButton m_Btn_Help;

    TMButton m_Btn_Submit;

    TMButton m_Btn_CloseHelp;

    UISprite m_Spr_HelpBak;

    UILabel m_Lbl_ActivityName;

    UILabel m_Lbl_lvse;

    UILabel m_Lbl_jinse;

    UILabel m_Lbl_lanse;

    UILabel m_Lbl_shenyu;

    UILabel m_Lbl_cuican;

    UILabel m_Lbl_ActivityHelp;

    UILabel m_Lbl_AwardLabel;

    GameObject m_HelpPart;

    ShowNetImage m_NetImg_AcitvityIcon;

    GameObject m_Close;
    #endregion

    #region 逻辑变量
    /// <summary>
    /// Created by LoadStaticInfo and set to null by Reset. RefreshStaticUI and HandleXingChenInfo
    /// dereference it, so they rely on Open having run since the last Close.
    /// </summary>
    private XingChenData data;
    #endregion

    #region 构造函数
    /// <summary>
    /// 反射要求必要的构造函数
    /// </summary>
    public XingChenHuanJingLogic()
    { }
    #endregion

    #region 外部接口
    /// <summary>
    /// 返回窗口类型
    /// </summary>
    /// <returns>窗口类型</returns>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_XingChenHuanJing;
    }

    /// <summary>
    /// 返回窗口层次。
    /// </summary>
    /// <returns>窗口层次</returns>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    /// <summary>
    /// 打开窗口
    /// </summary>
    public override void Open()
    {
        // Marks the window as full screen on every Open, before the base open and load steps.
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_ACTIVITY_XINGCHENHUANJING_PATH);
        // LoadStaticInfo runs before OpenForm, so data and its doubleAward array are set up before
        // the form opens.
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

        RequesXingChenInfo();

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
    /// <summary>
    /// 获取组件
    /// </summary>
    private void GetComponent()
    {
        m_Btn_Help = GetTMButton(Btn_Help);
        m_Btn_Submit = GetTMButton(Btn_Submit);
        m_Btn_CloseHelp = GetTMButton(Btn_CloseHelp);
        m_Spr_HelpBak = GetSprite(Spr_HelpBak);
        m_Lbl_ActivityName = GetLabel(Lbl_ActivityName);
        m_Lbl_lvse = GetLabel(Lbl_lvse);
        m_Lbl_jinse = GetLabel(Lbl_jinse);
        m_Lbl_lanse = GetLabel(Lbl_lanse);
        m_Lbl_shenyu = GetLabel(Lbl_shenyu);
        m_Lbl_cuican = GetLabel(Lbl_cuican);
        m_Lbl_ActivityHelp = GetLabel(Lbl_ActivityHelp);
        m_Lbl_AwardLabel = GetLabel(Lbl_AwardLabel);
        m_HelpPart = GetGameObject(HelpPart);
        m_NetImg_AcitvityIcon = GetNetImage(NetImg_AcitvityIcon);
        m_Btn_Help.MouseLeftButtonUp = OnClickAboutEvent;
        m_Btn_Submit.MouseLeftButtonUp = OnClickSubmitEvent;
        m_Btn_CloseHelp.MouseLeftButtonUp = OnClickCloseEvent;
        m_Close = GetGameObject(CloseStr);
        // The close object is wired through UIEventListener and hides the window by type through
        // TMUITool, not by calling Close directly.
        UIEventListener.Get(m_Close).onClick = (go) => { OnClickClose(go); };
    }

    private void RequesXingChenInfo()
    {
        GameInstance.Game.SpriteQueryCaijiLastNum(0);
    }
    /// <summary>
    /// 刷新静态界面
    /// </summary>
    private void RefreshStaticUI()
    {
        m_Lbl_ActivityName.text = TMUITool.GetStringByLocalization("STR_XINGCHEN_TITLE");
        m_NetImg_AcitvityIcon.URL = "NetImages/GameRes/Images/Plate/HuoDong/XingChenHuanJingPeiTu.png";
        m_Lbl_ActivityHelp.text = TMUITool.GetStringByLocalization("STR_XINGCHEN_CONTEXT");
        // doubleAward holds either '|'-separated periods or, when no '|' was present, the comma
        // parts of a single period. The split is done in LoadStaticInfo.
        string[] doubleTime = data.doubleAward;
        if (doubleTime != null)
        {
            // Two periods such as "10:00,12:00|20:00,22:00" show as 10:00-12:00/20:00-22:00. A
            // single period "10:00,12:00" splits into two items shown as 10:00-12:00. With one
            // item nothing is written and the label keeps its prefab text.
            if (doubleTime.Length > 1 && doubleTime[0].Contains(","))
            {
                string[] str1 = doubleTime[0].ToString().Split(',');
                string[] str2 = doubleTime[1].ToString().Split(',');
                m_Lbl_AwardLabel.text = string.Format(TMUITool.GetStringByLocalization(" STR_XINGCHEN_TIP1") + "{0}-{1}/{2}-{3}" + TMUITool.GetStringByLocalization(" STR_XINGCHEN_TIP2"), str1[0], str1[1], str2[0], str2[1]);
            }
            else if (doubleTime.Length > 1)
            {
                m_Lbl_AwardLabel.text = string.Format(TMUITool.GetStringByLocalization(" STR_XINGCHEN_TIP1") + "{0}-{1}" + TMUITool.GetStringByLocalization(" STR_XINGCHEN_TIP2"), doubleTime[0], doubleTime[1]);
            }
        }
        m_Lbl_lvse.text = TMUITool.GetStringByLocalization("STR_XINGCHEN_GREEN");
        m_Lbl_jinse.text = TMUITool.GetStringByLocalization("STR_XINGCHEN_JIN");
        m_Lbl_lanse.text = TMUITool.GetStringByLocalization("STR_XINGCHEN_BLUE");
        m_Lbl_cuican.text = TMUITool.GetStringByLocalization("STR_XINGCHEN_CUICAN");
        // The help background height is set in code on every refresh instead of being taken from
        // the prefab.
        m_Spr_HelpBak.height = 205;
    }

    /// <summary>
    /// 刷新动态界面
    /// </summary>
    private void RefreshDynamicUI()
    {
        // Negative counts are displayed as 0.
        m_Lbl_shenyu.text = String.Format(Localization.Get("STR_JINRISHENGYUCAIJI5168"), data.num >= 0 ? data.num : 0);
     }
    private void Reset()
    {
        data = null;
    }

    private void OnClickAboutEvent(GameObject go)
    {
        m_HelpPart.SetActive(true);
    }
    private void OnClickSubmitEvent(GameObject go)
    {
        GameInstance.Game.SpriteRunNPCScript(-1, 2000);
    }
    private void OnClickCloseEvent(GameObject go)
    {
        m_HelpPart.SetActive(false);
    }
    private void OnClickClose(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_XingChenHuanJing, false, false, true, true);
    }
    #endregion
    #region pulbic API
    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="num">数量</param>
    public void HandleXingChenInfo(int num)
    {
        // Writes into data, so it needs an Open since the last Close; Reset sets data to null.
        data.num = num;
        RefreshDynamicUI();
    }

    private void LoadStaticInfo()
    {
        if (data == null)
        {
            data = new XingChenData();
        }
        
        // First splits on '|' for two periods. One element means no '|' was present, so the same
        // value is split on ',' into a start and an end time.
        string[] doubleinfo = ConfigSystemParam.GetSystemParamByName("MuKuangDoubleAward", true).Split('|');
        if (doubleinfo != null && doubleinfo.Length <= 1)
        {
            doubleinfo = ConfigSystemParam.GetSystemParamByName("MuKuangDoubleAward", true).Split(',');
        }
        data.doubleAward = doubleinfo;
    }

    #endregion
}
