/*
 * Sets up the shared rank window for the ShengShiJiaRen board. It shows each entry's Val1 under a
 * charm column title, turns on the flower panel, and requests the matching list from the top-list
 * service.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using Server.Data;

public class RankFlowerSSJRUILogic : RankUILogic
{
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_ShengShiJiaRenRank;
	}
	
	protected override string GetItemContentTitle(PaiHangItemData data)
	{
		return Localization.Get("STR_MEILIZHI461");
	}
	
	protected override string GetItemContent(PaiHangItemData data)
	{
		return data.Val1 + "";
	}
	
	protected override string GetRefreshRuleStr()
	{
		return Localization.Get("STR_ZHANDOULIPAIXINGBANG884");
	}

	/// <summary>
	/// Each element is null-checked, so a layout without the flower panel, label or background is
	/// simply skipped. When present, the panel and label are shown and the background is pointed at
	/// the flower artwork.
	/// </summary>
	protected override void RefreshStaticInfo()
	{
		if(m_LeftFlowerUI != null)
			m_LeftFlowerUI.SetActive(true);
		if(m_flowerLb != null)
			m_flowerLb.gameObject.SetActive(true);
		if (m_bg != null)
			m_bg.URL = "NetImages/GameRes/MU2ImagesNew/Rank/PaiHanFlowerPeiTu.png";
	}
	
	protected override void RequestRankData()
	{
		ITopListUI.instance.GetRankListByType(ITopListUI.RankType.ShengShiJiaRen);
	}
	
	/// <summary>
	/// Empty override, so rows keep the order they arrive in.
	/// </summary>
	protected override void SortListItem(PaiHangData data)
	{
		
	}
}
