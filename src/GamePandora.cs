/*
 * Connects the game to the Pandora SDK through one lazily created object. PandoraInt runs once: it
 * reads config switches and an optional local debug file, initializes the SDK, and registers
 * delegates the SDK calls to pull player data, item config and icons. The SDK reports back through
 * OnPandoraEvent, which routes each dictionary by its "type" key. Depending on the type, it queues
 * pop-up panels and opens them one at a time, starts payments whose result returns through
 * PayCallback, tracks icon and red-dot state for the "lucky" entry, jumps into game windows via
 * openGameUI, or reserves UI depth layers. Requests to the SDK are string dictionaries with "type"
 * and "content" keys passed to Pandora.Instance.Do. PandoraInt is expected to run first, because
 * it creates the collections the event handling reads and sets IS_ENABLE, which gates most
 * members.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using UnityEngine;
using com.tencent.pandora;
using System.Collections;
using Server.Data;
using System.Text;
using AldaRix.UIEngine;
using System.IO;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

/// <summary>
/// All state lives in the single object returned by Instance. PandoraLogout clears session state
/// but leaves isRunInit set, so a later login reuses the existing SDK initialization.
/// </summary>
public class GamePandora
{
    /// <summary>
    /// Starts true, so calls made before PandoraInt pass the gate; PandoraInt overwrites it from
    /// the "PandoraIsInit" system parameter.
    /// </summary>
    private bool IS_ENABLE = true;

    //是否打开潘多拉debug模式
    private bool _IS_ENALBE_DEBUG;

    /// <summary>
    /// Set before the enable check in PandoraInt, so even an initialization that finds the SDK
    /// disabled is never retried.
    /// </summary>
    private bool isRunInit;

    /// <summary>
    /// Defaults to the production environment; only the local debug file can switch it off.
    /// </summary>
    private bool _URL_IS_PRODUCT_ENVIRONMENT = true;

    /// <summary>
    /// Chooses between pooled icons from GoodIconManager and fresh clones in GetGoodsIcon, and
    /// decides whether ReleaseGoodIcons does anything. It is set from the debug file's third field
    /// at init, and on non-debug logins it is reloaded from the "PandoraGoodIsUseCachePool"
    /// parameter.
    /// </summary>
    private bool _GOODS_IS_USE_CACHE_POOL;

    //后端推送拍脸礼包是否要显示入口
    private bool _serverLuckyIconIsShow;

    //后端推送的拍脸列表
    private List<string> listPaiLianContentStr;

    //拍脸是打开个数次序是保证一个一个打开，这个字段保存的是当前打开的拍脸content
    private string _currentOpenPaiLianContentStr;

    /// <summary>
    /// Gate for opening queued pop-up panels; written only through the PaiLianUIIsCanVisible setter
    /// and reset on logout.
    /// </summary>
    private bool _paiLianUIIsCanVisible;

    /// <summary>
    /// While false, "goPandora" requests are parked in dictWaitForwardPandoraMessage instead of
    /// being opened.
    /// </summary>
    private bool _isCanForwardPandoraMessage;

    /// <summary>
    /// Set from "showRedDot" events for the "lucky" content; cleared on logout.
    /// </summary>
    private bool _serverLuckyIconIsShowRedDot;
    private string _serverLuckyIconShowName;

    /// <summary>
    /// Holds at most one parked "goPandora" event: a newer one replaces the older, and the stored
    /// object is the SDK's own event dictionary.
    /// </summary>
    private Dictionary<string, string> dictWaitForwardPandoraMessage;

    /// <summary>
    /// Content names of panels that asked for a game-managed depth layer; panelClose removes a
    /// layer only for names recorded here.
    /// </summary>
    private Dictionary<string, bool> dictDepthIsUseGame;
    /// <summary>
    /// 后端的物品列表 缓存起来 下次直接用
    /// </summary>
    private Dictionary<int, Dictionary<string, string>> dictAllItem;

    //带开关判断的是否使用潘多拉
    public bool SwitchIsUseGame
    {
        get
        {
            // Read from config on every access with no caching: 1 or more gives true, 0 or any
            // negative value gives false.
            int value = ConfigSystemParam.GetSystemParamIntNumByName("PanDuoLaSwitchIsUseGame");
            if (value <= 0)
            {
                return false;
            }
            return true;
        }
    }

    public bool ServerLuckyIconIsShow
    {
        get
        {
            return _serverLuckyIconIsShow;
        }
    }

    public string ServerLuckyIconShowName
    {
        get
        {
            return _serverLuckyIconShowName;
        }
    }

    public bool ServerLuckyIconIsShowRedDot
    {
        get { return _serverLuckyIconIsShowRedDot; }
    }

    private static GamePandora _instance;
    public static GamePandora Instance
    {
        get
        {
            // Created on first access with no locking, so first use is assumed to happen on one
            // thread.
            if (_instance == null)
            {
                _instance = new GamePandora();
            }
            return _instance;
        }
    }

    //初始化潘多拉
    public void PandoraInt()
    {

        // The guard comes before the config read, so a second call does nothing even if the
        // parameter has changed since.
        if (isRunInit)
        {
            return;
        }
        isRunInit = true;
        // For example, a value of 0 disables the bridge, and every gated member then returns
        // immediately.
        int intValue = ConfigSystemParam.GetSystemParamIntNumByName("PandoraIsInit");
        IS_ENABLE = intValue > 0;
        Debug.LogError(string.Format("===========GamePandora==========================================IS_ENABLE:{0}  PandoraIsInitValue:{1}", IS_ENABLE, intValue));
        if (!IS_ENABLE)
        {
            return;
        }

        // The collections are created only when enabled; the disabled path is kept from touching
        // them by the IS_ENABLE checks.
        dictAllItem = new Dictionary<int, Dictionary<string, string>>();
        dictDepthIsUseGame = new Dictionary<string, bool>();
        listPaiLianContentStr = new List<string>();

        var persistentDataPath = Application.persistentDataPath;
        // Optional comma-separated file in persistentDataPath, e.g. "true,false,1": debug on,
        // non-production URLs, goods pool on. The first two fields must be True or False in any
        // letter case, because Convert.ToBoolean throws on other text.
        string filePath = string.Format("{0}/{1}", persistentDataPath, "debug");
        if (File.Exists(filePath))
        {
            var path = File.ReadAllText(filePath);
            bool fileisNull = true;
            if (!string.IsNullOrEmpty(path))
            {
                string[] strArray = path.Split(',');
                if (strArray != null)
                {
                    if (strArray.Length >= 2)
                    {
                        fileisNull = false;
                        _IS_ENALBE_DEBUG = System.Convert.ToBoolean(strArray[0]); //是否开启潘多拉debug模式
                        _URL_IS_PRODUCT_ENVIRONMENT = System.Convert.ToBoolean(strArray[1]); //是否是外网正式环境
                    }

                    if (strArray.Length >= 3)
                    {
                        _GOODS_IS_USE_CACHE_POOL = Global.SafeConvertToInt32(strArray[2]) > 0;
                    }
                }
            }
            // A file that exists but is empty or has fewer than two fields still forces debug mode
            // and the non-production environment.
            if (fileisNull)
            {
                _IS_ENALBE_DEBUG = true;
                _URL_IS_PRODUCT_ENVIRONMENT = false;
            }
        }

        // The debug flag and NGUI version are assigned before Init, and the event callback is
        // registered right after it.
        Pandora.Instance.IsDebug = _IS_ENALBE_DEBUG;
        Pandora.Instance.NGUIVersion = 2;
        Pandora.Instance.Init(new Vector2(1334, 750), _URL_IS_PRODUCT_ENVIRONMENT, "StageSLNewUI");
        Pandora.Instance.SetGameCallback(OnPandoraEvent);

        // The font comes from Resources first, then from the FontControl on MainGame; if both are
        // missing, SetFont receives null.
        string fontPath = "MU2Fonts/DroidSansFallback";
        Font font = Resources.Load<Font>(fontPath);
        if (font == null)
        {
            FontControl fontControl = MainGame._current.gameObject.GetComponent<FontControl>();
            if (fontControl != null)
                font = fontControl.droidFont;
        }
        Pandora.Instance.SetFont(font);
        // These delegates let the SDK pull token, player values, icons and item data whenever it
        // needs them, instead of the game pushing them.
        Pandora.Instance.SetGetAccountTokenDelegate(GetAccountToken);
        Pandora.Instance.SetGetPlayerLevelDelegate(GetPlayerLevel);
        Pandora.Instance.SetGetPlayerVipLevelDelegate(GetPlayerVIPLevel);
        Pandora.Instance.SetGetPlayerNameDelegate(GetPlayerName);
        Pandora.Instance.SetGetPlayerSexTypeDelegate(GetPlayerSex);
        Pandora.Instance.SetGetPlayerDiamondDelegate(GetPlayerDiamond);
        Pandora.Instance.SetGetPlayerBindingDiamondDelegate(GetPlayerBindDiamond);
        Pandora.Instance.SetGetPlayerGoldDelegate(GetPlayerGold);
        Pandora.Instance.SetGetPlayerProfessionDelegate(GetPlayerOccupation);
        Pandora.Instance.SetGetIconDelegate(GetIcon);
        Pandora.Instance.SetGetIconTemplateDelegate(GetIconTemplate);
        Pandora.Instance.SetGetItemConfigDelegate(GetItemConfig);
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.LogError(string.Format("===========GamePandora->PandoraInt  Pandora.Instance.IsDebug:{0}  PandoraSettings.IsProductEnvironment:{1}  _GOODS_IS_USE_CACHE_POOL:{2}", Pandora.Instance.IsDebug, PandoraSettings.IsProductEnvironment, _GOODS_IS_USE_CACHE_POOL));
        }

    }

    public void PandoraLogin()
    {
        if (!IS_ENABLE)
        {
            return;
        }

        // Only the QQ and Weixin platforms send user data; on any other platform login sets
        // nothing in the SDK.
        if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ ||
            PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
        {
            Dictionary<string, string> paramDic = new Dictionary<string, string>();
            paramDic["sOpenId"] = Msdk.WGPlatformUnity.openId;
            if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ)
            {
                paramDic["sAcountType"] = "qq";
            }
            else if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
            {
                paramDic["sAcountType"] = "wx";
            }
            else
            {
                paramDic["sAcountType"] = "qq";
            }
            // The area is the numeric value of the platform enum, and the partition is the current
            // game server ID.
            paramDic["sArea"] = ((int)PlatSDKMgr.MsdkPlatform).ToString();
            paramDic["sPartition"] = Global.Data.GameServerID.ToString();
            paramDic["sAppId"] = Msdk.WGPlatformUnity.AppId.ToString();
            paramDic["sRoleId"] = Global.Data.roleData.RoleID.ToString();
            paramDic["sAccessToken"] = Msdk.WGPlatformUnity._acctoken;
            paramDic["sPayToken"] = Msdk.WGPlatformUnity.openKey;
            paramDic["sGameVer"] = PlatSDKMgr.Version;
            paramDic["sPlatID"] = PlatSDKMgr.MSDKPlatId();
            // In debug mode the logged copy drops both tokens so they never reach the log. In that
            // mode the pool flag keeps the value from the debug file; otherwise it is reloaded
            // from config here.
            if (MUDebug.IsOpenDebug)
            {
                Dictionary<string, string> logDic = new Dictionary<string, string>(paramDic);
                logDic.Remove("sAccessToken");
                logDic.Remove("sPayToken");
                MUDebug.LogError(string.Format("===========GamePandora->PandoraLogin strJson:{0}  Pandora.Instance.IsDebug:{1}  PandoraSettings.IsProductEnvironment:{2} _GOODS_IS_USE_CACHE_POOL:{3}", MUJson.jsonEncode(logDic), Pandora.Instance.IsDebug, PandoraSettings.IsProductEnvironment, _GOODS_IS_USE_CACHE_POOL));
            }
            else
            {
                _GOODS_IS_USE_CACHE_POOL = ConfigSystemParam.GetSystemParamIntNumByName("PandoraGoodIsUseCachePool") > 0;
                Debug.LogError(string.Format("_GOODS_IS_USE_CACHE_POOL:{0}", _GOODS_IS_USE_CACHE_POOL));
            }
            // Called after the pool flag is settled, so the flag is final before the SDK starts
            // requesting goods icons.
            Pandora.Instance.SetUserData(paramDic);
        }
            
        
    }

    public void PandoraLogout()
    {
        if (!IS_ENABLE)
        {
            return;
        }
        // The SDK logout comes first, then every piece of session state is reset. The dictAllItem
        // cache is kept, because item config does not depend on the account.
        Pandora.Instance.Logout();
        _serverLuckyIconIsShow = false;
        if (listPaiLianContentStr != null)
        {
            listPaiLianContentStr.Clear();
        }
        _currentOpenPaiLianContentStr = null;
        _paiLianUIIsCanVisible = false;
        _isCanForwardPandoraMessage = false;

        _serverLuckyIconIsShowRedDot = false;
        _serverLuckyIconShowName = null;
        if (dictWaitForwardPandoraMessage != null)
        {
            dictWaitForwardPandoraMessage.Clear();
            // Set to null rather than just cleared, so the setter of IsCanForwardPandoraMessage
            // has nothing to replay after a relogin.
            dictWaitForwardPandoraMessage = null;
        }

        if (dictDepthIsUseGame != null)
        {
            dictDepthIsUseGame.Clear();
        }

        // Returns any pooled goods icons; this has no effect when the pool flag is off.
        ReleaseGoodIcons();
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.LogError(string.Format("===========GamePandora->PandoraLogout"));
        }
    }


    public void OpenPandoraTestUI()
    {
        if (!IS_ENABLE)
        {
            return;
        }
        // In debug mode this opens the "pandoraEntry" module; otherwise it falls back to the lucky
        // panel.
        if (MUDebug.IsOpenDebug)
        {
            openPandoraUI("pandoraEntry");
        }
        else
        {
            OpenLuckyUI();
        }
    }


    public void OpenLuckyUI()
    {
        if (!IS_ENABLE)
        {
            return;
        }
        openPandoraUI("lucky");
    }

    public void CloseLuckyUI()
    {
        if (!IS_ENABLE)
        {
            return;
        }
        // Close requests use the same type/content shape as openPandoraUI, with type "close".
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["type"] = "close";
        dict["content"] = "lucky";
        Pandora.Instance.Do(dict);
    }

    public void sendCanGetRoleInforMeeageToPandora()
    {
        if (!IS_ENABLE)
        {
            return;
        }
        // Tells the SDK that role data can now be read through the registered player delegates.
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["type"] = "playerCreated";
        dict["content"] = "playerCreated";
        Pandora.Instance.Do(dict);
    }

    /// <summary>
    /// Opens the next queued pop-up only when the queue is non-empty, no pop-up is open and
    /// visibility is allowed. Example: the queue holds [A, B] and nothing is open, so A is opened
    /// and the queue becomes [B]. B waits until a "popPanelClose" event clears the current content
    /// and calls here again.
    /// </summary>
    private void OpenPaiLianModuleUI()
    {
        if (!IS_ENABLE)
        {
            return;
        }

        if (listPaiLianContentStr.Count == 0)
        {
            return;
        }

        if (_currentOpenPaiLianContentStr != null)
        {
            return;
        }

        if (!_paiLianUIIsCanVisible)
        {
            return;
        }

        _currentOpenPaiLianContentStr = listPaiLianContentStr[0];
        listPaiLianContentStr.RemoveAt(0);
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.LogError(string.Format("===============GamePandora->OpenPaiLianModuleUI  当前打开的拍脸活动content:{0} 剩余拍脸活动个数:{1}", _currentOpenPaiLianContentStr, listPaiLianContentStr.Count));
        }
        openPandoraUI(_currentOpenPaiLianContentStr);

    }

    public bool PaiLianUIIsCanVisible
    {
        get
        {
            return _paiLianUIIsCanVisible;
        }
        // The getter works even when disabled, but the setter is ignored then. Setting false does
        // not close an open pop-up; it only stops further ones from opening.
        set
        {
            if (!IS_ENABLE)
            {
                return;
            }
            // Store the value first, because OpenPaiLianModuleUI reads the field and would refuse
            // to open otherwise.
            _paiLianUIIsCanVisible = value;
            if (value)
            {
                OpenPaiLianModuleUI();
            }
        }

    }

    public bool IsCanForwardPandoraMessage
    {
        // Setting true replays the parked request once and then drops it. A missing key comes out
        // as null, not empty, because TryGetValue overwrites the out variable with its default.
        set
        {
            if (!IS_ENABLE)
            {
                return;
            }
            _isCanForwardPandoraMessage = value;
            if (value && dictWaitForwardPandoraMessage != null)
            {
                string sourceStr = string.Empty;
                dictWaitForwardPandoraMessage.TryGetValue("source", out sourceStr);

                string tabStr = string.Empty;
                dictWaitForwardPandoraMessage.TryGetValue("tab", out tabStr);

                string actionStr = string.Empty;
                dictWaitForwardPandoraMessage.TryGetValue("action", out actionStr);

                string targetStr = string.Empty;
                dictWaitForwardPandoraMessage.TryGetValue("target", out targetStr);

                string extraStr = string.Empty;
                dictWaitForwardPandoraMessage.TryGetValue("extra", out extraStr);

                openPandoraUI(targetStr, tabStr, actionStr, sourceStr, extraStr);
                dictWaitForwardPandoraMessage = null;
            }
        }

    }


    /// <summary>
    /// Runs for every SDK event. A dictionary without "type" leaves typeStr null, so no branch
    /// matches. Each branch reads only the keys it uses from the same dictionary.
    /// </summary>
    private void OnPandoraEvent(Dictionary<string, string> dict)
    {
        if (!IS_ENABLE)
        {
            return;
        }
        string typeStr = string.Empty;
        string contentStr = string.Empty;

        dict.TryGetValue("type", out typeStr);
        dict.TryGetValue("content", out contentStr);
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.LogError(string.Format("************************===============GamePandora->OnPandoraEvent  typeStr:{0}  contentStr:{1} pandoraDict:{2}  GamePandora.Instance.SwitchIsUseGame:{3}", typeStr, contentStr, MUJson.jsonEncode(dict), GamePandora.Instance.SwitchIsUseGame));
        }

        if (typeStr == "pandoraReady")
        {
            if (!string.IsNullOrEmpty(contentStr))
            {
                // The entry module is ignored here; every other ready content is queued without
                // duplicates and then offered to the queue logic.
                if (contentStr == "pandoraEntry") //潘多拉不需要这个回调
                {

                }
                else
                {
                    if (!listPaiLianContentStr.Contains(contentStr))
                    {
                        listPaiLianContentStr.Add(contentStr);
                    }
                    OpenPaiLianModuleUI();
                }
            }
        }
        else if (typeStr == "midasPay" && contentStr == "rmb") //start zhigou
        {

            string platIdStr = string.Empty;
            dict.TryGetValue("platId", out platIdStr);
            
            string actionInfoIdStr = string.Empty;
            dict.TryGetValue("actionInfoId", out actionInfoIdStr);

            string offerIdStr = string.Empty;
            dict.TryGetValue("offerId", out offerIdStr);
            

            int platId = Global.SafeConvertToInt32(platIdStr);
            // The platId decides the "pf" value. If it converts to 0, "-" plus postPf is appended
            // to the platform pf. If it converts to 1, the platform pf is used unchanged. For any
            // other value no "pf" key is added.
            if (platId == 0)
            {
                string productId = string.Empty;
                dict.TryGetValue("productId", out productId);

                string postPf = string.Empty;
                dict.TryGetValue("postPf", out postPf);

                string payItem = string.Empty;
                dict.TryGetValue("payItem", out payItem);

                dict.Add("pf", Msdk.WGPlatformUnity.pf + "-" + postPf);
            }
            else if (platId == 1)
            {
                string goodsUrl = string.Empty;
                dict.TryGetValue("goodsUrl", out goodsUrl);

                dict.Add("pf", Msdk.WGPlatformUnity.pf);
            }
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.LogError(string.Format("===============GamePandora->OnPandoraEvent->StartZhiGou Pandora->Game:  {0}", MUJson.jsonEncode(dict)));
            }
            // The SDK's own dictionary, now carrying "pf", is what the platform payment receives.
            PlatSDKMgr.StartZhigouByPandora(dict, (bool success, int zhigouId, string jsonMsg) =>
            {
                PayCallback(actionInfoIdStr, success, jsonMsg);
            });

        }
        else if (typeStr == "showIcon")
        {
            string displayStr = string.Empty;
            dict.TryGetValue("toggle", out displayStr);

            string showNameStr = string.Empty;
            dict.TryGetValue("showName", out showNameStr);

            string tabStr = string.Empty;
            dict.TryGetValue("tab", out tabStr);

            string tabNameStr = string.Empty;
            dict.TryGetValue("tabName", out tabNameStr);

            // Only the "lucky" content is tracked. A toggle of exactly "1" shows the icon; any
            // other value, or a missing one, hides it.
            if (contentStr == "lucky")
            {
                _serverLuckyIconIsShow = displayStr == "1";
                _serverLuckyIconShowName = showNameStr;
            }
        }
        else if (typeStr == "showRedDot")
        {

            string tabStr = string.Empty;
            dict.TryGetValue("tab", out tabStr);

            // The red dot is on when redDotNum converts to more than 0, so "3" turns it on and "0"
            // or a missing value turns it off.
            if (contentStr == "lucky")
            {
                string redDotNumStr = string.Empty;
                dict.TryGetValue("redDotNum", out redDotNumStr);
                int redDotNum = Global.SafeConvertToInt32(redDotNumStr);
                _serverLuckyIconIsShowRedDot = redDotNum > 0;
            }
        }
        else if (typeStr == "goGame")
        {
            string sourceStr = string.Empty;
            dict.TryGetValue("source", out sourceStr);

            string tabStr = string.Empty;
            dict.TryGetValue("tab", out tabStr);

            string actionStr = string.Empty;
            dict.TryGetValue("action", out actionStr);

            string targetStr = string.Empty;
            dict.TryGetValue("target", out targetStr);

            string extraStr = string.Empty;
            dict.TryGetValue("extra", out extraStr);
            // Only "target" is used; it is a "type,value" link handled by openGameUI.
            if (!string.IsNullOrEmpty(targetStr))
            {
                openGameUI(targetStr);
            }
        }
        else if (typeStr == "goPandora")
        {
            string sourceStr = string.Empty;
            dict.TryGetValue("source", out sourceStr);

            string tabStr = string.Empty;
            dict.TryGetValue("tab", out tabStr);

            string actionStr = string.Empty;
            dict.TryGetValue("action", out actionStr);

            string targetStr = string.Empty;
            dict.TryGetValue("target", out targetStr);

            string extraStr = string.Empty;
            dict.TryGetValue("extra", out extraStr);
            // When forwarding is not yet allowed, the whole event dictionary is parked and
            // replayed when IsCanForwardPandoraMessage is set to true.
            if (_isCanForwardPandoraMessage)
            {
                openPandoraUI(targetStr, tabStr, actionStr, sourceStr, extraStr);
            }
            else
            {
                dictWaitForwardPandoraMessage = dict;
            }
        }
        else if (typeStr == "popPanelClose")
        {
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.LogError(string.Format("===============GamePandora->OnPandoraEvent->拍脸关闭界面时 检测是否要继续要打开拍脸UI  当前关闭的拍脸活动content:{0}  通知要关闭的潘多拉拍脸UI content:{1}  剩余拍脸活动个数:{2}", _currentOpenPaiLianContentStr == null ? "null" : _currentOpenPaiLianContentStr, contentStr, listPaiLianContentStr.Count));
            }
            // Clears the current pop-up whatever content was reported (the content is only
            // logged), then lets the next queued one open.
            _currentOpenPaiLianContentStr = null;
            OpenPaiLianModuleUI();
        }
        else if (typeStr == "panelClose")
        {
            // Every panel close returns pooled icons, but the game depth layer is removed only for
            // content that registered one with "panelOpen".
            ReleaseGoodIcons();
            bool beUseAddPandora = false;
            if (dictDepthIsUseGame.TryGetValue(contentStr, out beUseAddPandora))
            {
                if (beUseAddPandora)
                {
                    GameUIFrameLogic.GetInstance().RemoveUIFormPandora();
                    dictDepthIsUseGame.Remove(contentStr);
                    if (MUDebug.IsOpenDebug)
                    {
                        MUDebug.LogError(string.Format("===============GamePandora->OnPandoraEvent->RemoveUIFormPandora  contentStr:{0}", contentStr));
                    }
                }
            }

        }
        else if (typeStr == "panelOpen")
        {
            string depthIsUseGameStr = string.Empty;
            dict.TryGetValue("depthIsUseGame", out depthIsUseGameStr);
            // Only the exact string "1" requests a game depth layer; otherwise the event does
            // nothing.
            bool depthIsUseGame = depthIsUseGameStr == "1";

            if (depthIsUseGame)
            {
                if (!dictDepthIsUseGame.ContainsKey(contentStr))
                {
                    dictDepthIsUseGame.Add(contentStr, true);
                }
                else
                {
                    dictDepthIsUseGame[contentStr] = true;
                }
                // The frame reserves a layer at the NormalTop level, and the returned depth is
                // sent back to the SDK as a "panelSetDepth" request for the same content.
                int pandoraDepth = GameUIFrameLogic.GetInstance().AddUIFormPandora(E_UIWindow_Level.E_UIWindow_Level_NormalTop);
                if (MUDebug.IsOpenDebug)
                {
                    MUDebug.LogError(string.Format("===============GamePandora->OnPandoraEvent->AddUIFormPandora->panelSetDepth  contentStr:{0} pandoraDepth:{1}", contentStr, pandoraDepth));
                }
                Dictionary<string, string> dicsetDepth = new Dictionary<string, string>();
                dicsetDepth["type"] = "panelSetDepth";
                dicsetDepth["content"] = contentStr;
                dicsetDepth["depth"] = pandoraDepth.ToString();
                Pandora.Instance.Do(dicsetDepth);
            }
        }
    }

    /// <summary>
    /// Every open request carries all six keys. Omitted optional arguments become empty strings,
    /// while null values passed by callers stay null.
    /// </summary>
    private void openPandoraUI(string contentName, string tabStr = "", string actionStr = "", string sourceStr = "", string extraStr = "")
    {
        if (!IS_ENABLE)
        {
            return;
        }
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["type"] = "open";
        dict["content"] = contentName;
        dict["tab"] = tabStr;
        dict["action"] = actionStr;
        dict["source"] = sourceStr;
        dict["extra"] = extraStr;
        Pandora.Instance.Do(dict);
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.LogError(string.Format("===============GamePandora->openPandoraUI  moduleName:{0}", contentName));
        }
    }

    public Dictionary<string, string> GetAccountToken()
    {
        // Read fresh on each call, so the SDK receives the current platform tokens.
        Dictionary<string, string> paramDic = new Dictionary<string, string>();
        paramDic["sAccessToken"] = Msdk.WGPlatformUnity._acctoken;
        paramDic["sPayToken"] = Msdk.WGPlatformUnity.openKey;
        return paramDic;
    }

    /// <summary>
    /// This getter and the ones below return 0 or an empty string when no role data exists yet,
    /// such as before a role is loaded.
    /// </summary>
    public int GetPlayerLevel()
    {
        int retValue = 0;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            retValue = Global.Data.roleData.Level;
        }
        return retValue;
    }

    public int GetPlayerVIPLevel()
    {
        int retValue = 0;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            retValue = Global.Data.roleData.VIPLevel;
        }
        return retValue;
    }

    public string GetPlayerName()
    {
        string retValue = string.Empty;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            retValue = Global.Data.roleData.RoleName;
        }
        return retValue;
    }

    public int GetPlayerSex()
    {
        int retValue = 0;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            retValue = Global.Data.roleData.RoleSex;
        }
        return retValue;
    }

    public int GetPlayerDiamond()
    {
        int retValue = 0;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            // Diamond maps to UserMoney, bound diamond to Gold, and gold to Money1 in the role
            // data.
            retValue = Global.Data.roleData.UserMoney;
        }
        return retValue;
    }

    public int GetPlayerBindDiamond()
    {
        int retValue = 0;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            retValue = Global.Data.roleData.Gold;
        }
        return retValue;
    }

    public long GetPlayerGold()
    {
        long retValue = 0;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            retValue = Global.Data.roleData.Money1;
        }
        return retValue;
    }

    public int GetPlayerOccupation()
    {
        int retValue = 0;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            retValue = Global.Data.roleData.Occupation;
        }
        return retValue;
    }

    private void GetIcon(string iconCode, Action<Texture2D> loadIconCallback)
    {
        // GamePandora is not a MonoBehaviour, so the coroutine is run on MainGame._current.
        MainGame._current.StartCoroutine(InitImage(iconCode, loadIconCallback));
    }

    private IEnumerator InitImage(string iconCode, Action<Texture2D> loadIconCallback)
    {
        // The path is built from the goods image folder, iconCode and ".png", and ".qj" is
        // appended before PathUtils.WebPath turns it into a loadable URL.
        string ImageURL = TMTools.GetString("NetImages/GameRes/MU2Images/Goods/", iconCode, ".png");
        WWW www;
        www = new WWW(PathUtils.WebPath(ImageURL + ".qj"));
        yield return www;

        Texture2D textureAsset = null;
        // On a load error the callback still runs, with null, so the caller always gets an answer.
        if (!String.IsNullOrEmpty(www.error))
        {
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.LogError(string.Format("===========GamePandora->GetIcon iconCode:{0}  error:{1}", iconCode, www.error));
            }
            if (loadIconCallback != null)
            {
                loadIconCallback(null);
            }
            yield break;
        }
        // A response without an asset bundle is read as a plain texture. Otherwise the bundle's
        // main asset is cast to Texture2D, giving null if it is not a texture.
        if (null == www.assetBundle)
        {
            textureAsset = www.textureNonReadable;
        }
        else
        {
            textureAsset = www.assetBundle.mainAsset as Texture2D;
            //资源做完缓存以后关闭资源包
            www.assetBundle.Unload(false);
        }
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.LogError(string.Format("===========GamePandora->GetIcon iconCode:{0}  loadSucces", iconCode));
        }
        if (loadIconCallback != null)
        {
            loadIconCallback(textureAsset);
        }
        www.Dispose();
        www = null;
    }

    private GameObject GetIconTemplate(GameObject parentGameObject, string goodStr, int isNeed)
    {
        if (parentGameObject == null || string.IsNullOrEmpty(goodStr))
        {
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.LogError(string.Format("===============GamePandora->GetIconTemplate  parentGameObject == null:{0}  string.IsNullOrEmpty (goodStr)={1}", parentGameObject == null, string.IsNullOrEmpty(goodStr)));
            }
            return null;
        }
        return null;
    }
    /// <summary>
    /// Results are cached per item ID, and the same dictionary instance is returned on later calls,
    /// so changes a caller makes affect later lookups. Example: the first call for an ID builds and
    /// stores the map, and the second returns the stored map. An ID missing from config returns
    /// null and is not cached, so it is looked up again each time.
    /// </summary>
    private Dictionary<string, string> GetItemConfig(int itemId)
    {
        Dictionary<string, string> retValue = null;
        if (dictAllItem.TryGetValue(itemId, out retValue))
        {
            if (MUDebug.IsOpenDebug)
                MUDebug.LogError(string.Format("===============GamePandora->GetItemConfig  cachePool  itemId: {0}", itemId));
            return retValue;
        }

        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(itemId);
        if (goodVO == null)
        {
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.LogError(string.Format("===============GamePandora->GetItemConfig  itemId: {0}  goodVO == null", itemId));
            }
            return null;
        }

        // Key spellings such as "Categoriy" and "BaoguoID" are what the receiver reads and must
        // stay as written; several keys are always present with empty values.
        retValue = new Dictionary<string, string>();
        retValue["ID"] = itemId.ToString();
        retValue["Categoriy"] = goodVO.Categoriy.ToString();
        retValue["FumoPos"] = goodVO.FumoPos.ToString();
        retValue["BeiBaoType"] = goodVO.BeiBaoType.ToString();
        retValue["PickUp"] = goodVO.PickUpType.ToString();
        retValue["HandType"] = goodVO.HandType.ToString();
        retValue["ActionType"] = goodVO.ActionType.ToString();
        retValue["SuitGroup"] = goodVO.SuitGroup.ToString();
        retValue["Title"] = goodVO.Title;
        retValue["SuitStory"] = goodVO.SuitStory;
        retValue["Description"] = goodVO.Description;
        retValue["ZhanLi"] = goodVO.ZhanLi.ToString();
        retValue["ResName"] = goodVO.ResName;
        retValue["ResName1"] = goodVO.ResName1;
        retValue["ScaleRate"] = goodVO.ScaleRate.ToString();
        retValue["CloakResName"] = goodVO.CloakResName;
        retValue["GuaJieDian"] = goodVO.GuaJieDian;
        retValue["GuaJieTeXiao"] = goodVO.GuaJieTeXiao;
        retValue["ShaderID"] = goodVO.ShaderID;
        retValue["GridNum"] = goodVO.GridNum.ToString();
        retValue["PriceOne"] = goodVO.PriceOne.ToString();
        retValue["PriceTwo"] = goodVO.PriceTwo.ToString();
        retValue["ZuanShiPrice"] = goodVO.ZuanShiPrice.ToString();
        retValue["CDTime"] = goodVO.CDTime.ToString();
        retValue["PubCDTime"] = goodVO.PubCDTime.ToString();
        retValue["ShareGroupID"] = goodVO.ShareGroupID.ToString();
        retValue["SuitID"] = goodVO.SuitID.ToString();
        retValue["EquipCode"] = string.Empty;
        retValue["ShouShiSuitID"] = goodVO.ShouShiSuitID.ToString();
        retValue["QualityID"] = goodVO.QualityID.ToString();
        retValue["IconCode"] = goodVO.IconCode;
        retValue["FallGoodsIcon"] = goodVO.FallGoodsIcon;
        retValue["FallProbability"] = string.Empty;
        retValue["GoodsColor"] = goodVO.GoodsColor;
        retValue["FallGoodsColor"] = goodVO.FallGoodsColor;
        retValue["ToZhuanSheng"] = goodVO.ToZhuanSheng.ToString();
        retValue["ToLevel"] = goodVO.ToLevel.ToString();
        retValue["ToOccupation"] = goodVO._ToOccupation.ToString();
        retValue["ToSex"] = goodVO.ToSex.ToString();
        retValue["ToType"] = goodVO.ToType;
        retValue["ToTypeProperty"] = goodVO.ToTypeProperty;
        retValue["Strength"] = goodVO.Strength.ToString();
        retValue["Dexterity"] = goodVO.Dexterity.ToString();
        retValue["Intelligence"] = goodVO.Intelligence.ToString();
        retValue["Constitution"] = goodVO.Constitution.ToString();
        retValue["UsingMode"] = goodVO.UsingMode.ToString();
        retValue["PiLiangUse"] = goodVO.PiLiangUse;
        retValue["UsingNum"] = goodVO.UsingNum.ToString();
        retValue["DayLimit"] = string.Empty;
        retValue["AutoUse"] = string.Empty;
        retValue["ExecScript"] = string.Empty;
        retValue["ExecMagic"] = goodVO.ExecMagic;
        retValue["TuoZhan"] = goodVO.TuoZhan.ToString();
        retValue["NewJinJie"] = goodVO.NewJinJie.ToString();
        retValue["JinJie"] = goodVO.JinJie.ToString();
        retValue["XiLian"] = goodVO.XiLian.ToString();
        retValue["BaoguoID"] = goodVO.BaoguoID.ToString();
        retValue["GlUI"] = goodVO.GlUI.ToString();
        retValue["Time"] = string.Empty;
        retValue["LieShaPrice"] = goodVO.LieShaPrice.ToString();
        retValue["JinYuanPrice"] = goodVO.JinYuanPrice.ToString();
        retValue["JunGongPrice"] = goodVO.JunGongPrice.ToString();
        retValue["JiFenPrice"] = goodVO.JiFenPrice.ToString();
        retValue["ZhanHunPrice"] = goodVO.ZhanHunPrice.ToString();
        retValue["ChangeJinYuan"] = goodVO.ChangeJinYuan.ToString();
        retValue["ChangeZaiZao"] = goodVO.ChangeZaiZao.ToString();
        retValue["InfoClass"] = string.Empty;
        retValue["Sound"] = goodVO.Sound;
        retValue["XieXiaSound"] = goodVO.XieXiaSound;
        retValue["DropSound"] = goodVO.DropSound;
        retValue["GetSound"] = goodVO.GetSound;
        retValue["TouBao"] = goodVO.TouBao.ToString();
        retValue["SaleStatus"] = goodVO.SaleStatus.ToString();
        retValue["GoodsQuality"] = goodVO.GoodsQuality.ToString();
        retValue["SaleConfirm"] = goodVO.SaleConfirm.ToString();
        retValue["Log"] = string.Empty;
        retValue["ZhanGongDuiHuan"] = goodVO.ZhanGongDuiHuan.ToString();
        retValue["NeedTimeToUse"] = goodVO.NeedTimeToUse.ToString();
        retValue["EquipProps"] = goodVO.GetEquipPropsBinString;
        // Add cannot collide, because the lookup at the top found nothing for this itemId.
        dictAllItem.Add(itemId, retValue);

        if (MUDebug.IsOpenDebug)
            MUDebug.LogError(string.Format("===============GamePandora->GetItemConfig  first  itemId: {0}", itemId));
        return retValue;
    }

    /// <summary>
    /// Builds one line of localized labels followed by values.
    /// </summary>
    public string GetPlayerInfor()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(Localization.Get("STR_WANJIADENGJI7227")).Append(GetPlayerLevel());
        builder.Append(Localization.Get("STR_WANJIADENGJI7228")).Append(GetPlayerVIPLevel());
        builder.Append(Localization.Get("STR_WANJIAXINGMING7229")).Append(GetPlayerName());
        // The sex value is followed by "=" and a label: 0 takes the first label, and any other
        // value takes the second.
        builder.Append(Localization.Get("STR_WANJIAXINGBIE7230")).Append(GetPlayerSex()).Append("=").Append(GetPlayerSex() == 0 ? Localization.Get("STR_NAN2756") : Localization.Get("STR_NV2757"));
        builder.Append(Localization.Get("STR_WANJIAZUANSHI7231")).Append(GetPlayerDiamond());
        builder.Append(Localization.Get("STR_WANJIABANGZUAN7232")).Append(GetPlayerBindDiamond());
        builder.Append(Localization.Get("STR_WANJIAJINBI7233")).Append(GetPlayerGold());
        // The occupation is shown as its number and its Occupation enum name; a number with no
        // enum member prints as the number again, e.g. "7=7".
        builder.Append(Localization.Get("STR_WANJIAZHIYE7234")).Append(GetPlayerOccupation()).Append("=").Append(((Occupation)GetPlayerOccupation()).ToString() );
        string retValue = builder.ToString();
        builder = null;
        return retValue;
    }


    /// <summary>
    /// Reports the payment outcome to the SDK using the actionInfoId captured when the payment
    /// started.
    /// </summary>
    private void PayCallback(string actionInfoId, bool isSuccess, string jsonMsg)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["type"] = "midasPayCallback";
        dict["content"] = "rmb";
        dict["actionInfoId"] = actionInfoId;
        dict["result"] = isSuccess ? "success" : "fail";

        // jsonMsg must decode to a Hashtable because of the cast. Missing "resultCode" or
        // "resultMsg" entries are sent as empty strings.
        Hashtable ht = (Hashtable)com.tencent.pandora.MUJson.jsonDecode(jsonMsg);
        string resultCodeStr = string.Empty;
        if (ht.ContainsKey("resultCode"))
        {
            resultCodeStr = ht["resultCode"].ToString();
        }
        string resultMsgStr = string.Empty;
        if (ht.ContainsKey("resultMsg"))
        {
            resultMsgStr = ht["resultMsg"].ToString();
        }

        dict["resultCode"] = resultCodeStr;
        dict["resultMessage"] = resultMsgStr;
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.LogError(string.Format("===============GamePandora->PayCallback Game->Pandora:  {0}", com.tencent.pandora.MUJson.jsonEncode(dict)));
        }
        com.tencent.pandora.Pandora.Instance.Do(dict);
    }

    /// <summary>
    /// Handles a "type,value" link, where the first number is a window type and the second selects
    /// something inside it. For example, "12,3" gives typeTmp 12 and valueTmp 3, and a link with no
    /// comma leaves valueTmp at 0.
    /// </summary>
    private void openGameUI(string linkStr)
    {
        if (!IS_ENABLE)
        {
            return;
        }
        if (string.IsNullOrEmpty(linkStr))
        {
            return;

        }

        if (MUDebug.IsOpenDebug)
        {
            MUDebug.LogError(string.Format("===============GamePandora->openGameUI  linkStr:{0}", linkStr));
        }

        string[] backStr = linkStr.Split(',');
        if (backStr == null)
        {
            return;
        }

        int typeTmp = 0;
        int valueTmp = 0;

        if (backStr.Length > 0 && backStr[0] != null)
        {
            typeTmp = Global.SafeConvertToInt32(backStr[0]);
        }

        if (backStr.Length > 1 && backStr[1] != null)
        {
            valueTmp = Global.SafeConvertToInt32(backStr[1]);
        }

        // Windows in the KuaFuNotShow list are refused with a hint while on a cross-server map.
        if (KuaFuNotShow(typeTmp))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        // If the inscription window is already open, value 0, 1 or 2 switches its tab and the
        // method returns. Any other value also returns, without doing anything.
        if (typeTmp == (int)E_UIWindows_Type.E_UIWindows_MingWenUI)
        {
            MingWenLogic mwLogic =
                GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MingWenUI) as MingWenLogic;
            if (mwLogic != null && mwLogic.isOpen() == true)
            {
                if (valueTmp == 0)
                {
                    mwLogic.MingWen_Click(mwLogic.m_MingWen.gameObject);
                }
                else if (valueTmp == 1)
                {
                    mwLogic.XiLianBtn_Click(mwLogic.m_XiLian.gameObject);
                }
                else if (valueTmp == 2)
                {
                    mwLogic.HuiShou_Click(mwLogic.m_HuiShou.gameObject);
                }
                return;
            }
        }
        // isOpen is true only when the window is already open and TMUITool.IsContainPublicUI
        // accepts its type; otherwise the window is (re)opened below.
        bool isOpen = false;
        SelroRel tmUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType((E_UIWindows_Type)typeTmp);
        if (tmUI != null && tmUI.isOpen())
        {
            if (TMUITool.IsContainPublicUI((E_UIWindows_Type)typeTmp))
            {
                isOpen = true;
            }
        }

        // While NewStage is inactive, the window opens with the extra false flag and its panel is
        // moved under SpecialStage. Otherwise only positive types open, and 0 or a negative type
        // shows the please-wait hint instead.
        if (!GameAppRoot.m_MainGame.NewStage.gameObject.activeSelf)
        {
            if (!isOpen)
            {
                TMUITool.UI((E_UIWindows_Type)typeTmp, true, false);
            }

            var worldMapuiManage = GameUIFrameLogic.GetInstance().GetUIInstanceByType((E_UIWindows_Type)typeTmp);
            if (worldMapuiManage != null && worldMapuiManage.isOpen())
            {
                U3DUtils.AddChild(GameAppRoot.m_MainGame.SpecialStage.gameObject, worldMapuiManage.aTmUIPanel.gameObject, false, false);
            }


        }
        else
        {

            if (typeTmp > 0)
            {
                if (!isOpen)
                {
                    TMUITool.UI((E_UIWindows_Type)typeTmp, true);
                }
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_QINGDENGDAIHUODONGKAI5425"));
            }

        }

        //商店直达
        if (typeTmp == (int)E_UIWindows_Type.E_UIWindow_BaseStore)
        {
            GameStoreBaseUILogic storeLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic;
            if (storeLogic != null && storeLogic.isOpen() == true)
            {
                if (valueTmp >= 0)
                    storeLogic.SetStore(valueTmp);
            }
        }
        else if (typeTmp == (int)E_UIWindows_Type.E_UIWindow_FuLiLogic)
        {
            // The welfare window treats valueTmp as a window type and clicks the matching button.
            FuLiPartLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
            if (logic != null && logic.isOpen() == true)
            {
                if (valueTmp >= 0)
                    logic.ClickButtonByIndex((E_UIWindows_Type)valueTmp);
            }
        }
        else if (typeTmp == (int)E_UIWindows_Type.E_UIWindows_MingWenUI)
        {
            MingWenLogic mwLogic =
                GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MingWenUI) as MingWenLogic;
            // After a fresh open of the inscription window, only values 1 and 2 switch tabs here.
            if (mwLogic != null && mwLogic.isOpen() == true)
            {
                if (valueTmp == 1)
                {
                    mwLogic.XiLianBtn_Click(mwLogic.m_XiLian.gameObject);
                }
                else if (valueTmp == 2)
                {
                    mwLogic.HuiShou_Click(mwLogic.m_HuiShou.gameObject);
                }
            }
        }
        else if (typeTmp == (int)E_UIWindows_Type.E_UIWindows_ChongZhi)
        {
            // The recharge window acts only on value 1, which it passes to OpenUI.
            if (valueTmp == 1)
            {
                ChongZhiUILogic ceciLogic =
                    GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ChongZhi) as
                        ChongZhiUILogic;
                if (ceciLogic != null && ceciLogic.isOpen() == true)
                {
                    ceciLogic.OpenUI(valueTmp);
                }
            }
        }

    }

    /// <summary>
    /// 判断是否能跳转
    /// </summary>
    /// <param name="Link"></param>
    /// <returns></returns>
    private bool KuaFuNotShow(int Link)
    {
        // The list is rebuilt on every call. The check returns true only when the window is listed
        // and Global.isKuaFuMap(-1) reports a cross-server map.
        List<E_UIWindows_Type> EvilBossList = new List<E_UIWindows_Type>()
            {
                E_UIWindows_Type.E_UIWindows_JinBiFuBen,
                E_UIWindows_Type.E_UIWindows_JingYanFuBen,
                E_UIWindows_Type.E_UIWindows_TaskUI,
                E_UIWindows_Type.E_UIWindow_JingJiChang,
                E_UIWindows_Type.E_UIWindows_FightTeamDonate,
                E_UIWindows_Type.E_UIWindows_FightTeamDaily,
                E_UIWindows_Type.E_UIWindows_BaseFuBenUIlogic,
                E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa,
                E_UIWindows_Type.E_UIWindows_TieXueLuJing,
                E_UIWindows_Type.E_UIWindows_ChiSeYaoSai,
                E_UIWindows_Type.E_UIWindows_MeiRiHuoYue,
                E_UIWindows_Type.E_UIWindows_YongZheZhiLu, //勇者之路
                E_UIWindows_Type.E_UIWindows_WorldBoss,
                E_UIWindows_Type.E_UIWindows_ActivityLieMoHunter,
                E_UIWindows_Type.E_UIWindows_ShiLianZhiDiLogic,	// 试炼至地逻辑。
                E_UIWindows_Type.E_UIWindows_LostTower,	// 失落之塔
                E_UIWindows_Type.E_UIWindow_SevenDayActivity,	// 七日活动
                E_UIWindows_Type.E_UIWindows_MaiWangUI,
                E_UIWindows_Type.E_UIWindow_LostCity,
                E_UIWindows_Type.E_UIWindows_Trade_Buy,			//交易
                E_UIWindows_Type.E_UIWindow_FuLiLogic,			//福利
                E_UIWindows_Type.E_UIWindow_NewDragonUI,        //龙之力界面
            };
        E_UIWindows_Type tempWindows = (E_UIWindows_Type)Link;
        if (EvilBossList.Contains(tempWindows) && Global.isKuaFuMap(-1))
        {
            return true;
        }
        return false;
    }

    private GoodsIcon GetGoodsIcon(GoodsData data = null)
    {
        GoodsIcon goodIcon = null;

        // With pooling on, the icon comes from GoodIconManager, is toggled off and on after 0.2
        // seconds, and is tracked in ManagerIcons so ReleaseGoodIcons can return it. Without
        // pooling, a clone of the cached template is used and never tracked.
        if (_GOODS_IS_USE_CACHE_POOL)
        {
            goodIcon = GoodIconManager.GetGoodsIcon();
            goodIcon.SetGoodsIcon(data);
            UIHelper.DelayInvoke(0.2f, delegate (object sender, EventArgs e)
            {
                goodIcon.gameObject.SetActive(false);
                goodIcon.gameObject.SetActive(true);
            });

            if (ManagerGoodsIcon)
            {
                ManagerIcons.Add(goodIcon);
            }
        }
        else
        {
            goodIcon = NewGoodsIcon();
            goodIcon.SetGoodsIcon(data);
        }

        return goodIcon;
    }


    private bool ManagerGoodsIcon = true;
    /// <summary>
    /// Pooled icons handed out since the last release; ReleaseGoodIcons empties the list.
    /// </summary>
    protected List<GoodsIcon> ManagerIcons = new List<GoodsIcon>();
    /// <summary>
    /// Runs on logout and on every "panelClose". Each pooled icon loses its click handler, any
    /// guide arrow child and its visible "HasGetAward" marker before going back to the pool, so the
    /// next user receives a reset icon.
    /// </summary>
    private void ReleaseGoodIcons()
    {
        if (!_GOODS_IS_USE_CACHE_POOL)
        {
            return;
        }
        if (ManagerGoodsIcon)
        {
            GoodsIcon item = null;
            for (int i = 0; i < ManagerIcons.Count; i++)
            {
                item = ManagerIcons[i];
                if (item != null)
                {
                    item.OnMouseButtonUp = null;

                    Transform tt = item.transform.Find("yindao_jiantou(Clone)");
                    if (tt != null)
                        UnityEngine.Object.Destroy(tt.gameObject);

                    if (item.transform.Find("HasGetAward") != null)
                        item.transform.Find("HasGetAward").gameObject.SetActive(false);


                    GoodIconManager.ReleaseGoodsIcon(item);
                }
            }
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.LogError(string.Format("===========GamePandora->ReleaseGoodIcons  ManagerIcons.Count:{0} ", ManagerIcons.Count));
            }
            ManagerIcons.Clear();
        }

    }

    /// <summary>
    /// Template for non-pooled icons. It is created on first need under the UI camera at y = -2000
    /// and reused afterwards.
    /// </summary>
    GoodsIcon CacheIcon = null;
    GoodsIcon NewGoodsIcon()
    {
        GoodsIcon icon = null;

        if (null == CacheIcon)
        {
            CacheIcon = U3DUtils.NEW<GoodsIcon>("BackPack/GoodsIcon", false);
            CacheIcon.transform.parent = Global.UICamera.transform;
            CacheIcon.transform.position = new Vector3(0, -2000, 0);
        }
        // Instantiate with no parent returns a root-level clone, so the caller must place it.
        icon = GameObject.Instantiate(CacheIcon);
        return icon;
    }
}
