/*
 * Shows the gift-code redemption tab inside the welfare window, in one of two modes chosen from
 * the H5_CDK_URL system parameter. In GAME mode the player types a code, which goes either to the
 * game server or, when ActiveCodeIsOpen is not above zero, to a signed JSON HTTP POST whose
 * numeric reply picks a hint text. In H5 mode the tab hosts a UniWebView that loads the configured
 * URL, with login type and app id appended on QQ and WeChat. InitializeComponent caches the mode
 * in _currentCDKMode, and OnUILoadFinish and Close then branch on it, so setup and teardown always
 * match the same mode.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Msdk;
using Server;
using UnityEngine;

public class FuLiPartJiHuoMaLogic : SelroRel
{
    private enum PingTaiId
    {
        Android = 20,
        IOS = 21,
        YueYuIOS = 22
    }

    /// <summary>
    /// Child object names looked up in the loaded UI; the lookups in InitializeComponent and
    /// initComponentByGame pass the same strings as literals.
    /// </summary>
    protected const string n_CDKeyParent = "OldCDKey";

    protected const string n_BtnGet = "BtnGet";

    protected const string n_Input = "Input";

    protected const string n_PCdes = "pcdes";

    /// <summary>
    /// Container of the typed-code widgets; it is active only in GAME mode.
    /// </summary>
    private GameObject m_GameCDKeyParent;

    /// <summary>
    /// Mode read once per component initialization, so a config change while the tab is open does
    /// not switch it between branches.
    /// </summary>
    private CD_KEY_Mode _currentCDKMode;

    protected TMButton m_BtnGet;

    protected UIInput m_Input;

    private UniWebView webView;

    /// <summary>
    /// Tracks whether Show or Hide was last called on the web view, so Handler_NewStage calls each
    /// only on a change of state.
    /// </summary>
    private bool isShowWebView;

    private UILabel m_LabelPCDes;

    /// <summary>
    /// Picks the mode from the parameter text: empty gives GAME, any text that parses as an int
    /// (for example "0") gives NULL, and anything else gives H5. The scheme added to the local copy
    /// does not affect the returned mode.
    /// </summary>
    public static CD_KEY_Mode CurrentCDKMode
    {
        get
        {
            string h5_CDK_URL = H5_CDK_URL;
            int result;
            if (string.IsNullOrEmpty(h5_CDK_URL))
            {
                return CD_KEY_Mode.GAME;
            }
            if (int.TryParse(h5_CDK_URL, out result))
            {
                return CD_KEY_Mode.NULL;
            }
            if (!h5_CDK_URL.StartsWith("http://") && !h5_CDK_URL.StartsWith("https://"))
            {
                h5_CDK_URL = "http://" + h5_CDK_URL;
            }
            return CD_KEY_Mode.H5;
        }
    }

    /// <summary>
    /// Reads the parameter on every access and turns a null result into an empty string, so callers
    /// can rely on a non-null value.
    /// </summary>
    public static string H5_CDK_URL
    {
        get
        {
            string h5_CDK_URL = ConfigSystemParam.GetSystemParamByName("H5_CDK_URL", true);
            if (h5_CDK_URL == null)
            {
                h5_CDK_URL = string.Empty;
            }
            return h5_CDK_URL;
        }
    }

    public static string GetTencentCDKUrl()
    {
        string h5_CDK_URL = H5_CDK_URL;
        if (!string.IsNullOrEmpty(h5_CDK_URL))
        {
            if (!h5_CDK_URL.StartsWith("http://") && !h5_CDK_URL.StartsWith("https://"))
            {
                h5_CDK_URL = "http://" + h5_CDK_URL;
            }
            if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ || PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                stringBuilder.Append(h5_CDK_URL);
                // An address that already carries a query gets '&' so that the existing parameters
                // are kept.
                if (!h5_CDK_URL.Contains("?"))
                {
                    stringBuilder.Append("?");
                }
                else
                {
                    stringBuilder.Append("&");
                }
                if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ)
                {
                    stringBuilder.Append("logtype=qq").Append("&");
                }
                else if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
                {
                    stringBuilder.Append("logtype=wx").Append("&");
                }
                stringBuilder.Append($"appid={WGPlatformUnity.AppId}");
                h5_CDK_URL = stringBuilder.ToString();
            }
        }
        return h5_CDK_URL;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiItemJiHuoMa;
    }

    /// <summary>
    /// When the parent welfare window is already open, this tab is shown in place, after being
    /// closed first if it was open, so it reloads its UI. Otherwise this window's type is stored in
    /// FuLiBaseLogic.DefaultEnum and the parent window is opened instead.
    /// </summary>
    public override void Open()
    {
        FuLiPartLogic fuLiPartLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
        if (fuLiPartLogic != null && fuLiPartLogic.isOpen())
        {
            base.m_bIsFullScreenUI = true;
            if (isOpen())
            {
                Close();
            }
            base.Open();
            LoadUIByPath(UIConst.UI_FULI_ItemJiHuoMa);
            OpenForm();
        }
        else
        {
            FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true);
        }
    }

    /// <summary>
    /// Only H5 mode has work here. It marks the web view as shown, subscribes Handler_NewStage, and
    /// starts loading. Close removes the same subscription only in H5 mode.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (_currentCDKMode == CD_KEY_Mode.H5)
        {
            isShowWebView = true;
            onNewSatge += Handler_NewStage;
            openH5CDKeyURL();
        }
    }

    /// <summary>
    /// Teardown mirrors the cached mode. GAME drops the widget references, and H5 unsubscribes from
    /// onNewSatge, hides the web view and drops it. The flag is reset so that a later open starts
    /// from the hidden state.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (_currentCDKMode == CD_KEY_Mode.GAME)
        {
            m_BtnGet = null;
            m_Input = null;
        }
        else if (_currentCDKMode == CD_KEY_Mode.H5)
        {
            onNewSatge -= Handler_NewStage;
            if (null != webView)
            {
                webView.Hide();
                webView = null;
            }
            isShowWebView = false;
        }
        m_GameCDKeyParent = null;
    }

    /// <summary>
    /// Caches the mode before any branching and shows the typed-code container only for GAME. It
    /// always hides the PC description label, then runs the mode-specific setup. In NULL mode
    /// neither setup runs, so neither the input nor the web view is set up.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        _currentCDKMode = CurrentCDKMode;
        MUDebug.Log("age H5_CDK_URL:" + H5_CDK_URL);
        m_GameCDKeyParent = GetGameObject("OldCDKey");
        m_GameCDKeyParent.SetActive(_currentCDKMode == CD_KEY_Mode.GAME);
        m_LabelPCDes = GetLabel("pcdes");
        m_LabelPCDes.gameObject.SetActive(false);
        switch (_currentCDKMode)
        {
            case CD_KEY_Mode.H5:
                initComponentByH5();
                break;
            case CD_KEY_Mode.GAME:
                initComponentByGame();
                break;
        }
    }

    /// <summary>
    /// Wires the redeem button. An input that is blank after trimming shows a hint. Otherwise
    /// ActiveCodeIsOpen above zero sends the code to the game server, and any other value sends it
    /// over HTTP through SendPlamtMsg.
    /// </summary>
    private void initComponentByGame()
    {
        m_BtnGet = GetTMButton("BtnGet");
        m_Input = GetUIInput("Input");
        m_Input.defaultText = Localization.Get("STR_QINGZAICISHURUJI359");
        if (null != m_BtnGet)
        {
            m_BtnGet.MouseLeftButtonUp = delegate
            {
                MUDebug.Log("礼品兑换");
                if (m_Input.value.Trim() != string.Empty)
                {
                    if (ConfigSystemParam.GetSystemParamIntByName("ActiveCodeIsOpen") > 0)
                    {
                        GameInstance.Game.SpriteDuiHuanGift(m_Input.value.Trim());
                    }
                    else
                    {
                        SendPlamtMsg();
                    }
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_QINGSHURULIPINMA2911"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
            };
        }
    }

    /// <summary>
    /// The sign is the MD5 of platId, time, code and key joined with no separators, in that order.
    /// For example, platId 20, time 123 and code "ABC" hash "20123ABC" followed by the key. The
    /// request JSON carries the code, the role, user, zone and channel ids, the time, appId, ptId
    /// and the sign. It is posted as UTF-8 to the ActiveCodeURL parameter, or to a built-in address
    /// when that parameter is empty.
    /// </summary>
    private void SendPlamtMsg()
    {
        int platId = PlatId;
        string channelId = ChannelId;
        int appId = AppId;
        string giftCode = m_Input.value.Trim();
        long correctLocalTime = Global.GetCorrectLocalTime();
        string md5Key = Md5Key;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(platId);
        stringBuilder.Append(correctLocalTime);
        stringBuilder.Append(giftCode);
        stringBuilder.Append(md5Key);
        string signSource = stringBuilder.ToString();
        string signValue = Server.Tools.MD5Helper.get_md5_string(signSource);
        System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
        hashtable["codeNo"] = giftCode;
        hashtable["zoneId"] = Global.Data.roleData.ZoneID;
        hashtable["roleId"] = Global.Data.roleData.RoleID;
        hashtable["userId"] = Global.Data.UserID;
        hashtable["channelId"] = channelId;
        hashtable["lTime"] = correctLocalTime;
        hashtable["appId"] = appId;
        hashtable["ptId"] = platId;
        hashtable["sign"] = signValue;
        string requestJson = MUJson.jsonEncode(hashtable);
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.LogError("sendJsonStr:" + requestJson);
        }
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(requestJson);
        string activeCodeUrl = ConfigSystemParam.GetSystemParamByName("ActiveCodeURL", true);
        if (string.IsNullOrEmpty(activeCodeUrl))
        {
            activeCodeUrl = "http://203.0.113.60:10098/validate.php";
        }
        HttpRequestManager.Instance.HttpPost(activeCodeUrl, null, bytes, ActiveCodeCallBack, 10f);
    }

    /// <summary>
    /// These values are read from system parameters on each access, so every request uses the
    /// current configuration.
    /// </summary>
    private int PlatId => ConfigSystemParam.GetSystemParamIntNumByName("PlatId");

    private string ChannelId => ConfigSystemParam.GetSystemParamByName("ChannelId", true);

    private int AppId => ConfigSystemParam.GetSystemParamIntNumByName("AppId");

    /// <summary>
    /// The key is appended last to the sign source and is never placed in the request body itself.
    /// </summary>
    private string Md5Key => "YOUR_ACTIVE_CODE_SIGN_KEY";

    /// <summary>
    /// Parses the reply body as an int. Negative codes each map to a hint, and unlisted negatives
    /// reuse the -1 text. 0 shows the success hint and 2 shows another hint, while other positive
    /// values show nothing. A reply with an error text is only logged, and null data is ignored.
    /// </summary>
    private void ActiveCodeCallBack(WWW data)
    {
        if (null != data && string.IsNullOrEmpty(data.error))
        {
            int num = AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(data.text);
            if (num < 0)
            {
                switch (num)
                {
                    case -2:
                        Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -1:
                        Super.HintMainText(Localization.Get("STR_LINGQUHUODONGLIWU4086"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -3:
                        Super.HintMainText(Localization.Get("STR_FUWUQICUOWU4085"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -4:
                        Super.HintMainText(Localization.Get("STR_QITARENZHENGZAIXIAO4084"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -5:
                        Super.HintMainText(Localization.Get("STR_LIBAOMABUKEYONG4083"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -10:
                        Super.HintMainText(Localization.Get("STR_LIPINMACUOWUQING4082"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -11:
                        Super.HintMainText(Localization.Get("STR_LIPINMABUCUNZAI4081"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -12:
                        Super.HintMainText(Localization.Get("STR_LIPINMAYIJINGCHAO4080"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -14:
                        Super.HintMainText(Localization.Get("STR_YIJINGSHIYONGGUOGAI146"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -15:
                        Super.HintMainText(Localization.Get("STR_JIHUOMASHIYONGSHI145"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -16:
                        Super.HintMainText(Localization.Get("STR_JIHUOMASHIYONGSHI144"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -17:
                        Super.HintMainText(Localization.Get("STR_JIHUOMAYIGUOQI143"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -18:
                        Super.HintMainText(Localization.Get("STR_DANGQIANQUFUBUKE142"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -19:
                        Super.HintMainText(Localization.Get("STR_YANZHENGCISHUGUODUO4074"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -20:
                        Super.HintMainText(Localization.Get("STR_LIBAOMAYIJINGSHI378"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -21:
                        Super.HintMainText(Localization.Get("STR_LIBAOMAQINGQIUCHAO6050"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    case -22:
                        Super.HintMainText(Localization.Get("STR_CANSHUCUOWU4133"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                    default:
                        Super.HintMainText(Localization.Get("STR_LINGQUHUODONGLIWU4086"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        break;
                }
            }
            else if (num == 0)
            {
                Super.HintMainText(Localization.Get("STR_JIHUOCHENGGONGJIANGLI360"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else if (num == 2)
            {
                Super.HintMainText(Localization.Get("STR_BEIBAOKONGJIMANJIANG4087"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
        }
        else if (null != data)
        {
            MUDebug.LogError(data.error);
        }
    }

    /// <summary>
    /// Takes the UniWebView component from the panel, enables it and subscribes to load completion
    /// and insets. openH5CDKeyURL later uses this instance.
    /// </summary>
    private void initComponentByH5()
    {
        webView = aTmUIPanel.GetComponent<UniWebView>();
        webView.enabled = true;
        webView.OnLoadComplete += OnLoadComplete;
        webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
    }

    /// <summary>
    /// Clears the cache and cookies before each load, so every opening starts without the previous
    /// page session. Zoom is turned off while the address is set and loaded, then turned back on.
    /// The view is shown right away, and OnLoadComplete shows it again on success.
    /// </summary>
    private void openH5CDKeyURL()
    {
        if (null != webView)
        {
            webView.CleanCache();
            webView.CleanCookie();
            webView.zoomEnable = false;
            webView.SetSpinnerLabelText("Loading...");
            webView.url = GetTencentCDKUrl();
            webView.Load();
            webView.zoomEnable = true;
            webView.backButtonEnable = false;
            webView.Show();
        }
    }

    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        MUDebug.Log("webview load result=" + success + "  loadCompleteStr:" + H5_CDK_URL);
        if (success && null != webView)
        {
            webView.Show();
        }
    }

    /// <summary>
    /// Returns the same fixed insets for every orientation, and null when no web view is passed.
    /// </summary>
    private UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        if (null == webView)
        {
            return null;
        }
        return Global.InsetsForScreenOreitation(165, 258, 40, 90);
    }

    /// <summary>
    /// Ignores isShow and follows the panel's own active state instead. The web view is hidden when
    /// the panel leaves the hierarchy and shown again when it returns, and the flag keeps each call
    /// from repeating.
    /// </summary>
    private void Handler_NewStage(bool isShow)
    {
        if (null == aTmUIPanel)
        {
            return;
        }
        if (null != webView)
        {
            if (aTmUIPanel.gameObject.activeInHierarchy)
            {
                if (!isShowWebView)
                {
                    webView.Show();
                    isShowWebView = true;
                }
            }
            else if (isShowWebView)
            {
                webView.Hide();
                isShowWebView = false;
            }
        }
    }
}
