/*
 * Holds one title row read from XML and offers lookups over all title rows loaded in
 * ConfigVO<ChengHaoVO>. A row links to goods through two values. The first comma field of itemInfo
 * is an item id, used for inventory checks. The title field is used as a GoodVO id, for icons and
 * stat properties. The static helpers enumerate the whole table linearly.
 * GetChengHaoXMLDataByTabId filters a dictionary passed in by the caller, in place, by tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Server.Data;
using Mellalia.Xml;
using Global = AldaRix.GameEngine.Logic.Global;
using AldaRix.Common;

public class ChengHaoVO : TableVO, IComparer<ChengHaoVO>
{
    public int tab;
    public string itemInfo;
    public int title;
    public string text;
    public int type;
    public int time;
    public int notice;
    public int sort;
    public int multiple;
    public string Name;
    public int IsTencent;   //是否腾讯专属
    public int ActivateGroup;   //激活组  条件类型相同 不能同时激活两个条件(成长称号互斥)

    public ChengHaoVO()
    {
    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Tab", ref tab);
        xml.ParseStr("Item", ref itemInfo);
        xml.ParseInt("Title", ref title);
        xml.ParseStr("Text", ref text);
        xml.ParseInt("Type", ref type);
        xml.ParseInt("Time", ref time);
        xml.ParseInt("Notice", ref notice);
        xml.ParseInt("Sort", ref sort);
        xml.ParseInt("Multiple", ref multiple);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("IsTencent", ref IsTencent);
        xml.ParseInt("ActivateGroup", ref ActivateGroup);
    }

    /// <summary>
    /// Returns the first goods record for the id in the first comma field of itemInfo. Returns null
    /// if that field is not an integer or no goods exist for that id.
    /// </summary>
    public GoodsData GetGoodData()
    {
        string[] curItem = itemInfo.Split(',');
        int goodsId = 0;
        GoodsData goods = null;

        if (curItem.Length > 0 && int.TryParse(curItem[0], out goodsId))
        {
            List<GoodsData> tempGoodsLst = GoodsManager.GetGoodsDataListByID(goodsId);
            if (tempGoodsLst != null && tempGoodsLst.Count > 0)
            {
                goods = tempGoodsLst[0];
            }
        }

        return goods;
    }


    /// <summary>
    /// Linear scan. If several rows share a title, the first in enumeration order wins; null means
    /// no row matched.
    /// </summary>
    public static ChengHaoVO GetChengHaoVOByTitle(int title)
    {
        DictionaryView<int, ChengHaoVO>.Enumerator enumator = GetEnumerator();
        while (enumator.MoveNext())
        {
            if (enumator.Current.Value.title == title)
                return enumator.Current.Value;
        }
        return null;
    }

    /// <summary>
    /// Returns the dictionary key of the first row with this title, or -1 if none has it.
    /// </summary>
    public static int GetChengHaoIndexByTitle(int title)
    {
        DictionaryView<int, ChengHaoVO>.Enumerator enumator = GetEnumerator();
        while (enumator.MoveNext())
        {
            if (enumator.Current.Value.title == title)
                return enumator.Current.Key;
        }
        return -1;
    }

    /// <summary>
    /// Two-step lookup: the row id gives a title, and the title gives a GoodVO. Its icon code is
    /// then placed into a fixed goods image path. Returns null if either lookup fails.
    /// </summary>
    public static string GetTitleImgURL(int id)
    {
        ChengHaoVO data = ConfigVO<ChengHaoVO>.Instance.GetData(id);
        if (data != null)
        {
            GoodVO goodData = ConfigVO<GoodVO>.Instance.GetData(data.title);
            if (goodData != null)
            {
                string url = goodData.IconCode;
                url = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", url);
                return url;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds the same image path as GetTitleImgURL but starts directly from a title value.
    /// </summary>
    public static string GetChengHaoImgURL(int title)
    {
        GoodVO goodData = ConfigVO<GoodVO>.Instance.GetData(title);
        if (goodData != null)
        {
            string url = goodData.IconCode;
            url = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", url);
            return url;
        }
        return null;
    }
    /// <summary>
    /// Compares itemid with the whole itemInfo string converted as one integer, while GetGoodData
    /// and IsEnough split on commas first. A matching row whose title has no GoodVO is passed over,
    /// and the scan continues.
    /// </summary>
    public static string GetTitleImgURLByItem(int itemid)
    {
        DictionaryView<int, ChengHaoVO>.Enumerator enumator = ConfigVO<ChengHaoVO>.Instance.GetData().GetEnumerator();
        while (enumator.MoveNext())
        {
            if (enumator.Current.Value == null)
                continue;
            if (Global.SafeConvertToInt32(enumator.Current.Value.itemInfo) == itemid)
            {
                GoodVO goodData = ConfigVO<GoodVO>.Instance.GetData(enumator.Current.Value.title);
                if (goodData != null)
                {
                    string url = goodData.IconCode;
                    url = string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", url);
                    // The enumerator is disposed on both the match path and the fall-through path.
                    enumator.Dispose();
                    return url;
                }
            }
        }
        enumator.Dispose();
        return null;

    }
    /// <summary>
    /// True when the player holds at least one of the goods named by the first field of itemInfo.
    /// An unparsable field counts as zero held.
    /// </summary>
    public bool IsEnough()
    {
        string[] curItem = itemInfo.Split(',');
        int goodsId = 0;
        int costCount = 0;
        if (curItem.Length > 0 && int.TryParse(curItem[0], out goodsId))
        {
            costCount = GoodsManager.GetTotalGoodsCountByID(goodsId);
        }
        return costCount >= 1;
    }

    /// <summary>
    /// 获取遍历器
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, ChengHaoVO>.Enumerator GetEnumerator()
    {
        DictionaryView<int, ChengHaoVO> data = ConfigVO<ChengHaoVO>.Instance.GetData();
        return data.GetEnumerator();

    }

    /// <summary>
    /// Builds a map from display name to value string out of the EquipProps of the GoodVO whose id
    /// is title. Index 0 is skipped and only positive values are shown. Returns an empty dictionary
    /// when no such GoodVO exists.
    /// </summary>
    public Dictionary<string, string> GetProperty()
    {
        Dictionary<string, string> Property = new Dictionary<string, string>();
        GoodVO data = ConfigVO<GoodVO>.Instance.GetData(title);
        if (data != null)
        {
            GoodsData goodData = GoodsManager.GetDummyGoodsData(data.ID);
            double[] activeProps = data.EquipProps;
            // Occupations 0 and 2, and 4 with MjsOccupat 0, drop the magic attack pair 9-10. All
            // other combinations drop the ranged pair 7-8.
            int occupation = Global.Data.roleData.Occupation;
            int mjsOccupat = Global.Data.roleData.MjsOccupat;

            string name = string.Empty;
            for (int i = 1; i < activeProps.Length; i++)
            {
                double val = activeProps[i];
                if (val > 0)
                {
                    name = RoleTipVO.GetNameByID(i, true);

                    RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(i);
                    // Indices 3 to 10 are min/max pairs, shown as one "min-max" entry under the
                    // name of the odd index, and i then skips past the pair. For example,
                    // props[3]=0 and props[4]=12 are first seen at i=4: pairStart is 3, the entry
                    // reads "0-12", i is set to 4, and the loop moves on to 5.
                    if (i >= 3 && i <= 10)
                    {
                        #region 职业属性剔除
                        if (occupation == 0 || occupation == 2 || (occupation == 4 && mjsOccupat == 0))
                        {
                            if (i >= 9 && i <= 10)
                            {//最小最大物理攻击(魔法)
                                continue;
                            }
                        }
                        else
                        {
                            if (i >= 7 && i <= 8)
                            {//最小最大物理攻击(远程)
                                continue;
                            }
                        }
                        #endregion

                        // A pair whose min is 0 is entered at its max, so the pair start is
                        // taken from the odd index.
                        int pairStart = (i % 2 == 0) ? i - 1 : i;
                        name = RoleTipVO.GetNameByID(pairStart, true);
                        if (Property.ContainsKey(name))
                            Property[name] = activeProps[pairStart] + "-" + activeProps[pairStart + 1];
                        else
                            Property.Add(name, activeProps[pairStart] + "-" + activeProps[pairStart + 1]);
                        i = pairStart + 1;
                        continue;
                    }

                    // Type 0 marks a ratio, shown times 100 with a percent sign, so 0.5 becomes
                    // "50%". Other types show the raw value.
                    if (vo.Type == 0)
                    {
                        if (Property.ContainsKey(name))
                            Property[name] = (activeProps[i] * 100) + "%";
                        else
                            Property.Add(name, (activeProps[i] * 100) + "%");

                    }
                    else
                    {
                        if (Property.ContainsKey(name))
                            Property[name] = activeProps[i] + "";
                        else
                            Property.Add(name, activeProps[i] + "");

                    }
                }
            }
        }
        return Property;
    }

    /// <summary>
    /// These values are compared directly with each row's tab field.
    /// </summary>
    public enum ChengHaoUITab
    {
        PuTong = 1,
        HuoDong = 2,
    }


    /// <summary>
    /// 根据页签找到对应的数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="tabEnum"></param>
    public static void GetChengHaoXMLDataByTabId(ref DictionaryView<int, ChengHaoVO> data, ChengHaoVO.ChengHaoUITab tabEnum)
    {
        // Only the two known tabs filter anything; any other value leaves data untouched. Rows
        // whose tab differs from the requested one are removed from the caller's dictionary.
        int tabId = (int)tabEnum;
        if (tabEnum == ChengHaoUITab.HuoDong || tabEnum == ChengHaoUITab.PuTong)
        {
            List<int> removeKeys = new List<int>();
            DictionaryView<int, ChengHaoVO>.Enumerator enumator = data.GetEnumerator();
            while (enumator.MoveNext())
            {
                if (tabId != enumator.Current.Value.tab)
                {
                    // Collects keys to remove after the enumeration ends.
                    removeKeys.Add(enumator.Current.Key);

                }
            }
            for (int k = 0; k < removeKeys.Count; k++)
            {
                data.Remove(removeKeys[k]);
            }
        }
    }


    /// <summary>
    /// Orders by ID ascending. It never returns 0, so equal IDs compare as less.
    /// </summary>
    public int Compare(ChengHaoVO x, ChengHaoVO y)
    {
        if (x.ID > y.ID)
            return 1;
        return -1;
    }
}
