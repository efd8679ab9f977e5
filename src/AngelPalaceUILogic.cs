/*
 * Drives a full-screen entry window for a boss event. InitializeComponent binds the widgets and
 * buttons and requests event info from the server, while OnUILoadFinish reads the boss from the
 * AngelTempleVO with id 1 and loads its 3D model. ShowPanelInfo stores the server data and resets
 * the seconds left, then Update uses currData, lastTime, canSendMsg and tmpTime to count down and
 * to re-request info once the count runs out. Update enables the enter button only in stage 2
 * while time remains.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

public class AngelPalaceUILogic : SelroRel
{
    #region Fields
    protected const string n_BtnEnter = "BtnEnter";
    protected const string n_Question = "Question";
    protected const string n_Time = "Time";
    protected const string n_TimeValue = "TimeValue";
    protected const string n_MonsterNameLabel = "MonsterNameLabel";
    protected const string n_MonsterLifeLabel = "MonsterLifeLabel";
    protected const string n_RoleTexture = "RoleTexture";
    protected const string n_PanelTip = "PanelTip";
    protected const string n_OutCenterRole3DModal = "OutCenterRole3DModal";
    protected const string n_RankBtnSprite = "RankBtnSprite";
    protected const string n_MonsterLifeSlider = "MonsterLifeSlider";
    protected const string n_RightAwardLabel = "RightAwardLabel";
    protected const string n_TipClose = "TipClose";
    protected const string n_TipBgBack = "TipBgBack";

    protected TMButton m_BtnEnter;
    protected TMButton m_Question;
    protected UILabel m_Time;
    protected UILabel m_TimeValue;
    protected UILabel m_MonsterNameLabel;
    protected UILabel m_MonsterLifeLabel;
    protected UITexture m_RoleTexture;
    protected GameObject m_PanelTip;
    protected GameObject m_OutCenterRole3DModal;
    protected GameObject m_RankBtnSprite;
    protected UISlider m_MonsterLifeSlider;
    protected UILabel m_RightAwardLabel;

    //提示面板
    protected TMButton m_TipClose;
    protected UISprite m_TipBgBack;

    /// <summary>
    /// Seconds left in the current stage; it stays -1 until ShowPanelInfo first supplies server
    /// data.
    /// </summary>
    private long lastTime = -1;
    private Server.Data.AngelTempleInfoData currData;
    /// <summary>
    /// Allows one info request after each ShowPanelInfo, so a countdown that has reached zero does
    /// not send a request on every tick while the reply is pending.
    /// </summary>
    private bool canSendMsg;
    /// <summary>
    /// Accumulates frame time, which Update consumes in 1-second steps.
    /// </summary>
    private float tmpTime;
    #endregion

    #region Implementation of SelroRel
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_AngelPalaceUI;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_AngelPalace_PATH);
        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_BtnEnter = GetTMButton(n_BtnEnter);
        m_Question = GetTMButton(n_Question);
        m_Time = GetLabel(n_Time);
        m_TimeValue = GetLabel(n_TimeValue);
        m_MonsterNameLabel = GetLabel(n_MonsterNameLabel);
        m_MonsterLifeLabel = GetLabel(n_MonsterLifeLabel);
        m_RoleTexture = GetUITexture(n_RoleTexture);
        m_PanelTip = GetGameObject(n_PanelTip);
        m_OutCenterRole3DModal = GetGameObject(n_OutCenterRole3DModal);
        m_RankBtnSprite = GetGameObject(n_RankBtnSprite);
        m_MonsterLifeSlider = GetSlider(n_MonsterLifeSlider);
        m_TipClose = GetTMButton(n_TipClose, m_PanelTip);
        m_TipBgBack = GetSprite(n_TipBgBack, m_PanelTip);
        m_RightAwardLabel = GetLabel(n_RightAwardLabel);

        UIEventListener.Get(m_RankBtnSprite.gameObject).onClick = delegate(GameObject e)
        {
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_AngelPalaceRankUI,true,false,true,true);
        };
        m_BtnEnter.MouseLeftButtonUp = OnBtnEnterClick;
        m_Question.MouseLeftButtonUp = OnQuestionClick;
        m_TipClose.MouseLeftButtonUp = delegate(GameObject s)
        {
            m_PanelTip.SetActive(false);
        };
        UIEventListener.Get(m_TipBgBack.gameObject).onClick = delegate(GameObject s)
        {
            m_PanelTip.SetActive(false);
        };
        m_RightAwardLabel.text = TMUITool.GetStringByLocalization("STR_TIANSHISHILIAN_SHUOMING");
        GameInstance.Game.SpriteGetAngelTempleInfoCmd();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The AngelTempleVO with id 1 supplies a BossID, which selects the MonsterVO whose name
        // and model are shown. If either config row is missing, no model is loaded.
        AngelTempleVO bossVO = ConfigVO<AngelTempleVO>.Instance.GetData(1);
        if (bossVO != null)
        {
            MonsterVO monsterVo = ConfigVO<MonsterVO>.Instance.GetData(bossVO.BossID);
            if (monsterVo != null)
            {
                ShowMonsterModel(monsterVo);
            }
        }
    }

    #endregion

    #region method

    private void OnBtnEnterClick(GameObject go)
    {
        // When this feature id is forbidden, the click returns without showing any hint.
        if (Global.IsForbidFun(6001))
        {
            return;
        }
        // Before the first ShowPanelInfo, currData is null, so this check passes and the click
        // goes on to map entry.
        if (currData != null && currData.m_BossIsDead)
        {
            Super.HintMainText(Localization.Get("STR_YIBEIJIBAI272"));
            return;
        }
        var activity = ConfigVO<ActivityAllVO>.Instance.GetData(5001);
        if (activity != null)
        {
            OnClose = null;
            GameInstance.Game.SpriteEnterFuBen(activity.HuoDongMap, true);
        }
    }

    private void OnQuestionClick(GameObject go)
    {
        m_PanelTip.SetActive(true);
    }

    /// <summary>
    /// Null data is ignored, and the previous countdown keeps running.
    /// </summary>
    public void ShowPanelInfo(Server.Data.AngelTempleInfoData data)
    {
        if (data != null)
        {
            canSendMsg = true;

            currData = data;

            // m_MillSecTime is in milliseconds. Dividing by 1000f and casting truncates, so 65500
            // gives 65 seconds.
            this.lastTime = (long)(data.m_MillSecTime / 1000f);

            if (data.m_BossIsDead)
            {
                m_MonsterLifeLabel.text = Localization.Get("STR_YIZHENWANG4988");
                m_MonsterLifeSlider.value = 0;
            }
            else
            {
                // The health ratio is computed as a float. For example, 30000 of 120000 gives a
                // slider value of 0.25 and the label "25%". Ratios that are not round print their
                // decimals, because the label uses the raw float.
                m_MonsterLifeSlider.value = data.m_CurBossHp/(data.m_BossHp*1.0f);
                m_MonsterLifeLabel.text = (((data.m_CurBossHp / (data.m_BossHp * 1.0f)) * 100)).ToString() + "%";
            }
        }
    }

    public void ShowMonsterModel(MonsterVO boss)
    {
        if (boss != null)
        {
            m_MonsterNameLabel.text = boss.SName;
            // The model arrives through the OnMonsterLoadCompleted callback, which parents it
            // under the 3D modal object.
            UIHelper.LoadMonsterRes(m_OutCenterRole3DModal.GetComponent<Modal3DShow>(), boss.ID, 52, OnMonsterLoadCompleted);
        }
    }

    void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
    {
        // The model is named after its type id. Stand is set only if the model has an Animator.
        go.name = data.typeID.ToString();
        go.transform.parent = m_OutCenterRole3DModal.transform;
        var anim = go.GetComponent<Animator>();
        if (null != anim)
            anim.SetBool("Stand", true);
    }

    /// <summary>
    /// 刷新倒计时
    /// </summary>
    /// <param name="deltaTime"></param>
    public override void Update(float deltaTime)
    {
        // Without server data, the else branch keeps the enter button disabled and shows the
        // configured event time text.
        if (currData != null)
        {
            tmpTime += deltaTime;
            // Counting works in whole seconds. Once 1 s has accumulated, lastTime drops by 1 and 1
            // s is removed from tmpTime, so a long frame is caught up over later frames. For
            // example, lastTime 3 reaches 0 after three such steps.
            if (tmpTime >= 1.0f)
            {
                // At zero, with a request allowed, stages 1 to 3 send one info request and clear
                // canSendMsg, while stage 0 does nothing here. After that, ticks fall through to
                // the else branch and lastTime keeps counting below zero until ShowPanelInfo
                // resets it.
                if (lastTime <= 0 && canSendMsg)
                {
                    if (currData.m_Stage == 1 || currData.m_Stage == 2 || currData.m_Stage == 3) //活动已经开始，不停发消息请求活动信息
                    {
                        GameInstance.Game.SpriteGetAngelTempleInfoCmd();
                        canSendMsg = false;
                    }
                }
                else
                {
                    lastTime -= 1;
                    tmpTime -= 1.0f;
                }
            }

            // Stages 1, 2 and 3 each set their own localized caption and a countdown formatted by
            // FormatSecs1 with "-". Only stage 2 enables the enter button, and stage 0 shows the
            // ActivityAllVO time text instead of a countdown.
            if (lastTime > 0)
            {
                if (currData.m_Stage == 3)
                {
                    this._TimeOutValue = Localization.Get("STR_JULIHUODONGJIESHU4989");
                    this._TimeValue = UIHelper.FormatSecs1(lastTime, "-");
                    m_BtnEnter.isEnabled = false;
                }
                else if (currData.m_Stage == 1)
                {
                    this._TimeOutValue = Localization.Get("STR_JULIHUODONGKAISHI4990");
                    this._TimeValue = UIHelper.FormatSecs1(lastTime, "-");
                    m_BtnEnter.isEnabled = false;
                }
                else if (currData.m_Stage == 2)
                {
                    this._TimeOutValue = Localization.Get("STR_HUODONGRUCHANGSHIJIAN4991");
                    this._TimeValue = UIHelper.FormatSecs1(lastTime, "-");
                    m_BtnEnter.isEnabled = true;
                }
                else if (currData.m_Stage == 0)
                {
                    var dataf = ConfigVO<ActivityAllVO>.Instance.GetData(5001);
                    if (dataf != null)
                    {
                        this._TimeValue = dataf.HuoDongTime;
                    }
                }
            }
            else
            {
                // At or below zero, only stage 0 updates the panel; other stages keep their last
                // caption and timer text until new data arrives.
                if (currData.m_Stage == 0)
                {
                    m_BtnEnter.isEnabled = false;
                    var data1 = ConfigVO<ActivityAllVO>.Instance.GetData(5001);
                    if (data1 != null)
                    {
                        this._TimeValue = data1.HuoDongTime;
                    }
                }
            }
        }
        else
        {
            m_BtnEnter.isEnabled = false;
            var d = ConfigVO<ActivityAllVO>.Instance.GetData(5001);
            if (d != null)
            {
                this._TimeValue = d.HuoDongTime;
            }
        }
    }

    private string _TimeValue
    {
        set
        {
            m_TimeValue.text = value;
        }
    }

    private string _TimeOutValue
    {
        set
        {
            // The caption label is the parent of the timer label, so it is reached through the
            // transform rather than through a stored field.
            m_TimeValue.transform.parent.GetComponent<UILabel>().text = value;

        }
    }

    #endregion
}
