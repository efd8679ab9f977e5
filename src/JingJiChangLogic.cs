/*
 * Runs an arena window. When the window loads, it asks the server for the challenge report list
 * and the detail data. Each detail reply goes to ReceiveJingJiDetailData, which stores JingJiData
 * and rebuilds the labels in InitInfo and up to three rival slots in
 * CreateRoleModal/DisposeCreateModal. Which list entries fill the slots depends on the player's
 * ranking, on shouldShowPage (0, 1 or 2) and on ShowNumolType. Each filled slot asks for that
 * rival's equipment, and ShowItemModels later loads the model onto one of five Modal3DShow
 * holders, matched through Item_1_RoleId..Item_5_RoleId, with _loadRoleNum counting the loads
 * still pending. Turning the holders via JingJiChangUICtrl calls OnTweenBeginBack and then
 * OnTweenEndBack, which moves the page and rebuilds, while the challenge buttons go through
 * OnSubmit to send a free, paid or isSaoDang request, sometimes after a confirmation panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Data;
using RalroTia;

/// <summary>
/// Window logic for the arena screen. One instance keeps the last detail reply, the map from UI
/// slot to list index, and the map from holder to the role id waiting for a model.
/// </summary>
public class JingJiChangLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the arena records and details reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // The base registrations stay in place; the two observers below only add the arena
        // replies.
        base.RegisterSocketEvent();
        // The whole byte buffer is deserialized into a list, but refreshFlag reads only the first
        // entry, to set the rank up/down arrows.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_JINGJI_CHALLENGEINFO, e => refreshFlag(DataHelperEx.BytesToObject<List<JingJiChallengeInfoData>>(e.bytesData, 0, e.bytesData.Length)));
        // Detail replies are deserialized and passed on unchanged; ReceiveJingJiDetailData checks
        // their state before using them.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL, e => ReceiveJingJiDetailData(DataHelperEx.BytesToObject<JingJiDetailData>(e.bytesData, 0, e.bytesData.Length)));
    }


    #region UIName
    /// <summary>
    /// Object names looked up by the Get* calls in InitializeComponent. Renaming a constant without
    /// renaming the matching object in the loaded prefab breaks that lookup.
    /// </summary>
    private const string Item_1_Btn = "Item_1_Btn";
    private const string Item_2_Btn = "Item_2_Btn";
    private const string Item_3_Btn = "Item_3_Btn";
    private const string Btn_Left = "Btn_Left";
    private const string Btn_Right = "Btn_Right";
    private const string Btn_OK = "Btn_OK";
    private const string Btn_Cancel = "Btn_Cancel";
    private const string Btn_SingleTip = "Btn_SingleTip";
    private const string Spr_RankUp = "Spr_RankUp";
    private const string Spr_RankDown = "Spr_RankDown";
    private const string Spr_Tip = "Spr_Tip";
    private const string Item_1_rankNum = "Item_1_rankNum";
    private const string Item_2_rankNum = "Item_2_rankNum";
    private const string Item_3_rankNum = "Item_3_rankNum";
    private const string Item_1_Name = "Item_1_Name";
    private const string Item_2_Name = "Item_2_Name";
    private const string Item_3_Name = "Item_3_Name";
    private const string Item_1_ZhanDouLi = "Item_1_ZhanDouLi";
    private const string Item_2_ZhanDouLi = "Item_2_ZhanDouLi";
    private const string Item_3_ZhanDouLi = "Item_3_ZhanDouLi";
    private const string Lbl_MyRank = "MyRankLabel";
    private const string Lbl_MyZhanLi = "MyZhanLiLabel";
    private const string Lbl_FreeTiaoZhan = "MianFeiTiaoZhanCiShuLabel";
    private const string Lbl_VipBuy = "Lbl_VipBuy";
    private const string Lbl_BuyCountCost = "Lbl_BuyCountCost";
    private const string Item_1_Model3D = "Item_1_Model3D";
    private const string Item_2_Model3D = "Item_2_Model3D";
    private const string Item_3_Model3D = "Item_3_Model3D";
    private const string DisplayItems = "DisplayItems";
    private const string Item_1 = "Item_1";
    private const string Item_2 = "Item_2";
    private const string Item_3 = "Item_3";
    private const string SellTipsPanel = "SellTipsPanel";
    private const string RankChangePanel = "RankChangePanel";
    private const string RankingUpEffect = "RankingUpEffect";
    private const string Lbl_MyRank1 = "Lbl_MyRank1";
    private const string myRank = "myRank";
    private const string myRank1 = "myRank1";
    private const string TaiZiCtrl = "TaiZiCtrl";
    private const string Close_Button = "Close_Button";
    private const string Award = "Award";
    private const string ZhanBao = "ZhanBao";
    private const string GameStore = "GameStore";
    private const string BangShouBtn = "BangShouBtn";
    private const string YuanBao_Label = "YuanBao_Label";
    private const string LeftBtn = "LeftBtn";
    private const string RightBtn = "RightBtn";
    private const string Item_1_BtnFive = "Item_1_BtnFive";
    private const string Item_2_BtnFive = "Item_2_BtnFive";
    private const string Item_3_BtnFive = "Item_3_BtnFive";
    #endregion

    #region ui组件
    /// <summary>
    /// Filled in InitializeComponent after a successful load. Before that, and after a failed load,
    /// every one of these is still null.
    /// </summary>
    private TMButton m_Item_1_Btn;
    private TMButton m_Item_2_Btn;
    private TMButton m_Item_3_Btn;
    private TMButton m_Btn_Left;
    private TMButton m_Btn_Right;
    private TMButton m_Btn_OK;
    private TMButton m_Btn_Cancel;
    private TMButton m_Btn_SingleTip;
    private UISprite m_Spr_RankUp;
    private UISprite m_Spr_RankDown;
    private UISprite m_Spr_Tip;
    private UILabel m_Item_1_rankNum;
    private UILabel m_Item_2_rankNum;
    private UILabel m_Item_3_rankNum;
    private UILabel m_Item_1_Name;
    private UILabel m_Item_2_Name;
    private UILabel m_Item_3_Name;
    private UILabel m_Item_1_ZhanDouLi;
    private UILabel m_Item_2_ZhanDouLi;
    private UILabel m_Item_3_ZhanDouLi;
    private UILabel m_Lbl_MyRank;
    private UILabel m_Lbl_MyZhanLi;
    private UILabel m_Lbl_FreeTiaoZhan;
    private UILabel m_Lbl_VipBuy;
    private UILabel m_Lbl_BuyCountCost;
    private GameObject m_myRank;
    private GameObject m_myRank1;
    private GameObject m_Item_1_Model3D;
    private GameObject m_Item_2_Model3D;
    private GameObject m_Item_3_Model3D;
    private GameObject m_DisplayItems;
    private GameObject m_Item_1;
    private GameObject m_Item_2;
    private GameObject m_Item_3;
    private GameObject m_SellTipsPanel;
    private GameObject m_RankChangePanel;
    private GameObject m_RankingUpEffect;
    private UILabel m_Lbl_MyRank1;
    private GameObject m_TaiZiCtrl;
    private TMButton m_Close_Button;
    private UISprite m_Award;
    private UISprite m_ZhanBao;
    private UISprite m_GameStore;
    private UISprite m_BangShouBtn;
    private UILabel m_YuanBao_Label;
    private TMButton m_RightBtn;
    private TMButton m_LeftBtn;
    private TMButton m_Item_1_BtnFive;
    private TMButton m_Item_2_BtnFive;
    private TMButton m_Item_3_BtnFive;
    #endregion

    /// <summary>
    /// Five Modal3DShow holders under the scene controller, found as TaiZi1..TaiZi5. Index 0..4
    /// pairs with Item_1_RoleId..Item_5_RoleId in ShowItemModels. Page 1 uses indices 0,1,2, page 0
    /// uses 3,4,0 and page 2 uses 2,3,4.
    /// </summary>
    private Modal3DShow[] Items_Model3D;

    /// <summary>
    /// Current page of the slot carousel, 0, 1 or 2. InitializeComponent sets it to 1 and only
    /// OnTweenEndBack changes it afterwards.
    /// </summary>
    private int shouldShowPage;

    /// <summary>
    /// Last accepted detail reply. It stays null until the first reply with state 1 arrives, and
    /// RefreshData writes challenge counts straight into it.
    /// </summary>
    private AldaRix.GameEngine.Data.JingJiDetailData JingJiData;

    /// <summary>
    /// Role ids waiting for a model on holder N-1. CreateAt*State sets them by page, and
    /// ShowItemModels resets one to -1 when it starts a load there; -1 means nothing is waiting.
    /// </summary>
    int Item_1_RoleId = -1;
    int Item_2_RoleId = -1;
    int Item_3_RoleId = -1;
    int Item_4_RoleId = -1;
    int Item_5_RoleId = -1;

    /// <summary>
    /// Indices into beChallengerData for the three UI slots, read by OnSubmit to find the target.
    /// -1 means the slot has no index yet.
    /// </summary>
    int _currShowOneRoleID = -1;
    int _currShowTwoRoleID = -1;
    int _currShowThreeRoleID = -1;

    /// <summary>
    /// Cleared when the BangShou toggle sends a request and set again by ReceiveJingJiDetailData,
    /// so a second toggle waits for the reply.
    /// </summary>
    bool _clickBangShouState = true;

    /// <summary>
    /// Target remembered when the confirmation panel opens, so that the Btn_OK handler can send the
    /// challenge later without the slot index.
    /// </summary>
    int VipTiaoZhanRoleId;
    int VipTiaoZhanRank;

    /// <summary>
    /// Set by OnSubmit for a five-times request and read by the Btn_OK handler to pick the
    /// isSaoDang send. Both the OK and Cancel handlers clear it.
    /// </summary>
    bool isSaoDang;

    /// <summary>
    /// Public statics shared by every instance. In this class only InitInfo writes ChangeHint
    /// (clearing it); RankingChange is only read here.
    /// </summary>
    public static int RankingChange;
    public static bool ChangeHint;
    /// <summary>
    /// 0 for the paged view and 1 for the view requested by the BangShou toggle. The value is sent
    /// as the detail request type, and in view 1 the arrows stay disabled and turning is off.
    /// </summary>
    int ShowNumolType;

    /// <summary>
    /// Set by ShowWinEffect and cleared in ShowWinEffectCallBack. While it is set, JiaZaiSuccess
    /// gives the player's own model the special skill action instead of the stand action.
    /// </summary>
    bool _showWinEffect;
    /// <summary>
    /// Rank before the last change, derived as ranking + RankingChange. For example, ranking 40
    /// with RankingChange 5 gives oldRank 45.
    /// </summary>
    int oldRank;
    /// <summary>
    /// Model loads requested but not finished. It goes up once per filled slot and down in
    /// JiaZaiSuccess; at 0 turning is unlocked, and ClickBangShouBtn refuses while it is not 0.
    /// </summary>
    int _loadRoleNum;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_JingJiChang;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // Set before base.Open so the base logic sees this window as full screen.
        m_bIsFullScreenUI = true;
        // Reopening an open window closes it first, so the holders, models and child windows are
        // torn down before the prefab loads again.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_JINGJICHANG_PATH);
        OpenForm();
        OpenPrevUI = true;
        // Plays the window-open sound.
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenArena", 1f, 0f, false);
    }

    /// <summary>
    /// bSuccess is ignored here, so the arena scene is shown even when loading failed.
    /// InitializeComponent reads _jingJiChangCtrl from UISceneManager, so that scene object must
    /// exist by then.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // 打开3D场景
        UISceneManager.Instance.ShowJingJiChangUIScene();
    }

    /// <summary>
    /// Rank-change animation in three timed steps. It waits for the given delay, then slides the
    /// rank-up effect for 0.8 s, then swaps the labels, cross-fading them over 0.7 s. It reads
    /// JingJiData and upDown, so both must be set before it starts.
    /// </summary>
    IEnumerator DeactiveEffect(float delay)
    {
        yield return new WaitForSeconds(delay);
        // With the last argument true, NGUI moves the effect in world space to a point just above
        // and left of the rank label.
        TweenPosition m_Tween = TweenPosition.Begin(m_RankingUpEffect, 0.8f, m_Lbl_MyRank.transform.position + new Vector3(-0.1f, 0.2f, 0f), true);
        m_Tween.method = UITweener.Method.Linear;
        m_Tween.PlayForward();
        yield return new WaitForSeconds(0.8f);
        DynamicRenderQueue upEff = m_RankingUpEffect.GetComponent<DynamicRenderQueue>();
        upEff.ShowEffect = false;
        // Children 1 and 2 of both rank containers are addressed by index as the up and down
        // arrows (upDown 0 and 1), so the child order in the prefab matters here and in
        // refreshFlag.
        m_myRank.transform.GetChild(1).gameObject.SetActive(false);
        m_myRank.transform.GetChild(2).gameObject.SetActive(false);
        m_myRank1.transform.GetChild(1).gameObject.SetActive(false);
        m_myRank1.transform.GetChild(2).gameObject.SetActive(false);
        // A ranking of 0 or less is shown as a localized text on both labels instead of a number.
        if (JingJiData.ranking <= 0)
        {
            m_Lbl_MyRank.text = Localization.Get("STR_YIHOU6150"); //"1001名之后";
            m_Lbl_MyRank1.text = Localization.Get("STR_YIHOU6150"); //"1001名之后";
        }
        else
        {
            // The outgoing label shows the old rank and the incoming label the new one. For
            // example, oldRank 45 and ranking 40 fade 45 out and 40 in.
            m_Lbl_MyRank.text = oldRank + string.Empty;
            m_Lbl_MyRank1.text = JingJiData.ranking + string.Empty;
        }
        // The incoming label restarts 34 units below its rest position (-30 to 4), so it rises
        // while fading in; the old label rises to 38 while fading out.
        m_Lbl_MyRank1.transform.localPosition = new Vector3(-369f, -30, 0);
        TweenPosition m_Tween1 = TweenPosition.Begin(m_Lbl_MyRank1.gameObject, 0.7f, new Vector3(-369f, 4f, 0f), false);
        m_Tween1.method = UITweener.Method.Linear;
        m_Tween1.PlayForward();
        TweenAlpha m_alpha = TweenAlpha.Begin(m_Lbl_MyRank1.gameObject, 0.7f, 1.0f);
        m_alpha.method = UITweener.Method.Linear;
        m_alpha.PlayForward();
        TweenPosition m_Tween2 = TweenPosition.Begin(m_Lbl_MyRank.gameObject, 0.7f, new Vector3(-369f, 38f, 0f), false);
        m_Tween2.method = UITweener.Method.Linear;
        m_Tween2.PlayForward();
        TweenAlpha m_alpha1 = TweenAlpha.Begin(m_Lbl_MyRank.gameObject, 0.7f, 0f);
        m_alpha1.method = UITweener.Method.Linear;
        m_alpha1.PlayForward();
        yield return new WaitForSeconds(0.7f);

        // The new rank becomes the base for the next change, and the arrows move to the incoming
        // container according to upDown.
        oldRank = JingJiData.ranking;
        m_myRank1.transform.GetChild(1).gameObject.SetActive(upDown == 0);
        m_myRank1.transform.GetChild(2).gameObject.SetActive(upDown == 1);
    }

    /// <summary>
    /// Tear-down order: the scene holders are destroyed first, then any open award or report
    /// window, then the base window, then the holder contents.
    /// </summary>
    public override void Close()
    {
        UISceneManager.Instance.DistroyJingJiChangTaiZi();

        // These are the windows opened by ClickAwardBtn and ClickZhanBaoBtn; they are closed only
        // if they exist and are open.
        JingJiChangAwardLogic awardLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_JingJiChangAward) as JingJiChangAwardLogic;
        if (awardLogic != null && awardLogic.isOpen())
        {
            awardLogic.Close();
        }
        JingJiChangReportLogic reportLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_JingJiChangReport) as JingJiChangReportLogic;
        if (reportLogic != null && reportLogic.isOpen())
        {
            reportLogic.Close();
        }

        base.Close();
        // Items_Model3D is filled in InitializeComponent, so it is null when the UI failed to load.
        if (Items_Model3D != null)
        {
            ClearModel3D(0);
            ClearModel3D(1);
            ClearModel3D(2);
            ClearModel3D(3);
            ClearModel3D(4);
        }
    }

    /// <summary>
    /// A failed load closes the window. Otherwise this binds the widgets, finds the five holders
    /// and wires the buttons: Item_N_Btn calls OnSubmit(N-1). Item_N_BtnFive, once past a config
    /// switch and function gates, calls OnSubmit(N-1, 5) when the Sweep parameter is positive, and
    /// otherwise offers to open the FuLiPartYueKa window. Btn_OK sends the remembered paid
    /// challenge, after a money check on the isSaoDang path, and saves the tip toggle to
    /// Super.isJingJiChangLoginTip. It then resets to page 1 with no data, registers the turn
    /// callbacks, rotates the scene -90° on X, and requests detail type 0 (via TweenOver) and
    /// report page 0.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_Item_1_Btn = GetTMButton(Item_1_Btn);
        m_Item_2_Btn = GetTMButton(Item_2_Btn);
        m_Item_3_Btn = GetTMButton(Item_3_Btn);
        m_Btn_Left = GetTMButton(Btn_Left);
        m_Btn_Right = GetTMButton(Btn_Right);
        m_Btn_OK = GetTMButton(Btn_OK);
        m_Btn_Cancel = GetTMButton(Btn_Cancel);
        m_Btn_SingleTip = GetTMButton(Btn_SingleTip);
        m_Spr_RankUp = GetSprite(Spr_RankUp);
        m_Spr_Tip = GetSprite(Spr_Tip);
        m_Spr_RankDown = GetSprite(Spr_RankDown);
        m_Item_1_rankNum = GetLabel(Item_1_rankNum);
        m_Item_2_rankNum = GetLabel(Item_2_rankNum);
        m_Item_3_rankNum = GetLabel(Item_3_rankNum);
        m_Item_1_Name = GetLabel(Item_1_Name);
        m_Item_2_Name = GetLabel(Item_2_Name);
        m_Item_3_Name = GetLabel(Item_3_Name);
        m_Item_1_ZhanDouLi = GetLabel(Item_1_ZhanDouLi);
        m_Item_2_ZhanDouLi = GetLabel(Item_2_ZhanDouLi);
        m_Item_3_ZhanDouLi = GetLabel(Item_3_ZhanDouLi);
        m_Lbl_MyRank = GetLabel(Lbl_MyRank);
        m_Lbl_MyZhanLi = GetLabel(Lbl_MyZhanLi);
        m_Lbl_FreeTiaoZhan = GetLabel(Lbl_FreeTiaoZhan);
        m_Lbl_VipBuy = GetLabel(Lbl_VipBuy);
        m_Lbl_BuyCountCost = GetLabel(Lbl_BuyCountCost);
        m_Item_1_Model3D = GetGameObject(Item_1_Model3D);
        m_Item_2_Model3D = GetGameObject(Item_2_Model3D);
        m_Item_3_Model3D = GetGameObject(Item_3_Model3D);
        m_DisplayItems = GetGameObject(DisplayItems);
        m_Item_1 = GetGameObject(Item_1);
        m_Item_2 = GetGameObject(Item_2);
        m_Item_3 = GetGameObject(Item_3);
        m_SellTipsPanel = GetGameObject(SellTipsPanel);
        m_RankChangePanel = GetGameObject(RankChangePanel);
        m_RankingUpEffect = GetGameObject(RankingUpEffect);
        m_Close_Button = GetTMButton(Close_Button);
        m_myRank = GetGameObject(myRank);
        m_myRank1 = GetGameObject(myRank1);
        m_Lbl_MyRank1 = GetLabel(Lbl_MyRank1);
        m_Award = GetSprite(Award);
        m_ZhanBao = GetSprite(ZhanBao);
        m_GameStore = GetSprite(GameStore);
        m_BangShouBtn = GetSprite(BangShouBtn);
        m_YuanBao_Label = GetLabel(YuanBao_Label);
        m_RightBtn = GetTMButton(RightBtn);
        m_LeftBtn = GetTMButton(LeftBtn);
        m_TaiZiCtrl = GetGameObject(TaiZiCtrl);
        m_Item_1_BtnFive = GetTMButton(Item_1_BtnFive);
        m_Item_2_BtnFive = GetTMButton(Item_2_BtnFive);
        m_Item_3_BtnFive = GetTMButton(Item_3_BtnFive);
        Items_Model3D = new Modal3DShow[5];
        Items_Model3D[0] = UISceneManager.Instance._jingJiChangCtrl.transform.FindChild("TaiZi1").GetComponent<Modal3DShow>();
        Items_Model3D[1] = UISceneManager.Instance._jingJiChangCtrl.transform.FindChild("TaiZi2").GetComponent<Modal3DShow>();
        Items_Model3D[2] = UISceneManager.Instance._jingJiChangCtrl.transform.FindChild("TaiZi3").GetComponent<Modal3DShow>();
        Items_Model3D[3] = UISceneManager.Instance._jingJiChangCtrl.transform.FindChild("TaiZi4").GetComponent<Modal3DShow>();
        Items_Model3D[4] = UISceneManager.Instance._jingJiChangCtrl.transform.FindChild("TaiZi5").GetComponent<Modal3DShow>();

        UIEventListener.Get(m_Award.gameObject).onClick = ClickAwardBtn;
        UIEventListener.Get(m_ZhanBao.gameObject).onClick = ClickZhanBaoBtn;
        UIEventListener.Get(m_GameStore.gameObject).onClick = ClickGameStoreBtn;
        UIEventListener.Get(m_BangShouBtn.gameObject).onClick = ClickBangShouBtn;

        m_Item_1_Btn.MouseLeftButtonUp = delegate(GameObject s)
        {
            SelroRel yuekaUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa);
            if (yuekaUILogic != null)
            {
                if (!yuekaUILogic.isOpen())
                {
                    yuekaUILogic.Close();
                }
            }

            OnSubmit(0);
        };
        m_Item_2_Btn.MouseLeftButtonUp = delegate(GameObject s)
        {
            SelroRel yuekaUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa);
            if (yuekaUILogic != null)
            {
                if (!yuekaUILogic.isOpen())
                {
                    yuekaUILogic.Close();
                }
            }

            OnSubmit(1);
        };
        m_Item_3_Btn.MouseLeftButtonUp = delegate(GameObject s)
        {
            SelroRel yuekaUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa);
            if (yuekaUILogic != null)
            {
                if (!yuekaUILogic.isOpen())
                {
                    yuekaUILogic.Close();
                }
            }

            OnSubmit(2);
        };
        m_Btn_SingleTip.MouseLeftButtonUp = delegate(GameObject s) { m_Spr_Tip.enabled = !m_Spr_Tip.enabled; };
        m_Btn_OK.MouseLeftButtonUp = delegate(GameObject s)
        {
            if ((Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.Sweep]) > 0 && isSaoDang)
            {
                int consumeYuanbao = Global.SafeConvertToInt32(m_Lbl_BuyCountCost.text);
                if (consumeYuanbao > Global.Data.roleData.UserMoney)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                    isSaoDang = false;
                    m_SellTipsPanel.SetActive(false);
                    Super.isJingJiChangLoginTip = m_Spr_Tip.enabled;
                    return;
                }
                SpriteRequestJingJiChallengeCmd(JingJiData.ranking, VipTiaoZhanRoleId, VipTiaoZhanRank, 1, true);
                isSaoDang = false;
            }
            else
            {
                SpriteRequestJingJiChallengeCmd(JingJiData.ranking, VipTiaoZhanRoleId, VipTiaoZhanRank, 1);
            }
            Super.isJingJiChangLoginTip = m_Spr_Tip.enabled;
            m_SellTipsPanel.SetActive(false);
        };
        m_Btn_Cancel.MouseLeftButtonUp = delegate(GameObject s) 
        { 
            m_SellTipsPanel.SetActive(false);
            isSaoDang = false;
        };
        m_Close_Button.MouseLeftButtonUp = delegate(GameObject s) { IsOnClose = true; Close(); };
        m_RightBtn.MouseLeftButtonUp = delegate(GameObject s)
                                           {
                                               if (m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTween
                                                   && !m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>().IsTweening
                                                   && m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenLeft) {
                                                       m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>().TweenRightFun();
                                                   }
                                           };
        m_LeftBtn.MouseLeftButtonUp = delegate(GameObject s)
                                          {
                                              if (m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTween
                                                  && !m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>().IsTweening
                                                  && m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenRight) {
                                                  m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>().TweenLeftFun();
                                              }
                                          };
        m_Item_1_BtnFive.MouseLeftButtonUp = delegate(GameObject s)
        {
            FuLiTabVO systemConfigureData = ConfigVO<FuLiTabVO>.Instance.GetData(415);
            if (systemConfigureData != null && systemConfigureData.Switch <= 0)
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (Global.IsForbidFun(64, false))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            //扫荡功能关闭
            if (Global.IsForbidFun(370, false))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if ((Global.Data.roleData.RoleCommonUseIntPamams[(int) RoleCommonUseIntParamsIndexs.Sweep]) > 0)
            {
                OnSubmit(0, 5);
            }
            else
            {
                string chongzhiHint = Localization.Get("STR_SHIYONGZUNGUIFULI326");
                UIEventListener.VoidDelegate callBack = delegate(GameObject g)
                                                       {
                                                           TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa, true, true, true, true);
                                                       };
                UIEventListener.VoidDelegate cancelcallBack = delegate(GameObject g) { };

                TMUITool.MessageBoxCanSelect(chongzhiHint, callBack, cancelcallBack);
            }
        };
        m_Item_2_BtnFive.MouseLeftButtonUp = delegate(GameObject s)
        {
            FuLiTabVO systemConfigureData = ConfigVO<FuLiTabVO>.Instance.GetData(415);
            if (systemConfigureData != null && systemConfigureData.Switch <= 0)
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (Global.IsForbidFun(64, false))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            //扫荡功能关闭
            if (Global.IsForbidFun(370, false))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if ((Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.Sweep]) > 0)
            {
                OnSubmit(1, 5);
            }
            else
            {
                string chongzhiHint = Localization.Get("STR_SHIYONGZUNGUIFULI326");
                UIEventListener.VoidDelegate callBack = delegate(GameObject g)
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa, true, true, true, true);
                };
                UIEventListener.VoidDelegate cancelcallBack = delegate(GameObject g) { };

                TMUITool.MessageBoxCanSelect(chongzhiHint, callBack, cancelcallBack);
            }
        };
        m_Item_3_BtnFive.MouseLeftButtonUp = delegate(GameObject s)
        {
            FuLiTabVO systemConfigureData = ConfigVO<FuLiTabVO>.Instance.GetData(415);
            if (systemConfigureData != null && systemConfigureData.Switch <= 0)
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            if (Global.IsForbidFun(64, false))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            //扫荡功能关闭
            if (Global.IsForbidFun(370, false))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if ((Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.Sweep]) > 0)
            {
                OnSubmit(2, 5);
            }
            else
            {
                string chongzhiHint = Localization.Get("STR_SHIYONGZUNGUIFULI326");
                UIEventListener.VoidDelegate callBack = delegate(GameObject g)
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa, true, true, true, true);
                };
                UIEventListener.VoidDelegate cancelcallBack = delegate(GameObject g) { };

                TMUITool.MessageBoxCanSelect(chongzhiHint, callBack, cancelcallBack);
            }
        };

        m_SellTipsPanel.SetActive(false);
        m_Spr_Tip.enabled = false;
        JingJiData = null;
        shouldShowPage = 1;
        m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>().InitTweenState(OnTweenBeginBack, OnTweenEndBack);
        UISceneManager.Instance._jingJiChangCtrl.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        TweenOver();
        SpriteGetChallengeInfoListCmd(0);
        m_YuanBao_Label.text = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang).ToString();

    }

    /// <summary>
    /// Only when the rank improved (RankingChange &gt; 0) and ChangeHint is pending. It hides the
    /// slot panel and raises _showWinEffect, which the next detail reply uses to start the
    /// controller's effect.
    /// </summary>
    public void ShowWinEffect()
    {
        // Both statics come from outside this method. With RankingChange 0 or ChangeHint false
        // nothing changes.
        if (RankingChange > 0 && ChangeHint)
        {
            _showWinEffect = true;
            m_DisplayItems.SetActive(false);
        }
    }

    /// <summary>
    /// Passed to the controller's ShowWinEffect in ReceiveJingJiDetailData. It restores turning and
    /// the slot panel, re-aims the models and ends the win-effect state.
    /// </summary>
    public void ShowWinEffectCallBack()
    {
        m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTween = true;
        m_DisplayItems.SetActive(true);
        SetRoleRotation();
        _showWinEffect = false;
    }

    /// <summary>
    /// Expects Items_Model3D to be filled, which happens in InitializeComponent.
    /// </summary>
    public void SetRoleRotation()
    {
        for (int i = 0; i < Items_Model3D.Length; i++)
        {
            // Only holders that currently have a model are turned; the model is taken as child 0.
            if (Items_Model3D[i].transform.childCount > 0)
            {
                // LookAt can tilt the model toward the camera, so the next line keeps only the Y
                // angle and the model stays upright while facing the camera horizontally.
                Items_Model3D[i].transform.GetChild(0).LookAt(UISceneManager.Instance.JingJiChangCamera.transform);
                Items_Model3D[i].transform.GetChild(0).localRotation = Quaternion.Euler(0,
                    Items_Model3D[i].transform.GetChild(0).localRotation.eulerAngles.y, 0);
            }
        }
    }

    void ClickAwardBtn(GameObject obj)
    {
        // Opens the award window. Close later closes it if it is still open.
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingJiChangAward, true);
    }

    void ClickZhanBaoBtn(GameObject obj)
    {
        // Opens the report window. Close also closes this one.
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingJiChangReport, true, false);
    }

    void ClickGameStoreBtn(GameObject obj)
    {
        // This window closes before the store opens, so its scene holders and models are gone
        // while the store is shown.
        Close();

        TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, true, true);
        GameStoreBaseUILogic baseStoreUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic;
        if (baseStoreUILogic != null)
        {
            // SetStore(800) is applied only when the store instance exists and actually opened.
            if (baseStoreUILogic.isOpen())
            {
                baseStoreUILogic.SetStore(800);
            }
        }

        // When the store closes, the arena window is opened again, which runs Open and a full
        // reload.
        TMUITool.SetUICloseCallBack(E_UIWindows_Type.E_UIWindow_BaseStore, () => { TMUITool.UI(E_UIWindows_Type.E_UIWindow_JingJiChang, true); });
    }

    /// <summary>
    /// Toggles between view 0 and view 1 by requesting detail data of that type. It is ignored
    /// while a turn is running, while models are still loading, or while the previous toggle's
    /// reply is pending.
    /// </summary>
    void ClickBangShouBtn(GameObject obj)
    {
        if (m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>().IsTweening || _loadRoleNum != 0 || _clickBangShouState == false)
        {
            return;
        }

        _clickBangShouState = false;
        // Going to view 1 disables both arrows. Going back to 0 re-enables them, and
        // DisposeCreateModal then narrows them by page.
        if (ShowNumolType == 0)
        {
            ShowNumolType = 1;
            m_BangShouBtn.spriteName = "TaiZiAnNiu1";
            GameInstance.Game.SpriteJingJiDetailCmd(1);
            m_LeftBtn.isEnabled = false;
            m_RightBtn.isEnabled = false;
        }
        else
        {
            ShowNumolType = 0;
            m_BangShouBtn.spriteName = "TaiZiAnNiu2";
            GameInstance.Game.SpriteJingJiDetailCmd(0);
            m_LeftBtn.isEnabled = true;
            m_RightBtn.isEnabled = true;
        }
    }

    /// <summary>
    /// Nothing happens until a detail reply has been stored.
    /// </summary>
    void InitInfo()
    {
        if (JingJiData == null)
        {
            return;
        }

        // ChangeHint is consumed once. While it is set, oldRank is only updated when the player
        // has a rank. Example: ranking 12, RankingChange 3 gives oldRank 15.
        if (ChangeHint)
        {
            ChangeHint = false;
            if (JingJiData.ranking > 0)
            {
                oldRank = JingJiData.ranking + RankingChange;
            }
        }
        else
        {
            // In the other case a ranking over 1000 keeps oldRank unchanged; otherwise oldRank is
            // derived the same way as above.
            if (JingJiData.ranking > 1000)
            {
                m_Lbl_MyRank.text = Localization.Get("STR_YIHOU6151");
            }
            else
            {
                oldRank = JingJiData.ranking + RankingChange;
                m_Lbl_MyRank.text = JingJiData.ranking.ToString();
            }
        }

        // The label is set again here after the branch above, so this value is what is shown: a
        // localized text above 1000, else the number.
        if (JingJiData.ranking>1000)
        {
            m_Lbl_MyRank.text = Localization.Get("STR_YIHOU6151");
        }
        else
        {
            m_Lbl_MyRank.text = JingJiData.ranking.ToString();
        }
        
        // Combat force is taken from the local role data, not from the reply.
        if (Global.Data.roleData != null)
        {
            m_Lbl_MyZhanLi.text = Global.Data.roleData.CombatForce.ToString();
        }

        string freeTiaoZhanCiShu = string.Empty;
        // Once the free challenges are used up (used >= free), the label switches to paid usage
        // and caption. Example: free 5/5 used with 2 of 10 paid used shows "2/10".
        if (JingJiData.useFreeChallengeNum >= JingJiData.freeChallengeNum)
        {
            freeTiaoZhanCiShu = string.Format(Global.GetLang("{0}/{1}"), JingJiData.useChallengeNum,
                JingJiData.vipChallengeNum);
            m_Lbl_FreeTiaoZhan.transform.parent.GetComponent<UILabel>().text = Localization.Get("STR_GUIZUGOUMAICISHU6152");
        }
        else
        {
            freeTiaoZhanCiShu = string.Format(Global.GetLang("{0}/{1}"), JingJiData.useFreeChallengeNum,
                JingJiData.freeChallengeNum);
            m_Lbl_FreeTiaoZhan.transform.parent.GetComponent<UILabel>().text = Localization.Get("STR_MIANFEITIAOZHANCISHU1353");
        }
        m_Lbl_FreeTiaoZhan.text = freeTiaoZhanCiShu;
        // The paid-count text is red when used equals total (10 of 10), otherwise white.
        m_Lbl_VipBuy.text = string.Format(Localization.Get("STR_GUIZUGOUMAICISHU6153"), JingJiData.useChallengeNum, JingJiData.vipChallengeNum, (JingJiData.useChallengeNum != JingJiData.vipChallengeNum ? UIConst.Color_Str_EquipWhite : UIConst.Color_Str_Red));
        // Slot contents and models are rebuilt every time the info is refreshed.
        CreateRoleModal();
    }

    public override void Update(float deltaTime)
    {
        // Runs only while flag is false; it then puts oldRank on the label and sets flag, so later
        // frames skip it.
        if (!flag && JingJiData != null && JingJiData.ranking > 0 && RankingChange > 0 && oldRank > 0 && oldRank > JingJiData.ranking)
        {
            Debug.LogError("<<<<<<<<<<<Update<<oldRank:" + oldRank);
            m_Lbl_MyRank.text = oldRank.ToString();
            flag = true;
        }

        // Click throttle: the field this.deltaTime, not the parameter, adds up Time.deltaTime
        // until it reaches timer (1 s), then LimitQuicklyClick is cleared.
        if (LimitQuicklyClick)
        {
            this.deltaTime += Time.deltaTime;
            if (this.deltaTime >= timer)
            {
                this.deltaTime = 0.0f;
                LimitQuicklyClick = false;
            }
        }
    }

    /// <summary>
    /// Starts true, so the rank block in Update stays idle until flag is set to false.
    /// </summary>
    bool flag = true;
    /// <summary>
    /// Throttle length in seconds for LimitQuicklyClick.
    /// </summary>
    float timer = 1.0f;
    float deltaTime = 0.0f;
    /// <summary>
    /// -1 hides both arrows, 0 shows the up arrow (child 1) and 1 shows the down arrow (child 2).
    /// </summary>
    int upDown = -1;
    /// <summary>
    /// Set by SpriteRequestJingJiChallengeCmd on the non-isSaoDang path and cleared by Update;
    /// OnSubmit refuses while it is set.
    /// </summary>
    bool LimitQuicklyClick = false;
    /// <summary>
    /// 战报排名数据更新
    /// </summary>
    public void RefreshData(JingJiTimesData timesData)
    {
        // The label can be null if the UI never loaded, so it is only updated when it exists.
        if (m_YuanBao_Label != null)
        {
            m_YuanBao_Label.text = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang).ToString();
        }

        // Copying counts writes into JingJiData, which assumes a detail reply has already been
        // stored. useVipChallengeNum maps to useChallengeNum.
        if (timesData != null)
        {
            JingJiData.useChallengeNum = timesData.useVipChallengeNum;
            JingJiData.useFreeChallengeNum = timesData.useFreeChallengeNum;
            JingJiData.freeChallengeNum = timesData.freeChallengeNum;
            JingJiData.vipChallengeNum = timesData.vipChallengeNum;
        }

        // Rebuilds labels and slots from the updated counts.
        InitInfo();
    }

    void CreateRoleModal()
    {
        // Clears all five holders, not only the current page's, then hides the three slots;
        // DisposeCreateModal shows just the ones it fills.
        ClearModel3D(0);
        ClearModel3D(1);
        ClearModel3D(2);
        ClearModel3D(3);
        ClearModel3D(4);
        m_Item_1.SetActive(false);
        m_Item_2.SetActive(false);
        m_Item_3.SetActive(false);

        DisposeCreateModal();
    }

    void DisposeCreateModal()
    {
        // In view 0 the arrows follow the page: page 0 disables left, page 2 disables right, page
        // 1 enables both. In view 1 they are left as ClickBangShouBtn set them.
        if (shouldShowPage == 0 && ShowNumolType == 0)
        {
            m_LeftBtn.isEnabled = false;
            m_RightBtn.isEnabled = true;
        }
        else if (shouldShowPage == 1 && ShowNumolType == 0)
        {
            m_LeftBtn.isEnabled = true;
            m_RightBtn.isEnabled = true;
        }
        else if (shouldShowPage == 2 && ShowNumolType == 0)
        {
            m_LeftBtn.isEnabled = true;
            m_RightBtn.isEnabled = false;
        }

        // Without a list only the arrow states above are applied.
        if (JingJiData == null || JingJiData.beChallengerData == null)
        {
            return;
        }
        int count = JingJiData.beChallengerData.Count;
        // Players ranked 1 to 3 lose the BangShou toggle. It is not re-shown here if the rank
        // drops later.
        if (JingJiData.ranking <= 3)
        {
            m_BangShouBtn.gameObject.SetActive(false);
        }

        // Rank 1 is handled in either view, while ranks 2 to 4 only match in view 0. With fewer
        // than 6 entries nothing is shown, and page 2 shows nothing in this branch.
        if (JingJiData.ranking == 1)
        {
            //我是第一名是特殊情况
            if (count >= 6)
            {
                if (shouldShowPage == 1)
                {
                    // From page 1 the carousel may not turn further toward page 2, and the right
                    // arrow is disabled.
                    m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenLeft = false;
                    m_RightBtn.isEnabled = false;
                    //显示自己与前面四名玩家
                    if (count >= 1 && JingJiData.beChallengerData[count - 1].roleId == Global.Data.roleData.RoleID)
                    {
                        _currShowOneRoleID = count - 1;
                        _currShowTwoRoleID = count - 2;
                        _currShowThreeRoleID = count - 3;
                        CreateAtOneState(count < 1 ? null : JingJiData.beChallengerData[count - 1]);
                        CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[count - 2]);
                        CreateAtThreeState(count < 3 ? null : JingJiData.beChallengerData[count - 3]);
                    }
                }
                else if (shouldShowPage == 0)
                {
                    m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenLeft = true;
                    m_RightBtn.isEnabled = true;
                    //显示自己之前的三个玩家挑战
                    _currShowOneRoleID = 2;
                    _currShowTwoRoleID = 1;
                    _currShowThreeRoleID = 0;
                    CreateAtOneState(count < 3 ? null : JingJiData.beChallengerData[2]);
                    CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[1]);
                    CreateAtThreeState(count < 1 ? null : JingJiData.beChallengerData[0]);

                }
            }
        }
        else if (JingJiData.ranking == 2 && ShowNumolType == 0)
        {
            //我是第二名是特殊情况
            if (count >= 6)
            {
                if (shouldShowPage == 1)
                {
                    m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenLeft = false;
                    m_RightBtn.isEnabled = false;
                    //显示自己与前面四名玩家
                    if (count >= 2 && JingJiData.beChallengerData[count - 2].roleId == Global.Data.roleData.RoleID)
                    {
                        _currShowOneRoleID = count - 1;
                        _currShowTwoRoleID = count - 2;
                        _currShowThreeRoleID = count - 3;
                        CreateAtOneState(count < 1 ? null : JingJiData.beChallengerData[count - 1]);
                        CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[count - 2]);
                        CreateAtThreeState(count < 3 ? null : JingJiData.beChallengerData[count - 3]);
                    }
                }
                else if (shouldShowPage == 0)
                {
                    m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenLeft = true;
                    m_RightBtn.isEnabled = true;
                    //显示自己之前的三个玩家挑战
                    _currShowOneRoleID = 2;
                    _currShowTwoRoleID = 1;
                    _currShowThreeRoleID = 0;
                    CreateAtOneState(count < 3 ? null : JingJiData.beChallengerData[2]);
                    CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[1]);
                    CreateAtThreeState(count < 1 ? null : JingJiData.beChallengerData[0]);
                }
            }
        }
        else if (JingJiData.ranking == 3 && ShowNumolType == 0)
        {
            //我是第三名是特殊情况
            if (count >= 7)
            {
                if (shouldShowPage == 1)
                {
                    //显示自己与前面四名玩家
                    if (count >= 3 && JingJiData.beChallengerData[count - 3].roleId == Global.Data.roleData.RoleID)
                    {
                        _currShowOneRoleID = count - 2;
                        _currShowTwoRoleID = count - 3;
                        _currShowThreeRoleID = count - 4;
                        CreateAtOneState(count < 2 ? null : JingJiData.beChallengerData[count - 2]);
                        CreateAtTwoState(count < 3 ? null : JingJiData.beChallengerData[count - 3]);
                        CreateAtThreeState(count < 4 ? null : JingJiData.beChallengerData[count - 4]);
                    }
                }
                else if (shouldShowPage == 0)
                {
                    _currShowOneRoleID = 2;
                    _currShowTwoRoleID = 1;
                    _currShowThreeRoleID = 0;
                    //显示自己之前的三个玩家挑战
                    CreateAtOneState(count < 3 ? null : JingJiData.beChallengerData[2]);
                    CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[1]);
                    CreateAtThreeState(count < 1 ? null : JingJiData.beChallengerData[0]);
                }
                else if (shouldShowPage == 2)
                {
                    _currShowOneRoleID = count - 1;
                    _currShowTwoRoleID = count - 2;
                    _currShowThreeRoleID = count - 3;
                    CreateAtOneState(count < 1 ? null : JingJiData.beChallengerData[count - 1]);
                    CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[count - 2]);
                    CreateAtThreeState(count < 3 ? null : JingJiData.beChallengerData[count - 3]);
                }
            }
        }
        else if(JingJiData.ranking == 4 && ShowNumolType == 0)
        {
            //我是第四名是特殊情况
            if (count >= 8)
            {
                if (shouldShowPage == 1)
                {
                    //显示自己与前面四名玩家
                    if (count >= 4 && JingJiData.beChallengerData[count - 4].roleId == Global.Data.roleData.RoleID)
                    {
                        _currShowOneRoleID = count - 3;
                        _currShowTwoRoleID = count - 4;
                        _currShowThreeRoleID = count - 5;
                        CreateAtOneState(count < 3 ? null : JingJiData.beChallengerData[count - 3]);
                        CreateAtTwoState(count < 4 ? null : JingJiData.beChallengerData[count - 4]);
                        CreateAtThreeState(count < 5 ? null : JingJiData.beChallengerData[count - 5]);
                    }
                }
                else if (shouldShowPage == 0)
                {
                    _currShowOneRoleID = 2;
                    _currShowTwoRoleID = 1;
                    _currShowThreeRoleID = 0;
                    CreateAtOneState(count < 3 ? null : JingJiData.beChallengerData[2]);
                    CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[1]);
                    CreateAtThreeState(count < 1 ? null : JingJiData.beChallengerData[0]);
                }
                else if (shouldShowPage == 2)
                {
                    _currShowOneRoleID = count - 1;
                    _currShowTwoRoleID = count - 2;
                    _currShowThreeRoleID = count - 3;
                    CreateAtOneState(count < 1 ? null : JingJiData.beChallengerData[count - 1]);
                    CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[count - 2]);
                    CreateAtThreeState(count < 3 ? null : JingJiData.beChallengerData[count - 3]);
                }
            }
            
        }
        else
        {
            //不符合我是第一名或者第二名,第三名 ，第四名的三种情况 判断自己是挑战列表中的几号位置
            //判断出自己的位置，挑战列表只存了30位，如果挑战列表没有我
            int selfIndex = -1;
            // A linear search for the player's own role id. selfIndex stays -1 when the player is
            // not in the list.
            for (int i = 0; i < count; i++)
            {
                if (count > i && JingJiData.beChallengerData[i].roleId == Global.Data.roleData.RoleID)
                {
                    selfIndex = i;
                    break;
                }
            }
            //挑战列表有我
            if (selfIndex != -1 && selfIndex>3 )
            {
                if (shouldShowPage == 1)
                {
                    if (count > 5 && JingJiData.beChallengerData[count-5].roleId == Global.Data.roleData.RoleID)
                    {
                        _currShowOneRoleID = selfIndex+1;
                        _currShowTwoRoleID = selfIndex;
                        _currShowThreeRoleID = selfIndex-1;
                        // Each guard turns an index at or past count into null; CreateAt*State
                        // hides a slot that gets null.
                        CreateAtOneState(count < (selfIndex+2) ? null : JingJiData.beChallengerData[selfIndex+1]);
                        CreateAtTwoState(count < (selfIndex + 1) ? null : JingJiData.beChallengerData[selfIndex]);
                        CreateAtThreeState(count < selfIndex ? null : JingJiData.beChallengerData[selfIndex-1]);
                    }
                }
                else if (shouldShowPage == 0)
                {
                    _currShowOneRoleID = 2;
                    _currShowTwoRoleID = 1;
                    _currShowThreeRoleID = 0;
                    CreateAtOneState(count < 3 ? null : JingJiData.beChallengerData[2]);
                    CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[1]);
                    CreateAtThreeState(count < 1 ? null : JingJiData.beChallengerData[0]);
                }
                else if (shouldShowPage == 2)
                {
                    _currShowOneRoleID = count - 1;
                    _currShowTwoRoleID = count - 2;
                    _currShowThreeRoleID = count - 3;
                    CreateAtOneState(count < 1 ? null : JingJiData.beChallengerData[count - 1]);
                    CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[count - 2]);
                    CreateAtThreeState(count < 3 ? null : JingJiData.beChallengerData[count - 3]);
                }
            }
            else if (selfIndex >= 0 && selfIndex <= 3)
            {
                // At index 0 there is nothing before the player, so page 1 shows just index 1 and
                // the player, blocks turning toward page 0 and disables the left arrow. Page 0
                // shows nothing.
                if (selfIndex == 0)
                {
                    if (shouldShowPage == 1)
                    {
                        m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenRight = false;
                        m_LeftBtn.isEnabled = false;
                        _currShowOneRoleID = selfIndex+1;
                        _currShowTwoRoleID = selfIndex;
                        CreateAtOneState(count < (selfIndex+2) ? null : JingJiData.beChallengerData[selfIndex+1]);
                        CreateAtTwoState(count < (selfIndex+1) ? null : JingJiData.beChallengerData[selfIndex]);
                    }
                    else if (shouldShowPage == 2)
                    {
                        _currShowOneRoleID = count - 1;
                        _currShowTwoRoleID = count - 2;
                        _currShowThreeRoleID = count - 3;
                        CreateAtOneState(count < 1 ? null : JingJiData.beChallengerData[count - 1]);
                        CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[count - 2]);
                        CreateAtThreeState(count < 3 ? null : JingJiData.beChallengerData[count - 3]);
                    }
                }
                else if (selfIndex == 1)
                {
                    // At index 1, page 1 shows indices 2, 1 and 0 with the same turning block;
                    // page 0 shows nothing.
                    if (shouldShowPage == 1)
                    {
                        m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenRight = false;
                        m_LeftBtn.isEnabled = false;
                        _currShowOneRoleID = selfIndex+1;
                        _currShowTwoRoleID = selfIndex;
                        _currShowThreeRoleID = selfIndex - 1;
                        CreateAtOneState(count < (selfIndex+2) ? null : JingJiData.beChallengerData[selfIndex+1]);
                        CreateAtTwoState(count < (selfIndex+1) ? null : JingJiData.beChallengerData[selfIndex]);
                        CreateAtThreeState(count < selfIndex ? null : JingJiData.beChallengerData[selfIndex-1]);
                    }
                    else if (shouldShowPage == 2)
                    {
                        _currShowOneRoleID = count - 1;
                        _currShowTwoRoleID = count - 2;
                        _currShowThreeRoleID = count - 3;
                        CreateAtOneState(count < 1 ? null : JingJiData.beChallengerData[count - 1]);
                        CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[count - 2]);
                        CreateAtThreeState(count < 3 ? null : JingJiData.beChallengerData[count - 3]);
                    }
                }
                else if (selfIndex == 2)
                {
                    if (shouldShowPage == 1)
                    {
                        _currShowOneRoleID = selfIndex+1;
                        _currShowTwoRoleID = selfIndex;
                        _currShowThreeRoleID = selfIndex - 1;
                        CreateAtOneState(count < (selfIndex + 2) ? null : JingJiData.beChallengerData[selfIndex + 1]);
                        CreateAtTwoState(count < (selfIndex + 1) ? null : JingJiData.beChallengerData[selfIndex]);
                        CreateAtThreeState(count < selfIndex ? null : JingJiData.beChallengerData[selfIndex - 1]);
                    }
                    else if (shouldShowPage == 0)
                    {
                        // At index 2, page 0 has only one entry before the current page's three,
                        // so just slot one is filled, with index 0.
                        _currShowOneRoleID = 0;
                        CreateAtOneState(count < 1 ? null : JingJiData.beChallengerData[0]);
                    }
                    else if (shouldShowPage == 2)
                    {
                        _currShowOneRoleID = JingJiData.beChallengerData.Count - 1;
                        _currShowTwoRoleID = JingJiData.beChallengerData.Count - 2;
                        _currShowThreeRoleID = JingJiData.beChallengerData.Count - 3;
                        CreateAtOneState(count < 1 ? null : JingJiData.beChallengerData[count - 1]);
                        CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[count - 2]);
                        CreateAtThreeState(count < 3 ? null : JingJiData.beChallengerData[count - 3]);
                    }
                }
                else if (selfIndex == 3)
                {
                    if (shouldShowPage == 1)
                    {
                        _currShowOneRoleID = selfIndex + 1;
                        _currShowTwoRoleID = selfIndex;
                        _currShowThreeRoleID = selfIndex - 1;
                        CreateAtOneState(count < (selfIndex + 2) ? null : JingJiData.beChallengerData[selfIndex + 1]);
                        CreateAtTwoState(count < (selfIndex + 1) ? null : JingJiData.beChallengerData[selfIndex]);
                        CreateAtThreeState(count < selfIndex ? null : JingJiData.beChallengerData[selfIndex - 1]);
                    }
                    else if (shouldShowPage == 0)
                    {
                        // At index 3, page 0 shows the two entries not on page 1, index 1 in slot
                        // one and index 0 in slot two.
                        _currShowOneRoleID = 1;
                        _currShowTwoRoleID = 0;
                        CreateAtOneState(count < 2 ? null : JingJiData.beChallengerData[1]);
                        CreateAtTwoState(count < 1 ? null : JingJiData.beChallengerData[0]);
                    }
                    else if (shouldShowPage == 2)
                    {
                        _currShowOneRoleID = count - 1;
                        _currShowTwoRoleID = count - 2;
                        _currShowThreeRoleID = count - 3;
                        CreateAtOneState(count < 1 ? null : JingJiData.beChallengerData[count - 1]);
                        CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[count - 2]);
                        CreateAtThreeState(count < 3 ? null : JingJiData.beChallengerData[count - 3]);
                    }
                }
            }
            //击败不足4名
            else if (JingJiData.beChallengerData.Count == 3 && ShowNumolType == 1)
            {
                _currShowOneRoleID = 2;
                _currShowTwoRoleID = 1;
                _currShowThreeRoleID = 0;
                CreateAtOneState(count < 3 ? null : JingJiData.beChallengerData[2]);
                CreateAtTwoState(count < 2 ? null : JingJiData.beChallengerData[1]);
                CreateAtThreeState(count < 1 ? null : JingJiData.beChallengerData[0]);
            }
        }
        
    }

    /// <summary>
    /// A null entry hides slot one. Otherwise the slot is styled by whether the entry is the
    /// player, its texts are filled, a holder is picked by page and the rival's equipment is
    /// requested, which later leads to a model. The RoleInfo/Rank children are looked up without a
    /// null check, so the prefab must have them.
    /// </summary>
    private void CreateAtOneState(PlayerJingJiMiniData data)
    {
        if (data != null)
        {
            if (data.roleId != Global.Data.roleData.RoleID)
            {
                m_Item_1.SetActive(true);
                if (m_Item_1.transform.FindChild("RoleInfo")!=null)
                {
                    m_Item_1.transform.FindChild("RoleInfo").gameObject.SetActive(true);
                }
                if (m_Item_1.transform.FindChild("IsMeState") != null)
                {
                    m_Item_1.transform.FindChild("IsMeState").gameObject.SetActive(false);
                }
                m_Item_1_Name.color =  TMUITool.HexToColorEx(0xffffff);


                m_Item_1_Btn.gameObject.SetActive(true);
                m_Item_1.transform.FindChild("RoleInfo/Rank/YiQianMingYiHou").gameObject.SetActive(false);
                m_Item_1_rankNum.gameObject.SetActive(true);
                // The challenge button is hidden for targets ranked 1 to 3 when the player's own
                // rank is above 30.
                if (data.ranking <= 3 && JingJiData.ranking > 30)
                {
                    m_Item_1_Btn.gameObject.SetActive(false);
                }
            }
            else
            {
                m_Item_1.SetActive(true);
                if (m_Item_1.transform.FindChild("IsMeState") != null)
                {
                    m_Item_1.transform.FindChild("IsMeState").gameObject.SetActive(true);
                }

                // The player's own rank over 1000 swaps the number for the YiQianMingYiHou child.
                if (data.ranking > 1000)
                {
                    m_Item_1.transform.FindChild("RoleInfo/Rank/YiQianMingYiHou").gameObject.SetActive(true);
                    m_Item_1_rankNum.gameObject.SetActive(false);
                }
                else
                {
                    m_Item_1.transform.FindChild("RoleInfo/Rank/YiQianMingYiHou").gameObject.SetActive(false);
                    m_Item_1_rankNum.gameObject.SetActive(true);
                }

                m_Item_1_Name.color = TMUITool.HexToColorEx(0x7ae47a);
                m_Item_1_Btn.gameObject.SetActive(false);
            }

            m_Item_1_Name.text = data.roleName;
            m_Item_1_ZhanDouLi.text = data.combatForce.ToString();
            m_Item_1_rankNum.text = data.ranking.ToString();

            // The five-times button shows only for targets with a larger ranking number than the
            // player's. Example: own 40, target 42 shows it; target 38 hides it.
            if (data.ranking > JingJiData.ranking)
            {
                m_Item_1_BtnFive.gameObject.SetActive(true);
            }
            else
            {
                m_Item_1_BtnFive.gameObject.SetActive(false);
            }

            // Ranks 1 to 3 get the RankBgSprite and a 24-point number; the rest get 18.
            if (data.ranking <= 3)
            {
                m_Item_1.transform.FindChild("RoleInfo/Rank/RankBgSprite").gameObject.SetActive(true);
                m_Item_1_rankNum.fontSize = 24;
            }
            else
            {
                m_Item_1.transform.FindChild("RoleInfo/Rank/RankBgSprite").gameObject.SetActive(false);
                m_Item_1_rankNum.fontSize = 18;
            }
            // Holder choice for slot one: page 1 uses Item_1 (index 0), page 0 uses Item_4 (index
            // 3) and page 2 uses Item_3 (index 2).
            if (shouldShowPage == 1)
            {
                Item_1_RoleId = data.roleId;
            }
            else if (shouldShowPage == 0)
            {
                Item_4_RoleId = data.roleId;
            }
            else if (shouldShowPage == 2)
            {
                Item_3_RoleId = data.roleId;
            }
            // Counted before the request, so turning stays locked and the BangShou toggle is
            // refused until JiaZaiSuccess brings the count back to 0.
            _loadRoleNum++;
            GameInstance.Game.SpriteGetUsingGoodsDataList(data.roleId, AskRoleSelect.Arena);  //传入对方装备
        }
        else
        {
            m_Item_1.SetActive(false);
        }
    }

    /// <summary>
    /// Same rules as CreateAtOneState, applied to slot two's widgets.
    /// </summary>
    private void CreateAtTwoState(PlayerJingJiMiniData data)
    {
        if (data != null)
        {
            if (data.roleId != Global.Data.roleData.RoleID)
            {
                m_Item_2.SetActive(true);
                if (m_Item_2.transform.FindChild("RoleInfo") != null)
                {
                    m_Item_2.transform.FindChild("RoleInfo").gameObject.SetActive(true);
                }
                if (m_Item_2.transform.FindChild("IsMeState") != null)
                {
                    m_Item_2.transform.FindChild("IsMeState").gameObject.SetActive(false);
                }
                m_Item_2_Name.color = TMUITool.HexToColorEx(0xffffff);

                m_Item_2_Btn.gameObject.SetActive(true);
                m_Item_2.transform.FindChild("RoleInfo/Rank/YiQianMingYiHou").gameObject.SetActive(false);
                m_Item_2_rankNum.gameObject.SetActive(true);
                if (data.ranking <= 3 && JingJiData.ranking > 30)
                {
                    m_Item_2_Btn.gameObject.SetActive(false);
                }
            }
            else
            {
                m_Item_2.SetActive(true);
                if (m_Item_2.transform.FindChild("IsMeState") != null)
                {
                    m_Item_2.transform.FindChild("IsMeState").gameObject.SetActive(true);
                }
                if (data.ranking > 1000)
                {
                    m_Item_2.transform.FindChild("RoleInfo/Rank/YiQianMingYiHou").gameObject.SetActive(true);
                    m_Item_2_rankNum.gameObject.SetActive(false);
                }
                else
                {
                    m_Item_2.transform.FindChild("RoleInfo/Rank/YiQianMingYiHou").gameObject.SetActive(false);
                    m_Item_2_rankNum.gameObject.SetActive(true);
                }

                m_Item_2_Btn.gameObject.SetActive(false);
                m_Item_2_Name.color = TMUITool.HexToColorEx(0x7ae47a);
            }

            m_Item_2_Name.text = data.roleName;
            m_Item_2_ZhanDouLi.text = data.combatForce.ToString();
            m_Item_2_rankNum.text = data.ranking.ToString();
            if (data.ranking > JingJiData.ranking)
            {
                m_Item_2_BtnFive.gameObject.SetActive(true);
            }
            else
            {
                m_Item_2_BtnFive.gameObject.SetActive(false);
            }

            if (data.ranking <= 3)
            {
                m_Item_2.transform.FindChild("RoleInfo/Rank/RankBgSprite").gameObject.SetActive(true);
                m_Item_2_rankNum.fontSize = 24;
            }
            else
            {
                m_Item_2.transform.FindChild("RoleInfo/Rank/RankBgSprite").gameObject.SetActive(false);
                m_Item_2_rankNum.fontSize = 18;
            }

            // Holder choice for slot two: page 1 uses Item_2 (index 1), page 0 uses Item_5 (index
            // 4) and page 2 uses Item_4 (index 3).
            if (shouldShowPage == 1)
            {
                Item_2_RoleId = data.roleId;
            }
            else if (shouldShowPage == 0)
            {
                Item_5_RoleId = data.roleId;
            }
            else if (shouldShowPage == 2)
            {
                Item_4_RoleId = data.roleId;
            }   

            _loadRoleNum++;
            GameInstance.Game.SpriteGetUsingGoodsDataList(data.roleId, AskRoleSelect.Arena);
        }
        else
        {
            m_Item_2.SetActive(false);
        }
    }

    /// <summary>
    /// Same rules as CreateAtOneState, applied to slot three's widgets.
    /// </summary>
    private void CreateAtThreeState(PlayerJingJiMiniData data)
    {
        if (data != null)
        {
            if (data.roleId != Global.Data.roleData.RoleID)
            {
                m_Item_3.SetActive(true);
                if (m_Item_3.transform.FindChild("RoleInfo") != null)
                {
                    m_Item_3.transform.FindChild("RoleInfo").gameObject.SetActive(true);
                }
                if (m_Item_3.transform.FindChild("IsMeState") != null)
                {
                    m_Item_3.transform.FindChild("IsMeState").gameObject.SetActive(false);
                }
                m_Item_3_Name.color = TMUITool.HexToColorEx(0xffffff);

                m_Item_3_Btn.gameObject.SetActive(true);
                m_Item_3.transform.FindChild("RoleInfo/Rank/YiQianMingYiHou").gameObject.SetActive(false);
                m_Item_3_rankNum.gameObject.SetActive(true);
                if (data.ranking <= 3 && JingJiData.ranking > 30)
                {
                    m_Item_3_Btn.gameObject.SetActive(false);
                }
            }
            else
            {
                m_Item_3.SetActive(true);
                if (m_Item_3.transform.FindChild("IsMeState") != null)
                {
                    m_Item_3.transform.FindChild("IsMeState").gameObject.SetActive(true);
                }
                if (data.ranking > 1000)
                {
                    m_Item_3.transform.FindChild("RoleInfo/Rank/YiQianMingYiHou").gameObject.SetActive(true);
                    m_Item_3_rankNum.gameObject.SetActive(false);
                }
                else
                {
                    m_Item_3.transform.FindChild("RoleInfo/Rank/YiQianMingYiHou").gameObject.SetActive(false);
                    m_Item_3_rankNum.gameObject.SetActive(true);
                }
                m_Item_3_Name.color = TMUITool.HexToColorEx(0x7ae47a);
                m_Item_3_Btn.gameObject.SetActive(false);
            }
            m_Item_3_Name.text = data.roleName;
            m_Item_3_ZhanDouLi.text = data.combatForce.ToString();
            m_Item_3_rankNum.text = data.ranking.ToString();

            if (data.ranking > JingJiData.ranking)
            {
                m_Item_3_BtnFive.gameObject.SetActive(true);
            }
            else
            {
                m_Item_3_BtnFive.gameObject.SetActive(false);
            }

            if (data.ranking <= 3)
            {
                m_Item_3.transform.FindChild("RoleInfo/Rank/RankBgSprite").gameObject.SetActive(true);
                m_Item_3_rankNum.fontSize = 24;
            }
            else
            {
                m_Item_3.transform.FindChild("RoleInfo/Rank/RankBgSprite").gameObject.SetActive(false);
                m_Item_3_rankNum.fontSize = 18;
            }
            // Holder choice for slot three: page 1 uses Item_3 (index 2), page 0 uses Item_1
            // (index 0) and page 2 uses Item_5 (index 4).
            if (shouldShowPage == 1)
            {
                Item_3_RoleId = data.roleId;
            }
            else if (shouldShowPage == 0)
            {
                Item_1_RoleId = data.roleId;
            }
            else if (shouldShowPage == 2)
            {
                Item_5_RoleId = data.roleId;
            }
            _loadRoleNum++;
            GameInstance.Game.SpriteGetUsingGoodsDataList(data.roleId, AskRoleSelect.Arena);
        }
        else
        {
            m_Item_3.SetActive(false);
        }
    }

    /// <summary>
    /// Registered with InitTweenState as the start callback; it empties the view before the holders
    /// rotate.
    /// </summary>
    void OnTweenBeginBack()
    {
        m_Item_1.SetActive(false);
        m_Item_2.SetActive(false);
        m_Item_3.SetActive(false);
        ClearModel3D(0);
        ClearModel3D(1);
        ClearModel3D(2);
        ClearModel3D(3);
        ClearModel3D(4);
    }

    /// <summary>
    /// Registered as the end callback. Direction 1 moves the page down (2 to 1, 1 to 0), direction
    /// 0 moves it up (0 to 1, 1 to 2), then the slots are rebuilt. Example: page 1 with direction 1
    /// goes to page 0 and disables the left arrow, which matches the page 0 rule in
    /// DisposeCreateModal.
    /// </summary>
    void OnTweenEndBack(int fangxiang)
    {
        if (fangxiang == 1)//单页面向左循环
        {
            m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenLeft = true;
            m_RightBtn.isEnabled = true;
            //向左转后：
            if (shouldShowPage == 1)
            {
                shouldShowPage = 0;
                m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenRight = false;
                m_LeftBtn.isEnabled = false;
            }
            else if (shouldShowPage == 2)//右转前为最后一页->完成右转后变为中间页
            {
                shouldShowPage = 1;
            }     
        
            
        }
        else if (fangxiang == 0)//单页面向右循环
        {
            m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenRight = true;
            m_LeftBtn.isEnabled = true;
            //向右转后：
            if (shouldShowPage == 0)//如果左转前是第一页->完成左转后变为中间页
            {
                shouldShowPage = 1;
            }
            else if (shouldShowPage == 1)//左转前是中间页->完成左转后变为最后一页
            {
                shouldShowPage = 2;
                m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenLeft = false;
                m_RightBtn.isEnabled = false;
            }
        }
        DisposeCreateModal();
    }

    /// <summary>
    /// Maps UI slot 0, 1 or 2 to its list index, then applies the guards and picks a request. times
    /// is 5 only from the five-times buttons.
    /// </summary>
    private void OnSubmit(int index, int times = 1)
    {
        int indexOnArr = -1;
        //I. 挑战按钮UI上数据       
        if (index == 0 && _currShowOneRoleID != -1)
        {
            indexOnArr = _currShowOneRoleID;
        }
        else if (index == 1 && _currShowTwoRoleID != -1)
        {
            indexOnArr = _currShowTwoRoleID;
        }
        else if (index == 2 && _currShowThreeRoleID != -1)
        {
            indexOnArr = _currShowThreeRoleID;
        }

        //II. 挑战
        if (JingJiData == null || JingJiData.beChallengerData == null || JingJiData.beChallengerData.Count < (indexOnArr + 1))
        {
            // Stops without data, or when the index lies past the list's end.
            return;
        }
        // Forbidden function 11 stops the challenge without a hint.
        if (Global.IsForbidFun(11, false))
        {
            return;
        }
        // Challenges start only from a Normal scene class; elsewhere a hint is shown.
        if (Global.GetMapSceneUIClass(-1) != SceneUIClasses.Normal)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANDITUWUFA6154"), 0, MainHintLogic.HintIconType.Goods);  //当前地图无法发起挑战
            return;
        }
        // Refused while the one-second throttle set by the last non-isSaoDang send is running.
        if (LimitQuicklyClick)
        {
            Super.HintMainText(Localization.Get("STR_CAOZUOTAIKUAI435"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        // The local copy is passed to the requests, while the field is read later by the Btn_OK
        // handler; both start false on every call.
        bool isSaoDang = false;
        this.isSaoDang = false;
        // The isSaoDang path needs the Sweep parameter above 0 and times == 5. If neither free nor
        // paid chances remain, it falls through to the normal path, which shows the out-of-chances
        // hint.
        if ((Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.Sweep]) > 0 && times == 5)
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep) || Global.IsForbidFun(370, false))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            isSaoDang = true;
            this.isSaoDang = true;
            // Free chances left: the request goes out directly with enterType 0.
            if ((JingJiData.freeChallengeNum - JingJiData.useFreeChallengeNum) > 0)
            {
                SpriteRequestJingJiChallengeCmd(JingJiData.ranking, JingJiData.beChallengerData[indexOnArr].roleId,
                    JingJiData.beChallengerData[indexOnArr].ranking, 0, isSaoDang);
                return;
            }
            else if ((JingJiData.vipChallengeNum - JingJiData.useChallengeNum) > 0)
            {
                // Price per paid challenge, read from the system parameter VIPGouMaiJingJi.
                int cost = Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("VIPGouMaiJingJi"));
                // Total cost is min(remaining, 5) times the price. Example: 8 left at 20 gives
                // 100; 3 left gives 60.
                int shouldCost = JingJiData.vipChallengeNum - JingJiData.useChallengeNum;
                if (times == 5)
                {
                    if (shouldCost > 5)
                    {
                        shouldCost = 5*
                                     cost;
                    }
                    else
                    {
                        shouldCost = shouldCost* cost;
                    }
                }
                // With the tip flag off the panel is shown; with it on, a shortfall opens the
                // guide window and stops.
                if (Super.isJingJiChangLoginTip == false)
                {
                    m_SellTipsPanel.SetActive(true);
                }
                else
                {
                    if (shouldCost > Global.Data.roleData.UserMoney)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                        return;
                    }
                }

                // Btn_OK parses this label again for its money check, so the shown cost is the one
                // enforced.
                m_Lbl_BuyCountCost.text = shouldCost + string.Empty;
                // With the flag off, the target is remembered for Btn_OK; otherwise the paid
                // request is sent right away.
                if (Super.isJingJiChangLoginTip == false)
                {
                    VipTiaoZhanRoleId = JingJiData.beChallengerData[indexOnArr].roleId;
                    VipTiaoZhanRank = JingJiData.beChallengerData[indexOnArr].ranking;
                    m_SellTipsPanel.SetActive(true);
                }
                else
                {
                    SpriteRequestJingJiChallengeCmd(JingJiData.ranking, JingJiData.beChallengerData[indexOnArr].roleId,
                        JingJiData.beChallengerData[indexOnArr].ranking, 1, isSaoDang);
                }
                return;
            }
        }

        //判断挑战次数
        if ((JingJiData.freeChallengeNum - JingJiData.useFreeChallengeNum) > 0)
        {
            // Free challenge. The opponent is also passed to JingJiChangInfoLogic as a minimal
            // RoleData whose life is 1 of 1.
            SpriteRequestJingJiChallengeCmd(JingJiData.ranking, JingJiData.beChallengerData[indexOnArr].roleId,
                JingJiData.beChallengerData[indexOnArr].ranking, 0, isSaoDang);
            RoleData roledata= new RoleData();
            roledata.RoleID = JingJiData.beChallengerData[indexOnArr].roleId;
            roledata.RoleName = JingJiData.beChallengerData[indexOnArr].roleName;
            roledata.RoleSex = JingJiData.beChallengerData[indexOnArr].sex;
            roledata.Occupation = JingJiData.beChallengerData[indexOnArr].occupationId;
            roledata.NewLifeV = 1;
            roledata.NewMaxLifeV = 1;
            JingJiChangInfoLogic.SetEnemyBaseInfo(roledata);

        }
        else if ((JingJiData.vipChallengeNum - JingJiData.useChallengeNum) > 0)
        {
            // A paid challenge needs a slot index. The panel shows the price string as read,
            // without parsing it.
            if (indexOnArr != -1)
            {
                if (Super.isJingJiChangLoginTip == false)
                {
                    string cost = ConfigSystemParam.GetSystemParamByName("VIPGouMaiJingJi");

                    m_Lbl_BuyCountCost.text = cost + string.Empty;
                    VipTiaoZhanRoleId = JingJiData.beChallengerData[indexOnArr].roleId;
                    VipTiaoZhanRank = JingJiData.beChallengerData[indexOnArr].ranking;
                    m_SellTipsPanel.SetActive(true);
                }
                else
                {
                    SpriteRequestJingJiChallengeCmd(JingJiData.ranking, JingJiData.beChallengerData[indexOnArr].roleId,
                        JingJiData.beChallengerData[indexOnArr].ranking, 1, isSaoDang);
                }
            }
        }
        else
        {
            // The hint depends on whether the player has any paid chances at all.
            if (JingJiData.vipChallengeNum > 0)
            {
                Super.HintMainText(Localization.Get("STR_GUIZUCISHUBUZU6155"), 0, MainHintLogic.HintIconType.Goods);
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_MIANFEICISHUBUZU6156"), 0, MainHintLogic.HintIconType.Goods);
            }
        }
    }

    /// <summary>
    /// Waits 0.65 s and then clears the holders and requests fresh data, as TweenOver does.
    /// </summary>
    IEnumerator TweenTic()
    {
        yield return new WaitForSeconds(0.65f);
        TweenOver();
    }
    /// <summary>
    /// 拉拽动画结束回调
    /// </summary>
    public void TweenOver()
    {
        ClearModel3D(0);
        ClearModel3D(1);
        ClearModel3D(2);
        ClearModel3D(3);
        ClearModel3D(4);
        GameInstance.Game.SpriteJingJiDetailCmd(0);
    }

    /// <summary>
    /// Only the first report entry is used; an empty or null list changes nothing.
    /// </summary>
    public void refreshFlag(List<JingJiChallengeInfoData> list)
    {
        if (list == null || list.Count == 0)
        {
            return;
        }

        switch ((JingJiChallengeInfoData.Type)list[0].zhanbaoType)
        {
            case JingJiChallengeInfoData.Type.Win:  //胜利

                // A win with a changed value shows the up arrow; an unchanged value shows none.
                if ((list[0].value) == (list[0].oldvalue))
                {
                    //胜利  排名不变
                    upDown = -1;
                }
                else  //有变化
                {
                    //胜利   排名上升
                    upDown = 0;
                }
                break;

            case JingJiChallengeInfoData.Type.Fail:  //失败
                upDown = -1;
                break;

            // A BeChallenge entry keeps the previous upDown, so the arrows below repeat the last
            // state.
            case JingJiChallengeInfoData.Type.BeChallenge:  //被挑战
                //被挑战者胜利  
                break;

            case JingJiChallengeInfoData.Type.BeChallengeSucceed:  //被挑战胜利
                // A successful defence with a changed value shows the down arrow; an unchanged
                // value shows none.
                if ((list[0].value) == (list[0].oldvalue))
                {
                    //被挑战    排名不变
                    upDown = -1;
                }
                else  //有变化
                {
                    //被挑战   排名下降
                    upDown = 1;
                }
                break;

            case JingJiChallengeInfoData.Type.SelfReport:  //查看自己战报  看排名数值
                upDown = 0;
                break;
        }
        // Child 1 shows for upDown 0 and child 2 for upDown 1; -1 hides both.
        m_myRank.transform.GetChild(1).gameObject.SetActive(upDown == 0);
        m_myRank.transform.GetChild(2).gameObject.SetActive(upDown == 1);
    }

    /// <summary>
    /// 清除模型
    /// </summary>
    void ClearModel3D(int index)
    {
        // Walks backwards over all children of the holder. Unity's Object.Destroy takes effect at
        // the end of the frame, so childCount still counts them until then.
        for (int i = Items_Model3D[index].transform.childCount - 1; i >= 0 ; i--)
        {
            UnityEngine.Object.Destroy(Items_Model3D[index].transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 界面信息
    /// </summary>
    public void SpriteJingJiDetailCmd(int type)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }

        if (GameUIFrameLogic.GetInstance().Net==null)
        {
            return;
        }
        var cmdData = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(),

                              type);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL, cmdData);
    }

    /// <summary>
    /// 战报信息
    /// </summary>
    public void SpriteGetChallengeInfoListCmd(int pageIndex)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }

        if (GameUIFrameLogic.GetInstance().Net==null)
        {
            return;
        }



        var cmdData = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), pageIndex);

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_CHALLENGEINFO, cmdData);
    }

    /// <summary>
    /// 发起挑战，真正开始
    /// </summary>
    public void SpriteRequestJingJiChallengeCmd(int myRank, int beChallengerId, int beChallengerRanking, int enterType, bool isYueKa = false)
    {

       /* 请求格式： 角色Id:挑战的角色id:挑战的角色排名:enterType
        enterType： enterType是区分是免费挑战还是收费挑战，0免费1收费*/

        if (!Global.Data.PlayGame)
        {
            return;
        }

        // Nothing is sent while OnPreChangeMap reports a pending map change.
        if (PlayZone.OnPreChangeMap())
        {
            return;
        }

        if (GameUIFrameLogic.GetInstance().Net==null)
        {
            return;
        }

        if (isYueKa)
        {
            GameInstance.Game.JinJiChangSaoDang(myRank, GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID, beChallengerId, beChallengerRanking, enterType);
        }
        else
        {
            LimitQuicklyClick= true;
            string strCmdData = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), beChallengerId, beChallengerRanking, enterType);
            // LeaveTeamEnter gets the send as its callback. When it returns false the message is
            // sent here instead, so one of the two paths sends it.
            bool leaveTeam = Global.LeaveTeamEnter(-1, () =>
                                                           {
                                                               GameUIFrameLogic.GetInstance().SendMessage(
                                                                   TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE,
                                                                   strCmdData);
                                                           });
            if (leaveTeam == false)
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE, strCmdData);
            }
        }
    }


    #region ReceiveNetMessage
    /// <summary>
    /// 接受新模型
    /// </summary>
    /// <param name="_data"></param>
    public void ReceiveJingJiDetailData(JingJiDetailData _data)
    {
        if (_data.state != 1)
        {
            Super.HintMainText(Localization.Get("STR_FUWUQISHUJUYI375"), 0, MainHintLogic.HintIconType.Goods);//服务器数据异常
            Close();
            return;
        }
        // Turning is allowed in view 0 and disabled in view 1.
        if (ShowNumolType == 0)
        {
            m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTween = true;
        }
        else
        {
            m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTween = false;
        }
        // Lets the BangShou toggle work again now that its reply has arrived.
        _clickBangShouState = true;
        JingJiData = _data;

        // The win effect starts only while ShowWinEffect's flag is set and the new ranking is not
        // 1. Its callback later shows the slot panel again.
        if (_showWinEffect && RankingChange > 0 && ChangeHint && _data.ranking != 1)
        {
            m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTween = false;
            m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>().ShowWinEffect(new TweenRotationBeginCallBack(ShowWinEffectCallBack));
        }

        // At ranking 1 the effect does not start, so the slot panel that ShowWinEffect may have
        // hidden is shown here.
        if (JingJiData != null && JingJiData.ranking == 1)
        {
            m_DisplayItems.SetActive(true);
        }

        InitInfo();
        
    }

    /// <summary>
    /// Loads one rival's model once its equipment data arrives. The role must be in the current
    /// list and waiting on a holder.
    /// </summary>
    public void ShowItemModels(RoleData4Selector info)
    {

        if (JingJiData == null || JingJiData.beChallengerData == null)
        {
            return;
        }

        if (JingJiData.beChallengerData != null)
        {
            for (int i = 0; i < JingJiData.beChallengerData.Count; i++)
            {
                if (JingJiData.beChallengerData[i].roleId == info.RoleID)
                {
                    Modal3DShow m_current3DShow = null;
                    // Holders are checked in order 1 to 5. If the same role waits on two holders,
                    // the first one gets this load and its id is reset, so a later reply can fill
                    // the other.
                    if (Item_1_RoleId == info.RoleID)
                    {
                        Item_1_RoleId = -1;
                        m_current3DShow = Items_Model3D[0];
                        ClearModel3D(0);
                    }
                    else if (Item_2_RoleId == info.RoleID)
                    {
                        Item_2_RoleId = -1;
                        m_current3DShow = Items_Model3D[1];
                        ClearModel3D(1);
                    }
                    else if(Item_3_RoleId == info.RoleID)
                    {
                        Item_3_RoleId = -1;
                        m_current3DShow = Items_Model3D[2];
                        ClearModel3D(2);
                    }
                    else if (Item_4_RoleId == info.RoleID)
                    {
                        Item_4_RoleId = -1;
                        m_current3DShow = Items_Model3D[3];
                        ClearModel3D(3);
                    }
                    else if (Item_5_RoleId == info.RoleID)
                    {
                        Item_5_RoleId = -1;
                        m_current3DShow = Items_Model3D[4];
                        ClearModel3D(4);
                    }
                    int _surpId = Global.GetLuolanFashionWingID(info.FashionWingsID);

                    // Turning stays locked from here until JiaZaiSuccess brings _loadRoleNum back
                    // to 0.
                    m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>()._CanTweenOnLoadFinish = false;

                    UIHelper.LoadRoleRes(m_current3DShow, info.Occupation, info.RoleSex, info.RoleName, info.GoodsDataList, null, info.MyWingData, info.RoleID, info.MyShieldData, info.RoleEquipDataDic, 1.7f, _surpId, null,
                        info.HunQiSuit, JiaZaiSuccess,info.surfaceList);
                    
                    // Only the first list entry with this role id is used.
                    return;
                }
            }
        }
    }

    void JiaZaiSuccess(RoleLoaderData data, GameObject obj)
    {
        // A null object changes nothing, including _loadRoleNum.
        if (obj != null)
        {
            _loadRoleNum--;
            // Moves the model to the UIRole layer, then resets its scale and rotation before
            // turning it toward the camera.
            U3DUtils.ReplaceLayerInChildren(obj, LayerMask.NameToLayer("UIRole"));
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.LookAt(UISceneManager.Instance.JingJiChangCamera.transform);
            // As in SetRoleRotation, only the Y angle is kept so the model stands upright.
            obj.transform.localRotation = Quaternion.Euler(0, obj.transform.localRotation.eulerAngles.y, 0);

            // During the win effect the player's own model, if it already has PlayRoleActions,
            // gets its special skill attack name and stand name from the weapon state.
            if (obj.GetComponent<PlayRoleActions>() != null && _showWinEffect && data.RoleId == Global.Data.roleData.RoleID)
            {
                PlayRoleActions roleActions = NGUITools.AddMissingComponent<PlayRoleActions>(obj);
                roleActions.Occupation = data.occupation;
                roleActions.roleSex = data.roleSex;
                roleActions.DontPlayAttack = false;
                WeaponLoadData weaponData = new WeaponLoadData();
                weaponData.occupation = data.occupation;
                weaponData.roleSex = data.roleSex;
                weaponData.roleEquipData = data.RoleEquipDir;
                weaponData.scale = data.scale;
                weaponData.InitWeaponDataAndHangPoints(data.goodsDataList);
                roleActions.AttackName = PlayRoleActions.GetSpecialSkillActionName(weaponData.CalcWeaponState(), out roleActions.StandName);
            }
            else
            {
                PlayRoleActions roleActions = NGUITools.AddMissingComponent<PlayRoleActions>(obj);

                WeaponLoadData weaponData = new WeaponLoadData();
                weaponData.occupation = data.occupation;
                weaponData.roleSex = data.roleSex;
                weaponData.roleEquipData = data.RoleEquipDir;
                weaponData.scale = data.scale;
                weaponData.InitWeaponDataAndHangPoints(data.goodsDataList);
                // Every other model plays the weapon state's name followed by XuanJueStand.
                roleActions.AttackName = weaponData.CalcWeaponState() + "XuanJueStand";

            }
            // When the last pending model finishes, turning is unlocked again.
            if (_loadRoleNum == 0 && m_TaiZiCtrl != null)
            {
                JingJiChangUICtrl m_JingJiChangUICtrl = m_TaiZiCtrl.GetComponent<JingJiChangUICtrl>();
                if (m_JingJiChangUICtrl != null)
                {//所有模型都加载完成
                    m_JingJiChangUICtrl._CanTweenOnLoadFinish = true;
                }
            }
       
            //自己模型底部加机器人
            if (data.RoleId == Global.Data.roleData.RoleID)
            {
                // The player's own model gets an extra effect prefab under the same holder, so
                // ClearModel3D removes it along with the model.
                GameObject tempPrefab = UnityEngine.Object.Instantiate(Resources.Load("UITeXiao/Prefabs_new/JingJiChang/JingJiChang_ZiJi")) as GameObject;
                if (tempPrefab != null)
                {
                    U3DUtils.ReplaceLayerInChildren(tempPrefab, LayerMask.NameToLayer("UIScene"));
                    tempPrefab.transform.parent = obj.transform.parent;
                    // Fixed local offset and 0.8 scale relative to the holder.
                    tempPrefab.transform.localPosition = new Vector3(-0.034f, 0.039f, 0.127f);
                    tempPrefab.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    tempPrefab.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
            }
        }
    }
    /// <summary>
    /// 播放动作动画(已废弃)
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="upperName"></param>
    /// <param name="lowerName"></param>
    [System.Obsolete]
    public void PlayRoleAnimation(GameObject obj, string upperName, string lowerName)
    {
        // Gives animator layer 1 full weight, clears every bool parameter, and sets the upper and
        // lower ones.
        Animator anim = obj.GetComponent<Animator>();
        anim.SetLayerWeight(1, 1f);
        foreach (var param in anim.parameters)
            anim.SetBool(param.name, false); // Reset all conditions
        anim.SetBool(upperName, true);
        anim.SetBool(lowerName, true);
        AnimationClip clip = PlayRoleActions.GetClip(anim, upperName);
        if (null != clip)
        {
            // After the upper clip's length, PlayStandAni switches to XStand, run as a coroutine
            // on m_aTMPanel.
            m_aTMPanel.StartCoroutine(PlayStandAni(anim, clip.length, "XStand"));
        }
    }
    [System.Obsolete]
    IEnumerator PlayStandAni(Animator anim, float time, string name)
    {
        // The animator may be destroyed during the wait; a destroyed Unity object compares equal
        // to null, so the coroutine ends quietly.
        yield return new WaitForSeconds(time);
        if (anim == null)
        {
            yield break;
        }
        // Switches only if a clip with that name exists; it then clears every bool and sets Stand
        // plus the named one.
        if (null != PlayRoleActions.GetClip(anim, name))
        {
            for (int i = 0; i < anim.parameterCount; i++)
            {
                anim.SetBool(anim.parameters[i].name, false);
            }
            anim.SetBool("Stand", true);
            anim.SetBool(name, true);
        }
    }
   

#endregion
}
