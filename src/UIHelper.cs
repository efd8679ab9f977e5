using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.Common;

/// <summary>
/// The windows' shared helpers: time and level texts, config string parsing, currency icons and
/// names, delayed calls, and the loading of the 3D models the windows show.
/// </summary>
public static class UIHelper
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
    /// A scene panel's countdown: minutes and seconds, "02:05", under an hour, and hours, minutes
    /// and seconds, "01:02:05", from an hour up, as the panels' end-time labels switch between
    /// FormatSecsMS and FormatSecs2 (QiYuFuBenTaskUILogic, JuQingFuBenTaskLogic).
    /// </summary>
    public static string FormatSecs1(long secs, string zeroText = null)
    {
        return secs < 3600 ? FormatSecsMS(secs, zeroText) : FormatSecs2(secs, zeroText);
    }

    /// <summary>
    /// Hours, minutes and seconds, "01:02:05": the form its callers show from an hour up
    /// (XuanShangTaskUILogic: "from an hour up it is shown as hh:mm:ss"), which is FormatSecs's.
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
    public static string FormatSecsWithColor1(long secs)
    {
        return (secs >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + FormatSecs1(secs) + "[-]";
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
    /// "HH:mm-HH:mm,HH:mm-HH:mm" to (begin, end) pairs of seconds since midnight; a time with no
    /// end gives itself as the end.
    /// </summary>
    public static List<KeyValuePair<int, int>> ParserTimeListString(string str)
    {
        List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
        if (string.IsNullOrEmpty(str))
        {
            return list;
        }
        string[] ranges = str.Split(',');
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
        return SplitToDic(str, groupSplit, valueSplit, Global.SafeConvertToInt32, Global.SafeConvertToInt32);
    }

    /// <summary>
    /// "key,value|key,value" to a dictionary, each part read by its parse; an entry without both
    /// parts is skipped and a repeated key keeps the last value.
    /// </summary>
    private static Dictionary<TKey, TValue> SplitToDic<TKey, TValue>(string str, char groupSplit, char valueSplit, Func<string, TKey> parseKey, Func<string, TValue> parseValue)
    {
        Dictionary<TKey, TValue> dic = new Dictionary<TKey, TValue>();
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
            dic[parseKey(kv[0])] = parseValue(kv[1]);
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
        return SplitToDic(str, groupSplit, valueSplit, Global.SafeConvertToFloat, Global.SafeConvertToFloat);
    }

    /// <summary>
    /// "name,value|name,value" to property name and value.
    /// </summary>
    public static Dictionary<string, float> GetSplitDicStr(string str, char groupSplit, char valueSplit)
    {
        return SplitToDic(str, groupSplit, valueSplit, key => key.Trim(), Global.SafeConvertToFloat);
    }

    #endregion 配置字符串解析

    #region 奖励物品解析

    /// <summary>
    /// "id,count,binding,...|..." to goods, each entry read by GoodsManager.Parse; startIndex and
    /// maxCount pick the entries kept. GCount is the entry's count: isNeed is not read, as its
    /// callers pass true for costs (held compared with GCount) and awards alike.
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
            GoodsData goodsData = GoodsManager.Parse(items[i]);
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
                return UIConst.DIAMOND_GOOD_ID;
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
            case MoneyTypes.GodHeadLingLi:
                return UIConst.GODHEAD_LINGLI_GOOD_ID;
            case MoneyTypes.PowderOfOrnament:
                return UIConst.ORNAMENT_POWDER_GOOD_ID;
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

    #region 模型显示

    /// <summary>
    /// Hangs a loaded model on the holder (or under parent) as its shown model.
    /// </summary>
    private static void SetTarget(Modal3DShow modal, GameObject parent, GameObject go)
    {
        if (modal._Target != go)
        {
            modal.Clear();
        }
        U3DUtils.AddChild(parent != null ? parent : modal.gameObject, go);
        modal._Target = go;
    }

    /// <summary>
    /// Tells the holder's listener the model is in place, with the model as sender.
    /// </summary>
    private static void RaiseLoadComplete(Modal3DShow modal, GameObject go)
    {
        if (modal.LoadCompleteCallBack != null)
        {
            modal.LoadCompleteCallBack(go, new DPSelectedItemEventArgs());
        }
    }

    /// <summary>
    /// Loads a role's model with its equipment into the holder. callback runs once the body is
    /// placed; the returned loader can stop the load.
    /// </summary>
    public static RoleResLoader LoadRoleRes(Modal3DShow modal, int occupation, int roleSex, string roleName, List<GoodsData> goodsDataList, List<GoodsData> petDataList, WingData wingData, int roleID, ShieldData shieldData, Dictionary<int, RoleEquipData> roleEquipDic, float scale, int fashionWingGoodsID, MohunProperty moHunData, int hunQiSuit = 0, OnLoadRoleComplete callback = null, List<SurfaceData> surfaceList = null, List<GoodsData> ExteriorList = null)
    {
        if (modal == null)
        {
            return null;
        }
        RoleLoaderData data = NewRoleLoaderData(modal.gameObject, modal.gameObject.layer, roleID, occupation, roleSex, goodsDataList, petDataList, wingData, shieldData, roleEquipDic, scale, fashionWingGoodsID, moHunData, hunQiSuit, surfaceList, ExteriorList);
        return new RoleResLoader(data, (d, go) => OnUIRoleLoaded(modal, d, go, roleName), callback);
    }

    /// <summary>
    /// The loader data of a role's model with its equipment, hung under parent on layer.
    /// </summary>
    private static RoleLoaderData NewRoleLoaderData(GameObject parent, int layer, int roleID, int occupation, int roleSex, List<GoodsData> goodsDataList, List<GoodsData> petDataList, WingData wingData, ShieldData shieldData, Dictionary<int, RoleEquipData> roleEquipDic, float scale, int fashionWingGoodsID, MohunProperty moHunData, int hunQiSuit, List<SurfaceData> surfaceList, List<GoodsData> ExteriorList)
    {
        RoleLoaderData data = new RoleLoaderData();
        data.parent = parent;
        data.layer = layer;
        data.RoleId = roleID;
        data.occupation = occupation;
        data.roleSex = roleSex;
        data.goodsDataList = goodsDataList;
        data.petDataList = petDataList;
        data.wingData = wingData;
        data.MyShieldData = shieldData;
        data.RoleEquipDir = roleEquipDic;
        data.scale = scale;
        data.fashionWingGoodsID = fashionWingGoodsID;
        data.moHunData = moHunData;
        data.HunQiSuit = hunQiSuit;
        data.surefaceList = surfaceList;
        if (ExteriorList != null)
        {
            data.ExteriorGoodsList = ExteriorList;
        }
        return data;
    }

    /// <summary>
    /// Like LoadRoleRes, but the model stands in the 3D UI scene at pos and rot; the holder only
    /// turns it.
    /// </summary>
    public static RoleResLoader LoadUISceneRoleRes(Modal3DShow modal, int roleID, int occupation, int roleSex, string roleName, List<GoodsData> goodsDataList, List<GoodsData> petDataList, WingData wingData, ShieldData shieldData, Dictionary<int, RoleEquipData> roleEquipDic, float scale, int fashionWingGoodsID, MohunProperty moHunData, Vector3 pos, Vector3 rot, int hunQiSuit, int pkPoint, List<SurfaceData> surfaceList, OnLoadRoleComplete callback, GHAStageType jueXingJieDuan, int jueXingJieShu, List<GoodsData> ExteriorList = null)
    {
        if (modal == null)
        {
            return null;
        }
        GameObject sceneRoot = UISceneManager.Instance != null ? UISceneManager.Instance.SceneRoot : null;
        RoleLoaderData data = NewRoleLoaderData(sceneRoot != null ? sceneRoot : modal.gameObject, LayerMask.NameToLayer("UIScene"), roleID, occupation, roleSex, goodsDataList, petDataList, wingData, shieldData, roleEquipDic, scale, fashionWingGoodsID, moHunData, hunQiSuit, surfaceList, ExteriorList);
        data.offsetLocalPos = pos;
        data.rotate = rot;
        data.PKPoint = pkPoint;
        data.shenGeJueXingJieDuan = jueXingJieDuan;
        data.shenGeJueXingJieShu = jueXingJieShu;
        return new RoleResLoader(data, (d, go) => OnUIRoleLoaded(modal, d, go, roleName), callback);
    }

    private static readonly Vector3 UISceneRolePos = new Vector3(-2f, 5.1f, -17.6f);
    private static readonly Vector3 UISceneRoleRot = new Vector3(0f, 180f, 0f);

    /// <summary>
    /// Slot of the role's common parameters that holds the LuoLan wing level.
    /// </summary>
    private const int LuoLanWingLevelIndex = 26;

    private static int GetLuoLanFashionWingID(RoleData role)
    {
        int level;
        if (role.RoleCommonUseIntPamams != null && role.RoleCommonUseIntPamams.TryGetValue(LuoLanWingLevelIndex, out level))
        {
            return Global.GetLuolanFashionWingID(level);
        }
        return 0;
    }

    /// <summary>
    /// Shows the player's own role in the 3D UI scene; a zero pos or rot takes the usual place.
    /// </summary>
    public static RoleResLoader ProcessLoadUIRoleModel(Modal3DShow modal, Vector3 pos = default(Vector3), Vector3 rot = default(Vector3), OnLoadRoleComplete callback = null, GHAStageType jueXingJieDuan = GHAStageType.None, int jueXingJieShu = 0)
    {
        RoleData role = Global.Data.roleData;
        return LoadUISceneRoleRes(modal, role.RoleID, role.Occupation, role.RoleSex, Global.Data.RoleName, role.GoodsDataList, Global.Data.equipPet, role.MyWingData, role.MyShieldData, role.RoleEquipPartDataDic, 1f,
            GetLuoLanFashionWingID(role), role.MoHunFireProperty,
            pos == default(Vector3) ? UISceneRolePos : pos, rot == default(Vector3) ? UISceneRoleRot : rot,
            Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.HunQiSuit), role.PKPoint, role.surfaceList, callback, jueXingJieDuan, jueXingJieShu, role.ExteriorGoodsList);
    }

    /// <summary>
    /// Shows the role being looked at (Super.GData.OtherRoleData) in the 3D UI scene.
    /// </summary>
    public static RoleResLoader ProcessLoadOtherUIRoleModel(Modal3DShow modal, Vector3 pos, Vector3 rot)
    {
        RoleData role = Super.GData.OtherRoleData;
        if (role == null)
        {
            return null;
        }
        return LoadUISceneRoleRes(modal, role.RoleID, role.Occupation, role.RoleSex, role.RoleName, role.GoodsDataList, null, role.MyWingData, role.MyShieldData, role.RoleEquipPartDataDic, 1f,
            GetLuoLanFashionWingID(role), role.MoHunFireProperty,
            pos == default(Vector3) ? UISceneRolePos : pos, rot == default(Vector3) ? UISceneRoleRot : rot,
            Global.GetRoleCommonUseParamsValueForOtherRole2(role, RoleCommonUseIntParamsIndexs.HunQiSuit), role.PKPoint, role.surfaceList, null, GHAStageType.None, 0, role.ExteriorGoodsList);
    }

    /// <summary>
    /// Places a loaded role body and dresses it: wings, weapons, soul weapon, stand pose, and the
    /// suit, forge and equipment effects.
    /// </summary>
    private static void OnUIRoleLoaded(Modal3DShow modal, RoleLoaderData data, GameObject go, string roleName)
    {
        if (go == null || modal == null)
        {
            return;
        }
        SetTarget(modal, data.parent, go);
        if (!string.IsNullOrEmpty(roleName))
        {
            go.name = roleName;
        }
        go.transform.localPosition = data.offsetLocalPos;
        go.transform.localRotation = Quaternion.Euler(data.rotate);
        go.transform.localScale = Vector3.one * data.scale;
        if (data.layer >= 0)
        {
            U3DUtils.ReplaceLayerInChildren(go, data.layer);
        }

        if (null != data.wingData)
        {
            WingsLoadData wingLoadData = new WingsLoadData();
            wingLoadData.SetWingData(data.wingData, data.occupation, false, data.PKPoint, Global.Data.GetFirstSurfaceData(data.surefaceList, OutFitTypeEnum.Wing, false), data.ExteriorGoodsList);
            if (null != wingLoadData.data)
            {
                if (data.fashionWingGoodsID > 0)
                {
                    wingLoadData.data.GoodsID = data.fashionWingGoodsID;
                }
                wingLoadData.parent = go;
                new WingsResLoader(wingLoadData, OnUIWingsLoaded);
            }
        }

        WeaponLoadData weaponLoadData = new WeaponLoadData();
        weaponLoadData.occupation = data.occupation;
        weaponLoadData.roleSex = data.roleSex;
        weaponLoadData.parent = go;
        weaponLoadData.surfaceList = data.surefaceList;
        weaponLoadData.roleEquipData = data.RoleEquipDir != null ? data.RoleEquipDir : new Dictionary<int, RoleEquipData>();
        weaponLoadData.InitWeaponDataAndHangPoints(data.goodsDataList);
        new WeaponResLoader(weaponLoadData, OnUIWeaponsLoaded);

        if (0 < data.HunQiSuit)
        {
            HunQiLoaderData hunqiLoadData = new HunQiLoaderData();
            if (hunqiLoadData.InitLoaderData(data.HunQiSuit, Global.Data.GetFirstSurfaceData(data.surefaceList, OutFitTypeEnum.HunQi, false)))
            {
                hunqiLoadData.parent = go;
                new HunQiResLoader(hunqiLoadData, OnUIHunQiLoaded);
            }
        }

        PlayRoleActions play = NGUITools.AddMissingComponent<PlayRoleActions>(go);
        play.Occupation = data.occupation;
        play.roleSex = data.roleSex;
        play.AttackName = PlayRoleActions.GetSpecialSkillActionName(weaponLoadData.CalcWeaponState(), out play.StandName);

        LoadUITaoZhuangDecoration(data.goodsDataList, go);
        LoadUIStrenthenDecoration(data.goodsDataList, go);
        LoadWaiGuanFx(data, go);
        LoadEquipFx(data, go);
        RaiseLoadComplete(modal, go);
    }

    /// <summary>
    /// The hang point of a loaded part under the model; without one the part is destroyed.
    /// </summary>
    private static GameObject FindHangPointOrDestroy(GameObject parent, string hangPointName, GameObject go)
    {
        GameObject hangPoint = U3DUtils.FindGameObjectByName(parent, hangPointName);
        if (null == hangPoint)
        {
            UnityEngine.Object.Destroy(go);
        }
        return hangPoint;
    }

    private static void OnUIWingsLoaded(WingsLoadData data, GameObject go)
    {
        if (!go)
        {
            return;
        }
        GameObject hangPoint = FindHangPointOrDestroy(data.parent, data.hangPointName, go);
        if (null == hangPoint)
        {
            return;
        }
        U3DUtils.AddChild(hangPoint, go);
        U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
        if (data.PKPoint > 0)
        {
            U3DUtils.SetWingColor(go, Color.red);
        }
    }

    private static void OnUIWeaponsLoaded(WeaponLoadData data, List<GameObject> gameObjectList)
    {
        if (null == gameObjectList)
        {
            return;
        }
        for (int i = 0; i < gameObjectList.Count; i++)
        {
            if (gameObjectList[i] == null)
            {
                continue;
            }
            GameObject hangPoint = FindHangPointOrDestroy(data.parent, data.hangPointList[i], gameObjectList[i]);
            if (null == hangPoint)
            {
                continue;
            }
            if (data.roleSex == 1)
            {
                GoodVO good = ConfigVO<GoodVO>.Instance.GetData(data.weaponList[i].GoodsID);
                if (null != good)
                {
                    gameObjectList[i].transform.localScale = Vector3.one * good.ScaleRate;
                }
            }
            U3DUtils.AddChild(hangPoint, gameObjectList[i], true, true);
            U3DUtils.ReplaceLayerInChildren(gameObjectList[i], data.parent.layer);
            gameObjectList[i].SetActive(true);
        }
    }

    private static void OnUIHunQiLoaded(HunQiLoaderData data, GameObject go)
    {
        if (!go)
        {
            return;
        }
        GameObject hangPoint = FindHangPointOrDestroy(data.parent, data.hangPointName, go);
        if (null == hangPoint)
        {
            return;
        }
        U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
        U3DUtils.AddChild(hangPoint, go);
        go.transform.localScale = Vector3.one * data.scale;
    }

    /// <summary>
    /// Loads the effect of a decoration (DecorationVO) onto the model, at the model's layer;
    /// withSound plays the decoration's sound with it.
    /// </summary>
    private static FxResLoader LoadDecoration(int decorationID, GameObject go, string category, OnLoadFxResComplete callback = null, bool isLimited = false, bool withSound = false)
    {
        DecorationVO vo = ConfigVO<DecorationVO>.Instance.GetData(decorationID);
        if (go == null || vo == null || string.IsNullOrEmpty(vo.ResName))
        {
            return null;
        }
        FxResLoaderData loaderData = new FxResLoaderData();
        loaderData.assetName = vo.ResName;
        if (withSound)
        {
            loaderData.soundName = vo.Sound;
        }
        loaderData.isLimited = isLimited;
        loaderData.parent = go.transform;
        loaderData.objID = decorationID;
        loaderData.category = category;
        loaderData.layer = go.layer;
        return new FxResLoader(loaderData, callback);
    }

    /// <summary>
    /// The suit effect of the worn equipment.
    /// </summary>
    public static void LoadUITaoZhuangDecoration(List<GoodsData> goodsDataList, GameObject go)
    {
        if (goodsDataList == null)
        {
            return;
        }
        int suiteEffectId = EquipSuitVO.GetSuitEffectID(GoodsManager.GetUsingGoodsDataList(goodsDataList));
        if (suiteEffectId != -1)
        {
            LoadDecoration(suiteEffectId, go, "TaoZhuang");
        }
    }

    /// <summary>
    /// The forge effect of the worn equipment: the highest QiangHuaFuJiaVO row whose categories
    /// are all worn at its forge level in one suit.
    /// </summary>
    public static void LoadUIStrenthenDecoration(List<GoodsData> goodsDataList, GameObject go)
    {
        if (goodsDataList == null || goodsDataList.Count == 0)
        {
            return;
        }
        List<GoodsData> usingGoods = new List<GoodsData>();
        for (int i = 0; i < goodsDataList.Count; i++)
        {
            if (goodsDataList[i] != null && goodsDataList[i].Using > 0)
            {
                usingGoods.Add(goodsDataList[i]);
            }
        }

        QiangHuaFuJiaVO eligible = null;
        DictionaryView<int, QiangHuaFuJiaVO>.Enumerator enumerator = ConfigVO<QiangHuaFuJiaVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            QiangHuaFuJiaVO vo = enumerator.Current.Value;
            int suitID = -1;
            int count = 0;
            for (int i = 0; i < usingGoods.Count; i++)
            {
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(usingGoods[i].GoodsID);
                if (goodVO == null || !vo.EquipType.Contains(goodVO.Categoriy))
                {
                    continue;
                }
                if (usingGoods[i].Forge_level < vo.QiangHuaLevel)
                {
                    count = 0;
                    break;
                }
                if (suitID == -1)
                {
                    suitID = goodVO.SuitID;
                }
                else if (suitID != goodVO.SuitID)
                {
                    break;
                }
                count++;
            }
            if (count == vo.EquipType.Count && (eligible == null || eligible.QiangHuaLevel < vo.QiangHuaLevel))
            {
                eligible = vo;
            }
        }

        if (eligible != null)
        {
            LoadDecoration(eligible.Decorations, go, "QiangHua");
        }
    }

    /// <summary>
    /// The hang effects of the outfits the role shows (active outfits and used exterior goods).
    /// </summary>
    public static void LoadWaiGuanFx(RoleLoaderData data, GameObject go)
    {
        if (data == null || go == null)
        {
            return;
        }
        if (data.surefaceList != null)
        {
            for (int i = 0; i < data.surefaceList.Count; i++)
            {
                SurfaceData surface = data.surefaceList[i];
                if (surface != null && surface.state > 0)
                {
                    U3DUtils.AddSpecialGameObjects4Goods(go, surface.goodId, go.layer, 1f);
                }
            }
        }
        if (data.ExteriorGoodsList != null)
        {
            LoadUsingGoodsFx(data.ExteriorGoodsList, go);
        }
    }

    /// <summary>
    /// The hang effects of the worn equipment.
    /// </summary>
    public static void LoadEquipFx(RoleLoaderData data, GameObject go)
    {
        if (data == null || go == null || data.goodsDataList == null)
        {
            return;
        }
        LoadUsingGoodsFx(data.goodsDataList, go);
    }

    /// <summary>
    /// The hang effects of the goods of the list that are in use.
    /// </summary>
    private static void LoadUsingGoodsFx(List<GoodsData> goodsList, GameObject go)
    {
        for (int i = 0; i < goodsList.Count; i++)
        {
            GoodsData goods = goodsList[i];
            if (goods != null && goods.Using > 0)
            {
                U3DUtils.AddSpecialGameObjects4Goods(go, goods.GoodsID, go.layer, 1f);
            }
        }
    }

    /// <summary>
    /// Plays a skill's effect on the shown model; the effect is kept with the holder's children
    /// so clearing the holder removes it.
    /// </summary>
    public static FxResLoader LoadSkillEffect(int decorationCode, GameObject model, Modal3DShow modal, bool isLimited)
    {
        return LoadDecoration(decorationCode, model, null, (d, go) =>
        {
            if (go != null && modal != null)
            {
                modal.ChildGameObjectList.Add(go);
            }
        }, isLimited, true);
    }

    /// <summary>
    /// Ends an action of the shown role: its animator flag goes off, or its clip stops.
    /// </summary>
    public static void StopRoleAction(GameObject model, int occupation, string animName, int roleSex, WrapMode wrapMode, bool isUpper, PlayMode playMode)
    {
        if (model == null || string.IsNullOrEmpty(animName))
        {
            return;
        }
        Animator animator = model.GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool(animName, false);
            return;
        }
        Animation anim = model.GetComponentInChildren<Animation>();
        if (anim != null && anim[animName] != null)
        {
            anim.Stop(animName);
        }
    }

    /// <summary>
    /// Loads a monster's model (MonsterVO) under parent at scale.
    /// </summary>
    public static MonsterNPCResLoader LoadMonsterRes(GameObject parent, int monsterID, float scale, OnLoadMonsterNPCComplete callback)
    {
        MonsterVO vo = ConfigVO<MonsterVO>.Instance.GetData(monsterID);
        if (parent == null || vo == null)
        {
            return null;
        }
        return new MonsterNPCResLoader(NewMonsterNPCLoaderData(vo.ResName, GSpriteTypes.Monster, monsterID, parent, scale), callback);
    }

    private static MonsterNPCLoaderData NewMonsterNPCLoaderData(string resName, GSpriteTypes spriteType, int typeID, GameObject parent, float scale)
    {
        MonsterNPCLoaderData data = new MonsterNPCLoaderData();
        data.resName = resName;
        data.spriteType = spriteType;
        data.typeID = typeID;
        data.parent = parent;
        data.scale = scale;
        data.layer = parent.layer;
        return data;
    }

    /// <summary>
    /// The load callback that makes the loaded model the holder's shown model before callback runs.
    /// </summary>
    private static OnLoadMonsterNPCComplete ShowLoadedAsTarget(Modal3DShow modal, OnLoadMonsterNPCComplete callback)
    {
        return (data, go) =>
        {
            if (go != null)
            {
                modal._Target = go;
                RaiseLoadComplete(modal, go);
            }
            if (callback != null)
            {
                callback(data, go);
            }
        };
    }

    /// <summary>
    /// Loads a monster's model as the holder's shown model.
    /// </summary>
    public static MonsterNPCResLoader LoadMonsterRes(Modal3DShow modal, int monsterID, float scale, OnLoadMonsterNPCComplete callback)
    {
        if (modal == null)
        {
            return null;
        }
        modal.Clear();
        MonsterNPCResLoader loader = LoadMonsterRes(modal.gameObject, monsterID, scale, ShowLoadedAsTarget(modal, callback));
        return loader;
    }

    /// <summary>
    /// Loads an NPC's model (NPCInfoVO) as the holder's shown model; isNeedWing hangs its wing too.
    /// </summary>
    public static MonsterNPCResLoader LoadNpcRes(Modal3DShow modal, int npcID, float scale, bool isNeedWing, GSpriteTypes spriteType, OnLoadMonsterNPCComplete callback = null)
    {
        NPCInfoVO vo = ConfigVO<NPCInfoVO>.Instance.GetData(npcID);
        if (modal == null || vo == null)
        {
            return null;
        }
        modal.Clear();
        MonsterNPCLoaderData data = NewMonsterNPCLoaderData(vo.ResName, spriteType, npcID, modal.gameObject, scale);
        data.isNeedWing = isNeedWing;
        return new MonsterNPCResLoader(data, ShowLoadedAsTarget(modal, callback));
    }

    /// <summary>
    /// Loads a model bundle as the holder's shown model at scale (the bundle's own place when
    /// useOldTransform); callback runs once it is placed.
    /// </summary>
    public static UIModelLoader LoadModelResource1(Modal3DShow modal, string bundleID, float scale, string name, OnLoadUIModelComplete callback, bool useOldTransform = false, bool useSoftClipShader = false, bool move = false)
    {
        if (modal == null || string.IsNullOrEmpty(bundleID))
        {
            return null;
        }
        UIModelLoaderData data = new UIModelLoaderData();
        data.bundleID = bundleID;
        data.parent = modal.gameObject;
        data.scale = scale;
        data.name = name;
        data.useOldTransform = useOldTransform;
        data.useSoftClipShader = useSoftClipShader;
        data.Move = move;
        return new UIModelLoader(data, (d, go) =>
        {
            if (go != null)
            {
                PlaceUIModel(modal, d, go);
            }
            if (callback != null)
            {
                callback(d, go);
            }
        });
    }

    public static UIModelLoader LoadModelResource(Modal3DShow modal, string bundleID, float scale, string name = null, bool useOldTransform = false, bool useSoftClipShader = false, bool move = false)
    {
        return LoadModelResource1(modal, bundleID, scale, name, null, useOldTransform, useSoftClipShader, move);
    }

    /// <summary>
    /// Loads a model bundle as the holder's shown model, in the look of shaderId when it is above
    /// 0, and hands the placed model to callback.
    /// </summary>
    public static UIModelLoader LoadModelResourceBack(Modal3DShow modal, string bundleID, float scale, Action<GameObject> callback, int shaderId = -1)
    {
        if (modal == null || string.IsNullOrEmpty(bundleID))
        {
            return null;
        }
        UIModelLoaderData data = new UIModelLoaderData();
        data.bundleID = bundleID;
        data.parent = modal.gameObject;
        data.scale = scale;
        data.callback = callback;
        data.shaderId = shaderId;
        return new UIModelLoader(data, (d, go) =>
        {
            if (go == null)
            {
                return;
            }
            PlaceUIModel(modal, d, go);
            if (d.shaderId > 0)
            {
                U3DUtils.ReplaceMaterials(go, d.shaderId);
            }
            if (d.callback != null)
            {
                d.callback(go);
            }
        });
    }

    private static void PlaceUIModel(Modal3DShow modal, UIModelLoaderData data, GameObject go)
    {
        if (modal._Target != go)
        {
            modal.Clear();
        }
        go.transform.SetParent(data.parent.transform, data.useOldTransform);
        if (!data.useOldTransform)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one * data.scale;
        }
        if (!string.IsNullOrEmpty(data.name))
        {
            go.name = data.name;
        }
        U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
        if (data.useSoftClipShader)
        {
            SetSoftClipShader(go);
        }
        modal._Target = go;
        RaiseLoadComplete(modal, go);
    }

    /// <summary>
    /// Shows a wing goods model alone in the holder, with its hang effects at particleScale and its
    /// star look; lookAtCamera turns its effects to the UI camera.
    /// </summary>
    public static UIModelLoader LoadWingsRes(Modal3DShow modal, int goodsID, float scale, float particleScale, int forgeStar, bool lookAtCamera)
    {
        string resName = GoodVOLogic.GetGoods3DResNameByID(goodsID);
        if (modal == null || string.IsNullOrEmpty(resName))
        {
            return null;
        }
        UIWingLoaderData data = new UIWingLoaderData();
        data.bundleID = MuAssetManager.GetBundleID("Equip", resName);
        data.parent = modal.gameObject;
        data.scale = scale;
        data.particleScale = particleScale;
        data.LookAtCamera = lookAtCamera;
        data.wingData = new GoodsData();
        data.wingData.GoodsID = goodsID;
        data.wingData.Forge_Star = forgeStar;
        return new UIModelLoader(data, (d, go) =>
        {
            if (go == null)
            {
                return;
            }
            UIWingLoaderData wing = (UIWingLoaderData)d;
            PlaceUIModel(modal, wing, go);
            U3DUtils.AddSpecialGameObjects4Goods(go, wing.wingData.GoodsID, wing.parent.layer, wing.particleScale);
            if (wing.wingData.Forge_Star > 0)
            {
                U3DUtils.ReplaceMaterials(go, GoodVOLogic.GetGoodsShaderIDsByID(wing.wingData.GoodsID, wing.wingData.Forge_Star));
            }
            if (wing.LookAtCamera && Global.UICamera != null)
            {
                UpdateFxLookAtCamera(go, Global.UICamera.transform);
            }
        });
    }

    /// <summary>
    /// Sorts the model's renderers against the widget the holder sits on: in front of it, or behind
    /// it when inFront is false.
    /// </summary>
    public static void SetRenderQueue(GameObject go, Modal3DShow modal, bool inFront = true)
    {
        if (go == null || modal == null)
        {
            return;
        }
        UIWidget widget = NGUITools.FindInParents<UIWidget>(modal.gameObject);
        Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            TMUIRendererWidget rendererWidget = NGUITools.AddMissingComponent<TMUIRendererWidget>(renderers[i].gameObject);
            rendererWidget.backWidget = widget;
            rendererWidget.queue = inFront ? TMUIRendererQueue.InFrontOfWidget : TMUIRendererQueue.BehindWidget;
        }
    }

    /// <summary>
    /// Gives the materials under go the soft-clip form of their shader (name + " (SoftClip)") where
    /// there is one, so a clipping panel cuts them; the render queue is kept.
    /// </summary>
    public static void SetSoftClipShader(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Material[] mats = renderers[i].materials;
            for (int j = 0; j < mats.Length; j++)
            {
                if (mats[j] == null || mats[j].shader == null || mats[j].shader.name.EndsWith(" (SoftClip)"))
                {
                    continue;
                }
                Shader softClip = Shader.Find(mats[j].shader.name + " (SoftClip)");
                if (softClip != null)
                {
                    int renderQueue = mats[j].renderQueue;
                    mats[j].shader = softClip;
                    mats[j].renderQueue = renderQueue;
                }
            }
        }
    }

    /// <summary>
    /// Turns the look-at-camera effects under go to camTrans.
    /// </summary>
    public static void UpdateFxLookAtCamera(GameObject go, Transform camTrans, bool includeInactive = false)
    {
        if (go == null)
        {
            return;
        }
        FxLookAtCamera[] lookAts = go.GetComponentsInChildren<FxLookAtCamera>(includeInactive);
        for (int i = 0; i < lookAts.Length; i++)
        {
            lookAts[i].mCamTrans = camTrans;
        }
        FxLookAtCameraYRotateOnly[] yLookAts = go.GetComponentsInChildren<FxLookAtCameraYRotateOnly>(includeInactive);
        for (int i = 0; i < yLookAts.Length; i++)
        {
            yLookAts[i].target = camTrans;
        }
    }

    #endregion 模型显示
}
