/*
 * Holds one quality-based award row from XML and turns its AwardProperty text into two forms: a
 * single key and value, and a map from RoleTipVO ID to summed value. CopyFrom fills every field
 * when the table loads. GetVOByQuality then searches the loaded rows by quality.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using Mellalia.Xml;
using UnityEngine;


public class FairyNumAwardVO : TableVO
{
    public int Quality;  //品质
    public string AwardProperty; //奖励属性
    /// <summary>
    /// Stays null when AwardProperty is empty; otherwise holds one summed value per RoleTipVO ID.
    /// </summary>
    public Dictionary<int, float> awardPropertyDir;
    /// <summary>
    /// extKey and extValue are set only when the whole AwardProperty splits on ',' into exactly two
    /// parts, and otherwise keep -1 and the empty string. For example, "a,1|b,2" splits into three
    /// parts ("a", "1|b", "2"), so a multi-entry string leaves both fields at their defaults.
    /// </summary>
    public float extValue = -1;
    public string extKey = string.Empty;
    public int GetNum;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Quality", ref Quality);
        xml.ParseInt("GetNum", ref GetNum);
        xml.ParseStr("AwardProperty", ref AwardProperty);

        if (!string.IsNullOrEmpty(AwardProperty))
        {
            string[] temp = AwardProperty.Split(',');
            if (temp != null && temp.Length == 2)
            {
                extKey = temp[0];
                // float.Parse throws on non-numeric text, and the exception ends CopyFrom before
                // awardPropertyDir is built.
                extValue = float.Parse(temp[1]);
            }
        }

        if (!string.IsNullOrEmpty(AwardProperty))
        {
            awardPropertyDir = new Dictionary<int, float>();
            // Each '|' entry must be "name,value". For example, "Attack,10|Attack,5" becomes
            // {id:15} when that name resolves to a RoleTipVO with that id.
            String[] tempArray = AwardProperty.Split('|');

            if (tempArray != null && tempArray.Length > 0)
            {
                for (int i = 0; i < tempArray.Length; i++)
                {
                    string[] temp = tempArray[i].Split(',');
                    if (temp != null && temp.Length == 2)
                    {
                        string zidName = temp[0];
                        RoleTipVO rvo = RoleTipVO.GetVoByZiDuan(zidName);
                        // Names unknown to RoleTipVO are dropped silently, so their values never
                        // reach the map.
                        if (rvo == null)
                        {
                            continue;
                        }
                        float value = float.Parse(temp[1]);
                        int typeid = rvo.ID;
                        if (!awardPropertyDir.ContainsKey(typeid))
                        {
                            awardPropertyDir.Add(typeid, value);
                        }
                        else
                        {
                            float temvalue = 0;
                            if (awardPropertyDir.TryGetValue(typeid, out temvalue))
                            {
                                awardPropertyDir[typeid] = temvalue + value;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans in list order and returns the first row whose Quality matches. Returns null when
    /// nothing matches or the list is missing or empty.
    /// </summary>
    public static FairyNumAwardVO GetVOByQuality(int quality)
    {
        ListView<FairyNumAwardVO> list = ConfigVO<FairyNumAwardVO>.Instance.GetDataList();
        if (list != null && list.Count > 0)
        {
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                if (list[i].Quality == quality)
                {
                    return list[i];
                }
            }
        }
        return null;
    }
}
