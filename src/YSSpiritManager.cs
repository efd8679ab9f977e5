/*
 * Caches each element's jieshu and totalLevel as received from the server and decides from config
 * tables, owned goods and owned JinBi whether an element can level up or grade up. The Request
 * methods send commands. The Respond methods deserialize the reply, update the static list
 * mElementSpriteDataList, refresh the YSSpirit activity tip and pass the new values to any open
 * YSSpirit windows. CanLevelUp and CanGradeUp wrap private condition getters that stop at the
 * first unmet requirement, and can optionally show a guide or hint for it. The Boss element reads
 * the ShengLing tables and every other element reads the JiChuLing tables. Until a list response
 * has filled the cache, every check finds no data and returns false or None.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using Mellalia.Contract.Data;
using Mellalia.Contract;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;

public class YSSpiritManager
{
    /// <summary>
    /// Each value doubles as an element ID, because SpiritTypeToElementID and ElementIDToSpiritType
    /// are plain casts. Element ID 6 therefore takes every Boss branch, and any other ID, including
    /// one with no named value, takes the JiChuLing branches.
    /// </summary>
    public enum YSSpiritType
    {
        Huo = 1,
        Shui = 2,
        Feng = 3,
        Tu = 4,
        Lei = 5,
        Boss = 6,
    }

    /// <summary>
    /// 升级/进阶 判断条件
    /// </summary>
    public enum LevelUpCondition
    {
        /// <summary>
        /// Values after OK number on from 1. None means no cached record exists for the element.
        /// </summary>
        OK = 0,
        MoneyLimit,
        GoodsLimit,
        LevelLimit,
        None
    }

    public enum GradeUpCondition
    {
        OK = 0,
        MoneyLimit,
        GoodsLimit,
        LevelLimit,
        GradeLimit,
        /// <summary>
        /// Returned only on the Boss path, when some other element's jieshu is below the next grade
        /// row's JiChuLingXianZhi. The param then carries that threshold for the hint text.
        /// </summary>
        OtherGradeLimit,//需要其他系升阶
        None
    }

    /// <summary>
    /// 升级或进阶
    /// </summary>
    public enum UpgradType
    {
        /// <summary>
        /// Cast to int and sent as the Type field of ElementSpriteUpgradeReqProto.
        /// </summary>
        LevelUp = 1,//基础等级升级，元素等级升级，属性加成信物等级升级
        GradeUp = 2//进阶
    }

    /// <summary>
    /// Stays null until the first list response or the first ModifyOrAddElementSpriteData call.
    /// Every lookup is a linear scan returning the first record with a matching elementId.
    /// </summary>
    private static List<ElementSpriteData> mElementSpriteDataList;

    #region 判断

    /// <summary>
    /// Checks run in a fixed order and the first failure is returned: cached data exists,
    /// totalLevel is below the cap for the current jieshu, every material is owned, then enough
    /// JinBi. On GoodsLimit, param holds the missing goods ID; on MoneyLimit, it holds the JinBi
    /// cost type as a boxed int. On all other results it stays null.
    /// </summary>
    private static LevelUpCondition GetLevelUpCondition(int elementID, out object param)
    {
        // Reset first so that every early return leaves param null unless a goods or money failure
        // fills it.
        param = null;
        ElementSpriteData elementData = GetElementData(elementID);
        if (elementData == null)
        {
            return LevelUpCondition.None;
        }

        YSSpiritType spiritType = ElementIDToSpiritType(elementID);
        if (spiritType == YSSpiritType.Boss)
        {
            //是否已达升级上线
            int totalMaxLv = ShengLingLevelUpVO.GetMaxLvByGrade(elementData.jieshu);
            // Strictly below the cap. If GetMaxLvByGrade returns 20 for the current jieshu,
            // totalLevel 19 passes and totalLevel 20 returns LevelLimit.
            bool belowLevelCap = elementData.totalLevel < totalMaxLv;
            if (!belowLevelCap)
            {
                return LevelUpCondition.LevelLimit;
            }

            //材料是否足够
            bool enoughMaterial = true;
            // The cost of the next level-up is read from the row for the level being reached. At
            // totalLevel 7, the row for ID 8 is used.
            ShengLingLevelUpVO upVO = ShengLingLevelUpVO.GetDataByID(elementData.totalLevel + 1);
            if (upVO != null)
            {
                // CaiLiaoCost is parsed into goods entries. Each entry's required GCount is
                // compared with the total the player owns of that goods ID.
                List<GoodsData> caiLiaoList = UIHelper.ParseRewardGoodsListBeautifu(upVO.CaiLiaoCost, true, 0, int.MaxValue);
                if (caiLiaoList != null)
                {
                    for (int i = 0; i < caiLiaoList.Count; i++)
                    {
                        int totalCount = GoodsManager.GetTotalGoodsCountByID(caiLiaoList[i].GoodsID);
                        // Overwritten on each pass, but a shortfall returns at once, so the loop
                        // ends only when every entry is covered.
                        enoughMaterial = totalCount >= caiLiaoList[i].GCount;
                        if (!enoughMaterial)
                        {
                            param = caiLiaoList[i].GoodsID;
                            return LevelUpCondition.GoodsLimit;
                        }
                    }
                }
            }

            //金币是否足够
            long ownMoney = AldaRix.GameEngine.Logic.Global.GetRoleOwnNumByCostType((int)AldaRix.GameEngine.CostType.JinBi);
            // Only JinBi is checked. Owning exactly JinBiCost is enough.
            if (ownMoney < upVO.JinBiCost)
            {
                param = (int)AldaRix.GameEngine.CostType.JinBi;
                return LevelUpCondition.MoneyLimit;
            }

            return LevelUpCondition.OK;
        }
        else
        {
            //是否已达升级上线
            int totalMaxLv = JiChuLingLevelUpVO.GetMaxLvByGrade(elementData.jieshu);
            // Same steps as the Boss branch, but using the JiChuLing level table for both the cap
            // and the costs.
            bool belowLevelCap = elementData.totalLevel < totalMaxLv;
            if (!belowLevelCap)
            {
                return LevelUpCondition.LevelLimit;
            }

            //材料是否足够
            bool enoughMaterial = true;
            // As in the Boss branch, the row is looked up by totalLevel + 1, so it holds the cost
            // to reach the next level.
            JiChuLingLevelUpVO upVO = JiChuLingLevelUpVO.GetDataByID(elementData.totalLevel + 1);
            if (upVO != null)
            {
                List<GoodsData> caiLiaoList = UIHelper.ParseRewardGoodsListBeautifu(upVO.CaiLiaoCost, true, 0, int.MaxValue);
                if (caiLiaoList != null)
                {
                    for (int i = 0; i < caiLiaoList.Count; i++)
                    {
                        int totalCount = GoodsManager.GetTotalGoodsCountByID(caiLiaoList[i].GoodsID);
                        enoughMaterial = totalCount >= caiLiaoList[i].GCount;
                        if (!enoughMaterial)
                        {
                            param = caiLiaoList[i].GoodsID;
                            return LevelUpCondition.GoodsLimit;
                        }
                    }
                }
            }

            //金币是否足够
            long ownMoney = AldaRix.GameEngine.Logic.Global.GetRoleOwnNumByCostType((int)AldaRix.GameEngine.CostType.JinBi);
            if (ownMoney < upVO.JinBiCost)
            {
                param = (int)AldaRix.GameEngine.CostType.JinBi;
                return LevelUpCondition.MoneyLimit;
            }

            return LevelUpCondition.OK;
        }
    }

    /// <summary>
    /// 材料是否足够
    /// 1、判断总等级是否已达上限
    /// 2、根据下一级升级消耗，判断材料和金币是否足够
    /// </summary>
    /// <param name="elementID">元素ID</param>
    /// <param name="showHint">是否提示</param>
    /// <returns></returns>
    public static bool CanLevelUp(int elementID, bool showHint = false)
    {
        // With showHint false this is a pure check that shows no window; CheckRedPoint calls it
        // that way.
        object param = null;
        LevelUpCondition levelUpCondition = GetLevelUpCondition(elementID, out param);
        if (showHint)
        {
            switch (levelUpCondition)
            {
                case LevelUpCondition.OK:
                    break;
                case LevelUpCondition.MoneyLimit:
                    if (param != null)
                    {
                        // Unboxes the int stored by GetLevelUpCondition. That method only ever
                        // stores the JinBi cost type, so only the first branch below is reached
                        // from it.
                        int moneyType = (int)param;
                        AldaRix.GameEngine.CostType costType = (AldaRix.GameEngine.CostType)moneyType;
                        if (costType == AldaRix.GameEngine.CostType.JinBi || costType == AldaRix.GameEngine.CostType.BJinBi)
                        {
                            AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                        }
                        else if (costType == AldaRix.GameEngine.CostType.YuanBao || costType == AldaRix.GameEngine.CostType.BYuanBao)
                        {
                            AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                        }
                        else if (costType == AldaRix.GameEngine.CostType.BYuanBao)
                        {
                            AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                        }
                    }
                    break;
                case LevelUpCondition.GoodsLimit:
                    if (param != null)
                    {
                        // The goods ID of the first material that ran short opens that item's
                        // guide window.
                        int goodsID = (int)param;
                        AldaRix.GameFramework.Logic.Super.ShowGuideWindow(goodsID);
                    }
                    break;
                // Reaching the level cap or having no data shows no hint; the caller only receives
                // false.
                case LevelUpCondition.LevelLimit:
                    break;
                case LevelUpCondition.None:
                    break;
            }
        }

        return (levelUpCondition == LevelUpCondition.OK);
    }

    /// <summary>
    /// Order: cached data exists; a next grade row (jieshu + 1) exists; jieshu is below MaxGrade
    /// and equals that row's JieShuXianZhi; the current level equals LevelXianZhi; for Boss only,
    /// every other element has reached JiChuLingXianZhi; materials are owned; JinBi is enough. A
    /// missing next row returns GradeLimit.
    /// </summary>
    private static GradeUpCondition GetGradeUpCondition(int elementID, out object param)
    {
        param = null;
        ElementSpriteData elementData = GetElementData(elementID);
        if (elementData == null)
        {
            return GradeUpCondition.None;
        }

        YSSpiritType spiritType = ElementIDToSpiritType(elementID);

        if (spiritType == YSSpiritType.Boss)
        {
            // The grade-up cost and requirements live in the row for the grade being reached. At
            // jieshu 3, the row for ID 4 is used.
            ShengLingShengJieVO nextGradeVO = ShengLingShengJieVO.GetDataByID(elementData.jieshu + 1);
            int maxGrade = ShengLingShengJieVO.MaxGrade;
            if (nextGradeVO != null)
            {
                // The current level is read back through the row keyed by totalLevel, and its
                // Level field is what gets compared. A missing row counts as level 0.
                ShengLingLevelUpVO curLevelVO = ShengLingLevelUpVO.GetDataByID(elementData.totalLevel);

                //阶数是否已满
                bool gradeAllowed = (elementData.jieshu < maxGrade) && (elementData.jieshu == nextGradeVO.JieShuXianZhi);
                // For example, jieshu 3 with a next row whose JieShuXianZhi is 3 passes, provided
                // 3 is below MaxGrade. Jieshu 2 against that same row returns GradeLimit.
                if (!gradeAllowed)
                {
                    return GradeUpCondition.GradeLimit;
                }

                //等级是否满足
                bool levelReached = ((curLevelVO != null ? curLevelVO.Level : 0) == nextGradeVO.LevelXianZhi);
                // The test is equality, not "at least". With LevelXianZhi 30, level 30 passes,
                // while both 29 and 31 return LevelLimit.
                if (!levelReached)
                {
                    return GradeUpCondition.LevelLimit;
                }

                //其他元素灵进阶是否满足
                var enumerator = YuanSuZhiLingWeiZhiVO.GetEnumrator();
                // Walks every key of the YuanSuZhiLingWeiZhiVO table except this element. The
                // first key with no cached record, or with jieshu below JiChuLingXianZhi, sets the
                // flag and ends the walk.
                bool otherGradeShort = false;
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.Key == elementID)
                    {
                        continue;
                    }

                    ElementSpriteData tempData = GetElementData(enumerator.Current.Key);
                    if (tempData == null)
                    {
                        otherGradeShort = true;
                        break;
                    }

                    if (tempData.jieshu < nextGradeVO.JiChuLingXianZhi)
                    {
                        otherGradeShort = true;
                        break;
                    }
                }

                if (otherGradeShort)
                {
                    // The required jieshu goes to CanGradeUp, which formats it into the localized
                    // hint.
                    param = nextGradeVO.JiChuLingXianZhi;
                    return GradeUpCondition.OtherGradeLimit;//其他系下阶
                }

                //消耗材料是否满足
                bool enoughMaterial = true;
                List<GoodsData> caiLiaoList = UIHelper.ParseRewardGoodsListBeautifu(nextGradeVO.CaiLiaoCost, true, 0, int.MaxValue);
                if (caiLiaoList != null)
                {
                    for (int i = 0; i < caiLiaoList.Count; i++)
                    {
                        int totalCount = GoodsManager.GetTotalGoodsCountByID(caiLiaoList[i].GoodsID);
                        enoughMaterial = totalCount >= caiLiaoList[i].GCount;
                        if (!enoughMaterial)
                        {
                            param = caiLiaoList[i].GoodsID;
                            return GradeUpCondition.GoodsLimit;
                        }
                    }
                }
            }
            else
            {
                return GradeUpCondition.GradeLimit;
            }

            //消耗金币是否足够
            long ownMoney = AldaRix.GameEngine.Logic.Global.GetRoleOwnNumByCostType((int)AldaRix.GameEngine.CostType.JinBi);
            // Reached only when the next grade row exists and every material check passed. Owning
            // exactly JinBiCost is enough.
            if (ownMoney < nextGradeVO.JinBiCost)
            {
                param = (int)AldaRix.GameEngine.CostType.JinBi;
                return GradeUpCondition.MoneyLimit;
            }

            return GradeUpCondition.OK;
        }
        else
        {
            // Non-Boss elements follow the same order but skip the check on other elements. Their
            // tables are the JiChuLing grade and level tables.
            JiChuLingShengJieVO nextGradeVO = JiChuLingShengJieVO.GetDataByID(elementData.jieshu + 1);
            int maxGrade = JiChuLingShengJieVO.MaxGrade;
            if (nextGradeVO != null)
            {
                // As on the Boss path, a missing row for totalLevel makes the compared level 0.
                JiChuLingLevelUpVO curLevelVO = JiChuLingLevelUpVO.GetDataByID(elementData.totalLevel);

                //阶数是否已满
                bool gradeAllowed = (elementData.jieshu < maxGrade) && (elementData.jieshu == nextGradeVO.JieShuXianZhi);
                if (!gradeAllowed)
                {
                    return GradeUpCondition.GradeLimit;
                }

                //等级是否满足
                bool levelReached = ((curLevelVO != null ? curLevelVO.Level : 0) == nextGradeVO.LevelXianZhi);
                if (!levelReached)
                {
                    return GradeUpCondition.LevelLimit;
                }

                //消耗材料是否满足
                bool enoughMaterial = true;
                List<GoodsData> caiLiaoList = UIHelper.ParseRewardGoodsListBeautifu(nextGradeVO.CaiLiaoCost, true, 0, int.MaxValue);
                if (caiLiaoList != null)
                {
                    for (int i = 0; i < caiLiaoList.Count; i++)
                    {
                        int totalCount = GoodsManager.GetTotalGoodsCountByID(caiLiaoList[i].GoodsID);
                        enoughMaterial = totalCount >= caiLiaoList[i].GCount;
                        if (!enoughMaterial)
                        {
                            param = caiLiaoList[i].GoodsID;
                            return GradeUpCondition.GoodsLimit;
                        }
                    }
                }
            }
            else
            {
                return GradeUpCondition.GradeLimit;
            }

            //消耗金币是否足够
            long ownMoney = AldaRix.GameEngine.Logic.Global.GetRoleOwnNumByCostType((int)AldaRix.GameEngine.CostType.JinBi);
            if (ownMoney < nextGradeVO.JinBiCost)
            {
                param = (int)AldaRix.GameEngine.CostType.JinBi;
                return GradeUpCondition.MoneyLimit;
            }

            return GradeUpCondition.OK;
        }
    }

    /// <summary>
    /// 材料展示
    /// 1、判断阶数是否满级
    /// 2、判断等级是否满足
    /// 3、判断材料是否满足
    /// </summary>
    /// <param name="elementID">元素ID</param>
    /// <param name="showHint">是否提示</param>
    /// <returns></returns>
    public static bool CanGradeUp(int elementID, bool showHint = false)
    {
        object param = null;
        // The hint handling mirrors CanLevelUp, with an extra case for OtherGradeLimit.
        // GradeLimit, LevelLimit and None only return false.
        GradeUpCondition gradeUpCondition = GetGradeUpCondition(elementID, out param);
        if (showHint)
        {
            switch (gradeUpCondition)
            {
                case GradeUpCondition.OK:
                    break;
                case GradeUpCondition.MoneyLimit:
                    if (param != null)
                    {
                        // GetGradeUpCondition stores only the JinBi cost type here, so the first
                        // branch below is the one that runs.
                        int moneyType = (int)param;
                        AldaRix.GameEngine.CostType costType = (AldaRix.GameEngine.CostType)moneyType;
                        if (costType == AldaRix.GameEngine.CostType.JinBi || costType == AldaRix.GameEngine.CostType.BJinBi)
                        {
                            AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                        }
                        else if (costType == AldaRix.GameEngine.CostType.YuanBao || costType == AldaRix.GameEngine.CostType.BYuanBao)
                        {
                            AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                        }
                        else if (costType == AldaRix.GameEngine.CostType.BYuanBao)
                        {
                            AldaRix.GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                        }
                    }
                    break;
                case GradeUpCondition.GoodsLimit:
                    if (param != null)
                    {
                        int goodsID = (int)param;
                        AldaRix.GameFramework.Logic.Super.ShowGuideWindow(goodsID);
                    }
                    break;
                case GradeUpCondition.OtherGradeLimit:
                    if (param != null)
                    {
                        int grade = (int)param;
                        // The localized format string receives the jieshu that the other elements
                        // must reach.
                        AldaRix.GameFramework.Logic.Super.HintMainText(string.Format(Localization.Get("STR_XUYAOWUGEYUANSU507"), grade), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                    break;
                case GradeUpCondition.LevelLimit:
                    break;
                case GradeUpCondition.GradeLimit:
                    break;
                case GradeUpCondition.None:
                    break;
            }
        }

        return (gradeUpCondition == GradeUpCondition.OK);
    }

    /// <summary>
    /// A grade at or above the table's MaxGrade counts as full. Boss uses the ShengLing grade
    /// table, and every other type uses the JiChuLing one.
    /// </summary>
    public static bool IsFullGrade(YSSpiritType spiritType, int grade)
    {
        if (spiritType == YSSpiritType.Boss)
        {
            return grade >= ShengLingShengJieVO.MaxGrade;
        }
        else
        {
            return grade >= JiChuLingShengJieVO.MaxGrade;
        }
    }

    #endregion

    #region 工具

    /// <summary>
    /// Parses text of the form "key,value|key,value". Values that share a key are summed, and a
    /// segment whose key is missing, unparsable or 0 is skipped. For example, "5,10|5,2.5|0,3"
    /// gives {5: 12.5}. A null or empty input returns null instead of an empty dictionary.
    /// </summary>
    public static Dictionary<int, float> ParsePropStr(string propStr)
    {
        if (string.IsNullOrEmpty(propStr))
        {
            return null;
        }

        Dictionary<int, float> propDic = new Dictionary<int, float>();

        string[] propArray = propStr.Split('|');

        for (int i = 0; i < propArray.Length; i++)
        {
            string[] keyValue = propArray[i].Split(',');
            int key = 0;
            // TryParse leaves key at 0 on failure, so the empty segment after the trailing "|"
            // that GetPropStr appends is skipped by the check below.
            int.TryParse(keyValue[0], out key);
            if (key == 0)
            {
                continue;
            }

            float value = 0;
            if (!propDic.TryGetValue(key, out value))
            {
                value = 0;
            }
            value += float.Parse(keyValue[1]);

            propDic[key] = value;
        }

        return propDic;
    }

    /// <summary>
    /// Joins the property text of the grade row for jieShu and of the level row for totalLevel,
    /// each followed by "|", so that ParsePropStr can sum both. For example, grade "1,100" and
    /// level "1,50" give "1,100|1,50|", which parses to {1: 150}. A missing row adds nothing, and
    /// if both are missing the result is empty and ParsePropStr returns null.
    /// </summary>
    public static string GetPropStr(YSSpiritType spiritType, int jieShu, int totalLevel)
    {
        string propStr = string.Empty;

        if (spiritType == YSSpiritType.Boss)
        {
            ShengLingShengJieVO jieVO = ShengLingShengJieVO.GetDataByID(jieShu);
            if (jieVO != null)
            {
                propStr += jieVO.ShengLingShuXing + "|";
            }

            ShengLingLevelUpVO levelVO = ShengLingLevelUpVO.GetDataByID(totalLevel);
            if (levelVO != null)
            {
                propStr += levelVO.ShengLingShuXing + "|";
            }
        }
        else
        {
            JiChuLingShengJieVO jieVO = JiChuLingShengJieVO.GetDataByID(jieShu);
            if (jieVO != null)
            {
                propStr += jieVO.GetPropStrBySpriteType(spiritType) + "|";
            }

            JiChuLingLevelUpVO levelVO = JiChuLingLevelUpVO.GetDataByID(totalLevel);
            if (levelVO != null)
            {
                propStr += levelVO.GetPropStrBySpriteType(spiritType) + "|";
            }
        }

        return propStr;
    }

    /// <summary>
    /// 检查并显示红点
    /// </summary>
    public static void CheckAndShowRedPoint()
    {
        // The tip is shown if any element in the YuanSuZhiLingWeiZhiVO table has a red point. The
        // walk stops at the first one found.
        bool isShow = false;
        DictionaryView<int, YuanSuZhiLingWeiZhiVO>.Enumerator iter = YuanSuZhiLingWeiZhiVO.GetEnumrator();
        while (iter.MoveNext())
        {
            int key = iter.Current.Key;
            isShow = CheckRedPoint(key);
            if (isShow)
            {
                break;
            }
        }

        AldaRix.GameEngine.Logic.ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.YSSpirit, isShow);
    }

    public static bool CheckRedPoint(int elementID)
    {
        // If the function is not open, or is forbidden, no element shows a red point, whatever its
        // data.
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ElementSprite, false)
            || AldaRix.GameEngine.Logic.Global.IsForbidFun((int)GongNengIDs.ElementSprite))
        {
            return false;
        }

        ElementSpriteData elementData = GetElementData(elementID);
        if (elementData == null)
        {
            return false;
        }

        YSSpiritType spiritType = ElementIDToSpiritType(elementID);
        // Once the grade is full, no red point is shown, even if the level is still below its cap.
        bool isFullGrade = IsFullGrade(spiritType, elementData.jieshu);
        if (isFullGrade)
        {
            return false;
        }

        //是否已设置上阵元素位置
        if (IsElementLocked(spiritType))
        {
            return false;
        }

        // An element whose totalLevel sits exactly at the cap for its jieshu can only move on by
        // grading up, so the grade-up check is used. Otherwise the level-up check is used. Both
        // run with hints off.
        bool isForGradeUp = false;
        if (spiritType == YSSpiritType.Boss)
        {
            int maxLv = ShengLingLevelUpVO.GetMaxLvByGrade(elementData.jieshu);
            isForGradeUp = (elementData.totalLevel == maxLv);
        }
        else
        {
            int maxLv = JiChuLingLevelUpVO.GetMaxLvByGrade(elementData.jieshu);
            isForGradeUp = (elementData.totalLevel == maxLv);
        }

        if (isForGradeUp)
        {
            return CanGradeUp(elementID);
        }
        else
        {
            return CanLevelUp(elementID);
        }
    }
    #endregion

    #region 数据缓存

    /// <summary>
    /// Returns the cached record itself, not a copy. ModifyOrAddElementSpriteData changes it in
    /// place, so holders of the returned object see later updates.
    /// </summary>
    public static ElementSpriteData GetElementData(int elementID)
    {
        if (mElementSpriteDataList != null)
        {
            for (int i = 0; i < mElementSpriteDataList.Count; i++)
            {
                if (mElementSpriteDataList[i].elementId == elementID)
                {
                    return mElementSpriteDataList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Creates the cache on first use. It updates an existing record in place, or appends a new one
    /// when the element ID is not yet cached.
    /// </summary>
    private static void ModifyOrAddElementSpriteData(int elementID, int jieShu, int level)
    {
        if (mElementSpriteDataList == null)
        {
            mElementSpriteDataList = new List<ElementSpriteData>();
        }

        ElementSpriteData elementSpriteData = GetElementData(elementID);
        if (elementSpriteData == null)
        {
            mElementSpriteDataList.Add(new ElementSpriteData() { elementId = elementID, jieshu = jieShu, totalLevel = level });
        }
        else
        {
            elementSpriteData.jieshu = jieShu;
            elementSpriteData.totalLevel = level;
        }
    }

    /// <summary>
    /// A plain cast, with no check that the value is a known element ID.
    /// </summary>
    public static int SpiritTypeToElementID(YSSpiritType spiritType)
    {
        return (int)spiritType;
    }

    /// <summary>
    /// A plain cast, so any int becomes a YSSpiritType. Values outside 1–6 fall through to the
    /// non-Boss branches elsewhere.
    /// </summary>
    public static YSSpiritType ElementIDToSpiritType(int elementID)
    {
        return (YSSpiritType)elementID;
    }

    /// <summary>
    /// 信物是否已被锁定
    /// </summary>
    /// <param name="spiritType"></param>
    /// <returns></returns>
    public static bool IsElementLocked(YSSpiritType spiritType)
    {
        // Row 1 of the ShengLing grade table is read for every type. Its JiChuLingXianZhi sets the
        // jieshu each other element must reach before Boss unlocks.
        ShengLingShengJieVO curLevelVO = ShengLingShengJieVO.GetDataByID(1);

        // Boss stays locked while any other element in the position table has no cached record or
        // has jieshu below that threshold. Every other type is never locked.
        if (spiritType == YSSpiritType.Boss)
        {
            //其他系统上阵限制
            int tempType = SpiritTypeToElementID(spiritType);
            var enumerator = YuanSuZhiLingWeiZhiVO.GetEnumrator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Key == tempType)
                {
                    continue;
                }

                ElementSpriteData tempData = GetElementData(enumerator.Current.Key);
                if (tempData == null)
                {
                    return true;
                }

                if (tempData.jieshu < curLevelVO.JiChuLingXianZhi)
                {
                    return true;
                }
            }

            return false;
        }
        else
        {
            return false;
        }
    }

    #endregion

    #region 网络数据
    /// <summary>
    /// 错误码处理
    /// </summary>
    /// <param name="errorCode"></param>
    /// <returns>true 正常; false 错误码已解析</returns>
	public static bool ErrorCodeHandler(int errorCode)
    {
        // Every code is first logged through Debug.LogError with its enum name, including
        // ES_Succeed. Listed error codes then show a localized hint and return false. ES_Succeed
        // returns true, and an unlisted code returns false without a hint.
        ElementSprite_Error elementSpriteError = (ElementSprite_Error)errorCode;
        UnityEngine.Debug.LogError(string.Format("元素之灵 服务器 错误码：{0}-{1}", errorCode, elementSpriteError.ToString()));
        switch (elementSpriteError)
        {
            case ElementSprite_Error.ES_AllJiChuElement://所有基础元素状态良好
                Super.HintMainText(Localization.Get("STR_SUOYOUJICHUYUANSU513"));
                break;
            case ElementSprite_Error.ES_JieShu_Wrong://阶数错误
                Super.HintMainText(Localization.Get("STR_JIESHUBUZU512"));
                break;
            case ElementSprite_Error.ES_Level_Wrong://等级错误
                Super.HintMainText(Localization.Get("STR_DENGJIBUZU4682"));
                break;
            case ElementSprite_Error.ES_Need_Grade_Up://进阶后才能升级
                Super.HintMainText(Localization.Get("STR_XUYAOJINJIE511"));
                break;
            case ElementSprite_Error.ES_Max_Level://等级已满
                Super.HintMainText(Localization.Get("STR_YIJINGMANJIE510"));
                break;
            case ElementSprite_Error.ES_Max_Grade://等阶已满
                Super.HintMainText(Localization.Get("STR_YIJINGMANJI509"));
                break;
            case ElementSprite_Error.ES_DataErrored://数据异常
                Super.HintMainText(Localization.Get("STR_SHUJUYICHANG328"));
                break;
            case ElementSprite_Error.ES_CfgErrored://配置错误
                Super.HintMainText(Localization.Get("STR_PEIZHICUOWU4388"));
                break;
            case ElementSprite_Error.ES_DBErrored://数据库繁忙
                Super.HintMainText(Localization.Get("STR_SHUJUKUFANMANG508"));
                break;
            case ElementSprite_Error.ES_Lack_Gold_1://登录时消耗钻石不足
                Super.HintMainText(Localization.Get("STR_DENGLUSHIXIAOZUANSHI4092"));
                break;
            case ElementSprite_Error.ES_Lack_Goods://物品不足
                Super.HintMainText(Localization.Get("STR_WUPINBUZU3472"));
                break;
            case ElementSprite_Error.ES_Lack_Money://货币不足
                Super.HintMainText(Localization.Get("STR_HUOBIBUZU4708"));
                break;
            case ElementSprite_Error.ES_Not_Open://功能尚未开启
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"));
                break;
            case ElementSprite_Error.ES_Parameter_Error://参数错误
                Super.HintMainText(Localization.Get("STR_CANSHUCUOWU4133"));
                break;
            case ElementSprite_Error.ES_Succeed:
                return true;
        }

        return false;
    }

    /// <summary>
    /// 请求硬数据
    /// </summary>
    /// <param name="roleID"></param>
    public static void RequestElementSpriteDataList(int roleID)
    {
        // Shows the network waiting indicator before the list command is sent.
        Super.ShowNetWaiting();

        // The role ID is passed through TMTools.GetStringWithSplitStr with ":" as the separator to
        // build the message text.
        string message = TMTools.GetStringWithSplitStr(":", roleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_ElEMENT_SPRITE_LIST, message);
    }

    /// <summary>
    /// 响应硬数据
    /// </summary>
    /// <param name="e"></param>
    public static void RespondElementSpriteDataList(MUSocketConnectEventArgs e)
    {
        // The whole received byte array is deserialized as an ElementSpriteDataListProto.
        ElementSpriteDataListProto recData = DataHelperEx.BytesToObject<ElementSpriteDataListProto>(e.bytesData, 0, e.bytesData.Length);

        // With no list from the server, a record with jieshu 1 and totalLevel 1 is built for each
        // key of the position table. These records are appended to the existing cache if there is
        // one, or to a new list otherwise.
        if (recData == null || recData.list == null)//如果服务器数据没有，则构造
        {
            if (mElementSpriteDataList == null)
            {
                mElementSpriteDataList = new List<ElementSpriteData>();
            }

            var enumerator = YuanSuZhiLingWeiZhiVO.GetEnumrator();
            while (enumerator.MoveNext())
            {
                mElementSpriteDataList.Add(new ElementSpriteData() { elementId = enumerator.Current.Key, jieshu = 1, totalLevel = 1 });
            }
        }
        else//缓存数据
        {
            // The received list becomes the cache by reference, so later in-place updates change
            // that same list.
            mElementSpriteDataList = recData.list;
        }

        // Runs after the cache is set, so the red point and the open window both read the new
        // data.
        YSSpiritManager.CheckAndShowRedPoint();

        // The main window is refreshed only if its instance exists and is open.
        YSSpiritUILogic spritUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSSpirit) as YSSpiritUILogic;
        if (spritUILogic != null && spritUILogic.isOpen())
        {
            spritUILogic.RefreshAllItemData(true);
        }
    }

    /// <summary>
    /// 请求等级升级
    /// </summary>
    /// <param name="elementID"></param>
    public static void RequestElementSpriteUpgrade(int elementID, UpgradType type)
    {
        ElementSpriteUpgradeReqProto proto = new ElementSpriteUpgradeReqProto() { ElementId = elementID, Type = (int)type };
        // The request is serialized to bytes. The reply is read by RespondElementSpriteUpgrade.
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_ElEMENT_SPRITE_UPGRADE, DataHelperEx.ObjectToBytes<ElementSpriteUpgradeReqProto>(proto));
    }
    /// <summary>
    /// 响应等级升级
    /// </summary>
    /// <param name="e"></param>
    public static void RespondElementSpriteUpgrade(MUSocketConnectEventArgs e)
    {
        ElementSpriteUpgradeRepProto recData = DataHelperEx.BytesToObject<ElementSpriteUpgradeRepProto>(e.bytesData, 0, e.bytesData.Length);

        // The cache and the windows are updated only when the reply carries ES_Succeed. Any other
        // code has already shown its hint inside ErrorCodeHandler.
        if (ErrorCodeHandler(recData.errorCode))
        {
            YSSpiritUILogic spiritUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSSpirit) as YSSpiritUILogic;
            if (spiritUILogic != null && spiritUILogic.isOpen())
            {
                YSSpiritType spiritType = ElementIDToSpiritType(recData.elementId);
                // For Boss, the old jieshu must be read before ModifyOrAddElementSpriteData
                // overwrites the cached record below. A changed jieshu plays the grade-up effect
                // and calls TMUITool.UI for the YSSpiritUpGrade window. This happens only while
                // the main YSSpirit window is open.
                if (spiritType == YSSpiritType.Boss)
                {
                    ElementSpriteData tempData = GetElementData(recData.elementId);
                    // With no cached record, the old grade counts as 0, so any returned jieshu
                    // counts as a change.
                    int oldGrade = (tempData != null ? tempData.jieshu : 0);

                    if (recData.jieshu != oldGrade)
                    {
                        spiritUILogic.PlayUpGradeEffect();
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSSpiritUpGrade, false, false);
                    }
                }
            }

            // The cache is updated before the red-point check and the window callbacks, so all of
            // them see the server's new jieshu and level.
            ModifyOrAddElementSpriteData(recData.elementId, recData.jieshu, recData.level);

            YSSpiritManager.CheckAndShowRedPoint();

            if (spiritUILogic != null && spiritUILogic.isOpen())
            {
                spiritUILogic.OnElementDataChange(recData.elementId, recData.jieshu, recData.level);
            }

            // The upgrade window is notified on its own, whether or not the main window is open.
            YSSpiritUpGradeUILogic spiritUpGradeUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSSpiritUpGrade) as YSSpiritUpGradeUILogic;
            if (spiritUpGradeUILogic != null && spiritUpGradeUILogic.isOpen())
            {
                spiritUpGradeUILogic.OnElementDataChange(recData.elementId, recData.jieshu, recData.level);
            }
        }
        else
        {
            // On any error code, an open upgrade window has its automatic level-up stopped, so it
            // does not keep sending requests that fail.
            YSSpiritUpGradeUILogic spiritUpGradeUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSSpiritUpGrade) as YSSpiritUpGradeUILogic;
            if(spiritUpGradeUILogic!=null&&spiritUpGradeUILogic.isOpen())
            {
                spiritUpGradeUILogic.StopAutoLvUp();
            }
        }
    }
    #endregion
}
