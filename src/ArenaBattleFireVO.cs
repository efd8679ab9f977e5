/*
 * Holds one arena fire-hazard row: damage time, safe-zone hint, safe time, damage ratio, fixed
 * damage, warning delay and duration, and warning text. CopyFrom reads ID and each field, parsing
 * Hurt as a float. GetAllData copies every loaded row into a new ListView, and GetData searches
 * the table by ID.
 */
using System;
using Mellalia.Xml;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;


public class ArenaBattleFireVO : TableVO
{   
    /// <summary>
    /// 伤害持续时间
    /// </summary>
    public Int32 Time;
    /// <summary>
    /// 可以穿越的安全区提示
    /// </summary>
    public String Safety;
    /// <summary>
    /// 安全时间
    /// </summary>
    public Int32 SafetyTime;
    /// <summary>
    /// 伤害比例
    /// </summary>
    public float Hurt;
    /// <summary>
    /// 预警延迟时间
    /// </summary>
    public Int32 YuJingTime;
    /// <summary>
    /// 固定伤害值	
    /// </summary>
    public Int32 GudingHurt;
    /// <summary>
    /// 预警持续时间
    /// </summary>
    public Int32 YuJingTimePre;
    /// <summary>
    /// 预警提示内容
    /// </summary>
    public String YuJingStr;


    public ArenaBattleFireVO()
    { }

    public override void CopyFrom(XElement xml)
    {

        //根节点 
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Time", ref Time);
        xml.ParseStr("Safety", ref Safety);
        xml.ParseInt("SafetyTime", ref SafetyTime);
        xml.ParseFloat("Hurt", ref Hurt);
        xml.ParseInt("YuJingTime", ref YuJingTime);
        xml.ParseInt("GudingHurt", ref GudingHurt);
        xml.ParseInt("YuJingTimePre", ref YuJingTimePre);
        xml.ParseStr("YuJingStr", ref YuJingStr);
    }


    /// <summary>
    /// Builds a fresh list on each call, so adding to or removing from it leaves the table's own
    /// dictionary unchanged.
    /// </summary>
    public static ListView<ArenaBattleFireVO> GetAllData()
    {
        ListView<ArenaBattleFireVO> ArenaBattleT = new ListView<ArenaBattleFireVO>();
        DictionaryView<int, ArenaBattleFireVO> temp = ConfigVO<ArenaBattleFireVO>.Instance.GetData();
        DictionaryView<int, ArenaBattleFireVO>.Enumerator enumrator = temp.GetEnumerator();
        while (enumrator.MoveNext())
        {
            var data = enumrator.Current;
            ArenaBattleT.Add(data.Value);
        }
        return ArenaBattleT;
    }

    /// <summary>
    /// Searches the table linearly by ID. With no match the result is a new default
    /// ArenaBattleFireVO, so callers see zero and null fields instead of a null reference.
    /// </summary>
    public static ArenaBattleFireVO GetData(int Id)
    {
        ArenaBattleFireVO ArenaBattleT = new ArenaBattleFireVO();
        DictionaryView<int, ArenaBattleFireVO> temp = ConfigVO<ArenaBattleFireVO>.Instance.GetData();
        DictionaryView<int, ArenaBattleFireVO>.Enumerator enumrator = temp.GetEnumerator();
        while (enumrator.MoveNext())
        {
            var data = enumrator.Current;
            if (Id == data.Value.ID)
            {
                ArenaBattleT = data.Value;
                break;
            }

        }
        return ArenaBattleT;
    }
}
