/*
 * Ranking window for the KuaFuJingJiChangRank type that shows Val2 for each entry and turns off
 * all ChongBai display. Open clears showChongBai before the base opens. RefreshStaticInfo hides
 * the ChongBai widgets once the base has filled in the static info.
 */
using Server.Data;
using UnityEngine;

public class RankKuaFuJingJiChangUILogic : RankUILogic
{
    public override void Open()
    {
        // Set before base.Open so the flag is already false while the base opening runs.
        showChongBai = false;
        base.Open();
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangRank;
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
        // Shows Val2, unlike the sibling rank windows, which show Val1.
        return data.Val2.ToString();
    }

    protected override void RequestRankData()
    {
        ITopListUI.instance.GetRankListByType(ITopListUI.RankType.KuaFuJingJiChangRank);
    }

    protected override void SortListItem(Server.Data.PaiHangData data)
    {
    }

    protected override void RefreshStaticInfo()
    {
        base.RefreshStaticInfo();

        // Runs after base.RefreshStaticInfo so anything the base enabled is hidden again; each
        // target is null-checked and skipped if absent.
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
                Transform chongbaiMineLb = trans.FindChild("chongbaiMineLb");
                if (chongbaiMineLb != null)
                    chongbaiMineLb.gameObject.SetActive(false);
            }
        }
        
        SetAllChongBaiBtnActive(false);
    }
}
