/*
 * Static helpers for two shared item lists in Global.Data: XingHenBagGoodsDataList (the bag) and
 * XingPanBagGoodsDataList (items placed on the XingPan). Query methods filter and sort bag items,
 * total attributes and combat power of placed items, and find the placed item for a CaoWei, all
 * using config tables such as GoodVO, XingHenJiChuVO, XingHenPropertyVO, XingHenQHLevelUpVO and
 * XingHenZhuanHuanVO. Request methods build a proto or a ":"-joined string and send it through
 * GameUIFrameLogic. The matching Respond handlers decode the reply, check it with ShowErrorStr,
 * update the cached GoodsData or role currency, and then hand off to the UI logic classes. A wait
 * indicator shown by a request is hidden by its response handler. The one static field caches
 * YunShi state across the init response, refresh responses and ClearData.
 */
using System.Collections.Generic;
using Object = System.Object;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using AldaRix.Common;

public class XingHenDataManager
{
    /// <summary>
    /// Cached YunShi state. RespondGalaxyInitYunShi replaces it as a whole. RespondRefreshYunShi
    /// copies four fields into it and creates it first if it is null. YunShiProps reads it and
    /// ClearData resets it, so readers must handle null before the init reply arrives or after a
    /// clear.
    /// </summary>
    private static GalaxyYunShiInitProto yunShiInitProto;

    /// <summary>
    /// 获得背包所有可用星痕
    /// </summary>
    /// <returns>The bag all xing hen goods data.</returns>
    public static List<GoodsData> GetBagAllXingHenGoodsData(bool isShowXingHenExpGood = true,GoodsData excludeGoodsData = null)
    {
        // Builds a new list, so callers can sort or trim it without changing the bag order, but
        // its elements are the same GoodsData objects the bag holds. With the default arguments it
        // returns every unused category-600 item, exp goods included.
        List<GoodsData> ret = new List<GoodsData>();
        // This is the live shared bag list, and the loop only reads it.
        List<GoodsData> listSrc = Global.Data.XingHenBagGoodsDataList;
        if (listSrc != null && listSrc.Count > 0)
        {
            for (int i = 0; i < listSrc.Count; ++i)
            {
                GoodsData goodsData = listSrc[i];
                // Null entries are skipped, and so are items whose Using is above zero. Only items
                // with Using of zero or less are offered.
                if (goodsData == null || goodsData.Using > 0)
                {
                    continue;
                }
                // The category comes from the item's GoodsID through GoodVOLogic, and only
                // category 600 passes.
                int catetoryr = GoodVOLogic.GetGoodsCatetoriy(goodsData.GoodsID);
                if (catetoryr != 600)
                {
                    continue;
                }

                // Exclusion compares Id, not the object reference, so any entry with the excluded
                // item's Id is dropped even if it is a different object.
                if (excludeGoodsData != null && goodsData.Id == excludeGoodsData.Id)
                {
                    continue;
                }

                // Exp goods are removed only when the caller asks to hide them. With the default
                // of true they stay in the result.
                if (!isShowXingHenExpGood && XingHenJiChuVO.IsExpGood(goodsData.GoodsID))
                {
                    continue;
                }

                ret.Add(goodsData);
            }
        }
        // A null or empty bag yields an empty list, never null.
        return ret;
    }
    /// <summary>
    /// 通过类型过滤星痕
    /// </summary>
    /// <param name="listAll"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<GoodsData> GetXingHenGoodsDataListByType(List<GoodsData> listGoodsData, int xingZuoValue, int elementValue, int pinZhiValue)
    {
        // Unlike GetBagAllXingHenGoodsData, a null input list gives null here. A non-null input,
        // even an empty one, gives a non-null list.
        if (listGoodsData == null)
        {
            return null;
        }
        // For each of the three filters, -1 means do not filter on that value. For example,
        // (xingZuo 3, element -1, pinZhi -1) keeps every category-600 item whose CaoWei is 3, plus
        // every item whose CaoWei is 0.
        List<GoodsData> ret = new List<GoodsData>();
        for (int i = 0; i < listGoodsData.Count; ++i)
        {
			int goodsId = listGoodsData[i].GoodsID;
            // Both the GoodVO and the XingHenJiChuVO lookups must succeed. An item that lacks
            // either entry is dropped, so every item in the result has a GoodVO entry, which the
            // sorter needs.
            GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(goodsId);
            XingHenJiChuVO jiChuVO = ConfigVO<XingHenJiChuVO>.Instance.GetData(goodsId);
            if (goodvo == null || jiChuVO == null)
            {
                continue;
            } 
            int category = goodvo.Categoriy;
            // The input list can come from any source, so the category is checked again here
            // through GoodVO.
            if (category != 600)
            {
                continue;
            }
			// The quality filter applies to every item, including those whose CaoWei is 0.
			if (pinZhiValue != -1)
            {
				if(goodvo.GoodsQuality != pinZhiValue)
				{
					continue;
				}
            }

            // Items with CaoWei 0 skip both the XingZuo and the element checks. For example, with
            // xingZuo 3 and element 2, an item with CaoWei 0 and matching quality is still kept.
            if (jiChuVO.CaoWei != 0)
            {
                //筛选星座
				if(xingZuoValue != -1)
				{
					// The XingZuo filter is matched against the item's CaoWei value.
					if (xingZuoValue != jiChuVO.CaoWei)
	                {
	                    continue;
	                }
				}
				
                //筛选元素
				if(elementValue != -1)
				{
					// The element filter is matched against YuanSu from the same base config row.
					if (elementValue != jiChuVO.YuanSu)
	                {
	                    continue;
	                }
				}
            }

            // The original reference is added, so changes to a result item change the bag item
            // too.
            ret.Add(listGoodsData[i]);

        }
        return ret;
    }
    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="listAll"></param>
    /// <param name="mode"></param>
    /// <returns></returns>
    public static List<GoodsData> SortXingHenGoodsDataList(List<GoodsData> listAll, XingHenSortMode mode = XingHenSortMode.XingHenBag)
    {
        // Sorts the given list in place and returns that same list, so the caller's list is
        // reordered. A null list gives null.
        if (listAll == null)
        {
            return null;
        }
        // XingHenBag mode keeps the current order unchanged.
        if(mode == XingHenSortMode.XingHenBag)
        {
            return listAll;
        }
        else if (mode == XingHenSortMode.XingHenUpLevel)
        {
            // UpLevel order puts exp goods first, then higher GoodsQuality. Between two exp goods
            // of equal quality, the larger GCount comes first. Between all other equal-quality
            // pairs, the higher Forge_level comes first.
            listAll.Sort((x, y) =>
            {
                // The exp check is made first, so quality only decides order within the exp group
                // or within the non-exp group.
                bool isExpGood1 = XingHenJiChuVO.IsExpGood(x.GoodsID);
                bool isExpGood2 = XingHenJiChuVO.IsExpGood(y.GoodsID);
                if (isExpGood1 && !isExpGood2)
                {
                    return -1;
                }
                if (!isExpGood1 && isExpGood2)
                {
                    return 1;
                }
                // g1 and g2 are dereferenced without a null check, so every element must have a
                // GoodVO config entry. Lists filtered by GetXingHenGoodsDataListByType meet this
                // rule.
                GoodVO g1 = ConfigVO<GoodVO>.Instance.GetData(x.GoodsID);
                GoodVO g2 = ConfigVO<GoodVO>.Instance.GetData(y.GoodsID);
                
                if (g1.GoodsQuality > g2.GoodsQuality)
                {
                    return -1;
                }
                else if (g1.GoodsQuality < g2.GoodsQuality)
                {
                    return 1;
                }
                else if (isExpGood1 && isExpGood2)
                {
                    // Subtraction gives a descending order. For example, x with GCount 5 and y
                    // with GCount 8 returns 3, so y sorts before x.
                    return y.GCount - x.GCount;
                }
                // This tie-break is reached by non-exp pairs of equal quality. A non-exp item
                // paired with an exp item never gets here, because the branches above return
                // first.
                return y.Forge_level - x.Forge_level;
            });
        }
        else
        {
            // Every mode other than XingHenBag and XingHenUpLevel uses the same comparator with
            // one change: exp goods sink to the end instead of rising to the front.
            listAll.Sort((x, y) =>
            {
                bool isExpGood1 = XingHenJiChuVO.IsExpGood(x.GoodsID);
                bool isExpGood2 = XingHenJiChuVO.IsExpGood(y.GoodsID);
                if (isExpGood1 && !isExpGood2)
                {
                    // Here an exp good sorts after any non-exp good.
                    return 1;
                }
                if (!isExpGood1 && isExpGood2)
                {
                    return -1;
                }
                GoodVO g1 = ConfigVO<GoodVO>.Instance.GetData(x.GoodsID);
                GoodVO g2 = ConfigVO<GoodVO>.Instance.GetData(y.GoodsID);

                // Within each group, higher GoodsQuality still comes first, just as in the UpLevel
                // comparator.
                if (g1.GoodsQuality > g2.GoodsQuality)
                {
                    return -1;
                }
                else if (g1.GoodsQuality < g2.GoodsQuality)
                {
                    return 1;
                }
                else if (isExpGood1 && isExpGood2)
                {
                    return y.GCount - x.GCount;
                }
                return y.Forge_level - x.Forge_level;
            });
        }
        // This is the same list instance that was passed in. In the XingHenBag branch it was
        // returned earlier without change.
        return listAll;
    }
    /// <summary>
    /// 排序并根据类型获得星痕
    /// </summary>
    /// <returns>The xing hen goods data list by type.</returns>
    /// <param name="type">Type.</param>
    /// <param name="listGoodsData">List goods data.</param>
    /// <param name="mode">Mode.</param>
    public static List<GoodsData> GetXingHenGoodsDataListByType(int xingZuoValue, int elementValue, int pinZhiValue, List<GoodsData> listGoodsData = null, XingHenSortMode mode = XingHenSortMode.XingHenBag)
    {
        // When no list is given, the whole bag is used: all unused category-600 items, exp goods
        // included, with none excluded.
        if(listGoodsData == null)
        {
            listGoodsData = GetBagAllXingHenGoodsData();
        }
        // By this point listGoodsData is never null, so the filter always returns a list, possibly
        // empty.
        List<GoodsData> ret = GetXingHenGoodsDataListByType(listGoodsData, xingZuoValue, elementValue, pinZhiValue);
        // This skip only saves a call, because SortXingHenGoodsDataList also leaves the order
        // unchanged in XingHenBag mode.
        if (mode != XingHenSortMode.XingHenBag)
        {
            // The filtered list is a new list, so sorting it in place does not reorder the bag.
            ret = SortXingHenGoodsDataList(ret, mode);
        }
        return ret;
    }
    /// <summary>
    /// 根据星痕goodsdata获得一列星痕goodsdata，所有星痕都被加载
    /// </summary>
    /// <returns>The xing hen goods data</returns>
    /// <param name="type">Type.</param>
    /// <param name="excludgoodsData">List goods data.</param>
    /// <param name="mode">Mode.</param>
    public static List<GoodsData> GetXingHenGoodsDataListExcludeGoodsData(GoodsData excludeGoodsData = null, XingHenSortMode mode = XingHenSortMode.XingHenBag)
    {
        // Returns all usable bag items except the one whose Id matches excludeGoodsData. No type
        // filter is applied and exp goods are always kept.
        List<GoodsData> listGoodsData = GetBagAllXingHenGoodsData(true, excludeGoodsData);
        if (mode != XingHenSortMode.XingHenBag)
        {
            // The list comes from GetBagAllXingHenGoodsData, so it is a fresh list, and sorting it
            // in place leaves the bag untouched.
            listGoodsData = SortXingHenGoodsDataList(listGoodsData, mode);
        }
        return listGoodsData;
    }
    /// <summary>
    /// 获得可回收星痕的元素数量
    /// </summary>
    /// <returns>The recovery xing chen sha size.</returns>
    /// <param name="xingHenGoodsId">Xing hen goods identifier.</param>
    /// <param name="xingHenLeve">Xing hen leve.</param>
    /// <param name="xingHenQuality">Xing hen quality.</param>
    public static int GetRecoveryXingChenShaSize(int xingHenGoodsId, int xingHenLeve, int xingHenQuality)
    {
        // The amount returned on recovery is the base config's QualityRecovery plus a part from
        // XingHenQHLevelUpVO that depends on level and quality. For example, QualityRecovery 10
        // plus GetRecoverySize 25 gives 35. An unknown goods id returns 0.
        XingHenJiChuVO jiChuVO = XingHenJiChuVO.GetXingHenJiChuVOById(xingHenGoodsId);
        if (jiChuVO == null)
        {
            return 0;
        }
        // The level and quality arguments are passed through unchanged, and only the goods id
        // selects the base config row.
        int size = jiChuVO.QualityRecovery + XingHenQHLevelUpVO.GetRecoverySize(xingHenLeve, xingHenQuality);
        jiChuVO = null;
        return size;
    }
    
    /// <summary>
    /// 获得星盘所有属性 key为属性自定义id   value为属性数值
    /// </summary>
    /// <returns>The xing pan all property.</returns>
    public static Dictionary<int, double> getXingPanAllProperty(out Dictionary<int, XingHenTeShuPropteyItem> dictTeShu)
    {
        // dictTeShu stays null when nothing is placed on the XingPan, so callers must check it for
        // null. Otherwise it is non-null, possibly empty, and keyed by XingHenPropertyVO.ID.
        dictTeShu = null;
        // Keys are PropID values from XingHenPropertyVO, and values are totals over all placed
        // items from base, random and wash properties.
        Dictionary<int, double> ret = new Dictionary<int, double>();
        List<GoodsData> listXingPanGoodsData = Global.Data.XingPanBagGoodsDataList;
        if (listXingPanGoodsData == null || listXingPanGoodsData.Count <= 0)
        {
            return ret;
        }
        dictTeShu = new Dictionary<int, XingHenTeShuPropteyItem>();
        // Special items are gathered here during the loop and merged into dictTeShu by
        // XingHenPropertyVO.ID after all items are read.
        ListView<XingHenTeShuPropteyItem> teShuList = new ListView<XingHenTeShuPropteyItem>();
        for (int i = 0; i < listXingPanGoodsData.Count; ++i)
        {
            GoodsData goodsData = listXingPanGoodsData[i];
            if (goodsData == null)
            {
                continue;
            }
            // Base values are multiplied by Forge_level. For example, a base value of 12 on a
            // level 3 item adds 36. Keys with no XingHenPropertyVO are still counted, pooled under
            // PropID 0.
            if (goodsData.Epigraph_BaseProps != null && goodsData.Epigraph_BaseProps.Count > 0)
            {
                Dictionary<long, double> dictBaseTemp = goodsData.Epigraph_BaseProps;
                using (var ator = dictBaseTemp.GetEnumerator())
                {
                    while (ator.MoveNext())
                    {
                        // Property keys are stored as long in the dictionary and cast to int for
                        // the config lookup.
                        XingHenPropertyVO xingHenProperty = XingHenPropertyVO.GetXingHenPropertyVO((int)ator.Current.Key);
                        int propId = 0;
                        if (xingHenProperty != null)
                        {
                            propId = xingHenProperty.PropID;
                        }
                        double newValue = ator.Current.Value * goodsData.Forge_level;
                        double oldValue;
                        // TryGetValue leaves oldValue at 0 when the key is absent, so the first
                        // contribution starts the sum.
                        ret.TryGetValue(propId, out oldValue);
                        oldValue += newValue;
                        ret[propId] = oldValue;
                    }
                }
            }
            // Random properties are split two ways. ZhuanHuan-style entries go to dictTeShu, and
            // all others are added to ret at their raw value, with no Forge_level scaling.
            if (goodsData.Epigraph_RandomProps != null && goodsData.Epigraph_RandomProps.Count > 0)
            {
				GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                XingHenJiChuVO jiChuVO = XingHenJiChuVO.GetXingHenJiChuVOById(goodsData.GoodsID);
                // The CaoWei defaults to 1 when the base config row is missing. It selects the
                // attribute set used by ZhuanHuan entries below.
                int xingZuoId = 1;
                if (jiChuVO != null)
                {
                    xingZuoId = jiChuVO.CaoWei;
                }
				Dictionary<long, double> dictRandomTemp = goodsData.Epigraph_RandomProps;
				using (var ator = dictRandomTemp.GetEnumerator())
                {
                    while (ator.MoveNext())
                    {
                        double itemValue = ator.Current.Value;
                        XingHenPropertyVO xingHenProperty = XingHenPropertyVO.GetXingHenPropertyVO((int)ator.Current.Key);
						// Unlike base properties, random keys with no XingHenPropertyVO are
						// skipped entirely rather than pooled under 0.
						if (xingHenProperty != null)
						{
	                        // ZhuanHuan-style values are never added to ret. They only appear in
	                        // dictTeShu.
	                        bool isShowZhuanHuanStyle = xingHenProperty.IsShowZhuanHuanStyle();
	                        if (isShowZhuanHuanStyle)
	                        {
								XingHenZhuanHuanVO zhuanHuanVO = XingHenZhuanHuanVO.GetZhuanHuanVO(xingHenProperty.ID);
	                            // A ZhuanHuan-style property with no XingHenZhuanHuanVO row adds
	                            // nothing at all.
	                            if (zhuanHuanVO != null)
	                            {
	                                int changGuiId = zhuanHuanVO.ChangGuiID;
	                                // Gets the attribute for this item's CaoWei and the mapped
	                                // ChangGuiID, which becomes basicValue. The server value
	                                // scales it: basic 200 × server value 0.15 gives newValue 30.
	                                float changGuiAttr = XinZuoManager.GetAllAttrByXinZuoId(xingZuoId, changGuiId);
	                                XingHenTeShuPropteyItem teShuItem = new XingHenTeShuPropteyItem();
	                                teShuItem.XingHenPropertyID = xingHenProperty.ID;
	                                teShuItem.basicValue = changGuiAttr;
	                                teShuItem.newValue = teShuItem.basicValue * itemValue;
	                                teShuItem.XingHenPropertyServerValue = itemValue;
	                                teShuList.Add(teShuItem);
	                            }
	                        }
	                        else
	                        {
	                            // Non-ZhuanHuan random values go into ret under the property's
	                            // PropID, using the same add-or-start pattern as base properties.
	                            int propId = xingHenProperty.PropID;
	                            double oldValue;
	                            ret.TryGetValue(propId, out oldValue);
	                            oldValue += (itemValue);
	                            ret[propId] = oldValue;
	                        }
                        }
                    }
                }
            }
            //  计算强化属性
            if (goodsData.Star_WashProps != null && goodsData.Star_WashProps.Count > 0)
            {
                // Wash slot j counts only when Forge_level reaches the level that
                // XingHenQHLevelUpVO gives for slot j+1. For example, if slot 2 needs level 5, an
                // item at level 4 counts slot 1 but not slot 2. Values are added raw, with no
                // level scaling.
                for (int j = 0; j < goodsData.Star_WashProps.Count; ++j)
                {
                    int activeLevel = XingHenQHLevelUpVO.GetActiveLevel(j + 1);
                    bool isActived = (goodsData.Forge_level >= activeLevel);
                    if (isActived)
                    {
                        // Wash entries whose PropID has no XingHenPropertyVO are pooled under key
                        // 0, as base properties are.
                        XingHenPropertyVO xingHenProperty = XingHenPropertyVO.GetXingHenPropertyVO(goodsData.Star_WashProps[j].PropID);
                        int propId = 0;
                        if (xingHenProperty != null)
                        {
                            propId = xingHenProperty.PropID;
                        }
                        double newValue = (goodsData.Star_WashProps[j].PropValue);
                        double oldValue;
                        ret.TryGetValue(propId, out oldValue);
                        oldValue += newValue;
                        ret[propId] = oldValue;
                    }
                }
            }
        }
        // The first item seen for an ID is stored as is and becomes the sum that later items add
        // basicValue and newValue into. XingHenPropertyServerValue keeps only that first item's
        // value.
        if (teShuList.Count > 0)
        {
            for (int i = 0; i < teShuList.Count; ++i)
            {
                XingHenTeShuPropteyItem tempItem = teShuList[i];
                XingHenTeShuPropteyItem item;
                if (dictTeShu.TryGetValue(tempItem.XingHenPropertyID, out item))
                {
                    item.basicValue += tempItem.basicValue;
                    item.newValue += tempItem.newValue;
                }
                else
                {
                    dictTeShu.Add(tempItem.XingHenPropertyID, tempItem);
                }
            }
        }
        // Only ret is returned directly. The special totals reach the caller through the out
        // parameter.
        return ret;
    }
    /// <summary>
    /// 获得星盘总战斗力
    /// </summary>
    /// <returns>The xing pan total combat.</returns>
    public static int GetXingPanTotalCombat()
    {
        // Adds CalcCombat for each placed item. Each item is already cut down to an int, so items
        // worth 10.7 and 20.6 total 30, not 31.
        float totalCombat = 0;
        List<GoodsData> listXingPanGoodsData = Global.Data.XingPanBagGoodsDataList;
        // With nothing placed, the result is 0.
        if (listXingPanGoodsData == null || listXingPanGoodsData.Count <= 0)
        {
            return (int)totalCombat;
        }
        for (int i = 0; i < listXingPanGoodsData.Count; ++i)
        {
            GoodsData goodsData = listXingPanGoodsData[i];
            if (goodsData == null)
            {
                continue;
            }
            totalCombat += CalcCombat(goodsData);
        }
        return (int)totalCombat;
    }
    /// <summary>
    /// 计算单个装备的战斗力
    /// </summary>
    /// <param name="_goodsdata"></param>
    /// <returns></returns>
    public static int CalcCombat(GoodsData _goodsdata)
    {
        // Combat is the sum of three parts, each weighted by the property's GetAddZhanLiFactor:
        // base values scaled by level, random values, and active wash values. An item that is
        // null, has no GoodVO row, or is not category 600 scores 0.
        if (_goodsdata == null)
        {
            return 0;
        }
        int goodsId = _goodsdata.GoodsID;
        GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        if (goodsVO == null)
        {
            return 0;
        }
        int catetoryr = goodsVO.Categoriy;
        if (catetoryr != 600)
        {
            return 0;
        }
        //获得草位ID
        int caoWeiId = 1;   //  草位ID 非常重要！！！ 代表星杰指定草位属性
        // The CaoWei defaults to 1 when the base config row is missing, the same default
        // getXingPanAllProperty uses. It selects the attribute set for ZhuanHuan-style random
        // properties.
        XingHenJiChuVO jiChuVO = ConfigVO<XingHenJiChuVO>.Instance.GetData(goodsId);
        if (jiChuVO != null)
        {
            caoWeiId = jiChuVO.CaoWei;
        }
        // Combat is summed as a float and cut down to an int only at the end.
        float combat = 0;
        //  基础属性~~~
        Dictionary<long, double> dictBaseTemp = _goodsdata.Epigraph_BaseProps;
        // Base values are scaled by Forge_level and the factor. For example, value 12 at level 3
        // with factor 1.5 adds 54. Keys with no XingHenPropertyVO add nothing here.
        if (dictBaseTemp != null)
        {
            using (var ator = dictBaseTemp.GetEnumerator())
            {
                while (ator.MoveNext())
                {
                    XingHenPropertyVO xingHenProperty = XingHenPropertyVO.GetXingHenPropertyVO((int)ator.Current.Key);
                    int propId = 0;
                    if (xingHenProperty != null)
                    {
                        propId = xingHenProperty.PropID;
                        float newValue = (float)(ator.Current.Value) * _goodsdata.Forge_level;
                        combat += (xingHenProperty.GetAddZhanLiFactor() * newValue);
                    }
                }
            }
        }
        //  负载属性~~~
        Dictionary<long, double> dictRandomTemp = _goodsdata.Epigraph_RandomProps;
        // Random properties are weighted by the factor. ZhuanHuan-style values are first
        // multiplied by the attribute that XinZuoManager gives for this item's CaoWei.
        if (dictRandomTemp != null && dictRandomTemp.Count > 0)
        {
            using (var ator = dictRandomTemp.GetEnumerator())
            {
                while (ator.MoveNext())
                {
                    int propId = 0;
                    bool isShowZhuanHuanStyle = false;
                    XingHenPropertyVO xingHenProperty = XingHenPropertyVO.GetXingHenPropertyVO((int)ator.Current.Key);
                    if (xingHenProperty != null)
                    {
                        propId = xingHenProperty.PropID;
                        isShowZhuanHuanStyle = xingHenProperty.IsShowZhuanHuanStyle();
                        float itemValue = (float)(ator.Current.Value);
                        if (isShowZhuanHuanStyle)
                        {
                            // When no XingHenZhuanHuanVO row exists, changGuiId stays 0 and the
                            // attribute lookup is still made with id 0, so the entry still counts
                            // in combat.
                            int changGuiId = 0;
                            XingHenZhuanHuanVO zhuanHuanVO = XingHenZhuanHuanVO.GetZhuanHuanVO(xingHenProperty.ID);
                            if (zhuanHuanVO != null)
                            {
                                changGuiId = zhuanHuanVO.ChangGuiID;
                            }
                            float changGuiAttr = XinZuoManager.GetAllAttrByXinZuoId(caoWeiId, changGuiId);
                            float newValue = changGuiAttr * itemValue;
                            combat += (newValue * xingHenProperty.GetAddZhanLiFactor());
                        }
                        else
                        {
                            // Non-ZhuanHuan random values use the raw server value, with no level
                            // scaling.
                            float newValue = itemValue;
                            combat += (newValue * xingHenProperty.GetAddZhanLiFactor());
                        }
                    }
                }
            }
        }
        List<ExtPropData> Star_WashProps = _goodsdata.Star_WashProps;
        // Wash slots use the same active-level rule as getXingPanAllProperty: slot k counts only
        // once Forge_level reaches GetActiveLevel(k + 1).
        if (Star_WashProps != null && Star_WashProps.Count > 0)//强化属性
        {  
            for (int k = 0; k < Star_WashProps.Count; k++)
            {
                XingHenPropertyVO xingHenPropertyVO = XingHenPropertyVO.GetXingHenPropertyVO(Star_WashProps[k].PropID);
                if (xingHenPropertyVO != null)
                {
                    int actLvl = XingHenQHLevelUpVO.GetActiveLevel(k + 1);
                    if (_goodsdata.Forge_level >= actLvl)
                    {
                        float propValNew = (float)Star_WashProps[k].PropValue;
						combat += (propValNew * xingHenPropertyVO.GetAddZhanLiFactor());
                    }
                }
            }
        }
        // The cast to int truncates toward zero, so 54.9 becomes 54.
        return (int)combat;
    }

    /// <summary>
    /// 计算强化属性实际加成
    /// </summary>
    /// <param name="Star_WashProps"></param>
    /// <returns></returns>
    public static float CalcQiangHuaPropertyCombat(List<ExtPropData> Star_WashProps)
    {
        // Sums wash values times the factor for every entry that has a XingHenPropertyVO. Unlike
        // CalcCombat, it applies no active-level check and returns the float without truncating. A
        // null or empty list gives 0.
        float combat = 0;
        if (Star_WashProps == null || Star_WashProps.Count <= 0)
        {
            return combat;
        }
        for (int k = 0; k < Star_WashProps.Count; k++)
        {
            XingHenPropertyVO xingHenPropertyVO = XingHenPropertyVO.GetXingHenPropertyVO(Star_WashProps[k].PropID);
            if (xingHenPropertyVO != null)
            {
                float propValNew = (float)Star_WashProps[k].PropValue;
                combat += (propValNew * xingHenPropertyVO.GetAddZhanLiFactor());
            }
        }
        return combat;
    }
    /// <summary>
    /// 得到星痕背包最大上限
    /// </summary>
    public static int GetXingHenBagMaxCout
    {
        get
        {
            // The bag limit is read from the system parameter "XingHenBeiBaoNum". A negative value
            // falls back to 120, and a value of 0 is used as 0.
            int xingHenBagSize = ConfigSystemParam.GetSystemParamIntNumByName("XingHenBeiBaoNum");
            if (xingHenBagSize < 0)
            {
                xingHenBagSize = 120;
            }
            return xingHenBagSize;
        }
    }
    /// <summary>
    /// 判断星痕背包是否充足
    /// </summary>
    /// <param name="residueSize">residueSize equal 1 用于判断背包数量是否满足</param>
    /// <returns><c>true</c>, if is enough was xingHened, <c>false</c> otherwise.</returns>
    public static bool XingHenBagIsEnough(int residueSize)
    {
        // residueSize is the number of slots about to be filled. With 118 items and a limit of
        // 120, residueSize 2 gives true (120 ≤ 120) and 3 gives false. A null or empty bag always
        // gives true.
        List<GoodsData> listXingHenGoodsData = Global.Data.XingHenBagGoodsDataList;
        if (listXingHenGoodsData == null || listXingHenGoodsData.Count <= 0)
        {
            return true;
        }
        // The limit is read through the property each time, so a change to the system parameter
        // takes effect on the next call.
        bool ret = (listXingHenGoodsData.Count + residueSize) <= GetXingHenBagMaxCout;
        return ret;
    }
    /// <summary>
    /// 星盘是否已装载星痕
    /// </summary>
    /// <returns><c>true</c>, if xing pan is load xing hen was xingHened, <c>false</c> otherwise.</returns>
    /// <param name="_xingZuoId">_xing zuo identifier.</param>
    public static bool XingPanIsLoadXingHen(int _xingZuoId)
    {
        // True if any placed item's CaoWei equals the id given. A placed item with no base config
        // row counts as CaoWei 1.
        List<GoodsData> listXingPanGoodsData = Global.Data.XingPanBagGoodsDataList;
        if (listXingPanGoodsData == null || listXingPanGoodsData.Count <= 0)
        {
            return false;
        }
        // Scans in list order and returns at the first match.
        for (int i = 0; i < listXingPanGoodsData.Count; ++i)
        {
            GoodsData goodsData = listXingPanGoodsData[i];
            if (goodsData == null)
            {
                continue;
            }
			XingHenJiChuVO jiChuVO = XingHenJiChuVO.GetXingHenJiChuVOById(goodsData.GoodsID);
            int xingZuoId = 1;
            if (jiChuVO != null)
            {
                xingZuoId = jiChuVO.CaoWei;
            }
            if (_xingZuoId == xingZuoId)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获得星盘已装载的星痕
    /// </summary>
    /// <returns>The xing pan load goods data.</returns>
    /// <param name="_xingZuoId">_xing zuo identifier.</param>
    public static GoodsData GetXingPanLoadGoodsData(int _xingZuoId)
    {
        // Returns the first placed item whose CaoWei matches. Here a missing base config row gives
        // 0 rather than 1, so such an item matches only a query for 0. Returns null when nothing
        // matches or nothing is placed.
        List<GoodsData> listXingPanGoodsData = Global.Data.XingPanBagGoodsDataList;
        if (listXingPanGoodsData == null || listXingPanGoodsData.Count <= 0)
        {
            return null;
        }
        for (int i = 0; i < listXingPanGoodsData.Count; ++i)
        {
            GoodsData goodsData = listXingPanGoodsData[i];
            if (goodsData == null)
            {
                continue;
            }
			XingHenJiChuVO jiChuVO = XingHenJiChuVO.GetXingHenJiChuVOById(goodsData.GoodsID);
            int xingZuoId =0;
            if (jiChuVO != null)
            {
                xingZuoId = jiChuVO.CaoWei;
            }
            if (_xingZuoId == xingZuoId)
            {
                return goodsData;
            }
        }
        return null;
    }

    //------------------------------------------------------------------------------------
    /// <summary>
    /// 显示非法穿戴
    /// </summary>
    /// <param name="dbid">Dbid.</param>
    public static void ShowNoChuanDaiErrorStr(long dbid)
    {
        // The item is looked up only in the XingHen bag, not in the XingPan list. If it is not
        // found, no prompt is shown.
        GoodsData goodsData = getXingHenBagGoodsDataById(dbid);
        if (goodsData == null)
        {
            return;
        }
        // jiChuVO may be null, and ShowGoToXingZuoShouHuUIDialog returns without a prompt in that
        // case.
        XingHenJiChuVO jiChuVO = XingHenJiChuVO.GetXingHenJiChuVOById(goodsData.GoodsID);        
        ShowGoToXingZuoShouHuUIDialog(jiChuVO);
    }
    /// <summary>
    /// 显示去星座系统提示
    /// </summary>
    /// <param name="jiChuVO"></param>
    public static void ShowGoToXingZuoShouHuUIDialog(XingHenJiChuVO jiChuVO)
    {
        if (jiChuVO == null)
        {
            return;
        }
        // The CaoWei picks an entry in the "XingPanCaoWeiOpen" array at index CaoWei - 1. For
        // example, CaoWei 3 shows param[2] in the message. A CaoWei outside the array, or an empty
        // array, shows nothing.
        int xingZuoId = jiChuVO.CaoWei;
        int[] param = ConfigSystemParam.GetSystemParamIntArrayByName("XingPanCaoWeiOpen", ',');
        if (param == null || param.Length <= 0)
        {
            return;
        }
        int arrIndex = xingZuoId - 1;
        if (arrIndex >= 0 && arrIndex < param.Length)
        {
            //弹窗提示 前往星座开启等级解锁
            TMUITool.MessageBox(
            string.Format(Localization.Get("STR_XINGZUOSHOUHUZHONGDIAN451"),
            jiChuVO.GetXingZuoName(),
            param[arrIndex]), delegate
            {
                //判断星座系统 功能禁用
                if (Global.IsForbidFun(378, false))
                {
                    // Inside the callback given to the message box, function 378 is checked first,
                    // and the window does not open while it is forbidden.
                    Super.HintMainText(Localization.Get("STR_XINGZUOSHOUHUXITONG374"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
                //判断星座系统 功能总开关
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ConstellationGuard, true, false))
                {
                    // The second check: the ConstellationGuard function must be open before the
                    // window opens.
                    Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }

                // The window is opened with the item's CaoWei, passed in as xingZuoId.
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_XinZuoShouHu, true, true, true, true, xingZuoId);
            });
        }
    }
    /// <summary>
    /// 获得此时星盘所有变换属性值
    /// </summary>
    /// <returns>The xing pan all change property.</returns>
    public static Dictionary<int, XingZuoChangeProperty> GetXingPanAllChangeProperty()
    {
        // Returns null, not an empty dictionary, when nothing is placed. Otherwise there is one
        // XingZuoChangeProperty per CaoWei for each placed item that has random properties.
        List<GoodsData> listXingPanGoodsData = Global.Data.XingPanBagGoodsDataList;
        if (listXingPanGoodsData == null || listXingPanGoodsData.Count <= 0)
        {
            return null;
        }

        Dictionary<int, XingZuoChangeProperty> ret = new Dictionary<int, XingZuoChangeProperty>();
        for (int i = 0; i < listXingPanGoodsData.Count; ++i)
        {
            GoodsData goodsData = listXingPanGoodsData[i];
            if (goodsData == null)
            {
                continue;
            }
            XingHenJiChuVO jiChuVO = XingHenJiChuVO.GetXingHenJiChuVOById(goodsData.GoodsID);
            int xingZuoId = 1;
            if (jiChuVO != null)
            {
                xingZuoId = jiChuVO.CaoWei;
            }
            Dictionary<long, double> dictRandomTemp = goodsData.Epigraph_RandomProps;
            // Items with no random properties get no entry, so their CaoWei is missing from the
            // result.
            if (dictRandomTemp == null || dictRandomTemp.Count <= 0)
            {
                continue;
            }
            XingZuoChangeProperty zuoChangeProperty = new XingZuoChangeProperty(xingZuoId);
            // The indexer replaces any earlier entry for the same CaoWei. The entry is stored
            // before it is filled, so it may end up with no items if no property is
            // ZhuanHuan-style.
            ret[xingZuoId] = zuoChangeProperty;

            using (var ator = dictRandomTemp.GetEnumerator())
            {
                while (ator.MoveNext())
                {
                    int propId = 0;
                    double itemValue = ator.Current.Value;
                    XingHenPropertyVO xingHenProperty = XingHenPropertyVO.GetXingHenPropertyVO((int)ator.Current.Key);
                    if (xingHenProperty != null)
                    {
                        propId = xingHenProperty.PropID;
                        bool isShowZhuanHuanStyle = xingHenProperty.IsShowZhuanHuanStyle();
                        if (isShowZhuanHuanStyle)
                        {
							XingHenZhuanHuanVO zhuanHuanVO = XingHenZhuanHuanVO.GetZhuanHuanVO(xingHenProperty.ID);
                            if (zhuanHuanVO != null)
                            {
                                string  changGuiStr = zhuanHuanVO.ChangGuiName;
                                string yuanSuStr = zhuanHuanVO.YuanSuName;
                                int changGuiId = zhuanHuanVO.ChangGuiID;
                                int yuanSuId = zhuanHuanVO.YuanSuID;

                                // Each item maps the basic property ChangGuiID to the element
                                // property YuanSuID and carries the server value for that
                                // property.
                                XingZuoChangePropertyItem item = new XingZuoChangePropertyItem();
                                item.basicPropertyId = changGuiId;
                                item.serverParam = itemValue;
                                item.toPropertyId = yuanSuId;
                                zuoChangeProperty.AdddXingZuoChangePropertyItem(item);
                            }
                        }
                    }
                }
            }
        }

        return ret;
    }
    /// <summary>
    /// 根据星座id 获得一个新的
    /// </summary>
    /// <returns>The xing pan all change property.</returns>
    public static XingZuoChangeProperty GetXingPanAllChangeProperty(int _xingZuoId)
    {
        // Stops at the first placed item whose CaoWei matches, with missing config counted as
        // CaoWei 1. If that item has no random properties, it returns null without looking at
        // later items.
        List<GoodsData> listXingPanGoodsData = Global.Data.XingPanBagGoodsDataList;
        if (listXingPanGoodsData == null || listXingPanGoodsData.Count <= 0)
        {
            return null;
        }

        for (int i = 0; i < listXingPanGoodsData.Count; ++i)
        {
            GoodsData goodsData = listXingPanGoodsData[i];
            if (goodsData == null)
            {
                continue;
            }
            XingHenJiChuVO jiChuVO = XingHenJiChuVO.GetXingHenJiChuVOById(goodsData.GoodsID);
            int xingZuoId = 1;
            if (jiChuVO != null)
            {
                xingZuoId = jiChuVO.CaoWei;
            }
            if (xingZuoId != _xingZuoId)
            {
                continue;
            }
            Dictionary<long, double> dictRandomTemp = goodsData.Epigraph_RandomProps;
            if (dictRandomTemp == null || dictRandomTemp.Count <= 0)
            {
                return null;
            }
            // A new object is built on every call, so callers can change it without affecting
            // later results.
            XingZuoChangeProperty zuoChangeProperty = new XingZuoChangeProperty(xingZuoId);

            using (var ator = dictRandomTemp.GetEnumerator())
            {
                while (ator.MoveNext())
                {
                    int propId = 0;
                    double itemValue = ator.Current.Value;
                    XingHenPropertyVO xingHenProperty = XingHenPropertyVO.GetXingHenPropertyVO((int)ator.Current.Key);
                    if (xingHenProperty != null)
                    {
                        propId = xingHenProperty.PropID;
                        bool isShowZhuanHuanStyle = xingHenProperty.IsShowZhuanHuanStyle();
                        if (isShowZhuanHuanStyle)
                        {
							XingHenZhuanHuanVO zhuanHuanVO = XingHenZhuanHuanVO.GetZhuanHuanVO(xingHenProperty.ID);
                            if (zhuanHuanVO != null)
                            {
                                string changGuiStr = zhuanHuanVO.ChangGuiName;
                                string yuanSuStr = zhuanHuanVO.YuanSuName;
                                int changGuiId = zhuanHuanVO.ChangGuiID;
                                int yuanSuId = zhuanHuanVO.YuanSuID;

                                XingZuoChangePropertyItem item = new XingZuoChangePropertyItem();
                                item.basicPropertyId = changGuiId;
                                item.serverParam = itemValue;
                                item.toPropertyId = yuanSuId;
                                zuoChangeProperty.AdddXingZuoChangePropertyItem(item);
                            }
                        }
                    }
                }
            }
            // The returned object may hold no items when none of the random properties is
            // ZhuanHuan-style.
            return zuoChangeProperty;
        }
        return null;
    }
    //------------------------------------------------------------------------------
    /// <summary>
    /// 计算星痕当前经验
    /// </summary>
    public static long GetGoodsDataTotalExp(GoodsData _goodsData)
    {
        // Total exp is the max exp of each level from 1 up to level - 1 at the item's quality,
        // plus the current Forge_Exp. For example, at level 3 with level 1 = 100, level 2 = 150
        // and Forge_Exp 40, the total is 290. At level 1 or below it is just Forge_Exp.
        if (_goodsData == null)
        {
            return 0;
        }
        int quality = GoodVOLogic.GetGoodsQuality(_goodsData.GoodsID);
        int level = _goodsData.Forge_level;
        long startExp = 0;
        if (level > 1)
        {
            for (int i = 1; i < level; ++i)
            {
                startExp += XingHenQHLevelUpVO.GetMaxExpByLevel(i, quality);
            }
        }
        startExp += _goodsData.Forge_Exp;
        return startExp;
    }
    /// <summary>
    /// 根据Id获取数据 都在
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static GoodsData GetBagById(long id)
    {
        // Searches the XingHen bag first and the XingPan list second, so an Id in both returns the
        // bag copy.
        GoodsData go = getXingHenBagGoodsDataById(id);
        if (go == null)
        {
            go = getXingPanBagGoodsDataById(id);
        }
        return go;
    }
    /// <summary>
    /// 删除指定Id的数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool RemoveBagById(long id)
    {
        // Removes from the XingHen bag and tries the XingPan list only if the Id was not in the
        // bag. At most one entry is removed.
        bool retValue = RemoveGoodsDataToXingHenBag(id);
        if (!retValue)
        {
            retValue = RemoveGoodsDataToXingPanBag(id);
        }
        return retValue;
    }
    public static bool RemoveBagById(List<long> ids)
    {
        // If any id is missing from the bag, the whole list is retried on the XingPan and that
        // result is returned. With A in the bag and B placed, the bag pass removes A but fails on
        // B. The XingPan pass then fails on A and removes B, so the result is false even though
        // both were removed.
        bool retValue = RemoveGoodsDataToXingHenBag(ids);
        if (!retValue)
        {
            retValue = RemoveGoodsDataToXingPanBag(ids);
        }
        return retValue;
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// 根据ID获得XingHenBagGoodsDataById
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static GoodsData getXingHenBagGoodsDataById(long id)
    {
        // A linear search by Id that returns the first match. Entries are dereferenced without a
        // null check, so the list must not hold null.
        List<GoodsData> listXingHenGoodsData = Global.Data.XingHenBagGoodsDataList;
        if (listXingHenGoodsData == null || listXingHenGoodsData.Count <= 0)
        {
            return null;
        }
        for(int i = 0; i < listXingHenGoodsData.Count; ++ i)
        {
            if (listXingHenGoodsData[i].Id == id)
            {
                return listXingHenGoodsData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 把法宝装载入卡槽中
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static void AddGoodsDataToXingHenBag(GoodsData goodsData)
    {
        // Creates the shared list if needed. Contains prevents adding the same item twice.
        if (goodsData == null)
        {
            return;
        }
        if (Global.Data.XingHenBagGoodsDataList == null)
        {
            Global.Data.XingHenBagGoodsDataList = new List<GoodsData>();
        }
        if (!Global.Data.XingHenBagGoodsDataList.Contains(goodsData))
        {
            Global.Data.XingHenBagGoodsDataList.Add(goodsData);
        }
    }

    /// <summary>
    /// Removal by object. A null item or a missing list does nothing.
    /// </summary>
    public static void RemoveGoodsDataToXingHenBag(GoodsData goodsData)
    {
        if (goodsData == null)
        {
            return;
        }
        if (Global.Data.XingHenBagGoodsDataList == null)
        {
            return;
        }
        if (Global.Data.XingHenBagGoodsDataList.Contains(goodsData))
        {
            Global.Data.XingHenBagGoodsDataList.Remove(goodsData);
        }
    }
    /// <summary>
    /// Removes the first entry with a matching Id and returns at once, so duplicate Ids need one
    /// call each.
    /// </summary>
    public static bool RemoveGoodsDataToXingHenBag(long dbid)
    {
        if (Global.Data.XingHenBagGoodsDataList == null || Global.Data.XingHenBagGoodsDataList.Count <= 0)
        {
            return false;
        }
        for(int i = 0; i < Global.Data.XingHenBagGoodsDataList.Count; ++i)
        {
            if (Global.Data.XingHenBagGoodsDataList[i].Id == dbid)
            {
                // Remove(object) deletes the first occurrence of that entry, which is the one just
                // matched.
                Global.Data.XingHenBagGoodsDataList.Remove(Global.Data.XingHenBagGoodsDataList[i]);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 删除多个
    /// </summary>
    /// <param name="dbid"></param>
    /// <returns></returns>
    public static bool RemoveGoodsDataToXingHenBag(List<long> dbids)
    {
        // Every id is tried even after a failure, and the result is true only if every one was
        // removed. An empty id list gives true when the bag is non-empty. A null or empty bag
        // gives false before looking at the ids.
        if (Global.Data.XingHenBagGoodsDataList == null || Global.Data.XingHenBagGoodsDataList.Count <= 0)
        {
            return false;
        }
        bool b = true;
        for (int i = 0; i < dbids.Count; ++i)
        {
            bool bb = RemoveGoodsDataToXingHenBag(dbids[i]);
            if (!bb)
            {
                b = false;
            }
        }
        return b;

    }
    //-------------------------------------------------------------------
    /// <summary>
    /// 根据ID获得XingHenBagGoodsDataById
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static GoodsData getXingPanBagGoodsDataById(long id)
    {
        // The same search as getXingHenBagGoodsDataById, but on the XingPan list.
        List<GoodsData> listXingPanGoodsData = Global.Data.XingPanBagGoodsDataList;
        if (listXingPanGoodsData == null || listXingPanGoodsData.Count <= 0)
        {
            return null;
        }
        for (int i = 0; i < listXingPanGoodsData.Count; ++i)
        {
            if (listXingPanGoodsData[i].Id == id)
            {
                return listXingPanGoodsData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 把法宝装载入卡槽中
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static void AddGoodsDataToXingPanBag(GoodsData goodsData)
    {
        // Creates the XingPan list if needed. Contains prevents adding the same item twice.
        if (Global.Data.XingPanBagGoodsDataList == null)
        {
            Global.Data.XingPanBagGoodsDataList = new List<GoodsData>();
        }
        if (!Global.Data.XingPanBagGoodsDataList.Contains(goodsData))
        {
            Global.Data.XingPanBagGoodsDataList.Add(goodsData);
        }
    }

    /// <summary>
    /// Removal by object. A null item or a missing list does nothing.
    /// </summary>
    public static void RemoveGoodsDataToXingPanBag(GoodsData goodsData)
    {
        if (goodsData == null)
        {
            return;
        }
        if (Global.Data.XingPanBagGoodsDataList == null)
        {
            return;
        }
        if (Global.Data.XingPanBagGoodsDataList.Contains(goodsData))
        {
            Global.Data.XingPanBagGoodsDataList.Remove(goodsData);
        }
    }
    /// <summary>
    /// Removes the first placed entry with a matching Id and reports whether one was found.
    /// </summary>
    public static bool RemoveGoodsDataToXingPanBag(long dbid)
    {
        if (Global.Data.XingPanBagGoodsDataList == null || Global.Data.XingPanBagGoodsDataList.Count <= 0)
        {
            return false;
        }
        for (int i = 0; i < Global.Data.XingPanBagGoodsDataList.Count; ++i)
        {
            if (Global.Data.XingPanBagGoodsDataList[i].Id == dbid)
            {
                Global.Data.XingPanBagGoodsDataList.Remove(Global.Data.XingPanBagGoodsDataList[i]);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 删除多个
    /// </summary>
    /// <param name="dbid"></param>
    /// <returns></returns>
    public static bool RemoveGoodsDataToXingPanBag(List<long> dbids)
    {
        // The same all-ids rule as the bag version: true only if every id was removed from the
        // XingPan.
        if (Global.Data.XingPanBagGoodsDataList == null || Global.Data.XingPanBagGoodsDataList.Count <= 0)
        {
            return false;
        }
        bool b = true;
        for (int i = 0; i < dbids.Count; ++i)
        {
            bool bb = RemoveGoodsDataToXingPanBag(dbids[i]);
            if (!bb)
            {
                b = false;
            }
        }
        return b;

    }
    //----------------------------------抽奖---------------
    public static void RequestGalaxyStoneCall(int type)
    {
        // The wait indicator is shown before sending and is hidden by RespondGalaxyStoneCall.
        Super.ShowNetWaiting();
        GalaxyStoneCallProto proto = new GalaxyStoneCallProto();
        proto.type = type;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_GALAXY_STONE_CALL, DataHelperEx.ObjectToBytes<GalaxyStoneCallProto>(proto));
    }

    public static void RespondGalaxyStoneCall(MUSocketConnectEventArgs e)
    {

        // The wait indicator is hidden before decoding, so it clears even when the reply cannot be
        // read.
        Super.HideNetWaiting();
        GalaxyStoneCallResultProto proto =
        DataHelperEx.BytesToObject<GalaxyStoneCallResultProto>(e.bytesData, 0, e.bytesData.Length);
        if (proto == null)
        {
            return;
        }
        //界面已打开  
        if (ShowErrorStr(proto.errorCode))
        {
            // The result goes to the summon UI only while that window is open. Otherwise it has no
            // visible effect here.
            XingHenZhaoHuanUILogic zhaoHuanUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XingHenZhaoHuan) as XingHenZhaoHuanUILogic;
            if (zhaoHuanUILogic != null && zhaoHuanUILogic.isOpen())
            {
                //抽象动画
                zhaoHuanUILogic.RespondChouJiang(proto);
            }

            List<long> dbidsList = proto.dbids;
        }
    }
    //----------------------------拖动--------------
    public static void RequestGalaxyStoneLoad(long dbid)
    {
        // Sends a bag-move request from source type 1005 to destination type 1004. No wait
        // indicator is shown, and no reply is handled in this class.
        MsgBagGoodsMoveReq proto = new MsgBagGoodsMoveReq();
        proto.m_src_type = 1005;    //  来源类型和物品移动类型不是一致
        proto.m_dest_type = 1004;   // 目标类型
        proto.m_goodsDbId = dbid;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BAG_MOVE_GOODS,
            DataHelperEx.ObjectToBytes<MsgBagGoodsMoveReq>(proto));
    }
    //------------------------------卸下---------------------
    public static void RequestGalaxyStoneUnLoad(long dbid)
    {
        // The reverse of RequestGalaxyStoneLoad: source 1004, destination 1005.
        MsgBagGoodsMoveReq proto = new MsgBagGoodsMoveReq();
        proto.m_src_type = 1004;    //  来源类型和物品移动类型不是一致
        proto.m_dest_type = 1005;   // 目标类型
        proto.m_goodsDbId = dbid;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_BAG_MOVE_GOODS,
            DataHelperEx.ObjectToBytes<MsgBagGoodsMoveReq>(proto));
    }
    //-------------------------------升级星痕----------------
    /// <summary>
    /// 请求升级
    /// </summary>
    /// <param name="upGradeGoodsId"></param>
    /// <param name="cosstGoodsIds"></param>
    public static void RequestGalaxyStoneUpgrade(GoodsData upGradeGoodsData, Dictionary<long, int> dictSelectCostGoodsData)
    {
        // Does nothing when there is no target or no material has been selected. Each dictionary
        // entry is a material dbid with the count to consume.
        if (upGradeGoodsData == null || dictSelectCostGoodsData == null || dictSelectCostGoodsData.Count <= 0)
        {
            return;
        }
        GalaxyStoneUpgradeProto proto = new GalaxyStoneUpgradeProto();
        proto.dbid = upGradeGoodsData.Id;
        // Keys and counts are appended together in one pass, so index i of cost_dbids pairs with
        // index i of cost_gcounts.
        using (var ator = dictSelectCostGoodsData.GetEnumerator())
        {
            while (ator.MoveNext())
            {
                proto.cost_dbids.Add(ator.Current.Key);
                proto.cost_gcounts.Add(ator.Current.Value);
            }
        }
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_GALAXY_STONE_UPGRADE,
        DataHelperEx.ObjectToBytes<GalaxyStoneUpgradeProto>(proto));
        // The wait indicator is shown here after sending, and RespondGalaxyStoneUpgrade hides it.
        Super.ShowNetWaiting();
    }

    public static void RespondGalaxyStoneUpgrade(MUSocketConnectEventArgs e)
    {
        Super.HideNetWaiting();
        GalaxyStoneUpgradeResultProto proto = DataHelperEx.BytesToObject<GalaxyStoneUpgradeResultProto>(e.bytesData, 0, e.bytesData.Length);
        if (proto == null)
        {
            return;
        }
        //界面已打开  
        if (ShowErrorStr(proto.errorCode))
        {
            // The upgraded item is looked up in both lists, because it may be in the bag or placed
            // on the XingPan.
            GoodsData currGoodsData = GetBagById(proto.dbid);
            if (currGoodsData != null)
            {
                // The local copy takes the server's exp and level directly instead of recomputing
                // them.
                currGoodsData.Forge_Exp = proto.forgeExp;
                currGoodsData.Forge_level = proto.forgeLevel;

                List<long> dbids = proto.cost_dbids;
                List<int> gcounts = proto.cost_gcounts;
                // Consumed materials are only taken from the bag, matched by index. For example,
                // GCount 5 minus 5 removes the item, while minus 2 leaves 3. When the lists differ
                // in length, an error is logged and nothing is deducted, but the success hint and
                // the UI update below still run.
                if (dbids != null && gcounts != null && gcounts.Count == dbids.Count)
                {
                    for (int i = 0; i < dbids.Count; ++i)
                    {
                        GoodsData good = getXingHenBagGoodsDataById(dbids[i]);
                        if (good != null)
                        {
                            int residualGcount = good.GCount - gcounts[i];
                            // A count of zero or below ends at 0, and the object is removed from
                            // the bag.
                            if (residualGcount <= 0)
                            {
                                good.GCount = 0;
                                RemoveGoodsDataToXingHenBag(good);
                            }
                            else
                            {
                                good.GCount = residualGcount;
                            }
                        }
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("升级后的消息  服务器回复数据不合法");
                }
            }
            Super.HintMainText(Localization.Get("STR_XINGHENSHENGJICHENGGONG452"), 0, MainHintLogic.HintIconType.Goods);
            // The UI gets the consumed ids and counts from the reply even when the local lookup
            // failed.
            XingHenUpLevelUILogic.HandlerUpLvUI(proto.cost_dbids, proto.cost_gcounts);
        }
    }
    //------------------------------------洗练-------------------------------------
    public static void RequestGalaxyStoneWash(long dbid)
    {
        // No request is sent unless PlayGame is set.
        if (!Global.Data.PlayGame)
        {
            return;
        }
        GalaxyStoneWashProto proto = new GalaxyStoneWashProto();
        proto.dbid = dbid;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_GALAXY_STONE_WASH,
            DataHelperEx.ObjectToBytes<GalaxyStoneWashProto>(proto));
        Super.ShowNetWaiting();
        // The wait depth is raised for this request, and RespondGalaxyStoneWash sets it back to
        // 5000.
        Super.SetNetWaitingDepth(90000);
    }
    public static void RespondGalaxyStoneWash(MUSocketConnectEventArgs e)
    {
        Super.HideNetWaiting();
        Super.SetNetWaitingDepth(5000);
        GalaxyStoneWashResultProto proto = DataHelperEx.BytesToObject<GalaxyStoneWashResultProto>(e.bytesData, 0, e.bytesData.Length);
        if (proto == null)
        {
            return;
        }
        if (ShowErrorStr(proto.errorCode))
        {
            GoodsData currGoodsData = GetBagById(proto.dbid);
            if (currGoodsData != null)
            {
                // The washed values are kept apart as unsaved props. Star_WashProps, which combat
                // and attribute totals read, stays the same until a save succeeds.
                currGoodsData.Star_Wash_NotSaveProps = proto.wash_props;
            }
            XingHenXiLianUILogic.HandlerGalaxyStoneWashUI(proto);
        }

    }
    //--------------------------------------请求洗练属性保存----------------------------------------
    public static void RequestGalaxyWashSave(long dbid)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        GalaxyStoneWashSaveProto proto = new GalaxyStoneWashSaveProto();
        proto.dbid = dbid;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_GALAXY_STONE_WASH_SAVE,
            DataHelperEx.ObjectToBytes<GalaxyStoneWashSaveProto>(proto));
    }
    public static void RespondGalaxyWashSave(MUSocketConnectEventArgs e)
    {
        // No wait indicator was shown for the save request, so this handler does not hide one.
        GalaxyStoneWashResultSaveProto proto = DataHelperEx.BytesToObject<GalaxyStoneWashResultSaveProto>(e.bytesData, 0, e.bytesData.Length);
        if (proto == null)
        {
            return;
        }
        if (ShowErrorStr(proto.errorCode))
        {
            GoodsData currGoodsData = GetBagById(proto.dbid);
            if (currGoodsData != null)
            {
                // The save moves the pending values into Star_WashProps and clears the pending
                // slot. It relies on a wash reply having filled Star_Wash_NotSaveProps for this
                // item first, or else Star_WashProps becomes null.
                currGoodsData.Star_WashProps = currGoodsData.Star_Wash_NotSaveProps;
                currGoodsData.Star_Wash_NotSaveProps = null;
            }
            XingHenXiLianUILogic.HandlerGalaxyWashSaveUI(proto);
        }
    }
    //--------------------------------------回收----------------------------------------
    public static void RequestGalaxyRecycle(List<long> listDbids)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        // The caller's list is given to the proto as is.
        GalaxyStoneRecycleProto proto = new GalaxyStoneRecycleProto();
        proto.dbids = listDbids;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_GALAXY_STONE_RECYCLE,
            DataHelperEx.ObjectToBytes<GalaxyStoneRecycleProto>(proto));
    }
    public static void RespondGalaxyRecycle(MUSocketConnectEventArgs e)
    {
        GalaxyStoneRecycleResultProto proto = DataHelperEx.BytesToObject<GalaxyStoneRecycleResultProto>(e.bytesData, 0, e.bytesData.Length);
        if (proto == null)
        {
            return;
        }
        if (ShowErrorStr(proto.errorCode))
        {
            List<long> dbids = proto.dbids;
            // Uses the ids in the reply, not the requested ids, and removes them with
            // RemoveBagById's bag-then-XingPan rule.
            RemoveBagById(dbids);    //	把背包所有有此dbid的元素清除
            XingHenFenJieUILogic.HandlerGalaxyRecycleUI(dbids);
        }
    }

    //------------------------------星云祭坛---------------------------
    /// <summary>
    /// 刷新
    /// </summary>
    public static void RequestRefreshYunShi()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        // This request sends the role id as text, not as a serialized proto.
        string refreshStr = TMTools.GetStringWithSplitStr(":",Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_GALAXY_REFRESH_YUNSHI,
        refreshStr);
    }

    public static void RespondRefreshYunShi(MUSocketConnectEventArgs e)
    {
        GalaxyRefreshYunShiResultProto proto =
        DataHelperEx.BytesToObject<GalaxyRefreshYunShiResultProto>(e.bytesData, 0, e.bytesData.Length);
        if (proto == null)
        {
            return;
        }
        //界面已打开  
        if (ShowErrorStr(proto.errorCode))
        {
            // A refresh before any init reply creates the cache, so YunShiProps returns non-null
            // from then on.
            if (yunShiInitProto == null)
            {
                yunShiInitProto = new GalaxyYunShiInitProto();
            }
            yunShiInitProto.refreshTime = proto.refreshTime;
            yunShiInitProto.yunshiID = proto.yunshiID;
            yunShiInitProto.yunShiProps = proto.yunShiProps;
            yunShiInitProto.extProps = proto.extProps;
            // The UI is told to refresh only after the cache is updated, so it reads the new
            // values.
            XingHenYunShiUILogic.HandlerRefreshYunShiUI();
        }
    }
    //----------------------------------星币改变--------------------
    public static void RespondGalaxyMoneyChange(MUSocketConnectEventArgs e)
    {
        // The fields are, in order: role id, new total, and a flag for showing a tip. Only the
        // current role's total is updated.
        if (e == null || e.fields == null || e.fields.Length == 0)
        {
            return;
        }
        if (e.fields.Length > 0)
        {
            int roleId = Global.SafeConvertToInt32(e.fields[0]);
            int galaxyMoney = Global.SafeConvertToInt32(e.fields[1]);
            int showTips = Global.SafeConvertToInt32(e.fields[2]);
            if (Global.Data.roleData.RoleID == roleId)
            {
                //弹窗提示增加数量
                int addGalaxyMoney = galaxyMoney - Global.Data.roleData.GalaxyMoney;
                if (addGalaxyMoney > 0 && showTips > 0)
                {
                    StringBuilderTool stringBuilderTool = StringBuilderTool.Instance;
                    stringBuilderTool.Clear();
                    stringBuilderTool.AppendFormat(TMUITool.GetStringByLocalization("STR_GLAXY_MONEY"), addGalaxyMoney.ToString());
                    Super.HintMainText(stringBuilderTool.ParseString(), 0, MainHintLogic.HintIconType.Goods);
                    stringBuilderTool.Clear();
                }
                // The stored total is always replaced by the server's value, even when it went
                // down.
                Global.Data.roleData.GalaxyMoney = galaxyMoney;
                UIGlobal.RefreshHuoBi(137);
            }
        }
    }
    //------------------------------召唤星币改变-----------------------------
    public static void RespondGalaxyCallMoneyChange(MUSocketConnectEventArgs e)
    {
        // The same field layout and gain rule as RespondGalaxyMoneyChange, applied to
        // GalaxyCallMoney.
        if (e == null || e.fields == null || e.fields.Length == 0)
        {
            return;
        }
        if (e.fields.Length > 0)
        {
            int roleId = Global.SafeConvertToInt32(e.fields[0]);
            int callMoney = Global.SafeConvertToInt32(e.fields[1]);
            int showTips = Global.SafeConvertToInt32(e.fields[2]);
            if (Global.Data.roleData.RoleID == roleId)
            {
                //弹窗提示增加数量
                int addCallMoney = callMoney - Global.Data.roleData.GalaxyCallMoney;
                if (addCallMoney > 0 && showTips > 0)
                {
                    StringBuilderTool stringBuilderTool = StringBuilderTool.Instance;
                    stringBuilderTool.Clear();
                    stringBuilderTool.AppendFormat(TMUITool.GetStringByLocalization("STR_GLAXY_CALL_MONEY"), addCallMoney.ToString());
                    Super.HintMainText(stringBuilderTool.ParseString(), 0, MainHintLogic.HintIconType.Goods);
                    stringBuilderTool.Clear();
                }

                Global.Data.roleData.GalaxyCallMoney = callMoney;
                UIGlobal.RefreshHuoBi(138);


                // After the total is updated, the open summon window recolors its costs against
                // the new amount.
                XingHenZhaoHuanUILogic zhaoHuanUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XingHenZhaoHuan) as XingHenZhaoHuanUILogic;
                if (zhaoHuanUILogic != null && zhaoHuanUILogic.isOpen())
                {
                    //刷新消耗颜色
                    zhaoHuanUILogic.RefreshCostColor();
                }
            }
        }
    }
    //----------------------------星云初始化-------------------------
    public static void RespondGalaxyInitYunShi(MUSocketConnectEventArgs e)
    {
        // Replaces the cache with the decoded proto. A reply that cannot be read leaves the old
        // cache in place.
        GalaxyYunShiInitProto proto = DataHelperEx.BytesToObject<GalaxyYunShiInitProto>(e.bytesData, 0, e.bytesData.Length);
        if (proto == null)
        {
            return;
        }
        yunShiInitProto = proto;
    }
    /// <summary>
    /// 获得星云祭坛数量
    /// </summary>
    /// <returns></returns>
    public static GalaxyYunShiInitProto YunShiProps()
    {
        // Returns null before any init or refresh reply, and after ClearData.
        return yunShiInitProto;
    }

    //----------------------------购买星辰礼包----------
    public static void RequestBuyGalaxy(int buyCount)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        // The request payload is the role id and buyCount joined by ":".
        string strAdd = TMTools.GetStringWithSplitStr(":",
        Global.Data.roleData.RoleID, buyCount);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_GALAXY_BUY_GIFT,
        strAdd);
    }
    public static void RespondBuyGalaxy(MUSocketConnectEventArgs e)
    {
        GalaxyBuyGiftProto proto = DataHelperEx.BytesToObject<GalaxyBuyGiftProto>(e.bytesData, 0, e.bytesData.Length);
        if (proto == null)
        {
            return;
        }
        if (ShowErrorStr(proto.errorCode))
        {
            LiBaoDetailUILogic dragonUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GiftDragon) as LiBaoDetailUILogic;
            if (dragonUILogic != null && dragonUILogic.isOpen())
            {
                // The gift window is updated only if it is open, and the code passed is always
                // Success at this point.
                dragonUILogic.HandleBuyGalaxy(proto.errorCode);
            }
        }
    }

    public static void ClearData()
    {
        // Only the YunShi cache is reset. The two item lists in Global.Data are left as they are.
        yunShiInitProto = null;
    }
    public static bool ShowErrorStr(int errorCode)
    {
        // Returns true only for Success. Params_Error returns false with no message. Each other
        // listed code shows its hint and returns false. A code not in the switch returns false
        // silently.
        bool bSuccess = false;
        switch ((Galaxy_Error)errorCode)
        {
            case Galaxy_Error.Success:
                {
                    bSuccess = true;
                }
                break;
            case Galaxy_Error.Params_Error:
                break;
            //功能阻断
            case Galaxy_Error.GongNengOpen_Error:
                Super.HintMainText(Localization.Get("STR_ERROR_SURFACE_NOOPEN"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //货币不足
            case Galaxy_Error.Lack_Res:
                Super.HintMainText(Localization.Get("STR_HUOBIBUZU4708"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //物品不足
            case Galaxy_Error.Lack_Goods:
                Super.HintMainText(Localization.Get("STR_DAOJUBUZU4483"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //令牌丢失
            case Galaxy_Error.Token_Losed:
                Super.HintMainText(Localization.Get("STR_DENGLUSHIXIAOZUANSHI4092"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //服务器数据库忙碌
            case Galaxy_Error.DB_Busy:
                Super.HintMainText(Localization.Get("STR_EQUIPAWAKEN_ERROR_DBBUSY"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //星级保底功能出错
            case Galaxy_Error.StarTrack_Error:
                Super.HintMainText(Localization.Get("STR_WEIZHAODAOXIANGGUANDE249"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //星级已满
            case Galaxy_Error.Star_Full:
                Super.HintMainText(Localization.Get("STR_GAIXINGZUOYIJINGQUAN250"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //星级不足
            case Galaxy_Error.Lack_Star:
                Super.HintMainText(Localization.Get("STR_XINGJIBUZU251"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //符灵系统相关出错
            case Galaxy_Error.FuLing_SaleInfoError:
                Super.HintMainText(Localization.Get("STR_MEIYOUPEIZHIXIAOHAO275"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //洗练失败
            case Galaxy_Error.Random_Fail:
                Super.HintMainText(Localization.Get("STR_DIANLIANGSHIBAI248"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //背包空间不足
            case Galaxy_Error.Bag_NotEnough:
                Super.HintMainText(Localization.Get("STR_BEIBAOBUZUQINGQING453"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //星辰召唤出现异常
            case Galaxy_Error.Call_Exception:
                Super.HintMainText(Localization.Get("STR_ZHAOHUANYICHANG454"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //请求的物品未找到
            case Galaxy_Error.Goods_Error:
                Super.HintMainText(Localization.Get("STR_WEIZHAODAOXINGHENDAO455"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //物品非星痕
            case Galaxy_Error.Categoriy_Error:
                Super.HintMainText(Localization.Get("STR_BUSHIXINGHENDAOJU456"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //物品未穿戴在星痕
            case Galaxy_Error.NotInUsing:
                Super.HintMainText(Localization.Get("STR_WEIPEIDAIDEXINGHEN457"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //星痕已穿戴在星辰上
            case Galaxy_Error.InUsing:
                Super.HintMainText(Localization.Get("STR_YIJINGPEIDAIDEXING458"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //强化等级已满
            case Galaxy_Error.ForgeLevel_Full:
                Super.HintMainText(Localization.Get("STR_YIJINGMANJIWUFA459"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //穿戴不上星痕
            case Galaxy_Error.Add_Failed:
                Super.HintMainText(Localization.Get("STR_TIANJIAXINGHENSHIBAI460"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //召唤机制出现异常
            case Galaxy_Error.Call_Random_Exception:
                Super.HintMainText(Localization.Get("STR_SUIJIDAOJUYICHANG461"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //进行升级需要先选择强化的材料
            case Galaxy_Error.LevelUp_Need_Materials:
                Super.HintMainText(Localization.Get("STR_QINGXUANZEQIANGHUADE197"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //不支持该类型的星痕转星币
            case Galaxy_Error.GalaxyStoneConfig:
                Super.HintMainText(Localization.Get("STR_WEIZHAODAOXINGHENPEI462"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //进行星痕回收需要先选择回收的材料
            case Galaxy_Error.Recycle_Need_Materials:
                Super.HintMainText(Localization.Get("STR_QINGXUANZEFENJIEDE463"), 0, MainHintLogic.HintIconType.Goods);
                break;
            //无星痕已达到装备星位上限
            case Galaxy_Error.Lack_Stars:
                // This message is formatted with the "XingPanOpen" system parameter.
                string msg = string.Format(Localization.Get("STR_XINGZUOSHOUHUDIANLIANG464"), ConfigSystemParam.GetSystemParamIntNumByName("XingPanOpen"));
                Super.HintMainText(msg, 0, MainHintLogic.HintIconType.Goods);
                break;
        }
        return bSuccess;
    }
}
