/*
 * Sets up the shared rank window for the combat-power board. It supplies the window type, the
 * localized rule text and column title, Val1 as each row's value, and a request for the ZhanLi
 * list.
 */
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using Server.Data;

public class RankFightUILogic : RankUILogic
{
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_Rank_Fight;
	}
	
	protected override string GetRefreshRuleStr()
	{
		return Localization.Get("STR_ZHANDOULIPAIXINGBANG884");
	}
	
	protected override string GetItemContentTitle(PaiHangItemData data)
	{
		return Localization.Get("STR_ZHANDOULI5783");
	}
	
	protected override string GetItemContent(PaiHangItemData data)
	{
		return data.Val1.ToString();
	}
	
	protected override void RequestRankData()
	{
		ITopListUI.instance.GetRankListByType(ITopListUI.RankType.ZhanLi);
	}
	
	/// <summary>
	/// Empty override, so no reordering is applied to the received data here.
	/// </summary>
	protected override void SortListItem(PaiHangData data)
	{
		
	}
}
