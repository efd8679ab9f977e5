/*
 * Drives a full-screen draw window. Once the layout loads it binds its buttons, fills a grid of
 * prize slots from the server's pool reply, and animates a highlight that hops between slots with
 * stock until a draw result settles it. Replies come in through the handlers registered in
 * RegisterSocketEvent and flow into RefreshUI, ResponseDraw and RefreshRecord, while SetRankAward
 * fills a rank panel from its own reply. Shared state lives in thearchyData: isLock gates the
 * query and rank requests until a reply clears it, and isChou blocks new draws and slot tips while
 * a draw is in flight. Update runs the countdown, the record poll and the draw timeout, and one
 * StringBuilder is reused for every label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine;

public class ThearchyUILogic : SelroRel {
    /// <summary>
    /// 注册网络通信处理函数: the draw records reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Each handler turns the whole byte payload, starting at offset 0, into its typed reply
        // and hands it to one method: records go to RefreshRecord, the pool to RefreshUI and a
        // draw result to ResponseDraw.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GODTREASURE_DRAW_RECORD, e => RefreshRecord(DataHelperEx.BytesToObject<MsgGodTreasureDrawRecordRsp>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GODTREASURE_GETDRAWPOOL, e => RefreshUI(DataHelperEx.BytesToObject<MsgGodTreasureGetDrawPoolRsp>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GODTREASURE_DRAW, e => ResponseDraw(DataHelperEx.BytesToObject<MsgDrawGoodsList>(e.bytesData, 0, e.bytesData.Length)));
    }

    #region 通用使用
    /// <summary>
    /// These are child object names used for lookups. The rank names are searched under
    /// m_ThearchyRank, the GoodContainer names under each grid slot in InitGoodsItem, and the rest
    /// under the window in OnUILoadFinish.
    /// </summary>
    protected const string n_RankClose = "RankClose";
    protected const string n_RankTitle = "RankTitle";
    protected const string n_RankName = "RankName";
    protected const string n_RoleName = "RoleName";
    protected const string n_ScoreName = "ScoreName";
    protected const string n_RankAwardTitle = "RankAwardTitle";
    protected const string n_RankTips = "RankTips";
    protected const string n_RankMine = "RankMine";
    protected const string n_RankTxtTip = "RankTxtTip";
    protected const string n_RankBack = "RankBack";
    protected const string n_RankGrid = "RankGrid";
    protected const string n_RankAwardGrid = "RankAwardGrid";
    protected const string n_GoodContainerBg = "GoodContainerBg";
    protected const string n_GoodContainerName = "GoodContainerName";
    protected const string n_GoodContainerNum = "GoodContainerNum";
    protected const string n_GoodIconPanel = "GoodIconPanel";
    #endregion

    protected const string n_NormalOneBtn = "NormalOneBtn";
    protected const string n_NormalTenBtn = "NormalTenBtn";
    protected const string n_jiFenBtn = "jiFenBtn";
    protected const string n_cangKuBtn = "cangKuBtn";
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_delong2 = "delong2";
    protected const string n_delong1 = "delong1";
    protected const string n_AddDiamond = "AddDiamond";
    protected const string n_probabilityBtn = "probabilityBtn";

    protected const string n_KeyLab = "KeyLab";
    protected const string n_JingHuaLab = "JingHuaLab";
    protected const string n_DiamondLab = "DiamondLab";
    protected const string n_TimeLab = "TimeLab";
    protected const string n_OtherLab = "OtherLab";
    protected const string n_normalOneCount = "normalOneCount";
    protected const string n_normalTenCount = "normalTenCount";
    protected const string n_LabelTenStatic = "LabelTenStatic";
    protected const string n_LabelOnceStatic = "LabelOnceStatic";
    protected const string n_ZheKouCount = "ZheKouCount";
    protected const string n_biaoTiLab = "biaoTiLab";
    protected const string n_TMSliderLabel = "TMSliderLabel";
    protected const string n_TipsLabel = "TipsLabel";

    protected const string n_GoodGrid = "GoodGrid";
    protected const string n_GoodContainer = "GoodContainer";
    protected const string n_RedPoint = "RedPoint";
    protected const string n_delong1RedPoint = "delong1RedPoint";
    protected const string n_delong2RedPoint = "delong2RedPoint";
    protected const string n_GoodContainerEffect = "GoodContainerEffect";
    protected const string n_GoodPoint = "GoodPoint";

    protected const string n_ThearchyRank = "ThearchyRank";
    protected const string n_RankItem = "RankItem";
    protected const string n_RankAwardItem = "RankAwardItem";
    protected const string n_ThearchyMain = "ThearchyMain";

    protected const string n_FrameSlider = "FrameSlider";
    protected const string n_NewTip = "NewTip";
    protected const string n_probabilityBtnLabel = "probabilityBtnLabel";

    public const string LIGHT_SPR_NAME = "loght2"; //点亮时的图片
    public const string DARK_SPR_NAME = "light1"; //暗淡时候的图片

    #region 通用使用
    /// <summary>
    /// InitRankPanel reassigns the rank widgets on every call. InitGoodsItem overwrites the
    /// GoodContainer fields for each slot it visits, so after a refresh they point at the last slot
    /// handled.
    /// </summary>
    protected TMButton m_RankClose;
    protected UILabel m_RankTitle;
    protected UILabel m_RankName;
    protected UILabel m_RoleName;
    protected UILabel m_ScoreName;
    protected UILabel m_RankAwardTitle;
    protected UILabel m_RankTips;
    protected UILabel m_RankMine;
    protected UILabel m_RankTxtTip;
    protected GameObject m_RankBack;
    protected UIGrid m_RankGrid;
    protected UIGrid m_RankAwardGrid;
    protected UISprite m_GoodContainerBg;
    protected UILabel m_GoodContainerName;
    protected UILabel m_GoodContainerNum;
    protected GameObject m_GoodIconPanel;
    #endregion

    protected TMButton m_NormalOneBtn;
    protected TMButton m_NormalTenBtn;
    protected TMButton m_jiFenBtn;
    protected TMButton m_cangKuBtn;
    protected TMButton m_CloseBtn;
    protected TMButton m_delong2;
    protected TMButton m_delong1;
    protected TMButton m_AddDiamond;
    protected TMButton m_probabilityBtn;

    protected UILabel m_KeyLab;
    protected UILabel m_JingHuaLab;
    protected UILabel m_DiamondLab;
    protected UILabel m_TimeLab;
    protected UILabel m_OtherLab;
    protected UILabel m_normalOneCount;
    protected UILabel m_normalTenCount;
    protected UILabel m_LabelOnceStatic;
    protected UILabel m_LabelTenStatic;
    protected UILabel m_ZheKouCount;
    protected UILabel m_biaoTiLab;
    protected UILabel m_TMSliderLabel;
    protected UILabel m_TipsLabel;
    protected UILabel m_NewTip;
    protected UILabel m_probabilityBtnLabel;

    protected GameObject m_GoodGrid;
    protected GameObject m_GoodContainer;
    protected GameObject m_RedPoint;
    protected GameObject m_delong1RedPoint;
    protected GameObject m_delong2RedPoint;
    protected GameObject m_GoodContainerEffect;
    protected GameObject m_GoodPoint;

    protected GameObject m_ThearchyRank;
    protected GameObject m_RankItem;
    protected GameObject m_RankAwardItem;
    protected GameObject m_ThearchyMain;

    protected TMSlider m_FrameSlider;
    /// <summary>
    /// Window state read by every handler. OnUILoadFinish creates it and Close disposes and nulls
    /// it, so Update skips all its work while it is null.
    /// </summary>
    ThearchyData thearchyData;
    /// <summary>
    /// One buffer is reused for every formatted label. Callers empty it through StringClear before
    /// and after each use, so no text carries over into the next label. Close sets it to null and
    /// OnUILoadFinish makes a new one.
    /// </summary>
    StringBuilder stringBuilder = new StringBuilder();
    /// <summary>
    /// Seconds the highlight spin has run so far. StartDraw finishes the draw once this reaches 3.
    /// </summary>
    float tweenTime;
    /// <summary>
    /// Step counter that StartDrawEnumerator raises while the spin speeds up and lowers while it
    /// slows down.
    /// </summary>
    int tweenNum;
    /// <summary>
    /// The coroutine most recently started by StartDraw, kept so Close can stop it.
    /// </summary>
    IEnumerator drawItr;
    /// <summary>
    /// InitRankPanel binds this to both the close button and the rank backdrop, so a click on
    /// either one hides the rank panel.
    /// </summary>
    void OnRankCloseClick(GameObject go)
    {
        ShowHideTool.SetObjActive(m_ThearchyRank, false);
    }

    /// <summary>
    /// 单抽按钮
    /// </summary>
    /// <param name="go"></param>
    void OnNormalOneBtnClick(GameObject go)
    {
        // The click is ignored until the window data exists and while a draw is pending. isChou is
        // set only inside the confirm callback, so the checks below run again on every click until
        // the player confirms.
        if (thearchyData == null || thearchyData.isChou)
        {
            return;
        }
        //跨服
        if (Global.isKuaFuMap())
        {
            // When Global.isKuaFuMap is true, a hint is shown instead of drawing.
            Super.HintMainText(Global.GetLang(TMUITool.GetStringByLocalization("STR_ERROR_ISKUAFU")), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        //钥匙不足
        if (Global.Data.roleData.ThearchyKey < 1)
        {
            // With fewer than one key, a message box offers the gift window. Its callback opens
            // that window and, when it is open, presets its count to 1, the number of keys this
            // draw checks for.
            string confirmStr = TMUITool.GetStringByLocalization("STR_THEARCHY_BUYCONIFRM");
            TMUITool.MessageBox(confirmStr, delegate(GameObject sender)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, true, false, true, true, 1);
                LiBaoDetailUILogic window = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GiftDragon) as LiBaoDetailUILogic;
                if (window != null && window.isOpen())
                {
                    window.SetCurCount(1);
                }
            });
            return;
        }

        // The storage must have room for one item. Otherwise a hint is formatted from the
        // localized text with 1 filled in, and no request is sent.
        if (!GoodsManager.IsZhongShenCangKuAvailable(1))
        {
            StringClear();
            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_CANGKUFULL"), 1);
            Super.HintMainText(stringBuilder.ToString(), 0, MainHintLogic.HintIconType.Goods);
            StringClear();
            return;
        }
        // Only the confirm callback marks the draw pending and sends the request with argument 1,
        // so cancelling leaves isChou false. The dialog also receives 334, the cost type that
        // RefreshMoney treats as the key count, together with the count 1.
        string confirmDlgStr = TMUITool.GetStringByLocalization("STR_THEARCHY_ONCECONIFRM");
        TMUITool.MessageBoxCanSelect(confirmDlgStr, delegate(GameObject sender)
        {
            // The draw is marked pending before the request is sent, so further clicks are
            // ignored. It is cleared by a failed ResponseDraw, by the end of the spin in
            // StartDraw, or by the ten-second timeout in Update.
            thearchyData.isChou = true;
            GameInstance.Game.CMD_SPR_THEARCHY_DRAW_REQUEST(1);
        }, null, MsgBoxUILogic.MsgBoxBtnType.IsThearchy, 334, 1);
    }

    /// <summary>
    /// 十连抽按钮
    /// </summary>
    /// <param name="go"></param>
    void OnNormalTenBtnClick(GameObject go)
    {
        // This follows the same path as the single draw, but it needs 10 keys and 10 free storage
        // places. The request it sends carries 2 rather than 10.
        if (thearchyData == null || thearchyData.isChou)
        {
            return;
        }
        //跨服
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Global.GetLang(TMUITool.GetStringByLocalization("STR_ERROR_ISKUAFU")), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        //钥匙不足
        if (Global.Data.roleData.ThearchyKey < 10)
        {
            string confirmStr = TMUITool.GetStringByLocalization("STR_THEARCHY_BUYCONIFRM");
            TMUITool.MessageBox(confirmStr, delegate(GameObject sender)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GiftDragon, true, false, true, true, 1);
                LiBaoDetailUILogic window = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GiftDragon) as LiBaoDetailUILogic;
                if (window != null && window.isOpen())
                {
                    // The gift window is preset to 10 here, matching the key check above.
                    window.SetCurCount(10);
                }
            });
            return;
        }

        if (!GoodsManager.IsZhongShenCangKuAvailable(10))
        {
            StringClear();
            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_CANGKUFULL"), 10);
            Super.HintMainText(stringBuilder.ToString(), 0, MainHintLogic.HintIconType.Goods);
            StringClear();
            return;
        }
        string confirmDlgStr = TMUITool.GetStringByLocalization("STR_THEARCHY_TENCONIFRM");
        TMUITool.MessageBoxCanSelect(confirmDlgStr, delegate(GameObject sender)
        {
            // As in the single draw, isChou is set only once the player confirms.
            thearchyData.isChou = true;
            GameInstance.Game.CMD_SPR_THEARCHY_DRAW_REQUEST(2);
        }, null, MsgBoxUILogic.MsgBoxBtnType.IsThearchy, 334, 10);
    }

    /// <summary>
    /// 积分排行
    /// </summary>
    /// <param name="go"></param>
    void OnjiFenBtnClick(GameObject go)
    {
        // This shares isLock with the pool query, so the rank request is skipped while a query
        // still waits for its reply. SetRankAward clears the lock when the rank reply is applied.
        if (!thearchyData.isLock)
        {
            thearchyData.isLock = true;
            GameInstance.Game.CMD_SPR_GODTREASURE_RANK_AWARD_INFO_REQUEST();
        }
    }

    /// <summary>
    /// 仓库
    /// </summary> 
    /// <param name="go"></param>
    void OncangKuBtnClick(GameObject go)
    {
        // Switches to the storage view. The title changes, the highlight's inner effect is hidden,
        // the main panel is hidden and both tab buttons are dimmed before the storage window
        // opens. OnCloseBtnClick undoes these changes while storage is open.
        m_biaoTiLab.text = TMUITool.GetStringByLocalization("STR_Backpack_BtnHouse");
        m_GoodContainerEffect.transform.GetChild(0).gameObject.SetActive(false);
        MainGame._current.StopCoroutine(StartDrawEnumerator());
        m_ThearchyMain.SetActive(false);
        SetBtnSpriteName(m_delong1, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong2, DARK_SPR_NAME);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhongShenCangku, true, false, true, true);
    }

    void OnCloseBtnClick(GameObject go)
    {
        // What closes depends on which sub-view is up. With ShenDian open, that window closes
        // first and this window closes after the close tween. With storage open, only storage
        // closes and the main panel and lit delong1 come back. Otherwise this window closes after
        // the tween.
        var shenDianwindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ShenDian) as ShenDianUILogic;
        var cangkuWindows = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ZhongShenCangku) as ZhongShenCangKuLogic;
        if (shenDianwindow != null && shenDianwindow.isOpen())
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenDian, false, false, true, true, null);
            CloaeTween(() =>
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_Thearchy, false, false, true, true, null);
            });
        }
        else if (cangkuWindows != null && cangkuWindows.isOpen())
        {
            m_biaoTiLab.text = TMUITool.GetStringByLocalization("STR_THEARCHY_TITLE");
            cangkuWindows.Close();
            m_ThearchyMain.SetActive(true);
            SetBtnSpriteName(m_delong1, LIGHT_SPR_NAME);
            SetBtnSpriteName(m_delong2, DARK_SPR_NAME);
        }
        else
        {
            CloaeTween(() =>
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_Thearchy, false, false, true, true, null);
            });
        }
    }

    /// <summary>
    /// Runs CloseOver after the panel's close tween. The tween length comes from PlayCloseTween
    /// only when the panel is active and carries an open tween, and a length of zero or less calls
    /// CloseOver at once. For example, a 0.3 second tween delays the call by 0.3 seconds through
    /// UIHelper.DelayInvoke.
    /// </summary>
    private void CloaeTween(System.Action CloseOver)
    {
        float animatorLen = 0.0f;
        if (null != aTmUIPanel && aTmUIPanel.isActiveAndEnabled)
        {
            AutomaticResetTweenToBeginning tweening = aTmUIPanel.GetComponent<AutomaticResetTweenToBeginning>();
            if (null != tweening && tweening.IsOpenTween)
            {
                animatorLen = tweening.PlayCloseTween();
            }
        }

        if (animatorLen > 0.0f)
        {
            UIHelper.DelayInvoke(animatorLen, delegate(object s, System.EventArgs e)
            {
                CloseOver.Invoke();
            });
        }
        else
        {
            CloseOver.Invoke();
        }
    }

    void Ondelong2Click(GameObject go)
    {
        // Switches to the ShenDian view unless that window is already open. It retitles, hides the
        // highlight, the main panel and the rank panel, closes storage, opens ShenDian and lights
        // delong2.
        var shenDianwindow = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ShenDian) as ShenDianUILogic;
        if (shenDianwindow != null && shenDianwindow.isOpen())
        {
            return;
        }
        m_biaoTiLab.text = TMUITool.GetStringByLocalization("STR_SHENDIAN_TITLE");
        m_GoodContainerEffect.transform.GetChild(0).gameObject.SetActive(false);
        MainGame._current.StopCoroutine(StartDrawEnumerator());
        m_ThearchyMain.SetActive(false);
        ShowHideTool.SetObjActive(m_ThearchyRank, false);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhongShenCangku, false, false, true, true);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenDian, true, false, true, true);
        SetBtnSpriteName(m_delong1, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong2, LIGHT_SPR_NAME);
        // The main panel's alpha and position tweens play in reverse, and the progress icon's
        // parent is placed back at the local origin.
        TweenAlpha alphaTween = m_ThearchyMain.GetComponent<TweenAlpha>();
        alphaTween.PlayReverse();
        TweenPosition posTween = m_ThearchyMain.GetComponent<TweenPosition>();
        float time = posTween.duration + posTween.delay;
        posTween.PlayReverse();
        m_GoodPoint.transform.parent.localPosition = Vector3.zero;
    }

    void Ondelong1Click(GameObject go)
    {
        // Returns to the main draw view. The activeSelf check makes a click do nothing while that
        // view already shows.
        if (m_ThearchyMain.activeSelf)
        {
            return;
        }

        m_ThearchyMain.SetActive(true);
        ShowHideTool.SetObjActive(m_ThearchyRank, false);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhongShenCangku, false, false, true, true);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenDian, false, false, true, true);
        SetBtnSpriteName(m_delong2, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong1, LIGHT_SPR_NAME);
        m_biaoTiLab.text = TMUITool.GetStringByLocalization("STR_THEARCHY_TITLE");
        // Alpha on the main panel and position on the progress icon's parent play forward, the
        // opposite direction of what Ondelong2Click plays.
        TweenAlpha alphaTween = m_ThearchyMain.GetComponent<TweenAlpha>();
        alphaTween.PlayForward();
        TweenPosition posTween = m_GoodPoint.transform.parent.GetComponent<TweenPosition>();
        float time = posTween.duration + posTween.delay;
        posTween.PlayForward();
        m_ThearchyMain.transform.localPosition = Vector3.zero;
    }

    void OnAddDiamondClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, false, true, true);
    }

    void OnprobabilityBtnClick(GameObject go)
    {
        // Hands the probability window the last pool reply that RefreshUI stored in cacheList.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_PROBABILITY, true, false, true, true, thearchyData.cacheList);
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Thearchy;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// All timers here are in seconds on thearchyData. upTime refreshes the countdown once a
    /// second, lastTime requests the records every 10 seconds, and closeTime releases a pending
    /// draw that gets no reply within 10 seconds.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (thearchyData != null)
        {
            thearchyData.lastTime += deltaTime;
            thearchyData.upTime += deltaTime;
            if (thearchyData.upTime >= 1.0f)
            {
                if (m_TimeLab != null)
                {
                    // A positive end time refreshes the countdown label, and the rank panel's
                    // countdown too while that panel shows. Once the end time is zero or less, a
                    // new query is sent, at most one at a time through isLock.
                    long endTime = thearchyData.GetEndTime();
                    if (endTime > 0)
                    {
                        StringClear();
                        string timeStr = thearchyData.GetBackTime(endTime);
                        stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_NEXTTIME"), timeStr);
                        m_TimeLab.text = stringBuilder.ToString();
                        StringClear();

                        if (m_ThearchyRank != null && m_ThearchyRank.activeSelf)
                        {
                            m_RankTips = GetLabel(n_RankTips, m_ThearchyRank);
                            if (m_RankTips != null)
                            {
                                string timeBackStr = thearchyData.GetBackTime(endTime);
                                stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_RANKDAOJISHI"), timeBackStr);
                                m_RankTips.text = stringBuilder.ToString();
                                StringClear();
                            }
                        }
                    }
                    else if (!thearchyData.isLock)
                    {
                        thearchyData.isLock = true;
                        GameInstance.Game.CMD_SPR_THEARCHY_QUERY_REQUEST();
                    }
                }
                // The timer is set to zero rather than reduced by one second, so any overshoot is
                // dropped. For example, a tick that reaches 1.03 restarts at 0.
                thearchyData.upTime = 0;
            }

            if (thearchyData.lastTime >= 10.0f)
            {
                GameInstance.Game.CMD_SPR_THEARCHY_RECORD_REQUEST();
                thearchyData.lastTime = 0;
            }

            // A pending draw that gets no result within 10 seconds is released so the draw buttons
            // respond again.
            if (thearchyData.isChou)
            {
                thearchyData.closeTime += deltaTime;
                if (thearchyData.closeTime >= 10.0f)
                {
                    thearchyData.closeTime = 0;
                    thearchyData.isChou = false;
                }
            }
        }
    }
    /// <summary>
    /// The setup order matters for the later steps. Widgets are found first, then click handlers
    /// are bound and the data and builder are remade if Close nulled them. Init and InitStatic then
    /// fill the view before the pool query and record request go out.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_NormalOneBtn = GetTMButton(n_NormalOneBtn);
        m_NormalTenBtn = GetTMButton(n_NormalTenBtn);
        m_jiFenBtn = GetTMButton(n_jiFenBtn);
        m_cangKuBtn = GetTMButton(n_cangKuBtn);
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_delong2 = GetTMButton(n_delong2);
        m_delong1 = GetTMButton(n_delong1);
        m_AddDiamond = GetTMButton(n_AddDiamond);
        m_probabilityBtn = GetTMButton(n_probabilityBtn);

        m_KeyLab = GetLabel(n_KeyLab);
        m_JingHuaLab = GetLabel(n_JingHuaLab);
        m_DiamondLab = GetLabel(n_DiamondLab);
        m_TimeLab = GetLabel(n_TimeLab);
        m_OtherLab = GetLabel(n_OtherLab);
        m_normalOneCount = GetLabel(n_normalOneCount);
        m_normalTenCount = GetLabel(n_normalTenCount);
        m_LabelOnceStatic = GetLabel(n_LabelOnceStatic);
        m_LabelTenStatic = GetLabel(n_LabelTenStatic);
        m_ZheKouCount = GetLabel(n_ZheKouCount);
        m_biaoTiLab = GetLabel(n_biaoTiLab);
        m_TMSliderLabel = GetLabel(n_TMSliderLabel);
        m_TipsLabel = GetLabel(n_TipsLabel);
        m_NewTip = GetLabel(n_NewTip);
        m_probabilityBtnLabel = GetLabel(n_probabilityBtnLabel);

        m_GoodGrid = GetGameObject(n_GoodGrid);
        m_GoodContainer = GetGameObject(n_GoodContainer);
        m_RedPoint = GetGameObject(n_RedPoint);
        m_delong1RedPoint = GetGameObject(n_delong1RedPoint);
        m_delong2RedPoint = GetGameObject(n_delong2RedPoint);
        m_GoodContainerEffect = GetGameObject(n_GoodContainerEffect);
        m_GoodPoint = GetGameObject(n_GoodPoint);

        m_ThearchyRank = GetGameObject(n_ThearchyRank);
        m_RankItem = GetGameObject(n_RankItem);
        m_RankAwardItem = GetGameObject(n_RankAwardItem);
        m_ThearchyMain = GetGameObject(n_ThearchyMain);

        m_FrameSlider = GetTMSlider(n_FrameSlider);

        // Handlers are assigned rather than added, so reloading the layout replaces them instead
        // of stacking them.
        m_NormalOneBtn.MouseLeftButtonUp = OnNormalOneBtnClick;
        m_NormalTenBtn.MouseLeftButtonUp = OnNormalTenBtnClick;
        m_jiFenBtn.MouseLeftButtonUp = OnjiFenBtnClick;
        m_cangKuBtn.MouseLeftButtonUp = OncangKuBtnClick;
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_delong2.MouseLeftButtonUp = Ondelong2Click;
        m_delong1.MouseLeftButtonUp = Ondelong1Click;
        m_AddDiamond.MouseLeftButtonUp = OnAddDiamondClick;
        m_probabilityBtn.MouseLeftButtonUp = OnprobabilityBtnClick;

        if (thearchyData == null)
        {
            thearchyData = new ThearchyData();
        }

        if (stringBuilder == null)
        {
            stringBuilder = new StringBuilder();
        }
        // Init runs on every load, even when thearchyData survived. InitStatic depends on it and
        // on every widget found above.
        thearchyData.Init();
        InitStatic();

        // The pool query goes out only when none is pending, while the record request is always
        // sent.
        if (!thearchyData.isLock)
        {
            thearchyData.isLock = true;
            GameInstance.Game.CMD_SPR_THEARCHY_QUERY_REQUEST();
        }

        GameInstance.Game.CMD_SPR_THEARCHY_RECORD_REQUEST();

        // When Context.IsTaiWan is set, a copy of the tips label is added under the main panel at
        // a fixed position. Its UILocalize is switched off so that component does not replace the
        // text set from STR_Falv1.
        if (Context.IsTaiWan)
        {
            var tipsObj = NGUITools.AddChild(m_ThearchyMain.gameObject, m_TipsLabel.gameObject);
            if (tipsObj != null)
            {
                tipsObj.gameObject.transform.localPosition = new Vector3(50, -244, 0);
                UILabel lab = tipsObj.gameObject.GetComponent<UILabel>();
                if (lab != null)
                {
                    if (lab.GetComponent<UILocalize>())
                    {
                        lab.GetComponent<UILocalize>().enabled = false;
                    }
                    lab.text = Localization.Get("STR_Falv1");
                    lab.fontSize = 20;
                }
            }
        }
    }

    public override void Close()
    {
        // Stops the running spin so StartDraw is not called again on a closed window.
        if (drawItr != null)
        {
            MainGame._current.StopCoroutine(drawItr);
        }

        // Each tracked icon is reset before GoodIconManager.ReleaseGoodsIcon is called on it: drag
        // forwarding is removed, the click handler is dropped and the gray look is cleared. The
        // list is emptied afterwards.
        if (ManagerIcons != null && ManagerIcons.Count > 0)
        {
            for (int i = 0; i < ManagerIcons.Count; i++)
            {
                if (ManagerIcons[i] != null)
                {
                    UIDragScrollView tempDrag = ManagerIcons[i].GetComponent<UIDragScrollView>();
                    if (tempDrag != null)
                    {
                        Destroy(tempDrag);
                    }
                    ManagerIcons[i].OnMouseButtonUp = null;
                    ManagerIcons[i].GoodImg.ToGrayBitmap = false;
                    ManagerIcons[i].BackgroundSprite.GrayScale = false;
                    GoodIconManager.ReleaseGoodsIcon(ManagerIcons[i]);
                }
            }
            ManagerIcons.Clear();
        }

        // The data is disposed and both thearchyData and the builder are nulled, so OnUILoadFinish
        // has to create them again on the next load.
        thearchyData.Dispose();
        thearchyData = null;
        StringClear();
        stringBuilder = null;
        base.Close();
    }

    /// <summary>
    /// 清除stringBuilder
    /// </summary>
    void StringClear()
    {
        // Empties the shared builder by removing its whole length. An already empty builder is
        // left as it is.
        if (stringBuilder.Length > 0)
        {
            stringBuilder.Remove(0, stringBuilder.Length);
        }
    }

    public override void Open()
    {
        // The full-screen flag is set before base.Open runs. Reopening a window that is already
        // open first runs Close, so timers, icons and data start fresh.
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_THEARCHY_PATH);
        OpenForm();
    }

    public void ShowMain(bool isShow)
    {
        // Shows or hides the main panel, but always lights delong2 and dims delong1 whatever
        // isShow is.
        m_ThearchyMain.SetActive(isShow);
        SetBtnSpriteName(m_delong1, DARK_SPR_NAME);
        SetBtnSpriteName(m_delong2, LIGHT_SPR_NAME);
    }

    void InitStatic()
    {
        // Puts the view in its default state before any server data arrives. The probability
        // button stays off until RefreshUI checks the feature, then fixed texts and counts,
        // balances from the role data, the discount labels and a blank state for every slot are
        // set.
        ShowHideTool.SetObjEnable(m_probabilityBtn.gameObject, false, true);
        m_ThearchyMain.SetActive(true);
        if (m_jiFenBtn != null && m_jiFenBtn.Label != null)
        {
            m_jiFenBtn.Label.text = TMUITool.GetStringByLocalization("STR_MainUI_Rank");
        }

        if (m_cangKuBtn != null && m_cangKuBtn.Label != null)
        {
            m_cangKuBtn.Label.text = TMUITool.GetStringByLocalization("STR_Backpack_BtnHouse");
        }
        m_biaoTiLab.text = TMUITool.GetStringByLocalization("STR_THEARCHY_TITLE");
        m_probabilityBtnLabel.text = TMUITool.GetStringByLocalization("STR_PROBABILITY");
        m_normalOneCount.text = "1";
        m_normalTenCount.text = "10";
        m_TipsLabel.text = string.Empty;
        // Balances are taken from the role data until RefreshUI overwrites the key and elite
        // counts from the reply.
        RefreshMoney(334, Global.Data.roleData.ThearchyKey);
        RefreshMoney(333, Global.Data.roleData.ThearchyElite);
        RefreshMoney(40, Global.Data.roleData.UserMoney);

        // The discount labels show only when singleCount lies strictly between 0 and 1, and they
        // are formatted with singleCount times 10. For example, 0.8 shows 8, while 0 or 1 hides
        // both labels.
        if (thearchyData.singleCount > 0.0f && thearchyData.singleCount < 1.0f)
        {
            StringClear();
            stringBuilder.Append("[D8EAB0]");
            stringBuilder.AppendFormat(Global.GetLang(TMUITool.GetStringByLocalization("STR_THEARCHY_COUNT")), thearchyData.singleCount * 10);
            stringBuilder.Append("[-]");
            m_LabelOnceStatic.text = stringBuilder.ToString();
            m_LabelTenStatic.text = stringBuilder.ToString();
            StringClear();
            ShowHideTool.SetObjActive(m_LabelOnceStatic.gameObject, true);
            ShowHideTool.SetObjActive(m_LabelTenStatic.gameObject, true);
        }
        else
        {
            ShowHideTool.SetObjActive(m_LabelOnceStatic.gameObject, false);
            ShowHideTool.SetObjActive(m_LabelTenStatic.gameObject, false);
        }

        // The highlight starts over the first slot with its inner effect hidden, which needs the
        // grid to have at least one child.
        m_GoodContainerEffect.transform.localPosition = m_GoodGrid.transform.GetChild(0).transform.localPosition;
        m_GoodContainerEffect.transform.GetChild(0).gameObject.SetActive(false);

        // A null record only looks up the slot's widgets, so each slot keeps what the prefab shows
        // until a pool reply arrives.
        for (int i = 0; i < m_GoodGrid.transform.childCount; i++)
        {
            GameObject item = m_GoodGrid.transform.GetChild(i).gameObject;
            if (item != null)
            {
                InitGoodsItem(item, null);
            }
        }
    }

    /// <summary>
    /// 转盘的UI
    /// </summary>
    /// <param name="drawRecordRsp"></param>
    public void RefreshUI(MsgGodTreasureGetDrawPoolRsp drawRecordRsp)
    {
        if (thearchyData != null)
        {
            // Caches the reply for the probability window and clears isLock, so the next query or
            // rank request can be sent.
            thearchyData.cacheList = drawRecordRsp;
            thearchyData.myScore = drawRecordRsp.m_godTreasurePoints;

            thearchyData.isLock = false;
            int maxSum = 0;
            if (drawRecordRsp.m_pool != null && drawRecordRsp.m_pool.Count > 0)
            {
                // Slots past the pool size are hidden. Each entry takes the child at its own
                // index, so the pool must not be larger than the grid. For example, 8 entries in a
                // 10-child grid hide children 8 and 9.
                int count = m_GoodGrid.transform.childCount;
                if (count > drawRecordRsp.m_pool.Count)
                {
                    for (int i = drawRecordRsp.m_pool.Count; i < count; i++)
                    {
                        m_GoodGrid.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }

                thearchyData.startTime = drawRecordRsp.m_periodBeginDate;
                int index = 0;
                // Both lists are rebuilt from scratch on each reply. ListIndex collects slot
                // indexes that still have stock, for the random hops in StartDraw. ListGoods maps
                // every slot index to its entry ID, which FindIndex uses to place the final
                // highlight.
                thearchyData.ListIndex.Clear();
                thearchyData.ListGoods.Clear();

                var item = drawRecordRsp.m_pool.GetEnumerator();
                while (item.MoveNext())
                {
                    GameObject gameObj = m_GoodGrid.transform.GetChild(index).gameObject;
                    GodTreasureAwardPoolItem goodsRecord = item.Current;
                    // maxSum totals the stock left across all entries for the remaining-count
                    // label. For example, stocks of 3, 0 and 5 give 8.
                    maxSum += goodsRecord.LeftCount;

                    if (gameObj != null)
                    {
                        InitGoodsItem(gameObj, goodsRecord);
                    }

                    if (goodsRecord.LeftCount > 0)
                    {
                        thearchyData.ListIndex.Add(index);
                    }
                    thearchyData.ListGoods.Add(index, goodsRecord.ID);
                    index++;
                }
                item.Dispose();
            }
            // maxProcess keeps the reply's treasure count so StartDraw can redraw the progress bar
            // after a spin.
            thearchyData.maxProcess = drawRecordRsp.m_godTreasureTimes;
            RefreshTimes(drawRecordRsp.m_godProcess, drawRecordRsp.m_godTreasureTimes);
            StringClear();
            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_NEXTTIME"), thearchyData.GetBackTime());
            m_TimeLab.text = stringBuilder.ToString();
            StringClear();
            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_LASTNUM"), maxSum);
            m_OtherLab.text = stringBuilder.ToString();
            StringClear();
        }
        // The key and elite counts from the reply are written back to the role data even when
        // thearchyData is null, and then every balance label is redrawn.
        Global.Data.roleData.ThearchyKey = drawRecordRsp.m_godTreasureKey;
        Global.Data.roleData.ThearchyElite = drawRecordRsp.m_godTreasureElite;
        RefreshMoney(334, Global.Data.roleData.ThearchyKey);
        RefreshMoney(333, Global.Data.roleData.ThearchyElite);
        RefreshMoney(40, Global.Data.roleData.UserMoney);

        // The probability button is enabled only when the feature check passes.
        bool isOpen = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Probablity, false);
        if (isOpen)
        {
            ShowHideTool.SetObjEnable(m_probabilityBtn.gameObject, true, true);
        }
        else
        {
            ShowHideTool.SetObjEnable(m_probabilityBtn.gameObject, false, true);
        }
    }

    /// <summary>
    /// 初始化转盘物品
    /// </summary>
    /// <param name="item"></param>
    /// <param name="record"></param>
    void InitGoodsItem(GameObject item, GodTreasureAwardPoolItem record)
    {
        // The shared GoodContainer fields are pointed at this slot's widgets, and they stay on the
        // last slot visited.
        m_GoodContainerBg = GetSprite(n_GoodContainerBg, item);
        m_GoodContainerName = GetLabel(n_GoodContainerName, item);
        m_GoodContainerNum = GetLabel(n_GoodContainerNum, item);
        m_GoodIconPanel = GetGameObject(n_GoodIconPanel, item);

        if (record != null)
        {
            GoodsIcon goodIcon = null;
            // The slot reuses its first icon child. When it has none, a new icon comes from
            // GetGoodsIcon and is parented under the icon panel.
            if (m_GoodIconPanel.transform.childCount == 0)
            {
                goodIcon = GetGoodsIcon(null);
                goodIcon.SetPartent(m_GoodIconPanel.transform);
            }
            else
            {
                goodIcon = m_GoodIconPanel.transform.GetChild(0).GetComponent<GoodsIcon>();
            }
            // A slot counts as used when its stock is zero or below. A used slot gets a grey name,
            // a grey count and a grey icon without the quality effect.
            bool used = record != null && record.LeftCount <= 0;
            if (goodIcon != null)
            {
                //物品数据
                StringClear();
                // The goods data is parsed from a string holding the ID and count separated by a
                // comma. For example, ID 1001 with count 5 gives 1001,5.
                stringBuilder.Append(record.GoodsID);
                stringBuilder.Append(",");
                stringBuilder.Append(record.GoodsCount);
                GoodsData gd = GoodsManager.Parse(stringBuilder.ToString());
                StringClear();
                if (gd != null)
                {
                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                    if (vo != null)
                    {
                        //物品数据
                        goodIcon.goodsData = gd;

                        //物品名字，颜色
                        StringClear();
                        // The name is wrapped in an NGUI color tag and closed by [-]. The color is
                        // grey for a used slot and the item's quality color otherwise.
                        stringBuilder.Append("[");
                        if (used)
                        {
                            stringBuilder.Append(UIConst.NewUI_RoleColor_Grey);
                        }
                        else
                        {
                            string color = GoodsManager.GetGoodsQualityColor(vo.GoodsQuality);
                            stringBuilder.Append(color);
                        }
                        stringBuilder.Append("]");
                        stringBuilder.Append(vo.Title);
                        stringBuilder.Append("[-]");
                        m_GoodContainerName.text = stringBuilder.ToString();
                        StringClear();

                        //物品数量，颜色
                        if (used)
                        {
                            stringBuilder.Append("[");
                            stringBuilder.Append(UIConst.NewUI_RoleColor_Grey);
                            stringBuilder.Append("]");
                            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_OTHERNUM"), record.LeftCount);
                            stringBuilder.Append("[-]");
                        }
                        else
                        {
                            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_OTHERNUM"), record.LeftCount);
                            m_GoodContainerNum.color = Color.white;
                        }
                        m_GoodContainerNum.text = stringBuilder.ToString();
                        StringClear();

                        //物品灰色设置
                        if (used)
                        {
                            goodIcon.GoodImg.ToGrayBitmap = true;
                            goodIcon.BackgroundSprite.GrayScale = true;
                            goodIcon.ClearQualityEffect();
                        }
                        else
                        {
                            goodIcon.GoodImg.ToGrayBitmap = false;
                            goodIcon.BackgroundSprite.GrayScale = false;
                        }

                        //物品说明
                        goodIcon.OnMouseButtonUp = delegate(GameObject s)
                        {
                            // Tips open only while no draw is pending, so clicks on a slot during
                            // the spin do nothing.
                            if (thearchyData != null && !thearchyData.isChou)
                            {
                                TMTools.ShowTip(goodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gd, true);
                            }
                        };
                    }
                }
            }
            else
            {
                // Without an icon, the slot's name and count texts are blanked.
                m_GoodContainerName.text = string.Empty;
                m_GoodContainerNum.text = string.Empty;
            }
        }


    }

    /// <summary>
    /// 刷新进度条
    /// </summary>
    /// <param name="index"></param>
    public void RefreshTimes(int index, int times)
    {
        // Draws the progress reward. The goods ID comes from thearchyData, the reward count and
        // target come from the rate entry for index, and the slider and both texts come from
        // times. For example, times 3 against a Rate of 10 gives a slider value of 0.3, the label
        // 3/10 and 7 in the tips text.
        int id = thearchyData.GetGoodId();
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(id);
        if (vo != null)
        {
            ZhongShenRateAwardVO rate = thearchyData.GetRateVO(index);
            if (rate != null)
            {
                GoodsData gd = new GoodsData();
                gd.GoodsID = vo.ID;
                gd.GCount = rate.Award;
                GoodsIcon gdIcon = null;
                // The icon under m_GoodPoint is reused when one is there, and otherwise created
                // and parented to it.
                if (m_GoodPoint.transform.childCount > 0)
                {
                    gdIcon = m_GoodPoint.transform.GetChild(0).gameObject.GetComponent<GoodsIcon>();
                }
                else
                {
                    gdIcon = GetGoodsIcon(null);
                    gdIcon.SetPartent(m_GoodPoint.transform);
                }

                if (gdIcon != null)
                {
                    gdIcon.goodsData = gd;
                    gdIcon.OnMouseButtonUp = delegate(GameObject s)
                    {
                        if (thearchyData != null && !thearchyData.isChou)
                        {
                            TMTools.ShowTip(gdIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gd, true);
                        }
                    };
                }
                int maxTime = rate.Rate;
                // The multiplication by 1.0f makes this a float division, so fractions are kept
                // instead of truncated to 0.
                float p = times * 1.0f / maxTime;
                m_FrameSlider.value = p;

                StringClear();
                stringBuilder.AppendFormat("{0}/{1}", times, maxTime);
                m_TMSliderLabel.text = stringBuilder.ToString();
                StringClear();


                StringClear();
                stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_TIPS"), maxTime - times);
                m_TipsLabel.text = stringBuilder.ToString();
                StringClear();


            }
        }
    }
    /// <summary>
    /// 抽奖的返回信息
    /// </summary>
    /// <param name="record"></param>
    public void ResponseDraw(MsgDrawGoodsList record)
    {
        // A zero return code starts the spin with both counters reset, and it keeps the last goods
        // ID as endID, the slot where the highlight finally stops. For a ten-draw, endID is the
        // tenth ID. Any other code releases isChou so a draw can be tried again.
        if (record.m_retCode == 0)
        {
            thearchyData.myScore = record.m_points;
            tweenTime = 0;
            tweenNum = 0;
            thearchyData.newProcess = record.m_progress;
            thearchyData.drawData = record.m_goodsList;
            DrawGoodsData data = thearchyData.drawData[thearchyData.drawData.Count - 1];
            thearchyData.endID = data.m_id;
            StartDraw();
        }
        else
        {
            thearchyData.isChou = false;
        }
    }

    /// <summary>
    /// Each call is one step of the spin. Below 3 seconds it moves the highlight to a random slot
    /// with stock and schedules the next step through StartDrawEnumerator. From 3 seconds on it
    /// finishes the draw.
    /// </summary>
    void StartDraw()
    {
        // A new generator seeded from the local time is made on every step. The pick is an index
        // into ListIndex, so only slots with stock are chosen, and the step expects ListIndex to
        // hold at least one index.
        System.Random rm = new System.Random((int)Global.GetCorrectLocalTime());
        int value = rm.Next(0, thearchyData.ListIndex.Count);

        int index = thearchyData.ListIndex[value];
        int id = thearchyData.ListGoods[index];
        // The finishing branch clears isChou first, so the buttons work again even when the main
        // panel is hidden.
        if (tweenTime >= 3.0f)
        {
            // The awards' window closes the other windows, this one too, so it opens once this one is done.
            bool showAwardTips = false;
            thearchyData.isChou = false;
            // Award tips and the final highlight are prepared only while the main panel shows. The
            // shared award tip list is cleared first, so it holds only this draw's goods.
            if (m_ThearchyMain != null && m_ThearchyMain.activeSelf)
            {
                NotifyMsgWithGoodsData data = new NotifyMsgWithGoodsData();
                if (data.goodsDataList == null)
                {
                    data.goodsDataList = new List<GoodsData>();
                }

                PlayZone.GetInstance().AwardTipsDatas.Clear();
                if (thearchyData.drawData != null)
                {
                    // The final highlight lands on the slot of endID, found through FindIndex, and
                    // not on the random pick made above.
                    id = thearchyData.endID;
                    index = thearchyData.FindIndex(id);
                    Transform t = m_GoodGrid.transform.GetChild(index);
                    if (m_GoodContainerEffect.activeSelf)
                    {
                        m_GoodContainerEffect.SetActive(false);
                    }

                    m_GoodContainerEffect.transform.localPosition = t.localPosition;
                    // Turning the inner effect off and on again makes Unity call OnDisable and
                    // OnEnable, so whatever starts on enable plays again from the beginning.
                    m_GoodContainerEffect.transform.GetChild(0).gameObject.SetActive(false);
                    m_GoodContainerEffect.transform.GetChild(0).gameObject.SetActive(true);

                    // Every drawn item becomes a GoodsData with its ID, count and binding, so a
                    // ten-draw lists all ten in the tips.
                    for (int i = 0; i < thearchyData.drawData.Count; i++)
                    {
                        GoodsData gdata = new GoodsData();
                        gdata.GoodsID = thearchyData.drawData[i].m_id;
                        gdata.GCount = thearchyData.drawData[i].m_count;
                        gdata.Binding = thearchyData.drawData[i].m_bind;

                        data.goodsDataList.Add(gdata);
                    }
                }

                if (data.goodsDataList.Count > 0)
                {
                    PlayZone.GetInstance().AwardTipsDatas.Add(data);
                    showAwardTips = true;
                }

                // Redraws the progress bar from the draw reply's newProcess against maxProcess.
                RefreshTimes(thearchyData.newProcess, thearchyData.maxProcess);
            }
            // The pool query is sent only if none is pending, while the record request is sent
            // every time.
            if (!thearchyData.isLock)
            {

                thearchyData.isLock = true;
                GameInstance.Game.CMD_SPR_THEARCHY_QUERY_REQUEST();
            }
            GameInstance.Game.CMD_SPR_THEARCHY_RECORD_REQUEST();
            if (showAwardTips)
            {
                PlayZone.GetInstance().OpenAwardTipsWindow(true);
            }
        }
        else
        {
            // The next step is scheduled before the highlight moves. StartCoroutine runs the
            // enumerator at once up to its first yield, so tweenTime and tweenNum are already
            // updated when this call returns.
            drawItr = StartDrawEnumerator();
            MainGame._current.StartCoroutine(drawItr);
            Transform t = m_GoodGrid.transform.GetChild(index);
            if (!m_GoodContainerEffect.activeSelf)
            {
                m_GoodContainerEffect.SetActive(true);
                
            }
            m_GoodContainerEffect.transform.localPosition = t.localPosition;
            // The inner effect is restarted the same way as in the finishing branch, so each hop
            // plays it again.
            m_GoodContainerEffect.transform.GetChild(0).gameObject.SetActive(false);
            m_GoodContainerEffect.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Works out the delay before the next step, adds it to tweenTime, waits for it and then calls
    /// StartDraw. changeValue is taken from tweenNum before tweenNum changes. Traced from zero, the
    /// steps before 1.5 seconds wait 0.21, 0.19, 0.17, 0.15, 0.13 and 0.11, and then 0.1 six times,
    /// which reaches 1.56 seconds with tweenNum at 6.
    /// </summary>
    IEnumerator StartDrawEnumerator()
    {
        float delay = 0.2f;
        float changeValue = -0.01f + 0.02f * tweenNum;
        // In the slowing phase, tweenNum drops by one per step and the delay is capped at 0.2.
        // Continuing the trace, six steps of 0.2 bring tweenNum to 0 at 2.76 seconds. After that,
        // changeValue is -0.01, so steps wait 0.19 and reach 2.95 and then 3.14, where StartDraw
        // finishes.
        if (tweenTime >= 1.5f)
        {
            if (tweenNum > 0)
            {
                tweenNum -= 1;
            }
            delay += changeValue;
            if (delay > 0.2f)
            {

                delay = 0.2f;
            }
            else if (tweenNum > 0)
            {
                tweenNum -= 1;
            }
        }
        else
        {
            
            // In the speeding phase, the delay shrinks by changeValue. Once it would fall below
            // 0.1 it is held at 0.1 and tweenNum stops rising.
            delay -= changeValue;

            if (delay < 0.1f)
            {
                delay = 0.1f;
            }
            else
            {
                tweenNum += 1;
            }
        }

        
        // tweenTime grows before the wait, so StartDraw's 3 second check already counts the delay
        // just waited.
        tweenTime += delay;
        yield return new UnityEngine.WaitForSeconds(delay);
        StartDraw();
    }
    /// <summary>
    /// 刷新领奖tips
    /// </summary>
    /// <param name="recordList"></param>
    public void RefreshRecord(MsgGodTreasureDrawRecordRsp recordList)
    {
        StringClear();

        int lineNum = 0;
        string str = string.Empty;
        if (recordList != null && recordList.m_list != null)
        {
            // At most two records are shown, index 1 and then index 0. An empty list gives -1 and
            // no lines, one record gives index 0 only, and two or more give index 1 followed by
            // index 0.
            int length = recordList.m_list.Count < 2 ? recordList.m_list.Count - 1 : 1;
            for (int i = length; i >= 0; i--)
            {
                lineNum++;
                if (lineNum > 2)
                {
                    break;
                }

                GodTreasureDrawRecord gdRecord = recordList.m_list[i];
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gdRecord.goodsId);
                // A record whose goods ID has no config entry is skipped and adds no line.
                if (vo != null)
                {
                    // The item title is wrapped in its quality color and 【】 before it goes into
                    // STR_THEARCHY_RECORD with the role name and count.
                    string color = GoodsManager.GetGoodsQualityColor(vo.GoodsQuality);
                    stringBuilder.Append("[");
                    stringBuilder.Append(color);
                    stringBuilder.Append("]");
                    stringBuilder.Append("【");
                    stringBuilder.Append(vo.Title);
                    stringBuilder.Append("】[-]");
                    string goodName = stringBuilder.ToString();
                    StringClear();

                    // A line break goes in front of every line after the first one that was
                    // actually added.
                    if (!string.IsNullOrEmpty(str))
                    {
                        stringBuilder.Append("\n");
                    }

                    stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_RECORD"), gdRecord.roleName, goodName, gdRecord.count);

                    str += stringBuilder.ToString();
                    StringClear();
                }
            }
        }

        // The label is overwritten on every reply, after passing through Global.GetLang.
        m_NewTip.text = Global.GetLang(str);

        StringClear();
    }

    /// <summary>
    /// 刷新货币的数量
    /// </summary>
    /// <param name="costType"></param>
    /// <param name="number"></param>
    public void RefreshMoney(int costType, int number)
    {
        // Cost type 334 updates the key count in thearchyData and its label, and it colors the 1
        // and 10 draw costs red when keys fall short. For example, 5 keys leave the 1 white and
        // the 10 red. Type 333 updates elite, 40 only the diamond label, and any other type
        // changes nothing.
        if (costType == 334)
        {
            thearchyData.SetTreasureKey(number);
            m_KeyLab.text = number.ToString();
            m_normalOneCount.color = (number < 1) ? TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red) : Color.white;
            m_normalTenCount.color = (number < 10) ? TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red) : Color.white;
        }
        else if (costType == 333)
        {
            thearchyData.SetTreasureElite(number);
            m_JingHuaLab.text = number.ToString();
        }
        else if (costType == 40)
        {
            m_DiamondLab.text = number.ToString();
        }
    }

    /// <summary>
    /// Gives every button state the same sprite so hovering or pressing does not change the look.
    /// The huodong_deng child shows only with the lit sprite, and a button without that child just
    /// gets the sprite.
    /// </summary>
    void SetBtnSpriteName(TMButton btn, string name)
    {
        btn.normalSprite = name;
        btn.pressedSprite = name;
        btn.hoverSprite = name;
        btn.disabledSprite = name;
        btn.target.spriteName = name;
        Transform t = btn.transform.FindChild("huodong_deng");
        if(t!=null)
        {
            t.gameObject.SetActive(name == LIGHT_SPR_NAME);
        }        
    }
    /// <summary>
    /// Rank reward rows reuse existing grid children, and new ones are made from m_RankAwardItem
    /// when there are not enough. Extra children are hidden. A null list leaves the rows as they
    /// were.
    /// </summary>
    void InitRankPanel(List<TreasureRankAwardItem> awardList)
    {
        // Widgets are looked up and the close handlers assigned on every call, including the
        // backdrop click through UIEventListener.
        m_RankClose = GetTMButton(n_RankClose, m_ThearchyRank);
        m_RankTitle = GetLabel(n_RankTitle, m_ThearchyRank);
        m_RankName = GetLabel(n_RankName, m_ThearchyRank);
        m_RoleName = GetLabel(n_RoleName, m_ThearchyRank);
        m_ScoreName = GetLabel(n_ScoreName, m_ThearchyRank);
        m_RankAwardTitle = GetLabel(n_RankAwardTitle, m_ThearchyRank);
        m_RankTips = GetLabel(n_RankTips, m_ThearchyRank);
        m_RankMine = GetLabel(n_RankMine, m_ThearchyRank);
        m_RankTxtTip = GetLabel(n_RankTxtTip, m_ThearchyRank);
        m_RankBack = GetGameObject(n_RankBack, m_ThearchyRank);
        m_RankGrid = GetGrid(n_RankGrid, m_ThearchyRank);
        m_RankAwardGrid = GetGrid(n_RankAwardGrid, m_ThearchyRank);

        m_RankClose.MouseLeftButtonUp = OnRankCloseClick;
        UIEventListener.Get(m_RankBack).onClick = OnRankCloseClick;

        m_RankName.text = TMUITool.GetStringByLocalization("STR_THEARCHY_RANKNAME");
        m_RoleName.text = TMUITool.GetStringByLocalization("STR_THEARCHY_RANKNICK");
        m_ScoreName.text = TMUITool.GetStringByLocalization("STR_THEARCHY_RANKSCORE");
        m_RankTitle.text = TMUITool.GetStringByLocalization("STR_THEARCHY_RANKTITLE");
        m_RankAwardTitle.text = TMUITool.GetStringByLocalization("STR_THEARCHY_RANKAWARDTITLE");
        m_RankTxtTip.text = Global.GetLang(TMUITool.GetStringByLocalization("STR_THEARCHY_RANKAWARDTIPS"));
        StringClear();
        // The countdown is written only for a positive end time. Otherwise the label keeps its
        // earlier text.
        long endTime = thearchyData.GetEndTime();

        if (endTime > 0)
        {
            string timeBackStr = thearchyData.GetBackTime(endTime);
            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_RANKDAOJISHI"), timeBackStr);
            m_RankTips.text = stringBuilder.ToString();
            StringClear();
        }

        // A score below zero blanks the own-score line, while zero still shows.
        if (thearchyData.myScore >= 0)
        {
            stringBuilder.AppendFormat(TMUITool.GetStringByLocalization("STR_THEARCHY_RANKMYSCORE"), thearchyData.myScore);
            m_RankMine.text = stringBuilder.ToString();
            StringClear();
        }
        else
        {
            m_RankMine.text = string.Empty;
        }

        // Without the reward grid, only the header texts are filled.
        if (m_RankAwardGrid == null)
        {
            return;
        }

        if (awardList != null)
        {
            int allcount = awardList.Count;
            int count = 0;
            if (m_RankAwardGrid.transform.childCount > allcount)
            {
                for (int i = allcount; i < m_RankAwardGrid.transform.childCount; i++)
                {
                    m_RankAwardGrid.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            var item = awardList.GetEnumerator();
            while (item.MoveNext())
            {                
                TreasureRankAwardItem awardVO = item.Current;
                // count advances for null entries too, so the row at that position is left as it
                // was.
                if (awardVO != null)
                {
                    GameObject rankItem = null;
                    if (m_RankAwardGrid.transform.childCount > count)
                    {
                        rankItem = m_RankAwardGrid.transform.GetChild(count).gameObject;
                    }
                    else
                    {
                        rankItem = NGUITools.AddChild(m_RankAwardGrid.gameObject, m_RankAwardItem);
                    }

                    if (rankItem != null)
                    {
                        InitRankItem(rankItem, awardVO);
                    }
                }

                count++;
            }
            item.Dispose();
        }
    }

    void InitRankItem(GameObject obj, TreasureRankAwardItem awardVO)
    {
        // Fills one reward row with the rank text and the goods that
        // ZhongShenRankAwardVO.GetGoodsData builds from Goods1 and Goods2. A null result or a
        // missing grid leaves the icons as they were.
        UISprite rankAwardItemBg = GetSprite("RankAwardItemBg", obj);
        UILabel rankAwardItemName1 = GetLabel("RankAwardItemName1", obj);
        UILabel rankAwardItemName = GetLabel("RankAwardItemName", obj);
        UILabel rankAwardItemName2 = GetLabel("RankAwardItemName2", obj);
        UIGrid rankAwardGrid = GetGrid("RankItemGrid", obj);

        rankAwardItemName1.text = TMUITool.GetStringByLocalization("STR_RANK_FIRST");
        rankAwardItemName2.text = TMUITool.GetStringByLocalization("STR_RANK_SECOND");
        rankAwardItemName.text = awardVO.Rank.ToString();
        DictionaryView<int, GoodsData> data = ZhongShenRankAwardVO.GetGoodsData(awardVO.Goods1, awardVO.Goods2, string.Empty);
        if (data == null || rankAwardGrid == null)
        {
            return;
        }
        int index = 0;
        int cout = data.Count;
        // Icon children beyond the goods count are hidden. Existing ones are reused by position,
        // and missing ones come from GetGoodsIcon and are parented to the grid.
        if(rankAwardGrid.transform.childCount>cout)
        {
            for(int i = cout;i<rankAwardGrid.transform.childCount;i++)
            {
                ShowHideTool.SetObjActive(rankAwardGrid.transform.GetChild(i).gameObject, false);
            }
        }
        var item = data.GetEnumerator();
        while (item.MoveNext())
        {
            GoodsIcon goodIcon =null;
            if(index < rankAwardGrid.transform.childCount)
            {
                GameObject go = rankAwardGrid.transform.GetChild(index).gameObject;
                if(go !=null)
                {
                    goodIcon = go.GetComponent<GoodsIcon>();
                }
            } else 
            {
                goodIcon = GetGoodsIcon(null);
                goodIcon.SetPartent(rankAwardGrid.transform);
            }
            
            if (goodIcon != null)
            {
                ShowHideTool.SetObjActive(goodIcon.gameObject, true);
                goodIcon.goodsData = item.Current.Value;
                // UIDragScrollView is added only once per icon, so a drag that starts on an icon
                // still scrolls the surrounding NGUI scroll view.
                if (goodIcon.gameObject.GetComponent<UIDragScrollView>() == null)
                {
                    goodIcon.gameObject.AddComponent<UIDragScrollView>();
                }
                // Unlike the slot tips, this tip also opens during a draw, and it reads goodsData
                // at click time.
                goodIcon.OnMouseButtonUp = delegate(GameObject s)
                {
                    TMTools.ShowTip(goodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodIcon.goodsData, true);
                };
            }
            index ++;
        }        
        // repositionNow asks the grid to lay out its children again after the changes above.
        rankAwardGrid.repositionNow = true;
        item.Dispose();
    }

    public void RefreshRankUI(List<PaiHangItemData> paiHangData)
    {
        // A null list is treated as empty, so the panel still shows a placeholder row for every
        // rank.
        if (paiHangData == null)
        {
            paiHangData = new List<PaiHangItemData>();
        }

        // The child count is read before any rows are added, so rows created in this loop are
        // appended after the existing ones.
        int grid = m_RankGrid.transform.childCount;
        for (int i = 0; i < m_RankGrid.transform.childCount; i++)
        {
            ShowHideTool.SetObjActive(m_RankGrid.transform.GetChild(i).gameObject, false);
        }
        // FilterRankData fills every rank from 1 to RANK_MAX, so each rank below ends up with a
        // visible row.
        DictionaryView<int, PaiHangItemData> tempData = FilterRankData(paiHangData);
        int length = tempData == null ? 0 : tempData.Count;

        for (int k = 1; k <= thearchyData.RANK_MAX; k++)
        {
            int index = k - 1;
            PaiHangItemData temp = null;
            if (tempData != null && tempData.ContainsKey(k))
            {
                temp = tempData[k];
            }

            if (temp != null)
            {
                GameObject rankItem = null;
                // Rank k uses the row at k minus 1 when it exists, and otherwise a new copy of
                // m_RankItem.
                if (index < grid)
                {
                    rankItem = m_RankGrid.transform.GetChild(index).gameObject;
                }
                else
                {
                    rankItem = NGUITools.AddChild(m_RankGrid.gameObject, m_RankItem);
                }

                if (rankItem != null)
                {
                    ShowHideTool.SetObjActive(rankItem.gameObject, true);
                    InitRankAwardItem(rankItem, temp, k);
                }
            }
        }
        m_RankGrid.repositionNow = true;
    }

    public void SetRankAward(MsgGodTreasureRankAwarddRsp rsp)
    {
        // Applies a rank reply: the reward rows first, then the ranking, then the panel is shown
        // and the isLock set by OnjiFenBtnClick is cleared.
        InitRankPanel(rsp.m_awardList);
        RefreshRankUI(rsp.m_rankList);
        ShowHideTool.SetObjActive(m_ThearchyRank, true);
        thearchyData.isLock = false;
    }
    /// <summary>
    /// 按分数对应的名次ID整理排行数据，名次已占用时顺延，空缺名次以占位数据补足
    /// </summary>
    public DictionaryView<int, PaiHangItemData> FilterRankData(List<PaiHangItemData> rankData)
    {
        DictionaryView<int, PaiHangItemData> data = new DictionaryView<int, PaiHangItemData>();
        if (rankData != null)
        {

            for (int i = 0; i < rankData.Count; i++)
            {

                PaiHangItemData item = rankData[i];
                if (item != null)
                {
                    // Entries are handled in list order. Each one takes the rank ID its score maps
                    // to, or the next free ID above it. The search stops at RANK_MAX, so an entry
                    // finding no free rank by then is dropped, and an ID of zero or below places
                    // nothing. For example, two scores that both map to 2 take ranks 2 and 3.
                    int index = ZhongShenRankAwardVO.GetIDbyScore(item.Val1);

                    for (int j = index; j > 0; j++)
                    {
                        if (!data.ContainsKey(j))
                        {

                            // An ID above RANK_MAX is stored when free, but RefreshRankUI shows
                            // only ranks 1 to RANK_MAX.
                            data.Add(j, item);
                            break;

                        }
                        else
                        {
                            if (j >= thearchyData.RANK_MAX)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Ranks from 1 to RANK_MAX that stayed empty get a placeholder named from
        // STR_XUWEIYIDAI5026, so callers can rely on every rank being present.
        for (int i = 1; i <= thearchyData.RANK_MAX; i++)
        {
            if (!data.ContainsKey(i))
            {
                PaiHangItemData temp = new PaiHangItemData();
                temp.RoleName = Localization.Get("STR_XUWEIYIDAI5026");
                data.Add(i, temp);
            }
        }
        return data;
    }
    void InitRankAwardItem(GameObject obj, PaiHangItemData data, int rank)
    {
        UISprite itemPos = GetSprite("RankItemPos", obj);
        UISprite itemBar = GetSprite("RankItemBar", obj);

        UILabel itemPosLab = GetLabel("RankItemPosLab", obj);
        UILabel itemName = GetLabel("RankItemName", obj);
        UILabel itemScore = GetLabel("RankItemScore", obj);

        // Ranks 1 to 3 show a medal sprite named after the rank, with an empty number label. For
        // example, rank 2 gives PaiHang_MingCi_02. Other ranks hide the sprite and show the number
        // instead.
        if (rank >= 1 && rank <= 3)
        {
            StringClear();
            stringBuilder.AppendFormat("PaiHang_MingCi_0{0}", rank);
            itemPos.spriteName = stringBuilder.ToString();
            StringClear();
            ShowHideTool.SetObjActive(itemPos.gameObject, true);
            itemPosLab.text = string.Empty;
        }
        else
        {
            ShowHideTool.SetObjActive(itemPos.gameObject, false);
            itemPosLab.text = rank.ToString();

        }

        itemName.text = data.RoleName;
        // Scores of zero or below show as --.
        itemScore.text = data.Val1 <= 0 ? "--" : data.Val1.ToString();
        // The bar shows only on odd ranks such as 1, 3 and 5, giving alternate rows a background.
        ShowHideTool.SetObjActive(itemBar.gameObject, rank % 2 == 1);
    }
}
