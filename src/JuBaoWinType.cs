public enum JuBaoWinType
{
    /// <summary>
    /// None is 0, meaning no report window source.
    /// </summary>
    None,
    /// <summary>
    /// 聊天框举报
    /// </summary>
    chatWin,
    /// <summary>
    /// 人物详情举报
    /// </summary>
    scene
}
