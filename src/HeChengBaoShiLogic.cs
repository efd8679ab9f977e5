/*
 * Opens the gem synthesis window full screen and loads its UI from a fixed path. When loading
 * finishes, a failed load closes the window again. A successful load wires the close button.
 */
using AldaRix.UIEngine;

/// <summary>
/// Synthesis of gems.
/// </summary>
public class HeChengBaoShiLogic : SelroRel
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HeCheng_BaoShi;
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
        LoadUIByPath(UIConst.UI_HECHENG_BAOSHI_PATH);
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
            // Assignment replaces any handler the button already holds, so a repeated load leaves
            // one close action.
            close.MouseLeftButtonUp = s => Close();
        }
    }
}
