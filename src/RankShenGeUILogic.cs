/// <summary>
/// Ranking board for the ShenGe list. It requests ShenGe rankings, formats each entry's Val1 and
/// Val2 into one localized string, and adds no sorting or model handling of its own.
/// </summary>
public class RankShenGeUILogic : RankUILogic
{
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_ShenGe;
    }

    protected override string GetRefreshRuleStr()
    {
        return Localization.Get("STR_JINGJICHANGPAIXINGBANG6608");
    }

    protected override string GetItemContentTitle(Server.Data.PaiHangItemData data)
    {
        return Localization.Get("STR_SHENGE459"); //神格
    }

    protected override string GetItemContent(Server.Data.PaiHangItemData data)
    {
        return string.Format(Localization.Get("STR_JIE460"), data.Val1, data.Val2); //阶
    }

    protected override void RequestRankData()
    {
        ITopListUI.instance.GetRankListByType(ITopListUI.RankType.ShenGe);
    }

    protected override void SortListItem(Server.Data.PaiHangData data)
    {
    }
}
