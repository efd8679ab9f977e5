/*
 * Static helpers for this activity. They hold enums shared with the server replies, lookups over
 * the reward and activity config tables, and a packed int for the award state kept in a role
 * parameter. They also hold the request and response handlers for its network commands. Each
 * Request method builds a ':'-separated command and sends it through GameUIFrameLogic. Each
 * Respond method decodes the payload and forwards it to the matching window only when that
 * instance exists and is open; otherwise the data is dropped. The award reply also stores the
 * packed state in role data, which CheckRedPoint later reads back.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using UI_FastSingle_BaBieTa;
using Mellalia.Contract.Data;

public class BaBieTaDataManager
{

    /// <summary>
    /// These values match BabietaRewardVO.Type, and GetDataListByType filters the config on them.
    /// </summary>
    public enum BaBieTaAwardVOType
    {
        /// <summary>
        /// 排行奖
        /// </summary>
        RankAward = 1,
        /// <summary>
        /// 通关层数奖
        /// </summary>
        PassStageAward = 2,
        /// <summary>
        /// 每层单独奖
        /// </summary>
        PerStageAward = 3,
    }

    /// <summary>
    /// 巴比塔进入状态
    /// </summary>
    public enum BaBieTaEnterState
    {
        Ready = 0,
        Fight = 1,
    }

    public enum BabelTowerAwardTypes
    {
        /// <summary>
        /// 排名奖
        /// </summary>
        RankAward = 1,

        /// <summary>
        /// 最高通过层数奖
        /// </summary>
        PassAward = 2,

        /// <summary>
        /// 跳级奖
        /// </summary>
        SkipLayerAward = 3,
    }

    /// <summary>
    /// 奖励状态
    /// </summary>
    public enum BabelTowerAwardState
    {
        /// <summary>
        /// 未获得奖励
        /// </summary>
        NotAward = 0,
        /// <summary>
        /// 可领取
        /// </summary>
        GetAward = 1,
        /// <summary>
        /// 已领取
        /// </summary>
        HasAward = 2,
    }

    /// <summary>
    /// 奖励操作类型
    /// </summary>
    public enum BabelTowerAwardOperates
    {
        /// <summary>
        /// 查看
        /// </summary>
        LookUp = 0,

        /// <summary>
        /// 领奖
        /// </summary>
        GetAward = 1,

        /// <summary>
        /// 排名奖
        /// </summary>
        RankAward = 2,
    }

    /// <summary>
    /// 错误码
    /// </summary>
    public enum BabelTowerError
    {
        /// <summary>
        /// Parsed from the first field of the award reply. ErrorCodeHandler maps each non-zero
        /// value to a hint.
        /// </summary>
        Succeed = 0,
        BangHuiID_Invalid = 1,
        NotGetAward = 2,
        GetAwardPeriodInvalid = 3,
        HasGetAward = 4,
        AwardCfgErros = 5,
        /// <summary>
        /// 操作类型错误
        /// </summary>
        OperateTypeErrors = 6,
    }


    /// <summary>
    /// 根据类型获取某一类奖励列表
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static ListView<BabietaRewardVO> GetDataListByType(BaBieTaAwardVOType type)
    {
        // Walks the whole BabietaRewardVO table, skipping null entries and keeping those whose
        // Type equals the enum's int value, in enumerator order. An unmatched type gives an empty
        // list, not null.
        var enume = BabietaRewardVO.GetEnumrator();
        ListView<BabietaRewardVO> listView = new ListView<BabietaRewardVO>();
        while (enume.MoveNext())
        {
            if (enume.Current.Value == null)
            {
                continue;
            }

            if (enume.Current.Value.Type == (int)type)
            {
                listView.Add(enume.Current.Value);
            }
        }
        enume.Dispose();
        return listView;
    }

    /// <summary>
    /// 主角属性巴别塔数据编码
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    public static int EncodeBaBieTaRoleParamsValue(int layer, BabelTowerAwardState state)
    {
        // Packs both values into one int, with the state in the last decimal digit: layer 25 with
        // GetAward (1) gives 251. The round trip holds while the state stays within 0 to 9 and
        // layer * 10 fits in an int.
        return layer * 10 + (int)state;
    }

    /// <summary>
    /// 主角属性巴别塔数据解码
    /// </summary>
    /// <param name="roleParamsVal"></param>
    /// <param name="layer"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    public static bool DecodeBaBieTaRoleParamsValue(int roleParamsVal, out int layer, out BabelTowerAwardState state)
    {
        // Inverse of the encoding: 251 gives layer 25 and state 1. The outputs are assigned before
        // the sign check because out parameters must be set on every path. A negative value still
        // returns false.
        layer = roleParamsVal / 10;
        state = (BabelTowerAwardState)(roleParamsVal % 10);

        if (roleParamsVal < 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 巴别塔最低等级关卡
    /// </summary>
    public static int MinLevelFuBenID
    {
        get
        {
            // Reads the activity rows of team type 8300 and takes the HuoDongMap of the first row.
            // MaxLevelFuBenID takes the last row, so both depend on the order of the returned
            // rows. With no rows the result is 0.
            ListView<ActivityAllVO> listView = ActivityAllVO.GetAllDataByTeamType(8300);
            if (listView != null && listView.Count > 0)
            {
                return listView[0].HuoDongMap;
            }
            return 0;
        }
    }

    /// <summary>
    /// 巴别塔最高等级关卡
    /// </summary>
    public static int MaxLevelFuBenID
    {
        get
        {
            // Same lookup as MinLevelFuBenID, but reading the last row.
            ListView<ActivityAllVO> listView = ActivityAllVO.GetAllDataByTeamType(8300);
            if (listView != null && listView.Count > 0)
            {
                return listView[listView.Count - 1].HuoDongMap;
            }
            return 0;
        }
    }

    /// <summary>
    /// 巴别塔奖励物品列表
    /// </summary>
    /// <param name="vo"></param>
    /// <returns></returns>
    public static List<GoodsData> GetBaBieTaRewardList(BabietaRewardVO vo)
    {
        // Starts with the goods parsed from the Reward string. It then appends one entry each for
        // a positive Gold, Gongxian and Lingwen, in that order, using each currency type's goods
        // ID. A row with no reward string and all three amounts at 0 gives an empty list.
        List<GoodsData> rewardList = new List<GoodsData>();
        if (!string.IsNullOrEmpty(vo.Reward))
        {
            rewardList.AddRange(UIHelper.ParseRewardGoodsList(vo.Reward, 0, int.MaxValue));
        }

        GoodsData goodsDataGold;
        GoodsData goodsDataGongXian;
        GoodsData goodsDataLingWen;

        if (vo.Gold > 0)
        {
            goodsDataGold = new GoodsData()
            {
                GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.TongQian),
                GCount = vo.Gold,
            };

            rewardList.Add(goodsDataGold);
        }

        if (vo.Gongxian > 0)
        {
            goodsDataGongXian = new GoodsData()
            {
                GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.ZhanGong),
                GCount = vo.Gongxian,
            };
            rewardList.Add(goodsDataGongXian);
        }

        if (vo.Lingwen > 0)
        {
            goodsDataLingWen = new GoodsData()
            {
                GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.PowderOfOrnament),
                GCount = vo.Lingwen,
            };
            rewardList.Add(goodsDataLingWen);
        }

        return rewardList;
    }

    /// <summary>
    /// 根据副本ID获取巴比塔挑战步数
    /// </summary>
    /// <param name="fubenID"></param>
    /// <returns></returns>
    public static int GetStepByFuBenID(int fubenID)
    {
        // One-based step counted from the lowest configured map: with MinLevelFuBenID 5000, map
        // 5003 gives step 4. With no config rows the minimum is 0, so the result is fubenID + 1.
        return fubenID - MinLevelFuBenID + 1;
    }

    /// <summary>
    /// 获取最后城主城护法等级段可进入的步数
    /// </summary>
    /// <param name="maxEnterStep"></param>
    /// <returns></returns>
    public static int GetEnterStep(int maxEnterStep)
    {
        // Reads a comma-separated int list from the system param BaBieTaTiaoCeng. Without that
        // list, the input step is returned unchanged.
        int[] stepArr = ConfigSystemParam.GetSystemParamIntArrayByName("BaBieTaTiaoCeng", ',');
        if (stepArr == null || stepArr.Length <= 0)
        {
            return maxEnterStep;
        }

        int prevEnterStep = 0;
        // Keeps the last entry, in array order, that is not above maxEnterStep, and returns one
        // past it. Example with {10, 20, 30}: 25 gives 21 and 30 gives 31. With 5 no entry
        // matches, giving 1.
        for (int i = 0; i < stepArr.Length; i++)
        {
            if (maxEnterStep >= stepArr[i])
            {
                prevEnterStep = stepArr[i];
            }
        }

        return prevEnterStep + 1;
    }

    /// <summary>
    /// 检查红点
    /// </summary>
    public static void CheckRedPoint()
    {
        // The marker stays off when role data is missing or the stored value is negative. Only the
        // claimable state turns it on.
        bool redPoint = false;
        if (Global.Data != null && Global.Data.roleData != null)
        {
            int layer = 0;
            BabelTowerAwardState state;
            if (BaBieTaDataManager.DecodeBaBieTaRoleParamsValue(
                  Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.BabelTowerAward),
                  out layer, out state))
            {
                redPoint = (state == BaBieTaDataManager.BabelTowerAwardState.GetAward);
            }
        }

        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.BaBieTa_Award, redPoint, false);
    }

    #region 网络通信

    /// <summary>
    /// 请求巴比塔主界面数据
    /// </summary>
    /// <param name="roleID"></param>
    public static void RequestUIData(int roleID)
    {
        // The command carries only the role ID.
        string strCmd = TMTools.GetStringWithSplitStr(":", new object[] { roleID });
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_BABELTOWER_DATA, strCmd);
    }

    /// <summary>
    /// 响应巴比塔主界面数据
    /// </summary>
    /// <param name="e"></param>
    public static void RespondUIData(MUSocketConnectEventArgs e)
    {
        MyBabelTowerData data = DataHelperEx.BytesToObject<Mellalia.Contract.Data.MyBabelTowerData>(e.bytesData, 0, e.bytesData.Length);
        if (data == null)
        {
            return;
        }

        BaBieTaUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaBieTa) as BaBieTaUILogic;
        if (uiLogic != null && uiLogic.isOpen() == true)
        {
            // Only the PassLayer of the reply is passed to the open window.
            uiLogic.InitAllData(data.PassLayer);
        }
    }

    /// <summary>
    /// 响应我的伤害数据
    /// </summary>
    /// <param name="e"></param>
    public static void RespondDamageData(MUSocketConnectEventArgs e)
    {
        MyDamageData data = DataHelperEx.BytesToObject<Mellalia.Contract.Data.MyDamageData>(e.bytesData, 0, e.bytesData.Length);
        if (data == null)
        {
            return;
        }

        BaBieTaInfoUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaBieTaInfo) as BaBieTaInfoUILogic;
        if (uiLogic != null && uiLogic.isOpen() == true)
        {
            uiLogic.SetDamageData(data);
        }
    }

    /// <summary>
    /// 响应关卡初始化数据
    /// </summary>
    /// <param name="e"></param>
    public static void RespondFuBenInitData(MUSocketConnectEventArgs e)
    {
        MyBabelTowerFuBenData data = DataHelperEx.BytesToObject<Mellalia.Contract.Data.MyBabelTowerFuBenData>(e.bytesData, 0, e.bytesData.Length);
        if (data == null)
        {
            return;
        }

        BaBieTaInfoUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaBieTaInfo) as BaBieTaInfoUILogic;
        if (uiLogic != null && uiLogic.isOpen() == true)
        {
            uiLogic.InitFubenData(data);
        }
    }

    /// <summary>
    /// 请求巴比塔排行界面数据
    /// </summary>
    /// <param name="roleID"></param>
    public static void RequestRankUIData(int roleID)
    {
        string strCmd = TMTools.GetStringWithSplitStr(":", new object[] { roleID});
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_BABELTOWER_RANK, strCmd);
    }

    /// <summary>
    /// 响应巴比塔排行界面数据
    /// </summary>
    /// <param name="e"></param>
    public static void RespondRankUIData(MUSocketConnectEventArgs e)
    {
        List<BabelTowerRankItemData> rankData = DataHelperEx.BytesToObject<List<Mellalia.Contract.Data.BabelTowerRankItemData>>(e.bytesData, 0, e.bytesData.Length);

        BaBieTaRankUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaBieTaRank) as BaBieTaRankUILogic;
        if (uiLogic != null && uiLogic.isOpen() == true)
        {
            uiLogic.SetRankInfo(rankData);
        }
    }

    /// <summary>
    /// 请求能领取的奖励记录
    /// </summary>
    public static void RequestAwardData(int roleID, BaBieTaDataManager.BabelTowerAwardOperates operate)
    {
        // The command is the role ID and the operate code as an int, joined with ':'. The reply
        // arrives in RespondAwardUIData.
        string strCmd = TMTools.GetStringWithSplitStr(":", new object[] { roleID, (int)operate });
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GET_BABELTOWER_GET_AWARD, strCmd);
    }

    /// <summary>
    /// 响应获取玩家可领取奖励的记录
    /// </summary>
    /// <param name="e"></param>
    public static void RespondAwardUIData(MUSocketConnectEventArgs e)
    {
        if (e.fields.Length < 3)
        {
            MUDebug.LogError("奖励界面消息数据错误！");
            return;
        }

        // Fields are read by position: error code, layer, award state, rank and operate.
        BabelTowerError errorCode = (BabelTowerError)int.Parse(e.fields[0]);
        if (ErrorCodeHandler(errorCode))
        {
            int layer = int.Parse(e.fields[1]);
            BabelTowerAwardState state = (BabelTowerAwardState)int.Parse(e.fields[2]);
            int rank = int.Parse(e.fields[3]);
            BabelTowerAwardOperates operate = (BabelTowerAwardOperates)int.Parse(e.fields[4]);

            // Only LookUp and GetAward replies rewrite the stored role parameter, packed by
            // EncodeBaBieTaRoleParamsValue, so CheckRedPoint later reads the new state. RankAward
            // replies leave the parameter as is.
            if (operate == BabelTowerAwardOperates.LookUp || operate == BabelTowerAwardOperates.GetAward)
            {
                int roleParamsVal = EncodeBaBieTaRoleParamsValue(layer, state);
                Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.BabelTowerAward] = roleParamsVal;
            }
            // The reward window and the main window are each updated only when they are open.
            BaBieTaAwardUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaBieTaReward) as BaBieTaAwardUILogic;
            if (uiLogic != null && uiLogic.isOpen())
            {
                uiLogic.SetData(operate, layer, state, rank);
            }

            BaBieTaUILogic baBieUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaBieTa) as BaBieTaUILogic;
            if (baBieUILogic != null && baBieUILogic.isOpen())
            {
                baBieUILogic.UpdateRedPoint();
            }
        }
    }

    /// <summary>
    /// 巴别塔错误码处理
    /// </summary>
    /// <param name="errorCode"></param>
    private static bool ErrorCodeHandler(BabelTowerError errorCode)
    {
        // Returns true only for Succeed. Each other listed code shows its localized hint and
        // returns false; an unlisted code returns false with no hint.
        switch (errorCode)
        {
            case BabelTowerError.Succeed:
                return true;
            case BabelTowerError.BangHuiID_Invalid:
                Super.HintMainText(Localization.Get("STR_DANGQIANWANJIAMEIYOU342"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case BabelTowerError.NotGetAward:
                Super.HintMainText(Localization.Get("STR_NINDANGQIANMEIYOULING343"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case BabelTowerError.GetAwardPeriodInvalid:
                Super.HintMainText(Localization.Get("STR_LINGJIANGSHIJIANYIGUO344"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case BabelTowerError.HasGetAward:
                Super.HintMainText(Localization.Get("STR_NINYIJINGLINGGUOJIANG345"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case BabelTowerError.AwardCfgErros:
                Super.HintMainText(Localization.Get("STR_JIANGLIPEIZHICUOWU346"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case BabelTowerError.OperateTypeErrors:
                Super.HintMainText(Localization.Get("STR_CAOZUOLEIXINGBUHE347"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
        }

        return false;
    }

    #endregion
}
