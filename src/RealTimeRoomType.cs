/// <summary>
/// 房间类型
/// </summary>
public enum RealTimeRoomType
{
    /// <summary>
    /// Room types numbered 0–4. None is the default.
    /// </summary>
    None = 0,           // 无
    MaiWang = 1,
    GFM = 2,
    QiangMai = 3,
    RealTimeVoiceMap = 4    //新地图语音
}
