/*
 * xml文件对应的处理 Fairy、FairyAwaken、FairyRelive、FairyUpgrade、FairyWash、FairyYuanQiNeed//释放伙伴作用处理
 */
using AldaRix.Common;
using UnityEngine;
using ProtoBuf;
using Mellalia.Xml;

/// <summary>
/// Holds one relive row read from XML: flat and percent bonuses for attack, defense and life, plus
/// the money and goods it costs.
/// </summary>
public class FariyReliveVO : TableVO
{
    public int ReliveID;
    public int ReliveLevel;
    public float MinAttack;
    public float MaxAttack;
    public float MinDefense;
    public float MaxDenfense;
    public float MaxLife;
    public float AttackPercent;
    public float DenfensePercent;
    public float MaxLifePercent;
    public int ReliveMoney;
    public string ReliveGoods;
    public int RzhanliParam;
    public override void CopyFrom(XElement xml)
    {
        // ID is not read from XML. CopyFrom increments whatever ID the instance already holds, so
        // the key depends on that prior value rather than on the row. Calling CopyFrom twice on
        // one instance advances it twice.
        ++this.ID;
        xml.ParseInt("ReliveID", ref this.ReliveID);
        xml.ParseInt("ReliveLevel", ref this.ReliveLevel);
        xml.ParseFloat("MinAttack", ref this.MinAttack);
        xml.ParseFloat("MaxAttack", ref this.MaxAttack);
        xml.ParseFloat("MinDefense", ref this.MinDefense);
        xml.ParseFloat("MaxDenfense", ref this.MaxDenfense);
        xml.ParseFloat("MaxLife", ref this.MaxLife);
        xml.ParseFloat("AttackPercent", ref this.AttackPercent);
        xml.ParseFloat("DenfensePercent", ref this.DenfensePercent);
        xml.ParseFloat("MaxLifePercent", ref this.MaxLifePercent);
        xml.ParseInt("ReliveMoney", ref this.ReliveMoney);
        // ReliveGoods is kept as the raw attribute string and is not split here.
        xml.ParseStr("ReliveGoods", ref this.ReliveGoods);
        xml.ParseInt("RzhanliParam", ref this.RzhanliParam);

      }

}
