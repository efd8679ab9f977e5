/*
 * Holds one row of a buff table read from XML, and picks out loaded rows by their Type value.
 * CopyFrom fills the fields and, when Property is non-empty, builds propertyDir from it.
 * GetCountByType then scans the full row list held by ConfigVO for this class.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using AldaRix.Common;

public class CQQiangHuaBuffVO : TableVO
{
    public int Value_1;
    public int Value_2;
    public string Show_Value = string.Empty;
    public string Property;
    public int Type;//强化type
    public int ZhanLi;
    /// <summary>
    /// Stays null when Property is empty, so code that reads it must check for null first.
    /// </summary>
    public Dictionary<string, float> propertyDir; //解析获取字典
    public CQQiangHuaBuffVO() { }
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Value_1", ref Value_1);
        xml.ParseInt("Value_2", ref Value_2);
        xml.ParseStr("Show_Value", ref Show_Value);
        xml.ParseStr("Property", ref Property);
        xml.ParseInt("Type", ref Type);
        xml.ParseInt("ZhanLi", ref ZhanLi);
        if (!string.IsNullOrEmpty(Property))
        {
            propertyDir = UIHelper.GetSplitDicStr(Property, '|', ',');
        }
    }
    /// <summary>
    /// Returns null, not an empty list, when no rows are loaded or none match. Matching rows keep
    /// their order from the loaded list.
    /// </summary>
    public static ListView<CQQiangHuaBuffVO> GetCountByType(int type)
    {
        ListView<CQQiangHuaBuffVO> list = null;
        ListView<CQQiangHuaBuffVO> resultList = ConfigVO<CQQiangHuaBuffVO>.Instance.GetDataList();
        if (resultList != null && resultList.Count > 0)
        {
            for (int i = 0; i < resultList.Count; i++)
            {
                if (resultList[i].Type == type)
                {
                    if (list == null)
                    {
                        list = new ListView<CQQiangHuaBuffVO>();
                    }
                    list.Add(resultList[i]);
                }//end if 
            }
        }
        return list;
    }//end fun
}
