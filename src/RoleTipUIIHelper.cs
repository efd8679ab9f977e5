/*
 * Turns attribute id/value pairs into display text for role tips. The input comes either as a
 * delimited string parsed by UIHelper.GetSplitDicFlo or as a ready dictionary. GetPropValue builds
 * one RoleTipUIItem per display id, and GetPropText and GetPropValueKVP reshape those items into
 * name/value text maps. Ids in LIST_MAX_MIN_ID come in min/max pairs that collapse into one ranged
 * entry; GetUIShowPropID gives its display id, and GetPropIDByUIShowPropID maps that back to the
 * pair's lower id. A static scratch list tracks the pair ids already used within one GetPropValue
 * call.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;


public class RoleTipUIIHelper{

    #region 成员变量

    //需要计算最大值和最小值的属性ID
    public static List<int> LIST_MAX_MIN_ID = new List<int>() { 3, 4, 5, 6, 7, 8, 9, 10, 120, 121, 123, 124, 131, 132, 134, 135, 142, 143, 145, 146, 153, 154, 156, 157, 164, 165, 167, 168, 174,175,177,178 };

    //计算显示属性的最大值和最小值时的属性ID
    private static List<int> _listShowMaxMinPropId = new List<int>();

    #endregion

    #region 内部函数

    /// <summary>
    /// 获取属性名称文本、属性数值文本
    /// </summary>
    /// <param name="attributeStr"></param>
    /// <param name="isNeedFilter"></param>
    /// <param name="textIsColor"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static Dictionary<string, string> GetPropText(string attributeStr, bool isNeedFilter = true, bool textIsColor = true, int count = 2)
    {
        // Null or empty input returns null rather than an empty map.
        if (string.IsNullOrEmpty(attributeStr))
        {
            return null;
        }

        return GetPropText(UIHelper.GetSplitDicFlo(attributeStr, '|', ',', false), isNeedFilter, textIsColor, count);
    }

    /// <summary>
    /// 获取属性名称文本、属性数值文本
    /// </summary>
    /// <param name="dictSrcData"></param>
    /// <param name="isNeedFilter"></param>
    /// <param name="textIsColor"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static Dictionary<string, string> GetPropText(Dictionary<int, float> dictSrcData, bool isNeedFilter = true, bool textIsColor = true, int count = 2)
    {
        var dictRoleTipUIItem = GetPropValue(dictSrcData, isNeedFilter, textIsColor, count);
        if (dictRoleTipUIItem == null || dictRoleTipUIItem.Count <= 0)
        {
            // Returns null, not an empty map, when nothing can be shown, so callers must check for
            // null.
            return null;
        }

        var dictData = new Dictionary<string, string>();
        Dictionary<string, int> recordTempDict = null; //记录属性名重复的 Count
        // Duplicate show names get a numbered suffix so no value overwrites another. Example:
        // three items all named A give the keys A, A_1 and A_2, numbered in enumeration order; the
        // counter is kept per base name.
        foreach (var v in dictRoleTipUIItem)
        {
            RoleTipUIItem roleTipUIItem = v.Value;
            string showName = roleTipUIItem.ShowName;
            string showValue = roleTipUIItem.ShowValue;

            //如果出现属性名相同的(一般情况下这个情况不会出现的，就算有也会有 _level 的处理)，会覆盖属性值，所以把属性名改一下,比如原本是攻击力_0，改完就是攻击力_0_1,攻击力_0_2
            if (dictData.ContainsKey(showName))
            {
                if (recordTempDict == null) 
                {
                    recordTempDict = new Dictionary<string, int>();
                }
                int tempCount = 0;
                recordTempDict.TryGetValue(showName, out tempCount);
                tempCount += 1;
                recordTempDict[showName] = tempCount;

                string tempShowName = string.Format("{0}_{1}", showName, tempCount);
                dictData[tempShowName] = showValue;
            }
            else
            {
                dictData[showName] = showValue;   
            }
        }

        return dictData;
    }

    /// <summary>
    /// 获取属性名称文本，属性数值文本
    /// </summary>
    /// <param name="dictSrcData"></param>
    /// <param name="isNeedFilter"></param>
    /// <param name="textIsColor"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static DictionaryView<int, KeyValuePair<string, string>> GetPropValueKVP(Dictionary<int, float> dictSrcData, bool isNeedFilter = true, bool textIsColor = true, int count = 2)
    {
        var dictRoleTipUIItem = GetPropValue(dictSrcData, isNeedFilter, textIsColor, count);
        if (dictRoleTipUIItem == null || dictRoleTipUIItem.Count <= 0)
        {
            return null;
        }

        // Keyed by display id, which is already the key of the item map, so each item yields
        // exactly one entry pairing name text with value text.
        var dictData = new DictionaryView<int, KeyValuePair<string, string>>();
        foreach (var v in dictRoleTipUIItem)
        {
            RoleTipUIItem roleTipUIItem = v.Value;
            dictData[roleTipUIItem.UIShowPropId] = new KeyValuePair<string, string>(roleTipUIItem.ShowName, roleTipUIItem.ShowValue); ;
        }

        return dictData;
    }

    /// <summary>
    /// 获取属性值
    /// </summary>
    /// <param name="attributeStr"></param>
    /// <returns></returns>
    public static DictionaryView<int, RoleTipUIItem> GetPropValue(string attributeStr, bool isNeedFilter = true, bool textIsColor = true, int count = 2)
    {
        if (string.IsNullOrEmpty(attributeStr))
        {
            return null;
        }

        return GetPropValue(UIHelper.GetSplitDicFlo(attributeStr, '|', ',', true), isNeedFilter, textIsColor, count);
    }

    /// <summary>
    /// 获取属性值
    /// </summary>
    /// <param name="dictSrcData"></param>
    /// <param name="isNeedFilter"></param>
    /// <param name="textIsColor"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static DictionaryView<int, RoleTipUIItem> GetPropValue(Dictionary<int, float> dictSrcData, bool isNeedFilter = true, bool textIsColor = true, int count = 2)
    {
        // Each key yields at most one item, keyed by display id. Keys with no RoleTipVO config are
        // skipped, and a pair's second id is skipped once the first has produced the ranged item.
        // Null or empty input returns null, but the result can be an empty map when no key has
        // config.
        if (dictSrcData == null || dictSrcData.Count <= 0)
        {
            return null;
        }
        // Cleared first in case an earlier call ended by exception before its final clear.
        _listShowMaxMinPropId.Clear();

        var dictRoleTipUIItem = new DictionaryView<int, RoleTipUIItem>();

        //是否过滤属性, 过滤可以解决 五级效果合并(相同ID属性，合并属性值，顺序为基础属性，增加属性，溶解增加属性)的问题
        Dictionary<int, float> dictData = null;
        if (isNeedFilter) 
        {
            // With filtering on, values are totalled per id into a new map; with it off, the
            // caller's dictionary is read directly.
            dictData = new Dictionary<int, float>();
            foreach (var prop in dictSrcData)
            {
                int key = prop.Key;
                float val = prop.Value;
                float curVal = 0;
   
                dictData.TryGetValue(key, out curVal);
                dictData[key] = curVal + val;
            }
        }
        else 
        {
            dictData = dictSrcData;
        }

        foreach (var kv in dictData)
        {
            int key = kv.Key;
            float val = kv.Value;

            // Skips the partner of a pair already shown; this works whichever id of the pair comes
            // first, since both build the same min/max item.
            if (_listShowMaxMinPropId.Contains(key))
            {
                continue;
            }

            RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(key);
            if (vo == null)
            {
                continue;
            }

            // Both ids of a pair share one display id, so the ranged item lands in a single slot.
            int uiShowPropId = GetUIShowPropID(key);
            string showName = RoleTipVO.GetNameByID(key, true);
            string showValue = null;
            Dictionary<int, float> tempPropDict = new Dictionary<int, float>();

            bool isInt = RoleTipVO.IsInt(vo);
            string elementColor = null;
            string alpharColor = null;

            // Name and value take separate colors from the same element lookup, and each is
            // wrapped in [color]text[-] tags.
            if (textIsColor)
            {
                RoleTipVO.GetElementPropStrColor(RoleTipVO.GetElementProperty(key), out elementColor, out alpharColor);

                showName = string.Format("[{0}]{1}[-]", elementColor, showName);
            }

            if (LIST_MAX_MIN_ID.Contains(key))
            {
                int minPropId = key;
                int maxPropId = key;
                // Ids 3 to 10 are consecutive, so the neighbour test in default would pair 5 with
                // 4; the explicit cases fix the pairs as 3-4, 5-6, 7-8 and 9-10. Other ids pair
                // with key-1 when that id is listed, else with key+1: 121 finds 120 and gives
                // 120-121, and 120 finds 121 and gives the same pair.
                switch (key)
                {
                    case 3:
                    case 4:
                        {
                            minPropId = 3;
                            maxPropId = 4;
                        } 
                        break;
                    case 5:
                    case 6:
                        {
                            minPropId = 5;
                            maxPropId = 6;
                        } 
                        break;
                    case 7:
                    case 8:
                        {
                            minPropId = 7;
                            maxPropId = 8;
                        } 
                        break;
                    case 9:
                    case 10:
                        {
                            minPropId = 9;
                            maxPropId = 10;
                        } 
                        break;
                    default:
                        {
                            int tempMinPropId = key - 1;
                            int tempMaxPropId = key + 1;
                            if (LIST_MAX_MIN_ID.Contains(tempMinPropId))
                            {
                                minPropId = tempMinPropId;
                                maxPropId = key;
                            }
                            else if(LIST_MAX_MIN_ID.Contains(tempMaxPropId))
                            {
                                minPropId = key;
                                maxPropId = tempMaxPropId;
                            }
                        } 
                        break;
                }

                // A partner missing from the input reads as 0. Example with integer values: only
                // id 3 at 10 shows as 10-0.
                float minPropValue = TryGetDictionaryValue(dictData, minPropId);
                float maxPropValue = TryGetDictionaryValue(dictData, maxPropId);

                if (isInt)
                {
                    showValue = string.Format("{0}-{1}", (int)minPropValue, (int)maxPropValue);
                }
                else 
                {
                    // Fractional values are scaled by 100 and passed through Global.CalcuateFloat
                    // with count before the percent signs are added.
                    showValue = string.Format("{0}%-{1}%", Global.CalcuateFloat(minPropValue * 100, count, false), Global.CalcuateFloat(maxPropValue * 100, count, false));
                }
                // Min is inserted before max, which RoleTipUIItem reads as its first and second
                // entries.
                tempPropDict[minPropId] = minPropValue;
                tempPropDict[maxPropId] = maxPropValue;

                if (!_listShowMaxMinPropId.Contains(minPropId))
                {
                    _listShowMaxMinPropId.Add(minPropId);
                }
                if (!_listShowMaxMinPropId.Contains(maxPropId))
                {
                    _listShowMaxMinPropId.Add(maxPropId);
                }
            }
            else
            {
                // Single values follow the same rule: a fractional value is shown as a percent,
                // and an integer one is truncated by the cast, so 12.9 shows as 12.
                if (!isInt)
                {
                    float tempVal = Global.CalcuateFloat(val * 100, count, false);
                    showValue = string.Format("{0}%", tempVal);
                }
                else
                {
                    showValue = string.Format("{0}", (int)val);
                }
                tempPropDict[key] = val;
            }

            if (textIsColor)
            {
                showValue = string.Format("[{0}]{1}[-]", alpharColor, showValue);
            }

            RoleTipUIItem item = new RoleTipUIItem(uiShowPropId, showName, showValue, tempPropDict, isInt);
            dictRoleTipUIItem[uiShowPropId] = item;
        }

        // Clearing again keeps the shared list empty between calls.
        _listShowMaxMinPropId.Clear();

        return dictRoleTipUIItem;
    }

    /// <summary>
    /// 返回属性显示
    /// </summary>
    /// <param name="propId"></param>
    /// <returns></returns>
    private static int GetUIShowPropID(int propId)
    {
        // Maps both ids of each LIST_MAX_MIN_ID pair to one shared display id; any other id comes
        // back unchanged, so display ids and plain ids share one key space.
        switch (propId)
        {
            case 120:
            case 121:
                {
                    return 1277;
                }
            case 123:
            case 124:
                {
                    return 1287;
                }
            case 131:
            case 132:
                {
                    return 1297;
                }
            case 134:
            case 135:
                {
                    return 1307;
                }
            case 142:
            case 143:
                {
                    return 1317;
                }
            case 145:
            case 146:
                {
                    return 1327;
                }
            case 153:
            case 154:
                {
                    return 1337;
                }
            case 156:
            case 157:
                {
                    return 1347;
                }
            case 164:
            case 165:
                {
                    return 1357;
                }
            case 167:
            case 168:
                {
                    return 1367;
                }
            case 174:
            case 175:
                {
                    return 1377;
                }
            case 177:
            case 178:
                {
                    return 1387;
                }
            case 3:
            case 4:
                {
                    return 1237;
                }
            case 5:
            case 6:
                {
                    return 1247;
                }
            case 7:
            case 8:
                {
                    return 1257;
                }
            case 9:
            case 10:
                {
                    return 1267;
                }
        }

        return propId;
    }

    /// <summary>
    /// 返回属性ID
    /// </summary>
    /// <param name="uiShowPropId"></param>
    /// <returns></returns>
    public static int GetPropIDByUIShowPropID(int uiShowPropId)
    {
        // Reverses GetUIShowPropID for pairs by returning the lower id: 1277 gives 120, the
        // display id that 120 and 121 both map to. Ids with no case pass through unchanged.
        int propID = uiShowPropId;
        switch (uiShowPropId)
        {
            case 1237:
                {
                    propID = 3;
                } 
                break;
            case 1247:
                {
                    propID = 5;
                } 
                break;
            case 1257:
                {
                    propID = 7;
                } 
                break;
            case 1267:
                {
                    propID = 9;
                } 
                break;
            case 1277:
                {
                    propID = 120;
                } 
                break;
            case 1287:
                {
                    propID = 123;
                } 
                break;
            case 1297:
                {
                    propID = 131;
                } 
                break;
            case 1307:
                {
                    propID = 134;
                } 
                break;
            case 1317:
                {
                    propID = 142;
                } 
                break;
            case 1327:
                {
                    propID = 145;
                } 
                break;
            case 1337:
                {
                    propID = 153;
                } 
                break;
            case 1347:
                {
                    propID = 156;
                } 
                break;
            case 1357:
                {
                    propID = 164;
                } 
                break;
            case 1367:
                {
                    propID = 167;
                } 
                break;
            case 1377:
                {
                    propID = 174;
                } 
                break;
            case 1387:
                {
                    propID = 177;
                } 
                break;
        }

        return propID;
    }


    private static float TryGetDictionaryValue(Dictionary<int, float> dictData, int key)
    {
        // A missing key and a null map both read as 0, so a missing half of a pair shows as zero.
        if (dictData == null)
        {
            return 0;
        }

        float val = 0;
        dictData.TryGetValue(key, out val);

        return val;   
    }

    #endregion
}
