/*
 * Holds one equipment upgrade row that maps suit ids to their required cost, read from Item child
 * elements.
 */
using System.Collections.Generic;
using UnityEngine;
using Mellalia.Contract;


public class MuEquipUpVO : TableVO
{
	public string Title;
	public Dictionary<int,int>  suitID2MoJing;
	
	public override void CopyFrom(Mellalia.Xml.XElement xml) 
	{
		xml.ParseStr("Title", ref this.Title);
		xml.ParseInt("Categoriy", ref this.ID);
		List<Mellalia.Xml.XElement> itemList = xml.ElementsList("Item");
		suitID2MoJing = new Dictionary<int, int>();
		for (int i = 0; i < itemList.Count; i++) {
			Mellalia.Xml.XElement element= itemList [i];
			// A missing attribute is read as -1, and a repeated SuitID keeps its last value.
			suitID2MoJing[element.GetAttributeInt("SuitID",-1)] = element.GetAttributeInt("NeedMoJing",-1);
		}
	}
	public int GetEquipUpNeedMoJing(int suitID)
	{
		// Returns -1 for an unknown suit, the same value a missing NeedMoJing stores.
		if (suitID2MoJing.ContainsKey (suitID)) {
			return suitID2MoJing[suitID];
		}
		return -1;
	}
}
