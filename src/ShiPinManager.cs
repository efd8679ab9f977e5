/*
 * Client-side helper for the ornament system, with no instance state. Request methods serialize a
 * packet with DataHelperEx and send it through GameUIFrameLogic. The matching Respond methods
 * decode the reply and pass its error code to ErrorCodeHandler. Only on success do they update the
 * role data cached in Global.Data.roleData, refresh the ShiPinZhuangPeiUILogic window if it is
 * open, and call CheckAndShowRedPoint, which recomputes the red-dot tip from that same cached
 * state. A second group of methods reads ShiPin config VOs to turn a GoodsData's Forge_level,
 * AppendPropLev and Jewellist into property dictionaries and a combat-force number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AldaRix.Common;
using AldaRix.GameEngine;
using Server.Data;
using UnityEngine;
using AldaRix.GameEngine.Network;
using Mellalia.Contract.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

/// <summary>
/// Every member is static, so all callers share the ornament state kept in Global.Data.roleData:
/// OrnamentGoodsList, OrnamentHoleInfoList and LingWenOfOrnament.
/// </summary>
public class ShiPinManager
{
    /// <summary>
    /// Holds one entry parsed from a Jewellist string by ParseRandomProperty. The dictionary that
    /// ParseRandomProperty returns is keyed by the entry's id field.
    /// </summary>
    public class ShiPinRandomeProperty
    {
        /// <summary>
        /// Second comma-separated field of an entry; it stays 0 when that field does not parse as
        /// an int.
        /// </summary>
        public int quality;
        /// <summary>
        /// Third field of an entry. GetShiPinCombatForce multiplies it by the matching
        /// SuiJiShuXingVO.Zhanli.
        /// </summary>
        public float value;
    }


    /// <summary>
    /// Result of CanLevelUp. Only the first failing check is reported, in this order: MaxLevel,
    /// CanNotMaxThanRoleLv, NeedJinBi, NeedPowderOfOrnament.
    /// </summary>
    public enum LevelUpCondition
    {
        None = 0,
        CanLevelUp,
        MaxLevel,
        CanNotMaxThanRoleLv,
        NeedJinBi,
        NeedPowderOfOrnament,
    }

    /// <summary>
    /// Result of CanGradeUp. NeedGoods also sets that method's out goodsId to the first goods that
    /// is short.
    /// </summary>
    public enum GradeUpCondition
    {
        None = 0,
        CanGradeUp,
        MaxGrade,
        NeedJinBi,
        NeedGoods,
    }

    /// <summary>
    /// Cast to int and sent as nType in the recycle request built by RequestHuiShou.
    /// </summary>
    public enum HuiShouType
    {
        BeiBao = 0,
        CangKu = 1,
    }

    /// <summary>
    ///     获取所有饰品
    /// </summary>
    /// <returns></returns>
	public static ListView<GoodsData> GetAllShiPin( List<long> dbIDList = null, List<int> goodIDList = null)
    {
		// Scans the role's GoodsDataList and returns, in list order, the items that pass every
		// filter: not null, Using == 0, Site == 0, and a GoodVO exists whose Categoriy is 720.
		// When dbIDList is null nothing more is excluded. An empty or null GoodsDataList gives an
		// empty list, never null.
		ListView<GoodsData> ret = new ListView<GoodsData>();
        if (null != Global.Data.roleData.GoodsDataList && Global.Data.roleData.GoodsDataList.Count > 0)
        {
            foreach (GoodsData item in Global.Data.roleData.GoodsDataList)
            {
                if (null == item)
                    continue;

                // 饰品不处于使用中的才能添加
                if (item.Using != 0)
                    continue;
                if (item.Site != 0)
                    continue;

                GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(item.GoodsID);
                if (null != goodsVo)
                {
                    // Items whose GoodsID has no GoodVO are dropped as well as items of any other
                    // category.
                    if (goodsVo.Categoriy == 720)
                    {
                        // 过滤指定的dbIDList列表
                        if (null != dbIDList)
                        {
                            // goodIDList is only consulted inside this branch. Passing goodIDList
                            // with a null dbIDList therefore filters nothing. Example: with
                            // dbIDList {5} and goodIDList {100}, an item with Id 7 and GoodsID 100
                            // is excluded, and so is an item with Id 5 and any GoodsID.
                            bool curStateIn = dbIDList.Contains(item.Id);
                            // 记数的优先级高于DBID列表
                            if (null != goodIDList && goodIDList.Contains(item.GoodsID))
                                continue;
                            if (curStateIn)
                            {
                                continue;
                            }
                        }
                        ret.Add(item);
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns true only for ERR_OrnamentSys_SUCCESS; every other code returns false. Most codes
    /// first show a localized hint through Super.HintMainText. Some listed codes and any code
    /// missing from the switch return false silently. Response handlers use the result to decide
    /// whether to touch cached role data.
    /// </summary>
    public static bool ErrorCodeHandler(int errorCode)
    {
        switch ((ErrCode_OrnamentSys)errorCode)
        {
            case ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS:
                return true;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_System_NotOpen:
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI470"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_DBError:
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Param_Error:
            case ErrCode_OrnamentSys.ERR_OrnamentSys_ConfigError:
            case ErrCode_OrnamentSys.ERR_OrnamentSys_OnlyInGame:
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_UnLockHole_CaoWeiNotExist:
                Super.HintMainText(Localization.Get("STR_CAOWEIBUCUNZAIJIE471"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_UnLockHole_CaoWeiIsUnLocked:
                Super.HintMainText(Localization.Get("STR_CAOWEIYIJINGJIESUO472"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_UnLockHole_MoneyNotEnough:
                Super.HintMainText(Localization.Get("STR_JINBIBUZUJIESUO473"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_UnLockHole_RoleLevelNotEnough:
                Super.HintMainText(Localization.Get("STR_QINGXIANTISHENGDENGJI474"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Inlay_CaoWeiIsNotOpen:
                Super.HintMainText(Localization.Get("STR_CAOWEISHANGWEIJIESUO475"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Inlay_OrnamentNotExist:
                Super.HintMainText(Localization.Get("STR_BUCUNZAIDESHIPIN476"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Inlay_OrnamentForbidXiangQian:
                Super.HintMainText(Localization.Get("STR_WUFAZHUANGPEIXIANGTONG477"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Inlay_CaoWeiNotExist:
                Super.HintMainText(Localization.Get("STR_BUCUNZAIDECAOWEI478"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Inlay_SameNameXiangQian:
                Super.HintMainText(Localization.Get("STR_WUFAZHONGFUXIANGQIAN479"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Inlay_MustXiangQianGoods:
                Super.HintMainText(Localization.Get("STR_ZHINENGXIANGQIANSHIPIN480"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_TakeOff_OrnamentNotInBag:
            case ErrCode_OrnamentSys.ERR_OrnamentSys_TakeOff_OrnamentNotExist:
                Super.HintMainText(Localization.Get("STR_SHIPINBUZAIBEIBAO481"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_TakeOff_BagIsFull:
                Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGXIAN482"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_LevelUp_OrnamentNotExist:
                Super.HintMainText(Localization.Get("STR_CICAOWEIMEIYOUXIANG483"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_LevelUp_BagIsFull:
                
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_UpGrade_HoleIsNotUnLock:
                Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGXIAN2697"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_LevelUp_HoleIsNotUnLock:
                Super.HintMainText(Localization.Get("STR_WEIJIESUODECAOWEI484"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_LevelUp_MoneyNotEnough:
                Super.HintMainText(Localization.Get("STR_JINBIBUZUSHENGJI6207"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_LevelUp_CleavageValueNotEnough:
                Super.HintMainText(Localization.Get("STR_YIJINGMANJIWUXU485"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_LevelUp_RoleLevelMaxed:
                Super.HintMainText(Localization.Get("STR_RENWUDENGJIXIANZHI486"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_LevelUp_CleavageValueNotEnough2:
                Super.HintMainText(Localization.Get("STR_LINGWENBUZUSHENGJI487"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_GradeUp_GoodsNotEnough:
            case ErrCode_OrnamentSys.ERR_OrnamentSys_GradeUp_MaxGradeOrnament:
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_LevelUp_ConfigError:
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_GradeUp_CleavageValueNotEnough:
                Super.HintMainText(Localization.Get("STR_LINGWENBUZUCAOZUO488"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_GradeUp_CleavageValueNotEnough2:
                Super.HintMainText(Localization.Get("STR_JINBIBUZUCAOZUO489"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_GradeUp_MaxPhaseOrnament:
                Super.HintMainText(Localization.Get("STR_YIJINGMANJIEWUXU490"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Replace_OrnamentValueIsZero:
            case ErrCode_OrnamentSys.ERR_OrnamentSys_GradeUp_ConfigError:
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Recycling_GoodsNotExist:
                Super.HintMainText(Localization.Get("STR_HUISHOUSHIBAIBUCUN491"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Recycling_GoodsMaximum:
                Super.HintMainText(Localization.Get("STR_HUISHOUSHIBAICHAOCHU492"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Recycling_AwardBagIsFull:
                Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGXIAN2697"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Recycling_GoodsIsUsed:
                Super.HintMainText(Localization.Get("STR_SHIPINBEISHIYONGHUI493"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Recycling_MustOrnamentGoods:
                Super.HintMainText(Localization.Get("STR_ZHINENGHUISHOUSHIPIN494"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ErrCode_OrnamentSys.ERR_OrnamentSys_Inlay_SameNameXiangQian2:
                Super.HintMainText(Localization.Get("STR_YIXIANGQIANXIANGTONGDE495"), 0, MainHintLogic.HintIconType.Goods);
                break;
        }
        return false;
    }

    /// <summary>
    /// Returns a message string instead of showing a hint. Success and any code missing from the
    /// switch both yield string.Empty, so an empty result alone does not tell the two apart.
    /// </summary>
    public static string ErrorCodeHandler_ErrCode_TTOO(int errorcode)
    {
        string message = string.Empty;
        switch ((ErrCode_TTOO)errorcode)
        {
            case ErrCode_TTOO.ERR_TTOO_SUCCESS:
                message = string.Empty;
                break;
            case ErrCode_TTOO.ERR_TTOO_SYSTEM_NOT_OPEN:
                message = Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444");
                break;
            case ErrCode_TTOO.ERR_TTOO_SYSTEM_PARAM_ERROR:
                message = Localization.Get("STR_SHURUCANSHUCUOWU341");
                break;
            case ErrCode_TTOO.ERR_TTOO_SERVER_CONFIG_ERROR:
                message = Localization.Get("STR_FUWUQIDUANPEIZHI496");
                break;
            case ErrCode_TTOO.ERR_TTOO_MONEY_NOT_ENOUGH:
                message = Localization.Get("STR_HUOBIBUZU4708");
                break;
            case ErrCode_TTOO.ERR_TTOO_CAN_NOT_HOLD_GOODS:
                message = Localization.Get("STR_CANGKUKONGJIANBUZU497");
                break;
            case ErrCode_TTOO.ERR_TTOO_SERVER_OPERATION_ERROR:
                message = Localization.Get("STR_FUWUQICHULICUO498");
                break;
        }
        return message;
    }
    /// <summary>
    /// Linear search of OrnamentGoodsList by database Id, returning the first match. It returns
    /// null when Global.Data, roleData or the list is null, or when no entry matches.
    /// RespondShengJi and RespondShengXing use it to find the cached item to update.
    /// </summary>
    public static GoodsData GetOrnamentFromBagList(long dbID)
    {
        if (null == Global.Data || null == Global.Data.roleData)
        {
            return null;
        }
        if (null != Global.Data.roleData.OrnamentGoodsList)
        {
            for (int i = 0, max = Global.Data.roleData.OrnamentGoodsList.Count; i < max; i++)
            {
                if (Global.Data.roleData.OrnamentGoodsList[i].Id == dbID)
                {
                    return Global.Data.roleData.OrnamentGoodsList[i];
                }
            }
        }
        return null;
    }
	/// <summary>
	/// Same search as GetOrnamentFromBagList but keyed by GoodsID. If several cached ornaments
	/// share a GoodsID, only the earliest in the list is returned.
	/// </summary>
	public static GoodsData GetOrnamentFromBagListByGoodsID(int goodsID)
	{
		if (null == Global.Data || null == Global.Data.roleData)
		{
			return null;
		}
		if (null != Global.Data.roleData.OrnamentGoodsList)
		{
			for (int i = 0, max = Global.Data.roleData.OrnamentGoodsList.Count; i < max; i++)
			{
				if (Global.Data.roleData.OrnamentGoodsList[i].GoodsID == goodsID)
				{
					return Global.Data.roleData.OrnamentGoodsList[i];
				}
			}
		}
		return null;
	}
    /// <summary>
    /// Creates OrnamentGoodsList on first use. There is no duplicate check, so adding the same
    /// GoodsData twice stores it twice.
    /// </summary>
    public static void AddToOrnamentBagList(GoodsData gd)
    {
        if (null == Global.Data || null == Global.Data.roleData)
        {
            return;
        }
        if (null == Global.Data.roleData.OrnamentGoodsList)
        {
            Global.Data.roleData.OrnamentGoodsList = new List<GoodsData>() { gd };
        }
        else
        {
            Global.Data.roleData.OrnamentGoodsList.Add(gd);
        }
    }
    /// <summary>
    /// List.Remove drops only the first element equal to gd and does nothing when gd is absent or
    /// the list is null.
    /// </summary>
    public static void RemoveFromOrnamentBagList(GoodsData gd)
    {
        if (null == Global.Data || null == Global.Data.roleData)
        {
            return;
        }
        if (null != Global.Data.roleData.OrnamentGoodsList)
        {
            Global.Data.roleData.OrnamentGoodsList.Remove(gd);
        }
    }

    /// <summary>
    /// Matches on each hole's nIndex field, not on its position in the list, so the list may be
    /// sparse or unordered. Returns null for a null list or an index with no match.
    /// </summary>
    public static SOrnamentSys_HoleInfo GetHoleInfoByIdx(List<SOrnamentSys_HoleInfo> listHoleInfo, int idx)
    {
        if (null != listHoleInfo)
        {
            for (int i = 0; i < listHoleInfo.Count; i++)
            {
                if (listHoleInfo[i].nIndex == idx)
                {
                    return listHoleInfo[i];
                }
            }
        }
        return null;
    }

    public static void RequestOranmentInfo(int roleID)
    {
        SOrnamentSys_GetOranmentInfoInPlayer req = new SOrnamentSys_GetOranmentInfoInPlayer()
        {
            nRoleID = roleID
        };
        // The request carries only the role id. RespondOranmentInfo answers it and hides the
        // net-waiting indicator shown here.
        byte[] bytesData = DataHelperEx.ObjectToBytes<SOrnamentSys_GetOranmentInfoInPlayer>(req);

        Super.ShowNetWaiting(null, false);  // 在请求饰品详细信息时,去掉时间控制
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CTOS_OrnamentSys_GetOranmentInfoInPlayer, bytesData);
    }

    public static void RespondOranmentInfo(MUSocketConnectEventArgs e)
    {
        // The waiting indicator is hidden before the error check, so it clears whether or not the
        // reply reports success.
        Super.HideNetWaiting();

        SOrnamentSys_OranmentInfoPlayer ret = DataHelperEx.BytesToObject<SOrnamentSys_OranmentInfoPlayer>(e.bytesData, 0, e.bytesData.Length);
        if (ErrorCodeHandler(ret.nErrCode))
        {
            // Hole mini info is merged into the cache before the window refresh and the red-point
            // check. CanEquipShiPin reads OrnamentHoleInfoList, so reversing the order would
            // compute the red point from stale holes.
            UpdateRoleAllHoleMiniInfo(ret.listHoleInfo);

            ShiPinZhuangPeiUILogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei) as ShiPinZhuangPeiUILogic;
            if (null != instance && instance.isOpen())
            {
                instance.RefreshEquipShiPin(ret);
            }
            
            ShiPinManager.CheckAndShowRedPoint();
        }
    }

    public static void RespondLingWenOfOranment(MUSocketConnectEventArgs e)
    {
        // A null decode result is ignored. Replies for a role other than the current one change
        // nothing.
        SOrnamentSys_UpdateLingWenOfOranment ret = DataHelperEx.BytesToObject<SOrnamentSys_UpdateLingWenOfOranment>(e.bytesData, 0, e.bytesData.Length);
        if (null == ret)
            return;

        if (Global.Data.roleData.RoleID == ret.nRoleID)
        {
            // The hint shows the new value minus FairyLingJingMoney, and only when that difference
            // is positive. The stored LingWenOfOrnament is then overwritten with the server value
            // whatever the comparison gave.
            if (Global.Data.roleData.FairyLingJingMoney < ret.nLingWenMoneyValue)
            {
                Super.HintMainText(Localization.Get("STR_HUODELINGWEN499") + (ret.nLingWenMoneyValue - Global.Data.roleData.FairyLingJingMoney), 0, MainHintLogic.HintIconType.Goods);
            }

            Global.Data.roleData.LingWenOfOrnament = ret.nLingWenMoneyValue;

            UIGlobal.RefreshHuoBi();

            // Level-up and grade-up checks read the role's owned currency counts, so the red point
            // is recomputed after the balance changes.
            ShiPinManager.CheckAndShowRedPoint();
        }
    }

    public static void RequestUnLockHole(int roleID, int lanWeiIdx)
    {
        SOrnamentSys_UnLockHole req = new SOrnamentSys_UnLockHole()
        {
            nRoleID = roleID,
            nHoleIndex = lanWeiIdx,
        };
        byte[] bytesData = DataHelperEx.ObjectToBytes<SOrnamentSys_UnLockHole>(req);

        // Fire-and-forget send; the outcome arrives through RespondUnLockHole.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CTOS_OrnamentSys_UnLockHole, bytesData);
    }

    public static void RespondUnLockHole(MUSocketConnectEventArgs e)
    {
        SOrnamentSys_UnLockHole_Ret ret = DataHelperEx.BytesToObject<SOrnamentSys_UnLockHole_Ret>(e.bytesData, 0, e.bytesData.Length);
        if (ErrorCodeHandler(ret.nErrCode))
        {
            UpdateRoleAllHoleMiniInfo(ret.listHoleInfo);

            ShiPinZhuangPeiUILogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei) as ShiPinZhuangPeiUILogic;
            if (null != instance && instance.isOpen())
            {
                // The window's RefreshEquipShiPin takes a full SOrnamentSys_OranmentInfoPlayer.
                // The reply's hole list is wrapped in one with a success code so the same refresh
                // path serves every operation.
                SOrnamentSys_OranmentInfoPlayer dummyData = new SOrnamentSys_OranmentInfoPlayer()
                {
                    listHoleInfo = ret.listHoleInfo,
                    nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS,
                };
                instance.RefreshEquipShiPin(dummyData);
            }

            ShiPinManager.CheckAndShowRedPoint();
        }
    }

    public static void RequestOrnamentInlay(int roleID, int lanWeiIdx, long dbID)
    {
        SOrnamentSys_Inlay req = new SOrnamentSys_Inlay()
        {
            nRoleID = Global.Data.RoleID,
            nHoleIndex = lanWeiIdx,
            nOrnmentDBID = dbID,
        };
        byte[] bytesData = DataHelperEx.ObjectToBytes<SOrnamentSys_Inlay>(req);

        // The hole index and the item's database id identify the inlay. The result arrives through
        // RespondOrnamentInlay.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CTOS_OrnamentSys_Inlay, bytesData);
    }

    public static void RespondOrnamentInlay(MUSocketConnectEventArgs e)
    {
        SOrnamentSys_Inlay_Ret ret = DataHelperEx.BytesToObject<SOrnamentSys_Inlay_Ret>(e.bytesData, 0, e.bytesData.Length);
        if (ErrorCodeHandler(ret.nErrCode))
        {
            UpdateRoleAllHoleMiniInfo(ret.listHoleInfo);
            // The success hint is shown even when the ZhuangPei window is closed; only the refresh
            // depends on the window being open.
            Super.HintMainText(Localization.Get("STR_ZHUANGPEICHENGGONG500"), 0, MainHintLogic.HintIconType.Goods);

            ShiPinZhuangPeiUILogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei) as ShiPinZhuangPeiUILogic;
            if (null != instance && instance.isOpen())
            {
                SOrnamentSys_OranmentInfoPlayer dummyData = new SOrnamentSys_OranmentInfoPlayer()
                {
                    listHoleInfo = ret.listHoleInfo,
                    nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS,
                };
                instance.RefreshEquipShiPin(dummyData);
            }

            ShiPinManager.CheckAndShowRedPoint();
        }
    }

    public static void RequestOrnamentTakeOff(int roleID, int lanWeiIdx)
    {
        SOrnamentSys_TakeOff req = new SOrnamentSys_TakeOff()
        {
            nRoleID = roleID,
            nHoleIndex = lanWeiIdx,
        };
        byte[] bytesData = DataHelperEx.ObjectToBytes<SOrnamentSys_TakeOff>(req);

        // The result arrives through RespondOrnamentTakeOff.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CTOS_OrnamentSys_TakeOff, bytesData);
    }

    public static void RespondOrnamentTakeOff(MUSocketConnectEventArgs e)
    {
        SOrnamentSys_TakeOff_Ret ret = DataHelperEx.BytesToObject<SOrnamentSys_TakeOff_Ret>(e.bytesData, 0, e.bytesData.Length);
        if (ErrorCodeHandler(ret.nErrCode))
        {
            // After a take-off the cache reflects the reply's holes, so the emptied hole has goods
            // id 0 and DBID 0. CanEquipShiPin counts such a hole as free.
            UpdateRoleAllHoleMiniInfo(ret.listHoleInfo);
            Super.HintMainText(Localization.Get("STR_XIEXIACHENGGONGSHIPIN501"), 0, MainHintLogic.HintIconType.Goods);

            ShiPinZhuangPeiUILogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei) as ShiPinZhuangPeiUILogic;
            if (null != instance && instance.isOpen())
            {
                SOrnamentSys_OranmentInfoPlayer dummyData = new SOrnamentSys_OranmentInfoPlayer()
                {
                    listHoleInfo = ret.listHoleInfo,
                    nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS,
                };
                instance.RefreshEquipShiPin(dummyData);
            }

            ShiPinManager.CheckAndShowRedPoint();
        }
    }

    public static void RequestShengJi(int roleID, int lanWeiIdx)
    {
        SOrnamentSys_LevelUp req = new SOrnamentSys_LevelUp()
        {
            nRoleID = roleID,
            nHoleIndex = lanWeiIdx,
        };
        byte[] bytesData = DataHelperEx.ObjectToBytes<SOrnamentSys_LevelUp>(req);

        // Level-up request for the item in the given hole. RespondShengJi applies the result.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CTOS_OrnamentSys_LevelUp, bytesData);
    }

    public static void RespondShengJi(MUSocketConnectEventArgs e)
    {
        SOrnamentSys_LevelUp_Ret ret = DataHelperEx.BytesToObject<SOrnamentSys_LevelUp_Ret>(e.bytesData, 0, e.bytesData.Length);
        if (ErrorCodeHandler(ret.nErrCode))
        {
            // The reply names the hole that changed. Its item's new nLevel is copied into the
            // matching cached GoodsData, found by database id, so CanLevelUp and the property and
            // combat-force calculations see the new Forge_level. This reply is not merged into
            // OrnamentHoleInfoList.
            SOrnamentSys_HoleInfo holeInfo = ShiPinManager.GetHoleInfoByIdx(ret.listHoleInfo, ret.nHoleIndex);
            if (null != holeInfo && null != holeInfo.ItemInfo)
            {
                GoodsData bagItemInfo = ShiPinManager.GetOrnamentFromBagList(holeInfo.ItemInfo.nDBID);
                bagItemInfo.Forge_level = holeInfo.ItemInfo.nLevel;
            }
            Super.HintMainText(Localization.Get("STR_SHIPINSHENGJICHENGGONG502"), 0, MainHintLogic.HintIconType.Goods);

            ShiPinZhuangPeiUILogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei) as ShiPinZhuangPeiUILogic;
            if (null != instance && instance.isOpen())
            {
                SOrnamentSys_OranmentInfoPlayer dummyData = new SOrnamentSys_OranmentInfoPlayer()
                {
                    listHoleInfo = ret.listHoleInfo,
                    nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS,
                };
                instance.RefreshEquipShiPin(dummyData);

                // 播放成功动效
                instance.PlayLevelUpSucessEffect();
            }

            ShiPinManager.CheckAndShowRedPoint();
        }
        else
        {
            // 饰品升级失败
            ShiPinZhuangPeiUILogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei) as ShiPinZhuangPeiUILogic;
            // On any failure code the window's automatic level-up is stopped, so repeated requests
            // do not continue after a failure.
            if (null != instance && instance.isOpen())
            {
                instance.StopAutoShengJi();
            }
        }
    }

    public static void RequestShengXing(int roleID, int lanWeiIdx)
    {
        SOrnamentSys_GradeUp req = new SOrnamentSys_GradeUp()
        {
            nRoleID = roleID,
            nHoleIndex = lanWeiIdx,
        };
        byte[] bytesData = DataHelperEx.ObjectToBytes<SOrnamentSys_GradeUp>(req);

        // Grade-up request for the item in the given hole. RespondShengXing applies the result.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CTOS_OrnamentSys_GradeUp, bytesData);
    }

    public static void RespondShengXing(MUSocketConnectEventArgs e)
    {
        SOrnamentSys_GradeUpUp_Ret ret = DataHelperEx.BytesToObject<SOrnamentSys_GradeUpUp_Ret>(e.bytesData, 0, e.bytesData.Length);
        if (ErrorCodeHandler(ret.nErrCode))
        {
            // The new nGrade is copied into the cached item's AppendPropLev. That field drives
            // CanGradeUp, GetMaxJieShu comparisons, stage properties and combat force.
            SOrnamentSys_HoleInfo holeInfo = ShiPinManager.GetHoleInfoByIdx(ret.listHoleInfo, ret.nHoleIndex);
            if (null != holeInfo && null != holeInfo.ItemInfo)
            {
                GoodsData bagItemInfo = ShiPinManager.GetOrnamentFromBagList(holeInfo.ItemInfo.nDBID);
                bagItemInfo.AppendPropLev = holeInfo.ItemInfo.nGrade;
            }

            ShiPinZhuangPeiUILogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei) as ShiPinZhuangPeiUILogic;
            if (null != instance && instance.isOpen())
            {
                SOrnamentSys_OranmentInfoPlayer dummyData = new SOrnamentSys_OranmentInfoPlayer()
                {
                    listHoleInfo = ret.listHoleInfo,
                    nErrCode = (int)ErrCode_OrnamentSys.ERR_OrnamentSys_SUCCESS,
                };
                instance.RefreshEquipShiPin(dummyData);

                // 播放成功动效
                instance.OnGradeUpSucessEffect(holeInfo);
            }

            ShiPinManager.CheckAndShowRedPoint();
        }
    }




    public static void RequestHuiShou(int roleID, List<long> dbList, HuiShouType type)
    {
        SOrnamentSys_CallBack req = new SOrnamentSys_CallBack()
        {
            nRoleID = roleID,
            listItemDBID = dbList,
            nType = (int)type,
        };
        byte[] bytesData = DataHelperEx.ObjectToBytes<SOrnamentSys_CallBack>(req);

        // dbList carries the database ids of the items to recycle. The reply goes to
        // RespondHuiShou.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_CTOS_OrnamentSys_CallBack, bytesData);
    }

    public static void RespondHuiShou(MUSocketConnectEventArgs e)
    {
        // isRecoving is cleared before decoding, so the recycle window leaves its busy state even
        // when the reply decodes to null.
        ShiPinHuiShouUILogic huiShouWin = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShiPin_HuiShou) as ShiPinHuiShouUILogic;
        if (null != huiShouWin && huiShouWin.isOpen())
        {
            huiShouWin.isRecoving = false;
        }

        SOrnamentSys_CallBack_Ret ret = DataHelperEx.BytesToObject<SOrnamentSys_CallBack_Ret>(e.bytesData, 0, e.bytesData.Length);
        if (null == ret)
            return;
        if (null != huiShouWin && huiShouWin.isOpen())
        {
            // The window is told the raw error code before any hint or award processing.
            huiShouWin.OnHuiShouOver((ErrCode_OrnamentSys)ret.nErrCode);
        }

        // A full award bag gets its own hint here instead of going through ErrorCodeHandler, which
        // would show a different key.
        if (ret.nErrCode == (int)ErrCode_OrnamentSys.ERR_OrnamentSys_Recycling_AwardBagIsFull)
        {
            Super.HintMainText(Localization.Get("STR_BEIBAOKONGWEIBUZU2"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ShiPinManager.ErrorCodeHandler(ret.nErrCode))
        {
            List<OramentRetGoods> retGoods = ret.listRetGoods;
            if (null != retGoods && retGoods.Count > 0)
            {
                var itr = retGoods.GetEnumerator();
                var data = new NotifyMsgWithGoodsData();
                data.goodsDataList = new List<GoodsData>();
                // The ShiPinRecycleShow system param is split with '|' and ',' into a
                // GoodsID-to-amount map. Returned goods listed there are folded into one powder
                // total instead of being shown as items. Example: nOrnamentPowderValue 50 plus 3
                // of a listed goods mapped to 10 gives a total of 80. Goods not in the map become
                // separate GoodsData entries with their own count and binding.
                Dictionary<int, int> dic = UIHelper.GetSplitDic(ConfigSystemParam.GetSystemParamByName("ShiPinRecycleShow", true), '|', ',');
                int total = (int)ret.nOrnamentPowderValue;
                while (itr.MoveNext())
                {
                    if (dic.ContainsKey(itr.Current.GoodsID))
                    {
                        total += dic[itr.Current.GoodsID] * itr.Current.GoodsNum;
                    }
                    else
                    {
                        var goodData = new GoodsData();
                        goodData.GoodsID = itr.Current.GoodsID;
                        goodData.GCount = itr.Current.GoodsNum;
                        goodData.Binding = itr.Current.Binging;
                        data.goodsDataList.Add(goodData);
                    }
                }
                // The powder entry uses the goods id of the PowderOfOrnament currency and is added
                // only when the total is positive and the first key copied from the map is
                // positive.
                if (total > 0)
                {
                    var keys = new int[dic.Keys.Count];
                    dic.Keys.CopyTo(keys, 0);
                    if (keys[0] > 0)
                    {
                        var goods = new GoodsData();
                        goods.GoodsID = UIHelper.GetGoodIDByCurrencyType(AldaRix.GameEngine.Logic.MoneyTypes.PowderOfOrnament);
                        goods.GCount = total;
                        data.goodsDataList.Add(goods);
                    }

                    total = 0;
                }
                // The award tip is queued and the window opened only when the reply returned
                // goods. A powder value with an empty goods list shows no award window, though the
                // red point is still rechecked.
                PlayZone.GetInstance().AwardTipsDatas.Add(data);
                PlayZone.GetInstance().OpenAwardTipsWindow(true);
            }
            ShiPinManager.CheckAndShowRedPoint();
        }
    }
    public static void RespondOrnamentValue(MUSocketConnectEventArgs e)
    {
        // Replies for another role, or a null decode, are ignored.
        var result = DataHelperEx.BytesToObject<Mellalia.Contract.Data.SUPDATE_ORNAMENT_POWDER>(e.bytesData, 0, e.bytesData.Length);
        if (result == null || result.nRole != Global.Data.RoleID)
            return;
        long oldValue = Global.Data.roleData.LingWenOfOrnament;
        long newValue = result.nOrnamentPowder;
        Global.Data.roleData.LingWenOfOrnament = newValue;
        // Only a gain is announced. Example: old 100, new 130 shows the LingWen label followed by
        // " +30". A drop is stored silently.
        long curV = newValue - oldValue;
        if (curV > 0)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Localization.Get("STR_LINGWEN314"));
            sb.Append(" +");
            sb.Append(curV);
            Super.HintMainText(sb.ToString(), 0, MainHintLogic.HintIconType.Goods);
        }
        // The refresh receives 132, the same cost type CanLevelUp reads through
        // GetRoleOwnNumByCostType for its second cost.
        UIGlobal.RefreshHuoBi(132);
        ShiPinManager.CheckAndShowRedPoint();
    }


    #region 饰品升级状态
    /// <summary>
    /// 是否可以升级
    /// </summary>
    /// <param name="gd"></param>
    /// <returns></returns>
    public static LevelUpCondition CanLevelUp(GoodsData gd)
    {
        // Checks run in order, and the first failure wins. Example: at role level 30 an item at
        // Forge_level 30 returns CanNotMaxThanRoleLv even if GetMaxLevel is 50. Costs come from
        // the ShiPinLevelVO row for Forge_level + 1: cost type 8 against CostJinBi, then cost type
        // 132 against LingWenCost. A null gd returns None.
        if (null != gd)
        {
            // GetMaxLevel is the ShiPinLevelVO row count, so an item whose level equals that count
            // is treated as maxed.
            if (gd.Forge_level >= GetMaxLevel())
            {
                return LevelUpCondition.MaxLevel;
            }
            else if (gd.Forge_level >= Global.Data.roleData.Level)
            {
                return LevelUpCondition.CanNotMaxThanRoleLv;
            }
            else
            {
                ShiPinLevelVO levelVO = ShiPinLevelVO.GetDataByID(gd.Forge_level + 1);
                // When no config row exists for the next level, no cost is checked and CanLevelUp
                // is returned.
                if (null != levelVO)
                {
                    long haveJinBi = Global.GetRoleOwnNumByCostType(8); ;
                    if (haveJinBi < levelVO.CostJinBi)
                    {
                        return LevelUpCondition.NeedJinBi;
                    }
                    long haveLingWen = Global.GetRoleOwnNumByCostType(132); ;
                    if (haveLingWen < levelVO.LingWenCost)
                    {
                        return LevelUpCondition.NeedPowderOfOrnament;
                    }
                }                
                return LevelUpCondition.CanLevelUp;
            }
        }
        return LevelUpCondition.None;
    }

    public static bool CanGradeUp(GoodsData gd)
    {
        int goodsId = 0;
        // Convenience form for callers that only need a yes or no. The short goods id is
        // discarded.
        return CanGradeUp(gd, out goodsId) == GradeUpCondition.CanGradeUp;
    }

    /// <summary>
    /// 是否可以升阶
    /// </summary>
    /// <param name="gd"></param>
    /// <returns></returns>
    public static GradeUpCondition CanGradeUp(GoodsData gd, out int goodsId)
    {
        // goodsId stays 0 unless NeedGoods is returned; null gd returns None.
        goodsId = 0;
        if (null != gd)
        {
            // GetMaxJieShu is the row count minus one, because grades start at 0. Example: six
            // ShiPinJinJieVO rows for the item's JinJieID give a maximum grade of 5.
            if (gd.AppendPropLev >= GetMaxJieShu(gd.GoodsID))
            {
                return GradeUpCondition.MaxGrade;
            }

            ShiPinShuXingVO svo = ShiPinShuXingVO.GetDataByID(gd.GoodsID);
            // Costs come from the row for the next grade. If that row is missing, the item is
            // reported as able to grade up without any cost check.
            ShiPinJinJieVO jvoNext = ShiPinJinJieVO.GetDataByID(svo.JinJieID, gd.AppendPropLev + 1);
            if (null != jvoNext)
            {
                long haveJinBi = Global.GetRoleOwnNumByCostType(8);
                if (haveJinBi < jvoNext.MoneyCost)
                {
                    return GradeUpCondition.NeedJinBi;
                }
                // Each CostGoods pair maps a goods id to a required count, checked against
                // GoodsManager's total. The first goods found short is reported through goodsId.
                var enumlator = jvoNext.CostGoods.GetEnumerator();
                while (enumlator.MoveNext())
                {
                    int count = GoodsManager.GetTotalGoodsCountByID(enumlator.Current.Key);
                    if (count < enumlator.Current.Value)
                    {
                        goodsId = enumlator.Current.Key;
                        return GradeUpCondition.NeedGoods;
                    }
                }
            }
            return GradeUpCondition.CanGradeUp;
        }
        return GradeUpCondition.None;
    }
    #endregion

    #region 饰品红点
    /// <summary>
    /// 是否可以装配饰品
    /// </summary>
    /// <returns></returns>
    public static bool CanEquipShiPin()
    {
        // Collects the GoodsIDs of ornaments already in OrnamentGoodsList. A bag item sharing a
        // GoodsID with any cached ornament is not counted as equippable, even if it is a different
        // instance.
        List<int> goodsIdList = new List<int>();
        if (null != Global.Data.roleData.OrnamentGoodsList)
        {
            for (int i = 0; i < Global.Data.roleData.OrnamentGoodsList.Count; i++)
            {
                if (null != Global.Data.roleData.OrnamentGoodsList[i])
                {
                    goodsIdList.Add(Global.Data.roleData.OrnamentGoodsList[i].GoodsID);
                }
            }
        }
        if (null == Global.Data.roleData.OrnamentHoleInfoList)
            return false;

        bool canEquip = false;
        for (int i = 0; i < Global.Data.roleData.OrnamentHoleInfoList.Count; i++)
        {
            // A hole is free when nOpenState is non-zero and nGoodsDBID is not positive. The scan
            // stops at the first free hole.
            if (Global.Data.roleData.OrnamentHoleInfoList[i].nOpenState == 0 || Global.Data.roleData.OrnamentHoleInfoList[i].nGoodsDBID > 0)
            {
                continue;
            }
            canEquip = true;
            break;
        }
        if (!canEquip)
        {
            return false;
        }

        // Needs at least one free hole and at least one bag item of category Ornament whose
        // GoodsID is not among the cached ones. A null bag list yields false.
        var bagList = GoodsManager.GetGoodsListByCategory(ItemCategories.Ornament);
        bool existShiPin = false;
        if (null != bagList)
        {
            for (int i = 0; i < bagList.Count; i++)
            {
                if (!goodsIdList.Contains(bagList[i].GoodsID))
                {
                    existShiPin = true;
                    break;
                }
            }
        }
        return canEquip && existShiPin;
    }


    public static void CheckAndShowRedPoint()
    {
        // The cached ornament list is scanned only when nothing can be equipped. The scan stops at
        // the first item that can level up or grade up. CanLevelUp is tried first, so
        // havecanLevelGrade and haveCanGrade are never both set.
        bool canEquipShiPin = CanEquipShiPin();
        bool havecanLevelGrade = false;
        bool haveCanGrade = false;
        if (!canEquipShiPin)
        {
            if (null != Global.Data.roleData.OrnamentGoodsList)
            {
                for (int i = 0; i < Global.Data.roleData.OrnamentGoodsList.Count; i++)
                {
                    if (null == Global.Data.roleData.OrnamentGoodsList)
                        continue;
                    if (ShiPinManager.CanLevelUp(Global.Data.roleData.OrnamentGoodsList[i]) == ShiPinManager.LevelUpCondition.CanLevelUp)
                    {
                        havecanLevelGrade = true;
                        break;
                    }
                    else if (ShiPinManager.CanGradeUp(Global.Data.roleData.OrnamentGoodsList[i]))
                    {
                        haveCanGrade = true;
                        break;
                    }
                }
            }
        }
        // The ShiPinZhuangPei tip is shown if any of the three conditions holds and hidden
        // otherwise. Every successful response handler calls this after updating the cache.
        ActivityTipManager.SetActivityTipItemActive(AldaRix.GameFramework.Logic.ActivityTipTypes.ShiPinZhuangPei, canEquipShiPin || havecanLevelGrade || haveCanGrade);
    }
    #endregion

    /// <summary>
    /// 更新所有位的mini信息
    /// </summary>
    /// <param name="listHoleInfo"></param>
    private static void UpdateRoleAllHoleMiniInfo(List<SOrnamentSys_HoleInfo> listHoleInfo)
    {
        // A null list clears the cached hole list entirely. A non-null list is merged hole by hole
        // through UpdateRoleHoleMiniInfo, so holes the reply omits keep their previous cached
        // state.
        if (null == listHoleInfo)
        {
            Global.Data.roleData.OrnamentHoleInfoList = null;
        }
        else
        {
            for (int i = 0; i < listHoleInfo.Count; i++)
            {
                int goodsID = 0;
                long goodsDBID = 0;
                // A hole with no ItemInfo is recorded with goods id 0 and DBID 0, which
                // CanEquipShiPin reads as an empty hole. nIsUnLocked becomes nOpenState.
                if (null != listHoleInfo[i].ItemInfo)
                {
                    goodsID = (int)listHoleInfo[i].ItemInfo.nGoodsID;
                    goodsDBID = listHoleInfo[i].ItemInfo.nDBID;
                }

                int holeIdx = listHoleInfo[i].nIndex;
                Ornament_HoleMiniInfo miniInfo = new Ornament_HoleMiniInfo()
                {
                    nHoleIndex = listHoleInfo[i].nIndex,
                    nGoodsID = goodsID,
                    nGoodsDBID = goodsDBID,
                    nOpenState = listHoleInfo[i].nIsUnLocked,
                };
                UpdateRoleHoleMiniInfo(holeIdx, miniInfo);
            }
        }
    }

    /// <summary>
    /// 更新某个饰品蓝位的信息
    /// </summary>
    /// <param name="holeIndex"></param>
    /// <param name="miniInfo"></param>
    private static void UpdateRoleHoleMiniInfo(int holeIndex, Ornament_HoleMiniInfo miniInfo)
    {
        // Upserts by nHoleIndex. A matching entry has CopyFrom applied to it in place. An
        // unmatched index, or the first hole when the list is null, appends the passed object.
        if (null == Global.Data.roleData.OrnamentHoleInfoList)
        {
            Global.Data.roleData.OrnamentHoleInfoList = new List<Ornament_HoleMiniInfo>();
            Global.Data.roleData.OrnamentHoleInfoList.Add(miniInfo);
        }
        else
        {
            for (int i = 0; i < Global.Data.roleData.OrnamentHoleInfoList.Count; i++)
            {
                if (Global.Data.roleData.OrnamentHoleInfoList[i].nHoleIndex == holeIndex)
                {
                    Global.Data.roleData.OrnamentHoleInfoList[i].CopyFrom(miniInfo);
                    return;
                }
            }
            Global.Data.roleData.OrnamentHoleInfoList.Add(miniInfo);
        }
    }    

    /// <summary>
    /// 获取饰品最大阶数
    /// </summary>
    /// <returns></returns>
    public static int GetMaxJieShu(int shiPinID)
    {
        // Looks up the item's ShiPinShuXingVO and delegates to the overload below.
        ShiPinShuXingVO svo = ShiPinShuXingVO.GetDataByID(shiPinID);
        return GetMaxJieShu(svo);
    }
    public static int GetMaxJieShu(ShiPinShuXingVO shiPinVO)
    {
        // Returns the number of ShiPinJinJieVO rows for the VO's JinJieID minus one. A single row
        // gives 0, and no rows also give 0.
        ListView<ShiPinJinJieVO> jlist = ShiPinJinJieVO.GetDataListByJinJieID(shiPinVO.JinJieID);
        if (null != jlist)
        {
            return jlist.Count - 1;
        }
        return 0;
    }


    /// <summary>
    /// 获取饰品最大等级数
    /// </summary>
    /// <returns></returns>
    public static int GetMaxLevel()
    {
        // Level cap equals the ShiPinLevelVO row count; CanLevelUp compares Forge_level against
        // it.
        return ShiPinLevelVO.TotalCount;
    }


    /// <summary>
    /// 获取饰品基础属性(有等级加成的)
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static DictionaryView<string, List<float>> GetBaseProperty(GoodsData goodsData)
    {
        if (null == goodsData)
            return null;
        // Uses the three-argument GetVOBaseProperty, whose growth is the Grow of the row at
        // AppendPropLev itself, including grade 0.
        ShiPinShuXingVO shiPinVO = ShiPinShuXingVO.GetDataByID(goodsData.GoodsID);
        return GetVOBaseProperty(shiPinVO, goodsData.Forge_level, goodsData.AppendPropLev);
    }
    /// <summary>
    /// 获取饰品属性（基础属性+阶数属性）
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static DictionaryView<string, List<float>> GetAllProperty(GoodsData goodsData)
    {
        if (null == goodsData)
            return null;
        // Base properties scaled by growth, plus the summed stage bonuses added onto each matching
        // key.
        ShiPinShuXingVO shiPinVO = ShiPinShuXingVO.GetDataByID(goodsData.GoodsID);
        return GetVOAllProperty(shiPinVO, goodsData.Forge_level, goodsData.AppendPropLev, goodsData.Jewellist);
    }

    public static DictionaryView<int, ShiPinRandomeProperty> GetRandomProperty(GoodsData goodsData)
    {
        if (null == goodsData)
            return null;
        // Null goodsData or an empty Jewellist returns null.
        return ParseRandomProperty(goodsData.Jewellist);
    }


    public static Dictionary<string, float> GetStageProperty(GoodsData goodsData)
    {
        if (null == goodsData)
            return null;
        // A negative grade returns null instead of an empty dictionary.
        if (goodsData.AppendPropLev < 0)
            return null;

        ShiPinShuXingVO shiPinVO = ShiPinShuXingVO.GetDataByID(goodsData.GoodsID);
        return GetStageProperty(shiPinVO, goodsData.AppendPropLev);
    }


    public static Dictionary<string, float> GetStageProperty(ShiPinShuXingVO shiPinVO, int gradeLevel)
    {
        // Sums each grade's JinJieProperty from grade 0 through gradeLevel inclusive; grades with
        // no parsed entries are skipped. Example: grades 0 to 2 each giving "Attack" 5 sum to 15.
        // GetVOAllStageProperty instead sums from grade 1 up.
        Dictionary<string, float> totalStageLvProp = new Dictionary<string, float>();

        for (int i = 0; i <= gradeLevel; i++)
        {
            Dictionary<string, float> stageLvProp = GetVOStageProperty(shiPinVO.JinJieID, i);
            if (null == stageLvProp)
                continue;
            if (stageLvProp.Count <= 0)
                continue;
            var itor = stageLvProp.GetEnumerator();
            while (itor.MoveNext())
            {
                if (totalStageLvProp.ContainsKey(itor.Current.Key))
                {
                    totalStageLvProp[itor.Current.Key] += itor.Current.Value;
                }
                else
                {
                    totalStageLvProp.Add(itor.Current.Key, itor.Current.Value);
                }
            }
            itor.Dispose();
        }
        return totalStageLvProp;
    }

    /// <summary>
    /// 获取饰品属性（基础属性+阶数属性）
    /// </summary>
    /// <param name="shiPinVO"></param>
    /// <param name="level"></param>
    /// <param name="stageLv"></param>
    /// <param name="random"></param>
    /// <returns></returns>
    public static DictionaryView<string, List<float>> GetVOAllProperty(ShiPinShuXingVO shiPinVO, int level, int stageLv, string random= "")
    {
        // rate starts at 1.0 and is replaced only when a row exists at stageLv above 0. At grade 0
        // the base properties are therefore unscaled. This differs from the three-argument
        // GetVOBaseProperty, which applies grade 0's Grow.
        float rate = 1.0f;
        Dictionary<string, float> reinforceProp = ShiPinManager.GetVOAllStageProperty(shiPinVO.JinJieID, stageLv, ref rate);
        DictionaryView<string, List<float>> basicPropertyDir = ShiPinManager.GetVOBaseProperty(shiPinVO, level, stageLv, rate);
        if (null != basicPropertyDir)
        {
            var itor = basicPropertyDir.GetEnumerator();
            while (itor.MoveNext())
            {
                string key = itor.Current.Key;
                List<float> values = itor.Current.Value;
                // Each stage bonus is added to every value in the base list for that key. Example:
                // base Attack [100, 120] with a stage Attack bonus of 10 becomes [110, 130]. Stage
                // keys missing from the base dictionary are not added.
                if (null != reinforceProp && reinforceProp.ContainsKey(key))
                {
                    float add = reinforceProp[key];
                    for (int i = 0; i < values.Count; i++)
                    {
                        values[i] += add;
                    }
                }
            }
            itor.Dispose();
        }
        return basicPropertyDir;
    }

    /// <summary>
    /// 获取饰品基础属性（按阶数成长）
    /// </summary>
    /// <param name="shiPinVO"></param>
    /// <param name="level"></param>
    /// <param name="stageLv"></param>
    /// <returns></returns>
    public static DictionaryView<string, List<float>> GetVOBaseProperty(ShiPinShuXingVO shiPinVO, int level, int stageLv)
    {
        // Growth is the Grow of the ShiPinJinJieVO row at exactly stageLv.
        ShiPinJinJieVO jinJieVo = ShiPinJinJieVO.GetDataByID(shiPinVO.JinJieID, stageLv);
        float rate = jinJieVo.Grow;
        return GetVOBaseProperty(shiPinVO, level, stageLv, rate);
    }

    /// <summary>
    /// 获取饰品基础属性（按成长系数）
    /// </summary>
    /// <param name="shiPinVO"></param>
    /// <param name="level"></param>
    /// <param name="stageLv"></param>
    /// <param name="growth"></param>
    /// <returns></returns>
    public static DictionaryView<string, List<float>> GetVOBaseProperty(ShiPinShuXingVO shiPinVO, int level, int stageLv, float growth)
    {
        // Each stat is (base + (level - 1) * per-level param) * growth. Example: MinAttack 100,
        // AttackParam 5, level 3, growth 1.2 gives (100 + 10) * 1.2 = 132.
        if (null == shiPinVO)
            return null;

        DictionaryView<string, List<float>> basicPropertyDir = new DictionaryView<string, List<float>>();

        // AttackType 1 fills Attack, 2 fills Mattack, and -1 fills both. Min and max each append
        // to the same key, so a key's list reads [min, max] when both are positive.
        if (shiPinVO.AttackType == 1 || shiPinVO.AttackType == -1)
        {
            if (shiPinVO.MinAttack > 0)
            {
                AddPropertyToDic(basicPropertyDir, ExtProp.Attack.ToString(), (shiPinVO.MinAttack + (level - 1) * shiPinVO.AttackParam) * growth);
            }
            if (shiPinVO.MaxAttack > 0)
            {
                AddPropertyToDic(basicPropertyDir, ExtProp.Attack.ToString(), (shiPinVO.MaxAttack + (level - 1) * shiPinVO.AttackParam) * growth);
            }
        }

        if (shiPinVO.AttackType == 2 || shiPinVO.AttackType == -1)
        {
            if (shiPinVO.MinAttack > 0)
            {
                AddPropertyToDic(basicPropertyDir, ExtProp.Mattack.ToString(), (shiPinVO.MinAttack + (level - 1) * shiPinVO.AttackParam) * growth);
            }
            if (shiPinVO.MaxAttack > 0)
            {
                AddPropertyToDic(basicPropertyDir, ExtProp.Mattack.ToString(), (shiPinVO.MaxAttack + (level - 1) * shiPinVO.AttackParam) * growth);
            }
        }

        // DefenseType follows the same 1, 2 or -1 scheme for PhDefense and MaDefense, using
        // MinDefense, MaxDenfense and DenfenseParam.
        if (shiPinVO.DefenseType == 1 || shiPinVO.DefenseType == -1)
        {
            if (shiPinVO.MinDefense > 0)
            {
                AddPropertyToDic(basicPropertyDir, ExtProp.PhDefense.ToString(), (shiPinVO.MinDefense + (level - 1) * shiPinVO.DenfenseParam) * growth);
            }
            if (shiPinVO.MaxDenfense > 0)
            {
                AddPropertyToDic(basicPropertyDir, ExtProp.PhDefense.ToString(), (shiPinVO.MaxDenfense + (level - 1) * shiPinVO.DenfenseParam) * growth);
            }
        }

        if (shiPinVO.DefenseType == 2 || shiPinVO.DefenseType == -1)
        {
            if (shiPinVO.MinDefense > 0)
            {
                AddPropertyToDic(basicPropertyDir, ExtProp.MaDefense.ToString(), (shiPinVO.MinDefense + (level - 1) * shiPinVO.DenfenseParam) * growth);
            }
            if (shiPinVO.MaxDenfense > 0)
            {
                AddPropertyToDic(basicPropertyDir, ExtProp.MaDefense.ToString(), (shiPinVO.MaxDenfense + (level - 1) * shiPinVO.DenfenseParam) * growth);
            }
        }

        if (shiPinVO.MaxLife > 0)
        {
            AddPropertyToDic(basicPropertyDir, ExtProp.MaxLifeV.ToString(), (shiPinVO.MaxLife + (level - 1) * shiPinVO.MaxLifeParam) * growth);
        }

        // Special properties take their per-level increment from SpecialPropertyPercentUpParam
        // under the same key, using 0 when absent. Such a property then changes with growth but
        // not with level.
        Dictionary<string, float> specialProperty = shiPinVO.SpecialProperty;
        Dictionary<string, float> perpertyPercent = shiPinVO.SpecialPropertyPercentUpParam;
        if (null != specialProperty && specialProperty.Count > 0)
        {
            var itor = specialProperty.GetEnumerator();
            while (itor.MoveNext())
            {
                float para = 0;
                if (null != perpertyPercent && perpertyPercent.Count > 0)
                {
                    perpertyPercent.TryGetValue(itor.Current.Key, out para);
                }
                AddPropertyToDic(basicPropertyDir, itor.Current.Key, (itor.Current.Value + (level - 1) * para) * growth);
            }
        }
        return basicPropertyDir;
    }

    /// <summary>
    /// 获取饰品进阶属性
    /// </summary>
    /// <param name="jinJieID"></param>
    /// <param name="jieShu"></param>
    /// <returns></returns>
    public static Dictionary<string, float> GetVOStageProperty(int jinJieID, int jieShu)
    {
        // Parses the JinJieProperty text of the single row for that JinJieID and grade.
        ShiPinJinJieVO jinJieVo = ShiPinJinJieVO.GetDataByID(jinJieID, jieShu);
        return ParseProperty(jinJieVo.JinJieProperty);
    }

    public static Dictionary<string, float> GetVOAllStageProperty(int jinJieID, int jieShu, ref float rate)
    {
        // Walks grades from jieShu down to 1 and sums each row's parsed properties; missing rows
        // are skipped. rate is written only from the row at jieShu, so when that row is missing
        // the caller's value is left unchanged.
        Dictionary<string, float> reinforceProp = new Dictionary<string,float>();
        for (int i = jieShu; i > 0; i--)
        {
            ShiPinJinJieVO jinjieVO = ShiPinJinJieVO.GetDataByID(jinJieID, i);
            if (null == jinjieVO)
                continue;

            if (i == jieShu)
            {
                rate = jinjieVO.Grow;
            }

            Dictionary<string, float> attrs = ParseProperty(jinjieVO.JinJieProperty);
            if (null != attrs)
            {
                var attrItor = attrs.GetEnumerator();
                while (attrItor.MoveNext())
                {
                    string key = attrItor.Current.Key;
                    float value = attrItor.Current.Value;
                    if (reinforceProp.ContainsKey(key))
                    {
                        reinforceProp[key] += value;
                    }
                    else
                    {
                        reinforceProp.Add(key, value);
                    }
                }
                attrItor.Dispose();
            }
        }
        return reinforceProp;
    }

    public static Dictionary<string, float> ParseProperty(string property)
    {
        // Format is "key,value|key,value". Null or empty input returns null. Entries without
        // exactly two fields, or whose key has no RoleTipVO, are skipped. A repeated key keeps its
        // last value. float.Parse throws on a malformed number.
        if (string.IsNullOrEmpty(property))
            return null;
        Dictionary<string, float> propertyDic = new Dictionary<string, float>();
        string[] total = property.Split('|');
        if (null != total && total.Length > 0)
        {
            for (int i = 0; i < total.Length; i++)
            {
                string[] single = total[i].Split(',');
                if (null != single && single.Length == 2)
                {
                    string key = single[0];
                    float value = float.Parse(single[1]);
                    RoleTipVO vo = RoleTipVO.GetVoByZiDuan(key);
                    if (null == vo)
                    {
                        continue;
                    }
                    if (!propertyDic.ContainsKey(key))
                    {
                        propertyDic.Add(key, value);
                    }
                    else
                    {
                        propertyDic[key] = value;
                    }
                }
            }
        }
        return propertyDic;
    }

    public static DictionaryView<int, ShiPinRandomeProperty> ParseRandomProperty(string property)
    {
        // Format is "id,quality,value" entries joined by '_'. Entries without exactly three fields
        // or with a non-integer id are skipped. An unparsable quality or value becomes 0 through
        // TryParse.
        if (string.IsNullOrEmpty(property))
            return null;
        DictionaryView<int, ShiPinRandomeProperty> propertyDic = new DictionaryView<int,ShiPinRandomeProperty>();
        string[] total = property.Split('_');
        if (null != total && total.Length > 0)
        {
            for (int i = 0; i < total.Length; i++)
            {
                string[] single = total[i].Split(',');
                if (null != single && single.Length == 3)
                {
                    int id = 0;
                    if (!int.TryParse(single[0], out id))
                    {
                        continue;
                    }
                    int quality = 0;
                    int.TryParse(single[1], out quality);
                    float value = 0;
                    float.TryParse(single[2], out value);
                    propertyDic.Add(id, new ShiPinRandomeProperty() { quality = quality, value = value });
                }
            }
        }
        return propertyDic;
    }

    /// <summary>
    /// 把某个属性加到基础属性字典中
    /// </summary>
    /// <param name="basicPropertyDir"></param>
    /// <param name="extproStr"></param>
    /// <param name="value"></param>
    private static void AddPropertyToDic(DictionaryView<string, List<float>> basicPropertyDir, string extproStr, float value)
    {
        // Values of zero or below are never stored. The first value for a key creates its list,
        // and later values append to it in call order.
        if (value > 0)
        {
            List<float> ltData = new List<float>();
            if (!basicPropertyDir.ContainsKey(extproStr))
            {
                ltData.Add(value);
                basicPropertyDir.Add(extproStr, ltData);
            }
            else if (basicPropertyDir.TryGetValue(extproStr, out ltData))
            {
                ltData.Add(value);
            }
        }
    }

    public static int GetShiPinCombatForce(GoodsData data)
    {
        // Null data gives 0. The result is base force plus stage force plus random force, rounded
        // half away from zero and clamped to at least 0.
        int ret = 0;
        double total = 0.0;
        if (null == data)
        {
            return ret;
        }
        double baseForce = 0.0;
        double suijiForce = 0.0;
        double stageForce = 0.0;
        ShiPinShuXingVO svo = ShiPinShuXingVO.GetDataByID(data.GoodsID);
        if (null != svo)
        {
            float growth = 1.0f;
            {//计算进阶战力
                // Stage force sums JinJieZhanLi over grades AppendPropLev down to 1. Growth takes
                // the Grow of the top grade's row and stays 1.0 at grade 0 or when that row is
                // missing.
                for (int i = data.AppendPropLev; i > 0; i--)
                {
                    ShiPinJinJieVO jinjieVo = ShiPinJinJieVO.GetDataByID(svo.JinJieID, i);
                    if (null != jinjieVo)
                    {
                        if (data.AppendPropLev == i)
                        {
                            growth = jinjieVo.Grow;
                        }
                        stageForce += jinjieVo.JinJieZhanLi;
                    }
                }
            }
            // Example: ZhanLi 100, ZhanLiParameter 10, Forge_level 3, growth 1.5 gives 1.5 * 120 =
            // 180.
            baseForce = growth * (svo.ZhanLi + (data.Forge_level - 1) * svo.ZhanLiParameter);
        }

        if (!string.IsNullOrEmpty(data.Jewellist))
        {
            // Each parsed Jewellist entry adds its SuiJiShuXingVO.Zhanli times the entry's value.
            // Entries with no config row are skipped.
            DictionaryView<int, ShiPinRandomeProperty> sjinfo = GetRandomProperty(data);
            if (null != sjinfo)
            {
                var itor = sjinfo.GetEnumerator();
                while (itor.MoveNext())
                {
                    var svo2 = SuiJiShuXingVO.GetDataByID(itor.Current.Key);
                    if (null == svo2)
                        continue;
                    suijiForce += svo2.Zhanli * itor.Current.Value.value;
                }
            }
        }
        // Base force is always included. Random and stage forces are added only when positive, so
        // a negative sum cannot lower the total.
        total = baseForce;
        if (suijiForce > 0)
        {
            total += suijiForce;
        }
        if (stageForce > 0)
        {
            total += stageForce;
        }
        // Casting to decimal and rounding with AwayFromZero turns 180.5 into 181 instead of
        // banker's 180.
        ret = (int)Math.Round((decimal)total, 0, MidpointRounding.AwayFromZero);
        return Math.Max(0, ret);
    }
}
