/*
 * A full-screen window that first closes any copy already open, then loads its layout from
 * UIConst.UI_FULI_FLOWER_PATH. When loading finishes it closes itself on failure, or wires the
 * BtnClose button to close it.
 */
using AldaRix.UIEngine;

/// <summary>
/// The flower page of the welfare window.
/// </summary>
public class FuLiPartFlowerUILogic : SelroRel
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiPartFlower;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // Reopening starts from a closed state, so a second load does not stack on the first.
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_FULI_FLOWER_PATH);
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
