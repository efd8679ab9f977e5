/*
 * Level-to-experience table: each row is keyed by its Level attribute, and GetExperienceByLevel
 * returns the Value stored for that level.
 */
using Mellalia.Xml;
using AldaRix.Common;
/// <summary>
/// 等级升级 表
/// </summary>
public class LevelUpVO : TableVO
{
    public int Value;

    public LevelUpVO() { }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("Level", ref ID);
        xml.ParseInt("Value", ref Value);
    }

    public static long GetExperienceByLevel(int level)
    {
        DictionaryView<int, LevelUpVO> data = ConfigVO<LevelUpVO>.Instance.GetData();
        if (data.ContainsKey(level))
            return data[level].Value;
        // A level absent from the table, such as one past the last configured level, returns
        // long.MaxValue.
        return long.MaxValue;
    }
}
