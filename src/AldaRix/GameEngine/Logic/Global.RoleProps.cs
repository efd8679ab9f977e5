/*
 * Gathers static helpers on the shared Global class that read the logged-in role's state and turn
 * it into values for the UI. Most of them read Global.Data, whose roleData and CurrentPropData
 * must be filled first; several return 0 or -1 when that data is missing. Activity tips combine
 * the ConfigSomething activity table with the corrected game clock and the server start time. Stat
 * lookups dispatch on a numeric level code that picks which stored stat field is read. Parsing
 * helpers turn config strings into AttributeValueEx entries, and update helpers merge mall and
 * activity data into Global.Data.
 */
using System;
using System.Collections.Generic;

using Server.Data;
using AldaRix.GameEngine.Network;
using Server.Tools;
using System.Data;
using UnityEngine;
using GameData = AldaRix.GameEngine.Data;
using Server.Data;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Common;
using AldaRix.Common;
using Mellalia.Xml;
using System.Xml;

namespace AldaRix.GameEngine.Logic
{
    public static partial class Global
    {
        #region 查询活动数量
        //查询依赖活动时间 
        public static int GetActivityTipCountInShowTime(ActivityTime activityTime, out int id, out string name)
        {
            // Counts the configured activities whose time window holds the current moment and that
            // the role qualifies for, and reports the first such activity through activityTime, id
            // and name. The out values are set before any early return: id stays -1 and name null
            // when nothing matches. activityTime is written in place only on a match, so the
            // caller passes an existing instance.
            id = -1;
            name = null;
            // Without a logged-in role there is no task progress or level to test, so nothing
            // counts.
            if(null == Global.Data.roleData)
            {
                return 0;
            }
            int show_tip_count = 0;
            // The table is loaded before it is read; a null table after loading means no
            // activities are counted.
            ConfigSomething.LoadActivityTipCfg();
            if (null == ConfigSomething.DictAcitvityMinLevle)
            {
                return 0;
            }

            // Each entry's key is the activity type, compared below with OpTipType values; its
            // value carries the entry thresholds, the name and the time windows.
            foreach (var de in ConfigSomething.DictAcitvityMinLevle)
            {
                // An activity counts only once the role's completed main task ID reaches the
                // configured minimum.
                if (Global.Data.roleData.CompletedMainTaskID < de.Value.MinMainTask) //比较主线任务ID
                {
                    continue;
                }
                // Built from level and rebirth count for each activity, then compared with that
                // activity's MinUnionLevel.
                int union_zhuansheng = UIHelper.GetUnionZhuanShengLevel(Global.Data.roleData.Level, Global.Data.roleData.ChangeLifeCount);
                if (union_zhuansheng < de.Value.MinUnionLevel)//比较综合转生
                {
                    continue;
                }
                // This activity is also passed over while tip item 1009 exists but is not active;
                // if that item is not found, the activity is still checked.
                if (de.Key == (int)OpTipType.jyfld)
                {
                    ActivityTipItem activity = ActivityTipManager.GetActivityTipItem(1009);
                    if (null != activity && !activity.IsActive)
                    {
                        continue;
                    }
                }
                //比较时间
                ListView<ActivityTime> value = de.Value.TimeList;
                // An activity with no time windows can never be counted.
                if (1 > value.Count)
                {
                    continue;
                }
                // Windows are tried in list order, and the clock is read again for each one.
                for (int i = 0; i < value.Count; i++)
                {
                    DateTime dateTimeLeft = value[i].DateTimeLeft;
                    DateTime dateTimeRight = value[i].DateTimeRight;
                    DateTime cTime = GetCorrectDateTime();
                    Int64 currentTime = cTime.Ticks;
                    #region 排除过了活动的 去查询下一个活动
                    // A window is compared with the clock only when its start lies in the current
                    // year; any other year takes the branch below.
                    if (dateTimeLeft.Year == cTime.Year)
                    {
                        // Windows are half-open: a moment equal to DateTimeRight is already
                        // outside. E.g. a window from 20:00 to 20:30 matches from 20:00:00 up to
                        // but not including 20:30:00.
                        if (currentTime >= dateTimeLeft.Ticks && currentTime < dateTimeRight.Ticks)
                        {
                            if (de.Key == (int)OpTipType.yhcj || de.Key == (int)OpTipType.sbk)//这两个活动要在开区后多少天内开启屏蔽掉
                            {
                                DateTime severOpenTime = GetServerStartTime();
                                DateTime cTimeNow = GetCorrectDateTime();
                                TimeSpan span = cTimeNow - severOpenTime;
                                // Days since server start are truncated. With ShaBaKeKaiFuDay 7
                                // and 3.5 days elapsed, day = 7 - 3 = 4 > 0, so the break leaves
                                // this activity's windows without counting it. Once 7 or more
                                // whole days have passed, day is 0 or less and the window counts.
                                int day = ShaBaKeKaiFuDay - (int)span.TotalDays;
                                if (day > 0)
                                {
                                    break;
                                }
                            }
                            //解锁优先级最高的活动在状态栏刷新显示
                            show_tip_count++;
                            // Only the first matching activity, in dictionary order, fills the
                            // outputs and stops its own window loop. For later activities, each
                            // matching window adds one to the count and the loop goes on over
                            // their remaining windows.
                            if (id < 0)
                            {
                                activityTime.DateTimeLeft = dateTimeLeft;
                                activityTime.DateTimeRight = dateTimeRight;
                                id = de.Key;
                                name = de.Value.Name;
                                break;
                            }
                        }
                        else if (de.Key == (int)OpTipType.sbk)
                        {
                            // For this activity, any window that does not hold the current time
                            // clears Global.HaveYanHui, even if a later window of the same
                            // activity matches.
                            Global.HaveYanHui = false;
                        }
                    }
                    else
                    {
                        // Clears the dictionary while the foreach is still running over it, so
                        // the method returns at once instead of moving on over the collection.
                        ConfigSomething.DictAcitvityMinLevle.Clear();
                        ConfigSomething.DictAcitvityMinLevle = null;
                        return show_tip_count;
                    }
                    #endregion
                }
            }
            return show_tip_count;
        }

        #region 解锁开服活动图标显示的方法

        //开服活动时间
        public static bool CanShowIconByTime(int startDay, DateTime kaiFuDayTime, ActivityTipVO item)
        {
            // Shows the icon on days startDay up to startDay + ShowType - 1 counted from the
            // opening day, or with no end when ShowType is 0 or less. The count uses calendar
            // dates, so a span that crosses a year boundary stays correct.
            DateTime dateTime = GetCorrectDateTime();
            // A startDay of 0 or less never shows the icon.
            if (startDay > 0)
            {
                // Only dates are compared and times of day are dropped, so 23:59 on the opening
                // day is still day 0 and one minute later is day 1.
                if ((dateTime.Date - kaiFuDayTime.Date).Days >= startDay)
                {
                    int showType = item.ShowType;
                    if (showType > 0)
                    {
                        // E.g. startDay 3 and ShowType 2: day differences 3 and 4 return true, 5
                        // and later return false, and 0 to 2 already failed the check above.
                        if ((dateTime.Date - kaiFuDayTime.Date).Days < (startDay + showType))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                        return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        #endregion

        #region 是否显示活动图标的动效
        public static bool IsShowEffect(int level)
        {
            // The parameter array is read from system params on the first call and kept in the
            // shared field, so later calls skip the config read.
            if (null == HuodongIconEffectNeedRoleLevel)
            {
                HuodongIconEffectNeedRoleLevel = ConfigSystemParam.GetSystemParamIntArrayByName("HuodongIconEffectNeedRoleLevel", ',');
            }
            return true;
        }
        #endregion
        #endregion

        //寄售出去的装备 可能是成就属性羽毛 例如: "m12*#成就神威羽#*1"
        public static string GetChengJiuName(int level)
        {
            // Level is turned into a zero-based offset, so level 1 reads the first buffer slot
            // counted from EquipImporveTabGoodsUseNumBegin. A goods ID of 0 or less means no item,
            // and the localized "none" text is returned instead of a name.
            int chengjiuGoodID=EquipManager.GetBufferGoodsID(EquipBufferType.EquipImporveTabGoodsUseNumBegin,level-1);
            if(chengjiuGoodID>0)
            {
                return GoodVOLogic.GetGoodsNameByID(chengjiuGoodID, false);
            }
            return Localization.Get("STR_Common_None");
        }
        /// <summary>
        /// Takes arguments as (color, text) pairs and appends one font-tagged segment per pair, in
        /// argument order. E.g. ("#ff0000", "A", "#00ff00", "B") yields two segments, the first
        /// colored "#ff0000" around "A". With no arguments the result is an empty string.
        /// </summary>
        public static string GetColorStringForHtmlText(params object[] _args)
        {
            object[] args = null;
            string strAr = string.Empty;
            int len = _args.Length;
            // When the only element is itself a string[], that array's elements are used as the
            // pairs, so a prepared list of colors and texts can be passed as one value.
            if (len == 1 && _args[0] is string[])
            {
                args = _args[0] as string[];
                len = args.Length;
            }
            else
            {
                args = _args;
            }
            // The i + 1 < len test stops before an odd trailing argument, which has no text
            // partner and is dropped.
            for (int i = 0; i + 1 < len; i += 2)
            {
                strAr += StringUtil.substitute("<font color=\"{0}\">{1}", args[i], args[i + 1]);
            }
            return strAr;
        }

        /// <summary>
        /// Uses the same pairing as the HTML version, but each pair becomes NGUI color markup: the
        /// color goes in square brackets before the text and "[-]" after it ends the color. E.g.
        /// ("ff0000", "Hi") gives "[ff0000]Hi[-]".
        /// </summary>
        public static string GetColorStringForNGUIText(params object[] _args)
        {
            object[] args = null;
            string strAr = string.Empty;
            int len = _args.Length;
            if (len == 1 && _args[0] is string[])
            {
                args = _args[0] as string[];
                len = args.Length;
            }
            else
            {
                args = _args;
            }
            // As above, an odd trailing argument is never read.
            for (int i = 0; i + 1 < len; i += 2)
            {
                strAr += StringUtil.substitute("{0}{1}{2}", "[" + args[i] + "]", args[i + 1], "[-]");
            }
            return strAr;
        }

        /// <summary>
        /// Splits a list of attribute items on spliteChar, parses each with
        /// ParseXmlAttributeValueExItem and merges the results into dict, keyed by attribute index.
        /// Items that fail to parse are skipped, and a null or empty string leaves dict untouched.
        /// </summary>
        public static void ParseXmlAttributeValueExItemDict(Dictionary<int, AttributeValueEx> dict, string attributeStr, char spliteChar = '|')
        {
            if (!string.IsNullOrEmpty(attributeStr))
            {
                string[] strs = attributeStr.Split(spliteChar);
                for (int i = 0; i < strs.Length; ++i)
                {
                    AttributeValueEx value = ParseXmlAttributeValueExItem(strs[i]);
                    if (null != value)
                    {
                        AttributeValueEx v;
                        // A repeated index is summed into the entry already stored, changing that
                        // object in place. E.g. values 1-2 and then 3-4 for the same index leave 4
                        // and 6. Entries already in dict before the call are summed into as well.
                        if (dict.TryGetValue(value.AttributeIndex, out v))
                        {
                            v.AttributeValue0 += value.AttributeValue0;
                            v.AttributeValue1 += value.AttributeValue1;
                        }
                        else
                        {
                            dict[value.AttributeIndex] = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses one "name,value0-value1" item: the name is mapped through
        /// ExtPropIndexes.GetPropIndex and the number part is split on spliteChar2. Null means the
        /// item could not be used.
        /// </summary>
        public static AttributeValueEx ParseXmlAttributeValueExItem(string attributeStr, char spliteChar1 = ',', char spliteChar2='-')
        {
            if (string.IsNullOrEmpty(attributeStr))
            {
                return null;
            }
            AttributeValueEx value = new AttributeValueEx();
            string[] strs = attributeStr.Split(spliteChar1);
            // Anything other than exactly one spliteChar1 gives null, e.g. a missing number part
            // or an extra comma.
            if (strs.Length == 2)
            {
                double[] doubles = ConvertExt.String2DoubleArray(strs[1], spliteChar2);
                // A number part that String2DoubleArray cannot turn into an array leaves the item
                // unparsed.
                if (null != doubles)
                {
                    value.AttributeIndex = ExtPropIndexes.GetPropIndex(strs[0]);
                    // A negative index means the name is not a known property, and the item is
                    // dropped.
                    if (value.AttributeIndex >= 0)
                    {
                        value.AttributeValue0 = doubles[0];
                        // With a single number only AttributeValue0 is set, and AttributeValue1
                        // keeps the value the constructor gave it. Numbers past the second are
                        // ignored.
                        if (doubles.Length >= 2)
                        {
                            value.AttributeValue1 = doubles[1];
                        }
                        return value;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 获取角色常量参数的值
        /// </summary>
        public static int GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs index)
        {
            // Returns 0 both when no role is loaded and when the index has no stored entry, so a
            // stored 0 and a missing entry look the same to callers.
            if (Data != null && Data.roleData != null)
            {
                if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)index))
                    return Global.Data.roleData.RoleCommonUseIntPamams[(int)index];
                else
                    return 0;
            }
            return 0;
        }
        /// <summary>
        /// Same lookup keyed by a raw int, for callers that hold the index only as a number.
        /// </summary>
        public static int GetRoleCommonUseParamsValue(int index)
        {
            if (Data != null && Data.roleData != null)
            {
                if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)index))
                    return Global.Data.roleData.RoleCommonUseIntPamams[(int)index];
                else
                    return 0;
            }
            return 0;
        }

        public static int GetRoleCommonUseParamsValueForOtherRole(int roleID, RoleCommonUseIntParamsIndexs index)
        {
            // The role is looked up by ID first; a role that cannot be found yields 0 through the
            // null check in the overload below.
            RoleData roleData = Global.FindRoleDataByID(roleID);
            return GetRoleCommonUseParamsValueForOtherRole2(roleData, index);
        }

        public static int GetRoleCommonUseParamsValueForOtherRole2(RoleData roleData, int index)
        {
            // A null role, a null params dictionary or an absent key all yield 0.
            if (null == roleData || null == roleData.RoleCommonUseIntPamams)
            {
                return 0;
            }
            else
            {
                if (roleData.RoleCommonUseIntPamams.ContainsKey((int)index))
                    return roleData.RoleCommonUseIntPamams[(int)index];
                else
                    return 0; 
            }
        }

        public static int GetRoleCommonUseParamsValueForOtherRole2(RoleData roleData, RoleCommonUseIntParamsIndexs index)
        {
            // Casts the enum to its int value and shares the lookup above.
            return GetRoleCommonUseParamsValueForOtherRole2(roleData, (int)index);
        }

        /// <summary>
        /// 判断指定系统是否是开启状态
        /// </summary>
        /// <param name="sytemIndex"></param>
        /// <returns></returns>
        static bool IsSystemOpen(int sytemIndex)
        {
            // Each feature system owns one bit of this parameter, and system n is open when bit n
            // is set. E.g. flags 10 (binary 1010) open systems 1 and 3. With no role loaded the
            // flags read 0 and every system is closed.
            int systemOpeningStatusFlags = GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.FeatureSystemOpenning);
            return (systemOpeningStatusFlags & (1 << sytemIndex)) > 0;
        }

        public static int GetMaxActiveSystemIndex()
        {
            int count = 0;
            // Tests indexes 1 through MBC_Size inclusive, so bit 0 is never looked at. The result
            // is how many systems are open, not the highest open index.
            for (int i = 1; i <= (int)MainUIButtonCommandIndex.MBC_Size; ++i)
            {
                if (Global.IsSystemOpen(i)) count++;
            }
            return count;
        }

        /// <summary>
        /// These three getters read one combat value through GetCurrentRoleProp level 2 and
        /// truncate it to int; -1 means stat data has not been loaded yet.
        /// </summary>
        public static int GetMaxAttackV()
        {
            if (Global.Data.CurrentPropData == null)
                return -1;

            return (int)Global.GetCurrentRoleProp(2, (int)ExtProp.MaxAttackV);
        }
        public static int GetMaxMAttackV()
        {
            if (Global.Data.CurrentPropData == null)
                return -1;

            return (int)Global.GetCurrentRoleProp(2, (int)ExtProp.MaxMAttackV);
        }
        public static int GetMaxDSAttackV()
        {
            if (Global.Data.CurrentPropData == null)
                return -1;

            return (int)Global.GetCurrentRoleProp(2, (int)ExtProp.MaxDSAttackV);
        }
        /// <summary>
        /// Uses the same level codes as GetCurrentRoleProp, but most of them read the stats of the
        /// role being viewed, held in OtherRoleUILogic.equipPropsData. -1 means no viewed-role data
        /// is present.
        /// </summary>
        public static double GetOtherRoleProp(int level, int index)
        {
            double value = 0.0;
            if(null==OtherRoleUILogic.equipPropsData)
            {
                return -1;
            }
            if (level == 0)
            {
                if (index == 0)
                    value = OtherRoleUILogic.equipPropsData.PointsByLevelUp;
                else if (index == 1)
                {
                    value = OtherRoleUILogic.equipPropsData.PointsByLevelUp;
                    // Unspent points are the level-up points minus the permanent part of the four
                    // base stats, taken from level 4 of this same method.
                    for (int i = 0; i < 4; i++)
                        value -= GetOtherRoleProp(4, i);
                }
            }
            else if (level == 1)
            {
                if (index < 4)
                {
                    switch (index)
                    {
                        case 0://力量
                            {
                                value = OtherRoleUILogic.equipPropsData.Strength;
                            }
                            break;
                        case 1://智力
                            {
                                value = OtherRoleUILogic.equipPropsData.Intelligence;
                            }
                            break;
                        case 2://敏捷
                            {
                                value = OtherRoleUILogic.equipPropsData.Dexterity;
                            }
                            break;
                        case 3://体力
                            {
                                value = OtherRoleUILogic.equipPropsData.Constitution;
                            }
                            break;
                    }
                }
            }
            else if (level == 2)
            {
                //查找这个字段在Global.GameResPath("Config/RoleProp.xml");中是第几个
                string strField = ((ExtProp)index).ToString();
                // The ExtProp name of index must equal a field name known to RoleTipVO, and the
                // found entry's ID is what GetProperty is indexed by. Without a match the result
                // is 0.
                RoleTipVO item = RoleTipVO.GetVoByZiDuan(strField);
                if (item == null)
                {
                    value = 0;
                    return value;
                }

                int iIndex = item.ID;

                value = OtherRoleUILogic.equipPropsData.GetProperty(iIndex);
            }
            else if (level == 3)
            {
                switch (index)
                {
                    case 23://力量
                        {
                            value = OtherRoleUILogic.equipPropsData.TEMPStrength;
                        }
                        break;
                    case 24://智力
                        {
                            value = OtherRoleUILogic.equipPropsData.TEMPIntelligsence;
                        }
                        break;
                    case 25://敏捷
                        {
                            value = OtherRoleUILogic.equipPropsData.TEMPDexterity;
                        }
                        break;
                    case 26://体力
                        {
                            value = OtherRoleUILogic.equipPropsData.TEMPConstitution;
                        }
                        break;
                }
            }
            else if (level == 4)
            {
                // The permanent part of each stat: its total minus its temporary part.
                if (index < 4)
                {
                    switch (index)
                    {
                        case 0://力量
                            {
                                value = OtherRoleUILogic.equipPropsData.Strength - OtherRoleUILogic.equipPropsData.TEMPStrength;
                            }
                            break;
                        case 1://智力
                            {
                                value = OtherRoleUILogic.equipPropsData.Intelligence - OtherRoleUILogic.equipPropsData.TEMPIntelligsence;
                            }
                            break;
                        case 2://敏捷
                            {
                                value = OtherRoleUILogic.equipPropsData.Dexterity - OtherRoleUILogic.equipPropsData.TEMPDexterity;
                            }
                            break;
                        case 3://体力
                            {
                                value = OtherRoleUILogic.equipPropsData.Constitution - OtherRoleUILogic.equipPropsData.TEMPConstitution;
                            }
                            break;
                    }
                }
            }
            else if (level == 5)
            {
                if (index < 4)
                {
                    switch (index)
                    {
                        case 0://力量
                            {
                                value = OtherRoleUILogic.equipPropsData.StrengthLimitTime;
                            }
                            break;
                        case 1://智力
                            {
                                value = OtherRoleUILogic.equipPropsData.IntelligenceLimitTime;
                            }
                            break;
                        case 2://敏捷
                            {
                                value = OtherRoleUILogic.equipPropsData.DexterityLimitTime;
                            }
                            break;
                        case 3://体力
                            {
                                value = OtherRoleUILogic.equipPropsData.ConstitutionLimitTime;
                            }
                            break;
                    }
                }
            }
            else if (level == 6)
            {
                if (index < 4)
                {
                    switch (index)
                    {
                        case 0://力量
                            {
                                value = OtherRoleUILogic.equipPropsData.StrengthLimitTime + OtherRoleUILogic.equipPropsData.Strength;
                            }
                            break;
                        case 1://智力
                            {
                                value = OtherRoleUILogic.equipPropsData.IntelligenceLimitTime + OtherRoleUILogic.equipPropsData.Intelligence;
                            }
                            break;
                        case 2://敏捷
                            {
                                value = OtherRoleUILogic.equipPropsData.DexterityLimitTime + OtherRoleUILogic.equipPropsData.Dexterity;
                            }
                            break;
                        case 3://体力
                            {
                                value = OtherRoleUILogic.equipPropsData.ConstitutionLimitTime + OtherRoleUILogic.equipPropsData.Constitution;
                            }
                            break;
                    }
                }
            }
            else if (level == 7)
            {//过的精魄的值

                value = Global.Data.CurrentPropData.GeElementFruitUseNum(index);
            }
            return value;
        }
        /// <summary>
        /// 获取当前玩家属性点的值
        /// </summary>
        /// <param name="level">level=0是洗点后的数据；1是基本属性;2是combat;3是临时属性;</param>
        /// <param name="index">索引</param>
        /// <returns></returns>
        public static double GetCurrentRoleProp(int level, int index)
        {
            // Level codes: 0 points, 1 base totals, 2 combat values, 3 temporary parts, 4 base
            // minus temporary, 5 limit-time parts, 6 base plus limit-time, 7 GeElementFruitUseNum.
            // Levels 1, 4, 5 and 6 take stat index 0 to 3, in the order strength, intelligence,
            // dexterity, constitution. Any other level or index leaves 0.
            double value = 0.0;
            if (Global.Data.CurrentPropData == null)
            {
                // -1 marks missing stat data, set apart from the 0 that an unmatched level or
                // index gives.
                return -1;
            }
            if (level == 0)
            {
                if (index == 0)
                    value = Global.Data.CurrentPropData.PointsByLevelUp;
                else if (index == 1)
                {
                    // Worked example: PointsByLevelUp 500, with permanent stats of 100, 80, 60 and
                    // 90, gives 500 - 330 = 170 points left to assign.
                    value = Global.Data.CurrentPropData.PointsByLevelUp;
                    for (int i = 0; i < 4; i++)
                        value -= GetCurrentRoleProp(4, i);
                }
            }
            else if (level == 1)
            {
                if (index < 4)
                {
                    switch (index)
                    {
                        case 0://力量
                            {
                                value = Global.Data.CurrentPropData.Strength;
                            }
                            break;
                        case 1://智力
                            {
                                value = Global.Data.CurrentPropData.Intelligence;
                            }
                            break;
                        case 2://敏捷
                            {
                                value = Global.Data.CurrentPropData.Dexterity;
                            }
                            break;
                        case 3://体力
                            {
                                value = Global.Data.CurrentPropData.Constitution;
                            }
                            break;
                    }
                }
            }
            else if (level == 2)
            {
                //查找这个字段在Global.GameResPath("Config/RoleProp.xml");中是第几个
                string strField = ((ExtProp)index).ToString();
                RoleTipVO item = RoleTipVO.GetVoByZiDuan(strField);
                if (item == null)
                {
                    value = 0;
                    return value;
                }

                int iIndex = item.ID;

                value = Global.Data.CurrentPropData.GetProperty(iIndex);
            }
            else if (level == 3)
            {
                // Level 3 keys are 23 to 26, not 0 to 3, so asking for index 0 here returns 0.
                switch (index)
                {
                    case 23://力量
                        {
                            value = Global.Data.CurrentPropData.TEMPStrength;
                        }
                        break;
                    case 24://智力
                        {
                            value = Global.Data.CurrentPropData.TEMPIntelligsence;
                        }
                        break;
                    case 25://敏捷
                        {
                            value = Global.Data.CurrentPropData.TEMPDexterity;
                        }
                        break;
                    case 26://体力
                        {
                            value = Global.Data.CurrentPropData.TEMPConstitution;
                        }
                        break;
                }
            }
            else if (level == 4)
            {
                if (index < 4)
                {
                    switch (index)
                    {
                        case 0://力量
                            {
                                // E.g. Strength 120 with TEMPStrength 20 gives a permanent
                                // strength of 100.
                                value = Global.Data.CurrentPropData.Strength - Global.Data.CurrentPropData.TEMPStrength;
                            }
                            break;
                        case 1://智力
                            {
                                value = Global.Data.CurrentPropData.Intelligence - Global.Data.CurrentPropData.TEMPIntelligsence;
                            }
                            break;
                        case 2://敏捷
                            {
                                value = Global.Data.CurrentPropData.Dexterity - Global.Data.CurrentPropData.TEMPDexterity;
                            }
                            break;
                        case 3://体力
                            {
                                value = Global.Data.CurrentPropData.Constitution - Global.Data.CurrentPropData.TEMPConstitution;
                            }
                            break;
                    }
                }
            }
            else if (level == 5)
            {
                if (index < 4)
                {
                    switch (index)
                    {
                        case 0://力量
                            {
                                value = Global.Data.CurrentPropData.StrengthLimitTime;
                            }
                            break;
                        case 1://智力
                            {
                                value = Global.Data.CurrentPropData.IntelligenceLimitTime;
                            }
                            break;
                        case 2://敏捷
                            {
                                value = Global.Data.CurrentPropData.DexterityLimitTime;
                            }
                            break;
                        case 3://体力
                            {
                                value = Global.Data.CurrentPropData.ConstitutionLimitTime;
                            }
                            break;
                    }
                }
            }
            else if (level == 6)
            {
                if (index < 4)
                {
                    switch (index)
                    {
                        case 0://力量
                            {
                                // Adds the limit-time part on top of the stat total, e.g. Strength
                                // 120 and StrengthLimitTime 15 give 135.
                                value = Global.Data.CurrentPropData.StrengthLimitTime + Global.Data.CurrentPropData.Strength;
                            }
                            break;
                        case 1://智力
                            {
                                value = Global.Data.CurrentPropData.IntelligenceLimitTime + Global.Data.CurrentPropData.Intelligence;
                            }
                            break;
                        case 2://敏捷
                            {
                                value = Global.Data.CurrentPropData.DexterityLimitTime + Global.Data.CurrentPropData.Dexterity;
                            }
                            break;
                        case 3://体力
                            {
                                value = Global.Data.CurrentPropData.ConstitutionLimitTime + Global.Data.CurrentPropData.Constitution;
                            }
                            break;
                    }
                }
            }
            else if (level == 7)
            {//过的精魄的值

                // The index is handed straight to GeElementFruitUseNum, with no range check here.
                value = Global.Data.CurrentPropData.GeElementFruitUseNum(index);
            }
            return value;
        }

        /// <summary>
        /// 不包含过期，bufer系统的
        /// </summary>
        /// <param name="level"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static double GetCurrentRolePropOutGuoShi(int level, int index)
        {
            // Uses the same level codes as GetCurrentRoleProp, except that level 1 here already
            // returns stats minus their temporary part, and level 4 derives secondary values from
            // those stats by occupation.
            double value = 0.0;
            if (Global.Data.CurrentPropData == null)
            {
                return -1;
            }
            if (level == 0)
            {
                if (index == 0)
                    value = Global.Data.CurrentPropData.PointsByLevelUp;
                else if (index == 1)
                {
                    value = Global.Data.CurrentPropData.PointsByLevelUp;
                    // The remaining points are taken from GetCurrentRoleProp level 4, which gives
                    // the same stat-minus-temporary numbers as level 1 of this method.
                    for (int i = 0; i < 4; i++)
                        value -= GetCurrentRoleProp(4, i);
                }
            }
            else if (level == 1)
            {
                if (index < 4)
                {
                    switch (index)
                    {
                        case 0://力量
                            {
                                value = Global.Data.CurrentPropData.Strength - Global.Data.CurrentPropData.TEMPStrength;
                            }
                            break;
                        case 1://智力
                            {
                                value = Global.Data.CurrentPropData.Intelligence - Global.Data.CurrentPropData.TEMPIntelligsence;
                            }
                            break;
                        case 2://敏捷
                            {
                                value = Global.Data.CurrentPropData.Dexterity - Global.Data.CurrentPropData.TEMPDexterity;
                            }
                            break;
                        case 3://体力
                            {
                                value = Global.Data.CurrentPropData.Constitution - Global.Data.CurrentPropData.TEMPConstitution;
                            }
                            break;
                    }
                }
            }
            else if (level == 2)
            {
                //查找这个字段在Global.GameResPath("Config/RoleProp.xml");中是第几个
                string strField = ((ExtProp)index).ToString();
                RoleTipVO item = RoleTipVO.GetVoByZiDuan(strField);
                if (item == null)
                {
                    value = 0;
                    return value;
                }

                int iIndex = item.ID;

                value = Global.Data.CurrentPropData.GetProperty(iIndex);
            }
            else if (level == 3)
            {
                switch (index)
                {
                    case 23://力量
                        {
                            value = Global.Data.CurrentPropData.TEMPStrength;
                        }
                        break;
                    case 24://智力
                        {
                            value = Global.Data.CurrentPropData.TEMPIntelligsence;
                        }
                        break;
                    case 25://敏捷
                        {
                            value = Global.Data.CurrentPropData.TEMPDexterity;
                        }
                        break;
                    case 26://体力
                        {
                            value = Global.Data.CurrentPropData.TEMPConstitution;
                        }
                        break;
                }
            }
            else if (level == 4)
            {
                // Each level 4 index has a driving stat, read from level 1 of this method: 7 and 8
                // use strength, 3 to 6 dexterity, 9 and 10 intelligence, and 13 constitution. It
                // is multiplied by a factor chosen by occupation. Occupations with no factor,
                // occupations outside 0 to 4 and indexes not listed give 0. roleData must be
                // loaded for the occupation test.
                switch (index)
                {
                    case 7:
                        {
                            // E.g. occupation 2 with a permanent strength of 100 gives about 240
                            // here and 300 for index 8.
                            if (Global.Data.roleData.Occupation == 2)
                            {
                                //公式= 力量*2.40
                                value = GetCurrentRolePropOutGuoShi(1, 0) * 2.40f;
                            }
                            else if (Global.Data.roleData.Occupation == 1)
                            {
                                value = 0;
                            }
                            else if (Global.Data.roleData.Occupation == 0)
                            {
                                value = GetCurrentRolePropOutGuoShi(1, 0) * 2.28f;
                            }
                            else if (Global.Data.roleData.Occupation == 3)
                            {
                                value = 0;
                            }
                            else if (Global.Data.roleData.Occupation == 4)
                            {
                                value = 0;
                            }
                        }
                        break;
                    case 8:
                        {
                            if (Global.Data.roleData.Occupation == 2)
                            {
                                //公式= 力量*3.00
                                value = GetCurrentRolePropOutGuoShi(1, 0) * 3.00;
                            }
                            else if (Global.Data.roleData.Occupation == 1)
                            {
                                value = 0;
                            }
                            else if (Global.Data.roleData.Occupation == 0)
                            {
                                value = GetCurrentRolePropOutGuoShi(1, 0) * 2.85f;
                            }
                            else if (Global.Data.roleData.Occupation == 3)
                            {
                                value = 0;
                            }
                            else if (Global.Data.roleData.Occupation == 4)
                            {
                                value = 0;
                            }
                        }
                        break;
                    case 3:
                        {
                            // E.g. occupation 1 with a permanent dexterity of 50 gives 50 × 3.2,
                            // about 160.
                            if (Global.Data.roleData.Occupation == 2)
                            {
                                //公式=敏捷*3.04
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 3.04f;
                            }
                            else if (Global.Data.roleData.Occupation == 1)
                            {
                                //公式=敏捷*3.20
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 3.2f;
                            }
                            else if (Global.Data.roleData.Occupation == 0)
                            {
                                //公式=敏捷*3.52
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 3.52f;
                            }
                            else if (Global.Data.roleData.Occupation == 3)
                            {
                                //公式=敏捷*2.88
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 2.88f;
                            }
                            else if (Global.Data.roleData.Occupation == 4)
                            {
                                value = 0;
                            }
                        }
                        break;
                    case 4:
                        {
                            if (Global.Data.roleData.Occupation == 2)
                            {
                                //公式=敏捷*3.80
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 3.80f;
                            }
                            else if (Global.Data.roleData.Occupation == 1)
                            {
                                //公式=敏捷*3.20
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 3.20f;
                            }
                            else if (Global.Data.roleData.Occupation == 0)
                            {
                                //公式=敏捷*4.40
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 4.40f;
                            }
                            else if (Global.Data.roleData.Occupation == 3)
                            {
                                //公式=敏捷*3.60
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 3.60f;
                            }
                            else if (Global.Data.roleData.Occupation == 4)
                            {
                                value = 0;
                            }
                        }
                        break;
                    case 5:
                        {
                            if (Global.Data.roleData.Occupation == 2)
                            {
                                //公式=敏捷*3.36
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 3.36f;
                            }
                            else if (Global.Data.roleData.Occupation == 1)
                            {
                                //公式=敏捷*3.36
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 3.36f;
                            }
                            else if (Global.Data.roleData.Occupation == 0)
                            {
                                //公式=敏捷*2.40
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 2.40f;
                            }
                            else if (Global.Data.roleData.Occupation == 3)
                            {
                                //公式=敏捷*3.04
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 3.04f;
                            }
                            else if (Global.Data.roleData.Occupation == 4)
                            {
                                value = 0;
                            }
                        }
                        break;
                    case 6:
                        {
                            if (Global.Data.roleData.Occupation == 2)
                            {
                                //公式=敏捷*4.20
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 4.20f;
                            }
                            else if (Global.Data.roleData.Occupation == 1)
                            {
                                //公式=敏捷*4.20
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 4.20f;
                            }
                            else if (Global.Data.roleData.Occupation == 0)
                            {
                                //公式=敏捷*3.00
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 3.00;
                            }
                            else if (Global.Data.roleData.Occupation == 3)
                            {
                                //公式=敏捷*3.60
                                value = GetCurrentRolePropOutGuoShi(1, 2) * 3.60f;
                            }
                            else if (Global.Data.roleData.Occupation == 4)
                            {
                                value = 0;
                            }
                        }
                        break;
                    case 9:
                        {
                            if (Global.Data.roleData.Occupation == 2)
                            {
                                value = 0;
                            }
                            else if (Global.Data.roleData.Occupation == 1)
                            {
                                //公式=智力*2.64
                                value = GetCurrentRolePropOutGuoShi(1, 1) * 2.64f;
                            }
                            else if (Global.Data.roleData.Occupation == 0)
                            {
                                value = 0;
                            }
                            else if (Global.Data.roleData.Occupation == 3)
                            {
                                //公式=智力*2.4
                                value = GetCurrentRolePropOutGuoShi(1, 1) * 2.4f;
                            }
                            else if (Global.Data.roleData.Occupation == 4)
                            {
                                value = 0;
                            }
                        }
                        break;
                    case 10:
                        {
                            if (Global.Data.roleData.Occupation == 2)
                            {
                                value = 0;
                            }
                            else if (Global.Data.roleData.Occupation == 1)
                            {
                                //公式=智力*3.30
                                value = GetCurrentRolePropOutGuoShi(1, 1) * 3.30f;
                            }
                            else if (Global.Data.roleData.Occupation == 0)
                            {
                                value = 0;
                            }
                            else if (Global.Data.roleData.Occupation == 3)
                            {
                                //公式=智力*3.00
                                value = GetCurrentRolePropOutGuoShi(1, 1) * 3.00;
                            }
                            else if (Global.Data.roleData.Occupation == 4)
                            {
                                value = 0;
                            }
                        }
                        break;
                    case 13:
                        {
                            // E.g. occupation 0 with a permanent constitution of 40 gives 40 ×
                            // 12.5 = 500.
                            if (Global.Data.roleData.Occupation == 2)
                            {
                                //公式=体力*10.5
                                value = GetCurrentRolePropOutGuoShi(1, 3) * 10.5;
                            }
                            else if (Global.Data.roleData.Occupation == 1)
                            {
                                value = GetCurrentRolePropOutGuoShi(1, 3) * 9;
                            }
                            else if (Global.Data.roleData.Occupation == 0)
                            {
                                value = GetCurrentRolePropOutGuoShi(1, 3) * 12.5;
                            }
                            else if (Global.Data.roleData.Occupation == 3)
                            {
                                //公式=体力*10.5
                                value = GetCurrentRolePropOutGuoShi(1, 3) * 10.5;
                            }
                            else if (Global.Data.roleData.Occupation == 4)
                            {
                                value = 0;
                            }
                        }
                        break;
                }
            }
            return value;
        }

        #region 开服新增模块
        private static List<Mellalia.Xml.XElement> LoadCachingTaskPlotItems()
        {
            // Loads every child element of Config/TaskPlot.Xml once and keeps the list for later
            // calls.
            if (null != _CachingTaskPlotItems)
            {
                return _CachingTaskPlotItems;
            }
            // The list is stored before the file is read, so a missing file leaves an empty list
            // cached, and later calls return it without trying the file again.
            _CachingTaskPlotItems = new List<Mellalia.Xml.XElement>();
            Mellalia.Xml.XElement xml = XmlManager.GetGameResXml("Config/TaskPlot.Xml");
            if (null == xml)
            {
                return _CachingTaskPlotItems;
            }
            // "*" selects all child elements, which are copied into the cache in document order.
            List<Mellalia.Xml.XElement> _xml = XmlManager.GetXElementList(xml, "*");
            for (int i = 0; i < _xml.Count; i++)
            {
                _CachingTaskPlotItems.Add(_xml[i]);
            }

            return _CachingTaskPlotItems;
        }

        public static int GetTaskPlotItemByMode(int mode, int timeParameters)
        {
            TaskPlotVO taskPlotVO = null;
            // Returns the ID of the first TaskPlotVO whose trigger condition and time parameter
            // both match, in the order GetData enumerates them; -1 when none match.
            foreach (var v in ConfigVO<TaskPlotVO>.Instance.GetData())
            {
                if (v.Value.TriggerCondition == mode && v.Value.TimeParameters == timeParameters)
                {
                    taskPlotVO = v.Value;
                    break;
                }
            }
            if (taskPlotVO != null)
            {
                return taskPlotVO.ID;
            }
            return -1;
        }
        //根据商城基本数据类型来收更新商城的数据
        public static void UpdataMallData(MallSaleData mallSaleData)
        {
            // The first update stores the received object itself; later updates merge into it
            // field by field.
            if (null == Global.Data.MallData)
            {
                Global.Data.MallData = mallSaleData;
            }
            else
            {
                // An empty string means that part was not sent, so the stored value is kept. A
                // null string is not equal to string.Empty and is copied over. A null recommend
                // list likewise keeps the stored list.
                if (mallSaleData.MallXmlString != string.Empty)
                    Global.Data.MallData.MallXmlString = mallSaleData.MallXmlString;
                if (mallSaleData.MallTabXmlString != string.Empty)
                    Global.Data.MallData.MallTabXmlString = mallSaleData.MallTabXmlString;
                if (mallSaleData.QiangGouXmlString != string.Empty)
                    Global.Data.MallData.QiangGouXmlString = mallSaleData.QiangGouXmlString;
                if (null != mallSaleData.LisRecommendMallID)
                    Global.Data.MallData.LisRecommendMallID = mallSaleData.LisRecommendMallID;
            }
        }

        /// <summary>
        /// 更新活动可变数据
        /// </summary>
        /// <param name="activitData"></param>
        public static void UpdataActivitData(ActivitiesData activitData)
        {
            // Replaces the stored activity data as a whole; nothing is merged.
            Global.Data.ActivitData = activitData;
        }
        #endregion

        public static long GetRoleOwnNumByMoneyType(int moneyType)
        {
            long numOwn = 0;

            // The int is cast to MoneyTypes and mapped to the roleData field or common-use param
            // that holds that currency. DigScore, GalaxyMoney, GalaxyCallMoney, SurfaceMoney,
            // LuckMoney and any type not listed return 0. roleData must be loaded for the field
            // reads.
            MoneyTypes type = (MoneyTypes)moneyType;
            switch (type)
            {
                case MoneyTypes.DigMoney:
                    numOwn = Global.Data.roleData.DigMoney;
                    break;
                case MoneyTypes.EquipPower:
                    numOwn = Global.Data.roleData.EquipPower;
                    break;
                case MoneyTypes.DigScore:
                    break;
                case MoneyTypes.FairyLingJing:
                    numOwn = Global.Data.roleData.FairyLingJingMoney;
                    break;
                case MoneyTypes.GalaxyMoney:
                    break;
                case MoneyTypes.GalaxyCallMoney:
                    break;
                case MoneyTypes.JingYuanZhi:
                    // These currencies live in the role's common-use int params, so they read 0
                    // when the entry is absent.
                    numOwn = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.JingYuanZhi);
                    break;
                case MoneyTypes.ElementGuardMoney:
                    numOwn = Global.Data.roleData.ElementGuardMoney;
                    break;
                case MoneyTypes.SurfaceMoney:
                    break;
                case MoneyTypes.JunGongZhi:
                    numOwn = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.JunGongZhi);
                    break;
                case MoneyTypes.Divine:
                    // Dice counts come from the divination data; until it has been received, both
                    // dice types read 0.
                    if (null != YSDivinationData.myDivineDetailData && null != YSDivinationData.myDivineDetailData.myDivineData)
                    {
                        numOwn = YSDivinationData.myDivineDetailData.myDivineData.DiceNum;
                    }
                    break;
                case MoneyTypes.GodTreasureElite:
                    numOwn = Global.Data.roleData.ThearchyElite;
                    break;
                case MoneyTypes.GodTreasureKey:
                    numOwn = Global.Data.roleData.ThearchyKey;
                    break;
                case MoneyTypes.HighDivine:
                    if (null != YSDivinationData.myDivineDetailData && null != YSDivinationData.myDivineDetailData.myDivineData)
                    {
                        numOwn = YSDivinationData.myDivineDetailData.myDivineData.HighDiceNum;
                    }
                    break;
                case MoneyTypes.LuckMoney:
                    break;
                // Both of these currency types read the same Money1 balance.
                case MoneyTypes.TongQian:
                case MoneyTypes.YinLiang:
                    numOwn = Global.Data.roleData.Money1;
                    break;
                case MoneyTypes.LieShaZhi:
                    numOwn = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.LieSha);
                    break;
                case MoneyTypes.JiFenZhi://积分值
                    numOwn = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.PlatformOrginUserScore);
                    break;
                case MoneyTypes.ZhanHun:
                    numOwn = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ZhanHun);//获取角色战魂
                    break;
                case MoneyTypes.YuanBao:
                    numOwn = Global.Data.roleData.UserMoney;
                    break;
                case MoneyTypes.BindYuanBao:
                    numOwn = Global.Data.roleData.Gold;
                    break;
                case MoneyTypes.PowderOfOrnament://累积积分
                    numOwn = Global.Data.roleData.LingWenOfOrnament;
                    break;
            }
            return numOwn;
        }
    }
}
