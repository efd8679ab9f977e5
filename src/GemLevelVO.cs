/*
 * Reads a gem row whose child Item elements each describe one level, and serves level lookups.
 * GemLevelVO.CopyFrom takes the row ID, then builds one GemLevelItem per Item node and stores it
 * in dict under that item's Level attribute. As a result, per-level stats are reached through
 * GetItem rather than as separate table rows.
 */
using AldaRix.Common;
using ProtoBuf;
using System.Collections.Generic;
using Mellalia.Contract;
using Mellalia.Xml;
public class GemLevelVO : TableVO
{
    public DictionaryView<int, GemLevelItem> dict = new DictionaryView<int, GemLevelItem>();
    public GemLevelVO()
    {
    }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);

        IList<XElement> list = xml.ElementsList("Item");
        for (int i = 0; i < list.Count; i++)
        {
            XElement itemNode = list[i];
            GemLevelItem item = new GemLevelItem();
            item.CopyFrom(itemNode);
            // The key is the item's ID, which GemLevelItem.CopyFrom reads from the Level
            // attribute.
            dict[item.ID] = item;
        }
    }
    /// <summary>
    /// Returns null when no Item with that Level was read. For example, items for levels 1 to 5
    /// make GetItem(6) return null.
    /// </summary>
    public GemLevelItem GetItem(int level)
    {
        if (dict.ContainsKey(level))
        {
            return dict[level];
        }
        return null;
    }
}
/// <summary>
/// One level entry, built by GemLevelVO.CopyFrom from an Item node; its ID holds the Level
/// attribute.
/// </summary>
public class GemLevelItem : TableVO
{
    public int Gem_ID;
    public int UpType;
    /// <summary>
    /// Starts as empty rather than null before parsing.
    /// </summary>
    public string IconRes = string.Empty;
    public int LevelUpCondition;
    public int UpLevel;
    public int MinAttackV;
    public int MaxAttackV;
    public int MinMAttackV;
    public int MaxMAttackV;
    public int MinDAttackV;
    public int MaxDAttackV;
    public int MinDefenseV;
    public int MaxDefenseV;
    public int MinMDefenseV;
    public int MaxMDefenseV;
    public int MaxLifeV;
    public int HitV;
    public int Dodge;
    public int SubAttackInjurePercent;
    public int AddAttackInjurePercent;
    public int Money;
    public int Prop;
    public int ExpLevel;
    public int NeedsNum;

    public GemLevelItem()
    {
    }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("Level", ref ID);
        xml.ParseInt("Gem_ID", ref this.Gem_ID);
        xml.ParseInt("UpType", ref this.UpType);
        xml.ParseStr("IconRes", ref this.IconRes);

        xml.ParseInt("LevelUpCondition", ref this.LevelUpCondition);
        xml.ParseInt("UpLevel", ref this.UpLevel);
        // Attributes without the V suffix fill the matching V fields, for example MinAttack into
        // MinAttackV.
        xml.ParseInt("MinAttack", ref this.MinAttackV);
        xml.ParseInt("MaxAttack", ref this.MaxAttackV);
        xml.ParseInt("MinMAttack", ref this.MinMAttackV);
        xml.ParseInt("MaxMAttack", ref this.MaxMAttackV);
        xml.ParseInt("MinDAttack", ref this.MinDAttackV);
        xml.ParseInt("MaxDAttack", ref this.MaxDAttackV);
        xml.ParseInt("MinDefense", ref this.MinDefenseV);
        xml.ParseInt("MaxDefense", ref this.MaxDefenseV);
        xml.ParseInt("MinMDefense", ref this.MinMDefenseV);
        xml.ParseInt("MaxMDefense", ref this.MaxMDefenseV);
        xml.ParseInt("MaxLife", ref this.MaxLifeV);
        xml.ParseInt("Hit", ref this.HitV);
        xml.ParseInt("Dodge", ref this.Dodge);
        // Names differ here: DecreaseInjureValue fills SubAttackInjurePercent, and AddAttackInjure
        // fills AddAttackInjurePercent.
        xml.ParseInt("DecreaseInjureValue", ref this.SubAttackInjurePercent);
        xml.ParseInt("AddAttackInjure", ref this.AddAttackInjurePercent);
        xml.ParseInt("Money", ref this.Money);
        xml.ParseInt("Prop", ref this.Prop);
        xml.ParseInt("NeedsNum", ref this.NeedsNum);
        xml.ParseInt("ExpLevel", ref this.ExpLevel);
    }
}
