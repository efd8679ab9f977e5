/*
 * Drives the client side of the KingOfBattle activity. It keeps the server's page info in a static
 * cache and sends page, join and enter requests keyed by the player's role ID. It turns the result
 * code of each response into a localized hint. A per-frame UpdateTime call runs a one-second
 * countdown on the cached overTime, and when that reaches zero it asks the server for fresh page
 * info. A successful join marks the cache as signed up and refreshes the activity windows that are
 * open. Activity-tip registration hooks a handler that offers to open the battle window.
 */
using UnityEngine;

public class FightTeamFightManager
{
    /// <summary>
    /// Cached page info. Everything time-driven here checks it for null first. UpdateOneSec
    /// decrements its overTime in place, and the join response sets its FightTeamIsSignUp flag, so
    /// both changes land on this shared object rather than replacing it.
    /// </summary>
    public static Server.Data.KingOfBattlePageInfo FightTeamFightData = null;
    #region atkType
    public enum FightTeamPKSide
    {
        None,
        Red,
        Blue
    }
    #endregion
    #region  定义错误码
    /// <summary>
    /// Negative result codes read from field 0 of the join and enter responses, where 0 means
    /// success, so they must match the server's values. GongNengNotOpen, LackJoinTime and
    /// FactionNotExist are tested in both responses but map to different localization keys in each.
    /// </summary>
    public static readonly int GongNengNotOpen = -1203;//功能未开启
    public static readonly int OnlyBangZhu = -1204;//只有帮主可以
    public static readonly int NotInSignUpTime = -1205;//不在报名时间
    public static readonly int LackJoinTime = -1206;//帮会创建时间不满足
    public static readonly int RepeatSignUp = -1207;//重复报名
    public static readonly int FactionNotExist = -1001;// 帮派不存在
    public static readonly int NotInFaction = -1021; // 玩家不属于帮派
    public static readonly int BHZiJinNotEnough = -702; // 帮会资金不足
    public static readonly int NOTSIGNUP = -1208; //战盟未报名
    public static readonly int NOENEMY = -1209; //本轮轮空
    public static readonly int NotInCombatTime = -1210;// 不在战盟战斗时间
    public static readonly int CombatTimeOver = -1211;// 本轮战斗已结束
    #endregion
    /// <summary>
    /// Seconds gathered since the last one-second tick. The fractional remainder is kept between
    /// calls.
    /// </summary>
    private static float m_Time = 0;
    /// <summary>
    /// Call once per frame; nothing accumulates while no page info is cached. At most one tick
    /// fires per call and the surplus carries over. With 0.4 s frames the sum goes 0.4, 0.8, 1.2,
    /// then ticks and keeps 0.2. A single 2.5 s frame ticks once and leaves 1.5 for the next call.
    /// </summary>
    public static void UpdateTime(float deltaTime)
    {
        if (FightTeamFightData == null)
        {
            return;
        }
        m_Time += (float)deltaTime;
        
        // The test is strictly greater than one, so a sum of exactly 1.0 waits for the next frame.
        if (m_Time > 1f)
        {
            m_Time -= 1f;
            UpdateOneSec();
        }
    }

    /// <summary>
    /// 报名和战盟战斗截至时间1秒自减
    /// </summary>
    private static void UpdateOneSec()
    {
        if (FightTeamFightData != null)
        {
            // The refresh request goes out only on the step that lands on zero, so it is sent once
            // per countdown. A value already at zero or below is left untouched.
            if(FightTeamFightData.overTime > 0)
            {
                FightTeamFightData.overTime -= 1;
                if(FightTeamFightData.overTime == 0)
                {
                    RequestKingOfBattlePageInfo();
                }
            }
        }
    }
    /// <summary>
    /// 根据战盟等级取得报名战盟战需要的战盟资金
    /// </summary>
    public static int GetSignUpCostJiJin(int zhanMengLv)
    {
        int[] baoMingJiJin = ConfigSystemParam.GetSystemParamIntArrayByName("KingOfBattleCost", ',');  //战盟战报名需要战盟资金
        // The level is clamped into 1..Length before indexing. Level 0 or below uses the first
        // cost, and levels past the table use the last: with five configured costs, level 7 gives
        // index 5 and returns the fifth entry. The config must hold at least one value, since an
        // empty array still yields index 1.
        int index = Mathf.Max(1, Mathf.Min(zhanMengLv, baoMingJiJin.Length));
        return baoMingJiJin[index - 1];
    }

    /// <summary>
    /// 请求参加战盟战活动信息
    /// </summary>
    public static void RequestKingOfBattlePageInfo()
    {
        // The command body carries only the role ID, formatted by TMTools with ':' as separator.
        // The join and enter requests build theirs the same way.
        string strcmd = TMTools.GetStringWithSplitStr(":", AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID);
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_GET_PAGE_INFOR, strcmd);
    }

    /// <summary>
    /// 战盟战报名请求
    /// </summary>
    public static void RequestJoinKingOfBattle()
    {
        string strcmd = TMTools.GetStringWithSplitStr(":", AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID);
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_JOIN, strcmd);
    }

    /// <summary>
    /// 战盟战报名响应
    /// </summary>
    public static void RespondJoinKingOfBattle(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
    {
        int result = AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[0]);
        // A result of 0 is success. Each negative code tested below shows its own hint, and any
        // other code shows nothing.
        if (result == 0)//0成功
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BAOMINGCHENGGONG5191"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            // The success hint shows regardless. The sign-up flag and the window refreshes are
            // skipped when no page info is cached.
            if (FightTeamFightData != null)
            {
                FightTeamFightData.FightTeamIsSignUp = true;

                var instance = AldaRix.GameEngine.GameUIFrameLogic.GetInstance();
                var uiInstance = instance.GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ActivityFightTeamFightUI) as ActivityFightTeamFightUILogic;
                // Each window is refreshed only when it exists and is currently open; nothing is
                // pushed to closed ones.
                if (uiInstance != null && uiInstance.isOpen())
                {
                    uiInstance.SetData(FightTeamFightData);
                }
                // The activity list row for ZhanMengZhanChang is redrawn too, with an empty extra
                // argument.
                var actityUI = instance.GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic) as ActityBaseUILogic;
                if (actityUI != null && actityUI.isOpen())
                {
                    actityUI.UpdateTheItem(AldaRix.GameEngine.Logic.ActivityTeamType.ZhanMengZhanChang, string.Empty);
                }
            }
        }
        else if (result == FightTeamFightManager.GongNengNotOpen)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI5192"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (result == FightTeamFightManager.OnlyBangZhu)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHIYOUBANGZHUKEYI5193"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (result == FightTeamFightManager.NotInSignUpTime)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BUZAIBAOMINGSHIJIAN5194"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (result == FightTeamFightManager.LackJoinTime)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHANMENGCHUANGJIANWEIMAN5195"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (result == FightTeamFightManager.RepeatSignUp)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BUKEZHONGFUBAOMING5196"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (result == FightTeamFightManager.FactionNotExist)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BUCUNZAIDEZHANMENG5197"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (result == FightTeamFightManager.BHZiJinNotEnough) {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHANMENGJIJINBUZU5198"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
    }
    /// <summary>
    /// 进入战盟战请求
    /// </summary>
    public static void RequestEnterKingOfBattle()
    {
        string strcmd = TMTools.GetStringWithSplitStr(":", AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID);
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_KINGOFBATTLE_ENTER, strcmd);
    }

    /// <summary>
    /// 进入战盟战响应
    /// </summary>
    public static void RespondEnterKingOfBattle(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
    {
        int result = AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(e.fields[0]);
        // A successful enter needs no action here. Only the failure codes tested below produce
        // hints, and other codes are ignored.
        if (result == 0)//0成功
        {
            return;
        }
        else if (result == FightTeamFightManager.NOTSIGNUP)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_SUOZAIMENGZHUWEIBAO5199"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (result == FightTeamFightManager.NOENEMY)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BENLUNLUNKONGWUXU5200"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (result == FightTeamFightManager.NotInCombatTime)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HUODONGSHIJIANMEIKAI5201"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (result == FightTeamFightManager.CombatTimeOver)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BENLUNZHANDOUYIJIE5202"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        //公共
        else if (result == FightTeamFightManager.GongNengNotOpen)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI5203"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (result == FightTeamFightManager.LackJoinTime)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_CANJIAZHANMENGWEIMAN5204"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (result == FightTeamFightManager.FactionNotExist)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BUCUNZAIDEZHANMENG5205"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
    }

    /// <summary>
    /// Created on first use and reused for every later prompt. Its click opens the battle window
    /// through TMUITool.UI.
    /// </summary>
    static UIEventListener.VoidDelegate fightTeamNotifyCallbackAction;
    /// <summary>
    /// Tip callback for KingOfBattleCombat. The prompt appears only while the tip item is active
    /// and the current map's scene class is Normal; on maps of any other class it stays silent.
    /// </summary>
    private static void JoinKingOfBattleActivity(int type, AldaRix.GameEngine.Logic.ActivityTipItem args)
    {
        if (args.IsActive)
        {
            var mapUIClass = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
            if (mapUIClass == AldaRix.GameFramework.Logic.SceneUIClasses.Normal)
            {
                string message = Localization.Get("STR_ZHANMENGZHANCHANGKAISHI5206");
                if (fightTeamNotifyCallbackAction == null)
                {
                    fightTeamNotifyCallbackAction = new UIEventListener.VoidDelegate(
                        (g) =>
                        {
                            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ActivityFightTeamFightUI, true, false, true, true, null);
                        });
                }
                // The cached delegate is passed as the button callback, with the STR_Tips_ChaKan
                // text as its label.
                TMUITool.MessageBox(message, fightTeamNotifyCallbackAction, null, Localization.Get("STR_Tips_ChaKan"), string.Empty, true, -1, null, null, true);
            }
        }
    }

    /// <summary>
    /// Registers JoinKingOfBattleActivity for KingOfBattleCombat tips. Pair each call with
    /// UnRegJoinFightRedPoint, which removes the same static handler.
    /// </summary>
    public static void RegJoinFightRedPoint()
    {
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(AldaRix.GameFramework.Logic.ActivityTipTypes.KingOfBattleCombat, JoinKingOfBattleActivity);
    }

    public static void UnRegJoinFightRedPoint()
    {
        AldaRix.GameEngine.Logic.ActivityTipManager.UnRegActivityTipItem(AldaRix.GameFramework.Logic.ActivityTipTypes.KingOfBattleCombat, JoinKingOfBattleActivity, true);
    }
}
