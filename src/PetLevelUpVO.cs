/*
 * Holds one row of the pet level-up table, keyed by level, plus static lookups over
 * ConfigVO<PetLevelUpVO>. CopyFrom stores the XML Level column as the row ID and turns the
 * CostJinBi text into an int. PetLevelItems builds a cached list of the item IDs named in the
 * rows' LevelUpCost on first access, and isPetLevelUpItem checks membership in it.
 * GetLevelUpInfoByLevel and GetMaxLevel scan every row and ignore their petId argument.
 */
using UnityEngine;
using AldaRix.Common;
using System;
using Server.Data;
using Mellalia.Xml;
using System.Collections.Generic;

public class PetLevelUpVO : TableVO
{
    /// <summary>
    /// 升级需要材料
    /// </summary>
    public string LevelUpCost;
    /// <summary>
    /// 升级需要的金币
    /// </summary>
    public string LevelMoneyCost;

    public int CostJinBi;

    /// <summary>
    /// 升级需要的灵晶
    /// </summary>
    public int LevelLingJingCost;

    /// <summary>
    /// 升级道具ID列表
    /// </summary>
    private static List<int> petLevelItems = null;
    
    /// <summary>
    /// The list is built only on the first read and is then reused. Rows loaded after that read are
    /// not reflected, and a table that is empty at that moment leaves the cache empty for good.
    /// </summary>
    public static List<int> PetLevelItems
    {
        get
        {
            if (petLevelItems == null)
            {
                petLevelItems = new List<int>();

                ListView<PetLevelUpVO> petLevelUpList = ConfigVO<PetLevelUpVO>.Instance.GetDataList();

                if (petLevelUpList != null && petLevelUpList.Count > 0)
                {
                    ListView<PetLevelUpVO>.Enumerator enums = petLevelUpList.GetEnumerator();

                    while (enums.MoveNext())
                    {
                        // Rows without a LevelUpCost add nothing to the list.
                        if (!string.IsNullOrEmpty(enums.Current.LevelUpCost))
                        {
                            //@道具id,@道具数量|@道具id,@道具数量|@道具id,@道具数量

                            Dictionary<int, int> costDic = UIHelper.GetSplitDic(enums.Current.LevelUpCost, '|', ',');

                            // Only the keys, the item IDs, are kept. Amounts are dropped, and an
                            // ID used by several levels appears once. For "101,2|102,5" the list
                            // gains 101 and 102.
                            if (costDic != null && costDic.Count > 0)
                            {
                                Dictionary<int, int>.Enumerator dicEnum = costDic.GetEnumerator();

                                while (dicEnum.MoveNext())
                                {
                                    if (!petLevelItems.Contains(dicEnum.Current.Key))
                                    {
                                        petLevelItems.Add(dicEnum.Current.Key);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return petLevelItems;
        }
    }

    /// <summary>
    /// 是否是升级宠物需要的对象
    /// </summary>
    /// <param name="goodsId"></param>
    /// <returns></returns>
    public static bool isPetLevelUpItem(int goodsId)
    {
        if (PetLevelItems == null)
        {
            return false;
        }

        return PetLevelItems.Contains(goodsId);
    }

    /// <summary>
    /// 解析XML文件中的每一条记录
    /// </summary>
    /// <param name="xml"></param>
    public override void CopyFrom(XElement xml)
    {
        // The Level column becomes ID, so ConfigVO keys this table by level. base.CopyFrom is not
        // called here.
        xml.ParseInt("Level", ref ID);
        xml.ParseStr("LevelUpCost", ref LevelUpCost);
        // The CostJinBi column lands as text in LevelMoneyCost and is converted below. int.Parse
        // throws on null or non-numeric text, so every row needs a whole number in this column.
        xml.ParseStr("CostJinBi", ref LevelMoneyCost);
        xml.ParseInt("LevelLingJingCost", ref LevelLingJingCost);
        CostJinBi = int.Parse(LevelMoneyCost);
    }

    //获得宠物当前等级的升级信息
    public static PetLevelUpVO GetLevelUpInfoByLevel(int level, int petId)
    {
        // Returns the first row whose ID equals level, or null when no row does. petId is not
        // read, so the result is the same for every pet.
        DictionaryView<int, PetLevelUpVO>.Enumerator enumerator = ConfigVO<PetLevelUpVO>.Instance.GetData().GetEnumerator();

        while (enumerator.MoveNext())
        {
            var kv = enumerator.Current;
            if (kv.Value.ID == level)
            {
                return enumerator.Current.Value;
            }
        }

        return null;
    }

    //获得当前宠物等级上限
    public static int GetMaxLevel(int petId)
    {
        // Returns the largest level ID across all rows, or 0 when there are none. With levels 1
        // through 80 it returns 80.
        ListView<PetLevelUpVO> list = ConfigVO<PetLevelUpVO>.Instance.GetDataList();
        //获取最大升级
        int maxLevel = 0;

        ListView<PetLevelUpVO>.Enumerator enums = list.GetEnumerator();
        while (enums.MoveNext())
        {
            if (enums.Current.ID > maxLevel)
            {
                maxLevel = enums.Current.ID;
            }
            
        }
        
        return maxLevel;      
    }
}
