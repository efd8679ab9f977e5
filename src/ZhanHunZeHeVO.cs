/*
 * Holds one row read from XML with its Skill text and the list of IDs taken from the
 * comma-separated PartnerID attribute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 战魂属性 ，是一种存在定位，同一个格子中的战魂所带来的属性作用
/// 不同的战魂叠加在一起带来的属性作用改变  详情请《战魂规则》
/// </summary>
public class ZhanHunZeHeVO : TableVO
{
    /// <summary>
    /// （类似伙伴的羁绊关系），是某种战魂属性作用的关系总合，这里存放的不同战魂的ID
    /// </summary>
    public List<int> Partner = new List<int>();
    /// <summary>
    /// 战魂 属性作用
    /// </summary>
    public string Skill;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        this.ID = xml.GetAttributeInt("ID", -1);
        string tempStr = xml.GetAttributeStr("PartnerID");
        string[] strArr = tempStr.Split(',');
        for (int i = 0; i < strArr.Length; i++)
        {
            // Each part goes through int.Parse, so "101,102" appends 101 and 102 to Partner.
            Partner.Add(int.Parse(strArr[i]));
        }
        this.Skill = xml.GetAttributeStr("Skill");
    }
}
