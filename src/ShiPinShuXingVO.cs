using System;
using System.Collections.Generic;

/// <summary>
/// The properties of an ornament, keyed by its goods ID: base values that grow by their Param with each level.
/// </summary>
public class ShiPinShuXingVO : TableVO
{
    public int JinJieID;
    public int AttackType;
    public float MinAttack;
    public float MaxAttack;
    public float AttackParam;
    public int DefenseType;
    public float MinDefense;
    public float MaxDenfense;
    public float DenfenseParam;
    public float MaxLife;
    public float MaxLifeParam;
    public float ZhanLi;
    public float ZhanLiParameter;
    public Dictionary<string, float> SpecialProperty;
    public Dictionary<string, float> SpecialPropertyPercentUpParam;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("JinJieID", ref JinJieID);
        xml.ParseInt("AttackType", ref AttackType);
        xml.ParseFloat("MinAttack", ref MinAttack);
        xml.ParseFloat("MaxAttack", ref MaxAttack);
        xml.ParseFloat("AttackParam", ref AttackParam);
        xml.ParseInt("DefenseType", ref DefenseType);
        xml.ParseFloat("MinDefense", ref MinDefense);
        xml.ParseFloat("MaxDenfense", ref MaxDenfense);
        xml.ParseFloat("DenfenseParam", ref DenfenseParam);
        xml.ParseFloat("MaxLife", ref MaxLife);
        xml.ParseFloat("MaxLifeParam", ref MaxLifeParam);
        xml.ParseFloat("ZhanLi", ref ZhanLi);
        xml.ParseFloat("ZhanLiParameter", ref ZhanLiParameter);
        SpecialProperty = ShiPinManager.ParseProperty(xml.GetAttributeStr("SpecialProperty"));
        SpecialPropertyPercentUpParam = ShiPinManager.ParseProperty(xml.GetAttributeStr("SpecialPropertyPercentUpParam"));
    }

    /// <summary>
    /// The properties of the ornament, null for goods that are no ornament.
    /// </summary>
    public static ShiPinShuXingVO GetDataByID(int goodsID)
    {
        return ConfigVO<ShiPinShuXingVO>.Instance.GetData(goodsID);
    }

    /// <summary>
    /// The advancement line of the ornament, -1 for goods that are no ornament.
    /// </summary>
    public static int GetJinJieID(int goodsID)
    {
        ShiPinShuXingVO vo = GetDataByID(goodsID);
        return vo != null ? vo.JinJieID : -1;
    }
}
