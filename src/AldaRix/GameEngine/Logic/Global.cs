using System;
using System.Collections.Generic;
using Server.Data;
using ProtoBuf;
using Ionic.Zlib;
using ICSharpCode.SharpZipLib.Zip;
using Mellalia.Xml;
using Mellalia.Contract;
using Server.Tools;

namespace AldaRix.GameEngine.Logic
{
    public static partial class Global
    {
        /// <summary>
        /// The bundle file name is the scene name below plus the .unity3d extension, so the two
        /// constants have to change together.
        /// </summary>
        public const string LOGIN_SCENE_FILE_NAME = "000a_denglu.unity3d";
        public const string LOGIN_SCENE_NAME = "000a_denglu";


        public const int OpenGridSecondPerYuanBao = 300;                //5分钟，开启n个格子,必需消耗1元宝的时间

        /// <summary>
        /// Stays null until a handler is assigned, so any code that invokes it must check for null
        /// first.
        /// </summary>
        public static Action VerifySuccess;

        public static bool HideFunctionbyTencen = false;

        public static int TmpZhiXianTaskId = 0; //找到的紫闲任务ID

        public static bool CanGetWuZiCaiJiTask = false; //能否领取物资采集任务

        /// <summary>
        /// Starts at (-1, -1). Together with destinationMapCode it forms one target: a point plus
        /// the map it lies on, both starting at -1.
        /// </summary>
        public static Drawing.Point destination = new Drawing.Point(-1, -1);        //记录当前目的地
        public static int destinationMapCode = -1;                                  //记录当前目的地的地图

        public static Dictionary<string, string> RootParams = new Dictionary<string, string>();


        public static string CustomServiceQQ = string.Empty;//客服QQ
        public static StageSL MainStage = null;
        public static StageSL GlobalMainWindow = null;
        /// <summary>
        /// 禁止操作人物的标志位
        /// </summary>
        public static bool DisableInput = false;
        /// <summary>
        /// 声音的开关回调
        /// </summary>
        public static Action<bool> OnAudioCloseOrOpen = null;

        private static string m_ChatVoiceServerURL = string.Empty;//语音聊天
        public static string ChatVoiceServerURL
        {
            get { return m_ChatVoiceServerURL; }
            set
            {
                if (value.StartsWith("http://") || value.StartsWith("https://"))
                    m_ChatVoiceServerURL = value;
                else
                    m_ChatVoiceServerURL = "http://" + value;
            }
        }

        private static string m_PushServerURL = string.Empty;//Push
        public static string PushServerURL
        {
            set
            {
                if (value.StartsWith("http://") || value.StartsWith("https://"))
                    m_PushServerURL = value;
                else
                    m_PushServerURL = "http://" + value;
            }

            get
            {
                return m_PushServerURL;
            }
        }

        private static string m_strVerifyAccountServerURL = string.Empty;
        /// <summary>
        /// 登录验证服务器URL
        /// </summary>
        public static string VerifyAccountServerURL
        {
            get { return m_strVerifyAccountServerURL; }

            set
            {
                // Two separate branches keep http and https values unchanged, and only a value
                // without a scheme is prefixed. The result is the same as the single-condition
                // setters in this class.
                if (value.StartsWith("http://"))
                    m_strVerifyAccountServerURL = value;
                else if (value.StartsWith("https://"))
                    m_strVerifyAccountServerURL = value;
                else
                    m_strVerifyAccountServerURL = "http://" + value;
            }
        }

        private static string m_strPayServerURL = string.Empty;
        public static string PayServerURL
        {
            get { return m_strPayServerURL; }

            set
            {
                // Same normalisation as VerifyAccountServerURL; a null value throws from
                // StartsWith before anything is stored.
                if (value.StartsWith("http://"))
                    m_strPayServerURL = value;
                else if (value.StartsWith("https://"))
                    m_strPayServerURL = value;
                else
                    m_strPayServerURL = "http://" + value;
            }
        }

        private static string m_ServerListURL = string.Empty;
        public static string ServerListURL
        {
            get
            {
                return m_ServerListURL;
            }
            set
            {
                if (value.StartsWith("http://") || value.StartsWith("https://"))
                    m_ServerListURL = value;
                else
                    m_ServerListURL = "http://" + value;
            }
        }

        private static string m_RecommondServerListURL = string.Empty;
        public static string RecommondServerListURL
        {
            get { return m_RecommondServerListURL; }
            set
            {
                // Same rule as ServerListURL: only a value without an http or https scheme is
                // changed.
                if (value.StartsWith("http://") || value.StartsWith("https://"))
                    m_RecommondServerListURL = value;
                else
                    m_RecommondServerListURL = "http://" + value;
            }
        }

        private static List<string> mBackUpServerListIP = null;
        public static List<string> BackUpServerListIP
        {
            get
            {
                // Loaded lazily: on the first read, the GetServerListBackUpIP config entry is
                // split on commas and copied into a new list. Every later read returns that same
                // instance, so later config changes are not picked up, and any edit a caller makes
                // to the list is seen by every other caller.
                if (mBackUpServerListIP == null)
                {
                    var ips = ConfigSystemParam.GetStringArray("GetServerListBackUpIP", new char[] { ',' });
                    mBackUpServerListIP = new List<string>(ips);
                }
                return mBackUpServerListIP;
            }
        }

        private static string m_ServerListURLSecond = string.Empty;
        public static string ServerListURLSecond
        {
            set
            {
                // Same prefixing rule as the primary ServerListURL.
                if (value.StartsWith("http://") || value.StartsWith("https://"))
                    m_ServerListURLSecond = value;
                else
                    m_ServerListURLSecond = "http://" + value;
            }

            get
            {
                return m_ServerListURLSecond;
            }
        }

        private static string m_appealUrl = string.Empty;//陈情的服务器URL
        public static string AppealURL
        {
            set
            {
                if (value.StartsWith("http://") || value.StartsWith("https://"))
                {
                    m_appealUrl = value;
                }
                else
                {
                    m_appealUrl = "http://" + value;
                }
            }

            get
            {
                return m_appealUrl;
            }
        }

        public static bool g_bReconnRoleManager = false;//是否到达最大重连的上限次数;
        //账户，用于登录失败，重新登录
        public static string g_strUserName = string.Empty;
        public static string g_strPassWord = string.Empty;
        //重连次数
        public static int g_nReconnTimes = 0;


        public static bool g_bIsYaoQingCeShi = false; //是否是邀请测试状态

        //登陆时间
        public static long g_nLoginTime = 0;
        //二次登录
        public static long g_nLoginTime2 = 0;
        //定价提示
        public static bool g_bIsYaoPinTip = false;

        public static bool g_bIsTipsShowCuiHuiBtn = false;


        /// <summary>
        /// Starts at StallNull, meaning no stall state has been set yet in this process.
        /// </summary>
        public static StallStateType g_StallStateType = StallStateType.StallNull;



        #region 场景和灯光

        /*
         * 主相机和UI相机
        */
        public static UnityEngine.Camera MainCamera = null;
        public static UnityEngine.Camera UICamera = null;
        public static UnityEngine.Camera ModalCamera = null;
        public static UnityEngine.Camera DecorationUICamera = null;  // 界面装饰摄像机，使用它的UI不会被play界面遮挡
        
        /// <summary>
        /// 主相机一号:核心相机，有很多动态加载和渲染组合的逻辑(如烟火、黑幕、屏幕震动)
        /// 主相机二号:镜子相机，在夕阳楼台地图镜子面前会拷贝主相机的旋转位置信息到镜子相机,,
        /// 另外登录界面和创建角色界面也会使用这个相机.
        /// </summary>
        public static bool IsMainCamera = true;

        /*
         * 唯一的一个直行光引用
        */
        public static UnityEngine.Light DirectLight = null;

        /// <summary>
        /// 为了登录体验，附加加载的登录背景图bundle
        /// </summary>
        public static UnityEngine.AssetBundle Login3DBakMapLoader = null;
        /// <summary>
        /// -优化为登录到创建需要先加载能覆盖住竖井的地图
        /// </summary>
        public static UnityEngine.AssetBundle[] RoleCreate3DBakMap = new UnityEngine.AssetBundle[5];

        /// <summary>
        /// 是否安装了衍魂神装，恢复镇魂香烟之效
        /// </summary>
        public static bool HaveYanHui = false;

        #endregion

        /// <summary>
        /// LockedSpriteID and ViewSpriteID are auto-properties that read 0 until they are assigned.
        /// </summary>
        public static int LockedSpriteID { get; set; }

        public static int ViewSpriteID { get; set; }


        /*
         * 加载游戏资源的地址
         * 以后如果游戏访问资源的地址模式发生变化则修改此处就可以了
         */
        public static BitmapData GetGameResImage(string uri)
        {
            // The relative uri is turned into a full resource URL first. The BitmapData made next
            // is handed to a Downloader and returned right after the request is issued, so the
            // caller gets the object the asynchronous load targets, not finished pixels.
            uri = PathUtils.GetGameResImageURL(uri);
            //直接返回一个网络数据
            BitmapData bd = new BitmapData(0, 0, true, 0xFFFFFFFF);

            //创建异步加载
            Downloader h = new Downloader(bd);
            // Context.ResSwfVer is passed as the version, so the request is tied to the current
            // resource version.
            h.GetResourceByVer(uri, Context.ResSwfVer, false);
            return bd;		
        }
        /*
         * 加载登录场景图片
        */
        public static BitmapData GetLoginResImage(string uri)
        {
            // Always returns null, whatever uri is given.
            return null;
        }
        /*
         * 获取登录模式配置
        */
        public static string GetLoginMode()
        {
            // ios渠道登陆-->ios热云所要求登陆
            if (PlatSDKMgr.PlatName == "TM")
                return "0";

            // On the "TM" platform the method has already returned "0". Otherwise the "login"
            // startup parameter is read, with "0" as the default passed in.
            return AldaRix.GameFramework.Logic.Super.GetXapParamByName("login", "0"); 

        }

        /*
         * 获取和设置当前场景地图的Loader
        */
        public static UnityEngine.AssetBundle CurrentMapLoader
        {
            // A pure pass-through: the bundle lives in AssetBundleManager, so getting or setting
            // it here reads and writes that shared state.
            get { return AssetBundleManager.CurrentMapLoader; }
            set { AssetBundleManager.CurrentMapLoader = value; }
        }

        /*
         * 获取和设置当前场景地图环境的Loader
        */
        public static UnityEngine.AssetBundle CurrentMapSettingsLoader
        {
            // Same pass-through as CurrentMapLoader, for the map-settings bundle.
            get { return AssetBundleManager.CurrentMapSettingsLoader; }
            set { AssetBundleManager.CurrentMapSettingsLoader = value; }
        }

        /// <summary>
        /// 检测==>_IsOpposition
        /// 检测obj元素是否对敌对阵营,me角色,obj敌友对象
        /// 改动,比较关系，完全可以可以准确的调用objSprite.character的相关属性或者方法，进行比较
        /// </summary>
        /// <param name="me">GSprite.me</param>
        /// <param name="obj">GSprite.obj</param>
        /// <returns>true对象互斥，false对象友好</returns>
        public static bool IsOpposition(GameEngine.GameCore.GSprite me, GameEngine.GameCore.GSprite obj, bool safeRegion, int mapPKMode)
        {
            // Null on either side means no opposition. The checks below run in order and the first
            // match wins, so moving one changes results. For example, a war flag with zero life is
            // still judged by the flag rule, because the VLife check comes later.
            if (me == null || obj == null)
            {
                return false;
            }

            //正常状态下NPC不能算角色对象
            if (obj.SpriteType == GSpriteTypes.NPC)
            {
                return false;
            }

            if (obj.SpriteType == GSpriteTypes.JunQi)
            {
                GameEngine.GameCore.JunQiSprite junQi = obj as GameEngine.GameCore.JunQiSprite;
                // A flag is hostile only when all of these hold: the attacker is a role, the flag
                // belongs to a faction (BHID above 0), and that faction differs from the local
                // player's Faction in Global.Data rather than from me's data. For example, BHID 7
                // against Faction 3 gives true, while BHID 0 always gives false.
                if (junQi != null && junQi.mData.BHID > 0 && me.SpriteType == GSpriteTypes.Role && Global.Data.roleData.Faction != junQi.mData.BHID)  // 是别人的军旗，才可以打
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            if (obj.SpriteType == GSpriteTypes.Monster)
            {
                // Gathering monsters are never targets, whatever the scene or PK mode.
                if (obj.MonsterType == MonsterTypes.CaiJi || obj.MonsterType == MonsterTypes.CaiJiByTime)
                {
                    return false;    // 不允许反击 这些不需要采集的生物
                }
            }
            

            // A dead target is never hostile. This test comes after the flag and gathering checks,
            // so those rules ignore life.
            if (obj.VLife <= 0)
            {
                return false;// 死亡后就不允许反击了
            }

            //玩家自己的龙宠 
            if (obj.SpriteType == GSpriteTypes.Monster)
            {
                GameEngine.GameCore.MonsterSprite ms = obj as GameEngine.GameCore.MonsterSprite;
                // For a DSPetMonster with data, the local player's own pet is always friendly. On
                // a battle map, a pet whose master shares the copy team with me is friendly in
                // Team mode. Elsewhere, in Faction mode, the master is looked up among loaded
                // sprites and a shared positive FactionID makes the pet friendly. If the master
                // sprite is not loaded, no exemption applies and the checks go on.
                if (ms != null && ms.MonsterType == MonsterTypes.DSPetMonster && ms.MData != null)
                {
                    if (ms.MData.MasterRoleID == Data.roleData.RoleID)
                    {
                        return false;    // 不允许反击自己创建的生物
                    }

                    if (IsBattleMap())   // 在副本地图，不能攻击同组玩家的宠物
                    {
                        if (me.PKMode == GPKModes.Team && TeamUIManager.IsPlayerInCopyTeam(me.RoleID) && TeamUIManager.IsPlayerInCopyTeam(ms.MData.MasterRoleID) && me.RoleID != ms.MData.MasterRoleID)
                        {
                            return false; //目标默认友好
                        }
                    }
                    else
                    {
                        if (me.PKMode == GPKModes.Faction)
                        {
                            GameEngine.GameCore.RoleSpriteBase meRole = me as GameEngine.GameCore.RoleSpriteBase;
                            GameEngine.GameCore.GSprite sprite = ObjectsManager.FindSprite(ms.MData.MasterRoleID);
                            if (sprite != null)
                            {
                                GameEngine.GameCore.RoleSpriteBase spriteRole = sprite as GameEngine.GameCore.RoleSpriteBase;
                                if (meRole != null && spriteRole != null)
                                {
                                    if (meRole.FactionID == spriteRole.FactionID && meRole.FactionID > 0)
                                    {
                                        return false;    // 不允许反击同组玩家召出来的宠物
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The scene class decides whether the generic PK-mode rules in _IsOpposition apply at
            // all.
            GameFramework.Logic.SceneUIClasses mapSceneClass = GameEngine.Logic.Global.GetMapSceneUIClass(-1);

            switch (mapSceneClass)
            {
                // In these scene classes, any Other or FakeRole sprite is an enemy whatever the PK
                // mode. Other sprite types break out and fall through to _IsOpposition.
                case GameFramework.Logic.SceneUIClasses.Challenge:
                case GameFramework.Logic.SceneUIClasses.Challenge_KF:
                case GameFramework.Logic.SceneUIClasses.PKKing:
                case GameFramework.Logic.SceneUIClasses.JingJiChang:
                case GameFramework.Logic.SceneUIClasses.KuaFuJingJiChang:
                case GameFramework.Logic.SceneUIClasses.YongZheShiLian://勇者试炼
                    {
                        if (obj.SpriteType == GSpriteTypes.Other || obj.SpriteType == GSpriteTypes.FakeRole)
                        {
                            return true;
                        }
                        break;
                    }
                case GameFramework.Logic.SceneUIClasses.Battle:
                case GameFramework.Logic.SceneUIClasses.DragonBattle: //惊雷浮屠
                case GameFramework.Logic.SceneUIClasses.TieXueLuJing:  // 铁血路径
                case GameFramework.Logic.SceneUIClasses.WangZheXiaGu:  // 王者峡谷
                case GameFramework.Logic.SceneUIClasses.HuanYingSiYuan:
                    {
                        // In these scene classes the answer comes straight from TargetCanBeDamage
                        // on the two TargetCharacter objects. The team, faction and enemy-list
                        // rules in _IsOpposition are skipped.
                        return me.TargetCharacter.TargetCanBeDamage(obj.TargetCharacter);
                    }
                default:
                    break;
            }

            // All other scene classes end here, as do the first scene group's cases whose target
            // is not Other or FakeRole.
            return _IsOpposition(me, obj, safeRegion, mapPKMode);
        }
        /// <summary>
        /// 获取对象的战斗类型
        /// </summary>
        /// <param name="sprite"></param>
        /// <param name="safeRegion"></param>
        /// <param name="mapPKMode"></param>
        /// <returns>
        /// GCharacterBase.Target_Neutral   = 0 无关，如宠物
        /// GCharacterBase.Target_Friend    = 1 友好
        /// GCharacterBase.Target_Enemy     = 2 敌对
        ///
        /// -1 自己可攻击对象
        /// </returns>
        public static int GetFightTargetType(GameCore.GSprite sprite, bool safeRegion, int mapPKMode)
        {
            if (sprite!=null)
            {
                // A null sprite, NPCs, statues and gathering monsters give 0 without asking
                // IsOpposition at all.
                if (sprite.SpriteType == GSpriteTypes.NPC || sprite.SpriteType == GSpriteTypes.Statue)
	            {
                    return 0;
	            }
                if (sprite.SpriteType == GSpriteTypes.Monster)
	            {
                    if (sprite.MonsterType == MonsterTypes.CaiJi || sprite.MonsterType == MonsterTypes.CaiJiByTime)
                    {
                        return 0;
                    }

                    // The scene leader is always the attacking side here. A hostile verdict
                    // returns -1 before any relation lookup.
                    if (Global.IsOpposition(Global.Data.GameScene.Leader, sprite, safeRegion, mapPKMode))
	                {
                        return -1;     // 自己可攻击的对象
	                }
                    // Otherwise the leader's relation to the target, a CreditLevelID, is returned
                    // as its integer value. Callers therefore see that enum's numbering next to
                    // the 0 and -1 results above.
                    GameServer.Logic.CreditLevelID id = Global.Data.GameScene.Leader.TargetCharacter.GetRelation2Target(sprite.TargetCharacter);
                    return (int)id;
	            }
                else if (Global.IsOpposition(Global.Data.GameScene.Leader, sprite, safeRegion, mapPKMode))
                {
                    return -1;     // 自己可攻击的对象
                }

                // Non-monster sprites take the same two steps as monsters (the hostility test,
                // then the relation value) but skip the gathering-monster exemption.
                GameServer.Logic.CreditLevelID raceid=Global.Data.GameScene.Leader.TargetCharacter.GetRelation2Target(sprite.TargetCharacter);
                return (int)raceid;
            }
            // Reached only for a null sprite.
            return 0;
        }
        /// <summary>
        /// Second-stage check called by IsOpposition. It repeats the identity, null, dead and NPC
        /// tests so it also works when reached on its own. Then it applies pet rules and the Team,
        /// Faction and Enemy PK-mode rules for sprites of type Other; every other case goes to
        /// TargetCanBeDamage.
        /// </summary>
        private static bool _IsOpposition(GameEngine.GameCore.GSprite me, GameEngine.GameCore.GSprite obj, bool safeRegion, int mapPKMode)
        {
            //玩家自己，不与自己战斗
            if (me == obj)
                return false;
            // If both arguments are null, the identity check above has already returned false.
            if (obj == null)
                return false;

            if (obj.VLife <= 0)
            {
                return false; // 死亡后就伤害不了
            }

            if (obj.SpriteType == GSpriteTypes.NPC)
                return false;

            //玩家自己的龙宠
            if (obj.SpriteType == GSpriteTypes.Monster)
            {
                GameEngine.GameCore.MonsterSprite ms = obj as GameEngine.GameCore.MonsterSprite;
                if (ms != null && ms.MonsterType == MonsterTypes.DSPetMonster && ms.MData != null)
                {
                    // A missing Data or roleData is handled like the local player's own pet, so
                    // the pet counts as friendly.
                    if (Data == null || Data.roleData == null || ms.MData.MasterRoleID == Data.roleData.RoleID)
                    {
                        return false;    // 不允许反击自己创建的生物
                    }

                    // Unlike the pet check in IsOpposition, this Team-mode exemption applies on
                    // any map, not only on battle maps.
                    if (me.PKMode == GPKModes.Team && TeamUIManager.IsPlayerInCopyTeam(me.RoleID) && TeamUIManager.IsPlayerInCopyTeam(ms.MData.MasterRoleID) && me.RoleID != ms.MData.MasterRoleID)
                    {
                        return false;
                    }
                }
            }

            //别人召唤兽
            if (obj.SpriteType == GSpriteTypes.Other)
            {
                // Under Team mode an Other sprite is friendly when both me and obj are in the copy
                // team.
                if (me.PKMode == GPKModes.Team && TeamUIManager.IsPlayerInCopyTeam(me.RoleID) && TeamUIManager.IsPlayerInCopyTeam(obj.RoleID))
                {
                    return false;
                }

                if (me.PKMode == GPKModes.Faction)
                {
                    GameEngine.GameCore.RoleSpriteBase meRole = me as GameEngine.GameCore.RoleSpriteBase;
                    GameEngine.GameCore.RoleSpriteBase spriteRole = obj as GameEngine.GameCore.RoleSpriteBase;
                    if (meRole != null && spriteRole != null)
                    {
                        // Only a shared positive FactionID counts. Two sprites that both have
                        // FactionID 0 are not exempt and go on to TargetCanBeDamage.
                        if (meRole.FactionID == spriteRole.FactionID && meRole.FactionID > 0)
                        {
                            return false;     //帮会模式,同一帮会的不互斥
                        }
                    }
                }
                else if (me.PKMode == GPKModes.Enemy)
                {
                    GameEngine.GameCore.RoleSpriteBase spriteRole = obj as GameEngine.GameCore.RoleSpriteBase;
                    if (spriteRole.IsEnemy)
                    {
                        // In Enemy mode the IsEnemy flag on the target role is checked first and
                        // wins at once.
                        return true;    // 服务器决定的敌对，从属性面版打的敌人
                    }

                    if (Data != null && Data.roleData != null && Data.FriendDataList != null && Data.FriendDataList.Count > 0)
                    {
                        List<Server.Data.FriendData> friendDataList = Data.FriendDataList;
                        foreach (Server.Data.FriendData friendData in friendDataList)
                        {
                            // The friend list is scanned for an entry of FriendType 2 whose
                            // OtherRoleID matches the target and whose Camp differs from the local
                            // player's; the first match returns true. A null or empty list skips
                            // the scan.
                            if (friendData.FriendType == 2 && friendData.OtherRoleID == spriteRole.RoleID && spriteRole.CurRoleData.Camp != Data.roleData.Camp)
                            {
                                // 自创的敌人，不同阵营的才可以
                                return true;
                            }
                        }
                    }

                    // In Enemy mode anything not matched above is friendly, and TargetCanBeDamage
                    // is never consulted.
                    return false; // 敌对模式下，玩家召出来的兽只能伤害非友好玩家
                }

                // Modes other than Faction and Enemy, and Faction mode without a shared faction,
                // are decided by TargetCanBeDamage.
                return me.TargetCharacter.TargetCanBeDamage(obj.TargetCharacter);
            }

            // Every sprite type other than Other, including monsters that got past the pet checks,
            // is decided by TargetCanBeDamage.
            return me.TargetCharacter.TargetCanBeDamage(obj.TargetCharacter);
        }

        /*
         * 将字符串转换为整型，如果转换失败，则为0
        */
        public static int SafeConvertToInt32(String str)
        {
            return Common.ConvertExt.SafeConvertToInt32(str);
        }

        /*
         * 将字符串转换为单浮点型，如果转换失败，则为0
        */
        public static float SafeConvertToFloat(String str)
        {
            return Common.ConvertExt.SafeConvertToFloat(str, 0);
        }

        /*
         * 将字符串转换为长整型
        */
        public static long SafeConvertToInt64(String str)
        {
            return Common.ConvertExt.SafeConvertToInt64(str);
        }

        /*
         * 布尔转换
        */
        public static bool SafeConvertToBoolean(string str)
        {
            bool boo = true;
            // TryParse writes false to boo whenever parsing fails, including null or empty input,
            // so the starting value true is never returned for bad text. Only "true" in any letter
            // case, with optional surrounding whitespace, yields true.
            Boolean.TryParse(str, out boo);
            return boo;
        }

        /// <summary>
        /// 获取时间提示字符串
        /// </summary>
        /// <param name="sec"></param>
        /// <returns></returns>
        public static string GetTimeStrBySecEx(double sec)
        {
            // The seconds are split into days, hours, minutes and seconds. Days divide the double
            // directly while the other units cast to int first, so fractions are dropped; e.g.
            // 3725.9 gives 0 days, 1 hour, 2 minutes, 5 seconds.
            int day = 24 * 60 * 60;  //每天秒数
            int hour = 60 * 60;      //每小时秒数
            int minute = 60;   //每分钟秒数
            int[] times = new int[4];
            times[0] = (int)(sec / day);
            times[1] = (int)(((int)sec % day) / hour);
            times[2] = (int)(((int)sec % day % hour) / minute);
            times[3] = (int)(((int)sec % day % hour % minute));
            string[] timelbs = new string[4] { Localization.Get("STR_TIAN506"), Localization.Get("STR_XIAOSHI1935"), Localization.Get("STR_FEN1936"), Localization.Get("STR_MIAO1937") };

            List<int> tmparr1 = new List<int>();
            tmparr1.AddRange(times);             //需要提示的时间(删除开头为0的值)

            List<string> tmparr3 = new List<string>();
            tmparr3.AddRange(timelbs);           //时间对应的字符串


            // Leading zero units are removed together with their labels, but zeros after the first
            // non-zero unit stay; e.g. 3605 gives 01, 00, 05 for hours, minutes and seconds. Zero
            // seconds empties both lists, so the result is an empty string.
            while (tmparr1.Count > 0 && tmparr1[0] == 0)
            {
                tmparr1.RemoveAt(0);
                tmparr3.RemoveAt(0);
            }
            string sTime = string.Empty;
            for (int i = 0; i < tmparr1.Count; i++)
            {
                // A value below 10 gets a leading 0 before its label. Values of 10 or more,
                // including day counts like 123, are written as they are.
                sTime += tmparr1[i] >= 10 ? tmparr1[i].ToString() : "0" + tmparr1[i].ToString();
                sTime += tmparr3[i];
            }
            return sTime;
        }

        /// <summary>
        /// 获取时间提示字符串
        /// </summary>
        /// <param name="sec"></param>
        /// <returns></returns>
        public static string GetTimeStrBySecExG(double sec)
        {
            // Works like GetTimeStrBySecEx but stops at minutes. The leftover seconds go into
            // additon only to detect a span shorter than a minute.
            int day = 24 * 60 * 60;  //每天秒数
            int hour = 60 * 60;      //每小时秒数
            int minute = 60;   //每分钟秒数
            int[] times = new int[3];
            times[0] = (int)(sec / day);
            times[1] = (int)(((int)sec % day) / hour);
            times[2] = (int)(((int)sec % day % hour) / minute);
            int additon = (int)(((int)sec % day % hour % minute));
            string[] timelbs = new string[3] { Localization.Get("STR_TIAN506"), Localization.Get("STR_XIAOSHI1935"), Localization.Get("STR_FEN1936") };

            List<int> tmparr1 = new List<int>();
            tmparr1.AddRange(times);             //需要提示的时间(删除开头为0的值)

            List<string> tmparr3 = new List<string>();
            tmparr3.AddRange(timelbs);           //时间对应的字符串


            while (tmparr1.Count > 0 && tmparr1[0] == 0)
            {
                tmparr1.RemoveAt(0);
                tmparr3.RemoveAt(0);
            }

            string sTime = string.Empty;
            // When every unit is zero but some seconds remain, e.g. 45, the result is the
            // STR_FENZHONG1938 text. Exactly 0 seconds gives an empty string, and the loop below
            // adds nothing because the list is empty.
            if (tmparr1.Count <= 0 && additon > 0)
            {
                sTime = Localization.Get("STR_FENZHONG1938");
            }
            for (int i = 0; i < tmparr1.Count; i++)
            {
                sTime += tmparr1[i] >= 10 ? tmparr1[i].ToString() : "0" + tmparr1[i].ToString();
                sTime += tmparr3[i];
            }
            return sTime;
        }

        /// <summary>
        /// 获取时间提示字符串
        /// </summary>
        /// <param name="sec"></param>
        /// <returns></returns>
        public static string GetTimeStrBySecExF(double sec)
        {
            // Same split as GetTimeStrBySecExG, but only the largest non-zero unit is printed.
            int day = 24 * 60 * 60;  //每天秒数
            int hour = 60 * 60;      //每小时秒数
            int minute = 60;   //每分钟秒数
            int[] times = new int[3];
            times[0] = (int)(sec / day);
            times[1] = (int)(((int)sec % day) / hour);
            times[2] = (int)(((int)sec % day % hour) / minute);
            string[] timelbs = new string[3] { Localization.Get("STR_TIAN506"), Localization.Get("STR_XIAOSHI1935"), Localization.Get("STR_FEN1936") };

            List<int> tmparr1 = new List<int>();
            tmparr1.AddRange(times);             //需要提示的时间(删除开头为0的值)

            List<string> tmparr3 = new List<string>();
            tmparr3.AddRange(timelbs);           //时间对应的字符串


            while (tmparr1.Count > 0 && tmparr1[0] == 0)
            {
                tmparr1.RemoveAt(0);
                tmparr3.RemoveAt(0);
            }

            string sTime = string.Empty;
            // Any span under one minute, including 0, maps to the STR_FEN1939 text.
            if (tmparr1 == null || tmparr1.Count == 0)
                sTime = Localization.Get("STR_FEN1939");
            else
            {
                // The loop runs exactly once, so only the first remaining unit is printed. For
                // example, 90061 seconds (1 day, 1 hour, 1 minute) gives "01" plus the day label.
                for (int i = 0; i < 1; i++)
                {
                    sTime += tmparr1[i] >= 10 ? tmparr1[i].ToString() : "0" + tmparr1[i].ToString();
                    sTime += tmparr3[i];
                }
            }
            return sTime;
        }

        /// <summary>
        /// 获取时间提示字符串
        /// </summary>
        /// <param name="sec"></param>
        /// <returns></returns>
        public static string GetTimeBHStrBySecExF(double sec)
        {
            // Builds an elapsed-time phrase from the largest non-zero unit, using the STR_*QIAN
            // labels in place of the plain unit labels.
            int day = 24 * 60 * 60;  //每天秒数
            int hour = 60 * 60;      //每小时秒数
            int minute = 60;   //每分钟秒数
            int[] times = new int[3];
            times[0] = (int)(sec / day);
            times[1] = (int)(((int)sec % day) / hour);
            times[2] = (int)(((int)sec % day % hour) / minute);
            string[] timelbs = new string[3] { Localization.Get("STR_TIANQIAN1940"), Localization.Get("STR_XIAOSHIQIAN1941"), Localization.Get("STR_FENZHONGQIAN1942") };

            List<int> tmparr1 = new List<int>();
            tmparr1.AddRange(times);             //需要提示的时间(删除开头为0的值)

            List<string> tmparr3 = new List<string>();
            tmparr3.AddRange(timelbs);           //时间对应的字符串


            while (tmparr1.Count > 0 && tmparr1[0] == 0)
            {
                tmparr1.RemoveAt(0);
                tmparr3.RemoveAt(0);
            }

            string sTime = string.Empty;
            // Any span under one minute, including 0, gives the STR_FENZHONGQIAN1943 text.
            if (tmparr1 == null || tmparr1.Count == 0)
                sTime = Localization.Get("STR_FENZHONGQIAN1943");
            else
            {
                // Whether the span counts in days is found by comparing the first remaining label
                // with the localized day text. This relies on that text differing from the hour
                // and minute labels.
                if (tmparr3[0] == Localization.Get("STR_TIANQIAN1940"))
                {
                    for (int i = 0; i < 1; i++)
                    {
                        // Day counts are bucketed. Under 30, the day count is shown. From 30 to
                        // 179, whole 30-day units are shown (100 days gives 100 / 30 = 3). From
                        // 180 to 364, the fixed STR_BANNIANQIAN1945 text with no number is used.
                        // From 365 up, whole 365-day units are shown (800 gives 2).
                        if (tmparr1[i] < 30)
                        {
                            sTime += tmparr1[i].ToString() + Localization.Get("STR_TIANQIAN1940");
                        }
                        else if (tmparr1[i] >= 30 && tmparr1[i] < 180)
                        {
                            int t = tmparr1[i] / 30;
                            sTime += t.ToString() + Localization.Get("STR_YUEQIAN1944");
                        }
                        else if (tmparr1[i] >= 180 && tmparr1[i] < 365)
                        {
                            sTime += Localization.Get("STR_BANNIANQIAN1945");
                        }
                        else if (tmparr1[i] >= 365)
                        {
                            int k = tmparr1[i] / 365;
                            sTime += k.ToString() + Localization.Get("STR_NIANQIAN1946");
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 1; i++)
                    {
                        // Hours and minutes are not padded, because both branches of the
                        // conditional give the plain number; e.g. 5 hours gives "5" plus the hour
                        // label.
                        sTime += tmparr1[i] >= 10 ? tmparr1[i].ToString() : "" + tmparr1[i].ToString();
                        sTime += tmparr3[i];
                    }
                }
            }
            return sTime;
        }

        private static DateTime dateTime1970 = DateTime.MinValue;
        public static DateTime DateTime1970
        {
            get
            {
                // DateTime.MinValue marks the cache as empty. The Unix epoch value is built on the
                // first read with DateTimeKind.Unspecified.
                if (dateTime1970 == DateTime.MinValue)
                {
                    dateTime1970 = new DateTime(1970, 1, 1);
                }
                return dateTime1970;
            }
        }
        /// <summary>
        /// 获取统一时间戳
        /// </summary>
        /// <returns></returns>
        public static long GetStandardTimeStamp()
        {
            // The epoch is subtracted from the corrected time and TotalSeconds is truncated to
            // whole seconds. DateTime subtraction ignores Kind, so the stamp is measured on
            // whatever clock GetCorrectDateTime uses.
            TimeSpan ts = Network.Tools.TimeManager.GetCorrectDateTime() - DateTime1970;
            return (long)ts.TotalSeconds;
        }

        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        public static long GetTimeStamp()
        {
            // Forwards to TimeManager, as the two helpers below do; this class keeps no clock
            // state of its own.
            return Network.Tools.TimeManager.GetTimeStamp();
        }

        public static long GetCorrectLocalTime()
        {
            return Network.Tools.TimeManager.GetCorrectLocalTime();
        }
        /*
         * 取当前时间
        */
        public static DateTime GetCorrectDateTime()
        {
            return Network.Tools.TimeManager.GetCorrectDateTime();
        }

        public static int ShenqiZaizaoSuit = 10;	// 神器再造时提供的ｓｕｉｔ材料ＩＤ

        #region 机甲寻路

        /// <summary>
        /// 获取设置当前机甲地图格子属性
        /// </summary>
        public static List<LineData> LineDataList = null;
        /// <summary>
        /// 当前选择的线路
        /// </summary>
        public static LineData CurrentListData = null;

        #endregion

        //创建GData单体对象
        public static AldaRix.GameEngine.Data.GData Data = new AldaRix.GameEngine.Data.GData();
        /// <summary>
        /// Starts null. Data, declared just above, is created when the type is initialized, so it
        /// is non-null unless something reassigns it.
        /// </summary>
        public static AldaRix.GameEngine.Data.GMapData CurrentMapData = null;

        //是否安全场景
        public static bool IsInSafeRegion = true;


        //功能名称 刺杀，王者战场，远征等
        public static string[] BattleBufferNames = new string[] { Localization.Get("STR_NUZHANBAOLIWANG129") };

        //马骑属性
        public static string[] HorsePropXmlNames = new string[] { "WuGong", "WuFang", "MoGong", "MoFang", "BaoJi", "MingZong", "ShanBi", "ShengL", "MoFaL", "KangBao" };
        /// <summary>
        /// HorsePropXmlNames and HorsePropNames both hold ten entries in matching positions; e.g.
        /// index 0 pairs "WuGong" with "AttackV". Keep both the same length and order when editing
        /// either.
        /// </summary>
        public static string[] HorsePropNames = new string[] { "AttackV", "DefenseV", "MAttackV", "MDefenseV", "BurstV", "HitV", "DodgeV", "MaxLifeV", "MaxMagicV", "BurstPercent" };

        


        /// <summary>
        /// 记录当前场景Id和类型，主要为了提高游戏效率
        /// </summary>
        static int CacheMapCode = -999;
        /// <summary>
        /// CacheMapCode starts at -999 and CacheMapClass at None. The comment above describes them
        /// as the remembered map code and its scene class.
        /// </summary>
        static GameFramework.Logic.SceneUIClasses CacheMapClass = GameFramework.Logic.SceneUIClasses.None;

        static List<int> NoTeamList = new List<int>()
                                                    { 20,49,50,51,52,53, 47, 17,    // 战场,观战
                                                      60,65,16,67,43,                 // 夺旗大战
                                                      18, 9, 12,14,13,                // 王者战场, 刺杀, 挑战, 塔防, 降妖
                                                      1,  
                                                      };

        /// <summary>
        /// 血战地府的地图ID
        /// </summary>
        static int mapCode_XuezhanDifu = 0;

        /// <summary>
        /// 沙城的城内地图ID
        /// </summary>
        static int shaChengMapCode = 0;
        /// <summary>
        /// 皇宫的地图ID
        /// </summary>
        static int palaceMapCode = 0;

        /// <summary>
        /// 改动为动态从中洲配置文件中获取
        /// </summary>
        static List<int> GuMuMapList = null;
        static Dictionary<int, int> GuMuMaplevelList = null;//地图ID档次字典
        static int mapCode_YanhuangZhanchang = 0;


        /// <summary>
        /// 屏蔽html标签
        /// </summary>
        private static string[] htmlLabelArr = new string[] {"<a", "<p", "<font", "<b", "<i" };


        /// <summary>
        /// 发送文本短信息用的物品ID
        /// </summary>
        public static int SendWorldMessageGoodsID = 603001;


        //背包操作
        #region 背包相关操作

        /// <summary>
        /// 随身背包最大格子数量
        /// </summary>
        public static int MaxPortableGridNum = 120;

        public static int OnePortableGridYuanBao = 5;
        /// <summary>
        /// Starts empty, so any lookup by grid number must check Count first. OpenBagGridCost below
        /// starts the same way.
        /// </summary>
        public static List<int[]> OpenPortableGridCost = new List<int[]>();	// 可开启的第n格所花金钱


        public static int OneJinDanGridYuanBao = 5;	// n元可以开启1格金丹包囊

        /// <summary>
        /// 背包最大格子数量
        /// </summary>
        public static int MaxBagGridNum = 125;
        public static int OneBagGridYuanBao = 10;	// n元可以开启1格背包

        //最大格子数量
        /// <summary>
        /// 背包默认格子数量
        /// </summary>
        public static int DefaultBagGridNum = 50;
        /// <summary>
        /// Defaults and caps differ per container: 60 of 120 portable grids, and 50 of 125 bag
        /// grids.
        /// </summary>
        public static int DefaultPortableGridNum = 60;
        public static int MaxJinDanGridNum = 120;
        public static int MaxJingLingGridNum = 240;
        public static List<int[]> OpenBagGridCost = new List<int[]>();	// 可开启的第n格所花金钱

        /// <summary>
        /// Null until assigned, unlike the cost lists above, which are created empty.
        /// </summary>
        public static Queue<GoodsData> TempYuansuGoodsDataQueue = null;
        public static int YuansuBagMaxGridCount = 100;
        #endregion


        /// <summary>
        /// The level cache starts at -1 while its companion fields start at 0, so -1 is the value
        /// that marks the starting state.
        /// </summary>
        private static int _CacheNextWuXueLevel = -1;
        private static int _CacheNextWuXueLevelNeedRoleLevel = 0;
        private static int _CacheNextWuXueLevelNeedYinLiang = 0;
        private static double _CacheNextWuXueLevelDayXiaoHao = 0.0;
        private static int _CacheNextWuXueLevelNeedWuXin = 0;
        
        #region 经脉相关
        public static int MaxJingMaiDecoNum = 9;
        /// <summary>
        /// 经脉部件的等级端
        /// </summary>
        public static int MaxJingMaiBodyLevel = 9;
        /// <summary>
        /// 经脉中每穴的最大等级(数据库经脉部表判断)
        /// </summary>
        public static int MaxJingMaiLevel = 25;
        /// <summary>
        /// 玩家每天可点经脉次数(修炼经脉判断)
        /// </summary>
        public static int MaxDailyJingMaiNum = 10;
        
        /// <summary>
        /// 多少次必然点亮经脉
        /// </summary>
        public static int JingMaiLingZhiLuckyNum = 10;
        /// <summary>
        /// 基础经脉名字
        /// </summary>
        public static string[] JingMaiNames = new string[] 
        { 
            Localization.Get("STR_YANGWEIMAI1958"),Localization.Get("STR_YINWEIMAI1959"),Localization.Get("STR_YANGQIAOMAI1960"),
            Localization.Get("STR_YINQIAOMAI1961"),Localization.Get("STR_DAIMAI1962"),Localization.Get("STR_CHONGMAI1963"),
            Localization.Get("STR_RENMAI1964"),Localization.Get("STR_DUMAI1965") 
        };
        #endregion

        /// <summary>
        /// Same pattern as the WuXue cache: the level starts at -1 and the requirement values start
        /// at zero.
        /// </summary>
        private static int _CacheNextJingMaiLevel = -1;
        private static int _CacheNextJingMaiLevelNeedRoleLevel = 0;
        private static long _CacheNextJingMaiLevelNeedTongQian = 0;
        private static int _CacheNextJingMaiLevelNeedGoods = 0;
        private static int _CacheNextJingMaiLevelNeedGoodsNum = 0;
        private static int _CacheNextJingMaiLevelNeedZhenQi = 0;


        /// <summary>
        /// 神秘传送门ID
        /// </summary>
        public static int MapTransGoodsID = 32000;
        public static int MapTransGoodsID2 = 32003;
        /// <summary>
        /// 屏蔽字典
        /// </summary>
        public static AldaRix.Common.DictionaryView<string, List<string>> FilterFieldsDict = null;

        /// <summary>
        /// 特殊的数字字符串
        /// </summary>
        private static string SpecialDigits = "０１２３４５６７８９";


        //========================================================================================

        #region  PK相关
        /// <summary>
        /// 开始PK的值
        /// </summary>
        public static int PKValueEqPKPoints = 100;
        /// <summary>
        /// 变为红名的最少杀戮值
        /// </summary>
        public static int MinRedNamePKPoints = 200;
        /// <summary>
        /// Computed once when the type is initialized, from PKValueEqPKPoints declared above in
        /// this file (100 × 5 = 500). Later changes to PKValueEqPKPoints do not update this value.
        /// </summary>
        public static int MinEnterJailPKPoints = Global.PKValueEqPKPoints * 5;
        /// <summary>
        /// Likewise fixed at initialization: 100 × 4 = 400, one PKValueEqPKPoints below the entry
        /// threshold.
        /// </summary>
        public static int MinLeaveJailPKPoints = Global.PKValueEqPKPoints * 4;
        public static int SubPKPointsPer10Seconds = 10;
        public static long MaxPurpleNameTicks = 120000;

        #endregion

        #region 皇城战相关
        /// <summary>
        /// 值连战，持续攻击同一个角色
        /// </summary>
        public static string[] LianZhanBufferNames = new string[]
        { 
            Localization.Get("STR_BAILIAN1974"), Localization.Get("STR_RUMA1975"), Localization.Get("STR_ZHUZAI1976"), 
            Localization.Get("STR_BAOZOU1977"), Localization.Get("STR_WUDI1978"), Localization.Get("STR_YAONIE1979"),
            Localization.Get("STR_ZHIZUN1980"), Localization.Get("STR_MOZUN1981"), Localization.Get("STR_MOSHEN1982")
         };

        #endregion



        public static int RenameBangQiNameNeedTongQian = 5000000;
        public static int JoinBangHuiNeedLevel = 50;
        public static int MinDonateTongQianPerBangGong = 200000;
        public static int MinDonateBangGongTongQian = 10000;
        public static int MaxBangHuiFlagLevel = 4;


        /// <summary>
        /// 中文口语数字 0,1,2,3,4,5,6
        /// </summary>
        public static string[] WeekNums = new string[] { Localization.Get("STR_RI1966"), Localization.Get("STR_YI1988"), Localization.Get("STR_ER1989"), Localization.Get("STR_SAN1990"), Localization.Get("STR_SI1991"), Localization.Get("STR_WU1992"), Localization.Get("STR_LIU1993") };


        private static int[] LingDiIDs2MapCodes = null;
        /// <summary>
        /// 语言字典
        /// </summary>
        private static Dictionary<string, string> LangDict = null;

        // 缓冲ID字典，简化查找次数
        private static AldaRix.Common.DictionaryView<string, int> FuncNameToBufferIdMap = null;

        public static bool IsLingquChongzhiFanli = false; // 是否领取充值返还

       //========================================================================================

        public static DateTime _ServerStartTime = new DateTime(2000, 1, 1);
        /// <summary>
        /// These three times share the same fixed default until real values are assigned.
        /// </summary>
        public static DateTime _ServerMergeTime = new DateTime(2000, 1, 1);
        public static DateTime _JieriTime = new DateTime(2000, 1, 1);
        /// <summary>
        /// 沙巴克开服天数(沙巴克这里指特殊地图，之前的都是老代码，限制比较死)
        /// </summary>
        public static int ShaBaKeKaiFuDay = -1;
        public static int[] HuodongIconEffectNeedRoleLevel = null;

        /// <summary>
        /// 自动记录任务对话, 用于被打断后重新接续任务对话
        /// </summary>
        private static List<XElement> _CachingTaskPlotItems = null;

        #region 假人给顶级装备
        /// <summary>
        /// 假人给顶级装备
        /// </summary>
        [Obsolete("假人给顶级装备，相关逻辑代码已移除")]
        public static bool CanGiveFakeEquips = false;
        /// <summary>
        /// 第几批装备
        /// </summary>
        [Obsolete("假人给顶级装备，相关逻辑代码已移除")]
        public static int FakeEquipsIndex = 0;
        #endregion


        /// <summary>
        /// 显示可传送的地图
        /// </summary>
        public static bool ShowTeleport = false;
        public static bool LuolanTeleport = false;

        /// <summary>
        /// 血色城门怪物ID
        /// </summary>
        private static int[] BloodCastleChengMenIDs = null;
        /// <summary>
        /// 血色领管怪物ID
        /// </summary>
        private static int[] BloodCastleLingGuanIDs = null;

        #region 老版本资源更新

        /// <summary>
        /// 当前资源版本XML
        /// </summary>
        public static XElement VersionXml = null;
        /// <summary>
        /// 持久化资源版本(外部存储中的)
        /// </summary>
        public static XElement PersistentVersionXML = null;
        /// <summary>
        /// 服务器上最新的版本对应XML
        /// </summary>
        public static XElement NetVersionXML = null;



        /// <summary>
        /// 当前索引
        /// </summary>
        public static XElement IndexXML = null;

        /// <summary>
        /// 持久化资源本索引(外部存储中的)
        /// </summary>
        public static XElement PersistentIndexXML = null;

        /// <summary>
        /// 是否是小包资源
        /// </summary>
        public static bool IsMiniPackage = false;
        public static string AppLevelUpVerCode = "1000";

        /// <summary>
        /// 是否发生了小包内容更新
        /// </summary>
        public static bool IsMiniPackUpdated = false;
        /// <summary>
        /// 是否发生了大包内容更新
        /// </summary>
        public static bool IsFullPackUpdated = false;

        /// <summary>
        /// 服务器上最新的索引xml
        /// </summary>
        public static XElement NetIndexXML = null;
        #endregion

        /// <summary>
        /// 加载命想装备升级公式
        /// </summary>
        private static bool IsLoadMingXiangExprInfo = false;


        public static bool _IsUsingXMLVO = false;
        /// <summary>
        /// 运行runtimedll时，会调用两次mvc.ana.awake,第一次调用会在调用别的类的静态构造函数之前，从而造成nullrexception，故加了一个userxmlvo_init来截断。
        /// </summary>
        public static bool _IsUsingXMLVO_Init = false;

        #region 安全提示第一版本

        /// <summary>
        /// Both of these fields start at -1, a value outside 0 and 1, while IsSetSecondPassword is
        /// a plain bool.
        /// </summary>
        public static int HasSecondPassword = -1;
        public static int NeedVerifySecondPassword = -1;
        public static bool IsSetSecondPassword = false;
        #endregion

        #region 强行转身等级限制

        public static int[] ChuanchengMoney = null;
        public static int[] ChuanchengYuanbao = null;
        #endregion

        private static int[] LangHunYaoSaiMonsters = null;

        #region 冲榜相关
        /// <summary>
        /// 相关按钮屏蔽——冲变相关(VIP,商会,相关入口)
        /// </summary>
        public static bool CloseVip = false;
        public static bool CloseAddPoint = false;
        public static bool CloseActivityHint = false;
        public static bool CloseTopMenu = false;
        public static bool CloseLianZhanGuWu = false;
        public static bool CloseJiaoYiSuo = false;
        public static bool CloseTiSheng = false;
        #endregion

        #region 广告服务器地址
        /// <summary>
        /// 广告积分服务器URL地址
        /// </summary>
        private static string m_AdServerUrl = string.Empty;
        #endregion

        #region 跨服竞技场相关
        /// <summary>
        /// 临时存储，跨服角斗场对战数据
        /// </summary>
        public static AldaRix.GameEngine.Network.MUSocketConnectEventArgs TmpPKKingData = null;
        public static ArenaBattleRankList tmpPKkingRoleList = null;
        public static int TmpPKKingTime1 = -1;//临时存储时间
        public static int TmpPKKingTime2 = -1;//临时存储时间
        public static bool IsPKKingGuanZhan = false;//是否是观战
        #endregion
        public static UnityEngine.GameObject mainGameobj = null;

        #region 玩家召回活动

        /// <summary>
        /// 召回成功后关闭召回界面,弹出召回奖励UI
        /// </summary>
        public static bool isShowPlReturnGameUI = false;
        public static bool isShowReturnGameAwardUI = false;
        #endregion

        #region 图鉴
        /// <summary>
        /// 图鉴列表
        /// </summary>
        private static List<int> tuJianList = null;
        #endregion

        /// <summary>
        /// 加载人物骨骼资源，避免反复加载
        /// </summary>
        public static bool IsLoadRoleSkeletonRes = false;

        #region 新版本资源更新
        public static XElement PersistentZIPIndexXML = null;//外部存储资源
        public static bool IsMiniPackZipUpdated = false;//jar/assets--->外部存储是否发生变化
        public static XElement NetZIPIndexXML = null;//新外部存储资源
        #endregion

        public static bool CloseGameAudio
        {
            // Reads false whenever Data or SysSetting is missing.
            get { return Data != null && Data.SysSetting != null && Data.SysSetting.mCloseGameAudio; }
            set
            {
                if (Data != null && Data.SysSetting != null)
                {
                    Data.SysSetting.mCloseGameAudio = value;
                }
                // The callback fires on every set, even when no SysSetting exists to store the
                // value. Listeners can therefore see a state that the getter does not report.
                if (OnAudioCloseOrOpen != null)
                {
                    OnAudioCloseOrOpen(value);
                }
            }
        }
    }
}
