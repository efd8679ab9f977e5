/*
 * Builds and drives the end-of-battle result window that the game shows after an instance, arena
 * fight or activity ends. InitializeComponent binds the named child widgets and connects each
 * button to one of three stored callbacks. Each ShowJieSuanPanelType* method first sets
 * JieSuanType: 0 selects the center layout with the m_Copy* widgets, and 1 selects the right-side
 * layout with a rank list and the m_Button* buttons. It then fills rewards, stars or rank rows
 * through shared helpers that choose their grid and buttons by JieSuanType, so JieSuanType must be
 * set before those helpers run. Update runs a countdown that is started by ShowCoutDown, and when
 * it expires it calls OneBtnCallBack or closes the window. Close gives back the blurred
 * background, re-enables the joystick and camera, and in normal or task copies puts the leader
 * back into idle and auto-fight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Server.Data;
using Global = AldaRix.GameEngine.Logic.Global;
using RalroTia;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using AldaRix.Common;
using Share.Protocol;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Data;
using Msdk;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// A single result window with window level Parent, reached through the Instance property. Only
    /// one layout per showing is filled, but because the Show methods activate widgets without
    /// hiding the other layout's widgets, a caller is expected to open a fresh window (Open reloads
    /// the prefab) before calling a Show method.
    /// </summary>
    public class CopyJieSuanUILogic : AldaRix.UIEngine.SelroRel
    {
        /// <summary>
        /// Child object names that InitializeComponent passes to GetTMButton, GetLabel, GetGrid and
        /// GetGameObject. Renaming an object in the prefab requires changing the matching string
        /// here, or the lookup returns nothing for that field.
        /// </summary>
        private const string CopyButton1 = "CopyButton1";
        private const string CopyButton2 = "CopyButton2";
        private const string CopyButton3 = "CopyButton3";
        private const string CopyCommonReward = "CommonReward";
        private const string CenterUI = "CenterUI";
        private const string CopyItemRewardGrid = "CopyItemRewardGrid";
        private const string CopyCommonRewardGrid = "CopyCommonRewardGrid";
        private const string CopyShiBaiLabel = "CopyShiBaiLabel";
        private const string CopyBtn1Label = "CopyBtn1Label";
        private const string CopyPingJiaGrid = "CopyPingJiaGrid";
        private const string CopyPingJiaItem = "PingJiaItem";
        private const string CopyRewardLabel = "CopyRewardLabel";
        private const string PaTaCopyTimeLabel = "PaTaCopyTimeLabel";
        private const string PaTaCopyCengNumLabel = "PaTaCopyCengNumLabel";
        private const string BG2 = "BG2";
        /// <summary>
        /// Win background and the three star objects. The star objects fill CopystarSprites in
        /// order, so ShowStars lights star 1 first, then star 2, then star 3.
        /// </summary>
        private const string CopyShengLiDiTu = "zhandoushengli_01";
        private const string CopyShengLiStar1 = "zhandoushengli_1";
        private const string CopyShengLiStar2 = "zhandoushengli_2";
        private const string CopyShengLiStar3 = "zhandoushengli_3";
        private const string CopyZhandoushibai = "zhandoushibai";
        private const string CopyShengLi = "shengli";
        private const string blackBG = "blackBG";
        private const string blackLabel = "blackLabel";
        private const string PaTaWinOrLose = "PaTaWinOrLose";
        private const string LblTongGuan = "LblTongGuan";
        private const string LblJingJiAward = "LblJingJiAward";
        private const string BanTouSprite = "BanTouSprite";
        private const string BackBgSprite = "BackBgSprite";
        private const string VIPAwardObj = "VIPAwardObj";
        private const string CopyVIPCommonRewardGrid = "CopyVIPCommonRewardGrid";
        private const string CopyOverDeFen = "CopyOverDeFen";
        private const string OverDeFenLabel = "OverDeFenLabel";
        private const string OverDeFenNum = "OverDeFenNum";
        private const string OverDeFenSprite = "OverDeFenSprite";
        private const string ShenQuan = "ShenQuan";

        /// <summary>
        /// Countdown widgets. TimeDown is the container that ShowCoutDown activates and positions,
        /// and TimeDownValue is the label that Update rewrites every frame while the countdown
        /// runs.
        /// </summary>
        private const string TimeDown = "TimeDown";
        private const string TimeName = "TimeName";
        private const string TimeDownValue = "TimeDownValue";
        private const string RightUI = "RightUI";
        private const string RankItem = "RankItem";
        /// <summary>
        /// Widget references cached by InitializeComponent from the names above. The m_Copy*
        /// buttons, labels and grids belong to the center layout that is used when JieSuanType is
        /// 0.
        /// </summary>
        private TMButton m_CopyButton1;
        private TMButton m_CopyButton2;
        private TMButton m_CopyButton3;
        private UILabel m_TimeName;
        private UILabel m_TimeDownValue;
        private UILabel m_CopyShiBaiLabel;
        private UILabel m_CopyBtn1Label;
        private GameObject m_CopyCommonReward;
        private GameObject m_TimeDown;
        private GameObject m_CenterUI;
        private UIGrid m_CopyItemRewardGrid;
        private UIGrid m_CopyCommonRewardGrid;
        private UIGrid m_CopyPingJiaGrid;
        private GameObject m_CopyPingJiaItem;
        /// <summary>
        /// Holds exactly three star objects indexed 0 to 2 by ShowStars. For this reason at most
        /// three entries of the PingXing array passed to ShowDeFen may equal 1.
        /// </summary>
        private GameObject[] CopystarSprites = new GameObject[3];
        private UILabel m_CopyRewardLabel;
        private UILabel m_PaTaCopyTimeLabel;
        private UILabel m_PaTaCopyCengNumLabel;
        private GameObject m_BG2;
        private GameObject m_CopyShengLiDiTu;
        private GameObject m_CopyZhandoushibai;
        private GameObject m_CopyShengLi;
        private GameObject m_blackBG;
        private UILabel m_blackLabel;
        private GameObject m_PaTaWinOrLose;
        private UILabel m_LblTongGuan;
        private UILabel m_LblJingJiAward;
        /// <summary>
        /// Receives a blurred scene texture in InitializeComponent for most map types. Close hands
        /// that texture back to UIManage and clears it.
        /// </summary>
        private UITexture m_Background;
        private UISprite m_BanTouSprite;
        private UISprite m_BackBgSprite;
        private GameObject m_VIPAwardObj;
        private UIGrid m_CopyVIPCommonRewardGrid;
        private GameObject m_CopyOverDeFen;
        private UILabel m_OverDeFenLabel;
        private UILabel m_OverDeFenNum;
        private UISprite m_OverDeFenSprite;
        /// <summary>
        /// Item icon shown in the multiplier choice of ShowDuoBeiUI. Its URL is built from the
        /// configured item's IconCode, and the icon is visible only when the player holds enough of
        /// that item.
        /// </summary>
        private ShowNetImage m_ShenQuan;
        /// <summary>
        /// 右侧UI
        /// </summary>
        private GameObject m_RankItem;
        /// <summary>
        /// Root of the right-side layout used when JieSuanType is 1. It holds the rank list, the
        /// my-rank and my-score labels, and Button1 to Button4.
        /// </summary>
        private GameObject m_RightUI;
        /// <summary>
        /// Right-side buttons. Button1 to Button3 mirror CopyButton1 to CopyButton3 and close the
        /// window after their callback runs. Button4 calls OneBtnCallBack with ChooseState but
        /// leaves the window open.
        /// </summary>
        private TMButton m_Button1;
        private TMButton m_Button2;
        private TMButton m_Button3;
        private TMButton m_Button4;
        private UIGrid m_ItemRewardGrid;
        private UIGrid m_CommonRewardGrid;
        private UILabel m_ShiBaiLabel;
        private UIScrollView m_RankScrollView;
        private UIGrid m_RankGrid;
        private UILabel m_HuoDeJiangLiLabel;
        private UILabel m_DaoJuJiangLiLabel;
        private UILabel m_Label01;
        private UILabel m_Label02;
        private UILabel m_MyJiFenLabel;
        private UILabel m_MyJiFenLabelValue;
        private UILabel m_MyRankLabel;
        private UILabel m_MyRankLabelValue;
        private UILabel m_MyLiveTimeValue;
        private UILabel m_MyLiveTime;
        private UILabel m_ChiSeYaoSaiTipsLabel;

        /// <summary>
        /// Right-side win and lose banners. JieShuCenter is the neutral ending banner, shown by
        /// SetBattleOver and by the draw case of ShowJieSuanPanelType11.
        /// </summary>
        private GameObject m_shengli1;
        private GameObject m_shibai1;
        private GameObject m_JieShuCenter;
        /// <summary>
        /// Grid that wraps the activity reward section. ShowJieSuanPanelType4 and
        /// ShowCastleWarJieSuan reposition it after the VIP rows and the currency rows are added.
        /// </summary>
        private UIGrid m_ActivityTmpGridObj;
        private GameObject m_ActivityVIPHuoDeJiangLiLabel;
        private UIGrid m_ActivityVIPCommonRewardGrid;
        private UILabel m_CastleWarWinBHNameLabel;
        private const string RankScrollView = "RankScrollView";
        private const string RankGrid = "RankGrid";
        private const string HuoDeJiangLiLabel = "HuoDeJiangLiLabel";
        private const string DaoJuJiangLiLabel = "DaoJuJiangLiLabel";
        private const string Label01 = "Label01";
        private const string Label02 = "Label02";
        private const string MyJiFenLabel = "MyJiFenLabel";
        private const string MyJiFenLabelValue = "MyJiFenLabelValue";
        private const string MyRankLabel = "MyRankLabel";
        private const string MyRankLabelValue = "MyRankLabelValue";
        private const string MyLiveTime = "MyLiveTime";
        private const string MyLiveTimeValue = "MyLiveTimeValue";
        private const string ChiSeYaoSaiTipsLabel = "ChiSeYaoSaiTipsLabel";
        private const string Button1 = "Button1";
        private const string Button2 = "Button2";
        private const string Button3 = "Button3";
        private const string ItemRewardGrid = "ItemRewardGrid";
        private const string CommonRewardGrid = "CommonRewardGrid";
        private const string ShiBaiLabel = "ShiBaiLabel";
        private const string shengli1 = "shengli1";
        private const string shibai1 = "shibai1";
        private const string JieShuCenter = "JieShuCenter";
        //部落战结算
        private const string Bg = "Bg";
        /// <summary>
        /// Child names inside each cloned RankItem row. GetLabel and GetSprite look them up
        /// relative to that clone, not relative to the window.
        /// </summary>
        private const string MingCiLabel = "MingCiLabel";
        private const string NameLabel = "NameLabel";
        private const string ZhanMengLabel = "ZhanMengLabel";
        private const string OneLabel = "OneLabel";
        private const string TwoLabel = "TwoLabel";
        private const string ActivityTmpGridObj = "ActivityTmpGridObj";
        private const string ActivityVIPHuoDeJiangLiLabel = "ActivityVIPHuoDeJiangLiLabel";
        private const string ActivityVIPCommonRewardGrid = "ActivityVIPCommonRewardGrid";
        private const string CastleWarWinBHNameLabel = "CastleWarWinBHNameLabel";

        //竞技场
        private const string n_JJCPaiHangLb1 = "JJCPaiHangLb1";
        private const string n_JJCNameLb1 = "JJCNameLb1";

        private const string n_JJCPaiHangLb2 = "JJCPaiHangLb2";
        private const string n_JJCNameLb2 = "JJCNameLb2";

        private const string n_JJCPaiHangLb3 = "JJCPaiHangLb3";
        private const string n_JJCNameLb3 = "JJCNameLb3";

        /// <summary>
        /// Arena cards. Card 1 shows the player and card 2 the defeated opponent when the ranking
        /// improved. Card 3 shows only the player in every other outcome.
        /// </summary>
        private const string n_JJCObj1 = "JJCObj1";
        private const string n_JJCObj2 = "JJCObj2";
        private const string n_JJCObj3 = "JJCObj3";

        private const string n_JingJiChangObj = "JingJiChangObj";
        private const string n_JJCRoleHeadImg1 = "JJCRoleHeadImg1";
        private const string n_JJCRoleHeadImg2 = "JJCRoleHeadImg2";
        private const string n_JJCRoleHeadImg3 = "JJCRoleHeadImg3";
        private const string Background = "Background";
        /// <summary>
        /// Net image that the OnlyAward setter and ShowJieSuanPanelType14 switch on.
        /// </summary>
        private const string MU2Texture = "MU2Texture";
        private UILabel m_JJCPaiHangLb1;
        private UILabel m_JJCNameLb1;

        private UILabel m_JJCPaiHangLb2;
        private UILabel m_JJCNameLb2;

        private UILabel m_JJCPaiHangLb3;
        private UILabel m_JJCNameLb3;

        private GameObject m_JJCObj1;
        private GameObject m_JJCObj2;
        private GameObject m_JJCObj3;

        private GameObject m_JingJiChangObj;
        private ShowNetImage m_JJCRoleHeadImg1;
        private ShowNetImage m_JJCRoleHeadImg2;
        private ShowNetImage m_JJCRoleHeadImg3;
        private ShowNetImage m_MU2Texture;


        //特权
        protected const string n_teQuanObj = "teQuanObj";
        protected const string n_QQVip = "QQVip";
        protected const string n_QQ = "QQ";
        protected const string n_WX = "WX";
        /// <summary>
        /// Privilege rows that UpdateTeQuanInfo toggles. The parent object carries a UIGrid, which
        /// is repositioned after the rows are switched on or off.
        /// </summary>
        protected GameObject m_teQuanObj;
        protected GameObject m_QQVip;
        protected GameObject m_QQ;
        protected GameObject m_WX;

        /// <summary>
        /// 0 by default. ShowJieSuanPanelType11 sets it to 1 for its share variant, and then Update
        /// closes the window and runs the NPC script when the countdown reaches zero, instead of
        /// calling OneBtnCallBack.
        /// </summary>
        private int eventType;
        /// <summary>
        /// Actions run by the buttons. Show methods copy them from JieSuanData only when the
        /// incoming value is non-null, so a callback assigned earlier stays in place when the data
        /// does not supply one.
        /// </summary>
        private JieSuanCallBack OneBtnCallBack;
        private JieSuanCallBack TwoLeftBtnCallBack;
        private JieSuanCallBack TwoRightBtnCallBack;
        /// <summary>
        /// Countdown in whole seconds. Update decrements it once per accumulated second and acts
        /// when it reaches 0, which takes about ten seconds from the start value.
        /// </summary>
        private int ReturnTime = 10;
        /// <summary>
        /// Gates the countdown in Update. ShowCoutDown turns it on, and ShowJieSuanPanelType4 turns
        /// it off so that the player must choose a multiplier and press Button4.
        /// </summary>
        public bool ShowDaoJiShi = false;
        /// <summary>
        /// Last data shown. The blackBG click handler passes it back to ShowChiSeYaoSai when
        /// JieSuanType is 1.
        /// </summary>
        private JieSuanData CurrData;
        /// <summary>
        /// 0 selects the center widgets and 1 selects the right-side widgets in
        /// GetCommonRewardList, CreateItemReward, SetBtnName, ShowCoutDown and SetBattleOver.
        /// </summary>
        private int JieSuanType = 0;
        /// <summary>
        /// Seconds accumulated since the last decrement of ReturnTime. It resets to 0 after each
        /// decrement, so any fraction beyond one second is dropped.
        /// </summary>
        private float index1 = 0;
        /// <summary>
        /// Argument that CopyButton1, Button1 and Button4 pass to OneBtnCallBack. It stays at -1
        /// unless ShowJieSuanPanelType4 sets it to 1, after which the ShowDuoBeiUI toggles set it
        /// to 1, 2 or 3.
        /// </summary>
        public int ChooseState = -1;
        private bool isXueSe = false;
        /// <summary>
        /// 经验光球的奖励
        /// </summary>
        private GameObject ExpAwardItem;

        /// <summary>
        /// Fetches the registered window of type E_UIWindow_CopyJieSuanLogic from GameUIFrameLogic.
        /// The "as" cast yields null if that instance is not a CopyJieSuanUILogic.
        /// </summary>
        public static CopyJieSuanUILogic Instance
        {
            get
            {
                return GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
            }
        }

        public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
        {
            return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic;
        }

        public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
        {
            return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_Parent;
        }

        /// <summary>
        /// On failure the window closes at once. Otherwise it caches the named children into fields
        /// and wires the clicks. CopyButton1 and Button1 call OneBtnCallBack(ChooseState) and
        /// close. CopyButton2 and Button2 call TwoLeftBtnCallBack(1), and CopyButton3 and Button3
        /// call TwoRightBtnCallBack(1), each then closing. Button4 calls OneBtnCallBack without
        /// closing. A blackBG click hides the overlay and, in right-side mode, re-runs
        /// ShowChiSeYaoSai with CurrData. Map types outside the eight listed get a blurred scene
        /// texture, which Close releases. Finally the joystick is disabled and a sound plays.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }


            m_CopyButton1 = GetTMButton(CopyButton1);
            m_CopyButton2 = GetTMButton(CopyButton2);
            m_CopyButton3 = GetTMButton(CopyButton3);
            m_TimeName = GetLabel(TimeName);
            m_TimeDownValue = GetLabel(TimeDownValue);
            m_CopyShiBaiLabel = GetLabel(CopyShiBaiLabel);
            m_CopyBtn1Label = GetLabel(CopyBtn1Label);
            m_CopyCommonReward = GetGameObject(CopyCommonReward);
            m_CopyPingJiaItem = GetGameObject(CopyPingJiaItem);
            m_TimeDown = GetGameObject(TimeDown);
            m_CenterUI = GetGameObject(CenterUI);
            m_CopyItemRewardGrid = GetGrid(CopyItemRewardGrid);
            m_CopyCommonRewardGrid = GetGrid(CopyCommonRewardGrid);
            m_CopyPingJiaGrid = GetGrid(CopyPingJiaGrid);
            m_CopyRewardLabel = GetLabel(CopyRewardLabel);
            m_PaTaCopyTimeLabel = GetLabel(PaTaCopyTimeLabel);
            m_PaTaCopyCengNumLabel = GetLabel(PaTaCopyCengNumLabel);
            m_BG2 = GetGameObject(BG2);
            m_VIPAwardObj = GetGameObject(VIPAwardObj);
            m_CopyVIPCommonRewardGrid = GetGrid(CopyVIPCommonRewardGrid);
            m_CopyZhandoushibai = GetGameObject(CopyZhandoushibai);
            m_CopyShengLi = GetGameObject(CopyShengLi);
            m_CopyShengLiDiTu = GetGameObject(CopyShengLiDiTu);
            CopystarSprites[0] = GetGameObject(CopyShengLiStar1);
            CopystarSprites[1] = GetGameObject(CopyShengLiStar2);
            CopystarSprites[2] = GetGameObject(CopyShengLiStar3);
            m_blackBG = GetGameObject(blackBG);
            m_blackLabel = GetLabel(blackLabel);
            m_RankItem = GetGameObject(RankItem);
            m_RightUI = GetGameObject(RightUI);
            m_Button1 = GetTMButton(Button1);
            m_Button2 = GetTMButton(Button2);
            m_Button3 = GetTMButton(Button3);
            m_Button4 = GetTMButton("Button4");
            m_ItemRewardGrid = GetGrid(ItemRewardGrid);
            m_CommonRewardGrid = GetGrid(CommonRewardGrid);
            m_RankGrid = GetGrid(RankGrid);
            m_RankScrollView = GetUIScrollView(RankScrollView);
            m_HuoDeJiangLiLabel = GetLabel(HuoDeJiangLiLabel);
            m_DaoJuJiangLiLabel = GetLabel(DaoJuJiangLiLabel);
            m_Label01 = GetLabel(Label01);
            m_Label02 = GetLabel(Label02);
            m_MyJiFenLabel = GetLabel(MyJiFenLabel);
            m_MyJiFenLabelValue = GetLabel(MyJiFenLabelValue);
            m_MyRankLabel = GetLabel(MyRankLabel);
            m_MyRankLabelValue = GetLabel(MyRankLabelValue);
            m_MyLiveTimeValue = GetLabel(MyLiveTimeValue);
            m_MyLiveTime = GetLabel(MyLiveTime);
            m_ChiSeYaoSaiTipsLabel = GetLabel(ChiSeYaoSaiTipsLabel);
            m_shengli1 = GetGameObject(shengli1);
            m_shibai1 = GetGameObject(shibai1);
            m_JieShuCenter = GetGameObject(JieShuCenter);
            m_ShiBaiLabel = GetLabel(ShiBaiLabel);
            m_BanTouSprite = GetSprite(BanTouSprite);
            m_BackBgSprite = GetSprite(BackBgSprite);
            m_ActivityTmpGridObj = GetGrid(ActivityTmpGridObj);
            m_ActivityVIPHuoDeJiangLiLabel = GetGameObject(ActivityVIPHuoDeJiangLiLabel);
            m_ActivityVIPCommonRewardGrid = GetGrid(ActivityVIPCommonRewardGrid);
            m_CopyOverDeFen = GetGameObject(CopyOverDeFen);
            m_OverDeFenLabel = GetLabel(OverDeFenLabel);
            m_OverDeFenNum = GetLabel(OverDeFenNum);
            m_OverDeFenSprite = GetSprite(OverDeFenSprite);
            m_CastleWarWinBHNameLabel = GetLabel(CastleWarWinBHNameLabel);
            m_JJCPaiHangLb1 = GetLabel(n_JJCPaiHangLb1);
            m_JJCNameLb1 = GetLabel(n_JJCNameLb1);

            m_JJCPaiHangLb2 = GetLabel(n_JJCPaiHangLb2);
            m_JJCNameLb2 = GetLabel(n_JJCNameLb2);

            m_JJCPaiHangLb3 = GetLabel(n_JJCPaiHangLb3);
            m_JJCNameLb3 = GetLabel(n_JJCNameLb3);

            m_JJCObj1 = GetGameObject(n_JJCObj1);
            m_JJCObj2 = GetGameObject(n_JJCObj2);
            m_JJCObj3 = GetGameObject(n_JJCObj3);

            m_JingJiChangObj = GetGameObject(n_JingJiChangObj);
            m_JJCRoleHeadImg1 = GetNetImage(n_JJCRoleHeadImg1);
            m_JJCRoleHeadImg2 = GetNetImage(n_JJCRoleHeadImg2);
            m_JJCRoleHeadImg3 = GetNetImage(n_JJCRoleHeadImg3);

            m_MU2Texture = GetNetImage(MU2Texture);
            m_ShenQuan = GetNetImage(ShenQuan);

            m_teQuanObj = GetGameObject(n_teQuanObj);
            m_QQVip = GetGameObject(n_QQVip);
            m_QQ = GetGameObject(n_QQ);
            m_WX = GetGameObject(n_WX);

            m_PaTaWinOrLose = GetGameObject(PaTaWinOrLose);
            m_LblTongGuan = GetLabel(LblTongGuan);
            m_LblJingJiAward = GetLabel(LblJingJiAward);

            m_Background = GetUITexture(Background);

            m_CopyButton1.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (OneBtnCallBack != null)
                {
                    OneBtnCallBack(ChooseState);
                }
                Close();
            };

            m_CopyButton2.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (TwoLeftBtnCallBack != null)
                {
                    TwoLeftBtnCallBack(1);
                }
                Close();
            };
            m_CopyButton3.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (TwoRightBtnCallBack != null)
                {
                    TwoRightBtnCallBack(1);
                }
                Close();
            };
            m_Button1.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (OneBtnCallBack != null)
                {
                    OneBtnCallBack(ChooseState);
                }
                Close();
            };

            m_Button4.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (OneBtnCallBack != null)
                {
                    OneBtnCallBack(ChooseState);
                }
            };

            m_Button2.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (TwoLeftBtnCallBack != null)
                {
                    TwoLeftBtnCallBack(1);
                }
                Close();
            };
            m_Button3.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (TwoRightBtnCallBack != null)
                {
                    TwoRightBtnCallBack(1);
                }
                Close();
            };
            UIEventListener.Get(m_blackBG).onClick = delegate (UnityEngine.GameObject obj)
            {
                m_blackBG.SetActive(false);
                m_blackLabel.gameObject.SetActive(false);
                if (JieSuanType == 1)
                {
                    ShowChiSeYaoSai(CurrData);
                }
            };

            SceneUIClasses mapType = Global.GetMapSceneUIClass();

            if (m_Background)
            {
                if (mapType != SceneUIClasses.JingJiChang
                    && mapType != SceneUIClasses.KuaFuJingJiChang
                    && mapType != SceneUIClasses.Challenge
                    && mapType != SceneUIClasses.Challenge_KF
                    && mapType != SceneUIClasses.NormalCopy
                    && mapType != SceneUIClasses.PKKing
                    && mapType != SceneUIClasses.JinBiFuBen
                    && mapType != SceneUIClasses.JingYanFuBen)
                {
                    Texture background = UIManage.GetInstance().GetBlurSceneBackground() as Texture;
                    m_Background.mainTexture = background;
                }
            }

            JoystickLogic.SetJoyStickState(false);

			RalroTiaManager.Instance.PlaySound("MOTION_Interface_Battlewin",1);
        }

        /// <summary>
        /// Prepares the result window. It closes the UI entrance and guide windows, reopens itself
        /// from scratch if it is already open, restores normal time scale, closes any message box
        /// and loads the prefab from UI_CopyJieSuanUI_PATH.
        /// </summary>
        public override void Open()
        {
            UIEntranceLogic baodianUIEntrance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_UIEntrance) as UIEntranceLogic;
            if (baodianUIEntrance != null && baodianUIEntrance.isOpen())
            {
                baodianUIEntrance.Close();
            }

            BaodianUILogic baodianUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BaodianGuide) as BaodianUILogic;
            if (baodianUILogic != null && baodianUILogic.isOpen())
            {
                baodianUILogic.Close();
            }
            // The result window is not treated as full screen, so the base class does not hide the
            // scene behind it.
            m_bIsFullScreenUI = false;

            // Closing first runs every side effect of Close, including background release and
            // restoring auto-fight, before the prefab is loaded again. A second result therefore
            // starts from a clean layout.
            if (isOpen())
            {
                Close();
            }

            base.Open();
            // Sets game time back to normal speed, so coroutines such as ShowStars, which waits
            // with WaitForSeconds, and the deltaTime-driven countdown run at real pace.
            Time.timeScale = 1;

            if (MsgBoxUILogic.Current != null)
            {
                MsgBoxUILogic.Current.Close();
            }

            LoadUIByPath(UIConst.UI_CopyJieSuanUI_PATH);
            this.OpenForm();
            SystemHelpPart.HideMask();
        }

        /// <summary>
        /// Undoes what InitializeComponent and the Show methods changed in the scene. It then
        /// notifies open activity windows that the player is leaving, and finally calls base.Close.
        /// </summary>
        public override void Close()
        {
            SceneUIClasses mapType = Global.GetMapSceneUIClass(-1);
            // The same eight map types are excluded here as in InitializeComponent. As a result,
            // only a texture that came from GetBlurSceneBackground is cast to RenderTexture and
            // returned, so the two lists must be kept identical.
            if (m_Background && m_Background.mainTexture)
            {
                if (mapType != SceneUIClasses.JingJiChang
                    && mapType != SceneUIClasses.KuaFuJingJiChang
                    && mapType != SceneUIClasses.Challenge
                    && mapType != SceneUIClasses.Challenge_KF
                    && mapType != SceneUIClasses.NormalCopy
                    && mapType != SceneUIClasses.PKKing
                    && mapType != SceneUIClasses.JinBiFuBen
                    && mapType != SceneUIClasses.JingYanFuBen)
                {
                    UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture);
                    m_Background.mainTexture = null;
                }
            }
            // Tells the task window and both demon-area info windows that the map is being left,
            // but only if each is currently open.
            YongZheTaskLogic yongZheTaskLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_YongZheTask) as YongZheTaskLogic;
            if (yongZheTaskLogic != null && yongZheTaskLogic.isOpen())
            {
                yongZheTaskLogic.OnLeaveFuBen();
            }

            EMoGuangChangInfoLogic eMoGuangChangInfoLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_EMoGuangChangInfo) as EMoGuangChangInfoLogic;
            if (eMoGuangChangInfoLogic != null && eMoGuangChangInfoLogic.isOpen())
            {
                eMoGuangChangInfoLogic.OnLeaveMap();
            }

            EMoFightingInfoLogic eMoFightingInfoLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_EMoFightingInfo) as EMoFightingInfoLogic;
            if (eMoFightingInfoLogic != null && eMoFightingInfoLogic.isOpen())
            {
                eMoFightingInfoLogic.OnLeaveMap();
            }
            // Re-enables the joystick that InitializeComponent turned off.
            JoystickLogic.SetJoyStickState(true);
            SystemHelpPart.HideMask();
            GameObject scene = GameObject.Find("scene");
            // Hands camera control back to the player if the scene object carries a PlayerCamera.
            if (scene && null != scene.GetComponent<PlayerCamera>())
            {
                scene.GetComponent<PlayerCamera>().IsStopCameraCtrl = false;
            }
            // In normal and task copies, clears pending CG items, forces a moving leader back to
            // Stand and Idle, and restarts auto-fight, which OnUILoadFinish cancelled when the
            // window appeared.
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.NormalCopy
                || Global.GetMapSceneUIClass(-1) == SceneUIClasses.TaskCopy)
            {
                if (Super.CgCtrl != null)
                    Super.CgCtrl.ClearCgItems(true);

                // MagicID -1 drops the pending skill. Action is set to Stand before and after the
                // sprite state is forced to Idle.
                if (Global.Data.GameScene.Leader.Action != GActions.Stand)
                {
                    Global.Data.GameScene.Leader.MagicID = -1;
                    Global.Data.GameScene.Leader.Action = GActions.Stand;
                    Global.Data.GameScene.Leader.RoleAction.ForceSetSpriteState(ActionState.Idle);
                    Global.Data.GameScene.Leader.Action = GActions.Stand;
                }

                if (!Global.IsAutoFighting())
                {
                    Global.Data.GameScene.StartAutoFight(-1);
                }
            }

            if (UserHelpManager.Instance != null)
            {
                UserHelpManager.Instance.OnGuideLeaveMap();
            }

            // Called last so that all of the scene and window state above is restored before the
            // base class tears the window down.
            base.Close();
        }

        /// <summary>
        /// Runs the countdown every frame while ShowDaoJiShi is true. It redraws the label, counts
        /// whole seconds from deltaTime and acts once ReturnTime reaches 0.
        /// </summary>
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            if (!ShowDaoJiShi)
            {
                return;
            }
            if (ReturnTime >= 0)
            {
                // Builds the label from the localized suffix with the number in front. For
                // example, ReturnTime 7 gives "[98aec3]（[-][f94f4f]7[-]" followed by that suffix,
                // in NGUI color markup.
                m_TimeDownValue.text = Localization.Get("STR_HOUZIDONGGUANBI5644");
                m_TimeDownValue.text = "[98aec3]（[-][f94f4f]" + ReturnTime + "[-]" + m_TimeDownValue.text;

                // At zero the label still shows 0, and then the window acts. It does not wait for
                // another second to pass.
                if (ReturnTime == 0)
                {
                    // In the default mode the countdown acts like the center button, but it always
                    // passes 1 rather than ChooseState. It then closes and stops the countdown.
                    if (OneBtnCallBack != null && eventType == 0)
                    {
                        OneBtnCallBack(1);
                        Close();
                        ShowDaoJiShi = false;
                    }
                    else
                    {
                        // When there is no callback, or when eventType is 1 (the share mode of
                        // type 11), the window closes. In share mode it also runs the NPC script
                        // that the close buttons of that mode run.
                        Close();
                        if (eventType == 1)
                            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                    }
                }
                else
                {
                    // Frame times are summed until one second has passed. For example, at 0.02 s
                    // per frame the count drops once every 50 frames.
                    index1 += deltaTime;
                    if (index1 >= 1.0f)
                    {
                        index1 = 0;
                        ReturnTime--;
                    }
                }
            }
        }

        /// <summary>
        /// 设置按钮状态
        /// </summary>
        public void SetBtnState(int index)
        {
            // Disables Button1, Button2 or Button3 for index 1, 2 or 3. Any other index, including
            // 4, changes nothing.
            switch (index)
            {
                case 1:
                    m_Button1.isEnabled = false;
                    break;
                case 2:
                    m_Button2.isEnabled = false;
                    break;
                case 3:
                    m_Button3.isEnabled = false;
                    break;
            }
        }


        /// <summary>
        /// Once the prefab has loaded, any running auto-fight is cancelled so that the character
        /// stops acting behind the result screen. For normal and task copies, Close restarts it.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            //强制退出战斗
            if (Global.IsAutoFighting())
                Global.Data.GameScene.CancelAutoFight(0, true);
        }

        /// <summary>
        /// Shows the platform privilege bonus rows when sharing is enabled and hides the whole
        /// block otherwise. The bonus numbers come from the TencentPrivilege_CopyReward system
        /// parameter.
        /// </summary>
        public void UpdateTeQuanInfo()
        {
            UIGrid teQuanObjGrid = m_teQuanObj.GetComponent<UIGrid>();

            if (ShareManager.ShareOpen)
            {
                m_teQuanObj.SetActive(true);
                // The parameter is split on '|' into segments, and each segment is split on ','.
                // Field 1 of a segment is the number placed into the localized text. Segment 0
                // serves ePlatform_Weixin, segment 1 the ePlatform_QQ privilege row, segment 2 the
                // normal member row and segment 3 the super member row. The ePlatform_QQ case
                // therefore needs at least four segments, each with two fields.
                string mString = ConfigSystemParam.GetSystemParamByName("TencentPrivilege_CopyReward", false);
                string[] mStrArr = mString.Split('|');
                string[] mArr = null;
                QQVIP mVip = TencentPluginMgr._QQvip;
                // Platforms other than the two cases below leave every row unchanged but still
                // reposition the grid.
                switch (PlatSDKMgr.MsdkPlatform)
                {
                    case ePlatform.ePlatform_QQ:
                        if (mVip != null)
                        {
                            // Super membership is checked first, so a player who has both flags
                            // gets the super member icon and the segment 3 value.
                            if (mVip.Super == true)
                            {
                                mArr = mStrArr[3].Split(',');
                                m_QQVip.SetActive(true);
                                UISprite qqvipFlag = m_QQVip.GetComponentInChildren<UISprite>();
                                if (qqvipFlag)
                                {
                                    qqvipFlag.spriteName = "Icon_CJHuiYuan";
                                }
                                UILabel valLab = m_QQVip.GetComponentInChildren<UILabel>();
                                if (valLab)
                                {
                                    valLab.text = string.Format(Localization.Get("STR_CHAOJIHUIYUANEWAI336"), mArr[1]);
                                }
                            }
                            else if (mVip.Normal == true)
                            {
                                mArr = mStrArr[2].Split(',');
                                m_QQVip.SetActive(true);
                                UISprite qqvipFlag = m_QQVip.GetComponentInChildren<UISprite>();
                                if (qqvipFlag)
                                {
                                    qqvipFlag.spriteName = "Icon_QQHuiYuan2";
                                }
                                UILabel valLab = m_QQVip.GetComponentInChildren<UILabel>();
                                if (valLab)
                                {
                                    valLab.text = string.Format(Localization.Get("STR_HUIYUANEWAIJIANGLI337"), mArr[1]);
                                }
                            }
                            else
                            {
                                m_QQVip.SetActive(false);
                            }
                        }
                        else
                        {
                            m_QQVip.SetActive(false);
                        }
                        // The game privilege row is independent of membership and can appear
                        // together with the member row.
                        if (ShareManager.Tencent_Privilege)
                        {
                            m_QQ.SetActive(true);
                            mArr = mStrArr[1].Split(',');
                            UILabel valLab = m_QQ.GetComponentInChildren<UILabel>();
                            if (valLab)
                            {
                                valLab.text = string.Format(Localization.Get("STR_YOUXITEQUANZHUANXIANG338"), mArr[1]);
                            }
                        }
                        else
                        {
                            m_QQ.SetActive(false);
                        }
                        break;
                    case ePlatform.ePlatform_Weixin:
                        if (ShareManager.Tencent_Privilege)
                        {
                            m_WX.SetActive(true);
                            mArr = mStrArr[0].Split(',');
                            UILabel valLab = m_WX.GetComponentInChildren<UILabel>();
                            if (valLab)
                            {
                                valLab.text = string.Format(Localization.Get("STR_WEIXINYOUXITEQUAN339"), mArr[1]);
                            }
                        }
                        else
                        {
                            m_WX.SetActive(false);
                        }
                        break;
                }
                // Repositions the grid so the visible rows close up after some rows were hidden.
                if (teQuanObjGrid)
                {
                    teQuanObjGrid.repositionNow = true;
                }
            }
            else
            {
                m_teQuanObj.SetActive(false);
            }
        }

        /***************************各种结算*********************************/
        public void ShowJieSuanPanelType6(JieSuanData data)
        {
            // Center-layout result for instance copies, with an optional star rating, currency
            // rewards, a countdown and one center button. It also records statistics and shows
            // privilege rows.
            CurrData = data;
            JieSuanType = 0;
            m_CenterUI.SetActive(true);

            m_BanTouSprite.gameObject.SetActive(true);
            // Plays the configured post-completion CG when the copy's FinishCG is positive. A
            // missing config row skips this step.
            FuBenVO pConfig = ConfigVO<FuBenVO>.Instance.GetData(data.CopyId);
            if (pConfig != null)
            {
                //触发完成后CG
                if (pConfig.FinishCG > 0)
                    Super.CgCtrl.TriggleCgEvent(pConfig.FinishCG);
            }
            // Shows the award label and MU2 texture through the OnlyAward setter.
            OnlyAward = true;
            // With stars, a win uses the star background and ShowDeFen animates the stars. Without
            // stars, a plain win banner is shown. A loss shows the same failure banner in both
            // cases.
            if (data.IsShowStar)
            {
                if (data.IsWin)
                {
                    m_CopyShengLiDiTu.SetActive(true);
                }
                else
                {
                    m_CopyZhandoushibai.SetActive(true);
                }
                ShowDeFen(data.PingXing);
            }
            else
            {
                if (data.IsWin)
                {
                    m_CopyShengLi.SetActive(true);
                }
                else
                {
                    m_CopyZhandoushibai.SetActive(true);

                }
            }
            // JieSuanType is 0 here, so the currency rows go into m_CopyCommonRewardGrid. This
            // variant lists no item rewards.
            GetCommonRewardList(data);
            ShowCoutDown();

            m_CopyButton1.gameObject.SetActive(true);
            // SetBtnName can also show CopyButton2 and CopyButton3 if the data names them.
            // CopyButton1 was already activated above.
            SetBtnName(data);
            if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }

            ShuJiuShangBao(data);
            UpdateTeQuanInfo();
        }

        //结算界面类型7
        public void ShowJieSuanPanelType7(JieSuanData data)
        {
            // Center-layout result that shows stars and one accumulated total, instead of reward
            // rows. The total is labeled as experience or gold depending on the copy type.
            CurrData = data;
            JieSuanType = 0;

            if (m_CopyOverDeFen != null)
            {
                m_CopyOverDeFen.SetActive(true);
            }

            m_CenterUI.SetActive(true);
            m_BanTouSprite.gameObject.SetActive(true);
            FuBenVO pConfig = ConfigVO<FuBenVO>.Instance.GetData(data.CopyId);
            if (pConfig != null)
            {
                //触发完成后CG
                if (pConfig.FinishCG > 0)
                    Super.CgCtrl.TriggleCgEvent(pConfig.FinishCG);
            }
            if (data.IsWin)
            {
                m_CopyShengLiDiTu.SetActive(true);
            }
            else
            {
                m_CopyZhandoushibai.SetActive(true);
                m_CopyShiBaiLabel.gameObject.SetActive(true);
            }
            // OnlyAward switches on both the award label and the MU2 texture. The next line hides
            // the label again, so in this layout only the texture remains.
            OnlyAward = true;
            NGUITools.SetActive(m_LblJingJiAward.gameObject, false);
            ShowDeFen(data.PingXing);

            // The number is shown for every map. The label text and icon change only in the
            // experience and gold copies, and other maps keep the prefab's own label and sprite.
            if (m_CopyOverDeFen != null)
            {
                m_OverDeFenNum.text = data.OverDeFen.ToString();
                if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.JingYanFuBen)
                {
                    m_OverDeFenLabel.text = Localization.Get("STR_LEIJIHUODEJINGYAN5649");
                    m_OverDeFenSprite.spriteName = "exp";
                }
                else if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.JinBiFuBen)
                {
                    m_OverDeFenLabel.text = Localization.Get("STR_LEIJIHUODEJINBI5650");
                    m_OverDeFenSprite.spriteName = "Gold";
                }
            }

            ShowCoutDown();
            m_CopyButton1.gameObject.SetActive(true);
            SetBtnName(data);
            if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }
        }

        // 显示除星结算
        private bool OnlyAward
        {
            set
            {
                if (value == true)
                {
                    NGUITools.SetActive(m_LblJingJiAward.gameObject, true);
                    NGUITools.SetActive(m_MU2Texture.gameObject, true);
                }
            }
        }
        //结算界面
        public void ShowJieSuanPanelType8(JieSuanData data)
        {
            // Center-layout result with stars, currency rewards, a countdown and one button. It
            // does not show the failure banner label difference found in type 6 and records no
            // statistics.
            CurrData = data;
            JieSuanType = 0;
            m_CenterUI.SetActive(true);
            FuBenVO pConfig = ConfigVO<FuBenVO>.Instance.GetData(data.CopyId);
            if (pConfig != null)
            {
                //触发完成后CG
                if (pConfig.FinishCG > 0)
                    Super.CgCtrl.TriggleCgEvent(pConfig.FinishCG);
            }
            if (data.IsWin)
            {
                m_CopyShengLiDiTu.SetActive(true);
            }
            else
            {
                m_CopyZhandoushibai.SetActive(true);
                m_CopyShiBaiLabel.gameObject.SetActive(true);

            }
            ShowDeFen(data.PingXing);
            GetCommonRewardList(data);
            ShowCoutDown();

            m_CopyButton1.gameObject.SetActive(true);
            SetBtnName(data);
            if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }
        }

        //结算界面类型12
        public void ShowJieSuanPanelType12(JieSuanData data)
        {
            // Same as type 8, with the difference that it also records the rewards into
            // DataStatistics through ShuJiuShangBao.
            CurrData = data;
            JieSuanType = 0;
            m_CenterUI.SetActive(true);
            FuBenVO pConfig = ConfigVO<FuBenVO>.Instance.GetData(data.CopyId);
            if (pConfig != null)
            {
                //触发完成后CG
                if (pConfig.FinishCG > 0)
                    Super.CgCtrl.TriggleCgEvent(pConfig.FinishCG);
            }
            if (data.IsWin)
            {
                m_CopyShengLiDiTu.SetActive(true);
            }
            else
            {
                m_CopyZhandoushibai.SetActive(true);
                m_CopyShiBaiLabel.gameObject.SetActive(true);
            }
            ShowDeFen(data.PingXing);
            GetCommonRewardList(data);
            ShowCoutDown();

            m_CopyButton1.gameObject.SetActive(true);
            SetBtnName(data);
            if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }
            ShuJiuShangBao(data);
        }

        public void ShowJieSuanPanelType10(JieSuanData data)
        {
            // Tower-style result that shows the floor reached, the time used on a win, currency
            // rewards and item rewards. It offers one or two buttons, depending on which callbacks
            // the data carries.
            CurrData = data;
            JieSuanType = 0;
            // BG2 and the generic reward caption are hidden because the win-or-lose panel replaces
            // them.
            m_BG2.SetActive(false);

            m_CenterUI.SetActive(true);
            m_CopyRewardLabel.gameObject.SetActive(false);
            if (data.IsWin)
            {
                FuBenVO pConfig = ConfigVO<FuBenVO>.Instance.GetData(data.CopyId);
                if (pConfig != null)
                {
                    //触发完成后CG
                    if (pConfig.FinishCG > 0)
                        Super.CgCtrl.TriggleCgEvent(pConfig.FinishCG);
                }
                m_CopyShengLi.SetActive(true);
                NGUITools.SetActive(m_PaTaWinOrLose, true);
                m_LblTongGuan.text = Localization.Get("STR_TONGGUANCHENGGONG1250");
                m_PaTaCopyCengNumLabel.gameObject.SetActive(true);
                m_PaTaCopyTimeLabel.gameObject.SetActive(true);
                m_PaTaCopyTimeLabel.text = Localization.Get("STR_BENCENGYONGSHI5651") + "[ffffff]" + Global.GetTimeStrBySecEx(data.PassTime) + "[-]";
                // The floor number comes from the current map code. For example, MapCode 20004
                // gives 20004 % 20000 = 4, plus 1, so "5" is shown.
                m_PaTaCopyCengNumLabel.text = Localization.Get("STR_TONGGUANCENGSHU5652") + "[ffffff]" + (Global.Data.roleData.MapCode % 20000 + 1).ToString() + "[-]";
                // Moves the currency grid down to make room for the two extra floor labels shown
                // on a win.
                m_CopyCommonRewardGrid.gameObject.transform.localPosition = new Vector3(0, -141, 0);
            }
            else
            {
                NGUITools.SetActive(m_PaTaWinOrLose, true);
                m_LblTongGuan.text = Localization.Get("STR_TONGGUANSHIBAI5653");
                m_CopyZhandoushibai.SetActive(true);
                m_CopyRewardLabel.gameObject.SetActive(false);
                m_CopyShiBaiLabel.gameObject.SetActive(true);
                m_PaTaCopyCengNumLabel.gameObject.SetActive(true);
                m_PaTaCopyCengNumLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                m_PaTaCopyCengNumLabel.text = Localization.Get("STR_WEITONGGUANCENGSHU5654") + "[ffffff]" + (Global.Data.roleData.MapCode % 20000 + 1).ToString() + "[-]";
            }
            // The countdown caption comes from the caller's data, unlike the other variants.
            m_TimeName.text = data.TimeCountDownName;
            GetCommonRewardList(data);
            CreateItemReward(data.ItemRewardList);
            ShowCoutDown();

            // Both callbacks are required for the two-button layout. If either one is missing,
            // only the center button is shown and no left or right callback is stored.
            if (data.TwoLeftBtnCallBack != null && data.TwoRightBtnCallBack != null)
            {
                m_CopyButton2.gameObject.SetActive(true);
                m_CopyButton3.gameObject.SetActive(true);
                m_CopyButton1.gameObject.SetActive(false);
                TwoLeftBtnCallBack = data.TwoLeftBtnCallBack;
                TwoRightBtnCallBack = data.TwoRightBtnCallBack;

            }
            else
            {
                m_CopyButton2.gameObject.SetActive(false);
                m_CopyButton3.gameObject.SetActive(false);
                m_CopyButton1.gameObject.SetActive(true);
            }

            // Set after ShowCoutDown, so it overrides that method's center-layout position. The x
            // value is 605 on a win and 485 on a loss.
            int mGapNum = data.IsWin ? 605 : 485;
            m_TimeDown.transform.localPosition = new Vector3(mGapNum, -325, 0);
            SetBtnName(data);
            // The right-button action is preferred as OneBtnCallBack. When the countdown expires,
            // Update calls OneBtnCallBack, so expiry performs the right button's action if one
            // exists and the center button's action otherwise.
            if (data.TwoRightBtnCallBack != null)
            {
                OneBtnCallBack = data.TwoRightBtnCallBack;
            }
            else if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }

            ShuJiuShangBao(data);
        }

        public void ShowJieSuanPanelType14(JieSuanData data)
        {
            // Shows the challenge result only on Challenge or Challenge_KF maps. On any other map
            // the window closes without showing anything.
            SceneUIClasses mapType = Global.GetMapSceneUIClass();
            if (mapType == SceneUIClasses.Challenge || mapType == SceneUIClasses.Challenge_KF)
            {
                CurrData = data;
                JieSuanType = 0;

                m_CenterUI.gameObject.SetActive(true);
                m_BanTouSprite.gameObject.SetActive(true);
                // Shows the MU2 texture and hides the back background and the arena card block,
                // which other center variants may use.
                m_MU2Texture.gameObject.SetActive(true);
                m_BackBgSprite.gameObject.SetActive(false);
                m_JingJiChangObj.SetActive(false);
                if (data.IsWin)
                {
                    m_CopyShengLi.SetActive(true);
                }
                else
                {
                    m_CopyZhandoushibai.SetActive(true);
                }
                GetCommonRewardList(data);
                ShowCoutDown();
                SetBtnName(data);
                if (data.OneBtnCallBack != null)
                {
                    OneBtnCallBack = data.OneBtnCallBack;
                }
            }
            else
            {
                Close();
            }
        }
        /// <summary>
        /// 结算界面type5
        /// </summary>
        /// <param name="data"></param>
        public void ShowJieSuanPanelType5(JieSuanData data, PlayerJingJiMiniData myData, PlayerJingJiMiniData enemyData, int paiMingChange)
        {
            // Arena result for the local and cross-server arena maps, with ranking cards. Any
            // other map closes the window.
            SceneUIClasses mapType = Global.GetMapSceneUIClass();
            switch (mapType)
            {
                case SceneUIClasses.JingJiChang:
                case SceneUIClasses.KuaFuJingJiChang:
                    {
                        CurrData = data;
                        JieSuanType = 0;
                        if (mapType == SceneUIClasses.JingJiChang || mapType == SceneUIClasses.KuaFuJingJiChang)
                            m_BanTouSprite.gameObject.SetActive(true);
                        else
                            m_BanTouSprite.gameObject.SetActive(false);

                        NGUITools.SetActive(m_LblJingJiAward.gameObject, true);


                        m_CenterUI.SetActive(true);
                        m_JingJiChangObj.SetActive(true);
                        m_CopyRewardLabel.gameObject.SetActive(false);
                        // Places the currency grid next to the arena cards rather than in its
                        // default position.
                        m_CopyCommonRewardGrid.gameObject.transform.localPosition = new Vector3(78, -241, 0);

                        // All three cards are hidden first. The branches below then switch on only
                        // the cards that apply to this outcome.
                        m_JJCObj1.SetActive(false);
                        m_JJCObj2.SetActive(false);
                        m_JJCObj3.SetActive(false);



                        if (data.IsWin)
                        {
                            m_CopyShengLi.SetActive(true);

                            // For a top-10 ranking with sharing on, the center action is moved to
                            // the right button: the right name and callback are taken from the
                            // center ones, and the center ones are cleared. Because
                            // data.OneBtnCallBack becomes null, the check further down keeps any
                            // earlier OneBtnCallBack. The caller's JieSuanData object is changed
                            // in place.
                            if (myData != null && myData.ranking <= 10 && ShareManager.ShareOpen == true && data.CenterBtnName != String.Empty && data.OneBtnCallBack != null)
                            {

                                data.RightBtnName = data.CenterBtnName;
                                data.CenterBtnName = null;
                                data.TwoRightBtnCallBack = data.OneBtnCallBack;
                                TwoRightBtnCallBack = data.TwoRightBtnCallBack;
                                data.OneBtnCallBack = null;
                            }


                            // A positive change means the ranking improved. The player card shows
                            // the new rank, and the opponent card shows the opponent's rank with
                            // its arrow sprite set to Down_01 and its bgSp child hidden.
                            if (paiMingChange > 0)
                            {
                                if (myData != null)
                                {
                                    m_JJCObj1.SetActive(true);

                                    m_JJCNameLb1.text = myData.roleName;
                                    m_JJCPaiHangLb1.text = Localization.Get("STR_PAIMINGZHUANGTAI5655") + myData.ranking.ToString();
                                    m_JJCRoleHeadImg1.ShowImage(PathUtils.GetOccupationHeadIcon((int)Global.CalcOriginalOccupationID(myData.occupationId)));
                                }
                                if (enemyData != null)
                                {
                                    m_JJCObj2.SetActive(true);
                                    m_JJCNameLb2.text = enemyData.roleName;
                                    Transform bg = m_JJCObj2.transform.FindChild("bgSp");
                                    if (bg != null)
                                        bg.gameObject.SetActive(false);
                                    Transform up = m_JJCObj2.transform.FindChild("upSp");
                                    if (up != null)
                                        up.GetComponent<UISprite>().spriteName = "Down_01";
                                    m_JJCPaiHangLb2.text = Localization.Get("STR_PAIMINGZHUANGTAI5655") + enemyData.ranking.ToString();
                                    m_JJCRoleHeadImg2.ShowImage(PathUtils.GetOccupationHeadIcon((int)Global.CalcOriginalOccupationID(enemyData.occupationId)));
                                }

                            }
                            else
                            {
                                if (myData != null)
                                {
                                    m_JJCObj3.SetActive(true);
                                    m_JJCNameLb3.text = myData.roleName;
                                    m_JJCPaiHangLb3.text = Localization.Get("STR_PAIMINGZHUANGTAI5655") + myData.ranking.ToString();
                                    m_JJCRoleHeadImg3.ShowImage(PathUtils.GetOccupationHeadIcon((int)Global.CalcOriginalOccupationID(myData.occupationId)));
                                }
                            }
                        }
                        else
                        {
                            m_CopyZhandoushibai.SetActive(true);
                            if (myData != null)
                            {
                                m_JJCObj3.SetActive(true);
                                m_JJCNameLb3.text = myData.roleName;
                                // On a loss the rank is shown as a bare number, without the
                                // localized prefix that the win cards use.
                                m_JJCPaiHangLb3.text = myData.ranking.ToString();
                                m_JJCRoleHeadImg3.ShowImage(PathUtils.GetOccupationHeadIcon((int)Global.CalcOriginalOccupationID(myData.occupationId)));
                            }
                        }
                        GetCommonRewardList(data);
                        ShowCoutDown();
                        // Moves the countdown so that it does not overlap the extra right button
                        // added for the share layout.
                        if (myData != null && myData.ranking <= 10 && ShareManager.ShareOpen == true)
                        {
                            m_TimeDown.transform.localPosition = new Vector3(490, -277, 0);
                        }
                        SetBtnName(data);
                        if (data.OneBtnCallBack != null)
                        {
                            OneBtnCallBack = data.OneBtnCallBack;
                        }
                        if (myData != null)
                        {
                            // Records the player's rank for statistics, but only when the player's
                            // data is present.
                            DataStatistics.g_RoundRank = myData.ranking;
                        }
                        break;
                    }
                default:
                    {
                        Close();
                        break;
                    }
            }


        }

        public void ShowChiSeYaoSai(JieSuanData data)
        {
            // Right-side result for the PKKing map. It shows the player's score and rank, currency
            // and item rewards, and the rank list with state 2 headers. On any other map the
            // window closes.
            SceneUIClasses mapType = Global.GetMapSceneUIClass();
            if (mapType != SceneUIClasses.PKKing)
            {
                Close();
                return;
            }
            m_RightUI.SetActive(true);
            // Set before SetBattleOver, which shows the center banner only when JieSuanType is not
            // 0. CurrData is not updated here. The blackBG handler passes CurrData in, and other
            // callers pass their own data.
            JieSuanType = 1;
            m_shengli1.gameObject.SetActive(true);

            m_BackBgSprite.gameObject.SetActive(true);
            SetBattleOver();
            ShowActivityPingJia(data, 1);

            CreateItemReward(data.ItemRewardList);
            // GetCommonRewardList returns true when no currency row was added. Together with an
            // empty item list, the player got nothing, so the failure label is shown. This variant
            // does not start the countdown.
            if (GetCommonRewardList(data) && data.ItemRewardList.Count <= 0)
            {
                m_ShiBaiLabel.gameObject.SetActive(true);
            }
            ShowActivityOtherPlayerRankInfo(2, data.ActivityData);
            SetBtnName(data);
            if (data.TwoLeftBtnCallBack != null)
            {
                TwoLeftBtnCallBack = data.TwoLeftBtnCallBack;
            }
            if (data.TwoRightBtnCallBack != null)
            {
                TwoRightBtnCallBack = data.TwoRightBtnCallBack;
            }
        }

        public void ShowJieSuanPanelType2(JieSuanData data)
        {
            // Right-side activity result with a win or lose banner, score and rank, rewards, the
            // state 1 rank headers, a countdown and Button1.
            CurrData = data;
            JieSuanType = 1;
            m_RightUI.SetActive(true);
            if (data.IsWin)
            {
                m_shengli1.SetActive(true);
            }
            else
            {
                m_shibai1.SetActive(true);
            }
            ShowActivityPingJia(data);
            // This check reads data.ItemRewardList.Count, so the list must not be null, even
            // though CreateItemReward itself accepts a null list.
            if (GetCommonRewardList(data) && data.ItemRewardList.Count == 0)
            {
                m_ShiBaiLabel.gameObject.SetActive(true);
            }
            CreateItemReward(data.ItemRewardList);
            ShowActivityOtherPlayerRankInfo(1, data.ActivityData);
            ShowCoutDown();

            m_Button1.gameObject.SetActive(true);
            SetBtnName(data);
            if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }
            ShuJiuShangBao(data);
        }

        public void ShowJieSuanPanelType3(JieSuanData data)
        {
            // Right-side result whose rewards are looked up from the AngelTempleAwardVO table by
            // the player's rank, rather than taken from the caller.
            CurrData = data;
            JieSuanType = 1;
            m_RightUI.SetActive(true);
            m_ChiSeYaoSaiTipsLabel.gameObject.SetActive(true);
            ListView<AngelTempleAwardVO> datas = ConfigVO<AngelTempleAwardVO>.Instance.GetDataList();

            // Award rows are indexed by rank minus 1. Every rank from 11 onward shares row index
            // 10. For example, rank 3 reads datas[2], and rank 25 reads datas[10]. An unranked
            // player (rank 0 or below) also reads datas[10]. This needs at least 11 configured rows.
            if (data.ActivityData.MyRankData.Rank >= 11 || data.ActivityData.MyRankData.Rank <= 0)
            {
                // The looked-up values are written back into data. The GetCommonRewardList and
                // CreateItemReward calls below then display them, so this step has to come first.
                data.ShengWangRewardNum = datas[10].ShengWang;
                data.JinBiRewardNum = datas[10].Gold;
                data.ItemRewardList = UIHelper.ParseRewardGoodsList(datas[10].Goods, 0, Int32.MaxValue);
            }
            else
            {
                data.ShengWangRewardNum = datas[data.ActivityData.MyRankData.Rank - 1].ShengWang;
                data.JinBiRewardNum = datas[data.ActivityData.MyRankData.Rank - 1].Gold;
                data.ItemRewardList = UIHelper.ParseRewardGoodsList(datas[data.ActivityData.MyRankData.Rank - 1].Goods, 0, Int32.MaxValue);
            }

            SetBattleOver();
            ShowActivityOtherPlayerRankInfo(3, data.ActivityData);
            // Mode 2 makes ShowActivityPingJia show DParam01 as a percentage when it is non-zero,
            // which matches the damage-percent headers of state 3.
            ShowActivityPingJia(data, 2);
            if (GetCommonRewardList(data) && data.ItemRewardList.Count == 0)
            {
                m_ShiBaiLabel.gameObject.SetActive(true);
            }
            CreateItemReward(data.ItemRewardList);
            ShowCoutDown();

            m_Button1.gameObject.SetActive(true);
            SetBtnName(data);
            if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }
            ShuJiuShangBao(data);
        }

        public void ShowJieSuanPanelType4(JieSuanData data)
        {
            // Right-side result for the blood castle or demon maps. It adds VIP bonus rows and a
            // reward multiplier choice, and it waits for Button4 instead of counting down.
            CurrData = data;
            JieSuanType = 1;
            m_RightUI.SetActive(true);
            SetBattleOver();
            isXueSe = true;
            ShowActivityOtherPlayerRankInfo(data.ActivityData);
            ShowActivityPingJia(data);
            // With no rewards at all, the failure label is shown and the multiplier choice is not
            // offered. Otherwise ChooseState starts at 1 and the multiplier toggles appear.
            if (GetCommonRewardList(data) && data.ItemRewardList.Count == 0)
            {
                m_ShiBaiLabel.gameObject.SetActive(true);
            }
            else
            {
                ChooseState = 1;
                ShowDuoBeiUI(data);
            }
            int IncreaseNum = 0;
            int jinbiNum = 0;
            int jingyanNum = 0;
            // Map type picks the VIP table: 2 for BloodCastle and 3 for Demon. On any other map
            // IncreaseNum stays 0, so no VIP rows are added.
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.BloodCastle)
            {
                IncreaseNum = GetVIPAddCoefficient(2);
            }
            else if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.Demon)
            {
                IncreaseNum = GetVIPAddCoefficient(3);
            }

            // The bonus is the reward times the percent, truncated. For example, 5000 gold at 20
            // percent gives (int)(5000 × 0.2) = 1000.
            jinbiNum = (int)(data.JinBiRewardNum * (IncreaseNum / 100.0f));
            jingyanNum = (int)(data.JingYanRewardNum * (IncreaseNum / 100.0f));

            if (jingyanNum > 0 || jinbiNum > 0)
            {
                m_ActivityVIPHuoDeJiangLiLabel.SetActive(true);
                m_ActivityVIPCommonRewardGrid.gameObject.SetActive(true);
            }

            // CreateVipReward adds nothing when both numbers are 0, so it can be called
            // unconditionally.
            CreateVipReward(jinbiNum, jingyanNum, m_ActivityVIPCommonRewardGrid);
            m_ActivityTmpGridObj.Reposition();

            CreateItemReward(data.ItemRewardList);
            // No ShowCoutDown is called in this variant, and the flag is cleared explicitly. The
            // window therefore stays open until Button4 triggers OneBtnCallBack with the chosen
            // ChooseState.
            ShowDaoJiShi = false;
            m_Button4.gameObject.SetActive(true);
            if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }
            ShuJiuShangBao(data);
        }

        /// <summary>
        /// Shows the single, double and triple toggles. It updates the cost display, ChooseState
        /// and the multiplier badge on the experience reward row whenever a toggle changes.
        /// </summary>
        private void ShowDuoBeiUI(JieSuanData data)
        {
            GetGameObject("DoubleAward").SetActive(true);
            // One delegate list is shared by all three toggles. Any change re-runs the whole
            // handler, which checks DanBei, then ShuangBei, then SanBei, and acts on the first one
            // that is on.
            var changeEvent = new List<EventDelegate>();
            changeEvent.Add(new EventDelegate(() =>
            {
                // ZhiHuiShenQuan holds the item id in field 0, the item cost for double in field 1
                // and the item cost for triple in field 2. When the player holds at least that
                // many items, the item icon and count are shown. Otherwise the data's own cost is
                // shown. For example, with fields 1 and 2 equal to 2 and 5 and three items held,
                // double shows 2 and triple falls back to SanBeiXiaoHaoZuanShiNum.
                String[] reduceNum = ConfigSystemParam.GetSystemParamByName("ZhiHuiShenQuan", true).Split(',');
                int shenquanNum = 0;
                if (reduceNum.Length >= 1)
                {
                    shenquanNum = GoodsManager.GetTotalGoodsCountByID(Global.SafeConvertToInt32(reduceNum[0]));
                    GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(Global.SafeConvertToInt32(reduceNum[0]));
                    m_ShenQuan.URL = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", goodVO.IconCode);
                }

                // Single costs nothing. The label is set to 0, ChooseState to 1, and the badge on
                // the experience row is hidden.
                if (GetToggle("DanBei").value)
                {
                    m_ShenQuan.gameObject.SetActive(false);
                    GetGameObject("Sprite").SetActive(true);
                    GetLabel("ReduceZuanShiNum").text = "0";
                    ChooseState = 1;
                    if (ExpAwardItem != null)
                    {
                        ExpAwardItem.transform.FindChild("DuoBeiIcon").gameObject.SetActive(false);
                    }
                }
                else if (GetToggle("ShuangBei").value)
                {
                    if (reduceNum.Length >= 2 && shenquanNum >= Global.SafeConvertToInt32(reduceNum[1]))
                    {
                        m_ShenQuan.gameObject.SetActive(true);
                        GetGameObject("Sprite").SetActive(false);
                        GetLabel("ReduceZuanShiNum").text = "" + reduceNum[1];
                    }
                    else
                    {
                        m_ShenQuan.gameObject.SetActive(false);
                        GetGameObject("Sprite").SetActive(true);
                        GetLabel("ReduceZuanShiNum").text = "" + data.ShuangBeiXiaoHaoZuanShiNum;

                    }
                    // ChooseState becomes 2 whichever cost was shown. The choice of currency is
                    // left to the callback that receives it.
                    ChooseState = 2;
                    if (ExpAwardItem != null)
                    {
                        ExpAwardItem.transform.FindChild("DuoBeiIcon").gameObject.SetActive(true);
                        ExpAwardItem.transform.FindChild("DuoBeiIcon").GetComponent<UISprite>().spriteName = "X2";
                    }
                }
                else if (GetToggle("SanBei").value)
                {
                    if (reduceNum.Length >= 3 && shenquanNum >= Global.SafeConvertToInt32(reduceNum[2]))
                    {
                        m_ShenQuan.gameObject.SetActive(true);
                        GetGameObject("Sprite").SetActive(false);
                        GetLabel("ReduceZuanShiNum").text = "" + reduceNum[2];
                    }
                    else
                    {
                        m_ShenQuan.gameObject.SetActive(false);
                        GetGameObject("Sprite").SetActive(true);
                        GetLabel("ReduceZuanShiNum").text = "" + data.SanBeiXiaoHaoZuanShiNum;
                    }
                    ChooseState = 3;
                    if (ExpAwardItem != null)
                    {
                        ExpAwardItem.transform.FindChild("DuoBeiIcon").gameObject.SetActive(true);
                        ExpAwardItem.transform.FindChild("DuoBeiIcon").GetComponent<UISprite>().spriteName = "X3";
                    }
                }
            }));
            // The same list is assigned to all three toggles. DanBei is then turned on last, so
            // single is the initial choice and matches the ChooseState 1 set by the caller.
            GetToggle("DanBei").onChange = changeEvent;
            GetToggle("ShuangBei").onChange = changeEvent;
            GetToggle("SanBei").onChange = changeEvent;
            GetToggle("DanBei").value = true;
        }
        public void ShowJieSuanPanelType13(FuBenTongGuanDataForTeam fuBenTongGuanData)
        {
            // Builds its own JieSuanData from the team clear data. If that data is null, the
            // rewards stay at their defaults and only the Close button and rank headers are shown.
            JieSuanData data = new JieSuanData();
            if (fuBenTongGuanData != null)
            {
                data.JingYanRewardNum = System.Convert.ToInt32(fuBenTongGuanData.nAddExp);
                data.JinBiRewardNum = System.Convert.ToInt32(fuBenTongGuanData.nAddMoney);
                data.ItemRewardList = fuBenTongGuanData.pGoodsList;
            }
            data.CenterBtnName = Localization.Get("STR_Close");

            // The center button closes this window through TMUITool, so this variant ignores any
            // callback supplied from outside.
            data.OneBtnCallBack = delegate (int ss)
            {
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, false, false, true);
            };

            CurrData = data;
            JieSuanType = 1;
            m_RightUI.SetActive(true);
            SetBattleOver();

            m_Label01.text = Localization.Get("STR_DENGJI329");
            m_Label02.text = Localization.Get("STR_SHAGUAISHULIANG5656");

            if (fuBenTongGuanData != null && fuBenTongGuanData.pPlayerTongGuanDataList != null)
            {
                // Sorts descending by monsters killed. For example, p1 with 5 and p2 with 8
                // returns 3, which places p2 first.
                fuBenTongGuanData.pPlayerTongGuanDataList.Sort(delegate (SingleTongGuanData p1, SingleTongGuanData p2)
                {
                    return p2.nKilledMonsterCount - p1.nKilledMonsterCount; // 需求是按照杀怪数量
                });

                m_MyRankLabel.text = Localization.Get("STR_WODEPAIMING140");
                m_MyJiFenLabel.text = Localization.Get("STR_WODELUGUAI340");
                // The rank is the position after sorting and starts at 1. Equal kill counts still
                // get consecutive ranks.
                int i = 1;
                foreach (SingleTongGuanData singleTongGuanData in fuBenTongGuanData.pPlayerTongGuanDataList)
                {
                    // Each entry clones the RankItem template into the rank grid and renames the
                    // clone to its rank.
                    GameObject rankItemObj = NGUITools.AddChild(m_RankGrid.gameObject, m_RankItem);
                    rankItemObj.SetActive(true);
                    rankItemObj.name = i.ToString();
                    UILabel mingCiLabel = GetLabel(MingCiLabel, rankItemObj);
                    mingCiLabel.text = i.ToString();
                    UILabel nameLabel = GetLabel(NameLabel, rankItemObj);
                    nameLabel.text = singleTongGuanData.strRoleName;
                    UILabel zhanMengLabel = GetLabel(ZhanMengLabel, rankItemObj);
                    zhanMengLabel.text = !string.IsNullOrEmpty(singleTongGuanData.strZhanMengName) ? singleTongGuanData.strZhanMengName : Localization.Get("STR_Common_None");
                    UILabel oneLabel = GetLabel(OneLabel, rankItemObj);
                    UILabel twoLabel = GetLabel(TwoLabel, rankItemObj);
                    oneLabel.text = Global.SetLevel(singleTongGuanData.nLevel, false, false);
                    twoLabel.text = singleTongGuanData.nKilledMonsterCount.ToString();

                    GameObject bgSelObj = null;
                    if (rankItemObj.transform.Find("BgSel"))
                    {
                        bgSelObj = rankItemObj.transform.Find("BgSel").gameObject;
                    }

                    // The player's own row is recolored, its BgSel child is shown, and its rank
                    // and kill count are copied into the my-rank labels. If the player is absent
                    // from the list, those labels keep their prior text.
                    if (singleTongGuanData.nRoleID == Global.Data.RoleID)
                    {
                        m_MyRankLabelValue.text = i.ToString();
                        m_MyJiFenLabelValue.text = singleTongGuanData.nKilledMonsterCount.ToString();
                        mingCiLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        nameLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        zhanMengLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        oneLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        twoLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        if (bgSelObj)
                        {
                            bgSelObj.SetActive(true);
                        }
                    }
                    else
                    {
                        mingCiLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        nameLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        zhanMengLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        oneLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        twoLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        if (bgSelObj)
                        {
                            bgSelObj.SetActive(false);
                        }
                    }

                    UISprite bg = GetSprite(Bg, rankItemObj);
                    i++;
                }
                // Repositions once, after all rows have been added, so the grid lays them out in
                // child order.
                m_RankGrid.Reposition();
            }

            GetCommonRewardList(data);
            ShowCoutDown();

            CreateItemReward(data.ItemRewardList);
            m_Button1.gameObject.SetActive(true);
            SetBtnName(data);
            if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }
            ShuJiuShangBao(data);
        }

        /// <summary>
        /// 狼魂要塞结算数据
        /// </summary>
        /// <param name="result"></param>
        public void ShowJieSuanPanelType9(CopyWolfResultData result)
        {
            // Right-side result built from wolf-fortress data. A null result is logged and nothing
            // is shown, and the window stays open.
            if (result == null)
            {
                Debug.LogError("狼魂要塞结算数据为null");
                return;
            }

            // Takes the local player's own entry for rewards. The experience, gold and element
            // values are cast to int for JieSuanData.
            CopyWolfResultDataInfo info = result.GetDataByRoleID(Global.Data.RoleID);

            JieSuanData data = new JieSuanData();
            data.JingYanRewardNum = (int)info.Exp;
            data.LingJingRewardNum = (int)info.Golds;
            data.YuanSuFenMoNum = (int)info.YuanSuFenMo;
            data.ItemRewardList = info.DropGoods;
            data.ActivityData = null;
            // A Result of 1 counts as a win, and any other value counts as a loss.
            data.IsWin = result.Result == 1;
            data.CenterBtnName = Localization.Get("STR_Close");

            data.OneBtnCallBack = delegate (int s)
            {
                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, false, false, true);
            };

            CurrData = data;
            JieSuanType = 1;
            m_RightUI.SetActive(true);
            SetBattleOver();
            // Sorts descending by score. For example, p1 with 120 and p2 with 90 gives 90 - 120 =
            // -30, so p1 comes first.
            result.ResultList.Sort(delegate (CopyWolfResultDataInfo p1, CopyWolfResultDataInfo p2)
            {
                return (int)(p2.Score - p1.Score);
            });

            m_MyRankLabel.text = Localization.Get("STR_WODEPAIMING140");
            m_MyJiFenLabel.text = Localization.Get("STR_LUGUAISHULIANG341");
            m_Label01.text = Localization.Get("STR_LUGUAISHULIANG342");
            // Only one score column is used. The second header and every row's second cell are set
            // to empty.
            m_Label02.text = "";
            int i = 1;
            for (int k = 0; k < result.ResultList.Count; k++)
            {
                CopyWolfResultDataInfo singleData = result.ResultList[k];

                GameObject rankItemObj = NGUITools.AddChild(m_RankGrid.gameObject, m_RankItem);
                rankItemObj.SetActive(true);
                rankItemObj.name = i.ToString();
                UILabel mingCiLabel = GetLabel(MingCiLabel, rankItemObj);
                mingCiLabel.text = i.ToString();
                UILabel nameLabel = GetLabel(NameLabel, rankItemObj);
                nameLabel.text = singleData.RoleName;
                UILabel zhanMengLabel = GetLabel(ZhanMengLabel, rankItemObj);
                zhanMengLabel.text = !string.IsNullOrEmpty(singleData.ZhangMengName) ? singleData.ZhangMengName : Localization.Get("STR_Common_None");
                UILabel oneLabel = GetLabel(OneLabel, rankItemObj);
                UILabel twoLabel = GetLabel(TwoLabel, rankItemObj);
                oneLabel.text = singleData.Score.ToString();
                twoLabel.text = "";

                GameObject bgSelObj = null;
                if (rankItemObj.transform.Find("BgSel"))
                {
                    bgSelObj = rankItemObj.transform.Find("BgSel").gameObject;
                }

                if (singleData.RoleId == Global.Data.RoleID)
                {
                    m_MyRankLabelValue.text = i.ToString();
                    m_MyJiFenLabelValue.text = singleData.Score.ToString();
                    mingCiLabel.color = TMUITool.HexToColorEx(0x3EB431);
                    nameLabel.color = TMUITool.HexToColorEx(0x3EB431);
                    zhanMengLabel.color = TMUITool.HexToColorEx(0x3EB431);
                    oneLabel.color = TMUITool.HexToColorEx(0x3EB431);
                    twoLabel.color = TMUITool.HexToColorEx(0x3EB431);
                    if (bgSelObj)
                    {
                        bgSelObj.SetActive(true);
                    }
                }
                else
                {
                    mingCiLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    nameLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    zhanMengLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    oneLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    twoLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    if (bgSelObj)
                    {
                        bgSelObj.SetActive(false);
                    }
                }

                UISprite bg = GetSprite(Bg, rankItemObj);
                i++;
            }
            m_RankGrid.Reposition();
            GetCommonRewardList(data);
            ShowCoutDown();

            CreateItemReward(data.ItemRewardList);
            m_Button1.gameObject.SetActive(true);
            SetBtnName(data);
            if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }
            ShuJiuShangBao(data);
        }

        /// <summary>
        /// 狼魂要塞结算数据
        /// </summary>
        /// <param name="data"></param>
        [Obsolete]
        public void ShowJieSuanPanelType9(JieSuanData data)
        {
            // Older center-layout variant of the wolf-fortress result that takes prepared data. It
            // shows a win or lose banner, currency rewards, a countdown and one button.
            CurrData = data;
            JieSuanType = 0;

            m_CenterUI.SetActive(true);
            FuBenVO pConfig = ConfigVO<FuBenVO>.Instance.GetData(data.CopyId);
            if (pConfig != null)
            {
                //触发完成后CG
                if (pConfig.FinishCG > 0)
                    Super.CgCtrl.TriggleCgEvent(pConfig.FinishCG);
            }
            if (data.IsWin)
            {
                m_CopyShengLi.SetActive(true);
            }
            else
            {
                m_CopyZhandoushibai.SetActive(true);
                m_CopyShiBaiLabel.gameObject.SetActive(true);
            }
            GetCommonRewardList(data);
            ShowCoutDown();

            m_CopyButton1.gameObject.SetActive(true);
            SetBtnName(data);
            if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }
            ShuJiuShangBao(data);
        }

        public void ShowJieSuanPanelType11(BingHuoResultData data)
        {
            // Right-side result from BingHuoResultData. It has two color-coded sides, a rank list,
            // currency and item rewards, and an optional share button for the winner ranked first.
            JieSuanType = 1;
            m_RightUI.SetActive(true);
            m_Label01.text = Localization.Get("STR_SHARENSHULIANG5658");
            m_Label02.text = Localization.Get("STR_GERENJIFEN353");
            // Default action for the center button and for countdown expiry: run the NPC script. A
            // share setup below can replace it.
            OneBtnCallBack = delegate (int e)
            {
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            };
            ShowCoutDown();
            // A bSucceed of 1 shows the win banner and 0 the loss banner. Any other value shows
            // the neutral ending banner.
            if (data.bSucceed == 1)
            {
                m_shengli1.SetActive(true);
            }
            else if (data.bSucceed == 0)
            {
                m_shibai1.SetActive(true);
            }
            else
            {
                m_JieShuCenter.SetActive(true);
            }

            JieSuanData mData = new JieSuanData();
            mData.JinBiRewardNum = data.nMoneyAward;
            mData.JingYanRewardNum = data.nExpAward;
            DataStatistics.g_GetExp = data.nExpAward;
            DataStatistics.g_GetMoney = data.nMoneyAward;
            // g_GetMoney2 is added to, whereas the other statistics are overwritten. This variant
            // does not call ShuJiuShangBao, so the values are set here.
            DataStatistics.g_GetMoney2 += data.nMoneyAward;
            mData.ShengWangRewardNum = data.nBraveAward;
            DataStatistics.g_GetShengWang = data.nBraveAward;

            // Passes the right-side grid explicitly. This skips the branch in GetCommonRewardList
            // that activates the reward caption.
            GetCommonRewardList(mData, m_CommonRewardGrid);

            if (data.dicGoods == null || (data.dicGoods != null && data.dicGoods.Count == 0))
            {
                m_DaoJuJiangLiLabel.gameObject.SetActive(false);
            }

            // With no experience, no money and no goods, a failure message is shown and the
            // multiplier panel is hidden.
            if (data.nExpAward == 0 && data.nMoneyAward == 0)
            {
                if (data.dicGoods == null || data.dicGoods.Count == 0)
                {
                    m_ShiBaiLabel.gameObject.SetActive(true);
                    m_ShiBaiLabel.text = Localization.Get("STR_HENYIHANYOUYUNIN5659");
                    GetGameObject("DoubleAward").SetActive(false);
                }
            }
            string goodsStr = string.Empty;

            // Turns the goods map into the "id,count|" text that ParseRewardGoodsList reads. For
            // example, {1001:2, 1002:5} becomes "1001,2|1002,5|".
            if (data.dicGoods != null)
            {
                foreach (KeyValuePair<int, int> var in data.dicGoods)
                {
                    goodsStr += var.Key + "," + var.Value + "|";
                }
                List<GoodsData> list = UIHelper.ParseRewardGoodsList(goodsStr);
                CreateItemReward(list, m_ItemRewardGrid);
            }

            bool isFirstLevel = false;
            for (int i = 0; i < data.pBingHuoResultList.Count; i++)
            {
                BingHuoResult tongGuanData = data.pBingHuoResultList[i];
                GameObject rankItemObj = NGUITools.AddChild(m_RankGrid.gameObject, m_RankItem);
                rankItemObj.SetActive(true);
                // Row names are padded to three digits, so rank 7 becomes "007", and names compare
                // in rank order against, for example, "012".
                rankItemObj.name = string.Format("{0:000}", tongGuanData.nPaiMing);
                UILabel mingCiLabel = GetLabel(MingCiLabel, rankItemObj);
                mingCiLabel.text = tongGuanData.nPaiMing.ToString();
                UILabel nameLabel = GetLabel(NameLabel, rankItemObj);
                nameLabel.text = tongGuanData.strRoleName;
                UILabel zhanMengLabel = GetLabel(ZhanMengLabel, rankItemObj);
                if (string.IsNullOrEmpty(tongGuanData.strGuildName))
                    zhanMengLabel.text = Localization.Get("STR_Common_None");
                else
                    zhanMengLabel.text = tongGuanData.strGuildName;

                UILabel oneLabel = GetLabel(OneLabel, rankItemObj);
                UILabel twoLabel = GetLabel(TwoLabel, rankItemObj);
                oneLabel.text = tongGuanData.nKilledMonsterCount.ToString();
                twoLabel.text = tongGuanData.nSelfPoint.ToString();
                if (tongGuanData.nRoleID == Global.Data.RoleID)
                {
                    if (rankItemObj.transform.Find("BgSel"))
                    {
                        rankItemObj.transform.Find("BgSel").gameObject.SetActive(true);
                    }
                    // Remembers whether the player's own row is rank 1, which enables the share
                    // button below.
                    isFirstLevel = (tongGuanData.nPaiMing == 1 ? true : false);

                    m_MyJiFenLabelValue.text = tongGuanData.nSelfPoint.ToString();
                    m_MyRankLabelValue.text = tongGuanData.nPaiMing.ToString();
                }
                else
                {
                    if (rankItemObj.transform.Find("BgSel"))
                    {
                        rankItemObj.transform.Find("BgSel").gameObject.SetActive(false);
                    }
                }
                // 0 是蓝色阵营 1 是红色
                if (tongGuanData.nPlayerSide == 0)
                {
                    mingCiLabel.color = TMUITool.HexToColorEx(0x3CA2E9);
                    nameLabel.color = TMUITool.HexToColorEx(0x3CA2E9);
                    zhanMengLabel.color = TMUITool.HexToColorEx(0x3CA2E9);
                    oneLabel.color = TMUITool.HexToColorEx(0x3CA2E9);
                    twoLabel.color = TMUITool.HexToColorEx(0x3CA2E9);
                    if (rankItemObj.transform.Find("BgBlue") && rankItemObj.transform.Find("BgRed"))
                    {
                        rankItemObj.transform.Find("BgBlue").gameObject.SetActive(true);
                        rankItemObj.transform.Find("BgRed").gameObject.SetActive(false);
                    }
                }
                else if (tongGuanData.nPlayerSide == 1)
                {
                    mingCiLabel.color = TMUITool.HexToColorEx(0xE24B35);
                    nameLabel.color = TMUITool.HexToColorEx(0xE24B35);
                    zhanMengLabel.color = TMUITool.HexToColorEx(0xE24B35);
                    oneLabel.color = TMUITool.HexToColorEx(0xE24B35);
                    twoLabel.color = TMUITool.HexToColorEx(0xE24B35);
                    if (rankItemObj.transform.Find("BgBlue") && rankItemObj.transform.Find("BgRed"))
                    {
                        rankItemObj.transform.Find("BgBlue").gameObject.SetActive(false);
                        rankItemObj.transform.Find("BgRed").gameObject.SetActive(true);
                    }

                }

                UISprite bg = GetSprite(Bg, rankItemObj);
            }
            // Rank 1 with sharing on makes Button1 a share button. eventType is set to 1, so
            // countdown expiry closes the window and runs the NPC script. The share window's close
            // callback restores the main UI and also runs the script, and Button3 becomes the
            // close action.
            if (isFirstLevel && ShareManager.ShareOpen)
            {
                m_Button1.gameObject.SetActive(ShareManager.ShareOpen);
                m_Button1.Text = Localization.Get("STR_XUANYAOYIXIA225");

                eventType = 1;
                OneBtnCallBack = delegate (int s)
                {
                    TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_SharePanel, true, false, true);
                    TMUITool.SetUICloseCallBack(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_SharePanel,
                    delegate ()
                    { UISceneManager.Instance.HideUIScene(); if (GameUIFrameLogic.GetInstance().m_MainUILogic != null) { GameUIFrameLogic.GetInstance().m_MainUILogic.SetVisibleState(true); } GameInstance.Game.SpriteRunNPCScript(1000000, 10); }
                    );
                    SharePanelUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_SharePanel) as SharePanelUILogic;
                    if (logic != null && logic.isOpen())
                    {
                        // Chooses the share type from the map. Maps that match neither branch open
                        // the share window without calling InitData.
                        if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1) == SceneUIClasses.TieXueLuJing || Global.GetMapSceneUIClass() == SceneUIClasses.DragonBattle)
                        {
                            logic.InitData(ShareType.ShareType_TieXueLuJing, 1);
                        }
                        else if (Global.GetMapSceneUIClass() == SceneUIClasses.WangZheXiaGu)
                        {
                            logic.InitData(ShareType.ShareType_BingHuoZhanGe, 1);
                        }
                    }
                };
                TwoRightBtnCallBack = delegate (int s)
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                };
                m_Button3.gameObject.SetActive(true);
                m_Button3.Text = Localization.Get("STR_Close");
            }
            else
            {
                m_Button1.gameObject.SetActive(true);
                m_Button1.Text = Localization.Get("STR_Close");
            }

            // If the player's row was missing, the my-score and my-rank labels are still empty
            // here and receive the localized "none" text.
            if (m_MyJiFenLabelValue.text.Equals(string.Empty))
            {
                m_MyJiFenLabelValue.text = Localization.Get("STR_Common_None");
            }
            if (m_MyRankLabelValue.text.Equals(string.Empty))
            {
                m_MyRankLabelValue.text = Localization.Get("STR_Common_None");
            }

            // Overrides the countdown position that ShowCoutDown set near the start of this
            // method.
            m_TimeDown.transform.localPosition = new Vector3(558, -275, 0);
        }

        public void ShowCastleWarJieSuan(JieSuanData data)
        {
            // Right-side castle war result with the state 4 rank list, currency and item rewards,
            // a countdown, and a line naming the winning guild when one is supplied.
            CurrData = data;
            JieSuanType = 1;
            m_RightUI.SetActive(true);
            SetBattleOver();

            ShowActivityOtherPlayerRankInfo(4, data.ActivityData);
            if (GetCommonRewardList(data) && data.ItemRewardList.Count == 0)
            {
                m_ShiBaiLabel.gameObject.SetActive(true);
            }

            m_ActivityTmpGridObj.Reposition();
            ShowCoutDown();
            CreateItemReward(data.ItemRewardList);
            ShowDaoJiShi = true;
            SetBtnName(data);

            // SMyAwardParam1 is used as the guild name. Cross-server castle wars use a different
            // localized format string.
            if (!string.IsNullOrEmpty(data.ActivityData.SMyAwardParam1))
            {
                m_CastleWarWinBHNameLabel.gameObject.SetActive(true);
                if (Global.IsKuaFuLuoLanChengZhan(-1))
                {
                    m_CastleWarWinBHNameLabel.text = string.Format(Localization.Get("STR_GONGXIZHANMENGCHENGGONG335"), data.ActivityData.SMyAwardParam1);
                }
                else
                {
                    m_CastleWarWinBHNameLabel.text = string.Format(Localization.Get("STR_GONGXIZHANMENGCHENGGONG5660"), data.ActivityData.SMyAwardParam1);

                }
            }

            if (data.OneBtnCallBack != null)
            {
                OneBtnCallBack = data.OneBtnCallBack;
            }
        }

        /// <summary>
        /// 获取VIP增加益系数
        /// </summary>
        public int GetVIPAddCoefficient(int copyType)
        {
            // Returns the VIP bonus percent for copy type 1, 2 or 3. It returns 0 when the VIP
            // level is 0 or lower, when the copy type is unknown, or when no tier is low enough.
            int vipPercent = 0;
            if (Global.Data.roleData.VIPLevel <= 0)
            {
                return vipPercent;
            }
            string[] vipJingYan = null;
            if (copyType == 1)
            {
                vipJingYan = ConfigSystemParam.GetSystemParamByName("VIPJingYanFuBen", true).Split('|');
            }
            else if (copyType == 2)
            {
                vipJingYan = ConfigSystemParam.GetSystemParamByName("VIPXueSeChengBao", true).Split('|');
            }
            else if (copyType == 3)
            {
                vipJingYan = ConfigSystemParam.GetSystemParamByName("VIPEMoGuangChang", true).Split('|');
            }
            if (vipJingYan != null)
            {
                // Tiers are "level,percent" pairs separated by '|' and are scanned from the last
                // one. The first tier whose level is at most the VIP level wins. For example,
                // "1,10|3,20|5,30" at VIP 4 gives 20. This picks the highest tier only if the
                // config lists levels in ascending order.
                for (int i = vipJingYan.Length - 1; i >= 0; i--)
                {
                    if (int.Parse(vipJingYan[i].Split(',')[0]) <= Global.Data.roleData.VIPLevel)
                    {
                        vipPercent = int.Parse(vipJingYan[i].Split(',')[1]);
                        break;
                    }
                }
            }
            return vipPercent;
        }

        public void CreateVipReward(int jinbiNum, int jingyanNum, UIGrid rewardGrid)
        {
            // Adds a gold row and an experience row to the given grid for the positive amounts
            // only, then repositions the grid. When both amounts are 0 or lower, nothing is added.
            if (jinbiNum <= 0 && jingyanNum <= 0)
            {
                return;
            }
            if (jinbiNum > 0)
            {
                GameObject jinbiItemObj = NGUITools.AddChild(rewardGrid.gameObject, m_CopyCommonReward);
                jinbiItemObj.SetActive(true);
                Transform itemIcon = jinbiItemObj.transform.GetChild(0);
                itemIcon.GetComponent<UISprite>().spriteName = "Gold";
                itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                jinbiItemObj.GetComponentInChildren<UILabel>().text = jinbiNum.ToString();
                // Scaling is applied after MakePixelPerfect, which resets the sprite to its native
                // size, so the icon ends at 80 percent of that size.
                itemIcon.localScale = 0.8f * Vector3.one;
            }
            if (jingyanNum > 0)
            {
                GameObject jingyanItemObj = NGUITools.AddChild(rewardGrid.gameObject, m_CopyCommonReward);
                jingyanItemObj.SetActive(true);
                Transform itemIcon = jingyanItemObj.transform.GetChild(0);
                itemIcon.GetComponent<UISprite>().spriteName = "exp";
                itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                jingyanItemObj.GetComponentInChildren<UILabel>().text = jingyanNum.ToString();
                itemIcon.localScale = 0.8f * Vector3.one;
            }
            rewardGrid.Reposition();
        }

        /// <summary>
        /// Adds one row to the grid for each positive currency in data and returns true when none
        /// was added. Callers use the return value together with an empty item list to show the
        /// failure label.
        /// </summary>
        public bool GetCommonRewardList(JieSuanData data, UIGrid rewardGrid = null)
        {
            if (rewardGrid == null)
            {
                // Without an explicit grid, JieSuanType picks the center or right-side grid. Only
                // the right-side case also switches on the reward caption.
                if (JieSuanType == 0)
                {
                    rewardGrid = m_CopyCommonRewardGrid;
                }
                else
                {
                    rewardGrid = m_CommonRewardGrid;
                    m_HuoDeJiangLiLabel.gameObject.SetActive(true);
                }
            }
            rewardGrid.gameObject.SetActive(true);
            // Keyed by reward type, so each type yields at most one row.
            Dictionary<int, int> rewardList = new Dictionary<int, int>();

            // Experience and gold statistics are overwritten on every call, even when the values
            // are 0.
            DataStatistics.g_GetExp = data.JingYanRewardNum;

            DataStatistics.g_GetMoney = data.JinBiRewardNum;

            if (data.JinBiRewardNum > 0)
            {
                rewardList.Add((int)CommonRewardType.JinBi, data.JinBiRewardNum);
            }

            if (data.ZiJinRewardNum > 0)
            {
                rewardList.Add((int)CommonRewardType.ZhanMengZiJin, data.ZiJinRewardNum);
            }
            if (data.JingYanRewardNum > 0)
            {
                rewardList.Add((int)CommonRewardType.JingYan, data.JingYanRewardNum);
            }
            if (data.MoTieRewardNum > 0)
            {
                rewardList.Add((int)CommonRewardType.MoTie, data.MoTieRewardNum);
            }
            if (data.ZhanGongRewardNum > 0)
            {
                rewardList.Add((int)CommonRewardType.ZhanGong, data.ZhanGongRewardNum);

                DataStatistics.g_GetZhanGong = data.ZhanGongRewardNum;
            }
            if (data.ChengJiuRewardNum > 0)
            {
                rewardList.Add((int)CommonRewardType.ChengJiu, data.ChengJiuRewardNum);
            }
            if (data.ShengWangRewardNum > 0)
            {
                rewardList.Add((int)CommonRewardType.ShengWang, data.ShengWangRewardNum);
                // ShengWang and Brave rewards both write g_GetYongZheBi. When both are positive,
                // the Brave value is the one that remains.
                DataStatistics.g_GetYongZheBi = data.ShengWangRewardNum;
            }
            if (data.BraveRewardNum > 0)
            {
                rewardList.Add((int)CommonRewardType.YongZheBi, data.BraveRewardNum);
                DataStatistics.g_GetYongZheBi = data.BraveRewardNum;
            }
            if (data.LingJingRewardNum > 0)
            {
                rewardList.Add((int)CommonRewardType.LingJingBi, data.LingJingRewardNum);
            }

            if (data.YuanSuFenMoNum > 0)
            {
                rewardList.Add((int)CommonRewardType.YuanSuFenMo, data.YuanSuFenMoNum);
            }
            foreach (KeyValuePair<int, int> var in rewardList)
            {
                GameObject itemObj = NGUITools.AddChild(rewardGrid.gameObject, m_CopyCommonReward);
                itemObj.SetActive(true);
                Transform itemIcon = itemObj.transform.GetChild(0);
                CommonRewardType commonRewardType = (CommonRewardType)(var.Key);
                switch (commonRewardType)
                {
                    case CommonRewardType.JinBi:
                        itemIcon.GetComponent<UISprite>().spriteName = "Gold";
                        itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                        itemObj.GetComponentInChildren<UILabel>().text = var.Value.ToString();
                        break;
                    case CommonRewardType.ZhanMengZiJin:
                        itemIcon.GetComponent<UISprite>().spriteName = "ZhanMengJiJin";
                        itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                        itemObj.GetComponentInChildren<UILabel>().text = var.Value.ToString();
                        break;
                    case CommonRewardType.JingYan:
                        itemIcon.GetComponent<UISprite>().spriteName = "exp";
                        itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                        itemObj.GetComponentInChildren<UILabel>().text = var.Value.ToString();
                        // The experience row is remembered so that the multiplier toggles in
                        // ShowDuoBeiUI can show the X2 or X3 badge on it.
                        ExpAwardItem = itemObj;
                        break;
                    case CommonRewardType.MoTie:
                        itemIcon.GetComponent<UISprite>().spriteName = "Motie";
                        itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                        itemObj.GetComponentInChildren<UILabel>().text = var.Value.ToString();
                        break;
                    case CommonRewardType.ZhanGong:
                        itemIcon.GetComponent<UISprite>().spriteName = "Zhangong";
                        itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                        itemObj.GetComponentInChildren<UILabel>().text = var.Value.ToString();
                        break;
                    case CommonRewardType.ChengJiu:
                        itemIcon.GetComponent<UISprite>().spriteName = "Chengjiuyinji";
                        itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                        itemObj.GetComponentInChildren<UILabel>().text = var.Value.ToString();
                        break;
                    case CommonRewardType.ShengWang:
                        itemIcon.GetComponent<UISprite>().spriteName = "JingJiChangBI";
                        itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                        itemObj.GetComponentInChildren<UILabel>().text = var.Value.ToString();
                        break;
                    case CommonRewardType.YongZheBi:
                        itemIcon.GetComponent<UISprite>().spriteName = "YongZheBi";
                        itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                        itemObj.GetComponentInChildren<UILabel>().text = var.Value.ToString();
                        break;
                    case CommonRewardType.LingJingBi:
                        itemIcon.GetComponent<UISprite>().spriteName = "HuoBi_LingJing";
                        itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                        itemObj.GetComponentInChildren<UILabel>().text = var.Value.ToString();
                        break;
                    case CommonRewardType.YuanSuFenMo:
                        itemIcon.GetComponent<UISprite>().spriteName = "YuanSuZhiXin";
                        itemIcon.GetComponent<UISprite>().MakePixelPerfect();
                        itemObj.GetComponentInChildren<UILabel>().text = var.Value.ToString();
                        break;
                    default:
                        break;
                }
                itemIcon.localScale = 0.8f * Vector3.one;
            }
            // With nothing listed, the caption is hidden, whichever layout is in use.
            if (rewardList.Count == 0)
            {
                m_HuoDeJiangLiLabel.gameObject.SetActive(false);
            }
            rewardGrid.Reposition();
            return rewardList.Count == 0;
        }
        public void CreateItemReward(List<GoodsData> RewardList, UIGrid rewardGrid = null)
        {
            // A null or empty list hides the item caption and returns before any grid is touched
            // or activated.
            if (RewardList == null || RewardList.Count <= 0)
            {
                m_DaoJuJiangLiLabel.gameObject.SetActive(false);
                return;
            }
            if (rewardGrid == null)
            {
                if (JieSuanType == 0)
                {
                    rewardGrid = m_CopyItemRewardGrid;
                }
                else
                {
                    rewardGrid = m_ItemRewardGrid;
                }
            }
            rewardGrid.gameObject.SetActive(true);
            for (int i = 0; i < RewardList.Count; i++)
            {
                GoodsData data = RewardList[i];
                // Each reward gets its own GoodsIcon at 80 percent scale, parented under the
                // chosen grid. The grid is repositioned once, after the loop.
                GoodsIcon goodsIcon = GetGoodsIcon(data);
                goodsIcon.transform.localScale = 0.8f * Vector3.one;
                goodsIcon.SetIconParent(rewardGrid.transform);
                int totalGoodsCount = GoodsManager.GetTotalGoodsCountByID(data.GoodsID);

                goodsIcon.OnMouseButtonUp = delegate (GameObject s)
                {
                
                };
            }
            rewardGrid.Reposition();
        }
        /// <summary>
        /// Shows the neutral ending banner, but only in the right-side layout. For this reason
        /// callers set JieSuanType to 1 before calling it.
        /// </summary>
        public void SetBattleOver()
        {
            if (JieSuanType != 0)
            {
                m_JieShuCenter.SetActive(true);
            }
        }

        /// <summary>
        /// Starts the countdown in Update and places its widget for the current layout. Several
        /// Show methods move the widget again afterwards, so their later position wins.
        /// </summary>
        public void ShowCoutDown()
        {
            ShowDaoJiShi = true;
            m_TimeDown.SetActive(true);
            if (JieSuanType == 0)
            {
                m_TimeDown.transform.localPosition = new Vector3(490.8f, -325, 0);
            }
            else
            {
                m_TimeDown.transform.localPosition = new Vector3(558, -325, 0);
            }
        }

        /// <summary>
        /// Counts the entries equal to 1 as earned stars and animates them. For example, {1, 0, 1}
        /// gives two stars. A null array shows no stars.
        /// </summary>
        public void ShowDeFen(int[] num)
        {
            if (num == null)
            {
                return;
            }
            int starNum = 0;
            for (int i = 0; i < num.Length; i++)
            {
                if (num[i] == 1)
                {
                    starNum++;
                }
            }
            // The coroutine runs on the panel's MonoBehaviour, so it stops if that object is
            // destroyed.
            aTmUIPanel.StartCoroutine(ShowStars(starNum));
        }

        /// <summary>
        /// Reveals one star every 0.3 seconds with a sound. Two stars appear at about 0.3 s and 0.6
        /// s, in CopystarSprites order.
        /// </summary>
        private IEnumerator ShowStars(int num)
        {
            int number = 0;
            while (number < num)
            {
                yield return new WaitForSeconds(0.3f);
                CopystarSprites[number].SetActive(num > number);
                if (num > number)
                {
                    RalroTiaManager.Instance.PlaySound("HUD_Battlewin_Star", 1);
                }
                number++;
            }
            yield return null;
        }

        /// <summary>
        /// Rank list for the blood castle or demon result. It has a level column from IParam01 and
        /// a score column from IParam02, and the guild column is hidden.
        /// </summary>
        private void ShowActivityOtherPlayerRankInfo(ActivityJieSuanData activityData)
        {
            m_Label01.text = Localization.Get("STR_DENGJI329");// "等级";
            Transform parentGO = m_Label01.transform.parent;
            // The header row's third child is a separator line and is hidden for this layout.
            Transform line2Objs = parentGO.GetChild(2); // 第二横线
            if (line2Objs != null)
                line2Objs.gameObject.SetActive(false);

            if (activityData != null && activityData.RankList != null)
            {
                foreach (ActivityJieSuanRoleData v in activityData.RankList)
                {
                    GameObject rankItemObj = NGUITools.AddChild(m_RankGrid.gameObject, m_RankItem);
                    rankItemObj.SetActive(true);
                    // Names are padded to three digits from the rank, which keeps the rank order
                    // in name comparisons, for example "003" before "010".
                    rankItemObj.name = String.Format("{0:000}", v.Rank);
                    UILabel mingCiLabel = GetLabel(MingCiLabel, rankItemObj);
                    mingCiLabel.text = v.Rank.ToString();
                    UILabel nameLabel = GetLabel(NameLabel, rankItemObj);
                    nameLabel.text = v.RoleName;
                    UILabel zhanMengLabel = GetLabel(ZhanMengLabel, rankItemObj);
                    zhanMengLabel.gameObject.SetActive(false);
                    UILabel oneLabel = GetLabel(OneLabel, rankItemObj);
                    UILabel twoLabel = GetLabel(TwoLabel, rankItemObj);
                    oneLabel.text = Global.SetLevel(v.IParam01, false, false);
                    twoLabel.text = v.IParam02.ToString();

                    if (v.RoleID == Global.Data.RoleID)
                    {
                        if (rankItemObj.transform.Find("BgSel"))
                        {
                            rankItemObj.transform.Find("BgSel").gameObject.SetActive(true);
                        }
                        mingCiLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        nameLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        zhanMengLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        oneLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        twoLabel.color = TMUITool.HexToColorEx(0x3EB431);
                    }
                    else
                    {
                        if (rankItemObj.transform.Find("BgSel"))
                        {
                            rankItemObj.transform.Find("BgSel").gameObject.SetActive(false);
                        }
                        mingCiLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        nameLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        zhanMengLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        oneLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        twoLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    }
                    UISprite bg = GetSprite(Bg, rankItemObj);
                }
                m_RankGrid.Reposition();
            }
            // The player's score and rank come from MyRankData, not from a matching row in the
            // list.
            if (activityData != null && activityData.MyRankData != null)
            {
                m_MyJiFenLabelValue.text = activityData.MyRankData.IParam02.ToString();
                m_MyRankLabelValue.text = activityData.MyRankData.Rank.ToString();
            }
        }
        /// <summary>
        /// state =0 杀怪浪人
        /// state =1 杀怪数—积分
        /// state =2 杀怪数
        /// state=3  伤害、伤害数值
        /// state=4 祭拜，中伤
        /// </summary>
        private void ShowActivityOtherPlayerRankInfo(int state, ActivityJieSuanData activityData)
        {
            // Sets the column headers by state. State 0 keeps the prefab headers, and state 2
            // changes only the second header.
            if (state == 1)
            {
                m_Label01.text = Localization.Get("STR_LUGUAISHULIANG342");//浪人数量
                m_Label02.text = Localization.Get("STR_GERENJIFEN353");//"个人积分";
            }
            else if (state == 2)
            {
                m_Label02.text = Localization.Get("STR_GERENJIFEN353");//"个人积分";
            }
            else if (state == 3)
            {
                m_Label01.text = Localization.Get("STR_SHANGHAISHUZHI5661");
                m_Label02.text = Localization.Get("STR_SHANGHAIBAIFENBI5662");
                m_MyJiFenLabel.text = Localization.Get("STR_WODESHANGHAIBAIFEN132");// "我的伤害百分比";
                m_MyJiFenLabelValue.transform.localPosition = new Vector3(139, 0, 0);
            }
            else if (state == 4)
            {
                m_Label01.text = Localization.Get("STR_JIBAI225");
                m_Label02.text = Localization.Get("STR_ZHONGSHANG343");
                m_MyJiFenLabel.text = Localization.Get("STR_JIBAIZHONGSHANG344");// "祭拜/中伤";
            }

            if (activityData != null && activityData.RankList != null)
            {
                foreach (ActivityJieSuanRoleData v in activityData.RankList)
                {
                    GameObject rankItemObj = NGUITools.AddChild(m_RankGrid.gameObject, m_RankItem);
                    rankItemObj.SetActive(true);
                    // Unranked entries get 999 added before naming. For example, rank 0 becomes
                    // 999 and rank -1 becomes 998, so they get high names, while their label reads
                    // as not ranked.
                    int tmpIndex = v.Rank;
                    if (v.Rank <= 0)
                    {
                        tmpIndex += 999;
                    }
                    rankItemObj.name = String.Format("{0:000}", tmpIndex.ToString());
                    UILabel mingCiLabel = GetLabel(MingCiLabel, rankItemObj);
                    if (v.Rank <= 0)
                    {
                        mingCiLabel.text = Localization.Get("STR_RANK_WEISHANGBANG"); //"未上榜";
                    }
                    else
                    {
                        mingCiLabel.text = v.Rank.ToString();
                    }


                    UILabel nameLabel = GetLabel(NameLabel, rankItemObj);
                    nameLabel.text = v.RoleName;
                    GameObject bgSelObj = null;
                    if (rankItemObj.transform.Find("BgSel"))
                    {
                        bgSelObj = rankItemObj.transform.Find("BgSel").gameObject;
                    }
                    UILabel zhanMengLabel = GetLabel(ZhanMengLabel, rankItemObj);
                    if (v.BangHuiName == null || v.BangHuiName.Equals(String.Empty))
                    {
                        zhanMengLabel.text = Localization.Get("STR_Common_None");
                    }
                    else
                    {
                        // In cross-server castle wars, the guild name is prefixed with the server
                        // name looked up from DParam01. If no server matches, the label keeps the
                        // template's text.
                        if (Global.IsKuaFuLuoLanChengZhan(-1) == true)
                        {
                            BuffServerInfo serverData = Global.Data.ServerData.GetServerInfo((int)v.DParam01);
                            if (serverData != null)
                            {
                                zhanMengLabel.text = "[" + serverData.strServerName + "]" + v.BangHuiName;
                            }
                        }
                        else
                        {
                            zhanMengLabel.text = v.BangHuiName;
                        }

                    }
                    UILabel oneLabel = GetLabel(OneLabel, rankItemObj);
                    UILabel twoLabel = GetLabel(TwoLabel, rankItemObj);
                    // State 3 shows the damage value and DParam01 as a percentage, for example
                    // 0.25 shows as "25%". State 2 fills only the second column. The other states
                    // show IParam01 and IParam02.
                    if (state == 3)
                    {
                        oneLabel.text = v.IParam01.ToString();
                        twoLabel.text = (v.DParam01 * 100).ToString() + "%";
                    }
                    else if (state == 2)
                    {
                        twoLabel.text = v.IParam02.ToString();
                    }
                    else
                    {
                        oneLabel.text = v.IParam01.ToString();
                        twoLabel.text = v.IParam02.ToString();
                    }

                    if (v.RoleID == Global.Data.RoleID)
                    {
                        if (bgSelObj)
                        {
                            bgSelObj.SetActive(true);
                        }
                        mingCiLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        nameLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        zhanMengLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        oneLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        twoLabel.color = TMUITool.HexToColorEx(0x3EB431);
                        // The player ranked first on PKKing with sharing on gets Button1 turned
                        // into a share button whose close callback restores the main UI and runs
                        // the NPC script.
                        if (v.Rank == 1 && ShareManager.ShareOpen && Global.GetMapSceneUIClass() == SceneUIClasses.PKKing)
                        {

                            m_Button1.gameObject.SetActive(ShareManager.ShareOpen);

                            Transform pGoParent = m_Button1.target.transform.GetChild(0);
                            if (pGoParent)
                                pGoParent.gameObject.SetActive(ShareManager.ShareOpen);
                            m_Button1.Text = Localization.Get("STR_XUANYAOYIXIA225");
                            OneBtnCallBack = delegate (int s)
                            {
                                TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_SharePanel, true, false, true);
                                TMUITool.SetUICloseCallBack(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_SharePanel,
                                delegate ()
                                { UISceneManager.Instance.HideUIScene(); if (GameUIFrameLogic.GetInstance().m_MainUILogic != null) { GameUIFrameLogic.GetInstance().m_MainUILogic.SetVisibleState(true); } GameInstance.Game.SpriteRunNPCScript(1000000, 10); }
                                );
                                SharePanelUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_SharePanel) as SharePanelUILogic;
                                if (logic != null && logic.isOpen())
                                {
                                    logic.InitData(ShareType.ShareType_ChiSeYaoSai, 1);
                                }
                            };
                        }
                    }
                    else
                    {
                        if (bgSelObj)
                        {
                            bgSelObj.SetActive(false);
                        }
                        mingCiLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        nameLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        zhanMengLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        oneLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        twoLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    }
                    UISprite bg = GetSprite(Bg, rankItemObj);
                }
                m_RankGrid.Reposition();
            }
            // The player's score is IParam02, and a rank of 0 or lower shows the localized
            // not-ranked text. State 4 replaces the score with "IParam01/IParam02", for example
            // "3/7".
            if (activityData != null && activityData.MyRankData != null)
            {
                m_MyJiFenLabelValue.text = activityData.MyRankData.IParam02.ToString();
                if (activityData.MyRankData.Rank <= 0)
                {
                    m_MyRankLabelValue.text = Localization.Get("STR_RANK_WEISHANGBANG"); //"未上榜";
                }
                else
                {
                    m_MyRankLabelValue.text = activityData.MyRankData.Rank.ToString();
                }

                if (state == 4)
                {
                    m_MyJiFenLabelValue.text = activityData.MyRankData.IParam01.ToString() + "/" + activityData.MyRankData.IParam02.ToString();
                }
            }

        }


        /// <summary>
        /// Compares by IParam01 ascending. The result is negative when item1's value is smaller.
        /// </summary>
        private int SortCompare(ActivityJieSuanRoleData item1, ActivityJieSuanRoleData item2)
        {
            return item1.IParam01 - item2.IParam01;
        }

        /// <summary>
        /// Sets the text of each named button and shows it. JieSuanType picks the CopyButton or
        /// Button set. A null name leaves that button as it was, and an empty name still shows the
        /// button.
        /// </summary>
        public void SetBtnName(JieSuanData data)
        {
            if (JieSuanType == 0)
            {
                if (data.CenterBtnName != null)
                {
                    m_CopyButton1.Text = data.CenterBtnName;
                    m_CopyButton1.gameObject.SetActive(true);
                }
                if (data.LeftBtnName != null)
                {
                    m_CopyButton2.Text = data.LeftBtnName;
                    m_CopyButton2.gameObject.SetActive(true);
                }
                if (data.RightBtnName != null)
                {
                    m_CopyButton3.Text = data.RightBtnName;
                    m_CopyButton3.gameObject.SetActive(true);
                }
            }
            else
            {
                if (data.CenterBtnName != null)
                {
                    m_Button1.Text = data.CenterBtnName;
                    m_Button1.gameObject.SetActive(true);
                }
                if (data.LeftBtnName != null)
                {
                    m_Button2.Text = data.LeftBtnName;
                    m_Button2.gameObject.SetActive(true);
                }
                if (data.RightBtnName != null)
                {
                    m_Button3.Text = data.RightBtnName;
                    m_Button3.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Adds one label per entry to the rating grid. A value of -1 shows the key alone.
        /// Otherwise the key and value are joined directly, for example ("Kills:", 12) gives
        /// "Kills:12". An empty or null map shows nothing.
        /// </summary>
        public void ShowPlayerInfo(Dictionary<string, int> info)
        {
            if (info != null && info.Count > 0)
            {
                m_CopyPingJiaGrid.gameObject.SetActive(true);
                foreach (KeyValuePair<string, int> var in info)
                {
                    GameObject go = NGUITools.AddChild(m_CopyPingJiaGrid.gameObject, m_CopyPingJiaItem);
                    go.SetActive(true);
                    if (var.Value == -1)
                    {
                        go.GetComponent<UILabel>().text = var.Key;
                    }
                    else
                    {
                        go.GetComponent<UILabel>().text = var.Key + var.Value;
                    }
                }
                m_CopyPingJiaGrid.Reposition();
            }
        }

        /// <summary>
        /// 显示评价
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isChiSeYaoSai">0 通用；1 赤色要塞；2无双魔众；3无双魔众新增显示</param>
        private void ShowActivityPingJia(JieSuanData data, int isChiSeYaoSai = 0)
        {
            // Fills the player's score and rank. Later steps override earlier ones: mode 2 with a
            // non-zero DParam01 replaces IParam02 with a percentage such as 0.35 shown as "35%",
            // and mode 3 replaces both with "IParam01/IParam02". A score or rank of -1 leaves its
            // label as it was. ActivityData and MyRankData must be set.
            if (data != null)
            {
                if (data.ActivityData.MyRankData.IParam02 != -1)
                {
                    m_MyJiFenLabelValue.text = data.ActivityData.MyRankData.IParam02.ToString();
                }
                if (data.ActivityData.MyRankData.DParam01 != 0 && isChiSeYaoSai == 2)
                {
                    m_MyJiFenLabelValue.text = (data.ActivityData.MyRankData.DParam01 * 100).ToString() + "%";
                }
                if (isChiSeYaoSai == 3)
                {
                    m_MyJiFenLabelValue.text = data.ActivityData.MyRankData.IParam01.ToString() + "/" + data.ActivityData.MyRankData.IParam02.ToString();
                }
                if (data.ActivityData.MyRankData.Rank != -1)
                {
                    m_MyRankLabelValue.text = data.ActivityData.MyRankData.Rank.ToString();
                }
            }
        }

        /// <summary>
        /// Copies the shown rewards into DataStatistics. g_GetMoney2 is added to on every call, and
        /// the other fields are replaced by this result's values.
        /// </summary>
        private void ShuJiuShangBao(JieSuanData data)
        {
            if (data != null)
            {
                DataStatistics.g_GetExp = data.JingYanRewardNum;
                DataStatistics.g_GetMoney = data.JinBiRewardNum;
                DataStatistics.g_GetMoney2 += data.JinBiRewardNum;
                DataStatistics.g_GetZhanGong = data.ZhanGongRewardNum;
                DataStatistics.g_GetShengWang = data.ShengWangRewardNum;
                DataStatistics.g_GetYongZheBi = data.BraveRewardNum;
            }
        }

    }
}
