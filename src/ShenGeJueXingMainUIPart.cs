/*
 * Drives one awakening button widget on a main UI and keeps its look in step with
 * ShenGeJueXingManager. Init finds the child widgets by name, wires both buttons to a single click
 * handler and builds the first state. RefreshShenGeJueXingBtnState rebuilds everything from the
 * manager's current stage: hidden, locked, ready, cooling down, active or keep-active.
 * Update(deltaTime) must be called each frame; it counts down the cooldown and active timers
 * locally and redraws them at the manager's check intervals, and it hides the open effect after a
 * fixed time. Effect prefabs are loaded from Resources when their parent has no children and are
 * then reused by toggling them active.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using Server;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class ShenGeJueXingMainUIPart
{
    /// <summary>
    /// Child object names passed to the Global lookup helpers in Init; each must match a node under
    /// the parent given to Init, or the matching field is left without a widget.
    /// </summary>
    private string n_shenGeJueXingBtn = "shenGeJueXingBtn";
    private string n_daoJiShiLabel = "daoJiShiLabel";
    private string n_ShenGeJueXingBtnAutoStopLabel = "ShenGeJueXingBtnAutoStopLabel";
    private string n_jueXingEffectStateParent = "jueXingEffectStateParent";
    private string n_canJueXingEffectStateParent = "canJueXingEffectStateParent";
    private string n_xiaoHaoLingLiJueXingEffectStateParent = "xiaoHaoLingLiJueXingEffectStateParent";
    private string n_openJueXingEffectParent = "openJueXingEffectParent";
    private string n_jiHuoLingLiJueXingEffectStateParent = "jiHuoLingLiJueXingEffectStateParent";
    private string n_iconSprite = "iconSprite";
    private string n_yuanQuanSprite = "yuanQuanSprite";
    private string n_maskImage = "maskImage";
    private string n_background = "background";
    private string n_shenGeJueXingLockBtn = "shenGeJueXingLockBtn";

    private TMButton m_shenGeJueXingBtn;
    private TMButton m_shenGeJueXingLockBtn;
    private UILabel m_daoJiShiLabel;
    private UILabel m_ShenGeJueXingBtnAutoStopLabel;
    private UISprite m_iconSprite;
    private UISprite m_yuanQuanSprite;
    private UISprite m_maskImage;
    private UISprite m_background;
    private GameObject m_jueXingEffectStateParent;
    private GameObject m_canJueXingEffectStateParent;
    private GameObject m_xiaoHaoLingLiJueXingEffectStateParent;
    private GameObject m_openJueXingEffectParent;
    private GameObject m_jiHuoLingLiJueXingEffectStateParent;

    /// <summary>
    /// Cached from the "JueXingLingLiNum" system param on the first call to
    /// UpdateShenGeJueXingLingLiCostDisplay, and fetched again while it is zero or less.
    /// </summary>
    private float MaxLingLi;

    /// <summary>
    /// Seconds the open effect stays visible after PlayShenGeJueXingEffect before Update hides it.
    /// </summary>
    private float PLAYJUEXINGEFFECT_ALLTIME = 3;

    private GameObject gameObjParent;

    /// <summary>
    /// Frame-time accumulators used by Update; each is reset to 0 when it reaches the manager's
    /// check interval, so the display redraws at that interval rather than every frame.
    /// </summary>
    private float m_shenGeJueXingCDStateTime;
    private float m_normalJueXingStateTime;

    private float m_playJueXingEffectTime;
    private bool m_isPlayJueXingEffect;

    /// <summary>
    /// m_normalJueXingStateStartTime holds the seconds left in the Active stage and is counted down
    /// in Update; m_normalJueXingStateEndTime holds the configured "JueXingTime" total, and their
    /// ratio drives the ring fill.
    /// </summary>
    private bool m_isNormalJueXingState;
    private float m_normalJueXingStateStartTime;
    private int m_normalJueXingStateEndTime;

    /// <summary>
    /// m_jueXingCDStartTime holds the seconds of cooldown left and is counted down in Update;
    /// m_jueXingCDEndTime holds the configured "JueXingCD" total used for the mask fill.
    /// </summary>
    private bool m_isCDState;
    private int m_jueXingCDEndTime;
    private float m_jueXingCDStartTime;

    public ShenGeJueXingMainUIPart()
    {

    }


    /// <summary>
    /// Must run before Refresh or Update, because every widget field is unassigned until the
    /// lookups below have run.
    /// </summary>
    public void Init(GameObject gameObjParent)
    {
        this.gameObjParent = gameObjParent;

        m_shenGeJueXingBtn = Global.GetTMButton(this.gameObjParent, n_shenGeJueXingBtn);
        m_shenGeJueXingLockBtn = Global.GetTMButton(this.gameObjParent, n_shenGeJueXingLockBtn);
        m_daoJiShiLabel = Global.GetLabel(this.gameObjParent, n_daoJiShiLabel);
        m_ShenGeJueXingBtnAutoStopLabel = Global.GetLabel(this.gameObjParent, n_ShenGeJueXingBtnAutoStopLabel);
        m_jueXingEffectStateParent = Global.GetGameObject(this.gameObjParent, n_jueXingEffectStateParent);
        m_canJueXingEffectStateParent = Global.GetGameObject(this.gameObjParent, n_canJueXingEffectStateParent);
        m_xiaoHaoLingLiJueXingEffectStateParent = Global.GetGameObject(this.gameObjParent, n_xiaoHaoLingLiJueXingEffectStateParent);
        m_openJueXingEffectParent = Global.GetGameObject(this.gameObjParent, n_openJueXingEffectParent);
        m_jiHuoLingLiJueXingEffectStateParent = Global.GetGameObject(this.gameObjParent, n_jiHuoLingLiJueXingEffectStateParent);
        m_maskImage = Global.GetSprite(this.gameObjParent, n_maskImage);
        m_iconSprite = Global.GetSprite(this.gameObjParent, n_iconSprite);
        m_yuanQuanSprite = Global.GetSprite(this.gameObjParent, n_yuanQuanSprite);
        m_background = Global.GetSprite(this.gameObjParent, n_background);

        // Both the normal and the lock button share one handler, so the handler's level and unlock
        // checks are what produce the hints on a locked widget.
        m_shenGeJueXingBtn.MouseLeftButtonUp = OnShenGeJueXingBtnClick;
        m_shenGeJueXingLockBtn.MouseLeftButtonUp = OnShenGeJueXingBtnClick;

        RefreshShenGeJueXingBtnState();

        ShenGeJueXingManager.CheckIsUseLingLi();

        // Runs after the refresh, so the open effect starts hidden whatever stage the refresh
        // drew.
        NGUITools.SetActive(m_openJueXingEffectParent, false);

        ShenGeJueXingManager.CheckIsResetUseNum(true);
        
    }

    /// <summary>
    /// Checks run in a fixed order and the first match returns. A god head level below
    /// "JueXingOpen" or an unawakened state gives a hint; the Active stage is ignored; KeepActive
    /// sends a cancel; a cooldown goes to the reset path; anything else sends a start request.
    /// </summary>
    private void OnShenGeJueXingBtnClick(GameObject go)
    {

        int jueXingOpenLevel = ConfigSystemParam.GetSystemParamIntNumByName("JueXingOpen");

        if (Global.Data.roleData.GodHeadLevel < jueXingOpenLevel)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_ShenGeJueXing_JueXingNoOpenTip"), jueXingOpenLevel), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (!ShenGeJueXingManager.IsJueXing)
        {
            Super.HintMainText(Localization.Get("STR_ShenGeJueXing_NoJiHuoTip"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        // A click in the Active stage does nothing; SetJueXingEffectState also disables the button
        // in that stage.
        if (ShenGeJueXingManager.IsJueXingState(GHAStageType.Active))
        {
            return;
        }

        if (ShenGeJueXingManager.IsJueXingState(GHAStageType.KeepActive))
        {
            ShenGeJueXingManager.CMD_SPR_GOD_HOOD_WAKEUP_SendMsg(ShenGeJueXingState.Cancel_JueXing);
            return;
        }

        if (ShenGeJueXingManager.IsJueXingCD)
        {
            // The cost param is read as "itemId,count|money". For example, "1001,2|50" means two
            // of item 1001, or 50 money through MsgOkCallBack.
            string jueXingResetCD = ConfigSystemParam.GetSystemParamByName("JueXingChongZhiCost", true);

            string[] jueXingResetCDArray = jueXingResetCD.Split('|');

            string[] jueXingResetCDCheckArray = jueXingResetCDArray[0].Split(',');

            int therapyResetNeedId = int.Parse(jueXingResetCDCheckArray[0]);
            int therapyResetNeedCount = int.Parse(jueXingResetCDCheckArray[1]);

            int totalCount = GoodsManager.GetTotalGoodsCountByID(therapyResetNeedId);

            // With too few items, a message box offers paying with money instead, and its OK
            // button leads to MsgOkCallBack.
            if (totalCount < therapyResetNeedCount)
            {

                MsgBoxUILogic.MsgBoxStyle style = new MsgBoxUILogic.MsgBoxStyle();
                style.IsShowCloseBtn = true;
                style.BtnType = MsgBoxUILogic.MsgBoxBtnType.All;
                style.param = true;
                TMUITool.MessageBox(string.Empty, MsgOkCallBack, null, style, string.Empty, string.Empty);

                return;
            }

            // CheckIsResetUseNum(false) is called before the remaining reset count is read from
            // role data.
            ShenGeJueXingManager.CheckIsResetUseNum(false);

            int resetNum = Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonIntPamamsIndexList.JUEXING_CHONG_ZHI_Num];

            // A count of zero or less blocks the reset request here, before anything is sent.
            if (resetNum <= 0)
            {
                Super.HintMainText(Localization.Get("STR_ShenGeJueXing_JinRiChongZhiNumOver"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            ShenGeJueXingManager.CMD_SPR_GOD_HOOD_RESET_CD_SendMsg();

            return;
        }


        ShenGeJueXingManager.CMD_SPR_GOD_HOOD_WAKEUP_SendMsg(ShenGeJueXingState.Start_JueXing);

    }

    /// <summary>
    /// Money path for a cooldown reset. It checks the remaining reset count again and checks that
    /// the cooldown is still running, because it may have ended while the box was open. Then it
    /// compares UserMoney with the second '|' segment; if the money is short it opens the guide
    /// window instead of sending.
    /// </summary>
    private void MsgOkCallBack(GameObject go)
    {

        string jueXingResetCD = ConfigSystemParam.GetSystemParamByName("JueXingChongZhiCost", true);

        string[] jueXingResetCDArray = jueXingResetCD.Split('|');

        int roleMoney = Global.Data.roleData.UserMoney;
        int resetNum = Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonIntPamamsIndexList.JUEXING_CHONG_ZHI_Num];

        if (resetNum <= 0)
        {
            Super.HintMainText(Localization.Get("STR_ShenGeJueXing_JinRiChongZhiNumOver"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (ShenGeJueXingManager.JueXingCDTime <= 0)
        {
            Super.HintMainText(Localization.Get("STR_ShenGeJueXing_JueXingCDOverWUXuChongZhi"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        // int.Parse throws if the cost param has no second segment or that segment is not an
        // integer.
        if (roleMoney < int.Parse(jueXingResetCDArray[1]))
        {
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            return;
        }


        ShenGeJueXingManager.CMD_SPR_GOD_HOOD_RESET_CD_SendMsg();

    }

    /// <summary>
    /// Puts every flag, timer and widget back to a neutral baseline so the refresh only has to
    /// switch on what the current stage needs. The mask fill is 0 when awakened and 1 (fully
    /// covered) when locked, and both buttons end hidden.
    /// </summary>
    private void InitUIState()
    {
        m_isCDState = false;
        m_isPlayJueXingEffect = false;
        m_isNormalJueXingState = false;

        m_jueXingCDStartTime = 0;
        m_normalJueXingStateTime = 0;
        m_shenGeJueXingCDStateTime = 0;

        m_background.GrayScale = false;
        NGUITools.SetActive(gameObjParent, true);
        m_shenGeJueXingBtn.isEnabled = true;
        m_maskImage.fillAmount = ShenGeJueXingManager.IsJueXing ? 0 : 1;
        m_yuanQuanSprite.fillAmount = 0;

        m_yuanQuanSprite.spriteName = "ShenGeJueXing_JinDu";
        m_daoJiShiLabel.text = string.Empty;

        m_iconSprite.spriteName = "ShenGeJueXing_Icon1";

        NGUITools.SetActive(m_jueXingEffectStateParent, false);
        NGUITools.SetActive(m_canJueXingEffectStateParent, false);
        NGUITools.SetActive(m_xiaoHaoLingLiJueXingEffectStateParent, false);
        NGUITools.SetActive(m_jiHuoLingLiJueXingEffectStateParent, false);

        NGUITools.SetActive(m_ShenGeJueXingBtnAutoStopLabel.gameObject, false);

        m_shenGeJueXingBtn.gameObject.SetActive(false);
        NGUITools.SetActive(m_shenGeJueXingLockBtn.gameObject, false);
    }

    /// <summary>
    /// Hides the whole part if ShenGe is not open, and shows only the lock button if awakening is
    /// not unlocked. Otherwise it shows the main button and draws the current stage. It runs from
    /// Init and again from UpdateShenGeJueXingCDTime when the cooldown ends.
    /// </summary>
    public void RefreshShenGeJueXingBtnState()
    {
        if (!ShenGeJueXingManager.IsOpenShenGe)
        {
            NGUITools.SetActive(gameObjParent, false);
            return;
        }


        InitUIState();

        if (!ShenGeJueXingManager.IsJueXing)
        {
            NGUITools.SetActive(m_shenGeJueXingLockBtn.gameObject, true);
            return;
        }

        m_shenGeJueXingBtn.gameObject.SetActive(true);

        switch (ShenGeJueXingManager.JueXingState)
        {
            case GHAStageType.None:
                // None stage. With no cooldown the widget shows as ready. With a cooldown,
                // remaining and total seconds are stored and m_isCDState is set, which Update then
                // counts down.
                if (!ShenGeJueXingManager.IsCDState())
                {
                    SetCanJueXingEffectState();
                    if (m_iconSprite != null)
                    {
                        m_iconSprite.spriteName = "ShenGeJueXing_Icon2";
                    }
                    
                }
                else
                {
                    m_jueXingCDEndTime = ConfigSystemParam.GetSystemParamIntNumByName("JueXingCD");

                    m_jueXingCDStartTime = ShenGeJueXingManager.GetCDRemainTime();
                    m_isCDState = true;

                    if (m_iconSprite != null)
                    {
                        m_iconSprite.spriteName = "ShenGeJueXing_Icon1";
                    }
                    
                }

                break;
            case GHAStageType.Active:
                SetJueXingEffectState();
                if (m_iconSprite != null)
                {
                    m_iconSprite.spriteName = "ShenGeJueXing_Icon1";
                }
                
                break;
            // KeepActive stage: the blue effect, the JinDu2 ring filled by LingLi, and the
            // auto-stop label.
            case GHAStageType.KeepActive:
                SetJueXingLingLiEffectState();
                UpdateShenGeJueXingLingLiCostDisplay();
                NGUITools.SetActive(m_ShenGeJueXingBtnAutoStopLabel.gameObject, true);

                if (m_iconSprite != null)
                {
                    m_iconSprite.spriteName = "ShenGeJueXing_Icon2";
                }
                break;
        }
    }

    /// <summary>
    /// The ring fill is current LingLi over the configured maximum, capped at 1. With a maximum of
    /// 200, LingLi 50 gives 0.25 and LingLi 250 gives 1. If the maximum stays 0, any non-negative
    /// LingLi takes the else branch, so no division by zero happens.
    /// </summary>
    public void UpdateShenGeJueXingLingLiCostDisplay()
    {
        int curLingLi = ShenGeJueXingManager.LingLi;

        if (MaxLingLi <= 0)
        {
            MaxLingLi = ConfigSystemParam.GetSystemParamIntNumByName("JueXingLingLiNum");
        }

        if (curLingLi < MaxLingLi)
        {
            m_yuanQuanSprite.fillAmount = (float)curLingLi / MaxLingLi;
        }
        else
        {
            m_yuanQuanSprite.fillAmount = 1;
        }
    }

    /// <summary>
    /// Called by Update at the cooldown check interval. The mask fill is remaining over total, so
    /// 90 of 300 seconds gives 0.3. Under a minute the label shows plain seconds (45 shows "45");
    /// 125 seconds gives m = 2 and shows "2m".
    /// </summary>
    private void UpdateShenGeJueXingCDTime()
    {
        m_maskImage.fillAmount = m_jueXingCDStartTime / m_jueXingCDEndTime;

        int curTime = Mathf.RoundToInt(m_jueXingCDStartTime);

        if (curTime > 0)
        {
            int m = curTime % 86400 % 3600 / 60;

            if (m >= 1)
            {
                StringBuilder builder = new StringBuilder();

                builder.Append(m);
                builder.Append("m");

                m_daoJiShiLabel.text = builder.ToString();

                builder.Remove(0, builder.Length);
            }
            else
            {
                m_daoJiShiLabel.text = curTime.ToString();
            }
        }
        else
        {
            // Once the rounded remaining time reaches 0, countdown tracking stops and the widget
            // is rebuilt from the manager's current stage.
            m_isCDState = false;
            RefreshShenGeJueXingBtnState();
        }
    }


    /// <summary>
    /// One-shot open effect. The prefab is added when the parent is empty, the parent is toggled
    /// on, and Update hides it after PLAYJUEXINGEFFECT_ALLTIME seconds. The ready-state effect is
    /// hidden at the same time.
    /// </summary>
    public void PlayShenGeJueXingEffect()
    {
        m_isPlayJueXingEffect = true;
        m_playJueXingEffectTime = 0;

        if (m_openJueXingEffectParent.transform.childCount <= 0)
        {
            GameObject effectPrefab = Resources.Load("UITeXiao/Prefabs_new/ShenGeJueXing/ShenGeJueXing_BS_Effect") as GameObject;
            GameObject effectObj = NGUITools.AddChild(m_openJueXingEffectParent, effectPrefab);
            Global.AddTMUIRenderWidgets(effectObj, TMUIRendererQueue.Overlay);
        }

        // Turning the parent off before on puts the effect objects through a fresh enable, even
        // when they are already showing.
        NGUITools.SetActive(m_openJueXingEffectParent, false);
        NGUITools.SetActive(m_openJueXingEffectParent, true);

        SetCanJueXingEffectState(false);
    }

    /// <summary>
    /// Two burst effects share one parent. On the first call they are added blue first, then
    /// yellow, which is the order the later GetChild(0) and GetChild(1) lookups depend on. islingli
    /// true shows blue and false shows yellow.
    /// </summary>
    public void PlayActiveLingLiJueXingEffect(bool islingli = true)
    {
        string curLingLiPath = "UITeXiao/Prefabs_new/ShenGeJueXing/ShenGeJueXing_ico_blue_bomb_Effect";
        string preLingLiPath = "UITeXiao/Prefabs_new/ShenGeJueXing/ShenGeJueXing_ico_yellow_bomb_Effect";

        GameObject curEffect = null;
        GameObject preEffect = null;
        if (m_jiHuoLingLiJueXingEffectStateParent.transform.childCount <= 0)
        {
            GameObject curEffectPrefab = Resources.Load(curLingLiPath) as GameObject;
            curEffect = NGUITools.AddChild(m_jiHuoLingLiJueXingEffectStateParent, curEffectPrefab);
            Global.AddTMUIRenderWidgets(curEffect, TMUIRendererQueue.InFrontOfWidget);

            GameObject preEffectPrefab = Resources.Load(preLingLiPath) as GameObject;
            preEffect = NGUITools.AddChild(m_jiHuoLingLiJueXingEffectStateParent, preEffectPrefab);
            Global.AddTMUIRenderWidgets(preEffect, TMUIRendererQueue.InFrontOfWidget);
        }
        else
        {
            curEffect = m_jiHuoLingLiJueXingEffectStateParent.transform.GetChild(0).gameObject;
            preEffect = m_jiHuoLingLiJueXingEffectStateParent.transform.GetChild(1).gameObject;
        }

        NGUITools.SetActive(m_jiHuoLingLiJueXingEffectStateParent, true);

        ShowHideTool.SetObjActive(curEffect, islingli);
        ShowHideTool.SetObjActive(preEffect, !islingli);

        NGUITools.SetActive(curEffect, islingli);
        NGUITools.SetActive(preEffect, !islingli);
    }


    /// <summary>
    /// With isShow false, this only hides the ready-effect parent. With true, it shows the yellow
    /// icon effect, fills the ring, adds the ready effect if missing and plays the yellow burst.
    /// </summary>
    public void SetCanJueXingEffectState(bool isShow = true)
    {

        if (isShow)
        {
            SetJueXingEffectEffect();
            m_yuanQuanSprite.spriteName = "ShenGeJueXing_JinDu";
            m_yuanQuanSprite.fillAmount = 1;

            if (m_canJueXingEffectStateParent.transform.childCount <= 0)
            {
                GameObject effectPrefab = Resources.Load("UITeXiao/Prefabs_new/ShenGeJueXing/ShenGeJueXing_ico_yellow_Effect") as GameObject;
                NGUITools.AddChild(m_canJueXingEffectStateParent, effectPrefab);
            }


            PlayActiveLingLiJueXingEffect(false);

        }

        NGUITools.SetActive(m_canJueXingEffectStateParent, isShow);
    }

    /// <summary>
    /// Active stage. It hides the ready effect, takes remaining seconds from the manager and the
    /// "JueXingTime" total for Update to count down, greys and disables the button, and shows the
    /// yellow icon effect.
    /// </summary>
    private void SetJueXingEffectState()
    {
        SetCanJueXingEffectState(false);
        
        m_normalJueXingStateStartTime = ShenGeJueXingManager.GetJueXingRemainTime();
        m_normalJueXingStateEndTime = ConfigSystemParam.GetSystemParamIntNumByName("JueXingTime");

        m_isNormalJueXingState = true;

        m_background.GrayScale = true;
        m_shenGeJueXingBtn.isEnabled = false;
        
        m_yuanQuanSprite.spriteName = "ShenGeJueXing_JinDu";


        SetJueXingEffectEffect();
    }

    /// <summary>
    /// The loaded prefab is null-checked before AddChild; the parent's active state follows isShow
    /// either way.
    /// </summary>
    private void SetJueXingEffectEffect(bool isShow = true)
    {
        if (isShow)
        {
            if (m_jueXingEffectStateParent.transform.childCount <= 0)
            {
                GameObject effectPrefab = Resources.Load("UITeXiao/Prefabs_new/ShenGeJueXing/ShenGeJueXing_ico_yellow_Effect") as GameObject;

                if (effectPrefab != null)
                {
                    NGUITools.AddChild(m_jueXingEffectStateParent, effectPrefab);
                }
            }
        }

        NGUITools.SetActive(m_jueXingEffectStateParent, isShow);
    }

    /// <summary>
    /// The ring switches to JinDu2 here, and the blue consumption effect is added when its parent
    /// is empty; the blue burst then plays.
    /// </summary>
    private void SetJueXingLingLiEffectState()
    {
        m_yuanQuanSprite.spriteName = "ShenGeJueXing_JinDu2";

        NGUITools.SetActive(m_xiaoHaoLingLiJueXingEffectStateParent, true);
        if (m_xiaoHaoLingLiJueXingEffectStateParent.transform.childCount <= 0)
        {
           
            GameObject effectPrefab = Resources.Load("UITeXiao/Prefabs_new/ShenGeJueXing/ShenGeJueXing_ico_blue_Effect") as GameObject;
            NGUITools.AddChild(m_xiaoHaoLingLiJueXingEffectStateParent, effectPrefab);
        }

        PlayActiveLingLiJueXingEffect();
        
    }

    /// <summary>
    /// Skipped entirely until role data is loaded. The three timers are independent, and any
    /// combination can run in the same frame.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (Global.Data != null && Global.Data.roleData != null)
        {
            if (m_isCDState)
            {
                // The remaining time drops every frame, but the label and mask redraw only when
                // the accumulator reaches JueXingCDStateCheckTime.
                m_jueXingCDStartTime -= deltaTime;
                m_shenGeJueXingCDStateTime += deltaTime;
                if (m_shenGeJueXingCDStateTime >= ShenGeJueXingManager.JueXingCDStateCheckTime)
                {
                    m_shenGeJueXingCDStateTime = 0;
                    UpdateShenGeJueXingCDTime();
                }
            }

            if (m_isNormalJueXingState)
            {
                m_normalJueXingStateTime += deltaTime;
                // Same pattern for the Active stage: remaining seconds fall each frame, and the
                // ring redraws at JueXingStateCheckTime.
                m_normalJueXingStateStartTime -= deltaTime;

                if (m_normalJueXingStateTime >= ShenGeJueXingManager.JueXingStateCheckTime)
                {
                    m_normalJueXingStateTime = 0;
                    UpdateNormalJueXingPercentDisplay();
                }
            }

            // Hides the open effect once PLAYJUEXINGEFFECT_ALLTIME seconds have passed since
            // PlayShenGeJueXingEffect reset the timer.
            if (m_isPlayJueXingEffect)
            {
                m_playJueXingEffectTime += deltaTime;
                if (m_playJueXingEffectTime >= PLAYJUEXINGEFFECT_ALLTIME)
                {
                    m_isPlayJueXingEffect = false;
                    NGUITools.SetActive(m_openJueXingEffectParent, false);
                }
            }
        }
    }


    /// <summary>
    /// Ring fill is remaining Active seconds over the configured total, so 6 of 20 seconds gives
    /// 0.3 and the ring empties as the stage runs out.
    /// </summary>
    public void UpdateNormalJueXingPercentDisplay()
    {
        float percent = (float)m_normalJueXingStateStartTime / m_normalJueXingStateEndTime;
        m_yuanQuanSprite.fillAmount = percent;
    }

    
}
