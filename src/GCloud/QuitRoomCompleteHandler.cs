namespace GCloud
{
    /// <summary>
    /// 退出房间回调函数
    /// </summary>
    /// <param name="code">错误码</param>
    /// <param name="roomID">房间ID</param>
    /// <param name="roomName">房间名称</param>
    /// <param name="type">房间类型</param>
    public delegate void QuitRoomCompleteHandler(GFMErrorCode code, string roomID, string roomName, BusinessType type);
}
