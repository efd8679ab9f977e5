/*
 * Holds one row of requirement values, task texts, rewards and a map code read from XML. The rows
 * that ConfigVO loaded can be taken as a full list or looked up one at a time by ID.
 */
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;   
using AldaRix.Common;

         
/// <summary>
/// 支线表
/// </summary>
public partial class ZhiXianVO : TableVO
{    
    /// <summary>
    /// CopyFrom fills each field from the attribute with the same spelling, including TasDes and
    /// MapCode1; no field is derived from another.
    /// </summary>
    public int PreFixId;
    public int NeedValue;
    public string Reward;
    public int ChengJiuType;
    public int NeedLevel;
    public int NeedTask;
    public int TaskType;
    public string TaskTitle;
    public string TaskName;
    public string TasDes;
    public int ZhiXianType;
    public int TaskLink;
    public int GoldAward;
    public int ExpAward;
    public string SelfTarget;
    public int MapCode1;


    public string OccReward;
	
	/// <summary>
	/// 构建
	/// </summary>
	public ZhiXianVO() 
	{
	}
	
	/// <summary>
	/// 拷贝构建
	/// </summary>
    public override void CopyFrom(XElement xml)
    {
        // ID is read from the row's own "ID" attribute, and GetData below compares against this
        // value.
        xml.ParseInt("ID", ref this.ID);
        xml.ParseInt("PreFixId", ref this.PreFixId);
        xml.ParseInt("NeedValue", ref this.NeedValue);
        xml.ParseStr("Reward", ref this.Reward);
        xml.ParseInt("ChengJiuType", ref this.ChengJiuType);
        xml.ParseInt("NeedLevel", ref this.NeedLevel);
        xml.ParseInt("NeedTask", ref this.NeedTask);
        xml.ParseInt("TaskType", ref this.TaskType);
        xml.ParseStr("TaskTitle", ref this.TaskTitle);
        xml.ParseStr("TaskName", ref this.TaskName);
        xml.ParseStr("TasDes", ref this.TasDes);
        xml.ParseInt("ZhiXianType", ref this.ZhiXianType);
        xml.ParseInt("TaskLink", ref this.TaskLink);
        xml.ParseInt("GoldAward", ref this.GoldAward);
        xml.ParseInt("ExpAward", ref this.ExpAward);
        xml.ParseStr("SelfTarget", ref this.SelfTarget);

        xml.ParseInt("MapCode1", ref this.MapCode1);
        xml.ParseStr("OccReward", ref this.OccReward);
    }

    /// <summary>
    /// Copies all rows into a new list in enumeration order; an empty table gives an empty list.
    /// </summary>
    public static ListView<ZhiXianVO> GetAllData()
    {
        ListView<ZhiXianVO> ret = new ListView<ZhiXianVO>();
        DictionaryView<int, ZhiXianVO> datas = ConfigVO<ZhiXianVO>.Instance.GetData();
        DictionaryView<int, ZhiXianVO>.Enumerator it = datas.GetEnumerator();

        while (it.MoveNext())
        {
            ret.Add(it.Current.Value);
        }

        return ret;
    }

    public static ZhiXianVO GetData(int Id)
    {

        // Walks the rows one by one, comparing each row's ID field, and stops at the first match.
        // An absent ID leaves ret as null. Because it does not use a keyed lookup, its cost grows
        // with the number of rows.
        ZhiXianVO ret = null;
        DictionaryView<int, ZhiXianVO> datas = ConfigVO<ZhiXianVO>.Instance.GetData();
        DictionaryView<int, ZhiXianVO>.Enumerator it = datas.GetEnumerator();

        while (it.MoveNext())
        {
            if (Id == it.Current.Value.ID)
            {
                ret = it.Current.Value;
                break;
            }
        }

        return ret;
    }

}
