/*
 * Keeps the client's list of the player's buffs and applies the server's buff, status and effect
 * messages to roles, monsters and the UI. Init links buffList to the role's BuffDataList, and the
 * add, update and remove handlers then edit that shared list, refresh the buff box and debuff
 * window, and log through SkillBuffLog. BUFF_STATUSRespond stores a role's status bitmask and
 * compares old and new bits to switch return-to-city, fighting, guard and VIP-trial state.
 * BUFF_EFFECTSRespond XORs old and new effect bitmasks so ProcessEffects can load or remove only
 * the visual effects that changed. CanMove, CanUseSkill and CanUseNormalSkill test the player's
 * status bits before actions.
 */
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.GameCore;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;

public class NewBuffManager
{
    /// <summary>
    /// Created lazily by Instance and cleared by ResetBuffManager; after a reset the next Instance
    /// access builds a new object whose buffList stays null until Init runs again.
    /// </summary>
    private static NewBuffManager _Instance = null;
    /// <summary>
    /// After Init this is the same List object as Global.Data.roleData.BuffDataList, so adding or
    /// removing here also changes the role data.
    /// </summary>
    public List<BuffData> buffList;

    public NewBuffManager()
    { }

    public static NewBuffManager Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new NewBuffManager();
            return _Instance;
        }
    }

    /// <summary>
    /// Writes to _Instance rather than this, so the static instance must already exist. It turns
    /// each stored RemainTime (seconds) into an absolute end time in milliseconds on Unity's
    /// Time.time clock: at Time.time 100 with RemainTime 30, EndRealTime becomes 130000.
    /// </summary>
    public void Init()
    {
        // The role may arrive with no buff list, and an empty list is created so later handlers
        // can index and add without a null check.
        if(Global.Data.roleData.BuffDataList == null)
            Global.Data.roleData.BuffDataList = new List<BuffData>();
        _Instance.buffList = Global.Data.roleData.BuffDataList;
        BuffData buffData = null;
        for (int i = 0; i < _Instance.buffList.Count; ++i)
        {
            buffData = _Instance.buffList[i];
            buffData.EndRealTime = (Time.time + buffData.RemainTime) * 1000;
        }
    }

    public static void ResetBuffManager()
    {
        _Instance = null;
    }

    /// <summary>
    /// Set only by CheckVIPTryTeQuanStatus for the local role, true while the VIP-trial status bit
    /// is on.
    /// </summary>
    public static bool IsInVipTryTime = false;

    /// <summary>
    /// 添加Buff
    /// </summary>
    /// <param name="e"></param>
    public static void BUFF_ADDRespond(MUSocketConnectEventArgs e)
    {
        // A payload that fails to decode yields null and the message is ignored.
        BuffData buffData = DataHelperEx.BytesToObject<BuffData>(e.bytesData, 0, e.bytesData.Length);
        if(buffData == null)
        {
            return;
        }
        
        // Works out the end time before the buff is stored, on the same millisecond clock Init
        // uses.
        buffData.EndRealTime = (Time.time + buffData.RemainTime) * 1000;
        int id = BoomUILogic.GetWorldExpBuffID();
        if (buffData.BuffID == id)
        {
            // When IsForbidFun reports function 20002 as forbidden, the world-experience buff is
            // dropped before it reaches the list or the UI.
            bool isForbid = Global.IsForbidFun(20002, false);
            if (isForbid)
                return;
        }
        AddBuff(buffData);
    }



    /// <summary>
    /// Applies a server update, where roleID -1 means the local role. Entries are matched by
    /// ItemID, not BuffID, so the same buff type can exist under several items. For the local role
    /// it either replaces the matching entry or appends a new one and refreshes the UI. For any
    /// other role it only logs.
    /// </summary>
    private static void UpdateBuff(BuffData buffData, int roleID = -1)
    {
        if(roleID == -1)
        {
            roleID = Global.Data.RoleID;
        }

        buffData.EndRealTime = (Time.time + buffData.RemainTime) * 1000;

        // Finds the first entry with the same ItemID; getData stays null when none exists, which
        // sends control to the add branch below.
        IEnumerator<BuffData> ie = NewBuffManager.Instance.buffList.GetEnumerator();
        BuffData getData = null;
        while(ie.MoveNext())
        {
            if(ie.Current.ItemID == buffData.ItemID)
            {
                getData = ie.Current;
                break;
            }
        }

        if(roleID == Global.Data.RoleID)
            {
            int bufferTime = 0;
            if (getData != null)
            {
                // Removes and re-adds instead of editing in place, so the updated buff moves to
                // the end of the list.
                NewBuffManager.Instance.buffList.Remove(getData);
                NewBuffManager.Instance.buffList.Add(buffData);
                // bufferTime is how much the end time moved, in milliseconds: an old end of 130000
                // and a new end of 160000 give 30000.
                bufferTime = (int)(buffData.EndRealTime - getData.EndRealTime);
                
                BuffInfoVO buffInfoVO = BuffInfoVO.GetBuffInfoVO(buffData);
                // A BuffIcon of -1 marks a buff with no icon, so there is nothing in the buff box
                // or debuff window to refresh.
                if (null != buffInfoVO && -1 != buffInfoVO.BuffIcon)
                {
                    if (null != DBBufferBox._Instance)
                        DBBufferBox._Instance.RefreshData(buffData);

                    // The debuff window is updated only while it is open; a closed window is
                    // expected to read buffList when it opens.
                    DeBuffUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DeBuff) as DeBuffUILogic;
                    if (null != logic && logic.isOpen())
                    {
                        logic.RefreshBuffItem(buffData);
                    }
                }
            }
            else
            {
                // With no earlier entry, the whole remaining time in milliseconds counts as the
                // added time.
                bufferTime = (int)(buffData.RemainTime * 1000);

                buffData.EndRealTime = (Time.time + buffData.RemainTime) * 1000;
                NewBuffManager.Instance.buffList.Add(buffData);

                BuffInfoVO buffInfoVO = BuffInfoVO.GetBuffInfoVO(buffData);
                // When the config row is missing, the buff stays in the list but the hint, icon
                // and log are skipped.
                if (null == buffInfoVO)
                {
                    MUDebug.LogError("Table No Find :" + buffData.BuffID + ":" + buffData.BuffLevel);
                    return;
                }

                // Flag "3" in the config marks a buff whose gain is announced in the main hint
                // text.
                if (buffInfoVO.flags.Contains("3"))
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_HUODEXIAOGUO2162"), buffInfoVO.BuffName), buffData.BuffID, MainHintLogic.HintIconType.Buff, buffData.BuffLevel);

                }

                if (-1 != buffInfoVO.BuffIcon)
                {
                    if (null != DBBufferBox._Instance)
                        DBBufferBox._Instance.AddIcon(buffData);

                    DeBuffUILogic logic = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DeBuff) as DeBuffUILogic);
                    if (null != logic && logic.isOpen())
                    {
                        logic.AddBuff(buffData);
                    }
                }
            }

            // Logs only for the local role, using the time difference worked out in whichever
            // branch ran.
            SkillBuffLog.RecordBuffInfo(buffData.BuffID, buffData.BuffLevel, bufferTime);
        }
        else
        {
            //only record
            SkillBuffLog.RecordOtherBuffInfo(buffData.BuffID, buffData.BuffLevel, roleID, (int)(buffData.RemainTime * 1000));
        }
    }

    /// <summary>
    /// Only BUFF_ADDRespond calls this, with the default -1, so the list is always updated for the
    /// local role. Unlike UpdateBuff it matches by BuffID, and because the loop never breaks, every
    /// entry with that BuffID is overwritten by the new data. When none matches, the buff is
    /// appended.
    /// </summary>
    private static void AddBuff(BuffData buffData, int roleID = -1)
    {
        if (roleID == -1)
        {
            roleID = Global.Data.RoleID;

            bool findSameBuff = false;
            for (int i = 0; i < NewBuffManager.Instance.buffList.Count; ++i)
            {
                if (buffData.BuffID == NewBuffManager.Instance.buffList[i].BuffID)
                {
                    findSameBuff = true;
                    NewBuffManager.Instance.buffList[i] = buffData;
                }
            }

            if (!findSameBuff)
                NewBuffManager.Instance.buffList.Add(buffData);
        }

        // The list is changed before the config lookup, so a buff whose config is missing is still
        // stored but shows no hint or icon.
        BuffInfoVO buffInfoVO = BuffInfoVO.GetBuffInfoVO(buffData);
        if (null == buffInfoVO)
        {
            MUDebug.LogError("Table No Find :" + buffData.BuffID + ":" + buffData.BuffLevel);
            return;
        }
        
        if (buffInfoVO.flags.Contains("3"))
        {
            Super.HintMainText(string.Format(Localization.Get("STR_HUODEXIAOGUO2162"), buffInfoVO.BuffName), buffData.BuffID, MainHintLogic.HintIconType.Buff, buffData.BuffLevel);
        }

        if (-1 != buffInfoVO.BuffIcon)
        {
            // The buff box and debuff window show only the local role's buffs, which is why both
            // are guarded by the role check.
            if (roleID == Global.Data.RoleID && null != DBBufferBox._Instance)
                DBBufferBox._Instance.AddIcon(buffData);

            if (roleID == Global.Data.RoleID)
            {
                DeBuffUILogic logic = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DeBuff) as DeBuffUILogic);
                if ((logic != null) && logic.isOpen())
                {
                    logic.AddBuff(buffData);
                }
            }
        }
    }

    /// <summary>
    /// 移除Buff
    /// </summary>
    /// <param name="e"></param>

    public static void BUFF_REMOVERespond(MUSocketConnectEventArgs e)
    {
        // Removes the local role's buff that has the given ItemID, records how much of its
        // configured duration was used, and updates the store and buff UI. Messages about other
        // roles are ignored.
        BuffDataDelete buffDeleteData = DataHelperEx.BytesToObject<BuffDataDelete>(e.bytesData, 0, e.bytesData.Length);
        if (buffDeleteData == null)
        {
            return;
        }

        // Guards against a manager that was reset and not initialised again.
        if (NewBuffManager.Instance.buffList == null) return;
        if (buffDeleteData.RID == Global.Data.RoleID)
        {
            // The lucky-buff check must run before RemoveAt below. The list it scans is normally
            // the same object as buffList, so the entry would already be gone afterwards.
            bool isLuckyBuff = false;
            if (Global.Data.roleData.BuffDataList != null)
            {
                for (int i = 0; i < Global.Data.roleData.BuffDataList.Count; i++)
                {
                    // The LuckyBuff system parameter holds the buff ID; Convert.ToInt32 throws if
                    // the value is not numeric.
                    int luckyBuffID = System.Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("LuckyBuff", true));
                    if (Global.Data.roleData.BuffDataList[i].BuffID == luckyBuffID && Global.Data.roleData.BuffDataList[i].ItemID == buffDeleteData.ItemID)
                    {
                        isLuckyBuff = true;
                        break;
                    }
                }
            }

            int index = -1;
            BuffData targetBuff = null;
            for (int i = 0; i < NewBuffManager.Instance.buffList.Count; i++)
            {
                // Null entries are skipped so a hole in the list cannot stop the search.
                if (NewBuffManager.Instance.buffList[i] == null)
                {
                    continue;
                }

                if (NewBuffManager.Instance.buffList[i].ItemID == buffDeleteData.ItemID)
                {
                    targetBuff = NewBuffManager.Instance.buffList[i];
                    index = i;
                    break;
                }
            }

            // An unknown ItemID changes nothing and shows no UI.
            if (index == -1)
            {
                return;
            }

            if (targetBuff != null)
            {
                // currentTime is the remaining time in milliseconds: an EndRealTime of 130000 at
                // Time.time 110 leaves 20000. A buff already past its end time gives zero or less
                // and is not logged.
                int currentTime = (int)(targetBuff.EndRealTime - Time.time * 1000);
                if (currentTime > 0)
                {
                    BuffInfoVO buffInfoVO = BuffInfoVO.GetBuffInfoVO(targetBuff.BuffID, targetBuff.BuffLevel);
                    if (null != buffInfoVO && buffInfoVO.Duration > 0)
                    {
                        // Time used is the configured Duration minus what remains, so a Duration
                        // of 30000 with 20000 remaining gives 10000 passed to CalcRealTime.
                        int leftUsedTime = buffInfoVO.Duration - currentTime;
                        if (leftUsedTime > 0)
                        {
                            SkillBuffLog.CalcRealTime(buffInfoVO, leftUsedTime, currentTime);
                        }
                    }
                }
            }

            // ID and level are read before RemoveAt because the entry cannot be reached by index
            // afterwards.
            int buffID = NewBuffManager.Instance.buffList[index].BuffID;
            int buffLevel = NewBuffManager.Instance.buffList[index].BuffLevel;
            NewBuffManager.Instance.buffList.RemoveAt(index);

            BuffInfoVO removedBuffInfo = BuffInfoVO.GetBuffInfoVO(buffID, buffLevel);
            if (null == removedBuffInfo)
            {
                return;
            }
            if (removedBuffInfo.flags.Contains("3"))
            {
                Super.HintMainText(string.Format(Localization.Get("STR_YICHUXIAOGUO2163"), removedBuffInfo.BuffName), buffID, MainHintLogic.HintIconType.Buff, buffLevel);
            }
            // When a lucky buff ends, the open store page is rebuilt. Its current type name is
            // parsed as a number, and type 1200 is shown as the diamond store.
            if (isLuckyBuff)
            {

                GameStoreBaseUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic;
                if (logic != null && logic.isOpen())
                {
                    if (System.Convert.ToInt32(logic.currStoreType.name) == 1200)
                    {
                        logic.SetUIData(GameStore.StoreType.ZuanShiStore);
                    }
                    else
                    {
                        logic.SetUIData((GameStore.StoreType)System.Convert.ToInt32(logic.currStoreType.name));
                    }
                }
            }

            // The icon is removed by BuffID, while the list entry was found by ItemID.
            if (-1 != removedBuffInfo.BuffIcon)
            {
                if (null != DBBufferBox._Instance)
                    DBBufferBox._Instance.RemoveBuff(buffID);

                DeBuffUILogic logic = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DeBuff) as DeBuffUILogic);
                if ((logic != null) && logic.isOpen())
                {
                    logic.RemoveBuff(buffID);
                }

            }
        }
    }

    /// <summary>
    /// 更新BUFF数据
    /// </summary>
    /// <param name="e"></param>
    public static void BUFF_UPDATERespond(MUSocketConnectEventArgs e)
    {
        // Unlike add and remove, the update carries an RID, so UpdateBuff can handle buffs of
        // other roles too (it only logs them).
        BuffDataUpdate buffUpdateData = DataHelperEx.BytesToObject<BuffDataUpdate>(e.bytesData, 0, e.bytesData.Length);
        if (buffUpdateData == null)
        {
            return;
        }

        UpdateBuff(buffUpdateData.BuffData, buffUpdateData.RID);
    }

    /// <summary>
    /// 原始Buff状态
    /// </summary>
    /// <param name="e"></param>
    public static void BUFF_STATUSRespond(MUSocketConnectEventArgs e)
    {
        RoleIntData roleIntData = DataHelperEx.BytesToObject<RoleIntData>(e.bytesData, 0, e.bytesData.Length);
        if (roleIntData == null)
        {
            return;
        }

        // Stays 0 when the role is not found, so every bit set in the new mask is treated as newly
        // turned on by the checks below.
        int oriBuffStates = 0;
        if(roleIntData.RoleID == Global.Data.RoleID)
        {
            oriBuffStates = Global.Data.roleData.BuffStatus;
            Global.Data.roleData.BuffStatus = roleIntData.IntData;
            if(((int)BuffStatus.Vertigo & Global.Data.roleData.BuffStatus) != 0)
            {
                HUDTextManager.ShowNumberText(Global.Data.GameScene.Leader, 0, DmgInfoType.Vertigo);
            }
            else if (((int)BuffStatus.DingShen & Global.Data.roleData.BuffStatus) != 0)
            {
                HUDTextManager.ShowNumberText(Global.Data.GameScene.Leader, 0, DmgInfoType.DingShen);
            }
            else if (((int)BuffStatus.DefSlow & Global.Data.roleData.BuffStatus) != 0)
            {
                HUDTextManager.ShowNumberText(Global.Data.GameScene.Leader, 0, DmgInfoType.JianSu);
            }
        }
        else
        {
            if (Global.Data.OtherRoles.ContainsKey(roleIntData.RoleID))
            {
                oriBuffStates = Global.Data.OtherRoles[roleIntData.RoleID].BuffStatus;
                Global.Data.OtherRoles[roleIntData.RoleID].BuffStatus = roleIntData.IntData;
            }
            // A monster's status goes to its live sprite when one exists, otherwise to its stored
            // MonsterData; the previous mask is not read for monsters.
            if (Global.Data.SystemMonsters.ContainsKey(roleIntData.RoleID))
            {
                MonsterSprite monster = (ObjectsManager.FindSprite(roleIntData.RoleID) as MonsterSprite);
                if (monster != null)
                {
                    monster.BuffStatus = roleIntData.IntData;
                }
                else 
                {
                    Global.Data.SystemMonsters[roleIntData.RoleID].BuffStatus = roleIntData.IntData;
                }
            }
        }

        //处理回城
        CheckHuiMingState(oriBuffStates, roleIntData);
        //处理战斗状态
        CheckFightingStatus(oriBuffStates, roleIntData);
        // These run for every role ID, including monsters, and each compares only its own bit
        // between oriBuffStates and the new mask.
        CheckGuarding(oriBuffStates, roleIntData);
        //VIP体验状态
        CheckVIPTryTeQuanStatus(oriBuffStates, roleIntData);
    }

    /// <summary>
    /// Buff效果
    /// </summary>
    /// <param name="e"></param>
    public static void BUFF_EFFECTSRespond(MUSocketConnectEventArgs e)
    {
        if (!Global.Data.PlayGame)
            return;

        RoleLongData roleLongData = DataHelperEx.BytesToObject<RoleLongData>(e.bytesData, 0, e.bytesData.Length);
        if (roleLongData == null)
        {
            return;
        }

        if (Global.Data.RoleID == roleLongData.RoleID)
        {
            // XOR keeps only the bits that changed: old 0101 and new 0110 give 0011.
            long bitResult = Global.Data.roleData.BuffEffects ^ roleLongData.LongData;
            ProcessEffects(roleLongData.RoleID, bitResult, Global.Data.roleData.BuffEffects);
            Global.Data.roleData.BuffEffects = roleLongData.LongData;
        }
        else
        {
            // With no sprite in the scene, only OtherRoles is checked. The effects cannot be
            // attached then, but the mask is still stored.
            GSprite sprite = ObjectsManager.FindSprite(roleLongData.RoleID);
            if (sprite != null)
            {
                if (sprite.SpriteType == GSpriteTypes.Monster)
                {
                    MonsterData monsterData;
                    if (!Global.Data.SystemMonsters.TryGetValue(roleLongData.RoleID, out monsterData))
                    {
                    }
                    else
                    {
                        long bitResult = monsterData.BuffEffects ^ roleLongData.LongData;
                        ProcessEffects(roleLongData.RoleID, bitResult, monsterData.BuffEffects);
                        monsterData.BuffEffects = roleLongData.LongData;
                    }
                }
                else
                {
                    RoleData otherRoleData;
                    if (!Global.Data.OtherRoles.TryGetValue(roleLongData.RoleID, out otherRoleData))
                    {
                    }
                    else
                    {
                        long bitResult = otherRoleData.BuffEffects ^ roleLongData.LongData;
                        ProcessEffects(roleLongData.RoleID, bitResult, otherRoleData.BuffEffects);
                        otherRoleData.BuffEffects = roleLongData.LongData;
                    }
                }
            }
            else
            {
                RoleData roleData;
                if(Global.Data.OtherRoles.TryGetValue(roleLongData.RoleID, out roleData))
                {
                    long bitResult = roleData.BuffEffects ^ roleLongData.LongData;
                    ProcessEffects(roleLongData.RoleID, bitResult, roleData.BuffEffects);
                    roleData.BuffEffects = roleLongData.LongData;
                }
            }
        }
    }

    /// <summary>
    /// For each configured effect key whose bit is in result, the old mask decides the direction: a
    /// bit clear before was just turned on and its effect is added, a bit set before is removed.
    /// With old 0101 and result 0011, key 0 is removed and key 1 is added. Keys need to be 0 to 63,
    /// because C# masks a long shift count to six bits.
    /// </summary>
    public static void ProcessEffects(int roleID, long result, long buffeffects)
    {
        DictionaryView<int, BuffEffectVO> dataList = ConfigVO<BuffEffectVO>.Instance.GetData();
        foreach (KeyValuePair<int, BuffEffectVO> v in dataList)
        {
            long idx = 1L << v.Key;
            if ((idx & result) != 0)
            {
                if ((buffeffects & idx) == 0)
                {
                    AddSpriteEffect(roleID, v.Value.DisplayID, v.Key);
                }
                else
                {
                    RemoveSpriteEffect(roleID, v.Key);
                }
            }
        }
    }

    /// <summary>
    /// Attaches every effect set in the mask with no comparison to an earlier state, which suits a
    /// sprite that has no effects attached yet.
    /// </summary>
    public static void InitBuffEffect(int roleID, long buffeffects)
    {
        DictionaryView<int, BuffEffectVO> dataList = ConfigVO<BuffEffectVO>.Instance.GetData();

        foreach (KeyValuePair<int, BuffEffectVO> v in dataList)
        {
            long idx = 1L << v.Key;
            if ((buffeffects & idx) != 0)
            {
                AddSpriteEffect(roleID, v.Value.DisplayID, v.Key);
            }
        }
    }

    /// <summary>
    /// Called with showTips true, it shows a hint naming the first blocking state, checked in the
    /// order Vertigo, DingShen, FangZhu, ChuanDao. Any other status bits allow movement.
    /// </summary>
    public static bool CanMove(bool showTips = false)
    {
        if(Global.Data.roleData.BuffStatus == 0)
        {
            return true;
        }
        else
        {
            if(((int)BuffStatus.Vertigo & Global.Data.roleData.BuffStatus) != 0)
            {
                if(showTips)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_NINDANGQIANCHUYUZHUANG2164"), Localization.Get("STR_XUANYUN2165")));
                }
                return false;
            }else if (((int)BuffStatus.DingShen & Global.Data.roleData.BuffStatus) != 0)
            {
                if (showTips)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_NINDANGQIANCHUYUZHUANG2164"), Localization.Get("STR_DINGSHEN2166")));
                }
                return false;
            }else if(((int)BuffStatus.FangZhu & Global.Data.roleData.BuffStatus) != 0)
            {
                if (showTips)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_NINDANGQIANCHUYUZHUANG2164"), Localization.Get("STR_FANGZHU2167")));
                }
                return false;
            }
            else if(((int)BuffStatus.ChuanDao & Global.Data.roleData.BuffStatus) != 0)
            {
                if (showTips)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_NINDANGQIANCHUYUZHUANG2164"), Localization.Get("STR_CHUANDAO794")));
                }
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// 技能能否施放
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="hint"></param>
    /// <returns></returns>
    public static bool CanUseSkill(int skillId, bool hint = false)
    {
        // Without any status bits every skill is allowed, before the skill config is even read.
        if (Global.Data.roleData.BuffStatus == 0)
        {
            return true;
        }

        MagicInfoVO magicInfoVO = ConfigVO<MagicInfoVO>.Instance.GetData(skillId);
        if(null == magicInfoVO)
        {
            // An unknown skill ID is refused whenever any status bit is set.
            return false;
        }

        // A skill with no CheckStatusC list ignores all status bits.
        if (magicInfoVO.CheckStatusC == null)
            return true;

        {
            for (int i = 0; i < magicInfoVO.CheckStatusC.Length; i++)
            {
                // Each listed ID is mapped by GetBuffStatusById and tested against the current
                // mask, and the first match blocks the skill.
                BuffStatus buffStatus = GetBuffStatusById(magicInfoVO.CheckStatusC[i]);
                if ((((int)buffStatus) & Global.Data.roleData.BuffStatus) != 0)
                {
                    if (hint)
                    {
                        Super.HintMainText(string.Format(Localization.Get("STR_ZHUANGTAIXIABUNENGSHI2168"), GetBuffNameByBuffStatus(buffStatus)));
                    }
                    return false;
                }
            }
        }



        return true;
    }
    
    /// <summary>
    /// Returns the localised display name used in skill hints. Null and any status without a case,
    /// such as Fight or HuiCheng, give an empty string.
    /// </summary>
    public static string GetBuffNameByBuffStatus(BuffStatus buffStatus)
    {
        switch(buffStatus)
        {
            case BuffStatus.Null:
                break;
            case BuffStatus.Vertigo:
                return Localization.Get("STR_XUANYUN2165");
            case BuffStatus.DingShen:
                return Localization.Get("STR_DINGSHEN2166");
            case BuffStatus.Tangrap:
                return Localization.Get("STR_JIAOXIE2169");
            case BuffStatus.Silence:
                return Localization.Get("STR_JINYAN2170");
            case BuffStatus.FangZhu:
                return Localization.Get("STR_FANGZHU2167");
            case BuffStatus.MianShang:
                return Localization.Get("STR_MIANSHANG2171");
            case BuffStatus.DefSlow:
                return Localization.Get("STR_JIANSU2172");
            case BuffStatus.YinShen:
                return Localization.Get("STR_YINSHEN2173");
        }

        return string.Empty;
    }

    /// <summary>
    /// Only config IDs 1 to 5 map to a real status; 0 and every other ID give BuffStatus.Null.
    /// </summary>
    private static BuffStatus GetBuffStatusById(int id)
    {
        switch(id)
        {
            case 0:
                return BuffStatus.Null;
            case 1:
                return BuffStatus.Vertigo;
            case 2:
                return BuffStatus.DingShen;
            case 3:
                return BuffStatus.Tangrap;
            case 4:
                return BuffStatus.Silence;
            case 5:
                return BuffStatus.FangZhu;
            default:
                return BuffStatus.Null;
        }

    }

    /// <summary>
    /// 普通技能能否施放
    /// </summary>
    /// <returns></returns>
    public static bool CanUseNormalSkill()
    {
        // Basic attacks are blocked only by Vertigo, unlike CanUseSkill, which follows each
        // skill's configured list.
        if (Global.Data.roleData.BuffStatus == 0)
        {
            return true;
        }
        else
        {
            if (((int)BuffStatus.Vertigo & Global.Data.roleData.BuffStatus) != 0)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    ///  取消所有buff效果
    /// </summary>
    /// <param name="sprite"></param>
    public static void RemoveAllBuffEffect(GSprite sprite)
    {
        if (null == sprite)
        {
            return;
        }

        long buffeffects = 0;
        MonsterData monsterData;
        RoleData otherRoleData;
        if (sprite.SpriteType == GSpriteTypes.Monster)
        {
            if (!Global.Data.SystemMonsters.TryGetValue(sprite.RoleID, out monsterData))
            {
                return;
            }

            if (monsterData.BuffEffects == 0)
            {
                return;
            }

            buffeffects = monsterData.BuffEffects;
        }
        else if (sprite.SpriteType == GSpriteTypes.Hero)
        {
            if (Global.Data.roleData.BuffEffects == 0)
            {
                return;
            }

            buffeffects = Global.Data.roleData.BuffEffects;
        }
        else if (sprite.SpriteType == GSpriteTypes.Other)
        {
            if (!Global.Data.OtherRoles.TryGetValue(sprite.RoleID, out otherRoleData))
            {
                return;
            }

            if (otherRoleData.BuffEffects == 0)
            {
                return;
            }

            buffeffects = otherRoleData.BuffEffects;
        }

        if (buffeffects == 0)
        {
            return;
        }

        DictionaryView<int, BuffEffectVO> dataList = ConfigVO<BuffEffectVO>.Instance.GetData();
        foreach (KeyValuePair<int, BuffEffectVO> v in dataList)
        {
            long idx = 1L << v.Key;
            if ((idx & buffeffects) != 0)
            {
                // Children are named by effect key, the same name OnFxLoadComplete used when
                // attaching them.
                sprite.RemoveChild(v.Key.ToString());
            }
        }
    }

    /// <summary>
    /// 在对象身上移除特效
    /// </summary>
    /// <param name="spriteID"></param>
    /// <param name="idx"></param>
    public static void RemoveSpriteEffect(int spriteID, int idx, bool isRecordBufferLog = true)
    {
        GSprite sprite = ObjectsManager.FindSprite(spriteID);
        if (sprite == null)
        {
            return;
        }

        // ProcessEffects uses the default true, so each change it makes is logged.
        if (isRecordBufferLog)
        {
            SkillBuffLog.RecordBuffEffectLog(spriteID, idx);
        }

        sprite.RemoveChild(idx.ToString());
    }

    /// <summary>
    /// 将特效挂载到对象身上
    /// </summary>
    /// <param name="spriteID"></param>
    /// <param name="decroationID"></param>
    /// <param name="idx"></param>
    public static void AddSpriteEffect(int spriteID, int decroationID, int idx, bool isRecordBufferLog = true)
    {
        GSprite sprite = ObjectsManager.FindSprite(spriteID);
        // Dead sprites (VLife 0 or less) get no new effects and no log entry.
        if (sprite == null || sprite.VLife <= 0)
        {
            return;
        }

        if (isRecordBufferLog)
        {
            // The log entry is written before the decoration lookup, so it is recorded even when
            // the decoration config is missing.
            SkillBuffLog.AddBuffEffectLog(spriteID, idx);
        }

        DecorationVO decroationVO = ConfigVO<DecorationVO>.Instance.GetData(decroationID);
        if (null == decroationVO)
        {
            return;
        }

        FxResLoaderData data = new FxResLoaderData();
        data.assetName = decroationVO.ResName;
        data.objID = spriteID;
        data.magicID = idx;
        data.soundName = decroationVO.Sound;
        data.localPosition = Vector3.zero;
        data.localRotation = Quaternion.Euler(Vector3.zero);
        // Only the local hero's effects may shake the camera.
        if (sprite.SpriteType != GSpriteTypes.Hero)
        {
            data.m_isShakeCamera = false;
        }
        
        if(decroationVO.HangPos == 0)
        {
            if(sprite.The3DGameObject != null)
            {
                if (sprite.OnHorse)
                {
                    if (sprite.HitPoint)
                    {
                        // When mounted, the offset is measured from the model root to the hit
                        // point in world space.
                        data.localPosition = sprite.HitPoint.position - sprite.The3DGameObject.transform.position;
                    }
                    else
                        data.localPosition = sprite.The3DGameObject.transform.localPosition;
                }
                else
                    data.localPosition = sprite.The3DGameObject.transform.localPosition;
            }
            data.localRotation = sprite.Rotation;
        }
        else if (decroationVO.HangPos == 1)
        {
            if (sprite.The3DGameObject != null)
                data.parent = sprite.The3DGameObject.transform;
        }
        else if (decroationVO.HangPos == 2)
        {
            // If no child named "buff" exists, parent stays unset and the effect loads without a
            // parent.
            GameObject go = U3DUtils.FindGameObjectByName(sprite.The3DGameObject, "buff");
            if (go != null)
            {
                data.parent = go.transform;
            }
        }
        else if (decroationVO.HangPos == 3)
        {
            // HitPoint is a Unity object, so its implicit bool is false when it is missing or
            // destroyed.
            if (sprite.HitPoint)
                data.parent = sprite.HitPoint;
            else
                data.parent = sprite.The3DGameObject.transform;
        }
        else
        {
            GameObject go = U3DUtils.FindGameObjectByName(sprite.BodyObject, EffectControl.GetHangPosObjNameByID(decroationVO.HangPos));
            if (null != go)
                data.parent = go.transform;
        }
        new FxResLoader(data, OnFxLoadComplete);
    }

    /// <summary>
    /// The sprite is looked up again by ID because it may have left the scene while the resource
    /// loaded. In that case the loaded object is destroyed so it is not left behind.
    /// </summary>
    static void OnFxLoadComplete(FxResLoaderData data, GameObject go)
    {
        if (null == go)
            return;
        GSprite sprite = ObjectsManager.FindSprite(data.objID);
        if (sprite == null)
        {
            GameObject.Destroy(go);
            return;
        }
        sprite.AddChild(data.magicID.ToString(), go);
    }

    /// <summary>
    /// 回城
    /// </summary>
    /// <param name="oldStatus"></param>
    /// <param name="buffData"></param>
    static void CheckHuiMingState(int oldStatus, RoleIntData buffData)
    {
        // Reacts only when the HuiCheng bit changes: clearing it resets the purple-name ticks to
        // 0, and setting it starts them at the corrected local time.
        int old = oldStatus & (int)BuffStatus.HuiCheng;
        int avail = buffData.IntData & (int)BuffStatus.HuiCheng;
        if (old != avail)
        {
            if (avail == 0)
                Global.Data.GameScene.ServerPurpleNameTicks(buffData.RoleID, 0);
            else
                Global.Data.GameScene.ServerPurpleNameTicks(buffData.RoleID, Global.GetCorrectLocalTime());
        }
    }

    static void CheckYinShenStatus(int oldStatus, RoleIntData buffData)
    {
    }

    /// <summary>
    /// 战斗状态
    /// </summary>
    /// <param name="oldStatus"></param>
    /// <param name="buffData"></param>
    static void CheckFightingStatus(int oldStatus, RoleIntData buffData)
    {
        int old = oldStatus & (int)BuffStatus.Fight;
        int avail = buffData.IntData & (int)BuffStatus.Fight;
        if (old != avail)
        {
            // The bit changed, so it was clear before exactly when it is set now; old == 0
            // therefore means the role has just entered combat.
            bool inFighting = old == 0;
            if (buffData.RoleID == Global.Data.RoleID)
            {
                PlayZone.GetInstance().scene.Leader.IsFighting = inFighting;
            }
            else
            {
                GSprite o = ObjectsManager.FindSprite(buffData.RoleID);
                if (o != null)
                {
                    o.IsFighting = inFighting;
                }
            }
        }
    }

    /// <summary>
    /// VIP体验所有特权
    /// </summary>
    /// <param name="oldStatus"></param>
    /// <param name="buffData"></param>
    static void CheckVIPTryTeQuanStatus(int oldStatus, RoleIntData buffData)
    {
        // Tracks the VIP-trial bit for the local role only. When the trial ends, a player whose
        // VIP level is below 1 gets the trial UI, and anyone else gets a hint showing their VIP
        // level.
        int old = oldStatus & (int)BuffStatus.VIPTrying;
        int avail = buffData.IntData & (int)BuffStatus.VIPTrying;
        if (old != avail)
        {
            bool trying = old == 0;
            if (buffData.RoleID == Global.Data.RoleID)
            {
                IsInVipTryTime = trying;
                if (trying)
                {

                }
                else
                {
                    if (Global.Data.roleData.VIPLevel < 1)
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_VIPTeQuanTryUI, true, false, true, true, param: 1);
                    else
                        Super.HintMainText(string.Format(Localization.Get("STR_NINYICHENGWEITIYAN2174"), Global.Data.roleData.VIPLevel));
                }
            }
        }
    }

    /// <summary>
    /// 守卫状态
    /// </summary>
    /// <param name="oldStatus"></param>
    /// <param name="buffData"></param>
    static void CheckGuarding(int oldStatus, RoleIntData buffData)
    {
        int old = oldStatus & (int)BuffStatus.GuardState;
        int avail = buffData.IntData & (int)BuffStatus.GuardState;
        if (old != avail)
        {
            // Same transition rule as CheckFightingStatus: the bit being clear before means
            // guarding has just started.
            bool guarding = old == 0;
            if (buffData.RoleID == Global.Data.RoleID)
            {
                PlayZone.GetInstance().scene.Leader.IsGuarding = guarding;
            }
            else
            {
                GSprite o = ObjectsManager.FindSprite(buffData.RoleID);
                if (o != null)
                {
                    o.IsGuarding = guarding;
                }
            }
        }
    }

    /// <summary>
    /// Reads the buff granted by an item from its ExecMagic text. The text between the first '('
    /// and the first ')' is split on commas, and the first two fields give buff type and level, so
    /// "Name(12,3)" returns the config for buff 12 at level 3. Missing item, missing brackets or
    /// fewer than two fields return null.
    /// </summary>
    public static BuffInfoVO GetExpGoodsBindBufferID(int goodsId)
    {
        GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        if (goodsVO == null)
            return null;
        string expstr = goodsVO.ExecMagic;
        if (expstr == null || expstr.Length <= 0)
            return null;
        int startidx = expstr.IndexOf('(');
        int endIdx = expstr.IndexOf(')');
        if (startidx < 0 || endIdx < 0)
            return null;

        // When the first ')' comes before the first '(', the length is negative and Substring
        // throws ArgumentOutOfRangeException.
        string pstrs = expstr.Substring(startidx + 1, endIdx - startidx - 1);
        if (pstrs == null)
            return null;
        string[] strs = pstrs.Split(',');
        if (strs == null || strs.Length < 2)
            return null;
        // SafeConvertToInt32 is used for both fields, and the resulting type and level go straight
        // to the config lookup.
        int buffTypeId = Global.SafeConvertToInt32(strs[0]);
        int level = Global.SafeConvertToInt32(strs[1]);
        return BuffInfoVO.GetBuffInfoVO(buffTypeId, level);
    }
}
