/*
 * Picks the guardian pet or spirit item from a goods list and takes its display scale from PetVO.
 */
using Server.Data;

using UnityEngine;

using System.Collections.Generic;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;

public class ShouHuChongLoadData
{
    public GameObject parent;
    public float scale = 1f;
    public GoodsData data;
    public float petScale = 1f;
    public bool HideGameEffect;
    

    public CacheType cacheType;
    public bool useLowRes;

    public bool SetShouHuChongGoodsData(List<GoodsData> goodsList, int type = 0)
    {
        if (null == goodsList || goodsList.Count <= 0)
        {
            return false;
        }

        // The first worn item whose category is ShouHuChong or GanYaoZhanHun is used. Unworn items
        // and items without config are skipped.
        for (int i = 0; i < goodsList.Count; i++)
        {
            if (goodsList[i].Using <= 0)
            {
                continue;
            }
            var goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsList[i].GoodsID);

            if (null == goodsVO)
            {
                continue;
            }
            int itemCategory = (int)goodsVO.Categoriy;
            switch (itemCategory)
            {
                case (int)ItemCategories.ShouHuChong:
                case (int)ItemCategories.GanYaoZhanHun:
                    {
                        data = goodsList[i];
                        float newScale = PetVO.GetScaleByType(goodsList[i].GoodsID, type);
                        // A scale of zero or less keeps the previous petScale.
                        if (newScale > 0)
                        {
                            petScale = newScale;
                        }
                        return true;
                    }
            }
        }
        // When nothing matches, data and petScale keep their earlier values.
        return false;
    }
}
