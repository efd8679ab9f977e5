/*
 * Static helpers answer item questions by looking up a GoodVO row in ConfigVO<GoodVO>.Instance by
 * goods ID and returning one field, or a fixed fallback such as -1, 0, 1, an empty string or a
 * localized none text when the row is missing. Equipment attributes travel as a double array
 * padded to 237 slots by GetGoodsEquipPropsDoubleList. The tip, dictionary and buff formatters
 * then walk that array index by index against the ExtPropIndexes tables. Name lookups use either a
 * linear substring scan or a name-to-ID dictionary built once on first use and kept for the life
 * of the process. ExecMagic text is parsed for the values between its first pair of parentheses.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using System.Collections.Generic;
using Server.Data;
using Server.Tools;

public class GoodVOLogic
{
    /// <summary>
    /// Cache from untrimmed item title to goods ID. LoadGoodsNamesDict fills it on the first
    /// FindGoodsIDByName call, every caller shares it, and it is never cleared here.
    /// </summary>
    private static Dictionary<string, int> GoodsNamesDict = new Dictionary<string, int>();
    
    public GoodVOLogic()
    {
        
    }
    
    public static string GetGoodsNameByID(int id, bool color = false)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(id);
        // A missing row yields the localized none text. Otherwise the title is trimmed, and with
        // color set it is wrapped using the row's GoodsColor.
        if (goodVO == null) return Localization.Get("STR_Common_None");
        if (color)
            return Global.GetColorStringForNGUIText(goodVO.GoodsColor, goodVO.Title.Trim());
        else return goodVO.Title.Trim();
    }

    public static Occupation GetGoodsOccByID(int id)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(id);
        if (goodVO == null) return Occupation.None;
        return goodVO.ToOccupation;
    }
    
    public static int GetGoodsIconCodeByID(int goodsID)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVO == null) return -1;

        // IconCode is stored as text, so int.Parse throws FormatException when it is not a plain
        // integer; only a missing row gives -1.
        int ret = int.Parse(goodVO.IconCode);
        return ret;
    }

    public static int GetGoodsCatetoriy(int goodsID)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVO == null) return -1;

        int ret = goodVO.Categoriy;
        return ret;
    }
    
    public static int GetGoodsQuality(int goodsID)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVO == null) return 0;

        int ret = goodVO.GoodsQuality;
        goodVO = null;
        
        return ret;
    }

    public static string GetGoods3DResNameByID(int goodsID)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVO == null) return "";
        return goodVO.ResName;
    }
    
    /// <summary>
    /// 得到类别
    /// </summary>
    /// <param name="goodsID"></param>
    /// <returns></returns>
    public static int GetCategoriyByGoodsID(int goodsID)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVO == null) return -1;
        return goodVO.Categoriy;
    }
    

    /// <summary>
    /// 装备增加的属性值
    /// </summary>
    /// <param name="goodsID"></param>
    /// <returns></returns>
    public static double[] GetGoodsEquipPropsDoubleList(int goodsID)
    {
        List<double> ret = new List<double>();

        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVO != null)
        {
            double[] props = goodVO.EquipProps;
            ret.AddRange(props);
        }

        // The row's values are copied and then padded with zeros up to 237 entries, so formatters
        // can index any attribute slot, including i + 1 after a range start. A missing row gives
        // 237 zeros, and a longer EquipProps array keeps its full length.
        while (ret.Count < 237)
        {
            ret.Add(0);
        }

        double[] retArray = ret.ToArray();
        return retArray;
    }

    public static string GetGoodsEquipPropsStringForBufferTips(int goodsID)
    {
        double[] propsArray = GetGoodsEquipPropsDoubleList(goodsID);
        string strProps = string.Empty;

        for (int i = 0; i < propsArray.Length; i++)
        {
            // Only positive attributes are listed, one per line. Percent slots are multiplied by
            // 100 and truncated, so 0.125 becomes +12%. A non-percent slot from 2 to 10 is shown
            // as a range with the following slot as its upper value, and i++ skips that slot so it
            // is not printed again: slots 3=50 and 4=80 print as 50-80 under slot 3's name.
            if (propsArray[i] > 0)
            {
                string name = ExtPropIndexes.ExtPropIndexChineseNames[i];
                string strVal = propsArray[i].ToString();

                if (ExtPropIndexes.ExtPropIndexPercents[i] > 0)
                {
                    strVal = string.Format("+{0}%", (int)(propsArray[i] * 100));
                }
                else if (i >= 2
                    && i <= 10)
                {
                    strVal = string.Format("{0}-{1}", strVal, (int)propsArray[i + 1]);
                    i++;
                }
                if (strProps.Length > 0)
                {
                    strProps += "\n";
                }
                strProps += string.Format("{0}: {1}", name, strVal);
            }
        }

        return strProps;
    }

    /// <summary>
    /// 根据类型和套装类型和性别和职业获取节点
    /// </summary>
    /// <param name="categoriy"></param>
    /// <param name="suitID"></param>
    /// <param name="sex"></param>
    /// <param name="occ"></param>
    /// <returns></returns>
    public static GoodVO GetGoodsXmlNodeByCatSuitID(int categoriy, int suitID, int sex, Occupation occ)
    {
        // Linear scan of the whole table that returns the first row, in enumeration order, whose
        // category, SuitID, ToSex and occupation all match, or null when none does.
        foreach (KeyValuePair<int, GoodVO> kvp in ConfigVO<GoodVO>.Instance.GetData())
        {
            if (categoriy == kvp.Value.Categoriy
                && suitID == kvp.Value.SuitID
                && sex == kvp.Value.ToSex
                && occ == kvp.Value.ToOccupation)
            {
                return kvp.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// 根据类型和套装类型和品质和职业获取节点
    /// </summary>
    /// <param name="categoriy"></param>
    /// <param name="suitID"></param>
    /// <param name="qualityID"></param>
    /// <param name="occ"></param>
    /// <returns></returns>
    public static GoodVO GetGoodsXmlNodeByQualityUp(int categoriy, int suitID, int qualityID, Occupation occ)
    {
        // Same scan as GetGoodsXmlNodeByCatSuitID, but it matches ShouShiSuitID and QualityID in
        // place of SuitID and sex.
        foreach (KeyValuePair<int, GoodVO> kvp in ConfigVO<GoodVO>.Instance.GetData())
        {
            if (categoriy == kvp.Value.Categoriy
                && suitID == kvp.Value.ShouShiSuitID
                && qualityID == kvp.Value.QualityID
                && occ == kvp.Value.ToOccupation)
            {
                return kvp.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// 根据名称返回物品ID列表
    /// </summary>
    /// <param name="searchText"></param>
    public static string FindGoodsFilterByName(string searchText)
    {
        string ret = string.Empty;
        int nCount = 0;
        // Collects at most five IDs whose title contains searchText, joined by commas in table
        // enumeration order, for example "101,205", and skips rows with empty titles.
        // string.IndexOf(string) is culture-sensitive, and an empty searchText matches every
        // title, so it returns the first five IDs.
        foreach (KeyValuePair<int, GoodVO> kvp in ConfigVO<GoodVO>.Instance.GetData())
        {
            string title = kvp.Value.Title;
            if(string.IsNullOrEmpty(title)) continue;
            if (title.IndexOf(searchText) != -1)
            {
                if (ret.Length > 0) ret += ",";
                ret += kvp.Value.ID;
                nCount++;
                if (nCount >= 5) break;
            }
        }

        return ret;
    }

    /// <summary>
    /// 加载物品名称词典表
    /// </summary>
    private static void LoadGoodsNamesDict()
    {
        // The cache is built only once, because the Count check makes later calls return at once.
        // When titles repeat, the row enumerated last wins. Titles are stored untrimmed, so
        // FindGoodsIDByName needs the exact stored text.
        if (GoodsNamesDict.Count > 0) return;

        foreach (KeyValuePair<int, GoodVO> kvp in ConfigVO<GoodVO>.Instance.GetData())
        {
            int id = kvp.Value.ID;
            string title = kvp.Value.Title;
            GoodsNamesDict[title] = id;
        }
    }
    
    public static int FindGoodsIDByName(string title)
    {
        LoadGoodsNamesDict();

        int goodsID = -1;
        if (!GoodsNamesDict.TryGetValue(title, out goodsID))
        {
            return -1;
        }

        return goodsID;
    }

    /// <summary>
    /// 根据物品ID获取物品占用的格子数量
    /// </summary>
    /// <param name="goodsID"></param>
    /// <returns></returns>
    public static int GetGoodsGridNumByID(int goodsID)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        // A missing row counts as taking one grid cell.
        if (goodVO == null) return 1;
        return goodVO.GridNum;
    }

    /// <summary>
    /// 根据物品获取物品颜色字符串
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetGoodsColorString(int id)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(id);
        if (goodVO == null) return "FFFFFF";
        string ret = goodVO.GoodsColor;

        return ret;
    }
    
    public static int GetGoodsDataPrice(GoodsData goodsData, bool calcTotal = true)
    {
        // Null data, a count of zero or less, or a missing row all price at 0.
        if (null == goodsData) return 0;
        if (goodsData.GCount <= 0) return 0;
        
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodVO == null) return 0;

        // A forge level above 15 is reset to 0, and the loop sums 0 to the level, a triangular
        // number: level 3 gives 0+1+2+3 = 6.
        int forgeLevel = goodsData.Forge_level;
        if (forgeLevel > 15) forgeLevel = 0;

        int forgeFactor = 0;
        int foriMax = 0;

        for (int i = 0; i <= forgeLevel && i <= 15; i++)
            foriMax += i;

        forgeFactor = foriMax;

        int goodsQuality = goodVO.GoodsQuality;
        if (goodsQuality >= 6) goodsQuality = 1; //橙装判断为绿装

        // The quality factor is likewise the sum from 0 to the quality, so quality 2 gives 3.
        int goodsQualityFactor = 0;
        int gqMax = 0;

        for (int i = 0; i <= goodsQuality; i++)
            gqMax += i;

        goodsQualityFactor = gqMax;

        int basePice = -1;
        // With base -1, forge factor 6 and quality factor 3, rawPrice is -1 - (0.6 + 0.3) = -1.9.
        // Floor gives -2, a stack of 5 gives -10 when calcTotal is set, and Math.Abs returns 10.
        double rawPrice = (basePice + basePice * (goodsQualityFactor * 0.20 + forgeFactor * 0.05));

        int retPice = (int)System.Math.Floor(rawPrice);

        if (forgeLevel > 15)
        {
            retPice += (int)((0.5 + (forgeLevel - 9) * 0.01) * (forgeLevel - 10) * basePice);
        }

        if (calcTotal)
            retPice = retPice * goodsData.GCount;

        retPice = System.Math.Abs(retPice);
        return retPice;
    }
    
    public static WeaponStates GetGoodsActionNameByID(int goodsID)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        // A missing row falls back to WeaponStates.K; otherwise the numeric ActionType is cast
        // straight to the enum.
        if (goodVO == null) return WeaponStates.K;
        return (WeaponStates)goodVO.ActionType;
    }

    public static int GetGoodsShaderIDsByID(int goodsID, int forge_Level)
    {
        // The forge level indexes ShaderIDArray directly. A level of zero or less, a missing row
        // or array, and a level past the array's end all give shader 0.
        if (forge_Level <= 0) return 0;

        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVO == null || goodVO.ShaderIDArray == null || forge_Level >= goodVO.ShaderIDArray.Length) return 0;

        return goodVO.ShaderIDArray[forge_Level];
    }

    public static int GetGoodsShaderIDsByID(int goodsID, int forge_Level, GoodsData gd)
    {
        int shaderid = 0;

        // Awakened equipment takes its goods ID and forge level from gd and reads
        // NewShaderIDArray, ignoring the goodsID and forge_Level arguments. Otherwise the plain
        // overload runs with those arguments.
        if (null != gd && gd.EquipAwakeLevel > 0)
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (goodVO == null || goodVO.NewShaderIDArray == null || gd.Forge_level >= goodVO.NewShaderIDArray.Length) return 0;

            shaderid = goodVO.NewShaderIDArray[gd.Forge_level];
        }
        else
        {
            shaderid = GetGoodsShaderIDsByID(goodsID, forge_Level);
        }

        return shaderid;
    }
    
    public static int GetEquipGoodsSuitID(int goodsID)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVO == null) return -1;
        int ret = goodVO.SuitID;

        return ret;
    }
    /// <summary>
    /// 是否神器
    /// </summary>
    public static bool IsShengqi(GoodsData goodsData)
    {
        if (null == goodsData) return false;
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodVO == null)
            return false;
        // An artifact needs a suit ID above Global.ShenqiZaizaoSuit and a category in 0-6 or
        // 11-21. Any other row, a missing row or null data returns false.
        if (goodVO.SuitID >= Global.ShenqiZaizaoSuit + 1)
        {
            if ((goodVO.Categoriy >= 0 && goodVO.Categoriy <= 6)
                || (goodVO.Categoriy >= 11 && goodVO.Categoriy <= 21))
            {
                return true;
            }
        }
        return false;
    }

    //获取装备属性
    public static Dictionary<int, string> GetGoodsEquipPropsVals(int goodsId, double[] vals = null)
    {
        // Caller-supplied values are used as given, without the 237-slot padding applied to
        // looked-up props.
        double[] dps = null;
        if (null != vals)
            dps = vals;
        else
            dps = GoodVOLogic.GetGoodsEquipPropsDoubleList(goodsId);
        Dictionary<int, string> pdict = new Dictionary<int, string>();
        for (int i = 0; i < dps.Length; i++)
        {
            // Keys are the slot indexes of positive values. For non-percent slots 3 to 10, an odd
            // index moves to the next even one, so each pair is reported once under the even slot
            // with that slot's value: a positive slot 3 shows dps[4] under key 4, and the loop
            // resumes at 5. Keys only grow, so Add never meets a duplicate.
            if (dps[i] <= 0)
                continue;
            string val = dps[i].ToString();
            if (ExtPropIndexes.ExtPropIndexPercents[i] > 0)
                val = string.Format("+{0}%", (int)(dps[i] * 100));
            else if (i > 2 && i <= 10)
            {
                if (i % 2 != 0) i++;
                val = string.Format("+{0}", (int)dps[i]);
            }
            else
                val = string.Format("+{0}", (int)dps[i]);
            pdict.Add(i, val);
        }
        return pdict;
    }
    /// <summary>
    /// 获取物品属性
    /// </summary>
    /// <param name="funcName">ExecMagicNocastRight gen_godequip ExecMagicnocast gen_add_addtempattribute_byid</param>
    /// <returns></returns>
    public static double[] GetGoodsExecMagicdoubleParamsList(int goodsId, string funcName = "")
    {
        List<double> pdoubles = new List<double>();
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        if (null == goodVO)
            return pdoubles.ToArray();
        string funcs = goodVO.ExecMagic;
        // An empty funcName accepts any ExecMagic; otherwise the name must appear somewhere in the
        // string. Only the first '(' and the first ')' are used, and at least one character must
        // lie between them, so "f(1,2.5)" yields {1, 2.5} and "f()" yields an empty array.
        if (funcName.Length > 0 && funcs.IndexOf(funcName) < 0)
            return pdoubles.ToArray();
        int fstart = funcs.IndexOf('(');
        int fend = funcs.IndexOf(')');
        if (fstart < 0 || fend <= 0 || fend - fstart < 2 || fstart + 1 >= funcs.Length)
            return pdoubles.ToArray();
        string numstr = funcs.Substring(fstart + 1, fend - fstart - 1);
        string[] noUsenumarray = numstr.Split(',');
        for (int i = 0; i < noUsenumarray.Length; i++)
        {
            pdoubles.Add(System.Convert.ToDouble(noUsenumarray[i]));
        }

        return pdoubles.ToArray();
    }

    /// <summary>
    /// 获取物品掉落玉石关系
    /// </summary>
    /// <param name="idXiangZi"></param>
    /// <returns></returns>
    public static Dictionary<string, string> GetYaoShiDiaoLuoForXiangZhi(int idXiangZi, List<int> yaoShiArr = null)
    {
        // The caller's list is cleared first, so it ends up holding only this box's IDs, even when
        // the row is missing.
        if (null != yaoShiArr)
            yaoShiArr.Clear();
        Dictionary<string, string> ret = new Dictionary<string, string>();
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(idXiangZi);
        if (null == goodVO) return ret;
        string funcs = string.Empty;
        funcs = goodVO.ExecMagic;
        int fstart = funcs.IndexOf('(');
        int fend = funcs.IndexOf(')');
        if (fstart < 0 || fend <= 0 || fend - fstart < 1 || fstart + 1 >= funcs.Length)
        {
            return ret;
        }
        string numstr = funcs.Substring(fstart + 1, fend - fstart - 1);
        string[] dlys = numstr.Split('|');//多个掉落配置
        string[] dlyps = null;//单个掉落配置
        // Each entry must have exactly two comma-separated parts, with the second as key and the
        // first as value: "(100,200|101,201)" maps "200" to "100" and "201" to "101". Entries that
        // are empty, start with whitespace or have another part count are skipped.
        for (int i = 0; i < dlys.Length; i++)
        {
            if (null == dlys[i] || dlys[i].Length == 0 || StringUtil.isWhitespace(dlys[i][0])) continue;
            dlyps = dlys[i].Split(',');/*可以对应多种物品id*/
            if (dlyps.Length == 2)
            {
                ret[dlyps[1]] = dlyps[0];/*掉落id虽然有多条言依然会被覆盖合并到一条关系*/
                if (null != yaoShiArr)
                    yaoShiArr.Add(Global.SafeConvertToInt32(dlyps[1]));
            }
        }
        return ret;
    }
    public static bool IsCalcTaoZhuangProps(GoodsData goodsData)
    {
        if (null == goodsData) return false;
        int categoriy = GetCategoriyByGoodsID(goodsData.GoodsID);
        // Unknown goods have category -1 and so count toward set properties; only categories 9, 10
        // and 30 are excluded.
        if (
            categoriy == 9
            || categoriy == 10
            || categoriy == 30
            )
        {
            return false;
        }

        return true;
    }

    public static int GetGoodsPriceByMoneyType(GoodVO goods, int moneyType)
    {
        int price = -1;
        // Each money type reads one price column. Types not listed keep -1, and the final Max
        // clamps that, and any negative configured price, to 0.
        switch ((MoneyTypes)moneyType)
        {
            case MoneyTypes.JingYuanZhi:
            {
                price = goods.JinYuanPrice;
            }
                break;

            case MoneyTypes.JunGongZhi:
            {
                price = goods.JunGongPrice;
            }
                break;
            
            case MoneyTypes.TongQian:
            {
                price = goods.PriceOne;
            }
                break;
            

            case MoneyTypes.YinLiang:
            {
                price = goods.PriceTwo;
            }
                break;

            case MoneyTypes.LieShaZhi:  
            {
                price = goods.LieShaPrice;
            }
                break;

            case MoneyTypes.JiFenZhi:   
            {
                price = goods.JiFenPrice;
            }
                break;
            
            case MoneyTypes.ZhanHun:    
            {
                price = goods.ZhanHunPrice;
            }
                break;
        }

        int retPice = System.Math.Max(0, price);

        return retPice;
    }

    /// <summary>
    /// 增加描述
    /// </summary>
    public static string FormatBuffDesc(int buffID)
    {
        int cnt = 0;
        string retDesc = null;
        double[] xiangQianProps = GetGoodsEquipPropsDoubleList(buffID);
        // Slots are walked in the order of ExtPropIndexShows, not index order. retDesc starts
        // null, so the method returns null when no shown slot is positive, and every entry after
        // the first is preceded by a comma. Slots 3 to 7 print as a min-max range with the next
        // slot, and percent slots print the value times 100 without truncation, so 0.125 shows as
        // 12.5%.
        for (int i = 0; i < ExtPropIndexes.ExtPropIndexShows.Length; i++)
        {
            int j = ExtPropIndexes.ExtPropIndexShows[i];

            if (xiangQianProps[j] > 0)
            {
                if (cnt++ > 0) retDesc += ",";

                string val = ExtPropIndexes.ExtPropIndexBuffNames[j];

                if(j >= 3
                    && j <= 7)
                {
                    retDesc += string.Format("{0}{1}-{2}",
                        val, xiangQianProps[j], xiangQianProps[j + 1]);
                }
                else
                {
                    int percent = ExtPropIndexes.ExtPropIndexPercents[j];
                    if (percent > 0)
                    {
                        retDesc += string.Format("{0}{1}%", val, xiangQianProps[j] * 100);
                    }
                    else
                    {
                        retDesc += string.Format("{0}{1}",
                            val, xiangQianProps[j]);
                    }
                }
            }
        }
        return retDesc;
    }
}
