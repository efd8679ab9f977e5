/*
 * Defines two outfit-upgrade table rows. OutFitLevelCostVO stores one level's two cost values and
 * uses Level as its ID, so GetDataByID takes a level. OutFitStarVO stores star-upgrade rows, and
 * its lookups scan the whole table by StarID, and by StarID together with StarLevel.
 */
using UnityEngine;
using System.Collections.Generic;
 

/// <summary>
/// 升级消耗的表
/// </summary>
public class OutFitLevelCostVO : TableVO
{
	public int Level = 0;//等级
	public int CostJinBi = 0;//金币
	public int CostJingDuan = 0;//精锻

	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		// Does not call base.CopyFrom. Level is read first because it becomes the row's ID.
		xml.ParseInt("Level", ref this.Level);
		this.ID = this.Level;
		xml.ParseInt("CostJinBi", ref this.CostJinBi);
		xml.ParseInt("CostJingDuan", ref this.CostJingDuan);
	}


	public static OutFitLevelCostVO GetDataByID(int id)
	{
		return ConfigVO<OutFitLevelCostVO>.Instance.GetData(id);
	}
	public static AldaRix.Common.DictionaryView<int,OutFitLevelCostVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<OutFitLevelCostVO>.Instance.GetData().GetEnumerator();
	}
}

/// <summary>
/// 普通升级信息表1重置信息表
/// </summary>
public class OutFitStarVO : TableVO
{
	public static AldaRix.Common.ListView<OutFitStarVO> List;

	public int StarID = 0;//appearanceID
	public int StarLevel = 0;//星级

	public string StarCost = string.Empty;//消耗材料，通过xml加载

	public int MoneyCost = 0;//消耗货币
	public float StarParam = 0f;//属性提示参数
	public float SzhanliParam = 0f;//属性战力参数
	public string StarProperty = string.Empty;//属性类型，通过xml加载
	public int ZhanLiUp = 0;//战力之和
	public string LiuGuangName = string.Empty;//名称
	public string LiuGuangIcon = string.Empty;//图标
	public string GuaDian = string.Empty;//坐标点
	public string LiuGuangId = string.Empty;//道具Id
	public string LiuGuangDes = string.Empty;//流光描述
    public int OutFitLevelMax;// 最大解锁等级

	public override void CopyFrom(Mellalia.Xml.XElement xml)
	{
		base.CopyFrom(xml);
		xml.ParseInt("StarID", ref this.StarID);
		xml.ParseInt("StarLevel", ref this.StarLevel);
		xml.ParseStr("StarCost", ref this.StarCost);
		xml.ParseInt("MoneyCost", ref this.MoneyCost);
		xml.ParseFloat("StarParam", ref this.StarParam);
		xml.ParseFloat("SzhanliParam", ref this.SzhanliParam);
		xml.ParseStr("StarProperty", ref this.StarProperty);
		xml.ParseInt("ZhanLiUp", ref this.ZhanLiUp);
		xml.ParseStr("LiuGuangName", ref this.LiuGuangName);
		xml.ParseStr("LiuGuangIcon", ref this.LiuGuangIcon);
		xml.ParseStr("GuaDian", ref this.GuaDian);
		xml.ParseStr("LiuGuangId", ref this.LiuGuangId);
		xml.ParseStr("LiuGuangDes", ref this.LiuGuangDes);
		xml.ParseInt("OutFitLevelMax", ref this.OutFitLevelMax);

		List = new AldaRix.Common.ListView<OutFitStarVO>();
	}
	
	public static OutFitStarVO GetDataByID(int id)
	{
		return ConfigVO<OutFitStarVO>.Instance.GetData(id) as OutFitStarVO;
	}

	public static AldaRix.Common.DictionaryView<int, OutFitStarVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<OutFitStarVO>.Instance.GetData().GetEnumerator();
	}

	/// <summary>
	/// Reuses one shared static list: it is cleared and refilled on each call, so a list returned
	/// earlier changes when this is called again. Rows are kept in table order.
	/// </summary>
	public static AldaRix.Common.ListView<OutFitStarVO> GetDataListById(long id)
	{
		if(List == null)
			List = new AldaRix.Common.ListView<OutFitStarVO>();
		else
			List.Clear();
		var allList = ConfigVO<OutFitStarVO>.Instance.GetDataList();
		for (int i = 0; i < allList.Count; i++) {
			if (allList[i] != null) {
				if(allList[i].StarID == id)
					List.Add(allList[i]);
			}
		}
		return List;
	}

	/// <summary>
	/// Does a linear scan and returns the first row with both the given StarID and StarLevel, or
	/// null if none matches.
	/// </summary>
	public static OutFitStarVO GetDataListByIdAndStar(long id,int star)
	{
		var allList = ConfigVO<OutFitStarVO>.Instance.GetDataList();
		for (int i = 0; i < allList.Count; i++) {
			if (allList[i] != null) {
				if(allList[i].StarID == id && allList[i].StarLevel == star)
					return allList[i];
			}
		}
		return null;
	}


}
