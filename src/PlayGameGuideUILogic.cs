/*
 * Opens the play guide as a windowed overlay at the normal top level, loads its layout only on the
 * first open, and closes it if loading fails; later opens and SetUnVisible only switch whether it
 * shows.
 */
using AldaRix.UIEngine;

/// <summary>
/// The play guide overlay. Other windows hide it while they cover the screen.
/// </summary>
public class PlayGameGuideUILogic : SelroRel
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_PlayGameGuideUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // An already open guide is shown again without reloading its layout.
        if (isOpen())
        {
            bSetVisible = true;
            return;
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_PLAYGAMEGUIDE_PATH);
        OpenForm();
    }

    public void SetUnVisible()
    {
        bSetVisible = false;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
        }
    }
}
