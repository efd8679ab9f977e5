using System;
using System.Collections.Generic;

/// <summary>
/// A chapter of the main task line: its name, description, picture and tasks.
/// </summary>
public class TaskZhangJieVO : TableVO
{
    public string ZhangJieName;
    public string ZhangJieMiaoShu;
    public string Openstate;
    public int TaskCount;
    public int EndTaskID;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("ZhangJieName", ref ZhangJieName);
        xml.ParseStr("ZhangJieMiaoShu", ref ZhangJieMiaoShu);
        xml.ParseStr("Openstate", ref Openstate);
        xml.ParseInt("TaskCount", ref TaskCount);
        xml.ParseInt("EndTaskID", ref EndTaskID);
    }
}
