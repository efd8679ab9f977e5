/*
 * A task table row filled from one XML element. The base class copies its own part first, then
 * each field here is read from the attribute with the same name. Text fields use ParseStr and
 * numbers use ParseInt, and each writes into its field by reference. The times, the target
 * position and the talk text stay as raw strings and are not parsed further.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A task row; from XML its fields are read from the attributes of the same name.
/// </summary>
public class TaskVO : TableVO
{
    public string Title;
    public int TaskClass;
    public int LimitLevel;
    public int LimitZhuanSheng;
    public int SourceNPC;
    public int DestNPC;
    public int NextTask;
    public int Taketime;
    public string PubStartTime;
    public string PubEndTime;
    public string MissionTarget;
    public string PropsName1;
    public int TargetType1;
    public int TargetNPC1;
    public int TargetNPC2;
    public int TargetMapCode1;
    public string TargetPos1;
    public int Teleports;
    public int TaskZhangJieID;
    public int TaskIndexOfZhangJie;
    public string DoingTalk;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        // Fields are parsed in declaration order, each by its exact attribute name, so renaming a
        // field here also needs the matching name in the XML.
        xml.ParseStr("Title", ref Title);
        xml.ParseInt("TaskClass", ref TaskClass);
        xml.ParseInt("LimitLevel", ref LimitLevel);
        xml.ParseInt("LimitZhuanSheng", ref LimitZhuanSheng);
        xml.ParseInt("SourceNPC", ref SourceNPC);
        xml.ParseInt("DestNPC", ref DestNPC);
        xml.ParseInt("NextTask", ref NextTask);
        xml.ParseInt("Taketime", ref Taketime);
        xml.ParseStr("PubStartTime", ref PubStartTime);
        xml.ParseStr("PubEndTime", ref PubEndTime);
        xml.ParseStr("MissionTarget", ref MissionTarget);
        xml.ParseStr("PropsName1", ref PropsName1);
        xml.ParseInt("TargetType1", ref TargetType1);
        xml.ParseInt("TargetNPC1", ref TargetNPC1);
        xml.ParseInt("TargetNPC2", ref TargetNPC2);
        xml.ParseInt("TargetMapCode1", ref TargetMapCode1);
        xml.ParseStr("TargetPos1", ref TargetPos1);
        xml.ParseInt("Teleports", ref Teleports);
        xml.ParseInt("TaskZhangJieID", ref TaskZhangJieID);
        xml.ParseInt("TaskIndexOfZhangJie", ref TaskIndexOfZhangJie);
        xml.ParseStr("DoingTalk", ref DoingTalk);
    }
}
