/*
 * Loads and shows a full-screen welfare page. Opening reloads it even when it is already shown, a
 * failed load closes it, and the close button is wired once loading finishes. IsBangGongFuLiOpen
 * decides whether the page is available from the role's faction.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

/// <summary>
/// The guild-contribution rebate page of the welfare window; open to members of a guild.
/// </summary>
public class BangGongFuLiUILogic : SelroRel
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiBangGongActivity;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // Closing first makes a repeated Open rebuild the window from a fresh load.
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_FULI_BANGGONG_PATH);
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

    public static bool IsBangGongFuLiOpen()
    {
        // False when the global data or the role data is missing, or when Faction is zero or
        // negative.
        return Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Faction > 0;
    }
}
