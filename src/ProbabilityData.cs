/*
 * Builds and caches the rows of a probability list from one of four sources: a god-treasure draw
 * pool response, a RefineTypeVO drop list, dig config tables chosen by index, or the static
 * divination tables in YSDivinationData. Each row pairs a goods entry with a colored name and a
 * formatted chance. A SetTypeData overload picks the source and stores the built list in cache,
 * which callers read through Cache. typeProbability remembers the last source kind, so a repeated
 * call of the same kind keeps the existing list. The builders share one StringBuilderTool fetched
 * lazily into sbr, and Dispose clears the list and drops both references.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using System;
using System.Collections.Generic;

/// <summary>
/// 概率数据类
/// </summary>
public class ProbabilityData : IDisposable
{
    /// <summary>
    /// 概率类型 0-没有设置,1-神器概率,2-龙养成概率
    /// </summary>
    int typeProbability;
    /// <summary>
    /// 缓存
    /// </summary>
    ListView<ProbabilityItemData> cache;
    /// <summary>
    /// Formatting buffer taken from StringBuilderTool.Instance the first time a builder that needs
    /// it runs; each use clears it before appending and again after ParseString, so text from one
    /// row does not carry into the next.
    /// </summary>
    StringBuilderTool sbr;
    /// <summary>
    /// 缓存
    /// </summary>
    public AldaRix.Common.ListView<ProbabilityItemData> Cache
    {
        // Null until a SetTypeData call builds a list, after Dispose, or when a builder returns
        // null for a null response or a negative index.
        get { return cache; }
    }
    /// <summary>
    /// 石刻打开
    /// </summary>
    /// <param name="rsp"></param>
    public void SetTypeData(Server.Data.MsgGodTreasureGetDrawPoolRsp rsp)
    {
        // The heart overload also marks type 1, so once either overload has built a list on this
        // instance, later calls to either one keep that list and build nothing.
        if (typeProbability != 1)
        {
            typeProbability = 1;
            // A null rsp makes ShowThearchy return null, which leaves Cache null while
            // typeProbability is already 1.
            cache = ShowThearchy(rsp);
        }
    }
    /// <summary>
    /// 心之火打开
    /// </summary>
    /// <param name="rsp"></param>
    public void SetTypeData(RefineTypeVO rsp)
    {
        if (typeProbability != 1)
        {
            typeProbability = 1;
            cache = ShowHeart(rsp);
        }
    }
    /// <summary>
    /// 龙打开
    /// </summary>
    /// <param name="index">表的唯一ID_HSConfigTables newDig.txt</param>
    public void SetTypeData(int index)
    {
        // Index 4 selects the divination tables; ProbabilityUILogic passes 1, 2 or 3 for the
        // others, which are looked up as dig config IDs.
        if(index == 4)
        {
            // Rebuilt from YSDivinationData on every call, and typeProbability is left unchanged.
            cache = ShowYSDivination();
        }
        else if (typeProbability != 2)
        {
            // After one dig index has been built, any other index except 4 is skipped while
            // typeProbability stays 2, so the first list is kept.
            typeProbability = 2;
            // A negative index stores null here.
            cache = ShowDragon(index);
        }
    }

    public void Dispose()
    {
        if (cache!=null)
        {
            // The list is cleared before the reference is dropped, so a caller still holding the
            // same list through Cache sees it emptied.
            cache.Clear();
            cache = null;
        }
        if (sbr != null)
        {
            // Only the reference is dropped; the buffer itself is not cleared here, and the next
            // builder call fetches StringBuilderTool.Instance again.
            sbr = null;
        }
    }
    /// <summary>
    /// 显示心之火
    /// </summary>
    /// <param name="rsp"></param>
    private ListView<ProbabilityItemData> ShowHeart(RefineTypeVO rsp)
    {
        if (sbr == null)
        {
            sbr = StringBuilderTool.Instance;
        }
        if (rsp == null)
        {
            // Null input yields null rather than an empty list.
            return null;
        }

        // From here an empty list is returned on any lookup failure.
        ListView<ProbabilityItemData> result = new ListView<ProbabilityItemData>();

        int monsterGoodsId = 0;
        // DropID is text. If it does not parse as an integer, or if the drop list or its goods
        // cannot be found, the result stays empty.
        if (int.TryParse(rsp.DropID, out monsterGoodsId))
        {
            MonsterGoodsListVO monsterGoodsListVO = ConfigVO<MonsterGoodsListVO>.Instance.GetData(monsterGoodsId);
            if (monsterGoodsListVO != null)
            {
                // The code reads each parsed entry's NeedCount as that entry's weight.
                ListView<Server.Data.GoodsData> randomGoods = GoodsManager.ParseRandomGoodsData(monsterGoodsListVO.GoodsID);
                if (randomGoods != null)
                {
                    ListView<Server.Data.GoodsData>.Enumerator enumerator = randomGoods.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        Server.Data.GoodsData data = enumerator.Current;
                        // The weight is taken from NeedCount, and then NeedCount is zeroed on the
                        // same object that is stored as the row's pGoodsData.
                        int weight = data.NeedCount;
                        data.NeedCount = 0;
                        GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                        // Entries with no GoodVO config get no row.
                        if (goodsVO != null)
                        {
                            ProbabilityItemData item = new ProbabilityItemData();
                            item.pGoodsData = data;//物品
                            sbr.Clear();
                            // The shown value is weight × 0.01 to three decimals, so a weight of
                            // 1234 becomes 12.340.
                            sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_PROBABILITY_ITEM"), (weight * 0.01f).ToString("F3"));
                            item.pRate=sbr.ParseString();//概率
                            sbr.Clear();
                            string goodName = string.Empty;
                            // A non-empty ExcellenceDic wraps the title in the STR_ZHUOYUEDE458
                            // format, and in both cases the name is then colored by goods quality.
                            // The same naming rule repeats in the other builders.
                            if (item.pGoodsData.ExcellenceDic != null && item.pGoodsData.ExcellenceDic.Count > 0)
                            {
                                goodName = string.Format(Localization.Get("STR_ZHUOYUEDE458"), goodsVO.Title);
                            }
                            else
                            {
                                goodName = goodsVO.Title;
                            }
                            string qualityText = GoodsManager.GetGoodsQualityColor(goodsVO.GoodsQuality);
                            item.pName = Global.GetColorStringForNGUIText(qualityText, goodName);//名称
                            result.Add(item);
                        }
                    }
                }
            }
        }

        return result;
    }
    /// <summary>
    /// 龙
    /// </summary>
    private ListView<ProbabilityItemData> ShowDragon(int index)
    {
        if (sbr==null)
        {
            sbr = StringBuilderTool.Instance;
        }
        // A negative index yields null, while a non-negative index with no config yields an empty
        // list.
        if (index < 0)
        {
            return null;
        }
        DictionaryView<int, Server.Data.GoodsData> dicGoods = null;        
        // DigTypeVO supplies goods entries, with newYearGood first when present. The two are
        // joined by '|' into one string so a single ParseArray call covers both, and the resulting
        // map is consulted below by goods ID.
        DigTypeVO vo = ConfigVO<DigTypeVO>.Instance.GetData(index);
        if (vo != null)
        {
            sbr.Clear();
            if (!string.IsNullOrEmpty(vo.newYearGood))
            {
                sbr.Append(vo.newYearGood);
                sbr.Append("|");
            }
            sbr.Append(vo.Goods);
            string strGoods = sbr.ParseString();
            sbr.Clear();
            dicGoods = GoodsManager.ParseArray(strGoods, false);
        }

        // From here an empty list is returned rather than null, even when no config was found.
        ListView<ProbabilityItemData> result = new ListView<ProbabilityItemData>();
        
        // NewDigVO is looked up with the same index as DigTypeVO. Without it the list stays empty,
        // even if dicGoods was built.
        NewDigVO pNewDigVO = ConfigVO<NewDigVO>.Instance.GetData(index);
        if (pNewDigVO != null)
        {
            // Computed once before the loop, this is the largest EndValues and not a sum.
            int totalWeight = GetDragonTotalWeight(pNewDigVO);
            DictionaryView<int, NewDigItemVO>.Enumerator allItemVOEnumerator = pNewDigVO.AllItemVO.GetEnumerator();
            while (allItemVOEnumerator.MoveNext())
            {
                NewDigItemVO newDigItemVO = allItemVOEnumerator.Current.Value;
                if (newDigItemVO != null)
                {
                    // Each entry's GoodsID parses into a map whose keys are tried first as GoodVO
                    // IDs and, failing that, as GoodsPackVO IDs.
                    DictionaryView<int, Server.Data.GoodsData> goods = GoodsManager.ParseArray(newDigItemVO.GoodsID, false);
                    if (goods != null && goods.Count > 0)
                    {
                        DictionaryView<int, Server.Data.GoodsData>.Enumerator goodsEnumerator = goods.GetEnumerator();
                        while (goodsEnumerator.MoveNext())
                        {
                            var type = goodsEnumerator.Current.Key;
                            Server.Data.GoodsData data = goodsEnumerator.Current.Value;
                            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(type);
                            if (goodVO!=null)
                            {
                                ProbabilityItemData item = new ProbabilityItemData();
                                if (data!=null)
                                {
                                    // A goods entry with the same GoodsID in dicGoods replaces the
                                    // parsed one as the row's goods data; otherwise the parsed
                                    // entry is used.
                                    if (dicGoods != null && dicGoods.TryGetValue(data.GoodsID, out item.pGoodsData))
                                    { 
                                        //从表里面获取，为了获取强化等级
                                    }
                                    else
                                    {
                                        item.pGoodsData = data;
                                    }
                                }
                                // The entry's span EndValues − StartValues, taken as a percentage
                                // of the top EndValues, is split evenly among the entry's goods.
                                // For example, span 250, top 1000 and two goods give 250 × 100 /
                                // 1000 / 2 = 12.5, shown as 12.500.
                                var rate = (newDigItemVO.EndValues - newDigItemVO.StartValues) * 100.0f / totalWeight / goods.Count;
                                sbr.Clear();
                                sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_PROBABILITY_ITEM"), rate.ToString("F3"));
                                item.pRate = sbr.ParseString();//概率
                                sbr.Clear();
                                string goodName = string.Empty;
                                if (item.pGoodsData.ExcellenceDic != null && item.pGoodsData.ExcellenceDic.Count > 0)
                                {
                                    goodName = string.Format(Localization.Get("STR_ZHUOYUEDE458"), goodVO.Title);
                                }
                                else
                                {
                                    goodName = goodVO.Title;
                                }
                                string qualityText = GoodsManager.GetGoodsQualityColor(goodVO.GoodsQuality);
                                item.pName = Global.GetColorStringForNGUIText(qualityText, goodName);//名称

                                result.Add(item);
                            }
                            else
                            {
                                // Pack rows are not divided by the goods count, so every item in
                                // the pack shows the entry's full share: 25.000 for a span of 250
                                // out of 1000.
                                var rate = (newDigItemVO.EndValues - newDigItemVO.StartValues) * 100.0f / totalWeight;
                                // A key with no GoodVO is treated as a pack ID; if no pack config
                                // exists either, that key adds no rows.
                                GoodsPackVO good = ConfigVO<GoodsPackVO>.Instance.GetData(type);
                                if (good!=null)
                                {
                                    DictionaryView<int, Server.Data.GoodsData> goodsList = GoodsManager.ParseArray(good.Item, false);
                                    if (goodsList!=null)
                                    {
                                        DictionaryView<int, Server.Data.GoodsData>.Enumerator goodsListEnumerator = goodsList.GetEnumerator();
                                        while (goodsListEnumerator.MoveNext())
                                        {
                                            ProbabilityItemData temp = new ProbabilityItemData();
                                            // Each pack row is built from the pack item being
                                            // iterated.
                                            Server.Data.GoodsData packGoods = goodsListEnumerator.Current.Value;
                                            if (packGoods!=null)
                                            {
                                                if (dicGoods != null && dicGoods.TryGetValue(packGoods.GoodsID, out temp.pGoodsData))
                                                {
                                                    //从表里面获取，为了获取强化等级
                                                }
                                                else
                                                {
                                                    temp.pGoodsData = packGoods;
                                                }
                                                sbr.Clear();
                                                sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_PROBABILITY_ITEM"), rate.ToString("F3"));
                                                temp.pRate=sbr.ParseString();//概率
                                                sbr.Clear();
                                                // When the pack item has no GoodVO, the row keeps
                                                // its goods data and rate but gets no name.
                                                GoodVO packGoodVO = ConfigVO<GoodVO>.Instance.GetData(packGoods.GoodsID);
                                                if (packGoodVO!=null)
                                                {
                                                    string goodName = string.Empty;
                                                    if (temp.pGoodsData.ExcellenceDic != null && temp.pGoodsData.ExcellenceDic.Count > 0)
                                                    {
                                                        goodName = string.Format(Localization.Get("STR_ZHUOYUEDE458"), packGoodVO.Title);
                                                    }
                                                    else
                                                    {
                                                        goodName = packGoodVO.Title;
                                                    }
                                                    string qualityText = GoodsManager.GetGoodsQualityColor(packGoodVO.GoodsQuality);
                                                    temp.pName = Global.GetColorStringForNGUIText(qualityText, goodName);//名称
                                                }
                                            }
                                            // The row is added even when the pack item is null, in
                                            // which case it has no goods data, rate or name.
                                            result.Add(temp);
                                        }
                                        goodsListEnumerator.Dispose();
                                    }
                                }
                            }
                        }
                        // Struct enumerators are disposed explicitly after each loop, and the same
                        // pattern closes the other loops in this class.
                        goodsEnumerator.Dispose();
                    }
                }
            }
            allItemVOEnumerator.Dispose();
        }
        return result;
        
    }
    /// <summary>
    /// 随机远古占卜
    /// </summary>
    /// <returns></returns>
    private ListView<ProbabilityItemData> ShowYSDivination()
    {
        // Records each warehouse already expanded, so a warehouse reached from several jackpots is
        // counted only under the first jackpot enumerated.
        List<int> warehouseIDs = new List<int>();
        // Rows are keyed by GoodVO ID so that repeats of the same goods across warehouses can
        // merge.
        DictionaryView<int, ProbabilityItemData> data = new DictionaryView<int, ProbabilityItemData>();
        ListView<ProbabilityItemData> result = new ListView<ProbabilityItemData>();

        // If either static table is null, the result is an empty list.
        if (YSDivinationData.jackpotItemTable != null && YSDivinationData.divineRewardWarehouseItemTable != null)
        {
            Dictionary<int, Server.Data.JackpotItem> jackpotItemTable = YSDivinationData.jackpotItemTable;
            Dictionary<int, Server.Data.JackpotItem>.Enumerator jpEnumerator = jackpotItemTable.GetEnumerator(); ;
            while (jpEnumerator.MoveNext())
            {
                Server.Data.JackpotItem jackpotItem = jpEnumerator.Current.Value;
                if (jackpotItem == null || jackpotItem.JackpotWarehouseWeightList == null) continue;
                for (int i = 0; i < jackpotItem.JackpotWarehouseWeightList.Count; ++i)
                {
                    Server.Data.JackpotWarehouseWeight jwWeight = jackpotItem.JackpotWarehouseWeightList[i];
                    if (jwWeight == null)continue;
                    if (warehouseIDs.Contains(jwWeight.WarehouseID)) continue;
                    // This is the chance of picking this warehouse within its jackpot, computed in
                    // float so integer weights are not truncated: 30 of 100 gives 0.3.
                    float wWeight = jwWeight.ItemWeight * 1.0f / jackpotItem.TotalWeight;
                    Server.Data.DivineRewardWarehouseItem dividewResult = null;
                    // The ID is recorded before the lookup, so a warehouse missing from the table
                    // is also skipped for later jackpots.
                    warehouseIDs.Add(jwWeight.WarehouseID);
                    YSDivinationData.divineRewardWarehouseItemTable.TryGetValue(jwWeight.WarehouseID, out dividewResult);
                    if (dividewResult == null || dividewResult.WarehouseGoodsDataList == null) continue;
                    for (int j = 0; j < dividewResult.WarehouseGoodsDataList.Count; ++j)
                    {
                        Server.Data.WarehouseGoodsData wgData = dividewResult.WarehouseGoodsDataList[j];
                        if (wgData == null || wgData.GoodsData == null) continue;
                        // This is the goods' chance within the warehouse. The row's raw chance is
                        // the product of the two, e.g. 20/50 × 0.3 = 0.12.
                        float gWeight = wgData.GoodsDataWeight * 1.0f / dividewResult.WarehouseTotalWeight;
                        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(wgData.GoodsData.GoodsID);
                        if (goodVO == null) continue;
                        ProbabilityItemData probabilityItemData = new ProbabilityItemData();
                        probabilityItemData.pGoodsData = wgData.GoodsData;
                        probabilityItemData.pName = goodVO.Title;
                        probabilityItemData.pRateInt = gWeight * wWeight;
                        // A goods ID seen before with the same GCount adds its chance to the
                        // existing row. With a different GCount the new entry is dropped, because
                        // only an absent ID creates a row.
                        if (data.ContainsKey(goodVO.ID) && data[goodVO.ID].pGoodsData != null && 
                            probabilityItemData.pGoodsData != null && data[goodVO.ID].pGoodsData.GCount == probabilityItemData.pGoodsData.GCount)
                        {
                            var tempp = data[goodVO.ID];
                            tempp.pRateInt += probabilityItemData.pRateInt;
                        }
                        else if (!data.ContainsKey(goodVO.ID))
                        {
                            data.Add(goodVO.ID, probabilityItemData);
                        }
                    }
                }
            }
            jpEnumerator.Dispose();
            DictionaryView<int, ProbabilityItemData>.Enumerator dtEnumerator = data.GetEnumerator();
            while (dtEnumerator.MoveNext())
            {
                ProbabilityItemData value = dtEnumerator.Current.Value;
                if (value != null)
                {
                    // The raw fraction becomes a percentage to three decimals, so 0.12 gives
                    // 12.000; this path formats with string.Format rather than sbr.
                    float tempRate = value.pRateInt * 100f;
                    value.pRate = string.Format(TMUITool.GetStringByLocalization("STR_PROBABILITY_ITEM"), tempRate.ToString("f3"));
                }
                result.Add(value);
            }
            dtEnumerator.Dispose();
            // The working map and ID list are local only, so clearing them leaves the returned
            // rows intact.
            data.Clear();
            data = null;
            if (warehouseIDs != null)
            {
                warehouseIDs.Clear();
                warehouseIDs = null;
            }
        }
        return result;
    }
    /// <summary>
    /// 显示神器
    /// </summary>
    /// <param name="rsp"></param>
    private ListView<ProbabilityItemData> ShowThearchy(Server.Data.MsgGodTreasureGetDrawPoolRsp rsp)
    {
        if (sbr == null)
        {
            sbr = StringBuilderTool.Instance;
        }
        if (rsp == null)
        {
            return null;
        }
        ListView<ProbabilityItemData> result = new ListView<ProbabilityItemData>();
        // The total uses the same filter as the rows below, so with a positive total the rates of
        // all rows sum to 100 before rounding.
        int totalWeight = GetThearchyTotalWeight(rsp);
        List<Server.Data.GodTreasureAwardPoolItem> pool = rsp.m_pool;
        if (pool != null)
        {
            List<Server.Data.GodTreasureAwardPoolItem>.Enumerator poolEnumerator = pool.GetEnumerator();
            while (poolEnumerator.MoveNext())
            {
                Server.Data.GodTreasureAwardPoolItem pPool = poolEnumerator.Current;
                if (pPool != null)
                {
                    ZhongShenAwardVO zhongShenAwardVO = ConfigVO<ZhongShenAwardVO>.Instance.GetData(pPool.ID);
                    if (zhongShenAwardVO != null)
                    {
                        ProbabilityItemData item = new ProbabilityItemData();
                        // If the goods string does not parse or has no GoodVO, the row is still
                        // added with its rate but without goods data or a name.
                        Server.Data.GoodsData pData = GoodsManager.Parse(zhongShenAwardVO.Goods, false);
                        if (pData != null)
                        {
                            GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(pData.GoodsID);
                            if (goodsVO != null)
                            {
                                item.pGoodsData = pData;
                                string goodName = string.Empty;
                                if (item.pGoodsData.ExcellenceDic != null && item.pGoodsData.ExcellenceDic.Count > 0)
                                {
                                    goodName = string.Format(Localization.Get("STR_ZHUOYUEDE458"), goodsVO.Title);
                                }
                                else
                                {
                                    goodName = goodsVO.Title;
                                }
                                string qualityText = GoodsManager.GetGoodsQualityColor(goodsVO.GoodsQuality);
                                item.pName = Global.GetColorStringForNGUIText(qualityText, goodName);//名称
                            }
                        }
                        // Each rate is the weight over the pool total as a percentage, so weights
                        // 10, 30 and 60 give 10.000, 30.000 and 60.000.
                        var rate = zhongShenAwardVO.Weight * 100.0f / totalWeight;
                        sbr.Clear();
                        sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_PROBABILITY_ITEM"), rate.ToString("F3"));
                        item.pRate = sbr.ParseString();//概率
                        sbr.Clear();
                        result.Add(item);
                    }
                }
            }
            poolEnumerator.Dispose();
        }
        
        return result;
    }
    private int GetThearchyTotalWeight(Server.Data.MsgGodTreasureGetDrawPoolRsp rsp)
    {
        // Sums Weight over pool entries that are non-null and have ZhongShenAwardVO config, the
        // same filter ShowThearchy applies per row. A null pool gives 0.
        int total = 0;
        List<Server.Data.GodTreasureAwardPoolItem> pool = rsp.m_pool;
        if (pool != null)
        {
            List<Server.Data.GodTreasureAwardPoolItem>.Enumerator poolEnumerator = pool.GetEnumerator();
            while (poolEnumerator.MoveNext())
            {
                Server.Data.GodTreasureAwardPoolItem pPool = poolEnumerator.Current;
                if (pPool != null)
                {
                    ZhongShenAwardVO zhongShenAwardVO = ConfigVO<ZhongShenAwardVO>.Instance.GetData(pPool.ID);
                    if (zhongShenAwardVO != null)
                    {
                        total += zhongShenAwardVO.Weight;
                    }
                }
            }
            poolEnumerator.Dispose();
        }
        return total;
    }

    /// <summary>
    /// 获取最大值，通过最大值算概率
    /// </summary>
    /// <param name="digVO"></param>
    /// <returns></returns>
    int GetDragonTotalWeight(NewDigVO digVO)
    {
        // Returns the largest EndValues, not a sum. For example, entries 0..400 and 400..1000 give
        // 1000, and their spans of 400 and 600 become 40% and 60% in ShowDragon. With no entries
        // the result is 0.
        int total = 0;
        DictionaryView<int, NewDigItemVO>.Enumerator allItemVOEnumerator = digVO.AllItemVO.GetEnumerator();                
        while (allItemVOEnumerator.MoveNext())
        {
            NewDigItemVO newDigItemVO = allItemVOEnumerator.Current.Value;
            if (newDigItemVO != null)
            {
                if (newDigItemVO.EndValues > total)
                {
                    total = newDigItemVO.EndValues;
                }
            }
        }
        allItemVOEnumerator.Dispose();
        return total;
    }
    /// <summary>
    /// 概率数据类
    /// </summary>
    public class ProbabilityItemData
    {
        /// <summary>
        /// 物品数据
        /// </summary>
        public Server.Data.GoodsData pGoodsData;
        /// <summary>
        /// 物品名称
        /// </summary>
        public string pName;
        /// <summary>
        /// 物品概率
        /// </summary>
        public string pRate;
        /// <summary>
        /// Raw chance as a fraction, filled and summed by ShowYSDivination before being formatted
        /// into pRate; the other builders here leave it at 0.
        /// </summary>
        public float pRateInt;
    }
}
