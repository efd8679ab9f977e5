/*
 * Client side of the voice-chat "QiangMai" feature, which covers grabbing the mic, joining its
 * voice room and leaving it. Each Request method sends a command through
 * GameUIFrameLogic.SendMessage, and the matching Respond method handles the server's reply. The
 * current on-mic role is kept in the static _QMData, which both mic responses overwrite.
 * RespondRoomID reads that role to build the voice priority list, so if no on-mic data has arrived
 * yet, the list is empty. Result codes become on-screen hints through ErrorHandler, and the config
 * row is loaded lazily on first use.
 */
using UnityEngine;
using AldaRix.GameEngine.Network;
using ProtoBuf;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;

/// <summary>
/// The ProtoMember numbers define the protobuf wire layout shared with the server, so renumbering
/// them breaks decoding.
/// </summary>
[ProtoContract]
public class QiangMaiRoleData
{
    [ProtoMember(1)]
    public int roleID;
    [ProtoMember(2)]
    public string openID;
    [ProtoMember(3)]
    public string nameStr;
    [ProtoMember(4)]
    public string pictureStr;
    [ProtoMember(5)]
    public QiangMaiDataManager.QiangMaiStage stage;
    [ProtoMember(6)]
    public long timeTick;
}

public class QiangMaiDataManager
{
    /// <summary>
    /// The last on-mic role the server reported. It can be null, and both RespondOnMicPeopleData
    /// and RespondOnMicResult replace it outright.
    /// </summary>
    private static QiangMaiRoleData _QMData;

    public static QiangMaiRoleData QMData
    {
        get
        {
            return _QMData;
        }
    }

    private static QiangMaiVO _configVO;

    public static QiangMaiVO ConfigVO
    {
        get
        {
            // Row 1 is cached after the first load. A null lookup is not cached, so it is retried
            // on the next access.
            if (_configVO == null)
            {
                _configVO = QiangMaiVO.GetDataByID(1);
            }
            return _configVO;
        }
    }

    // 获取当前麦上玩家
    public static void RequestOnMicPeopleData()
    {
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QiangMai_WebCastPeopleData, string.Empty);
    }
    public static void RespondOnMicPeopleData(MUSocketConnectEventArgs e)
    {
        // The whole cache is replaced. A role with roleID <= 0 counts the same as no data.
        _QMData = DataHelperEx.BytesToObject<QiangMaiRoleData>(e.bytesData, 0, e.bytesData.Length);

        if (_QMData == null || _QMData.roleID <= 0)
        {
            MUDebug.LogWarning("服务器返回抢麦主播数据为 null");

            // The client only leaves the room when it is the QiangMai type, so other voice rooms
            // stay untouched.
            if (MUVoiceManager.GetInstance().IsInRoom && MUVoiceManager.GetInstance().realTimeRoomType == RealTimeRoomType.QiangMai)
            {
                // 主动退出语音房间
                MUVoiceManager.GetInstance().ExitRealTimeScene();
            }
        }
    }

    // 上麦/抢麦
    public static void RequestOnMic(string openid, int roleID, string nameStr, string pictureStr)
    {
        // stage and timeTick stay at their defaults, None and 0, in the request.
        QiangMaiRoleData data = new QiangMaiRoleData();
        data.openID = openid;
        data.nameStr = nameStr;
        data.roleID = roleID;
        data.pictureStr = pictureStr;
        byte[] bData = DataHelperEx.ObjectToBytes<QiangMaiRoleData>(data);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QiangMai_StartQiangMai, bData);
    }

    /// <summary>
    /// These values arrive in the server's result field. A value with no member here, such as -1,
    /// matches no case in ErrorHandler and shows nothing.
    /// </summary>
    public enum QiangMai_Error
    {
        Error_QiangMai_Fail = 0,			//抢麦失败
        Error_QiangMai_Succeed = 1,			//抢麦成功
        Error_QiangMai_LevelNotEnough = -2,	//抢麦失败等级不够
        Error_QiangMai_WebCasting = -3,		//抢麦失败玩家已进入语音聊天
        Error_QiangMai_GoodsNotEnough = -4,	//抢麦失败抢麦扣除道具不足
        Error_QiangMai_CostGoodsFail = -5,  //抢麦失败抢麦扣除道具失败
        Error_QiangMai_WebCastNotStart = -6,    //抢麦失败语音功能未开启
        Error_QiangMai_WebCastRoomPlayerOver = -7,  //抢麦失败，语音房间已满
    };

    public static void RespondOnMicResult(MUSocketConnectEventArgs e)
    {
        QiangMaiResultData stResultData = DataHelperEx.BytesToObject<QiangMaiResultData>(e.bytesData, 0, e.bytesData.Length);
        // The cache takes roleData even when the grab failed, so a failed result can still update
        // or clear the current on-mic role.
        _QMData = stResultData.roleData;

        // A null roleData is only treated as an error when the result reports success.
        if (stResultData.result == (int)QiangMai_Error.Error_QiangMai_Succeed)
        {
            if (_QMData == null)
            {
                MUDebug.LogError("服务器返回抢麦主播数据为 null");

                if (MUVoiceManager.GetInstance().IsInRoom && MUVoiceManager.GetInstance().realTimeRoomType == RealTimeRoomType.QiangMai)
                {
                    // 主动退出语音房间
                    MUVoiceManager.GetInstance().ExitRealTimeScene();
                }
            }
        }
        
        // Every result, success included, goes through ErrorHandler so the matching hint is shown.
        ErrorHandler((QiangMai_Error)stResultData.result);
    }

    // 加入/退出抢麦聊天频道
    public static void RequestSetInQiangMaiChannel(bool inQiangMaiChannel)
    {
        // true is sent as 1 and false as 0, built with ':' as the separator.
        int bInChat = inQiangMaiChannel == true ? 1 : 0;
        string msg = TMTools.GetStringWithSplitStr(":", bInChat);
        MUDebug.LogError("加入1/取消0到抢麦聊天频道列表:" + bInChat);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QiangMai_WebCastRoomRole, msg);
    }

    // 获取当前抢麦语音房间ID
    public static void RequestRoomID()
    {
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_QiangMai_WebCastRoomID, string.Empty);
    }
    public static void RespondRoomID(MUSocketConnectEventArgs e)
    {
        // The reply needs two fields, a result code and a room ID. With fewer, nothing else runs.
        if (!TMTools.AssertNetworkException(e.fields.Length >= 2, e.fields.Length, (TCPGameServerCmds)e.CmdID)) return;

        // The voice-switch and simulator checks run before any parsing, so when voice is
        // unavailable the room ID is dropped and only a hint is shown.
        if (!MUVoiceManager.GetInstance().IsMuVoiceOpen("VoiceOpen"))
        {
            Super.HintMainText(Localization.Get("STR_SHISHIYUYINZANWEI4541"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if (CheckSFAndWorker.checkNet() && !MUVoiceManager.GetInstance().IsSimulatorOpenVoice())
        {
            Super.HintMainText(Localization.Get("STR_MONIQIHUANJINGBU229"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        // For example, fields "1" and "12345" give Error_QiangMai_Succeed and room 12345.
        QiangMai_Error result = (QiangMai_Error)Global.SafeConvertToInt32(e.fields[0]);
        long roomID = Global.SafeConvertToInt64(e.fields[1]);
        MUDebug.LogError("获取抢麦房间ID：" + roomID);

        if (roomID > 0)
        {
            MUVoiceManager mum = MUVoiceManager.GetInstance();
            // RoomId is compared as text with roomID.ToString(). If the player is already in this
            // same QiangMai room, a hint is shown and nothing is rejoined.
            if (mum != null && mum.IsInRoom && mum.realTimeRoomType == RealTimeRoomType.QiangMai && string.Equals(mum.RoomId, roomID.ToString()))
            {
                Super.HintMainText(Localization.Get("STR_QINGWUZHONGFUSHOUTING6514"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }

            // The priority list holds at most the current on-mic role.
            GVoicePriorityData stPriorityData = new GVoicePriorityData();
            stPriorityData.ID = roomID;
            stPriorityData.RoleIdList = new System.Collections.Generic.List<int>();
            if (QMData != null)
            {
                stPriorityData.RoleIdList.Add(QMData.roleID);
            }
            
            // The room is marked as QiangMai here, and the exit checks in RespondOnMicPeopleData
            // and RespondOnMicResult depend on that type.
            MUVoiceManager.GetInstance().realTimeRoomType = RealTimeRoomType.QiangMai;
            MUVoiceManager.GetInstance().SavePriorityList(stPriorityData);
            MUVoiceManager.GetInstance().isTrySpeakerOpen = true; // 切换房间时打开喇叭
            MUVoiceManager.GetInstance().SetPriorityList(stPriorityData);

            // Only UIs that are currently open get refreshed.
            if (GameUIFrameLogic.GetInstance().m_MainUILogic != null && GameUIFrameLogic.GetInstance().m_MainUILogic.isOpen())
                GameUIFrameLogic.GetInstance().m_MainUILogic.SetGFMBtnState(RealTimeRoomType.QiangMai);

            if (ChatUILogic.Instance != null && ChatUILogic.Instance.isOpen())
                ChatUILogic.Instance.RefreshQiangMaiUI();
        }
        else
        {
            // A room ID of zero or less means no room was given, so the result code explains why.
            ErrorHandler(result);
        }        
    }

    // 退出抢麦语音房
    public static void RequestQuitQiangMaiRoom()
    {
        // Nothing is sent unless game data exists and the player is in game. The message carries
        // the value 1.
        if (Global.Data != null && Global.Data.PlayGame)
        {
            string msg = TMTools.GetStringWithSplitStr(":", 1);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_WebCast_LeaveRoom, msg);
        }
    }

    // 返回值为是否抢麦成功
    private static bool ErrorHandler(QiangMai_Error error)
    {
        // Error_QiangMai_Fail and Error_QiangMai_CostGoodsFail show no hint. Only
        // Error_QiangMai_Succeed returns true, and every other value returns false.
        bool result = false;
        switch (error)
        {
            case QiangMai_Error.Error_QiangMai_Fail:
                break;
            case QiangMai_Error.Error_QiangMai_Succeed:
                result = true;
                break;
            case QiangMai_Error.Error_QiangMai_LevelNotEnough:
                // Reading ConfigVO.NeedLv here may trigger the lazy config load.
                Super.HintMainText(string.Format(Localization.Get("STR_JICAIKEQIANGMAI6533"), ConfigVO.NeedLv), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case QiangMai_Error.Error_QiangMai_WebCasting:
                Super.HintMainText(Localization.Get("STR_SHANGMAIZHEZHIBOJIE6534"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case QiangMai_Error.Error_QiangMai_GoodsNotEnough:
                Super.HintMainText(Localization.Get("STR_DAOJUBUZUQIANGMAI6535"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case QiangMai_Error.Error_QiangMai_CostGoodsFail:
                break;
            case QiangMai_Error.Error_QiangMai_WebCastNotStart:
                Super.HintMainText(Localization.Get("STR_WURENSHANGMAIJINRU6536"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
            case QiangMai_Error.Error_QiangMai_WebCastRoomPlayerOver:
                Super.HintMainText(Localization.Get("STR_ZHUBOFANGJIANYICHANG6537"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                break;
        }
        return result;
    }

    /// <summary>
    /// This is the type of QiangMaiRoleData.stage, whose field number 5 is part of the wire format.
    /// </summary>
    public enum QiangMaiStage
    {
        None = 0,
        WaitMic = 1,
        OnMic = 2,
    }
}
