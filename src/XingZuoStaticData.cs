/*
 * Plain data holders for property values, plus a table mapping a base property id to a conversion
 * item with a target id and multiplier, filed under each item's basicPropertyId.
 */
using UnityEngine;

//行星特殊的属性
public class XingHenTeShuPropteyItem{
	//属性id
	public int XingHenPropertyID = 0;

	//服务器属性表中的属性值
	public double XingHenPropertyServerValue =0;

	//转换为未叠加之前属性的值
	public double basicValue = 0;

	public double newValue = 0;
}

public class XingZuoChangeProperty{
	private int xingZuoId;
	/// <summary>
	/// Keyed by each item's basicPropertyId and created in the constructor.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, XingZuoChangePropertyItem> dictAllPropertyItem;
	public XingZuoChangeProperty(int xingZuoId){

		dictAllPropertyItem	= new System.Collections.Generic.Dictionary<int, XingZuoChangePropertyItem>();
		this.xingZuoId = xingZuoId;
	}

	public bool isChangeProperty(int _propertyId){
		if(dictAllPropertyItem == null){
			return false;
		}
		return dictAllPropertyItem.ContainsKey(_propertyId);
	}
	
	public XingZuoChangePropertyItem ToChangePropertyItem(int _propertyId){
		if(dictAllPropertyItem == null){
			return null;
		}
		XingZuoChangePropertyItem item;
		// When the id is absent, TryGetValue leaves item at null, so callers get null.
		dictAllPropertyItem.TryGetValue(_propertyId, out item);
		return item;
	}
	
    public void AdddXingZuoChangePropertyItem(XingZuoChangePropertyItem item){
        if(item == null){
            return;
        }
        // Assigning by index replaces an earlier item with the same basicPropertyId instead of
        // throwing.
        this.dictAllPropertyItem[item.basicPropertyId] = item;
    }
}

public class XingZuoChangePropertyItem{
	//属性id
	public int basicPropertyId = 0;

	//转换成的属性id
	public int toPropertyId = 0;
	
	//转换时所需要乘以的系数
	public double serverParam = 0;
}
