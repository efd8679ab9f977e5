/*
 * Drives a full-screen daily fight-team window: Open closes any open instance, then loads the UI
 * by path and opens the form, and a failed component load closes it again.
 */
using UnityEngine;
using AldaRix.UIEngine;

public class FightTeamDailyLogic : SelroRel
{
    public FightTeamDailyLogic()
    {
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamDaily;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }


    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Reopening restarts the window instead of loading it twice.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_FightTeamDaily_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    } 


    public override void Close()
    {
        base.Close();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (false == bSuccess)
        {
            Close();
            return;
        }
    }


}
