/// <summary>
/// 界面音效
/// </summary>
public enum UIAudioName
{
    /// <summary>
    /// None is 0; sound ids run consecutively from 1 to 6.
    /// </summary>
    None = 0,
    ClickButton1 = 1,
    ClickButton2 = 2,
    ClearUp = 3,
    SystemOpen = 4,
    CloseWin = 5,
    SpecailAudio = 6,
}
