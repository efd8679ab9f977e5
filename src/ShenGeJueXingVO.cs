/*
 * Reads one row from XML and splits its three "|" strings once, so callers can use the arrays
 * without splitting again. GetEnumrator walks every loaded row from the shared ConfigVO data.
 */
using System;
using AldaRix.Common;
using Mellalia.Xml;

/// <summary>
/// The god-head awakening row: its cost (gold, spirit power and goods) and the properties it
/// gives, each list "|"-separated.
/// </summary>
public class ShenGeJueXingVO : TableVO
{
    public int JinBi;
    public int LingLi;
    public int ZhanLi;
    public string GoodSId = string.Empty;
    public string JueXingShuXing = string.Empty;
    public string FightShuXing = string.Empty;
    public string[] GoodIdStrs;
    public string[] JueXingShuXingStrs;
    public string[] FightShuXingStrs;

    public override void CopyFrom(XElement xml)
    {
        // The base fields are read first. Each Parse call then writes into its field through ref.
        base.CopyFrom(xml);
        xml.ParseInt("JinBi", ref this.JinBi);
        xml.ParseInt("LingLi", ref this.LingLi);
        xml.ParseInt("ZhanLi", ref this.ZhanLi);
        xml.ParseStr("GoodSId", ref this.GoodSId);
        xml.ParseStr("JueXingShuXing", ref this.JueXingShuXing);
        xml.ParseStr("FightShuXing", ref this.FightShuXing);
        // Splitting comes after all parsing, so the arrays match the final strings. Example:
        // "101|102" gives two entries, and a string with no '|' gives one.
        GoodIdStrs = GoodSId.Split('|');
        JueXingShuXingStrs = JueXingShuXing.Split('|');
        FightShuXingStrs = FightShuXing.Split('|');
    }

    /// <summary>
    /// Enumerates all rows of this type keyed by int from the shared ConfigVO instance. Nothing is
    /// loaded here.
    /// </summary>
    public static DictionaryView<int, ShenGeJueXingVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<ShenGeJueXingVO>.Instance.GetData().GetEnumerator();
    }
}
