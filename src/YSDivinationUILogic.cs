/*
 * A full-screen divination window that, after its layout loads, shows the role's divination
 * currency in its Money label. SetActivityTip is the static way in from outside. It looks up the
 * registered instance and refreshes the money only while that window is open. A shut window is
 * skipped and reads the current amount on its next successful load.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

/// <summary>
/// The ancient divination: shows the divination currency and the red point of the activity.
/// </summary>
public class YSDivinationUILogic : SelroRel
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YSDIVINATION;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        if (isOpen())
        {
            // Opening while already open closes the window first, so the money is read again on
            // the new load.
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_YSDIVINATION_PATH);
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
        // Filled on every successful load, so reopening always shows the current amount.
        RefreshMoney();
    }

    public void RefreshMoney()
    {
        UILabel money = GetLabel("Money");
        if (money != null)
        {
            // Shows the amount held of the CACHE_CURRENCY_DIVINATION money type as decimal text; a
            // missing label skips the update.
            money.text = Global.GetRoleOwnNumByMoneyType((int)E_CostType.CACHE_CURRENCY_DIVINATION).ToString();
        }
    }

    /// <summary>
    /// Refreshes the open window after a divination.
    /// </summary>
    public static void SetActivityTip()
    {
        // The cast gives null when nothing is registered under this type or it is another class,
        // and the refresh is then skipped.
        YSDivinationUILogic ui = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSDIVINATION) as YSDivinationUILogic;
        if (ui != null && ui.isOpen())
        {
            ui.RefreshMoney();
        }
    }
}
