/*
 * Ranking window for the KuaFu rank type that shows Val1 for each entry. Unlike
 * RankKuaFuJingJiChangUILogic it leaves showChongBai unchanged, but its RefreshStaticInfo hides
 * the same ChongBai widgets after the base refresh.
 */
using Server.Data;
using UnityEngine;

public class RankKuaFuUILogic : RankUILogic
{
  
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_KuaFu;
    }

    protected override string GetRefreshRuleStr()
    {
        return Localization.Get("STR_ZHANDOULIPAIXINGBANG884");
    }

    protected override string GetItemContentTitle(Server.Data.PaiHangItemData data)
    {
        return Localization.Get("STR_ZHANDOULI5783");
    }

    protected override string GetItemContent(Server.Data.PaiHangItemData data)
    {
        return data.Val1.ToString();
    }

    protected override void RequestRankData()
    {
        ITopListUI.instance.GetRankListByType(ITopListUI.RankType.KuaFu);
    }

    protected override void SortListItem(Server.Data.PaiHangData data)
    {
    }

    protected override void RefreshStaticInfo()
    {
        base.RefreshStaticInfo();

        // Hides the grandparent of ChongBaiTheirs, ChongBaiMine and its sibling named
        // chongbaiMineLb, then every ChongBai button; running after the base refresh keeps them
        // hidden.
        if (ChongBaiTheirs != null)
        {
            Transform theirsParent = ChongBaiTheirs.transform.parent.parent;
            if (theirsParent != null)
                theirsParent.gameObject.SetActive(false);
        }

        if (ChongBaiMine != null)
        {
            ChongBaiMine.gameObject.SetActive(false);
            Transform trans = ChongBaiMine.transform.parent;
            if (trans != null)
            {
                // Looks up a child of trans by that name; the label stays untouched if it is not
                // found.
                Transform chongbaiMineLb = trans.FindChild("chongbaiMineLb");
                if (chongbaiMineLb != null)
                    chongbaiMineLb.gameObject.SetActive(false);
            }
        }

        SetAllChongBaiBtnActive(false);
    }
}
