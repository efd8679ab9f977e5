/*
 * Sets up the shared rank window for the arena board. It supplies the window type, the localized
 * rule text and column title, each entry's content value, and a request for the JingJiChang list.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using Server.Data;

public class RankArenaUILogic : RankUILogic
{
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_Rank_Arena;
	}
	
	protected override string GetRefreshRuleStr()
	{
		return Localization.Get("STR_JINGJICHANGPAIXINGBANG6608");
	}
	
	protected override string GetItemContentTitle(PaiHangItemData data)
	{
		return Localization.Get("STR_ZHANDOULI5783");
	}
	
	/// <summary>
	/// This board shows Val2 as each row's value, where the combat-power board shows Val1.
	/// </summary>
	protected override string GetItemContent(PaiHangItemData data)
	{
		return data.Val2.ToString();
	}
	
	protected override void RequestRankData()
	{
		ITopListUI.instance.GetRankListByType(ITopListUI.RankType.JingJiChang);
	}
	
	/// <summary>
	/// Empty override, so this board applies no extra ordering to the received data.
	/// </summary>
	protected override void SortListItem(PaiHangData data)
	{
		
	}
}
