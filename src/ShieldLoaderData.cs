/*
 * Turns a shield level into load data by looking up the level's goods and its resource name, hung
 * on the "hunqi" point.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.AssetManagement;

public class ShieldLoaderData
{
    public GameObject parent;
    public GoodsData data;
    public string resName;
    public string hangPointName;
    public bool HideGameEffect = false;
    public GameObject GameEffect;
    public float scale = 1f;
    public CacheType cacheType = CacheType.CacheAutoRelease;

    public bool InitLoaderData(int shieldLevel)
    {
        if (shieldLevel <= 0)
        {
            return false;
        }

        // The level is the ShengWangVO key; a missing row or a missing GoodVO returns false and
        // leaves data and resName unchanged.
        ShengWangVO shengWangVO = ConfigVO<ShengWangVO>.Instance.GetData(shieldLevel);
        if (null != shengWangVO)
        {
            int goodsId = shengWangVO.GoodsID;
    		var goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsId);
            if (goodsVO == null)
            {
                return false;
            }

            data = new GoodsData();
            data.GoodsID = goodsId;
            // The created goods is marked as in use so it counts as worn.
            data.Using = 1;

            hangPointName = "hunqi";
            resName = goodsVO.ResName;

            return true;
        }
        return false;
    }

	public bool InitLoaderData(ShieldData shieldData)
    {
		// Only a shield that is both equipped and open is converted by level.
		if (null == shieldData || !shieldData.IsEquip || !shieldData.IsOpen)
		{
			return false;
		}
        return InitLoaderData(shieldData.Level);
    }
}
