/*
 * Builds the in-game settings window and commits what the player picks. Most checkboxes are filled
 * from Global.Data.SysSetting and write back to it at once through onChange handlers. The
 * auto-fight options work differently: InitPartSize edits a copy of Global.Data.AutoFightData in
 * CopyAutoFightData, and SaveSettings writes that copy back, saves it and tells the server, which
 * happens on every Close. Open loads the layout and builds the controls in InitializeComponent,
 * which calls InitContrlMsg, InitState, InitPartSize and InitUserActorInfo in that order. Static
 * helpers cover teardown when leaving the game world (LeaveGame), selling bag items when
 * auto-fight pickup finds the bag full (CollectItems), and background music. A network check
 * passes its text through IcmpCallback and IcmpOverCallback, and Update reports the result once.
 */
using System;
using System.Collections.Generic;
using RalroTia;
using Server.Tools;
using Server.Data;
using UnityEngine;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.JavaPlugins;
using AldaRix.GameFramework;
using AldaRix.UIEngine;

public class SystemSettingUILogic : SelroRel
{
    /// <summary>
    /// Auto-fight radius tiers of 5, 10 and 15. The dingdian, benditu and dangqiantu toggles set
    /// FightRadius to the first, second and third tier, and UpdateData snaps a loaded radius up to
    /// the nearest tier.
    /// </summary>
    public const int FightRadiu0 = 5;
    public const int FightRadiu1 = 10;
    public const int FightRadiu2 = 15;

    #region 控件

    /// <summary>
    /// Names of the controls looked up in InitializeComponent. Each must match an object name in
    /// the layout loaded from UIConst.UI_SYSTEMSETTING_PATH, or the matching field is left without
    /// its control.
    /// </summary>
    const string BtnJueSe = "BtnJueSe";
    const string BtnLieBiao = "BtnLieBiao";
    const string BtnQuitGame = "BtnQuitGame";
    const string BtnppCenter = "BtnppCenter";
    const string BtnInfo = "BtnInfo";
    const string RadioCheckHuaZhi = "RadioCheckHuaZhi";
    const string RadioCheckHuaZhiZhong = "RadioCheckHuaZhiZhong";
    const string RadioCheckLiuChang = "RadioCheckLiuChang";
    const string AutoRadioCheck = "AutoRadioCheck";
    const string WanJiaSlider = "WanJiaSlider";
    const string PlayerCount = "PlayerCount";
    const string lblVip = "lblVip";
    const string lblLevel = "lblLevel";
    const string lblName = "lblName";
    const string lblUID = "lblUID";
    const string lblServer = "lblServer";
    const string ChkDuiWu = "ChkDuiWu";
    const string ChkJiaoYi = "ChkJiaoYi";
    const string ChkFlowerEffect = "ChkFlowerEffect";
    const string ChkSiLiao = "ChkSiLiao";
    const string ChkLiaoTian = "ChkLiaoTian";
    const string ChkPingBiWanJia = "ChkPingBiWanJia";
    const string ChkPingBiTeXiao = "ChkPingBiTeXiao";
    const string ChkBangHuiJoin_Btn = "ChkBangHuiJoin_Btn";
    const string ChkDingWei = "ChkDingWei";
    const string ChkMusic = "ChkMusic";
    const string ChkSound = "ChkSound";
    const string SiLiao = "SiLiao";
    const string HaoYou = "HaoYou";
    const string DuiWu = "DuiWu";
    const string BangPai = "BangPai";
    const string BtnClose = "BtnClose";
    const string BtnGame = "BtnGame";
    const string BtnGuaji = "BtnGuaji";

    /// <summary>
    /// Names of the auto-fight panel toggles: pickup categories, colour tiers, revive, boss
    /// avoidance, counter-attack, VIP potion use and the three radius choices. Their values flow
    /// into CopyAutoFightData.
    /// </summary>
    protected const string fuhuoshi = "fuhuoshi";
    protected const string jingyingboss = "jingyingboss";
    protected const string fanji = "fanji";
    protected const string zengyi = "zengyi";
    protected const string yaopin = "yaopin";
    protected const string cailiao = "cailiao";
    protected const string zisezhuangbei = "ziseZhuangbei";
    protected const string chengseyishang = "chengseyishang";
    protected const string baisezhuangbei = "baiseZhuangbei";
    protected const string lvsezhuangbei = "lvseZhuangbei";
    protected const string hongseyishang = "hongseyishang";
    protected const string other = "other";
    protected const string tujianSuipian = "tujianSuipian";
    protected const string lanseZhuangbei = "lanseZhuangbei";
    protected const string dingdian = "dingdian";
    protected const string dangqiantu = "dangqiantu";
    protected const string benditu = "benditu";

    protected const string PanelQuit = "PanelQuit";
    protected const string PnlGame = "PnlGame";
    protected const string PnlGuaji = "PnlGuaji";
    protected const string Slider1 = "Slider1";
    protected const string Slider2 = "Slider2";
    protected const string attr1 = "attr1";
    protected const string attr2 = "attr2";

    protected const string LabelGame = "LabelGame";
    protected const string LabelGuaji = "LabelGuaji";
    protected const string RenderTitle = "RenderTitle";

    private const string Backgrund = "Backgrund";
    protected const string texPersonImg = "texPersonImg";

    private const string ContactTal = "ContactTal";
    #endregion
    /// <summary>
    /// Raised with ID 103, 104 or 105 by the role, list and quit buttons, with E_CloseUI by the
    /// close button, and with ID 0 and IDType 0 at the end of SaveSettings. The role, list and
    /// close buttons close the window only when a handler is attached.
    /// </summary>
    public DPSelectedItemEventHandler DPSelectedItem;

    /// <summary>
    /// Radius picked in the auto-fight panel, 15 until a radius toggle or UpdateData changes it. It
    /// reaches CopyAutoFightData only in UpdateData(true).
    /// </summary>
    int FightRadius = FightRadiu2;
    /// <summary>
    /// Created by InitPartSize through Global.CopyAutoFight. The click handlers in InitState and
    /// the two threshold sliders edit this object, not the global one. While it is null, UpdateData
    /// returns at once and SaveSettings logs and stops.
    /// </summary>
    LocalAutoFightData CopyAutoFightData;   //存放一个变量为了解决UI自动锁定的问题。

    /// <summary>
    /// Filled from the VIPZiDongHuiShouShip system parameter when the controls are built.
    /// </summary>
    int viplevel;

    UILabel m_ContactTal;
    #region UI

    protected UILabel m_RenderTitle;
    UILabel m_PlayerCount;
    UILabel m_lblVip;
    UILabel m_lblUID;
    UILabel m_lblLevel;
    UILabel m_lblName;
    UILabel m_lblServer;
    protected UILabel m_LabelGame;
    protected UILabel m_LabelGuaji;
    protected UIToggle m_fuhuoshi;
    protected UIToggle m_jingyingboss;
    protected UIToggle m_fanji;
    protected UIToggle m_zengyi;
    protected UIToggle m_yaopin;
    protected UIToggle m_cailiao;
    protected UIToggle m_other;
    protected UIToggle m_tujianSuipian;
    protected UIToggle m_lanseZhuangbei;
    protected UIToggle m_zisezhuangbei;
    protected UIToggle m_chengseyishang;
    protected UIToggle m_baiseZhuangbei;
    protected UIToggle m_lvseZhuangbei;
    protected UIToggle m_hongseyishang;
    UISlider m_WanJiaSlider;
    ShowNetImage m_texPersonImg;

    protected UIToggle m_dingdian;
    protected UIToggle m_dangqiantu;
    protected UIToggle m_benditu;

    protected GameObject m_PanelQuit;
    protected GameObject m_PnlGame;
    protected GameObject m_PnlGuaji;

    protected UISlider m_Slider1;
    protected UISlider m_Slider2;

    protected UILabel m_attr1;
    protected UILabel m_attr2;

    UITexture m_Backgrund;

    TMButton m_BtnJueSe;
    TMButton m_BtnLieBiao;
    TMButton m_BtnQuitGame;
    TMButton m_BtnppCenter;
    TMButton m_BtnInfo;
    TMButton m_BtnClose;
    UISprite m_BtnGame;
    UISprite m_BtnGuaji;


    UIToggle m_RadioCheckHuaZhi;
    UIToggle m_RadioCheckHuaZhiZhong;
    UIToggle m_RadioCheckLiuChang;
    UIToggle m_AutoRadioCheck;

    UIToggle m_ChkDuiWu;
    UIToggle m_ChkJiaoYi;
    UIToggle m_ChkFlowerEffect;
    UIToggle m_ChkSiLiao;
    UIToggle m_ChkLiaoTian;
    UIToggle m_ChkPingBiWanJia;
    UIToggle m_ChkPingBiTeXiao;
    UIToggle m_ChkBangHuiJoin_Btn;
    UIToggle m_ChkDingWei;
    UIToggle m_ChkMusic;
    UIToggle m_ChkSound;

    UIToggle m_SiLiao;
    UIToggle m_HaoYou;
    UIToggle m_DuiWu;
    UIToggle m_BangPai;
    GChildWindow m_SettingWindow;

    /// <summary>
    /// Static so that the TaiWanCustomerService and TaiWanCustomerServiceRed setters can reach the
    /// button. It is set only by the TaiWan branch of InitializeComponent.
    /// </summary>
    public static TMButton btnCustomerService;

    #endregion

    /// <summary>
    /// This type is the key used by GetUIInstanceByType, both in LeaveGame and in the close
    /// callback registered by the VIP potion toggle.
    /// </summary>
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_SystemSettingUI;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    /// <summary>
    /// Hides an open game guide, then rebuilds the window from its layout. The controls and
    /// handlers are set up in InitializeComponent, and the opening sound plays last.
    /// </summary>
    public override void Open()
    {
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic != null &&
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic.isOpen())
        {
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic.SetUnVisible();
        }

        m_bIsFullScreenUI = false;

        // Reopening an open window first runs Close. That saves the current auto-fight copy and
        // hands back the blur texture, so the reload starts again from the global data.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_SYSTEMSETTING_PATH);

        OpenForm();

        RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenSetting", 1, 0, false);
    }

    /// <summary>
    /// Unhooks the voice-room handlers that InitContrlMsg added, so the next open does not add them
    /// a second time. It then commits the settings and hands back the blurred background before the
    /// base close.
    /// </summary>
    public override void Close()
    {
        EventDelegate.Remove(GFMPlugin.Instance.joinOKHandler, OnGFMJoin);
        EventDelegate.Remove(GFMPlugin.Instance.quitOKHandler, OnGFMQuit);

        if (m_SettingWindow != null)
        {
            m_SettingWindow.Visibility = false;
        }
        // Every path that closes the window commits the auto-fight copy. This includes tapping the
        // background, the role, list and close buttons, and LeaveGame closing an open settings
        // window.
        SaveSettings();
        // The truth test on m_Backgrund covers a destroyed Unity object as well as null. Clearing
        // mainTexture after the release keeps a second Close from releasing the same texture
        // again.
        if (m_Backgrund && m_Backgrund.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Backgrund.mainTexture as RenderTexture, false);
            m_Backgrund.mainTexture = null;
        }

        base.Close();
    }

    /// <summary>
    /// The feedback page (FanKuiURL, else the forum's), opened in the platform's web view: the settings' feedback
    /// button and the function grid's (PlayZone.ShowUI's ChuanQiUI.FanKui).
    /// </summary>
    public static void OpenFanKui()
    {
        // Used when the FanKuiURL system parameter is missing or empty. Otherwise the configured
        // address is opened.
        string ibaseUrl = "https://forum.example/forum.php?mod=forumdisplay&fid=57724&ADTAG=game.app.qjjx";
        Msdk.WGPlatform.Instance.WGOpenUrl(string.IsNullOrEmpty(ConfigSystemParam.GetSystemParamByName("FanKuiURL"))
            ? ibaseUrl
            : ConfigSystemParam.GetSystemParamByName("FanKuiURL"));
    }

    /// <summary>
    /// Collects the text of one network check. It stays null between checks and is created on the
    /// first chunk, whichever callback comes first.
    /// </summary>
    System.Text.StringBuilder stringBuilder;

    /// <summary>
    /// Appends each chunk of check output in arrival order. Nothing is shown until IcmpOverCallback
    /// marks the check finished.
    /// </summary>
    public void IcmpCallback(string content)
    {
        if (stringBuilder == null)
        {
            stringBuilder = new System.Text.StringBuilder();
        }
        stringBuilder.Append(content);
    }
    /// <summary>
    /// Set by IcmpOverCallback and read in Update, so the hint and the feedback upload run from the
    /// frame update and not inside the callback.
    /// </summary>
    bool isCheckOver;
    bool checkNetResult;
    /// <summary>
    /// Once a check has finished, this shows a success or failure hint, sends everything collected
    /// through WGFeedback, then clears the builder and the flag. Each check is reported exactly
    /// once.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (isCheckOver)
        {
			if (checkNetResult) 
			{
				Super.HintMainText (Localization.Get ("STR_JIANCEWANGLUOJIESHU6744"));
			}
			else 
			{
				Super.HintMainText (Localization.Get ("STR_JIANCEWANGLUOJIESHU6745"));
			}
			// stringBuilder is not null here, because IcmpOverCallback creates it before it sets
			// isCheckOver.
			Msdk.WGPlatform.Instance.WGFeedback (stringBuilder.ToString ());
            stringBuilder = null;
            isCheckOver = false;
        }
    }

    /// <summary>
    /// Records the result and adds a success or failure marker after the collected output. It sets
    /// isCheckOver last, so Update sees the complete text.
    /// </summary>
    public void IcmpOverCallback(bool ok)
    {
        if (stringBuilder == null)
        {
            stringBuilder = new System.Text.StringBuilder();
        }
        checkNetResult = ok;
        if (ok)
        {
            stringBuilder.Append("=============>success");
        }
        else
        {
            stringBuilder.Append("=============>failed");
        }
        isCheckOver = true;
    }


    /// <summary>
    /// Looks up every control by name and wires the agreement, privacy, service, feedback, support,
    /// push and new-feature buttons; each agreement button opens its configured address or a
    /// built-in fallback. Buttons 2 and 3 follow the second comma field of YinSiFuWuOpenState:
    /// above 0 shows them, otherwise they are hidden, and with fewer than two fields they keep
    /// their layout state. BtnFanKui appears only when FanKuiOpen is "1", and BtnKeFu follows
    /// KeFuSwitch. InitContrlMsg, InitState, InitPartSize and InitUserActorInfo then run. The
    /// TaiWan branch comes afterwards, forcing BtnppCenter visible and cloning the list button into
    /// a support button.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_ContactTal = GetLabel(ContactTal);
        m_WanJiaSlider = GetSlider(WanJiaSlider);
        m_PlayerCount = GetLabel(PlayerCount);
        m_lblVip = GetLabel(lblVip);
        m_lblLevel = GetLabel(lblLevel);
        m_lblName = GetLabel(lblName);
        m_lblUID = GetLabel(lblUID);
        m_lblServer = GetLabel(lblServer);
        

        m_BtnJueSe = GetTMButton(BtnJueSe);
        m_BtnLieBiao = GetTMButton(BtnLieBiao);
        m_BtnQuitGame = GetTMButton(BtnQuitGame);
        m_BtnppCenter = GetTMButton(BtnppCenter);
        m_BtnInfo = GetTMButton(BtnInfo);
        m_BtnClose = GetTMButton(BtnClose);
        m_BtnGame = GetSprite(BtnGame);
        m_BtnGuaji = GetSprite(BtnGuaji);

        m_Backgrund = GetUITexture(Backgrund);
        m_texPersonImg = GetNetImage(texPersonImg);
        m_RadioCheckHuaZhi = GetToggle(RadioCheckHuaZhi);
        m_RadioCheckHuaZhiZhong = GetToggle(RadioCheckHuaZhiZhong);
        m_RadioCheckLiuChang = GetToggle(RadioCheckLiuChang);
        m_AutoRadioCheck = GetToggle(AutoRadioCheck);

        m_ChkDuiWu = GetToggle(ChkDuiWu);
        m_ChkJiaoYi = GetToggle(ChkJiaoYi);
        m_ChkFlowerEffect = GetToggle(ChkFlowerEffect);
        m_ChkSiLiao = GetToggle(ChkSiLiao);
        m_ChkLiaoTian = GetToggle(ChkLiaoTian);
        m_ChkPingBiWanJia = GetToggle(ChkPingBiWanJia);
        m_ChkPingBiTeXiao = GetToggle(ChkPingBiTeXiao);
        m_ChkBangHuiJoin_Btn = GetToggle(ChkBangHuiJoin_Btn);
        m_ChkDingWei = GetToggle(ChkDingWei);
        m_ChkMusic = GetToggle(ChkMusic);
        m_ChkSound = GetToggle(ChkSound);

        m_SiLiao = GetToggle(SiLiao);
        m_HaoYou = GetToggle(HaoYou);
        m_DuiWu = GetToggle(DuiWu);
        m_BangPai = GetToggle(BangPai);

        m_fuhuoshi = GetToggle(fuhuoshi);
        m_jingyingboss = GetToggle(jingyingboss);
        m_fanji = GetToggle(fanji);
        m_zengyi = GetToggle(zengyi);
        m_yaopin = GetToggle(yaopin);
        m_cailiao = GetToggle(cailiao);
        m_baiseZhuangbei = GetToggle(baisezhuangbei);
        m_lvseZhuangbei = GetToggle(lvsezhuangbei);
        m_lanseZhuangbei = GetToggle(lanseZhuangbei);
        m_zisezhuangbei = GetToggle(zisezhuangbei);
        m_chengseyishang = GetToggle(chengseyishang);
        m_hongseyishang = GetToggle(hongseyishang);
        m_other = GetToggle(other);
        m_tujianSuipian = GetToggle(tujianSuipian);
        m_dingdian = GetToggle(dingdian);
        m_dangqiantu = GetToggle(dangqiantu);
        m_benditu = GetToggle(benditu);

        m_PanelQuit = GetGameObject(PanelQuit);
        m_PnlGame = GetGameObject(PnlGame);
        m_PnlGuaji = GetGameObject(PnlGuaji);
        m_Slider1 = GetSlider(Slider1);
        m_Slider2 = GetSlider(Slider2);
        m_attr1 = GetLabel(attr1);
        m_attr2 = GetLabel(attr2);
        m_LabelGame = GetLabel(LabelGame);
        m_LabelGuaji = GetLabel(LabelGuaji);
        m_RenderTitle = GetLabel(RenderTitle);
        //用户协议
        var buttonXuKeXieYi = GetTMButton("Button1");
        buttonXuKeXieYi.MouseLeftButtonUp=delegate (GameObject s) {
            string sbaseUrl = "http://portal.example/contract.shtml";
            Msdk.WGPlatform.Instance.WGOpenUrl(string.IsNullOrEmpty(ConfigSystemParam.GetSystemParamByName("XuKeXieYiURL"))
                ? sbaseUrl
                : ConfigSystemParam.GetSystemParamByName("XuKeXieYiURL"));
        };
        #region 显示个人信息保护协议
        var iPersonInfoProState = ConfigSystemParam.GetSystemParamByName("YinSiFuWuOpenState").Split(',');
        if (iPersonInfoProState!=null && iPersonInfoProState .Length>0 && iPersonInfoProState.Length>1)
        {
            if (int.Parse(iPersonInfoProState[1]) > 0)
            {
                GetTMButton("Button2").gameObject.SetActive(true);
                 GetTMButton("Button3").gameObject.SetActive(true);
            }
            else
            {
                GetTMButton("Button2").gameObject.SetActive(false);
                GetTMButton("Button3").gameObject.SetActive(false);
            }
        }
      
        //个人信息保护协议 YinSiURL
        var buttonYinMi = GetTMButton("Button2");
        buttonYinMi.MouseLeftButtonUp=delegate (GameObject s) {
            string isbaseUrl = "http://portal.example/privacypolicy.shtml";
            Msdk.WGPlatform.Instance.WGOpenUrl(string.IsNullOrEmpty(ConfigSystemParam.GetSystemParamByName("YinSiURL"))
                ? isbaseUrl
                : ConfigSystemParam.GetSystemParamByName("YinSiURL"));
        }; 
            //服务条款 ServiceURL
        var buttonServer = GetTMButton("Button3");
        buttonServer.MouseLeftButtonUp=delegate (GameObject s) {
            string ihbaseUrl = "http://portal.example/termsofservice.shtml";
            Msdk.WGPlatform.Instance.WGOpenUrl(string.IsNullOrEmpty(ConfigSystemParam.GetSystemParamByName("ServiceURL"))
                ? ihbaseUrl
                : ConfigSystemParam.GetSystemParamByName("ServiceURL"));
        };
        #endregion
        GetTMButton("BtnFanKui").gameObject.SetActive (false);
        if(ConfigSystemParam.GetSystemParamByName("FanKuiOpen")=="1")
        {
        GetTMButton("BtnFanKui").gameObject.SetActive (true);
        var buttonFanKui = GetTMButton("BtnFanKui");
        buttonFanKui.MouseLeftButtonUp=delegate (GameObject s) {
            OpenFanKui();
        };  
                    
        }        
        var keFu = ConfigSystemParam.GetSystemParamByName("KeFuSwitch");
        if (keFu!=null)
        {
            if (int.Parse(keFu) > 0)
            {
                GetTMButton("BtnKeFu").gameObject.SetActive(true);
            }else
            {
                GetTMButton("BtnKeFu").gameObject.SetActive(false);
            }
        }
        var buttonKeFu = GetTMButton("BtnKeFu");
        buttonKeFu.MouseLeftButtonUp=delegate (GameObject s) {
            Msdk.WGPlatform.Instance.WGOpenUrl(ConfigSystemParam.GetSystemParamByName("KeFuURL"));
        };  
        var buttonTuiSong = GetTMButton("BtnTuiSong");
        buttonTuiSong.MouseLeftButtonUp=delegate (GameObject s) {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_PushSettingUI, true, false, true, true);
        };  
        var buttonNewFeature = GetTMButton("BtnNewGongNeng");
        buttonNewFeature.MouseLeftButtonUp=delegate (GameObject s) {
        };  

        viplevel = ConfigSystemParam.GetSystemParamIntNumByName("VIPZiDongHuiShouShip");

        InitContrlMsg();
        InitState();
        InitPartSize(0, 0);
        InitUserActorInfo();

        if(Context.IsTaiWan)
        {
            GetTMButton("Button1").gameObject.SetActive(false);

            GetTMButton(BtnppCenter).gameObject.SetActive(true);
            GetTMButton("BtnTuiSong").gameObject.SetActive(false);

            GameObject Obj = NGUITools.AddChild(m_BtnLieBiao.transform.parent.gameObject, m_BtnLieBiao.gameObject);
            if (Obj != null)
            {

                Obj.gameObject.transform.localPosition = new Vector3(-343, -537, 0);

                TMButton button = Obj.gameObject.GetComponent<TMButton>();
                if (button != null)
                {
                    button.Label.GetComponent<UILocalize>().enabled = false;
                    button.Text = Localization.Get("STR_KEFU953");

                    btnCustomerService = button;
                    btnCustomerService.gameObject.SetActive(_TaiWanCustomerService.Equals("1"));
                    if (_TaiWanCustomerServiceRed.Equals("1"))
                    {
                        UISprite playerNewAnim = NGUITools.AddSprite(Obj.gameObject, button.target.atlas, "HongDianTiXing");
                        if (playerNewAnim != null)
                        {
                            playerNewAnim.transform.localPosition = new Vector3(45, 15, 0);
                            playerNewAnim.MakePixelPerfect();
                        }
                    } 
                }

                UIEventListener customerServiceListener = UIEventListener.Get(Obj);
                customerServiceListener.onClick = delegate(GameObject s)
                {
                    PlatSDKMgr.ShowCustomerService();
                };
            }
        }
    }




    /// <summary>
    /// Visibility flag for the support button, "1" for shown. It is static, so a value set before
    /// the window exists is kept and applied when InitializeComponent creates the button.
    /// </summary>
    static string _TaiWanCustomerService = "0";
    public static string TaiWanCustomerService
    {
        get
        {
            return _TaiWanCustomerService;
        }
        set
        {
            _TaiWanCustomerService = value;
            if (btnCustomerService != null)
            {
                btnCustomerService.gameObject.SetActive(value.Equals("1"));
            }
        }
    }

    /// <summary>
    /// When the value is "1", a red-dot sprite is added to the existing support button. Any other
    /// value only updates the stored string. InitializeComponent reads the stored value when it
    /// creates the button.
    /// </summary>
    static string _TaiWanCustomerServiceRed = "0";
    public static string TaiWanCustomerServiceRed
    {
        get
        {
            return _TaiWanCustomerServiceRed;
        }
        set
        {
            _TaiWanCustomerServiceRed = value;
            if (btnCustomerService != null)
            {
                if (value.Equals("1"))
                {
                    NGUITools.AddSprite(btnCustomerService.gameObject, btnCustomerService.target.atlas, "HongDianTiXing");
                }
            }
        }
    }

    /// <summary>
    /// Tears down the in-game UI and per-session data when the player leaves the game world.
    /// Windows are closed one by one, and global references are cleared so the next entry builds
    /// them again. ntype 3 keeps the camera background colour, the anti-addiction data and the
    /// function-preview window. ntype 5 passes false to KuaFuGoToMapManager.ClearData. Any other
    /// value, including the default -1, runs the full path.
    /// </summary>
    public static void LeaveGame(int ntype = -1)
    {
        if (ntype != 3)
        {
            AldaRix.GameEngine.Logic.Global.MainCamera.backgroundColor = Color.black;
        }

        // Clears the close callbacks of the current window and the top bar before anything is
        // closed, so the closes during teardown do not start their chained actions.
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance() != null)
        {
            if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetCurOpenWindow() != null)
            {
                AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetCurOpenWindow().OnClose = null;
            }
            PublicTopUILogic topLogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
            if (topLogic != null && topLogic.isOpen())
            {
                topLogic.OnTopCloseOver = null;
                topLogic.OnActionFinishCallBack = null;
                topLogic.OnCloseReturnCallBack = null;
            }
        }

        ////充值界面类型标记归零
        ChongZhiUILogic.curType = CUR_CHONGZHI_TYPE.ENG_CHONGZHI;

        ///关闭公告界面
        ActivityHintUILogic activityHintUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ActivityHintUI) as ActivityHintUILogic;
        // Each window here is fetched by type and closed only if it exists and is open. The lookup
        // gives null for a window that was never created.
        if (activityHintUILogic != null && activityHintUILogic.isOpen())
        {
            activityHintUILogic.Close();
        }

        //关闭物品tip
        GoodIconTip GoodsTipLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;
        if (GoodsTipLogic != null && GoodsTipLogic.isOpen())
        {
            GoodsTipLogic.Close();
        }

        CopyJieSuanUILogic copyJieSuanUiLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as AldaRix.GameEngine.CopyJieSuanUILogic;
        if (copyJieSuanUiLogic != null && copyJieSuanUiLogic.isOpen())
        {
            copyJieSuanUiLogic.Close();
        }

        TieXueJieSuanUILogic tiexueJieSuanUiLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueJieSuanUI) as TieXueJieSuanUILogic;
        if (tiexueJieSuanUiLogic != null && tiexueJieSuanUiLogic.isOpen())
        {
            tiexueJieSuanUiLogic.Close();
        }

        //关闭切磋界面
        QieCuoLogic qiecuoLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_QieCuoUI) as QieCuoLogic;
        if (qiecuoLogic != null && qiecuoLogic.isOpen())
        {
            qiecuoLogic.Close();
        }

        //红包界面
        RedBagUILogic redBagLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_RedBagUI) as RedBagUILogic;
        if (redBagLogic != null && redBagLogic.isOpen())
        {
            redBagLogic.Close();
        }

        RedBagSendUILogic redBagSendLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_RedBagSendUI) as RedBagSendUILogic;
        if (redBagSendLogic != null && redBagSendLogic.isOpen())
        {
            redBagSendLogic.Close();
        }

        RedBagItemUILogic redBagItemLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_RedBagItemUI) as RedBagItemUILogic;
        if (redBagItemLogic != null && redBagItemLogic.isOpen())
        {
            redBagItemLogic.Close();
        }

        RedBagRecordUILogic redBagRecordLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_RedBagRecordUI) as RedBagRecordUILogic;
        if (redBagRecordLogic != null && redBagRecordLogic.isOpen())
        {
            redBagRecordLogic.Close();
        }

        //游戏设置界面
        SystemSettingUILogic systemSettingLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_SystemSettingUI) as SystemSettingUILogic;
        // Closing this window runs its Close override, which commits the auto-fight copy through
        // SaveSettings.
        if (systemSettingLogic != null && systemSettingLogic.isOpen())
        {
            systemSettingLogic.Close();
        }

        //实体店界面
        AldaRix.GameEngine.GameStoreBaseUILogic entityStoreLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_BaseStore) as AldaRix.GameEngine.GameStoreBaseUILogic;
        // OnClose is cleared first, so closing the store runs no callback attached to it.
        if (entityStoreLogic != null && entityStoreLogic.isOpen())
        {
            entityStoreLogic.OnClose = null;
            entityStoreLogic.Close();
        }

        //关闭NPC对话框
        NPCDialogUILogic npcDialogUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_NPCDialogUI) as NPCDialogUILogic;
        if (npcDialogUILogic != null && npcDialogUILogic.isOpen())
        {
            npcDialogUILogic.Close();
        }

        // Anti-addiction state is dropped unless ntype is 3.
        if (ntype != 3)
        {
            LoadingMapUILogic.SetAntiAddiction(null);

            if (AldaRix.GameEngine.Logic.Global.Data != null)
            {
                AldaRix.GameEngine.Logic.Global.Data.AntiAddictDataList.Clear();
            }
        }

        LoadingMapUILogic loadingMapUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_LoadingMapUI) as LoadingMapUILogic;
        if (loadingMapUILogic != null && loadingMapUILogic.isOpen())
        {
            loadingMapUILogic.Close();
        }

        //关闭主界面
        var publicUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicUILogic;
        // The main UI reference is cleared even when it was already null, so the next entry
        // creates a new one. The left panel below follows the same rule.
        if (publicUILogic != null)
        {
            publicUILogic.Close();
        }
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicUILogic = null;

        //关闭左边的界面
        var publicLeftUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic;
        if (publicLeftUILogic != null)
        {
            publicLeftUILogic.Close();
        }
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicLeftUILogic = null;

        var publicTopUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        // The top and new-left panels are cleared only when a reference exists. The result is the
        // same as for the panels above.
        if (publicTopUILogic != null)
        {
            publicTopUILogic.Close();
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicTopUILogic = null;
        }

        var publicNewLeftUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic;
        if (publicNewLeftUILogic != null)
        {
            publicNewLeftUILogic.Close();
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic = null;
        }
        //记录战斗截图4
        TakePhotoUILogic.ForceClose();

        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic != null)
        {
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic.Close();
        }

        // A value of -1 counts as enabled, as does any positive value. Both make the NPC dialog be
        // checked and closed once more at this point.
        var RunJoyDebug = ConfigSystemParam.GetSystemParamIntNumByName("RunJoyDebug");

        if (RunJoyDebug == -1 || RunJoyDebug > 0)
        {
            npcDialogUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_NPCDialogUI) as NPCDialogUILogic;
            if (npcDialogUILogic != null && npcDialogUILogic.isOpen())
            {
                npcDialogUILogic.Close();
            }
        }

        BoxAwardUILogic boxAwardUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BoxAwardUI) as BoxAwardUILogic;
        if (boxAwardUILogic != null && boxAwardUILogic.isOpen())
        {
            boxAwardUILogic.Close();
        }

        //关闭交易界面
        P2PTradeUILogic tradeLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_P2PTrade) as P2PTradeUILogic;
        if (tradeLogic != null && tradeLogic.isOpen())
        {
            tradeLogic.Close();
        }

        // The guide reference is dropped only after the guide was closed above.
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPlayGameGuideLogic = null;

        //关闭连战界面
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic != null && AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic.isOpen())
        {
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic.Close();
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_LianZhanUILogic = null;
        }

        // The transmission window is closed through TMUITool.UI with false, not by calling Close
        // on the instance.
        SelroRel chuanGongSelroRel = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ChuanGong);
        if (chuanGongSelroRel != null)
        {
            if (chuanGongSelroRel.isOpen())
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_ChuanGong, false, false, true, true);
            }
        }
        ////关闭挖矿界面
        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_CaiJiLogic != null)
        {
            AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_CaiJiLogic.Close();
        }

        // Hides the auto-path and auto-fight indicators kept by PlayZone, if they exist.
        if (null != PlayZone.GetInstance().autoFindRoad)
        {
            PlayZone.GetInstance().autoFindRoad.gameObject.SetActive(false);
        }

        if (null != PlayZone.GetInstance().autoFightSprite)
        {
            PlayZone.GetInstance().autoFightSprite.gameObject.SetActive(false);
        }

        //隐藏组队副本血量伤害
        PlayZone.GetInstance().HideZuduiFubenDamageBox();

        //关闭组队摆摊、人物面板显示
        TeamUIManager.CloseTeamUI();

        //检查重连丢失的塔层界面是否关闭
        LostTowerInfoUILogic.CheckReconnectState();

        //关闭全屏界面
        GameUIFrameLogic.GetInstance().CloseNormalFullScreenUI();

        //关闭死亡界面
        RelifeLogic.CloseRelife();
        GameUIFrameLogic.GetInstance().CloseNormalTop();

        Super.ClearHintDatas();

        //立刻关闭花朵效果
        FlowerEffectUILogic.HideAllEffect();

        //清空携带装备数据
        if (null != AldaRix.GameEngine.Logic.Global.Data && null != Global.Data.PortableGoodsDataList)
        {
            AldaRix.GameEngine.Logic.Global.Data.PortableGoodsDataList.Clear();
        }

        // The function-preview window stays open when ntype is 3.
        if (GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic != null && ntype != 3)
        {
            if (GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic.bIsOpen)
            {
                GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic.Close();
            }
        }

        ////关闭剧情动画
        if (Super.CgCtrl != null)
        {
            Super.CgCtrl.ClearCgItems(true);
        }

        SystemErrorTextUILogic systemErrorTextUILogic = GameUIFrameLogic.GetInstance().m_SystemErrorTextUILogic;
        if (systemErrorTextUILogic != null && systemErrorTextUILogic.isOpen())
        {
            systemErrorTextUILogic.Close();
        }

        LevelPTLogic tempLogic = LevelPTLogic.Instance;
        if (tempLogic != null)
        {
            if (tempLogic.isOpen())
            {
                tempLogic.Close();
            }
        }
        SlowMotionEffect.EndEffect();
        SkillUILogic.ResetSkillData();

        FightTeamManagerLogic.LastRecuritTime = 0;

        Super.GData.isShowDead = false;

        MUVoiceManager.GetInstance().ExitRealTimeScene();

        //关闭寻路界面中的其他界面
        PlayZone.GetInstance().CloseAllWindows();

        // true unless ntype is 5, so only ntype 5 asks for the reduced clear.
        KuaFuGoToMapManager.ClearData(5 != ntype);

        // Destroys a SkyBox found under the main camera, so the next scene does not inherit it.
        if (null != Camera.main)
        {
            SkyBox skyBox = Camera.main.GetComponentInChildren<SkyBox>();
            if (null != skyBox && null != skyBox.gameObject)
            {
                GameObject.Destroy(skyBox.gameObject);
            }
        }

        // Resets per-role fields on the global data. iLevel is set to -1 and the warehouse list to
        // null, so the next role starts without them.
        if (Global.Data != null)
        {
            Global.Data.xinFuKuangHuanIsOpen = false;
            Global.Data.firstState = null;
            Global.Data.leijiState = null;
            Global.Data.iLevel = -1;
            Global.Data.ClearMsgLock();
            Global.Data.JingLianTips = false;
            Global.Data.NewCangKuGoodsDataList = null;       //仓库存到仓库界面公用的数据
        }
        RoleUILogic.ClearData();
        MarrySystemUIManager.ResetMarryData();
        // The rank lists kept are the left server's: the next rank window asks this one again.
        System.Array.Clear(ITopListUI._lastRankDataTime, 0, ITopListUI._lastRankDataTime.Length);

    }

    /// <summary>
    /// 设置头像信息
    /// </summary>
    private void InitUserActorInfo()
    {
        // Fills the header with the role's name, VIP level, level, UID and server. It does nothing
        // outside active play, when roleData would not describe a role in the world.
        if (false == Global.Data.PlayGame)
        {
            return;
        }
        SetUserPicInfo();
        m_lblName.text = Global.Data.roleData.RoleName;
        // A VIP level of 3 shows as "v3". Zero or a negative level leaves the label empty.
        m_lblVip.text = Global.Data.roleData.VIPLevel <= 0 ? string.Empty : string.Format("v{0}", Global.Data.roleData.VIPLevel);
        m_lblLevel.text = Global.Data.roleData.UiLevel;
        // Role 12345 shows as "UID 12345".
        m_lblUID.text = string.Format("UID {0}", Global.Data.roleData.RoleID);
        // The server name comes from the last server record. Without that record the label is
        // blank.
        if (Global.Data.ServerData != null && Global.Data.ServerData.LastServer != null)
        {
            m_lblServer.text = Global.Data.ServerData.LastServer.strServerName;
        }
        else
        {
            m_lblServer.text = string.Empty;
        }
    }

    /// <summary>
    /// Loads the head image at 80 by 80. The occupation is first reduced to its original class
    /// through CalcOriginalOccupationID, so the portrait follows the base class.
    /// </summary>
    public void SetUserPicInfo()
    {
        SetHeadIconTex(m_texPersonImg.gameObject, Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation), Global.Data.roleData.openid, Global.Data.roleData.headIconURL, 80, 80, 5);
    }

    /// <summary>
    /// Wires the game tab: the blurred background, the navigation buttons, the tab switches, the
    /// audio, social and display checkboxes, the visible-player slider and the quality radios. Each
    /// checkbox is first set from SysSetting and only then given its onChange handler, so the
    /// initial sync writes nothing back. Only a true setting is pushed; a false one relies on the
    /// layout default being unchecked.
    /// </summary>
    private void InitContrlMsg()
    {
        // Uses a blurred copy of the scene as the backdrop. Tapping it closes the window, which
        // also saves.
        if (m_Backgrund)
        {
            m_Backgrund.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
            UIEventListener.Get(m_Backgrund.gameObject).onClick = delegate (GameObject s)
            {
                Close();
            };
        }
        // Raises ID 103 and closes. With no handler attached, the click does nothing, not even
        // close.
        if (null != m_BtnJueSe)
        {
            m_BtnJueSe.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (DPSelectedItem != null)
                {
                    DPSelectedItem(this, new DPSelectedItemEventArgs { ID = 103 });
                    Close();
                }
            };
        }

        if (null != m_BtnClose)
        {
            m_BtnClose.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (DPSelectedItem != null)
                {
                    DPSelectedItem(this, new DPSelectedItemEventArgs { ID = (int)E_SubSysUISelect.E_CloseUI });
                    Close();
                }
            };
        }

        // Shows the game panel and hides the auto-fight panel, swaps the two tab sprites and
        // shifts the labels, 10 for the selected tab and 22 for the other. It also refreshes the
        // header, since role data may have changed while the window was open.
        if (null != m_BtnGame)
        {
            UIEventListener.Get(m_BtnGame.gameObject).onClick = delegate(GameObject s)
            {
                m_RenderTitle.text = Localization.Get("STR_YOUXISHEZHI937");
                NGUITools.SetActive(m_PnlGame.gameObject, true);
                NGUITools.SetActive(m_PnlGuaji.gameObject, false);
                m_BtnGame.spriteName = "2JiYeQian_01";
                m_BtnGuaji.spriteName = "2JiYeQian_02";
                m_LabelGame.gameObject.transform.localPosition = new Vector3(10, -2, -1);
                m_LabelGuaji.gameObject.transform.localPosition = new Vector3(22, -2, -1);
                InitUserActorInfo();
            };
        }
        // The reverse of the game tab, and the same steps as OpenGuaJi.
        if (null != m_BtnGuaji)
        {
            UIEventListener.Get(m_BtnGuaji.gameObject).onClick = delegate(GameObject s)
            {
                m_RenderTitle.text = Localization.Get("STR_GUAJISHEZHI971");
                NGUITools.SetActive(m_PnlGame.gameObject, false);
                NGUITools.SetActive(m_PnlGuaji.gameObject, true);
                m_BtnGame.spriteName = "2JiYeQian_02";
                m_BtnGuaji.spriteName = "2JiYeQian_01";
                m_LabelGame.gameObject.transform.localPosition = new Vector3(22, -2, -1);
                m_LabelGuaji.gameObject.transform.localPosition = new Vector3(10, -2, -1);
            };
        }

        if (null != m_BtnLieBiao)
        {
            m_BtnLieBiao.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (DPSelectedItem != null)
                {
                    DPSelectedItem(this, new DPSelectedItemEventArgs { ID = 104 });
                    Close();
                }
            };
        }
        // The button is shown only when the UserCenter parameter is set. InitializeComponent later
        // forces it visible on TaiWan, because its TaiWan branch runs after this method. On TaiWan
        // a click starts account binding through PlatSDKMgr. Elsewhere it opens the configured
        // address.
        if (null != m_BtnppCenter)
        {
            if (AldaRix.GameEngine.Logic.Context.IsTaiWan)
            {
                m_BtnppCenter.SetButtonBackgroundSprite("AnNiu01_2ZI", string.Empty, string.Empty, string.Empty);
            }
            var  bases= ConfigSystemParam.GetSystemParamByName("UserCenter");
            bool hasUserCenter=!string.IsNullOrEmpty(bases);
             m_BtnppCenter.gameObject.SetActive(hasUserCenter);
            if (hasUserCenter||AldaRix.GameEngine.Logic.Context.IsTaiWan)
            {
                m_BtnppCenter.MouseLeftButtonUp = delegate (GameObject s)
                {
                    if(AldaRix.GameEngine.Logic.Context.IsTaiWan)
                    {
                    PlatSDKMgr.OnBind();
                    }
                    else
                    {
                    string sbaseUrl = "https://forum.example/forum.php?mod=forumdisplay&fid=57723&ADTAG=game.app.qjjx" ;
                        Msdk.WGPlatform.Instance.WGOpenUrl(!hasUserCenter  
                        ? sbaseUrl
                        : ConfigSystemParam.GetSystemParamByName("UserCenter"));
                    }
                };
            }
        }
        // Quit only raises ID 105. Unlike the other navigation buttons it does not close the
        // window.
        if (null != m_BtnQuitGame)
        {
            m_BtnQuitGame.MouseLeftButtonUp = delegate (GameObject s)
            {
                if (DPSelectedItem != null)
                {
                    DPSelectedItem(this, new DPSelectedItemEventArgs { ID = 105 });
                }
            };
        }
        // Music uses a click listener with the toggle component turned off, so a click does not
        // flip the toggle's own value. The checkmark alpha comes from RefreshMusicState, and
        // voice-room join and quit events refresh it as well.
        if (null != m_ChkMusic)
        {
            UIEventListener.Get(m_ChkMusic.gameObject).onClick = OnMusicBtnClick;
            m_ChkMusic.enabled = false;
            RefreshMusicState();

            EventDelegate.Add(GFMPlugin.Instance.joinOKHandler, OnGFMJoin);
            EventDelegate.Add(GFMPlugin.Instance.quitOKHandler, OnGFMQuit);
        }
        // Checked means game audio is closed. Checking sets mCloseGameAudio and stops the sound
        // that is playing. Unchecking only clears the flag, and nothing is replayed here.
        if (null != m_ChkSound)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.mCloseGameAudio)
            {
                m_ChkSound.value = true;
            }
            EventDelegate.Add(m_ChkSound.onChange, delegate ()
            {
                if (m_ChkSound.value)
                {
                    if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.mCloseGameAudio == false)
                    {
                        AldaRix.GameEngine.Logic.Global.Data.SysSetting.mCloseGameAudio = true;
                        RalroTiaManager.Instance.StopPlaySound();
                    }
                }
                else
                {
                    if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.mCloseGameAudio == true)
                    {
                        AldaRix.GameEngine.Logic.Global.Data.SysSetting.mCloseGameAudio = false;
                    }
                }

            });
        }
        // The same pattern as the other social checkboxes: checked means the request is refused,
        // and each change writes the toggle value straight into SysSetting.
        if (null != m_ChkDuiWu)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.RefuseTeamRequest)
            {
                m_ChkDuiWu.value = true;
            }
            EventDelegate.Add(m_ChkDuiWu.onChange, delegate ()
            {
                AldaRix.GameEngine.Logic.Global.Data.SysSetting.RefuseTeamRequest = m_ChkDuiWu.value;
            });
        }
        if (null != m_ChkJiaoYi)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.RefuseExchangeRequest)
            {
                m_ChkJiaoYi.value = true;
            }
            EventDelegate.Add(m_ChkJiaoYi.onChange, delegate ()
            {
                AldaRix.GameEngine.Logic.Global.Data.SysSetting.RefuseExchangeRequest = m_ChkJiaoYi.value;
            });
        }
        if (null != m_ChkFlowerEffect)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.RefuseShowFlowerEffect)
            {
                m_ChkFlowerEffect.value = true;
            }
            EventDelegate.Add(m_ChkFlowerEffect.onChange, delegate ()
            {
                AldaRix.GameEngine.Logic.Global.Data.SysSetting.RefuseShowFlowerEffect = m_ChkFlowerEffect.value;
            });
        }
        if (null != m_ChkSiLiao)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.RefusePrivateChat)
            {
                m_ChkSiLiao.value = true;
            }
            EventDelegate.Add(m_ChkSiLiao.onChange, delegate ()
            {
                AldaRix.GameEngine.Logic.Global.Data.SysSetting.RefusePrivateChat = m_ChkSiLiao.value;
            });
        }
        // Besides storing the flag, this refreshes the hide icon on the main UI when it is open,
        // saves the system settings at once, and updates the visibility of other roles in the
        // scene.
        if (null != m_ChkPingBiWanJia)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.HideOtherRoles)
            {
                m_ChkPingBiWanJia.value = true;
            }
            EventDelegate.Add(m_ChkPingBiWanJia.onChange, delegate ()
            {
                AldaRix.GameEngine.Logic.Global.Data.SysSetting.HideOtherRoles = m_ChkPingBiWanJia.value;
                if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic != null && AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic.isOpen())
                {
                    AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic.RefreshHideIcon();
                }
                AldaRix.GameEngine.Logic.Global.SaveSystemSettings();
                AldaRix.GameEngine.Logic.Global.Data.GameScene.UpdateOtherRoleVisible();
            });
        } 

        // The maximum comes from MaxSeenPlayer, and drops to the first render-settings entry when
        // the CPU runs below 2200 MHz or the GPU is not High. The minimum comes from
        // MinSeenPlayer. The slider spans maxNum = max - min. With min 5, max 25 and PlayerNum 15,
        // the slider starts at (15 - 5) / 20 = 0.5, and a PlayerNum below the minimum starts it at
        // 0.
        if (null != m_WanJiaSlider)
        {
            TMDeviceLevel level = LGQualityManager.DeviceLevel;
            mMaxVisiblePlayerSetting = ConfigSystemParam.GetSystemParamIntNumByName("MaxSeenPlayer");

            if (SystemInfo.processorFrequency < 2200 ||LGQualityManager.GPULevel != TMDeviceLevel.High)
            {
                mMaxVisiblePlayerSetting = LGQualityManager.mRenderSettings.MaxVisiblePlayer[0];
            }

            mMinVisiblePlayerSetting = ConfigSystemParam.GetSystemParamIntNumByName("MinSeenPlayer");
            int maxNum = mMaxVisiblePlayerSetting - mMinVisiblePlayerSetting;
            // The slider is bound only when the range is not inverted and the minimum is not
            // negative. Otherwise it is left untouched and has no handler.
            if (maxNum >= 0 && mMinVisiblePlayerSetting >= 0)
            {
                // A PlayerNum of zero or less means never set. It is seeded with MaxVisiblePlayer
                // + 1, the same offset the drag handler reverses when it stores MaxVisiblePlayer =
                // PlayerNum - 1.
                if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum <= 0)
                {
                    m_PlayerCount.text = (AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1) + Localization.Get("STR_REN6746");
                    AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum = AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1;
                }
                else
                {
                    m_PlayerCount.text = AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum + Localization.Get("STR_REN6746");
                }

                // A zero-width range would divide by zero, so the slider is pinned to 0.
                if (maxNum != 0)
                {
                    m_WanJiaSlider.value = (AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum >= mMinVisiblePlayerSetting ? AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum - mMinVisiblePlayerSetting : 0) / (float)maxNum;
                }
                else
                {
                    m_WanJiaSlider.value = 0;
                }
                // The first onChange after this point only sets isDrag and returns. That skips the
                // event raised by the value set in code just above. The quality radios reset
                // isDrag before they move the slider, for the same reason.
                isDrag = false;
                EventDelegate.Add(m_WanJiaSlider.onChange, delegate ()
                {
                    if (!isDrag)
                    {
                        isDrag = true;
                        return;
                    }

                    // Maps the slider back to a count by truncation. With min 5, maxNum 20 and
                    // value 0.52, (int)10.4 = 10, giving 15 players, and MaxVisiblePlayer becomes
                    // 14.
                    int visiblePlayerCount = (int)(m_WanJiaSlider.value * maxNum) + mMinVisiblePlayerSetting;
                    if (visiblePlayerCount >= mMinVisiblePlayerSetting)
                    {
                        if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum <= 0)
                        {
                            m_PlayerCount.text = (AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1) + Localization.Get("STR_REN6746");
                            AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum = AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1;
                        }
                        else
                        {
                            AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum = visiblePlayerCount;
                            m_PlayerCount.text = AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum + Localization.Get("STR_REN6746");
                            AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer = AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum - 1;
                        }
                    }
                });
            }
        }
        // Checked hides effects. HideOtherRoleEffect receives the negation of HideGameEffect, and
        // particles are turned off or on to match.
        if (null != m_ChkPingBiTeXiao)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.HideGameEffect)
            {
                m_ChkPingBiTeXiao.value = true;
            }

            EventDelegate.Add(m_ChkPingBiTeXiao.onChange, delegate ()
            {
                if (m_ChkPingBiTeXiao.value)
                {
                    AldaRix.GameEngine.Logic.Global.Data.SysSetting.HideGameEffect = true;
                    AldaRix.GameEngine.Logic.Global.HideOtherRoleEffect(!AldaRix.GameEngine.Logic.Global.Data.SysSetting.HideGameEffect);
                    AldaRix.GameEngine.Logic.LGQualityManager.ParticleEnabled = false;
                }
                else
                {
                    AldaRix.GameEngine.Logic.Global.Data.SysSetting.HideGameEffect = false;
                    AldaRix.GameEngine.Logic.Global.HideOtherRoleEffect(!AldaRix.GameEngine.Logic.Global.Data.SysSetting.HideGameEffect);
                    AldaRix.GameEngine.Logic.LGQualityManager.ParticleEnabled = true;
                }
            });
        }
        // The meaning is inverted: a checked box stores BangHuiJoin = false. That is why the
        // initial sync checks the box when BangHuiJoin is false.
        if (null != m_ChkBangHuiJoin_Btn)
        {
            if (!AldaRix.GameEngine.Logic.Global.Data.SysSetting.BangHuiJoin)
            {
                m_ChkBangHuiJoin_Btn.value = true;
            }
            EventDelegate.Add(m_ChkBangHuiJoin_Btn.onChange, delegate ()
            {
                AldaRix.GameEngine.Logic.Global.Data.SysSetting.BangHuiJoin = !m_ChkBangHuiJoin_Btn.value;
            });
        }
        // The four voice checkboxes (private, friend, team, guild) each copy their value straight
        // into the matching SysSetting flag.
        if (null != m_SiLiao)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.SiLiaoYuYin)
            {
                m_SiLiao.value = true;
            }
            EventDelegate.Add(m_SiLiao.onChange, delegate ()
            {
                AldaRix.GameEngine.Logic.Global.Data.SysSetting.SiLiaoYuYin = m_SiLiao.value;
            });
        }
        if (null != m_HaoYou)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.HaoYouYuYin)
            {
                m_HaoYou.value = true;
            }
            EventDelegate.Add(m_HaoYou.onChange, delegate ()
            {
                AldaRix.GameEngine.Logic.Global.Data.SysSetting.HaoYouYuYin = m_HaoYou.value;
            });
        }
        if (null != m_DuiWu)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.DuiWuYuYin)
            {
                m_DuiWu.value = true;
            }
            EventDelegate.Add(m_DuiWu.onChange, delegate ()
            {
                AldaRix.GameEngine.Logic.Global.Data.SysSetting.DuiWuYuYin = m_DuiWu.value;
            });
        }
        if (null != m_BangPai)
        {
            if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.BangHuiYuYin)
            {
                m_BangPai.value = true;
            }
            EventDelegate.Add(m_BangPai.onChange, delegate ()
            {
                AldaRix.GameEngine.Logic.Global.Data.SysSetting.BangHuiYuYin = m_BangPai.value;
            });
        }

        // Selects the radio for the current quality level. This happens before the radio handlers
        // are added, so the selection does not change the quality or reset the player count.
        if (LGQualityManager.QualitySetting == TMQualitySetting.High)
        {
            if (null != m_RadioCheckHuaZhi && !m_RadioCheckHuaZhi.value)
            {
                m_RadioCheckHuaZhi.value = true;
            }
        }
        else if (LGQualityManager.QualitySetting == TMQualitySetting.Low)
        {
            if (null != m_RadioCheckLiuChang && !m_RadioCheckLiuChang.value)
            {
                m_RadioCheckLiuChang.value = true;
            }
        }
        else if (LGQualityManager.QualitySetting == TMQualitySetting.Middle)
        {
            if (null != m_RadioCheckHuaZhiZhong && !m_RadioCheckHuaZhiZhong.value)
            {
                m_RadioCheckHuaZhiZhong.value = true;
            }
        }
        else if (LGQualityManager.QualitySetting == TMQualitySetting.Auto)
        {
            if (null != m_AutoRadioCheck && !m_AutoRadioCheck.value)
            {
                m_AutoRadioCheck.value = true;
            }
        }

        // When a quality radio becomes checked, it sets the quality, then reseeds PlayerNum and
        // the label as MaxVisiblePlayer + 1. It moves the slider with isDrag cleared, so that move
        // is not stored as a drag. The three radios below repeat this for Low, Middle and Auto.
        if (null != m_RadioCheckHuaZhi)
        {
            EventDelegate.Add(m_RadioCheckHuaZhi.onChange, delegate ()
            {
                if (m_RadioCheckHuaZhi.value)
                {
                    AldaRix.GameEngine.Logic.LGQualityManager.QualitySetting = TMQualitySetting.High;

                    m_PlayerCount.text = (AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1) + Localization.Get("STR_REN6746");
                    AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum = AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1;
                    isDrag = false;
                    m_WanJiaSlider.value = (AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum >= mMinVisiblePlayerSetting ? AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum - mMinVisiblePlayerSetting : 0) / (float)(mMaxVisiblePlayerSetting - mMinVisiblePlayerSetting);
                }
            });
        }
        if (null != m_RadioCheckLiuChang)
        {
            EventDelegate.Add(m_RadioCheckLiuChang.onChange, delegate ()
            {
                if (m_RadioCheckLiuChang.value)
                {
                    AldaRix.GameEngine.Logic.LGQualityManager.QualitySetting = TMQualitySetting.Low;
                    m_PlayerCount.text = (AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1) + Localization.Get("STR_REN6746");
                    AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum = AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1;
                    isDrag = false;
                    m_WanJiaSlider.value = (AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum >= mMinVisiblePlayerSetting ? AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum - mMinVisiblePlayerSetting : 0) / (float)(mMaxVisiblePlayerSetting - mMinVisiblePlayerSetting);
                }
            });
        }
        if (null != m_RadioCheckHuaZhiZhong)
        {
            EventDelegate.Add(m_RadioCheckHuaZhiZhong.onChange, delegate ()
            {
                if (m_RadioCheckHuaZhiZhong.value)
                {
                    AldaRix.GameEngine.Logic.LGQualityManager.QualitySetting = TMQualitySetting.Middle;
                    m_PlayerCount.text = (AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1) + Localization.Get("STR_REN6746");
                    AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum = AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1;
                    isDrag = false;
                    m_WanJiaSlider.value = (AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum >= mMinVisiblePlayerSetting ? AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum - mMinVisiblePlayerSetting : 0) / (float)(mMaxVisiblePlayerSetting - mMinVisiblePlayerSetting);
                }
            });
        }
        if (null != m_AutoRadioCheck)
        {
            EventDelegate.Add(m_AutoRadioCheck.onChange, delegate ()
            {
                if (m_AutoRadioCheck.value)
                {
                    AldaRix.GameEngine.Logic.LGQualityManager.QualitySetting = TMQualitySetting.Auto;
                    m_PlayerCount.text = (AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1) + Localization.Get("STR_REN6746");
                    AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum = AldaRix.GameEngine.Logic.LGQualityManager.MaxVisiblePlayer + 1;
                    isDrag = false;
                    m_WanJiaSlider.value = (AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum >= mMinVisiblePlayerSetting ? AldaRix.GameEngine.Logic.Global.Data.SysSetting.PlayerNum - mMinVisiblePlayerSetting : 0) / (float)(mMaxVisiblePlayerSetting - mMinVisiblePlayerSetting);
                }
            });
        }

        // Copies the role name to the clipboard and shows a hint confirming the copy.
        if (m_BtnInfo != null)
        {
            var listenerHelp = UIEventListener.Get(m_BtnInfo.gameObject);
            listenerHelp.onClick = delegate(GameObject s)
            {
                Super.HintMainText(Localization.Get("STR_YICHENGGONGJIANGJIAOSE5948"));
                QMQJJava.SetClipBoardData(Global.Data.roleData.RoleName);
            };
        }
    }
    /// <summary>
    /// Shows the contact number from the ServerPhoneNum system parameter once the layout has
    /// loaded.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_ContactTal.text= ConfigSystemParam.GetSystemParamByName("ServerPhoneNum");    
    }
    /// <summary>
    /// 用于状态图标的更新
    /// </summary>
    void InitState()
    {
        #region 控制组件
        // Collects the UIButton on each auto-fight toggle. The handlers are attached to button
        // clicks, not to the toggles' onChange, so the values that UpdateData sets in code never
        // write back into CopyAutoFightData.
        UIButton yaopinButton = null;
        if (null != m_yaopin)
        {
            yaopinButton = m_yaopin.gameObject.GetComponent<UIButton>();
        }
        UIButton cailiaoButton = null;
        if (null != m_cailiao)
        {
            cailiaoButton = m_cailiao.gameObject.GetComponent<UIButton>();
        }
        UIButton tujianSuipianButton = null;
        if (null != m_tujianSuipian)
        {
            tujianSuipianButton = m_tujianSuipian.gameObject.GetComponent<UIButton>();
        }
        UIButton baisezhuangbeiButton = null;
        if (null != m_baiseZhuangbei)
        {
            baisezhuangbeiButton = m_baiseZhuangbei.gameObject.GetComponent<UIButton>();
        }
        UIButton lvsezhuangbeiButton = null;
        if (null != m_lvseZhuangbei)
        {
            lvsezhuangbeiButton = m_lvseZhuangbei.gameObject.GetComponent<UIButton>();
        }
        UIButton lansezhuangbeiButton = null;
        if (null != m_lanseZhuangbei)
        {
            lansezhuangbeiButton = m_lanseZhuangbei.gameObject.GetComponent<UIButton>();
        }
        UIButton zisezhuangbeiButton = null;
        if (null != m_zisezhuangbei)
        {
            zisezhuangbeiButton = m_zisezhuangbei.gameObject.GetComponent<UIButton>();
        }
        UIButton chengseyishangButton = null;
        if (null != m_chengseyishang)
        {
            chengseyishangButton = m_chengseyishang.gameObject.GetComponent<UIButton>();
        }
        UIButton hongseyishangButton = null;
        if (null != m_hongseyishang)
        {
            hongseyishangButton = m_hongseyishang.gameObject.GetComponent<UIButton>();
        }
        UIButton otherButton = null;
        if (null != m_other)
        {
            otherButton = m_other.gameObject.GetComponent<UIButton>();
        }
        UIButton fuhuoshiButton = null;
        if (null != m_fuhuoshi)
        {
            fuhuoshiButton = m_fuhuoshi.gameObject.GetComponent<UIButton>();
        }
        UIButton jingyingbossButton = null;
        if (null != m_jingyingboss)
        {
            jingyingbossButton = m_jingyingboss.gameObject.GetComponent<UIButton>();
        }
        UIButton fanjiButton = null;
        if (null != m_fanji)
        {
            fanjiButton = m_fanji.gameObject.GetComponent<UIButton>();
        }
        UIButton zengyiButton = null;
        if (null != m_zengyi)
        {
            zengyiButton = m_zengyi.gameObject.GetComponent<UIButton>();
        }
        #endregion
        #region 控制组件事件
        if (null != m_yaopin && null != yaopinButton)
        {
            // Clear runs before each Add, so reopening the window leaves one handler per button
            // instead of one per open. The same step is repeated for every button below.
            yaopinButton.onClick.Clear();
            EventDelegate.Add(yaopinButton.onClick, delegate ()
            {
                if (null != m_yaopin)
                {
                    CopyAutoFightData.YaoPin = m_yaopin.value;
                }
            });
        }
        if (null != m_cailiao && null != cailiaoButton)
        {
            cailiaoButton.onClick.Clear();
            EventDelegate.Add(cailiaoButton.onClick, delegate ()
            {
                CopyAutoFightData.CaiLiao = m_cailiao.value;
            });
        }
        if (null != m_tujianSuipian && null != tujianSuipianButton)
        {
            tujianSuipianButton.onClick.Clear();
            EventDelegate.Add(tujianSuipianButton.onClick, delegate ()
            {
                CopyAutoFightData.TuJianSuiPian = m_tujianSuipian.value;
            });
        }
        // The white toggle sets the white, green and blue flags together, matching how UpdateData
        // saves them.
        if (null != m_baiseZhuangbei && null != baisezhuangbeiButton)
        {
            baisezhuangbeiButton.onClick.Clear();
            EventDelegate.Add(baisezhuangbeiButton.onClick, delegate ()
            {
                if (null != m_baiseZhuangbei)
                {
                    CopyAutoFightData.Color_Bai = m_baiseZhuangbei.value;
                    CopyAutoFightData.Color_Lv = m_baiseZhuangbei.value;
                    CopyAutoFightData.Color_Lan = m_baiseZhuangbei.value;
                }
            });
        }
        // The blue toggle's handler is empty. Blue follows the white toggle instead.
        if (null != m_lanseZhuangbei && null != lansezhuangbeiButton)
        {
            lansezhuangbeiButton.onClick.Clear();
            EventDelegate.Add(lansezhuangbeiButton.onClick, delegate ()
            {
            });
        }
        if (null != m_zisezhuangbei && null != zisezhuangbeiButton)
        {
            zisezhuangbeiButton.onClick.Clear();
            EventDelegate.Add(zisezhuangbeiButton.onClick, delegate ()
            {
                if (null != m_zisezhuangbei)
                {
                    CopyAutoFightData.Color_Zi = m_zisezhuangbei.value;
                }
            });
        }
        if (null != m_chengseyishang && null != chengseyishangButton)
        {
            chengseyishangButton.onClick.Clear();
            EventDelegate.Add(chengseyishangButton.onClick, delegate ()
            {
                if (null != m_chengseyishang)
                {
                    CopyAutoFightData.Color_Cheng = m_chengseyishang.value;
                }
            });
        }
        if (null != m_hongseyishang && null != hongseyishangButton)
        {
            hongseyishangButton.onClick.Clear();
            EventDelegate.Add(hongseyishangButton.onClick, delegate ()
            {
                if (null != m_hongseyishang)
                {
                    CopyAutoFightData.Color_Hong = m_hongseyishang.value;
                }
            });
        }
        if (null != m_other && null != otherButton)
        {
            otherButton.onClick.Clear();
            EventDelegate.Add(otherButton.onClick, delegate ()
            {
                if (null != m_other)
                {
                    CopyAutoFightData.QiTaDaoJu = m_other.value;
                }
            });
        }
        if (null != m_fuhuoshi && null != fuhuoshiButton)
        {
            fuhuoshiButton.onClick.Clear();
            EventDelegate.Add(fuhuoshiButton.onClick, delegate ()
            {
                if (null != m_fuhuoshi)
                {
                    CopyAutoFightData.AutoRealive = m_fuhuoshi.value;
                }
            });
        }
        if (null != m_jingyingboss && null != jingyingbossButton)
        {
            jingyingbossButton.onClick.Clear();
            EventDelegate.Add(jingyingbossButton.onClick, delegate ()
            {
                if (null != m_jingyingboss)
                {
                    CopyAutoFightData.DontAttackBigBoss = m_jingyingboss.value;
                }
            });
        }
        if (null != m_fanji && null != fanjiButton)
        {
            fanjiButton.onClick.Clear();
            EventDelegate.Add(fanjiButton.onClick, delegate ()
            {
                if (null != m_fanji)
                {
                    CopyAutoFightData.AutoAntiAttack = m_fanji.value;
                }
            });
        }
        // VIPZiDongMaiYao holds two VIP levels: the first gates the life potion option and the
        // second the magic one, and the smaller of the two is enough to keep the box checked. With
        // [3,5], VIP 4 gets life on and magic off. VIP 2, or a parameter with fewer than two
        // entries, unchecks the box, clears both flags, saves, and opens the recharge window.
        if (null != m_zengyi && null != zengyiButton)
        {
            zengyiButton.onClick.Clear();
            EventDelegate.Add(zengyiButton.onClick, delegate ()
            {
                if (null != m_zengyi)
                {
                    if (m_zengyi.value)
                    {
                        int[] arrays = ConfigSystemParam.GetSystemParamIntArrayByName("VIPZiDongMaiYao", ',');
                        int minvip = 0;
                        if (arrays.Length > 1)
                        {
                            minvip = arrays[0];
                            if (arrays[1] < minvip)
                            {
                                minvip = arrays[1];
                            }
                        }
                        if (arrays.Length > 1 && Global.Data.roleData.VIPLevel >= minvip)
                        {
                            if (Global.Data.roleData.VIPLevel >= arrays[0])
                            {
                                CopyAutoFightData.LifeLessThanXDoByVIP = m_zengyi.value;
                            }
                            else
                            {
                                CopyAutoFightData.LifeLessThanXDoByVIP = false;
                            }

                            if (Global.Data.roleData.VIPLevel >= arrays[1])
                            {
                                CopyAutoFightData.MagicLessThanXDoByVIP = m_zengyi.value;
                            }
                            else
                            {
                                CopyAutoFightData.MagicLessThanXDoByVIP = false;
                            }
                        }
                        else
                        {
                            // Unchecking here does not run this handler again, since it listens
                            // for clicks, not value changes.
                            m_zengyi.value = false;
                            CopyAutoFightData.LifeLessThanXDoByVIP = m_zengyi.value;
                            CopyAutoFightData.MagicLessThanXDoByVIP = m_zengyi.value;
                            // The copy is committed before the recharge window opens. The callback
                            // registered next runs when the window of this type closes: it shows
                            // the settings through PlayZone and, if an instance is open, switches
                            // it to the auto-fight tab.
                            SaveSettings();
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true, true, true, true);

                            int index = (int)E_UIWindows_Type.E_UIWindows_SystemSettingUI;
                            TMUITool.SetUICloseCallBack((E_UIWindows_Type)index, delegate ()
                            {
                                PlayZone.GetInstance().ShowUI(ChuanQiUI.Setting, 0);
                                var settingLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SystemSettingUI) as SystemSettingUILogic;
                                if (null != settingLogic && settingLogic.isOpen())
                                {
                                    settingLogic.OpenGuaJi();
                                }
                            });

                        }
                    }
                    else
                    {
                        CopyAutoFightData.LifeLessThanXDoByVIP = m_zengyi.value;
                        CopyAutoFightData.MagicLessThanXDoByVIP = m_zengyi.value;
                    }
                }
            });
        }
        // The two sliders set the life and magic thresholds in the copy and update their labels,
        // as each value changes.
        if (null != m_Slider1)
        {
            EventDelegate.Add(m_Slider1.onChange, delegate ()
            {
                _LifeLessThanXScrollonChange();
            });
        }
        if (null != m_Slider2)
        {
            EventDelegate.Add(m_Slider2.onChange, delegate ()
            {
                _MagicLessThanXScrollonChange();
            });
        }
        #endregion
        // The window always opens on the game tab, with the selected-tab sprite and label offset.
        NGUITools.SetActive(m_PnlGame.gameObject, true);
        NGUITools.SetActive(m_PnlGuaji.gameObject, false);
        m_BtnGame.spriteName = "2JiYeQian_01";
        m_BtnGuaji.spriteName = "2JiYeQian_02";
        m_LabelGame.gameObject.transform.localPosition = new Vector3(10, -2, -1);
        m_LabelGuaji.gameObject.transform.localPosition = new Vector3(22, -2, -1);
    }

    /// <summary>
    /// Switches to the auto-fight tab with its title. The VIP potion callback uses this to return
    /// the player to the panel they left.
    /// </summary>
    public void OpenGuaJi()
    {
        m_RenderTitle.text = Localization.Get("STR_GUAJISHEZHI971");
        NGUITools.SetActive(m_PnlGame.gameObject, false);
        NGUITools.SetActive(m_PnlGuaji.gameObject, true);
        m_BtnGame.spriteName = "2JiYeQian_02";
        m_BtnGuaji.spriteName = "2JiYeQian_01";
        m_LabelGame.gameObject.transform.localPosition = new Vector3(22, -2, -1);
        m_LabelGuaji.gameObject.transform.localPosition = new Vector3(10, -2, -1);
    }

    /// <summary>
    /// 用于更新状态的改变
    /// </summary>
    public void CheckChange()
    {
    }

    /// <summary>
    /// The slider's 0 to 1 range is scaled to 0 to 99 and rounded. A value of 0.25 gives 24.75,
    /// which rounds to 25 and shows as "25%". InitPartSize reverses this with 25 / 99, which maps
    /// back to 25.
    /// </summary>
    public void _LifeLessThanXScrollonChange()
    {
        UISlider scrollBar = m_Slider1;
        CopyAutoFightData.LifeLessThanX = Mathf.RoundToInt(scrollBar.value * 99);
        m_attr1.text = CopyAutoFightData.LifeLessThanX + "%";
    }
    /// <summary>
    /// The same mapping as the life threshold, stored as MagicLessThanX.
    /// </summary>
    public void _MagicLessThanXScrollonChange()
    {
        UISlider scrollBar = m_Slider2;
        CopyAutoFightData.MagicLessThanX = Mathf.RoundToInt(scrollBar.value * 99);
        m_attr2.text = CopyAutoFightData.MagicLessThanX + "%";
    }

    public AldaRix.GameEngine.Brush BodyBackground
    {
        set
        {
        }
    }

    /// <summary>
    /// Clamps a typed number to between 1 and 1000, or to 500 when the "country" xap parameter is
    /// "korea". Input that does not parse is logged and becomes 1. For example, "2000" becomes
    /// "1000" and "abc" becomes "1", and the box is always rewritten with the clamped value.
    /// </summary>
    private void TextBox_TextChanged(object sender, object e)
    {
        TextBox textBox = sender as TextBox;
        if (null == textBox)
        {
            return;
        }

        //根据国家来输出血量吧...应需求
        int maxLength = 1000;

        string xap_xapCountry = AldaRix.GameEngine.Logic.Global.GetXapParamByName("country", string.Empty);
        if ("korea" == xap_xapCountry)
        {
            maxLength = 500;
        }

        int value = 0;
        try
        {
            value = Convert.ToInt32(textBox.Text);
            if (value >= maxLength)
            {
                value = maxLength;
            }

            if (value <= 1)
            {
                value = 1;
            }
        }
        catch (Exception ex)
        {
            MUDebug.LogException(ex);
            value = 1;
        }

        textBox.Text = value.ToString();
    }

    /// <summary>
    /// The same clamp as TextBox_TextChanged, with an upper bound of 9999. The "korea" setting
    /// still lowers the bound to 500.
    /// </summary>
    private void TextBox_TextChanged2(object sender, object e)
    {
        TextBox textBox = sender as TextBox;
        if (null == textBox)
        {
            return;
        }

        //根据国家来输出血量吧...应需求
        int maxLength = 9999;

        string xap_xapCountry = AldaRix.GameEngine.Logic.Global.GetXapParamByName("country", string.Empty);
        if ("korea" == xap_xapCountry)
        {
            maxLength = 500;
        }

        int value = 0;
        try
        {
            value = Convert.ToInt32(textBox.Text);
            if (value >= maxLength)
            {
                value = maxLength;
            }

            if (value <= 1)
            {
                value = 1;
            }
        }
        catch (Exception ex)
        {
            MUDebug.LogException(ex);
            value = 1;
        }

        textBox.Text = value.ToString();
    }

    public void AutoFightNotify(int fighting)
    {
    }

    /// <summary>
    /// First pulls the UI into the copy through UpdateData(true). If the radius shrank while
    /// auto-fighting, FightPoint is set to the leader's current position. The copy is then assigned
    /// to the global data and saved, the potion thresholds go to the server, and DPSelectedItem is
    /// raised. After the assignment the copy and the global data are the same object, so later
    /// edits in this window change the global data directly.
    /// </summary>
    public void SaveSettings()
    {
        if (Global.IsAutoFighting())
        {

        }

        UpdateData(true);

        //Readme:存放一个变量为了解决UI自动锁定的问题。
        if (null == CopyAutoFightData)
        {
            Global.GameDebugError(Localization.Get("STR_WEILIAOJIEJUETEJIA6078"));
            return;
        }

        // The comparison uses the radius already stored in the copy by UpdateData(true), against
        // the value held before this save.
        if (AldaRix.GameEngine.Logic.Global.Data.AutoFightData.FightRadius > CopyAutoFightData.FightRadius)
        {
            if (Global.IsAutoFighting())
            {
                CopyAutoFightData.FightPoint = new Point(Global.Data.GameScene.Leader.Coordinate.X, Global.Data.GameScene.Leader.Coordinate.Y);
            }
        }
        AldaRix.GameEngine.Logic.Global.Data.AutoFightData = CopyAutoFightData;
        AldaRix.GameEngine.Logic.Global.GameDebugError("为了解决JIRA 特加日志跟踪  http://issues.example:8080/browse/MUII-3137  SystemSettingUIlogic Global.Data.AutoFightData = CopyAutoFightData;  内部变量CopyAutoFightData赋值给全局变量");
        AldaRix.GameEngine.Logic.Global.SaveAutoFightSettings();

        AldaRix.GameEngine.Logic.Global.SaveSystemSettings();

        // Sends the life and magic thresholds, 0 to 99, so the server uses the new potion levels.
        AldaRix.GameEngine.Network.GameInstance.Game.SpriteModAutoDrink(CopyAutoFightData.LifeLessThanX, CopyAutoFightData.MagicLessThanX);

        if (DPSelectedItem != null)
        {
            DPSelectedItem(this, new DPSelectedItemEventArgs { ID = 0, IDType = 0 });       //自动打怪
        }
    }

    /// <summary>
    /// With save true, this reads the toggles into the copy and sends the pickup flags to the
    /// server. With save false it loads the copy into the toggles. Both directions return at once
    /// while the copy is null.
    /// </summary>
    public void UpdateData(bool save = false)
    {
        if (null == CopyAutoFightData)
        {
            return;
        }

        if (save)
        {
            CopyAutoFightData.YaoPin = m_yaopin.value;
            CopyAutoFightData.QiTaDaoJu = m_other.value;
            CopyAutoFightData.CaiLiao = m_cailiao.value;
            CopyAutoFightData.TuJianSuiPian = m_tujianSuipian.value;
            CopyAutoFightData.Color_Bai = m_baiseZhuangbei.value;
            // Green and blue follow the white toggle, the same rule as the white button's click
            // handler.
            CopyAutoFightData.Color_Lv = m_baiseZhuangbei.value;     //因为白色等于绿色等于蓝色
            CopyAutoFightData.Color_Lan = m_baiseZhuangbei.value;
            CopyAutoFightData.Color_Zi = m_zisezhuangbei.value;
            CopyAutoFightData.Color_Cheng = m_chengseyishang.value;
            CopyAutoFightData.Color_Hong = m_hongseyishang.value;

            CopyAutoFightData.FightRadius = FightRadius;
            // These five flags are forced on every save, whatever they held before. Among other
            // effects, blue and purple auto-collect are always off after a save.
            CopyAutoFightData.BaoShi = true;
            CopyAutoFightData.YuMao = true;
            CopyAutoFightData.MenPiaoCaiLiao = true;
            CopyAutoFightData.AutoCollectBlue = false;
            CopyAutoFightData.AutoCollectPurple = false;

            // The booleans are packed into one flag value through GetAutoGetThingsFlag and sent
            // with SpriteUpdateGetThingFlagCmd.
            int getThingFlags = Global.GetAutoGetThingsFlag(CopyAutoFightData);
            AldaRix.GameEngine.Network.GameInstance.Game.SpriteUpdateGetThingFlagCmd(getThingFlags);
            Global.GameDebugError("为了解决JIRA 特加日志跟踪  http://issues.example:8080/browse/MUII-3137  Ui数据给内存数据赋值   CopyAutoFightData.Color_Lan：{0}", CopyAutoFightData.Color_Lan);
        }
        else
        {
            // AutoPickThingFlags is first unpacked into the copy's booleans, so the toggles below
            // show what the flags hold.
            AldaRix.GameEngine.Logic.Global.SetAutoGetThingsValus(CopyAutoFightData, CopyAutoFightData.AutoPickThingFlags);
            m_yaopin.value = CopyAutoFightData.YaoPin;
            m_other.value = CopyAutoFightData.QiTaDaoJu;
            m_cailiao.value = CopyAutoFightData.CaiLiao;
            m_tujianSuipian.value = CopyAutoFightData.TuJianSuiPian;
            m_baiseZhuangbei.value = CopyAutoFightData.Color_Bai;
            m_lanseZhuangbei.value = CopyAutoFightData.Color_Lan;
            Global.GameDebugError("为了解决JIRA 特加日志跟踪  http://issues.example:8080/browse/MUII-3137  把内存数据赋值给UI   CopyAutoFightData.Color_Lan：{0}", CopyAutoFightData.Color_Lan);
            m_zisezhuangbei.value = CopyAutoFightData.Color_Zi;
            m_chengseyishang.value = CopyAutoFightData.Color_Cheng;
            m_hongseyishang.value = CopyAutoFightData.Color_Hong;
            // FightRadius keeps the raw stored value. The snap below writes the tier into the copy
            // and turns on the matching toggle, whose handler from InitPartSize updates
            // FightRadius when the toggle changes. A stored 8 becomes 10 and selects benditu, and
            // 20 becomes 15 and selects dangqiantu.
            FightRadius = CopyAutoFightData.FightRadius;       //打怪范围


            if (FightRadius <= FightRadiu0)
            {
                CopyAutoFightData.FightRadius = FightRadiu0;
                m_dingdian.value = true;
            }
            else if (FightRadius <= FightRadiu1)
            {
                CopyAutoFightData.FightRadius = FightRadiu1;
                m_benditu.value = true;
            }
            else
            {
                CopyAutoFightData.FightRadius = FightRadiu2;
                m_dangqiantu.value = true;
            }

        }
    }

    /// <summary>
    /// Copies the global auto-fight data, then shows the revive, counter-attack, boss and VIP
    /// potion toggles and both threshold sliders from it. The VIP potion toggle shows only the
    /// magic flag. The radius handlers are added before UpdateData() runs, so the radius toggle it
    /// sets also reaches FightRadius. The last step reports to the help system that the auto-fight
    /// part is active.
    /// </summary>
    public void InitPartSize(int width, int height)
    {
        CopyAutoFightData = Global.CopyAutoFight(AldaRix.GameEngine.Logic.Global.Data.AutoFightData);
        m_zengyi.value = CopyAutoFightData.MagicLessThanXDoByVIP;
        m_fuhuoshi.value = CopyAutoFightData.AutoRealive;
        m_fanji.value = CopyAutoFightData.AutoAntiAttack;
        m_jingyingboss.value = CopyAutoFightData.DontAttackBigBoss;

        if (null != m_attr1 && null != m_Slider1)
        {
            m_attr1.text = CopyAutoFightData.LifeLessThanX + "%";
            // The inverse of the slider handler: a stored 25 gives 25 / 99, which the handler maps
            // back to 25.
            m_Slider1.value = CopyAutoFightData.LifeLessThanX / 99f;
        }
        if (null != m_attr2 && null != m_Slider2)
        {
            m_attr2.text = CopyAutoFightData.MagicLessThanX + "%";
            m_Slider2.value = CopyAutoFightData.MagicLessThanX / 99f;
        }
        if (null != m_dingdian)
        {
            EventDelegate.Add(m_dingdian.onChange, delegate ()
            {
                if (m_dingdian.value)
                {
                    FightRadius = FightRadiu0;
                }
            });
        }
        if (null != m_benditu)
        {
            EventDelegate.Add(m_benditu.onChange, delegate ()
            {
                if (m_benditu.value)
                {
                    FightRadius = FightRadiu1;
                }
            });
        }
        if (null != m_dangqiantu)
        {
            EventDelegate.Add(m_dangqiantu.onChange, delegate ()
            {
                if (m_dangqiantu.value)
                {
                    FightRadius = FightRadiu2;
                }
            });
        }

        RefreshSkillIcon();

        UpdateData();

        AldaRix.GameFramework.Logic.SystemHelpMgr.OnAction(AldaRix.GameFramework.Logic.UIObjIDs.AutoPart, AldaRix.GameFramework.Logic.HelpStateEvents.Actived, 1);
    }

    /// <summary>
    /// Replaces the copy's skill with the default auto-fight skill when SkillManager rejects the
    /// current one. The result then becomes the scene's default skill.
    /// </summary>
    private void RefreshSkillIcon()
    {
        if (!SkillManager.IsAutoFightSkill(CopyAutoFightData.SkillID))
        {
            CopyAutoFightData.SkillID = SkillManager.GetAutoFightSkillID();
        }

        MagicInfoVO magic = ConfigVO<MagicInfoVO>.Instance.GetData(304);
        int iconId = magic == null ? -1 : magic.MagicIcon;
        AldaRix.GameEngine.Logic.Global.Data.GameScene.SetDefaultSkillID(CopyAutoFightData.SkillID);
    }

    /// <summary>
    /// Shows a hot hint for result codes 0 to 4. Only code 0 substitutes message into its text.
    /// Code 3 first tries CollectItems and shows the bag-full hint only when nothing was sold. Any
    /// other code is ignored.
    /// </summary>
    public static void NotifyResult(int type, string message, params string[] param0)
    {
        switch (type)
        {
            case 0: // 补血
                AldaRix.GameEngine.Logic.GGameInfocs.AddGameInfoMessage(AldaRix.GameEngine.Logic.GameInfoTypeIndexes.Hot, AldaRix.GameEngine.Logic.ShowGameInfoTypes.ErrAndBox, Server.Tools.StringUtil.substitute(Localization.Get("STR_NINBEIJIBAIQINGLI505"), message), 0, -1, -1, 0);
                break;
            case 1: // 离线挂机时间
                AldaRix.GameEngine.Logic.GGameInfocs.AddGameInfoMessage(AldaRix.GameEngine.Logic.GameInfoTypeIndexes.Hot, AldaRix.GameEngine.Logic.ShowGameInfoTypes.ErrAndBox, Server.Tools.StringUtil.substitute(Localization.Get("STR_LIXIANGUAJISHIJIAN447")), 0, -1, -1, 0);
                break;
            case 2: // 离线挂机经验
                AldaRix.GameEngine.Logic.GGameInfocs.AddGameInfoMessage(AldaRix.GameEngine.Logic.GameInfoTypeIndexes.Hot, AldaRix.GameEngine.Logic.ShowGameInfoTypes.ErrAndBox, Server.Tools.StringUtil.substitute(Localization.Get("STR_LIXIANGUAJIJINGYAN448")), 0, -1, -1, 0);
                break;
            case 3: // 东西捡不了
                if (CollectItems())
                {

                }
                else
                {
                    AldaRix.GameEngine.Logic.GGameInfocs.AddGameInfoMessage(AldaRix.GameEngine.Logic.GameInfoTypeIndexes.Hot, AldaRix.GameEngine.Logic.ShowGameInfoTypes.ErrAndBox, Server.Tools.StringUtil.substitute(Localization.Get("STR_NINDEBEIBAOYIMAN6742")), 0, -1, -1, 0);
                }
                break;
            case 4: // 没法用离线挂钩
                AldaRix.GameEngine.Logic.GGameInfocs.AddGameInfoMessage(AldaRix.GameEngine.Logic.GameInfoTypeIndexes.Hot, AldaRix.GameEngine.Logic.ShowGameInfoTypes.ErrAndBox, Server.Tools.StringUtil.substitute(Localization.Get("STR_SHIYONGLIXIANGUAJI449")), 0, -1, -1, 0);
                break;
        }
    }

    /// <summary>
    /// Returns true only after a sell request was sent. It returns false when not auto-fighting,
    /// when the bag is not full, or when LoadAllEquip finds nothing. The ids are joined with
    /// commas, for example "12,34,56". The sell mode depends on the category of the last non-null
    /// item in the list.
    /// </summary>
    public static bool CollectItems()
    {
        if (!Global.IsAutoFighting())
        {
            return false;
        }

        if (!GoodsManager.IsBagFull())
        {
            return false;
        }

        List<GoodsData> list = LoadAllEquip();
        if (list.Count <= 0)
        {
            return false;
        }

        int categoriy = 0;
        string goodsIds = string.Empty;
        for (int i = 0; i < list.Count; ++i)
        {
            var goods = list[i];
            if (null == goods)
            {
                continue;
            }
            if (goodsIds.Length > 0)
            {
                goodsIds += ",";
            }
            goodsIds += goods.Id;
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goods.GoodsID);
            categoriy = GoodVOLogic.GetCategoriyByGoodsID(goods.GoodsID);
        }

        if (goodsIds != string.Empty)
        {
            if (categoriy == (int)E_GoodsCategory.QIANGHUA_STONE || categoriy == (int)E_GoodsCategory.UPGRADE_STONE)
            {
                AldaRix.GameEngine.Network.GameInstance.Game.SpriteOneKeyQuickSaleOut((int)E_SellBase.E_JUSHOU, goodsIds);
            }
            else
            {
                AldaRix.GameEngine.Network.GameInstance.Game.SpriteOneKeyQuickSaleOut((int)E_SellBase.E_CHUSHOU, goodsIds);
            }
            list.Clear();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Picks bag items that may be sold: not null, count above zero, accepted by CanSaleOutGoods,
    /// category between 0 and MATERIAL but not a strengthening or upgrade stone, not in use, and
    /// with a config entry. Each item is then matched by excellence-attribute count against the
    /// enabled tiers: white for 0, green for 1 to 2, blue for 3 to 4, purple for 5 or more. An item
    /// with 4 attributes is taken only when AutoCollectBlue is on.
    /// </summary>
    private static List<GoodsData> LoadAllEquip()
    {
        List<GoodsData> goodsDatalist = new List<GoodsData>();
        GoodsData goods = null;
        int categoriy = -1;


        if (Global.Data.roleData.GoodsDataList != null)
        {
            for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; ++i)
            {
                goods = Global.Data.roleData.GoodsDataList[i];
                if (null == goods)
                {
                    continue;
                }

                if (goods.GCount <= 0)
                {
                    continue;
                }

                categoriy = GoodVOLogic.GetCategoriyByGoodsID(goods.GoodsID);

                if (!AldaRix.GameFramework.Logic.Super.CanSaleOutGoods(goods))
                {
                    continue;
                }

                if (categoriy >= 0 && categoriy <= (int)E_GoodsCategory.MATERIAL && categoriy != (int)E_GoodsCategory.QIANGHUA_STONE && categoriy != (int)E_GoodsCategory.UPGRADE_STONE)
                {
                    if (goods.Using > 0)
                    {
                        continue;
                    }

                    GoodVO goodVo=ConfigVO<GoodVO> .Instance.GetData(goods .GoodsID);
                    if (goodVo==null)
                    {
                        continue;
                    }
                    // The white tier counts attributes from ExcellenceDic, while the other tiers
                    // use the overload that takes the whole item.
                    if (Global.Data.AutoFightData.AutoCollectWhite && EquipManager.GetZhuoyueAttributeCount(goods.ExcellenceDic) == 0)
                    {
                        goodsDatalist.Add(goods);
                    }

                    var zYcount=EquipManager.GetZhuoyueAttributeCount(goods );
                    if (Global.Data.AutoFightData.AutoCollectGreen && zYcount > 0 && zYcount< 3)
                    {
                        goodsDatalist.Add(goods);
                    }

                    if (Global.Data.AutoFightData.AutoCollectBlue && zYcount >= 3 && zYcount < 5)
                    {
                        goodsDatalist.Add(goods);
                    }

                    if (Global.Data.AutoFightData.AutoCollectPurple && zYcount >= 5)
                    {
                        goodsDatalist.Add(goods);
                    }
                }
            }
        }
        return goodsDatalist;
    }
    //帮助动画
    public void ShowHelpAnim(int id, int state = 0)
    {
        // A state of zero or below hides the help mask. A positive state changes nothing for
        // either id.
        if (state > 0)
        {
            switch (id)
            {
                case 0:

                    break;
                case 1:
                    break;
            }
        }
        else
        {
            SystemHelpPart.HideMask();
        }
    }




    /// <summary>
    /// 重置角色相关的保存信息
    /// </summary>
    /// <param name="roleID"></param>
    public static void ResetPlayerPrefs(int roleID)
    {
        // Writes 0 under the role id followed by "NewUser". Role 1001 uses the key "1001NewUser".
        PlayerPrefs.SetInt(roleID + "NewUser", 0);
    }

    /// <summary>
    /// Set in InitContrlMsg and reused by the quality radio handlers to place the slider after a
    /// quality change.
    /// </summary>
    private int mMaxVisiblePlayerSetting;
    private int mMinVisiblePlayerSetting;
    /// <summary>
    /// False means the next slider onChange comes from code and is skipped. The first skipped event
    /// sets it back to true.
    /// </summary>
    private bool isDrag = false;
    /// <summary>
    /// The checkmark is fully shown while music counts as closed and hidden otherwise.
    /// </summary>
    private void RefreshMusicState()
    {
        m_ChkMusic.activeSprite.alpha = gameMusicCloseState ? 1 : 0;
    }

    /// <summary>
    /// Joining or leaving a voice room changes gameMusicCloseState, so the checkmark is redrawn to
    /// match.
    /// </summary>
    private void OnGFMJoin()
    {
        RefreshMusicState();
    }

    private void OnGFMQuit()
    {
        RefreshMusicState();
    }

    /// <summary>
    /// Music counts as closed when the player turned it off or while in a voice room, so the
    /// checkbox shows closed inside a room even if the setting is on.
    /// </summary>
    private static bool gameMusicCloseState
    {
        get
        {

            bool closedByPlayer = AldaRix.GameEngine.Logic.Global.Data.SysSetting.CloseGameMusic;

            bool inVoiceRoom = GFMPlugin.Instance.InRoom;

            return closedByPlayer || inVoiceRoom;
        }
    }

    /// <summary>
    /// While in a voice room the click only shows a message, and the setting stays as it is.
    /// Otherwise the setting is flipped and the checkmark fades over 0.15 seconds. Closing stops
    /// background, ambient and NPC talk sounds. Opening plays the current map's music and calls
    /// StopAllAmbSound(false), the counterpart of the true call used when closing.
    /// </summary>
    private void OnMusicBtnClick(GameObject go)
    {
        if (GFMPlugin.Instance.InRoom)
        {
            TMUITool.MessageBoxStyle1(Localization.Get("STR_WEIBAOZHENGDIANTAISHOU6747"), null);
            return;
        }
        var state = !AldaRix.GameEngine.Logic.Global.Data.SysSetting.CloseGameMusic;
        TweenAlpha.Begin(m_ChkMusic.activeSprite.gameObject, 0.15f, state ? 1 : 0);
        AldaRix.GameEngine.Logic.Global.Data.SysSetting.CloseGameMusic = state;
        if (state)
        {
            RalroTiaManager.Instance.StopBackGroundSound();
            RalroTiaManager.Instance.StopAllAmbSound(true);
            RalroTiaManager.Instance.StopNPCTalkSound();
        }
        else
        {
            RalroTiaManager.Instance.PlayBackgroundSound(SettingMapVOLogic.GetMapMusicFileByCode(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode, false));
            RalroTiaManager.Instance.StopAllAmbSound(false);
        }
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public static void StopMusic()
    {
        // Stops background, ambient and NPC talk sounds without changing CloseGameMusic, so
        // ResumeMusic can restore the player's choice later.
        RalroTiaManager.Instance.StopBackGroundSound();
        RalroTiaManager.Instance.StopAllAmbSound(true);
        RalroTiaManager.Instance.StopNPCTalkSound();
    }

    /// <summary>
    /// 按设置恢复背景音乐
    /// </summary>
    public static void ResumeMusic()
    {
        // Applies the stored setting again. A closed setting repeats the stops of StopMusic. An
        // open one plays the music for the role's current map code.
        if (AldaRix.GameEngine.Logic.Global.Data.SysSetting.CloseGameMusic)
        {
            RalroTiaManager.Instance.StopBackGroundSound();
            RalroTiaManager.Instance.StopAllAmbSound(true);
            RalroTiaManager.Instance.StopNPCTalkSound();
        }
        else
        {
            RalroTiaManager.Instance.PlayBackgroundSound(SettingMapVOLogic.GetMapMusicFileByCode(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode, false));
            RalroTiaManager.Instance.StopAllAmbSound(false);
        }
    }
}
