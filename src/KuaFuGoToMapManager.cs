/*
 * Manages one pending request to move into a cross-server map, using static state.
 * RequestToKuaFuMAP records the target map and activity, asks the server for the cross-server
 * conditions and arms a 10-second reset. RespondTOMAP then consumes the recorded target, checks
 * the scene, the role level and the condition data, and sends the move only when every check
 * passes. Each failing path that calls actLevan ends in ClearData, which zeroes the shared state,
 * and a successful send schedules ClearData again after 5 seconds. IsSending links the two steps,
 * so RespondTOMAP returns at once unless a request is outstanding.
 */
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using UnityEngine;
using AldaRix.GameFramework.Logic;

public class KuaFuGoToMapManager
{
    /// <summary>
    /// True from a request until RespondTOMAP takes it or ClearData runs; the private setter keeps
    /// every write inside this class.
    /// </summary>
    public static bool IsSending { get; private set; }

    public static int ToMapCode { get; private set; }

    /// <summary>
    /// Holds -1 when the caller gives no activity, but ClearData sets it to 0, not back to -1.
    /// </summary>
    public static int FromActivityID { get; private set; }

    static EventHandler handle_RequestKuaFuMapFail;

    static Action actReqTimeOut;

    /// <summary>
    /// 申请到指定跨服地图
    /// </summary>
    public static void RequestToKuaFuMAP(int mapCode, int activityID = -1)
    {
        // A request only starts from outside a cross-server map; on one, the call changes no state
        // and sends nothing.
        if (!Global.isKuaFuMap())
        {
            IsSending = true;
            ToMapCode = mapCode;
            FromActivityID = activityID;
            GameInstance.Game.SendRequestKuaFuCondition();

            // The timer is not tied to the reply, so 10 seconds later the state is reset whether
            // or not RespondTOMAP has run.
            UIHelper.DelayInvoke(10.0f, (_o, _e) =>
            {
                // 10s超时清空
                ClearData();
            });       
        }
    }

    public static void RespondTOMAP()
    {
        if (!IsSending) return;

        // Cleared before any check, so a second call for the same reply returns at the guard
        // above.
        IsSending = false;

        // The target is copied to a local and the shared value zeroed, so the checks below still
        // work on this request's map.
        int _mapCode = ToMapCode;
        ToMapCode = 0;

        Action actLevan = () =>
        {
            ClearData();
        };

        // The move may start from a cross-server map or from the two named scene UI classes;
        // anywhere else a hint is shown and the state is cleared.
        if (!Global.isKuaFuMap() &&
            Global.GetMapSceneUIClass() != SceneUIClasses.TongYong &&
            Global.GetMapSceneUIClass() != SceneUIClasses.ZhanMengLingDi)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGWUFA6965"));
            actLevan();
            return;
        }
        // A map code with no config row is dropped without a hint.
        SettingMapVO si = ConfigVO<SettingMapVO>.Instance.GetData(_mapCode);
        if (si == null)
        {
            actLevan();
            return;
        }
        int level = si.Level;
        if (Global.Data.roleData.Level < level)
        {
            Super.HintMainText(Localization.Get("STR_JIAOSEJIBIEBUGOU4284"));
            actLevan();
            return;
        }

        if (IsSending)
        {
            actLevan();
            return;
        }
        if (!KuaFuMainUILogic.kuaFuCondition.OperationsKuaFuIsOpen)
        {
            Super.HintMainText(Localization.Get("STR_WEIMIANPENGZHUANGTIAOJIAN2015"));
            return;
        }
        if (!KuaFuMainUILogic.kuaFuCondition.ConditionRoleCountEnough)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANFUWUQIWEI2016"));
            actLevan();
            return;
        }
        if (KuaFuMainUILogic.kuaFuCondition.MyZhiXianTaskFinish == 0)
        {
            Super.HintMainText(Localization.Get("STR_SHENYUANWEIMIANRENWU472"));
            actLevan();
            return;
        }
        if (!KuaFuMainUILogic.IsKuaFuOpen())
        {
            Super.HintMainText(Localization.Get("STR_SHENYUANWEIMIANWEIKAI2018"));
            actLevan();
            return;
        }
        // Runs the same travel checks as TransToMap in KuaFuNavigationUILogic, but each failure
        // also calls actLevan, and success schedules a delayed reset instead of closing a window.
        Action<int> actTransToMap = (_mapCode_) =>
        {
            if (Global.CloseLianZhanGuWu && _mapCode_ != 10 && _mapCode_ != 11 && _mapCode_ != 20 && _mapCode_ != 21)
            {
                Super.HintMainText(Localization.Get("STR_DITUSHANGWEIKAIFANG2250"));
                actLevan.Invoke();
                return;
            }
            if (PlayZone.GetInstance().scene.Leader.Action == GActions.ChuanGong)
            {
                Super.HintMainText(Localization.Get("STR_ZHENGZAILINGHUNCHUANDAO2251"));
                actLevan.Invoke();
                return;
            }
            var transInfo = ConfigVO<SettingMapVO>.Instance.GetData(_mapCode_);
            // 2000 is the fallback cost, used only when the target map has no config row.
            int nCostMoney = 2000;
            if (transInfo != null)
            {
                nCostMoney = transInfo.ShiJieChuanSong;
            }
            string strValue = ConfigSystemParam.GetSystemParamByName("VIPChuanSong");
            // True once the VIP level reaches the VIPChuanSong value: with the parameter "3", VIP
            // level 3 skips the gold check, while level 2 needs Money1 of at least the cost.
            bool canUseVipXueZan = VipManager.GetVIPLeve() < Convert.ToInt32(strValue) ? false : true;
            if (!canUseVipXueZan && nCostMoney > Global.Data.roleData.Money1)
            {
                Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA2249"));
                actLevan();
                return;
            }

            // A true result from OnPreChangeMap stops the move here, with no hint.
            if (PlayZone.OnPreChangeMap(_mapCode_, 0))
            {
                actLevan();
                return;
            }
            if (Global.Data.roleData.MapCode == _mapCode_ )
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_MA_SAME_MAP"));
                actLevan();
                return;
            }
            // Blocked only when the name-colour index from PK points is 2 or more and
            // UIHelper.CanTransMap refuses the target map.
            bool _invilidTransMap = (Global.GetNameColorIndexByPKPoints(Global.Data.roleData.PKPoint) >= 2)
                                    && !UIHelper.CanTransMap(_mapCode_);
            if (_invilidTransMap)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANHONGMINGWUFA2252"));
                actLevan();
                return;
            }
                        
            // 停止自动战斗
            Global.Data.GameScene.StopAutoFollowFight();

            SystemHelpMgr.OnAction(UIObjIDs.WorldMapTrans, HelpStateEvents.Clicked, _mapCode_);

            GameInstance.Game.SpriteGotToMap(_mapCode_);
            
            //清除存储的数据
            if (Global.Data.PortableGoodsDataList != null && Global.Data.PortableGoodsDataList.Count > 0)
            {
                Global.Data.PortableGoodsDataList.Clear();
            }

            // After the send, the shared state is kept for 5 seconds and then reset.
            UIHelper.DelayInvoke(5.0f, (_o, _e) =>
            {
                ClearData();
            });            
        };

        if (actTransToMap != null)
            actTransToMap(_mapCode);
    }

    /// <summary>
    /// Passing false keeps FromActivityID while still clearing the flag and the target map.
    /// </summary>
    public static void ClearData(bool isClearActivityID = true)
    {
        IsSending = false;
        ToMapCode = 0;
        if (isClearActivityID)
        {
            FromActivityID = 0;
        }
    }
}
