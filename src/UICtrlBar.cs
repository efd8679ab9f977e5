/// <summary>
/// The control bar of the main UI: whether one of its skill buttons is held down.
/// </summary>
public static class UICtrlBar
{
    private static bool m_IsPress;

    public static bool IsPress()
    {
        return m_IsPress;
    }

    public static void SetPress(bool isPress)
    {
        m_IsPress = isPress;
    }
}
