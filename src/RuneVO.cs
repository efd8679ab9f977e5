/*
 * Defines a rune configuration row. It reads AdvanceID and SkillID through XmlManager after the
 * base fields, and offers a keyed lookup in the ConfigVO<RuneVO> cache.
 */
using Mellalia.Contract;
using AldaRix.Common;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;

public class RuneVO : TableVO
{
    public int AdvanceID;
    public int SkillID;

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        AdvanceID = XmlManager.GetXElementAttributeInt(xml, "AdvanceID");
        SkillID = XmlManager.GetXElementAttributeInt(xml, "SkillID");
    }

    /// <summary>
    /// Returns null when the table is missing or the id is not a key. A direct indexer lookup would
    /// throw instead.
    /// </summary>
    public static RuneVO GetRuneVo(int id)
    {
        DictionaryView<int, RuneVO> dict = ConfigVO<RuneVO>.Instance.GetData();
        if (dict != null && dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
}
