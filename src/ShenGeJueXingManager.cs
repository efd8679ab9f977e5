/*
 * Client-side logic for the god-head awakening feature. It reads the role's awakening data and the
 * awakening config tables, and from them works out attributes, combat power, costs and timers; it
 * also sends requests and applies server replies. The read-only helpers walk the JueXingLevelVO,
 * JueXingTuPoVO, JueXingLevelCostVO and ShenGeJueXingVO tables through their enumerators, and the
 * current stage and level come from CurJieShu and CurLevel, which stay at 1 until the role has
 * awakened. Timers divide MyGHACDTick and the corrected local clock by 1000, then add config
 * durations such as JueXingCD and JueXingTime to the start. Respond handlers parse e.fields, write
 * Global.Data.roleData and its parameter dictionary, then refresh the main UI, the awakening
 * window and activity tips. Shared static state holds the auto level-up and spirit-power switches,
 * the current tab, cached config timings and the last date seen by CheckIsResetUseNum.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;

/// <summary>
/// 神格觉醒管理类
/// </summary>
public class ShenGeJueXingManager
{
    public static string RedColorString = "[F94F4FFF]";
    public static string WhiteColorString = "[FFFFFFFF]";
    public static string BBCode_EndString = "[-]";
    /// <summary>
    /// Path prefix for fight attribute icons; callers append their own suffix, since nothing here
    /// completes it.
    /// </summary>
    public static string FightAttribute_IconUrl = "NetImages/GameRes/Images/ShenGeJueXingFightAttributeIcon/fight_";

    /// <summary>
    /// Stage used before awakening and as the base stage. Several calculations treat stage 1
    /// specially: its level count is reduced by one and its breakthrough row takes its costs from
    /// ShenGeJueXingVO.
    /// </summary>
    public const int DefaultJieShu = 1;

    /// <summary>
    /// Level reported by CurLevel while the role has no awakening data.
    /// </summary>
    public const int DefaultLevel = 1;

    /// <summary>
    /// Backing store for IsAutoLevelUp. Nothing in this class reads it, so its meaning is set by
    /// callers.
    /// </summary>
    private static bool m_isAutoLevelUp = false;

    private static GHAStageType m_jueXingState = GHAStageType.None;

    /// <summary>
    /// Cached spirit-power awakening switch, written by CheckIsUseLingLi and by
    /// CMD_SPR_KEEPCOSTLLSETTING_Respond on success.
    /// </summary>
    private static bool m_isUseLingLiJueXingStatus = false;

    /// <summary>
    /// Tab the awakening window currently shows, stored through CurTab. GetJiChuAllShuXing takes
    /// the tab as a parameter instead of reading this field.
    /// </summary>
    private static ShenGeJueXingTab m_curTab;

    /// <summary>
    /// Cached JueXingTime config value in seconds, loaded lazily by GetJueXingRemainTime the first
    /// time it is at or below zero.
    /// </summary>
    private static int m_JueXingTime = 0;
    /// <summary>
    /// Lazily loaded check intervals. A zero value means not loaded yet, so a config value of zero
    /// or less is read again on every access.
    /// </summary>
    private static float m_JueXingStateCheckTime = 0;
    private static float m_JueXingCDStateCheckTime = 0;
    /// <summary>
    /// Date of the previous CheckIsResetUseNum call, used to spot a change of day between calls.
    /// </summary>
    private static DateTime m_nextCheckServerTime;

    public static bool IsJueXing
    {
        // The role counts as awakened exactly when it has a GodHoodArousalData object.
        // CMD_SPR_GODHOODOPT_Respond creates that object on its first successful reply.
        get
        {
            if (Global.Data.roleData.MyGHAData == null)
            {
                return false;
            }
            return true;
        }
    }

    public static bool IsSelectedJueXingTab
    {
        // The getter has a side effect: when the god-head level is below the JueXingOpen config
        // value it shows a hint with that required level, then returns false. Reading it just to
        // test the condition will therefore pop a message.
        get 
        {
            int godHeadLevel = ConfigSystemParam.GetSystemParamIntNumByName("JueXingOpen");
            if (Global.Data.roleData.GodHeadLevel < godHeadLevel)
            {
                Super.HintMainText(string.Format(Localization.Get("STR_ShenGeJueXing_NoOpenClickTip"), godHeadLevel));
                return false;
            }
            return true;
        }
    }

    public static bool IsAutoLevelUp
    {
        get { return m_isAutoLevelUp; }
        set { m_isAutoLevelUp = value; }
    }

    public static int LingLi
    {
        get { return Global.Data.roleData.LingLi; }
    }

    public static bool IsUseLingLiJueXingStatus
    {
        get { return m_isUseLingLiJueXingStatus; }
        set { m_isUseLingLiJueXingStatus = value; }
    }

    public static int CurJieShu
    {
        // Falls back to DefaultJieShu before awakening, so stage-based lookups still find the
        // stage 1 rows.
        get
        {
            int jieshu = DefaultJieShu;
            if (IsJueXing)
            {
                jieshu = Global.Data.roleData.MyGHAData.Stage;
            }
            return jieshu;
        }
    }

    public static int CurLevel
    {
        get
        {
            int level = DefaultLevel;
            if (IsJueXing)
            {
                level = Global.Data.roleData.MyGHAData.Level;
            }
            return level;
        }
    }

    public static float JueXingStateCheckTime
    {
        // Reads the config value once it is positive and keeps it; until then it reads the config
        // again on each access and may return zero or less.
        get
        {
            if (m_JueXingStateCheckTime <= 0f)
            {
                m_JueXingStateCheckTime = ConfigSystemParam.GetSystemParamFloatByName("JueXingStateCheckTime");
            }
            return m_JueXingStateCheckTime;
        }
    }

    public static float JueXingCDStateCheckTime
    {
        // Same lazy load as JueXingStateCheckTime, with a floor: when the config gives zero or
        // less the value becomes 1, so callers get a positive interval.
        get
        {
            if (m_JueXingCDStateCheckTime <= 0f)
            {
                m_JueXingCDStateCheckTime = ConfigSystemParam.GetSystemParamFloatByName("JueXingCDStateCheckTime");
            }
            if (m_JueXingCDStateCheckTime <= 0)
            {
                m_JueXingCDStateCheckTime = 1;
            }
            return m_JueXingCDStateCheckTime;
        }
    }
    
    public static GHAStageType JueXingState
    {
        // The state comes from the role parameter ShenGeJueXingJieDuan, cast to GHAStageType. It
        // is None when the key is absent. CMD_SPR_GOD_HOOD_WAKEUP_STAGE_Respond and
        // CMD_SPR_GOD_HOOD_RESET_CD_Respond keep that key up to date.
        get
        {
            GHAStageType jueXingState = GHAStageType.None;
            if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)RoleCommonUseIntParamsIndexs.ShenGeJueXingJieDuan))
            {
                jueXingState = (GHAStageType)Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.ShenGeJueXingJieDuan];
            }
            return jueXingState;
        }
        set
        {
            m_jueXingState = value;
        }
    }

    public static bool IsOpenShenGe
    {
        get
        {
            // Requires both that the god-head feature has been announced as opened and that it is
            // not forbidden.
            return GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GodHead) && !Global.IsForbidFun((int)GongNengIDs.GodHead);
        }
    }

    /// <summary>
    /// Tests whether shuxingId appears in the comma-separated JueXingShuXingType config list. The
    /// comparison is an exact string match, so "3,7,12" with "7" gives true, while an entry written
    /// as " 7" would not match "7".
    /// </summary>
    public static bool GetIsHaveFightAtt(string shuxingId)
    {
        bool isHaveFightAtt = false;
        string shenGeJueXingFightAttributeIds = ConfigSystemParam.GetSystemParamByName("JueXingShuXingType");
        string[] attArr = shenGeJueXingFightAttributeIds.Split(',');
        foreach (string att in attArr)
        {
            if (att == shuxingId)
            {
                isHaveFightAtt = true;
                break;
            }
        }
        return isHaveFightAtt;
    }

    public static bool CheckIsUseLingLi()
    {
        int jueXingLingliOpen = 0;
        // Each link is null-checked, so this is usable before role data exists; a missing key
        // leaves the switch at 0, which means off.
        if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.RoleCommonUseIntPamams != null && Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)RoleCommonUseIntParamsIndexs.JueXingLingliOpen))
        {
            jueXingLingliOpen = Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.JueXingLingliOpen];
        }
        bool isUseLingLiJueXingStatus = jueXingLingliOpen > 0 ? true : false;
        // Stores the result in the cached property as well as returning it, so later reads of
        // IsUseLingLiJueXingStatus reflect the latest role parameter.
        IsUseLingLiJueXingStatus = isUseLingLiJueXingStatus;
        return isUseLingLiJueXingStatus;
    }

    /// <summary>
    /// Shows the upgrade marker for fight attribute id only when a breakthrough is currently
    /// affordable and the next stage raises that attribute. Entries are "id,x,value" strings and
    /// the value at index 2 is compared. Example: current "7,0,100" against next "7,0,150" gives
    /// true, while equal values give false.
    /// </summary>
    public static bool IsDisplaySkillUpSprite(int id)
    {
        bool isCanTuPo = IsCanTuPo();
        if (!isCanTuPo)
        {
            return false;
        }

        isCanTuPo = false;
        int curJieShu = CurJieShu;
        // The next stage is clamped to the highest stage in the table, so at the top stage both
        // arrays come from the same row and no rise is found.
        int nextJieShu = curJieShu + 1;
        int maxJieShu = GetMaxJieShu();
        nextJieShu = nextJieShu <= maxJieShu ? nextJieShu : maxJieShu;

        string[] curfightAttarr = GetFightShuXingStrs(curJieShu);
        string[] nextfightAttarr = GetFightShuXingStrs(nextJieShu);
        for (int i = 0; i < curfightAttarr.Length; i++)
        {
            int value = 0;
            string[] shuxing = curfightAttarr[i].Split(',');
            if (int.Parse(shuxing[0]) == id)
            {
                value = int.Parse(shuxing[2]);
                for (int j = 0; j < nextfightAttarr.Length; j++)
                {
                    string[] nextShuxing = nextfightAttarr[j].Split(',');
                    if (id == int.Parse(nextShuxing[0]))
                    {
                        int nextvalue = int.Parse(nextShuxing[2]);
                        if (nextvalue > value)
                        {
                            isCanTuPo = true;
                            break;
                        }
                    }
                }
            }
            if (isCanTuPo)
            {
                break;
            }
        }

        return isCanTuPo;
    }

    /// <summary>
    /// Returns the largest index-2 value for shuxingId across every breakthrough row, or 0 if no
    /// row lists it. Only the first matching entry in each row is considered, because of the break.
    /// </summary>
    public static int GetCurFightShuXingMaxLevel(int shuxingId)
    {
        int curJieShu = CurJieShu;
        int maxShuXingValue = 0;
        JueXingTuPoVO jueXingVO = null;
        DictionaryView<int, JueXingTuPoVO>.Enumerator beginor = JueXingTuPoVO.GetEnumrator();
        while (beginor.MoveNext())
        {
            jueXingVO = beginor.Current.Value;
            foreach (string fightAttribute in jueXingVO.FightShuXingGrowthStrs)
            {
                string[] fightTypeValue = fightAttribute.Split(',');
                if (int.Parse(fightTypeValue[0]) == shuxingId)
                {
                    int value = int.Parse(fightTypeValue[2]);
                    if (value > maxShuXingValue)
                    {
                        maxShuXingValue = value;
                    }
                    break;
                }
            }
        }
        // The enumerator is disposed by hand after the loop; the other table walks in this class
        // follow the same pattern.
        beginor.Dispose();

        return maxShuXingValue;
    }

   

    public static ShenGeJueXingTab CurTab
    {
        get { return m_curTab; }
        set { m_curTab = value; }
    }

    /// <summary>
    /// 设置其他玩家数据
    /// </summary>
    public static void SetRoleData(int roleId, RoleCommonUseIntParamsIndexs[] paramsIndex, int[] paramsIndexValue, Int64 startTime)
    {
        // Applies a server stage update to whichever sprite has roleId. paramsIndex and
        // paramsIndexValue are parallel arrays, and only keys already present in the role's
        // parameter dictionary are overwritten; new keys are not added. The sprite is skipped when
        // it is not found or is not a Role or Other sprite.
        GSprite otherSprite = AldaRix.GameEngine.Logic.ObjectsManager.FindSprite(roleId);

        if (otherSprite != null)
        {
            if (otherSprite.SpriteType == GSpriteTypes.Role || otherSprite.SpriteType == GSpriteTypes.Other)
            {
                RoleSpriteBase roleSB = otherSprite as RoleSpriteBase;
                RoleData role_data = roleSB.CurRoleData;
                // The CD tick is written before the parameters, so SetRoleEffect and any later
                // timer check see the new start time together with the new stage.
                role_data.MyGHACDTick = startTime;
                for (int i = 0; i < paramsIndex.Length; i++)
                {
                    if (role_data.RoleCommonUseIntPamams.ContainsKey((int)paramsIndex[i]))
                    {
                        role_data.RoleCommonUseIntPamams[(int)paramsIndex[i]] = paramsIndexValue[i];
                    }
                }
                SetRoleEffect(roleSB);
            }
        }
    } 

    /// <summary>
    /// Reads the sprite's own stage parameter rather than the local player's JueXingState. When it
    /// is Active, it sets the flag that plays the awakening action effect, then reloads the body so
    /// the change shows.
    /// </summary>
    private static void SetRoleEffect(RoleSpriteBase roleSpriteBase)
    {
        GHAStageType jueXingState = GHAStageType.None;

        if (roleSpriteBase.CurRoleData.RoleCommonUseIntPamams.ContainsKey((int)RoleCommonUseIntParamsIndexs.ShenGeJueXingJieDuan))
        {
            jueXingState = (GHAStageType)roleSpriteBase.CurRoleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.ShenGeJueXingJieDuan];
        }

        bool isJueXingStatus = false;
        if (jueXingState == GHAStageType.Active)
        {
            isJueXingStatus = true;
        }
        if (isJueXingStatus)
        {
            (roleSpriteBase as RoleSpriteBase).mIsPlayShenGeJueXingActionEffect = true;
        } 

        // The body is reloaded for every stage value, so leaving the Active stage also rebuilds
        // the sprite's look.
        roleSpriteBase.LoadRoleBody();
    }

    /// <summary>
    /// 获取神格觉醒状态下每阶动作特效名称,数组第一个为动作特效名称，第二个之后为自身长按攻击序列中所需要播放的动作特效，如果没有则为空
    /// </summary>
    public static string[] GetJueXingActionEffectName(int occupation)
    {
        // Returns an empty array whenever the config is empty, the occupation has no case or its
        // segment holds only the action name.
        string[] attackEffectArr = new string[0];
        string jueXingEffName = ConfigSystemParam.GetSystemParamByName("JueXingEffects");
        if (!string.IsNullOrEmpty(jueXingEffName))
        {
            // JueXingEffects holds one '|' segment per occupation, in the order Warrior, Magician,
            // Archer, Wizzard, SpellSword. Each segment is comma separated, with the action name
            // first and the attack effects after it.
            string[] effectStrs = jueXingEffName.Split('|');
            if (effectStrs != null && effectStrs.Length > 0)
            {
                string effectStr = string.Empty;
                switch ((Occupation)occupation)
                {
                    case Occupation.Warrior:
                        effectStr = effectStrs[0];
                        break;
                    case Occupation.Magician:
                        effectStr = effectStrs[1];
                        break;
                    case Occupation.Archer:
                        effectStr = effectStrs[2];
                        break;
                    case Occupation.Wizzard:
                        effectStr = effectStrs[3];
                        break;
                    case Occupation.SpellSword:
                        effectStr = effectStrs[4];
                        break;
                }
                if (!string.IsNullOrEmpty(effectStr))
                {
                    string[] effs = effectStr.Split(',');
                    if (effs != null && effs.Length > 1)
                    {
                        // Copies effs[1..] into attackEffectArr[0..]. Example: "act,e1,e2" gives
                        // ["e1","e2"]. The index check ends the loop after effs.Length - 1 copies.
                        int index = 1;
                        attackEffectArr = new string[effs.Length - 1];
                        for (int i = 0; i < effs.Length; i++)
                        {
                            if (index >= effs.Length)
                            {
                                break;
                            }
                            attackEffectArr[i] = effs[index];
                            index++;
                        }
                    }
                }
            }
        }
        return attackEffectArr;
    }

    /// <summary>
    /// 获取神格觉醒状态下觉醒每阶动作名称
    /// </summary>
    public static string GetJueXingActionName(int occupation)
    {
        string actionName = string.Empty;
        string jueXingEffName = ConfigSystemParam.GetSystemParamByName("JueXingEffects");
        if (!string.IsNullOrEmpty(jueXingEffName))
        {
            string[] effectStrs = jueXingEffName.Split('|');
            if (effectStrs != null && effectStrs.Length > 0)
            {
                string effectStr = string.Empty;
                switch ((Occupation)occupation)
                {
                    case Occupation.Warrior:
                        effectStr = effectStrs[0];
                        break;
                    case Occupation.Magician:
                        effectStr = effectStrs[1];
                        break;
                    case Occupation.Archer:
                        effectStr = effectStrs[2];
                        break;
                    case Occupation.Wizzard:
                        effectStr = effectStrs[3];
                        break;
                    case Occupation.SpellSword:
                        effectStr = effectStrs[4];
                        break;
                }
                if (!string.IsNullOrEmpty(effectStr))
                {
                    string[] effs = effectStr.Split(',');
                    if (effs != null && effs.Length > 0)
                    {
                        actionName = effs[0];
                    }
                }
            }
        }
        return actionName;
    }

    /// <summary>
    /// 判断是否在觉醒CD状态中
    /// </summary>
    public static bool IsJueXingCD
    {
        get
        {
            GHAStageType state = JueXingState;
            // A CD only exists while the role is out of the awakened stage and a start tick has
            // been recorded. Any stage above None, or a tick at or below 0, means no CD.
            if (state > GHAStageType.None || Global.Data.roleData.MyGHACDTick <= 0)
            {
                return false;
            }
            // Both the tick and the clock are divided by 1000 to whole seconds before JueXingCD is
            // added. Example: tick 1,000,000 gives start 1000; with JueXingCD 300 the end is 1300;
            // at clock second 1200 there are 100 seconds left, so the result is true.
            long startTime = Global.Data.roleData.MyGHACDTick / 1000;
            long curTime = Global.GetCorrectLocalTime() / 1000;
            int jueXingCD = ConfigSystemParam.GetSystemParamIntNumByName("JueXingCD");
            long endTime = startTime + jueXingCD;
            int lastSecond = (int)(endTime - curTime);
            return lastSecond > 0;
        }
    }

    /// <summary>
    /// 获取觉醒CD剩余时间
    /// </summary>
    public static int JueXingCDTime
    {
        get
        {
            // Unlike IsJueXingCD, this does not look at the stage, and a zero tick still goes
            // through the calculation. After the CD has run out the result is zero or negative, so
            // callers must clamp it themselves.
            if (Global.Data.roleData.MyGHACDTick < 0)
            {
                return 0;
            }
            long startTime = Global.Data.roleData.MyGHACDTick / 1000;
            long curTime = Global.GetCorrectLocalTime() / 1000;
            int jueXingCD = ConfigSystemParam.GetSystemParamIntNumByName("JueXingCD");
            long endTime = startTime + jueXingCD;
            int lastSecond = (int)(endTime - curTime);
            return lastSecond;
        }
    }

    /// <summary>
    /// 查询神格觉醒数据
    /// </summary>
    public static ShenGeJueXingVO GetShenGeJueXingVO()
    {
        // Returns the value of the last entry the enumerator yields, or null if the table is
        // empty. Every caller here uses this single row as the base awakening config.
        ShenGeJueXingVO shenGeJueXingVO = null;
        DictionaryView<int, ShenGeJueXingVO>.Enumerator beginor = ShenGeJueXingVO.GetEnumrator();
        while (beginor.MoveNext())
        {
            shenGeJueXingVO = beginor.Current.Value;
        }
        beginor.Dispose();
        return shenGeJueXingVO;
    }

    /// <summary>
    /// 初始化所有基础属性列表，根据当前界面显示情况
    /// </summary>
    public static List<ShenGeJueXingShuXing> GetJiChuAllShuXing(int jieshu = DefaultJieShu, int level = DefaultLevel, ShenGeJueXingTab curTab = ShenGeJueXingTab.AttributePart)
    {
        // Stage and level are clamped to the table's top stage and to that stage's level cap
        // before use, so out-of-range input is treated as the maximum.
        int maxJieShu = GetMaxJieShu();
        if (jieshu > maxJieShu)
        {
            jieshu = maxJieShu;
        }
        int maxJieShuLevel = GetCurJieShuMaxLevel(jieshu);
        if (level > maxJieShuLevel)
        {
            level = maxJieShuLevel;
        }
        List<ShenGeJueXingShuXing> shuList = new List<ShenGeJueXingShuXing>();
        // AttributePart builds the full total. LevelUpPart and TuPoPart start from an empty list
        // and return only the level growth or only the breakthrough growth for the given stage and
        // level.
        switch (curTab)
        {
            case ShenGeJueXingTab.AttributePart:
                ShenGeJueXingVO shenGeJueXingVO = GetShenGeJueXingVO();
                // Base attributes are "id,value" strings from ShenGeJueXingVO. The value is parsed
                // as float, so fractional config values are kept.
                foreach (string shuxing in shenGeJueXingVO.JueXingShuXingStrs)
                {
                    string[] shuxingArr = shuxing.Split(',');
                    ShenGeJueXingShuXing shuxingVO = new ShenGeJueXingShuXing();
                    shuxingVO.shuxing_Id = int.Parse(shuxingArr[0]);
                    shuxingVO.shuxing_Value = float.Parse(shuxingArr[1]);
                    shuList.Add(shuxingVO);
                }

                // Growth is added only for an awakened role. Before awakening the tab shows just
                // the base values, whatever stage and level were passed.
                if (IsJueXing)
                {
                    AddJueXingLevelVoShuXingValue(level, jieshu, shuList, true);
                    // With isAllShuXing set, only the row for jieshu is added, and nothing is
                    // added at stage 1.
                    AddJueXingTuPoVoShuXingValue(jieshu, shuList, true);

                    // Above stage 1, the stage 1 breakthrough growth is subtracted from attributes
                    // already in the list; ids not present are skipped.
                    // AddJueXingTuPoVoShuXingValue never adds stage 1 growth here, so the
                    // subtraction lowers the total below the sum of the base and the current
                    // stage's growth.
                    if (jieshu > DefaultJieShu)
                    {
                        string[] shuxingArr = null;
                        JueXingTuPoVO jueXingVO = GetCurJueXingTuPoVO(DefaultJieShu);
                        for (int i = 0; i < jueXingVO.ShuXingGrowthStrs.Length; i++)
                        {
                            shuxingArr = jueXingVO.ShuXingGrowthStrs[i].Split(',');
                            int shuxing_Id = int.Parse(shuxingArr[0]);
                            float shuxing_Value = float.Parse(shuxingArr[1]);
                            for (int j = 0; j < shuList.Count; j++)
                            {
                                if (shuList[j].shuxing_Id == shuxing_Id)
                                {
                                    shuList[j].shuxing_Value -= shuxing_Value;
                                    break;
                                }
                            }
                        }
                    }
                }
                break;
            case ShenGeJueXingTab.LevelUpPart:
                AddJueXingLevelVoShuXingValue(level, jieshu, shuList, false);
                break;
            case ShenGeJueXingTab.TuPoPart:
                AddJueXingTuPoVoShuXingValue(jieshu, shuList, false);
                break;
        }
        return shuList;
    }

    /// <summary>
    /// Adds level growth for every level row up to the stage that contains level, as found by
    /// CurLevelMaxJieShu. isAllShuXing takes one level away from stage 1, because level 1 is the
    /// starting level and brings no growth.
    /// </summary>
    private static void AddJueXingLevelVoShuXingValue(int level, int jieshu, List<ShenGeJueXingShuXing> shuList, bool isAllShuXing)
    {
        int curLevelMaxJieShu = CurLevelMaxJieShu(level);
        DictionaryView<int, JueXingLevelVO>.Enumerator beginor = JueXingLevelVO.GetEnumrator();
        while (beginor.MoveNext())
        {
            JueXingLevelVO jueXingLevelVO = beginor.Current.Value;
            // The rows are walked in enumeration order, and every row at or below the containing
            // stage adds its share.
            if (jueXingLevelVO.JieShu <= curLevelMaxJieShu)
            {
                int getLevel = 0;
                int maxJueXingLevel = GetCurJieShuMaxLevel(jueXingLevelVO.JieShu);

                // level1 is the cap of the stage before, and level2 is this stage's cap minus it.
                // Example: caps 10 and 25 give level1 = 10 and level2 = 15 for stage 2. At level
                // 18, 18 > 10 gives 8 levels; at level 30, 30 >= 25 gives 25.
                int level1 = jueXingLevelVO.JieShu != DefaultJieShu ? GetCurJieShuMaxLevel(jueXingLevelVO.JieShu - 1) : 0;
                int level2 = maxJueXingLevel - level1;
                if (level >= maxJueXingLevel)
                {
                    getLevel = maxJueXingLevel;
                }
                else if (level > level1)
                {
                    getLevel = (level - level1);
                }
                else
                {
                    getLevel = level;
                }

                // Example for the total: with stage caps 10 and 25 at level 18, stage 1 gives 10 -
                // 1 = 9 levels and stage 2 gives 8. Each stage's growth is multiplied by its own
                // count.
                if (isAllShuXing)
                {
                    getLevel = jueXingLevelVO.JieShu != DefaultJieShu ? getLevel : getLevel - 1;
                }

                GetLevelShuXing(getLevel, jueXingLevelVO, shuList);
            }
        }
        beginor.Dispose();
    }

    /// <summary>
    /// For each "id,value" growth string it adds newLevel * value to the matching attribute, adding
    /// a new entry when the id is not yet listed. Example: "5,2.5" with newLevel 8 adds 20 to
    /// attribute 5. A newLevel of 0 adds only a zero entry.
    /// </summary>
    private static void GetLevelShuXing(int newLevel, JueXingLevelVO jueXingLevelVO, List<ShenGeJueXingShuXing> shuList)
    {
        string[] shuxingArr = jueXingLevelVO.ShuXingGrowthStrs;
        for (int i = 0; i < jueXingLevelVO.ShuXingGrowthStrs.Length; i++)
        {
            shuxingArr = jueXingLevelVO.ShuXingGrowthStrs[i].Split(',');
            int shuxing_Id = int.Parse(shuxingArr[0]);
            float shuxing_Value = float.Parse(shuxingArr[1]);

            ShenGeJueXingShuXing shuxingVO = null;
            for (int j = 0; j < shuList.Count; j++)
            {
                if (shuList[j].shuxing_Id == shuxing_Id)
                {
                    shuxingVO = shuList[j];
                    break;
                }
            }
            if (shuxingVO == null)
            {
                shuxingVO = new ShenGeJueXingShuXing();
                shuxingVO.shuxing_Id = shuxing_Id;
                shuList.Add(shuxingVO);
            }
            shuxingVO.shuxing_Value += newLevel * shuxing_Value;
        }
    }

    /// <summary>
    /// 查询所需等级的阶级
    /// </summary>
    private static int CurLevelMaxJieShu(int level)
    {
        int jieshu = DefaultJieShu;
        DictionaryView<int, JueXingLevelVO>.Enumerator beginor = JueXingLevelVO.GetEnumrator();
        while (beginor.MoveNext())
        {
            JueXingLevelVO jueXingLevelVO = beginor.Current.Value;
            jieshu = jueXingLevelVO.JieShu;
            if (level <= jueXingLevelVO.MaxLevel)
            {
                break;
            }
        }
        beginor.Dispose();
        return jieshu;
    }

    /// <summary>
    /// Adds the flat "id,value" growth of the breakthrough row whose JieShu equals jieshu. Unlike
    /// level growth it is not multiplied. Rows with no growth strings, or with entries of fewer
    /// than two fields, are skipped.
    /// </summary>
    private static void AddJueXingTuPoVoShuXingValue(int jieshu, List<ShenGeJueXingShuXing> shuList, bool isAllShuXing)
    {
        DictionaryView<int, JueXingTuPoVO>.Enumerator beginor = JueXingTuPoVO.GetEnumrator();
        while (beginor.MoveNext())
        {
            JueXingTuPoVO jueXingTuPoVO = beginor.Current.Value;
            // In the full-total mode stage 1 adds nothing, which GetJiChuAllShuXing depends on
            // when it subtracts stage 1 growth.
            if (isAllShuXing && jueXingTuPoVO.JieShu == DefaultJieShu)
            {
                continue;
            }
            if (jieshu != jueXingTuPoVO.JieShu)
            {
                continue;
            }
            string[] shuxingArr = jueXingTuPoVO.ShuXingGrowthStrs;
            if (shuxingArr == null || shuxingArr.Length < 1)
            {
                continue;
            }
            for (int i = 0; i < jueXingTuPoVO.ShuXingGrowthStrs.Length; i++)
            {
                shuxingArr = jueXingTuPoVO.ShuXingGrowthStrs[i].Split(',');
                if (shuxingArr == null || shuxingArr.Length < 2)
                {
                    continue;
                }
                int shuxing_Id = int.Parse(shuxingArr[0]);
                float shuxing_Value = float.Parse(shuxingArr[1]);
                ShenGeJueXingShuXing shuxingVO = null;
                for (int j = 0; j < shuList.Count; j++)
                {
                    if (shuList[j].shuxing_Id == shuxing_Id)
                    {
                        shuxingVO = shuList[j];
                        break;
                    }
                }
                if (shuxingVO == null)
                {
                    shuxingVO = new ShenGeJueXingShuXing();
                    shuxingVO.shuxing_Id = shuxing_Id;
                    shuList.Add(shuxingVO);
                }
                shuxingVO.shuxing_Value += shuxing_Value;
            }
        }
        beginor.Dispose();
    }

    /// <summary>
    /// 获取阶VO
    /// </summary>
    public static JueXingTuPoVO GetCurJueXingTuPoVO(int jieshu)
    {
        // Returns the first row whose JieShu equals jieshu and logs an error when the table yields
        // nothing.
        JueXingTuPoVO jueXingTuPoVO = null;
        DictionaryView<int, JueXingTuPoVO>.Enumerator beginor = JueXingTuPoVO.GetEnumrator();
        while (beginor.MoveNext())
        {
            jueXingTuPoVO = beginor.Current.Value;
            if (jueXingTuPoVO.JieShu == jieshu)
            {
                break;
            }
        }
        beginor.Dispose();
        if (jueXingTuPoVO == null)
        {
            MUDebug.LogError(new string[] { "[神格觉醒]，jieshu = " + jieshu + "，没有找到对应阶数VO" });
        }
        // The stage 1 row takes its gold, spirit-power and goods costs from ShenGeJueXingVO, and
        // its god-head requirement from JueXingOpen. These values are written into the row object
        // returned by the table, so later reads of that row see them too.
        if (jieshu == DefaultJieShu)
        {
            ShenGeJueXingVO shenGeJueXingVO = GetShenGeJueXingVO();
            jueXingTuPoVO.JinBi = shenGeJueXingVO.JinBi;
            jueXingTuPoVO.LingLi = shenGeJueXingVO.LingLi;
            jueXingTuPoVO.GoodIdStrs = shenGeJueXingVO.GoodIdStrs;
            jueXingTuPoVO.ShenGeJieShu = ConfigSystemParam.GetSystemParamIntNumByName("JueXingOpen");
        }
        return jueXingTuPoVO;
    }
    /// <summary>
    /// 获取阶级需要消耗属性
    /// </summary>
    public static JueXingLevelVO GetCurJueXingLevelVO(int jieshu)
    {
        JueXingLevelVO jueXingLevelVO = null;
        DictionaryView<int, JueXingLevelVO>.Enumerator beginor = JueXingLevelVO.GetEnumrator();
        while (beginor.MoveNext())
        {
            jueXingLevelVO = beginor.Current.Value;
            if (jueXingLevelVO.JieShu == jieshu)
            {
                break;
            }
        }
        beginor.Dispose();
        return jueXingLevelVO;
    } 
    /// <summary>
    /// 阶数, 返回数值下标 1=ID 2=toValue 3=value
    /// </summary>
    public static float GetFightShuXingIndexValue(int shuxingId,int jieshu, int returnIndex)
    {
        // Stage 1 or below reads the base FightShuXingStrs. Higher stages are clamped to the top
        // stage and read that row's growth strings. returnIndex is used directly as the index into
        // the split string, so 0 is the first field.
        string[] fightShuXing = null;
        if (jieshu <= DefaultJieShu)
        {
            ShenGeJueXingVO shenGeJueXingVO = GetShenGeJueXingVO();
            fightShuXing = shenGeJueXingVO.FightShuXingStrs;
        }
        else
        {
            jieshu = jieshu <= GetMaxJieShu() ? jieshu : GetMaxJieShu();
            JueXingTuPoVO jueXingVO = GetCurJueXingTuPoVO(jieshu);
            fightShuXing = jueXingVO.FightShuXingGrowthStrs;
        }
        // -1 means the id was not found. That case, and any value of 0 or less, is logged as an
        // error but still returned.
        float value = -1.0f;
        string[] shuxingArr = null;
        for (int i = 0; i < fightShuXing.Length; i++)
        {
            shuxingArr = fightShuXing[i].Split(',');
            if (int.Parse(shuxingArr[0]) == shuxingId)
            {
                value = float.Parse(shuxingArr[returnIndex]);
                break;
            }
        }
        if (value <= 0)
        {
            MUDebug.LogError(new string[] { "ShenGeJueXing - Next 阶 Not ShuXingId = " + shuxingId });
        }
        return value;
    }

    /// <summary>
    /// 阶级最大等级
    /// </summary>
    public static int GetCurJieShuMaxLevel(int jieshu)
    {
        // Returns the MaxLevel of the first row for jieshu, or 0 when the stage has no row. With a
        // 0 cap, the max-level checks below count any level as capped.
        int maxLevel = 0;
        JueXingLevelVO jueXingLevelVO = null;
        DictionaryView<int, JueXingLevelVO>.Enumerator beginor = JueXingLevelVO.GetEnumrator();
        while (beginor.MoveNext())
        {
            jueXingLevelVO = beginor.Current.Value;
            if (jueXingLevelVO.JieShu == jieshu)
            {
                maxLevel = jueXingLevelVO.MaxLevel;
                break;
            }
        }
        beginor.Dispose();
        return maxLevel;
    }

    /// <summary>
    /// 查找消耗的阶级对应数据
    /// </summary>
    public static JueXingLevelCostVO GetJueXingLevelCostVo(int level,int jieshu)
    {
        JueXingLevelCostVO jueXingLevelCostVO = null;
        DictionaryView<int, JueXingLevelCostVO>.Enumerator beginor = JueXingLevelCostVO.GetEnumrator();
        while (beginor.MoveNext())
        {
            jueXingLevelCostVO = beginor.Current.Value;
            if ((int)jueXingLevelCostVO.Level == level)
            {
                break;
            }
            jueXingLevelCostVO = null;
        }
        beginor.Dispose();
        return jueXingLevelCostVO;
    }

    /// <summary>
    /// Compares level with the cap of the highest stage. Example: with a top-stage cap of 25,
    /// levels 25 and above are at the absolute maximum.
    /// </summary>
    public static bool IsMaxJieShuMaxLevel(int level)
    {
        int maxJieShu = GetMaxJieShu();
        int curMaxJieShuLevel = GetCurJieShuMaxLevel(maxJieShu);
        return level >= curMaxJieShuLevel;
    }

    /// <summary>
    /// Example: stage 2 with cap 25 gives true at level 25, which means the next step is a
    /// breakthrough rather than a level-up.
    /// </summary>
    public static bool IsCurJieShuMaxLevel(int jieshu, int level)
    {
        int curMaxJieShuLevel = GetCurJieShuMaxLevel(jieshu);
        return level >= curMaxJieShuLevel;
    }

    /// <summary>
    /// 获取最大阶
    /// </summary>
    public static int GetMaxJieShu()
    {
        // Returns the largest JieShu in the breakthrough table, or 0 when it is empty. Callers use
        // it as the upper bound for stages.
        int maxJieShu = 0;
        JueXingTuPoVO jueXingTuPoVO = null;
        DictionaryView<int, JueXingTuPoVO>.Enumerator beginor = JueXingTuPoVO.GetEnumrator();
        while (beginor.MoveNext())
        {
            jueXingTuPoVO = beginor.Current.Value;
            if (jueXingTuPoVO.JieShu > maxJieShu)
            {
                maxJieShu = jueXingTuPoVO.JieShu;
            }
        }
        beginor.Dispose();
        return maxJieShu;
    }

    /// <summary>
    /// 获取战力
    /// </summary>
    public static int GetZhanLi(int level, int jieshu)
    {
        // Combat power stays 0 before awakening. After awakening it is the base ZhanLi, plus
        // ZhanLiGrowth times the level count of each stage, plus the breakthrough ZhanLi of jieshu
        // above stage 1.
        int zhanli = 0;
        if (IsJueXing)
        {
            ShenGeJueXingVO shenGeJueXingVO = GetShenGeJueXingVO();
            zhanli = shenGeJueXingVO.ZhanLi;

            int curLevelMaxJieShu = CurLevelMaxJieShu(level);
            DictionaryView<int, JueXingLevelVO>.Enumerator beginor = JueXingLevelVO.GetEnumrator();
            while (beginor.MoveNext())
            {
                JueXingLevelVO jueXingLevelVO = beginor.Current.Value;

                if (jueXingLevelVO.JieShu <= curLevelMaxJieShu)
                {
                    int getLevel = 0;
                    int maxJueXingLevel = GetCurJieShuMaxLevel(jueXingLevelVO.JieShu);

                    int level1 = jueXingLevelVO.JieShu != DefaultJieShu ? GetCurJieShuMaxLevel(jueXingLevelVO.JieShu - 1) : 0;
                    int level2 = maxJueXingLevel - level1;
                    if (level >= maxJueXingLevel)
                    {
                        getLevel = maxJueXingLevel;
                    }
                    else if (level > level1)
                    {
                        getLevel = (level - level1);
                    }
                    else
                    {
                        getLevel = level;
                    }

                    // Stage 1 always loses one level here, as in the full-total attribute mode.
                    // Example: caps 10 and 25 at level 18 count 9 levels of stage 1 growth and 8
                    // of stage 2.
                    getLevel = jueXingLevelVO.JieShu != DefaultJieShu ? getLevel : getLevel - 1;
                    zhanli += getLevel * jueXingLevelVO.ZhanLiGrowth;
                }
            }
            beginor.Dispose();

            if (jieshu != DefaultJieShu)
            {
                JueXingTuPoVO jueXingVO = GetCurJueXingTuPoVO(jieshu);
                zhanli += jueXingVO.ZhanLi;
            }
        }
        return zhanli;
    }

    /// <summary>
    /// Before awakening the base fight strings are returned whatever jieshu is. After awakening
    /// they come from the stage's breakthrough row, which for stage 1 is also the row that
    /// GetCurJueXingTuPoVO fills with costs.
    /// </summary>
    public static string[] GetFightShuXingStrs(int jieshu)
    {
        string[] fightShuXing = null;
        if (!IsJueXing)
        {
            ShenGeJueXingVO shenGeJueXingVO = ShenGeJueXingManager.GetShenGeJueXingVO();
            fightShuXing = shenGeJueXingVO.FightShuXingStrs;
        }
        else
        {
            JueXingTuPoVO jueXingVO = GetCurJueXingTuPoVO(jieshu);
            fightShuXing = jueXingVO.FightShuXingGrowthStrs;
        }
        return fightShuXing;
    }

    /// <summary>
    /// 发神格觉醒请求
    /// </summary>
    public static void CMD_SPR_GODHOODOPT_SendMsg(ShenGeClientToServerType type)
    {
        // Requests are dropped silently when not in game; the same guard is used by every send
        // method here.
        if (!Global.Data.PlayGame)
            return;

        // The operation type is sent as a text parameter built with ':' as the separator. The
        // reply comes back through CMD_SPR_GODHOODOPT_Respond.
        string param = TMTools.GetStringWithSplitStr(":", (int)type);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GODHOODOPT, param);
    }

    /// <summary>
    /// 发神格觉醒解锁请求
    /// </summary>
    public static void CMD_SPR_GOD_HOOD_WAKEUP_SendMsg(ShenGeJueXingState type)
    {
        if (!Global.Data.PlayGame)
            return;

        // This request is sent as a serialized GodHoodWakeUpReq object rather than as a text
        // parameter. Stage changes arrive through CMD_SPR_GOD_HOOD_WAKEUP_STAGE_Respond.
        GodHoodWakeUpReq req = new GodHoodWakeUpReq();
        req.WakeUpType = (int)type;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GOD_HOOD_WAKEUP, DataHelperEx.ObjectToBytes<GodHoodWakeUpReq>(req));
    }

    /// <summary>
    /// 发凌力状态使用开关请求
    /// </summary>
    public static void CMD_SPR_KEEPCOSTLLSETTING_SendMsg(int type)
    {
        if (!Global.Data.PlayGame)
            return;

        // type is sent as a text parameter. The server confirms it through
        // CMD_SPR_KEEPCOSTLLSETTING_Respond, which is where the cached switch changes.
        string param = TMTools.GetStringWithSplitStr(":", type);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_KEEPCOSTLLSETTING, param);
    }

    /// <summary>
    /// 发解锁CD请求
    /// </summary>
    public static void CMD_SPR_GOD_HOOD_RESET_CD_SendMsg()
    {
        if (!Global.Data.PlayGame)
            return;

        // The CD reset carries no parameters; the reply gives the remaining reset count.
        string param = string.Empty;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_GOD_HOOD_RESET_CD, param);
    }

    /// <summary>
    /// 神格觉醒回复
    /// </summary>
    public static void CMD_SPR_GODHOODOPT_Respond(MUSocketConnectEventArgs e)
    {
        // The reply fields are operation type, error code, stage and level, so fewer than four
        // fields are ignored. int.Parse throws if a field is not numeric.
        if (e == null || e.fields == null || e.fields.Length == 0 || e.fields.Length < 4)
        {
            return;
        }
        int clientToServerType = int.Parse(e.fields[0]);
        int errCode = int.Parse(e.fields[1]);
        int curStage = int.Parse(e.fields[2]);
        int curLevel = int.Parse(e.fields[3]);
        if (errCode == (int)ShenGeJueXingErrorCode.ErrorSucess)
        {
            // The first success creates the awakening data, which makes IsJueXing true and
            // switches stage and level lookups from the defaults to these values.
            if (Global.Data.roleData.MyGHAData == null)
            {
                Global.Data.roleData.MyGHAData = new GodHoodArousalData();
            }
            Global.Data.roleData.MyGHAData.Level = curLevel;
            Global.Data.roleData.MyGHAData.Stage = curStage;
            ShenGeJueXingUILogic shenGeJueXingUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ShenGeJueXing) as ShenGeJueXingUILogic;
            if (shenGeJueXingUILogic != null && shenGeJueXingUILogic.isOpen())
            {
                shenGeJueXingUILogic.ReturnServerInfo((ShenGeClientToServerType)clientToServerType);
            }
            // Both awakening activity entries are rebuilt into one dictionary, which is then
            // applied in a single refresh.
            Dictionary<int, bool> dicActivity = null;
            ActivityTabData.GetListTips(ref dicActivity, (int)E_ActivityType.ShenGeJueXing, true);
            ActivityTabData.GetListTips(ref dicActivity, (int)E_ActivityType.ShenGeJueXing2, true);
            ActivityTabData.RefreshTips(dicActivity);
        }
        else
        {
            ErrorCodeTip((ShenGeJueXingErrorCode)errCode);
        }
    }

    /// <summary>
    /// 神格觉醒凌力状态使用开关回复
    /// </summary>
    public static void CMD_SPR_KEEPCOSTLLSETTING_Respond(MUSocketConnectEventArgs e)
    {
        // The fields are the switch status and the error code. The cached switch only changes on
        // success: any positive status turns it on and anything else turns it off.
        if (e == null || e.fields == null || e.fields.Length == 0 || e.fields.Length < 2)
        {
            return;
        }
        int status = int.Parse(e.fields[0]);
        int errCode = int.Parse(e.fields[1]);
        if (errCode == (int)ShenGeJueXingErrorCode.ErrorSucess)
        {
            IsUseLingLiJueXingStatus = status > 0 ? true : false;
        }
        else
        {
            ErrorCodeTip((ShenGeJueXingErrorCode)errCode);
        }
    }

    /// <summary>
    /// 神格觉醒状态更新
    /// </summary>
    public static void CMD_SPR_GOD_HOOD_WAKEUP_Respond(MUSocketConnectEventArgs e)
    {

    }

    public static void CMD_SPR_GOD_HOOD_WAKEUP_STAGE_Respond(MUSocketConnectEventArgs e)
    {
        // The fields are role id, stage type, CD start tick and stage. The reply can describe any
        // role, so it first updates the matching sprite and then the local player's data when the
        // id is its own.
        if (e == null || e.fields == null || e.fields.Length == 0 || e.fields.Length < 4)
        {
            return;
        }
        int roleId = int.Parse(e.fields[0]);
        int jueDuan = int.Parse(e.fields[1]);
        Int64 startTime = Int64.Parse(e.fields[2]);
        int curJieShu = int.Parse(e.fields[3]);
        RoleCommonUseIntParamsIndexs[] paramsIndex = new RoleCommonUseIntParamsIndexs[2] { RoleCommonUseIntParamsIndexs.ShenGeJueXingJieDuan, RoleCommonUseIntParamsIndexs.ShenGeJueXingJieShu };
        int[] paramsIndexValue = new int[2] { jueDuan, curJieShu };
        SetRoleData(roleId, paramsIndex, paramsIndexValue, startTime);
        if (Global.Data.roleData.RoleID == roleId)
        {
            // Global role data is updated apart from the sprite, again only for keys already
            // present, so that JueXingState and the timer checks see the new stage.
            for (int i = 0; i < paramsIndex.Length; i++)
            {
                if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)paramsIndex[i]))
                {
                    Global.Data.roleData.RoleCommonUseIntPamams[(int)paramsIndex[i]] = paramsIndexValue[i];
                }
            }

            MainUILogic mainUILogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
            if (mainUILogic != null)
            {
                mainUILogic.RefreshShenGeJueXingBtnState();
            }

            // The awakening effect on the main UI plays only for the Active stage and only while
            // that UI is open; other positive stages just refresh the button.
            if (jueDuan > 0)
            {
                if (mainUILogic != null && mainUILogic.isOpen())
                {
                    if (jueDuan == (int)GHAStageType.Active)
                    {
                        mainUILogic.PlayShenGeJueXingEffect();
                    }
                }
            }
        }

        // Runs for every reply, whichever role it concerns.
        YuanFenSkillData.PlantBreakCmd((int)RestrictSkillBreakCmdType.ShenGeJueXing);
    }


    public static void CMD_SPR_GOD_HOOD_RESET_CD_Respond(MUSocketConnectEventArgs e)
    {
        if (e == null || e.fields == null || e.fields.Length == 0 || e.fields.Length < 2)
        {
            return;
        }
        // The fields are the error code and the remaining reset count, which is shown in the hint.
        int errCode = int.Parse(e.fields[0]);
        int remainCount = int.Parse(e.fields[1]);
        if (errCode == (int)ShenGeJueXingErrorCode.ErrorSucess)
        {
            string content = string.Format(Localization.Get("STR_ShenGeJueXing_ResetCDTip"), remainCount);
            Super.HintMainText(content);
            RoleData roleData = Global.Data.roleData;
            if (roleData.RoleCommonUseIntPamams.ContainsKey((int)RoleCommonUseIntParamsIndexs.JueXingChongZhiNum))
            {
                roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.JueXingChongZhiNum] = remainCount;
            }
            // Setting the stage to None and the tick to 0 ends the CD at once: IsCDState and
            // GetCDRemainTime need a positive tick, so both report no CD afterwards.
            if (roleData.RoleCommonUseIntPamams.ContainsKey((int)RoleCommonUseIntParamsIndexs.ShenGeJueXingJieDuan))
            {
                roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.ShenGeJueXingJieDuan] = (int)GHAStageType.None;
            }
            roleData.MyGHACDTick = 0;
            MainUILogic mainUILogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
            if (mainUILogic != null && mainUILogic.isOpen())
            {
                mainUILogic.RefreshShenGeJueXingBtnState();
            }
        }
        else
        {
            ErrorCodeTip((ShenGeJueXingErrorCode)errCode);
        }
    }

    /// <summary>
    /// Below the JueXingOpen god-head level the tip is hidden and nothing else runs. Otherwise the
    /// tip is shown if activation, a level-up or a breakthrough is currently possible, and the open
    /// awakening window refreshes its own red points.
    /// </summary>
    public static void RefreshShenGeJueXingRedPoint()
    {
        int openGodHeadLevel = ConfigSystemParam.GetSystemParamIntNumByName("JueXingOpen");
        if (Global.Data.roleData.GodHeadLevel < openGodHeadLevel)
        {
            ActivityTipManager.SetActivityTipItemActive(17111, false);
            return;
        }
        bool isShow = false;
        if (IsOpenShenGe)
        {
            bool isJueXing = IsJueXing;

            bool isCanJiHuo = IsCanJiHuo();
            // Level-up and breakthrough are only checked once awakened, which avoids their stage
            // and level lookups before awakening data exists.
            bool isCanLevelUp = isJueXing && IsCanLevelUp();
            bool isCanTuPo = isJueXing && IsCanTuPo();

            isShow = isCanJiHuo || isCanLevelUp || isCanTuPo;

            ShenGeJueXingUILogic shenGeJueXingUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ShenGeJueXing) as ShenGeJueXingUILogic;
            if (shenGeJueXingUILogic != null && shenGeJueXingUILogic.isOpen())
            {
                shenGeJueXingUILogic.RefreshRedPoint();
            }
        }
        ActivityTipManager.SetActivityTipItemActive(17111, isShow);
    }

    /// <summary>
    /// 检测是否满足激活
    /// </summary>
    public static bool IsCanJiHuo()
    {
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ShenGeJueXing))
        {
            return false;
        }
        if (IsJueXing)
        {
            return false;
        }
        int goodsid = 0;
        string[] goodsArr = null;
        Int64 jinbi = 0;
        int materialNum = 0;
        int totalGoodsNum = 0;
        ShenGeJueXingVO shenGeJueXingVO = GetShenGeJueXingVO();
        // A missing config row is logged and treated as unaffordable.
        if (shenGeJueXingVO == null)
        {
            MUDebug.LogError(new string[] { "[ShenGeJueXingManager] + [IsCanJiHuo] shenGeJueXingVO = null" });
            return false;
        }
        jinbi = shenGeJueXingVO.JinBi;
        Int64 gold = Global.Data.roleData.Money1;
        if (gold < jinbi)
        {
            return false;
        }
        Int64 lingli = shenGeJueXingVO.LingLi;
        Int64 hasliNum = Global.Data.roleData.LingLi;
        if (hasliNum < lingli)
        {
            return false;
        }
        bool isHaveGoods = true;
        for (int i = 0; i < shenGeJueXingVO.GoodIdStrs.Length; i++)
        {
            goodsArr = shenGeJueXingVO.GoodIdStrs[i].Split(',');
            goodsid = int.Parse(goodsArr[0]);
            materialNum = int.Parse(goodsArr[1]);
            totalGoodsNum = GoodsManager.GetTotalGoodsCountByID(goodsid);
            if (totalGoodsNum < materialNum)
            {
                isHaveGoods = false;
                break;
            }
        }
        return isHaveGoods;
    }

    /// <summary>
    /// 检测是否满足当前阶升级
    /// </summary>
    public static bool IsCanLevelUp()
    {
        if (!IsJueXing)
        {
            return false;
        }

        int curJieShu = CurJieShu;
        int curLevel = CurLevel;
        bool isCurJieShuMaxLevel = IsCurJieShuMaxLevel(curJieShu, curLevel);
        if (isCurJieShuMaxLevel)
        {
            return false;
        }
        bool isMaxJieShuMaxLevel = IsMaxJieShuMaxLevel(curLevel);
        if (isMaxJieShuMaxLevel)
        {
            return false;
        }
        int newLevel = curLevel + 1;
        JueXingLevelCostVO jueXingLevelCostVo = GetJueXingLevelCostVo(newLevel, curJieShu);
        if (jueXingLevelCostVo == null || curJieShu < jueXingLevelCostVo.JieShu)
        {
            return false;
        }
        int jieshu = jueXingLevelCostVo.JieShu;
        Int64 jinbi = jueXingLevelCostVo.JinBi;
        Int64 lingli = jueXingLevelCostVo.LingLi;

        Int64 hasjinbi = Global.Data.roleData.Money1;
        Int64 haslingli = LingLi;
        if (hasjinbi < jinbi)
        {
            return false;
        }
        if (haslingli < lingli)
        {
            return false;
        }
        if (curJieShu < jieshu)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 检测是否满足当前阶突破
    /// </summary>
    public static bool IsCanTuPo()
    {
        if (!IsJueXing)
        {
            return false;
        }

        int curJieShu = CurJieShu;
        int curLevel = CurLevel;
        if (curJieShu >= GetMaxJieShu())
        {
            return false;
        }
        int godheadLevel = Global.Data.roleData.GodHeadLevel;
        // DefaultJieShu is 1, so this looks up the row for the next stage, curJieShu + 1.
        JueXingTuPoVO jueXingVO = GetCurJueXingTuPoVO(curJieShu + DefaultJieShu);
        if (jueXingVO == null || godheadLevel < jueXingVO.ShenGeJieShu)
        {
            return false;
        }
        Int64 jinbi = jueXingVO.JinBi;
        Int64 gold = Global.Data.roleData.Money1;
        if (gold < jinbi)
        {
            return false;
        }
        Int64 lingli = jueXingVO.LingLi;
        Int64 hasliNum = LingLi;
        if (hasliNum < lingli)
        {
            return false;
        }
        bool isHaveGoods = true;
        int goodsid = 0;
        string[] goodsArr = null;
        int materialNum = 0;
        int totalGoodsNum = 0;
        for (int i = 0; i < jueXingVO.GoodIdStrs.Length; i++)
        {
            goodsArr = jueXingVO.GoodIdStrs[i].Split(',');
            goodsid = int.Parse(goodsArr[0]);
            materialNum = int.Parse(goodsArr[1]);
            totalGoodsNum = GoodsManager.GetTotalGoodsCountByID(goodsid);
            if (totalGoodsNum < materialNum)
            {
                isHaveGoods = false;
                break;
            }
        }
        return isHaveGoods;
    }

    /// <summary>
    /// 是否处于觉醒激活时间内
    /// </summary>
    public static bool IsJueXingState(GHAStageType needState = GHAStageType.Active)
    {
        GHAStageType state = JueXingState;
        if (state == needState)
        {
            switch (state)
            {
                case GHAStageType.None:         //非觉醒状态下为false
                    return false;
                case GHAStageType.Active:       //觉醒状态下判断是否到期
                    {
                        long startTime = Global.Data.roleData.MyGHACDTick / 1000;
                        long endTime = startTime + ConfigSystemParam.GetSystemParamIntNumByName("JueXingTime");
                        long seconds = Global.GetCorrectLocalTime() / 1000;
                        if (endTime > seconds)
                        {
                            return true;
                        }
                        break;
                    }
                default:        //凌力觉醒状态未到期返回true
                    return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取神格觉醒武器Goods数据
    /// </summary>
    /// <param name="jieshu">阶数</param>
    /// <param name="jieduan">觉醒状态</param>
    /// <param name="roleOccupation">角色职业</param>
    /// <returns>武器idGoodsData集合</returns>
    public static List<GoodsData> GetJueXingWeaponGoodsDataList(int jieshu, GHAStageType jieduan, Occupation roleOccupation)
    {
        // An empty list means no awakening weapon, for None and any stage below it.
        List<GoodsData> weaponGoodsDataList = new List<GoodsData>();
        if (jieduan <= GHAStageType.None)
        {
            return weaponGoodsDataList;
        }
        string weaponIDStr = string.Empty;
        JueXingTuPoVO jueXinTuPoVO = ShenGeJueXingManager.GetCurJueXingTuPoVO(jieshu);
        // Active uses the normal-state weapon list and KeepActive the spirit-power list. Any other
        // stage leaves the string empty, so the list comes back empty.
        if (jieduan == GHAStageType.Active)
        {
            weaponIDStr = jueXinTuPoVO.NormalStateWeaponStr;
        }
        else if (jieduan == GHAStageType.KeepActive)
        {
            weaponIDStr = jueXinTuPoVO.LingLiStateWeaponStr;
        }
        if (!string.IsNullOrEmpty(weaponIDStr))
        {
            // Comma-separated goods ids; blank entries and ids with no GoodVO are skipped. Only
            // weapons whose ToOccupation matches the role's occupation are kept.
            string[] weaponIDArray = weaponIDStr.Split(',');
            for (int i = 0; i < weaponIDArray.Length; i++)
            {
                if (string.IsNullOrEmpty(weaponIDArray[i]))
                {
                    continue;
                }
                GoodVO weaponVO = ConfigVO<GoodVO>.Instance.GetData(int.Parse(weaponIDArray[i]));
                if (weaponVO == null)
                {
                    continue;
                }
                Occupation vocupation = weaponVO.ToOccupation;
                if (vocupation == roleOccupation)
                {
                    GoodsData weaponGoodsData = GoodsManager.Parse(weaponIDArray[i], false);
                    weaponGoodsData.Using = (int)IndexVal.Used;   //1标识已穿戴
                    // The right hand goes to STORE_UNLOADED, while the left hand and any other
                    // hand type go to STORE_CLOTHES.
                    if (weaponVO.HandType == (int)HandTypes.RightHand)
                    {
                        weaponGoodsData.BagIndex = (int)StoreType.STORE_UNLOADED;
                    }
                    else if (weaponVO.HandType == (int)HandTypes.LeftHand)
                    {
                        weaponGoodsData.BagIndex = (int)StoreType.STORE_CLOTHES;
                    }
                    else     //双手
                    {
                        weaponGoodsData.BagIndex = (int)StoreType.STORE_CLOTHES;
                    }
                    weaponGoodsDataList.Add(weaponGoodsData);
                }
            }
        }
        return weaponGoodsDataList;
    }

    /// <summary>
    /// 是否处于普通觉醒时间内
    /// </summary>
    public static bool IsNormalJueXingState()
    {
        GHAStageType state = JueXingState;
        switch (state)
        {
            case GHAStageType.Active:       //觉醒状态下判断是否到期
                {
                    long startTime = Global.Data.roleData.MyGHACDTick / 1000;
                    long endTime = startTime + ConfigSystemParam.GetSystemParamIntNumByName("JueXingTime");
                    long seconds = Global.GetCorrectLocalTime() / 1000;
                    if (endTime > seconds)
                    {
                        return true;
                    }
                    break;
                }
        }
        return false;
    }

    /// <summary>
    /// 是否处于CD状态
    /// </summary>
    public static bool IsCDState()
    {
        GHAStageType state = JueXingState;
        // Besides the timer, a CD requires the god-head feature to be open, the role to be
        // awakened, the stage to be at or below None and a positive start tick.
        if (IsOpenShenGe && IsJueXing && state <= GHAStageType.None && Global.Data.roleData.MyGHACDTick > 0)
        {
            long startTime = Global.Data.roleData.MyGHACDTick / 1000;
            long endTime = startTime + ConfigSystemParam.GetSystemParamIntNumByName("JueXingCD");
            long seconds = Global.GetCorrectLocalTime() / 1000;
            if (endTime > seconds)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 觉醒CD时间剩余时间
    /// </summary>
    public static int GetCDRemainTime()
    {
        // Returns 0 outside the CD, meaning a stage above None or no positive tick. Once the CD
        // has passed it returns zero or a negative number, so callers need to check for that
        // themselves.
        GHAStageType state = JueXingState;
        if (state <= GHAStageType.None && Global.Data.roleData.MyGHACDTick > 0)
        {
            int jueXingCD = ConfigSystemParam.GetSystemParamIntNumByName("JueXingCD");
            long startTime = Global.Data.roleData.MyGHACDTick / 1000;
            long endTime = startTime + jueXingCD;
            long seconds = Global.GetCorrectLocalTime() / 1000;
            int remainTime = (int)(endTime - seconds);
            return remainTime;
        }
        return 0;
    }

    /// <summary>
    /// Seconds left in the awakened stage, using the CD tick as the start time and a lazily cached
    /// JueXingTime. The stage is not checked, so the result is only meaningful while awakened.
    /// </summary>
    public static float GetJueXingRemainTime()
    {
        if (m_JueXingTime <= 0)
        {
            m_JueXingTime = ConfigSystemParam.GetSystemParamIntNumByName("JueXingTime");
        }
        long myGHAStartTime = Global.Data.roleData.MyGHACDTick / 1000;
        long myGHAEndTime = myGHAStartTime + m_JueXingTime;
        long seconds = Global.GetCorrectLocalTime() / 1000;
        int remainTime = (int)(myGHAEndTime - seconds);
        return remainTime;
    }

    /// <summary>
    /// CheckIsResetUseNum
    /// </summary>
    public static void CheckIsResetUseNum(bool isLogin = false)
    {
        // Compares only the day-of-month of the stored and current corrected dates. On a change,
        // for calls that are not at login, it refills the reset count from the JueXingChongZhiNum
        // config. Login calls just record the date.
        DateTime nextTime = Global.GetCorrectDateTime();
        if (!isLogin && m_nextCheckServerTime.Day != nextTime.Day)
        {
            if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)RoleCommonUseIntParamsIndexs.JueXingChongZhiNum))
            {
                Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.JueXingChongZhiNum] = ConfigSystemParam.GetSystemParamIntNumByName("JueXingChongZhiNum");
            }
        }
        // The stored date is updated on every call, so a later call resets the count only if the
        // day changed since the previous call.
        m_nextCheckServerTime = nextTime;
    }

    /// <summary>
    /// 错误提示
    /// </summary>
    public static void ErrorCodeTip(ShenGeJueXingErrorCode errorCode)
    {
        // Maps server error codes to localized hints. StageUpInvalidLev and any code without a
        // case show nothing; several money errors share the same gold-shortage text.
        switch (errorCode)
        {
            case ShenGeJueXingErrorCode.WakeUpNoGoods:      // 觉醒需要材料不足.
                Super.HintMainText(Localization.Get("STR_ShenGeJueXing_CaiLiaoBuZu"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ShenGeJueXingErrorCode.WakeUpInvalidGodHoodStage:      // 觉醒等级不足.
                int godHeadLevel = ConfigSystemParam.GetSystemParamIntNumByName("JueXingOpen");
                Super.HintMainText(string.Format(Localization.Get("STR_ShenGeJueXing_NoOpenClickTip"), godHeadLevel), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ShenGeJueXingErrorCode.WakeUpNoMoney:      // 金币不足.
                Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ShenGeJueXingErrorCode.LevUpMaxLev:        // 升级达到本阶最高等级上限.
                Super.HintMainText(Localization.Get("STR_ShenGeJueXing_ErrorCode_LevUpMaxLev"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ShenGeJueXingErrorCode.LevUpNoMoney:       // 升级需要金币不足.
                Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ShenGeJueXingErrorCode.StageUpInvalidLev:       // 突破时阶级不足.
                break;
            case ShenGeJueXingErrorCode.StageUpNoGoods:     // 突破时材料不足.
                Super.HintMainText(Localization.Get("STR_ShenGeJueXing_ErrorCode_StageUpNoGoods"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ShenGeJueXingErrorCode.StageUpNoMoney:     // 突破时金币不足.
                Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ShenGeJueXingErrorCode.ResetNotTimes:      // CD重置次数不足.
                Super.HintMainText(Localization.Get("STR_ShenGeJueXing_JinRiChongZhiNumOver"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ShenGeJueXingErrorCode.ResetNoGoods:       // 重置CD材料不足
                Super.HintMainText(Localization.Get("STR_ShenGeJueXing_ErrorCode_ResetNoGoods"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ShenGeJueXingErrorCode.ResetNotMoney:      // 重置CD钻石不足.
                Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods);
                break;
            case ShenGeJueXingErrorCode.ResetCostMoneyFailed:      // 扣钱失败.
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_TOKEN_LOSE"), 0, MainHintLogic.HintIconType.Goods);
                break;
        }
    }
}
