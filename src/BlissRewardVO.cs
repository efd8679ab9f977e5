/*
 * Holds one reward tier (EXP, BangGold and MoJing) for a level range, and finds the tier that
 * covers a given level.
 */
using UnityEngine;
using Mellalia.Xml;
using AldaRix.Common;
public class BlissRewardVO : TableVO
{
    public string Level;

    public int EXP;

    public int BangGold;

    public int MoJing;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseStr("Level", ref this.Level);
        xml.ParseInt("EXP", ref this.EXP);
        xml.ParseInt("BangGold", ref this.BangGold);
        xml.ParseInt("MoJing", ref this.MoJing);
    }

    /// <summary>
    /// Level must be in the form "min,max" with both bounds inclusive; for "10,20", levels 15 and
    /// 20 match but 21 does not. The first matching row in enumeration order wins, and null means
    /// no range covers the level. A Level without a comma or with non-numeric parts throws.
    /// </summary>
    public static BlissRewardVO GetRewardVoByLevel(int level)
    {
        int minLevel = 0;
        int maxLevel = 0;
        using (DictionaryView<int, BlissRewardVO>.Enumerator enumerator = ConfigVO<BlissRewardVO>.Instance.GetData().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                minLevel = int.Parse(enumerator.Current.Value.Level.Split(new char[] { ',' })[0]);
                maxLevel = int.Parse(enumerator.Current.Value.Level.Split(new char[] { ',' })[1]);
                if ((level >= minLevel) && (level <= maxLevel))
                {
                    return enumerator.Current.Value;
                }
            }
        }
        return null;
    }
}
