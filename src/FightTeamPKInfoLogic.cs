/*
 * Drives the in-battle info panel for a team PK fight. Once the UI loads, it looks up its widgets,
 * and other code then pushes scene state, side scores, side HP, the player's own score and buff
 * data into its public setters. A one-second tick from Update refreshes the battle clock and
 * counts down the buff timer. In the prepare phase it starts a short countdown effect once three
 * or fewer seconds remain. HP bars draw only after both the maximum values and the current values
 * have arrived, in either order. Tapping the background asks the server for live rankings, and the
 * reply opens a separate window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using Server.Tools;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using RalroTia;

/// <summary>
/// Panel logic kept open during the fight. Its slot 1 widgets always carry Blue data and slot 2
/// widgets Red data, whatever side the player is on.
/// </summary>
public class FightTeamPKInfoLogic : SelroRel
{
  
    /// <summary>
    /// Each n_ constant is the name of a child object that OnUILoadFinish resolves into the
    /// matching m_ field.
    /// </summary>
    protected const string n_Btn_Leave = "Btn_Leave";
    
    protected const string n_CloseButton = "CloseButton";

    protected const string n_fg1 = "fg1";

    protected const string n_fg2 = "fg2";

    protected const string n_hpProgress1 = "hpProgress1";

    protected const string n_hpProgress2 = "hpProgress2";

    protected const string n_MyJiFenLb = "MyJiFenLb";

    protected const string n_jifen = "jifen";

    protected const string n_jifen2 = "jifen2";

    protected const string n_timeGo = "Time";

    protected const string n_bufferTimeLb = "TimeLb";

    protected const string n_titleDesLb = "TitleDes";

    protected const string n_bufferLb = "BufferLb";

    protected const string n_nameLb1 = "nameLb1";
    protected const string n_nameLb2 = "nameLb2";


    protected const string n_timeLb = "timeLb";

    protected const string n_TimePanel = "TimePanel";

    protected const string n_InfoPanel = "InfoPanel";

    protected const string n_Collider = "Collider";

    protected const string n_TweenPositon = "TweenPositon";

    protected const string n_Bak = "bgInfor";

    //血量信息的sprite;
    private const string BLUE_JIANTA_SPNAME = "JianTa_WoFang"; //我方
    private const string RED_JIANTA_SPNAME = "JianTa_DiFang"; //敌方
    private const string BLUE_ZHANQI_SPNAME = "Flag_WoFang"; //我方
    private const string RED_ZHANQI_SPNAME = "Flag_DiFang"; //敌方

    protected TMButton m_Btn_Leave;
    protected TMButton m_CloseButton;
    protected UISprite m_fg1;
    protected UISprite m_fg2;
    protected UILabel m_hpProgress1;
    protected UILabel m_hpProgress2;
    protected UILabel m_MyJiFenLb;
    protected UILabel m_jifen;
    protected UILabel m_jifen2;

    protected GameObject m_TimeGo;
    protected UILabel m_bufferTimeLb;
    protected UILabel m_titleDesLb;
    protected UILabel m_bufferAddVealLb;
    protected UILabel m_nameLb1;
    protected UILabel m_nameLb2;

    protected UILabel m_timeLb;
    protected GameObject m_TimePanel;
    protected GameObject m_InfoPanel;
    protected GameObject m_Collider;

    protected GameObject m_InforBak;
    protected TweenPosition m_TweenPositon;


    //buffer剩余时间；
    private int bufferTime = -1;

    /// <summary>
    /// A value of -1 means not yet received. The "My" pair always holds Blue values and the "DF"
    /// pair Red values, and RefreshBlood skips a side until both of its values are valid.
    /// </summary>
    private int maxMyBloodNum = -1;
    private int maxDFBloodNum = -1;
    private int curMyBloodNum = -1;
    private int curDFBloodNum = -1;

    //对应显示的积分
    private int currPlayerJiFen;


    /// <summary>
    /// Goes through LeaveScene, which may ask for confirmation before leaving.
    /// </summary>
    private void OnBtn_LeaveClick(GameObject go)
    {
        LeaveScene();
    }

    void OnCloseButtonClick(GameObject go)
    {

    }


    /// <summary>
    /// Set only by SetSceneState. UpdateBattleTime and LeaveScene both branch on it.
    /// </summary>
    private GameSceneStatuses currentSceneState;

    /// <summary>
    /// Only a BattleWhichSide equal to Red's value gives Red; every other value gives Blue.
    /// </summary>
    FightTeamFightManager.FightTeamPKSide MySide
    {
        get
        {
            if (Global.Data.roleData.BattleWhichSide == (int)FightTeamFightManager.FightTeamPKSide.Red)
            {
                return FightTeamFightManager.FightTeamPKSide.Red;
            }
            return FightTeamFightManager.FightTeamPKSide.Blue;
        }
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamPKInfoUI;
    }

    /// <summary>
    /// 注册网络通信处理函数: the battle's live fight info opens the live ranks window with it.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The reply opens the live-ranks window, looks up its instance and decodes the whole byte
        // buffer from offset 0 into it, but only if that window actually opened.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_RealPKInfor, e =>
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamRealPkInfoUI, true, false);
            FightTeamRealPKInfoLogic realInfo = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamRealPkInfoUI) as FightTeamRealPKInfoLogic;
            if (realInfo != null && realInfo.isOpen())
            {
                realInfo.SetData(DataHelperEx.BytesToObject<KingOfBattleRealPkInforData>(e.bytesData, 0, e.bytesData.Length));
            }
        });
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
    }

    /// <summary>
    /// Widgets must be resolved before StartCount and RefreshMySide run, because both write to
    /// these labels. StartCount's default argument triggers UpdateOneSec at once, so the time label
    /// is filled immediately.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {

        m_Btn_Leave = GetTMButton(n_Btn_Leave); //SelroRel
        m_CloseButton = GetTMButton(n_CloseButton); //SelroRel

        m_fg1 = GetSprite(n_fg1); //SelroRel
        m_fg2 = GetSprite(n_fg2); //SelroRel

        m_hpProgress1 = GetLabel(n_hpProgress1);
        m_hpProgress2 = GetLabel(n_hpProgress2);
        m_MyJiFenLb = GetLabel(n_MyJiFenLb);
        m_jifen = GetLabel(n_jifen);
        m_jifen2 = GetLabel(n_jifen2);
        m_bufferTimeLb = GetLabel(n_bufferTimeLb);
        m_TimeGo = GetGameObject(n_timeGo);

        m_titleDesLb = GetLabel(n_titleDesLb);
        m_bufferAddVealLb = GetLabel(n_bufferLb);
        m_nameLb1 = GetLabel(n_nameLb1);
        m_nameLb2 = GetLabel(n_nameLb2);

        m_timeLb = GetLabel(n_timeLb);
        m_TimePanel = GetGameObject(n_TimePanel);
        m_InfoPanel = GetGameObject(n_InfoPanel);
        m_Collider = GetGameObject(n_Collider);
        m_InforBak = GetGameObject(n_Bak);
        m_Btn_Leave.MouseLeftButtonUp = OnBtn_LeaveClick;
        m_CloseButton.MouseLeftButtonUp = OnCloseButtonClick;
      

        // The role ID goes out on the same command that RegisterSocketEvent listens for, so each
        // tap leads to a refreshed live-ranks window.
        UIEventListener.Get(m_InforBak).onClick = ((GameObject go) =>
           {
               string roleKey = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID);
               SendMessage((int)TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_RealPKInfor,roleKey);
           });

        // The buff display starts hidden at 0% until SetBufferInfor reports a positive rate and
        // time.
        m_bufferAddVealLb.text = "0%";
        m_TimeGo.SetActive(false);
        m_titleDesLb.text = ConfigSystemParam.GetSystemParamByName("FightTeamPKInforTips");

        StartCount();

        RefreshMySide();

    }

    /// <summary>
    /// Slot 1 always shows Blue data, so a Red player sees the enemy text on slot 1 and their own
    /// on slot 2.
    /// </summary>
    public void RefreshMySide()
    {
        switch (MySide)
        {
            case FightTeamFightManager.FightTeamPKSide.None:
                break;
            case FightTeamFightManager.FightTeamPKSide.Red:
                m_nameLb1.text = Localization.Get("STR_DIFANGSHUIJING371");//敌方
                m_nameLb2.text = Localization.Get("STR_WOFANGSHUIJING369");
                break;
            case FightTeamFightManager.FightTeamPKSide.Blue:
                m_nameLb1.text = Localization.Get("STR_WOFANGSHUIJING369");
                m_nameLb2.text = Localization.Get("STR_DIFANGSHUIJING371");
                break;
        }
    }

    /// <summary>
    /// An already open panel is closed first so the layout is reloaded from scratch.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = false;

        if (isOpen() == true)
            this.Close();

        base.Open();        
        LoadUIByPath(UIConst.UI_FightTeamPKInfo_PATH);
        this.OpenForm();
    }

    /// <summary>
    /// Battle deadline in milliseconds, compared against Global.GetCorrectLocalTime and divided by
    /// 1000 to get seconds.
    /// </summary>
    private long EndTicks;
    /// <summary>
    /// 设置战斗信息
    /// </summary>
    public void SetSceneState(GameSceneStatuses currentSceneState,long EndTicks)
    {
        this.currentSceneState = currentSceneState;

        this.EndTicks = EndTicks;

        // Whole seconds left, clamped at zero. For example, 3,500 ms left gives 3 through integer
        // division.
        long deltaSecs = (EndTicks - Global.GetCorrectLocalTime()) / 1000;
        if (deltaSecs < 0)
            deltaSecs = 0;

        switch (currentSceneState)
        {
            case GameSceneStatuses.STATUS_PREPARE:
                m_Collider.SetActive(false);  
                // With three or fewer seconds left on arrival, the countdown starts now and the
                // wait flag is cleared. Otherwise the flag is set so UpdateBattleTime starts it
                // later, which keeps the countdown to one start per call.
                if (deltaSecs <= 3)
                {
                    isWaitShowTimeCG = false;
                    // When the countdown finishes, the collider stays off and a three-second hint
                    // appears.
                    SystemHelpPart.Countdown((int)deltaSecs, delegate
                    {
                        m_Collider.SetActive(false);
                        SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_CUIHUIDIFANGSHUIJING5957"), 3);
                    }, true);
                }
                else
                {
                    isWaitShowTimeCG = true;
                }

                break;
            case GameSceneStatuses.STATUS_BEGIN:
                m_Collider.SetActive(false);  
                break;
            case GameSceneStatuses.STATUS_END:
            default:
                m_Collider.SetActive(false);  
                break;
        }

        // Fills the clock label now instead of waiting up to a second for the next tick.
        UpdateBattleTime();

    }

    /// <summary>
    /// Runs on every one-second tick. PREPARE shows time until the start and BEGIN shows time left.
    /// Any other state leaves the label as it is.
    /// </summary>
    private void UpdateBattleTime()
    {
        long deltaSecs = (EndTicks - Global.GetCorrectLocalTime()) / 1000;
        if (deltaSecs < 0)
            deltaSecs = 0;

        switch (currentSceneState)
        {
            case GameSceneStatuses.STATUS_PREPARE:
                // This fires once, on the first one-second tick where the whole seconds left are
                // 3 or fewer.
                if (isWaitShowTimeCG && deltaSecs <= 3)
                {
                    isWaitShowTimeCG = false;
                    SystemHelpPart.Countdown((int)deltaSecs, delegate
                    {
                        m_Collider.SetActive(false);
                        SystemHelpPart.ShowHintTextNoTarget(true, Localization.Get("STR_CUIHUIDIFANGSHUIJING5957"), 3);
                    }, true);
                }
                // For example, EndTicks 65,000 ms ahead gives 65 seconds to FormatSecs.
                m_timeLb.text = string.Format(Localization.Get("STR_ZHANDOUKAISHI5958"),UIHelper.FormatSecs(deltaSecs));
                break;
            case GameSceneStatuses.STATUS_BEGIN:
                m_timeLb.text = string.Format(Localization.Get("STR_JIESHUSHENGYU5959"),UIHelper.FormatSecs(deltaSecs));
                break;
        }

        
    }
    //获取双方积分
    public void SetSideScoreData(KingOfBattleScoreData data)
    {
        if (data != null)
        {
            // Blue's score goes to m_jifen and Red's to m_jifen2. Null data shows 0 for both.
            m_jifen.text = data.ScoreBlue.ToString();
            m_jifen2.text = data.ScoreRed.ToString();
        }
        else
        {
            m_jifen.text = "0";
            m_jifen2.text = "0";
        }
    }

    //血量相关的数据;
    public void SetSideHP(KingOfBattleHpData data)
    {
        // Null data keeps the cached HP but still redraws.
        if (data != null)
        {
            curMyBloodNum = data.HpBlue;
            curDFBloodNum = data.HpRed;
        }
        RefreshBlood();
    }

    public void SetKingOfBattleNameData(KingOfBattleNameData data)
    {
        if (data != null)
        {
            // Cached so that later SetSideHP calls can compute ratios against them.
            maxMyBloodNum = data.MaxHpBlue;
            maxDFBloodNum = data.MaxHpRed;
		}
		RefreshBlood();
    }

    private void RefreshBlood()
    {
        // The guard avoids dividing by zero and drawing before both values exist. For example,
        // 4,500 of 6,000 gives fillAmount 0.75 and, after rounding to two places, a label of
        // "75%". The label is derived from fillAmount, not from the raw ratio.
        if (maxMyBloodNum > 0 && curMyBloodNum >= 0)
        {
            m_fg1.fillAmount = (float)curMyBloodNum / maxMyBloodNum;
            m_hpProgress1.text = string.Format("{0}%", Math.Round(m_fg1.fillAmount, 2) * 100);
        }
        if (maxDFBloodNum > 0 && curDFBloodNum >= 0)
        {
            m_fg2.fillAmount = (float)curDFBloodNum / maxDFBloodNum;
            m_hpProgress2.text = string.Format("{0}%", Math.Round(m_fg2.fillAmount, 2) * 100);
        }
    }

    //自己的积分;
    public void SetMyScoreData(KingOfBattleThisScoreData data)
    {
        // data.PlayerHp fills the personal score label.
        if (data != null)
        {
            m_MyJiFenLb.text = data.PlayerHp.ToString();
        }
        else
        {
            m_MyJiFenLb.text = "0";
        }
        if (data != null)
        {
            // Floating text appears only on a positive gain with isShowPiaoZi equal to 1. For
            // example, going from 120 to 150 shows +30. The cached value updates every time, so
            // the next gain is measured from here. On the first call the cache is 0, so the whole
            // value counts as gain.
            int newAddJiFen = data.PlayerHp - currPlayerJiFen;
            if (newAddJiFen > 0 && data.isShowPiaoZi == 1)
            {
                HUDTextManager.ShowText(StringUtil.substitute(Global.GetLang(": {0}{1}"), "+", newAddJiFen), -1, 0,
                    DmgInfoType.JiFen);
            }
            currPlayerJiFen = data.PlayerHp;
        }
    }

    //Buffer的信息;
    public void SetBufferInfor(KingOfBattleBufferInfo data)
    {
        // Null data clears the buff, and a negative rate is shown as 0%.
        int newAddRate = 0;
        if (data != null)
        {
            newAddRate = data.BufferAddValue;
            bufferTime = data.BufferTime;
        }
        else
        {
            newAddRate = 0;
            bufferTime = 0;
        }
        if (newAddRate <= 0)
        {
            newAddRate = 0;
        }
        // The timer row shows only when both the rate and the remaining time are positive.
        m_TimeGo.SetActive(newAddRate > 0 && bufferTime > 0);
        m_bufferAddVealLb.text = string.Format("{0}%", newAddRate);
    }

    /// <summary>
    /// Sets the sprite name on every non-null entry and, when perfectSize is set, resizes each to
    /// its native pixel size.
    /// </summary>
    private void SetSpriteGroupName(UISprite[] spriteGroup, string spriteName, bool perfectSize = true)
    {
        if (spriteGroup != null)
        {
            for (int i = 0; i < spriteGroup.Length; i++)
            {
                if (spriteGroup[i])
                {
                    spriteGroup[i].spriteName = spriteName;
                    if (perfectSize)
                    {
                        spriteGroup[i].MakePixelPerfect();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first showCount sprites stay normal and the rest are grayed (autoGray) or hidden. For
    /// example, showCount 2 over five sprites affects indices 2 to 4.
    /// </summary>
    private void SetSpriteGroupShowCount(UISprite[] spriteGroup, int showCount, bool autoGray = false)
    {
        if (spriteGroup != null)
        {
            for (int i = 0; i < spriteGroup.Length; i++)
            {
                if (autoGray)
                {
                    spriteGroup[i].GrayScale = (showCount <= i);
                }
                else
                {
                    spriteGroup[i].gameObject.SetActive(showCount > i);
                }
            }
        }
    }

    /// <summary>
    /// m_CountTime turns the one-second tick on, and m_TimeDelta accumulates frame time toward it.
    /// </summary>
    bool m_CountTime;
    float m_TimeDelta;
    void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0;
        if (updateImmediately)
        {
            UpdateOneSec();
        }
    }

    /// <summary>
    /// At most one tick fires per frame. Subtracting one instead of resetting keeps the remainder:
    /// 1.02 leaves 0.02, so ticks don't drift. A frame longer than two seconds still fires once,
    /// and the excess carries over to later frames.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            if (m_TimeDelta > 1f)
            {
                UpdateOneSec();
                m_TimeDelta--;
            }
        }
    }

    /// <summary>
    /// The buff timer counts down only here, in whole seconds.
    /// </summary>
    void UpdateOneSec()
    {
        UpdateBattleTime();

        // update buff time
        if (bufferTime > 0)
        {
            bufferTime--;
            // At zero the buff display is hidden and reset to 0%, and the label is still written
            // with the final 0.
            if (bufferTime <= 0)
            {
                bufferTime = 0;
                m_TimeGo.SetActive(false);
                m_bufferAddVealLb.text = "0%";
            }
            m_bufferTimeLb.text = UIHelper.FormatSecs1(bufferTime);
        }
    }


    /// <summary>
    /// Before STATUS_END the player must confirm in a message box. Afterwards they leave at once.
    /// Both paths run the ReliveBack NPC script and then close.
    /// </summary>
    public void LeaveScene()
    {
        // Relies on the declared order of GameSceneStatuses.
        if (currentSceneState < GameSceneStatuses.STATUS_END)
        {
            TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), (ts) =>
                {
                    GameInstance.Game.SpriteRunNPCScript((int)eRoleAttr.eRA_lastNpcUid, (int)ContextIconType.Type_ReliveBack);
                    Close();
                }
            );
        }
        else
        {
            GameInstance.Game.SpriteRunNPCScript((int)eRoleAttr.eRA_lastNpcUid, (int)ContextIconType.Type_ReliveBack);
            Close();
        }
    }

    /// <summary>
    /// Empties and drops the static monster data only when the panel was open, before the base
    /// close runs.
    /// </summary>
    public override void Close()
    {
        if(m_bIsOpen && (null != allActiveMonsterData))
        {
            List<KingOfBattleActiveMonster> monsterList = allActiveMonsterData.listMonster;
            if (null != monsterList) 
            {
                monsterList.Clear(); 
                monsterList = null;
            } 
            allActiveMonsterData = null;
        }
        
        base.Close();
    }


    /// <summary>
    /// Static, so it is shared across instances and outlives any one of them. Close empties its
    /// list and sets it to null.
    /// </summary>
    public static KingOfBattleAllActiveMonster allActiveMonsterData;



    /// <summary>
    /// Set when PREPARE arrives with more than three seconds left. UpdateBattleTime clears it when
    /// it starts the countdown.
    /// </summary>
    private bool isWaitShowTimeCG;
}
