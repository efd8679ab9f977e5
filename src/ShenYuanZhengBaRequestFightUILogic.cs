/*
 * Shows a request-to-fight panel for one territory of the ShenYuanZhengBa activity, filled from a
 * server KFLDFightInfo. Callers go through the static ShowRequestFightUI, which opens the window
 * if it is closed and then hands the data to updateUIByData. That method stores the data in
 * serverInfo, which the fight button needs before it will request entry. The panel also counts
 * down the activity's remaining time once per second: Update, StartTime, UpdateOneSec and StopTime
 * share m_TimeDelta, m_CountTime and TotalTimes for this. Close releases the mask's blurred
 * texture and clears serverInfo, so until data arrives again the fight button only logs an error.
 */
using UnityEngine;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using Server.Data;

public class ShenYuanZhengBaRequestFightUILogic : SelroRel
{
    /// <summary>
    /// Names of child objects in the loaded layout, passed to the Get* lookups in
    /// InitializeComponent.
    /// </summary>
    protected const string n_btnClose = "btnClose";
    protected const string n_BtnFight = "BtnFight";
    protected const string n_Mask = "Mask";

    protected const string n_teamNameValue = "teamNameValue";
    protected const string n_serverPlayName = "serverPlayName";
    protected const string n_currentPlaySizeValue = "currentPlaySizeValue";
    protected const string n_myPlaySizeValue = "myPlaySizeValue";
    protected const string n_ActivityTimeValue = "activityTimeValue";
    protected const string n_LingDiCell = "LingDiCell";
    protected const string n_QiZhiTimeValue = "QiZhiTimeValue";
    protected const string n_qiZhiSlider = "QiZhiTimeSlider";

    //按钮关闭界面
    protected TMButton m_btnClose;
    protected TMButton m_BtnFight;
    protected UITexture m_Mask;
    protected UILabel m_teamNameValue;
    protected UILabel m_serverPlayName;
    protected UILabel m_currentScenePlaySizeValue;
    protected UILabel m_myPlaySizeValue;
    protected UILabel m_ActivityTimeValue;
    protected GameObject m_LingDiCell;
    protected UILabel m_QiZhiTimeValue;
    protected UISlider m_qiZhiSlider;

    //当前活动结束倒计时
    float m_TimeDelta = 0;
    /// <summary>
    /// m_CountTime switches per-frame accumulation on. TotalTimes holds the remaining whole seconds
    /// shown in m_ActivityTimeValue.
    /// </summary>
    bool m_CountTime = false;
    int TotalTimes = 0;

    /// <summary>
    /// Latest server data for the shown territory. It is null until updateUIByData runs and again
    /// after Close, and OnBtnFightClick refuses to act while it is null.
    /// </summary>
    Server.Data.KFLDFightInfo serverInfo = null;

    #region UI Callback
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_RequestFightUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// If the window is already open it is closed first, so loading by path and OpenForm always
    /// start from the closed state.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_ShenYuanZhengBaRequestFight_PATH);
        OpenForm();
    }

    #endregion

    #region 初始化
    /// <summary>
    /// On a failed load the window closes at once and no controls are looked up. The mask gets a
    /// blurred background only when the layout gives it no texture of its own, and Close later
    /// releases whatever texture the mask holds.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_btnClose = GetTMButton(n_btnClose);
        m_BtnFight = GetTMButton(n_BtnFight);
        m_Mask = GetUITexture(n_Mask);

        m_teamNameValue = GetLabel(n_teamNameValue);
        m_serverPlayName = GetLabel(n_serverPlayName);
        m_currentScenePlaySizeValue = GetLabel(n_currentPlaySizeValue);
        m_myPlaySizeValue = GetLabel(n_myPlaySizeValue);
        m_ActivityTimeValue = GetLabel(n_ActivityTimeValue);
        m_LingDiCell = GetGameObject(n_LingDiCell);
        m_QiZhiTimeValue = GetLabel(n_QiZhiTimeValue);
        m_qiZhiSlider = GetSlider(n_qiZhiSlider);

        if (m_Mask != null)
        {
            if (m_Mask.mainTexture == null)
            {
                m_Mask.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            }
        }
    }



    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitCtrl();
    }

    void InitCtrl()
    {
        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
        m_BtnFight.MouseLeftButtonUp = OnBtnFightClick;
        // Clicking the mask closes the panel, the same as the close button. Close removes this
        // handler again when the mask has a texture.
        UIEventListener.Get(m_Mask.gameObject).onClick = OnbtnCloseClick;
    }
    #endregion

    #region 界面点击事件

    void OnbtnCloseClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// When the player is in a team, confirming the message box only requests leaving the team. The
    /// entry request is not sent in that branch.
    /// </summary>
    void OnBtnFightClick(GameObject go)
    {
        if (serverInfo == null)
        {
            Debug.LogError("数据未初始化 ShenYuanZhengBaRequestFightUILogic->UpdateUIByData ()进行设置 服务器回复此消息后会调用");
            return;
        }
        if (TeamUIManager.HasTeam)
        {
            TMUITool.MessageBox(Localization.Get("STR_DANGQIANZHENGZAIDUIWU358"), (e) => { TeamUIManager.RequestLeaveTeam(true); });
        }
        else
        {
            //请求进入点
            ShenYuanZhengBaDataManager.RequestEnterLingDiInfo(serverInfo.LingDiID);
        }
    }
    #endregion

    #region 其它功能函数
    /// <summary>
    /// Does nothing when no instance of this window type exists. A closed instance is opened first,
    /// and the data is applied in the same call.
    /// </summary>
    public static void ShowRequestFightUI(Server.Data.KFLDFightInfo serverInfo)
    {
        E_UIWindows_Type uiType = E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_RequestFightUI;
        ShenYuanZhengBaRequestFightUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(uiType) as ShenYuanZhengBaRequestFightUILogic;
        if (logic != null)
        {
            if (!logic.isOpen())
            {
                TMUITool.UI(uiType);
            }
            logic.updateUIByData(serverInfo);
        }
    }

    /// <summary>
    /// Closes through TMUITool with false, and only when an instance exists and is open.
    /// </summary>
    public static void CloseRequestFightUI()
    {
        E_UIWindows_Type uiType = E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_RequestFightUI;
        ShenYuanZhengBaRequestFightUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(uiType) as ShenYuanZhengBaRequestFightUILogic;
        if (logic != null)
        {
            if (logic.isOpen())
            {
                TMUITool.UI(uiType, false);
            }
        }
    }

    /// <summary>
    /// Target_time comes from the territory's config record. It falls back to 0 when there is no
    /// serverInfo or no record, and it is used as the right-hand side of QiZhiTimeValue and as the
    /// slider's divisor.
    /// </summary>
    int GetSystemQiZhiTotalTime()
    {
        int TotalTime = 0;
        //获取系统符旗总时间
        if (serverInfo != null)
        {
            var zhengBaInfoData = ShenYuanZhengBaVO.GetZhengBaInfoVOByID(serverInfo.LingDiID);
            if (zhengBaInfoData != null)
            {
                TotalTime = zhengBaInfoData.Target_time;
            }
        }
        return TotalTime;
    }

    /// <summary>
    /// Max_people from the territory's config record, with a fallback of 0. It is shown as the
    /// maximum in the current/max player count.
    /// </summary>
    int GetSystemSceneMaxPlaySize()
    {
        int playSize = 0;
        if (serverInfo != null)
        {
            var zhengBaInfoData = ShenYuanZhengBaVO.GetZhengBaInfoVOByID(serverInfo.LingDiID);
            if (zhengBaInfoData != null)
            {
                playSize = zhengBaInfoData.Max_people;
            }
        }
        return playSize;
    }

    /// <summary>
    /// 服务器回复数据之后来调用此界面刷新
    /// </summary>
    /// <param name="serverInfo"></param>
    void updateUIByData(Server.Data.KFLDFightInfo serverInfo)
    {
        // Stored before the null check, so a null argument also clears the data that the fight
        // button depends on.
        this.serverInfo = serverInfo;

        if (serverInfo != null)
        {
            if (string.IsNullOrEmpty(serverInfo.BangHuiName))
            {
                m_teamNameValue.text = Localization.Get("STR_ZANWUZHANMENG24");
            }
            else
            {
                m_teamNameValue.text = serverInfo.BangHuiName;
            }

            // A ServerID of 0 or less is treated as no holder and shows placeholder text instead
            // of server and role name.
            if (serverInfo.ServerID > 0)
            {
                m_serverPlayName.text = string.Format("{0} {1}", Global.GetServerName(serverInfo.ServerID), serverInfo.RoleName);
            }
            else
            {
                m_serverPlayName.text = Localization.Get("STR_ZANWUWANJIAYONGYOU540");
            }

            m_currentScenePlaySizeValue.text = string.Format("{0}/{1}", serverInfo.CurrentNum, GetSystemSceneMaxPlaySize());
            m_myPlaySizeValue.text = serverInfo.MinNum.ToString();

            int totalTime = GetSystemQiZhiTotalTime();
            long curTime = 0;//当前时间
            // Elapsed holding time is the difference from takeTick divided by 1000. For example, a
            // now of 1,000,000 and a takeTick of 940,000 give 60. A takeTick of 0 or less leaves
            // it at 0.
            if (serverInfo.takeTick > 0)
            {
                curTime = (Global.GetCorrectLocalTime() - serverInfo.takeTick) / 1000;
            }
            m_QiZhiTimeValue.text = string.Format("{0}/{1}", UIHelper.FormatSecs1(curTime, "-"), UIHelper.FormatSecs1(totalTime, "-"));
            // Fill fraction is elapsed over total; for example, 60 of 300 gives 0.2.
            m_qiZhiSlider.value = (float)curTime / totalTime;


            //---活动时间倒计时开始
            int TotalTime = Mathf.Max(0, ActivityTipManager.GetRemainTimeByActivity(ActivityTeamType.ShenYuanZhengBa));
            // The remaining time is clamped to at least 0, and StartTime leaves the countdown off
            // for 0.
            StartTime(TotalTime);
        }
        else
        {
            // With null data the text labels are blanked and the countdown stops.
            // GetSystemQiZhiTotalTime returns 0 here because serverInfo has already been set to
            // null.
            m_teamNameValue.text = string.Empty;
            m_serverPlayName.text = string.Empty;
            m_currentScenePlaySizeValue.text = string.Empty;
            m_myPlaySizeValue.text = string.Empty;

            int totalTime = GetSystemQiZhiTotalTime();
            int curTime = 0;//当前时间
            m_QiZhiTimeValue.text = string.Format("{0}/{1}", UIHelper.FormatSecs1(curTime, "-"), UIHelper.FormatSecs1(totalTime, "-"));
            m_qiZhiSlider.value = (float)curTime / totalTime;

            StopTime();
        }

        // Territory art is refreshed only when there is data, so a null call leaves the previous
        // sprites. Data with no config record sets the sprite names to empty.
        if (serverInfo != null)
        {
            ShenYuanZhengBaVO data = ShenYuanZhengBaVO.GetDataByID(serverInfo.LingDiID);
            UISprite bgTexture = m_LingDiCell.GetComponent<UISprite>();
            if (bgTexture != null)
            {
                if (data != null)
                {
                    bgTexture.spriteName = data.BgTextureName;
                }
                else
                {
                    bgTexture.spriteName = string.Empty;
                }
                // MakePixelPerfect resizes the sprite to the native size of its new image. The
                // name background is not resized this way.
                bgTexture.MakePixelPerfect();
            }
            UISprite mapNameBg = GetSprite("mapNameBg", m_LingDiCell);
            if (mapNameBg != null)
            {
                if (data != null)
                {
                    mapNameBg.spriteName = data.NameBgTextureName;
                }
                else
                {
                    mapNameBg.spriteName = string.Empty;
                }
            }
            UISprite mapNameText = GetSprite("mapNameText", m_LingDiCell);
            if (mapNameText != null)
            {
                if (data != null)
                {
                    mapNameText.spriteName = data.NameTextureName;
                    mapNameText.MakePixelPerfect();
                }
                else
                {
                    mapNameText.spriteName = string.Empty;
                }
            }
        }

    }


    /// <summary>
    /// Frame time accumulates, and once it reaches a full second one tick runs and the remainder is
    /// kept. For example, 0.7 + 0.5 = 1.2 ticks once and leaves 0.2. At most one tick runs per
    /// frame.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            if (m_TimeDelta >= 1.0f)
            {
                UpdateOneSec();
                m_TimeDelta = m_TimeDelta - 1.0f;
            }
        }
    }

    /// <summary>
    /// A non-positive total is stored as 0 with counting off. Resetting the accumulator means the
    /// first tick comes a full second after this call.
    /// </summary>
    void StartTime(int totalTime, bool isRefrushUI = true)
    {
        if (totalTime <= 0)
        {
            totalTime = 0;
            m_CountTime = false;
        }
        else
        {
            m_CountTime = true;
        }
        TotalTimes = totalTime;
        m_TimeDelta = 0;

        if (m_ActivityTimeValue != null)
        {
            m_ActivityTimeValue.text = UIHelper.FormatSecs1(TotalTimes, ":");
        }
    }

    /// <summary>
    /// Resets all three countdown fields and shows zero.
    /// </summary>
    void StopTime(bool isRefrushUI = true)
    {
        TotalTimes = 0;
        m_TimeDelta = 0;
        m_CountTime = false;

        if (m_ActivityTimeValue != null)
        {
            m_ActivityTimeValue.text = UIHelper.FormatSecs1(TotalTimes, ":");
        }
    }

    /// <summary>
    /// The tick decrements before checking. From 1, the first tick shows 0; the next tick reaches
    /// -1, which calls StopTime, showing 0 again and ending the count.
    /// </summary>
    void UpdateOneSec()
    {
        TotalTimes--;
        if (TotalTimes < 0)
        {
            StopTime(true);
        }
        else
        {
            m_ActivityTimeValue.text = UIHelper.FormatSecs1(TotalTimes, ":");
        }
    }

    /// <summary>
    /// After base.Close, the mask's texture is released and its click handler detached only when a
    /// texture is set. Clearing serverInfo blocks the fight button until new data arrives.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (m_Mask && m_Mask.mainTexture)
        {
            UIEventListener.Get(m_Mask.gameObject).onClick = null;
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Mask.mainTexture as RenderTexture);
            m_Mask.mainTexture = null;
        }
        serverInfo = null;
    }
    #endregion
}
