/*
 * Holds one row of the pet seal table and turns seal and awakening progress into attribute totals
 * and skill entries. CopyFrom keys each row as SealId * 100 + AwarkLevel, so a seal has one row
 * per awakening level. GetDataByID(sealId, awakenId) rebuilds that key. AddAttribute and
 * GetSkillAttribute both feed ParseAttribute, which adds scaled "field,value" entries into a
 * caller-owned dictionary keyed by RoleTipVO ID. GetBaseValue walks the rows of one seal, adds a
 * PetMagicComplex to the caller's petSkill map for each row with a skill, and sums the row
 * attributes using a rate from the FairyAssistPercent system parameter.
 */
using UnityEngine;
using AldaRix.Common;
using System.Collections.Generic;
using System;
using Mellalia.Xml;

public class PetSealVO : TableVO
{
    /// <summary>
    /// 宠物封印ID
    /// </summary>
    public int SealId;

    /// <summary>
    /// 觉醒ID
    /// </summary>
    public int AwarkLevel;

    /// <summary>
    /// 觉醒类型ID
    /// </summary>
    public int AwarkId;

    /// <summary>
    /// 封印消耗（物品ID，数量|）
    /// </summary>
    public string SealExpend;

    /// <summary>
    /// 封印花费（金币）
    /// </summary>
    public int SealGold;

    /// <summary>
    /// 封印花费（晶石）
    /// </summary>
    public int SealCrystal;

    /// <summary>
    /// 封印附加属性
    /// </summary>
    public string SealAttribute;

    /// <summary>
    /// 封印属性加成百分比
    /// </summary>
    public int SealAttributePower;

    /// <summary>
    /// 封印技能开始
    /// </summary>
    public string SealSkillStart;

    /// <summary>
    /// 封印技能升级增加
    /// </summary>
    public string SealSkillLevelUp;

    /// <summary>
    /// 封印技能图标
    /// </summary>
    public int SealSkillIcon;

    /// <summary>
    /// 封印技能名称
    /// </summary>
    public string SealSkillName;

    /// <summary>
    /// 封印技能描述
    /// </summary>
    public string SealSkillDes;
    /// <summary>
    /// 封印技能开始威力
    /// </summary>
    private int startPower;
    /// <summary>
    /// 封印技能威力增加
    /// </summary>
    private int addPower;

    /// <summary>
    /// 解析XML文件中的每一条记录
    /// </summary>
    /// <param name="xml"></param>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("SealId", ref SealId);
        xml.ParseInt("AwarkLevel", ref AwarkLevel);
        // SealId 12 with AwarkLevel 3 gives key 1203. Keys stay distinct only while AwarkLevel is
        // between 0 and 99.
        ID = SealId * 100 + AwarkLevel;
        xml.ParseInt("AwarkId", ref AwarkId);
        xml.ParseStr("SealExpend", ref SealExpend);
        xml.ParseInt("SealGold", ref SealGold);
        xml.ParseInt("SealCrystal", ref SealCrystal);
        xml.ParseStr("SealAttribute", ref SealAttribute);
        xml.ParseInt("SealAttributePower", ref SealAttributePower);
        xml.ParseStr("SealSkillStart", ref SealSkillStart);
        xml.ParseStr("SealSkillLevelUp", ref SealSkillLevelUp);
        xml.ParseInt("SealSkillIcon", ref SealSkillIcon);
        xml.ParseStr("SealSkillName", ref SealSkillName);
        xml.ParseStr("SealSkillDes", ref SealSkillDes);
        // The third comma-separated piece becomes startPower, so "a,b,30" gives 30. A string with
        // a comma but fewer than three pieces throws IndexOutOfRangeException, and a non-numeric
        // third piece leaves the value at 0.
        if (!string.IsNullOrEmpty(SealSkillStart) && SealSkillStart.Contains(","))
        {
            int.TryParse(SealSkillStart.Split(',')[2], out startPower);
        }
        // SealSkillLevelUp follows the same rule, filling addPower.
        if (!string.IsNullOrEmpty(SealSkillLevelUp) && SealSkillLevelUp.Contains(","))
        {
            int.TryParse(SealSkillLevelUp.Split(',')[2], out addPower);
        }
    }

    /// <summary>
    /// 根据记录Id获取数据记录
    /// </summary>
    /// <param name="sealId"></param>
    /// <param name="awakenId"></param>
    /// <returns></returns>
    public static PetSealVO GetDataByID(int sealId, int awakenId)
    {
        // awakenId is matched against AwarkLevel, the value packed into the key, not against
        // AwarkId.
        return ConfigVO<PetSealVO>.Instance.GetData(sealId*100 + awakenId);
    }

    /// <summary>
    /// Returns the composite IDs of this seal's rows, one per awakening level, in table enumeration
    /// order. The list is empty when the table is null or the seal has no rows.
    /// </summary>
    public static List<int> GetDataByID(int sealId)
    {
        List<int> cfgs = new List<int>();
        DictionaryView<int, PetSealVO> petSealList = ConfigVO<PetSealVO>.Instance.GetData();
        if (petSealList != null)
        {
            DictionaryView<int, PetSealVO>.Enumerator petSealEnumerator = petSealList.GetEnumerator();

            while (petSealEnumerator.MoveNext())
            {
                PetSealVO config = petSealEnumerator.Current.Value;
                if (config.SealId == sealId && !cfgs.Contains(config.ID))
                {
                    cfgs.Add(config.ID);
                }
            }
            petSealEnumerator.Dispose();
        }
        return cfgs;
    }

    /// <summary>
    /// 获取所有记录的遍历器
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, PetSealVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<PetSealVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// 获取记录总数
    /// </summary>
    public static int TotalCount
    {
        get { return ConfigVO<PetSealVO>.Instance.GetData().Count; }
    }

    /// <summary>
    /// 添加属性加成
    /// </summary>
    /// <param name="attr"></param>
    /// <param name="num"></param>
    /// <param name="isInit"></param>
    /// <param name="rate"></param>
    public void AddAttribute(Dictionary<int, float> attr, int num, bool isInit = false, float rate = 1.0f)
    {
        // num multiplies every value, so passing a seal count scales the row's attributes. With
        // isInit true, the keys are still added but with value 0.
        ParseAttribute(SealAttribute, attr, num, isInit, rate);
    }

    /// <summary>
    /// 获取技能属性加成
    /// </summary>
    /// <param name="attr"></param>
    /// <param name="skillLevel"></param>
    /// <param name="isLock"></param>
    /// <param name="rate"></param>
    public void GetSkillAttribute(Dictionary<int, float> attr, int skillLevel, bool isLock, float rate)
    {
        // The start entry counts once and the level-up entry counts skillLevel times, so a skill
        // at level 3 adds start plus three steps. isLock is passed as isInit, so a locked skill
        // adds its keys with zero value.
        ParseAttribute(SealSkillStart, attr, 1, isLock, rate);
        ParseAttribute(SealSkillLevelUp, attr, skillLevel, isLock, rate);
    }

    /// <summary>
    /// The multi-entry form ("a,1|b,2") keeps floats and multiplies non-integer attributes by 100,
    /// so 0.05 becomes 5. The single-entry form does the same and then truncates the result to
    /// an int.
    /// </summary>
    private void ParseAttribute(string attrValue, Dictionary<int, float> attr, int num, bool isInit = false, float rate = 1.0f)
    {
        if (!string.IsNullOrEmpty(attrValue))
        {
            // Each entry is a "field,value" pair, and several entries are joined by '|'. A field
            // unknown to RoleTipVO is skipped. An entry without a comma throws
            // IndexOutOfRangeException at atti[1].
            if (attrValue.Contains("|"))
            {
                string[] attris = attrValue.Split(new char[] { '|' });
                if (attris != null)
                {
                    for (int i = 0; i < attris.Length; i++)
                    {
                        string[] atti = attris[i].Split(new char[] { ',' });
                        var vo = RoleTipVO.GetVoByZiDuan(atti[0]);
                        if (vo != null)
                        {
                            int attrKey = vo.ID;
                            float attrValue2 = 0;
                            float.TryParse(atti[1], out attrValue2);
                            float value = 0;
                            if (!RoleTipVO.IsInt(attrKey))
                            {
                                attrValue2 *= 100;
                            }
                            // The value is base × num × rate. For example, "field,0.05" on a
                            // non-integer attribute with num 4 and rate 0.5 gives 5 × 4 × 0.5 =
                            // 10.
                            if (!isInit)
                            {
                                value = attrValue2 * num * rate;
                            }
                            // Adding to an existing key lets several entries and rows build up in
                            // one dictionary.
                            if (attr.ContainsKey(attrKey))
                            {
                                attr[attrKey] += value;
                            }
                            else
                            {
                                attr.Add(attrKey, value);
                            }
                        }
                    }
                }
            }
            else
            {
                string[] atti = attrValue.Split(new char[] { ',' });
                var vo = RoleTipVO.GetVoByZiDuan(atti[0]);
                if (vo != null)
                {
                    int attrKey = vo.ID;
                    float attrValue2 = 0;
                    float.TryParse(atti[1], out attrValue2);
                    if (!RoleTipVO.IsInt(attrKey))
                    {
                        attrValue2 *= 100;
                    }
                    float value = 0;
                    if (!isInit)
                    {
                        value = attrValue2 * num * rate;
                    }
                    if (attr.ContainsKey(attrKey))
                    {
                        // A product of 7.5 adds 7 here, where the multi-entry branch would add
                        // 7.5.
                        attr[attrKey] += (int)value;
                    }
                    else
                    {
                        attr.Add(attrKey, (int)value);
                    }
                }
            }
        }
    }

    public static Dictionary<int, float> GetBaseValue(int sealId, int sealNumber, int awakenId, ref DictionaryView<int, PetMagicComplex> petSkill, bool isZhu = true)
    {
        // arrays[1] is used when isZhu is true and arrays[0] otherwise, so the parameter needs at
        // least two entries.
        double[] arrays = ConfigSystemParam.GetSystemParamDoubleArrayByName("FairyAssistPercent");
        float rate = isZhu ? (float)arrays[1] : (float)arrays[0];

        var attr = new Dictionary<int, float>();

        DictionaryView<int, PetSealVO> petSealList = ConfigVO<PetSealVO>.Instance.GetData();
        if (petSealList != null)
        {
            var enumrator = petSealList.GetEnumerator();

            while (enumrator.MoveNext())
            {
                var cfg = enumrator.Current.Value;
                if (cfg != null)
                {
                    // Only rows of the requested seal take part, one per awakening level of that
                    // seal.
                    if (sealId != cfg.SealId)
                    {
                        continue;
                    }
                    // Each row's AwarkId must resolve to a PetAwarkVO, because the skill-level
                    // arithmetic below and the sealCount step read its fields.
                    var awarColfig = ConfigVO<PetAwarkVO>.Instance.GetData(cfg.AwarkId);

                    // A skill entry is built only when the caller passes a petSkill map and the
                    // row has a skill name. Entries are keyed by the row's AwarkId.
                    if (petSkill != null && !string.IsNullOrEmpty(cfg.SealSkillName))
                    {
                        int skillLevel = 0;
                        int validNum = sealNumber >= 0 ? sealNumber : 0;
                        // The skill level follows the seal count. With SkillLevelupSealNum 5 and
                        // SumSealNum 20, sealNumber 12 gives tempLevel 2 and maxLevel 4. A
                        // negative sealNumber counts as 0.
                        int tempLevel = (int)(validNum / awarColfig.SkillLevelupSealNum);
                        int maxLevel = (int)(awarColfig.SumSealNum / awarColfig.SkillLevelupSealNum);
                        // The skill is locked when the row's awakening level is above the current
                        // one, or equal to it while sealNumber divided by SkillLevelupSealNum is
                        // 0. A locked skill gets level 0 and ActionType 0.
                        bool isLock = cfg.AwarkLevel > awakenId || (cfg.AwarkLevel == awakenId && sealNumber / awarColfig.SkillLevelupSealNum == 0) ? true : false;
                        if (awarColfig != null)
                        {
                            // Awakening levels already passed get the full maxLevel. The row at
                            // the current level gets the level earned from sealNumber.
                            if (awakenId > cfg.AwarkLevel)
                            {
                                skillLevel = maxLevel;
                            }
                            else
                            {
                                skillLevel = tempLevel;
                            }
                        }
                        if (isLock)
                        {
                            skillLevel = 0;
                        }

                        var fairyItem = new PetMagicComplex();
                        fairyItem.magicInfo = new MagicInfoVO();
                        fairyItem.magicInfo.ID = skillLevel;
                        // NextSkillID is 0 at maxLevel and the next level otherwise. The
                        // MagicInfoVO fields carry seal data: MagicOpenTask holds AwarkLevel,
                        // MagicType holds AwarkId, UseType holds SealId and InjureType holds
                        // sealNumber. Code reading these entries must interpret them the same way.
                        fairyItem.magicInfo.NextSkillID = skillLevel == maxLevel ? 0 : skillLevel + 1;
                        fairyItem.magicInfo.MagicOpenTask = cfg.AwarkLevel; //觉醒等级
                        fairyItem.magicInfo.MagicIcon = cfg.SealSkillIcon;
                        fairyItem.magicInfo.MagicType = cfg.AwarkId;
                        fairyItem.magicInfo.UseType = cfg.SealId;
                        fairyItem.magicInfo.InjureType = sealNumber;
                        fairyItem.magicInfo.SkillType = isZhu ? 1 : 0; //魔法技能类型0:辅助 1:主动
                        fairyItem.magicInfo.ActionType = isLock ? 0 : 1; //封印技能没有开启前都是0 开启后：主动技能为1 //被动技能为0
                        fairyItem.magicInfo.Name = cfg.SealSkillName;  //技能名字
                        fairyItem.magicInfo.SDecoration = cfg.SealSkillDes;  //技能描述
                        petSkill.Add(cfg.AwarkId, fairyItem);
                    }

                    // Rows above the current awakening level are left out of the sums. When
                    // awakenId is 0, every row of the seal passes this check.
                    if (awakenId > 0 && cfg.AwarkLevel > awakenId)
                    {
                        continue;
                    }
                    // isInit is true only at awakening 0 with no seals. Both calls then add each
                    // key with value 0, so the result lists attribute IDs without values.
                    bool isInit = awakenId == 0 && sealNumber == 0;
                    // Each row adds its attributes once at weight 1, then again at weight
                    // sealCount. Rows at or above the current level use sealNumber, and earlier
                    // rows use SumSealNum. With rate 1 and awakenId 2, a level-1 row holding an
                    // integer attribute of 10 with SumSealNum 20 adds 10 + 200 = 210.
                    cfg.AddAttribute(attr, 1, isInit, rate);
                    int sealCount = cfg.AwarkLevel >= awakenId ? sealNumber : awarColfig.SumSealNum;
                    cfg.AddAttribute(attr, sealCount, isInit, rate);
                }
            }
        }

        return attr;
    }

    /// <summary>
    /// Power grows linearly: startPower 30 and addPower 5 give 30 + 4 × 5 = 50 at num 4. Both stay
    /// 0 when their source string has no comma.
    /// </summary>
    public int CountPetSkillPower(int num)
    {
        return startPower + num * addPower;
    }
}
