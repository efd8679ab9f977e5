/*
 * Wing ranking window: requests the ChiBang rank type and labels each row with a localized title
 * plus a format filled from Val1 and Val2. Its preview shows only the wing holder.
 */
using System;
using AldaRix.UIEngine;
using Server;
using UnityEngine;

public class RankWingUILogic : RankUILogic
{
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_Rank_Wing;
	}

	protected override string GetItemContentTitle(Server.Data.PaiHangItemData data)
	{
		return Localization.Get("STR_CHIBANGDENGJI6622");
	}

	protected override string GetItemContent(Server.Data.PaiHangItemData data)
	{
		return string.Format(Localization.Get("STR_JIEXING5634"), data.Val1, data.Val2);
	}

	protected override string GetRefreshRuleStr()
	{
		return Localization.Get("STR_CHIBANGPAIXINGBANGSHI6623");
	}

	/// <summary>
	/// Hides the other holders and empties the wing holder. It then maps WingID and occupation to a
	/// goods id through GetChiBangGLGoods, logs that id and loads the wing.
	/// </summary>
	protected override void RefreshShowModel(Server.Data.RoleData4Selector _data)
	{
		this.renWuModalShow.gameObject.SetActive(false);
		this.chiBangModalShow.gameObject.SetActive(true);
		this.shengHuiModalShow.gameObject.SetActive(false);
		if (null != this.renWuModalShow)
		{
			this.chiBangModalShow.ClearAllChildren();
			int childCount = this.chiBangModalShow.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				UnityEngine.Object.Destroy(this.chiBangModalShow.transform.GetChild(i).gameObject);
			}
		}
		int chiBangGLGoods = ITopListUI.instance.GetChiBangGLGoods(_data.MyWingData.WingID, _data.Occupation);
		MUDebug.LogWarning(new string[]
		{
			" 翅膀真实id是： " + chiBangGLGoods
		});
		UIHelper.LoadWingsRes(this.chiBangModalShow, chiBangGLGoods, 180f, 0.005f, 0, true);
	}

	protected override void RequestRankData()
	{
		ITopListUI.instance.GetRankListByType(ITopListUI.RankType.ChiBang);
	}

	/// <summary>
	/// Left empty, so rows keep the received order and each rank equals its list position.
	/// </summary>
	protected override void SortListItem(Server.Data.PaiHangData data)
	{
	}
}
