/*
 * Holds one gem configuration row: gold costs to insert and remove, the item and count consumed on
 * removal, groove and level values, and four float attribute bonuses, all filled by CopyFrom from
 * one XML element. GetBaoShiVO finds a loaded row by its ID in the shared ConfigVO table.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;
public class BaoShiVO : TableVO
{
    public int InsertGold;

    public int RemoveGold;

    public int RemoveItem;

    public int RemoveItemCount;

    public int GemToGroove;

    public int InsertLv;

    public float Strength;

    public float Intelligence;

    public float Agility;

    public float Physical;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The row key is read from the attribute spelled "Id" and stored in the inherited ID.
        xml.ParseInt("Id", ref this.ID);
        xml.ParseInt("InsertGold", ref this.InsertGold);
        xml.ParseInt("RemoveGold", ref this.RemoveGold);
        xml.ParseInt("RemoveItem", ref this.RemoveItem);
        xml.ParseInt("RemoveItemCount", ref this.RemoveItemCount);
        xml.ParseInt("GemToGroove", ref this.GemToGroove);
        xml.ParseInt("InsertLv", ref this.InsertLv);
        xml.ParseFloat("Strength", ref this.Strength);
        xml.ParseFloat("Intelligence", ref this.Intelligence);
        xml.ParseFloat("Agility", ref this.Agility);
        xml.ParseFloat("Physical", ref this.Physical);
    }

    /// <summary>
    /// Scans every loaded row, compares its ID and returns the first match; it returns null when
    /// nothing matches or the table is empty.
    /// </summary>
    public static BaoShiVO GetBaoShiVO(int id)
    {
        BaoShiVO vo = null;

        using (DictionaryView<int, BaoShiVO>.Enumerator enumerator = ConfigVO<BaoShiVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.ID == id)
                {
                    vo = enumerator.Current.Value;
                    break;
                }
            }
        }
        return vo;
    }
}
