/*
 * Holds the shared item helpers on GoodsManager. They turn config records into tooltip lines for
 * pets, and keep the role's sale lists in Global.Data. They track item cooldowns in the static
 * GoodsCoolDownDict against Global.GetFangZhiJiaSuTime, and keep per-role usage counts in
 * LocalStorage. They map quality, category or excellence counts to colour codes, brushes, sprite
 * names and localized names. They test item IDs against parameter arrays that are loaded once and
 * cached in static fields, and they score equipment into a combat-power number. AddGoodsCoolDown
 * writes the cooldown entries that GoodsCoolDown and GetGoodsCoolDownTicks later read, so those
 * two report nothing until it has run for an item.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using Server.Data;
using Server.Tools;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class GoodsManager
{
    /// <summary>
    /// 获取宠物属性信息
    /// </summary>
    /// <param name="goodData"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<string> GetPetAttribute(GoodsData goodData, int type)
    {
        // The result list is created up front, so every exit returns a list and never null; with
        // no goods config for the item it comes back empty.
        List<string> propertyList = new List<string>();
        GoodVO zbxml = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);
        if (zbxml == null)
        {
            return propertyList;
        }
        // The pet record is looked up by the goods record's ID, and that same ID is used again
        // with AppendPropLev to pick the star record.
        PetVO pet = ConfigVO<PetVO>.Instance.GetData(zbxml.ID);
        // propertyDic stays empty when the pet, its star record or its base property table is
        // missing, so those cases also return an empty list.
        DictionaryView<string, List<float>> propertyDic = new DictionaryView<string, List<float>>();
        if (pet != null)
        {
            // The star record depends on the item's AppendPropLev, so the same pet at different
            // levels previews different values.
            PetStarVO petStar = PetStarVO.GetVOBylevelAndId(zbxml.ID, goodData.AppendPropLev);
            if (petStar != null)
            {
                if (pet.BasecPropertyDir != null && pet.BasecPropertyDir.Count > 0)
                {
                    //计算预览加成属性
                    foreach (var item in pet.BasecPropertyDir)
                    {
                        List<float> propValues = new List<float>();
                        // Four property keys get two values each, the second call passing false as
                        // an extra argument, which later prints as a "low - high" pair; every
                        // other key gets one value.
                        if (item.Key.Equals(ExtProp.Attack.ToString()))
                        {
                            propValues.Add(PetDataController.CalcuateCurrentPropertyNew(goodData, petStar, pet, null, null, 7, 95));
                            propValues.Add(PetDataController.CalcuateCurrentPropertyNew(goodData, petStar, pet, null, null, 8, 95, false));
                        }
                        else if (item.Key.Equals(ExtProp.Mattack.ToString()))
                        {
                            propValues.Add(PetDataController.CalcuateCurrentPropertyNew(goodData, petStar, pet, null, null, 9, 96));
                            propValues.Add(PetDataController.CalcuateCurrentPropertyNew(goodData, petStar, pet, null, null, 10, 96, false));
                        }
                        else if (item.Key.Equals(ExtProp.PhDefense.ToString()))
                        {
                            propValues.Add(PetDataController.CalcuateCurrentPropertyNew(goodData, petStar, pet, null, null, 3, 98));
                            propValues.Add(PetDataController.CalcuateCurrentPropertyNew(goodData, petStar, pet, null, null, 4, 98, false));
                        }
                        else if (item.Key.Equals(ExtProp.MaDefense.ToString()))
                        {
                            propValues.Add(PetDataController.CalcuateCurrentPropertyNew(goodData, petStar, pet, null, null, 5, 99));
                            propValues.Add(PetDataController.CalcuateCurrentPropertyNew(goodData, petStar, pet, null, null, 6, 99, false));
                        }
                        else
                        {
                            // For any other key, the property index comes from parsing the key as
                            // an ExtProp name, and -1 is passed as the last argument; Enum.Parse
                            // throws if the key is not an ExtProp name.
                            propValues.Add(PetDataController.CalcuateCurrentPropertyNew(goodData, petStar, pet, null, null, (int)Enum.Parse(typeof(ExtProp), item.Key), -1));
                        }

                        // The list holds one or two values, and that count picks the output format
                        // in the loop below.
                        propertyDic.Add(item.Key, propValues);
                    }

                }
            }
        }

        if (propertyDic != null && propertyDic.Count > 0)
        {
            // One builder from Instance is reused for every line, so it is cleared before a line
            // is built and again after its text is taken.
            StringBuilderTool sb = StringBuilderTool.Instance;
            var etor = propertyDic.GetEnumerator();
            string tempString = string.Empty;
            while (etor.MoveNext())
            {
                // A key with no RoleTipVO entry is skipped entirely, so the result can hold fewer
                // lines than propertyDic has keys.
                RoleTipVO vo = RoleTipVO.GetVoByZiDuan(etor.Current.Key);
                if (vo != null)
                {
                    int valueType = vo.Type;
                    sb.Clear();
                    // Each line reads "[8DACC8]Name:[-]|value": a colour tag opens around the
                    // label, "[-]" closes it, and "|" separates the label from the value.
                    sb.Append("[8DACC8]");
                    sb.Append(vo.Name);
                    sb.Append(":[-]|");
                    // Type 1 truncates to integers, so the pair 12.7 and 20.2 prints "12 - 20",
                    // and a single 12.7 prints "12".
                    if (valueType == 1)
                    {
                        if (etor.Current.Value.Count == 1)
                        {
                            sb.Append(((int)etor.Current.Value[0]).ToString());
                        }
                        else
                        {
                            sb.Append(((int)etor.Current.Value[0]).ToString());
                            sb.Append(" - ");
                            sb.Append(((int)etor.Current.Value[1]).ToString());
                        }
                    }
                    else if (valueType == 0)
                    {
                        // Type 0 prints only single values, as a percentage with two decimals:
                        // 0.153 gives "15.30%". A pair under type 0, or any other type, leaves
                        // just the label.
                        if (etor.Current.Value.Count == 1)
                        {
                            sb.Append((etor.Current.Value[0] * 100).ToString("F2"));
                            sb.Append("%");
                        }
                    }
                    // The line is added even when no value was appended, so a label-only entry can
                    // appear.
                    tempString = sb.ParseString();
                    propertyList.Add(tempString);
                    sb.Clear();
                }
            }
        }
        return propertyList;
    }

    /// <summary>
    /// 日期时间比较
    /// </summary>
    /// <param name="strDateTime1"></param>
    /// <param name="strDateTime2"></param>
    /// <returns></returns>
    private static bool DateTimeEqual(string strDateTime1, string strDateTime2)
    {
        // Both strings must parse with DateTime.TryParse, which uses the current culture; if
        // either fails the result is false.
        try
        {
            DateTime tempT1;

            if (!DateTime.TryParse(strDateTime1, out tempT1))
                return false;

            DateTime tempT2;

            if (!DateTime.TryParse(strDateTime2, out tempT2))
                return false;

            // Comparing Ticks ignores DateTimeKind, so a local and a UTC value with the same clock
            // reading count as equal.
            return tempT1.Ticks == tempT2.Ticks;
        }
        catch (Exception Exp)
        {
            // Any exception is logged, and the method falls through to return false.
            MUDebug.LogException(Exp);
        }

        return false;
    }

    /// <summary>
    /// Does a linear search of the role's own sale list by database Id and returns the first match,
    /// or null when the list is missing or has no match.
    /// </summary>
    public static GoodsData GetSaleGoodsDataByDbID(long id)
    {
        if (Global.Data.SaleGoodsDataList == null)
            return null;
        for (int n = 0; n < Global.Data.SaleGoodsDataList.Count; n++)
        {
            if (Global.Data.SaleGoodsDataList[n].Id == id)
            {
                return Global.Data.SaleGoodsDataList[n];
            }
        }
        return null;
    }

    public static bool RemoveSaleGoodsData(GoodsData gd)
    {
        if (null == gd)
            return false;

        if (Global.Data.SaleGoodsDataList == null)
            return false;

        // IndexOf matches through GoodsData's Equals and removes only the first occurrence; the
        // return value tells whether anything was removed.
        int index = Global.Data.SaleGoodsDataList.IndexOf(gd);

        if (index >= 0)
            Global.Data.SaleGoodsDataList.RemoveAt(index);

        return index >= 0;
    }

    public static void AddSaleGoodsData(GoodsData gd)
    {
        if (null == gd)
            return;

        // The list is created on first add, and nothing checks for duplicates, so the same object
        // can be added twice.
        if (Global.Data.SaleGoodsDataList == null)
            Global.Data.SaleGoodsDataList = new List<GoodsData>();

        Global.Data.SaleGoodsDataList.Add(gd);
    }

    /// <summary>
    /// Searches the other-sale list the same way GetSaleGoodsDataByDbID searches the role's own
    /// list, returning the first Id match or null.
    /// </summary>
    public static GoodsData GetOtherSaleGoodsDataByDbID(long id)
    {
        if (Global.Data.OtherSaleGoodsDataList == null)
            return null;
        for (int n = 0; n < Global.Data.OtherSaleGoodsDataList.Count; n++)
        {
            if (Global.Data.OtherSaleGoodsDataList[n].Id == id)
            {
                return Global.Data.OtherSaleGoodsDataList[n];
            }
        }
        return null;
    }

    /// <summary>
    /// 判断指定的物品是否在物品冷却中..
    /// </summary>
    /// <param name="goodsID"></param>
    /// <returns></returns>
    public static bool GoodsCoolDown(int goodsID)
    {
        CoolDownItem coolDownItem = null;

        // An item with no entry in GoodsCoolDownDict counts as not cooling.
        if (!GoodsManager.GoodsCoolDownDict.TryGetValue(goodsID, out coolDownItem))
        {
            return false;
        }

        long nowTicks = Global.GetFangZhiJiaSuTime();

        // The end check is strict. With StartTicks 5000 and CDTicks 3000, the item still counts as
        // cooling at 8000 and is free at 8001.
        if (nowTicks > coolDownItem.StartTicks + coolDownItem.CDTicks)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 获取指定的物品的冷却剩余时间
    /// </summary>
    /// <param name="goodsID"></param>
    /// <returns></returns>
    public static long GetGoodsCoolDownTicks(int goodsID)
    {
        CoolDownItem coolDownItem = null;

        // Reads the same dictionary entry as GoodsCoolDown and returns 0 when there is none.
        if (!GoodsManager.GoodsCoolDownDict.TryGetValue(goodsID, out coolDownItem))
        {
            return 0;
        }

        long nowTicks = Global.GetFangZhiJiaSuTime();

        if (nowTicks > coolDownItem.StartTicks + coolDownItem.CDTicks)
        {
            return 0;
        }

        // Remaining time is the end tick minus now. With start 5000, length 3000 and now 6500 this
        // gives 1500; at exactly 8000 it returns 0 while GoodsCoolDown still returns true.
        return coolDownItem.StartTicks + coolDownItem.CDTicks - nowTicks;
    }



    /// <summary>
    /// 为指定的物品生成CD信息,由界面只调用,不要由逻辑模块主动调用.
    /// </summary>
    /// <param name="goodsID"></param>
    public static void AddGoodsCoolDown(int goodsID)
    {
        // Without a loaded goods list nothing is recorded, not even the item's own cooldown, and
        // no event is raised.
        if (null == Global.Data.roleData.GoodsDataList)
            return;

        GoodVO xmlItem = ConfigVO<GoodVO>.Instance.GetData(goodsID);

        if (xmlItem == null)
            return;

        // A CDTime of zero or less means the item has no cooldown, so the method returns before
        // touching any state.
        int cdTicks = xmlItem.CDTime;
        if (cdTicks <= 0)
            return;

        // The shared-group length is read from the triggering item's record, and that same length
        // is applied to every matching item below.
        int pubCdTicks = xmlItem.PubCDTime;
        int shareGroupID = xmlItem.ShareGroupID;

        long fangZhiJiaSuTime = Global.GetFangZhiJiaSuTime();

        //按物品自身
        GoodsCoolDownDict[goodsID] = new CoolDownItem() { ID = goodsID, StartTicks = fangZhiJiaSuTime, CDTicks = cdTicks * 1000 };

        // The same start and length are also handed to Global.AddCoolDownItem for this goods ID.
        Global.AddCoolDownItem(GoodsCoolDownDict, goodsID, fangZhiJiaSuTime, cdTicks * 1000);

        // Items in the goods list that share a positive ShareGroupID receive the shared length.
        // The loop does not skip goodsID itself, and each stack of a GoodsID is passed separately,
        // so one ID can be passed more than once.
        if (shareGroupID > 0)
        {
            for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
            {
                GoodsData gd = Global.Data.roleData.GoodsDataList[i];

                if (null == gd)
                    continue;

                //使用中的不处理
                if (gd.Using > 0)
                    continue;

                // xmlItem is reused for each bag entry, so after the loop it no longer refers to
                // the triggering item.
                xmlItem = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);

                if (xmlItem == null)
                    continue;

                if (shareGroupID == xmlItem.ShareGroupID)
                {
                    Global.AddCoolDownItem(GoodsCoolDownDict, gd.GoodsID, fangZhiJiaSuTime, pubCdTicks * 1000);
                }
            }
        }

        // The notification is raised once per call, with a null sender, and only after a cooldown
        // was actually recorded.
        if (null != NotifyGoodsAddCoolDown)
            NotifyGoodsAddCoolDown(null, EventArgs.Empty);
    }

    /// <summary>
    /// 获取卡牌类物品使用过的数量.
    /// </summary>
    /// <returns></returns>
    public static int GetCookieGoodsUsedNum(int goodsID)
    {
        // The key combines the role ID and the goods ID, so counts are kept separately for each
        // role and item in local storage.
        string key = StringUtil.substitute("Mst_GoodsID_{0}_{1}", Global.Data.roleData.RoleID, goodsID);

        string valString = LocalStorage.GetString(key);

        return Global.SafeConvertToInt32(valString);
    }

    public static void AddCookieGoodsUsedNum(int goodsID)
    {
        // Reads the current count through GetCookieGoodsUsedNum, so both methods use the same key
        // format and must be kept in step.
        int usedNum = GetCookieGoodsUsedNum(goodsID);

        // A negative stored value is clamped to 0 before the increment, so the saved count is at
        // least 1 after a call.
        usedNum = Math.Max(0, usedNum);

        usedNum++;

        string key = StringUtil.substitute("Mst_GoodsID_{0}_{1}", Global.Data.roleData.RoleID, goodsID);

        LocalStorage.SetString(key, usedNum.ToString());
    }

    /// <summary>
    /// 获取色彩通过物品品质
    /// </summary>
    /// <param name="qualityId"></param>
    /// <returns></returns>
    public static string GetColorByQuality(int qualityId)
    {
        string color = string.Empty;
        // Quality 0 through 5 each map to a bracketed hex colour tag; any other value returns an
        // empty string, which drops the colour prefix.
        switch (qualityId)
        {
            case 0:
                color = "[ffffff]";
                break;
            case 1:
                color = "[7bf883]";
                break;
            case 2:
                color = "[40c7ff]";
                break;
            case 3:
                color = "[d479ff]";
                break;
            case 4:
                color = "[ffa04c]";
                break;
            case 5:
                color = "[ff77ac]";
                break;
        }
        return color;
    }

    /// <summary>
    /// 获取品质等级框的名称
    /// </summary>
    /// <param name="pingZhi"></param>
    /// <returns></returns>
    public static string GetPingZhiKuangObjName(int pingZhi)
    {
        // Quality 0 returns an empty name and 1 through 4 return their own frame names; 5,
        // negative values and anything higher fall to the default frame name.
        switch (pingZhi)
        {
            case 0:
                return string.Empty;
            case 1:
                return "ShangChengLv";
            case 2:
                return "ShangChengLan";
            case 3:
                return "ShangChengZi";
            case 4:
                return "ShangChengCheng";
            default:
                return "ShangChengTuBiaoKuang";
        }
    }

    /// <summary>
    /// 获取物品色彩
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static uint GetColorByGoodsData(GoodsData goodsData)
    {
        // Categories 0 through 33 are coloured by their excellence attribute count: 1–2, 3–4 and
        // 5–6 each get their own value, while 0 or more than 6 keep the default. Other categories
        // use the colour string from config.
        uint color = 0xFFF1D4;
        if (GoodVOLogic.GetGoodsCatetoriy(goodsData.GoodsID) >= 0 && GoodVOLogic.GetGoodsCatetoriy(goodsData.GoodsID) <= 33)
        {
            int zhuoyueShuXing = EquipManager.GetZhuoyueAttributeCount(goodsData.ExcellenceDic);
            if (zhuoyueShuXing > 0 && zhuoyueShuXing <= 2)
            {
                color = 0x3EB431;
            }
            else if (zhuoyueShuXing >= 3 && zhuoyueShuXing <= 4)
            {
                color = 0x2085D2;
            }
            else if (zhuoyueShuXing >= 5 && zhuoyueShuXing <= 6)
            {
                color = 0x9B55DD;
            }
        }
        else
        {
            // Only non-equipment categories reach the config colour string, which is turned into a
            // packed RGB value here.
            color = Global.ParseStringColorToUint(GoodVOLogic.GetGoodsColorString(goodsData.GoodsID));
        }
        return color;
    }

    /// <summary>
    /// 获取物品色彩
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static string GetStrColorByGoodsData(GoodsData goodsData)
    {
        // Uses the same category test and count bands as GetColorByGoodsData, but returns
        // lowercase six-digit strings with no tag or #, so both methods need matching edits.
        string color = "fff1d4";
        if (GoodVOLogic.GetGoodsCatetoriy(goodsData.GoodsID) >= 0 && GoodVOLogic.GetGoodsCatetoriy(goodsData.GoodsID) <= 33)
        {
            int zhuoyueShuXing = EquipManager.GetZhuoyueAttributeCount(goodsData.ExcellenceDic);
            if (zhuoyueShuXing > 0 && zhuoyueShuXing <= 2)
            {
                color = "3eb431";
            }
            else if (zhuoyueShuXing >= 3 && zhuoyueShuXing <= 4)
            {
                color = "2085d2";
            }
            else if (zhuoyueShuXing >= 5 && zhuoyueShuXing <= 6)
            {
                color = "9b55dd";
            }
        }
        else
        {
            color = GoodVOLogic.GetGoodsColorString(goodsData.GoodsID);
        }
        return color;
    }

    /// <summary>
    /// 获取物品品质
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static GoodsColor GetGoodsColorByGoodsData(GoodsData goodsData)
    {
        GoodVO goodsNode = ConfigGoods.GetGoodsXmlNodeByID(goodsData.GoodsID);
        // A missing goods record maps to quality 0 before the cast to GoodsColor.
        return (GoodsColor)(goodsNode == null ? 0 : goodsNode.GoodsQuality);
    }

    /// <summary>
    /// 获取物品色彩
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static Color GetColorByGoodsDataUnityColor(GoodsData goodsData)
    {
        uint color = GetColorByGoodsData(goodsData);
        // The packed 0xRRGGBB value is split into bytes and scaled to 0–1, and this three-argument
        // Unity constructor sets alpha to 1. For 0x3EB431 the channels are 62/255, 180/255 and
        // 49/255.
        return new Color(((color >> 16) & 0xFF) / 255f, ((color >> 8) & 0xFF) / 255f, (color & 0xFF) / 255f);
    }

    public static SolidColorBrush GetGoodsColor(int id)
    {
        // A missing goods record gives a brush built from 0xFFFFFFFF instead of reading the config
        // colour.
        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(id);
        if (good == null)
            return new SolidColorBrush(0xFFFFFFFF);
        string color = good.GoodsColor;
        return Global.ParseStringColor(color);
    }

    public static SolidColorBrush GetFallGoodsColor(int id)
    {
        // Works like GetGoodsColor but reads FallGoodsColor, the separate colour field used for
        // dropped items.
        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(id);
        if (good == null)
            return new SolidColorBrush(0xFFFFFFFF);
        string color = good.FallGoodsColor;
        return Global.ParseStringColor(color);
    }

    /// <summary>
    /// 获得强化物品色彩：+{0}
    /// </summary>
    /// <param name="gq"></param>
    /// <returns></returns>
    public static string GetEnchanceStrColor(GoodsQuality gq)
    {
        // Returns eight-digit strings. Orange has its own branch but sets nothing, so it keeps the
        // default, as does any quality not listed.
        string color = "FFFFFFFF";
        if (gq == GoodsQuality.Green)
        {
            color = "FF00FF00";
        }
        else if (gq == GoodsQuality.Blue)
        {
            color = "FF1F8DC1";
        }
        else if (gq == GoodsQuality.Purple)
        {
            color = "FFFF00FF";
        }
        else if (gq == GoodsQuality.Orange)
        {
        }
        return color;
    }

    /// <summary>
    /// 获得强化物品色彩：+{0}
    /// </summary>
    /// <param name="gq"></param>
    /// <returns></returns>
    public static uint GetEnchanceColor(int gq)
    {
        // Takes a plain int: 1 through 4 each map to a six-digit value, and anything else stays 0.
        uint color = 0x00000000;
        if (gq == 1)
        {
            color = 0x00FF00;
        }
        else if (gq == 2)
        {
            color = 0x1F8DC1;
        }
        else if (gq == 3)
        {
            color = 0xFF00FF;
        }
        else if (gq == 4)
        {
            color = 0xFFFF00;
        }
        return color;
    }

    /// <summary>
    /// 获得品质对应的颜色值
    /// </summary>
    /// <param name="Quality"></param>
    /// <returns></returns>
    public static string GetGoodsQualityColor(int Quality)
    {
        // Quality 0 through 5 each have their own six-digit value; any other value keeps "ffffff".
        string color = "ffffff";
        if (Quality == 0)
        {
            color = "d2daf1";
        }
        else if (Quality == 1)
        {
            color = "88f2a6";
        }
        else if (Quality == 2)
        {
            color = "89c1f5";
        }
        else if (Quality == 3)
        {
            color = "c982f8";
        }
        else if (Quality == 4)
        {
            color = "ffc259";
        }
        else if (Quality == 5)
        {
            color = "ff77ac";
        }
        return color;
    }

    public static string GetSpriteTitleBak(GoodVO goodVO)
    {
        string SpriteTitle = string.Empty;

        // Qualities 3 and 4 share one sprite name, and 0 shares its name with every out-of-range
        // value.
        switch (goodVO.GoodsQuality)
        {
            case 0:
                SpriteTitle = "BaiPinJie";
                break;
            case 1://绿色_
                SpriteTitle = "LvPinJie";
                break;
            case 2://蓝色_
                SpriteTitle = "LanPinJie";
                break;
            case 3://紫色_
            case 4://橙色
                SpriteTitle = "ZiPinJie";
                break;
            default:
                SpriteTitle = "BaiPinJie";
                break;
        }

        return SpriteTitle;
    }

    /// <summary>
    /// 颜色名字
    /// </summary>
    /// <param name="gq"></param>
    /// <returns></returns>
    public static string GetEnchanceText(GoodsQuality gq)
    {
        // Each handled quality maps to a localization key, and any quality not listed returns an
        // empty string.
        string color = string.Empty;
        if (gq == GoodsQuality.Green)
        {
            color = Localization.Get("STR_Common_ColorGreen");
        }
        else if (gq == GoodsQuality.Blue)
        {
            color = Localization.Get("STR_Common_ColorBlue");
        }
        else if (gq == GoodsQuality.Purple)
        {
            color = Localization.Get("STR_Common_ColorPurple");
        }
        else if (gq == GoodsQuality.Orange)
        {
            color = Localization.Get("STR_CHENGSE573");
        }
        else if ((int)gq == 0)
        {
            color = Localization.Get("STR_Common_ColorWhite");
        }
        else if (gq == GoodsQuality.Red)//暂时配到红色专属装备上的
        {
            color = Localization.Get("STR_HONGSE574");
        }
        return color;
    }

    /// <summary>
    /// 判断是不是打造材料物品
    /// </summary>
    /// <param name="goodId"></param>
    /// <returns></returns>
    public static bool IsForgeRockGoodsID(int goodId)
    {
        // An ID of 0 returns false at once, without loading the parameter array.
        if (0 != goodId)
        {
            if (null == ForgeGoodsIDs)
            {
                // The array is read from the system parameter on first use and cached in the
                // static field, so later calls reuse it without reading the parameter again.
                ForgeGoodsIDs = ConfigSystemParam.GetSystemParamIntArrayByName("ForgeGoodsIDs");
            }

            if (Array.IndexOf(ForgeGoodsIDs, goodId) != -1)
                return true;
        }

        return false;
    }

    /// <summary>
    /// 判断是不是圣佑符物品
    /// </summary>
    /// <param name="goodId"></param>
    /// <returns></returns>
    public static bool IsShengyoufuGoodsID(int goodId)
    {
        if (0 != goodId)
        {
            if (null == ShengyoufuGoodsIDs)
            {
                // Reads its own parameter on first use and caches it in ShengyoufuGoodsIDs,
                // following the same pattern as IsForgeRockGoodsID.
                ShengyoufuGoodsIDs = ConfigSystemParam.GetSystemParamIntArrayByName("ShenyoufuGoodsIDs");
            }

            if (Array.IndexOf(ShengyoufuGoodsIDs, goodId) != -1)
                return true;
        }

        return false;
    }

    /// <summary>
    /// 判断是不是幸运符物品
    /// </summary>
    /// <param name="goodId"></param>
    /// <returns></returns>
    public static bool IsLuckyGoodsID(int goodId)
    {
        if (0 != goodId)
        {
            if (null == LuckyGoodsIDs)
            {
                // Reads its own parameter on first use and caches it in LuckyGoodsIDs, following
                // the same pattern.
                LuckyGoodsIDs = ConfigSystemParam.GetSystemParamIntArrayByName("ForgeLuckyGoodsIDs");
            }

            if (Array.IndexOf(LuckyGoodsIDs, goodId) != -1)
                return true;
        }

        return false;
    }

    /// <summary>
    /// 获取物品战力
    /// </summary>
    /// <param name="gd"></param>
    /// <returns></returns>
    public static double GetGoodsDataZhanLiByWear(GoodsData gd, bool isMySelf = true, int qianghuaLevel = 1000, int zhulingLevel = 1000, Dictionary<int, double> fumo = null, bool haveExcellence = false)
    {
        // The strengthen and forge levels default to 1000 and are passed to
        // GetAttributeAddBaseValue for each ranged stat.
        int equipStrengthenLevel = 0; //强化等级
        int equipMagicForgeLevel = 0; //附魔等级
        Dictionary<int, double> equipMagicForge;
        equipMagicForge = fumo;
        equipStrengthenLevel = qianghuaLevel;
        equipMagicForgeLevel = zhulingLevel;
        double zhilian = 0;
        // A null item or a missing goods record scores 0.
        if (null == gd) return zhilian;
        GoodVO gdXmlData = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (null == gdXmlData) return zhilian;
        // Each stat's contribution is divided by the coefficient stored under its index in this
        // dictionary; an empty dictionary leaves the score at 0.
        Dictionary<int, double> dirCoef = ConfigSomething.GetCombatForceInfo(-1);
        double[] EquipProps = gdXmlData.EquipProps;
        if (EquipProps != null && dirCoef.Count > 0)
        {
            // The configured props are truncated to ints, so 12.9 contributes as 12.
            int[] xmlData = Array.ConvertAll(gdXmlData.EquipProps, new Converter<double, int>(d => (int)d));
            // Only a props array of exactly 237 entries is scored; any other length returns 0.
            if (EquipProps.Length == 237)
            {
                //攻击
                if (xmlData[13] != 0 && dirCoef[13] != 0)
                    zhilian += (GetAttributeAddBaseValue(gd, xmlData, 13, isMySelf, equipStrengthenLevel, equipMagicForgeLevel)) * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.AttackMultiplyOrg)) / dirCoef[13];
                //物理暴击
                if (xmlData[15] != 0 && dirCoef[15] != 0)
                    zhilian += xmlData[15] / dirCoef[15];

                //物防
                if (xmlData[4] != 0 && dirCoef[4] != 0)
                {
                    // Each ranged stat adds both halves of its pair, each multiplied by (1 + the
                    // role's current buff multiplier) and divided by its own coefficient. A value
                    // of 100 with multiplier 0.2 and coefficient 4 adds 30.
                    int maxValue = GetAttributeAddBaseValue(gd, xmlData, 4, isMySelf, equipStrengthenLevel, equipMagicForgeLevel);
                    int minValue = GetAttributeAddBaseValue(gd, xmlData, 3, isMySelf, equipStrengthenLevel, equipMagicForgeLevel);
                    zhilian += (maxValue) * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.PhDefenseMultiplyOrg)) / dirCoef[4] + (minValue) * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.PhDefenseMultiplyOrg)) / dirCoef[3];
                }
                //魔防
                if (xmlData[6] != 0 && dirCoef[6] != 0)
                {
                    int maxValue = GetAttributeAddBaseValue(gd, xmlData, 6, isMySelf, equipStrengthenLevel, equipMagicForgeLevel);
                    int minValue = GetAttributeAddBaseValue(gd, xmlData, 5, isMySelf, equipStrengthenLevel, equipMagicForgeLevel);
                    zhilian += (maxValue) * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.MaDefenseMultiplyOrg)) / dirCoef[6] + (minValue) * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.MaDefenseMultiplyOrg)) / dirCoef[5];
                    // Whenever this block runs, two wash values are also added as they are,
                    // without dividing by any coefficient.
                    zhilian += GetGoodsWashProps(gd, (int)ExtProp.ShenGJ) + GetGoodsWashProps(gd, (int)RoleExtProps.PhDefense);
                }
                //法防
                if (xmlData[8] != 0 && dirCoef[8] != 0)
                {
                    int maxValue = GetAttributeAddBaseValue(gd, xmlData, 8, isMySelf, equipStrengthenLevel, equipMagicForgeLevel);
                    int minValue = GetAttributeAddBaseValue(gd, xmlData, 7, isMySelf, equipStrengthenLevel, equipMagicForgeLevel);
                    zhilian += (maxValue) * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.MDefense)) / dirCoef[8] + (minValue) * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.MDefense)) / dirCoef[7];
                }

                //生命
                if (xmlData[10] != 0 && dirCoef[10] != 0)
                {
                    int maxValue = GetAttributeAddBaseValue(gd, xmlData, 10, isMySelf, equipStrengthenLevel, equipMagicForgeLevel);
                    int minValue = GetAttributeAddBaseValue(gd, xmlData, 9, isMySelf, equipStrengthenLevel, equipMagicForgeLevel);
                    zhilian += (maxValue) * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.MDefense)) / dirCoef[10] + (minValue) * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.MDefense)) / dirCoef[9];
                }

                //魔力
                if (xmlData[48] != 0 && dirCoef[47] != 0)
                {
                    int maxValue = GetAttributeAddBaseValue(gd, xmlData, 48, isMySelf, equipStrengthenLevel, equipMagicForgeLevel);
                    int minValue = GetAttributeAddBaseValue(gd, xmlData, 47, isMySelf, equipStrengthenLevel, equipMagicForgeLevel);
                    zhilian += (maxValue) * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.MDefense)) / dirCoef[48] + (minValue) * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.MDefense)) / dirCoef[47];
                }

                //韧性
                if (xmlData[18] != 0 && dirCoef[18] != 0)
                    zhilian += xmlData[18] / dirCoef[18];
                //法术暴击
                if (xmlData[19] != 0 && dirCoef[19] != 0)
                    zhilian += xmlData[19] * (1 + Global.GetCurrentRoleProp(2, (int)RoleBuffProps.MCritMultiply)) / dirCoef[19];
                //kx
                if (xmlData[27] != 0 && dirCoef[27] != 0)
                    zhilian += xmlData[27] / dirCoef[27];
                //命中等级
                if (xmlData[38] != 0 && dirCoef[38] != 0)
                    zhilian += xmlData[38] / dirCoef[38];
                //闪避等级
                if (xmlData[44] != 0 && dirCoef[44] != 0)
                    zhilian += xmlData[44] / dirCoef[44];
                //格挡
                if (xmlData[45] != 0 && dirCoef[45] != 0)
                    zhilian += xmlData[45] / dirCoef[45];
                //格挡减伤
                if (xmlData[46] != 0 && dirCoef[46] != 0)
                    zhilian += xmlData[46] / dirCoef[46];
                //自己穿着的装备加上洗练属性
                if (isMySelf)
                {
                    // Wash properties count only for the player's own gear, and only when the item
                    // fits the role's occupation (or is ToOccupation at or above Occupation.All)
                    // and its sex (or ToSex is -1).
                    if ((Global.Data.roleData.Occupation == (int)gdXmlData.ToOccupation || (int)gdXmlData.ToOccupation >= (int)Occupation.All) && (Global.Data.roleData.RoleSex == gdXmlData.ToSex || gdXmlData.ToSex == -1))
                    {
                        zhilian += GetGoodsWashProps(gd, (int)RoleExtProps.AttackLow) / dirCoef[13];
                        zhilian += GetGoodsWashProps(gd, (int)RoleExtProps.CriticalLevel) / dirCoef[18];
                        zhilian += GetGoodsWashProps(gd, (int)RoleExtProps.MCriticalLevel) / dirCoef[19];
                        zhilian += GetGoodsWashProps(gd, (int)RoleExtProps.HitLevel) / dirCoef[27];
                        zhilian += GetGoodsWashProps(gd, (int)ExtProp.MisLevel) / dirCoef[38];
                        zhilian += GetGoodsWashProps(gd, (int)ExtProp.ParryLevel) / dirCoef[44];
                        zhilian += GetGoodsWashProps(gd, (int)RoleExtProps.PDValue) / dirCoef[45];
                        zhilian += GetGoodsWashProps(gd, (int)RoleExtProps.PDDecRate) / dirCoef[46];
                    }
                }
                //别人穿着的装备  身上的装备属性需要加上额外传过来的洗练属性！！！
                else if (fumo != null)
                {
                    // For another player's gear, wash values come from the fumo dictionary passed
                    // in. Each key found is divided by its coefficient, and missing keys are
                    // skipped.
                    if (equipMagicForge.ContainsKey(13))
                    {
                        zhilian += equipMagicForge[13] / dirCoef[13];
                    }
                    if (equipMagicForge.ContainsKey((int)ExtProp.Critical))
                    {
                        zhilian += equipMagicForge[(int)ExtProp.Critical] / dirCoef[18];
                    }
                    if (equipMagicForge.ContainsKey((int)ExtProp.MCritical))
                    {
                        zhilian += equipMagicForge[(int)ExtProp.MCritical] / dirCoef[19];
                    }
                    if (equipMagicForge.ContainsKey(((int)ExtProp.Hit)))
                    {
                        zhilian += equipMagicForge[((int)ExtProp.Hit)] / dirCoef[27];
                    }
                    if (equipMagicForge.ContainsKey(((int)ExtProp.miss)))
                    {
                        zhilian += equipMagicForge[((int)ExtProp.miss)] / dirCoef[38];
                    }
                    if (equipMagicForge.ContainsKey(((int)ExtProp.dodge)))
                    {
                        zhilian += equipMagicForge[((int)ExtProp.dodge)] / dirCoef[44];
                    }
                    if (equipMagicForge.ContainsKey(((int)ExtProp.block)))
                    {
                        zhilian += equipMagicForge[((int)ExtProp.block)] / dirCoef[45];
                    }
                    if (equipMagicForge.ContainsKey(((int)ExtProp.blockAdjust)))
                    {
                        zhilian += equipMagicForge[((int)ExtProp.blockAdjust)] / dirCoef[46];
                    }
                }
            }
        }
        // Math.Round uses banker's rounding by default, so a raw 2.5 becomes 2 and 3.5 becomes 4.
        return Math.Round(zhilian);
    }

    public static void GetErJiAttribValue(float strength, float dexterity, float constitution, float intelligence,
            out int addWuGongJiUp, out int addWuGongJiDown,
            out int addMoGongJiUp, out int addMoGongJiDown,
            out int addWuFangUp, out int addWuFangDown,
            out int addFaFangUp, out int addFaFangDown,
            out int addShengMing,
            out int shanBi,
            out int mingzhong)
    {
        // C# requires these out parameters to be assigned before they can be passed by ref to
        // GetPointToProperty, so they all start at 0.
        addWuGongJiUp = 0;
        addWuGongJiDown = 0;
        addWuFangUp = 0;
        addWuFangDown = 0;
        addFaFangUp = 0;
        addFaFangDown = 0;
        addShengMing = 0;
        shanBi = 0;
        mingzhong = 0;
        addMoGongJiDown = 0;
        addMoGongJiUp = 0;
        // The float stats are truncated toward zero, so 12.9 strength counts as 12.
        int intStrength = (int)strength;
        int intDexterity = (int)dexterity;
        int intConstitution = (int)constitution;
        int intIntelligence = (int)intelligence;

        Occupation role_occoup = (Occupation)Global.Data.roleData.Occupation;
        // The point table is chosen by the current role's occupation; if it is missing, every
        // output stays 0.
        PointToShuXingVO Pto = ConfigVO<PointToShuXingVO>.Instance.GetData((int)role_occoup);
        if (Pto != null)
        {
            // The same ref outputs go through all four calls in turn (strength, intelligence,
            // agility, vigor), so what one stat's table writes is what the next call receives.
            GetPointToProperty(Pto.strengthDir, intStrength, ref addWuGongJiUp, ref addWuGongJiDown, ref addWuFangUp, ref addWuFangDown, ref addFaFangUp, ref addFaFangDown, ref addShengMing,
            ref shanBi, ref mingzhong, ref addMoGongJiUp, ref addMoGongJiDown);
            GetPointToProperty(Pto.IntelligencehDir, intIntelligence, ref addWuGongJiUp, ref addWuGongJiDown, ref addWuFangUp, ref addWuFangDown, ref addFaFangUp, ref addFaFangDown, ref addShengMing,
            ref shanBi, ref mingzhong, ref addMoGongJiUp, ref addMoGongJiDown);
            GetPointToProperty(Pto.AgileDir, intDexterity, ref addWuGongJiUp, ref addWuGongJiDown, ref addWuFangUp, ref addWuFangDown, ref addFaFangUp, ref addFaFangDown, ref addShengMing,
            ref shanBi, ref mingzhong, ref addMoGongJiUp, ref addMoGongJiDown);
            GetPointToProperty(Pto.VigorDir, intConstitution, ref addWuGongJiUp, ref addWuGongJiDown, ref addWuFangUp, ref addWuFangDown, ref addFaFangUp, ref addFaFangDown, ref addShengMing,
            ref shanBi, ref mingzhong, ref addMoGongJiUp, ref addMoGongJiDown);
        }
    }
}
