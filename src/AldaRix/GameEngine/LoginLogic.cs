/*
 * Runs the login window: it looks up the NGUI widgets, lets the player start a platform login and
 * pick a game server, then logs into the login server over a TCP socket before handing off to the
 * game. Server lists come from HTTP POSTs: GetData loads the player's own and recommended servers,
 * GetAllData and GetAllDataOnly load the full list, and GetRecordData loads recently used server
 * ids. Results go into Global.Data.ServerData and reach the labels through SetCurServerInfo.
 * LoginGame turns the chosen BuffServerInfo into Global.RootParams address entries and, after an
 * optional update check, ConnectToLoginServer opens the socket, whose events SocketConnect handles
 * on the main thread. Static fields carry state across window instances, such as the queued
 * WaitSelectServerInfo, the server-list fallback state and the cached 3D login scene bundle.
 * Socket handlers are attached per TCPClient instance, so UserControl_Loaded must run again after
 * every client replacement.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using System.Collections;
using System.Text;
using System;
using AldaRix.GameEngine.Network.Protocol;
using AldaRix.GameEngine.Network.Tools;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using LitJson;
using Server.Tools;
using AldaRix.GameEngine.Common;
using RalroTia;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// Open, InitializeComponent, OnUILoadFinish and Close are the overrides where this window is
    /// set up and torn down; the rest are handlers, server-list coroutines and static helpers that
    /// other windows call.
    /// </summary>
    public class LoginLogic : SelroRel
    {
        /// <summary>
        /// Socket to the login server. Open, ResetTCPClient and the successful-login branch of
        /// SocketConnect each replace, destroy or null it, so no other code should keep its own
        /// reference to it.
        /// </summary>
        private AldaRix.GameEngine.Network.TCPClient tcpClient = new AldaRix.GameEngine.Network.TCPClient(2);

        /// <summary>
        /// 开关 登录3D 场景背景
        /// </summary>
        private bool Is3DBackground = true;

        /// <summary>
        /// The string constants in this class name child objects of the login panel;
        /// InitializeComponent passes them to GetTMButton, GetLabel, GetGameObject, GetGrid or
        /// GetToggle and stores each result in the matching m_ field.
        /// </summary>
        private const string ContactTal = "ContactTal";

        private UILabel m_ContactTal;

        /// <summary>
        /// The numeric values are explicit and skip 2, so casting the integer 2 to LoginType yields
        /// a value with no member name.
        /// </summary>
        public enum LoginType
        {
            /// <summary>
            /// 账号登陆
            /// </summary>
            TM_Login = 0,
            /// <summary>
            /// 微信登陆
            /// </summary>
            Tencent_Login = 1,
            /// <summary>
            /// 游戏自己登录平台
            /// </summary>
            PlatformUser_Login = 3
        };

        /// <summary>
        /// 记录是哪种登录
        /// </summary>
        public LoginType m_GameLoginType = LoginType.PlatformUser_Login;

        private const string Login_Button = "Login_Button";

        private TMButton m_Login_Button = null;

        private const string ChangeID_Button = "ChangeID_Button";

        private TMButton m_ChangeID_Button = null;

        private const string GongGao_Button = "GongGao_Button";

        private TMButton m_GongGao_Button = null;

        private GameObject m_back1 = null;

        private GameObject m_guestTip = null;

        private GameObject m_TecentLogin = null;

        private GameObject m_PlatformUserLogin = null;

        private GameObject m_LogoImg = null;

        private TMButton m_QQBtn = null;

        private TMButton m_WeChatBtn = null;

        private TMButton m_GuestBtn = null;

		private UILabel m_TextVersion    = null;
		private UILabel m_Login_Lable    = null;
		private UILabel m_TextServerState= null;
        private UILabel m_TextServerName = null;
        private UILabel m_TextChangeServer = null;
        private UILabel m_ChangeID_Label = null;
        private UILabel m_Hint_Label = null;
        private UILabel m_GongGao_Label = null;
        private UILabel m_TextKey = null;
        /// <summary>
        /// Static copy of m_TextKey's text, taken at the end of OnUILoadFinish; it stays readable
        /// after this window instance is closed and is empty until the first load finishes.
        /// </summary>
        private static string TextKeyStr = string.Empty;

        private const string TextVersion = "TextVersion";
        private const string Login_Lable = "Login_Lable";
        private const string TextServerState = "TextServerState";
        private const string TextServerName = "TextServerName";
        private const string TextChangeServer = "TextChangeServer";
        private const string ChangeID_Label = "ChangeID_Label";
        private const string Hint_Label = "Hint_Label";
        private const string GongGao_Label = "GongGao_Label";
        private const string TextKey = "TextKey";

        private GameObject m_SpriteChangeServer = null;
        private GameObject m_StateSpr = null;

        private TMButton m_ReSelectBtn = null;
        private TMButton m_ContinueLoginBtn = null;
        private GameObject m_TecentLoginBtns = null;
        private GameObject m_iosParent = null;
        private GameObject m_LoginUI = null;
        private GameObject m_FuWuTiaoKuanRuKou = null;
        private UIToggle m_TongYi = null;

        private const string SpriteChangeServer = "SpriteChangeServer";
        private const string StateSpr = "StateSpr";
        private const string PlatformUserLogin = "PlatformUserLogin";
        private const string TecentLogin = "TecentLogin";
        private const string GuestBtn = "GuestBtn";
        private const string WeChatBtn = "WeChatBtn";
        private const string QQBtn = "QQBtn";
        private const string guestTip = "guestTip";
        private const string ReSelectBtn = "ReSelectBtn";
        private const string ContinueLoginBtn = "ContinueLoginBtn";
        private const string TecentLoginBtns = "TecentLoginBtns";
        private const string back1 = "back1";
        private const string iosParent = "iosParent";
        private const string FuWuTiaoKuanRuKou = "FuWuTiaoKuanRuKou";
        private const string TongYi = "TongYi";
        private const string LogoImg = "LogoImg";

        private const string MyFriendInGame = "MyFriendInGame";
        private const string MyFriendInGameItem = "MyFriendInGameItem";
        private const string MyFriendInGameGrid = "MyFriendInGameGrid";
        private const string TongWanFriendLabel = "TongWanFriendLabel";

        private const string n_KeFuBtn = "KeFu_Button";

        private UnityEngine.GameObject m_MyFriendInGame;
        private UnityEngine.GameObject m_MyFriendInGameItem;
        private UIGrid m_MyFriendInGameGrid;
        private UILabel m_TongWanFriendLabel;
        /// <summary>
        /// Pool of friend entries cloned from m_MyFriendInGameItem under the grid. Entries are
        /// hidden instead of destroyed, and each active entry is named with its friend's uid, which
        /// OnImgLoadCallBack matches to deliver a downloaded avatar.
        /// </summary>
        private List<GameObject> myFriendInGameList = new List<GameObject>();

        private string setValue;


        /// <summary>
        /// When true, the MainGame.IsGloudUpdate path of LoginGame runs the update check with its
        /// second argument true and re-enters LoginGame afterwards instead of connecting; that
        /// callback sets it back to false.
        /// </summary>
        public bool IsReLoad = false;

        /// <summary>
        /// Handle of the 3D login scene load, which runs on MainGame._current. Close stops it
        /// through this handle because the panel's StopAllCoroutines only reaches coroutines
        /// started on the panel; the load's finish callback nulls it.
        /// </summary>
        private Coroutine loadSceneCoroutine;

        private TMButton m_KeFuBtn = null;
        
        /// <summary>
        /// Smoothing factor kept beside the gyroscope setup in InitializeComponent.
        /// </summary>
        private const float lowPassFilterFactor = 0.2f;  //重力感应提高移动平滑度

        /// <summary> MainLoginUI </summary>
        public GameObject MainLoginUI { get { return m_LoginUI; } }
        
        /// <summary>
        /// Id of the server that LoginGame last prepared a connection for; -1 until then. Static,
        /// so other code can read it after this window closes.
        /// </summary>
        public static int RecordSelectServerID = -1;
        /// <summary> 是否是被改变账号的按钮 </summary>
        private bool ChangeIdButtonIsClick = false;
        /// <summary>
        /// Chooses the URL that GetData posts to. GetData switches it to ConnectWithIP after a
        /// failed request when mGetServerListIP is known; nothing in this class sets it back to
        /// Normal.
        /// </summary>
        public static GetServerListState mGetServerListState = GetServerListState.Normal;
        public static string mGetServerListIP = string.Empty;
        /// <summary>
        /// Total number of seconds ProcessGetServerListBackUpIP may wait summed over all its pings,
        /// not per ping.
        /// </summary>
        public static int MaxWaitTryIPTime = 15;

        //开放tweenalpha动画
        public static bool isPlayOpnTween = true;

        /// <summary>
        /// Called once at the end of OnUILoadFinish. Close sets it to null, so a caller must assign
        /// it again for each opening.
        /// </summary>
        public Action OnOpenBack = null;

        /// <summary>
        /// 是否是被动断开
        /// </summary>
        private bool ActiveDisconnect = false;

        /// <summary>
        /// 选区界面服务器信息
        /// </summary>
        public Server.Data.BuffServerInfo CurServerInfo
        {
            // Read-only view of the chosen server. Writes go through SetCurServerInfo and
            // SetCurServerInfoNull, which also keep the server name label in step with the value.
            get
            {
                return CurServerInfoVO;
            }
        }

        /// <summary>
        /// 所有登陆动作都不通过 LoginLogic.CurServerInfoVO  变量设置值
        /// </summary>
        private Server.Data.BuffServerInfo CurServerInfoVO = null;
        /// <summary>
        /// Server to log into automatically when GetData finishes: if the freshly loaded data
        /// contains its nServerID, GetData selects it and calls OnLoginBtnClick. GetData and
        /// OnSelectServerBtnClick clear it; while it is set, OnUILoadFinish skips the delayed
        /// notice and may lock the change-account button.
        /// </summary>
        public static Server.Data.BuffServerInfo WaitSelectServerInfo = null;
        /// <summary>
        /// Chooses the body format of every server-list POST: a JSON object built with MUJson when
        /// true, a ClientServerListData serialized by DataHelperEx when false. As a static
        /// initializer it reads Context.IsHaiwai once, when the class is first used.
        /// </summary>
        public static bool IsChangeJson = false || Context.IsHaiwai;

        /// <summary>
        /// 选区刷新剩余时间
        /// </summary>
        private int RemainRefreshTime;


        #region 更新时间 

        /// <summary>
        /// UI更新时间
        /// </summary>
        protected DispatcherTimer UITimer;

        #endregion

        /// <summary>
        /// Window level reported to the UI frame for stacking and closing rules.
        /// </summary>
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
        }

		/// <summary>
		/// Re-activates the login panel and raises the LoginUI and logo widgets to full alpha, so
		/// an interrupted or skipped TweenAlpha fade cannot leave them partly transparent.
		/// </summary>
		public void ShowTween()
		{
			if( aTmUIPanel != null && aTmUIPanel.gameObject.activeSelf == false )
            {
                aTmUIPanel.gameObject.SetActive( true );
			}

			if(m_LoginUI != null && m_LoginUI.GetComponent<UIWidget>() != null && m_LoginUI.GetComponent<UIWidget>().alpha < 1) m_LoginUI.GetComponent<UIWidget>().alpha = 1;
			if(m_LogoImg != null && m_LogoImg.GetComponent<UIWidget>() != null && m_LogoImg.GetComponent<UIWidget>().alpha < 1) m_LogoImg.GetComponent<UIWidget>().alpha = 1;
		}

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_LoginUI;
        }

        /// <summary>
        /// 服务器的临时IP
        /// </summary>
        private string MyLoginIP = string.Empty;


        /// <summary>
        /// Opening while already open runs Close first, which stops the panel's coroutines and
        /// clears OnOpenBack and the select-server callback before base.Open.
        /// </summary>
        public override void Open()
        {
            if (this.isOpen())
            {
                this.Close();
            }
            base.Open();

            // The notice-preview and update windows are closed before the login UI appears; the
            // update window's reference in GameUIFrameLogic is also set to null.
            if (GameUIFrameLogic.GetInstance() != null && GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic != null && GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic.bIsOpen)
            {
                GameUIFrameLogic.GetInstance().m_iGongNengYuGaoUILogic.Close();
            }
            if (GameUIFrameLogic.GetInstance() != null && GameUIFrameLogic.GetInstance().m_iUpdateUILogic != null && GameUIFrameLogic.GetInstance().m_iUpdateUILogic.bIsOpen)
            {
                GameUIFrameLogic.GetInstance().m_iUpdateUILogic.Close();
                GameUIFrameLogic.GetInstance().m_iUpdateUILogic = null;
            }
            //开启UI之前先关闭角色管理界面
            if (GameUIFrameLogic.GetInstance() != null)
            {
                // The role manager window is closed through TMUITool.UI when it is still open.
                RoleManagerUILogic roleMgr = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_RoleManagerUI) as RoleManagerUILogic;
                if (roleMgr.isOpen())
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_RoleManagerUI, false, false, true, true);
                }
            }
            //开启主摄像机否则某些情况下无法刷新UI
            if (AldaRix.GameEngine.Logic.Global.MainCamera != null)
            {
                AldaRix.GameEngine.Logic.Global.MainCamera.enabled = true;
            }
            // Any previous TCPClient is disconnected in both directions and destroyed before a
            // fresh one is made, so a socket from an earlier attempt cannot raise events into this
            // opening.
            if (tcpClient != null)
            {
                tcpClient.Disconnect(SocketShutdown.Both);
                tcpClient.Destroy();
                tcpClient = new AldaRix.GameEngine.Network.TCPClient(2);
            }
            else
            {
                tcpClient = new AldaRix.GameEngine.Network.TCPClient(2);
            }
            RalroTiaManager.Instance.PlaySound("CG_Opening_Warrior");
            // The second sound starts 1.8 seconds after the first, scheduled with
            // UIHelper.DelayInvoke.
            float tempTime = 1.8f;
            UIHelper.DelayInvoke(tempTime, (o, e) =>
            {
                RalroTiaManager.Instance.PlaySound("CG_Opening_BGM");
            }); 
            
            // Loader-scene quality settings are applied here and again after a successful login in
            // SocketConnect.
            AldaRix.GameEngine.Logic.LGQualityManager.ApplyLoaderSceneSettings();
            
            // The notice check runs only outside overseas builds; CheckShowGongGao also returns at
            // once for them.
            if (!Context.IsHaiwai)
            {
                CheckShowGongGao();
            }
            if (Global.MainCamera != null)
            {
                Global.MainCamera.backgroundColor = Color.black;
            }

            KuaFuLoginManager.ClearKuaFuData();

            // OpenUI loads the panel prefab by path and opens the form.
            OpenUI();
        }

        /// <summary>
        /// On a failed load the window closes itself. Otherwise it enables the gyroscope with a 0.1
        /// second update interval, clears pending hints, looks up every widget and wires the guest
        /// flow: GuestBtn swaps the platform buttons for the guest tip, back1 and ReSelectBtn swap
        /// back, ContinueLoginBtn logs in with "Guest". When isPlayOpnTween is false, the logo and
        /// LoginUI fades get zero delay and duration for this opening only, then the flag returns
        /// to true. KeFu shows only when DengLuKeFuSwitch is above zero. Context.IsTaiWan starts
        /// TWLogin and hides the agreement, notice, terms and KeFu controls; overseas builds hide
        /// Panel/MsgLable.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                this.Close();
                return;
            }
            Input.gyro.enabled = true;
            Vector3 acceleration = Input.gyro.gravity;
            Vector3 rotationRate = Input.gyro.rotationRate;
            Input.gyro.updateInterval = 0.1f;
            Vector3 UserAcceleration = Input.gyro.userAcceleration;
         
            AldaRix.GameFramework.Logic.Super.ClearHintDatas();
            m_Login_Button = GetTMButton(Login_Button);
            m_ChangeID_Button = GetTMButton(ChangeID_Button);
            m_GongGao_Button = GetTMButton(GongGao_Button);

            m_QQBtn = GetTMButton(QQBtn);
            m_GuestBtn = GetTMButton(GuestBtn);
            m_WeChatBtn = GetTMButton(WeChatBtn);
            m_ContactTal = GetLabel(ContactTal);

            m_WeChatBtn.gameObject.SetActive(_showWeiXinBtn);
            
            m_TextVersion = GetLabel(TextVersion);
            m_Login_Lable = GetLabel(Login_Lable);
            m_TextServerState = GetLabel(TextServerState);
            m_TextServerName = GetLabel(TextServerName);
            m_TextChangeServer = GetLabel(TextChangeServer);
            m_ChangeID_Label = GetLabel(ChangeID_Label);
            m_Hint_Label = GetLabel(Hint_Label);
            m_GongGao_Label = GetLabel(GongGao_Label);
            m_TextKey = GetLabel(TextKey);

            m_ReSelectBtn = GetTMButton(ReSelectBtn);
            m_ContinueLoginBtn = GetTMButton(ContinueLoginBtn);
            m_TecentLoginBtns = GetGameObject(TecentLoginBtns);   
            m_back1 = GetGameObject(back1);
            m_LoginUI = GetGameObject("LoginUI");
            m_SpriteChangeServer = GetGameObject(SpriteChangeServer);

            m_StateSpr = GetGameObject(StateSpr);
            m_TecentLogin = GetGameObject(TecentLogin);
            m_PlatformUserLogin = GetGameObject(PlatformUserLogin);
            m_LogoImg = GetGameObject(LogoImg);
            m_guestTip = GetGameObject(guestTip);
            m_iosParent = GetGameObject(iosParent);
            m_FuWuTiaoKuanRuKou = GetGameObject(FuWuTiaoKuanRuKou);
            m_TongYi = GetToggle(TongYi);

            m_MyFriendInGame = GetGameObject(MyFriendInGame);
            m_MyFriendInGameItem = GetGameObject(MyFriendInGameItem);
            m_MyFriendInGameGrid = GetGrid(MyFriendInGameGrid);
            m_TongWanFriendLabel = GetLabel(TongWanFriendLabel);

            m_KeFuBtn = GetTMButton(n_KeFuBtn);

            UnityEngine.Transform logoTf = this.m_aTMPanel.transform.FindChild(LogoImg);
            TweenAlpha loginTween = m_LoginUI.GetComponent<TweenAlpha>();
            
            if (!isPlayOpnTween)
            {
                //动画效果
                if (logoTf != null)
                {
                    TweenAlpha tweenAlpha = logoTf.GetComponent<TweenAlpha>();
                    tweenAlpha.delay = 0;
                    tweenAlpha.duration = 0;
                }

                loginTween.delay = 0;
                loginTween.duration = 0;

                isPlayOpnTween = true;
            }
                                         
            UIEventListener.Get(m_back1).onClick =
                (GameObject s) =>
                {
                    m_guestTip.SetActive(false);
                    m_TecentLoginBtns.SetActive(true);
                };

            m_ContinueLoginBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                PlatSDKMgr.Login(null, "Guest");
            };
            m_ReSelectBtn.MouseLeftButtonUp =
                (GameObject s) =>
                {
                    m_guestTip.SetActive(false);
                    m_TecentLoginBtns.SetActive(true);
                    Msdk.WGPlatformUnity.LaunchfromGamecenter = false;
                };

            m_QQBtn.MouseLeftButtonUp =
                (GameObject s) =>
                {
                    PlatSDKMgr.Login(null, "QQ");
                };

            m_GuestBtn.MouseLeftButtonUp =
                (GameObject s) =>
                {
                    m_guestTip.SetActive(true);
                    m_TecentLoginBtns.SetActive(false);
                };

            m_WeChatBtn.MouseLeftButtonUp =
                (GameObject s) =>
                {
                    PlatSDKMgr.Login(null, "WX");
                };

            int value = ConfigSystemParam.GetSystemParamIntNumByName("DengLuKeFuSwitch");

            if (value <= 0)
            {
                m_KeFuBtn.gameObject.SetActive(false);
            }
            else
            {
                m_KeFuBtn.gameObject.SetActive(true);
            }

            m_KeFuBtn.MouseLeftButtonUp = delegate(GameObject _obj)
            {
                string keFuUrl = ConfigSystemParam.GetSystemParamByName("DengLuKeFuURL", true);

                if (value <= 0)
                {
                    Super.HintMainText(Localization.Get("STR_ZANWEIKAIQI7011"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else if (!string.IsNullOrEmpty(keFuUrl))
                {
                    Msdk.WGPlatform.Instance.WGOpenUrl(keFuUrl);
                }
            };

            #region  台湾地区登录逻辑
            if (Context.IsTaiWan)
            {
                PlatSDKMgr.TWLogin(null, "");
                m_TongYi.gameObject.SetActive(false);
                m_GongGao_Button.gameObject.SetActive(false);
                m_FuWuTiaoKuanRuKou.gameObject.SetActive(false);
                NGUITools.SetActive(this.m_KeFuBtn.gameObject, false);
            }
            #endregion

            #region 海外版针对Localization.Get("其他")处理
            if (Context.IsHaiwai)
            {
                Transform msgLable = m_LoginUI.transform.FindChild("Panel").FindChild("MsgLable");
                if (msgLable != null)
                {
                    UILabel lable = msgLable.GetComponent<UILabel>();
                    if (lable != null)
                    {
                        lable.gameObject.SetActive(false);
                    }
                }
                
            }
            #endregion
        }

        #region 好友点击信息界面显示
        /// <summary>
        /// Opens the server list through GetAllData(true), which after loading switches the
        /// select-server window to its friend tab.
        /// </summary>
        private void OnClickMyFriendInGameClick(GameObject obj)
        {
            TMTools.PlaySoundAudio(LoadingAudio.SPButtonClick);

            if (MainGame._current)
            {
                 MainGame._current.StartCoroutine(GetAllData(true));
            }
        }

        /// <summary>
        /// Returns an active entry: the first hidden pooled one is reactivated, otherwise a new
        /// child is cloned from m_MyFriendInGameItem under the grid and added to the pool. This
        /// class never removes entries, so the pool grows to the largest number shown at once.
        /// </summary>
        private GameObject MyFriendInGamePool()
        {
            GameObject ret = null;
            for (int i = 0; i < myFriendInGameList.Count; i++)
            {
                if (myFriendInGameList[i].activeSelf == false)
                {
                    myFriendInGameList[i].SetActive(true);
                    return myFriendInGameList[i];
                }
            }

            ret = NGUITools.AddChild(this.m_MyFriendInGameGrid.gameObject, this.m_MyFriendInGameItem);
            ret.SetActive(true);
            myFriendInGameList.Add(ret);
            return ret;
        }


        /// <summary>
        /// 快速登陆界面处理
        /// </summary>
        /// <param name="dataList"></param>
        public void RefreshUI(List<QWUnit> dataList)
        {
            // A null list and an empty list both count as having no friends. Everything after the
            // platform check below runs only for ePlatform_QQ or ePlatform_Weixin; any other
            // platform returns before the grid is repositioned.
            bool has = dataList != null && dataList.Count > 0;

            Msdk.ePlatform msdkPlantType = PlatSDKMgr.MsdkPlatform;
            PlatformType ptType = PlatformType.QQ;
            if (msdkPlantType == Msdk.ePlatform.ePlatform_QQ)
            {
                ptType = PlatformType.QQ;
            }
            else if (msdkPlantType == Msdk.ePlatform.ePlatform_Weixin)
            {
                ptType = PlatformType.Weixin;
            }
            else
            {
                MUDebug.LogError("11111  return 了");
                DebugOutLogFile.OutLog(Localization.Get("STR_LIAO6374"));
                return;
            }

            OSType osType = OSType.Android;
            osType = OSType.iOS;

            MUDebug.LogError(" 登录  平台 == " + osType +  "   has  =  " + has +  "   pt  ==  " + ptType);
            DebugOutLogFile.OutLog(Localization.Get("STR_DENGLUPINGTAI397") + osType + "   has  =  " + has + "   pt  ==  " + ptType);

            // With no friends, only the invitation text is set and the grid is repositioned with
            // no entries activated by this call.
            if (!has)
            {
                MUDebug.LogError("has == false  没有好友");
                this.m_TongWanFriendLabel.text = Localization.Get("STR_HAOZHAOHAOYOUYIQI6381");
            }
            else
            {
                // 打印日志
                MUDebug.LogError("同平台好友数量sortDatas.Count   " + dataList.Count);
                DebugOutLogFile.OutLog(Localization.Get("STR_TONGPINGTAIHAOYOUSHU398") + dataList.Count);

                if (dataList.Count > 0)
                {
                    MUDebug.LogError("同平台好友数量 == " + dataList.Count);
                    DebugOutLogFile.OutLog(Localization.Get("STR_TONGPINGTAIHAOYOUSHU399") + dataList.Count);

                    m_TongWanFriendLabel.text = Localization.Get("STR_TONGWANHAOYOU1412");

                    // Sorts by combatForce, highest first: for e1 = 500 and e2 = 800 the comparer
                    // returns 300, which puts 800 ahead of 500.
                    dataList.Sort((QWUnit e1, QWUnit e2) =>
                    {
                        return (int)(e2.combatForce - e1.combatForce);
                    });
                    // Every pooled entry is hidden first, so entries from an earlier refresh do
                    // not linger when fewer friends are shown now.
                    myFriendInGameList.ForEach((GameObject itemUI) =>
                    {
                        itemUI.SetActive(false);
                    });
                    // Only indices 0 to 2 are examined, and inside that range the player's own
                    // entry and friends without platform info are skipped, so at most three
                    // entries appear and possibly fewer. With five sorted friends where index 1 is
                    // the player, indices 0 and 2 are shown.
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        if (i > 2)
                        {
                            break;
                        }

                        QWUnit data = dataList[i];

                        //我不显示自己
                        if (data != null && data.uid == Global.Data.UserID)
                        {
                           continue; 
                        }

                        if (data != null)
                        {
                            Msdk.PersonInfo personInfo = Global.Data.GetPlatformFriendInfo(data.uid);
                            if (personInfo == null)
                            {
                                Debug.LogError("平台好友数据没有uid=" + data.uid);
                                DebugOutLogFile.OutLog(Localization.Get("STR_PINGTAIHAOYOUSHUJU400") + data.uid);
                            }
                            else
                            {
                                GameObject itemUI = new GameObject();
                                // The entry is renamed to the friend's uid so that
                                // OnImgLoadCallBack can find it when the avatar download
                                // completes.
                                GameObject myFriendInGame = MyFriendInGamePool();
                                myFriendInGame.name = data.uid;

                                MUDebug.LogError("创建头像  " + i);
                                DebugOutLogFile.OutLog(Localization.Get("STR_CHUANGJIANTOUXIANG401") + i);
                                string url = string.Empty;

                                // QWType "2" selects the Icon_QQ sprite and "1" selects
                                // Icon_WeiXin; any other value leaves the sprite set on the reused
                                // entry.
                                if (data.QWType == "2")
                                {
                                    myFriendInGame.transform.Find("WXORQQ").GetComponent<UISprite>().spriteName = "Icon_QQ";
                                }
                                else if (data.QWType == "1")
                                {
                                    myFriendInGame.transform.Find("WXORQQ").GetComponent<UISprite>().spriteName = "Icon_WeiXin";
                                }

                                // GIF playback is stopped and the old texture cleared before the
                                // new avatar loads, so a reused entry does not show the previous
                                // friend's image meanwhile.
                                UITexture tex = myFriendInGame.GetComponentInChildren<UITexture>();
                                if (tex != null)
                                {
                                    UniGifTexture gifUI = tex.GetComponent<UniGifTexture>();
                                    if (gifUI)
                                    {
                                        gifUI.Stop();
                                    }
                                    tex.mainTexture = null;
                                }


                                // The avatar loads asynchronously; its result reaches
                                // OnImgLoadCallBack keyed by data.uid.
                                CacheImgManager.Instance.LoadImgItem(data.uid, personInfo.pictureLarge, OnImgLoadCallBack);
                            }
                        }
                    }
                }
                else
                {
                    MUDebug.LogError("没有好友");
                    DebugOutLogFile.OutLog(Localization.Get("STR_MEIYOUHAOYOU6380"));
                    m_TongWanFriendLabel.text = Localization.Get("STR_HAOZHAOHAOYOUYIQI6381");
                }
            }

            // Repositioning lays out whichever entries are active after the loop.
            this.m_MyFriendInGameGrid.Reposition();

        }

        /// <summary>
        /// 加载图片回调方法
        /// </summary>
        /// <param name="imgItem"></param>
        private void OnImgLoadCallBack(CacheImgManager.CacheImgItem imgItem)
        {
            // Matches the result to the first active pooled entry whose name equals imgItem.id;
            // inactive entries are passed over, so an avatar that arrives after its entry was
            // hidden ends in the failure log.
            if (myFriendInGameList == null)
            {
                return;
            }

            MUDebug.LogError("加载头像··· ");
            DebugOutLogFile.OutLog(Localization.Get("STR_JIAZAITOUXIANG402"));

            for (int i = 0; i < myFriendInGameList.Count; i++)
            {
                if (myFriendInGameList[i] == null)
                {
                    continue;
                }

                if (myFriendInGameList[i].gameObject.activeSelf == true
                    && string.Equals(myFriendInGameList[i].name, imgItem.id))
                {
                    // An exception while applying the image is logged, and the method still logs
                    // success and returns for the matched entry.
                    try
                    {
                        // JPG and PNG apply the decoded texture after stopping any GIF playback;
                        // GIF adds a UniGifTexture when missing, points it at the entry's
                        // UITexture and decodes imgItem.bytes.
                        switch (imgItem.imgType)
                        {
                            case CacheImgManager.CacheImgItem.ImgType.JPG:
                            case CacheImgManager.CacheImgItem.ImgType.PNG:
                                UITexture tex = myFriendInGameList[i].GetComponentInChildren<UITexture>();
                                MUDebug.LogError("加载头像tex != null ");

                                if (tex != null)
                                {
                                    UniGifTexture gifUI = tex.GetComponent<UniGifTexture>();
                                    if (gifUI)
                                    {
                                        gifUI.Stop();
                                    }
                                    MUDebug.LogError("加载头像SetTexture ");
                                    SetTexture(tex, imgItem.texture);
                                }
                                break;
                            case CacheImgManager.CacheImgItem.ImgType.GIF:
                                UITexture gifIcon = myFriendInGameList[i].GetComponentInChildren<UITexture>();
                                if (gifIcon != null)
                                {
                                    UniGifTexture gifUI = gifIcon.gameObject.AddMissingComponent<UniGifTexture>();
                                    gifUI.rawImage = gifIcon;
                                    SetGifTexture(gifUI, imgItem.bytes);
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        MUDebug.LogException(ex);
                    }

                    MUDebug.LogError(string.Format("头像处理成功openid={0}, imgType={1}", imgItem.id, imgItem.imgType));

                    return;
                }
            }

            MUDebug.LogError(string.Format("头像处理失败openid={0}, imgType={1}", imgItem.id, imgItem.imgType));
        }

        /// <summary>
        /// 设置图片
        /// </summary>
        /// <param name="uiTex"></param>
        /// <param name="tex"></param>
        /// <param name="autoSize"></param>
        private void SetTexture(UITexture uiTex, Texture2D tex, bool autoSize = true)
        {
            // A null widget or texture leaves everything untouched. With autoSize the widget is
            // forced to 39 by 39 whatever the source size.
            if (uiTex == null || tex == null)
            {
                return;
            }

            Debug.LogError("加载头像autoSize " + autoSize);

            uiTex.mainTexture = tex;
            if (autoSize == true)
            {
                uiTex.height = 39;
                uiTex.width = 39;
            }
        }

        /// <summary>
        /// 设置GIF图片
        /// </summary>
        /// <param name="uiTex"></param>
        /// <param name="bytes"></param>
        private void SetGifTexture(UniGifTexture uiTex, byte[] bytes)
        {
            // Decoding runs as a coroutine on aTmUIPanel, so the StopAllCoroutines in Close ends
            // it; without a panel nothing is started.
            if (uiTex == null || bytes == null)
            {
                return;
            }
            if (this.aTmUIPanel)
            {
                this.aTmUIPanel.StartCoroutine(
                    uiTex.SetGifFromBytesCoroutine(bytes, true));
            }
        }
        #endregion
        /// <summary>
        /// Stored so InitializeComponent can apply the setting when ShowWeiXinBtn was called before
        /// the button existed; once the button is known, calls also update it directly.
        /// </summary>
        private bool _showWeiXinBtn = true;
        public void ShowWeiXinBtn(bool showWeiXin)
        {
            _showWeiXinBtn = showWeiXin;
            if (m_WeChatBtn != null)
            {
                m_WeChatBtn.gameObject.SetActive(_showWeiXinBtn);
            }
        }   
        
        /// <summary>
        /// Type 0 shows the account panel used after a platform login; type 1 shows the platform
        /// login buttons used before login. Any other type changes no panel and only updates the
        /// notice button.
        /// </summary>
        public void ShowLogin(int type = 0)
        {
            MUDebug.Log("==================================ShowLogin type=" + type);
            Msdk.ePlatform plantType;
            if (type == 0)//原有登陆界面
            {
                m_PlatformUserLogin.SetActive(true);
                m_TecentLogin.SetActive(false);
                PlatSDKMgr.isOpenTencentLogin = false;

                // m_clintState records that the client is past platform login.
                MainGame._current.m_clintState = ClientState.AfterLogin;
                MUDebug.Log("ShowLogin  ~~~~~~~~~~~  " + ShareManager.ShareOpen);

                // The friends row appears only when sharing is on, the build is not overseas and
                // the platform is ePlatform_QQ or ePlatform_Weixin; ShareManager.qwUnitList is
                // emptied before MsdkGetFriendsInfo is requested.
                if (ShareManager.ShareOpen && !Context.IsHaiwai)
                {
                    plantType = PlatSDKMgr.MsdkPlatform;
                    if (plantType == Msdk.ePlatform.ePlatform_QQ || plantType == Msdk.ePlatform.ePlatform_Weixin)
                    {
                        MUDebug.Log("发送请求MsdkGetFriendsInfo    " + plantType);
                        ShareManager.qwUnitList.Clear();
                        Msdk.WGPlatformUnity.MsdkGetFriendsInfo();
                        // The server selector moves to y -55 to make room for the friends row, or
                        // to y -110 when the row is hidden.
                        m_SpriteChangeServer.transform.localPosition = new Vector3(0f, -55f, 0f);

                        //最多显示三个
                        myFriendInGameList.ForEach((GameObject itemUI) =>
                        {
                            itemUI.SetActive(false);
                        });

                        m_MyFriendInGame.SetActive(true);
                    }
                    else
                    {
                        MUDebug.LogError("不是 qq  或者微信平台");
                        DebugOutLogFile.OutLog(Localization.Get("STR_BUSHIHUOZHEWEIXIN6384"));
                        m_SpriteChangeServer.transform.localPosition = new Vector3(0f, -110f, 0f);
                        m_MyFriendInGame.SetActive(false);
                    }

                }
            }
            else if (type == 1)//针对平台登陆界面
            {
                // Overseas builds reuse the account panel here; other builds set
                // isOpenTencentLogin and swap to the platform button panel.
                MainGame._current.m_clintState = ClientState.BeforeLogin;

                if (Context.IsHaiwai)
                {
                    m_PlatformUserLogin.SetActive(true);
                }
                else
                {
                    PlatSDKMgr.isOpenTencentLogin = true;
                    m_PlatformUserLogin.SetActive(false);
                    m_TecentLogin.SetActive(true);
                }
                // The guest button is hidden on this path and m_iosParent is shifted to x -133.
                m_GuestBtn.gameObject.SetActive(false);

                m_iosParent.transform.localPosition = new Vector3(-133f, 0f, 0f);

            }

            // The notice button shows only for a positive MSDKNoticeID; overseas builds force the
            // id to 0, so it stays hidden there.
            int msgId = ConfigSystemParam.GetSystemParamIntNumByName("MSDKNoticeID");

            if (Context.IsHaiwai)
            {
                msgId = 0;
            }
            if (msgId <= 0)
            {
                m_GongGao_Button.gameObject.SetActive(false);
            }
            else
            {
                m_GongGao_Button.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 界面数据加载和拉取
        /// </summary>
        public void GetDataForCallBack()
        {
            // The chosen server and its name label are cleared before the reload, so a stale
            // server cannot be logged into while GetData runs; the terms dialog check below runs
            // right away rather than after GetData.
            DebugOutLogFile.OutLog(Localization.Get("STR_PINGTAIZHANGHAODENGLU6385"));

            //选区界面重新拉取时,清空当前服务器数据
            SetCurServerInfoNull();
            if ((bool)MainGame._current)
            {
                MainGame._current.StartCoroutine<bool>(this.GetData());
            }

            FuWuTiaoKuanShowDilaog();
        }

        private void FuWuTiaoKuanShowDilaog()
        {
            // Overseas builds skip the terms dialog. When FuWuTiaoKuanPLIsClose is zero or below
            // and no agreement flag is stored for the current openId (PlayerPrefs.GetInt returns 0
            // when the key is absent), the terms dialog opens and the HuiGuiZhuanShu
            // recommendation gate is lowered, so the call below does not open that window on top
            // of it.
            if (Context.IsHaiwai) return;
            if (ConfigSystemParam.GetSystemParamIntNumByName("FuWuTiaoKuanPLIsClose") <= 0)
            {
                if (PlayerPrefs.GetInt(string.Format("{0}_GameLoginAgreement2", Msdk.WGPlatformUnity.openId)) == 0)
                {
                        FuWuTiaoKuanQuestLogic.OpenFuWuTiaoKuanQuestDialog(m_FuWuTiaoKuanRuKou);
                        isNeedShowHuiGuiZhuanShuRecommonedUI = false;
                }
            }

            LoginLogic.ShowHuiGuiZhuanShuRecommendUI();
        }


        /// <summary>
        /// 界面加载完成
        /// </summary>
        /// <param name="bSuccess"></param>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            // Button listeners, label texts and socket handlers are attached first;
            // UserControl_Loaded binds to the TCPClient created in Open, and ConnectToLoginServer
            // binds again after replacing that client.
            InitListener();
            InitLabelStr();
            UserControl_Loaded();

            if (!Context.IsHaiwai)
            {
                GamePandora.Instance.PandoraInt();
            }

            //读取网页配置
            PlatSDKEventListening.SingleInstance.GetMNQConfig();

            // Change account starts enabled. With a queued WaitSelectServerInfo the delayed notice
            // is skipped, and WaitQueueChangeIdIsDisable of -1 or above zero locks the button
            // until GetData or a server-list click unlocks it.
            this.ChangeIdButtonIsClick = true;
            if (LoginLogic.WaitSelectServerInfo == null) {
                StartShowGongGao();
            } else {
                // 切换账号有冷却时间
                int changeIdIsDisable = ConfigSystemParam.GetSystemParamIntNumByName("WaitQueueChangeIdIsDisable");
                if (changeIdIsDisable == -1 || changeIdIsDisable > 0)
                {
                    this.ChangeIdButtonIsClick = false;    
                }
            }

            // Both branches register the login callback and show the platform login buttons; only
            // the non-overseas branch also starts PlatSDKMgr.Login with PlatSDKMgr._loginPlat.
            if (Context.IsHaiwai)
            {
                //设置登录回调函数
                TencentPluginMgr.SetTencentloginCallback();
                this.ShowLogin(1);
            }
            else
            {
                //设置登录回调函数
                TencentPluginMgr.SetTencentloginCallback();

                //注意 TencentPluginMgr.SetTencentloginCallback(); 方法一定要在 PlatSDKMgr.Login(null, null); 方法之前被调用
                PlatSDKMgr.Login(null, PlatSDKMgr._loginPlat);

                this.ShowLogin(1);//open Guest_LOGIN
            }

            // The scene load runs on MainGame._current and its handle is kept so Close can stop
            // it; the finish callback clears the handle.
            if (Is3DBackground)
            {
                this.loadSceneCoroutine = LoadLoginScene<bool>(MainGame._current, () =>
                {
                    //加载完成
                    this.loadSceneCoroutine = null;
                });
            }
            // Under MainGame.IsGloudUpdate the label shows the app and resource versions;
            // otherwise it combines PlatSDKMgr.Version, Context.MainExeVer, Context.ResSwfVer and
            // Global.AppLevelUpVerCode.
            if (MainGame.IsGloudUpdate)
            {
                m_TextVersion.text = string.Format(Global.GetLang("appver:{0},resourcever{1}"), GCloudUtils.CurAppVer, GCloudUtils.CurResVer);
            }
            else
            {
                m_TextVersion.text = string.Format(Global.GetLang("version:{0}_{1}_{2},AppLevel:{3}"),  PlatSDKMgr.Version,
                                                                                                        Context.MainExeVer,
                                                                                                        Context.ResSwfVer,
                                                                                                        Global.AppLevelUpVerCode);

            }


            TextKeyStr = m_TextKey.text;
 
            if (OnOpenBack != null) {
                OnOpenBack();
            }
        }


        /// <summary>
        /// The static select-server callback is cleared first, so SelectServerLogic cannot call
        /// back into a closed login window.
        /// </summary>
        public override void Close()
        {
            SelectServerLogic.DPSelectedItem = null;
            if (OnOpenBack != null) {
                OnOpenBack = null;
            }
            
            
            
            //注销该界面关闭任何协程
            if (aTmUIPanel)
            {
                // Stops coroutines owned by the panel, such as GIF decoding; coroutines started on
                // MainGame._current keep running, which is why the scene load is stopped
                // separately below.
                aTmUIPanel.StopAllCoroutines();
            }

            if (this.loadSceneCoroutine != null)
            {
                MainGame._current.StopCoroutine(this.loadSceneCoroutine);
                this.loadSceneCoroutine = null;
            }

            // The HuiGuiZhuanShu recommendation gate is raised again so the next opening may show
            // that window, and Super.platformLogin is cleared.
            isNeedShowHuiGuiZhuanShuRecommonedUI = true;
            Super.platformLogin = null;
            base.Close();
        }

        #region UI

        private void InitListener()
        {
            // The contact label shows the ServerPhoneNum system parameter; login, change-account
            // and notice buttons, the server selector and the friends row each get their click
            // handler.
            m_ContactTal.text = ConfigSystemParam.GetSystemParamByName("ServerPhoneNum",true);

            m_Login_Button.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnLoginBtnClick);
            m_ChangeID_Button.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnChangeIdBtnClick);
            m_GongGao_Button.MouseLeftButtonUp = new ButtonUpEventHandler(this.OnGongGaoBtnClick);

            if (UIEventListener.Get(this.m_SpriteChangeServer) != null)
            {
                UIEventListener.Get(this.m_SpriteChangeServer).onClick = OnSelectServerBtnClick;
            }

            if (UIEventListener.Get(this.m_MyFriendInGame) != null)
            {
                UIEventListener.Get(this.m_MyFriendInGame).onClick = OnClickMyFriendInGameClick;
            }
        }

        private void InitLabelStr()
        {
            // Server name and state start as the localized none text until SetCurServerInfo fills
            // them.
            m_Login_Lable.text         = Localization.Get("STR_Common_StartGame");          //开始游戏
			m_TextServerState.text     = Localization.Get("STR_Common_None");               //无
			m_TextServerName.text      = Localization.Get("STR_Common_None");               //无
            m_TextChangeServer.text    = Localization.Get("STR_Click_ChangeServer");        //点击切换服务器
			m_ChangeID_Label.text      = Localization.Get("STR_Login_ChangeUserId");        //切换帐号
            m_Hint_Label.text          = Localization.Get("STR_Login_GameHint");            //游戏提示
			m_GongGao_Label.text       = Localization.Get("STR_Common_GongGao");            // 公告
        }

        private void CheckShowGongGao()
        {
            if (Context.IsHaiwai) return;

            // GongGaoIsFirst reads 0 when never stored, so the very first opening never fetches
            // the notice control file; the flag is written afterwards, and later openings fetch
            // GongGaoControl.xml and let WaitGongGaoControl decide.
            int gongGaoIsFirst = PlayerPrefs.GetInt("GongGaoIsFirst");
            if (gongGaoIsFirst == 1)
            {
                //弹出公告，先判断弹出条件
                string path = PathUtils.WebPath("GongGaoControl.xml");
                WWW www = new WWW(path);
                if ((bool)MainGame._current)
                {
                    MainGame._current.StartCoroutine(WaitGongGaoControl(www));
                }
            }
            PlayerPrefs.SetInt("GongGaoIsFirst", 1);
        }

        private IEnumerator WaitGongGaoControl(WWW www)
        {
            // A download error ends the coroutine silently. Only the first GongGao element counts:
            // its GongGaoPush attribute must be exactly 1, and a missing attribute reads as -1.
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                yield break;
            }
            Mellalia.Xml.XElement rootXE = Mellalia.Xml.XElement.Parse(www.bytes);
            List<Mellalia.Xml.XElement> rootListE = rootXE.ElementsList("GongGao");
            if (rootListE.Count > 0)
            {
                int value = rootListE[0].GetAttributeInt("GongGaoPush", -1);
                if (value == 1)
                {
                    this.ShowGongGao();
                }
            }
        }

        private void ShowGongGao()
        {
            // Skipped overseas and until an agreement flag is stored under
            // {openId}_GameLoginAgreement2.
            if (Context.IsHaiwai) return; 
            if (PlayerPrefs.GetInt(string.Format("{0}_GameLoginAgreement2", Msdk.WGPlatformUnity.openId)) == 0 && !Context.IsHaiwai)
            {
                return;
            }

            GongGaoLogic.type = 0;
            // GongGaoLogic.type is set to 0 before the window opens; an already open notice window
            // is not opened again.
            GongGaoLogic gongGaoDlg = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GongGao) as GongGaoLogic;
            if (gongGaoDlg == null || !gongGaoDlg.isOpen())
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GongGao, true);
            }

            // If the terms entry reports its dialog open, the notice panel is hidden so it does
            // not cover the terms. gongGaoDlg was fetched before opening, so when it was null
            // then, this check does nothing.
            if (m_FuWuTiaoKuanRuKou.GetComponent<FuWuTiaoKuanRuKou>().FuWuTiaoKuanIsOpen
                && gongGaoDlg != null 
                && gongGaoDlg.isOpen()
                && gongGaoDlg.aTmUIPanel != null)
            {
                gongGaoDlg.aTmUIPanel.gameObject.SetActive(false);
            }
        }

		/// <summary>
		/// Picking a server by hand cancels any queued automatic login and unlocks change account.
		/// </summary>
		public void OnSelectServerBtnClick(object _obj)
		{
            TMTools.PlaySoundAudio(LoadingAudio.SPButtonClick);


            if (LoginLogic.WaitSelectServerInfo != null)
            {
                LoginLogic.WaitSelectServerInfo = null;
                this.ChangeIdButtonIsClick = true;
            }

            // selectServerIsCheck of -1 or above zero makes sure server data exists before the
            // full list loads; 0 or any other negative value goes straight to GetAllData.
            int value = ConfigSystemParam.GetSystemParamIntNumByName("selectServerIsCheck");

            bool isCheck = value == -1 || value >  0;

            if (isCheck)
            {
                if ((bool)MainGame._current)
                {
                    StartCoroutine(getServerList(), "LoginLogic.getServerList");
                }
            }
            else
            {
                if ((bool)MainGame._current)
                {
                    StartCoroutine(GetAllData(), "LoginLogic.GetAllData");
                }
            }
            
		}

        /// <summary>
        /// When no server data exists, waits for GetData to finish and stops if it still produced
        /// none, for example after a failed request; otherwise it continues to GetAllData.
        /// </summary>
        IEnumerator getServerList()
        {
            if (Global.Data == null || Global.Data.ServerData == null)
            {
                if ((bool)MainGame._current)
                {
                    yield return MainGame._current.StartCoroutine(GetData());
                    if (Global.Data == null || Global.Data.ServerData == null)
                    {
                        yield break;
                    }
                }
            }
            if ((bool)MainGame._current)
            {
                StartCoroutine(GetAllData(), "LoginLogic.GetAllData");
            }

        }

        /// <summary>
        /// 开始显示公告 9S秒
        /// </summary>
        private void StartShowGongGao()
        {
            // Waits 9 seconds and shows the notice only if the window is still open by then.
            if (Context.IsHaiwai)
            {
                return;
            }
            UIHelper.DelayInvoke(9, (o, e) =>
            {
                if (this.bIsOpen)
                {
                    ShowGongGao();
                }
            });
        }

        private void OnLoginBtnClick(object _obj)
        {
            // Three checks run in order and each one stops the login: the agreement toggle
            // m_TongYi must be on, a forced client update must not be due, and the connect
            // cooldown must be over.
            RalroTiaManager.Instance.PlaySound("INTERFACE_Button_Entergame");
            
            GSDKGame.ClickEnterGameEvent();
            if (!m_TongYi.value)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(TMUITool.GetStringByLocalization("STR_TENCENT_USE_PRO_HINT"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }

            if (!MainGame.IsGloudUpdate)
            {
                // The forced update applies only outside MainGame.IsGloudUpdate. With Forceup "1",
                // CliVersion "12" and AppLevelUpVerCode "10", 12 > 10, so the update box appears;
                // Yes calls PlatSDKMgr.ToUpdateGame and No does nothing.
                if (this.CurServerInfoVO != null && this.CurServerInfoVO.Forceup == "1" && ConvertExt.SafeConvertToInt32(this.CurServerInfoVO.CliVersion) > ConvertExt.SafeConvertToInt32(Global.AppLevelUpVerCode))
                {
                    string msgStr = Localization.Get("STR_DANGQIANQUFUXUYAO6387");
                    UIEventListener.VoidDelegate yesClick = (GameObject e1) => { PlatSDKMgr.ToUpdateGame(); };
                    UIEventListener.VoidDelegate noClick = (GameObject e2) => { };

                    TMUITool.MessageBox(msgStr, yesClick, noClick, string.Empty, string.Empty);
                    return;
                }
            }

            bool openConnectStrategy = ConfigSystemParam.GetSystemParamIntNumByName("OpenConnectStrategy") == 1;
            if (openConnectStrategy)
            {
                // With OpenConnectStrategy set to 1, a remaining wait of 2.3 seconds is shown
                // rounded up as 3.
                float leftTime = ConnectStrategy.Instance.GetConnectLeftTime();
                if (leftTime > 0)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_QINGMIAOHOUDENGLU3333"), Math.Ceiling(leftTime)), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
            }

            LoginGame();
        }

        /// <summary> 切换账号 </summary>
        private void OnChangeIdBtnClick(object _obj)
        {
            // While ChangeIdButtonIsClick is false the click is refused and only schedules the
            // lock to lift 5 seconds later; OnUILoadFinish, GetData and OnSelectServerBtnClick
            // also set the flag.
            if (!ChangeIdButtonIsClick)
            {
                UIHelper.DelayInvokeOnlyOnce(5, (s, e) =>
                {
                    this.ChangeIdButtonIsClick = true;
                });
                return;
            }

          

            string uid = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);

            // PlatSDKMgr.ReLogin starts the platform account switch.
            PlatSDKMgr.ReLogin();
        }

        private void OnGongGaoBtnClick(object _obj)
        {
            this.ShowGongGao();
        }

        /// <summary>
        /// Logs in only once the TaskVO, GoodVO, NPCInfoVO and MonsterVO config tables all hold
        /// data; the timer is stopped first so later ticks cannot start the login again.
        /// </summary>
        private void UITimer_Tick(object sender, object e)
        {
            if (ConfigVO<TaskVO>.Instance.GetData().Count > 0
                && ConfigVO<GoodVO>.Instance.GetData().Count > 0
                && ConfigVO<NPCInfoVO>.Instance.GetData().Count > 0
                && ConfigVO<MonsterVO>.Instance.GetData().Count > 0)
            {
                this.StopUITimer();
                AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                LoginGame();
            }
        }

        /// <summary>
        /// Tick is detached and the field set to null after disposal, so a second call does
        /// nothing.
        /// </summary>
        private void StopUITimer()
        {
            if (UITimer != null)
            {
                UITimer.Stop();
                UITimer.Dispose();
                UITimer.Tick = null;
                UITimer = null;
            }
        }

        /// <summary>
        /// 登录游戏
        /// </summary>
        private void LoginGame()
        {
            // Filter fields are built on first use only.
            if (Global.FilterFieldsDict == null)
                Global.InitFilterFieldsForTencent();

            string uid = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);

            // A uid of "-1" is treated as not logged in: TWLogin is started instead of connecting.
            if ("-1" == uid)
            {
                PlatSDKMgr.TWLogin(null, string.Empty);
                return;
            }
            // When Global.GetLoginMode returns "0" the method does nothing.
            string loginMode = Global.GetLoginMode();
            if ("0" != loginMode)
            {
                // With no server chosen yet, the else branch reloads the list through GetData,
                // which sets a default selection, instead of connecting.
                if (CurServerInfoVO != null)
                {
                    Server.Data.BuffServerInfo infoVo = CurServerInfoVO;

                    #region 服务器维护时，退出登录
                    // A server with hidden status reloads the list and shows the maintenance box
                    // instead of connecting.
                    if (infoVo.mStatus == (int)Server.Data.ServerStatusType.eServerRunType_Hide)
                    {
                        if ((bool)MainGame._current)
                        {
                            MainGame._current.StartCoroutine<bool>(this.GetData());
                        }
                        this.ShowWeiHuMsgBox(infoVo);
                        return;
                    }
                    #endregion

                    #region 腾迅流量免费加速
                    MUDebug.LogWarning("PlatSDKEventListening.IsOpenFreeFlag:" + PlatSDKEventListening.IsOpenFreeFlag + ",infoVo.freeport:" + infoVo.freeport + ",infoVo.freeip:" + infoVo.freeip);
                    // The free ip and port are used only when IsOpenFreeFlag is on, the server
                    // lists both values and _freeFlowInfo.isFree is 1; otherwise strURL and
                    // nServerPort are used. Game and login ports receive the same value in either
                    // case.
                    if (PlatSDKEventListening.IsOpenFreeFlag && !string.IsNullOrEmpty(infoVo.freeport) && !string.IsNullOrEmpty(infoVo.freeip) && 
                        TencentPluginMgr._freeFlowInfo != null && TencentPluginMgr._freeFlowInfo.isFree == 1)
                    {
                        Global.RootParams["serverip"] = infoVo.freeip;
                        Global.RootParams["gameport"] = string.Empty + infoVo.freeport;
                        Global.RootParams["loginport"] = string.Empty + infoVo.freeport;
                    }
                    else
                    {
                        Global.RootParams["serverip"] = infoVo.strURL;
                        Global.RootParams["gameport"] = string.Empty + infoVo.nServerPort;
                        Global.RootParams["loginport"] = string.Empty + infoVo.nServerPort;
                    }
                    #endregion

                    // The role manager connects to the game server at the chosen server's address and game port.
                    Global.CurrentListData = new LineData();
                    Global.CurrentListData.GameServerIP = Global.RootParams["serverip"];
                    Global.CurrentListData.GameServerPort = Global.SafeConvertToInt32(Global.RootParams["gameport"]);

                    // The chosen server becomes LastServer, which GetZoneID reads when
                    // SocketConnect builds the login command, and its id is saved under
                    // NewLastServerInfoID.
                    if (Global.Data.ServerData != null)
                    {
                        Global.Data.ServerData.LastServer = infoVo;
                    }

                    PlayerPrefs.SetInt("NewLastServerInfoID", infoVo.nServerID);
                    LoginLogic.RecordSelectServerID = infoVo.nServerID;

                    // With IsReLoad true, the update check runs with (true, true) and its callback
                    // clears IsReLoad and re-enters LoginGame; that second pass takes the other
                    // branch, runs the check with (true, false) and then connects. Each callback
                    // clears NextStep and releases the update instance before moving on.
                    if (MainGame.IsGloudUpdate && MainGame._current != null)
                    {
                        if (this.IsReLoad)
                        {
                            Super.ShowLoginGrayUpdate(MainGame._current.Stage, (object s, NextStepEventArgs e) =>
                            {
                                this.IsReLoad = false;
                                if (Super.GetUpdateGameInstance != null)
                                {
                                    Super.GetUpdateGameInstance.NextStep = null;
                                    Super.SetUpdateGameToNull();
                                }

                                LoginGame();
                            });

                            if (Super.GetUpdateGameInstance != null)
                            {
                                Super.GetUpdateGameInstance.CheckAndUpdateVersion(true, true);
                            }
                        }
                        else
                        {
                            Super.ShowLoginGrayUpdate(MainGame._current.Stage, (object s, NextStepEventArgs e) =>
                            {
                                if (Super.GetUpdateGameInstance != null)
                                {
                                    Super.GetUpdateGameInstance.NextStep = null;
                                    Super.SetUpdateGameToNull();
                                }

                                this.ConnectToLoginServer();
                            });

                            if (Super.GetUpdateGameInstance != null)
                            {
                                Super.GetUpdateGameInstance.CheckAndUpdateVersion(true, false);
                            }
                        }
                    }
                    else
                    {
                        // Without MainGame.IsGloudUpdate the connection starts at once.
                        ConnectToLoginServer();
                    }
                }
                else
                {
                    DebugOutLogFile.OutLog(Localization.Get("STR_WANJIADIANJIKAISHI6388"));
                    if ((bool)MainGame._current)
                    {
                        MainGame._current.StartCoroutine<bool>(this.GetData());
                    }
                }
            }
        }
       
        /// <summary>
        /// Overseas builds show start time, end time and maintenance text on separate lines; other
        /// builds show only strMaintainStarTime. The box is centred and has no buttons.
        /// </summary>
        private void ShowWeiHuMsgBox(Server.Data.BuffServerInfo infoVo)
        {
            string infoStr = string.Empty;
            if (Context.IsHaiwai)
            {
                infoStr = TMTools.GetStringWithSplitStr("\n", string.Format(Localization.Get("STR_WeiHu_StartTime"), infoVo.strMaintainStarTime),
                                                                        string.Format(Localization.Get("STR_WeiHu_EndTime"), infoVo.strMaintainTerminalTime),
                                                                        infoVo.strMaintainTxt);
            }
            else
            {
                infoStr = infoVo.strMaintainStarTime;
            }
            MsgBoxUILogic.MsgBoxStyle msgBoxStyle = new MsgBoxUILogic.MsgBoxStyle();
            msgBoxStyle.ContentTxtAlign = NGUIText.Alignment.Center;
            msgBoxStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.None;

            TMUITool.MessageBox(infoStr, null, null, msgBoxStyle);
        }

        /// <summary>
        /// 连接登陆服务器登陆
        /// </summary>
        public void ConnectToLoginServer()
        {
            // The socket is replaced first; UserControl_Loaded below attaches the handlers to the
            // new client before Connect, so the connect result reaches SocketConnect.
            ResetTCPClient();

            // buglychecktime is stored only when positive and different from
            // MainGame._current.buglyTime.
            int value = ConfigSystemParam.GetSystemParamIntNumByName("buglychecktime");
            if (value > 0)
            {
                if (MainGame._current.buglyTime != value)
                {
                    MainGame._current.buglyTime = value;
                    PlayerPrefs.SetInt("buglychecktime", value);
                    PlayerPrefs.Save();
                }
            }


            //设置
            int beforeTime = ConfigSystemParam.GetSystemParamIntNumByName("buglybeforetime");
            int afterTime = ConfigSystemParam.GetSystemParamIntNumByName("buglyaftertime");
            MainGame._current.SetBuglyDelayTime(beforeTime, afterTime);


            // checkbuglyclosemnq is stored when zero or more; buglyinittype is written every time,
            // as empty text when unset, so an earlier value does not carry over.
            int closeMnq = ConfigSystemParam.GetSystemParamIntNumByName("checkbuglyclosemnq");

            if (closeMnq >= 0)
            {
                PlayerPrefs.SetInt("checkbuglyclosemnq", closeMnq);
                PlayerPrefs.Save();
            }

            string strCrashType = ConfigSystemParam.GetSystemParamByName("buglyinittype", true);

            if (!string.IsNullOrEmpty(strCrashType))
            {
                PlayerPrefs.SetString("buglyinittype", strCrashType);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.SetString("buglyinittype", string.Empty);
                PlayerPrefs.Save();
            }

            //如果之前没加载过按钮则需要加监听
            UserControl_Loaded();

            // The host comes from the serverip parameter, the same key LoginGame fills; the
            // literal is only the default when it is missing. The waiting overlay shown here is
            // hidden by SocketConnect.
            string ipStr = AldaRix.GameFramework.Logic.Super.GetXapParamByName("serverip", "192.168.0.206");
            MyLoginIP = ipStr;
            AldaRix.GameFramework.Logic.Super.ShowNetWaiting(Localization.Get("STR_Login_Connecting"), false);
            this.tcpClient.Connect(ipStr, AldaRix.GameEngine.Logic.Global.GetUserLoginPort());
            if (CurServerInfoVO != null)
            {
                MUDebug.Log(string.Format("---------------connect       ip:{0} port:{1}  sername:{2}", ipStr, AldaRix.GameEngine.Logic.Global.GetUserLoginPort(), CurServerInfoVO.strServerName));
            }
            else
            {
                MUDebug.Log(string.Format("---------------connect       CurServerInfoVO==NULL"));
            }
        }

        /// <summary>
        /// 事件注册
        /// </summary>
        private void UserControl_Loaded()
        {
            // When OpenConnectStrategy is 1, ConnectStrategy.ProcessSockect is subscribed first;
            // multicast delegates run in subscription order, so it sees each socket event before
            // SocketConnect.
            bool openConnectStrategy = ConfigSystemParam.GetSystemParamIntNumByName("OpenConnectStrategy") == 1;
            if (openConnectStrategy)
            {
                tcpClient.SocketConnect += new AldaRix.GameEngine.Network.SocketConnectEventHandler(ConnectStrategy.Instance.ProcessSockect);
            }
            tcpClient.SocketConnect += new AldaRix.GameEngine.Network.SocketConnectEventHandler(this.SocketConnect);
        }
        /// <summary>
        /// 读取网络消息
        /// </summary>
        private void SocketConnect(object sender, AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
        {
            // Each event is queued with MainGame.QueueOnMainThread because the UI and Unity calls
            // below must run on the main thread.
            MainGame.QueueOnMainThread(() =>
            {
                switch (e.NetSocketType)
                {
                    case (int)AldaRix.GameEngine.Network.SocketConnectType.Connect:
                        // A connect event with Error "Success" sends the login command; any other
                        // connect result is treated as a failure.
                        if (e.Error == "Success")
                        {
                            string cmdStr = string.Empty;
                            byte[] cmdData = null;
                            int cmdCode = -1;
                            // Colons are stripped from every parameter because the command joins
                            // its fields with ":", and a colon inside a value would shift every
                            // later field.
                            string userID = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);
                            string userName = Global.StringReplaceAll(Super.GetXapParamByName("n", string.Empty), ":", string.Empty);
                            string loginTime = Global.StringReplaceAll(Super.GetXapParamByName("t", string.Empty), ":", string.Empty);
                            string checkStr = Global.StringReplaceAll(Super.GetXapParamByName("cm", string.Empty), ":", string.Empty);
                            string userToken = Global.StringReplaceAll(Super.GetXapParamByName("token", string.Empty), ":", string.Empty);
                            cmdCode = (int)AldaRix.GameEngine.Network.TCPLoginServerCmds.CMD_LOGIN_ON2;
                            int gameTitleid = GetZoneID();
                            // Field order: a fixed leading number, uid, n, t, cm, token, then the
                            // zone id from GetZoneID, which is -1 without a LastServer. The text
                            // is UTF-8 encoded and sent as CMD_LOGIN_ON2.
                            cmdStr = TMTools.GetStringWithSplitStr(":", 20140624, userID, userName, loginTime, checkStr, userToken, gameTitleid);
                            cmdData = new System.Text.UTF8Encoding().GetBytes(cmdStr);
                            TCPOutPacket packet = new TCPOutPacket();
                            packet.PacketCmdID = (short)cmdCode;
                            packet.FinalWriteData(cmdData, 0, cmdData.Length);
                            tcpClient.SendData(packet);

                        }
                        else
                        {
                            // ActiveDisconnect is set so that a later DisConnect event does not
                            // add a second box; the server list reloads without refreshing the UI
                            // while the panel is active.
                            this.ActiveDisconnect = true;
                            AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                            TMUITool.MessageBoxStyle1(Localization.Get("STR_Login_ConnectError"), null, false);
                            if (this != null && NGUITools.GetActive(this.aTmUIPanel) && (bool)MainGame._current)
                            {
                                MainGame._current.StartCoroutine<bool>(this.GetData(false));
                            }
                        }
                        break;
                    // A send failure shows its own box and sets ActiveDisconnect for the same
                    // reason.
                    case (int)AldaRix.GameEngine.Network.SocketConnectType.SendError:
                        this.ActiveDisconnect = true;
                        AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                        TMUITool.MessageBoxStyle1(Localization.Get("STR_Login_SendUserInfoError"), null, false);
                        break;
                    // Receive errors are ignored here.
                    case (int)AldaRix.GameEngine.Network.SocketConnectType.ReceiveError:
                        break;
                    case (int)AldaRix.GameEngine.Network.SocketConnectType.DisConnect:
                        // GScene.ServerStopGame runs for every disconnect; the list reloads with a
                        // UI refresh while the panel is active, and the generic disconnect box
                        // appears only while ActiveDisconnect is still false.
                        AldaRix.GameEngine.Scene.GScene.ServerStopGame();
                        if (this != null && NGUITools.GetActive(this.aTmUIPanel) && (bool)MainGame._current)
                        {
                            MainGame._current.StartCoroutine<bool>(this.GetData(true));
                        }
                        if (!this.ActiveDisconnect)
                        {
                            AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                            TMUITool.MessageBoxStyle1(Localization.Get("STR_Common_DisConnect"), null, false);
                        }
                        break;
                    case (int)AldaRix.GameEngine.Network.SocketConnectType.ProcessData:
                        // The reply ends this connection: ActiveDisconnect is set before
                        // Disconnect so a resulting DisConnect event shows no extra box. fields[0]
                        // of "-1", "-2" or the -11008 code selects an error message; any other
                        // value starts the session data.
                        this.ActiveDisconnect = true;
                        tcpClient.Disconnect(SocketShutdown.Both);
                        if (("-1" == e.fields[0]))
                        {
                            AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                            TMUITool.MessageBoxStyle1(Localization.Get("STR_Login_UserError"), null, false);
                        }
                        else if ("-2" == e.fields[0])
                        {
                            AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                            TMUITool.MessageBoxStyle1(Localization.Get("STR_Login_VersionError"), null, false);
                        }
                        else if ((-11008).ToString() == e.fields[0])
                        {
                            AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                            TMUITool.MessageBoxStyle1(Localization.Get("STR_FUWUQIXUANZECUO6389"), null, false);
                        }
                        else
                        {
                            // fields[0] to fields[2] are user id, name and token; fields[3], when
                            // present, sets UserIsAdult.
                            AldaRix.GameEngine.Network.GameInstance.Game.CurrentSession.UserID = e.fields[0];
                            AldaRix.GameEngine.Network.GameInstance.Game.CurrentSession.UserName = e.fields[1];
                            AldaRix.GameEngine.Network.GameInstance.Game.CurrentSession.UserToken = e.fields[2];
                            if (e.fields.Length > 3)
                            {
                                AldaRix.GameEngine.Network.GameInstance.Game.CurrentSession.UserIsAdult = Global.SafeConvertToInt32(e.fields[3]);
                            }
                            AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                            // The handler is detached and the client destroyed and nulled, so Open
                            // or ResetTCPClient must create a new client before another login
                            // attempt.
                            tcpClient.SocketConnect -= new AldaRix.GameEngine.Network.SocketConnectEventHandler(this.SocketConnect);
                            
                            tcpClient.Destroy();
                            tcpClient = null;
                            //登录过后开启地图阴影
                            AldaRix.GameEngine.Logic.LGQualityManager.ApplyLoaderSceneSettings();
                            
                            // The panel is scaled to zero instead of closed, hiding it while
                            // OnGameServerLoginSuccess takes over.
                            aTmUIPanel.transform.localScale = Vector3.zero;

                            AldaRix.GameFramework.Logic.Super.OnGameServerLoginSuccess();

                            RalroTiaManager.Instance.StopSound("CG_Opening_BGM");
                        }
                        break;
                    // Any other event type throws inside the queued action.
                    default: throw new Exception(Localization.Get("错误的Socket操作类型"));
                }
            });
        }

        /// <summary>
        /// 备用列表IP表 ping 值大小
        /// </summary>
        /// <returns></returns>
        public static IEnumerator ProcessGetServerListBackUpIP()
        {
            // Pings each backup IP in turn and keeps the fastest. The MaxWaitTryIPTime budget is
            // shared: curentTime adds frame time across all pings, and once it passes the limit
            // the loop stops and no IP is kept, even one already measured. With three IPs
            // answering in 0.3, 0.1 and 0.2 seconds, the second becomes mGetServerListIP. A null
            // or empty list leaves mGetServerListIP unchanged.
            if (Global.BackUpServerListIP != null && Global.BackUpServerListIP.Count > 0)
            {
                float curentTime = 0f;
                string minTimeIP = string.Empty;
                float minTime = float.MaxValue;
                bool timeout = false;
                for (int i = 0; i < Global.BackUpServerListIP.Count; i++)
                {
                    Ping ping = new Ping(Global.BackUpServerListIP[i]);
                    float singleTime = Time.time;

                    while (!ping.isDone)
                    {
                        if (curentTime > MaxWaitTryIPTime)
                        {
                            timeout = true;
                            break;
                        }

                        curentTime += Time.deltaTime;
                        yield return 0;
                    }

                    if (timeout == true)
                    {
                        break;
                    }

                    float deltaTime = Time.time - singleTime; 

                    if (deltaTime < minTime)
                    {
                        minTime = deltaTime;
                        minTimeIP = Global.BackUpServerListIP[i];
                    }
                }

                if (!timeout && !string.IsNullOrEmpty(minTimeIP))
                {
                    mGetServerListIP = minTimeIP;
                }
            }
        }

        /// <summary>
        /// 重释TCPClient
        /// </summary>
        public void ResetTCPClient()
        {
            // The new client carries none of the old client's handlers; UserControl_Loaded must
            // run after this, as ConnectToLoginServer does.
            if (tcpClient != null)
            {
                this.tcpClient.Disconnect(SocketShutdown.Both);
                this.tcpClient.Destroy();
            }
            this.tcpClient = new AldaRix.GameEngine.Network.TCPClient(2);
        }

        #endregion

		/// <summary>
		/// Normal requests the server list from Global.ServerListURL; ConnectWithIP requests it
		/// directly from the host in mGetServerListIP.
		/// </summary>
		public enum GetServerListState{
			Normal,
			ConnectWithIP,
		}


		// 界面UI加载
		private void OpenUI()
		{
			// Loads the prefab at UIConst.UI_LOGIN_PATH, then opens the form.
			LoadUIByPath( UIConst.UI_LOGIN_PATH );
            //打开
            OpenForm();

		}



        #region 协议请求
        /// <summary>
        /// 获得区服
        /// </summary>
        /// <param name="isRefreshUI">TRUE:刷新界面 FALSE:只请求数据不刷新界面</param>
        /// <returns></returns>
        public IEnumerator GetData(bool isRefreshUI = true)
        {
#region HeadLogin

            // The waiting overlay shows and existing server data is cleared before posting, so
            // code reading ServerData while this runs sees an emptied list.
            Super.ShowNetWaiting(null, false);

            if (Global.Data.ServerData != null)
            {
                Global.Data.ServerData.Clear();
            }
            

            string serverListURLTrue = string.Empty;

            if (mGetServerListState == GetServerListState.Normal)
            {
				serverListURLTrue = Global.ServerListURL + "getuserserverlist.php";
            }
            else if (mGetServerListState == GetServerListState.ConnectWithIP)
            {
                serverListURLTrue = "http://" + mGetServerListIP;
            }

            // A missing uid or "-1" falls back to the PlayerPrefs key "LastServerInfoID";
            // GetRecordData stores the recent server ids under the real uid.
            string uid = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);

			if(string.IsNullOrEmpty(uid) || uid == "-1"){
				uid = "LastServerInfoID";
			}

			string LastServerInfoIDStr = PlayerPrefs.GetString(uid);

            // When no string is stored, a positive int under LastServerInfoID is used instead, so
            // 12 becomes "12"; otherwise ServerIds stays empty.
            if (string.IsNullOrEmpty(LastServerInfoIDStr))
            {
                int lastServerInfoID = PlayerPrefs.GetInt("LastServerInfoID");
                if (lastServerInfoID > 0)
                {
                    LastServerInfoIDStr = lastServerInfoID.ToString();
                }
            }

            float beginTime = Time.realtimeSinceStartup;
#endregion

            byte[] postData = null;

            // JSON mode applies the same URL rule again and sends a JSON body; strMD5 is the MD5
            // of a fixed prefix followed by the same lTime text sent beside it.
            if (IsChangeJson)
            {
                if (mGetServerListState == GetServerListState.Normal)
                {
                    serverListURLTrue = Global.ServerListURL + "getuserserverlist.php";
                }
                else if (mGetServerListState == GetServerListState.ConnectWithIP)
                {
                    serverListURLTrue = "http://" + mGetServerListIP; 
                }

                MUDebug.Log("ischangeJson=true url=" + serverListURLTrue);

                string ltime = TimeManager.GetCorrectLocalTime().ToString();    //客户端时间戳
                string strMD5 = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + ltime);
                string strUID = Msdk.WGPlatformUnity.openId;//帐号
                string ptid = PlatSDKMgr.MSDKPlatId();
                string areaid = PlatSDKMgr.MSDKAreaId();

                Hashtable sendParams = new Hashtable();
                
                sendParams["lTime"] = ltime;
                sendParams["strMD5"] = strMD5;
                sendParams["strUID"] = strUID;
                sendParams["AppLevelUpVerCode"] = AldaRix.GameEngine.Logic.Global.AppLevelUpVerCode; 
                sendParams["AreaId"] = areaid;
                sendParams["PtId"] = ptid;
                sendParams["ServerIds"] = LastServerInfoIDStr;

                MUDebug.Log("@srvlist-------------------------------tb:" + MUJson.jsonEncode(sendParams));


                postData = Encoding.UTF8.GetBytes(MUJson.jsonEncode(sendParams));
            }
            else
            {
                ClientServerListData sendData = new ClientServerListData();
                sendData.lTime = TimeManager.GetCorrectLocalTime();
                sendData.strMD5 = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + sendData.lTime);
                sendData.ServerIds = LastServerInfoIDStr;
                sendData.PtId = PlatSDKMgr.MSDKPlatId();
                sendData.AreaId = PlatSDKMgr.MSDKAreaId();
                postData = DataHelperEx.ObjectToBytes<ClientServerListData>(sendData);
            }

            // Both body formats are posted with the same two headers, Content-Length taken from
            // the body size.
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
            headers.Add("Content-Length", postData.Length + string.Empty);

            WWW www = new WWW(serverListURLTrue, postData, headers);
            yield return www;

            //WWW计时
            float dTime = Time.realtimeSinceStartup;

            MUDebug.Log("getseverdata url=" + serverListURLTrue);
            // On failure in Normal state with a known backup host, the state flips to
            // ConnectWithIP and GetData restarts against that host; a second failure, now in
            // ConnectWithIP, reaches the message box, whose Yes closes the app, and unlocks change
            // account.
            if (!string.IsNullOrEmpty(www.error))
            {
                MUDebug.Log("getserverlist wwwerror=" + www.error);

                AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                GSDKGame.GetServerListEvent(false,-1);
                if (mGetServerListState == GetServerListState.Normal && !string.IsNullOrEmpty(mGetServerListIP)) {
                    mGetServerListState = GetServerListState.ConnectWithIP;
                    if ((bool)MainGame._current)
                    {
                        StartCoroutine( GetData(), "LoginLogic.GetData");
                    }
                }
                else {
                    MsgBoxUILogic.MsgBoxStyle style1 = new MsgBoxUILogic.MsgBoxStyle();
                    style1.ContentTxtAlign = NGUIText.Alignment.Center;
                    style1.BtnType = MsgBoxUILogic.MsgBoxBtnType.YesOnly;
                    TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_Common_NotConnected"),
                        new UIEventListener.VoidDelegate(this.OnMsgBoxDisConnectYesClick),
                        null, style1);
                    this.ChangeIdButtonIsClick = true;
                }
            }
            else
            {
                // A reply without recommended servers counts as failure: it cancels any queued
                // automatic login and leaves ServerData as cleared above.
                BuffServerListDataEx listDataEx = DataHelperEx.BytesToObject<BuffServerListDataEx>(www.bytes, 0, www.bytes.Length);

                MUDebug.Log("@srvlist--------------------------------------------------------www.bytes:" + (www.bytes == null ? 0 : www.bytes.Length));

                if (listDataEx == null || listDataEx.RecommendListServerData == null || listDataEx.RecommendListServerData.Count == 0)
                {
                    GSDKGame.GetServerListEvent(false, -2);
                    AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                    LoginLogic.WaitSelectServerInfo = null;
                    this.ChangeIdButtonIsClick = true;
                    MUDebug.LogError(serverListURLTrue + ":没有找到远程的ServerList.xml:listDataEx == null" + (listDataEx == null));
                    if (listDataEx != null)
                    {
                        MUDebug.LogError(serverListURLTrue + ":没有找到远程的ServerList.xml:listDataEx.RecommendListServerData == null:" + (listDataEx.RecommendListServerData == null));
                        if (listDataEx.RecommendListServerData != null)
                        {
                            MUDebug.LogError(serverListURLTrue + ":没有找到远程的ServerList.xml:listDataEx.RecommendListServerData.Count == 0:" + (listDataEx.RecommendListServerData.Count == 0));
                        }
                    }
                }
                else
                {
                    // A new XuanFuServerData replaces the old. RecommendServer is the first
                    // recommended entry; LastServer is the first recent server, else the first
                    // recommended one.
                    Global.Data.ServerData = new XuanFuServerData();
                    Global.Data.ServerData.RecordServerInfos = listDataEx.ListServerData;
                    Global.Data.ServerData.RecommendServerInfos = listDataEx.RecommendListServerData;
                    Global.Data.ServerData.HuiGuiZhuanShuListServerData = listDataEx.ZhuanShuListServerData;
                    Global.Data.ServerData.ZhuanShuSeverList = listDataEx.ZhuanShuSeverList;

                    if (listDataEx.RecommendListServerData != null && listDataEx.RecommendListServerData.Count > 0)
                    {
                        Global.Data.ServerData.RecommendServer = listDataEx.RecommendListServerData[0];

                        MUDebug.Log("@srvlist-----------------------------recomond:" + Global.Data.ServerData.RecommendServer.strServerName);
                    }
                    else
                    {
                        MUDebug.Log("@srvlist-----------------------------RecommendListServerData == null:" + (Global.Data.ServerData.RecommendServer == null));
                    }
                    if (listDataEx.ListServerData != null && listDataEx.ListServerData.Count > 0)
                    {
                        Global.Data.ServerData.LastServer = listDataEx.ListServerData[0];
                    }
                    else if(listDataEx.RecommendListServerData != null && listDataEx.RecommendListServerData.Count > 0)
                    {
                        Global.Data.ServerData.LastServer = listDataEx.RecommendListServerData[0];
                    }

                    //海外版服务器协议差异 clientinfo
                    if (Context.IsHaiwai)
                    {
                        Global.Data.ServerData.ClientInfo = Global.SafeConvertToInt32(listDataEx.ClientInfo);

                        MUDebug.Log("listDataEx.ClientInfo:" + listDataEx.ClientInfo);
                    }

                    // Only with isRefreshUI true is LastServer or RecommendServer shown as the
                    // current selection.
                    if (isRefreshUI)
                    {
                        RefreshByServerData();
                    }
                    AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                    GSDKGame.GetServerListEvent(true);

                    www.Dispose();
                    www = null;

                    // A selectserver event is reported with Global.Data.GameServerID and the
                    // openId.
                    Dictionary<string, string> kvDic = new Dictionary<string, string>();
                    kvDic.Add("serverid", Global.Data.GameServerID + string.Empty);
                    kvDic.Add("openid", Msdk.WGPlatformUnity.openId);
                    Msdk.WGPlatform.Instance.WGReportEvent("selectserver", kvDic);

                    if (MainGame._current)
                    {

                        // The full list loads in the background through GetAllDataOnly, which
                        // skips its request when ServerInfos already has entries.
                        MainGame._current.StartCoroutine(GetAllDataOnly());
                    }

                }
            }
            
            // This block runs after success and failure alike. A queued server logs in only if its
            // nServerID is in the new data; in every case the queue is cleared and change account
            // unlocked. Without a queued server, the HuiGuiZhuanShu recommendation may show.
            if (LoginLogic.WaitSelectServerInfo != null)
            {
                if (Global.Data != null  && Global.Data.ServerData != null && Global.Data.ServerData.GetServerInfo(LoginLogic.WaitSelectServerInfo.nServerID) != null)
                {
                    SetCurServerInfo(LoginLogic.WaitSelectServerInfo);
                    OnLoginBtnClick(null);
                }
                LoginLogic.WaitSelectServerInfo = null;
                this.ChangeIdButtonIsClick = true;
            }
            else
            {
                ShowHuiGuiZhuanShuRecommendUI();
            }
        }

        /// <summary>
        /// Yes in the connection-failure box closes the app through MellaliaSdkTools.CloseApp.
        /// </summary>
        private void OnMsgBoxDisConnectYesClick(GameObject go)
        {
            Debug.Log("Call Application Quit  " + new System.Diagnostics.StackTrace().ToString());
            MellaliaSdkTools.CloseApp();
        }
        #endregion


        /// <summary>
        /// 获得区服
        /// </summary>
        /// <returns></returns>
        private IEnumerator GetAllDataOnly()
        {
            // Returns at once when ServerInfos already has entries, so repeated calls after a
            // successful load send no request.
            if (Global.Data != null && Global.Data.ServerData != null && Global.Data.ServerData.ServerInfos != null && Global.Data.ServerData.ServerInfos.Count > 0)
            {
                yield break;
            }

            AldaRix.GameFramework.Logic.Super.ShowNetWaiting(null, false);

            // The binary body posts to getserverlist.aspx; JSON mode posts to getserverlist.php
            // with ServerIds empty.
            string serverListURLTrue = Global.ServerListURL + "getserverlist.aspx";
            byte[] postData = null;

            if (IsChangeJson)
            {
                serverListURLTrue = Global.ServerListURL + "getserverlist.php";
                string uid = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);

                string ltime = TimeManager.GetCorrectLocalTime().ToString();    //客户端时间戳
                string strMD5 = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + ltime.ToString());
                string ptid = PlatSDKMgr.MSDKPlatId().ToString();
                string areaid = PlatSDKMgr.MSDKAreaId().ToString();

                Hashtable sendParams = new Hashtable();

                sendParams["lTime"] = ltime;
                sendParams["strMD5"] = strMD5;
                sendParams["strUID"] = uid;
                sendParams["AppLevelUpVerCode"] = AldaRix.GameEngine.Logic.Global.AppLevelUpVerCode;
                sendParams["AreaId"] = areaid;
                sendParams["PtId"] = ptid;
                sendParams["ServerIds"] = string.Empty;

                postData = Encoding.UTF8.GetBytes(MUJson.jsonEncode(sendParams));
            }
            else
            {

                ClientServerListData sendData = new ClientServerListData();

                string uid = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);

                sendData.strUID = uid;
                sendData.lTime = TimeManager.GetCorrectLocalTime();
                sendData.strMD5 = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + sendData.lTime.ToString());
                sendData.PtId = PlatSDKMgr.MSDKPlatId();
                sendData.AreaId = PlatSDKMgr.MSDKAreaId();
                postData = DataHelperEx.ObjectToBytes<ClientServerListData>(sendData);
            }

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
            headers.Add("Content-Length", postData.Length + string.Empty);

            WWW www = new WWW(serverListURLTrue, postData, headers);
            yield return www;
            
            // A failed request shows a box whose button closes the app.
            if (!string.IsNullOrEmpty(www.error))
            {
                AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                TMUITool.MessageBoxStyle1(Localization.Get("STR_YONGSHININDEWANGLUO3338"), (e1) =>
                {
                    Debug.Log("Call Application Quit  " + new System.Diagnostics.StackTrace().ToString());
                    MellaliaSdkTools.CloseApp();
                }, false);
            }
            else
            {
                // A reply that arrives when ServerData is null is dropped.
                if (Global.Data == null || Global.Data.ServerData == null)
                {
                    yield break;
                }
                else
                {

                    //从XML中获取信息
                    BuffServerListData listData = DataHelperEx.BytesToObject<BuffServerListData>(www.bytes, 0, www.bytes.Length);

                    if (listData != null)
                    {
                        Global.Data.ServerData.zhuanShuInfo = listData.ListZhuanShuData;

                        if (!listData.IsAllPause)
                        {
                            if (listData.listServerData.Count == 0)
                            {
                                AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                            }

                            if (listData != null)
                            {
                                Global.Data.ServerData.ServerInfos = listData.listServerData;
                            }
                        }
                        else
                        {
                            // When IsAllPause is set, ServerCount placeholder servers are built,
                            // all with hidden status and the shared maintenance texts; with
                            // ServerCount 3 they get ids and orders 1, 2 and 3 and names from
                            // STR_Login_ServerName filled with 1 to 3.
                            List<Server.Data.BuffServerInfo> tempServerList = new List<Server.Data.BuffServerInfo>();
                            int serverCount = listData.ServerCount;
                            Server.Data.BuffServerInfo serverInfo;
                            for (int i = 0; i < serverCount; i++)
                            {
                                serverInfo = new Server.Data.BuffServerInfo();
                                serverInfo.strServerName = string.Format(Localization.Get("STR_Login_ServerName"), i + 1);
                                serverInfo.strMaintainTxt = listData.strMaintainTxt;
                                serverInfo.strMaintainStarTime = listData.strMaintainStarTime;
                                serverInfo.strMaintainTerminalTime = listData.strMaintainTerminalTime;
                                serverInfo.nOnlineNum = 0;
                                serverInfo.mStatus = (int)Server.Data.ServerStatusType.eServerRunType_Hide;
                                serverInfo.nServerID = i + 1;
                                serverInfo.nServerOrder = i + 1;
                                tempServerList.Add(serverInfo);
                            }

                            Global.Data.ServerData.ServerInfos = tempServerList;
                        }
                    }
                    //设置服务器状态
                    if (Global.Data.ServerData.ServerInfos != null)
                    {
                        // Each ServerInfos entry copies its mStatus into every recommended and
                        // recent entry with the same nServerID, and into LastServer and
                        // RecommendServer, so all views of a server show the full list's status.
                        // The loops are nested, so the work is ServerInfos count times the other
                        // lists' counts.
                        int serverCount = Global.Data.ServerData.ServerInfos.Count;
                        for (int i = 0; i < serverCount; i++)
                        {
                            if (Global.Data.ServerData.RecommendServerInfos != null && Global.Data.ServerData.RecommendServerInfos.Count > 0)
                            {
                                for (int k = 0; k < Global.Data.ServerData.RecommendServerInfos.Count; k++)
                                {
                                    if (Global.Data.ServerData.RecommendServerInfos[k].nServerID == Global.Data.ServerData.ServerInfos[i].nServerID)
                                    {
                                        Global.Data.ServerData.RecommendServerInfos[k].mStatus = Global.Data.ServerData.ServerInfos[i].mStatus;
                                    }
                                }
                            }
                            if (Global.Data.ServerData.RecordServerInfos != null && Global.Data.ServerData.RecordServerInfos.Count > 0)
                            {
                                for (int k = 0; k < Global.Data.ServerData.RecordServerInfos.Count; k++)
                                {
                                    if (Global.Data.ServerData.RecordServerInfos[k].nServerID == Global.Data.ServerData.ServerInfos[i].nServerID)
                                    {
                                        Global.Data.ServerData.RecordServerInfos[k].mStatus = Global.Data.ServerData.ServerInfos[i].mStatus;
                                    }
                                }
                            }
                            if (Global.Data.ServerData.LastServer != null && Global.Data.ServerData.LastServer.nServerID == Global.Data.ServerData.ServerInfos[i].nServerID)
                            {
                                Global.Data.ServerData.LastServer.mStatus = Global.Data.ServerData.ServerInfos[i].mStatus;
                            }
                            if (Global.Data.ServerData.RecommendServer != null && Global.Data.ServerData.RecommendServer.nServerID == Global.Data.ServerData.ServerInfos[i].nServerID)
                            {
                                Global.Data.ServerData.RecommendServer.mStatus = Global.Data.ServerData.ServerInfos[i].mStatus;
                            }
                        }
                    }

                    www.Dispose();
                    www = null;
                    AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                }
            }
        }


        /// <summary>
        /// Sends the same request and merges status the same way as GetAllDataOnly, but it fetches
        /// every time and then opens the select-server window.
        /// </summary>
        private IEnumerator GetAllData(bool isClickMyFriend = false)
        {
            string serverListURLTrue = Global.ServerListURL + "getserverlist.aspx";
            byte[] postData = null;
            
            
            #region HeadLogin

            AldaRix.GameFramework.Logic.Super.ShowNetWaiting(null, false);

            #endregion


            // JSON mode switches to getserverlist.php and sends ServerIds empty; the binary body
            // leaves ServerIds unset.
            if (IsChangeJson)
            {
                serverListURLTrue = Global.ServerListURL + "getserverlist.php";

                string uid               = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);

                string ltime     = TimeManager.GetCorrectLocalTime().ToString();    //客户端时间戳
                string strMD5    = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + ltime.ToString());
                string ptid      = PlatSDKMgr.MSDKPlatId().ToString();
                string areaid    = PlatSDKMgr.MSDKAreaId().ToString();

                Hashtable sendParams = new Hashtable();

                sendParams["lTime"] = ltime;
                sendParams["strMD5"] = strMD5;
                sendParams["strUID"] = uid;
                sendParams["AppLevelUpVerCode"] = AldaRix.GameEngine.Logic.Global.AppLevelUpVerCode;
                sendParams["AreaId"] = areaid;
                sendParams["PtId"] = ptid;
                sendParams["ServerIds"] = string.Empty;


                MUDebug.LogError("@srvlist---------------------------------tb getalldata:" + MUJson.jsonEncode(sendParams));

                postData = Encoding.UTF8.GetBytes(MUJson.jsonEncode(sendParams));



            }
            else
            {

                ClientServerListData sendData = new ClientServerListData();

                string uid = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);

                sendData.strUID = uid;
                sendData.lTime = TimeManager.GetCorrectLocalTime();
                sendData.strMD5 = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + sendData.lTime.ToString());
                sendData.PtId = PlatSDKMgr.MSDKPlatId();
                sendData.AreaId = PlatSDKMgr.MSDKAreaId();
                postData = DataHelperEx.ObjectToBytes<ClientServerListData>(sendData);
            }

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
            headers.Add("Content-Length", postData.Length + string.Empty);

            WWW www = new WWW(serverListURLTrue, postData, headers);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                TMUITool.MessageBoxStyle1(Localization.Get("STR_YONGSHININDEWANGLUO3338"), (e1) =>
                {
                    Debug.Log("Call Application Quit  " + new System.Diagnostics.StackTrace().ToString());
                    MellaliaSdkTools.CloseApp();
                }, false);
            }
            else
            {
                if (Global.Data == null || Global.Data.ServerData == null)
                {
                    yield break;
                }
                else
                {

                    //从XML中获取信息
                    BuffServerListData listData = DataHelperEx.BytesToObject<BuffServerListData>(www.bytes, 0, www.bytes.Length);


                    MUDebug.LogWarning("srvlist<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<www.bytes:" + (www.bytes == null ? 0 : www.bytes.Length));

                    if (listData != null)
                    {
                        MUDebug.LogWarning("@srvlist -------------------------------listDataEx != null" );

                        Global.Data.ServerData.zhuanShuInfo = listData.ListZhuanShuData;

                        if (Global.Data.ServerData.zhuanShuInfo != null)
                        {
                            MUDebug.Log("@srvlist-----------------------------zhuanShuInfo:" + Global.Data.ServerData.zhuanShuInfo.Count);
                        }
                        else
                        {
                            MUDebug.Log("@srvlist-----------------------------zhuanShuInfo == null");
                        }

                        if (!listData.IsAllPause)
                        {
                            if (listData.listServerData.Count == 0)
                            {
                                AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                            }

                            if (listData != null)
                            {

                                Global.Data.ServerData.ServerInfos = listData.listServerData;
                                MUDebug.Log("@srvlist----------------------------IsAllPause-ServerInfos:" + Global.Data.ServerData.ServerInfos.Count);
                            }
                        }
                        else
                        {
                            List<Server.Data.BuffServerInfo> tempServerList = new List<Server.Data.BuffServerInfo>();
                            int serverCount = listData.ServerCount;
                            Server.Data.BuffServerInfo serverInfo;
                            for (int i = 0; i < serverCount; i++)
                            {
                                serverInfo = new Server.Data.BuffServerInfo();
                                serverInfo.strServerName = string.Format(Localization.Get("STR_Login_ServerName"), i + 1);
                                serverInfo.strMaintainTxt = listData.strMaintainTxt;
                                serverInfo.strMaintainStarTime = listData.strMaintainStarTime;
                                serverInfo.strMaintainTerminalTime = listData.strMaintainTerminalTime;
                                serverInfo.nOnlineNum = 0;
                                serverInfo.mStatus = (int)Server.Data.ServerStatusType.eServerRunType_Hide;
                                serverInfo.nServerID = i + 1;
                                serverInfo.nServerOrder = i + 1;
                                tempServerList.Add(serverInfo);
                            }

                            Global.Data.ServerData.ServerInfos = tempServerList;
              
                             MUDebug.Log("@srvlist-----------------------------ServerInfos:" + Global.Data.ServerData.ServerInfos.Count);

                        }
                    }
                    //设置服务器状态
                    if (Global.Data.ServerData.ServerInfos != null)
                    {
                        int serverCount = Global.Data.ServerData.ServerInfos.Count;
                        for (int i = 0; i < serverCount; i++)
                        {
                            if (Global.Data.ServerData.RecommendServerInfos != null && Global.Data.ServerData.RecommendServerInfos.Count > 0)
                            {
                                for (int k = 0; k < Global.Data.ServerData.RecommendServerInfos.Count; k++)
                                {
                                    if (Global.Data.ServerData.RecommendServerInfos[k].nServerID == Global.Data.ServerData.ServerInfos[i].nServerID)
                                    {
                                        Global.Data.ServerData.RecommendServerInfos[k].mStatus = Global.Data.ServerData.ServerInfos[i].mStatus;
                                    }
                                }
                            }
                            if (Global.Data.ServerData.RecordServerInfos != null && Global.Data.ServerData.RecordServerInfos.Count > 0)
                            {
                                for (int k = 0; k < Global.Data.ServerData.RecordServerInfos.Count; k++)
                                {
                                    if (Global.Data.ServerData.RecordServerInfos[k].nServerID == Global.Data.ServerData.ServerInfos[i].nServerID)
                                    {
                                        Global.Data.ServerData.RecordServerInfos[k].mStatus = Global.Data.ServerData.ServerInfos[i].mStatus;
                                    }
                                }
                            }
                            if (Global.Data.ServerData.LastServer != null && Global.Data.ServerData.LastServer.nServerID == Global.Data.ServerData.ServerInfos[i].nServerID)
                            {
                                Global.Data.ServerData.LastServer.mStatus = Global.Data.ServerData.ServerInfos[i].mStatus;
                            }
                            if (Global.Data.ServerData.RecommendServer != null && Global.Data.ServerData.RecommendServer.nServerID == Global.Data.ServerData.ServerInfos[i].nServerID)
                            {
                                Global.Data.ServerData.RecommendServer.mStatus = Global.Data.ServerData.ServerInfos[i].mStatus;
                            }
                        }
                    }

                    www.Dispose();
                    www = null;
                    AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                    // The select-server window opens only after a successful reply.
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_SelectServer, true);

                    // A click on the friends row switches the opened window to its friend tab.
                    if (isClickMyFriend)
                    {
                        SelectServerLogic selectUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectServer) as SelectServerLogic;

                        if (selectUI != null)
                        {
                            if (selectUI.isOpen())
                            {
                                //选中好友Tab
                                selectUI.ChooseMyFriendState();
                            }
                        }
                    }

                    // Static callback from the select-server window: ID 1 re-applies LastServer or
                    // RecommendServer, ID 2 selects the BuffServerInfo carried in e.Data, and ID 3
                    // starts ShowXuanFuFirstPart. Close sets it back to null.
                    SelectServerLogic.DPSelectedItem = (object s, DPSelectedItemEventArgs e) =>
                    {
                        if (e.ID == 1)
                        {
                            RefreshByServerData();
                            return;
                        }

                        if (e.ID == 2)
                        {
                            Server.Data.BuffServerInfo serverInfoVo = (Server.Data.BuffServerInfo)e.Data;
                            this.SetCurServerInfo(serverInfoVo);
                            return;
                        }

                        if (e.ID == 3)
                        {
                            if ((bool)MainGame._current)
                            {
                                MainGame._current.StartCoroutine<bool>(this.ShowXuanFuFirstPart(Super.MainWindowRoot));
                            }

                            if (Global.Data.ServerData != null && Global.Data.ServerData.RecommendServer != null)
                            {
                                // Busy means BusyMore, Busy or BusyLittle in the recommended
                                // server's nStatus; GetData(false) then reloads the data without
                                // changing the shown selection.
                                bool isServerHot = Global.Data.ServerData.RecommendServer.nStatus == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_BusyMore
                                     || Global.Data.ServerData.RecommendServer.nStatus == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Busy
                                     || Global.Data.ServerData.RecommendServer.nStatus == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_BusyLittle;
                                //繁忙的时候 刷新详细
                                if (isServerHot && (bool)MainGame._current)
                                {
                                    MainGame._current.StartCoroutine<bool>(this.GetData(false));
                                }
                            }
                        }
                    };
                }
            }
        }

        /// <summary>
        /// With no ServerData it waits a single frame. GetRecordData is throttled by
        /// RemainRefreshTime: at zero or below the count restarts at 30, TickProc is scheduled
        /// every second on aTmUIPanel and GetRecordData runs; GetAllData(false) runs on every call.
        /// </summary>
        public IEnumerator ShowXuanFuFirstPart(SpriteSL root)
        {
            if (Global.Data.ServerData == null)
            {
                yield return null;
            }

            if (Global.Data.ServerData != null)
            {
                if (this.RemainRefreshTime <= 0)
                {
                    //重新刷新延迟时间
                    RemainRefreshTime = 30;
                    if (!aTmUIPanel.IsInvoking("TickProc"))
                        aTmUIPanel.InvokeRepeating("TickProc", 0, 1);

                    if ((bool)MainGame._current)
                    {
                        MainGame._current.StartCoroutine<bool>(this.GetRecordData());
                    }


                }
                if ((bool)MainGame._current)
                {
                    MainGame._current.StartCoroutine<bool>(this.GetAllData(false));
                }
            }
        }

        public IEnumerator ShowXuanFuFirstPartEx(SpriteSL root)
        {
            //结束重新拉取
            Global.Data.ServerData = null;
            GetData(false);
            if (Global.Data.ServerData == null)
            {
               yield return null;
            }
            ShowXuanFuFirstPart(root);
        }

		//保持协议调用2015-7-2
		public IEnumerator GetRecordData()
		{
			// Two chained requests: the first posts to getuserserverid under ServerListURLSecond
			// (.aspx, or .php in JSON mode) and receives the recent server ids as text, saved in
			// PlayerPrefs under the uid for GetData to send; the second posts those ids to
			// getuserserverlist.php and stores the returned ListServerData as RecordServerInfos.
			string serverListURLTrue = Global.ServerListURLSecond + "getuserserverid.php";
            ClientServerListData sendData = new ClientServerListData();
            string uid = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);

            // Without a uid, or with "-1", a notice box appears and no request is sent.
            if ( string.IsNullOrEmpty(uid) || uid == "-1" )
            {
                Super.ShowMessageBoxEx((SpriteSL)Global.MainStage, 0, Localization.Get("STR_NOTICE"), Localization.Get("STR_ZANWEIDENGLUPINGTAI3340"), -1, -1, -1, -1, false);
                yield break;
            }
            else
            {

                //修改协议发送给平台分配服的时候使用uid 因为TokenID里面用的是openid
                Super.ShowNetWaiting(null, false);

                serverListURLTrue = Global.ServerListURLSecond + "getuserserverid.aspx";

                byte[] postData = null;

                if (IsChangeJson)
                {
                    serverListURLTrue = Global.ServerListURLSecond + "getuserserverid.php";

                    string ltime     = TimeManager.GetCorrectLocalTime().ToString();    //客户端时间戳
                    string strMD5    = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + ltime.ToString());
                    string ptid      = PlatSDKMgr.MSDKPlatId();
                    string areaid    = PlatSDKMgr.MSDKAreaId();

                    Hashtable sendParams = new Hashtable();

                    sendParams["lTime"] = ltime;
                    sendParams["strMD5"] = strMD5;
                    sendParams["strUID"] = uid;
                    sendParams["AreaId"] = areaid;
                    sendParams["PtId"] = ptid;
                    sendParams["ServerIds"] = string.Empty;

                    postData = Encoding.UTF8.GetBytes(MUJson.jsonEncode(sendParams));
                }
                else
                {
                    sendData.strUID = uid;
                    sendData.lTime = TimeManager.GetCorrectLocalTime();
                    sendData.strMD5 = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + sendData.lTime.ToString());
                    sendData.PtId = PlatSDKMgr.MSDKPlatId();
                    sendData.AreaId = PlatSDKMgr.MSDKAreaId();

                    postData = DataHelperEx.ObjectToBytes<ClientServerListData>(sendData);
                }

                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("Content-Type", "application/x-www-form-urlencoded");
                headers.Add("Content-Length", postData.Length + string.Empty);

                WWW www = new WWW(serverListURLTrue, postData, headers);
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                }
                else
                {
                    string contentStr = www.text;

                    // An empty reply saves nothing and skips the second request.
                    if (string.IsNullOrEmpty(contentStr))
                    {
                        AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                    }
                    else
                    {
                        PlayerPrefs.SetString(uid, contentStr);

                        www.Dispose();
                        www = null;

                        serverListURLTrue = Global.ServerListURL + "getuserserverlist.php";

                        if (IsChangeJson)
                        {
                            serverListURLTrue = Global.ServerListURL + "getuserserverlist.php";

                            string ltime = TimeManager.GetCorrectLocalTime().ToString();    //客户端时间戳
                            string strMD5 = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + ltime);
                            string strUID = Global.StringReplaceAll(Super.GetXapParamByName("uid", string.Empty), ":", string.Empty);
                            string ptid = PlatSDKMgr.MSDKPlatId();
                            string areaid = PlatSDKMgr.MSDKAreaId();

                            Hashtable sendParams = new Hashtable();

                            sendParams["lTime"] = ltime;
                            sendParams["strMD5"] = strMD5;
                            // The second JSON request sends strUID empty and the saved ids as
                            // ServerIds.
                            sendParams["strUID"] = string.Empty;
                            sendParams["AreaId"] = areaid;
                            sendParams["AppLevelUpVerCode"] = AldaRix.GameEngine.Logic.Global.AppLevelUpVerCode;
                            sendParams["PtId"] = ptid;
                            sendParams["ServerIds"] = contentStr;

                            postData = Encoding.UTF8.GetBytes(MUJson.jsonEncode(sendParams));
                        }
                        else
                        {
                            sendData = new ClientServerListData();
                            sendData.lTime = TimeManager.GetCorrectLocalTime();
                            sendData.strMD5 = MD5Helper.get_md5_string("SERVER_LIST_SIGN_KEY" + sendData.lTime.ToString());
                            sendData.PtId = PlatSDKMgr.MSDKPlatId();
                            sendData.AreaId = PlatSDKMgr.MSDKAreaId();
                            sendData.ServerIds = contentStr;

                            postData = DataHelperEx.ObjectToBytes<ClientServerListData>(sendData);
                        }

                        // The header dictionary is reused, with Content-Length updated for the new
                        // body.
                        headers["Content-Type"] = "application/x-www-form-urlencoded";
                        headers["Content-Length"] = postData.Length + string.Empty;

                        www = new WWW(serverListURLTrue, postData, headers);
                        yield return www;
                        if (!string.IsNullOrEmpty(www.error))
                        {
                            AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                            TMUITool.MessageBoxStyle1(Localization.Get("STR_YONGSHININDEWANGLUO3341"), (e1) =>
                            {
                                Debug.Log("Call Application Quit  " + new System.Diagnostics.StackTrace().ToString());
                                MellaliaSdkTools.CloseApp();
                            }, false);
                        }
                        else
                        {
                            BuffServerListDataEx listDataEx = DataHelperEx.BytesToObject<BuffServerListDataEx>(www.bytes, 0, www.bytes.Length);
                            if (listDataEx == null || listDataEx.RecommendListServerData == null || listDataEx.RecommendListServerData.Count == 0)
                            {
                                AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                            }
                            if (listDataEx != null)
                            {
                                // RecordServerInfos is replaced even when the recommended part is
                                // empty; only a null reply leaves it as it was.
                                Global.Data.ServerData.RecordServerInfos = listDataEx.ListServerData;
                            }
                            www.Dispose();
                            www = null;
                            AldaRix.GameFramework.Logic.Super.HideNetWaiting();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 选区刷新倒计时
        /// </summary>
        protected void TickProc()
        {
            // Starting at 30, the thirtieth call leaves 0, which already lets ShowXuanFuFirstPart
            // refresh again, and the thirty-first leaves -1 and cancels the repeating invoke.
            RemainRefreshTime--;
            if (RemainRefreshTime < 0)
            {
                aTmUIPanel.CancelInvoke("TickProc");
            }
        }


		/// <summary>
		/// 刷新页面数据
		/// </summary>
		private void RefreshByServerData()
		{
            // Shows LastServer when set, else RecommendServer; with neither, the selection is left
            // alone.
            if (Global.Data.ServerData == null)
            {
                return;
            }

            if (Global.Data.ServerData.LastServer != null)
            {
                SetCurServerInfo(Global.Data.ServerData.LastServer);
            }
            else if (Global.Data.ServerData.RecommendServer != null)
            {
                SetCurServerInfo(Global.Data.ServerData.RecommendServer);
            }
		}

        /// <summary>
        /// 设置当前服务器信息
        /// </summary>
        /// <param name="serverVO"></param>
        public void SetCurServerInfo(Server.Data.BuffServerInfo serverVO)
        {
            // A server with hidden status shows the maintenance box. CurServerInfoVO and the
            // labels change only while the window is open; on a closed window the previous
            // selection stays.
            if (serverVO != null)
            {
                if (serverVO.mStatus == (int)Server.Data.ServerStatusType.eServerRunType_Hide)
                {
                    this.ShowWeiHuMsgBox(serverVO);
                }

                if (this.isOpen())
                {
                    CurServerInfoVO = serverVO;
                    m_TextServerName.text = serverVO.strServerName;

                    if (serverVO.mStatus == (int)Server.Data.ServerStatusType.eServerRunType_Hide)
                    {
                        this.ShowWeiHuMsgBox(serverVO);
                        m_TextServerState.text = GetStrByServerHotState(serverVO.mStatus, true);
                    }
                    else
                    {
                        m_TextServerState.text = GetStrByServerHotState(serverVO.mStatus, true);
                    }
                }
            }
        }

        /// <summary>
        /// 重置服务器信息
        /// </summary>
        public void SetCurServerInfoNull()
        {
            // Only the name label is reset; the state label and icons keep their last values.
            CurServerInfoVO = null;
            m_TextServerName.text = Localization.Get("STR_Common_None");
        }


		/// <summary>
		/// Maps a status to localized text, wrapped in an NGUI colour tag closed by "[-]" when
		/// withColor is set: hidden to STR_Login_WeiHu, Smooth or Smooth2 to STR_Login_ChangTong,
		/// Fair to STR_Login_YongJi, the three busy states to STR_Login_FanMang, any other value to
		/// STR_Login_ChangTong. Its call to resetServerIconState deactivates the state label, so
		/// the icons carry the state.
		/// </summary>
		private string GetStrByServerHotState(int value, bool withColor = false)
		{
			this.resetServerIconState(value);
			if (value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Hide)
			{
				return !withColor ? Localization.Get("STR_Login_WeiHu") : "[878787]" + Localization.Get("STR_Login_WeiHu") + "[-]";
			}
			else if (value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Smooth2 ||
			         value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Smooth)
			{
				return !withColor ? Localization.Get("STR_Login_ChangTong") : "[3eb431]" + Localization.Get("STR_Login_ChangTong") + "[-]";
			}
			else if (value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Fair)
			{
				return !withColor ? Localization.Get("STR_Login_YongJi") : "[e0a11a]" + Localization.Get("STR_Login_YongJi") + "[-]";
			}
			else if (value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_BusyMore ||
			         value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Busy ||
			         value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_BusyLittle)
			{
				return !withColor ? Localization.Get("STR_Login_FanMang") : "[9e2d1e]" + Localization.Get("STR_Login_FanMang") + "[-]";
			}
			//默认长通
			return !withColor ? Localization.Get("STR_Login_ChangTong") : "[3eb431]" + Localization.Get("STR_Login_ChangTong") + "[-]";
		}


		/// <summary>
		/// Activates exactly one of the hong, huang, lv and hui children under m_StateSpr, grouping
		/// statuses the same way as GetStrByServerHotState; unknown values get lv, like the smooth
		/// states.
		/// </summary>
		private void resetServerIconState(int value)
		{
			this.m_TextServerState.gameObject.SetActive(false);
			GameObject statusUI = this.m_StateSpr;
			if (value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Hide)
			{
				statusUI.transform.Find("hong").gameObject.SetActive(false);
				statusUI.transform.Find("huang").gameObject.SetActive(false);
				statusUI.transform.Find("lv").gameObject.SetActive(false);
				statusUI.transform.Find("hui").gameObject.SetActive(true);
			}
			else if (value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Smooth2 ||
			         value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Smooth)
			{
				statusUI.transform.Find("hong").gameObject.SetActive(false);
				statusUI.transform.Find("huang").gameObject.SetActive(false);
				statusUI.transform.Find("lv").gameObject.SetActive(true);
				statusUI.transform.Find("hui").gameObject.SetActive(false);
			}
			else if (value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Fair)
			{
				statusUI.transform.Find("hong").gameObject.SetActive(false);
				statusUI.transform.Find("huang").gameObject.SetActive(true);
				statusUI.transform.Find("lv").gameObject.SetActive(false);
				statusUI.transform.Find("hui").gameObject.SetActive(false);
			}
			else if (value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_BusyMore ||
			         value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_Busy ||
			         value == (int)AldaRix.GameEngine.Logic.server_status_type.eServerRunType_BusyLittle)
			{
				statusUI.transform.Find("hong").gameObject.SetActive(true);
				statusUI.transform.Find("huang").gameObject.SetActive(false);
				statusUI.transform.Find("lv").gameObject.SetActive(false);
				statusUI.transform.Find("hui").gameObject.SetActive(false);
			}
			else
			{
				statusUI.transform.Find("hong").gameObject.SetActive(false);
				statusUI.transform.Find("huang").gameObject.SetActive(false);
				statusUI.transform.Find("lv").gameObject.SetActive(true);
				statusUI.transform.Find("hui").gameObject.SetActive(false);
			}

		}


        #region 3D cene
        /// <summary>
        /// 加载login3d场景
        /// </summary>
        /// <param name="ttMono"></param>
        /// <param name="actLoadFinish"></param>
        /// <returns></returns>
        public static Coroutine LoadLoginScene<T>(TTMonoBehaviour ttMono, System.Action actLoadFinish)
        {
            // The coroutine runs on the passed ttMono, so stopping it needs that same component,
            // as Close does with MainGame._current.
            return ttMono.StartCoroutine(Init3DMap(actLoadFinish));
        }

        /// <summary>
        /// Downloads the login scene bundle only while Global.Login3DBakMapLoader is empty: a plain
        /// bundle is used directly, otherwise the bytes pass through Program.DecryptSceneData and
        /// AssetBundle.LoadFromMemoryAsync. Scene 000a_denglu loads only when this call obtained
        /// the bundle, so with a bundle already cached no scene load happens here. actLoadFinish
        /// runs at the end on success and failure alike.
        /// </summary>
        private static IEnumerator Init3DMap(System.Action actLoadFinish)
        {
            bool initScene = false;
            if (null == Global.Login3DBakMapLoader)
            {
                float begin = Time.realtimeSinceStartup;

                WWW www = new WWW(PathUtils.WebPath(string.Format("Map/{0}", "000a_denglu.unity3d")));		//LOGIN场景	代码写死地图，自己配的
                CubeApmAgent.MarkLoadlevel("000a_denglu.unity3d", 0);
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                }
                else if (www.assetBundle != null)
                {
                    Global.Login3DBakMapLoader = www.assetBundle;
                }
                else
                {
                    //解密加载的场景
                    byte[] decryptDate = Program.DecryptSceneData(www.bytes);
                    // TestGUIData records the decrypt start and end times measured from the start
                    // of the download.
                    TestGUIData.DecryptName = "000a_denglu.unity3d";
                    TestGUIData.DecryptBeginTime = Time.realtimeSinceStartup - begin;
                    AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptDate);
                    yield return request;
                    TestGUIData.DecryptEndTime = Time.realtimeSinceStartup - begin;
                    Global.Login3DBakMapLoader = request.assetBundle;
                }
                if (null != Global.Login3DBakMapLoader)
                {
                    initScene = true;
                }

                www.Dispose();
                www = null;
            }
            if (initScene)
            {
                // Camera shake and special map effects are cleared before the scene switch.
                if (CameraShake.Instance != null)
                {
                    CameraShake.Instance.StopShake();
                }
                LoadingMapUILogic.ClearSpeicalMapEffect();
                string levelName = "000a_denglu";
                AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName);
                yield return async;
                CubeApmAgent.MarkLoadlevelCompleted();
            }

            if (actLoadFinish != null)
            {
                actLoadFinish();
            }
        }


        /// <summary>
        /// 销毁场景
        /// </summary>
        public static void DestroyLogin3Map()
        {
            // Unload(false) drops the bundle but keeps assets already loaded from it; the camera
            // background and ambient light are reset only when an object tagged MainCamera is
            // found.
            if (null != Global.Login3DBakMapLoader)
            {
                Global.Login3DBakMapLoader.Unload(false);
                Global.Login3DBakMapLoader = null;
                GameObject gameObj = GameObject.FindWithTag("MainCamera");
                if (null != gameObj)
                {
                    Global.MainCamera.backgroundColor = Color.black;
                    RenderSettings.ambientLight = new Color(1, 1, 1);
                }
            }
        }

        #endregion


        /// <summary>
        /// Returns LastServer's nServerID, or -1 when no LastServer is known; SocketConnect sends
        /// this value as the last field of the login command.
        /// </summary>
        public static int GetZoneID()
        {
            int ret = -1;
            if (Global.Data != null && Global.Data.ServerData != null && Global.Data.ServerData.LastServer != null)
            {
                ret = Global.Data.ServerData.LastServer.nServerID;
            }
            return ret;
        }

        /// <summary>
        /// Gate for the HuiGuiZhuanShu recommendation window: FuWuTiaoKuanShowDilaog lowers it when
        /// the terms dialog opens, while Close and a forced call raise it again.
        /// </summary>
        private static bool isNeedShowHuiGuiZhuanShuRecommonedUI = true;

        /// <summary>
        /// 轶区或者直接显示的时候显示回归专属推荐界面
        /// </summary>
        public static void ShowHuiGuiZhuanShuRecommendUI(bool isForce = false)
        {
            // Opens the window only when the server data enables it, the client-side date check
            // passes and the gate is raised; isForce can only raise the gate, never lower it. An
            // already open window is not opened again.
            if (Global.Data == null
                || Global.Data.ServerData == null   //设置数据是否为空
                || !Global.Data.ServerData.IsShowHuiGuiRecommonUI())
            {
                return;
            }

            if (!LoginLogic.ClientIsNeedShowHuiGuiRecommonUI())
            {
                return;
            }

            if (isForce)
            {
                isNeedShowHuiGuiZhuanShuRecommonedUI = isForce;
            }

            if (LoginLogic.isNeedShowHuiGuiZhuanShuRecommonedUI)
            {
                HuiGuiZhuanShuRecommendLogic huiGuiZhuanShuUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HuiGuiZhuanShuRecommonUI) as HuiGuiZhuanShuRecommendLogic;
                if (huiGuiZhuanShuUI == null || !huiGuiZhuanShuUI.isOpen())
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_HuiGuiZhuanShuRecommonUI, true);
                }   
            }
        }

        /// <summary>
        /// 直接进入游戏
        /// </summary>
        /// <param name="serverVO"></param>
        public static void LoginGameByServerInfo(Server.Data.BuffServerInfo serverVO)
        {
            // Static entry point for other windows: it acts only when the login window instance
            // exists and is open, then selects the server and runs the same checks as the login
            // button.
            if (serverVO == null)
            {
                return;
            }
            LoginLogic loginUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) as LoginLogic;
            if (loginUI != null)
            {
                if (loginUI.isOpen())
                {
                    loginUI.SetCurServerInfo(serverVO);
                    loginUI.OnLoginBtnClick(null);
                }
            }
        }

        /// <summary>
        /// 保存服务目详细信息
        /// </summary>
        public static void SaveInGameTime()
        {
            // Stores today's corrected date as yyyy-MM-dd under {openId}_HuiGuiRecommonUI, the key
            // ClientIsNeedShowHuiGuiRecommonUI reads; nothing is saved without an openId or when
            // the server data does not enable the window.
            if (Global.Data != null
                && Global.Data.ServerData != null
                && Global.Data.ServerData.IsShowHuiGuiRecommonUI())
            {
                if (Msdk.WGPlatformUnity.openId == null)
                {
                    return;
                }
                string playerStr = string.Format("{0}_HuiGuiRecommonUI", Msdk.WGPlatformUnity.openId);
                string dateTimeStr = Global.GetCorrectDateTime().ToString("yyyy-MM-dd");
                
                PlayerPrefs.SetString(playerStr, dateTimeStr);
            }
        }


        /// <summary>
        /// Returns true with no openId, no stored date, an unparsable date, or HuiGuiOffLineDay of
        /// zero or below. Otherwise the threshold is the saved day plus HuiGuiOffLineDay minus one
        /// days, at 23:59:59: saved on day D with a setting of 3 gives day D+2 at 23:59:59, and the
        /// method returns true from that moment on.
        /// </summary>
        public static bool ClientIsNeedShowHuiGuiRecommonUI()
        {
            if (Msdk.WGPlatformUnity.openId == null)
            {
                return true;
            }
            string playerStr = string.Format("{0}_HuiGuiRecommonUI", Msdk.WGPlatformUnity.openId);
            string dateTimeStr = PlayerPrefs.GetString(playerStr, string.Empty);
            //如果没有存储就显示推荐界面
            if (string.IsNullOrEmpty(dateTimeStr))
            {
                return true;
            }
            DateTime saveDateTime;
            if (DateTime.TryParse(dateTimeStr, out saveDateTime))
            {
                int day = ConfigSystemParam.GetSystemParamIntNumByName("HuiGuiOffLineDay");
                if (day <= 0)
                {
                    return true;
                }

                DateTime libDatatTime = new DateTime(saveDateTime.Ticks);
                libDatatTime = libDatatTime.AddDays(day - 1);
                // Subtracting TimeOfDay moves the threshold to midnight before 23:59:59 is added.
                libDatatTime -= libDatatTime.TimeOfDay;
                libDatatTime = libDatatTime.AddHours(23).AddMinutes(59).AddSeconds(59);

                return Global.GetCorrectDateTime() >= libDatatTime;
            }
            return true;
        }
    }
}
