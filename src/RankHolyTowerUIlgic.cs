/*
 * Ranking window for the ZhanShenTa rank type. It fixes the window type, the localized strings and
 * the rank request, shows Val1 for each entry, and calls OnClosed once when closed.
 */
using System;

public class RankHolyTowerUIlgic : RankUILogic
{
    public System.Action OnClosed;
    
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_HolyTower;
    }

    protected override string GetRefreshRuleStr()
    {
        return Localization.Get("STR_WANMOTAPAIXINGBANG6609");
    }

    protected override string GetItemContentTitle(Server.Data.PaiHangItemData data)
    {
        return Localization.Get("STR_WANMOTACENGSHU6610");
    }

    protected override string GetItemContent(Server.Data.PaiHangItemData data)
    {
        return data.Val1.ToString();
    }

    protected override void RequestRankData()
    {
        ITopListUI.instance.GetRankListByType(ITopListUI.RankType.ZhanShenTa);
    }

    protected override void SortListItem(Server.Data.PaiHangData data)
    {
    }

    public override void Close()
    {
        base.Close();
        // base.Close runs first; the callback is then invoked and cleared, so it fires once per
        // assignment and must be set again before the next close.
        if (OnClosed != null)
        {
            this.OnClosed();
        }
        OnClosed = null;
    }
}
