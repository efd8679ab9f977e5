/*
 * Ranking board for the ShiLian list. It shows each entry's Val1 wrapped in a fixed NGUI colour
 * tag, adds no refresh-rule text or sorting, and calls OnClosed once after the base close before
 * clearing it.
 */
using System;
using Server.Data;

public class RankShiLianUILogic : RankUILogic
{
    public Action OnClosed;
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_ShiLian;
    }

    protected override string GetItemContent(PaiHangItemData data)
    {
        // NGUI colour markup, so Val1 12 renders as [8DACC8]12[-].
        return string.Format("[8DACC8]{0}[-]", data.Val1);
    }

    protected override string GetItemContentTitle(PaiHangItemData data)
    {
        return Localization.Get("STR_TONGGUANBOSHU6619"); //通关波数
    }

    protected override string GetRefreshRuleStr()
    {
        return string.Empty;
    }

    protected override void RequestRankData()
    {
        ITopListUI.instance.GetRankListByType(ITopListUI.RankType.ShiLian);
    }

    protected override void SortListItem(PaiHangData data)
    {
    }

    public override void Close()
    {
        base.Close();

        if (null != OnClosed)
            OnClosed();

        OnClosed = null;
    }
}
