/*
 * Sets up the shared rank window for the ShengShiYingJie board. It uses the same charm column and
 * flower panel as the ShengShiJiaRen board, differing only in window type and the rank type it
 * requests.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using Server.Data;

public class RankFlowerSSYJUILogic : RankUILogic
{
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_ShengShiYingJieRank;
	}
	
	protected override string GetItemContentTitle(PaiHangItemData data)
	{
		return Localization.Get("STR_MEILIZHI461");
	}
	
	protected override string GetItemContent(PaiHangItemData data)
	{
		return data.Val1.ToString();
	}
	
	protected override string GetRefreshRuleStr()
	{
		return Localization.Get("STR_ZHANDOULIPAIXINGBANG884");
	}

	/// <summary>
	/// Any missing element is skipped. Present ones are shown, and the background is switched to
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
		ITopListUI.instance.GetRankListByType(ITopListUI.RankType.ShengShiYingJie);
	}
	
	/// <summary>
	/// Empty override, so this board applies no reordering of its own.
	/// </summary>
	protected override void SortListItem(PaiHangData data)
	{
		
	}
}
