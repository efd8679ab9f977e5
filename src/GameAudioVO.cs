/// <summary>
/// 音效VO
/// </summary>
public class GameAudioVO : TableVO
{
    public string AudioFile;                        // 音频文件
    public bool Loop;                               // 是否循环播放

    public GameAudioVO()
    {
    }
    
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // A missing ID attribute falls back to -1.
        this.ID = xml.GetAttributeInt("ID", -1);
        this.AudioFile = xml.GetAttributeStr("AudioFile");
        // Loop is true only when the attribute is exactly 1, so 0 or the -1 default both give
        // false.
        this.Loop = xml.GetAttributeInt("Loop", -1) == 1 ? true : false;
    }

    /// <summary>
    /// Looks the row up by ID. On a miss it returns an empty string and leaves Loop unchanged;
    /// otherwise it copies the row's Loop into the caller's variable.
    /// </summary>
    public static string GetAudioFile(int audioID, ref bool Loop)
    {
        GameAudioVO vo = ConfigVO<GameAudioVO>.Instance.GetData(audioID);
        if (vo == null)
        {
            return string.Empty;
        }

        Loop = vo.Loop;
        return vo.AudioFile;
    }

    /// <summary>
    /// Same lookup without the loop flag; it returns an empty string when no row has this ID.
    /// </summary>
    public static string GetAudioFile(int audioID)
    {
        GameAudioVO vo = ConfigVO<GameAudioVO>.Instance.GetData(audioID);
        if (vo == null)
        {
            return string.Empty;
        }
        return vo.AudioFile;
    }
}
