/*
 * Holds one row of the equipment drop table, with each random outcome stored as a raw string
 * separated by "|" and ",". Each string has a lazy property that parses it with UIHelper on first
 * read and caches the dictionary. Later reads reuse that same object.
 */
using AldaRix.Common;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 装备掉落表
/// </summary>
public class EquipeDropVO : TableVO
{
    public string Text;
    /// <summary>
    /// 龙骨装备是否额外增加鉴定属性  概率,附加属性个数(例如:1000,0|8000,1|1000,2表示%10概率为0，%80概率为属性一，%10概率为属性二
    /// </summary>
    public string IsIdentified;
    /// <summary>
    /// 是否为暗金装备 概率,暗金属性个数(例如:1000,0|8000,1|1000,2表示%10概率为0，%80概率为属性一，%10概率为属性二
    /// </summary>
    public string ExcellenceNum;
    /// <summary>
    /// 是否为暗金装备时属性类型 属性类型,概率
    /// </summary>
    public string PropertyTypeChance;
    /// <summary>
    /// 装备是否额外增加凹槽 概率,额外增加(例如掉落河露时概率为0.98,1表示有98%的概率在掉落时增加一个凹槽)
    /// </summary>
    public string TrenchNum;
    /// <summary>
    /// 装备额外附加凹槽时附加凹槽类型 类型,概率
    /// </summary>
    public string TrenchType;

    /// <summary>
    /// Parse caches for the matching string columns, which stay null until their property first
    /// reads a non-empty string.
    /// </summary>
    private Dictionary<int, int> isIdentifiedDir;
    private Dictionary<int, int> excellenceNumDir;
    private Dictionary<int, float> propertyTypeChanceDir;
    private Dictionary<int, float> trenchNumDir;
    private Dictionary<int, float> trenchTypeDir;

    public EquipeDropVO()
    {
    }

    public Dictionary<int, int> IsIdentifiedDir
    {
        get
        {
            // A null or empty source string returns null without caching, so the check repeats on
            // every read. A non-empty string is parsed once and the cache is never cleared, so a
            // later CopyFrom does not change what this property returns.
            if (isIdentifiedDir == null)
            {
                if (string.IsNullOrEmpty(IsIdentified))
                {
                    return null;
                }
                // The integer-valued columns go through GetSplitDic. The three float-valued
                // columns below use GetSplitDicFlo with false as the last argument.
                isIdentifiedDir = UIHelper.GetSplitDic(IsIdentified, '|', ',');
            }
            return isIdentifiedDir;
        }
    }
    public Dictionary<int, int> ExcellenceNumDir
    {
        get
        {
            if (excellenceNumDir == null)
            {
                if (string.IsNullOrEmpty(ExcellenceNum))
                {
                    return null;
                }
                excellenceNumDir = UIHelper.GetSplitDic(ExcellenceNum, '|', ',');
            }
            return excellenceNumDir;
        }
    }
    public Dictionary<int, float> PropertyTypeChanceDir
    {
        get
        {
            if (propertyTypeChanceDir == null)
            {
                if (string.IsNullOrEmpty(PropertyTypeChance))
                {
                    return null;
                }
                propertyTypeChanceDir = UIHelper.GetSplitDicFlo(PropertyTypeChance, '|', ',', false);
            }
            return propertyTypeChanceDir;
        }
    }
    public Dictionary<int, float> TrenchNumDir
    {
        get
        {
            if (trenchNumDir == null)
            {
                if (string.IsNullOrEmpty(TrenchNum))
                {
                    return null;
                }
                trenchNumDir =UIHelper.GetSplitDicFlo(TrenchNum, '|', ',', false);
            }
            return trenchNumDir;
        }
    }
    public Dictionary<int, float> TrenchTypeDir
    {
        get
        {
            if (trenchTypeDir == null)
            {
                if (string.IsNullOrEmpty(TrenchType))
                {
                    return null;
                }
                trenchTypeDir =UIHelper.GetSplitDicFlo(TrenchType, '|', ',', false);
            }
            return trenchTypeDir;
        }
    }

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Reads the row ID and the outcome strings only; parsing waits until a Dir property is
        // read.
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Text", ref Text);
        xml.ParseStr("ExcellenceNum", ref ExcellenceNum);
        xml.ParseStr("PropertyTypeChance", ref PropertyTypeChance);
        xml.ParseStr("TrenchNum", ref TrenchNum);
        xml.ParseStr("TrenchType", ref TrenchType);
        xml.ParseStr("IsIdentified", ref IsIdentified);
    }
}
