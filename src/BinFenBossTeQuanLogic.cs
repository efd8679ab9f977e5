/*
 * Shows the boss privileges window above the current screen rather than full-screen. Reopening
 * closes it first, a failed load closes it, and the close button closes it.
 */
using AldaRix.UIEngine;

/// <summary>
/// The privileges of the colourful-event boss.
/// </summary>
public class BinFenBossTeQuanLogic : SelroRel
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BinFenBossTeQuan;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_BINFENBOSSTEQUAN_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            // A failed load leaves nothing to show, so the window is closed at once.
            Close();
            return;
        }
        TMButton close = GetTMButton("BtnClose");
        if (close != null)
        {
            close.MouseLeftButtonUp = s => Close();
        }
    }
}
