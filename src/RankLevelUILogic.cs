/// <summary>
/// Ranking window for the DengJi rank type that supplies its window type, localized strings and
/// rank request; each entry's level text comes from Val1.
/// </summary>
public class RankLevelUILogic : RankUILogic
{
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_Level;
    }

    protected override string GetRefreshRuleStr()
    {
        return Localization.Get("STR_DENGJIPAIXINGBANGMEI6614");
    }

    protected override string GetItemContentTitle(Server.Data.PaiHangItemData data)
    {
        return Localization.Get("STR_DENGJI6615");
    }

    protected override string GetItemContent(Server.Data.PaiHangItemData data)
    {
        // Val1 is cast to int before Global.SetLevel turns it into the shown text.
        return AldaRix.GameEngine.Logic.Global.SetLevel((int)data.Val1, true, true);
    }

    protected override void SortListItem(Server.Data.PaiHangData data)
    {
    }

    protected override void RequestRankData()
    {
        ITopListUI.instance.GetRankListByType(ITopListUI.RankType.DengJi);
    }
}
