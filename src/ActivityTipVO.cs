/*
 * Holds one row of the activity tip table, copying its name, its level and MinZhuanSheng
 * thresholds, its timing strings and its type codes from same-named XML attributes.
 */
using Mellalia.Contract;
using Mellalia.Xml;

public class ActivityTipVO : TableVO
{
    //提示	
    public string Name;
    //最低人物等级	
    public int MinLevel;
    //最低转数	
    public int MinZhuanSheng;
    //生效期间	
    public string ShowTimes;
    //生效星期	
    public string WeekDays;
    //生效类型	1.起始时间  2.每天
    public int TimeType;
    //起始时间	
    public string StartDay;
    //显示类型	0=福利预告，1=神秘预告
    public int ShowType;

    public override void CopyFrom(XElement xml)
    {
        // The base class reads its shared columns first; the fields below are then filled on top
        // of it.
        base.CopyFrom(xml);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("MinZhuanSheng", ref MinZhuanSheng);
        xml.ParseStr("ShowTimes", ref ShowTimes);
        xml.ParseStr("WeekDays", ref WeekDays);
        xml.ParseInt("TimeType", ref TimeType);
        xml.ParseStr("StartDay", ref StartDay);
        xml.ParseInt("ShowType", ref ShowType);

    }
}
