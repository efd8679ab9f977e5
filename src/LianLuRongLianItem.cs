/*
 * Shows a goods entry as an icon with a suit label, creating the icon on first use and passing its
 * mouse-up to the caller's callback with this item's GameObject.
 */
using UnityEngine;
using Server.Data;


public class LianLuRongLianItem : MonoBehaviour 
{

	public UISprite SprSelect;
	
	public UILabel LblLevel;
	
	public UILabel LblSuit;
	
	public GoodIcon goodIcon;
	
	public void InitIcon(GoodsData goodsData, UIEventListener.VoidDelegate callBak)
	{
		// Null data leaves the existing icon and labels unchanged.
		if (goodsData == null)
		{
			return;
		}
		if (goodIcon == null)
		{
			goodIcon = TMUITool.NEW<GoodIcon>(string.Empty);
			goodIcon.SetIconParent(transform);
		}
		goodIcon.goodsData = goodsData;
		if (callBak != null)
		{
			goodIcon.OnMouseButtonUp = delegate(GameObject s) {
					callBak(gameObject);
			};
		}

		GoodVO goods = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
		if (goods != null)
		{
			LblSuit.text = goods.SuitID + Localization.Get("STR_JIE5086");
		}
	
	}

}
