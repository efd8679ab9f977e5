/*
 * Holds one skill upgrade row read from XML, with a level, a skill ID, costs and a '|'-separated
 * attribute string. ZMGuardVO looks these rows up by level * 1000 + skill ID % 1000 and compares
 * RoleLv and NeedGongXian with the role's data to decide whether a skill can be raised.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using UnityEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 魔灵技能升级数据
/// </summary>
public class ZMSkillUpVO : TableVO
{
    /// <summary>
    /// 技能当前等级
    /// </summary>
    public int   Lv;

    /// <summary>
    /// 技能ID
    /// </summary>
    public int   Skillid;

    /// <summary>
    /// 当前等属性
    /// </summary>
    public string Add;

    /// <summary>
    /// 需要的帮贡
    /// </summary>
    public int   NeedGongXian;

    /// <summary>
    /// 需要的战力
    /// </summary>
    public int   ZhanLi;

    /// <summary>
    /// 需要的等级
    /// </summary>
    public int   RoleLv;


    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Lv", ref Lv);
        xml.ParseInt("Skillid", ref Skillid);
        xml.ParseStr("Add", ref Add);
        xml.ParseInt("NeedGongXian", ref NeedGongXian);
        xml.ParseInt("ZhanLi", ref ZhanLi);
        xml.ParseInt("RoleLv", ref RoleLv);       
    }

    public Dictionary<int, float> GetProperty()
    {
        Dictionary<int, float> dicProperty = new Dictionary<int, float>();
        if (Add != null && !string.IsNullOrEmpty(Add))
        {
            // Uses the same format as ZMGuardVO.GetProperty, so "2,50|7,1.5" gives {2:50, 7:1.5}.
            // Empty segments are skipped, and a repeated id makes Dictionary.Add throw.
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
}
