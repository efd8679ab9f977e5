/*
 * Opens a full-screen window loaded from UI_FASHIONTUJIAN_PATH and labels it with an outfit type.
 * OpenUI stores the type in a static field before asking TMUITool to show the window, and
 * OnUILoadFinish reads it from there. The type must therefore be set before opening; opening any
 * other way shows the last type stored, or the enum default.
 */
using AldaRix.UIEngine;

/// <summary>
/// The fashion collection of one outfit type.
/// </summary>
public class FashionTuJianUILogic : SelroRel
{
    private static OutFitTypeEnum s_OutFitType;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FashionTuJian;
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
        LoadUIByPath(UIConst.UI_FASHIONTUJIAN_PATH);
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
        UILabel type = GetLabel("OutFitType");
        if (type != null)
        {
            // ToString gives the member name, or the number if the value has no named member.
            type.text = s_OutFitType.ToString();
        }
    }

    /// <summary>
    /// Opens the collection on the given outfit type.
    /// </summary>
    public static void OpenUI(OutFitTypeEnum outFitType)
    {
        s_OutFitType = outFitType;
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FashionTuJian, true, false, true, true);
    }
}
