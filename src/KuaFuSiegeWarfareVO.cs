/*
 * Configuration row for the cross-server siege battle. CopyFrom runs the base parsing and then
 * copies each attribute of the XML element into the field of the same name. Two static helpers
 * return one row by ID or an enumerator over all rows loaded in ConfigVO. Map codes, guild fund
 * costs, schedule strings, phase durations, entry limits and rewards are stored exactly as read.
 */
using Mellalia.Xml;
using AldaRix.Common;

//跨服攻城战配置
public class KuaFuSiegeWarfareVO : TableVO
{
    public int MapCode1;
    public int MapCode2;
    public int MaxZhanMengNum;
    public int KaiFuDay;
    public int ApplyZhangMengZiJin;//申请跨服攻城战需要的帮会资金(前提：家族已经申请成功)
    public int BidZhangMengZiJin; //竞价跨服攻城战需要的帮会资金 
    public string SubmitBeginTime;      //开始报名时间
    public string SubmitEndTime;      //报名结束时间
    /// <summary>
    /// WeekPoints, TimePoints and TimeEnd stay raw strings; their format is left to whatever code
    /// reads them.
    /// </summary>
    public string WeekPoints;
    public string TimePoints;
    public string TimeEnd;
    public int LineID;
    /// <summary>
    /// The four Secs fields hold phase lengths in seconds as configured, and nothing here checks
    /// their range or order.
    /// </summary>
    public int WaitingEnterSecs;
    public int PrepareSecs;
    public int FightingSecs;
    public int ClearRolesSecs;
    public int MinZhuanSheng;
    public int MinLevel;
    public int MinRequestNum;    //进入跨服攻城战最低人数限制
    public int MaxEnterNum;	//进入挑战活动的战斗最大场馆数目
    public int ExpAward;
    public int ZhanGongAward;
    public int ZiJin;     //每日奖励
    public int DayZhanGong;
    public int DayExp;
    public string DayGoods;
    /// <summary>
    /// Area1 to Area3 are kept as unparsed text.
    /// </summary>
    public string Area1;
    public string Area2;
    public string Area3;
    
    public KuaFuSiegeWarfareVO() {}

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("MapCode1", ref MapCode1);
        xml.ParseInt("MapCode2", ref MapCode2);
        xml.ParseInt("MaxZhanMengNum", ref MaxZhanMengNum);
        xml.ParseInt("KaiFuDay", ref KaiFuDay);
        xml.ParseInt("ApplyZhangMengZiJin", ref ApplyZhangMengZiJin);
        xml.ParseInt("BidZhangMengZiJin", ref BidZhangMengZiJin);
        xml.ParseStr("SubmitBeginTime", ref SubmitBeginTime);
        xml.ParseStr("SubmitEndTime", ref SubmitEndTime);
        xml.ParseStr("WeekPoints", ref WeekPoints);
        xml.ParseStr("TimePoints", ref TimePoints);
        xml.ParseStr("TimeEnd", ref TimeEnd);
        xml.ParseInt("LineID", ref LineID);
        xml.ParseInt("WaitingEnterSecs", ref WaitingEnterSecs);
        xml.ParseInt("PrepareSecs", ref PrepareSecs);
        xml.ParseInt("FightingSecs", ref FightingSecs);
        xml.ParseInt("ClearRolesSecs", ref ClearRolesSecs);
        xml.ParseInt("MinZhuanSheng", ref MinZhuanSheng);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("MinRequestNum", ref MinRequestNum);
        xml.ParseInt("MaxEnterNum", ref MaxEnterNum);
        xml.ParseInt("ExpAward", ref ExpAward);
        xml.ParseInt("ZhanGongAward", ref ZhanGongAward);
        xml.ParseInt("ZiJin", ref ZiJin);
        xml.ParseInt("DayZhanGong", ref DayZhanGong);
        xml.ParseInt("DayExp", ref DayExp);
        xml.ParseStr("DayGoods", ref DayGoods);
        xml.ParseStr("Area1", ref Area1);
        xml.ParseStr("Area2", ref Area2);
        xml.ParseStr("Area3", ref Area3);

    }

    public static KuaFuSiegeWarfareVO GetDataByID(int id)
    {
        return ConfigVO<KuaFuSiegeWarfareVO>.Instance.GetData(id);
    }
    public static DictionaryView<int, KuaFuSiegeWarfareVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<KuaFuSiegeWarfareVO>.Instance.GetData().GetEnumerator();
    }
}
