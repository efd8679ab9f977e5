/*
 * Wraps the RoleTip attribute table and answers lookups on it. Lookups by ID go through the
 * ConfigVO cache. Lookups by ZiDuan scan the rows and take the first row whose ZiDuan is non-empty
 * and equal. The name and attribute helpers fold paired IDs (3–10, and twelve pairs from 120 to
 * 178) into one localized name or one combined ID. In the combined value, the lower ID of a pair
 * gives "val-0" and the higher gives "0-val". A second group sorts IDs into ElementPorpType by
 * fixed ranges. IDs of 1237 and above are first converted through RoleTipUIIHelper. The colour,
 * icon, name and sort helpers all build on that classification.
 */
using Mellalia.Contract;
using AldaRix.Common;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoleTipVO : TableVO
{
    /// <summary>
    /// Holds exactly the twenty-four IDs, forming twelve pairs, that GetNameByID and
    /// GetAttibItemByIdAndValue treat specially when isTurn is true.
    /// </summary>
    public static List<int> LIST_ELEMENT_MAX_MIN_ID = new List<int>() { 120, 121, 123, 124, 131, 132, 134, 135, 142, 143, 145, 146, 153, 154, 156, 157, 164, 165, 167, 168, 174, 175, 177, 178 };


    #region XML数据
    public string ZiDuan;
    public string Name;
    public int Type;
    public string NameDdes;
    public int Show;
    public int IsShowTips;
    #endregion

    /// <summary>
    /// The XML attribute names "Namedes" and "isShowTips" differ from the field names, so those
    /// spellings must match the data file.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("ZiDuan", ref ZiDuan);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("Type", ref Type);
        xml.ParseInt("Show", ref Show);
        xml.ParseStr("Namedes", ref NameDdes);
        xml.ParseInt("isShowTips", ref IsShowTips);
    }

    /// <summary>
    /// Type 1 means integer here. A null row counts as not integer.
    /// </summary>
    public static bool IsInt(RoleTipVO vo)
    {
        if(vo == null)
        {
            return false;
        }
        return vo.Type == 1 ? true : false;
    }

    /// <summary>
    /// An unknown ID reaches the null check in the overload above and returns false.
    /// </summary>
    public static bool IsInt(int id)
    {
        return IsInt(ConfigVO<RoleTipVO>.Instance.GetData(id));
    }

    /// <summary>
    /// The result differs from the ID overload: when no row's ZiDuan matches, this returns true. A
    /// null or empty ziDuan never matches, because rows with an empty ZiDuan are skipped.
    /// </summary>
    public static bool IsInt(string ziDuan)
    {
        var enumerator0 = ConfigVO<RoleTipVO>.Instance.GetData().GetEnumerator();
        while (enumerator0.MoveNext())
        {
            if (!string.IsNullOrEmpty(enumerator0.Current.Value.ZiDuan) && enumerator0.Current.Value.ZiDuan.Equals(ziDuan))
            {
                return enumerator0.Current.Value.Type == 1 ? true : false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the Name of the first row whose ZiDuan matches, or an empty string when none does.
    /// </summary>
    public static string GetNameByZiDuan(string ziDuan)
    {
        var enumerator0 = ConfigVO<RoleTipVO>.Instance.GetData().GetEnumerator();
        while (enumerator0.MoveNext())
        {
            if (!string.IsNullOrEmpty(enumerator0.Current.Value.ZiDuan) && enumerator0.Current.Value.ZiDuan.Equals(ziDuan))
            {
                return enumerator0.Current.Value.Name;
            }
        }
        return string.Empty;
    }

    public static string GetZiDuanById(int id)
    {
        RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(id);
        if (vo != null)
        {
            return vo.ZiDuan;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns the dictionary key of the first matching row, not its ID field. It returns -1 for an
    /// empty or null table and for no match.
    /// </summary>
    public static int GetIdByZiDuan(string ziduan)
    {
        DictionaryView<int, RoleTipVO> dict = ConfigVO<RoleTipVO>.Instance.GetData();
        if (dict != null && dict.Count > 0)
        {
            var enumerator0 = dict.GetEnumerator();
            while (enumerator0.MoveNext())
            {
                if (enumerator0.Current.Value != null
                    && !string.IsNullOrEmpty(enumerator0.Current.Value.ZiDuan)
                    && enumerator0.Current.Value.ZiDuan.Equals(ziduan))
                {
                    return enumerator0.Current.Key;
                }
            }
        }
        return -1;
    }



    /// <summary>
    /// Type 0 marks a rate. A missing row gives false.
    /// </summary>
    public static bool IsRate(int id)
    {
        bool ret = false;
        RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(id);
        if (vo != null)
        {
            ret = vo.Type == 0;
        }
        return ret;
    }

    /// <summary>
    /// The ranges test vo.ID, so an unknown id returns an empty string before any range is checked.
    /// IDs 3–10 always map to one of four localized strings, whatever isTurn is. When isTurn is
    /// false, every other row returns its own Name. When isTurn is true, each of the twelve listed
    /// pairs maps to one shared localized string, and any other row falls back to Name.
    /// </summary>
    public static string GetNameByID(int id, bool isTurn = true)
    {
        RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(id);
        if (vo != null)
        {
            if((vo.ID >= 3 && vo.ID <= 4) )
            {
                return Localization.Get("STR_WULIFANGYU");
            }
            else if((vo.ID >= 7 && vo.ID <= 8))
            {
                return Localization.Get("STR_ZHUANSHENG_WULIATTACK");
            }
            else if (vo.ID >= 5 && vo.ID <= 6)
            {
                return Localization.Get("STR_MOFAFANGYU");
            }
            else if (vo.ID >= 9 && vo.ID <= 10)
            {
                return Localization.Get("STR_ZHUANSHENG_MOFAATTACK");
            }
            else if (!isTurn)
            {
                return vo.Name;
            }
            else
            {
                #region 设置伤害与免伤
                if (vo.ID >= 120 && vo.ID <= 121)
                {
                    return Localization.Get("STR_HUOXIGONGJI190");
                }
                else if (vo.ID >= 123 && vo.ID <= 124)
                {
                    return Localization.Get("STR_HUOXIFANGYU7102");
                }
                else if (vo.ID >= 131 && vo.ID <= 132)
                {
                    return Localization.Get("STR_LEIXIGONGJI191");
                }
                else if (vo.ID >= 134 && vo.ID <= 135)
                {
                    return Localization.Get("STR_LEIXIFANGYU192");
                }
                else if (vo.ID >= 142 && vo.ID <= 143)
                {
                    return Localization.Get("STR_TUXIGONGJI193");
                }
                else if (vo.ID >= 145 && vo.ID <= 146)
                {
                    return Localization.Get("STR_TUXIFANGYU194");
                }
                else if (vo.ID >= 153 && vo.ID <= 154)
                {
                    return Localization.Get("STR_FENGXIGONGJI195");
                }
                else if (vo.ID >= 156 && vo.ID <= 157)
                {
                    return Localization.Get("STR_FENGXIFANGYU196");
                }
                else if (vo.ID >= 164 && vo.ID <= 165)
                {
                    return Localization.Get("STR_SHUIXIGONGJI197");
                }
                else if (vo.ID >= 167 && vo.ID <= 168)
                {
                    return Localization.Get("STR_SHUIXIFANGYU7101");
                }
                else if (vo.ID >= 174 && vo.ID <= 175)
                {
                    return Localization.Get("STR_YUANSUGONGJI1882");
                }
                else if (vo.ID >= 177 && vo.ID <= 178)
                {
                    return Localization.Get("STR_YUANSUFANGYU198");
                }

                return vo.Name;
                #endregion
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Converts the UI-show ID to a RoleTip ID first, then names it with isTurn left true.
    /// </summary>
    public static string GetNameByUIShowPropID(int uiShowPropId)
    {
        return GetNameByID(RoleTipUIIHelper.GetPropIDByUIShowPropID(uiShowPropId));
    }

    /// <summary>
    /// The id argument is used only when tdr is null. In that case the result is (id, val). For a
    /// paired row, the key becomes a shared ID and the value marks which half of the pair it is.
    /// For example, vo.ID 121 with val "50" gives (119, "0-50"), and vo.ID 120 gives (119, "50-0").
    /// </summary>
    public static KeyValuePair<int, string> GetAttibItemByIdAndValue(RoleTipVO tdr, int id, string val, bool isTurn = true)
    {
        RoleTipVO vo = tdr;
        if (vo != null)
        {
            if ((vo.ID >= 3 && vo.ID <= 4))
            {
                return new KeyValuePair<int, string>(46,string.Format(vo.ID == 3 ? "{0}-0" : "0-{0}", val));//Name: 物理防御
            }
            else if ((vo.ID >= 7 && vo.ID <= 8))
            {
                return new KeyValuePair<int, string>(45, string.Format(vo.ID == 7 ? "{0}-0" : "0-{0}", val)); //Name: 物理攻击
            }
            else if (vo.ID >= 5 && vo.ID <= 6)
            {
                return new KeyValuePair<int, string>(99, string.Format(vo.ID == 5 ? "{0}-0" : "0-{0}", val)); //Name: 魔法防御
            }
            else if (vo.ID >= 9 && vo.ID <= 10)
            {
                return new KeyValuePair<int, string>(115, string.Format(vo.ID == 9 ? "{0}-0" : "0-{0}", val)); //Name: 魔法攻击
            }
            else if(!isTurn)
            {
                // With isTurn false, only IDs 3–10 are combined. Every other row keeps its own ID
                // and raw value.
                return new KeyValuePair<int, string>(vo.ID, val);
            }
            else
            {
                #region 设置伤害与免伤
                // The keys chosen below match those of GetResultPropIDById for the same IDs, so
                // the two methods stay consistent.
                if (vo.ID >= 120 && vo.ID <= 121)
                {
                    return new KeyValuePair<int, string>(119, string.Format(vo.ID == 120 ? "{0}-0" : "0-{0}", val)); //Name: 火属性
                }
                else if (vo.ID >= 123 && vo.ID <= 124)
                {
                    return new KeyValuePair<int, string>(122, string.Format(vo.ID == 123 ? "{0}-0" : "0-{0}", val)); //Name: 火属性
                }
                else if (vo.ID >= 131 && vo.ID <= 132)
                {
                    return new KeyValuePair<int, string>(130, string.Format(vo.ID == 131 ? "{0}-0" : "0-{0}", val)); //Name: 雷属性
                }
                else if (vo.ID >= 134 && vo.ID <= 135)
                {
                    return new KeyValuePair<int, string>(133, string.Format(vo.ID == 134 ? "{0}-0" : "0-{0}", val)); //Name: 雷属性
                }
                else if (vo.ID >= 142 && vo.ID <= 143)
                {
                    return new KeyValuePair<int, string>(141, string.Format(vo.ID == 142 ? "{0}-0" : "0-{0}", val)); //Name: 土属性
                }
                else if (vo.ID >= 145 && vo.ID <= 146)
                {
                    return new KeyValuePair<int, string>(144, string.Format(vo.ID == 145 ? "{0}-0" : "0-{0}", val)); //Name: 土属性
                }
                else if (vo.ID >= 153 && vo.ID <= 154)
                {
                    return new KeyValuePair<int, string>(152, string.Format(vo.ID == 153 ? "{0}-0" : "0-{0}", val)); //Name: 风属性
                }
                else if (vo.ID >= 156 && vo.ID <= 157)
                {
                    return new KeyValuePair<int, string>(155, string.Format(vo.ID == 156 ? "{0}-0" : "0-{0}", val)); //Name: 风属性
                }
                else if (vo.ID >= 164 && vo.ID <= 165)
                {
                    return new KeyValuePair<int, string>(163, string.Format(vo.ID == 164 ? "{0}-0" : "0-{0}", val)); //Name: 水属性
                }
                else if (vo.ID >= 167 && vo.ID <= 168)
                {
                    return new KeyValuePair<int, string>(166, string.Format(vo.ID == 167 ? "{0}-0" : "0-{0}", val)); //Name: 水属性
                }
                else if (vo.ID >= 174 && vo.ID <= 175)
                {
                    return new KeyValuePair<int, string>(176, string.Format(vo.ID == 174 ? "{0}-0" : "0-{0}", val));//Name: 综合攻击
                }
                else if (vo.ID >= 177 && vo.ID <= 178)
                {
                    return new KeyValuePair<int, string>(179, string.Format(vo.ID == 177 ? "{0}-0" : "0-{0}", val)); //Name: 综合防御
                }
                #endregion
            }
        }
        // This is reached by a non-null row outside every pair, and by a null tdr.
        return new KeyValuePair<int, string>(vo != null ? vo.ID : id, val);
    }

    /// <summary>
    /// Returns the first row whose non-empty ZiDuan matches, or null when none does.
    /// </summary>
    public static RoleTipVO GetVoByZiDuan(string ziDuan)
    {
        var enumerator0 = ConfigVO<RoleTipVO>.Instance.GetData().GetEnumerator();
        while (enumerator0.MoveNext())
        {
            if (!string.IsNullOrEmpty(enumerator0.Current.Value.ZiDuan) && enumerator0.Current.Value.ZiDuan.Equals(ziDuan))
            {
                return enumerator0.Current.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取子属性ID
    /// </summary>
    public static int GetChildIdByParent(int parentId, bool isMin = true)
    {
        // Parents 1001–1004 map to the pairs 7/8, 9/10, 3/4 and 5/6. The first ID is returned when
        // isMin is true. Any other parent gives -1.
        int id = -1;
        switch (parentId)
        {
            case 1001:
                id = (isMin ? 7 : 8);
                break;
            case 1002:
                id = (isMin ? 9 : 10);
                break;
            case 1003:
                id = (isMin ? 3 : 4);
                break;
            case 1004:
                id = (isMin ? 5 : 6);
                break;
            default:
                break;
        }
        return id;
    }

    #region 五行

    /// <summary>
    /// IDs from 1237 upward are first converted through RoleTipUIIHelper. Anything outside 119–236
    /// after that gives Null. Each element covers one block of eleven IDs plus one block of nine.
    /// ZongHe covers 174–191. For example, 195 falls in 192–200, so it gives Huo. The values 1–236
    /// then pass through unchanged.
    /// </summary>
    public static ElementPorpType GetElementProperty(int id)
    {
        ElementPorpType elementEnum = ElementPorpType.Null;
        if (id >= 1237)
        {
            id = RoleTipUIIHelper.GetPropIDByUIShowPropID(id); //转换UIShowProp 为 ROleTip
        }

        if (id >= 119 && id <= 236)
        {
            if ((id >= 119 && id <= 129) ||
                (id >= 192 && id <= 200))
            {
                elementEnum = ElementPorpType.Huo;
            }
            else if ((id >= 130 && id <= 140) ||
                     (id >= 210 && id <= 218))
            {
                elementEnum = ElementPorpType.Lei;
            }
            else if ((id >= 141 && id <= 151) ||
                     (id >= 219 && id <= 227))
            {
                elementEnum = ElementPorpType.Tu;
            }
            else if ((id >= 152 && id <= 162) ||
                     (id >= 228 && id <= 236))
            {
                elementEnum = ElementPorpType.Feng;
            }
            else if ((id >= 163 && id <= 173) ||
                     (id >= 201 && id <= 209))
            {
                elementEnum = ElementPorpType.Shui;
            }
            else if ((id >= 174 && id <= 185) ||
                     (id >= 186 && id <= 191))
            {
                elementEnum = ElementPorpType.ZongHe;
            }
        }

        return elementEnum;
    }

    /// <summary>
    /// Returns only the key colour and drops the value colour.
    /// </summary>
    public static string GetElementPropStrColor(ElementPorpType elementType)
    {
        string keyColor, valueColor;
        GetElementPropStrColor(elementType, out keyColor, out valueColor);
        return keyColor;
    }

    public static Color GetElementPropColor(ElementPorpType elementType)
    {
        Color keyColor, valueColor;
        GetElementPropColor(elementType, out keyColor, out valueColor);
        return keyColor;
    }

    /// <summary>
    /// ZongHe and Null count as having no icon, and in that case iconName stays null.
    /// </summary>
    public static bool IsShowElementIcon(int id, out string iconName)
    {
        iconName = null;
        ElementPorpType type = GetElementProperty(id);
        bool ret = (type != ElementPorpType.Null && type != ElementPorpType.ZongHe);
        if (ret)
        {
            iconName = GetElementPropIconName(type);
        }
        return ret;
    }

    /// <summary>
    /// Uses the same test as IsShowElementIcon, without looking up an icon name.
    /// </summary>
    public static bool IsElementProp(int id)
    {
        ElementPorpType type = GetElementProperty(id);
        bool ret = (type != ElementPorpType.Null && type != ElementPorpType.ZongHe);
        return ret;
    }

    /// <summary>
    /// Every element type yields the same two hex strings. The argument does not change the result.
    /// </summary>
    public static void GetElementPropStrColor(ElementPorpType elementType, out string keyColor, out string valueColor)
    {
        keyColor = "8DACC8";
        valueColor = "FFFFFF";
    }

    public static void GetElementPropColor(ElementPorpType elementType, out Color keyColor, out Color valueColor)
    {
        // NGUIText.ParseColor24 reads six hex digits starting at offset 0, so the Color values
        // match the string pair above.
        keyColor = NGUIText.ParseColor24("8DACC8", 0);
        valueColor = NGUIText.ParseColor24("FFFFFF", 0);
    }

    public static void GetPropColor(int id, out Color keyColor, out Color valueColor)
    {
        ElementPorpType elementType = GetElementProperty(id);
        GetElementPropColor(elementType, out keyColor, out valueColor);
    }

    public static void GetPropStrColor(int id, out string keyColor, out string valueColor)
    {
        ElementPorpType elementType = GetElementProperty(id);
        GetElementPropStrColor(elementType, out keyColor, out valueColor);
    }

    /// <summary>
    /// ZongHe and unknown types get an empty name.
    /// </summary>
    public static string GetElementPropName(ElementPorpType elementType)
    {
        switch (elementType)
        {
            case ElementPorpType.Huo:
                {
                    return Localization.Get("STR_HUOYUANSU199");
                }
            case ElementPorpType.Shui:
                {
                    return Localization.Get("STR_SHUIYUANSU200");
                }
            case ElementPorpType.Lei:
                {
                    return Localization.Get("STR_LEIYUANSU201");
                }
            case ElementPorpType.Feng:
                {
                    return Localization.Get("STR_FENGYUANSU202");
                }
            case ElementPorpType.Tu:
                {
                    return Localization.Get("STR_TUYUANSU203");
                }
            case ElementPorpType.ZongHe:
                {
                    return string.Empty;
                }
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// When isColor is set, the name is wrapped in NGUI colour markup using the key colour. For
    /// ZongHe the name is empty, so the result is just "[8DACC8][-]".
    /// </summary>
    public static string GetElementPropNameColor(ElementPorpType elementType, bool isColor = false)
    {
        string keyColor = null;
        string valueColor = null;
        if (isColor)
            GetElementPropStrColor(elementType, out keyColor, out valueColor);

        string propName = string.Empty;
        switch (elementType)
        {
            case ElementPorpType.Huo:
                {
                    propName = Localization.Get("STR_HUO6991");
                    break;
                }
            case ElementPorpType.Shui:
                {
                    propName = Localization.Get("STR_SHUI6990");
                    break;
                }
            case ElementPorpType.Lei:
                {
                    propName = Localization.Get("STR_LEI147");
                    break;
                }
            case ElementPorpType.Feng:
                {
                    propName = Localization.Get("STR_FENG148");
                    break;
                }
            case ElementPorpType.Tu:
                {
                    propName = Localization.Get("STR_TU149");
                    break;
                }
            case ElementPorpType.ZongHe:
            default:
                break;
        }
        return isColor ? string.Format("[{0}]{1}[-]", keyColor, propName) : propName;
    }

    /// <summary>
    /// These are the small icon sprite names. ZongHe and unknown types get an empty string.
    /// </summary>
    public static string GetElementPropIconName(ElementPorpType elementType)
    {
        switch (elementType)
        {
            case ElementPorpType.Huo:
                {
                    return "YuanSu_Huo";
                }
            case ElementPorpType.Shui:
                {
                    return "YuanSu_Shui";
                }
            case ElementPorpType.Lei:
                {
                    return "YuanSu_Lei";
                }
            case ElementPorpType.Feng:
                {
                    return "YuanSu_Feng";
                }
            case ElementPorpType.Tu:
                {
                    return "YuanSu_Tu";
                }
            case ElementPorpType.ZongHe:
                {
                    return string.Empty;
                }
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// These are the larger icon sprite names, using the same element-to-empty rule as above.
    /// </summary>
    public static string GetElementPropLargerIconName(ElementPorpType elementType)
    {
        switch (elementType)
        {
            case ElementPorpType.Huo:
                {
                    return "TuBiao_Huo";
                }
            case ElementPorpType.Shui:
                {
                    return "TuBiao_Shui";
                }
            case ElementPorpType.Lei:
                {
                    return "TuBiao_Lei";
                }
            case ElementPorpType.Feng:
                {
                    return "TuBiao_Feng";
                }
            case ElementPorpType.Tu:
                {
                    return "TuBiao_Tu";
                }
            case ElementPorpType.ZongHe:
                {
                    return string.Empty;
                }
            default:
                return string.Empty;
        }
    }

    public static int GetElementPropLength
    {
        get { return 67; }
    }

    /// <summary>
    /// Element attributes, meaning those with a type other than Null or ZongHe, sort before all
    /// others. Within each group, IDs sort in ascending order. For example, [200, 5, 130] sorts to
    /// [130, 200, 5], because 130 and 200 are elements and 5 is not.
    /// </summary>
    public static int PropComparison(int x, int y)
    {
        bool isElementX = IsElementProp(x);
        bool isElementy = IsElementProp(y);
        if (isElementX != isElementy)
        {
            if (isElementX && !isElementy) return -1;
            else return 1;
        }
        if (x > y) return 1;
        else if (x < y) return -1;
        else return 0;

    }

    /// <summary>
    /// Sorts the caller's list in place and returns that same list. A null list gives null.
    /// </summary>
    public static List<int> ListPropIdSort(List<int> listPropId)
    {
        if (null == listPropId) return null;
        listPropId.Sort(PropComparison);
        return listPropId;
    }

    /// <summary>
    /// 设置伤害与免伤名字转换为属性id
    /// </summary>
    /// <param name="propId"></param>
    /// <returns></returns>
    public static int GetResultPropIDById(int propId)
    {
        // Each paired ID collapses to the shared ID used as a key by GetAttibItemByIdAndValue. For
        // example, 121 gives 119 and 178 gives 179. Every other ID is returned unchanged.
        switch (propId)
        {
            case 120://火属性攻击
            case 121:
                {
                    return 119;
                }
            case 123://火属性免伤
            case 124:
                {
                    return 122;
                }
            case 131://雷属性攻击
            case 132:
                {
                    return 130;
                }
            case 134://雷属性免伤
            case 135:
                {
                    return 133;
                }
            case 142://土属性攻击
            case 143:
                {
                    return 141;
                }
            case 145://土属性免伤
            case 146:
                {
                    return 144;
                }
            case 153://风属性攻击
            case 154:
                {
                    return 152;
                }
            case 156://风属性免伤
            case 157:
                {
                    return 155;
                }
            case 164://水属性攻击
            case 165:
                {
                    return 163;
                }
            case 167://水属性免伤
            case 168:
                {
                    return 166;
                }
            case 174://综合攻击
            case 175:
                {
                    return 176;
                }
            case 177://综合防御
            case 178:
                {
                    return 179;
                }
            default:
                return propId;
        }
    }



    #endregion
}
