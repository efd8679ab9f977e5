/*
 * Runs the loading window shown between startup and the login scene. Open loads the window layout
 * and starts InitGame on the main game object, and InitializeComponent fills the label when it
 * gets a success flag. InitGame is one ordered pipeline: it preloads shared bundles, fetches
 * version.xml once, builds Global.RootParams, copies parameters into Context and Global, downloads
 * resource bundles and game configs, then loads the login map and scene. At the end it closes this
 * window and opens one of two login screens. Close also clears GameUIFrameLogic's reference to
 * this window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using static AldaRix.GameEngine.Network.GameInstance;
using AldaRix.UIEngine;
using Server.Tools;
using Mellalia.Contract;
using Mellalia.Xml; 
namespace AldaRix.GameEngine
{
    /// <summary>
    /// Window logic for the window type returned by UIWinowsType; GameUIFrameLogic keeps a
    /// reference to it in m_iUpdateUILogic, which Close resets.
    /// </summary>
    public class UpdateUILogic : SelroRel
    {
        /// <summary>
        /// Name passed to GetLabel to find the text label in the loaded layout.
        /// </summary>
        private const string Label = "Label";

        private UILabel m_Label;

        public UpdateUILogic()
        {

        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_UpdateUI;
        }

        public override void Open()
        {
            // Opening a window that is already open first closes it, which also clears
            // GameUIFrameLogic's reference before the base open runs again.
            if (isOpen())
            {
                Close();
            }

            base.Open();

            LoadUIByPath(UIConst.UI_UPDATE_PATH);
            OpenForm();

            // The coroutine is hosted by GameAppRoot.m_MainGame rather than by this window. It
            // closes this window itself once the login scene is loaded, and then shows the login
            // screen.
            GameAppRoot.m_MainGame.StartCoroutine(InitGame());
        }

        /// <summary>
        /// A false flag closes the window without looking up the label; otherwise the label is
        /// cached and given its text.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            m_Label = GetLabel(Label);
            Show();
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
           
        }

        public override void Close()
        {
            base.Close();
            GameUIFrameLogic.GetInstance().m_iUpdateUILogic = null;
        }

        private void Show()
        {
            // If the lookup gave null, m_Label stays null and the text step is skipped.
            if(m_Label != null)
                m_Label.text = Localization.Get("STR_ZAIRUYOUXIZHONG1641");
        }


        //资源加载部分
        private System.Collections.IEnumerator InitGame()
        {

            #region 预加载骨骼资源
            // Each yield waits for the previous preload to finish, so skeletons, the shared bundle
            // and the effect bundle load one after another.
            yield return RoleSkeletonManager.PreLoadSkeleton();                                                   //提前加载骨架   
            yield return MainGame._current.LoadShareBundle();             //预加载技能依赖            

            // In low-memory mode the effect bundle is not preloaded here.
            if(!LGQualityManager.LowMem) 
                yield return MainGame._current.LoadEffectShareBundle();       //预加载特效
            #endregion

            //游戏通用XML
            if (Global.NetVersionXML==null)
            {
                // version.xml is read from streaming assets only while no version XML is held, so
                // a later run of InitGame reuses the one parsed before.
                WWW version = new WWW(PathUtils.GetWWWPath(PathUtils.SteamingAssetsPath_DontUseThis("version.xml")));
                yield return version;

                // A failed read is only logged; Global.NetVersionXML stays null and loading goes
                // on.
                if (!string.IsNullOrEmpty(version.error))
                {
                    MUDebug.LogError(version.error);
                }
                else
                {
                    // The file bytes are decrypted with the same routine used for the login map
                    // bytes below, then decoded as UTF-8 before parsing.
                    string ver = Global.GetUTF8StringFromBytes(Program.DecryptSceneData(version.bytes));
                    XElement xml = XElement.Parse(ver);
                    if (xml != null)
                    {
                        Global.NetVersionXML = xml;
                    }
                }
            }

            //初始化各个参数
            InitRootParams();
            // InitRootParams must run first. On non-editor platforms it reads Global.NetVersionXML
            // from the step above, and it sets Global.RootParams before InitParams assigns values
            // into Context and Global.
            InitParams();

            // 预加载GameRES
            string url = PathUtils.WebPath(StringUtil.substitute("GameSite/{0}/{1}", Global.Data.GamePingTaiID, "GameRes_VO.unity3d"));
            // The two resource bundles are downloaded in turn from the folder named by
            // Global.Data.GamePingTaiID. A failed download is logged and skipped, so loading
            // continues without that bundle registered in AssetBundleManager.
            WWW www = new WWW(url);
            yield return www;
            if(!string.IsNullOrEmpty(www.error))
            {
                MUDebug.LogError(www.error);
            }
            else
            {
                AssetBundleManager.AddAssetBundle("GameRes_VO", www.assetBundle);
            }
            url = PathUtils.WebPath(StringUtil.substitute("GameSite/{0}/{1}", Global.Data.GamePingTaiID, "GameRes.unity3d"));
            www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                MUDebug.LogError(www.error);
            }
            else
            {
                AssetBundleManager.AddAssetBundle("GameRes", www.assetBundle);
            }

            // Game configs load in a nested coroutine on MainGame._current, and this step waits
            // for it to finish.
            yield return MainGame._current.StartCoroutine(GameFramework.Logic.Super.LoadGameConfigs(false, null));
            //初始化FilterFields
            InitFilterFields();

            // 进入登录场景
            WWW mapWWW = new WWW(PathUtils.WebPath(string.Format("Map/{0}", "000a_denglu.unity3d")));

            // The login map request is created above but awaited only at the yield further down,
            // so the setup in between runs while it downloads.
            if (!Context.IsHaiwai)
            {
                //只有Launch Open的才开启Aurora
                AuroraSdk.m_enable = ShareManager.LuncherOpen;
            }

            //设置床头屏
            NotchScreenSolution.Instance.Init();
            NotchScreenSolution.Instance.ClearListener();
            NotchScreenSolution.Instance.SetOrientationListener(MainGame.OnScreenOrientationChange);

            // Opens load timing for the login level; MarkLoadlevelCompleted closes it after the
            // scene load.
            CubeApmAgent.MarkLoadlevel("000a_denglu.unity3d", 0);
            yield return mapWWW;
            if (!string.IsNullOrEmpty(mapWWW.error))
            {
                // On error Login3DBakMapLoader is not set, yet the camera setup and scene load
                // below still go ahead.
                MUDebug.Log(string.Format("Loading URL error:{0}", mapWWW.error));
            }
            else
            {
                // When WWW can read the download as a bundle it is used directly; when assetBundle
                // is null, the raw bytes are decrypted and loaded from memory instead.
                if (mapWWW.assetBundle != null)
                {
                    Global.Login3DBakMapLoader = mapWWW.assetBundle;
                }
                else
                {
                    //用AB加载，解出来的byte没处理，需要这里判断下
                    byte[] decryptDate = Program.DecryptSceneData(mapWWW.bytes);
                    var req = AssetBundle.LoadFromMemoryAsync(decryptDate);
                    yield return req;
                    Global.Login3DBakMapLoader = req.assetBundle;
                }
            }
            

            // The main camera is placed and its lens set before the login scene is loaded.
            Global.MainCamera.transform.localPosition = new Vector3(-0.13f, 0.2f, 69.2f);
            Global.MainCamera.transform.localRotation = Quaternion.Euler(0, 180, 0);
            Global.MainCamera.nearClipPlane = 0.01f;
            Global.MainCamera.farClipPlane = 80f;
            Global.MainCamera.fieldOfView = 22f;

            // LoadScene finishes on the next frame, so one null yield is waited before the load
            // timing and this window are closed.
            UnityEngine.SceneManagement.SceneManager.LoadScene("000a_denglu");
            yield return null;
            CubeApmAgent.MarkLoadlevelCompleted();
            Close();

            // A login mode of "0" picks the game's own login screen; any other returned value
            // picks the platform login.
            string loginMode = Global.GetLoginMode();
            if (loginMode == "0")
            {
                GameFramework.Logic.Super.ShowUserLogin(MainGame._current.NewStage);
            }
            else
            {
                GameFramework.Logic.Super.ShowPlatformUserLogin(MainGame._current.NewStage, false);
            }
        }

        // init
        private void InitRootParams()
        {
            // Builds a fresh map on each call and assigns it to Global.RootParams at the end, even
            // when an exception cut the filling short. Later readers then see whatever entries
            // were added before the failure.
            Dictionary<string, string> pramsMap = new Dictionary<string, string>();
            try
            {
                // uid starts as "-1" on every platform.
                pramsMap["uid"] = "-1";
                // The web root of the bundles is the one the host gives (a folder on this machine).
                pramsMap["XapWebPath"] = GameFramework.Logic.Super.GetXapParamByName("XapWebPath", string.Empty);

                // Editor and Windows player builds use fixed values chosen by the local machine
                // address; every other platform reads them from the Info section of the version
                // XML.
                if (UnityEngine.Application.isEditor || UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    string ip = UnityEngine.Network.player.ipAddress;
                    // For the addresses listed here only serverip is set, so the other keys are
                    // absent from the map.
                    if (ip.Equals("192.168.0.66") || ip.Equals("192.168.0.145") || ip.Equals("192.168.1.248") || ip.Equals("192.168.1.166"))
                    {
                        pramsMap["serverip"] = "192.168.0.145";
                    }
                    else
                    {
                        pramsMap["serverip"] = "192.168.0.206";
                        pramsMap["voiceserverip"] = "192.168.0.205:8080/test/audiochat/";
                        pramsMap["pushserverip"] = "192.168.0.205:8080/test/audiochat/";
                        pramsMap["serverlisturl"] = "192.168.0.205:8080/UCLogin/GetServerList.aspx";
                        pramsMap["serverlisturlsecond"] = "192.168.0.205:8080/UCLogin/GetServerList.aspx";
                        pramsMap["verifyaccountserverip"] = "localhost:1131/";
                        pramsMap["payserverip"] = "localhost:1131/";
                        pramsMap["login"] = "0";
                        pramsMap["gameid"] = "local";
                        pramsMap["lang"] = "0";
                        pramsMap["isolateresid"] = "1";
                        pramsMap["roleNum"] = "0";
                        pramsMap["deleteRole"] = "1";

                        pramsMap["loginport"] = "4402";
                        pramsMap["gameport"] = "4403";


                    }
                }
                else
                {
                    // Each entry comes from the Info node of Global.NetVersionXML, which InitGame
                    // loads just before this call.
                    pramsMap["serverip"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "serverip");
                    pramsMap["voiceserverip"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "voiceserverip");
                    pramsMap["pushserverip"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "pushserverip");
                    pramsMap["serverlisturl"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "serverlisturl");
                    pramsMap["serverlisturlsecond"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "serverlisturlsecond");
                    pramsMap["queueserverlisturl"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "queueserverlisturl");
                    pramsMap["verifyaccountserverip"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "verifyaccountserverip");
                    pramsMap["payserverip"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "payserverip");
                    pramsMap["serverid"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "serverid");
                    pramsMap["gameid"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "gameid");
                    pramsMap["login"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "login");
                    pramsMap["lang"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "lang");
                    pramsMap["isolateresid"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "isolateresid");
                    pramsMap["roleNum"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "roleNum");
                    pramsMap["deleteRole"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "deleteRole");
                    pramsMap["loginport"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "loginport");
                    pramsMap["gameport"] = Global.ReadXmlConfigStr(Global.NetVersionXML, "Info", "gameport");





                    /////对应exe的版本号
                    pramsMap["resver"] = Global.ReadXmlConfigStr(Global.VersionXml, "Resource", "VerCode");
                    // The resource and application version codes and texts come from
                    // Global.VersionXml, a different document from the one read above.
                    pramsMap["resverText"] = Global.ReadXmlConfigStr(Global.VersionXml, "Resource", "VerText");
                    pramsMap["exever"] = Global.ReadXmlConfigStr(Global.VersionXml, "Application", "VerCode");
                    pramsMap["exeverText"] = Global.ReadXmlConfigStr(Global.VersionXml, "Application", "VerText");

                }


            }
            catch (Exception ex)
            {
                // Any exception is logged with its message and swallowed, so the method still ends
                // by storing the map.
                MUDebug.LogError("初始化配置文件错误  +" + ex.Message);
            }
            Global.RootParams = pramsMap;
        }

        private void InitParams()
        {
            // For two country values the shared tick base in MyDateTime is shifted by the same
            // amount in opposite directions. The shift adds to the current value, so each call
            // moves it again.
            string countryname = GameFramework.Logic.Super.GetXapParamByName("country", string.Empty);

            if ("korea" == countryname)
            {
                Network.Tools.MyDateTime.Before1970Ticks += 36000000000L;
            }
            else if ("vietnam" == countryname)
            {
                Network.Tools.MyDateTime.Before1970Ticks -= 36000000000L;
            }

            Game.CurrentSession.GamePingTaiID = GameFramework.Logic.Super.GetXapParamByName("gameid", "local");
            // The language value goes through SafeConvertToInt32 before it is stored as a number.
            Context.GameLang = Global.SafeConvertToInt32(GameFramework.Logic.Super.GetXapParamByName("lang", "0"));
            Context.IsolateResID = GameFramework.Logic.Super.GetXapParamByName("isolateresid", "1");
            Context.PingTaiName = GameFramework.Logic.Super.GetXapParamByName("pingtainame", "local");
            // The flag is true only when the platform name exactly matches the compared string,
            // with case counted.
            Network.ProtocolTypes.EnableTengXunTGW = "TengXun" == Context.PingTaiName; //腾讯平台打开TGW
            

            Context.XapAbsoluteWebPath = GameFramework.Logic.Super.GetXapParamByName("XapWebPath", string.Empty);
            Context.ReportStatURL = GameFramework.Logic.Super.GetXapParamByName("serverip", string.Empty);
            Global.ChatVoiceServerURL = GameFramework.Logic.Super.GetXapParamByName("voiceserverip", string.Empty);
            Global.VerifyAccountServerURL = GameFramework.Logic.Super.GetXapParamByName("verifyaccountserverip", string.Empty);
            Global.PayServerURL = GameFramework.Logic.Super.GetXapParamByName("payserverip", string.Empty);
            Global.ServerListURL = GameFramework.Logic.Super.GetXapParamByName("serverlisturl", string.Empty);
            Global.RecommondServerListURL = GameFramework.Logic.Super.GetXapParamByName("queueserverlisturl", string.Empty);
            Global.ServerListURLSecond = GameFramework.Logic.Super.GetXapParamByName("serverlisturlsecond", string.Empty);
            Global.PushServerURL = GameFramework.Logic.Super.GetXapParamByName("pushserverip", string.Empty);
            // The appeal address is built by plain concatenation, so the verify-account value must
            // end with a slash for the page name to follow it correctly.
            Global.AppealURL = Global.VerifyAccountServerURL + "Appeal.aspx";
        }

        private void InitFilterFields()
        {
            // In every branch below, NoticeShowed is set to 1 only while it is still 0 and a last
            // server id has been stored; PlayerPrefs reads missing keys as 0.
            Logic.Global.InitFilterFieldsForTencent();

            if (Global.GetLoginMode() == "0" || PlatSDKMgr.PlatName == "TM")
            {
                if (PlayerPrefs.GetInt("NoticeShowed") == 0 && PlayerPrefs.GetInt("NewLastServerInfoID") != 0)
                {
                    PlayerPrefs.SetInt("NoticeShowed", 1);
                }
            }
            else
            {
                // Outside login mode "0", platforms that match none of the names checked here are
                // the only case that also sends an activation report.
                if (PlatSDKMgr.PlatName == "QQ" || PlatSDKMgr.PlatName == "YYB")
                {
                    if (PlayerPrefs.GetInt("NoticeShowed") == 0 && PlayerPrefs.GetInt("NewLastServerInfoID") != 0)
                    {
                        PlayerPrefs.SetInt("NoticeShowed", 1);
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("NoticeShowed") == 0 && PlayerPrefs.GetInt("NewLastServerInfoID") != 0)
                    {
                        PlayerPrefs.SetInt("NoticeShowed", 1);
                    }

                    string userID = Global.Data.UserID;
                    // The report is sent only while the user id is empty or "-1".
                    if (string.IsNullOrEmpty(userID) || userID.Equals("-1"))
                    {
                        PlatSDKMgr.ActiveReport();
                    }
                }
            }
        }
    }
}
