/*
 * Ranking window for the Kill rank type. It fixes the window type, the localized strings
 * (including its own no-rank message) and the rank request, shows Val1 for each entry, and calls
 * OnClosed once on close.
 */
using System;

public class RankKillUIlgic : RankUILogic
{
    public System.Action OnClosed;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_RankKill;
    }

    protected override string GetRefreshRuleStr()
    {
        return Localization.Get("STR_BAOLIPAIXINGBANGSHI300");
    }

    protected override string GetItemContentTitle(Server.Data.PaiHangItemData data)
    {
        return Localization.Get("STR_BAOLIZHI301");
    }

    protected override string GetNoRankInfoStr()
    {
        return Localization.Get("STR_DADAODUIZHANZHICAN462");
    }

    protected override string GetItemContent(Server.Data.PaiHangItemData data)
    {
        return data.Val1.ToString();
    }

    protected override void RequestRankData()
    {
        ITopListUI.instance.GetRankListByType(ITopListUI.RankType.Kill);
    }

    protected override void SortListItem(Server.Data.PaiHangData data)
    {
    }

    public override void Close()
    {
        base.Close();
        // The callback runs after base.Close and is then cleared, so it fires only for the close
        // that follows its assignment.
        if (OnClosed != null)
        {
            this.OnClosed();
        }
        OnClosed = null;
    }
}
