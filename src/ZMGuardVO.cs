/*
 * Holds one guard configuration row loaded from XML and offers helpers that turn its text fields
 * into vectors and an attribute map. IsHongDian walks every guard row and checks each unlocked
 * guard's comma-separated skills. It looks for any skill with a next level in the ZMSkillUpVO
 * table that the global role's Level and BangGong already meet. A static counter increases once
 * per CopyFrom call.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 守护
/// </summary>
public class ZMGuardVO : TableVO
{
    public string Name;
    public string ResourceId;
    public string Add;
    public int ZhanDouLi;
    public string SkillId;
    public string Des;
    public int OpenLv;
    public string BeiJing;
    public string XuanZhongTeXiao;
    public string WeiXuanZhongTeXiao;
    public string ModelId;
    public string ModelPos;
    public string ModelRotate;
    public string ModelScale;

    /// <summary>
    /// Incremented on every CopyFrom and not reset in this class, so it counts every row loaded.
    /// </summary>
    public static int MAXCOUNT = 0;

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("ResourceId", ref ResourceId);
        xml.ParseStr("Add", ref Add);
        xml.ParseInt("ZhanDouLi", ref ZhanDouLi);
        xml.ParseStr("SkillId", ref SkillId);
        xml.ParseStr("Des", ref Des);
        xml.ParseInt("OpenLv", ref OpenLv);
        xml.ParseStr("BeiJing", ref BeiJing);
        xml.ParseStr("XuanZhongTeXiao", ref XuanZhongTeXiao);
        xml.ParseStr("WeiXuanZhongTeXiao", ref WeiXuanZhongTeXiao);
        xml.ParseStr("ModelId", ref ModelId);
        xml.ParseStr("ModelPos", ref ModelPos);
        xml.ParseStr("ModelRotate", ref ModelRotate);
        xml.ParseStr("ModelScale", ref ModelScale);        
        ++MAXCOUNT;
    }

    public Vector3 GetVectorValue(string str)
    {
        string[] vecs = str.Split(',');
        Vector3 va = Vector3.zero;
        // Only a string with exactly three comma parts, such as "0,1.2,3", gives a vector; any
        // other shape returns Vector3.zero.
        if (vecs != null && vecs.Length == 3)
        {
            va = new Vector3(Global.SafeConvertToFloat(vecs[0]), 
                             Global.SafeConvertToFloat(vecs[1]), 
                             Global.SafeConvertToFloat(vecs[2]));
        }
        return va;
    }

    public Vector3 GetScaleValue()
    {
        // ModelScale holds a single number applied to all three axes, so "1.5" gives (1.5, 1.5,
        // 1.5).
        Vector3 va = new Vector3(Global.SafeConvertToFloat(ModelScale), 
                                 Global.SafeConvertToFloat(ModelScale), 
                                 Global.SafeConvertToFloat(ModelScale));
        return va;
    }

    public Dictionary<int, float> GetProperty()
    {
        Dictionary<int, float> dicProperty = new Dictionary<int, float>();
        if (Add != null && !string.IsNullOrEmpty(Add))
        {
            // Add is a '|'-separated list of id,value pairs, so "1,100|3,0.5" gives {1:100,
            // 3:0.5}. Empty segments, such as one left by a trailing '|', are skipped, and a
            // repeated id makes Dictionary.Add throw.
            string[] vecs = Add.Split('|');
            if (vecs != null)
            {
                for (int i = 0; i < vecs.Length; i++)
                {
                    if (vecs[i] != null && !string.IsNullOrEmpty(vecs[i]))
                    {
                        string[] pros = vecs[i].Split(',');
                        if (pros != null)
                        {
                            int pro = Global.SafeConvertToInt32(pros[0]);
                            float va = Global.SafeConvertToFloat(pros[1]);
                            dicProperty.Add(pro, va);
                        }
                    }
                }
            }
        }

        return dicProperty;
    }

    /// <summary>
    /// 是否可升级
    /// </summary>
    public static bool IsHongDian(int level, int zhanmengLv, int bangGong, Dictionary<int, int> skillDic)
    {
        bool result = false;
        DictionaryView<int, ZMGuardVO> dictionary = ConfigVO<ZMGuardVO>.Instance.GetData();
        if (dictionary != null)
        {
            foreach (var pair in dictionary)
            {
                ZMGuardVO vo = pair.Value;
                // Guards whose OpenLv is above zhanmengLv are skipped, and the loop returns true
                // as soon as one remaining guard has an upgradable skill.
                if (vo == null || (vo.OpenLv > zhanmengLv))
                {
                    continue;
                }
                bool isHongDian = IsHongDian(level, zhanmengLv, bangGong, skillDic, vo);
                if (isHongDian)
                {
                    result = isHongDian;
                    break;
                }
            }
        }
        return result;
    }

    public static bool IsHongDian(int level, int zhanmengLv, int bangGong, Dictionary<int, int> skillDic, ZMGuardVO vo)
    {
        if(vo == null)
        {
            return false;
        }
        bool result = false;
        if (vo.OpenLv <= zhanmengLv)
        {
            if (vo.SkillId != null)
            {
                // SkillId is a comma-separated list of skill IDs, and the first skill that passes
                // every check ends the loop.
                string[] ids = vo.SkillId.Split(',');
                if (ids != null && ids.Length > 0)
                {
                    for (int i = 0; i < ids.Length; ++i)
                    {
                        int skillID = Global.SafeConvertToInt32(ids[i]);
                        // A skill missing from skillDic is treated as level -1, so its next level
                        // is 0.
                        int skillLv = -1;
                        if (skillDic != null && skillDic.ContainsKey(skillID))
                        {
                            skillLv = skillDic[skillID];
                        }
                        int nextSkillLv = skillLv + 1;
                        // Upgrade rows are keyed as level * 1000 + skillID % 1000. Skill 2005 at
                        // level 3 looks up 4005 for the next level and 3005 for the current one.
                        int nextLvId = nextSkillLv * 1000 + skillID % 1000;
                        ZMSkillUpVO nextLevelUp = ConfigVO<ZMSkillUpVO>.Instance.GetData(nextLvId);
                        if (nextLevelUp != null && Global.Data != null && Global.Data.roleData != null)
                        {
                            // The next level requires the role's Level to be at least RoleLv and a
                            // positive NeedGongXian no larger than the role's BangGong, so a zero
                            // cost never counts.
                            if (Global.Data.roleData.Level >= nextLevelUp.RoleLv &&
                                nextLevelUp.NeedGongXian > 0 &&
                                nextLevelUp.NeedGongXian <= Global.Data.roleData.BangGong)
                            {
                                // The current level must also have a row. An unlearned skill 2005
                                // (level -1) looks up -1000 + 5 = -995 here.
                                int curLvId = skillLv * 1000 + skillID % 1000;
                                ZMSkillUpVO curLevelUp = ConfigVO<ZMSkillUpVO>.Instance.GetData(curLvId);
                                if (curLevelUp != null)
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        return result;
    }
}
