/*
 * Window that loads its layout on Open and wires only its close button; a layout that fails to
 * load closes the window again.
 */
using AldaRix.UIEngine;

/// <summary>
/// Another player's wings.
/// </summary>
public class OtherChiBangUILogic : SelroRel
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_OtherChiBangUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        if (isOpen())
        {
            // An open window is closed first so the layout is loaded afresh.
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_OTHERCHIBANG_PATH);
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
            close.MouseLeftButtonUp = s => Close();
        }
    }
}
