using AldaRix.UIEngine;

/// <summary>
/// Activity tab UIIDs (MActivityTabItem.UIID): the window type each activity opens.
/// </summary>
public static class ActivitysSort
{
    public const int ZhuFu = (int)E_UIWindows_Type.E_UIWindows_Blessing;
    public const int YiBaiGanLingYu = (int)E_UIWindows_Type.E_UIWindows_ExperienceRain;
}
