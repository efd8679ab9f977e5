/*
 * Gathers per-effect skill and buff statistics into SafeTool counters under category 3, using keys
 * of the form "int|SkillN...". RecordSkillBuffTimes counts which effect kinds a cast skill
 * carries. RecordBuffInfo charges a buff's full duration into time totals and min/max when it
 * starts, and CalcRealTime later feeds the actual time into min/max and subtracts the unused
 * remainder from the total. The Add... methods count triggers of an effect. For other roles,
 * RecordOtherBuffInfo records debuff values, and AddBuffEffectLog with RecordBuffEffectLog time
 * some effects through static start-time dictionaries keyed by sprite ID; ClearTimeDict resets
 * them.
 */
using AldaRix.Common;
using Server.Data;
using System.Collections.Generic;
using UnityEngine;
using GameEngine = AldaRix.GameEngine;
/// <summary>
/// All state is static and shared. The three dictionaries below are written by AddBuffEffectLog,
/// read by RecordBuffEffectLog and emptied only by ClearTimeDict.
/// </summary>
public class SkillBuffLog
{
    /// <summary>
    /// Maps sprite ID to the Unity Time.time, in seconds, at which idx 1 was seen for that sprite.
    /// Entries are overwritten on repeat and are never removed one by one.
    /// </summary>
    private static Dictionary<int, float> xuanYunStartTime = new Dictionary<int, float>();
    /// <summary>
    /// Same scheme as the dictionary above, for idx 3. It feeds the Skill9 time statistics.
    /// </summary>
    private static Dictionary<int, float> dingshenStartTime = new Dictionary<int, float>();
    /// <summary>
    /// Same scheme, for idx 6. It feeds the Skill10 time statistics.
    /// </summary>
    private static Dictionary<int, float> jianSuStartTime = new Dictionary<int, float>();
    /// <summary>
    /// Counts effect usage for every action of the given skill. A skill with no action list records
    /// nothing.
    /// </summary>
    public static void RecordSkillBuffTimes(int magicCode)
    {
        ListView<SkillActionsVO> skillAction = SkillActionsVO.GetSkillAction(magicCode);
        if (skillAction == null)
        {
            return;
        }
        for (int i = 0; i < skillAction.Count; i++)
        {
            SkillBuffLog.ProcessSkillBuffTimes(skillAction[i]);
        }
    }
    /// <summary>
    /// Looks up each buff at level 1 and bumps a SkillNUse counter for each matching property key.
    /// A buff with several matching keys, or with the immunity, DingShen or XuanYun flags as well,
    /// bumps several counters. Two keys that share a counter, such as DamageThorn and
    /// DamageThornPercent, bump it twice.
    /// </summary>
    private static void ProcessSkillBuffTimes(SkillActionsVO action)
    {
        if (action.BuffPara == null)
        {
            return;
        }
        for (int i = 0; i < action.BuffPara.Length; i++)
        {
            int id = action.BuffPara[i];
            BuffInfoVO buffInfoVO = BuffInfoVO.GetBuffInfoVO(id, 1);
            if (buffInfoVO != null)
            {
                Dictionary<int, float>.Enumerator enumerator = buffInfoVO.ExtProPertyDict.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // The property key is cast straight to SkillBuffType. Keys with no case here,
                    // such as IncreaseMagDefense, are ignored.
                    SkillBuffLog.SkillBuffType key = (SkillBuffLog.SkillBuffType)enumerator.Current.Key;
                    switch (key)
                    {
                        case SkillBuffLog.SkillBuffType.DamageThorn:
                        case SkillBuffLog.SkillBuffType.DamageThornPercent:
                            SafeTool.AddEvent(3, "int|Skill1Use", 1);
                            break;
                        case SkillBuffLog.SkillBuffType.IncreasePhyAttack:
                            // The physical attack buff counts only for Occupation 0 or 2, or for
                            // Occupation 4 with MjsOccupat 0. The magic branch below uses the
                            // complementary set: 1, 3, or 4 with MjsOccupat 1.
                            if (GameEngine.Logic.Global.Data.roleData.Occupation == 0 || GameEngine.Logic.Global.Data.roleData.Occupation == 2 || (GameEngine.Logic.Global.Data.roleData.Occupation == 4 && GameEngine.Logic.Global.Data.roleData.MjsOccupat == 0))
                            {
                                SafeTool.AddEvent(3, "int|Skill2Use", 1);
                            }
                            break;
                        case SkillBuffLog.SkillBuffType.IncreaseMagAttack:
                            if (GameEngine.Logic.Global.Data.roleData.Occupation == 1 || GameEngine.Logic.Global.Data.roleData.Occupation == 3 || (GameEngine.Logic.Global.Data.roleData.Occupation == 4 && GameEngine.Logic.Global.Data.roleData.MjsOccupat == 1))
                            {
                                SafeTool.AddEvent(3, "int|Skill2Use", 1);
                            }
                            break;
                        case SkillBuffLog.SkillBuffType.Dodge:
                        case SkillBuffLog.SkillBuffType.DodgePercent:
                            SafeTool.AddEvent(3, "int|Skill3Use", 1);
                            break;
                        case SkillBuffLog.SkillBuffType.MaxLifePercent:
                            SafeTool.AddEvent(3, "int|Skill4Use", 1);
                            break;
                        case SkillBuffLog.SkillBuffType.FatalAttack:
                            SafeTool.AddEvent(3, "int|Skill5Use", 1);
                            break;
                        case SkillBuffLog.SkillBuffType.DecreaseInjurePercent:
                            SafeTool.AddEvent(3, "int|Skill6Use", 1);
                            break;
                        case SkillBuffLog.SkillBuffType.LifeRecover:
                        case SkillBuffLog.SkillBuffType.LifeRecoverPercent:
                            SafeTool.AddEvent(3, "int|Skill7Use", 1);
                            break;
                        case SkillBuffLog.SkillBuffType.MoveSpeedPercent:
                            // Only a negative move-speed value counts, so a speed increase leaves
                            // Skill10Use untouched. The defense case below follows the same rule
                            // for Skill12Use.
                            if (enumerator.Current.Value < 0f)
                            {
                                SafeTool.AddEvent(3, "int|Skill10Use", 1);
                            }
                            break;
                        case SkillBuffLog.SkillBuffType.IncreasePhyDefense:
                            if (enumerator.Current.Value < 0f)
                            {
                                SafeTool.AddEvent(3, "int|Skill12Use", 1);
                            }
                            break;
                    }
                }
                // These checks run after the property loop and regardless of the property keys, so
                // a buff counts here even if it has no recognised keys.
                if (buffInfoVO.ImmuStatus != null)
                {
                    SafeTool.AddEvent(3, "int|Skill8Use", 1);
                }
                if (buffInfoVO.DingShen)
                {
                    SafeTool.AddEvent(3, "int|Skill9Use", 1);
                }
                if (buffInfoVO.XuanYun)
                {
                    SafeTool.AddEvent(3, "int|Skill11Use", 1);
                }
            }
        }
    }
    /// <summary>
    /// Called when a buff starts. Each handler adds the full duration to its TimeTotal and feeds it
    /// to TimeMin and TimeMax; CalcRealTime later corrects these. Percent values are scaled by
    /// 10000 and truncated to int, so 0.15 becomes 1500. The immunity record sits inside the
    /// non-empty check, so a buff without extra properties records nothing here.
    /// </summary>
    public static void RecordBuffInfo(int buffID, int level, int duration)
    {
        BuffInfoVO buffInfoVO = BuffInfoVO.GetBuffInfoVO(buffID, level);
        if (buffInfoVO != null && buffInfoVO.ExtProPertyDict.Count != 0)
        {
            Dictionary<int, float>.Enumerator enumerator = buffInfoVO.ExtProPertyDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SkillBuffLog.SkillBuffType key = (SkillBuffLog.SkillBuffType)enumerator.Current.Key;
                switch (key)
                {
                    case SkillBuffLog.SkillBuffType.DamageThorn:
                    case SkillBuffLog.SkillBuffType.DamageThornPercent:
                        SkillBuffLog.RecordDamageThornTimes(buffInfoVO, duration);
                        break;
                    case SkillBuffLog.SkillBuffType.IncreasePhyAttack:
                        if (GameEngine.Logic.Global.Data.roleData.Occupation == 0 || GameEngine.Logic.Global.Data.roleData.Occupation == 2 || (GameEngine.Logic.Global.Data.roleData.Occupation == 4 && GameEngine.Logic.Global.Data.roleData.MjsOccupat == 0))
                        {
                            SkillBuffLog.RecordAttackIncrease(buffInfoVO, enumerator.Current.Value * 10000f, duration);
                        }
                        break;
                    case SkillBuffLog.SkillBuffType.IncreaseMagAttack:
                        if (GameEngine.Logic.Global.Data.roleData.Occupation == 1 || GameEngine.Logic.Global.Data.roleData.Occupation == 3 || (GameEngine.Logic.Global.Data.roleData.Occupation == 4 && GameEngine.Logic.Global.Data.roleData.MjsOccupat == 1))
                        {
                            SkillBuffLog.RecordAttackIncrease(buffInfoVO, enumerator.Current.Value * 10000f, duration);
                        }
                        break;
                    case SkillBuffLog.SkillBuffType.Dodge:
                        // Flat dodge is passed unscaled, truncated to int, while DodgePercent
                        // below is scaled by 10000 first.
                        SkillBuffLog.RecordDogeInfo(buffInfoVO, (int)enumerator.Current.Value, duration);
                        break;
                    case SkillBuffLog.SkillBuffType.DodgePercent:
                        SkillBuffLog.RecordDogeInfo(buffInfoVO, (int)(enumerator.Current.Value * 10000f), duration);
                        break;
                    case SkillBuffLog.SkillBuffType.MaxLifePercent:
                        SkillBuffLog.RecordMaxLifeInfo(buffInfoVO, duration);
                        break;
                    case SkillBuffLog.SkillBuffType.FatalAttack:
                        SkillBuffLog.RecordFatalAttackInfo(buffInfoVO, duration);
                        break;
                    case SkillBuffLog.SkillBuffType.LifeRecover:
                    case SkillBuffLog.SkillBuffType.LifeRecoverPercent:
                        SkillBuffLog.RecordLifeRecover(buffInfoVO, duration);
                        break;
                    case SkillBuffLog.SkillBuffType.DecreaseInjurePercent:
                        SkillBuffLog.RecordDecreaseInjurePercentInfo(buffInfoVO, duration);
                        break;
                }
            }
            if (buffInfoVO.ImmuStatus != null)
            {
                SkillBuffLog.RecordImmuStatus(buffInfoVO, duration);
            }
        }
    }
    /// <summary>
    /// Called when a buff ends. It dispatches on the same keys and occupation rules as
    /// RecordBuffInfo, feeds realTime to TimeMin and TimeMax, and subtracts leftTime from
    /// TimeTotal. For example, a 5000 duration added at start and ending with leftTime 2000 nets a
    /// total of 3000.
    /// </summary>
    public static void CalcRealTime(BuffInfoVO infoVO, int realTime, int leftTime)
    {
        if (infoVO == null || infoVO.ExtProPertyDict.Count == 0)
        {
            return;
        }
        Dictionary<int, float>.Enumerator enumerator = infoVO.ExtProPertyDict.GetEnumerator();
        while (enumerator.MoveNext())
        {
            SkillBuffLog.SkillBuffType key = (SkillBuffLog.SkillBuffType)enumerator.Current.Key;
            switch (key)
            {
                case SkillBuffLog.SkillBuffType.DamageThorn:
                case SkillBuffLog.SkillBuffType.DamageThornPercent:
                    SkillBuffLog.CalcDamageThornTime(realTime, leftTime);
                    break;
                case SkillBuffLog.SkillBuffType.IncreasePhyAttack:
                    if (GameEngine.Logic.Global.Data.roleData.Occupation == 0 || GameEngine.Logic.Global.Data.roleData.Occupation == 2 || (GameEngine.Logic.Global.Data.roleData.Occupation == 4 && GameEngine.Logic.Global.Data.roleData.MjsOccupat == 0))
                    {
                        SkillBuffLog.CalacAttackIncreaseTime(realTime, leftTime);
                    }
                    break;
                case SkillBuffLog.SkillBuffType.IncreaseMagAttack:
                    if (GameEngine.Logic.Global.Data.roleData.Occupation == 1 || GameEngine.Logic.Global.Data.roleData.Occupation == 3 || (GameEngine.Logic.Global.Data.roleData.Occupation == 4 && GameEngine.Logic.Global.Data.roleData.MjsOccupat == 1))
                    {
                        SkillBuffLog.CalacAttackIncreaseTime(realTime, leftTime);
                    }
                    break;
                case SkillBuffLog.SkillBuffType.Dodge:
                    SkillBuffLog.RecordDogeInfo(realTime, leftTime);
                    break;
                case SkillBuffLog.SkillBuffType.DodgePercent:
                    SkillBuffLog.RecordDogeInfo(realTime, leftTime);
                    break;
                case SkillBuffLog.SkillBuffType.MaxLifePercent:
                    SkillBuffLog.RecordMaxLifeInfo(realTime, leftTime);
                    break;
                case SkillBuffLog.SkillBuffType.FatalAttack:
                    SkillBuffLog.RecordFatalAttackInfo(realTime, leftTime);
                    break;
                case SkillBuffLog.SkillBuffType.LifeRecover:
                case SkillBuffLog.SkillBuffType.LifeRecoverPercent:
                    SkillBuffLog.RecordLifeRecover(realTime, leftTime);
                    break;
                case SkillBuffLog.SkillBuffType.DecreaseInjurePercent:
                    SkillBuffLog.RecordDecreaseInjurePercentInfo(realTime, leftTime);
                    break;
            }
        }
        if (infoVO.ImmuStatus != null)
        {
            SkillBuffLog.RecordImmuStatus(realTime, leftTime);
        }
    }
    /// <summary>
    /// Start-side time record for the damage-thorn effect. It adds the full duration, which
    /// CalcDamageThornTime later trims.
    /// </summary>
    public static void RecordDamageThornTimes(BuffInfoVO infoVO, int duration)
    {
        SafeTool.SetMaxVal(3, "int|Skill1TimeMax", duration);
        SafeTool.SetMinVal(3, "int|Skill1TimeMin", duration);
        SafeTool.AddEvent(3, "int|Skill1TimeTotal", duration);
    }
    /// <summary>
    /// Subtracting leftTime undoes the unused part of the duration that RecordDamageThornTimes
    /// added to Skill1TimeTotal.
    /// </summary>
    public static void CalcDamageThornTime(int realTime, int leftTime)
    {
        SafeTool.SetMaxVal(3, "int|Skill1TimeMax", realTime);
        SafeTool.SetMinVal(3, "int|Skill1TimeMin", realTime);
        SafeTool.AddEvent(3, "int|Skill1TimeTotal", -leftTime);
    }
    /// <summary>
    /// Records one thorn hit. It feeds the amount to min, max and total, and adds one to the hit
    /// count.
    /// </summary>
    public static void RecordDamageThornNum(int num)
    {
        SafeTool.SetMinVal(3, "int|Skill1EffectMin", num);
        SafeTool.SetMaxVal(3, "int|Skill1EffectMax", num);
        SafeTool.AddEvent(3, "int|Skill1EffectTotal", num);
        SafeTool.AddEvent(3, "int|Skill1Count", 1);
    }
    /// <summary>
    /// The caller has already multiplied value by 10000; the cast truncates it. The count rises on
    /// each buff start, not on each hit.
    /// </summary>
    public static void RecordAttackIncrease(BuffInfoVO infoVO, float value, int duration)
    {
        SafeTool.AddEvent(3, "int|Skill2Count", 1);
        int val = (int)value;
        SafeTool.SetMinVal(3, "int|Skill2EffectMin", val);
        SafeTool.SetMaxVal(3, "int|Skill2EffectMax", val);
        SafeTool.SetMinVal(3, "int|Skill2TimeMin", duration);
        SafeTool.SetMaxVal(3, "int|Skill2TimeMax", duration);
        SafeTool.AddEvent(3, "int|Skill2TimeTotal", duration);
    }
    /// <summary>
    /// End-side correction for Skill2, matching CalcDamageThornTime.
    /// </summary>
    private static void CalacAttackIncreaseTime(int realTime, int leftTime)
    {
        SafeTool.SetMinVal(3, "int|Skill2TimeMin", realTime);
        SafeTool.SetMaxVal(3, "int|Skill2TimeMax", realTime);
        SafeTool.AddEvent(3, "int|Skill2TimeTotal", -leftTime);
    }
    /// <summary>
    /// Receives the dodge value already converted to int: raw for Dodge, scaled by 10000 for
    /// DodgePercent. The dodge count is kept separately by AddShowDogeTimes.
    /// </summary>
    public static void RecordDogeInfo(BuffInfoVO infoVO, int value, int duration)
    {
        SafeTool.SetMinVal(3, "int|Skill3EffectMin", value);
        SafeTool.SetMaxVal(3, "int|Skill3EffectMax", value);
        SafeTool.SetMinVal(3, "int|Skill3TimeMin", duration);
        SafeTool.SetMaxVal(3, "int|Skill3TimeMax", duration);
        SafeTool.AddEvent(3, "int|Skill3TimeTotal", duration);
    }
    /// <summary>
    /// End-side correction for Skill3. It shares the name RecordDogeInfo and is chosen by overload.
    /// </summary>
    public static void RecordDogeInfo(int realTime, int leftTime)
    {
        SafeTool.SetMinVal(3, "int|Skill3TimeMin", realTime);
        SafeTool.SetMaxVal(3, "int|Skill3TimeMax", realTime);
        SafeTool.AddEvent(3, "int|Skill3TimeTotal", -leftTime);
    }
    public static void AddShowDogeTimes()
    {
        SafeTool.AddEvent(3, "int|Skill3Count", 1);
    }
    /// <summary>
    /// Reads key 6, which is SkillBuffType.MaxLifePercent. It returns without recording if the key
    /// is absent. The value is scaled by 10000, so 0.1 becomes 1000.
    /// </summary>
    public static void RecordMaxLifeInfo(BuffInfoVO infoVO, int duration)
    {
        float maxLifePercent;
        if (!infoVO.ExtProPertyDict.TryGetValue(6, out maxLifePercent))
        {
            return;
        }
        int val = (int)(maxLifePercent * 10000f);
        SafeTool.SetMinVal(3, "int|Skill4EffectMin", val);
        SafeTool.SetMaxVal(3, "int|Skill4EffectMax", val);
        SafeTool.SetMinVal(3, "int|Skill4TimeMin", duration);
        SafeTool.SetMaxVal(3, "int|Skill4TimeMax", duration);
        SafeTool.AddEvent(3, "int|Skill4TimeTotal", duration);
    }
    /// <summary>
    /// End-side correction for Skill4.
    /// </summary>
    public static void RecordMaxLifeInfo(int realTime, int leftTime)
    {
        SafeTool.SetMinVal(3, "int|Skill4TimeMin", realTime);
        SafeTool.SetMaxVal(3, "int|Skill4TimeMax", realTime);
        SafeTool.AddEvent(3, "int|Skill4TimeTotal", -leftTime);
    }
    /// <summary>
    /// Key 7 is SkillBuffType.FatalAttack. Only time is recorded here; effect values and the count
    /// come from AddFatalAttackTimes.
    /// </summary>
    public static void RecordFatalAttackInfo(BuffInfoVO infoVO, int duration)
    {
        if (!infoVO.ExtProPertyDict.ContainsKey(7))
        {
            return;
        }
        SafeTool.SetMinVal(3, "int|Skill5TimeMin", duration);
        SafeTool.SetMaxVal(3, "int|Skill5TimeMax", duration);
        SafeTool.AddEvent(3, "int|Skill5TimeTotal", duration);
    }
    /// <summary>
    /// End-side correction for Skill5.
    /// </summary>
    public static void RecordFatalAttackInfo(int realTime, int leftTime)
    {
        SafeTool.SetMinVal(3, "int|Skill5TimeMin", realTime);
        SafeTool.SetMaxVal(3, "int|Skill5TimeMax", realTime);
        SafeTool.AddEvent(3, "int|Skill5TimeTotal", -leftTime);
    }
    /// <summary>
    /// Records one fatal-attack trigger with its value in min and max and adds one to the count.
    /// </summary>
    public static void AddFatalAttackTimes(int value)
    {
        SafeTool.SetMinVal(3, "int|Skill5EffectMin", value);
        SafeTool.SetMaxVal(3, "int|Skill5EffectMax", value);
        SafeTool.AddEvent(3, "int|Skill5Count", 1);
    }
    /// <summary>
    /// Counts on each buff start. It resets the four effect fields to 0 by plain assignment, not by
    /// min/max comparison, so any earlier effect values are overwritten.
    /// </summary>
    public static void RecordLifeRecover(BuffInfoVO infoVO, int duration)
    {
        SafeTool.AddEvent(3, "int|Skill7Count", 1);
        SafeTool.SetEvent(3, "int|Skill7EffectMin", 0);
        SafeTool.SetEvent(3, "int|Skill7EffectMax", 0);
        SafeTool.SetEvent(3, "int|Skill7OnceTotal", 0);
        SafeTool.SetEvent(3, "int|Skill7EffectTotal", 0);
        SafeTool.SetMinVal(3, "int|Skill7TimeMin", duration);
        SafeTool.SetMaxVal(3, "int|Skill7TimeMax", duration);
        SafeTool.AddEvent(3, "int|Skill7TimeTotal", duration);
    }
    /// <summary>
    /// End-side correction for Skill7.
    /// </summary>
    public static void RecordLifeRecover(int realTime, int leftTime)
    {
        SafeTool.SetMinVal(3, "int|Skill7TimeMin", realTime);
        SafeTool.SetMaxVal(3, "int|Skill7TimeMax", realTime);
        SafeTool.AddEvent(3, "int|Skill7TimeTotal", -leftTime);
    }
    /// <summary>
    /// Key 10 is SkillBuffType.DecreaseInjurePercent. Min and max are assigned the latest scaled
    /// value rather than compared. The total is set to 0, and the time total gains 0, so
    /// Skill6TimeTotal never accumulates here.
    /// </summary>
    public static void RecordDecreaseInjurePercentInfo(BuffInfoVO infoVO, int duration)
    {
        float decreaseInjurePercent;
        if (!infoVO.ExtProPertyDict.TryGetValue(10, out decreaseInjurePercent))
        {
            return;
        }
        int val = (int)(decreaseInjurePercent * 10000f);
        SafeTool.SetEvent(3, "int|Skill6EffectMin", val);
        SafeTool.SetEvent(3, "int|Skill6EffectMax", val);
        SafeTool.SetEvent(3, "int|Skill6EffectTotal", 0);
        SafeTool.AddEvent(3, "int|Skill6TimeTotal", 0);
        SafeTool.SetMinVal(3, "int|Skill6TimeMin", duration);
        SafeTool.SetMaxVal(3, "int|Skill6TimeMax", duration);
    }
    /// <summary>
    /// Only min and max take realTime. No leftTime is subtracted, since the start side added
    /// nothing to the total.
    /// </summary>
    public static void RecordDecreaseInjurePercentInfo(int realTime, int leftTime)
    {
        SafeTool.SetMinVal(3, "int|Skill6TimeMin", realTime);
        SafeTool.SetMaxVal(3, "int|Skill6TimeMax", realTime);
    }
    /// <summary>
    /// Counts one trigger of the injury-reduction effect.
    /// </summary>
    public static void AddDecreaseInjurePercentTimes()
    {
        SafeTool.AddEvent(3, "int|Skill6Count", 1);
    }
    /// <summary>
    /// Counts on each immunity buff start and charges the full duration.
    /// </summary>
    public static void RecordImmuStatus(BuffInfoVO infoVO, int duration)
    {
        SafeTool.SetMinVal(3, "int|Skill8TimeMin", duration);
        SafeTool.SetMaxVal(3, "int|Skill8TimeMax", duration);
        SafeTool.AddEvent(3, "int|Skill8TimeTotal", duration);
        SafeTool.AddEvent(3, "int|Skill8Count", 1);
    }
    /// <summary>
    /// End-side correction for Skill8.
    /// </summary>
    public static void RecordImmuStatus(int realTime, int leftTime)
    {
        SafeTool.SetMinVal(3, "int|Skill8TimeMin", realTime);
        SafeTool.SetMaxVal(3, "int|Skill8TimeMax", realTime);
        SafeTool.AddEvent(3, "int|Skill8TimeTotal", -leftTime);
    }
    /// <summary>
    /// Records a buff on another role. It returns early if roleID is not in OtherRoles or the buff
    /// is unknown. Unlike the local methods, the occupation checks below use that role's data, and
    /// buff level comes from the caller rather than being fixed at 1.
    /// </summary>
    public static void RecordOtherBuffInfo(int buffID, int level, int roleID, int duration)
    {
        RoleData roleData;
        if (!GameEngine.Logic.Global.Data.OtherRoles.TryGetValue(roleID, out roleData))
        {
            return;
        }
        BuffInfoVO buffInfoVO = BuffInfoVO.GetBuffInfoVO(buffID, level);
        if (buffInfoVO == null)
        {
            return;
        }
        // The DingShen and XuanYun flags only set their CountMax fields to 0; their counts and
        // times come from AddBuffEffectLog and RecordBuffEffectLog.
        if (buffInfoVO.DingShen)
        {
            SafeTool.SetEvent(3, "int|Skill9CountMax", 0);
        }
        if (buffInfoVO.XuanYun)
        {
            SafeTool.SetEvent(3, "int|Skill11CountMax", 0);
        }
        if (buffInfoVO.ExtProPertyDict.Count != 0)
        {
            Dictionary<int, float>.Enumerator enumerator = buffInfoVO.ExtProPertyDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SkillBuffLog.SkillBuffType key = (SkillBuffLog.SkillBuffType)enumerator.Current.Key;
                switch (key)
                {
                    // Any move-speed key leads here, whatever its sign; the sign test applies only
                    // in ProcessSkillBuffTimes.
                    case SkillBuffLog.SkillBuffType.MoveSpeedPercent:
                        SkillBuffLog.RecordDecreaseMoveSpeed(buffInfoVO, duration);
                        break;
                    case SkillBuffLog.SkillBuffType.IncreasePhyDefense:
                        if (roleData.Occupation == 0 || roleData.Occupation == 2 || (roleData.Occupation == 4 && roleData.MjsOccupat == 0))
                        {
                            SkillBuffLog.RecordDecreaseDefense(buffInfoVO, enumerator.Current.Value, duration);
                        }
                        break;
                    case SkillBuffLog.SkillBuffType.IncreaseMagDefense:
                        if (roleData.Occupation == 1 || roleData.Occupation == 3 || (roleData.Occupation == 4 && roleData.MjsOccupat == 1))
                        {
                            SkillBuffLog.RecordDecreaseDefense(buffInfoVO, enumerator.Current.Value, duration);
                        }
                        break;
                }
            }
        }
    }
    private static void RecordDecreaseMoveSpeed(BuffInfoVO infoVO, int duration)
    {
        SafeTool.SetEvent(3, "int|Skill10CountMax", 0);
    }
    /// <summary>
    /// Positive values return early; zero or negative values are recorded. The magnitude is scaled
    /// by 10000, so -0.2 becomes 2000.
    /// </summary>
    private static void RecordDecreaseDefense(BuffInfoVO infoVO, float value, int duration)
    {
        if (value > 0f)
        {
            return;
        }
        SafeTool.AddEvent(3, "int|Skill12TimeTotal", duration);
        SafeTool.SetMinVal(3, "int|Skill12TimeMin", duration);
        SafeTool.SetMaxVal(3, "int|Skill12TimeMax", duration);
        int val = (int)Mathf.Abs(value * 10000f);
        SafeTool.SetMinVal(3, "int|Skill12EffectMin", val);
        SafeTool.SetMaxVal(3, "int|Skill12EffectMax", val);
    }
    /// <summary>
    /// Handles effects on sprites other than the local role. Idx 1, 3 and 6 each add one to a count
    /// and store the current time as a start time, replacing any earlier one. Idx 15 only counts,
    /// and other idx values do nothing.
    /// </summary>
    public static void AddBuffEffectLog(int spriteID, int idx)
    {
        if (GameEngine.Logic.Global.Data.RoleID != spriteID)
        {
            if (idx == 1)
            {
                SkillBuffLog.xuanYunStartTime[spriteID] = Time.time;
                SafeTool.AddEvent(3, "int|Skill11Count", 1);
            }
            else if (idx == 3)
            {
                SkillBuffLog.dingshenStartTime[spriteID] = Time.time;
                SafeTool.AddEvent(3, "int|Skill9Count", 1);
            }
            else if (idx == 6)
            {
                SafeTool.AddEvent(3, "int|Skill10Count", 1);
                SkillBuffLog.jianSuStartTime[spriteID] = Time.time;
            }
            else if (idx == 15)
            {
                SafeTool.AddEvent(3, "int|Skill12Count", 1);
            }
        }
    }
    /// <summary>
    /// Closes a timing started by AddBuffEffectLog for the same sprite and idx. If no start exists,
    /// it logs an error instead.
    /// </summary>
    public static void RecordBuffEffectLog(int spriteID, int idx)
    {
        if (spriteID != GameEngine.Logic.Global.Data.RoleID)
        {
            if (idx == 1)
            {
                if (SkillBuffLog.xuanYunStartTime.ContainsKey(spriteID))
                {
                    // Elapsed Unity seconds are converted to whole milliseconds. For example, a
                    // start at 10.0 and a current time of 12.3456 give 2345. The start entry is
                    // kept, so a second end for the same sprite measures from the same start.
                    float elapsedSeconds = Time.time - SkillBuffLog.xuanYunStartTime[spriteID];
                    int elapsedMilliseconds = (int)(elapsedSeconds * 1000f);
                    SafeTool.AddEvent(3, "int|Skill11TimeTotal", elapsedMilliseconds);
                    SafeTool.SetMinVal(3, "int|Skill11TimeMin", elapsedMilliseconds);
                    SafeTool.SetMaxVal(3, "int|Skill11TimeMax", elapsedMilliseconds);
                }
                else
                {
                    MUDebug.LogError(new string[]
                {
                    "怎么找不到眩晕"
                });
                }
            }
            else if (idx == 3)
            {
                if (SkillBuffLog.dingshenStartTime.ContainsKey(spriteID))
                {
                    float elapsedSeconds = Time.time - SkillBuffLog.dingshenStartTime[spriteID];
                    int elapsedMilliseconds = (int)(elapsedSeconds * 1000f);
                    SafeTool.AddEvent(3, "int|Skill9TimeTotal", elapsedMilliseconds);
                    SafeTool.SetMinVal(3, "int|Skill9TimeMin", elapsedMilliseconds);
                    SafeTool.SetMaxVal(3, "int|Skill9TimeMax", elapsedMilliseconds);
                }
                else
                {
                    MUDebug.LogError(new string[]
                {
                    "怎么找不到定身"
                });
                }
            }
            else if (idx == 6)
            {
                if (SkillBuffLog.jianSuStartTime.ContainsKey(spriteID))
                {
                    float elapsedSeconds = Time.time - SkillBuffLog.jianSuStartTime[spriteID];
                    int elapsedMilliseconds = (int)(elapsedSeconds * 1000f);
                    SafeTool.AddEvent(3, "int|Skill10TimeTotal", elapsedMilliseconds);
                    SafeTool.SetMinVal(3, "int|Skill10TimeMin", elapsedMilliseconds);
                    SafeTool.SetMaxVal(3, "int|Skill10TimeMax", elapsedMilliseconds);
                }
                else
                {
                    MUDebug.LogError(new string[]
                {
                    "怎么找不到减速"
                });
                }
            }
        }
    }
    /// <summary>
    /// Drops every stored start time. Any end arriving afterwards for those sprites logs an error
    /// and records no time.
    /// </summary>
    public static void ClearTimeDict()
    {
        SkillBuffLog.xuanYunStartTime.Clear();
        SkillBuffLog.jianSuStartTime.Clear();
        SkillBuffLog.dingshenStartTime.Clear();
    }
    /// <summary>
    /// Numeric values must match the keys of BuffInfoVO.ExtProPertyDict, since keys are cast
    /// directly to this enum. The literals 6, 7 and 10 used above correspond to MaxLifePercent,
    /// FatalAttack and DecreaseInjurePercent.
    /// </summary>
    public enum SkillBuffType
    {
        DamageThorn = 0,
        DamageThornPercent = 1,
        IncreasePhyAttack = 2,
        IncreaseMagAttack = 3,
        Dodge = 4,
        DodgePercent = 5,
        MaxLifePercent = 6,
        FatalAttack = 7,
        LifeRecover = 8,
        LifeRecoverPercent = 9,
        DecreaseInjurePercent = 10,
        MoveSpeedPercent = 11,
        IncreasePhyDefense = 12,
        IncreaseMagDefense = 13
    }
}
