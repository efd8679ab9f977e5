/*
 * Decides, for the role in Global.Data.roleData, whether an item may be used or should show a red
 * point, and builds placeholder GoodsData records from config entries or delimited strings.
 * CanShowRedPoint and CanUseGoods read the role's occupation, level, sex and current properties
 * and look up config through ConfigVO and ConfigSystemParam. CanUseGoods hands the level and
 * attribute checks to CanUseGoodsAttr. The builders mark records with Id -1 and mostly set both
 * times to ConstGoodsEndTime, which IsTimeLimitGoods treats as having no time limit.
 * GetDummyGoodsDataMu and SetExcellenceDic fill Jewellist, nIdentified and ExcellenceDic from drop
 * config only where that config leaves a single choice.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;

public partial class GoodsManager
{
    /// <summary>
    /// The id must appear in the comma list configured for the role's occupation. Ids 6401 to 6404
    /// and those in YSGuoShiArr then show a point only while the role's current value is below the
    /// cap of its level bracket. Any other listed id shows one unless IsExpQuan matches, a positive
    /// dbId is given and IsShowRedPoint(dbId) is false.
    /// </summary>
    public static bool CanShowRedPoint(int goodsId, long dbId = -1L)
    {
        // Occupations other than 0 to 4 leave this empty, so the IndexOf test below finds nothing
        // and the method returns false.
        string goodsIds = string.Empty;
        if (Global.Data.roleData.Occupation == 0)
        {
            goodsIds = ConfigSystemParam.GetSystemParamByName("JianShiGoodsID", true);
        }
        else if (Global.Data.roleData.Occupation == 2)
        {
            goodsIds = ConfigSystemParam.GetSystemParamByName("GongJianShouGoodsID", true);
        }
        else if (Global.Data.roleData.Occupation == 1)
        {
            goodsIds = ConfigSystemParam.GetSystemParamByName("FaShiGoodsID", true);
        }
        else if (Global.Data.roleData.Occupation == 3)
        {
            goodsIds = ConfigSystemParam.GetSystemParamByName("ShengDaoShiGoodsID", true);
        }
        else if (Global.Data.roleData.Occupation == 4)
        {
            goodsIds = ConfigSystemParam.GetSystemParamByName("MoJianShiGoodsID", true);
        }

        if (!string.IsNullOrEmpty(goodsIds))
        {
            goodsIds = goodsIds.Trim();
            // Wrapping the list in commas makes ",id," match whole entries only. For example,
            // "6401,6402" becomes ",6401,6402,", so 6402 matches but 640 does not.
            goodsIds = "," + goodsIds + ",";
        }

        if (goodsIds.IndexOf(string.Format(",{0},", goodsId)) == -1)
            return false;

        if (goodsId == 6401 || goodsId == 6402 || goodsId == 6403 || goodsId == 6404 || AS3Ext.IndexOf<int>(YSGuoShiArr, goodsId) != -1)
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsId);
            // An item whose config ToLevel is above the role level gets no point even if the value
            // is below its cap.
            if (goodVO != null && goodVO.ToLevel > Global.Data.roleData.Level)
                return false;

            ZhuanShengAddPointVO pointVO = GetZhuanShengAddPointDataByLv(Global.Data.roleData.Level);
            if (pointVO == null)
                return false;

            // maxValue stays -1 for a YSGuoShiArr id with no case in the switch below, so the
            // final comparison is false for it.
            int maxValue = -1;
            double curValue = -1d;
            if (goodsId == 6401)
            {
                maxValue = pointVO.Strength;
                curValue = Global.GetCurrentRoleProp(3, 23);
            }
            else if (goodsId == 6402)
            {
                maxValue = pointVO.Dexterity;
                curValue = Global.GetCurrentRoleProp(3, 25);
            }
            else if (goodsId == 6403)
            {
                maxValue = pointVO.Intelligence;
                curValue = Global.GetCurrentRoleProp(3, 24);
            }
            else if (goodsId == 6404)
            {
                maxValue = pointVO.Constitution;
                curValue = Global.GetCurrentRoleProp(3, 26);
            }
            else
            {
                // These ids read property group 7 keyed by the goods id itself, while the four
                // fixed ids read group 3 at their own indices.
                curValue = Global.GetCurrentRoleProp(7, goodsId);
                switch (goodsId)
                {
                    case 6408:
                        maxValue = pointVO.Fire;
                        break;
                    case 6409:
                        maxValue = pointVO.Water;
                        break;
                    case 6410:
                        maxValue = pointVO.Thunder;
                        break;
                    case 6411:
                        maxValue = pointVO.Wind;
                        break;
                    case 6412:
                        maxValue = pointVO.Soil;
                        break;
                    case 6414:
                        maxValue = pointVO.FireDEF;
                        break;
                    case 6415:
                        maxValue = pointVO.WaterDEF;
                        break;
                    case 6416:
                        maxValue = pointVO.WindDEF;
                        break;
                    case 6417:
                        maxValue = pointVO.SoilDEF;
                        break;
                    case 6418:
                        maxValue = pointVO.ThunderDEF;
                        break;
                }
            }
            // Example: a cap of 50 with a current value of 49 gives true, while 50 gives false. A
            // negative current value also gives false.
            return curValue >= 0d && curValue < maxValue;
        }

        // For ids in the IsExpQuan set, a dbId of 0 or -1 still gives true, and only a positive
        // dbId defers to IsShowRedPoint.
        return !IsExpQuan(goodsId) || dbId <= 0L || IsShowRedPoint(dbId);
    }

    /// <summary>
    /// CanShowRedPoint uses this six-id set to decide when IsShowRedPoint is consulted.
    /// </summary>
    public static bool IsExpQuan(int goodsId)
    {
        return goodsId == 6602 || goodsId == 6603 || goodsId == 6604 || goodsId == 6605 || goodsId == 6606 || goodsId == 6607;
    }

    /// <summary>
    /// Scans every row in order, taking ID as the inclusive lowest level and MaxLevel as the
    /// inclusive highest. The first row containing lv wins, so list order settles overlapping rows.
    /// Example: rows 1-99 and 100-199 return the second row for lv 100. Returns null when no row
    /// covers lv.
    /// </summary>
    public static ZhuanShengAddPointVO GetZhuanShengAddPointDataByLv(int lv)
    {
        ListView<ZhuanShengAddPointVO> allData = ZhuanShengAddPointVO.GetAllData();
        for (int i = 0; i < allData.Count; i++)
        {
            int minLevel = allData[i].ID;
            int maxLevel = allData[i].MaxLevel;
            if (lv >= minLevel && lv <= maxLevel)
                return allData[i];
        }
        return null;
    }

    /// <summary>
    /// Only the first entry whose Id equals dbId changes, and its Forge_level is reset to 0 along
    /// with the new awaken level. Nothing happens when the role data or its list is missing or no
    /// entry matches.
    /// </summary>
    public static void SetGoodsDataAwakenLevelInBag(long dbId, int awakenLevel)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.GoodsDataList == null)
            return;

        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            GoodsData goodsData = Global.Data.roleData.GoodsDataList[i];
            if (goodsData.Id == dbId)
            {
                Global.Data.roleData.GoodsDataList[i].EquipAwakeLevel = awakenLevel;
                Global.Data.roleData.GoodsDataList[i].Forge_level = 0;
                break;
            }
        }
    }

    /// <summary>
    /// Checks the item's requirements in this order: occupation, sex, PK points, mount level,
    /// attributes, then the HP/MP and SUB_ZUIEZHI hints. It returns false at the first failure.
    /// Pass gVO to skip the config lookup. isShowMessage off silences the hints as errHint does;
    /// isCheckPlayZone refuses goods the current map does not allow, ignoreCoolTime off refuses
    /// goods still cooling down, ignoreLevel skips the level requirement.
    /// </summary>
    public static bool CanUseGoods(int goodsID, bool errHint = true, bool jugeOccupation = true, bool jugeAttr = true, GoodVO gVO = null,
            bool ignoreLevel = false, bool ignoreCoolTime = true, bool isShowMessage = true, bool isCheckPlayZone = false)
    {
        // Folding isShowMessage in here means every later check of errHint, including the HP/MP
        // block, also honours isShowMessage.
        errHint = errHint && isShowMessage;
        GoodVO goodVO = gVO;
        if (goodVO == null)
            goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVO == null)
            return false;

        // This map check runs before the cooldown and before any of the item's own requirements.
        if (isCheckPlayZone && !Global.Data.GameScene.CurrentMapData.CanMapUseGoods(goodsID))
        {
            if (errHint)
                Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGWUFA2136"));
            return false;
        }

        // ignoreCoolTime defaults to true, so the cooldown counts only when a caller passes false,
        // and this refusal shows no hint.
        if (!ignoreCoolTime && GoodsCoolDown(goodsID))
            return false;

        string title = goodVO.Title;
        Occupation occupation = goodVO.ToOccupation;
        string execMagic = goodVO.ExecMagic;

        // ConfigSystemParam.JugeOccupationGoodsID can switch the check back on for an id even when
        // the caller passed false.
        if (!jugeOccupation)
            jugeOccupation = ConfigSystemParam.JugeOccupationGoodsID(goodsID);

        // A ToOccupation of -1 or lower means the item has no occupation requirement.
        if (jugeOccupation && (int)occupation > -1 && !IsCurrentOccupationEquip(goodVO))
        {
            if (errHint)
                Super.HintMainText(Server.Tools.StringUtil.substitute(Localization.Get("STR_ZHIYEBUDUIYINGBU2123"), new object[0]), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return false;
        }

        if (goodVO.ToSex != -1 && goodVO.ToSex != Global.Data.roleData.RoleSex)
        {
            if (errHint)
                Super.HintMainText(Server.Tools.StringUtil.substitute(Localization.Get("STR_XINGBIEBUDUIYINGBU2124"), new object[0]), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return false;
        }

        // Any ExecMagic starting with SUB_PKZHI requires a positive PKPoint.
        if (goodVO.ExecMagic.StartsWith("SUB_PKZHI") && Global.Data.roleData.PKPoint <= 0)
        {
            if (errHint)
                Super.HintMainText(Localization.Get("STR_DANGQIANBAOLIZHIWEI127"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return false;
        }

        // Mount equipment compares ToLevel with the mount's level, not the role's, and both
        // refusals here are silent.
        if (EquipManager.IsMountEquip(goodVO))
        {
            if (Global.Data.roleData.mountsDataV2 == null)
                return false;
            if (Global.Data.roleData.mountsDataV2.Level < goodVO.ToLevel)
                return false;
        }

        // CanUseGoodsAttr runs before jugeAttr is tested, so its hints still appear when jugeAttr
        // is false, but its result is then ignored. It is passed null, so it looks the config up
        // again.
        if (!CanUseGoodsAttr(goodsID, errHint, null, ignoreLevel) && jugeAttr)
            return false;

        // The HP/MP and SUB_ZUIEZHI refusals sit inside this block. With errHint or isShowMessage
        // false they are not checked, and the method goes straight to true.
        if (errHint)
        {
            string lifeGoodsIds = ConfigSystemParam.GetSystemParamByName("AutoAddLifeVGoodsIDs", true);
            string magicGoodsIds = ConfigSystemParam.GetSystemParamByName("AutoAddMagicVGoodsIDs", true);
            bool isLifeGoods = lifeGoodsIds.IndexOf(goodsID.ToString()) != -1;
            bool isMagicGoods = magicGoodsIds.IndexOf(goodsID.ToString()) != -1;

            // An item listed for both life and magic is refused only when both nested conditions
            // hold, and it gets a single hint.
            if (isLifeGoods && isMagicGoods)
            {
                if (Global.Data.roleData.NewLifeV >= Global.Data.roleData.NewMaxLifeV || Global.Data.roleData.NewLifeV <= 0L)
                {
                    if (Global.Data.roleData.MagicV >= Global.Data.roleData.MaxMagicV || Global.Data.roleData.NewLifeV <= 0L)
                    {
                        Super.HintMainText(Localization.Get("STR_NINDANGQIANDEZHUANGTAI2126"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return false;
                    }
                }
            }
            else
            {
                // An item in just one list is refused when the value it refills is already at its
                // maximum, or when life is zero or below.
                if (isLifeGoods)
                {
                    if (Global.Data.roleData.NewLifeV >= Global.Data.roleData.NewMaxLifeV || Global.Data.roleData.NewLifeV <= 0L)
                    {
                        Super.HintMainText(Localization.Get("STR_NINDANGQIANDEZHUANGTAI2127"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return false;
                    }
                }
                if (isMagicGoods)
                {
                    if (Global.Data.roleData.MagicV >= Global.Data.roleData.MaxMagicV || Global.Data.roleData.NewLifeV <= 0L)
                    {
                        Super.HintMainText(Localization.Get("STR_NINDANGQIANDEZHUANGTAI2128"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return false;
                    }
                }
            }

            // Unlike the other hints, this refusal goes to the game info box and names the item's
            // title.
            if (execMagic.IndexOf("SUB_ZUIEZHI") != -1 && Global.Data.roleData.PKValue <= 0)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, Server.Tools.StringUtil.substitute(Localization.Get("STR_ZUIEZHIYIJINGWEI2130"), new object[] { title }), 0, -1, -1, 0, 10000);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks run in order: ToType and ToTypeProperty through CanUseGoodsByExtraTypeProperty, then
    /// sex, then level, then four base attributes for categories 0 to 32. It returns false at the
    /// first failure and shows a hint only when errHint is true.
    /// </summary>
    public static bool CanUseGoodsAttr(int goodsID, bool errHint, GoodVO gVO = null, bool ignoreLevel = false)
    {
        GoodVO goodVO = gVO;
        if (goodVO == null)
            goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVO == null)
            return false;

        int categoriy = goodVO.Categoriy;
        int toLevel = goodVO.ToLevel;
        int toSex = goodVO.ToSex;
        string toType = goodVO.ToType;
        // ToTypeProperty is passed on in its string form.
        string toTypeProperty = goodVO.ToTypeProperty.ToString();

        if (!CanUseGoodsByExtraTypeProperty(toType, toTypeProperty, errHint))
            return false;

        if (toSex >= 0 && Global.Data.roleData.RoleSex != toSex)
        {
            if (errHint)
                Super.HintMainText(Server.Tools.StringUtil.substitute(Localization.Get("STR_XINGBIEBUDUIYINGBU2124"), new object[0]), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return false;
        }

        // Categories 301 and 302, and a negative ToLevel, skip the level requirement. Example:
        // ToLevel 80 fails at role level 79 and passes at 80.
        if (!ignoreLevel && categoriy != 301 && categoriy != 302 && toLevel >= 0 && Global.Data.roleData.Level < toLevel)
        {
            if (errHint)
                Super.HintMainText(string.Format(Localization.Get("STR_DENGJIDADAOJICAI77"), toLevel), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return false;
        }

        // The casts truncate the current property values before comparing, so 9.9 counts as 9
        // against a requirement of 10.
        if (categoriy >= 0 && categoriy < 33)
        {
            if ((int)Global.GetCurrentRoleProp(6, 0) < goodVO.Strength)
            {
                if (errHint)
                    Super.HintMainText(Server.Tools.StringUtil.substitute(Localization.Get("STR_NINDANGQIANDELILIANG2132"), new object[0]), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return false;
            }
            if ((int)Global.GetCurrentRoleProp(6, 1) < goodVO.Intelligence)
            {
                if (errHint)
                    Super.HintMainText(Server.Tools.StringUtil.substitute(Localization.Get("STR_NINDANGQIANDEZHILI2133"), new object[0]), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return false;
            }
            if ((int)Global.GetCurrentRoleProp(6, 2) < goodVO.Dexterity)
            {
                if (errHint)
                    Super.HintMainText(Server.Tools.StringUtil.substitute(Localization.Get("STR_NINDANGQIANDEMINJIE2134"), new object[0]), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return false;
            }
            if ((int)Global.GetCurrentRoleProp(6, 3) < goodVO.Constitution)
            {
                if (errHint)
                    Super.HintMainText(Server.Tools.StringUtil.substitute(Localization.Get("STR_NINDANGQIANDETILI2135"), new object[0]), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The builders below set Endtime to ConstGoodsEndTime, so their records count as unlimited
    /// unless a caller passes other times to GetDummyGoodsDataMu.
    /// </summary>
    public static bool IsTimeLimitGoods(GoodsData goodsData)
    {
        if (string.IsNullOrEmpty(goodsData.Endtime))
            return false;
        if (DateTimeEqual(goodsData.Endtime, ConstGoodsEndTime))
            return false;
        return true;
    }

    public static bool IsGoodsTimeOver(GoodsData goodsData)
    {
        if (!IsTimeLimitGoods(goodsData))
            return false;

        // If Endtime fails to parse, endTicks stays 0 and any current time counts as over.
        long nowTicks = Global.GetCorrectDateTime().Ticks;
        long endTicks = 0L;
        DateTime endTime;
        if (DateTime.TryParse(goodsData.Endtime, out endTime))
            endTicks = endTime.Ticks;

        return nowTicks >= endTicks;
    }

    /// <summary>
    /// Builds an unowned placeholder with Id -1 and Using -1 from the config entry, or returns null
    /// when the id has no config. GCount is the config UsingNum raised to at least 1.
    /// </summary>
    public static GoodsData GetDummyGoodsData(int goodsID)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodVO == null)
            return null;

        GoodsData goodsData = new GoodsData();
        goodsData.Id = -1L;
        goodsData.GoodsID = goodsID;
        goodsData.Using = -1;
        goodsData.Forge_level = 0;
        goodsData.Starttime = ConstGoodsEndTime;
        goodsData.Endtime = ConstGoodsEndTime;
        goodsData.Site = 0;
        goodsData.Quality = 0;
        goodsData.Props = string.Empty;
        goodsData.GCount = Math.Max(1, goodVO.UsingNum);
        goodsData.Binding = 0;
        goodsData.Jewellist = string.Empty;
        goodsData.BagIndex = 0;
        goodsData.AddPropIndex = 0;
        goodsData.BornIndex = 0;
        goodsData.Lucky = 0;
        goodsData.Strong = 0;
        goodsData.ExcellenceInfo = 0;
        goodsData.AppendPropLev = 0;
        goodsData.ChangeLifeLevForEquip = 0;
        goodsData.ExcellenceDic = new Dictionary<long, double>();
        return goodsData;
    }

    /// <summary>
    /// Makes no config lookup, so any id is accepted. Using is 0, and GCount is taken as given,
    /// even zero or negative.
    /// </summary>
    public static GoodsData GetDummyGoodsDataEx(int goodsID, int forgeLevel, int quality, int binding, int gcount, int bornIndex)
    {
        GoodsData goodsData = new GoodsData();
        goodsData.Id = -1L;
        goodsData.GoodsID = goodsID;
        goodsData.Using = 0;
        goodsData.Forge_level = forgeLevel;
        goodsData.Starttime = ConstGoodsEndTime;
        goodsData.Endtime = ConstGoodsEndTime;
        goodsData.Site = 0;
        goodsData.Quality = quality;
        goodsData.Props = string.Empty;
        goodsData.GCount = gcount;
        goodsData.Binding = binding;
        goodsData.Jewellist = string.Empty;
        goodsData.BagIndex = 0;
        goodsData.SaleMoney1 = 0;
        goodsData.SaleYuanBao = 0;
        goodsData.SaleYinPiao = 0;
        goodsData.AddPropIndex = 0;
        goodsData.BornIndex = bornIndex;
        goodsData.Lucky = 0;
        goodsData.Strong = 0;
        goodsData.ExcellenceInfo = 0;
        goodsData.AppendPropLev = 0;
        goodsData.ChangeLifeLevForEquip = 0;
        goodsData.ExcellenceDic = new Dictionary<long, double>();
        return goodsData;
    }

    /// <summary>
    /// Builds a placeholder from explicit enhancement values. When zhuoyueIndex names an
    /// EquipeDropVO, that drop config also fills Jewellist, nIdentified and ExcellenceDic.
    /// nIdentified starts at 1 and changes only from config. It returns null only when the drop
    /// entry exists but the goods id has no GoodVO.
    /// </summary>
    public static GoodsData GetDummyGoodsDataMu(int goodsID, int forgeLevel = 0, int zhuijiaLevel = 0, int zhuoyueIndex = 0, int lucky = 0, int binding = 0, int gcount = 0, int zhuanshengLevel = 0, List<long> washProps = null, string startTime = ConstGoodsEndTime, string endTime = ConstGoodsEndTime)
    {
        GoodsData goodsData = new GoodsData();
        goodsData.Id = -1L;
        goodsData.GoodsID = goodsID;
        goodsData.Using = -1;
        goodsData.Starttime = startTime;
        goodsData.Endtime = endTime;
        goodsData.Site = 0;
        goodsData.Props = string.Empty;
        goodsData.Jewellist = string.Empty;
        goodsData.BagIndex = 0;
        goodsData.SaleMoney1 = 0;
        goodsData.SaleYuanBao = 0;
        goodsData.SaleYinPiao = 0;
        goodsData.AddPropIndex = 0;
        goodsData.Strong = 0;
        goodsData.Forge_level = forgeLevel;
        goodsData.ExcellenceInfo = zhuoyueIndex;
        goodsData.AppendPropLev = zhuijiaLevel;
        goodsData.Lucky = lucky;
        goodsData.Binding = binding;
        goodsData.GCount = gcount;
        goodsData.ChangeLifeLevForEquip = zhuanshengLevel;
        goodsData.WashProps = washProps;
        goodsData.nIdentified = 1;

        string jewelList = string.Empty;
        Dictionary<long, double> excellenceDic = new Dictionary<long, double>();
        // Both 0 and -1 mean no drop entry, and the record keeps an empty Jewellist and
        // ExcellenceDic.
        if (zhuoyueIndex != 0 && zhuoyueIndex != -1)
        {
            EquipeDropVO dropVO = ConfigVO<EquipeDropVO>.Instance.GetData(zhuoyueIndex);
            if (dropVO != null)
            {
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                if (goodVO == null)
                    return null;

                // Only a single-entry TrenchNumDir is used. Its key is the slot count, and each
                // slot takes the key of a single-entry TrenchTypeDir. Example: keys 3 and 5 give
                // "5|5|5". The break stops after that one entry.
                if (dropVO.TrenchNumDir != null && dropVO.TrenchNumDir.Count == 1)
                {
                    foreach (KeyValuePair<int, float> trenchNum in dropVO.TrenchNumDir)
                    {
                        for (int n = 0; n < trenchNum.Key; n++)
                        {
                            if (dropVO.TrenchTypeDir.Count == 1)
                            {
                                foreach (KeyValuePair<int, float> trenchType in dropVO.TrenchTypeDir)
                                {
                                    jewelList += trenchType.Key + "|";
                                }
                            }
                        }
                        break;
                    }
                    // Removes the trailing separator the loop leaves.
                    if (!string.IsNullOrEmpty(jewelList))
                        jewelList = jewelList.Substring(0, jewelList.Length - 1);
                }

                // The only value of IsIdentifiedDir becomes the identification flag.
                if (dropVO.IsIdentifiedDir != null && dropVO.IsIdentifiedDir.Count == 1)
                {
                    int[] identified = new int[dropVO.IsIdentifiedDir.Values.Count];
                    dropVO.IsIdentifiedDir.Values.CopyTo(identified, 0);
                    if (identified.Length == 1)
                        goodsData.nIdentified = identified[0];
                }

                // The single key of ExcellenceNumDir is the expected property count. Properties
                // are filled only when PropertyTypeChanceDir has exactly that many entries,
                // otherwise ExcellenceDic stays empty.
                if (dropVO.ExcellenceNumDir != null && dropVO.ExcellenceNumDir.Count == 1)
                {
                    int[] excellenceNums = new int[dropVO.ExcellenceNumDir.Keys.Count];
                    dropVO.ExcellenceNumDir.Keys.CopyTo(excellenceNums, 0);
                    if (excellenceNums.Length == 1)
                    {
                        int excellenceNum = excellenceNums[0];
                        if (dropVO.PropertyTypeChanceDir != null && dropVO.PropertyTypeChanceDir.Count == excellenceNum)
                        {
                            foreach (KeyValuePair<int, float> propType in dropVO.PropertyTypeChanceDir)
                            {
                                int propId = propType.Key;
                                ExcellentPropVO propVO = ConfigVO<ExcellentPropVO>.Instance.GetData(propId);
                                if (propVO == null)
                                    continue;

                                // A property is skipped unless it has exactly one chance entry.
                                // That entry's key is stored under CreateExcellentStoreKey's key,
                                // and a repeated store key keeps the first value.
                                Dictionary<float, float> chanceDir = propVO.OnePropertyChanceDir;
                                if (chanceDir == null || chanceDir.Count != 1)
                                    continue;

                                foreach (KeyValuePair<float, float> chance in chanceDir)
                                {
                                    long storeKey = CreateExcellentStoreKey(propId, propVO.key);
                                    if (!excellenceDic.ContainsKey(storeKey))
                                    {
                                        excellenceDic.Add(storeKey, chance.Key);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        goodsData.ExcellenceDic = excellenceDic;
        goodsData.Jewellist = jewelList;
        return goodsData;
    }

    /// <summary>
    /// Repeats the drop-config block of GetDummyGoodsDataMu on an existing record, using its
    /// ExcellenceInfo and GoodsID. It replaces ExcellenceDic and Jewellist, so a change to either
    /// rule must be made in both places.
    /// </summary>
    public static void SetExcellenceDic(GoodsData goodsData)
    {
        string jewelList = string.Empty;
        Dictionary<long, double> excellenceDic = new Dictionary<long, double>();
        if (goodsData.ExcellenceInfo != 0 && goodsData.ExcellenceInfo != -1)
        {
            EquipeDropVO dropVO = ConfigVO<EquipeDropVO>.Instance.GetData(goodsData.ExcellenceInfo);
            if (dropVO != null)
            {
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                // Returning here leaves ExcellenceDic and Jewellist as they were, not emptied.
                if (goodVO == null)
                    return;

                if (dropVO.TrenchNumDir != null && dropVO.TrenchNumDir.Count == 1)
                {
                    foreach (KeyValuePair<int, float> trenchNum in dropVO.TrenchNumDir)
                    {
                        for (int n = 0; n < trenchNum.Key; n++)
                        {
                            if (dropVO.TrenchTypeDir.Count == 1)
                            {
                                foreach (KeyValuePair<int, float> trenchType in dropVO.TrenchTypeDir)
                                {
                                    jewelList += trenchType.Key + "|";
                                }
                            }
                        }
                        break;
                    }
                    if (!string.IsNullOrEmpty(jewelList))
                        jewelList = jewelList.Substring(0, jewelList.Length - 1);
                }

                if (dropVO.IsIdentifiedDir != null && dropVO.IsIdentifiedDir.Count == 1)
                {
                    int[] identified = new int[dropVO.IsIdentifiedDir.Values.Count];
                    dropVO.IsIdentifiedDir.Values.CopyTo(identified, 0);
                    if (identified.Length == 1)
                        goodsData.nIdentified = identified[0];
                }

                if (dropVO.ExcellenceNumDir != null && dropVO.ExcellenceNumDir.Count == 1)
                {
                    int[] excellenceNums = new int[dropVO.ExcellenceNumDir.Keys.Count];
                    dropVO.ExcellenceNumDir.Keys.CopyTo(excellenceNums, 0);
                    if (excellenceNums.Length == 1)
                    {
                        int excellenceNum = excellenceNums[0];
                        if (dropVO.PropertyTypeChanceDir != null && dropVO.PropertyTypeChanceDir.Count == excellenceNum)
                        {
                            foreach (KeyValuePair<int, float> propType in dropVO.PropertyTypeChanceDir)
                            {
                                int propId = propType.Key;
                                ExcellentPropVO propVO = ConfigVO<ExcellentPropVO>.Instance.GetData(propId);
                                if (propVO == null)
                                    continue;

                                Dictionary<float, float> chanceDir = propVO.OnePropertyChanceDir;
                                if (chanceDir == null || chanceDir.Count != 1)
                                    continue;

                                foreach (KeyValuePair<float, float> chance in chanceDir)
                                {
                                    long storeKey = CreateExcellentStoreKey(propId, propVO.key);
                                    if (!excellenceDic.ContainsKey(storeKey))
                                    {
                                        excellenceDic.Add(storeKey, chance.Key);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        goodsData.ExcellenceDic = excellenceDic;
        goodsData.Jewellist = jewelList;
    }

    /// <summary>
    /// Shares GetDummyGoodsData's null return for an id without config, then marks the record Using
    /// 1 with the given forge level and bag index.
    /// </summary>
    public static GoodsData GetFakeEquipGoodsData(int goodsID, int forge_Level = 0, int bagIndex = 0)
    {
        GoodsData goodsData = GetDummyGoodsData(goodsID);
        if (goodsData == null)
            return null;

        goodsData.Forge_level = forge_Level;
        goodsData.Using = 1;
        goodsData.BagIndex = bagIndex;
        return goodsData;
    }

    /// <summary>
    /// Each '|' item reads "count,goodsId,ratio,binding,forge,lucky,append,excellence". Missing
    /// trailing fields keep GoodsData defaults, empty items are skipped, and null input gives an
    /// empty list. Negative count, forge, lucky, append and excellence values become 0. Non-numeric
    /// fields throw from Parse.
    /// </summary>
    public static ListView<GoodsData> ParseRandomGoodsData(string value)
    {
        ListView<GoodsData> list = new ListView<GoodsData>();
        if (value == null)
            return list;

        string[] items = value.Split('|');
        for (int i = 0; i < items.Length; i++)
        {
            string item = items[i];
            if (string.IsNullOrEmpty(item))
                continue;

            string[] fields = item.Split(',');
            GoodsData goodsData = new GoodsData();
            if (fields.Length > 0)
            {
                int count = int.Parse(fields[0]);
                goodsData.GCount = count > 0 ? count : 0;
            }
            if (fields.Length > 1)
            {
                goodsData.GoodsID = int.Parse(fields[1]);
            }
            if (fields.Length > 2)
            {
                // The third field is a fraction scaled by 10000 and truncated, so "0.25" gives
                // 2500.
                goodsData.NeedCount = (int)(10000f * float.Parse(fields[2]));
            }
            if (fields.Length > 3)
            {
                goodsData.Binding = int.Parse(fields[3]);
            }
            if (fields.Length > 4)
            {
                int forgeLevel = int.Parse(fields[4]);
                goodsData.Forge_level = forgeLevel > 0 ? forgeLevel : 0;
            }
            if (fields.Length > 5)
            {
                int lucky = int.Parse(fields[5]);
                goodsData.Lucky = lucky > 0 ? lucky : 0;
            }
            if (fields.Length > 6)
            {
                int appendPropLev = int.Parse(fields[6]);
                goodsData.AppendPropLev = appendPropLev > 0 ? appendPropLev : 0;
            }
            if (fields.Length > 7)
            {
                int excellenceInfo = int.Parse(fields[7]);
                goodsData.ExcellenceInfo = excellenceInfo > 0 ? excellenceInfo : 0;
            }
            list.Add(goodsData);
        }
        return list;
    }

    /// <summary>
    /// Unlike ParseRandomGoodsData, null or empty input returns null, not an empty list. Each item
    /// goes through Parse with isNeed, and null results and entries that list.Contains already
    /// finds are skipped.
    /// </summary>
    public static ListView<GoodsData> ParseList(string goodArrayStr, bool isNeed = false)
    {
        ListView<GoodsData> list = new ListView<GoodsData>();
        if (string.IsNullOrEmpty(goodArrayStr))
            return null;

        string[] items = goodArrayStr.Split('|');
        for (int i = 0; i < items.Length; i++)
        {
            if (string.IsNullOrEmpty(items[i]))
                continue;

            GoodsData goodsData = Parse(items[i], isNeed);
            if (goodsData != null && !list.Contains(goodsData))
                list.Add(goodsData);
        }
        return list;
    }

    /// <summary>
    /// The string's field order differs from the parameter order, and fewer than seven fields
    /// return null. Example: "100,2,1,5,3,0,7" gives GoodsID 100, GCount 2, Binding 1, Forge_level
    /// 5, AppendPropLev 3, Lucky 0 and ExcellenceInfo 7.
    /// </summary>
    public static GoodsData GetDummyGoodsData(string value)
    {
        string[] fields = value.Split(',');
        if (fields.Length >= 7)
        {
            return GetDummyGoodsDataMu(int.Parse(fields[0]), int.Parse(fields[3]), int.Parse(fields[4]), int.Parse(fields[6]), int.Parse(fields[5]), int.Parse(fields[2]), int.Parse(fields[1]), 0, null, ConstGoodsEndTime, ConstGoodsEndTime);
        }
        return null;
    }

    /// <summary>
    /// Each '|' item is added as returned, so an item with fewer than seven fields puts a null
    /// entry in the list. Empty input returns null.
    /// </summary>
    public static List<GoodsData> GetDummyGoodsDataList(string value)
    {
        if (string.IsNullOrEmpty(value))
            return null;

        string[] items = value.Split('|');
        List<GoodsData> list = new List<GoodsData>();
        for (int i = 0; i < items.Length; i++)
        {
            list.Add(GetDummyGoodsData(items[i]));
        }
        return list;
    }

    /// <summary>
    /// Copies most fields into a new record but resets Id, Using and both times. Quality, BornIndex
    /// and nIdentified are not copied. WashProps and ExcellenceDic are shared with the source, so
    /// changing their contents changes both records.
    /// </summary>
    public static GoodsData CloneGoodsData(GoodsData gd)
    {
        GoodsData goodsData = new GoodsData();
        goodsData.Id = -1L;
        goodsData.GoodsID = gd.GoodsID;
        goodsData.Using = -1;
        goodsData.Starttime = ConstGoodsEndTime;
        goodsData.Endtime = ConstGoodsEndTime;
        goodsData.Site = gd.Site;
        goodsData.Props = gd.Props;
        goodsData.Jewellist = gd.Jewellist;
        goodsData.BagIndex = gd.BagIndex;
        goodsData.SaleMoney1 = gd.SaleMoney1;
        goodsData.SaleYuanBao = gd.SaleYuanBao;
        goodsData.SaleYinPiao = gd.SaleYinPiao;
        goodsData.AddPropIndex = gd.AddPropIndex;
        goodsData.Strong = gd.Strong;
        goodsData.Forge_level = gd.Forge_level;
        goodsData.AppendPropLev = gd.AppendPropLev;
        goodsData.ExcellenceInfo = gd.ExcellenceInfo;
        goodsData.Lucky = gd.Lucky;
        goodsData.Binding = gd.Binding;
        goodsData.GCount = gd.GCount;
        goodsData.ChangeLifeLevForEquip = gd.ChangeLifeLevForEquip;
        goodsData.WashProps = gd.WashProps;
        goodsData.ExcellenceDic = gd.ExcellenceDic;
        goodsData.flagType = gd.flagType;
        goodsData.EquipAwakeLevel = gd.EquipAwakeLevel;
        return goodsData;
    }

    /// <summary>
    /// Builds items through GetBaoShiDataByID only for entries that parse to 10 or more. Smaller
    /// values, empty entries and null results are skipped, and empty input returns null.
    /// </summary>
    public static List<GoodsData> GetBaoShiDataList(string gemList)
    {
        if (string.IsNullOrEmpty(gemList))
            return null;

        List<GoodsData> list = new List<GoodsData>();
        string[] gems = gemList.Split('|');
        for (int i = 0; i < gems.Length; i++)
        {
            string gem = gems[i];
            if (string.IsNullOrEmpty(gem))
                continue;

            if (long.Parse(gem) >= 10L)
            {
                GoodsData goodsData = GetBaoShiDataByID(long.Parse(gem), true, string.Empty, -1);
                if (goodsData != null)
                    list.Add(goodsData);
            }
        }
        return list;
    }
}
