using System.Collections.Generic;
using GCloud;

/// <summary>
/// The live broadcast (GFM) the chat opens: it shows and closes the watching page, and keeps
/// whether the role is in a broadcast room, telling joinOKHandler and quitOKHandler when that
/// changes. While in a room the voice's room type is GFM.
/// </summary>
public class GFMPlugin
{
    private static GFMPlugin _instance;
    public static GFMPlugin Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GFMPlugin();
            }
            return _instance;
        }
    }

    private IGFM m_GFM;

    public List<EventDelegate> joinOKHandler = new List<EventDelegate>();
    public List<EventDelegate> quitOKHandler = new List<EventDelegate>();

    public bool InRoom { get; private set; }

    /// <summary>
    /// Sets the broadcast up for the signed-in player, once.
    /// </summary>
    public void Init(Msdk.PersonInfo info)
    {
        if (m_GFM != null || info == null)
        {
            return;
        }
        m_GFM = GFM.GetInstance();
        if (m_GFM == null)
        {
            return;
        }
        m_GFM.Initialize(new GFMInitInfo());
        m_GFM.SetJoinRoomDelegate(OnJoinRoom);
        m_GFM.SetQuitRoomDelegate(OnQuitRoom);
    }

    public void ShowLive()
    {
        if (m_GFM != null)
        {
            m_GFM.ShowLive();
        }
    }

    public void CloseLive()
    {
        if (m_GFM != null)
        {
            m_GFM.CloseLive();
        }
    }

    private void OnJoinRoom(GFMErrorCode code, string roomID, string roomName, BusinessType type)
    {
        if (code != GFMErrorCode.Success)
        {
            return;
        }
        InRoom = true;
        MUVoiceManager.GetInstance().realTimeRoomType = RealTimeRoomType.GFM;
        EventDelegate.Execute(joinOKHandler);
    }

    private void OnQuitRoom(GFMErrorCode code, string roomID, string roomName, BusinessType type)
    {
        if (!InRoom)
        {
            return;
        }
        InRoom = false;
        if (MUVoiceManager.GetInstance().realTimeRoomType == RealTimeRoomType.GFM)
        {
            MUVoiceManager.GetInstance().realTimeRoomType = RealTimeRoomType.None;
        }
        EventDelegate.Execute(quitOKHandler);
    }
}
