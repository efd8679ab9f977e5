/*
 * Pairs a Unity GameObject with its GoodsData and a name, all assigned by the constructor.
 */
using UnityEngine;
using Server.Data;

public class SortObj
{
    public GameObject ItemObj;
    public GoodsData ItemGoodsData;
    public string name;
    public SortObj(GameObject obj, GoodsData  goodsData,string objName)
    {
        ItemObj = obj;
        ItemGoodsData = goodsData;
        name=objName;
    }
}
