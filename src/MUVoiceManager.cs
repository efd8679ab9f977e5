using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using gcloud_voice;
using UnityEngine;

/// <summary>
/// The voice of the chat over the GVoice engine: voice messages (record, upload, send the file ID
/// in the chat; download and play a received one) and the live rooms (MaiWang, QiangMai, map
/// voice) a role listens in. Recording switches the engine to VoiceMsgMode; a live room runs in
/// RealTime mode.
/// </summary>
public class MUVoiceManager
{
    private const int TimeOutMS = 6000;
    public const int MaxMicLevel = 65535;

    public static int VoiceAPP_ID;
    public static string VoiceAPP_Key;
    public static GCloudVoiceMode VoiceMsgMode = GCloudVoiceMode.Messages;

    private static MUVoiceManager s_Instance;

    public static MUVoiceManager GetInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new MUVoiceManager();
        }
        return s_Instance;
    }

    /// <summary>
    /// Drives the engine's callbacks once a frame.
    /// </summary>
    private class VoicePoller : MonoBehaviour
    {
        void Update()
        {
            if (s_Instance != null && s_Instance.m_Engine != null)
            {
                s_Instance.m_Engine.Poll();
            }
        }
    }

    private IGCloudVoice m_Engine;
    private GCloudVoiceMode m_Mode = GCloudVoiceMode.Undefine;
    private RealTimeRoomType m_RoomType = RealTimeRoomType.None;
    private string m_RecordPath;
    private string m_PlayPath;
    private Queue<VoiceQueue> m_Uploading = new Queue<VoiceQueue>();
    private GVoicePriorityData m_PriorityData;

    /// <summary>
    /// Told when the kind of live room changes.
    /// </summary>
    public List<EventDelegate> OnRoomTypeChange = new List<EventDelegate>();

    /// <summary>
    /// Told when a live room is entered (true) or left (false).
    /// </summary>
    public Action<bool> RealTimeVoiceHandler;

    /// <summary>
    /// The chat channel (ENUM_ChatChannel) a recorded message goes to.
    /// </summary>
    public int ChatChanel;
    public bool IsRecording;
    public bool isTrySpeakerOpen;

    public bool IsInRoom { get; private set; }
    public string RoomId { get; private set; }

    private MUVoiceManager()
    {
        m_RecordPath = Application.persistentDataPath + "/voice_record.dat";
        m_PlayPath = Application.persistentDataPath + "/voice_play.dat";
    }

    private IGCloudVoice Engine
    {
        get
        {
            if (m_Engine == null)
            {
                m_Engine = GCloudVoice.GetEngine();
                if (m_Engine != null)
                {
                    m_Engine.SetAppInfo(VoiceAPP_ID.ToString(), VoiceAPP_Key, Global.Data.UserID);
                    m_Engine.Init();
                    m_Engine.OnApplyMessageKeyComplete += OnApplyMessageKeyComplete;
                    m_Engine.OnUploadReccordFileComplete += OnUploadComplete;
                    m_Engine.OnDownloadRecordFileComplete += OnDownloadComplete;
                    m_Engine.OnPlayRecordFilComplete += OnPlayComplete;
                    m_Engine.OnJoinRoomComplete += OnJoinRoomComplete;
                    m_Engine.OnQuitRoomComplete += OnQuitRoomComplete;
                    GameObject poller = new GameObject("MUVoiceManager");
                    UnityEngine.Object.DontDestroyOnLoad(poller);
                    poller.AddComponent<VoicePoller>();
                }
            }
            return m_Engine;
        }
    }

    public RealTimeRoomType realTimeRoomType
    {
        get { return m_RoomType; }
        set
        {
            if (m_RoomType != value)
            {
                m_RoomType = value;
                EventDelegate.Execute(OnRoomTypeChange);
            }
        }
    }

    public GCloudVoiceMode ChangeMode
    {
        get { return m_Mode; }
        set
        {
            if (m_Mode == value || Engine == null)
            {
                return;
            }
            m_Mode = value;
            Engine.SetMode(value);
            if (value == VoiceMsgMode)
            {
                Engine.ApplyMessageKey(TimeOutMS);
            }
        }
    }

    /// <summary>
    /// Whether the voice function named by the system parameter is switched on.
    /// </summary>
    public bool IsMuVoiceOpen(string paramName)
    {
        return ConfigSystemParam.GetSystemParamIntNumByName(paramName) > 0;
    }

    /// <summary>
    /// Whether the live rooms are allowed on a simulator ("SimulatorVoiceOpen").
    /// </summary>
    public bool IsSimulatorOpenVoice()
    {
        return ConfigSystemParam.GetSystemParamIntNumByName("SimulatorVoiceOpen") > 0;
    }

    public bool StartRecord()
    {
        if (IsRecording || Engine == null)
        {
            return false;
        }
        IsRecording = Engine.StartRecording(m_RecordPath) == (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
        return IsRecording;
    }

    public void StopRecord()
    {
        if (!IsRecording)
        {
            return;
        }
        IsRecording = false;
        Engine.StopRecording();
    }

    /// <summary>
    /// The microphone level of the recording under way (0 to MaxMicLevel); 0 when not recording.
    /// </summary>
    public int GetMicLevel()
    {
        return IsRecording ? Engine.GetMicLevel() : 0;
    }

    /// <summary>
    /// Drops the recording: it is stopped and not sent.
    /// </summary>
    public void CancelRecord()
    {
        StopRecord();
    }

    /// <summary>
    /// Stops the recording and uploads it; once uploaded it goes to ChatChanel (the Bulletin
    /// when isXiaLaBa) with its length in seconds.
    /// </summary>
    public void StopAndUploadRecord(VoiceType voiceType, float length, bool isXiaLaBa)
    {
        StopRecord();
        if (Engine == null)
        {
            return;
        }
        VoiceQueue queue = VoiceQueue.GetDefautQueue();
        queue.VType = voiceType;
        queue.length = length;
        queue.fLength = length;
        queue.IsXiaLaBa = isXiaLaBa;
        if (Engine.UploadRecordedFile(m_RecordPath, TimeOutMS) == (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC)
        {
            m_Uploading.Enqueue(queue);
        }
    }

    /// <summary>
    /// Downloads a received message and plays it when it arrives.
    /// </summary>
    public bool PlayOffLineSound(string fileID)
    {
        if (string.IsNullOrEmpty(fileID) || Engine == null)
        {
            return false;
        }
        return Engine.DownloadRecordedFile(fileID, m_PlayPath, TimeOutMS) == (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
    }

    public void StopPlayingOffLineSound()
    {
        if (Engine != null)
        {
            Engine.StopPlayFile();
        }
    }

    /// <summary>
    /// Keeps the room and its first speakers, and enters the room as a listener in the kind set
    /// in realTimeRoomType, leaving the room listened in before.
    /// </summary>
    public void SavePriorityList(GVoicePriorityData data)
    {
        if (data == null || Engine == null)
        {
            return;
        }
        m_PriorityData = data;
        string roomId = data.ID.ToString();
        if (IsInRoom && !string.Equals(RoomId, roomId))
        {
            Engine.QuitRoom(RoomId, TimeOutMS);
            IsInRoom = false;
        }
        RoomId = roomId;
        ChangeMode = GCloudVoiceMode.RealTime;
        Engine.JoinNationalRoom(RoomId, GCloudVoiceRole.AUDIENCE, TimeOutMS);
    }

    /// <summary>
    /// Applies the kept room: once in it, the speaker is opened when isTrySpeakerOpen asks so.
    /// </summary>
    public void SetPriorityList(GVoicePriorityData data)
    {
        m_PriorityData = data;
        if (IsInRoom && isTrySpeakerOpen && Engine != null)
        {
            Engine.OpenSpeaker();
            isTrySpeakerOpen = false;
        }
    }

    /// <summary>
    /// Leaves the live room listened in, if any.
    /// </summary>
    public void ExitRealTimeScene()
    {
        if (!IsInRoom || Engine == null)
        {
            return;
        }
        Engine.CloseSpeaker();
        Engine.QuitRoom(RoomId, TimeOutMS);
        LeaveRoom();
    }

    private void LeaveRoom()
    {
        IsInRoom = false;
        RoomId = null;
        m_PriorityData = null;
        realTimeRoomType = RealTimeRoomType.None;
        if (RealTimeVoiceHandler != null)
        {
            RealTimeVoiceHandler(false);
        }
    }

    private void OnApplyMessageKeyComplete(IGCloudVoice.GCloudVoiceCompleteCode code)
    {
        if (code != IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_MESSAGE_KEY_APPLIED_SUCC)
        {
            MUDebug.LogError("MUVoiceManager ApplyMessageKey " + code);
        }
    }

    private void OnUploadComplete(IGCloudVoice.GCloudVoiceCompleteCode code, string filePath, string fileID)
    {
        if (m_Uploading.Count <= 0)
        {
            return;
        }
        VoiceQueue queue = m_Uploading.Dequeue();
        if (code != IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_DONE || queue.discard)
        {
            return;
        }
        queue.fileID = fileID;
        queue.strVoiceFileID = fileID;
        queue.UpLoadFinish = true;
        ENUM_ChatChannel channel = queue.IsXiaLaBa ? ENUM_ChatChannel.Bulletin : queue.ChatChannel;
        GameInstance.Game.SpriteSendChat((int)channel, Global.FormatRoleName(Global.Data.roleData), string.Empty,
            TMTools.GetString(string.Empty, "@", Localization.Get("STR_FANYISHIBAI5572")),
            ChatType.Voice, ChatMsgState.CHAT_MSG_STATE_VOICECHAT, fileID, queue.fLength);
    }

    private void OnDownloadComplete(IGCloudVoice.GCloudVoiceCompleteCode code, string filePath, string fileID)
    {
        if (code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_DONE)
        {
            Engine.PlayRecordedFile(filePath);
        }
    }

    private void OnPlayComplete(IGCloudVoice.GCloudVoiceCompleteCode code, string filePath)
    {
        ChatUILogic.VolumeTagState(false);
        ChatUILogic.ResetMusicAndAudio();
    }

    private void OnJoinRoomComplete(IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID)
    {
        if (code != IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC || !string.Equals(roomName, RoomId))
        {
            return;
        }
        IsInRoom = true;
        SetPriorityList(m_PriorityData);
        if (RealTimeVoiceHandler != null)
        {
            RealTimeVoiceHandler(true);
        }
    }

    private void OnQuitRoomComplete(IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID)
    {
        if (IsInRoom && string.Equals(roomName, RoomId))
        {
            LeaveRoom();
        }
    }
}
