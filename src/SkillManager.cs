/*
 * Tracks the local player's skill state: cooldowns, combo chains on skill icons, auto-fight skill
 * choice, and per-slot usage statistics. Per-role cooldown entries are keyed by cooldown group;
 * AddSkillCoolDown writes them, and GetSkillCoolDownTicks measures the time left against
 * Global.GetCorrectLocalTime. ResetSkillData rebuilds the role's icon list from the normal attack
 * plus the current ZhanHun scheme, and records each skill's slot index in skillDir. OnUseSkillOK
 * then advances the matching icon's combo chain. Static caches of parsed system parameters are
 * filled lazily on first use and dropped by ClearData, so the next call re-reads the config.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using static AldaRix.GameFramework.Logic.Super;

/// <summary>
/// 技能图标的各种状态
/// </summary>
public enum SkillIconState
{
    /// <summary>
    /// 普通状态
    /// </summary>
    Normal,

    /// <summary>
    /// 连击状态，下一个是某技能
    /// </summary>
    LianJi
};

/// <summary>
/// 技能图标信息，为了实现技能图标的连击交互而作出的类型
/// 一个技能图标代表一个atk技能，可能代表普工
/// </summary>
public class SkillIconData
{
    /// <summary>
    /// Normal until MoveNext steps into the chain, and Normal again after Reset or after the last
    /// step.
    /// </summary>
    private SkillIconState mSkillState; //图标状态
    private int curSkill; //当前技能ID
    /// <summary>
    /// Keys are every skill in the chain, from first to last. Values are each skill's ResetTime.
    /// OnUseSkillOK only tests the keys, to find which icon a used skill belongs to.
    /// </summary>
    private Dictionary<int, int> skillDic;  //只需记录技能连击中每个技能的cd
    /// <summary>
    /// Zero while in the Normal state. During a combo it holds the absolute local time, from
    /// Global.GetCorrectLocalTime, when the chain's window ends.
    /// </summary>
    private long resetTimeTick;  //连击技能的结束timetick
    /// <summary>
    /// Compared with the group id in GetSkillIconData, so it stays fixed after construction even
    /// while curSkill moves.
    /// </summary>
    private int firstSkillID;   //用来唯一表示该技能组
    /// <summary>
    /// MoveNext resets instead of advancing once curSkill equals this value.
    /// </summary>
    private int lastSkillID;    //技能组的最后一个技能

    public SkillIconData(int skillId)
    {
        curSkill = skillId;
        resetTimeTick = 0;
        skillDic = new Dictionary<int, int>();
        firstSkillID = skillId;
        lastSkillID = firstSkillID;
        // Follows NextSkillID links from the start skill. It stops at a non-positive id, a skill
        // with no config entry, or a buff-type skill, and the buff skill is not added. If the
        // start skill itself stops the walk, the dictionary stays empty and lastSkillID stays
        // equal to firstSkillID. A chain that leads back to an id already added makes
        // Dictionary.Add throw.
        while (skillId > 0)
        {
            MagicInfoVO magic = ConfigVO<MagicInfoVO>.Instance.GetData(skillId);
            if (magic == null)
            {
                return;
            }

            if (magic.SkillType == 1) //buff
            {
                return;
            }

            lastSkillID = skillId;
            skillDic.Add(skillId, magic.ResetTime);

            skillId = magic.NextSkillID;
        }
    }


    public SkillIconState SkillState
    {
        get
        {
            return mSkillState;
        }
    }

    public int CurSkillID
    {
        get
        {
            return curSkill;
        }
    }

    /// <summary>
    /// Each read returns a fresh struct enumerator over skillDic. A caller must copy it into a
    /// local variable before calling MoveNext, as OnUseSkillOK does.
    /// </summary>
    public Dictionary<int, int>.Enumerator SkillDicEnum { get { return skillDic.GetEnumerator(); } }

    public long CurResetTimeTick
    {
        get { return resetTimeTick; }
    }

    public int FirstSkillID
    {
        get { return firstSkillID; }
    }

    /// <summary>
    /// 下一个技能id
    /// </summary>
    public void MoveNext()
    {
        // For a chain of A→B→C, successive calls move curSkill from A to B to C. The next call
        // resets to A.
        if (curSkill == lastSkillID)
        {
            //判定为最后一个技能，则重置
            Reset();
        }
        else
        {
            MagicInfoVO curMagicInfo = ConfigVO<MagicInfoVO>.Instance.GetData(curSkill);
            curSkill = curMagicInfo.NextSkillID;
            mSkillState = SkillIconState.LianJi;
            // The combo window is timed from now, using the ResetTime of the skill just left, not
            // the one being entered.
            resetTimeTick = Global.GetCorrectLocalTime() + curMagicInfo.ResetTime;
        }
    }

    /// <summary>
    /// 重置到初始状态
    /// </summary>
    public void Reset()
    {
        this.mSkillState = SkillIconState.Normal;
        this.curSkill = firstSkillID;
        this.resetTimeTick = 0;
    }
}


public class SkillManager
{
    /// <summary>
    /// 记录技能冷却时间的字典，第一个key是roleID，第二个是coolDownId
    /// </summary>
    static DictionaryView<int, DictionaryView<int, CoolDownItem>> SkillCoolDownDict
        = new DictionaryView<int, DictionaryView<int, CoolDownItem>>();
    /// <summary>
    /// 战魂技能数据
    /// </summary>
    static DictionaryView<int, ListView<SkillIconData>> SkillIconDataDict
        = new DictionaryView<int, ListView<SkillIconData>>();


    public static DictionaryView<int, ListView<SkillIconData>> SkillIconDatas
    {
        get { return SkillIconDataDict; }
    }

    /// <summary>
    /// 添加技能面板操作时的事件。
    /// </summary>
    public static EventHandler NotifyAddCoolDown;

    
    /// <summary>
    /// A single instance reused for every notification raised by AddSkillCoolDown. A handler that
    /// keeps the args object will see its fields overwritten by the next cooldown.
    /// </summary>
    static CoolDownEventArgs cdArgs = new CoolDownEventArgs();

    private static int TotalSkillLevelCount = -1;

    /// <summary>
    /// 技能是否处于冷却中。
    /// </summary>
    /// <param name="magicCode">技能代码。</param>
    /// <returns></returns>
    public static bool SkillCoolDown(int magicCode)
    {
        // Also true when the skill has no config entry, because GetSkillCoolDownTicks returns
        // long.MaxValue in that case.
        return GetSkillCoolDownTicks(magicCode) > 0;
    }

    /// <summary>
    /// 获取技能冷却的毫秒数。
    /// </summary>
    /// <param name="magicCode">MagicCode.</param>
    /// <returns>技能冷却剩余的毫秒数。</returns>
    public static long GetSkillCoolDownTicks(int magicCode)
    {
        CoolDownItem item = null;
        // With no cooldown table for the current role yet, no skill has ever been put on cooldown,
        // so the result is 0.
        if (SkillCoolDownDict != null && SkillCoolDownDict.ContainsKey(Global.Data.RoleID))
        {
            MagicInfoVO magicCodeVO = ConfigVO<MagicInfoVO>.Instance.GetData(magicCode);
            if (magicCodeVO == null)
            {
                // An unknown skill is reported as cooling down indefinitely, so callers treat it
                // as unusable.
                return long.MaxValue;
            }

            int coolDownId = magicCodeVO.CDGroup <= 0 ? magicCodeVO.ID : magicCodeVO.CDGroup;
            if (!SkillCoolDownDict[Global.Data.RoleID].TryGetValue(coolDownId, out item))
            { // 尚未进行过冷却。
                return (0);
            }
            long nowTicks = Global.GetCorrectLocalTime();
            if (nowTicks > item.StartTicks + item.CDTicks)
            { // 冷却已结束
                return (0);
            }
            // Example: StartTicks 10000, CDTicks 5000, now 12000 gives 3000 ms left. The earlier
            // check returns 0 once now passes 15000.
            long ret = item.StartTicks + item.CDTicks - nowTicks;
            // A remaining time more than three cooldown lengths, for example after the local clock
            // jumps backwards, is treated as finished rather than blocking the skill.
            if (ret > 3 * item.CDTicks)
            {
                // 再三防止冷却时间异常，如果超过技能冷却时间的三倍，也不允许冷却。
                return (0);
            }
            return (ret);
        }
        return (0);
    }

    /// <summary>
    /// 获取技能方案数据。
    /// </summary>
    /// <returns>方案数据。</returns>
    public static Server.Data.ZhanHunSchemeData GetSkillSchemeData()
    {
        Server.Data.ZhanHunSchemeData schemeData = null;
        if (Global.Data.roleData.ZhanHunSchemes != null)
        {
            // Always reads the scheme stored under key 1, not the role's current ZhanHunSchemeID.
            // That current scheme is what CurZhanHunScheme returns.
            schemeData = Global.Data.roleData.ZhanHunSchemes[1];
        }

        return (schemeData);
    }
    
    public static int GetHaveSkillNum()
    {
        int result = 0;
        Server.Data.ZhanHunSchemeData schemeData = GetSkillSchemeData();
        if (schemeData != null)
        {
            return schemeData.GetSkillNum();
        }

        return result;
    }

    //是否能发动技能区域的拖动
    public static bool CanDragSkillArea()
    {
        // Uses the skill count of scheme 1 from GetSkillSchemeData. It returns false when role
        // data has no schemes, because the count is then 0.
        return GetHaveSkillNum() > 4;
    }
    /// <summary>
    /// 移除指定技能的冷却时间。
    /// </summary>
    /// <param name="magicCode">MagicCode.</param>
    public static void RemoveSkillCoolDownTicks(int magicCode)
    {
        if (SkillCoolDownDict.ContainsKey(Global.Data.RoleID))
        {
            MagicInfoVO magicCodeVO = ConfigVO<MagicInfoVO>.Instance.GetData(magicCode);
            if (magicCodeVO == null)
            {
                return;
            }

            int coolDownId = magicCodeVO.CDGroup <= 0 ? magicCodeVO.ID : magicCodeVO.CDGroup;
            if (SkillCoolDownDict[Global.Data.RoleID].ContainsKey(coolDownId))
            {
                // Removing the entry clears the cooldown for every skill that shares this cooldown
                // group.
                SkillCoolDownDict[Global.Data.RoleID].Remove(coolDownId);
                if (NotifyAddCoolDown != null)
                {
                    // ToDrawTicks of 0 tells listeners to clear the cooldown display for this
                    // group. A new args object is used here, unlike the shared cdArgs.
                    NotifyAddCoolDown(null,
                       new CoolDownEventArgs() { SkillID = coolDownId, ToDrawTicks = 0 });
                }
            }
        }
    }

    /// <summary>
    /// 增加对技能的冷却时间。否则，当该技能被服务器拒绝使用后，本方法应作相应的操作。
    /// </summary>
    /// <param name="magicCode">MagicCode.</param>
    public static void AddSkillCoolDown(int magicCode, bool isDrawTicks = true)
    {
        // This runs before any checks, so the icon combo advances even when the skill has no
        // config entry. It passes true as the server-callback flag, so combo-type skills do not
        // advance here.
        OnUseSkillOK(magicCode, true);

        //默认已经过所有检查，可以使用
        MagicInfoVO magic = ConfigVO<MagicInfoVO>.Instance.GetData(magicCode);
        if (magic == null)
        {
            return;
        }

        long currentTicks = Global.GetCorrectLocalTime();

        int cdTime = magic.CDTime;
        if (cdTime > 0)
        {
            //自己技能cd
            DictionaryView<int, CoolDownItem> theMainDict; //该英雄的所有技能冷却信息
            if (!SkillCoolDownDict.TryGetValue(Global.Data.RoleID, out theMainDict))
            {
                theMainDict = new DictionaryView<int, CoolDownItem>();
                // The per-role table is created on first use, so later lookups by
                // GetSkillCoolDownTicks find it.
                SkillCoolDownDict[Global.Data.RoleID] = theMainDict;
            }

            int coolDownId = magic.CDGroup <= 0 ? magic.ID : magic.CDGroup;   //获取技能冷却的ID

            CoolDownItem item;
            if (!theMainDict.TryGetValue(coolDownId, out item))
            {
                //该ID对应的技能之前没有被使用过
                CoolDownItem tmpCoolDownItem = new CoolDownItem();
                tmpCoolDownItem.ID = coolDownId;
                item = tmpCoolDownItem;
                //新加入
                theMainDict.Add(coolDownId, item);
            }

            //更新时间
            item.StartTicks = currentTicks;
            // CDTime is configured in seconds and stored in milliseconds, matching the millisecond
            // clock. Example: CDTime 8 gives CDTicks 8000.
            item.CDTicks = cdTime * 1000;   //毫秒
            if (NotifyAddCoolDown != null)
            {
                cdArgs.SkillID = coolDownId;
                cdArgs.ToDrawTicks = cdTime * 1000;
                NotifyAddCoolDown(null, cdArgs);
            }
        }

        //公有cd
        int pubCDTime = magic.PubCDTime;
        if (pubCDTime > 0)
        {
            // Without the main UI there is no list of slotted skills, so the public cooldown is
            // skipped entirely. The skill's own cooldown above is already stored.
            if (GameUIFrameLogic.GetInstance().m_MainUILogic == null)
            {
                return;
            }
            GSkillIcon[] skillIcons = GameUIFrameLogic.GetInstance().m_MainUILogic.SkillIcons;
            if (skillIcons == null)
            {
                return;
            }
            DictionaryView<int, CoolDownItem> theMainDict; //该英雄的所有技能冷却信息
            if (!SkillCoolDownDict.TryGetValue(Global.Data.RoleID, out theMainDict))
            {
                theMainDict = new DictionaryView<int, CoolDownItem>();
                SkillCoolDownDict[Global.Data.RoleID] = theMainDict;
            }
            // The public cooldown reaches only skills currently shown on main UI icons and learned
            // by the role, not every skill the role knows.
            for (int i = 0; i < skillIcons.Length; ++i) //遍历所有技能图标
            {
                Server.Data.SkillData itemSkillData = SkillManager.GetSkillDataByID(skillIcons[i].TagCode);
                if (itemSkillData == null)
                {
                    continue; //未学习该技能
                }

                // If another icon's skill shares magicCode's cooldown group, its entry was just
                // renewed above. AddPublicCoolDownItem then leaves it alone because that cooldown
                // has not ended.
                if (itemSkillData.SkillID == magicCode)//技能编号与该技能相等，因为该技能自己在前面已经处理过了
                {
                    continue;
                }

                MagicInfoVO curMagicInfo = ConfigVO<MagicInfoVO>.Instance.GetData(itemSkillData.SkillID);
                if (curMagicInfo == null)
                {
                    continue;
                }

                int curCoolDownId = curMagicInfo.CDGroup <= 0 ? curMagicInfo.ID : curMagicInfo.CDGroup;  //该技能的冷却ID
                AddPublicCoolDownItem(theMainDict, curCoolDownId, currentTicks, pubCDTime);
            }

            //主界面随后更新技能图标显示。
            if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
            {
                GameUIFrameLogic.GetInstance().m_MainUILogic.RefreshSkillIcon(true);
            }
        }
    }

    /// <summary>
    /// Creates an entry when the group has none. An existing entry is replaced only if its cooldown
    /// has already ended by startTicks, so a longer cooldown still running is never shortened.
    /// Example: an entry with start 1000 and CD 5000 is kept for a call at 4000, but replaced for a
    /// call at 7000.
    /// </summary>
    static void AddPublicCoolDownItem(DictionaryView<int, CoolDownItem> coolDownDict, int id, long startTicks, long cdTicks)
    {
        CoolDownItem cdItem = null;
        if (!coolDownDict.TryGetValue(id, out cdItem))
        {
            CoolDownItem tmpCdItem = new CoolDownItem();
            tmpCdItem.ID = id;
            tmpCdItem.StartTicks = startTicks;
            tmpCdItem.CDTicks = cdTicks;
            cdItem = tmpCdItem;
            coolDownDict[id] = cdItem;
        }
        else
        {
            //公共cd比当前cd长，更新cd为公共cd
            if (startTicks > cdItem.StartTicks + cdItem.CDTicks)
            {
                cdItem.StartTicks = startTicks;
                cdItem.CDTicks = cdTicks;
            }
        }
    }

    /// <summary>
    /// 通过技能ID获取角色技能数据。
    /// </summary>
    /// <param name="skillID">技能ID。</param>
    /// <returns>角色技能数据。</returns>
    public static Server.Data.SkillData GetSkillDataByID(int skillID)
    {
        // Linear search that returns the first entry with a matching SkillID. It returns null when
        // role data or the list is missing, and callers use null to mean "not learned".
        if (Global.Data.roleData == null || Global.Data.roleData.SkillDataList == null)
        {
            return (null);
        }
        for (int i = 0; i < Global.Data.roleData.SkillDataList.Count; i++)
        {
            if (Global.Data.roleData.SkillDataList[i].SkillID == skillID)
            {
                return (Global.Data.roleData.SkillDataList[i]);
            }
        }
        return (null);
    }

    /// <summary>
    /// 通过技能DBID获取角色技能数据。
    /// </summary>
    /// <param name="skillDbID">技能DB ID</param>
    /// <returns>角色技能数据。</returns>
    public static Server.Data.SkillData GetSkillDataByDbID(int skillDbID)
    {
        // Unlike GetSkillDataByID, this does not check roleData itself for null.
        if(Global.Data.roleData.SkillDataList == null)
        {
            return (null);
        }
        for (int i = 0; i < Global.Data.roleData.SkillDataList.Count; i++)
        {
            if (Global.Data.roleData.SkillDataList[i].DbID == skillDbID)
            {
                return (Global.Data.roleData.SkillDataList[i]);
            }
        }
        return (null);
    }

    /// <summary>
    /// 为主角增加技能。
    /// </summary>
    /// <param name="skillDbID">技能DB ID。</param>
    /// <param name="skillID">技能ID。</param>
    /// <param name="skillLevel">技能等级。</param>
    public static Server.Data.SkillData AddSkillData(int skillDbID, int skillID, int skillLevel)
    {
        // The list is created on demand so the first learned skill can be added.
        if (Global.Data.roleData.SkillDataList == null)
        {
            Global.Data.roleData.SkillDataList = new List<Server.Data.SkillData>();
        }

        var skillData = new Server.Data.SkillData()
            {
                DbID = skillDbID,
                SkillID = skillID,
                SkillLevel = skillLevel,
            };
        // No duplicate check is made. A second entry with the same SkillID is appended, but
        // lookups by SkillID still return the first one.
        Global.Data.roleData.SkillDataList.Add(skillData);
        // Rebuilds the icon list so the new skill appears on an icon straight away.
        ResetSkillData();
        return (skillData);
    }

    /// <summary>
    /// 是否有没有学习的手技能
    /// </summary>
    /// <returns></returns>
    public static bool HasNotLearnManuSkill()
    {
        // Returns true as soon as one configured skill for the role's occupation has no learned
        // entry. It returns false for an empty list.
        List<int> allOccSkillIds = MagicInfoVO.GetManuLearnSkill(Global.Data.roleData.Occupation);
        for (int i = 0; i < allOccSkillIds.Count; i++)
        {
            if (null == GetSkillDataByID(allOccSkillIds[i]))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 清除所有的技能数据
    /// </summary>
    public static void ClearData()
    {
        // Clears the lazily parsed caches so the next GetBaseSkillID and GetAutoFightSkillIDsByOcc
        // calls parse the system parameters again.
        BaseSkillIDs = null;
        AutoFightSkillIDs = null;
        magicDict = null;
    }
    private static int[] BaseSkillIDs = null;  //普通攻击技能，每个人的第一个技能ID
    private static int[] AutoFightSkillIDs = null;
    /// <summary>
    /// 获取职业的基础攻击技能ID。
    /// </summary>
    public static int GetBaseSkillID(int occupation)
    {
        if (BaseSkillIDs == null)
        {
            // Parsed once and cached. Each comma-separated entry goes through Convert.ToInt32,
            // which throws on a non-numeric entry.
            string[] skillArr = ConfigSystemParam.GetSystemParamByName("PuGongSkill", true).Split(',');
            BaseSkillIDs = new int[skillArr.Length];
            for (int i = 0; i < BaseSkillIDs.Length; ++i)
            {
                BaseSkillIDs[i] = Convert.ToInt32(skillArr[i]);
            }
        }
        // The array is indexed by the original occupation id, so entry order in the parameter must
        // follow occupation numbering. An id past the end throws IndexOutOfRangeException.
        return (BaseSkillIDs[(int)Global.CalcOriginalOccupationID(occupation)]);
    }

    /// <summary>
    /// 更新角色技能列表
    /// </summary>
    /// <param name="scskill">技能数据</param>
    /// <returns>技能Id</returns>
    public static int UpdateRoleSkillList(Server.Data.SCSkillLevelUp scskill)
    {
        //查找列表
        var skillData = GetSkillDataByID(scskill.SkillID);
        if (null == skillData)
        {
            // Returns -1 for a skill the role has not learned, so the level-up data is dropped.
            // Otherwise it returns the updated SkillID.
            return -1;
        }

        skillData.SkillLevel = scskill.SkillLevel;
        skillData.UsedNum = scskill.SkillUsedNum;
        return skillData.SkillID;
    }

    public static bool IsAutoFightSkill(int skillID)
    {
        if (skillID <= 0) { return (false); }
        int[] skillIds = null;
        // Membership test against the same per-occupation list GetAutoFightSkillID picks from.
        // Non-positive ids are rejected before the lookup.
        skillIds = GetAutoFightSkillIDsByOcc(Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation));
        if (skillIds != null && skillIds.Length > 0)
        {
            for (int i = skillIds.Length - 1; i >= 0; --i)
            {
                if (skillID == skillIds[i])
                {
                    return true;
                }
            }
        }
        return (false);
    }
    /// <summary>
    /// 获取自动战斗当前可以施放的技能。
    /// </summary>
    /// <returns>技能ID。返回0表示不能用任何技能战斗。</returns>
    public static int GetAutoFightSkillID()
    {
        Occupation occ = Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation);
        int occID = (int)occ;
        int defaultSkillID = GetBaseSkillID(occID);
        int[] skillIds = GetAutoFightSkillIDsByOcc(occ);
        if (skillIds != null && skillIds.Length > 0)
        {
            // Scans from the end, so the last learned skill in the configured list wins. If none
            // is learned, the occupation's base attack skill is returned.
            for (int i = skillIds.Length - 1; i >= 0; --i)
            {
                //判定是否学习
                if (GetSkillDataByID(skillIds[i]) != null)
                {
                    defaultSkillID = skillIds[i];
                    break;
                }
            }
        }
        return (defaultSkillID);
    }

    //把自动战斗可释放的技能读出来（由技能位读取数据表可以拿取的可释放技能）
    public static int[] GetAutoFightSkillIDsByOcc(Occupation occ)
    {
        
        if (magicDict == null)
        {
            // Each '|' group of "SheZhiMagic" becomes one occupation's entry, holding its
            // ','-separated skill ids. It is cached until ClearData.
            magicDict = ConfigSystemParam.GetSystemParamIntDictByName("SheZhiMagic", '|', ',');
        }
        int[] skillIds;
        // For SpellSword the list depends on which MjsSkill state is learned. Configured ids are
        // kept only if they belong to the current MJSOccSkillIds half. The base attack skill is
        // always appended when missing, so the result is never empty.
        if (occ == Occupation.SpellSword)
        {
            int occID = (int)occ;
            int defaultSkillID = GetBaseSkillID(occID);
            if (listFilterAutoFightSkillID == null)
            {
                listFilterAutoFightSkillID = new List<int>();
            }
            else
            {
                listFilterAutoFightSkillID.Clear();
            }
            int mjsSkill = Global.Data.roleData.MjsSkill;
            if (mjsSkill > 0)
            {
                magicDict.TryGetValue((int)occ, out skillIds);
                List<int> allOccSkillIds = MJSOccSkillIds;
                for (int i = 0; i < skillIds.Length; i++)
                {
                    if (allOccSkillIds.Contains(skillIds[i]))
                    {
                        listFilterAutoFightSkillID.Add(skillIds[i]);
                    }
                }
            }
            if (listFilterAutoFightSkillID.Count <= 0 || !listFilterAutoFightSkillID.Contains(defaultSkillID))
            {
                listFilterAutoFightSkillID.Add(defaultSkillID);
            }

            // The result is copied out before the shared list is cleared, so the returned array is
            // independent of later calls.
            skillIds = listFilterAutoFightSkillID.ToArray();
            listFilterAutoFightSkillID.Clear();
        }
        else if (magicDict.TryGetValue((int)occ, out skillIds))
        {
        }
        // For other occupations this is the cached config array itself, so callers must not modify
        // it. It is null when the occupation has no entry.
        return skillIds;
    }

    private static List<int> listFilterAutoFightSkillID;//用于根据普工编号从列表中过滤出有效的自动战斗技能

    public static bool IsQuikKeySkill(int skillId)
    {
        // Null quick-key slots are skipped. A match on any slot's ID returns true.
        for (int i = 0; i < GData.MainQuickKeyItems.Length; i++)
        {
            QuickKeyItem item = GData.MainQuickKeyItems[i];
            if (item != null && item.ID == skillId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Per occupation: the normal attack followed by its NextSkillID chain, cached after first use.
    /// </summary>
    static readonly Dictionary<int,List<int>> _attackSkillId = new Dictionary<int, List<int>>();
    public static int GetAttackSkillID(Occupation occ,int comboNum) //comboNum：连击数
    {
        int occId = (int)occ;
        List<int> ids;
        if (!_attackSkillId.TryGetValue(occId, out ids))
        {
            ids = new List<int>();
            _attackSkillId.Add(occId, ids);

            int basicSkill = GetOccAttackSkillID(occ);
            ids.Add(basicSkill);
            // 战魂(连击)技能
            MagicInfoVO magic = ConfigVO<MagicInfoVO>.Instance.GetData(basicSkill);  //普工技能
            // Follows at most five links, so a list holds at most six ids, counting the base
            // attack.
            for (int i = 0; i < 5; i++)
            {
                if (magic.NextSkillID > 0)
                {
                    ids.Add(magic.NextSkillID);
                    magic = ConfigVO<MagicInfoVO>.Instance.GetData(magic.NextSkillID);
                }
                else
                {
                    break;
                }
            }
        }
        if (ids == null)
        {
            return -1;
        }
        // comboNum is 1-based: 1 returns the base attack and 2 the first follow-up. With a
        // three-skill chain, comboNum 4 logs an error and returns -1.
        if (comboNum > ids.Count)
        {
            Debug.LogError(string.Format("请求{0}连击普工技能id错误，职业{1}对应的普工技能组最大为{2}连击", comboNum, occ.ToString(), ids.Count));
            return -1;
        }
        return ids[comboNum - 1];
    }


    private static Dictionary<int, int[]> magicDict = null;
    //得到技能的层级
    private static Dictionary<int, int> skillDir = new Dictionary<int, int>();

    private static Dictionary<int, long> skillCastTime = new Dictionary<int, long>();
    private static string skillStr = string.Empty;

    /// <summary>
    /// Returns the icon slot index recorded by ResetSkillData: 0 for the normal attack, 1 onward
    /// for ZhanHun slots. It returns -1 for a skill not on any icon.
    /// </summary>
    public static int GetSkillNumBySkillCode(int skillCode)
    {
        MagicInfoVO magic = ConfigVO<MagicInfoVO>.Instance.GetData(skillCode);
        // Climbs ParentMagicID links to the root skill, then maps through SkillActVO.MainSkillID.
        // This is the same normalisation AddSkill used, so every level or variant of a skill finds
        // the same slot. A missing config entry here throws.
        while (magic.ParentMagicID > 0)
        {
            //返回到最根的技能id
            magic = ConfigVO<MagicInfoVO>.Instance.GetData(magic.ParentMagicID);
        }
        //再处理
        skillCode = magic.ID;

        SkillActVO skillAct = ConfigVO<SkillActVO>.Instance.GetData(skillCode);
        if (skillAct != null && skillAct.MainSkillID > 0)
        {
            //获得技能的主编号，方便策划配置，如：暴凌风各级共用一个编号skillCode
            skillCode = skillAct.MainSkillID;
        }

        if (skillDir.ContainsKey(skillCode))
        {
            return skillDir[skillCode];
        }


        return -1;
    }

    private static void ResetSkillDir()
    {
        if (skillDir != null)
        {
            skillDir.Clear();
        }

        // skillStr is reset together with the slot map.
        skillStr = string.Empty;
    }
    /// <summary>
    /// Normalises key the same way as GetSkillNumBySkillCode, then stores the slot index. A second
    /// skill normalising to the same key overwrites the earlier slot.
    /// </summary>
    private static void AddSkill(int key, int value)
    {
        MagicInfoVO magic = ConfigVO<MagicInfoVO>.Instance.GetData(key);
        if (magic == null) { return; }
        while (magic.ParentMagicID > 0)
        {
            //返回到最根的技能id
            magic = ConfigVO<MagicInfoVO>.Instance.GetData(magic.ParentMagicID);
        }
        key = magic.ID;

        SkillActVO skillAct = ConfigVO<SkillActVO>.Instance.GetData(key);
        if (skillAct != null && skillAct.MainSkillID > 0)
        {
            //获得技能的主编号，方便策划配置，如：暴凌风各级共用一个编号skillCode
            key = skillAct.MainSkillID;
        }



        if (skillDir.ContainsKey(key))
        {
            skillDir.Remove(key);
        }

        skillDir.Add(key, value);
    }

    


    /// <summary>
    /// 获得角色现有的技能，包括普工技能
    /// </summary>
    /// <returns>技能编号</returns>
    public static ListView<SkillIconData> GetAllSkillData()
    {
        //返回数组，普工下标为0，其他按激活顺序排序
        if (SkillIconDataDict.ContainsKey(Global.Data.RoleID))
        {
            // This is the live list, which ResetSkillData clears and refills in place.
            return SkillIconDataDict[Global.Data.RoleID];
        }

        return null;
    }

    /// <summary>
    /// 根据技能组编号查找该技能组数据
    /// </summary>
    /// <param name="skillGroupID">技能组编号</param>
    /// <returns>技能组数据</returns>
    public static SkillIconData GetSkillIconData(int skillGroupID)
    {
        if (!SkillIconDataDict.ContainsKey(Global.Data.RoleID))
        {
            return null;
        }
        ListView<SkillIconData> data = SkillIconDataDict[Global.Data.RoleID];
        for (int i = 0; i < data.Count; i++)
        {
            // Matches on the group's first skill, which stays fixed while the combo advances.
            if (data[i].FirstSkillID == skillGroupID)
            {
                return data[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Must run after role skills or the ZhanHun scheme change. It is what keeps the icon list, the
    /// slot map used by the statistics methods, and the SpellSword skill half in step.
    /// </summary>
    public static void ResetSkillData()
    {
        if (!SkillIconDataDict.ContainsKey(Global.Data.RoleID))
        {
            SkillIconDataDict.Add(Global.Data.RoleID, new ListView<SkillIconData>());
        }
        else
        {
            SkillIconDataDict[Global.Data.RoleID].Clear();
        }

        List<int> arrSkillCode = new List<int>();//所有的SkillCode
        int skillCode = GetOccAttackSkillID(Global.Data.roleData.Occupation);
        arrSkillCode.Add(skillCode);
        //先构造所有的技能编号
        int[] arrTmp = GetCurZhanHunSkills();
        if(arrTmp != null)
        {
            for (int i = 0; i < arrTmp.Length; ++i)
            {
                arrSkillCode.Add(arrTmp[i]);
            }
        }

        // The slot map is rebuilt from scratch alongside the icon list, so slots of removed skills
        // disappear.
        ResetSkillDir();

       

        Server.Data.SkillData itemSkillData;
        SkillIconData skillIconItem;
        //依次把数据转成SkillIconData
        for (int i = 0; i < arrSkillCode.Count; i++)
        {
            itemSkillData = GetSkillDataByID(arrSkillCode[i]);

            if (itemSkillData == null)
            {
                continue; //未学习该技能
            }
            // A positive RelateSkillID replaces the learned skill as the start of the icon's combo
            // chain.
            skillIconItem = new SkillIconData(itemSkillData.RelateSkillID <= 0 ? itemSkillData.SkillID : itemSkillData.RelateSkillID);
            SkillIconDataDict[Global.Data.RoleID].Add(skillIconItem);

            // Slot index i counts skipped, unlearned entries too, so ZhanHun slot numbers stay
            // fixed by scheme position rather than by how many skills are learned.
            AddSkill(skillIconItem.CurSkillID, i);
        }
        
        MainUILogic uiMainUI = GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (uiMainUI != null && uiMainUI.isOpen())
        {
            uiMainUI.RefreshSkillIcon(true);
        }

        if (Global.Data.roleData.Occupation == (int)Occupation.SpellSword)
        {
            // Refreshes the cached SpellSword half, because MjsSkill may have changed since the
            // cache was filled.
            MJSOccSkillIds = GetOccupationSkillIds();
        }
    }

    public static void OnUseSkillOK(int skillId, bool isServerCallBack = false)
    {
        //使用了连招技能，连技
        MagicInfoVO magic = ConfigVO<MagicInfoVO>.Instance.GetData(skillId);
        if (magic == null)
        {
            return;
        }

        if (!SkillIconDataDict.ContainsKey(Global.Data.RoleID))
        {
            return;
        }
        //遍历技能图标数据得到该技能
        bool foundSkill = false;
        ListView<SkillIconData> data = SkillIconDataDict[Global.Data.RoleID];
        // Stops at the first icon whose chain contains skillId. A skill that appears in two chains
        // only advances the first one.
        for (int i = 0; i < data.Count; i++)
        {
           
            Dictionary<int, int>.Enumerator e = data[i].SkillDicEnum;
            while (e.MoveNext())
            {
                if (e.Current.Key == skillId)
                {
                    // On a server callback, combo-type skills are left alone: their chain position
                    // is driven by the skill currently in use rather than by confirmation. Other
                    // skills advance one step, or reset after the last step.
                    if (isServerCallBack && magic.SkillType == (int)Server.Data.SkillType.Combo)
                    {
                        //连击技能由当前使用技能来控制了
                    }
                    else
                    {
                        data[i].MoveNext();
                    }

                    foundSkill = true;
                    break;
                }
            }

            if (foundSkill)
            {
                break;
            }
        }

        MainUILogic uiMainUI = GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (uiMainUI != null && uiMainUI.isOpen())
        {
            uiMainUI.RefreshSkillIcon(false);
        }
    }


    /// <summary>
    /// 判断技能是否为角色当前技能图标上的技能
    /// </summary>
    /// <param name="skillID">技能编号</param>
    public static bool CanAutoUseSkillId(int skillID)
    {
        if (!SkillIconDataDict.ContainsKey(Global.Data.RoleID))
        {
            return false;
        }

        //遍历技能图标数据得到该技能
        ListView<SkillIconData> data = SkillIconDataDict[Global.Data.RoleID];
        for (int i = 0; i < data.Count; i++)
        {
            // Compares only the current step of each combo, so a later skill in a chain counts
            // only once the combo has reached it.
            if (data[i].CurSkillID == skillID)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// 判断战魂图解是否解锁
    /// </summary>
    /// <param name="id">战魂方案编号</param>
    public static bool IsZhanHunSchemeUnLocked(int id)
    {
        return Global.Data.roleData.ZhanHunSchemes.ContainsKey(id);
    }

    public static Server.Data.ZhanHunSchemeData CurZhanHunScheme
    {
        // Indexes the scheme dictionary with the role's current ZhanHunSchemeID.
        get { return Global.Data.roleData.ZhanHunSchemes[(int)Global.Data.roleData.ZhanHunSchemeID]; }
    }

    /// <summary>
    /// 获取角色当前的战魂技能
    /// </summary>
    /// <returns>技能编号</returns>
    public static int[] GetCurZhanHunSkills()
    {
        if (CurZhanHunScheme == null)
        {
            return null;
        }
        int[] skills = null;
        // SpellSword ignores the current scheme id and reads the JianHun or MoShou scheme chosen
        // by MjsSkill: 2 selects MoShou and any other positive value selects JianHun. If that
        // scheme is missing, the result is null.
        if (Global.Data.roleData.Occupation == (int)Occupation.SpellSword)
        {
            // 剑魂没有学习魔剑技能，不显示
            if (Global.Data.roleData.MjsSkill <= 0)
            {
                return null;
            }
            int schemeId = (int)MJSSchemeType.JianHun;//剑魂
            if (Global.Data.roleData.MjsSkill == 2)//魔剑技能使用魂
            {
                schemeId = (int)MJSSchemeType.MoShou;//魔兽
            }
            Server.Data.ZhanHunSchemeData zhanHunScheme = null;
            if (Global.Data.roleData.ZhanHunSchemes.TryGetValue(schemeId, out zhanHunScheme))
            {
                // The array keeps the scheme's slot count. Empty or unresolved slots stay 0, and
                // ResetSkillData relies on that to keep slot positions.
                skills = new int[zhanHunScheme.SkillIDs.Length];
                for (int i = 0; i < zhanHunScheme.SkillIDs.Length; i++)
                {
                    int skillDbId = zhanHunScheme.SkillIDs[i];
                    if (skillDbId <= 0)
                    {
                        continue;
                    }
                    Server.Data.SkillData skillData = SkillManager.GetSkillDataByID(skillDbId);
                    if (skillData != null)
                    {
                        skills[i] = skillData.SkillID;
                    }
                    else
                    {
                        Debug.LogError("不存在的技能数据ID=" + skillDbId);
                    }
                }
            }
        }
        else
        {
            // Each positive entry is resolved with GetSkillDataByID. Unresolved entries are logged
            // and left as 0.
            skills = new int[CurZhanHunScheme.SkillIDs.Length];
            for (int i = 0; i < CurZhanHunScheme.SkillIDs.Length; i++)
            {
                int skillDbId = CurZhanHunScheme.SkillIDs[i];
                if (skillDbId <= 0)
                {
                    continue;
                }
                Server.Data.SkillData skillData = GetSkillDataByID(skillDbId);
                if (skillData != null)
                {
                    skills[i] = skillData.SkillID;
                }
                else
                {
                    Debug.LogError("不存在的技能数据ID=" + skillDbId);
                }
            }
        }
        return skills;
    }


    private static List<int> _mjsOccSkillIds;
    public static List<int> MJSOccSkillIds
    {
        get
        {
            // Filled lazily from current role data. ResetSkillData overwrites it for SpellSword,
            // so the cache follows MjsSkill changes.
            if (_mjsOccSkillIds == null)
            {
                _mjsOccSkillIds = GetOccupationSkillIds();
            }
            return _mjsOccSkillIds;
        }
        set { _mjsOccSkillIds = value; }
    }

    // MjsSkill: 魔剑状态：0：没有学习任何魔剑技能，1：魔剑状态：剑魂 2：魔剑状态：魔兽
    public static List<int> GetOccupationSkillIds(int occupation = -100, int mjsSkill = -100)
    {
        // -100 means "use the current role's value" for either argument.
        if (occupation == -100)
        {
            occupation = Global.Data.roleData.Occupation;
        }
        if (mjsSkill == -100)
        {
            mjsSkill = Global.Data.roleData.MjsSkill;
        }

        List<int> skillIds = null;
        // A SpellSword with no MjsSkill learned gets an empty list, so no skill passes the filter
        // in GetAutoFightSkillIDsByOcc.
        if (occupation == (int)Occupation.SpellSword && mjsSkill <= 0)
        {
            skillIds = new List<int>();
            return skillIds;
        }

        skillIds = GetOccupationSkillIdsBySytemParams(occupation);

        if (occupation == (int)Occupation.SpellSword)
        {
            // Example: six configured ids give half = 3. mjsSkill 2 drops the first three and
            // keeps the MoShou ids, while mjsSkill 1 drops the last three and keeps the JianHun
            // ids.
            int half = skillIds.Count / 2;
            // 前1/2是剑魂技能, 后1/2是魔兽技能
            if (mjsSkill == 2)
            {
                skillIds.RemoveRange(0, half);
            }

            else if (mjsSkill == 1)
            {
                skillIds.RemoveRange(half, half);
            }
        }

        return skillIds;
    }

    public static List<int> GetOccupationSkillIdsBySytemParams(int occupation)
    {
        // "OccupationSkill" holds one '|'-separated group per occupation, indexed by the
        // occupation number given. Entries are converted with Global.SafeConvertToInt32.
        string sparam = ConfigSystemParam.GetSystemParamByName("OccupationSkill", true);
        string[] sa = sparam.Split('|');
        sparam = sa[occupation];
        sa = sparam.Split(',');

        List<int> skillIds = new List<int>();
        for (int i = 0; i < sa.Length; i++)
        {
            skillIds.Add(Global.SafeConvertToInt32(sa[i]));
        }
        return skillIds;
    }

    /// <summary>
    /// 技能是否可点击
    /// </summary>
    /// <returns></returns>
    public static bool GetSkillUIIsClick()
    {
        // Skill buttons are disabled only for a SpellSword that has not learned any MjsSkill
        // state.
        if (Global.Data.roleData.Occupation == (int)Occupation.SpellSword
            && Global.Data.roleData.MjsSkill <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取指定职业的普工技能编号。
    /// </summary>
    /// <param name="occ"></param>
    /// <returns>普工技能的编号。</returns>
    public static int GetOccAttackSkillID(Occupation occ)
    {
        OccupationVO occupation = ConfigVO<OccupationVO>.Instance.GetData((int)occ);
        // NormSkills on the occupation config is the normal attack. This overload expects an
        // already mapped occupation.
        return occupation.NormSkills;
    }

    public static int GetOccAttackSkillID(int occ)
    {
        // Maps a raw occupation id to its original occupation before the config lookup.
        Occupation occupation = Global.CalcOriginalOccupationID(occ);
        return GetOccAttackSkillID(occupation);
    }



    #region for test
    public static void AddAttackCount(int magicCode, int enemyId = -1)
    {
        int skillNum = GetSkillNumBySkillCode(magicCode);
        // Slot 0, the normal attack, and unmapped skills (-1) are excluded. Hits count only when a
        // target id of 0 or more is given.
        if (skillNum <= 0)
        {
            return;
        }
        if (enemyId >= 0)
        {
            //目标数检查
            SafeTool.AddEvent((byte)2, "int|PlayerSkillHitCount" + skillNum, 1);
        }
    }
    public static void AddSkillCount(int magicCode)
    {
        int skillNum = GetSkillNumBySkillCode(magicCode);
        if (skillNum < 0)
        {
            return;
        }

        // Cast counts are kept per ZhanHun slot only. Normal attack casts still update the timing
        // record below.
        if (skillNum >= 1)
        {
            SafeTool.AddEvent((byte)2, "int|PlayerSkillCount" + skillNum, 1);
        }
        long currentTicks = Global.GetCorrectLocalTime();
        long lastTicks = 0;
        // The first cast of a magicCode only records its time. Later casts measure the gap from
        // the previous one. Timing is keyed by the raw magicCode, not by slot.
        if (skillCastTime.TryGetValue(magicCode, out lastTicks))
        {
            if (skillNum >= 1)
            {
                int lastMaxGap = SafeTool.GetIntEvent((byte)2, "int|PlayerSkillCD" + skillNum);
                int gap = (int)(currentTicks - lastTicks);
                // Stores the smallest gap seen for the slot. A stored value of 0 or less means
                // none yet. Example: casts at 1000 and 3500 give 2500, which replaces a stored
                // 3000 but not a stored 2000.
                if (gap < lastMaxGap || lastMaxGap <= 0)
                {
                    SafeTool.SetEvent((byte)2, "int|PlayerSkillCD" + skillNum, gap);
                }
            }

            skillCastTime[magicCode] = currentTicks;
        }
        else
        {
            skillCastTime.Add(magicCode, currentTicks);
        }
    }
    public static void AddSkillIconEffectClick(int magicCode)
    {
        int skillNum = GetSkillNumBySkillCode(magicCode);
        if (skillNum < 0)
        {
            return;
        }
        // Slot 0 is the normal attack, the ATK icon, and gets its own click counter name.
        if (skillNum == 0)
        {
            //ATK图标
            SafeTool.AddEvent((byte)2, "int|ButtonClickCountATK", 1);
        }
        else
        {
            SafeTool.AddEvent((byte)2, "int|ButtonClickCount" + skillNum, 1);
        }
    }

    public static string GetSkillStr()
    {
        // Joins the current ZhanHun skills with '|', each mapped to its MainSkillID when one is
        // set. Empty slots appear as 0, so slots 101, 0, 205 with no mappings give "101|0|205". It
        // returns an empty string when there are no skills.
        int[] skillCodes = GetCurZhanHunSkills();
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if(skillCodes != null)
        {
            for (int i = 0; i < skillCodes.Length; i++)
            {
                int skillCode = skillCodes[i];
                SkillActVO skillAct = ConfigVO<SkillActVO>.Instance.GetData(skillCodes[i]);
                if (skillAct != null && skillAct.MainSkillID > 0)
                {
                    //获得技能的主编号，方便策划配置，如：暴凌风各级共用一个编号skillCode
                    skillCode = skillAct.MainSkillID;
                }

                sb.Append(skillCode);


                if (i != skillCodes.Length - 1)
                {
                    sb.Append('|');
                }
            }
        }
        return sb.ToString();
    }
    #endregion
}
