/*
 * Defines the RongLian configuration row, which holds JinBi, XiShu and Text. A static helper
 * copies every cached row from ConfigVO<RongLianVO> into a new list.
 */
using Mellalia.Xml;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using System.Collections.Generic;


public class RongLianVO : TableVO
{
    public string Text;
    public int JinBi;
    public float XiShu;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);

        xml.ParseInt("JinBi", ref JinBi);
        xml.ParseFloat("XiShu", ref XiShu);
        xml.ParseStr("Text", ref Text);
    }

    /// <summary>
    /// Builds a new list in dictionary enumeration order. The row objects in it are still the
    /// shared cached instances.
    /// </summary>
    public static ListView<RongLianVO> GetAllData()
    {
        ListView<RongLianVO> rongLianList = new ListView<RongLianVO>();
        DictionaryView<int, RongLianVO> dict = ConfigVO<RongLianVO>.Instance.GetData();
        var enumerator0 = dict.GetEnumerator();
        while (enumerator0.MoveNext())
        {
            KeyValuePair<int, RongLianVO> item = enumerator0.Current;
            rongLianList.Add(item.Value);
        }

        return rongLianList;
    }
}
