/*
 * Holds one row of a star-level table for pets, plus static lookups over the whole table. CopyFrom
 * reads a row from an XML element and pre-parses its text fields: skill entries "tag,skillId"
 * joined by '|', cost entries, and property entries "field,value". Most static methods scan the
 * rows held by ConfigVO<PetStarVO>, turn a pet id into its PetVO, and match that record's StarID,
 * often with a star level, to return a row, its cost map, its skill string or a derived value.
 * Several results are built lazily from the loaded table and cached in static fields (curPetSkill,
 * petSkills, suiPianTypes, petStarItems), so the table must be loaded before they are first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mellalia.Xml;
using Server.Data;
using AldaRix.Common;

/// <summary>
/// One star level of one star track. Rows that share a StarID form the track, and a PetVO points to
/// its track through its own StarID.
/// </summary>
public class PetStarVO : TableVO
{
    /// <summary>
    /// Groups the rows of one star track. It is compared against PetVO.StarID, not against a pet
    /// id.
    /// </summary>
    public int StarID;

    /// <summary>
    /// 最大星品级
    /// </summary>
    public static int MaxStarLevel = 5;
    /// <summary>
    /// The star level this row stands for. Most lookups match on StarID and StarLevel together.
    /// </summary>
    public int StarLevel;
    public string StarCost;
    public int MoneyCost;
    public string StarSkill;
    public float StarParam;
    public double SzhanliParam;
    public string StarProperty;
    public string Icon;
    public string ActivateMagics;
    public double ZhanLiStarV;
    public int petId;
    public float AptitudeUp;

    /// <summary>
    /// Set in CopyFrom from StarParam.ToString(), then parsed back by GeniusAptitudeUpDir.
    /// </summary>
    public string GeniusAptitudeUp;
    private float geniusAptitudeUpDir;
    /// <summary>
    /// Lazily parses GeniusAptitudeUp. The parsed value is kept only when it is above zero, so a
    /// parsed value of zero or less is parsed again on every read.
    /// </summary>
    public float GeniusAptitudeUpDir
    {
        get
        {
            if (geniusAptitudeUpDir <= 0 && !string.IsNullOrEmpty(GeniusAptitudeUp))
            {
                geniusAptitudeUpDir = float.Parse(GeniusAptitudeUp);
            }
            return geniusAptitudeUpDir;
        }
    }

    /// <summary>
    /// Filled by CopyFrom. Key is the skill id (second field of an entry) and Value is the tag
    /// (first field), so "3,1001|5,1002" gives [(1001,3),(1002,5)].
    /// </summary>
    public List<KeyValuePair<int, int>> skillList = new List<KeyValuePair<int, int>>();
    /// <summary>
    /// Item-to-amount cost map built from StarCost by UIHelper.GetSplitDic. It stays empty when
    /// StarCost is empty.
    /// </summary>
    public Dictionary<int, int> starCostDir = new Dictionary<int, int>();
    /// <summary>
    /// Property bonuses keyed by RoleTipVO.ID rather than by the raw field text used in
    /// StarProperty.
    /// </summary>
    public Dictionary<int, float> starPropertyDir = new Dictionary<int, float>();

    /// <summary>
    /// Running counter shared by every row. Each CopyFrom call takes the next value as the row's
    /// ID, so IDs follow load order and are not StarID. Nothing shown resets it.
    /// </summary>
    public static int Index = 0;

    public override void CopyFrom(XElement xml)
    {
        // Post-increment: the first row loaded gets ID 0, the next gets 1.
        this.ID = Index++;
        xml.ParseInt("StarID", ref this.StarID);
        xml.ParseInt("StarLevel", ref this.StarLevel);
        xml.ParseStr("StarCost", ref this.StarCost);
        xml.ParseInt("MoneyCost", ref this.MoneyCost);
        xml.ParseStr("StarSkill", ref this.StarSkill);
        xml.ParseFloat("StarParam", ref this.StarParam);
        xml.ParseDouble("SzhanliParam", ref this.SzhanliParam);
        xml.ParseStr("StarProperty", ref this.StarProperty);
        xml.ParseStr("Icon", ref this.Icon);
        // ActivateMagics and ZhanLiStarV are plain copies of the parsed StarSkill and SzhanliParam
        // values, read later by GetAddPetSkill and GetAddSkill.
        ActivateMagics = StarSkill;
        ZhanLiStarV = SzhanliParam;
        // Empty entries are dropped, so a trailing '|' adds nothing to skillList.
        string[] tempArr = ActivateMagics.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < tempArr.Length; i++)
        {
            int skillId = 0;
            int skillType = 0;
            string[] tempParam = tempArr[i].Split(new char[] { ',' });
            // An entry without exactly one comma is skipped. TryParse leaves 0 in a field that is
            // not numeric, so "x,12" is still added as skill 12 with tag 0.
            if (tempParam.Length != 2)
            {
                continue;
            }
            int.TryParse(tempParam[0], out skillType);
            int.TryParse(tempParam[1], out skillId);

            skillList.Add(new KeyValuePair<int, int>(skillId, skillType));
        }

        // Stores StarParam as text so that GeniusAptitudeUpDir can parse it on demand.
        GeniusAptitudeUp = StarParam.ToString();

        if (!string.IsNullOrEmpty(StarCost))
        {
            starCostDir = UIHelper.GetSplitDic(StarCost, '|', ',');
        }
        if (!string.IsNullOrEmpty(StarProperty))
        {
            // Each "field,value" entry is resolved through RoleTipVO.GetVoByZiDuan. Fields with no
            // match are skipped, and for a repeated RoleTipVO id the first value is kept. A value
            // that is not a number makes float.Parse throw.
            string[] propEntries = StarProperty.Split('|');
            if (propEntries != null && propEntries.Length > 0)
            {
                for (int i = 0; i < propEntries.Length; i++)
                {
                    string[] propPair = propEntries[i].Split(',');
                    if (propPair != null && propPair.Length == 2)
                    {
                        string zd = propPair[0];
                        float val = float.Parse(propPair[1]);
                        RoleTipVO vo = RoleTipVO.GetVoByZiDuan(zd);
                        if (vo == null)
                            continue;
                        if (!starPropertyDir.ContainsKey(vo.ID))
                        {
                            starPropertyDir.Add(vo.ID, val);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 根据静灵Id和静灵等级 获取升下一级的要素材
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static Dictionary<int, int> GetPetByLevelAndId(int id, int level)
    {
        // Returns the cost map of the row whose StarID matches the pet's and whose StarLevel
        // equals level. It returns null when the pet is unknown or no row matches. The map is the
        // row's own starCostDir instance.
        using (DictionaryView<int, PetStarVO>.Enumerator enumerator = ConfigVO<PetStarVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                // The PetVO lookup repeats on every pass of the loop, but its result depends only
                // on id.
                PetVO petVO = ConfigVO<PetVO>.Instance.GetData(id);
                if (petVO != null && enumerator.Current.Value.StarID == petVO.StarID &&
                    enumerator.Current.Value.StarLevel == level)
                {
                    return enumerator.Current.Value.starCostDir;
                }
            }
        }
        return null;
    }


    public static PetStarVO GetLastStarVo(PetStarVO starVo)
    {
        // Finds the row one star below starVo in the same track. A level-3 row returns the level-2
        // row. It returns null when no row has the lower level, for example below the lowest level
        // loaded.
        using (DictionaryView<int, PetStarVO>.Enumerator enumerator = ConfigVO<PetStarVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.StarID == starVo.StarID &&
                    enumerator.Current.Value.StarLevel == starVo.StarLevel - 1)
                {
                    return enumerator.Current.Value;
                }
            }
        }
        return null;
    }


    /// <summary>
    /// 根据静灵Id和静灵等级 获取属性
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static PetStarVO GetPetVOByLevelAndId(int id, int level)
    {
        // Pet id plus level to the matching row, taking the first match in enumeration order. It
        // returns null when the pet or the row is missing.
        using (DictionaryView<int, PetStarVO>.Enumerator enumerator = ConfigVO<PetStarVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                PetVO petVO = ConfigVO<PetVO>.Instance.GetData(id);
                if (petVO != null && enumerator.Current.Value.StarID == petVO.StarID &&
                    enumerator.Current.Value.StarLevel == level)
                {
                    return enumerator.Current.Value;
                }
            }
        }
        return null;
    }

    public static PetStarVO GetPetVOByStarIdAndLevel(int starId, int level)
    {
        // Same match as GetPetVOByLevelAndId, but it takes the StarID directly instead of going
        // through PetVO.
        using (DictionaryView<int, PetStarVO>.Enumerator enumerator = ConfigVO<PetStarVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.StarID == starId && enumerator.Current.Value.StarLevel == level)
                {
                    return enumerator.Current.Value;
                }
            }
        }
        return null;
    }


    public static PetStarVO GetPetVoByLevelAndIdAndTag(int starLevel, int id, int tag, int petId)
    {
        using (DictionaryView<int, PetStarVO>.Enumerator enumerator = ConfigVO<PetStarVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                PetVO petVO = ConfigVO<PetVO>.Instance.GetData(petId);
                // The rows are limited to the StarID of petId. The first row in table order above
                // starLevel that has the tag with a skill id other than id is returned.
                if (petVO != null && enumerator.Current.Value.StarID == petVO.StarID && enumerator.Current.Value.StarLevel > starLevel)
                {
                    // Reads the raw StarSkill text, not the pre-parsed skillList, so entries are
                    // parsed again here with int.Parse, which throws on malformed text.
                    string StarSkill = enumerator.Current.Value.StarSkill;
                    if (string.IsNullOrEmpty(StarSkill))
                    {
                        continue;
                    }
                    string[] tempArray = StarSkill.Split('|');
                    // With several '|' entries, each "tag,skillId" pair is checked. The first pair
                    // whose tag equals tag and whose skill id differs from id decides the row.
                    if (tempArray.Length > 1)
                    {
                        for (int i = 0; i < tempArray.Length; i++)
                        {
                            string[] tempArr = tempArray[i].Split(',');
                            if (int.Parse(tempArr[0]) == tag)
                            {
                                int skillId = int.Parse(tempArr[1]);
                                if (skillId != id)
                                {
                                    return enumerator.Current.Value;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A single entry has no '|' and is split on ',' directly, giving [tag,
                        // skillId].
                        tempArray = StarSkill.Split(',');
                        for (int i = 0; i < tempArray.Length; i++)
                        {
                            if (int.Parse(tempArray[0]) == tag)
                            {
                                int skillId = int.Parse(tempArray[1]);
                                if (skillId != id)
                                {
                                    return enumerator.Current.Value;
                                }
                            }
                        }
                    }
                }
            }
        }
        return null;
    }

    public static MagicInfoVO GetSkillVoByLevelAndIdAndTag(int starLevel, int id, int tag, int petId)
    {
        // Same row search as GetPetVoByLevelAndIdAndTag, starting above starLevel and skipping
        // skill id id. The matched skill id is turned into its MagicInfoVO through the MagicInfoVO
        // table indexer.
        using (DictionaryView<int, PetStarVO>.Enumerator enumerator = ConfigVO<PetStarVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                PetVO petVO = ConfigVO<PetVO>.Instance.GetData(petId);
                if (petVO != null && enumerator.Current.Value.StarID == petVO.StarID && enumerator.Current.Value.StarLevel > starLevel)
                {
                    string StarSkill = enumerator.Current.Value.StarSkill;
                    if (string.IsNullOrEmpty(StarSkill))
                    {
                        continue;
                    }
                    string[] tempArray = StarSkill.Split('|');
                    if (tempArray.Length > 1)
                    {
                        for (int i = 0; i < tempArray.Length; i++)
                        {
                            string[] tempArr = tempArray[i].Split(',');
                            if (int.Parse(tempArr[0]) == tag)
                            {
                                int skillId = int.Parse(tempArr[1]);
                                if (skillId != id)
                                {
                                    // The skill id comes from the StarSkill text, not from the
                                    // caller.
                                    return ConfigVO<MagicInfoVO>.Instance.GetData()[skillId];
                                }

                            }
                        }
                    }
                    else
                    {
                        tempArray = StarSkill.Split(',');

                        for (int i = 0; i < tempArray.Length; i++)
                        {
                            if (int.Parse(tempArray[0]) == tag)
                            {
                                int skillId = int.Parse(tempArray[1]);
                                if (skillId != id)
                                {
                                    return ConfigVO<MagicInfoVO>.Instance.GetData()[skillId];
                                }

                            }
                        }
                    }
                }
            }
        }
        return null;
    }




    /// <summary>
    /// 根据静灵Id及等级获取技能
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static string GetPetSkillBylevelAndId(int id, int level)
    {
        // Returns the raw StarSkill text of the pet's row at level, or string.Empty when the pet
        // or the row is missing. GetJueJi(bool) relies on that empty result.
        using (DictionaryView<int, PetStarVO>.Enumerator enumerator = ConfigVO<PetStarVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                PetVO petVO = ConfigVO<PetVO>.Instance.GetData(id);
                if (petVO != null && enumerator.Current.Value.StarID == petVO.StarID &&
                    enumerator.Current.Value.StarLevel == level)
                {
                    return enumerator.Current.Value.StarSkill;
                }
            }
        }
        return string.Empty;
    }


    /// <summary>
    /// Cache for GetJueJi(bool). Only a positive skill id is reused, and -1 means none was found.
    /// </summary>
    public static int curPetSkill = -1;
    /// <summary>
    /// 获取绝技
    /// </summary>
    /// <param name="forceUpdate">强制更新缓存数据（一般是修改源数据后，再调用此方法是，传true</param>
    /// <returns></returns>
    public static int GetJueJi(bool forceUpdate = false)
    {
        // Only a positive cached id short-circuits. After a -1 result the whole search runs again
        // on the next call.
        if (curPetSkill > 0 && !forceUpdate)
            return curPetSkill;
        // With no equipped pets the result is -1 and the cache is cleared.
        if (AldaRix.GameEngine.Logic.Global.Data.equipPet == null || AldaRix.GameEngine.Logic.Global.Data.equipPet.Count == 0)
        {
            curPetSkill = -1;
            return curPetSkill;
        }


        GoodsData PetArray = null;
        // The equipped pet is the first entry with BagIndex 0. Other entries are ignored.
        for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.equipPet.Count; i++)
        {
            GoodsData temp = AldaRix.GameEngine.Logic.Global.Data.equipPet[i];
            if (temp.BagIndex == 0)
            {
                PetArray = temp;
                break;
            }
        }
        if (PetArray == null)
        {
            curPetSkill = -1;
            return curPetSkill;
        }

        // The pet's GoodsID is used as the pet id and AppendPropLev as its star level for the row
        // lookup.
        string starSkillStr = GetPetSkillBylevelAndId(PetArray.GoodsID, PetArray.AppendPropLev);
        if (string.IsNullOrEmpty(starSkillStr))
        {
            curPetSkill = -1;
            return curPetSkill;
        }
        string[] starSkillStrArr = starSkillStr.Split('|');
        if (starSkillStrArr != null && starSkillStrArr.Length > 0)
        {
            for (int i = 0; i < starSkillStrArr.Length; i++)
            {
                // Scans "tag,skillId" entries. For "T,600", where T is the numeric value of
                // eSkillTag.E_TAG_ROLE_REJUE, the result is 600, which is also cached. An entry
                // with no comma whose tag matches would make skillArr[1] throw.
                string[] skillArr = starSkillStrArr[i].Split(',');
                if (!string.IsNullOrEmpty(skillArr[0]) && int.Parse(skillArr[0]) == (int)eSkillTag.E_TAG_ROLE_REJUE)
                {
                    curPetSkill = int.Parse(skillArr[1]);
                    return curPetSkill;

                }
            }
        }
        curPetSkill = -1;
        return curPetSkill;
    }
    /// <summary>
    /// 根据静灵ID获取静灵等级是否含有绝技
    /// </summary>
    /// <param name="petID"></param>
    /// <param name="petLevel"></param>
    /// <returns></returns>
    public static int GetJueJi(int petID, int petLevel)
    {
        // Uncached version for any pet and level. It reads the pre-parsed skillList, where Value
        // is the tag and Key the skill id.
        using (DictionaryView<int, PetStarVO>.Enumerator enumerator = ConfigVO<PetStarVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                PetStarVO petStarVO = enumerator.Current.Value;
                PetVO petVO = ConfigVO<PetVO>.Instance.GetData(petID);
                if (petVO != null && petVO.StarID == petStarVO.StarID && petStarVO.StarLevel == petLevel)
                {
                    List<KeyValuePair<int, int>> skillList = petStarVO.skillList;
                    for (int i = 0; i < skillList.Count; i++)
                    {
                        if (skillList[i].Value == (int)eSkillTag.E_TAG_ROLE_REJUE)
                        {
                            return skillList[i].Key;
                        }
                    }
                    // Stops at the first row that matches on track and level. If that row lacks
                    // the tag, the result is -1 and later rows are not checked.
                    return -1;
                }
            }
        }
        return -1;

    }
    /// <summary>
    /// 判断该技能是否为精灵技能
    /// </summary>
    /// <param name="skillId"></param>
    /// <returns></returns>
    public static bool IsPetSkill(int skillId)
    {
        // petSkills is built on the first call from every row's skill ids. If it ends up empty, it
        // is rebuilt on every call.
        if (petSkills.Count <= 0)
        {
            using (DictionaryView<int, PetStarVO>.Enumerator enumerator = ConfigVO<PetStarVO>.Instance.GetData().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    string StarSkill = enumerator.Current.Value.StarSkill;
                    // Rows whose StarSkill is "-1" carry no skills.
                    if (StarSkill.Equals("-1"))
                    {
                        continue;
                    }
                    string[] tempArray = StarSkill.Split('|');
                    if (tempArray != null && tempArray.Length > 0)
                    {
                        for (int i = 0; i < tempArray.Length; i++)
                        {
                            string[] tempArr = tempArray[i].Split(',');
                            // Only entries with at least two comma parts are read. A skill id that
                            // fails to parse is logged with the row's load-order ID and skipped,
                            // so the rest of the table still loads.
                            if (tempArr.Length > 1)
                            {
                                try
                                {
                                    int skillID = int.Parse(tempArr[1]);
                                    if (petSkills.Contains(skillID) == false)
                                        petSkills.Add(skillID);
                                }
                                catch (Exception)
                                {
                                    MUDebug.LogError("精灵技能出错：" + tempArr[1] + ",SkillID:" + enumerator.Current.Value.ID);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Ids of zero or less are never pet skills, even if such an id appears in the table.
        if (skillId <= 0)
            return false;
        return petSkills.Contains(skillId);
    }

    /// <summary>
    /// 根据ID和等级获取信息
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static PetStarVO GetVOBylevelAndId(int id, int level)
    {
        // Same lookup as GetPetVOByLevelAndId: the first row in enumeration order with the pet's
        // StarID and the given level.
        using (DictionaryView<int, PetStarVO>.Enumerator enumerator = ConfigVO<PetStarVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                PetVO petVO = ConfigVO<PetVO>.Instance.GetData(id);
                if (petVO != null && enumerator.Current.Value.StarID == petVO.StarID &&
                    enumerator.Current.Value.StarLevel == level)
                {
                    return enumerator.Current.Value;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 根据ID获取所有星级信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static List<PetStarVO> GetPetListById(int id)
    {
        // Collects every row of the pet's star track in enumeration order. The list is empty, not
        // null, when the pet is unknown.
        List<PetStarVO> tempList = new List<PetStarVO>();

        using (DictionaryView<int, PetStarVO>.Enumerator enumerator = ConfigVO<PetStarVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                PetVO petVO = ConfigVO<PetVO>.Instance.GetData(id);
                if (petVO != null && enumerator.Current.Value.StarID == petVO.StarID)
                {
                    tempList.Add(enumerator.Current.Value);
                }
            }
        }

        return tempList;
    }



    /// <summary>
    /// Finds the lowest row in GetPetListById order whose skills contain tag. It returns the skill
    /// id and that row's StarLevel, or null when no row has the tag. For rows "-1" at level 1 and
    /// "4,900" at level 2, tag 4 gives skillId 900 and star 2.
    /// </summary>
    public static PetSkillActivate GetSkillIdByIdAndTag(int id, int tag)
    {
        List<PetStarVO> PetList = GetPetListById(id);
        // Holds the matched skill id before it is copied into petskill.
        int skillid = -1;
        PetSkillActivate petskill = new PetSkillActivate();
        if (PetList != null && PetList.Count > 0)
        {

            for (int i = 0; i < PetList.Count; i++)
            {
                string StarSkill = PetList[i].StarSkill;

                if (string.IsNullOrEmpty(StarSkill) || StarSkill.Equals("-1"))
                {
                    continue;
                }
                string[] tempArray = StarSkill.Split('|');
                // Several entries are split one by one. A single entry is split once in the
                // else-if, and its first field is compared to tag.
                if (tempArray.Length > 1)
                {

                    for (int j = 0; j < tempArray.Length; j++)
                    {
                        string[] tempArr = tempArray[j].Split(',');
                        if (int.Parse(tempArr[0]) == tag)
                        {
                            skillid = int.Parse(tempArr[1]);
                            petskill.skillId = skillid;
                            petskill.star = PetList[i].StarLevel;
                            return petskill;
                        }
                    }
                }
                else if (int.Parse(tempArray[0].Split(',')[0]) == tag)
                {
                    skillid = int.Parse(tempArray[0].Split(',')[1]);
                    petskill.skillId = skillid;
                    petskill.star = PetList[i].StarLevel;
                    return petskill;
                }

            }
        }
        return null;
    }

    /// <summary>
    /// 根据ID和品质Id获取信息
    /// </summary>
    /// <param name="id"></param>
    /// <param name="genius"></param>
    /// <returns></returns>
    public static int GetStarByIdAndGenius(int id, string genius)
    {
        // Returns the StarLevel of the first row in the pet's track whose StarProperty lists
        // genius as a field name. It returns 0 when none does. Only keys are compared, and values
        // are never parsed.
        ListView<PetStarVO> tempList = ConfigVO<PetStarVO>.Instance.GetDataList();

        foreach (PetStarVO petStarVO in tempList)
        {
            PetVO petVO = ConfigVO<PetVO>.Instance.GetData(id);
            if (petStarVO != null && petVO != null && petStarVO.StarID == petVO.StarID)
            {
                string palyLevel = petStarVO.StarProperty;
                if (string.IsNullOrEmpty(palyLevel) || palyLevel.Equals("-1"))
                {
                    continue;
                }
                string[] vals = palyLevel.Split('|');
                foreach (string s in vals)
                {
                    string[] KV = s.Split(',');
                    string k = KV[0];
                    if (genius.Equals(k))
                        return petStarVO.StarLevel;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// 根据ID获取天资属性
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Dictionary<string, double> GetPetGeniusProperty(int id)
    {
        // Merges the property entries of every row in the pet's track into one map keyed by raw
        // field text. Values are not summed: for level 1 "a,10" and level 2 "a,20|b,5" the result
        // is {a:10, b:5}, because the first value seen for a key is kept.
        Dictionary<string, double> PetGeniusProperty = new Dictionary<string, double>();

        ListView<PetStarVO> tempList = ConfigVO<PetStarVO>.Instance.GetDataList();

        foreach (PetStarVO petStarVO in tempList)
        {
            PetVO petVO = ConfigVO<PetVO>.Instance.GetData(id);
            if (petStarVO != null && petVO != null && petStarVO.StarID == petVO.StarID)
            {
                string palyLevel = petStarVO.StarProperty;
                if (string.IsNullOrEmpty(palyLevel) || palyLevel.Equals("-1"))
                {
                    continue;
                }
                string[] vals = palyLevel.Split('|');
                foreach (string s in vals)
                {
                    string[] KV = s.Split(',');
                    string k = KV[0];
                    // Each entry must be "field,number". Without a comma KV[1] throws, and a bad
                    // number makes double.Parse throw.
                    double v = double.Parse(KV[1]);
                    if (!PetGeniusProperty.ContainsKey(k))
                    {
                        PetGeniusProperty.Add(k, v);
                    }
                }
            }
        }
        return PetGeniusProperty;
    }

    /// <summary>
    /// 根据ID和等级获取天资属性增加表
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static Dictionary<string, double> GetPetGeniusPropertyById(int id, int level)
    {
        // Property map for one level only, keyed by raw field text, unlike starPropertyDir, which
        // is keyed by RoleTipVO id. It is empty when the row is missing or its StarProperty is
        // "-1".
        PetStarVO vo = GetPetVOByLevelAndId(id, level);
        Dictionary<string, double> propertyData = new Dictionary<string, double>();
        if (vo != null)
        {
            string palyLevel = vo.StarProperty;
            if (string.IsNullOrEmpty(palyLevel) || palyLevel.Equals("-1"))
            {
                return propertyData;
            }
            string[] vals = palyLevel.Split('|');
            foreach (string s in vals)
            {
                string[] KV = s.Split(',');
                string k = KV[0];
                double v = double.Parse(KV[1]);
                if (!propertyData.ContainsKey(k))
                {
                    propertyData.Add(k, v);
                }
            }
        }
        return propertyData;
    }
    /// <summary>
    /// 获取静灵最大星级
    /// </summary>
    /// <param name="petId">静灵ID</param>
    /// <returns>静灵最大星级</returns>
    public static int GetMaxStars(int petId)
    {
        // petId is not used. Every pet gets the shared MaxStarLevel, which is 5 unless another
        // piece of code assigns it.
        return PetStarVO.MaxStarLevel;
    }
    public static int GetPetIDByGoodID(int goodId)
    {
        // Returns -1 for every goodId.
        return -1;
    }

    /// <summary>
    /// Lazily built map from the first cost item of each row to the PetVO.PartialId of that row's
    /// track. GetPetSuiPianType fills it.
    /// </summary>
    public static Dictionary<int, int> suiPianTypes;
    /// <summary>
    /// 灵石碎片是哪种碎片
    /// </summary>
    /// <param name="suiPianId"></param>
    /// <returns></returns>
    public static int GetPetSuiPianType(int suiPianId)
    {
        if (suiPianTypes == null)
        {
            suiPianTypes = new Dictionary<int, int>();
        }
        // Built only while the map is empty, so a table that yields no entries is scanned again on
        // every call.
        if (suiPianTypes.Count <= 0)
        {
            ListView<PetStarVO> tempList = ConfigVO<PetStarVO>.Instance.GetDataList();

            foreach (PetStarVO petStarVO in tempList)
            {
                // Takes the text before the first comma of StarCost: "3001,10|3002,5" gives item
                // 3001. A StarCost that is null or not numeric there makes this line throw.
                int needSuiPian = int.Parse(petStarVO.StarCost.Split(',')[0]);
                if (!suiPianTypes.ContainsKey(needSuiPian))
                {
                    // The first PetVO in list order with the row's StarID supplies PartialId. Rows
                    // with no such pet add nothing, and an item already mapped keeps its first
                    // mapping.
                    PetVO petVO = ConfigVO<PetVO>.Instance.GetDataList().Find(p => p.StarID == petStarVO.StarID);
                    if (petVO != null)
                        suiPianTypes.Add(needSuiPian, petVO.PartialId);
                }
            }
        }
        // Unknown item ids give -1.
        if (!suiPianTypes.ContainsKey(suiPianId))
        {
            return -1;
        }
        return suiPianTypes[suiPianId];
    }


    /// <summary>
    /// Cache behind PetStarItems. The null check means it is built once, even when the result is
    /// empty.
    /// </summary>
    static List<int> petStarItems = null;
    public static List<int> PetStarItems
    {
        get
        {
            if (petStarItems == null)
            {
                petStarItems = new List<int>();
                // Gathers every item id that appears in any row's StarCost, without duplicates.
                ListView<PetStarVO> tempList = ConfigVO<PetStarVO>.Instance.GetDataList();
                if (tempList != null && tempList.Count > 0)
                {
                    foreach (var item in tempList)
                    {
                        if (!string.IsNullOrEmpty(item.StarCost))
                        {
                            Dictionary<int, int> tempDic = UIHelper.GetSplitDic(item.StarCost, '|', ',');
                            if (tempDic != null && tempDic.Count > 0)
                            {
                                foreach (var kvp in tempDic)
                                {
                                    if (!petStarItems.Contains(kvp.Key))
                                    {
                                        petStarItems.Add(kvp.Key);
                                    }
                                }
                            }
                        }

                    }
                }
                // Adds the comma-separated item ids from the "JingLingTongYongSuiPian" system
                // parameter. Each must parse as an int, or int.Parse throws.
                string tongyong = ConfigSystemParam.GetSystemParamByName("JingLingTongYongSuiPian", true);
                if (!string.IsNullOrEmpty(tongyong))
                {
                    string[] tongyongs = tongyong.Split(',');
                    if (tongyongs != null && tongyongs.Length > 0)
                    {
                        for (int i = 0; i < tongyongs.Length; i++)
                        {
                            int goodsId = int.Parse(tongyongs[i]);
                            if (!petStarItems.Contains(goodsId))
                            {
                                petStarItems.Add(goodsId);
                            }
                        }
                    }
                }
            }
            return petStarItems;
        }
    }

    /// <summary>
    /// Membership test against PetStarItems. The first call triggers the build, and each lookup is
    /// a linear List.Contains.
    /// </summary>
    public static bool isPetStarItem(int goodsId)
    {
        if (PetStarItems == null)
            return false;
        return PetStarItems.Contains(goodsId);
    }

    /// <summary>
    /// Raw field-to-float map for one row. A field repeated in StarProperty makes Dictionary.Add
    /// throw, unlike CopyFrom, which keeps the first value. Entries that do not have exactly two
    /// parts are skipped.
    /// </summary>
    public static Dictionary<string, float> GetAddProperty(PetStarVO starVo)
    {
        Dictionary<string, float> tempDic = new Dictionary<string, float>();
        string StarProperty = starVo.StarProperty;
        if (!string.IsNullOrEmpty(StarProperty))
        {
            string[] propEntries = StarProperty.Split('|');
            if (propEntries != null && propEntries.Length > 0)
            {
                for (int i = 0; i < propEntries.Length; i++)
                {
                    string[] propPair = propEntries[i].Split(',');
                    if (propPair != null && propPair.Length == 2)
                    {
                        tempDic.Add(propPair[0], float.Parse(propPair[1]));
                    }
                }
            }
        }
        return tempDic;
    }

    /// <summary>
    /// Takes a StarID directly, unlike GetPetListById, which takes a pet id. It returns an empty
    /// list when no row matches.
    /// </summary>
    public static ListView<PetStarVO> GetPetStarListById(int id)
    {
        ListView<PetStarVO> list = new ListView<PetStarVO>();
        ListView<PetStarVO> dataList = ConfigVO<PetStarVO>.Instance.GetDataList();
        if (dataList != null && dataList.Count > 0)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].StarID == id)
                {
                    list.Add(dataList[i]);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Maps tag to skill id for one row, keeping only skills that exist in the MagicInfoVO table. A
    /// tag that appears twice makes Add throw.
    /// </summary>
    public static Dictionary<int, int> GetAddPetSkill(PetStarVO starVo)
    {
        Dictionary<int, int> tempDic = new Dictionary<int, int>();
        string ActivateMagics = starVo.ActivateMagics;
        if (!string.IsNullOrEmpty(ActivateMagics))
        {
            string[] magicEntries = ActivateMagics.Split('|');
            if (magicEntries != null && magicEntries.Length > 0)
            {
                for (int i = 0; i < magicEntries.Length; i++)
                {
                    string[] magicPair = magicEntries[i].Split(',');
                    if (magicPair != null && magicPair.Length == 2)
                    {
                        MagicInfoVO magicVO = ConfigVO<MagicInfoVO>.Instance.GetData(int.Parse(magicPair[1]));
                        if (magicVO != null)
                        {
                            tempDic.Add(int.Parse(magicPair[0]), int.Parse(magicPair[1]));
                        }
                    }
                }
            }
        }
        return tempDic;
    }

    /// <summary>
    /// Cache of every skill id in the table, filled lazily by IsPetSkill.
    /// </summary>
    static List<int> petSkills = new List<int>();
    /// <summary>
    /// Same filter as GetAddPetSkill but returns just the skill ids, in entry order, and keeps
    /// duplicates.
    /// </summary>
    public static List<int> GetAddSkill(PetStarVO starVo)
    {
        List<int> tempDic = new List<int>();
        string ActivateMagics = starVo.ActivateMagics;
        if (!string.IsNullOrEmpty(ActivateMagics))
        {
            string[] magicEntries = ActivateMagics.Split('|');
            if (magicEntries != null && magicEntries.Length > 0)
            {
                for (int i = 0; i < magicEntries.Length; i++)
                {
                    string[] magicPair = magicEntries[i].Split(',');
                    if (magicPair != null && magicPair.Length == 2)
                    {
                        MagicInfoVO magicVO = ConfigVO<MagicInfoVO>.Instance.GetData(int.Parse(magicPair[1]));
                        if (magicVO != null)
                        {
                            tempDic.Add(int.Parse(magicPair[1]));
                        }
                    }
                }
            }
        }
        return tempDic;
    }
}
