public enum VoiceType
{
    /// <summary>
    /// Values 0–2 in declaration order. The third member's name is written in Chinese.
    /// </summary>
    Normal,             //普通文本消息
    VoiceInput,         //语音输入
    语音输入类型的语音,      //语音输入类型的语音
}
