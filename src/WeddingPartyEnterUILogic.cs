/*
 * A non-top-level, non-full-screen window that loads its layout and then wires its close button.
 * RefreshUI fills the two count labels from outside. The load handler does not set the counts, so
 * the labels keep their layout text until RefreshUI is called.
 */
using AldaRix.UIEngine;

/// <summary>
/// The entrance of a wedding party: shows the joins of today and the joins of the party.
/// </summary>
public class WeddingPartyEnterUILogic : SelroRel
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_WeddingPartyEnter;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        if (isOpen())
        {
            // Opening while already open closes the window first, so the layout is loaded again.
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_WEDDINGPARTYENTER_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            // A failed load closes the window at once.
            Close();
            return;
        }
        TMButton close = GetTMButton("BtnClose");
        if (close != null)
        {
            // Assignment replaces any earlier handler.
            close.MouseLeftButtonUp = s => Close();
        }
    }

    public void RefreshUI(int todayJoinCount, int weddingPartyJoinCount)
    {
        // Each count is written as decimal text, e.g. 3 shows "3"; a missing label is skipped and
        // the other is still written.
        UILabel today = GetLabel("TodayJoinCount");
        if (today != null)
        {
            today.text = todayJoinCount.ToString();
        }
        UILabel party = GetLabel("PartyJoinCount");
        if (party != null)
        {
            party.text = weddingPartyJoinCount.ToString();
        }
    }
}
