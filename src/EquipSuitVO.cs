/*
 * Models one tier of an equipment suit bonus: the pieces of a suit group that must be worn, the
 * properties and effect id granted, and ranking data. Static helpers scan the loaded EquipSuitVO
 * table to collect the tiers of a normal or archangel group sorted by piece count. Others find a
 * group's name or test forge levels. GetSuitEffectID ties these together: it buckets worn items by
 * their GoodVO suit group, gets each group's tiers from GetEquipSuitList, and checks the top tier
 * against the worn count.
 */
using System;
using Server.Data;
using AldaRix.Common;
using System.Collections.Generic;

/// <summary>
/// 装备套装
/// </summary>
public class EquipSuitVO : TableVO
{
    /// <summary>
    /// 套装名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 命中需要的件数
    /// </summary>
    public int Count;
    /// <summary>
    /// 属性
    /// </summary>
    public string Property;
    /// <summary>
    /// 套装组
    /// </summary>
    public int SuitGroup;
    /// <summary>
    /// 获得的技能效果IDs
    /// </summary>
    public int Decorations;
    /// <summary>
    /// 称号类型
    /// </summary>
    public int SuitNameType;
    /// <summary>
    /// 属于第几套
    /// </summary>
    public int SuitJieShu;
    /// <summary>
    /// 属于大天使武装几套  -1表示没有
    /// </summary>
    public int DaTianShiGroup;
    /// <summary>
    /// 套装战力
    /// </summary>
    public int ZhanLi;
    /// <summary>
    /// 新的属性
    /// </summary>
    public string NewShuXing;
    /// <summary>
    /// 优先吸取技能
    /// </summary>
    public string JiNengID;
    /// <summary>
    /// 吸取技能概率
    /// </summary>
    public int JiNengPower;
    /// <summary>
    /// 额外吸取一个优先技能概率
    /// </summary>
    public int NewJiNeng;


    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Any absent integer attribute becomes -1, which the code treats as "none" for SuitGroup
        // and DaTianShiGroup. An absent Count of -1 would sort ahead of every real tier.
        this.ID = xml.GetAttributeInt("ID", -1);
        this.Name = xml.GetAttributeStr("Name");
        this.Count = xml.GetAttributeInt("Count", -1);
        this.Decorations = xml.GetAttributeInt("Decorations", -1);
        this.Property = xml.GetAttributeStr("Property");
        this.SuitGroup = xml.GetAttributeInt("SuitGroup", -1);
        this.SuitNameType = xml.GetAttributeInt("SuitNameType", -1);
        this.SuitJieShu = xml.GetAttributeInt("SuitJieShu", -1);
        this.DaTianShiGroup = xml.GetAttributeInt("DaTianShiGroup", -1);
        this.ZhanLi = xml.GetAttributeInt("ZhanLi", -1);
        this.NewShuXing = xml.GetAttributeStr("NewShuXing");
        this.JiNengID = xml.GetAttributeStr("JiNengID");
        this.JiNengPower = xml.GetAttributeInt("JiNengPower", -1);
        this.NewJiNeng = xml.GetAttributeInt("NewJiNeng", -1);
    }

    /// <summary>
    /// 装备套装，件数从低到高
    /// </summary>
    public static ListView<EquipSuitVO> GetEquipSuitList(int SuitGroup)
    {
        // Always returns a list, which is empty when the table is missing or no row has this
        // SuitGroup. Null rows are skipped.
        ListView<EquipSuitVO> list = new ListView<EquipSuitVO>();
        DictionaryView<int, EquipSuitVO> dic = ConfigVO<EquipSuitVO>.Instance.GetData();
        if (dic != null)
        {
            DictionaryView<int, EquipSuitVO>.Enumerator itr = dic.GetEnumerator();
            while (itr.MoveNext())
            {
                EquipSuitVO vo = itr.Current.Value;
                if (vo == null) continue;
                if (vo.SuitGroup == SuitGroup)
                {
                    list.Add(itr.Current.Value);
                }
            }
            itr.Dispose();
        }

        // Sorting is skipped for zero or one entries, since the order cannot change.
        if (list != null && list.Count > 1)
        {
            list.Sort(new Comparison<EquipSuitVO>(SortFunc));
        }

        return list;
    }
    /// <summary>
    /// 大天使装备套装，件数从低到高
    /// </summary>
    public static ListView<EquipSuitVO> GetDaTianShiEquipSuitList(int daTianShiGroup)
    {
        // Uses the same scan and sort as GetEquipSuitList but filters on DaTianShiGroup. Passing
        // -1 gathers every row that has no archangel group.
        ListView<EquipSuitVO> list = new ListView<EquipSuitVO>();
        DictionaryView<int, EquipSuitVO> dic = ConfigVO<EquipSuitVO>.Instance.GetData();
        if (dic != null)
        {
            DictionaryView<int, EquipSuitVO>.Enumerator itr = dic.GetEnumerator();
            while (itr.MoveNext())
            {
                EquipSuitVO vo = itr.Current.Value;
                if (vo == null) continue;
                if (vo.DaTianShiGroup == daTianShiGroup)
                {
                    list.Add(vo);
                }
            }
        }
        if (list != null && list.Count > 1)
        {
            list.Sort(new Comparison<EquipSuitVO>(SortFunc));
        }
        return list;
    }
    /// <summary>
    /// 是否是大天使武装套装
    /// </summary>
    public static bool IsDaTianShiTaoZhuang(ListView<EquipSuitVO> list, GoodVO gvo)
    {
        bool isDa = false;
        // Returns true as soon as any tier in the list shares gvo's SuitGroup; an empty list gives
        // false.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].SuitGroup == gvo.SuitGroup)
            {
                isDa = true;
                break;
            }
        }
        return isDa;
    }
    /// <summary>
    /// 获取套装名称
    /// </summary>
    public static string GetSuitName(int suitGroup)
    {
        // Returns the first matching row's Name followed by one space. When nothing matches, the
        // result is an empty string with no space.
        var itr = ConfigVO<EquipSuitVO>.Instance.GetData().GetEnumerator();
        while (itr.MoveNext())
        {
            if (itr.Current.Value.SuitGroup == suitGroup)
            {
                return itr.Current.Value.Name + " ";
            }
        }
        return string.Empty;
    }

    private static int SortFunc(EquipSuitVO a, EquipSuitVO b)
    {
        // Orders by Count ascending, then by SuitJieShu ascending when counts tie. Count 2 against
        // Count 4 returns -2, so the two-piece tier comes first, which makes the last element of a
        // sorted list the highest tier.
        if (a.Count != b.Count)
        {
            return a.Count - b.Count;
        }
        return a.SuitJieShu - b.SuitJieShu;
    }


    /// <summary>
    /// 是否达到13强
    /// </summary>
    /// <param name="gd"></param>
    public static bool ForgeLevel13(GoodsData gd)
    {
        // ForgeLevel13 uses >=, so any level at or above that enum value counts. ForgeLevel12 and
        // ForgeLevel11 below each test for exactly one level.
        return gd.Forge_level >= (int)ForgeLevelType.ForgeLevel13;
    }

    /// <summary>
    /// 是否为12强
    /// </summary>
    /// <param name="gd"></param>
    public static bool ForgeLevel12(GoodsData gd)
    {
        return gd.Forge_level == (int)ForgeLevelType.ForgeLevel12;
    }

    /// <summary>
    /// 是否为11强
    /// </summary>
    /// <param name="gd"></param>
    public static bool ForgeLevel11(GoodsData gd)
    {
        return gd.Forge_level == (int)ForgeLevelType.ForgeLevel11;
    }

    /// <summary>
    /// 根据传进去的装备数组判断是否有命中套装效果 返回命中套装的等级的效果ID
    /// </summary>
    public static int GetSuitEffectID(Dictionary<long, GoodsData> goodsList)
    {
        // No suit effect is reported unless GoodsManager.EquipIsAwakenEffect returns true.
        bool isHaveAwaken = GoodsManager.EquipIsAwakenEffect();
        if (!isHaveAwaken)
        {
            return -1;
        }

        // Buckets worn items by SuitGroup, leaving out items with no GoodVO row or with SuitGroup
        // -1. Each worn entry is added separately, so two entries with the same GoodsID count as
        // two pieces.
        DictionaryView<int, List<GoodVO>> temp = new DictionaryView<int, List<GoodVO>>();
        Dictionary<long, GoodsData>.Enumerator wornItr = goodsList.GetEnumerator();
        while (wornItr.MoveNext())
        {

            GoodVO value = ConfigVO<GoodVO>.Instance.GetData(wornItr.Current.Value.GoodsID);
            if (value == null || value.SuitGroup == -1)
            {
                continue;
            }
            if (!temp.ContainsKey(value.SuitGroup))
            {
                temp.Add(value.SuitGroup, new List<GoodVO>());
            }
            temp[value.SuitGroup].Add(value);
        }

        DictionaryView<int, List<GoodVO>>.Enumerator itr = temp.GetEnumerator();
        ListView<EquipSuitVO> suitList;
        while (itr.MoveNext())
        {
            KeyValuePair<int, List<GoodVO>> v = itr.Current;
            suitList = EquipSuitVO.GetEquipSuitList(v.Key);
            if (suitList.Count > 0)
            {
                // Only an exact match with the top tier's Count qualifies. For a group whose tiers
                // need 2, 4 and 6 pieces, wearing 6 returns the six-piece Decorations, while
                // wearing 4 matches nothing here and the loop moves on to the next group.
                if (suitList[suitList.Count - 1].Count == itr.Current.Value.Count)
                {
                    // Returns the Decorations of the completed top tier. The first
                    // completed group found wins.
                    return suitList[suitList.Count - 1].Decorations;
                }
            }
        }
        return -1;
    }
}
