/*
 * Opens the full-screen window loaded from UI_CHIBANG_PATH and wires its close button once loading
 * ends. Open closes an instance already open, marks the window full screen before base.Open, then
 * loads and shows the form. A failed load closes the window again.
 */
using AldaRix.UIEngine;

/// <summary>
/// The wings window.
/// </summary>
public class ChiBangUILogic : SelroRel
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ChiBangUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_CHIBANG_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        TMButton close = GetTMButton("BtnClose");
        if (close != null)
        {
            // The button is looked up by name, so a layout without BtnClose simply has no close
            // handler.
            close.MouseLeftButtonUp = s => Close();
        }
    }
}
