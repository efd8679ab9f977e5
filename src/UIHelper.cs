using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

/// <summary>
/// The windows' shared helpers: time and level texts, config string parsing, currency icons and
/// names, delayed calls, and the loading of the 3D models the windows show.
/// </summary>
public static partial class UIHelper
{
    #region 时间格式

    /// <summary>
    /// Hours, minutes and seconds, "01:02:05"; zeroText, when given, stands for a time that has run
    /// out (secs of 0 or less).
    /// </summary>
    public static string FormatSecs(long secs, string zeroText = null)
    {
        if (secs <= 0 && zeroText != null)
        {
            return zeroText;
        }
        secs = Math.Max(0, secs);
        return string.Format("{0:00}:{1:00}:{2:00}", secs / 3600, secs % 3600 / 60, secs % 60);
    }

    /// <summary>
    /// Like FormatSecs, but under an hour only minutes and seconds: "02:05".
    /// </summary>
    public static string FormatSecs1(long secs, string zeroText = null)
    {
        if (secs < 3600)
        {
            return FormatSecsMS(secs, zeroText);
        }
        return FormatSecs(secs, zeroText);
    }

    /// <summary>
    /// Hours, minutes and seconds whatever the length; the form the callers switch to from an hour
    /// up.
    /// </summary>
    public static string FormatSecs2(long secs, string zeroText = null)
    {
        return FormatSecs(secs, zeroText);
    }

    /// <summary>
    /// Days, hours, minutes and seconds with their unit words, leading empty units dropped.
    /// </summary>
    public static string FormatSecs3(long secs, string zeroText = null)
    {
        if (secs <= 0 && zeroText != null)
        {
            return zeroText;
        }
        return Global.GetTimeStrBySecEx(Math.Max(0, secs));
    }

    /// <summary>
    /// Only the largest unit with its word ("03天"); under a minute the "less than a minute" text.
    /// </summary>
    public static string FormatSecs4(long secs)
    {
        return Global.GetTimeStrBySecExF(Math.Max(0, secs));
    }

    /// <summary>
    /// Minutes and seconds, "02:05"; the minutes are not cut at an hour.
    /// </summary>
    public static string FormatSecsMS(long secs, string zeroText = null)
    {
        if (secs <= 0 && zeroText != null)
        {
            return zeroText;
        }
        secs = Math.Max(0, secs);
        return string.Format("{0:00}:{1:00}", secs / 60, secs % 60);
    }

    /// <summary>
    /// A time of day in seconds since midnight as hours and minutes, "20:30".
    /// </summary>
    public static string FormatSecsHM(long secs, string zeroText = null)
    {
        if (secs < 0 && zeroText != null)
        {
            return zeroText;
        }
        secs = Math.Max(0, secs);
        return string.Format("{0:00}:{1:00}", secs / 3600, secs % 3600 / 60);
    }

    /// <summary>
    /// Days, hours and minutes with their unit words, seconds left out.
    /// </summary>
    public static string FormatSecsShort(long secs, string zeroText = null)
    {
        if (secs <= 0 && zeroText != null)
        {
            return zeroText;
        }
        return Global.GetTimeStrBySecExG(Math.Max(0, secs));
    }

    /// <summary>
    /// FormatSecs in green, or in red for the last minute.
    /// </summary>
    public static string FormatSecsWithColor(long secs, string zeroText = null)
    {
        return (secs >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + FormatSecs(secs, zeroText) + "[-]";
    }

    /// <summary>
    /// FormatSecs1 in green, or in red for the last minute.
    /// </summary>
    public static string FormatSecsWithColor1(long secs, string zeroText = null)
    {
        return (secs >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + FormatSecs1(secs, zeroText) + "[-]";
    }

    #endregion 时间格式

    #region 时间配置解析

    /// <summary>
    /// "HH:mm" (or "HH:mm:ss") to seconds since midnight.
    /// </summary>
    private static int ParseTimeOfDay(string str)
    {
        string[] parts = str.Trim().Split(':');
        int secs = 0;
        int unit = 3600;
        for (int i = 0; i < parts.Length && i < 3; i++)
        {
            secs += Global.SafeConvertToInt32(parts[i]) * unit;
            unit /= 60;
        }
        return secs;
    }

    /// <summary>
    /// "HH:mm,HH:mm,..." to the times as seconds since midnight, in the given order.
    /// </summary>
    public static List<int> ParserTimeArrayString2(string str)
    {
        List<int> list = new List<int>();
        if (string.IsNullOrEmpty(str))
        {
            return list;
        }
        string[] times = str.Split(',');
        for (int i = 0; i < times.Length; i++)
        {
            if (!string.IsNullOrEmpty(times[i].Trim()))
            {
                list.Add(ParseTimeOfDay(times[i]));
            }
        }
        return list;
    }

    /// <summary>
    /// "HH:mm-HH:mm|HH:mm-HH:mm" (pairs split by '|' or ',') to (begin, end) pairs of seconds since
    /// midnight; a time with no end gives itself as the end.
    /// </summary>
    public static List<KeyValuePair<int, int>> ParserTimeListString(string str)
    {
        List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
        if (string.IsNullOrEmpty(str))
        {
            return list;
        }
        string[] ranges = str.Split('|', ',');
        for (int i = 0; i < ranges.Length; i++)
        {
            if (string.IsNullOrEmpty(ranges[i].Trim()))
            {
                continue;
            }
            string[] pair = ranges[i].Split('-');
            int begin = ParseTimeOfDay(pair[0]);
            int end = pair.Length > 1 ? ParseTimeOfDay(pair[1]) : begin;
            list.Add(new KeyValuePair<int, int>(begin, end));
        }
        return list;
    }

    #endregion 时间配置解析

    #region 配置字符串解析

    /// <summary>
    /// "key,value|key,value" to a dictionary; an entry without both parts is skipped and a repeated
    /// key keeps the last value.
    /// </summary>
    public static Dictionary<int, int> GetSplitDic(string str, char groupSplit = '|', char valueSplit = ',')
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        if (string.IsNullOrEmpty(str))
        {
            return dic;
        }
        string[] groups = str.Split(groupSplit);
        for (int i = 0; i < groups.Length; i++)
        {
            string[] kv = groups[i].Split(valueSplit);
            if (kv.Length < 2)
            {
                continue;
            }
            dic[Global.SafeConvertToInt32(kv[0])] = Global.SafeConvertToInt32(kv[1]);
        }
        return dic;
    }

    /// <summary>
    /// "id,value|id,value" to property id and value; addSameKey sums the values of a repeated id,
    /// otherwise the last one stays.
    /// </summary>
    public static Dictionary<int, float> GetSplitDicFlo(string str, char groupSplit, char valueSplit, bool addSameKey)
    {
        Dictionary<int, float> dic = new Dictionary<int, float>();
        if (string.IsNullOrEmpty(str))
        {
            return dic;
        }
        string[] groups = str.Split(groupSplit);
        for (int i = 0; i < groups.Length; i++)
        {
            string[] kv = groups[i].Split(valueSplit);
            if (kv.Length < 2)
            {
                continue;
            }
            int key = Global.SafeConvertToInt32(kv[0]);
            float value = Global.SafeConvertToFloat(kv[1]);
            float old;
            if (addSameKey && dic.TryGetValue(key, out old))
            {
                value += old;
            }
            dic[key] = value;
        }
        return dic;
    }

    public static Dictionary<float, float> GetSplitDicFloat(string str, char groupSplit, char valueSplit)
    {
        Dictionary<float, float> dic = new Dictionary<float, float>();
        if (string.IsNullOrEmpty(str))
        {
            return dic;
        }
        string[] groups = str.Split(groupSplit);
        for (int i = 0; i < groups.Length; i++)
        {
            string[] kv = groups[i].Split(valueSplit);
            if (kv.Length < 2)
            {
                continue;
            }
            dic[Global.SafeConvertToFloat(kv[0])] = Global.SafeConvertToFloat(kv[1]);
        }
        return dic;
    }

    /// <summary>
    /// "name,value|name,value" to property name and value.
    /// </summary>
    public static Dictionary<string, float> GetSplitDicStr(string str, char groupSplit, char valueSplit)
    {
        Dictionary<string, float> dic = new Dictionary<string, float>();
        if (string.IsNullOrEmpty(str))
        {
            return dic;
        }
        string[] groups = str.Split(groupSplit);
        for (int i = 0; i < groups.Length; i++)
        {
            string[] kv = groups[i].Split(valueSplit);
            if (kv.Length < 2)
            {
                continue;
            }
            dic[kv[0].Trim()] = Global.SafeConvertToFloat(kv[1]);
        }
        return dic;
    }

    #endregion 配置字符串解析

    #region 奖励物品解析

    /// <summary>
    /// "id,count,binding,...|..." to goods, each entry read by GoodsManager.Parse; startIndex and
    /// maxCount pick the entries kept. isNeed reads the counts as needed against the bag.
    /// </summary>
    public static List<GoodsData> ParseRewardGoodsListBeautifu(string goodsStr, bool isNeed, int startIndex = 0, int maxCount = int.MaxValue)
    {
        List<GoodsData> list = new List<GoodsData>();
        if (string.IsNullOrEmpty(goodsStr))
        {
            return list;
        }
        string[] items = goodsStr.Split('|');
        int index = 0;
        for (int i = 0; i < items.Length && list.Count < maxCount; i++)
        {
            if (string.IsNullOrEmpty(items[i]))
            {
                continue;
            }
            GoodsData goodsData = GoodsManager.Parse(items[i], isNeed);
            if (goodsData == null)
            {
                continue;
            }
            if (index++ >= startIndex)
            {
                list.Add(goodsData);
            }
        }
        return list;
    }

    public static List<GoodsData> ParseRewardGoodsList(string goodsStr, int startIndex = 0, int maxCount = int.MaxValue)
    {
        return ParseRewardGoodsListBeautifu(goodsStr, false, startIndex, maxCount);
    }

    /// <summary>
    /// The goods of goodsStr, each marked with flag for its icon.
    /// </summary>
    public static List<GoodsData> ParseRewardGoodsListBeautifu2(string goodsStr, GoodsIcon.GoodsFlagType flag)
    {
        List<GoodsData> list = ParseRewardGoodsList(goodsStr);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].flagType = (int)flag;
        }
        return list;
    }

    /// <summary>
    /// Adds the goods of an award list to items.
    /// </summary>
    public static void ParseAwardsItemList(string awardsStr, ref List<GoodsData> items)
    {
        if (items == null)
        {
            items = new List<GoodsData>();
        }
        items.AddRange(ParseRewardGoodsList(awardsStr));
    }

    #endregion 奖励物品解析

    #region 货币

    /// <summary>
    /// The goods whose icon stands for the currency; 0 for a currency that has none.
    /// </summary>
    public static int GetGoodIDByCurrencyType(MoneyTypes type)
    {
        switch (type)
        {
            case MoneyTypes.Exp:
                return (int)GoodIconType.Exp;
            case MoneyTypes.TongQian:
                return (int)GoodIconType.BangJin;
            case MoneyTypes.YuanBao:
                return (int)GoodIconType.ZuanShi;
            case MoneyTypes.BindYuanBao:
                return (int)GoodIconType.BangZuan;
            case MoneyTypes.ChengJiu:
                return (int)GoodIconType.ChengJiu;
            case MoneyTypes.ShengWang:
                return (int)GoodIconType.ShengWang;
            case MoneyTypes.ZhanGong:
                return (int)GoodIconType.ZhanGong;
            case MoneyTypes.BaraveMoney:
                return (int)GoodIconType.YongZheBi;
            default:
                return 0;
        }
    }

    /// <summary>
    /// The sprite of the currency in the currency atlas.
    /// </summary>
    public static string GetCurrencyAtlasSpriteName(int moneyType)
    {
        return GameStoreBaseUILogic.GetMoneyTypeSpriteName(moneyType);
    }

    public static string GetCurrencyAtlasSpriteName(CostType costType)
    {
        return GetCurrencyAtlasSpriteName((int)costType);
    }

    /// <summary>
    /// The currency's name: the title of the goods that stands for it.
    /// </summary>
    public static string GetMoneyName(int moneyType)
    {
        return GoodVOLogic.GetGoodsNameByID(GetGoodIDByCurrencyType((MoneyTypes)moneyType));
    }

    public static string getBindYuanBaoName()
    {
        return GetMoneyName((int)MoneyTypes.BindYuanBao);
    }

    /// <summary>
    /// Tells the player the currency is short ("{0}不足").
    /// </summary>
    public static void MoneyNotEnoughTip(int moneyType)
    {
        Super.HintMainText(string.Format(Localization.Get("STR_BUZU2689"), GetMoneyName(moneyType)), 0, MainHintLogic.HintIconType.Goods);
    }

    #endregion 货币

    #region 等级

    /// <summary>
    /// The combined level of rebirths and level: zhuanSheng * 100 + level.
    /// </summary>
    public static int GetUnionZhuanShengLevel(int level, int zhuanSheng)
    {
        return zhuanSheng * 100 + level;
    }

    /// <summary>
    /// 0 when the role's rebirths and level lie in the range, -1 below it, 1 above it; a maximum
    /// below 0 sets no upper limit.
    /// </summary>
    public static int AvalidLevel(int minLevel, int maxLevel, int minZhuanSheng, int maxZhuanSheng)
    {
        int roleLevel = GetUnionZhuanShengLevel(Global.Data.roleData.Level, Global.Data.roleData.ChangeLifeCount);
        if (roleLevel < GetUnionZhuanShengLevel(minLevel, minZhuanSheng))
        {
            return -1;
        }
        if (maxLevel >= 0 && maxZhuanSheng >= 0 && roleLevel > GetUnionZhuanShengLevel(maxLevel, maxZhuanSheng))
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Whether the role has reached level after zhuanSheng rebirths; hint tells the player what is
    /// needed when not.
    /// </summary>
    public static bool AvalidLevel(int level, int zhuanSheng, bool hint)
    {
        bool avalid = AvalidLevel(level, -1, zhuanSheng, -1) == 0;
        if (!avalid && hint)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_XUYAODADAOZHUANJI5495"), zhuanSheng, level), 0, MainHintLogic.HintIconType.Goods);
        }
        return avalid;
    }

    /// <summary>
    /// The needed rebirths and level as shown: "3转 50级", or the level alone without rebirths.
    /// </summary>
    public static string FormatLevelLimit(int level, int zhuanSheng)
    {
        string levelStr = Global.SetLevel(level, false, true);
        if (zhuanSheng > 0)
        {
            return zhuanSheng + Localization.Get("STR_ZHUAN2291") + levelStr;
        }
        return levelStr;
    }

    /// <summary>
    /// The level range as shown, "min - max"; a maximum below 0 shows the minimum alone.
    /// </summary>
    public static string FormatLevelLimit(int minLevel, int maxLevel, int minZhuanSheng, int maxZhuanSheng)
    {
        string str = FormatLevelLimit(minLevel, minZhuanSheng);
        if (maxLevel >= 0 && maxZhuanSheng >= 0)
        {
            str += " - " + FormatLevelLimit(maxLevel, maxZhuanSheng);
        }
        return str;
    }

    #endregion 等级

    #region 功能与地图

    public static bool IsGongNengOpenedOrHint(GongNengIDs id, bool hint = true)
    {
        string reason;
        return IsGongNengOpenedOrHint(id, hint, out reason);
    }

    /// <summary>
    /// Whether the feature is open; reason is the not-open text, empty when open.
    /// </summary>
    public static bool IsGongNengOpenedOrHint(GongNengIDs id, bool hint, out string reason)
    {
        bool opened = GongnengYugaoMgr.IsGongNengOpened(id, hint);
        reason = opened ? string.Empty : GongnengYugaoMgr.GetUnOpenedStr(id);
        return opened;
    }

    /// <summary>
    /// Whether a red-name role may be sent to the map: not into a safe map (PKMode 2).
    /// </summary>
    public static bool CanTransMap(int mapCode)
    {
        Mellalia.Xml.XElement mapXml = ConfigMap.GetGameMapSettingsXml(mapCode, "MapConfig.xml");
        if (mapXml == null)
        {
            return true;
        }
        Mellalia.Xml.XElement settingsEl = XmlManager.GetXElement(mapXml, "Settings");
        if (settingsEl == null)
        {
            return true;
        }
        return XmlManager.GetXElementAttributeInt(settingsEl, "PKMode") != 2;
    }

    #endregion 功能与地图

    #region 属性与物品文本

    /// <summary>
    /// A property value as shown: whole number, or percent to two places for rate properties.
    /// </summary>
    public static string GetAttributeValueString(RoleTipVO vo, float value)
    {
        if (vo == null || RoleTipVO.IsInt(vo))
        {
            return ((int)value).ToString();
        }
        return Global.CalcuateFloat(value * 100, 2, false) + "%";
    }

    public static string GetAttributeValueString(int propId, float value)
    {
        return GetAttributeValueString(ConfigVO<RoleTipVO>.Instance.GetData(propId), value);
    }

    /// <summary>
    /// The goods' name, in its quality colour when color is set, followed by "+forge level" when
    /// showForge is set and it is forged.
    /// </summary>
    public static string FormatGoodsName(GoodsData goodsData, bool color = true, bool showForge = true)
    {
        if (goodsData == null)
        {
            return string.Empty;
        }
        string name = GoodVOLogic.GetGoodsNameByID(goodsData.GoodsID, color);
        if (showForge && goodsData.Forge_level > 0)
        {
            name += " +" + goodsData.Forge_level;
        }
        return name;
    }

    #endregion 属性与物品文本

    #region 延时调用

    /// <summary>
    /// Calls handler once after delay seconds; Stop on the returned timer cancels it.
    /// </summary>
    public static DispatcherTimer DelayInvoke(float delay, EventHandler handler)
    {
        DispatcherTimer timer = new DispatcherTimer("UIHelper.DelayInvoke");
        timer.Interval = TimeSpan.FromSeconds(Math.Max(0f, delay));
        timer.Tick = (sender, e) =>
        {
            timer.Dispose();
            if (handler != null)
            {
                handler(sender, e);
            }
        };
        timer.Start();
        return timer;
    }

    /// <summary>
    /// Calls handler once after delay seconds, with no way to cancel it.
    /// </summary>
    public static void DelayInvokeOnlyOnce(float delay, EventHandler handler)
    {
        DelayInvoke(delay, handler);
    }

    #endregion 延时调用
}
