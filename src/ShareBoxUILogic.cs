/*
 * Lets the player share a lucky-bag gift as a link through QQ (chat or QZone) or WeChat (chat or
 * Timeline), and shows only the buttons for the current login platform. A caller opens the window,
 * and SetData then supplies the lucky-bag id string and an optional mail id; a share click stores
 * the chosen scene and starts a request. On QQ an HTTP GET comes back with a token and owner,
 * which fill the Link template of the matching LuckyBagVO. On WeChat a game-server command is
 * sent, and the static RespondShareWXBox records Timeline shares per role in PlayerPrefs and
 * passes the returned URL to the SDK. The static m_CurWXScene and m_MailID link instance clicks to
 * the static handlers, so a reply always uses the scene and mail set last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using Server;
using Server.Data;
using AldaRix.JavaPlugins;
using System;

/// <summary>
/// Window logic derived from SelroRel; the overridden methods below register it with the window
/// framework as a normal full-screen window.
/// </summary>
public class ShareBoxUILogic : SelroRel
{
    /// <summary>
    /// Child node names passed to GetTMButton, GetLabel and GetNetImage in OnUILoadFinish; renaming
    /// a node in the loaded layout means changing the matching constant here.
    /// </summary>
    protected const string n_btnClose = "btnClose";
    protected const string n_BtnShareQQ = "BtnShareQQ";
    protected const string n_BtnShareQQZone = "BtnShareQQZone";
    protected const string n_BtnShareWX = "BtnShareWX";
    protected const string n_BtnShareWXPYQ = "BtnShareWXPYQ";
    protected const string n_LblTitle = "LblTitle";
    protected const string n_LblDetail = "LblDetail";
    protected const string n_BgNetImg = "BgNetImg";

    public readonly static string QQBOX_SECRET = "YOUR_QQBOX_SECRET";
    public readonly static string QQBOX_FROM = "game";//其他渠道包：“lps”
    public readonly static string WXBOX_ACTID = "141";//微信宝箱固定参数
    public readonly static string WXBOX_SIGN = "141";//微信宝箱固定参数

    //新福袋邮件分享专用的帮助记录用
    public const string MAIL_SHARE_NAME = "Mail_Share";
    //控件
    protected TMButton m_btnClose;
    protected TMButton m_BtnShareQQ;
    protected TMButton m_BtnShareQQZone;
    protected TMButton m_BtnShareWX;
    protected TMButton m_BtnShareWXPYQ;
    protected UILabel m_LblTitle;
    protected UILabel m_LblDetail;
    protected ShowNetImage m_BgNetImg;

    //数据
    private string m_Param = string.Empty;
    /// <summary>
    /// Set by the QQ button handlers before the request goes out and read only when the
    /// asynchronous reply arrives; the callback refuses to share while it holds QQScene_Unknow.
    /// </summary>
    private Msdk.eQQScene m_CurQQScene;
    /// <summary>
    /// Static so the static RespondShareWXBox can tell which WeChat scene was picked; it keeps the
    /// last clicked scene across window instances and openings.
    /// </summary>
    public static Msdk.eWechatScene m_CurWXScene;
    /// <summary>
    /// Mail id of the share-gift mail being shared, 0 when none. It is static so RespondShareWXBox
    /// can record a Timeline share for it, and any value of 0 or less skips the Timeline button
    /// check.
    /// </summary>
    private static long m_MailID = 0;

    /// <summary>
    /// window消息处理函数
    /// </summary>
    /// <param name="go"></param>
    private void OnbtnCloseClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Each share button stores its target scene first and then starts the request, because the
    /// scene is needed later by the reply handler.
    /// </summary>
    void OnBtnShareQQClick(GameObject go)
    {
        m_CurQQScene = Msdk.eQQScene.QQScene_Session;
        QQBoxURL();
    }
    void OnBtnShareQQZoneClick(GameObject go)
    {
        m_CurQQScene = Msdk.eQQScene.QQScene_QZone;
        QQBoxURL();
    }
    void OnBtnShareWXClick(GameObject go)
    {
        m_CurWXScene = Msdk.eWechatScene.WechatScene_Session;
        WXBoxURL();
    }
    void OnBtnShareWXPYQClick(GameObject go)
    {
        m_CurWXScene = Msdk.eWechatScene.WechatScene_Timeline;
        WXBoxURL();
    }

    /// <summary>
    /// 系统虚方法区
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShareBoxUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Closing an already open window first runs Close's cleanup (wait indicator, hint, coroutines)
    /// before the layout is loaded again.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_SHAREBOX_PATH);
        OpenForm();
    }

    public override void Close()
    {
        // Hides the network wait indicator so that closing during a pending request does not leave
        // it on screen.
        AldaRix.GameFramework.Logic.Super.HideNetWaiting();

        //移除邮件列表界面的分享按钮
        HintQueueUILogic hintUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
        if (hintUILogic != null)
        {
            // Removes the ShareGift hint, so the mail list's share button disappears whenever this
            // window closes, whether or not a share happened.
            hintUILogic.RemoveHint(HintQueueUILogic.HintTypes.ShareGift, true);
        }

        if (this.aTmUIPanel != null)
            this.aTmUIPanel.StopAllCoroutines();

        base.Close();
    }

    /// <summary>
    /// A failed load closes the window; on success nothing is done here, because controls are bound
    /// in OnUILoadFinish.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
    }

    /// <summary>
    /// Binds controls and click handlers, then shows only the button pair for
    /// PlatSDKMgr.MsdkPlatform: QQ and QZone on QQ, chat and Timeline on WeChat. On any other
    /// platform all four buttons stay hidden.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        //关闭按钮

        this.m_btnClose = GetTMButton(n_btnClose);
        this.m_BtnShareQQ = GetTMButton(n_BtnShareQQ);
        this.m_BtnShareQQZone = GetTMButton(n_BtnShareQQZone);
        this.m_BtnShareWX = GetTMButton(n_BtnShareWX);
        this.m_BtnShareWXPYQ = GetTMButton(n_BtnShareWXPYQ);
        this.m_LblTitle = GetLabel(n_LblTitle);
        this.m_LblDetail = GetLabel(n_LblDetail);
        this.m_BgNetImg = GetNetImage(n_BgNetImg);

        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
        m_BtnShareQQ.MouseLeftButtonUp = OnBtnShareQQClick;
        m_BtnShareQQZone.MouseLeftButtonUp = OnBtnShareQQZoneClick;
        m_BtnShareWX.MouseLeftButtonUp = OnBtnShareWXClick;
        m_BtnShareWXPYQ.MouseLeftButtonUp = OnBtnShareWXPYQClick;

        var curPlatform = PlatSDKMgr.MsdkPlatform;
        m_BtnShareQQ.gameObject.SetActive(curPlatform == Msdk.ePlatform.ePlatform_QQ);
        m_BtnShareQQZone.gameObject.SetActive(curPlatform == Msdk.ePlatform.ePlatform_QQ);
        m_BtnShareWX.gameObject.SetActive(curPlatform == Msdk.ePlatform.ePlatform_Weixin);
        m_BtnShareWXPYQ.gameObject.SetActive(curPlatform == Msdk.ePlatform.ePlatform_Weixin);
        if (curPlatform == Msdk.ePlatform.ePlatform_Weixin)
        {
            // Checked again here because SetData may have run before the controls existed, and
            // RefreshSharePYQBtn returns early while the button is null.
            RefreshSharePYQBtn();
        }

        string bgPath = string.Empty;
        switch (curPlatform)
        {
            case Msdk.ePlatform.ePlatform_Weixin:
                bgPath = "NetImages/GameRes/MU2Images/QinPeng/FuDaiBG.png";
                m_LblTitle.text = Localization.Get("STR_FUDAIFENXIANGDALI6695");
                m_LblDetail.text = Localization.Get("STR_GONGXIHUODEFUDAI6696");
                break;
            case Msdk.ePlatform.ePlatform_QQ:
                bgPath = "NetImages/GameRes/MU2Images/QinPeng/BaoXiangBg.png";
                m_LblTitle.text = Localization.Get("STR_BAOXIANGFENXIANGDALI916");
                m_LblDetail.text = Localization.Get("STR_GONGXIHUODEBAOXIANG6697");
                break;
        }

        // Platforms other than WeChat and QQ leave bgPath empty, so the labels keep their layout
        // text and no background is loaded.
        if (string.IsNullOrEmpty(bgPath))
        {
            return;
        }
        // Releases the previously shown image before requesting the new path.
        m_BgNetImg.ReleaseImage(false);
        m_BgNetImg.ShowImage(bgPath);
        
    }

    /// <summary>
    /// Stores the lucky-bag id string, which is parsed later with SafeConvertToInt32, and the mail
    /// id. Leaving out mailID resets the static m_MailID to 0, which turns off the Timeline check
    /// for this share.
    /// </summary>
    public void SetData(string param, long mailID = 0)
    {
        m_Param = param;
        m_MailID = mailID;
        if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
        {
            RefreshSharePYQBtn();
        }
    }

    //QQ宝箱福袋链接
    private void QQBoxURL()
    {
        // Finds the LuckyBagVO for m_Param and sends a GET with the app id, open id, access token
        // and the bag's ActivityID, with a 10-second timeout. A missing table row logs and returns
        // before the wait indicator appears, and an exception hides the indicator again.
        try
        {
            int luckyBoxID = Global.SafeConvertToInt32(m_Param);
            
            LuckyBagVO luckyBagVO = LuckyBagVO.GetDataByID(luckyBoxID);

            if (luckyBagVO == null)
            {
                MUDebug.LogError("LuckyBag.xml表 缺少数据ID=" + luckyBoxID);
                return;
            }

            AldaRix.GameFramework.Logic.Super.ShowNetWaiting();
            Dictionary<String, String> sArray = new Dictionary<String, String>();
            sArray.Add("appid", Msdk.WGPlatformUnity.AppId);
            sArray.Add("openid", Global.Data.UserID);
            sArray.Add("access_token", Msdk.WGPlatformUnity._acctoken);
            sArray.Add("actid", luckyBagVO.ActivityID.ToString());
            
            sArray.Add("_c", "page");
            sArray.Add("g_tk", "5381");
            
            HttpRequestManager.Instance.HttpGet("https://iyouxi3.vip.qq.com/ams3.0.php", sArray, QQBoxURLCallBack, 10.0f);

        }
        catch (Exception e) 
        {
            AldaRix.GameFramework.Logic.Super.HideNetWaiting();
            MUDebug.LogError(e.ToString());
        }
    }
    private void QQBoxURLCallBack(WWW wwwData)
    {
        // Hides the wait indicator first, so every early return below leaves the screen usable.
        AldaRix.GameFramework.Logic.Super.HideNetWaiting();
        if (wwwData == null)
        {
            MUDebug.LogError("QQ宝箱福袋 www data 返回为null");
            return;
        }

        if (!string.IsNullOrEmpty(wwwData.error))
        {
            MUDebug.LogError("QQ宝箱福袋www data error ：" + wwwData.error);
            return; 
        }

        if (string.IsNullOrEmpty(wwwData.text))
        {
            MUDebug.LogError("QQ宝箱福袋www data text 为null");
            return;
        }

        MUDebug.Log("宝箱结果：" + wwwData.text.ToString());

        // The reply JSON is decoded into a Hashtable, and its ret value picks the branch: 0 reads
        // data.op, 10603 reads data.join, and any other value shows the failure message.
        Hashtable result = MUJson.jsonDecode(wwwData.text) as Hashtable;

        int ret = 0;
        // ret is parsed from its string form; if parsing fails, TryParse leaves ret at 0 and the
        // first branch runs.
        int.TryParse(result["ret"].ToString(), out ret);
        //创建成功
        if (ret == 0)
        {
            //关闭这个面板
            Close();
            // The panel is already closed here, so a failure below is only logged and the player
            // sees no message.
            try
            {
                Hashtable data = result["data"] as Hashtable;
                Hashtable op = data["op"] as Hashtable;

                MUDebug.LogError("QQ宝箱id生成成功");
                int luckyBoxID = Global.SafeConvertToInt32(m_Param);
                LuckyBagVO luckyBagVO = LuckyBagVO.GetDataByID(luckyBoxID);
                if (luckyBagVO == null)
                {
                    MUDebug.LogError("LuckyBag.xml表 缺少数据ID=" + luckyBoxID);
                    return;
                }
                // Link is a format template where {0} gets op.token and {1} gets op.owner; a
                // template ending in t={0}&o={1}, with token abc and owner 42, gives t=abc&o=42.
                string url = string.Format(luckyBagVO.Link, op["token"], op["owner"]);

                if (m_CurQQScene != Msdk.eQQScene.QQScene_Unknow)
                {
                    // The title comes from localization, and the description is a localized format
                    // string filled with the app name from QMQJJava.AppName().
                    Msdk.WGPlatformUnity.MsdkQQWithUrl(m_CurQQScene, Localization.Get("STR_SONGNIYIFENQIJI6698"), string.Format(Localization.Get("STR_SONGNINDALIYIFEN327"), QMQJJava.AppName()), url);
                }
                else
                {
                    MUDebug.LogError("eQQScene 没有正确赋值");
                    return;
                }
            }
            catch (Exception e) 
            {
                MUDebug.LogError("QQ宝箱生成错误：" + e.ToString());
                return;
            }

        }
        // 重复创建
        else if (ret == 10603)
        {
            //关闭这个面板
            Close();
            try
            {
                Hashtable rslt = result["data"] as Hashtable;
                Hashtable join = rslt["join"] as Hashtable;

                MUDebug.LogError("QQ宝箱id已经创建过了");
                string info = join["info"].ToString();
                // join.info holds key:value pairs separated by pipes. For "token:abc|owner:42|x",
                // token becomes abc and owner becomes 42, and x is skipped because splitting it on
                // ':' yields fewer than two parts.
                string[] allinfo = info.Split(new char[] { '|' });
                string token = string.Empty;
                string owner = string.Empty;
                for (int i = 0; i < allinfo.Length; i++)
                {
                    string[] content = allinfo[i].Split(new char[] { ':' });
                    if (content == null || content.Length < 2)
                    {
                        continue;
                    }
                    if (content[0] == "token")
                    {
                        token = content[1];
                    }
                    else if (content[0] == "owner")
                    {
                        owner = content[1];
                    }
                }

                // Both token and owner must be found, or nothing is shared.
                if (string.IsNullOrEmpty(token))
                {
                    MUDebug.LogError("token为空");
                    return;
                }

                if (string.IsNullOrEmpty(owner))
                {
                    MUDebug.LogError("owner为空");
                    return;
                }

                int luckyBoxID = Global.SafeConvertToInt32(m_Param);
                LuckyBagVO luckyBagVO = LuckyBagVO.GetDataByID(luckyBoxID);
                if (luckyBagVO == null)
                {
                    MUDebug.LogError("LuckyBag.xml表 缺少数据ID=" + luckyBoxID);
                    return;
                }
                string url = string.Format(luckyBagVO.Link, token, owner);

                if (m_CurQQScene != Msdk.eQQScene.QQScene_Unknow)
                {
                    Msdk.WGPlatformUnity.MsdkQQWithUrl(m_CurQQScene, Localization.Get("STR_SONGNIYIFENQIJI6698"), string.Format(Localization.Get("STR_SONGNINDALIYIFEN327"), QMQJJava.AppName()), url);
                }
                else
                {
                    MUDebug.LogError("eQQScene 没有正确赋值");
                    return;
                }
            }
            catch (Exception e)
            {
                MUDebug.LogError("QQ宝箱生成错误10603：" + e.ToString());
                return;
            }
        }
        else 
        {
            MUDebug.LogError("QQ宝箱id生成失败：" + ((Hashtable)result)["msg"]);
            
            // The server's msg, when present, is shown to the player as a main hint.
            if (((Hashtable)result)["msg"] != null)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(((Hashtable)result)["msg"].ToString());            
            }
            return;

        }
    }

    //微信宝箱福袋链接
    private void WXBoxURL()
    {
        // WeChat sharing goes through the game server instead of HTTP: the bag id and the static
        // mail id are sent, and RespondShareWXBox handles the reply.
        int luckyBoxID = Global.SafeConvertToInt32(m_Param);
        RequestShareWXBox(luckyBoxID, m_MailID);
    }
    private void WXBoxURLCallBack(WWW wwwData)
    {
        AldaRix.GameFramework.Logic.Super.HideNetWaiting();
        if (wwwData == null)
        {
            MUDebug.LogError("WX宝箱福袋 www data 返回为null");
            return;
        }

        if (!string.IsNullOrEmpty(wwwData.error))
        {
            MUDebug.LogError("WX宝箱福袋www data error ：" + wwwData.error);
            return;
        }

        if (string.IsNullOrEmpty(wwwData.text))
        {
            MUDebug.LogError("WX宝箱福袋www data text 为null");
            return;
        }

        MUDebug.Log(wwwData.text.ToString());
        Hashtable result = MUJson.jsonDecode(wwwData.text) as Hashtable;

        int ret = (int)result["ret"];
        //创建成功
        if (ret == 0)
        {
            MUDebug.LogError("WX宝箱id生成成功");

            Hashtable data = result["data"] as Hashtable;
            string url = data["url"].ToString();

            Msdk.WGPlatformUnity.MsdkWeixinWithUrl(m_CurWXScene, Localization.Get("STR_SONGNIYIFENQIJI6698"), string.Format(Localization.Get("STR_SONGNINDALIYIFEN327"), QMQJJava.AppName()), url, string.Empty);
        }
        else
        {
            MUDebug.LogError("WX宝箱id生成失败：" + ((Hashtable)result)["msg"]);
            return;

        }
    }

    /// <summary>
    /// Called after a successful WeChat reply. Only a Timeline share checks the button again, and
    /// the new PlayerPrefs record then disables it for this mail; a chat share changes nothing.
    /// </summary>
    public void OnShareOver()
    {        
        switch (m_CurWXScene)
        {
            case Msdk.eWechatScene.WechatScene_Session:
                break;
            case Msdk.eWechatScene.WechatScene_Timeline:
                RefreshSharePYQBtn();
                break;
        }
    }

    /// <summary>
    /// Disables the Timeline button once this role has shared the current mail to the Timeline.
    /// With no mail (id 0 or less), or before the button exists, the button is left as it is.
    /// </summary>
    private void RefreshSharePYQBtn()
    {
        if (m_MailID <= 0 || m_BtnShareWXPYQ == null)
        {
            return;
        }
        bool isShare = IsShareFromTimeLine(Global.Data.RoleID, m_MailID);
        m_BtnShareWXPYQ.isEnabled = !isShare;
    }

    //微信分享到朋友圈的宝箱福袋
    public static void RequestShareWXBox(int luckyBagID, long mailID)
    {
        // Shows the wait indicator, which RespondShareWXBox hides. The argument joins the bag id
        // and mail id with ':' through TMTools.GetStringWithSplitStr.
        AldaRix.GameFramework.Logic.Super.ShowNetWaiting();
        string arg = TMTools.GetStringWithSplitStr(":", luckyBagID, mailID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_LUCKY_BAG_SHARE_URL, arg);
    }
    /// <summary>
    /// Static handler for the server reply; it decodes LuckyBagShareWXURL from the packet bytes. On
    /// ret 0 it calls TMUITool.UI for the share window, records a Timeline share, notifies the open
    /// window, and then passes the URL to the WeChat SDK with the stored scene.
    /// </summary>
    public static void RespondShareWXBox(MUSocketConnectEventArgs args)
    {
        AldaRix.GameFramework.Logic.Super.HideNetWaiting();
        LuckyBagShareWXURL recvData = DataHelperEx.BytesToObject<LuckyBagShareWXURL>(args.bytesData, 0, args.bytesData.Length);
        if (recvData != null)
        {
            MUDebug.LogError("服务器返回微信福袋生成链接：" + recvData.url);
            if (recvData.ret == 0)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShareBoxUI, false, false, true, true);
                if (m_CurWXScene == Msdk.eWechatScene.WechatScene_Timeline)
                {
                    // Recorded before OnShareOver runs, so RefreshSharePYQBtn finds this mail in
                    // PlayerPrefs and disables the Timeline button.
                    AddShareToTimeLine(Global.Data.RoleID, m_MailID);
                }
                var shareUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ShareBoxUI) as ShareBoxUILogic;
                if (shareUI != null && shareUI.isOpen())
                {
                    shareUI.OnShareOver();
                }
                Msdk.WGPlatformUnity.MsdkWeixinWithUrl(m_CurWXScene, Localization.Get("STR_SONGNIYIFENQIJI6698"), string.Format(Localization.Get("STR_SONGNINDALIYIFEN327"), QMQJJava.AppName()), recvData.url, string.Empty);
            }
            else
            {
                // A non-zero ret shows the server's msg; a reply that cannot be decoded shows a
                // general localized failure text instead.
                AldaRix.GameFramework.Logic.Super.HintMainText(recvData.msg);
            }
        }
        else
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_SHENGCHENGSHIBAI6700"));
        }
    }

    //指定mail是不是从朋友圈分享的
    private static bool IsShareFromTimeLine(int roleID, long mailID)
    {
        // Records are kept per role under MAIL_SHARE_NAME followed by the role id, as a list with
        // a comma after each id, such as "101,205,". Each entry is converted with
        // SafeConvertToInt64 and compared, and any exception is swallowed, so the result is false.
        string recordStr = PlayerPrefs.GetString(MAIL_SHARE_NAME + roleID);
        if (string.IsNullOrEmpty(recordStr))
        {
            return false;
        }
        try
        {
            string[] strs = recordStr.Split(',');
            for (int i = 0; i < strs.Length; i++)
            {
                long id = Global.SafeConvertToInt64(strs[i]);
                if (id == mailID)
                {
                    return true;
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    //添加一个朋友圈分享邮件记录
    private static void AddShareToTimeLine(int roleID, long mailID)
    {
        // Appends the mail id and a comma, so "101," becomes "101,205," for mail 205. A repeated
        // id is appended again, and IsShareFromTimeLine still works because any match counts.
        string recordStr = PlayerPrefs.GetString(MAIL_SHARE_NAME + roleID);
        recordStr += mailID + ",";
        PlayerPrefs.SetString(MAIL_SHARE_NAME + roleID, recordStr);
    }

    //新邮件通知
    public static void RespondNewShareMail(MUSocketConnectEventArgs e)
    {
        // Expects a GongNengIDs value and a mail id as the first two fields, and queues a hint
        // carrying that mail id only for ShareGift. Fields that are not integers make int.Parse or
        // long.Parse throw.
        if (e.fields.Length >= 2)
        {
            GongNengIDs nid = (GongNengIDs)int.Parse(e.fields[0]);
            if (nid == GongNengIDs.ShareGift)
            {
                HintQueueUILogic hintUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
                if (hintUILogic != null)
                {
                    hintUILogic.AddNewHint(HintQueueUILogic.HintTypes.ShareGift, long.Parse(e.fields[1]));
                }                         
            }            
        }
    }

    //请求mail后回调
    public static void RespondMailDetailInfo(MailData mailData)
    {
        // For mail detail with ShareType 1, removes the ShareGift hint and, if the share window is
        // open, sets its data from the mail's Parameter. Only WeChat passes MailID, so on QQ the
        // static mail id goes back to 0.
        if (mailData == null)
        {
            return;
        }

        //分享礼包
        if (mailData.ShareType == 1)
        {
            //移除邮件列表界面的分享按钮
            HintQueueUILogic hintUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
            if (hintUILogic != null)
            {
                hintUILogic.RemoveHint(HintQueueUILogic.HintTypes.ShareGift, true);
            }

            var shareUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ShareBoxUI) as ShareBoxUILogic;
            if (shareUI != null && shareUI.isOpen() && shareUI != null && shareUI.isOpen())
            {
                Msdk.ePlatform curPlatform = PlatSDKMgr.MsdkPlatform;
                if (curPlatform == Msdk.ePlatform.ePlatform_QQ)
                {
                    shareUI.SetData(mailData.Parameter);
                }
                else if(curPlatform == Msdk.ePlatform.ePlatform_Weixin)
                {
                    shareUI.SetData(mailData.Parameter, mailData.MailID);
                }
            }
        }
    }
}
