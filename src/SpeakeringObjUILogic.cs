/*
 * Keeps the most recently constructed window in a static Instance. SetSpeakeringObjState opens or
 * closes that window to match the speaking flag. Opening an already open window closes and reloads
 * it, and a failed load closes it again.
 */
using AldaRix.UIEngine;

/// <summary>
/// The "speaking" mark shown while a voice message is recorded.
/// </summary>
public class SpeakeringObjUILogic : SelroRel
{
    public static SpeakeringObjUILogic Instance;

    /// <summary>
    /// Each new window replaces Instance, so the static calls always drive the newest one.
    /// </summary>
    public SpeakeringObjUILogic()
    {
        Instance = this;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_SpeakeringObj;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_SPEAKERINGOBJ_PATH);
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
        // The close button is optional. Without it the mark closes only through
        // SetSpeakeringObjState.
        if (close != null)
        {
            close.MouseLeftButtonUp = s => Close();
        }
    }

    /// <summary>
    /// Shows the mark while recording, hides it otherwise.
    /// </summary>
    public static void SetSpeakeringObjState(bool speaking)
    {
        // Before any window has been built, the call does nothing.
        if (Instance == null)
        {
            return;
        }
        // Acts only on a change. Speaking while open, or silence while closed, leaves the window
        // as it is, so repeated calls never reload it.
        if (speaking && !Instance.isOpen())
        {
            Instance.Open();
        }
        else if (!speaking && Instance.isOpen())
        {
            Instance.Close();
        }
    }
}
