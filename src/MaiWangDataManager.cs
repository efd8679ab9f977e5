/*
 * Static client side of the MaiWang activity. Each Request method sends one server command, and
 * the matching Respond method decodes the reply and pushes it into the MaiWang window, the chat
 * window or the voice manager. Most replies are decoded from e.bytesData and dropped when they
 * decode to null; the room-ID and live-state replies instead read exactly one text field. The
 * join, support and search results are then passed to Error_RespondHandler, which turns failure
 * codes into hint texts. RespondLastKingData stores MaiWangKingData, which RespondKingRoomID later
 * reads to give that role priority in the voice room.
 */
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using System;
using System.Collections.Generic;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Network;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.JavaPlugins;

using Server.Data;
using Object = UnityEngine.Object;
using ProtoBuf;
using System.Timers;



public class MaiWangDataManager
{
    /// <summary>
    /// These values match the Result codes in the join, support and search replies;
    /// Error_RespondHandler shows no hint for Fail or Succeed.
    /// </summary>
    public enum MaiKing_Error
    {
        Error_MaiKing_Fail = 0,//未知原因(失败)
        Error_MaiKing_Succeed = 1,//成功
        Error_MaiKing_LevelNotEnough = -2,//等级不足
        Error_MaiKing_SeasonNotExist = -3,//赛季不存在或不在报名推荐时间
        Error_MaiKing_JoinEnd = -4,//报名时间已结束
        Error_MaiKing_PlayerHavedJoin = -5,//你已报名（同一账号只能报名一号（英雄））
        Error_MaiKing_SupportEnd = -6,//投票时间已结束
        Error_MaiKing_HavedSupport = -7,//你已投票,（同一账号只能投票一次）
        Error_MaiKing_BagNotSpace = -8,//需要获取报名成功后的拉票数据时，背包空间不足
    }

    /// <summary>
    /// 上期麦王数据
    /// </summary>
    public static MaiWangJoinRoleData MaiWangKingData { get; private set; }

    /// <summary>
    /// The days of the live show: the system parameter "MaiWangShowTime", two times split by '|'.
    /// Unset or unreadable times are DateTime.MinValue.
    /// </summary>
    public static void GetShowTime(out DateTime startTime, out DateTime endTime)
    {
        // Only the first two parts are read: with a single part, endTime stays at MinValue, and a
        // third part is ignored.
        startTime = DateTime.MinValue;
        endTime = DateTime.MinValue;
        string[] times = ConfigSystemParam.GetStringArray("MaiWangShowTime", '|');
        if (times == null)
        {
            return;
        }
        if (times.Length > 0)
        {
            DateTime.TryParse(times[0], out startTime);
        }
        if (times.Length > 1)
        {
            DateTime.TryParse(times[1], out endTime);
        }
    }

    #region 拷贝拉票字符串

    public static void CopyLaPiaoStr(string headStr, int tick)
    {
        bool copySucceeded = false;
        // The tick is appended straight after headStr with no separator; for example, a head of
        // "ID:" and a tick of 42 give "ID:42". The hint is shown only when the copy succeeds.
        copySucceeded = QMQJJava.SetClipBoardData(headStr + tick);
        if (copySucceeded)
            Super.HintMainText(Localization.Get("STR_FUZHICHENGGONG6512"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
    } 
    #endregion

    #region 请求（上期）麦王
    /// <summary>
    /// 请求上期麦王数据
    /// </summary>
    public static void RequestLastKingData()
    {
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MaiWang_LastKingData, string.Empty);
    }
    /// <summary>
    /// 响应上期麦王数据
    /// </summary>
    /// <param name="e"></param>
    public static void RespondLastKingData(MUSocketConnectEventArgs e)
    {
        MaiWangJoinRoleData data = DataHelperEx.BytesToObject<MaiWangJoinRoleData>(e.bytesData, 0, e.bytesData.Length);
        // The field is assigned even when the reply is null, so a null reply clears the king used
        // later by RespondKingRoomID's priority list.
        MaiWangKingData = data;
        if (data == null)
        {
            MUDebug.LogWarning("服务器上期麦王数据为 null");
            // With no king, the player leaves the voice room, but only if the current room is of
            // the MaiWang type; the chat refresh below runs in every case.
            if (MUVoiceManager.GetInstance().IsInRoom && MUVoiceManager.GetInstance().realTimeRoomType == RealTimeRoomType.MaiWang)
            {
                MUVoiceManager.GetInstance().ExitRealTimeScene();
            }
        }
        if (ChatUILogic.Instance != null && ChatUILogic.Instance.isOpen())
        {
            ChatUILogic.Instance.RefreshZhuBoInfo();
        }
    }
    #endregion

    #region 请求（报名）
    /// <summary>
    /// 请求麦王报名
    /// </summary>
    /// <param name="data"></param>
    public static void RequestJoin(MaiWangJoinRoleData data)
    {
        // Unlike the other requests, which send colon-joined text, join sends the serialized
        // object as bytes.
        byte[] bytes = DataHelperEx.ObjectToBytes<MaiWangJoinRoleData>(data);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MaiWang_RequestJoin, bytes);
    }
    /// <summary>
    /// 响应麦王报名
    /// </summary>
    /// <param name="e"></param>
    public static void RespondJoin(MUSocketConnectEventArgs e)
    {
        MaiWangJoinData data = DataHelperEx.BytesToObject<MaiWangJoinData>(e.bytesData, 0, e.bytesData.Length);
        if (data == null)
        {
            MUDebug.LogError("服务器返回报名结果数据为 null");
            return;
        }
        // Only result 1 takes the success path; every result, including 1, still goes through
        // Error_RespondHandler afterwards.
        switch (data.Result)
        {
            case 1:
                //刷新麦王UI
                MaiWangUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MaiWangUI) as MaiWangUILogic;
                if (uiLogic != null && uiLogic.isOpen())
                {
                    // The current page is requested again so the list shows the new entry, and the
                    // player's own ticket is recorded in the window.
                    RequestPageInfo(uiLogic.CurPageNum);
                    uiLogic.SetMyJoinInfo(data.RoleData.TickID);
                }
                //打开报名成功UI
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_MaiWangJoinUI, false, false, true);
                //给拉票地址(弹框)
                MsgBoxUILogic.MsgBoxStyle mwJoinMsgBoxStyle = new MsgBoxUILogic.MsgBoxStyle();
                mwJoinMsgBoxStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.MaiWangJoin;
                // The box's param is the localized text formatted with the new ticket id.
                mwJoinMsgBoxStyle.param = string.Format(Localization.Get("STR_CANSAI6513"), data.RoleData.TickID);
                MaiWangVO vo = MaiWangVO.GetDataByID(1);
                // Escaped "\n" sequences in the configured tip text become real line breaks before
                // the text is shown.
                string str = vo.TiShi.Replace("\\n", "\n");
                TMUITool.MessageBox(str,
                   delegate(GameObject o) { CopyLaPiaoStr(vo.LaPiaoTips, data.RoleData.TickID); },
                   null, mwJoinMsgBoxStyle, Localization.Get("STR_FUZHIXINXI710"), string.Empty);
                break;
        }
        Error_RespondHandler(data.Result);
    }
    #endregion

    #region 请求（支持）
    /// <summary>
    /// 请求麦王支持
    /// </summary>
    /// <param name="tickID"></param>
    public static void RequestSupport(int tickID)
    {
        // The ticket id is sent as the single field of the command.
        string str = TMTools.GetStringWithSplitStr(":", new object[] { tickID });
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MaiWang_Support, str);
    }

    /// <summary>
    /// 响应麦王支持
    /// </summary>
    /// <param name="e"></param>
    public static void RespondSupport(MUSocketConnectEventArgs e)
    {
        MaiWangSupportData data = DataHelperEx.BytesToObject<MaiWangSupportData>(e.bytesData, 0, e.bytesData.Length);
        if (data == null)
        {
            MUDebug.LogError("服务器返回支持结果数据为 null");
            return;
        }
        switch (data.Result)
        {
            case 1:
                MaiWangUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MaiWangUI) as MaiWangUILogic;
                if (uiLogic != null && uiLogic.isOpen())
                {
                    // Only the role data returned by the server is handed to the window to update
                    // that entry.
                    uiLogic.SupportTheItem(data.RoleData);
                }
                break;
        }
        Error_RespondHandler(data.Result);
    }
    #endregion

    #region 请求（某页的麦王数据）
    /// <summary>
    /// 请求麦王界面的某页数据
    /// </summary>
    /// <param name="requestPageNum"></param>
    public static void RequestPageInfo(int requestPageNum)
    {
        // RespondJoin also calls this with the window's current page, so a successful join reloads
        // the visible page.
        string str = TMTools.GetStringWithSplitStr(":", new object[] { requestPageNum });
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MaiWang_RequestPageInfo, str);
    }
    /// <summary>
    /// 响应某页麦王数据
    /// </summary>
    /// <param name="e"></param>
    public static void RespondPageInfo(MUSocketConnectEventArgs e)
    {
        MaiWangPageData data = DataHelperEx.BytesToObject<MaiWangPageData>(e.bytesData, 0, e.bytesData.Length);
        if (data == null)
        {
            MUDebug.LogError("服务器返回某页数据为 null");
            return;
        }
        // Page data is applied only when the MaiWang window exists and is open; otherwise it is
        // dropped.
        MaiWangUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MaiWangUI) as MaiWangUILogic;

        if (uiLogic != null && uiLogic.isOpen())
        {
            uiLogic.SetPageInfo(data);
        }
    }
	#endregion
    
    #region 请求（麦王活动界面数据）
    /// <summary>
    /// 请求麦王活动界面数据
    /// </summary>
    public static void RequestUIInfo()
    {
        // The waiting indicator stays up until RespondUIInfo hides it.
        Super.ShowNetWaiting(null, false);
        string str = string.Empty;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MaiWang_RequestUIInfo, str);
    }

    /// <summary>
    /// 响应麦王界面数据
    /// </summary>
    /// <param name="e"></param>
    public static void RespondUIInfo(MUSocketConnectEventArgs e)
    {
        // The indicator is hidden before decoding, so a reply that decodes to null still clears
        // it.
        Super.HideNetWaiting();
        MaiWangUIInfoData data = DataHelperEx.BytesToObject<MaiWangUIInfoData>(e.bytesData, 0, e.bytesData.Length);
        if (data == null)
        {
            MUDebug.LogError("服务器麦王活动界面数据为 null");
            return;
        }
        MaiWangUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MaiWangUI) as MaiWangUILogic;
        if (uiLogic != null && uiLogic.isOpen())
        {
            uiLogic.Refresh(data);
        }
    }
    #endregion
    #region 请求（搜索）
    /// <summary>
    /// 请求麦王搜索
    /// </summary>
    /// <param name="searchStr"></param>
    public static void RequestSearch(string searchStr)
    {
        // The search text is sent as the single field of the command.
        string str = TMTools.GetStringWithSplitStr(":", new object[] { searchStr });
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MaiWang_Search, str);
    }
    /// <summary>
    /// 响应麦王搜索
    /// </summary>
    /// <param name="e"></param>
    public static void RespondSearch(MUSocketConnectEventArgs e)
    {
        MaiWangSearchData data = DataHelperEx.BytesToObject<MaiWangSearchData>(e.bytesData, 0, e.bytesData.Length);
        if (data == null)
        {
            MUDebug.LogError("服务器搜索结果数据为 null");
            return;
        }
        switch (data.Result)
        {
            case 1:
                MaiWangUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MaiWangUI) as MaiWangUILogic;

                if (uiLogic != null && uiLogic.isOpen())
                {
                    uiLogic.SetAllJoinItemInfos(data.RoleDatas, true);
                }
                break;
        }
        Error_RespondHandler(data.Result);
    }
   #endregion


    #region 请求（麦王房间ID）
    /// <summary>
    /// 请求麦王房间ID
    /// </summary>
    public static void RequestKingRoomID()
    {
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MaiWang_GetRoomID, string.Empty);
    }
    /// <summary>
    /// 响应麦王房间ID
    /// </summary>
    /// <param name="e"></param>
    public static void RespondKingRoomID(MUSocketConnectEventArgs e)
    {
        // The reply must carry exactly one field; when the assert fails, the handler returns
        // without doing anything else.
        if (!TMTools.AssertNetworkException(e.fields.Length == 1, e.fields.Length, (TCPGameServerCmds)e.CmdID))
        {
            return;
        }

        // When live voice is switched off, the player gets a hint and no room is joined.
        if (!MUVoiceManager.GetInstance().IsMuVoiceOpen("VoiceOpen"))
        {
            Super.HintMainText(Localization.Get("STR_SHISHIYUYINZANWEI4541"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        // Joining also stops, with a hint, when CheckSFAndWorker.checkNet() is true and the voice
        // manager does not allow simulator voice.
        if (CheckSFAndWorker.checkNet() && !MUVoiceManager.GetInstance().IsSimulatorOpenVoice())
        {
            Super.HintMainText(Localization.Get("STR_MONIQIHUANJINGBU229"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        // A room id above zero means a king is live; zero or a negative value takes the else
        // branch below.
        long roomID = Global.SafeConvertToInt64(e.fields[0]);
        if (roomID > 0)//有麦王在播
        {

            Debug.LogError("获取麦王房间号成功RoomID：" + roomID);
            MUVoiceManager voiceManager = MUVoiceManager.GetInstance();
            if (voiceManager != null)
            {
                // The room is the same only if it is a MaiWang room and RoomId equals roomID as
                // text; for example, room 123 matches "123". In that case a hint is shown instead
                // of rejoining.
                if (voiceManager.IsInRoom && voiceManager.realTimeRoomType == RealTimeRoomType.MaiWang &&
                    string.Equals(voiceManager.RoomId, roomID.ToString()))//相同的实况频道
                {
                    Super.HintMainText(Localization.Get("STR_QINGWUZHONGFUSHOUTING6514"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }

                // The priority data holds the room id and, when last-king data is known, that role
                // id; otherwise the role list stays empty.
                GVoicePriorityData priorityData = new GVoicePriorityData();
                priorityData.ID = roomID;
                priorityData.RoleIdList = new List<int>();
                if (MaiWangKingData != null)
                {
                    priorityData.RoleIdList.Add(MaiWangKingData.RoleID);
                }
                MUVoiceManager.GetInstance().realTimeRoomType = RealTimeRoomType.MaiWang;//赋值必须在SavePriorityList方法之前

                //SavePriorityList进入 直麦房间
                MUVoiceManager.GetInstance().SavePriorityList(priorityData);
                MUVoiceManager.GetInstance().isTrySpeakerOpen = true;

                // The main UI button and the chat info are refreshed only after the voice state
                // has switched to the MaiWang room.
                MUVoiceManager.GetInstance().SetPriorityList(priorityData);
                if (GameUIFrameLogic.GetInstance().m_MainUILogic != null && 
                        GameUIFrameLogic.GetInstance().m_MainUILogic.isOpen())
                {
                    GameUIFrameLogic.GetInstance().m_MainUILogic.SetGFMBtnState(RealTimeRoomType.MaiWang);
                }
                if (ChatUILogic.Instance != null && ChatUILogic.Instance.isOpen())
                {
                    ChatUILogic.Instance.RefreshZhuBoInfo();
                }
            }
        }
        else
        {//本期没有麦王正在播放
            // No live king: the player leaves the voice room only if it is a MaiWang room, and the
            // hint is shown either way.
            if (MUVoiceManager.GetInstance().IsInRoom && MUVoiceManager.GetInstance().realTimeRoomType == RealTimeRoomType.MaiWang)
            {
                MUVoiceManager.GetInstance().ExitRealTimeScene();
            }
            Super.HintMainText(Localization.Get("STR_BENQIMEIYOUCHANSHENG6515"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
    }
    #endregion
    #region 请求（麦王在麦中播放）

    /// <summary>
    /// 请求麦王在麦中播放
    /// </summary>
    public static void RequestKingLiveState()
    {
        string str = TMTools.GetStringWithSplitStr(":");
        // Sends no fields; the answer comes on the same live-state command.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MaiWang_KingLiveState, str);
    }
    /// <summary>
    /// 响应麦王在麦中播放
    /// </summary>
    /// <param name="e"></param>
    public static void RespondKingLiveState(MUSocketConnectEventArgs e)
    {
        if (!TMTools.AssertNetworkException(e.fields.Length == 1, e.fields.Length, (TCPGameServerCmds)e.CmdID))
        {
            return;
        }
        // The state value is passed to the chat window unchanged, and only while that window is
        // open.
        int playStart = Global.SafeConvertToInt32(e.fields[0]);
        if (ChatUILogic.Instance != null && ChatUILogic.Instance.isOpen())
        {
            ChatUILogic.Instance.OnFMPlayingStateChange(playStart);
        }
    }
    
    #endregion

    #region 请求（退出麦王房间）
    /// <summary>
    /// 请求退出麦王房间
    /// </summary>
    public static void RequestQuitMaiWangRoom()
    {
        // The leave request is sent only while the player data exists and PlayGame is set, with
        // the fixed value 2 as its one field.
        if (Global.Data != null && Global.Data.PlayGame)
        {
            string str = TMTools.GetStringWithSplitStr(":", 2);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_WebCast_LeaveRoom, str);
        }
    }
    #endregion

    #region 错误码处理
    /// <summary>
    /// 统一处理错误码
    /// </summary>
    /// <param name="errorCode"></param>
    private static void Error_RespondHandler(int errorCode)
    {
        // The int is cast to the enum, so a code that is not a member matches no case and shows
        // nothing; for example, -4 shows the join-ended hint.
        switch ((MaiKing_Error)errorCode)
        {
            case MaiKing_Error.Error_MaiKing_Fail:
                break;
            case MaiKing_Error.Error_MaiKing_Succeed:
                break;
            case MaiKing_Error.Error_MaiKing_LevelNotEnough:
                Super.HintMainText(Localization.Get("STR_DENGJIBUZUCAOZUO6516"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case MaiKing_Error.Error_MaiKing_SeasonNotExist:
                Super.HintMainText(Localization.Get("STR_SAIJIBUCUNZAICAO6517"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case MaiKing_Error.Error_MaiKing_JoinEnd:
                Super.HintMainText(Localization.Get("STR_BAOMINGSHIJIANYIJIE6518"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case MaiKing_Error.Error_MaiKing_PlayerHavedJoin:
                Super.HintMainText(Localization.Get("STR_TONGYIZHANGHAOZHINENG6519"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case MaiKing_Error.Error_MaiKing_SupportEnd:
                Super.HintMainText(Localization.Get("STR_TOUPIAOSHIJIANYIJIE6520"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case MaiKing_Error.Error_MaiKing_HavedSupport:
                Super.HintMainText(Localization.Get("STR_TONGYIZHANGHAOZHINENG6521"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case MaiKing_Error.Error_MaiKing_BagNotSpace:
                Super.HintMainText(Localization.Get("STR_BEIBAOYIMANCAOZUO6522"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
        } 
    }
    #endregion
}
