/*
 * Drives a verification window for sensitive account operations. A server reply decoded in
 * RespondSensitive decides, from the platform and the phone-binding state, whether to show the
 * window, a message box, or nothing. With a bound phone the window sends an SMS request at once.
 * Otherwise the user first submits a phone number, and a successful bind reply triggers the SMS
 * request. Requesting a code starts a 60-second countdown, ticked by Update, that blocks further
 * requests while it runs. The static Respond methods reach the live window through
 * GameUIFrameLogic and act on it only when it exists and is open.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using Server.Data;
using Msdk;
using Logic;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;

public class SensitiveOperationUILogic : SelroRel 
{
    /// <summary>
    /// Each n_ constant is the widget name that OnUILoadFinish looks up in the loaded layout, so it
    /// must match the name used in the layout exactly.
    /// </summary>
    protected const string n_btnClose = "btnClose";
    protected const string n_BtnYes = "BtnYes";
    protected const string n_BtnNo = "BtnNo";
    protected const string n_BtnIDCode = "BtnIDCode";
    protected const string n_BtnIDCode2 = "BtnIDCode2";
    protected const string n_Mask = "Mask"; 
    protected const string n_Style_WithPhoneNum = "Style_WithPhoneNum";
    protected const string n_Style_NoPhoneNum = "Style_NoPhoneNum";
    protected const string n_MiaoShu = "MiaoShu";
    protected const string n_InputPhoneNum = "InputPhoneNum";
    protected const string n_InputIDCode = "InputIDCode";
    protected const string n_InputIDCode2 = "InputIDCode2";

    protected const string n_ContentLb = "ContentLb";

    // 验证码倒计时
    private const int SEND_SMS_INTERVAL = 60;
    /// <summary>
    /// Selects the layout: IDCode activates Style_NoPhoneNum and IDCodeAndPhone activates
    /// Style_WithPhoneNum. In IDCode mode the code reads m_InputIDCode2 and counts down on
    /// m_BtnIDCode2; otherwise it uses m_InputIDCode and m_BtnIDCode.
    /// </summary>
    public enum ShowType
    {
        IDCodeAndPhone,
        IDCode
    }

    protected TMButton m_btnClose;
    protected TMButton m_BtnYes;
    protected TMButton m_BtnNo;
    protected TMButton m_BtnIDCode;
    protected TMButton m_BtnIDCode2;
    protected UITexture m_Mask;
    protected UILabel m_ContentLb;
    protected GameObject m_Style_WithPhoneNum;
    protected GameObject m_Style_NoPhoneNum;
    protected GameObject m_MiaoShu;
    protected UIInput m_InputPhoneNum;
    protected UIInput m_InputIDCode;
    protected UIInput m_InputIDCode2;

    /// <summary>
    /// Stays IDCode until InitData sets it; the Yes handler and Update both branch on it to pick
    /// which input and which button label to use.
    /// </summary>
    private ShowType m_ShowType = ShowType.IDCode;

    /// <summary>
    /// Seconds elapsed since StartCountDown, added up frame by frame in Update and reset to 0 on
    /// both start and stop.
    /// </summary>
    private float m_TimeDelta = 0.0f;
    /// <summary>
    /// While true, both code-button handlers return without doing anything, and Update rewrites the
    /// active button label every frame.
    /// </summary>
    private bool m_Counting = false;

    private void OnbtnCloseClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Sends the code from the input that matches the current layout; the value goes out as typed,
    /// with no empty or format check here.
    /// </summary>
    private void OnBtnYesClick(GameObject go)
    {
        if(m_ShowType == ShowType.IDCode)
        {
            RequestVerifySMS(m_InputIDCode2.value);
        }
        else
        {
            RequestVerifySMS(m_InputIDCode.value);
        }
    }

    private void OnBtnNoClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Phone-entry path: the number is bound first, and only a successful RespondBindPhone calls
    /// GetIDCode, so this click itself does not start the countdown.
    /// </summary>
    private void OnBtnIDCodeClick(GameObject go)
    {
        if (m_Counting)
            return;

        // Rejects an empty entry or one of 16 or more characters. A 15-character string passes and
        // a 16-character one shows the hint; the characters themselves are not checked.
        if(string.IsNullOrEmpty(m_InputPhoneNum.value) || m_InputPhoneNum.value.Length >= 16)
        {
            Super.HintMainText(Localization.Get("STR_QINGSHURUZHENGQUEDE6683"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

		RequestBindPhone(m_InputPhoneNum.value);
        // The wait indicator shown here is hidden again by RespondBindPhone.
        Super.ShowNetWaiting();
    }

    /// <summary>
    /// Bound-phone path: sends the SMS request directly and starts the countdown without waiting
    /// for a reply.
    /// </summary>
    private void OnBtnIDCode2Click(GameObject go)
    {
        if (m_Counting)
            return;

        GetIDCode();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_SensitiveOperationUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // A repeat Open first runs Close, including the coroutine stop, before the layout is
        // loaded again.
        if (isOpen()) Close();
        base.Open();
        LoadUIByPath(UIConst.UI_SensitiveOperation_PATH);
        OpenForm();
    }

    public override void Close()
    {
        // The panel may not exist if the layout never loaded, hence the null check before stopping
        // its coroutines.
        if(aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }


    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

    }

    /// <summary>
    /// Resolves every widget by its name constant and binds the click handlers. InitData and the
    /// countdown write to these fields, so they only work after this has run.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_btnClose = GetTMButton(n_btnClose);
        m_BtnYes = GetTMButton(n_BtnYes);
        m_BtnNo = GetTMButton(n_BtnNo);
        m_BtnIDCode = GetTMButton(n_BtnIDCode);
        m_BtnIDCode2 = GetTMButton(n_BtnIDCode2);
        m_Mask = GetUITexture(n_Mask);
        m_Style_WithPhoneNum = GetGameObject(n_Style_WithPhoneNum);
        m_Style_NoPhoneNum = GetGameObject(n_Style_NoPhoneNum);
        m_MiaoShu = GetGameObject(n_MiaoShu);
        m_InputPhoneNum = GetUIInput(n_InputPhoneNum);
        m_InputIDCode = GetUIInput(n_InputIDCode);
        m_InputIDCode2 = GetUIInput(n_InputIDCode2);
        m_ContentLb = GetLabel(n_ContentLb);

        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
        m_BtnYes.MouseLeftButtonUp = OnBtnYesClick;
        m_BtnNo.MouseLeftButtonUp = OnBtnNoClick;
        m_BtnIDCode.MouseLeftButtonUp = OnBtnIDCodeClick;
        m_BtnIDCode2.MouseLeftButtonUp = OnBtnIDCode2Click;
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if(m_Counting)
        {
            m_TimeDelta += deltaTime;
            // With an interval of 60, a 0.3 s elapsed time shows ceil(59.7) = 60S, 59.5 s shows
            // 1S, and exactly 60 s shows 0S. Once the elapsed time exceeds 60, the countdown stops
            // and the label returns to the localized request text.
            if(m_TimeDelta <= SEND_SMS_INTERVAL)
            {
                if(m_ShowType == ShowType.IDCode)
                {
                    m_BtnIDCode2.Label.text = string.Format("{0}S", Mathf.CeilToInt(SEND_SMS_INTERVAL - m_TimeDelta));
                }
                else
                {
                    m_BtnIDCode.Label.text = string.Format("{0}S", Mathf.CeilToInt(SEND_SMS_INTERVAL - m_TimeDelta));
                }
            }
            else
            {
                // StopCountDown clears m_Counting, so the next click on either code button is
                // accepted again.
                StopCountDown();
                if (m_ShowType == ShowType.IDCode)
                {
                    m_BtnIDCode2.Label.text = Localization.Get("STR_HUOQUYANZHENGMA913");
                }
                else
                {
                    m_BtnIDCode.Label.text = Localization.Get("STR_HUOQUYANZHENGMA913");
                }
            }
        }
    }

    /// <summary>
    /// Shared by InitData, the second code button and a successful bind reply. The countdown starts
    /// as soon as the request is queued, and RespondSendSMS stops it again if the server reports
    /// failure.
    /// </summary>
    public void GetIDCode()
    {
        RequestSendSMS();
        StartCountDown();
    }

    /// <summary>
    /// Must run after the layout has loaded, since it writes to the resolved widgets. In IDCode
    /// mode it sends an SMS and starts the countdown right away. IDCodeAndPhone waits for the user
    /// to enter a phone number.
    /// </summary>
    public void InitData(ShowType type, string content, bool showMiaoShu) 
    {
        m_ShowType = type;
        m_ContentLb.text = content;
        m_MiaoShu.SetActive(showMiaoShu);
        m_Style_NoPhoneNum.SetActive( type == ShowType.IDCode);
        m_Style_WithPhoneNum.SetActive( type == ShowType.IDCodeAndPhone);

        if(type == ShowType.IDCode)
        {
            GetIDCode();
        }
    }

    public void StartCountDown()
    {
        m_Counting = true;
        // Resetting to 0 restarts the full 60 seconds even if a countdown was already running, for
        // example when a bind success arrives mid-count.
        m_TimeDelta = 0;
        m_BtnIDCode.SetButtonBackgroundSprite("ZheZhao1");
    }

    public void StopCountDown()
    {
        m_Counting = false;
        m_TimeDelta = 0;
        m_BtnIDCode.SetButtonBackgroundSprite("HuoQuButtonDi");
    }


    #region system function

    // 敏感操作流程
    // 游戏锁验证 -> 敏感操作验证 -> 绑定手机
    
    // 响应敏感操作请求
    public static void RespondSensitive(MUSocketConnectEventArgs args)
    {
        // The reply carries a security result and a phone-binding flag. Only the three result
        // values below are handled; any other value falls through and nothing happens.
        MsgSensitiveSafeModeInfo rsta = DataHelperEx.BytesToObject<MsgSensitiveSafeModeInfo>(args.bytesData, 0, args.bytesData.Length);

        switch (rsta.security_result_)
        {
            // 不需要验证
            case TssSdkSecurityResultType.SDK_NO_NEED_SKIP_SAFE_MODE:
                return;

            //手机验证
            case TssSdkSecurityResultType.SDK_NEED_SKIP_SAFE_MODE_WITH_SMS:
                // The flag is true unless the server reports the unbound-phone state. That value is
                // passed on as isBindPhone.
                SensitiveOperation(rsta.bind_phone_num_flag_ != TssSdkSensitiveBindPhoneType.SENSITIVE_UNBIND_PHONE);
                return;

            // An invalid security-mode state only shows a message box; no verification window is
            // opened.
            case TssSdkSecurityResultType.SDK_INVALID_CUR_SECURITY_MODE_STATE:
                TMUITool.MessageBoxStyle1(Localization.Get("STR_CHUYUBAOHUQIDENG6690"));
                return;

        }

    }

    // 进入敏感操作验证
    public static void SensitiveOperation(bool isBindPhone)
    {
        // 账号是QQ委托帐号
        if(PlatSDKMgr.MsdkPlatform == ePlatform.ePlatform_QQ)
        {
            // Under ePlatform_QQ, only a bound phone opens the window, in IDCode mode with MiaoShu
            // shown, so the SMS is sent at once. An unbound phone gets a message box whose
            // callback opens an external page instead. Platforms other than ePlatform_QQ and
            // ePlatform_Weixin get nothing.
            if(isBindPhone)
            {
                //进入敏感操作验证界面
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_SensitiveOperationUI, true, false, true, true, null);
                // The instance is fetched after TMUITool.UI and used only if it exists and is
                // open, so InitData never runs against a window that did not open.
                SensitiveOperationUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SensitiveOperationUI) as SensitiveOperationUILogic;
                if (logic != null && logic.isOpen())
                {
                    string content = Localization.Get("STR_ZUNJINGDEWANJIANIN439");
                    logic.InitData(ShowType.IDCode, content, true);
                }
            }
            else
            {
                TMUITool.MessageBoxStyle1(Localization.Get("STR_ZUNJINGDEWANJIANIN440"), (go)=>
                {
                    // 使用外部浏览器打开腾讯密保社区
                    WGPlatform.Instance.WGOpenUrl("aq.qq.com");
                });
            }
        }
        // 账号是微信委托帐号
        else if (PlatSDKMgr.MsdkPlatform == ePlatform.ePlatform_Weixin)
        {
            // 进入敏感操作验证界面
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_SensitiveOperationUI, true, false, true, true, null);
            SensitiveOperationUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SensitiveOperationUI) as SensitiveOperationUILogic;
            if (logic != null && logic.isOpen())
            {
                // Here the window opens either way. A bound phone uses IDCode and sends the SMS at
                // once, while an unbound one uses IDCodeAndPhone so a number can be submitted
                // first. MiaoShu is hidden in both cases.
                ShowType type = isBindPhone ? ShowType.IDCode : ShowType.IDCodeAndPhone;
                string content = string.Empty;
                if(isBindPhone)
                {
                    content = Localization.Get("STR_ZUNJINGDEWANJIANIN441");
                }
                else
                {
                    content = Localization.Get("STR_ZUNJINGDEWANJIANIN442");
                }

                logic.InitData(type, content, false);
            }
        }
    }

    #endregion

    #region sensitive check result

    public static void RespondSensitiveCheckResult(bool checkResult)
    {
        // On success, TMUITool.UI is called for this window with false as its second argument,
        // where opening passes true, and a success hint is shown. Failure only shows a message
        // box.
        if (checkResult)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_SensitiveOperationUI, false, false, true, true, null);
            Super.HintMainText(Localization.Get("STR_YANZHENGCHENGGONG6684"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else
        {
            TMUITool.MessageBoxStyle1(Localization.Get("STR_NINDEYANZHENGXINXI6685"));
        }
    }
    #endregion

    #region sensitive send sms

    // 请求发送敏感短信
    public static void RequestSendSMS()
    {
        // No fields are set on the request before it is serialized and sent with the send-SMS
        // command.
        MsgSensitiveSMSInfo reqs = new MsgSensitiveSMSInfo();
        byte[] bReq = DataHelperEx.ObjectToBytes<MsgSensitiveSMSInfo>(reqs);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SENSITIVE_REQ_SEND_SMS, bReq);
    }

    // 响应发送敏感短信
    public static void RespondSendSMS(MUSocketConnectEventArgs args)
    {
        // The wait indicator is hidden before decoding, whatever the reply holds.
        Super.HideNetWaiting();
        MsgSensitiveSmsRsp rsta = DataHelperEx.BytesToObject<MsgSensitiveSmsRsp>(args.bytesData, 0, args.bytesData.Length);
        // A null reply counts as failure, as does any nonzero result.
        if (rsta != null && rsta.result == 0)
        {
            Super.HintMainText(Localization.Get("STR_FASONGCHENGGONG3963"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_FASONGSHIBAIQINGZHONG6691"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            SensitiveOperationUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SensitiveOperationUI) as SensitiveOperationUILogic;
            // Stopping the countdown on failure lets the code buttons accept clicks again without
            // waiting out the 60 seconds.
            if(logic != null && logic.isOpen())
            {
                logic.StopCountDown();
            }
        }
        
    }

    #endregion

    #region sensitive bind phone number

    //请求绑定手机
    public static void RequestBindPhone(string phoneNum)
    {
        MsgSensitiveBindPhoneNumInfo reqa = new MsgSensitiveBindPhoneNumInfo();
        // The number is sent as entered; OnBtnIDCodeClick has only checked that it is non-empty
        // and under 16 characters.
        reqa.mobile_phone_number_ = phoneNum;
        byte[] bReq = DataHelperEx.ObjectToBytes<MsgSensitiveBindPhoneNumInfo>(reqa);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SENSITIVE_REQ_BIND_PHONE_NUM, bReq);
    }

    // 响应绑定手机
    public static void RespondBindPhone(MUSocketConnectEventArgs args)
    {
        Super.HideNetWaiting();
        MsgSensitiveBindPhoneNumResult rsta = DataHelperEx.BytesToObject<MsgSensitiveBindPhoneNumResult>(args.bytesData, 0, args.bytesData.Length);
        // Only success touches the window: GetIDCode then sends the SMS and starts the countdown.
        // If the window is no longer open, no SMS is requested.
        switch (rsta.bind_result_)
        {
            //绑定手机成功 => 发送短信
            case TssSdkSensitiveBindPhoneResultType.SDK_BIND_NUM_RESULT_OPPERATE_SUC:
                SensitiveOperationUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SensitiveOperationUI) as SensitiveOperationUILogic;
                if(logic != null && logic.isOpen())
                {
                    logic.GetIDCode();
                }
                return;

            //该号码已经被绑定
            case TssSdkSensitiveBindPhoneResultType.SDK_BIND_NUM_HAS_BE_BINDED:
                // An already-bound number gets a message box with left-aligned text, a top pivot,
                // only a Yes button, no close button, and a label that grows in height to fit.
                MsgBoxUILogic.MsgBoxStyle messageStyle = new MsgBoxUILogic.MsgBoxStyle();
                messageStyle.ContentTxtAlign = NGUIText.Alignment.Left;
                messageStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
                messageStyle.IsShowCloseBtn = false;
                messageStyle.ContentPivot = UIWidget.Pivot.Top;
                messageStyle.Overflow = UILabel.Overflow.ResizeHeight;
                TMUITool.MessageBox(Localization.Get("STR_ZUNJINGDEWANJIANIN6692"), null, null, messageStyle);
                return ;

            //不可绑定手机
            case TssSdkSensitiveBindPhoneResultType.SDK_BIND_NUM_RESULT_OPPERATE_FAILED:
                TMUITool.MessageBoxStyle1(Localization.Get("STR_BANGDINGSHIBAI6693"));
                return;

            // Any other bind result is ignored, so the only visible effect is the hidden wait
            // indicator.
            default:
                return;
        }
    }

    #endregion

    #region sensitive veirfy sms

    // 请求验证敏感短信
    public static void RequestVerifySMS(string smsNum)
    {
        // The wait indicator is hidden by RespondVerifySMS. The code string goes into sms_serial_
        // as typed.
        Super.ShowNetWaiting();
        MsgSensitiveSMSVerifyInfo reqa = new MsgSensitiveSMSVerifyInfo();
        reqa.sms_serial_ = smsNum;
        byte[] bReq = DataHelperEx.ObjectToBytes<MsgSensitiveSMSVerifyInfo>(reqa);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SENSITIVE_REQ_VERIFY_SMS, bReq);
    }

    public static void RespondVerifySMS(MUSocketConnectEventArgs args)
    {
        Super.HideNetWaiting();
        MsgSensitiveSMSResult rsta = DataHelperEx.BytesToObject<MsgSensitiveSMSResult>(args.bytesData, 0, args.bytesData.Length);
        // Result values other than the four below produce no visible response beyond hiding the
        // wait indicator.
        switch (rsta.sms_result_)
        {
            //验证成功
            case TssSdkSensitiveSMSResultType.SDK_CHECK_SMS_RESULT_OK:
                // Success repeats the body of RespondSensitiveCheckResult(true) inline. The three
                // failure cases each show a message box, and a wrong code shows the same text as a
                // failed check.
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_SensitiveOperationUI, false, false, true, true, null);
                Super.HintMainText(Localization.Get("STR_YANZHENGCHENGGONG6684"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;

            //验证失败
            case TssSdkSensitiveSMSResultType.SDK_CHECK_SMS_RESULT_FAILED:
                RespondSensitiveCheckResult(false);
                return;

            //验证码错误
            case TssSdkSensitiveSMSResultType.SDK_SMS_RESULT_VERIFY_FAILED:
                TMUITool.MessageBoxStyle1(Localization.Get("STR_NINDEYANZHENGXINXI6685"));
                return;

            //验证码过期
            case TssSdkSensitiveSMSResultType.SDK_SMS_RESULT_SMS_OVER_TIME:
                TMUITool.MessageBoxStyle1(Localization.Get("STR_YANZHENGCHAOSHIQINGQUE6694"));
                return;
        }
    }

    #endregion

}
