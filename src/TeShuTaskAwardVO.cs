/*
 * Holds one special-task reward row per level and task type, with five numbered experience, gold,
 * ZMZG and ZMJJ values. PreLoadConfig reads a count-prefixed binary stream into one static list,
 * using ReadStream to decode each record in the order WriteStream writes it. CopyFrom fills the
 * same fields from XML. GetDataByLv then answers lookups from that list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 特殊任务配置表
/// </summary>
public class TeShuTaskAwardVO
{
    public int ID;

    /// <summary>
    /// 任务类型
    /// </summary>
    public int TaskType;
    /// <summary>
    /// 等级
    /// </summary>
    public int Lv;

    /// <summary>
    /// 经验奖励
    /// </summary>
    public int ExpRank1;

    public int ExpRank2;

    public int ExpRank3;

    public int ExpRank4;

    public int ExpRank5;

    /// <summary>
    /// 金币奖励
    /// </summary>
    public int ZMGold1;

    public int ZMGold2;

    public int ZMGold3;

    public int ZMGold4;

    public int ZMGold5;

    /// <summary>
    /// 神格奖励
    /// </summary>
    public int ZMZG1;

    public int ZMZG2;

    public int ZMZG3;

    public int ZMZG4;

    public int ZMZG5;

    /// <summary>
    /// 竞技币
    /// </summary>
    public int ZMJJ1;

    public int ZMJJ2;

    public int ZMJJ3;

    public int ZMJJ4;

    public int ZMJJ5;

    public string TaskRule;

    /// <summary>
    /// 任务目标_描述
    /// </summary>
    public string Des;

    /// <summary>
    /// 扩展
    /// </summary>
    public string Tips;

    /// <summary>
    /// Shared by every instance and filled only by PreLoadConfig; its order decides which row
    /// GetDataByLv returns when rows repeat a level and task type.
    /// </summary>
    private static List<TeShuTaskAwardVO> AwardList = new List<TeShuTaskAwardVO>();

    public static void PreLoadConfig(ConfigStreamReader sr)
    {
        try
        {
            // Without the dirty flag the old rows are kept, so a second load appends another copy
            // of each row, and lookups still return the earlier copy.
            if (XmlDataManager.isDirty)
            {
                AwardList.Clear();
            }

            // The stream begins with the record count; a count of zero or below adds nothing.
            int count = sr.ReadInt();
            for (int i = 0; i < count; i++)
            {
                TeShuTaskAwardVO item = new TeShuTaskAwardVO();
                item.ReadStream(sr);
                AwardList.Add(item);
            }
        }
        catch (Exception ex)
        {
            // A read failure is only logged; rows added before it stay in the list and the
            // remaining rows are not loaded.
            MUDebug.LogError("TeShuTaskAwardVO.PreLoadConfig" + ex);
        }
    }


    /// <summary>
    /// Linear scan that returns the first row where both Lv and TaskType match, else null; for
    /// example, level 10 with type 2 passes over a row with Lv 10 and TaskType 1.
    /// </summary>
    public static TeShuTaskAwardVO GetDataByLv(int level,int taskType)

    {
        for (int i = 0; i < AwardList.Count; i++)
        {
            if (AwardList[i].Lv == level&&AwardList[i].TaskType==taskType)
            {
                return AwardList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The ID comes from an attribute named "Id"; each other field comes from the attribute with
    /// its own name.
    /// </summary>
    public void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("Id", ref ID);

        xml.ParseInt("Lv", ref Lv);
        xml.ParseInt("TaskType", ref TaskType);
        xml.ParseInt("ExpRank1", ref ExpRank1);
        xml.ParseInt("ExpRank2", ref ExpRank2);
        xml.ParseInt("ExpRank3", ref ExpRank3);
        xml.ParseInt("ExpRank4", ref ExpRank4);
        xml.ParseInt("ExpRank5", ref ExpRank5);
        xml.ParseInt("ZMGold1", ref ZMGold1);
        xml.ParseInt("ZMGold2", ref ZMGold2);
        xml.ParseInt("ZMGold3", ref ZMGold3);
        xml.ParseInt("ZMGold4", ref ZMGold4);
        xml.ParseInt("ZMGold5", ref ZMGold5);
        xml.ParseInt("ZMZG1", ref ZMZG1);
        xml.ParseInt("ZMZG2", ref ZMZG2);
        xml.ParseInt("ZMZG3", ref ZMZG3);
        xml.ParseInt("ZMZG4", ref ZMZG4);
        xml.ParseInt("ZMZG5", ref ZMZG5);
        xml.ParseStr("TaskRule", ref TaskRule);
        xml.ParseStr("Des",ref Des);
        xml.ParseStr("Tips",ref Tips);
        xml.ParseInt("ZMJJ1", ref ZMJJ1);
        xml.ParseInt("ZMJJ2", ref ZMJJ2);
        xml.ParseInt("ZMJJ3", ref ZMJJ3);
        xml.ParseInt("ZMJJ4", ref ZMJJ4);
        xml.ParseInt("ZMJJ5", ref ZMJJ5);
    }

    /// <summary>
    /// ReadStream reads these values back one to one, so any change to a field or to the order here
    /// needs the same change there, or every later value is misread.
    /// </summary>
    public void WriteStream(ConfigStreamWriter sw)
    {
        sw.WriteInt(ID);
        sw.WriteInt(Lv);
        sw.WriteInt(TaskType);
        sw.WriteInt(ExpRank1);
        sw.WriteInt(ExpRank2);
        sw.WriteInt(ExpRank3);
        sw.WriteInt(ExpRank4);
        sw.WriteInt(ExpRank5);
        sw.WriteInt(ZMGold1);
        sw.WriteInt(ZMGold2);
        sw.WriteInt(ZMGold3);
        sw.WriteInt(ZMGold4);
        sw.WriteInt(ZMGold5);
        sw.WriteInt(ZMZG1);
        sw.WriteInt(ZMZG2);
        sw.WriteInt(ZMZG3);
        sw.WriteInt(ZMZG4);
        sw.WriteInt(ZMZG5);
        sw.WriteString(TaskRule);
        sw.WriteString(Des);
        sw.WriteString(Tips);
        sw.WriteInt(ZMJJ1);
        sw.WriteInt(ZMJJ2);
        sw.WriteInt(ZMJJ3);
        sw.WriteInt(ZMJJ4);
        sw.WriteInt(ZMJJ5);
    }

    /// <summary>
    /// Order: ID, Lv, TaskType, the five ExpRank, ZMGold and ZMZG values, the three strings, then
    /// the five ZMJJ values.
    /// </summary>
    public void ReadStream(ConfigStreamReader sr)
    {
        ID = sr.ReadInt();
        Lv = sr.ReadInt();
        TaskType = sr.ReadInt();
        ExpRank1 = sr.ReadInt();
        ExpRank2 = sr.ReadInt();
        ExpRank3 = sr.ReadInt();
        ExpRank4 = sr.ReadInt();
        ExpRank5 = sr.ReadInt();
        ZMGold1 = sr.ReadInt();
        ZMGold2 = sr.ReadInt();
        ZMGold3 = sr.ReadInt();
        ZMGold4 = sr.ReadInt();
        ZMGold5 = sr.ReadInt();
        ZMZG1 = sr.ReadInt();
        ZMZG2 = sr.ReadInt();
        ZMZG3 = sr.ReadInt();
        ZMZG4 = sr.ReadInt();
        ZMZG5 = sr.ReadInt();
        TaskRule = sr.ReadString(true);
        Des = sr.ReadString(true);
        Tips = sr.ReadString(true);
        ZMJJ1 = sr.ReadInt();
        ZMJJ2 = sr.ReadInt();
        ZMJJ3 = sr.ReadInt();
        ZMJJ4 = sr.ReadInt();
        ZMJJ5 = sr.ReadInt();
    }
}
