/*
 * Keeps the client's copy of the player's trial progress and turns server replies into UI updates.
 * The info, reset and enter requests are sent only while PlayGame is true. The matching static
 * Respond handlers update the lazily built singleton and refresh the trial hall and activity list
 * windows if they are open. Progress is stored as rounds, and the level properties map two rounds
 * to one level. Round-phase messages drive the in-dungeon info window, and result messages show
 * the result window.
 */
using System;

using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using System.Security.Cryptography;
using AldaRix.GameEngine.Common;
using AldaRix.Common;

public class YongZheShiLianManager
{
    /// <summary>
    /// 关卡数
    /// </summary>
    public const int MAX_LEVEL = 15;

    /// <summary>
    /// 重置次数
    /// </summary>
    public const int MAX_RESET_TIMES = 1;

    private static YongZheShiLianManager m_inst;
    /// <summary>
    /// Builds the single instance lazily and, on first use, fills the reward table from the
    /// ShiLianJiangLi system parameter. Segments split by '|' get keys from 1 upward, and each is
    /// parsed with ',' into item ids, so "101,102|201" gives 1→[101,102] and 2→[201]. A parse error
    /// is logged, and entries added before it stay in the table.
    /// </summary>
    public static YongZheShiLianManager Inst
    {
        get
        {
            if (m_inst == null)
            {
                m_inst = new YongZheShiLianManager();
                if (m_inst.m_RewardList == null)
                {
                    try
                    {
                        m_inst.m_RewardList = new DictionaryView<int, int[]>();
                        string addJingYanDanTeJiaGailv = ConfigSystemParam.GetSystemParamByName("ShiLianJiangLi", true);
                        if (!String.IsNullOrEmpty(addJingYanDanTeJiaGailv))
                        {
                            string[] splits = addJingYanDanTeJiaGailv.Split('|');
                            if (splits != null && splits.Length > 0)
                            {
                                for (int i = 0; i < splits.Length; i++)
                                {
                                    m_inst.m_RewardList.Add(i + 1, splits[i].String2IntArray(','));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MUDebug.LogError("SystemParam.xml ShiLianJiangLi字段配置错误" + ex.ToString());
                    }
                }
            }
            return YongZheShiLianManager.m_inst;
        }
    }

    //人物永者试炼关卡数据
    private BraveData m_BraveData;
    /// <summary>
    /// Null until the first info reply arrives. Until then the level and reset properties return 0
    /// or false.
    /// </summary>
    public BraveData Data
    {
        get
        {
            return m_BraveData;
        }
    }

    public int CurLevel
    {
        get
        {
            if (m_BraveData == null)
            {
                return 0;
            }

            // Two rounds make one level, rounding up: Round 5 gives 5/2 + 5%2 = 3, Round 4 gives 2
            // and Round 0 gives 0.
            return m_BraveData.Round / 2 + m_BraveData.Round % 2;
        }
    }

    public int MaxLevel
    {
        get
        {
            if (m_BraveData == null)
            {
                return 0;
            }

            // Applies the CurLevel mapping to the best round reached.
            return m_BraveData.MaxRound / 2 + m_BraveData.MaxRound % 2;
        }
    }

    public int ResetTimes
    {
        get
        {
            if (m_BraveData == null)
            {
                return 0;
            }

            return m_BraveData.RefreshNum;
        }
    }

    /// <summary>
    /// 是否通关
    /// </summary>
    public bool IsPass
    {
        get
        {
            if (m_BraveData == null)
            {
                return false;
            }

            // Round 30 maps to level 15, the MAX_LEVEL value, and the run must also not be marked
            // dead.
            return m_BraveData.IsDead == 0 && m_BraveData.Round == 30;
        }
    }

    //关卡奖励列表
    private DictionaryView<int, int[]> m_RewardList;

    //关卡奖励列表
    public int[] GetRewardItemsByLayer(int layer)
    {
        // Reads the singleton's table. A missing table or layer yields null, and callers check for
        // that before use.
        if (m_inst.m_RewardList == null || !m_inst.m_RewardList.ContainsKey(layer))
        {
            return null;
        }

        return m_inst.m_RewardList[layer];
    }

    /// <summary>
    /// 请求永者试炼数据
    /// </summary>
    public static void RequestServerInfo()
    {
        // Outside active play nothing is sent, and the caller gets no feedback.
        if (Global.Data.PlayGame == false)
        {
            return;
        }

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GETBRAVEDATA, string.Empty);
    }
    /// <summary>
    /// 永者试炼数据返回
    /// </summary>
    public static void RespondServerInfo(MUSocketConnectEventArgs e)
    {
        // Replaces the whole stored progress with the object deserialized from the full byte
        // payload.
        Inst.m_BraveData = DataHelperEx.BytesToObject<BraveData>(e.bytesData, 0, e.bytesData.Length);

        //刷新试炼大厅
        ActivityWarriorTestUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YongZheShiLian) as ActivityWarriorTestUILogic;
        if (ui != null && ui.isOpen())
        {
            ui.RefreshUI();
        }

        //刷新活动剩余次数
        ActityBaseUILogic baseUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic) as ActityBaseUILogic;
        if (baseUI != null && baseUI.isOpen())
        {
            int allCount = YongZheShiLianManager.GetTotalResetTimesByVipLv(Global.Data.roleData.VIPLevel); //VIP次数 + 系统次数
            baseUI.UpdateTheItem(ActivityTeamType.YongZheShiLian);
        }
    }

    /// <summary>
    /// 永者之门结果计算返回
    /// </summary>
    public static void RespondServerResult(MUSocketConnectEventArgs e)
    {
        if (false == TMTools.AssertNetworkException(e.fields.Length >= 2, e.fields.Length, (TCPGameServerCmds)e.CmdID))
        {
            return;
        }

        // Field 0 equal to 1 means success. Field 1 is the level shown in the hint.
        bool sucess = e.fields[0].SafeConvertToInt32() == 1;
        int level = e.fields[1].SafeConvertToInt32();

        TMUITool.UI(E_UIWindows_Type.E_UIWindows_Result, true, false);
        ResultUILogic resultUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Result) as ResultUILogic;
        if (resultUI != null && resultUI.isOpen())
        {
            // The callback runs when the result window is dismissed. On failure the player is
            // revived at the original point before the window closes.
            resultUI.ShowUI(sucess, (GameObject o) =>
                {
                    if (sucess)
                    {

                    }
                    else
                    {
                        Global.Data.GameScene.RelifeOnOriginalPoint();
                    }

                    resultUI.Close();
                });
        }

        if (sucess)
        {
            SystemHelpPart.ShowHintTextNoTarget(true, string.Format(Localization.Get("STR_CENGTIAOZHANCHENGGONGKAI5169"), level));
        }
    }

    /// <summary>
    /// 请求重置
    /// </summary>
    public static void RequestReset()
    {
        if (Global.Data.PlayGame == false)
        {
            return;
        }

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_REFRESHBRAVEBATTLE, string.Empty);
    }
    /// <summary>
    /// 重置结果
    /// </summary>
    public static void RespondResetResult(MUSocketConnectEventArgs e)
    {
        if (false == TMTools.AssertNetworkException(e.fields.Length >= 1, e.fields.Length, (TCPGameServerCmds)e.CmdID))
        {
            return;
        }

        // Only code 0 changes local data. Any other code skips the hint and the data update but
        // still refreshes the open windows.
        int source = e.fields[0].SafeConvertToInt32();
        switch (source)
        {
            case 0://重置成功
                //冒字提示
                Super.HintMainText(Localization.Get("STR_ZHONGZHICHENGGONG5170"), 0, MainHintLogic.HintIconType.Goods);

                //重置数据
                if (m_inst.m_BraveData == null)
                {
                    // Created if no info reply has arrived yet, so the reset can still be counted
                    // locally.
                    m_inst.m_BraveData = new BraveData();
                }
                m_inst.m_BraveData.RefreshNum += 1;//（增加计数，防止服务器未更新的间隙使用次数导致出现使用奇怪的错误）
                // Round 0 maps to CurLevel 0, so after refresh the hall previews the first level's
                // rewards.
                m_inst.m_BraveData.Round = 0;
                break;
        }


        //刷新试炼大厅
        ActivityWarriorTestUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YongZheShiLian) as ActivityWarriorTestUILogic;
        if (ui != null && ui.isOpen())
        {
            ui.RefreshUI();
        }

        //刷新活动剩余次数
        ActityBaseUILogic baseUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic) as ActityBaseUILogic;
        if (baseUI != null && baseUI.isOpen())
        {
            int allCount = YongZheShiLianManager.GetTotalResetTimesByVipLv(Global.Data.roleData.VIPLevel); //VIP次数 + 系统次数
            baseUI.UpdateTheItem(ActivityTeamType.YongZheShiLian);
        }
    }

    /// <summary>
    /// 永者之门当前场景数据
    /// </summary>
    public static void RespondRoundData(MUSocketConnectEventArgs e)
    {
        // Field 0 picks the phase and field 1 is its countdown in milliseconds. The info window is
        // opened first if it is closed.
        int actionType = e.fields[0].SafeConvertToInt32();
        int milliTimes = e.fields[1].SafeConvertToInt32();

        YongZheShiLianInfoLogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YongZheShiLianInfo) as YongZheShiLianInfoLogic;
        if (ui.isOpen() == false)
        {
            ui.Open();
        }

        switch (actionType)
        {
            case 0://战斗倒计时
            case 1:
                ui.SetTimeInfo(Localization.Get("STR_ZHANDOUDAOJISHI199"), milliTimes);
                ui.SetShowType(YongZheShiLianInfoLogic.ShowType.time);
                // Battle phases start in the time view. When the countdown of 3 finishes, they
                // switch to vs and re-enable input.
                SystemHelpPart.Countdown(3, (object s, EventArgs arg) =>
                {
                    ui.SetShowType(YongZheShiLianInfoLogic.ShowType.vs);
                    ui.SetHandleable();
                });
                break;
            // The box and pickup phases unlock input and show the box panel, each with its own
            // title.
            case 2://宝箱倒计时
                ui.SetHandleable();
                ui.SetTimeInfo(Localization.Get("STR_KAIXIANGDAOJISHI5171"), milliTimes);
                ui.SetShowType(YongZheShiLianInfoLogic.ShowType.box);
                break;
            case 3://拾取倒计时
                ui.SetHandleable();
                ui.SetTimeInfo(Localization.Get("STR_SHIQUDAOJISHI5172"), milliTimes);
                ui.SetShowType(YongZheShiLianInfoLogic.ShowType.box);
                break;
            // Both clearing cases use the same title, but case 4 shows the vs panel and case 6 the
            // time panel. Other values leave the window open but unchanged.
            case 4://清场倒计时
                ui.SetHandleable();
                ui.SetTimeInfo(Localization.Get("STR_QINGCHANGDAOJISHI5173"), milliTimes);
                ui.SetShowType(YongZheShiLianInfoLogic.ShowType.vs);
                break;
            case 6://清场倒计时
                ui.SetHandleable();
                ui.SetTimeInfo(Localization.Get("STR_QINGCHANGDAOJISHI5173"), milliTimes);
                ui.SetShowType(YongZheShiLianInfoLogic.ShowType.time);
                break;
        }
    }

    /// <summary>
    /// 请求进入永者试炼
    /// </summary>
    public static void RequestEnterFuBen()
    {
        if (Global.Data.PlayGame == false)
        {
            return;
        }

        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_STARTBRAVEBATTLE, string.Empty);
    }
    /// <summary>
    /// 进入/返回永者试炼返回
    /// </summary>
    public static void RespondEnterFuBen(MUSocketConnectEventArgs e)
    {
        // Only the codes -1 to -4 produce a hint. Any other value is ignored here.
        int solution = Convert.ToInt32(e.fields[0]);
        switch (solution)
        {
            case -1:
                Super.HintMainText(Localization.Get("STR_TIAOZHANJIESHUHUOZHE5174"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case -2:
                Super.HintMainText(Localization.Get("STR_DANGQIANYOUZHENGZAIJIN5175"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case -3:
                Super.HintMainText(Localization.Get("STR_ZUDUIZHUANGTAIWUFA5176"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case -4:
                Super.HintMainText(Localization.Get("STR_WEIDAOHUODONGSHIJIAN5177"), 0, MainHintLogic.HintIconType.Goods);
                break;
        }
    }

    /// <summary>
    /// 得到永者试炼最大的次数
    /// </summary>
    /// <param name="vipLv"></param>
    /// <returns></returns>
    public static int GetTotalResetTimesByVipLv(int vipLv)
    {
        // The total is the VIP bonus for the current role's VIP level plus the activity's
        // ActivityTime from config.
        int count = VipManager.GetWarriorTestVipAddTimes(Global.Data.roleData.VIPLevel); // VIP的加成
        ActivityAllVO vo = ActivityAllVO.GetDataByTeamType((int)ActivityTeamType.YongZheShiLian);
        return vo.ActivityTime + count; //VIP次数 + 系统次数    
    }
}
